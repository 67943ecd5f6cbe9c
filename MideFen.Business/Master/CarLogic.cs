/*
 * Serves car reference data and per-account car records to callers that expect BaseResult replies.
 * Brand, type, model and color lists mostly come from ApplicationCache. They are filtered to
 * active rows and sorted by sort descending, then by name. Cars, and some color and type lookups,
 * go through Repository over the MyContext held by the instance. The car add, edit, delete and
 * read methods map between APIRequireCarInfo or APICarInfo and the Car entity, filling audit
 * fields from the account profile's name. On a missing record or an exception they report through
 * StatusCode and Message instead of throwing.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MideFen.Business.Utility;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;

#endregion

namespace MideFen.Business.Master
{
    /// <summary>
    /// Each method builds a fresh Repository over the same _context, so changes saved by one method
    /// are made through the context shared by all of them.
    /// </summary>
    public class CarLogic
    {
        /// <summary>
        /// Set once by a constructor and used by every repository this instance creates.
        /// </summary>
        private MyContext _context = null;

        /// <summary>
        /// Creates a private context, so this instance does not share tracked entities with other
        /// logic classes.
        /// </summary>
        public CarLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Lets a caller pass a context it already uses, so that queries and saves from several
        /// logic objects go through one context.
        /// </summary>
        public CarLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Built with its own parameterless constructor, not from _context, and used only to read
        /// the account profile name for the createBy and updateBy fields.
        /// </summary>
        private AccountProfileLogic AccountLogic = new AccountProfileLogic();

        // select car
        public List<Car> getCar(int carId = 0)
        {
            var repo = new Repository<Car>(_context);
            var lst = new List<Car>();
            // A carId of 0 means no filter, so the default call returns every car with no isActive
            // condition.
            if (carId != 0)
            {
                lst = repo.GetQuery().Where(t => t.carId==carId).ToList();
            }
            else
            {
                lst = repo.GetQuery().ToList();
            }
             
            return lst;
        }

        public  List<CarColor> getCarColor(int carColorId = 0)
        {
            var repo = new Repository<CarColor>(_context);

            // Reads the database rather than ApplicationCache, and always keeps only active
            // colors.
            var query = repo.GetQuery().Where(t => t.isActive);

            // For example, carColorId 5 narrows to that one active color, or to an empty list if
            // it is inactive.
            if (carColorId != 0)
            {
                query = query.Where(t => t.carColorId == carColorId);
            }

            // A higher sort value comes first, and equal sort values fall back to alphabetical
            // name order.
            query = query.OrderByDescending(t => t.sort).ThenBy(t => t.carColorName);

            return query.ToList();
        }

        public List<CarBrand> getCarBrand(string carBrandId = "")
        {

            // Works on the cached brand list, so results reflect the cache rather than the current
            // database rows.
            var lst = ApplicationCache.GetMaster<CarBrand>();

            // An empty or null id skips the id filter and returns all active brands.
            if (!string.IsNullOrEmpty(carBrandId))
                lst = lst.Where(t => t.carBrandId == carBrandId).ToList() ?? null;

            lst = lst.Where(t => t.isActive).OrderByDescending(s => s.sort).ThenBy(s => s.carBrandName).ToList() ?? null;

            lst = lst.ToList();

            return lst;

        }

        public CarBrand getCarBrandById(string carBrandId)
        {
            // Returns null when no cached brand has the id or when the matching brand is inactive.
            var lst = ApplicationCache.GetMaster<CarBrand>();

            var query = lst.Where(t => t.isActive && t.carBrandId == carBrandId);

            return query.FirstOrDefault();
        }

        public List<CarType> getCarType(int? carTypeID = 0)
        {
            
            var lst = ApplicationCache.GetMaster<CarType>();
            lst = lst.Where(t => t.isActive).ToList() ?? null;


            // Only the value 0 skips the id filter; any other value, including a non-zero id with
            // no match, gives an empty list.
            if (carTypeID != 0)
                lst = lst.Where(t => t.carTypeID == carTypeID).ToList() ?? null;


            lst = lst.OrderByDescending(s => s.sort).ThenBy(o => o.carTypeName).ToList() ?? null;


            return lst;
        }

        public CarType getCarTypeById(int? carTypeID = 0)
        {

            // Unlike getCarType, this queries the repository, so a type that is missing from the
            // cache can still be found here if it is active.
            var repo = new Repository<CarType>(_context);

            var query = repo.GetQuery().Where(t=> t.isActive == true && t.carTypeID == carTypeID);


            return query.FirstOrDefault(); ;
        }
        
        public List<CarModel> getCarModel(string carBrandId = "", string carModelId = "")
        {
            var lst = ApplicationCache.GetMaster<CarModel>();

            // Active filtering happens first, so both optional filters below apply only to active
            // models.
            lst = lst.Where(t => t.isActive).ToList() ?? null;

            // Filters through each model's CarBrand navigation property, so this relies on that
            // property being populated on the cached models.
            if (!string.IsNullOrEmpty(carBrandId))
                lst = lst.Where(t => t.CarBrand.carBrandId == carBrandId).ToList() ?? null;

            if (!string.IsNullOrEmpty(carModelId))
                lst = lst.Where(t => t.carModelId == carModelId).ToList() ?? null;

            lst = lst.OrderByDescending(s => s.sort).ThenBy(s => s.carModelName).ToList() ?? null;

            return lst;
        }

        public CarModel getCarModelById(string carModelId)
        {

            var lst = ApplicationCache.GetMaster<CarModel>();

            // Returns the first active cached model with this id, or null when there is none.
            lst = lst.Where(t => t.isActive && t.carModelId == carModelId).ToList() ?? null;

            var result = lst.ToList();

            return result.FirstOrDefault() ;
        }


        #region create and modify

        public int saveCarColor(CarColor obj)
        {

            var repo = new Repository<CarColor>(_context);
            // The color is inserted as given, with no duplicate-name or isActive check.
            repo.Add(obj);
            repo.SaveChanges();


            // Read after SaveChanges so that any key value set during the save is the one
            // returned.
            return obj.carColorId;

        }

        #endregion

        #region Car

        public List<Car> getCar(string accId, string carRegis = "", string carRegisProvince = "")
        {
            var repo = new Repository<Car>(_context);

            // All three values must match exactly, and the empty-string defaults match only cars
            // whose registration and province code equal an empty string.
            var query = repo.GetQuery().Where(t => t.accId == accId && t.carRegis.Equals(carRegis) && t.carRegisProvinceCode.Equals(carRegisProvince));

            return query.ToList();
        }

        #region API

        public List<SyncCarColor> GetCarColors(DateTime? lastSyncedDateTime)
        {
            var lst = ApplicationCache.GetMaster<CarColor>();
            // With no previous sync time, the caller gets the full list of active colors.
            if (lastSyncedDateTime == null)
            {
                // Name ties are ordered with a Thai-culture, case-sensitive comparer, so clients
                // get a sort that is stable for Thai names.
                return lst.Where(t => t.isActive).OrderByDescending(o => o.sort).ThenBy(o => o.carColorName, StringComparer.Create(new CultureInfo("th-TH"), false)).Select(t => new SyncCarColor()
                {
                    CarColorId = t.carColorId,
                    CarColorName = t.carColorName,
                    Sort = t.sort,
                    IsActive = t.isActive
                }).ToList();
            }

            // With a sync time, there is no isActive filter, so colors that were deactivated after
            // that time are also sent, with IsActive false. A color that was never updated falls
            // back to createDate; for example, a color created after the given time and never
            // updated is included.
            return lst.Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value).OrderByDescending(o => o.sort).ThenBy(o => o.carColorName, StringComparer.Create(new CultureInfo("th-TH"), false)).Select(t => new SyncCarColor()
            {
                CarColorId = t.carColorId,
                CarColorName = t.carColorName,
                Sort = t.sort,
                IsActive = t.isActive
            }).ToList();
        }

        /// <summary>
        /// On success no status or message is set here, so the returned object keeps whatever
        /// defaults BaseResult gives it.
        /// </summary>
        public BaseResult<string> AddCarInfo(APIRequireCarInfo result)
        {
            var rs = new BaseResult<string>();
            try
            {
                var repo = new Repository<Car>(_context);
                var item = new Car();
                item.accId = result.accID;
                item.carRegis = result.carRegis;
                // The entity stores the model id as a string, so the numeric id from the request
                // is converted.
                item.carModelId = result.carModelID.ToString();
                item.carTypeID = result.carTypeID;
                item.carRegisProvinceCode = result.carRegisProviceID;
                item.carYear = result.carYear;
                item.insurerId = result.insurerId;
                item.carEngine = result.carEngine;
                item.carChassis = result.carChassis;
                item.carColorId = result.carColorID;

                // The profile is read before saving; if the lookup gives null, reading the name
                // throws and the catch below turns that into a 500 result with nothing added.
                var acc = AccountLogic.getAccountProfileById(result.accID);
                // Create and update stamps are both set to the current local time, so a new car
                // starts with updateDate set and appears in change-based comparisons straight
                // away.
                item.createDate = DateTime.Now;
                item.createBy = acc.first_name + " " + acc.last_name;
                item.updateDate = DateTime.Now;
                item.updateBy = acc.first_name + " " + acc.last_name;

                repo.Add(item);
                repo.SaveChanges();
            }
            catch (Exception ex)
            {
                // Every exception becomes the same fixed user message, while the raw exception
                // text goes only into SystemErrorMessage.
                rs.StatusCode = "500";
                rs.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                rs.SystemErrorMessage = ex.Message;
            }

            return rs;
        }

        public BaseResult<string> EditCarInfo(APIRequireCarInfo result)
        {
            var rs = new BaseResult<string>();
            try
            {
                var repo = new Repository<Car>(_context);
                // SingleOrDefault throws if more than one row has this carId, which ends in the
                // 500 branch.
                var item = repo.Find(t => t.carId == result.carID).SingleOrDefault();

                if (item != null)
                {
                    // Every editable field is overwritten from the request, including the owning
                    // accId, while createDate and createBy stay unchanged.
                    item.accId = result.accID;
                    item.carRegis = result.carRegis;
                    item.carModelId = result.carModelID.ToString();
                    item.carTypeID = result.carTypeID;
                    item.carRegisProvinceCode = result.carRegisProviceID;
                    item.carYear = result.carYear;
                    item.insurerId = result.insurerId;
                    item.carEngine = result.carEngine;
                    item.carChassis = result.carChassis;
                    item.carColorId = result.carColorID;
                    item.updateDate=DateTime.Now;
                    var acc = AccountLogic.getAccountProfileById(result.accID);
                    item.updateBy = acc.first_name + " " + acc.last_name;
                    repo.SaveChanges();
                }
                else
                {
                    // A missing car is reported as 403 with a fixed message rather than through an
                    // exception.
                    rs.StatusCode = "403";
                    rs.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                rs.StatusCode = "500";
                rs.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                rs.SystemErrorMessage = ex.Message;
            }
            return rs;
        }

        public BaseResult<string> DeleteCarInfo(int carid)
        {
            var rs = new BaseResult<string>();
            try
            {
                var repo = new Repository<Car>(_context);
                var item = repo.Find(t => t.carId == carid).SingleOrDefault();

                if (item != null)
                {
                    // Removes the row from the database; there is no isActive flag for cars, and
                    // no ownership check against an account.
                    repo.Remove(item);
                    repo.SaveChanges();
                }
                else
                {
                    rs.StatusCode = "403";
                    rs.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                rs.StatusCode = "500";
                rs.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                rs.SystemErrorMessage = ex.Message;
            }
            return rs;
        }

        public BaseResult<CarAPI> GetCarInfo(int carid)
        {
            var rs = new BaseResult<CarAPI>();
            try
            {
                APICarInfo data = new APICarInfo();
                CarAPI result = new CarAPI();
                var repo = new Repository<Car>(_context);

                // Related province, model, brand, type and color are read through navigation
                // properties, so each must be loadable from this context.
                var car = repo.GetQuery().Where(t => t.carId == carid).SingleOrDefault();
               
                if (car != null)
                {
                    data.carID = car.carId;
                    // Text columns are trimmed before they are returned, so the values have no
                    // trailing padding. A null field or navigation, other than CarColor, throws
                    // and leads to the 500 result.
                    data.accID = car.accId.Trim();
                    data.carRegis = car.carRegis.Trim();

                    APIProvince prov = new APIProvince();
                    prov.provinceCode = car.carRegisProvinceCode;
                    prov.provinceName = car.carRegisProvince.provinceName.Trim();
                    prov.geoID = car.carRegisProvince.geoID;
                    data.carRegisProvice = prov;

                    APICarBrand brand = new APICarBrand();
                    brand.carBrandId = car.CarModel.CarBrand.carBrandId.Trim();
                    brand.carBrandName = car.CarModel.CarBrand.carBrandName.Trim();
                    data.carBrand = brand;

                    APICarModel model = new APICarModel();
                    model.carModelId = car.carModelId.Trim();
                    model.carModelName = car.CarModel.carModelName.Trim();
                    data.carModel = model;

                    APICarType type = new APICarType();
                    type.CarTypeID = car.carTypeID;
                    type.CarTypeName = car.CarType.carTypeName.Trim();
                    data.carType = type;

                    APICarColor color = new APICarColor();
                    color.colorID = car.carColorId;
                    // CarColor is the only relation checked for null; a car with no color returns
                    // the colorID with a null colorName.
                    color.colorName = car.CarColor == null ? null : car.CarColor.carColorName.Trim();
                    data.carColor = color;

                    data.carYear = car.carYear;
                    data.insurerId = car.insurerId.Trim();
                    data.carEngine = car.carEngine.Trim();
                    data.carChassis = car.carChassis.Trim();

                    result.carList = data;
                    rs.Result = result;
                }
                else
                {
                    rs.StatusCode = "403";
                    rs.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                rs.StatusCode = "500";
                rs.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                rs.SystemErrorMessage = ex.Message;
            } 
            return rs;
        }

        public BaseResult<CarList> GetCarList(string uuid, int pageindex, int pagesize)
        {
            // Callers send a 1-based page number, and 0 for either value selects page 1 and a page
            // size of 20.
            if (pageindex == 0)
                pageindex = 1;
            if (pagesize == 0)
                pagesize = 20;

            var rs = new BaseResult<CarList>();
            var result = new CarList();

            result.this_page = pageindex;
            result.page_size = pagesize;

            // previous_page never drops below 1; on page 1 it points back to page 1.
            if (pageindex > 1)
                result.previous_page = pageindex - 1;
            else
                result.previous_page = 1;

            try
            {
                // PagingCriteria takes a zero-based index, so page 1 becomes index 0.
                PagingCriteria paging = new PagingCriteria()
                {
                    PageIndex = pageindex - 1,
                    PageSize = pagesize
                };

                var repo = new Repository<Car>(_context);

                // Projecting the names of related rows here lets one query fetch them with each
                // car, instead of reading navigation properties for each row later.
                var wrappedQuery = repo.GetQuery()
                    .Where(t => t.accId == uuid)
                    .Select(t => new
                    {
                        carData = t,
                        carColorName = t.CarColor.carColorName,
                        carModelName = t.CarModel.carModelName,
                        carBrandId = t.CarModel.CarBrand.carBrandId,
                        carBrandName = t.CarModel.CarBrand.carBrandName,
                        carTypeName = t.CarType.carTypeName,
                        provinceName = t.carRegisProvince.provinceName
                    });


                // This counts every car of the account before paging, in a separate query from the
                // page fetch.
                result.total_record = wrappedQuery.Count();


                // For example, with pagesize 20 and 45 cars: page 2 gives 40, which is not above
                // 45, so next_page is 3; page 3 gives 60, which is above 45, so next_page stays 3.
                if (pagesize * pageindex > result.total_record)
                    result.next_page = pageindex;
                else
                    result.next_page = pageindex + 1;

                // Sorting by brand id before paging gives each page a defined order; without an
                // order, page contents could differ between calls.
                wrappedQuery = wrappedQuery.OrderBy(t => t.carBrandId).Page(paging);

                if (wrappedQuery != null)
                {
                    // A page with no rows, such as a page number past the end, returns 403 and
                    // leaves Result unset.
                    if (wrappedQuery.Count() != 0)
                    {
                        foreach (var t in wrappedQuery.ToList())
                        {
                            APICarInfo data = new APICarInfo();
                            data.carID = t.carData.carId;
                            data.accID = t.carData.accId.Trim();
                            data.carRegis = t.carData.carRegis.Trim();

                            APIProvince prov = new APIProvince();
                            prov.provinceCode = t.carData.carRegisProvinceCode;
                            prov.provinceName = t.provinceName.Trim();
                            data.carRegisProvice = prov;

                            APICarBrand brand = new APICarBrand();
                            brand.carBrandId = t.carBrandId.Trim();
                            brand.carBrandName = t.carBrandName.Trim();
                            data.carBrand = brand;

                            APICarModel model = new APICarModel();
                            model.carModelId = t.carData.carModelId;
                            model.carModelName = t.carModelName.Trim();
                            data.carModel = model;

                            APICarType type = new APICarType();
                            type.CarTypeID = t.carData.carTypeID;
                            type.CarTypeName = t.carTypeName.Trim();
                            data.carType = type;

                            APICarColor color = new APICarColor();
                            color.colorID = t.carData.carColorId;
                            // The color name is taken from the projection without trimming, and it
                            // is null when the car has no color.
                            color.colorName = t.carData.CarColor == null ? null : t.carColorName;
                            data.carColor = color;

                            data.carYear = t.carData.carYear;
                            data.insurerId = t.carData.insurerId.Trim();
                            data.carEngine = t.carData.carEngine.Trim();
                            data.carChassis = t.carData.carChassis.Trim();

                            result.carList.Add(data);
                        }
                        rs.Result = result;
                    }
                    else
                    {
                        rs.StatusCode = "403";
                        rs.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    }
                }
                else
                {
                    rs.StatusCode = "403";
                    rs.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                rs.StatusCode = "500";
                rs.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                rs.SystemErrorMessage = ex.Message;
            }
            return rs;
        }

        public BaseResult<string> CarDuplicate(APIRequireCarInfo result)
        {
            var rs = new BaseResult<string>();

            try
            {
                // A null request gets 405 before any query is run.
                if (result == null)
                {
                    rs.StatusCode = "405";
                    rs.Message = "กรุณากรอกข้อมูลให้ครบถ้วน";
                }
                else
                {
                    // Looks for a car with the same account, registration and province code; any
                    // match gives 400, and no match leaves the result without a status.
                    var lst = getCar(result.accID, result.carRegis, result.carRegisProviceID);
                    if (lst != null && lst.Count > 0)
                    {
                        rs.StatusCode = "400";
                        rs.Message = "ข้อมูลซ้ำกรุณากรอกข้อมูลใหม่อีกครั้ง";
                    }
                }
            }
            catch (Exception ex)
            {
                rs.StatusCode = "500";
                rs.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                rs.SystemErrorMessage = ex.Message;
            }

            return rs;
        }

        #endregion

        #endregion 
    }
}
