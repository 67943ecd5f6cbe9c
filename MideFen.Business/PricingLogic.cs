/*
 * Prices a task from the points its assigned account logged at task start and on arrival. The
 * Google map integration supplies the road distance and the area names of the arrival point, which
 * are matched against the region and rate tables to find a ServiceRate or InsurerRate. Three
 * calculations read the task given to the constructor. CalculationByDistance uses arguments only,
 * and getPriceRateConfig reads through the context constructors' MyContext. The task-based
 * calculations report failure through PricingResponse.StatusCode 500 and ErrorMessage instead of
 * throwing.
 */
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Intergration;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MideFen.Business
{
    public class PricingLogic
    {
        /// <summary>
        /// StatusCode 200 means the price fields were filled. StatusCode 500 comes with
        /// ErrorMessage. The value stays 0 when a calculation found no task to work on.
        /// </summary>
        public class PricingResponse
        {
            public float Distance { get; set; }
            public float SurveyorPrice { get; set; }
            public float InsurerPrice { get; set; }
            public string AmphurNameFromGoogle { get; set; }
            public string AmphurCode { get; set; }
            public string DistrictNameFromGoogle { get; set; }
            public string DistrictCode { get; set; }
            public string Place { get; set; }
            public int ServiceRateId { get; set; }
            public int InsurerRateId { get; set; }
            public int StatusCode { get; set; }
            public ServiceRate ServiceRate { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Only the parameterless and context constructors set this. getPriceRateConfig is the only
        /// method that reads it.
        /// </summary>
        private MyContext _context = null;
        /// <summary>
        /// Only the task constructor sets this. Each task-based calculation checks it or
        /// dereferences it first.
        /// </summary>
        private MideFen.DataAccess.Entity.Task _task = null;
        /// <summary>
        /// These two status ids select the start and arrival entries in the task's process log.
        /// Only entries written by the task's assigned account count.
        /// </summary>
        private int TaskProcessStartId = TaskLogic.StatusStartTask;
        private int TaskProcessEndId = TaskLogic.StatusArrive;

        public PricingLogic(MideFen.DataAccess.Entity.Task task) {
            _task = task;
        }
        public PricingLogic() { _context = new MyContext(); }
        public PricingLogic(MyContext context) { _context = context; }

        /// <summary>
        /// Prices by amphur and district. Road distance is parsed from the distance text, the
        /// arrival point is named by GetAmphur, and rates are matched on province and amphur codes.
        /// With no task it returns a response whose StatusCode is 0 and whose fields are empty.
        /// </summary>
        public PricingResponse Calculation()
        {
            PricingResponse response = new PricingResponse();

            try
            {
                if (_task != null)
                {
                    response.StatusCode = 200;
                    RegionLogic regionLogic = new RegionLogic();
                    ServiceRateLogic serviceRateLogic = new ServiceRateLogic();

                    // If either log entry is missing, reading its coordinates throws, and the
                    // outer catch turns that into StatusCode 500.
                    TaskProcessLog startTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessStartId && t.accId == _task.assignAccId).FirstOrDefault();
                    TaskProcessLog endTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessEndId && t.accId == _task.assignAccId).FirstOrDefault();
                    String startLat = startTask.latitude;
                    String startLon = startTask.longitude;
                    String endLat = endTask.latitude;
                    String endLon = endTask.longitude;

                    Intergration.MapGoogleAPI.AmphurResponse amphurResponse =
                        MideFen.Intergration.MapGoogleAPI.GetAmphur(
                         new MideFen.Intergration.MapGoogleAPI.AmphurRequest()
                         {
                             Lat = endLat,
                             Lng = endLon
                         });
                    // Removes the fixed prefix word and every space so the name can match the
                    // region table by name.
                    string amphurName = amphurResponse.AmphurName.Replace("อำเภอ", "").Replace(" ", "");
                    string districName = "";
                    // A district is optional. When Google returns none, districName stays "" and
                    // the district lookup below runs with an empty name.
                    if (!string.IsNullOrEmpty(amphurResponse.DistrictName))
                    {
                        districName = amphurResponse.DistrictName.Replace("ตำบล", "").Replace("แขวง", "").Replace(" ", "");
                    }
                    MideFen.Intergration.MapGoogleAPI.DistanceRequest distRequest =
                       new MideFen.Intergration.MapGoogleAPI.DistanceRequest()
                       {
                           OriginLatLng = new MideFen.Intergration.MapGoogleAPI.LatLng() { Lat = startLat, Lng = startLon },
                           DestinationLatLng = new List<Intergration.MapGoogleAPI.LatLng>()
                       };

                    distRequest.DestinationLatLng.Add(new MideFen.Intergration.MapGoogleAPI.LatLng() { Lat = endLat, Lng = endLon });

                    // Unlike the other methods, this path reads the human-readable distance text
                    // and parses it below.
                    MideFen.Intergration.MapGoogleAPI.DistanceResponse distance = MideFen.Intergration.MapGoogleAPI.GetDistance(distRequest, "", "us-en");

                    Aumphur aumphur = regionLogic.GetAumphurByName(amphurName);

                    // A null aumphur from the name lookup throws here and becomes StatusCode 500.
                    List<ServiceRate> serviceRates = serviceRateLogic.GetServiceRate(aumphur.provinceCode, aumphur.aumphurCode, "", false);
                    // When no rate exists for the amphur, the rate with id -1 is used. The list
                    // then holds one entry, which may be null if that id is absent.
                    if (serviceRates.Count == 0)
                    {
                        int serviceRateID = -1;
                        serviceRates.Add(serviceRateLogic.GetServiceRateByServiceRateId(serviceRateID));
                    }

                    float kmDistance = 0;
                    try
                    {
                        // "12.3 km" contains "km" after position 0, so it gives 12.3. "850 m"
                        // gives 850 × 0.001 = 0.85. Any parse failure or empty Distances list
                        // leaves kmDistance at 0, which prices the trip at the base rate.
                        // float.Parse uses the current culture's decimal separator.
                        if (distance.Distances[0].text.IndexOf("km") > 0)
                        {
                            kmDistance = float.Parse(distance.Distances[0].text.Replace("km", "").Replace(" ", ""));
                        }
                        else
                        {
                            kmDistance = (float)(float.Parse(distance.Distances[0].text.Replace("m", "").Replace(" ", "")) * 0.001);
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // The district code is an empty string when the name has no match in the
                    // table.
                    District distObj = regionLogic.GetDistrictByName(districName);
                    //AUMPHUR
                    response.AmphurCode = aumphur.aumphurCode;
                    response.AmphurNameFromGoogle = amphurName;
                    //DISTRICT
                    response.DistrictCode = distObj != null ? distObj.districtCode : "";
                    response.DistrictNameFromGoogle = districName;
                    response.Distance = kmDistance;

                    if (serviceRates.Count > 0)
                    {
                        ServiceRate rateObj = null;
                        // With several rates and a known district, the method takes the rate for
                        // that exact district and otherwise falls back to the amphur-wide rate,
                        // whose DistrictCode is null. For example, rates for districts A and B
                        // plus a null-district rate, with a district C arrival, select the
                        // null-district rate. If nothing matches, rateObj is null and the pricing
                        // calls throw, which gives StatusCode 500.
                        if (serviceRates.Count > 1 && distObj != null) // อำเภอเดียว ตำบลเยอะ ราคาไม่เหมือนกัน
                        {
                            rateObj = serviceRates.Where(t => t.DistrictCode == distObj.districtCode).FirstOrDefault();
                            if (rateObj == null)
                                rateObj = serviceRates.Where(t => t.DistrictCode == null).FirstOrDefault();
                        }
                        else if (serviceRates.Count > 1 && distObj == null) // อำเภอเดียว ตำบลเยอะ ราคาไม่เหมือนกัน
                        {
                            // With no district known, only an amphur-wide rate qualifies, and here
                            // an empty DistrictCode counts as well as null.
                            rateObj = serviceRates.Where(t => string.IsNullOrEmpty(t.DistrictCode)).FirstOrDefault(); //using summary just one object
                        }
                        else
                        {
                            // A single rate is used whatever its district.
                            rateObj = serviceRates[0]; //using summary just one object
                        }

                        response.InsurerPrice = CalculateInsurrerPrice(rateObj, kmDistance);
                        response.ServiceRateId = rateObj.ID;
                        response.SurveyorPrice = CalculateSurveyorPrice(rateObj, kmDistance);
                    }
                    else
                    {
                        response.StatusCode = 500;
                        response.ErrorMessage = "serviceRateObj not found : province_code = " + aumphur.provinceCode + ", aumphur_code" + aumphur.aumphurCode;
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields already set before the failure, such as Distance or AmphurCode, stay on
                // the returned response.
                response.StatusCode = 500;
                response.ErrorMessage = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// Prices by province only. The distance comes from the numeric metre value rather than the
        /// text. The destination address from the same call becomes Place and serves as a fallback
        /// for finding the province.
        /// </summary>
        public PricingResponse CalculationNewLogic()
        {
            PricingResponse response = new PricingResponse();
            try
            {
                if (_task != null)
                {
                    response.StatusCode = 200;
                    RegionLogic regionLogic = new RegionLogic();
                    ServiceRateLogic serviceRateLogic = new ServiceRateLogic();

                    TaskProcessLog startTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessStartId && t.accId == _task.assignAccId).FirstOrDefault();
                    TaskProcessLog endTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessEndId && t.accId == _task.assignAccId).FirstOrDefault();
                    String startLat = startTask.latitude;
                    String startLon = startTask.longitude;
                    String endLat = endTask.latitude;
                    String endLon = endTask.longitude;


                    Intergration.MapGoogleAPI.DistanceRequest distRequest =
                       new MideFen.Intergration.MapGoogleAPI.DistanceRequest()
                       {
                           OriginLatLng = new MideFen.Intergration.MapGoogleAPI.LatLng() { Lat = startLat, Lng = startLon },
                           DestinationLatLng = new List<Intergration.MapGoogleAPI.LatLng>()
                       };
                    distRequest.DestinationLatLng.Add(new MideFen.Intergration.MapGoogleAPI.LatLng() { Lat = endLat, Lng = endLon });
                    MideFen.Intergration.MapGoogleAPI.DistanceResponse distance = MideFen.Intergration.MapGoogleAPI.GetDistance(distRequest, "", "th");
                    String address = distance.DestinationAddress;
                    MideFen.Intergration.MapGoogleAPI.ProvinceResponse provinceResponse =
                          MideFen.Intergration.MapGoogleAPI.GetProvince(
                           new MideFen.Intergration.MapGoogleAPI.ProvinceRequest()
                           {
                               Lat = endLat,
                               Lng = endLon
                           });
                    // When the province name from Google has no exact match, every province from
                    // getProvice(0) is scanned and the first whose name appears inside the address
                    // is taken. If none appears, province stays null and the rate lookup below
                    // throws, which gives StatusCode 500.
                    Province province = regionLogic.GetProvinceByName(provinceResponse.ProvinceName);
                    ServiceRate serviceRate = null;
                    if (province == null)
                    {
                        MideFen.Business.Master.RegionLogic rLogic = new MideFen.Business.Master.RegionLogic();
                        List<Province> provinces = (rLogic.getProvice(0));
                        province = provinces.Where(t => address.Contains(t.provinceName)).FirstOrDefault();
                    }

                    // Only the province's active rate is used. If there is none, the rate with id
                    // -1 is the fallback.
                    serviceRate = serviceRateLogic.GetServiceRateByProvinceCodeIsActive(province.provinceCode);
                    if (serviceRate == null)
                    {
                        int serviceRateID = -1;
                        serviceRate = serviceRateLogic.GetServiceRateByServiceRateId(serviceRateID);
                    }

                    float kmDistance = 0;
                    try
                    {
                        // value is in metres, so 12345 gives 12.345 km. A missing distance leaves
                        // 0.
                        kmDistance = (float)(distance.Distances[0].value * 0.001);
                    }
                    catch (Exception)
                    {

                    }
                    response.Distance = kmDistance;
                    response.Place = address;
                    // This branch is reached only when the id -1 fallback also returned null.
                    if (serviceRate != null)
                    {
                        response.ServiceRate = serviceRate;
                        response.InsurerPrice = CalculateInsurrerPrice(serviceRate, kmDistance);
                        response.ServiceRateId = serviceRate.ID;
                        response.SurveyorPrice = CalculateSurveyorPrice(serviceRate, kmDistance);
                    }
                    else
                    {
                        response.StatusCode = 500;
                        response.ErrorMessage = "serviceRateObj not found : " + address;
                    }
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                response.ErrorMessage = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// Finds the insurer's price for the arrival point alone. It takes the active rate group
        /// linked to the task's insurer and matches it on province and amphur codes. Distance plays
        /// no part, and ServiceRate fields are left empty.
        /// </summary>
        public PricingResponse CalculationForInsurer()
        {
            PricingResponse response = new PricingResponse();
            try
            {
                if (_task != null)
                {
                    response.StatusCode = 200;
                    RegionLogic regionLogic = new RegionLogic();
                    InsurerRateLogic insurerRateLogic = new InsurerRateLogic();

                    TaskProcessLog endTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessEndId && t.accId == _task.assignAccId).FirstOrDefault();
                    if (endTask == null)
                    {
                        // With no arrival entry, the response goes back with StatusCode 200 and
                        // InsurerPrice 0, not as an error.
                        return response;
                    }
                    String endLat = endTask.latitude;
                    String endLon = endTask.longitude;

                    MideFen.Intergration.MapGoogleAPI.ProvinceResponse provinceResponse =
                      MideFen.Intergration.MapGoogleAPI.GetProvince(
                       new MideFen.Intergration.MapGoogleAPI.ProvinceRequest()
                       {
                           Lat = endLat,
                           Lng = endLon
                       });
                    Province province = regionLogic.GetProvinceByName(provinceResponse.ProvinceName);
                    MideFen.Intergration.MapGoogleAPI.AmphurResponse amphurResponse =
                       MideFen.Intergration.MapGoogleAPI.GetAmphurByAdministrativeAreaLevel2(
                        new MideFen.Intergration.MapGoogleAPI.AmphurRequest()
                        {
                            Lat = endLat,
                            Lng = endLon
                        });
                    // Here the amphur comes from GetAmphurByAdministrativeAreaLevel2 rather than
                    // GetAmphur, and the same prefix word and spaces are removed before the name
                    // lookup.
                    string amphurName = amphurResponse.AmphurName.Replace("อำเภอ", "").Replace(" ", "");
                    Aumphur aumphur = regionLogic.GetAumphurByName(amphurName);
                    InsurerRateGroup insurerRateGroup = null;
                    if (_task.Insurers.InsurerRateGroupId != null)
                    {
                        insurerRateGroup = insurerRateLogic.GetInsurerRateGroupByIdAndIsActive(_task.Insurers.InsurerRateGroupId.Value);
                    }
                    InsurerRate insurerRate = null;
                    // A rate is looked up only when the group, the province and the amphur were
                    // all found. Any missing one falls through to StatusCode 500 with the names
                    // Google returned.
                    if (insurerRateGroup != null && province != null && aumphur != null)
                    {
                        insurerRate = insurerRateLogic.GetInsurerRateByRateGroupIdProvinceCodeAndAmphurCode(insurerRateGroup.InsurerRateGroupId, province.provinceCode, aumphur.aumphurCode);
                    }
                    if (insurerRate != null)
                    {
                        // InsurerRatePrice is nullable. A missing value throws here and ends as
                        // StatusCode 500.
                        response.InsurerPrice = Convert.ToSingle(insurerRate.InsurerRatePrice.Value);
                        response.InsurerRateId = insurerRate.InsurerRateId;
                    }
                    else
                    {
                        response.StatusCode = 500;

                        response.ErrorMessage = "insurerRate not found : Province = " + provinceResponse.ProvinceName + "| Amphur = " + amphurName;
                    }
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                response.ErrorMessage = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// Works from a distance and rate passed in, without using the task, and neither catches
        /// nor sets StatusCode. The distance is rounded to whole kilometres with Math.Round's
        /// default to-even rule, so 12.6 becomes 13 and 2.5 becomes 2. When ConfigId is 4, the
        /// caller's total is used as the surveyor price as it stands.
        /// </summary>
        public PricingResponse CalculationByDistance(double distance, ServiceRate serviceRate,  double total)
        {
            PricingResponse response = new PricingResponse();

            double _distance = Math.Round(distance, 0);
            if (serviceRate.ConfigId == 4)
            { 
                //fixed price
                response.InsurerPrice = CalculateInsurrerPrice(serviceRate, _distance);
                response.ServiceRateId = serviceRate.ID;
                response.SurveyorPrice = Convert.ToSingle(total);
                response.Distance = Convert.ToSingle(_distance);
            }
            else
            {
                response.InsurerPrice = CalculateInsurrerPrice(serviceRate, _distance);
                response.ServiceRateId = serviceRate.ID;
                response.SurveyorPrice = CalculateSurveyorPrice(serviceRate, _distance);
                response.Distance = Convert.ToSingle(_distance);
            }

            return response;
        }

        /// <summary>
        /// Returns the road distance in kilometres between the start and arrival points. It gives 0
        /// when either log entry is missing or the distance list is empty. There is no outer catch,
        /// so a null _task or a failure in the distance request reaches the caller as an exception.
        /// </summary>
        public double CalculationDistanceBetweenStartAndArrived()
        {
            TaskProcessLog startTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessStartId && t.accId == _task.assignAccId).FirstOrDefault();
            TaskProcessLog endTask = _task.TaskProcessLogs.Where(t => t.taskProcessId == TaskProcessEndId && t.accId == _task.assignAccId).FirstOrDefault();
            if (startTask == null)
            {
                return 0;
            }
            if (endTask == null)
            {
                return 0;
            }
            String startLat = startTask.latitude;
            String startLon = startTask.longitude;
            String endLat = endTask.latitude;
            String endLon = endTask.longitude;


            Intergration.MapGoogleAPI.DistanceRequest distRequest =
               new MideFen.Intergration.MapGoogleAPI.DistanceRequest()
               {
                   OriginLatLng = new MideFen.Intergration.MapGoogleAPI.LatLng() { Lat = startLat, Lng = startLon },
                   DestinationLatLng = new List<Intergration.MapGoogleAPI.LatLng>()
               };
            distRequest.DestinationLatLng.Add(new MideFen.Intergration.MapGoogleAPI.LatLng() { Lat = endLat, Lng = endLon });
            MideFen.Intergration.MapGoogleAPI.DistanceResponse distance = MideFen.Intergration.MapGoogleAPI.GetDistance(distRequest, "", "th");
          
            double kmDistance = 0;
            try
            {
                kmDistance = distance.Distances[0].value * 0.001;
            }
            catch (Exception)
            {

            }
            return kmDistance;
        }
        /// <summary>
        /// The SurveyorRate is the price up to OverDistance, and each whole kilometre beyond it
        /// adds PriceRate. With rate 500, OverDistance 20 and PriceRate 10, a distance of 25.4
        /// rounds to 25 and gives 500 + 5 × 10 = 550, while a distance of 20 gives 500. This
        /// requires serviceRate.PriceRateConfig to be loaded.
        /// </summary>
        private float CalculateSurveyorPrice(ServiceRate serviceRate, double distance)
        {
            double _distance = Math.Round(distance, 0);

            float price = Convert.ToSingle(serviceRate.SurveyorRate);
            if (_distance > serviceRate.PriceRateConfig.OverDistance)
            {
                price = price + Convert.ToSingle((_distance - serviceRate.PriceRateConfig.OverDistance) * serviceRate.PriceRateConfig.PriceRate);
            }
            return price;
        }

        /// <summary>
        /// The rate's InsurerRate is returned as a flat amount that is the same for any distance.
        /// </summary>
        private float CalculateInsurrerPrice(ServiceRate _serviceRate, double _distance)
        {
            return Convert.ToSingle(_serviceRate.InsurerRate);
        }

        /// <summary>
        /// Loads every PriceRateConfig row through the context supplied to the parameterless or
        /// context constructor.
        /// </summary>
        public List<PriceRateConfig> getPriceRateConfig()
        {
            Repository<PriceRateConfig> repository = new Repository<PriceRateConfig>(_context);
            return repository.GetQuery().ToList();
        }

    }
}
