/*
 * Part of TaskLogic that serves a Chrome extension and converts between API transfer objects and
 * entities. Each public GET method looks up one task through GetTaskByTaskIdOrPolicyClaimNo, using
 * the shared _context, and copies its active child records into a response wrapped in BaseResult.
 * When no task is found, they report a status code and message instead of a result. The private
 * converters copy inbound API values onto an entity the caller supplies, or turn a task's surveyor
 * charges into API objects. None of the GET methods here call those converters.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        #region -- Convert Function Object --

        /// <summary>
        /// Writes onto the wounded entity passed in and returns that same instance, so the caller's
        /// object is changed in place. Accident type and wounded type are cleared to null when the
        /// API leaves them out. Name parts, title, address codes and location codes are only
        /// written when their containers are present, so otherwise they keep their earlier values.
        /// </summary>
        private Wounded ConvertAPIWoundedToWounded(Wounded wounded, APIWounded apiWounded)
        {
            wounded.TaskId = apiWounded.TaskId;
            wounded.WoundedAccidentAmount = apiWounded.WoundedAccidentAmount;


            if (apiWounded.WoundedAccidentType != null)
            {
                wounded.WoundedAccidentTypeId = apiWounded.WoundedAccidentType.SyncWoundedAccidentTypeId;
            }
            else
            {
                wounded.WoundedAccidentTypeId = null;
            }

            wounded.WoundedAge = apiWounded.WoundedAge;
            wounded.WoundedDescription = apiWounded.WoundedDescription;
            wounded.WoundedGender = apiWounded.WoundedGender;
            wounded.WoundedHospitalName = apiWounded.WoundedHospitalName;

            // An empty or null API id leaves the entity's current WoundedId untouched. A non-empty
            // value that is not a valid GUID makes Guid.Parse throw a FormatException.
            if (!string.IsNullOrEmpty(apiWounded.WoundedId))
            {
                wounded.WoundedId = Guid.Parse(apiWounded.WoundedId);
            }

            wounded.WoundedIdCard = apiWounded.WoundedIdCard;
            wounded.WoundedName = apiWounded.WoundedName;
            wounded.WoundedTel = apiWounded.WoundedTel;

            if (apiWounded.WoundedType != null)
            {
                wounded.WoundedTypeId = apiWounded.WoundedType.SyncWoundedTypeId;
            }
            else
            {
                wounded.WoundedTypeId = null;
            }

            if (apiWounded.WoundedNameInfo != null)
            {
                wounded.WoundedFirstName = apiWounded.WoundedNameInfo.FirstName;
                wounded.WoundedLastName = apiWounded.WoundedNameInfo.LastName;

                // Title is nested one level deeper than the name parts, so it is checked
                // separately. A missing Title keeps the earlier WoundedTitleCode.
                if (apiWounded.WoundedNameInfo.Title != null)
                {
                    wounded.WoundedTitleCode = apiWounded.WoundedNameInfo.Title.TitleCode;
                }
            }

            wounded.WoundedAddress = apiWounded.WoundedAddress;

            // Amphur, district and province are each guarded on their own, so a partial location
            // updates only the codes it carries.
            if (apiWounded.WoundedLocationPlace != null)
            {
                if (apiWounded.WoundedLocationPlace.Amphur != null)
                {
                    wounded.WoundedAmphurCode = apiWounded.WoundedLocationPlace.Amphur.AmphurCode;
                }

                if (apiWounded.WoundedLocationPlace.District != null)
                {
                    wounded.WoundedDistrictCode = apiWounded.WoundedLocationPlace.District.DistrictCode;
                }

                if (apiWounded.WoundedLocationPlace.Province != null)
                {
                    wounded.WoundedProvinceCode = apiWounded.WoundedLocationPlace.Province.ProvinceCode;
                }
            }
            return wounded;
        }

        /// <summary>
        /// Returns an empty list, never null, when the task has no SurveyorCharges collection.
        /// </summary>
        private List<APISurveyorCharge> ConvertTaskToAPISurveyorCharges(Task task)
        {
            List<APISurveyorCharge> result = new List<APISurveyorCharge>();

            if (task.SurveyorCharges != null)
            {
                // The service-type list is fetched once, before the loop, and then searched for
                // each charge rather than queried again per charge.
                List<SyncServiceType> mapAPIServiceType = new Accounting.ServiceTypeLogic().GetAPIServiceTypes(null);

                // Only charges whose IsActive equals true are converted. ToList materialises the
                // filtered set before iterating.
                foreach (var surveyorCharge in task.SurveyorCharges.Where(t => t.IsActive == true).ToList())
                {
                    // ServiceType becomes null when no fetched service type has a matching
                    // ServiceTypeId. The charge's GUID id is sent as a string.
                    result.Add(new APISurveyorCharge()
                    {
                        Quantity = surveyorCharge.Quantity,
                        ServiceDesc = surveyorCharge.ServiceDesc,
                        ServiceType = mapAPIServiceType.Where(t => t.ServiceTypeId == surveyorCharge.ServiceTypeId).FirstOrDefault(),
                        SurveyorChargeId = surveyorCharge.SurveyorChargeId.ToString(),
                        Total = surveyorCharge.Total,
                        UnitPrice = surveyorCharge.UnitPrice,
                        TaskId = surveyorCharge.TaskId
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Like the wounded converter, this mutates and returns the charge passed in. A missing
        /// ServiceType clears ServiceTypeId to null.
        /// </summary>
        private SurveyorCharge ConvertAPISurveyorChargeToSurveyorCharge(SurveyorCharge surveyorCharge, APISurveyorCharge apiSurveyorCharge)
        {
            surveyorCharge.Quantity = apiSurveyorCharge.Quantity;
            surveyorCharge.ServiceDesc = apiSurveyorCharge.ServiceDesc;

            if (apiSurveyorCharge.ServiceType != null)
            {
                surveyorCharge.ServiceTypeId = apiSurveyorCharge.ServiceType.ServiceTypeId;
            }
            else
            {
                surveyorCharge.ServiceTypeId = null;
            }

            // An empty id keeps the existing SurveyorChargeId. A malformed non-empty id throws
            // from Guid.Parse.
            if (!string.IsNullOrEmpty(apiSurveyorCharge.SurveyorChargeId))
            {
                surveyorCharge.SurveyorChargeId = Guid.Parse(apiSurveyorCharge.SurveyorChargeId);
            }

            surveyorCharge.TaskId = apiSurveyorCharge.TaskId;
            surveyorCharge.Total = apiSurveyorCharge.Total;
            surveyorCharge.UnitPrice = apiSurveyorCharge.UnitPrice;

            return surveyorCharge;
        }

        #endregion

        #region -- Helper Function --

        private Task GetTaskByTaskIdOrPolicyClaimNo(string id)
        {
            // One string is matched against either the task id or the car's policy claim number.
            // No ordering is applied, so when several tasks match, the first row the query yields
            // is returned. It returns null when nothing matches.
            return new Repository<Task>(_context).GetQuery().Where(t => t.taskId == id || t.CarInfo.policyClaimNo == id).FirstOrDefault();
        }

        #endregion

        #region -- GET Function For Chrome Exntension Return Object --
        /// <summary>
        /// Builds the insurer-car view: case summary, insurer damages, driver and car information
        /// for one task.
        /// </summary>
        public BaseResult<APITaskCarInsurerChromeExtensionResponse> GetTaskDetailForChromeExtension(string id)
        {
            var result = new BaseResult<APITaskCarInsurerChromeExtensionResponse>();
            
            var task = GetTaskByTaskIdOrPolicyClaimNo(id);

            if (task != null)
            {
                // Result is only created when a task is found. On a miss it is not assigned, and
                // callers see StatusCode and Message instead.
                result.Result = new APITaskCarInsurerChromeExtensionResponse();

                result.Result.SummaryOfCase = ConvertTaskToAPISummaryOfCaseExtension(task);
                result.Result.CarInsurer = new APICarInsurer();
                result.Result.CarInsurer.TaskId = task.taskId;
                // A task without Na yields a null SummaryDamageInsurerCar rather than an
                // exception.
                result.Result.CarInsurer.SummaryDamageInsurerCar = task.Na == null ? null : task.Na.SummaryDamageInsurerCar;

                if (task.CarInfo.CarInsurerDamages != null)
                {
                    // Only damages with IsActive true are passed on. When the collection is null,
                    // CarInsurerDamages is left unset.
                    result.Result.CarInsurer.CarInsurerDamages = ConvertCarDamageToAPICarInsurerDamages(task.CarInfo.CarInsurerDamages.Where(t => t.IsActive == true).ToList());
                }

                result.Result.CarInsurer.CarInsurerDriver = ConvertCarInfoToAPICarInsurerDriver(task.CarInfo);
                result.Result.CarInsurer.CarInsurerInfo = ConvertCarInfoToAPICarInformation(task.CarInfo);
            }
            else
            {
                // Every GET method in this group uses the same status code "403" and the same
                // fixed message when the id matches no task.
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }

        /// <summary>
        /// Returns one APICarParty per active car party, oldest CreateDate first. When a task has
        /// no active parties, the list is empty.
        /// </summary>
        public BaseResult<APITaskCarPartiesChromeExtensionResponse> GetTaskCarPartiesForChromeExtension(string id)
        {
            var result = new BaseResult<APITaskCarPartiesChromeExtensionResponse>();

            var task = GetTaskByTaskIdOrPolicyClaimNo(id);

            if (task != null)
            {
                result.Result = new APITaskCarPartiesChromeExtensionResponse();

                // The list is created before the loop, so a found task always yields a non-null
                // CarParties list.
                result.Result.CarParties = new List<APICarParty>();

                var carParties = task.CarParties.Where(t => t.IsActive).OrderBy(t => t.CreateDate).ToList();

                foreach (var carParty in carParties)
                {
                    var apiCarPerton = new APICarParty();
                    apiCarPerton.TaskId = carParty.TaskId;
                    // The party's GUID id is sent as a string so the extension gets the same form
                    // as the other API ids.
                    apiCarPerton.CarPartyId = carParty.CarPartyId.ToString();

                    if (carParty.CarPartyDamages != null)
                    {
                        // Only active party damages are sent, matching the insurer car path.
                        apiCarPerton.CarPartyDamages = ConvertCarDamageToAPICarInsurerDamages(carParty.CarPartyDamages.Where(t => t.IsActive == true).ToList());
                    }

                    // The driver and information converters for insurer cars are reused for
                    // parties, so parties and the insurer car share the same API shapes.
                    apiCarPerton.CarPartyDriver = ConvertCarPartyToAPICarInsurerDriver(carParty);
                    apiCarPerton.CarPartyInfo = ConvertCarPartyToAPICarInformation(carParty);
                    apiCarPerton.SummaryDamageCar = carParty.SummaryDamageCar;

                    result.Result.CarParties.Add(apiCarPerton);
                }
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }


        /// <summary>
        /// Lists the task's active property damages, oldest CreateDate first, as flat API records.
        /// </summary>
        public BaseResult<APITaskPropertyDamagesChromeExtensionResponse> GetTaskPropertyDamagesForChromeExtension(string id)
        {
            var result = new BaseResult<APITaskPropertyDamagesChromeExtensionResponse>();

            var task = GetTaskByTaskIdOrPolicyClaimNo(id);

            if (task != null)
            {
                result.Result = new APITaskPropertyDamagesChromeExtensionResponse();

                result.Result.PropertyDamages = new List<APIPropertyDamage>();

                // Inactive damages are dropped before ordering. For example, three damages where
                // one is inactive give a two-item list in creation order.
                var propertyDamages = task.PropertyDamages.Where(t => t.IsActive).OrderBy(t => t.CreateDate).ToList();

                foreach (var propertyDamag in propertyDamages)
                {
                    // Each field is copied one by one, and the GUID id is turned into a string.
                    var apiPropertyDamage = new APIPropertyDamage();
                    apiPropertyDamage.TaskId = propertyDamag.TaskId;
                    apiPropertyDamage.PropertyDamageAmount = propertyDamag.PropertyDamageAmount;
                    apiPropertyDamage.PropertyDamageDescription = propertyDamag.PropertyDamageDescription;
                    apiPropertyDamage.PropertyDamageId = propertyDamag.PropertyDamageId.ToString();
                    apiPropertyDamage.PropertyDamageName = propertyDamag.PropertyDamageName;
                    apiPropertyDamage.PropertyDamageOwnerAddress = propertyDamag.PropertyDamageOwnerAddress;
                    apiPropertyDamage.PropertyDamageOwnerName = propertyDamag.PropertyDamageOwnerName;
                    apiPropertyDamage.PropertyDamageOwnerTel = propertyDamag.PropertyDamageOwnerTel;

                    result.Result.PropertyDamages.Add(apiPropertyDamage);
                }
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }

        /// <summary>
        /// Lists the task's active wounded people, oldest CreateDate first.
        /// </summary>
        public BaseResult<APITaskWoundedsChromeExtensionResponse> GetTaskWoundedsForChromeExtension(string id)
        {
            var result = new BaseResult<APITaskWoundedsChromeExtensionResponse>();

            var task = GetTaskByTaskIdOrPolicyClaimNo(id);

            if (task != null)
            {
                result.Result = new APITaskWoundedsChromeExtensionResponse();

                result.Result.Woundeds = new List<APIWounded>();

                var woundeds = task.Woundeds.Where(t => t.IsActive).OrderBy(t => t.CreateDate).ToList();

                foreach (var wounded in woundeds)
                {
                    var apiWounded = new APIWounded();
                    apiWounded.TaskId = wounded.TaskId;
                    apiWounded.WoundedAccidentAmount = wounded.WoundedAccidentAmount;
                    // Accident type and wounded type are turned into their sync forms by helper
                    // converters. Name parts, address and location are not set on these outgoing
                    // objects.
                    apiWounded.WoundedAccidentType = ConvertWoundedAccidentTypeToSyncWoundedAccidentType(wounded.WoundedAccidentType);
                    apiWounded.WoundedAge = wounded.WoundedAge;
                    apiWounded.WoundedDescription = wounded.WoundedDescription;
                    apiWounded.WoundedGender = wounded.WoundedGender;
                    apiWounded.WoundedHospitalName = wounded.WoundedHospitalName;
                    // WoundedId goes out as a string. ConvertAPIWoundedToWounded parses it back to
                    // a GUID when it is non-empty.
                    apiWounded.WoundedId = wounded.WoundedId.ToString();
                    apiWounded.WoundedIdCard = wounded.WoundedIdCard;
                    apiWounded.WoundedName = wounded.WoundedName;
                    apiWounded.WoundedTel = wounded.WoundedTel;
                    apiWounded.WoundedType = ConvertWoundedTypeToSyncWoundedType(wounded.WoundedType);

                    result.Result.Woundeds.Add(apiWounded);
                }
            }
            else
            {
                // A missing task leaves Woundeds unset, with only the status code and message
                // filled in.
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }
        #endregion

    }
}
