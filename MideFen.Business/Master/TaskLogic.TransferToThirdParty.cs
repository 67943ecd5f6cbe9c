/*
 * Builds the data sent to an outside party for insurer reporting.
 * GetTasksForTransferDataToThirdParty lists the ids of tasks waiting to be sent for one insurer,
 * GetTaskFullReportForTransferDataToThirdParty assembles the full report for a single task id, and
 * SetTaskTrasnferToThirdPartyResult records how a send turned out. The listing leaves out tasks
 * whose IsSendDataInsurer is true, and the result method sets that flag to true only for the
 * status "success", so a task stays listed until a success is recorded. The report copies task
 * fields into API objects and hands the car party, wounded, property damage, surveyor charge and
 * insurer-car sections to the private Transfrom helpers at the end.
 */
#region using

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

#endregion

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        #region --Transfer Data To Third Party--
        /// <summary>
        /// Loads the task through GetTaskById and, when it is found, fills Result with a new report
        /// object. When no task is found, Result is not set and the response carries StatusCode
        /// "403" with a fixed message.
        /// </summary>
        public BaseResult<APITaskFullReportForTransferDataToThirdParty> GetTaskFullReportForTransferDataToThirdParty(string id)
        {
            var response = new BaseResult<APITaskFullReportForTransferDataToThirdParty>();

            Task objTask = GetTaskById(id);

            if (objTask != null)
            {
                APITaskFullReportForTransferDataToThirdParty objinfo = new APITaskFullReportForTransferDataToThirdParty();

                // CarActNo is assigned only when CarInfo exists. Each car field below checks
                // CarInfo separately and becomes null when it is missing.
                if (objTask.CarInfo != null)
                    objinfo.CarActNo = objTask.CarInfo.actNo;
                objinfo.CarBrand = objTask.CarInfo != null && objTask.CarInfo.carBrand != null ? new APICarBrand()
                {
                    carBrandId = objTask.CarInfo.carBrand.carBrandId,
                    carBrandName = objTask.CarInfo.carBrand.carBrandName
                }
                : null;
                objinfo.CarModel = objTask.CarInfo != null && objTask.CarInfo.carModel != null ? new APICarModel()
                {
                    carModelId = objTask.CarInfo.carModel.carModelId,
                    carModelName = objTask.CarInfo.carModel.carModelName
                }
                : null;
                objinfo.CarRegis = objTask.CarInfo != null ? objTask.CarInfo.carRegis : null;
                objinfo.CarRegisProvice = objTask.CarInfo != null && objTask.CarInfo.carRegisProvince != null ? new APIProvince()
                {
                    provinceCode = objTask.CarInfo.carRegisProvince.provinceCode,
                    provinceName = objTask.CarInfo.carRegisProvince.provinceName,
                    geoID = objTask.CarInfo.carRegisProvince.geoID
                }
                : null;
                // The year goes through ConvertIntToStringDefaultEmptyWithoutZero, and a missing
                // CarInfo gives null instead.
                objinfo.CarYear = objTask.CarInfo != null ? ConvertIntToStringDefaultEmptyWithoutZero(objTask.CarInfo.carYear) : null;
                // The raw DateTime is sent next to a display string. CreateDate is formatted with
                // the class's ci culture as day, short month, two-digit year and time, followed by
                // a fixed suffix.
                objinfo.CreateDateTime = objTask.createDate;
                objinfo.CreateDate = objTask.createDate != null ? ((DateTime)objTask.createDate).ToString("dd MMM yy HH:mm", ci) + " น." : null;
                // UpdateDate and ScheduleDate use the sortable yyyy-MM-dd HH:mm:ss pattern without
                // ci, unlike the display strings.
                objinfo.UpdateDate = objTask.updateDate != null ? ((DateTime)objTask.updateDate).ToString("yyyy-MM-dd HH:mm:ss") : null;
                objinfo.InformerName = objTask.informerName;
                objinfo.InformerTel = objTask.informerTel;
                objinfo.InformerTel2 = objTask.informer_tel2;
                objinfo.InformerTel3 = objTask.informer_tel3;
                objinfo.TaskID = objTask.taskId;
                // Tasks whose taskTypeId is not "INS" get their process from GetTaskProcessClaim.
                // INS tasks copy taskProcess directly and turn its id into a string.
                objinfo.TaskProcess = objTask.taskTypeId != "INS" ? GetTaskProcessClaim(objTask) : new APITaskProcess() { TaskProcessId = objTask.taskProcess.taskProcessId.ToString(), TaskProcessName = objTask.taskProcess.taskProcessName };
                objinfo.TaskType = objTask.taskType != null ? new APITaskType()
                {
                    TaskTypeId = objTask.taskType.taskTypeId,
                    TaskTypeName = objTask.taskType.taskTypeName,
                    Sort = objTask.taskType.sort
                }
                : null;
                // The accident detail falls back to an empty string, not null, when the task has
                // no Na record.
                objinfo.ClaimAccidentDetail = objTask.Na != null ? objTask.Na.naAccidentDetail : "";
                objinfo.ScheduleDateTime = objTask.scheduleDate;
                objinfo.ScheduleDate = objTask.scheduleDate != null ? ((DateTime)objTask.scheduleDate).ToString("yyyy-MM-dd HH:mm:ss") : null;
                objinfo.ScheduleLatitude = objTask.scheduleLatitude;
                objinfo.ScheduleLongitude = objTask.scheduleLongitude;
                objinfo.SchedulePlance = objTask.schedulePlance;
                // ScheduleDateText and ScheduleTimeText split the same schedule date into a date
                // part and a time part. The time part gets the fixed suffix, and both are
                // formatted with ci.
                objinfo.ScheduleDateText = objTask.scheduleDate != null ? ((DateTime)objTask.scheduleDate).ToString("dd MMM yy", ci) : null;
                objinfo.ScheduleTimeText = objTask.scheduleDate != null ? ((DateTime)objTask.scheduleDate).ToString("HH:mm", ci) + " น." : null;
                objinfo.TaskAction = objTask.taskAction != null ? new APITaskAction()
                {
                    taskActionId = objTask.taskAction.taskActionId,
                    taskActionName = objTask.taskAction.taskActionName,
                    sort = objTask.taskAction.sort
                } : null;
               
                objinfo.Na = ConvertTaskToAPITaskNa(objTask);

                // Pictures are converted only when the TaskPicture collection exists; otherwise
                // the report carries null.
                objinfo.TaskPictures = objTask.TaskPicture != null ? objTask.TaskPicture.TransfromTaskPictureToAPITaskPicture() : null;
                // An insurer-car object is always produced, even when CarInfo or Na is missing.
                objinfo.CarInsurer = TransfromTaskToAPICarInsurer(objTask);
                // Each child list is created only when its source collection is non-empty. An
                // absent or empty collection leaves the list null, while a collection whose items
                // are all inactive yields an empty list.
                if (objTask.CarParties != null && objTask.CarParties.Count > 0)
                {
                    objinfo.CarParties = new List<APICarParty>();
                    // ToList copies the collection first, so the IsActive filter and the
                    // CreateDate ordering run over that in-memory list.
                    foreach (var item in objTask.CarParties.ToList().Where(t => t.IsActive).OrderBy(o => o.CreateDate))
                    {
                        objinfo.CarParties.Add(TransfromTaskToAPICarParty(item));
                    }
                }
                objinfo.SummaryOfCase = TransfromTaskToAPISummryOfCase(objTask);
                if (objTask.Woundeds != null && objTask.Woundeds.Count > 0)
                {
                    objinfo.Woundeds = new List<APIWounded>();
                    foreach (var item in objTask.Woundeds.ToList().Where(t => t.IsActive).OrderBy(o => o.CreateDate))
                    {
                        objinfo.Woundeds.Add(TransfromTaskToAPIWounded(item));
                    }
                }
                if (objTask.PropertyDamages != null && objTask.PropertyDamages.Count > 0)
                {
                    objinfo.PropertyDamages = new List<APIPropertyDamage>();
                    foreach (var item in objTask.PropertyDamages.ToList().Where(t => t.IsActive).OrderBy(o => o.CreateDate))
                    {
                        objinfo.PropertyDamages.Add(TransfromTaskToAPIPropertyDamage(item));
                    }
                }
                if (objTask.SurveyorCharges != null && objTask.SurveyorCharges.Count > 0)
                {
                    objinfo.SurveyorCharges = new List<APISurveyorCharge>();
                    // The "== true" comparison compiles for both bool and bool?. With a nullable
                    // flag, a null value is excluded.
                    foreach (var item in objTask.SurveyorCharges.ToList().Where(t => t.IsActive == true).OrderBy(o => o.CreateDate))
                    {
                        objinfo.SurveyorCharges.Add(TransfromTaskToAPISurveyorCharge(item));
                    }
                }
                // This is the same reference that GetTasksForTransferDataToThirdParty requires to
                // be non-empty when it picks tasks.
                objinfo.TELNEFENTaskRef = objTask.telnefenTaskRef;

                response.Result = objinfo;
            }
            else
            {
                response.StatusCode = "403";
                response.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }
            return response;
        }
        /// <summary>
        /// Returns the ids of tasks ready to send for one insurer, oldest createDate first. The
        /// date range is applied only when both startDate and endDate are non-empty; if either is
        /// missing, no date filter is used.
        /// </summary>
        public BaseResult<APITasksForTransferDataToThirdParty> GetTasksForTransferDataToThirdParty(string startDate, string endDate, string insurerID)
        {
            var response = new BaseResult<APITasksForTransferDataToThirdParty>();            

            // An unknown insurerID stops the method early with StatusCode "403" and a fixed
            // message, and Result stays unset.
            InsurerLogic insurerLogic = new InsurerLogic();
            var insurer = insurerLogic.getInsurerById(insurerID);
            if(insurer == null)
            {
                response.StatusCode = "403";
                response.Message = "ไม่พบข้อมูลรหัสบริษัทประกันภัย";
                return response;
            }

            // A task is eligible only if its taskProcessId equals one of these four class-level
            // status values.
            int[] filterTaskProcessIDs = new int[]{ 
                StatusKeyData, 
                StatusInvoice, 
                StatusPay,
                StatusAcceptJobInsurance
            };

            // The filters are chained with Where, so the optional date filter below is added to
            // these conditions before ToList runs.
            var repository = new Repository<Task>(_context);
            // A task qualifies only if it has a telnefenTaskRef, is in one of the listed states,
            // has not been sent successfully, and belongs to this insurer.
            var tasks = repository.GetQuery()
                .Where(t =>
                    (
                        !string.IsNullOrEmpty(t.telnefenTaskRef) &&
                        filterTaskProcessIDs.Contains(t.taskProcessId) &&
                        (!t.IsSendDataInsurer.HasValue || (t.IsSendDataInsurer.HasValue && !t.IsSendDataInsurer.Value)) &&
                        t.insId == insurerID
                    )
                );

            if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
            {
                // Both dates must match dd/MM/yyyy exactly. ParseExact throws on any other shape,
                // and this method does not catch that exception. The end date gets " 23:59"
                // appended, so an endDate of d is compared against d at 23:59 and tasks from most
                // of that last day are included.
                DateTime sDate = DateTime.ParseExact(startDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                DateTime eDate = DateTime.ParseExact(endDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                // Tasks with no createDate pass this filter whatever dates are given.
                tasks = tasks.Where(t => (t.createDate >= sDate && t.createDate <= eDate) || (!t.createDate.HasValue));
            }

            response.Result = new APITasksForTransferDataToThirdParty();
            // Only task ids are returned, ordered by createDate. The full data for each id is what
            // GetTaskFullReportForTransferDataToThirdParty builds.
            response.Result.Tasks = tasks.OrderBy(o => o.createDate).Select(s => s.taskId).ToList();

            return response;
        }

        /// <summary>
        /// Records the outcome of sending one task. Any status string is stored as given, but only
        /// an exact, case-sensitive "success" sets IsSendDataInsurer to true and so removes the
        /// task from later listings; any other status keeps it listed. Any exception, including one
        /// from saving, becomes StatusCode "500", with the exception text in SystemErrorMessage.
        /// </summary>
        public BaseResult<bool> SetTaskTrasnferToThirdPartyResult(string taskId, string status, string description)
        {
            var response = new BaseResult<bool>();
            
            try
            {
                string successStatus = "success";
                var repository = new Repository<Task>(_context);
                // A missing task gives StatusCode "403" with a fixed message, and Result is not
                // set.
                var objTask = repository.Find(t => t.taskId == taskId).FirstOrDefault();
                if (objTask != null)
                {
                    objTask.IsSendDataInsurer = status == successStatus;
                    objTask.SendDataInsurerStatus = status;
                    // The date comes from local time via DateTime.Now. Each call overwrites the
                    // previous status, date and description.
                    objTask.SendDataInsurerDate = DateTime.Now;
                    objTask.SendDataInsurerDesc = description;
                    // Result becomes true only after SaveChanges returns; a failure there falls
                    // into the catch block.
                    repository.SaveChanges();
                    response.Result = true;
                }
                else
                {
                    response.StatusCode = "403";
                    response.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = "500";
                response.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                response.SystemErrorMessage = ex.Message;
            }
            return response;
        }
        #endregion --Transfer Data To Third Party--

        #region --Convert-Method-
        /// <summary>
        /// Copies one property damage record. The owner name info and location place objects are
        /// always created, while title, amphur, district, province and damage type stay null when
        /// their source references are missing.
        /// </summary>
        private APIPropertyDamage TransfromTaskToAPIPropertyDamage(PropertyDamage property)
        {
            APIPropertyDamage objinfo = new APIPropertyDamage();

            objinfo.TaskId = property.TaskId;
            objinfo.PropertyDamageAmount = property.PropertyDamageAmount;
            objinfo.PropertyDamageDescription = property.PropertyDamageDescription;
            // Numeric ids are turned into strings for the API objects, as in the other converters
            // here.
            objinfo.PropertyDamageId = property.PropertyDamageId.ToString();
            objinfo.PropertyDamageName = property.PropertyDamageName;
            objinfo.PropertyDamageOwnerAddress = property.PropertyDamageOwnerAddress;
            objinfo.PropertyDamageOwnerName = property.PropertyDamageOwnerName;
            objinfo.PropertyDamageOwnerTel = property.PropertyDamageOwnerTel;
            objinfo.PropertyDamageOwnerNameInfo = new APIPersonInfo();
            objinfo.PropertyDamageOwnerNameInfo.FirstName = property.PropertyDamageOwnerFirstName;
            objinfo.PropertyDamageOwnerNameInfo.LastName = property.PropertyDamageOwnerLastName;
            if (property.PropertyDamageOwnerTitle != null)
            {
                objinfo.PropertyDamageOwnerNameInfo.Title = new SyncTitleName()
                {
                    TitleCode = property.PropertyDamageOwnerTitle.titleCode,
                    TitleName = property.PropertyDamageOwnerTitle.titleName
                };
            }
            objinfo.PropertyDamageOwnerLocationPlace = new APILocationPlace();
            if (property.PropertyDamageOwnerAmphur != null)
            {
                objinfo.PropertyDamageOwnerLocationPlace.Amphur = new SyncAmphur()
                {
                    AmphurCode = property.PropertyDamageOwnerAmphur.aumphurCode,
                    AmphurName = property.PropertyDamageOwnerAmphur.aumphurName
                };
            }
            if (property.PropertyDamageOwnerDistrict != null)
            {
                objinfo.PropertyDamageOwnerLocationPlace.District = new SyncDistrict()
                {
                    DistrictCode = property.PropertyDamageOwnerDistrict.districtCode,
                    DistrictName = property.PropertyDamageOwnerDistrict.districtName
                };
            }
            if (property.PropertyDamageOwnerProvince != null)
            {
                objinfo.PropertyDamageOwnerLocationPlace.Province = new SyncProvince()
                {
                    ProvinceCode = property.PropertyDamageOwnerProvince.provinceCode,
                    ProvinceName = property.PropertyDamageOwnerProvince.provinceName
                };
            }
            if (property.PropertyDamageType != null)
            {
                // The damage type is carried in a SyncWoundedType, with WoundedTypeId and
                // WoundedTypeName copied across.
                objinfo.PropertyDamageType = new SyncWoundedType()
                {
                    SyncWoundedTypeId = property.PropertyDamageType.WoundedTypeId,
                    SyncWoundedTypeName = property.PropertyDamageType.WoundedTypeName
                };
            }

            return objinfo;
        }
        /// <summary>
        /// Copies one surveyor charge. ServiceType is set only when ServiceTypeId has a value, and
        /// the int cast reads that value.
        /// </summary>
        private APISurveyorCharge TransfromTaskToAPISurveyorCharge(SurveyorCharge surveyorCharge)
        {
            APISurveyorCharge objinfo = new APISurveyorCharge();
            objinfo.Quantity = surveyorCharge.Quantity;
            objinfo.ServiceDesc = surveyorCharge.ServiceDesc;
            if (surveyorCharge.ServiceTypeId != null)
            {
                objinfo.ServiceType = new SyncServiceType()
                {
                    ServiceTypeId = (int)surveyorCharge.ServiceTypeId
                };
            }
            objinfo.SurveyorChargeId = surveyorCharge.SurveyorChargeId.ToString();
            objinfo.Total = surveyorCharge.Total;
            objinfo.UnitPrice = surveyorCharge.UnitPrice;
            return objinfo;
        }
        /// <summary>
        /// Copies one wounded person. The accident type and wounded type go through their Convert
        /// helpers. The name and location objects are always created and are filled only from title
        /// and place references that are not null.
        /// </summary>
        private APIWounded TransfromTaskToAPIWounded(Wounded wounded)
        {
            APIWounded objinfo = new APIWounded();
            objinfo.TaskId = wounded.TaskId;
            objinfo.WoundedAccidentAmount = wounded.WoundedAccidentAmount;
            objinfo.WoundedAccidentType = ConvertWoundedAccidentTypeToSyncWoundedAccidentType(wounded.WoundedAccidentType);
            objinfo.WoundedAge = wounded.WoundedAge;
            objinfo.WoundedDescription = wounded.WoundedDescription;
            objinfo.WoundedGender = wounded.WoundedGender;
            objinfo.WoundedHospitalName = wounded.WoundedHospitalName;
            objinfo.WoundedId = wounded.WoundedId.ToString();
            objinfo.WoundedIdCard = wounded.WoundedIdCard;
            objinfo.WoundedTel = wounded.WoundedTel;
            objinfo.WoundedType = ConvertWoundedTypeToSyncWoundedType(wounded.WoundedType);
            objinfo.WoundedNameInfo = new APIPersonInfo();
            objinfo.WoundedNameInfo.FirstName = wounded.WoundedFirstName;
            objinfo.WoundedNameInfo.LastName = wounded.WoundedLastName;
            if (wounded.WoundedTitle != null)
            {
                objinfo.WoundedNameInfo.Title = new SyncTitleName()
                {
                    TitleCode = wounded.WoundedTitle.titleCode,
                    TitleName = wounded.WoundedTitle.titleName
                };
            }
            objinfo.WoundedAddress = wounded.WoundedAddress;
            objinfo.WoundedLocationPlace = new APILocationPlace();
            if (wounded.WoundedAmphur != null)
            {
                objinfo.WoundedLocationPlace.Amphur = new SyncAmphur()
                {
                    AmphurCode = wounded.WoundedAmphur.aumphurCode,
                    AmphurName = wounded.WoundedAmphur.aumphurName
                };
            }
            if (wounded.WoundedDistrict != null)
            {
                objinfo.WoundedLocationPlace.District = new SyncDistrict()
                {
                    DistrictCode = wounded.WoundedDistrict.districtCode,
                    DistrictName = wounded.WoundedDistrict.districtName
                };
            }
            if (wounded.WoundedProvince != null)
            {
                objinfo.WoundedLocationPlace.Province = new SyncProvince()
                {
                    ProvinceCode = wounded.WoundedProvince.provinceCode,
                    ProvinceName = wounded.WoundedProvince.provinceName
                };
            }
            return objinfo;
        }
        /// <summary>
        /// Damages are converted only when CarPartyDamages exists and are passed without an
        /// IsActive filter. The driver and car info converters both receive the whole party record.
        /// </summary>
        private APICarParty TransfromTaskToAPICarParty(CarParty carPartyData)
        {
            APICarParty objinfo = new APICarParty();
            objinfo.TaskId = carPartyData.TaskId;
            objinfo.CarPartyId = carPartyData.CarPartyId.ToString();
            if (carPartyData.CarPartyDamages != null)
            {
                objinfo.CarPartyDamages = ConvertCarDamageToAPICarInsurerDamages(carPartyData.CarPartyDamages);
            }
            objinfo.CarPartyDriver = ConvertCarPartyToAPICarInsurerDriver(carPartyData);
            objinfo.CarPartyInfo = ConvertCarPartyToAPICarInformation(carPartyData);
            objinfo.SummaryDamageCar = carPartyData.SummaryDamageCar;
            return objinfo;
        }
        /// <summary>
        /// Builds the insurer-side car section. Damages are included only when CarInfo and its
        /// damage list exist, and only those whose nullable IsActive is true are kept, so a null
        /// IsActive counts as inactive. Driver and car info receive CarInfo even when it is null,
        /// leaving those converters to decide what a missing car yields.
        /// </summary>
        private APICarInsurer TransfromTaskToAPICarInsurer(Task taskData)
        {
            APICarInsurer objInfo = new APICarInsurer();
            objInfo.TaskId = taskData.taskId;
            // SummaryDamageInsurerCar comes from the Na record, not from CarInfo, and is null when
            // there is no Na.
            objInfo.SummaryDamageInsurerCar = taskData.Na == null ? null : taskData.Na.SummaryDamageInsurerCar;
            if (taskData.CarInfo != null && taskData.CarInfo.CarInsurerDamages != null)
            {
                objInfo.CarInsurerDamages = ConvertCarDamageToAPICarInsurerDamages(taskData.CarInfo.CarInsurerDamages.Where(t => t.IsActive.HasValue && t.IsActive.Value).ToList());
            }
            objInfo.CarInsurerDriver = ConvertCarInfoToAPICarInsurerDriver(taskData.CarInfo);
            objInfo.CarInsurerInfo = ConvertCarInfoToAPICarInformation(taskData.CarInfo);
            return objInfo;
        }
        #endregion
    }
}
