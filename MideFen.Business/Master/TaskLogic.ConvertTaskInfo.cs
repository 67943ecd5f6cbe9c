/*
 * Turns one task entity and its loaded related records into the response objects a client app
 * reads. ConvertTaskToAPITaskInfoResponse is the entry point. It copies the car, policy and
 * schedule fields and hands the harder parts to helpers: ConvertTaskToAPITaskNa (which calls
 * ConvertTaskFullReportDetail), GetTaskProcessClaim, ConvertTaskProcessLogToAPI and
 * GetClaimDistanceByTask. Display dates go through the class's ci culture or a new th-TH culture,
 * so the year follows the Thai Buddhist calendar, and times get a Thai suffix. Status handling
 * depends on the class's numeric status constants and their order.
 */
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Utility;
using log4net;
using MideFen.DataAccess;

using System.Globalization;
using System.Transactions;
using MasterObj = MideFen.DataAccess.Object;
using MideFen.Business.SurveyorPoint;
using Newtonsoft.Json;
using System.Threading.Tasks;
using MideFen.DataAccess.SurveyorPointObject;
using MideFen.Library;

using MideFen.Business;
using System.Data.Entity;
using AccidentTypeDAO = MideFen.DataAccess.Entity.AccidentType;





namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Builds the mobile-app view of one task. CarInfo is null-checked for every field that
        /// reads it.
        /// SummaryOfCase is read without a check when Na is present, so those must be loaded.
        /// </summary>
        public APITaskInfoResponse ConvertTaskToAPITaskInfoResponse(DataAccess.Entity.Task task, string requestAccId, bool allowUnAssign = false)
        {
            // The task must not be null. For "INS" tasks, taskProcess must be loaded, because its
            // name is read without a check. When Na is present, SummaryOfCase must be loaded too,
            // because ConvertTaskFullReportDetail reads it without a check.
            var source = task;
            // A new SurveyorPointLogic is made on every call. It is used only to fill TaskPoint,
            // and only when the task has an assigned account; unassigned tasks get a null
            // TaskPoint.
            var logicSurveyorPoint = new SurveyorPointLogic();

            // IsManual is true only when the assigned account id, lower-cased, equals requestAccId
            // lower-cased, so requestAccId must be non-null whenever a task is assigned.
            // TaskProcessLog has three cases. With allowUnAssign it uses Guid.Empty and the allow
            // flag, so every account's entries are kept. Without it, an unassigned task gets null.
            // An assigned task gets only the assignee's entries for the account-filtered statuses.
            // CarDriverName falls back to first and last name joined by a space, which gives " "
            // when both are null.
            return new APITaskInfoResponse
            {
                CarBrand = source.CarInfo != null && source.CarInfo.carBrand != null ?
                new APICarBrand
                {
                    carBrandId = source.CarInfo.carBrand.carBrandId,
                    carBrandName = source.CarInfo.carBrand.carBrandName
                } : null,
                CarModel = source.CarInfo != null && source.CarInfo.carModel != null ?
                new APICarModel
                {
                    carModelId = source.CarInfo.carModel.carModelId,
                    carModelName = source.CarInfo.carModel.carModelName
                } : null,
                CarRegis = source.CarInfo != null ? source.CarInfo.carRegis : null,
                CarRegisProvice = source.CarInfo != null && source.CarInfo.carRegisProvince != null ?
                new APIProvince
                {
                    provinceCode = source.CarInfo.carRegisProvince.provinceCode,
                    provinceName = source.CarInfo.carRegisProvince.provinceName,
                    geoID = source.CarInfo.carRegisProvince.geoID
                } : null,
                CarYear = source.CarInfo != null ? ConvertIntToStringDefaultEmptyWithoutZero(source.CarInfo.carYear) : null,
                CreateDateTime = source.createDate,
                CreateDate = source.createDate.HasValue ? source.createDate.Value.ToString("dd MMM yy HH:mm", ci) + " น." : null,
                UpdateDate = source.updateDate.HasValue ? source.updateDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                InformerName = source.informerName,
                InformerTel = source.informerTel,
                InformerTel2 = source.informer_tel2,
                InformerTel3 = source.informer_tel3,
                TaskID = source.taskId,
                TaskProcess = source.taskTypeId == "INS" ? new APITaskProcess { TaskProcessId = source.taskProcess.taskProcessId.ToString(), TaskProcessName = source.taskProcess.taskProcessName } : GetTaskProcessClaim(source),
                TaskType = source.taskType == null ? null : new APITaskType { TaskTypeId = source.taskType.taskTypeId, TaskTypeName = source.taskType.taskTypeName, Sort = source.taskType.sort },
                CancelNote = source.cancelNote,
                Inspection = source.Inspection.TransfromTaskInspectionToAPITaskInspection(),
                Na = ConvertTaskToAPITaskNa(source),
                ClaimAccidentDetail = source.Na != null ? source.Na.naAccidentDetail : "",
                Note = source.note,
                ScheduleDateTime = source.scheduleDate,
                ScheduleDate = source.scheduleDate.HasValue ? source.scheduleDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                ScheduleLatitude = source.scheduleLatitude,
                ScheduleLongitude = source.scheduleLongitude,
                SchedulePlance = source.schedulePlance,
                TaskAction = source.taskAction == null ?
                    null :
                    new APITaskAction { taskActionId = source.taskAction.taskActionId, taskActionName = source.taskAction.taskActionName, sort = source.taskAction.sort },
                TaskPictures = source.TaskPicture != null ? source.TaskPicture.TransfromTaskPictureToAPITaskPicture() : null,
                CarType = source.CarInfo != null && source.CarInfo.carType != null ?
                new APICarType
                {
                    CarTypeID = source.CarInfo.carType.carTypeID,
                    CarTypeName = source.CarInfo.carType.carTypeName,
                    sort = source.CarInfo.carType.sort
                } : null,
                CarChassis = source.CarInfo != null ? source.CarInfo.carChassis : null,
                CarEngine = source.CarInfo != null ? source.CarInfo.carEngine : null,
                CarMile = source.CarInfo != null ? source.CarInfo.carMile : null,
                CarColor = source.CarInfo != null && source.CarInfo.carColor != null ?
                new APICarColor
                {
                    colorID = source.CarInfo.carColor.carColorId,
                    colorName = source.CarInfo.carColor.carColorName,
                    sort = source.CarInfo.carColor.sort
                } : null,
                ScheduleDateText = source.scheduleDate.HasValue ? source.scheduleDate.Value.ToString("dd MMM yy", ci) : null,
                ScheduleTimeText = source.scheduleDate.HasValue ? source.scheduleDate.Value.ToString("HH:mm", ci) + " น." : null,
                IsManual = source.assignAccId.HasValue ? source.assignAccId.Value.ToString().ToLower() == requestAccId.ToLower() ? true : false : false,
                PolicyDriverName1 = source.CarInfo != null ? source.CarInfo.policyDriver1 : "",
                PolicyDriverName2 = source.CarInfo != null ? source.CarInfo.policyDriver2 : "",
                PolicyEndDate = source.CarInfo?.policyEndDate == null ? null : source.CarInfo.policyEndDate.Value.ToString("dd MMM yy", ci),
                PolicyNo = source.CarInfo != null ? source.CarInfo.policyNo : "",
                PolicyOwner = source.CarInfo != null ? source.CarInfo.policyOwner : "",
                PolicyType = source.CarInfo != null ? source.CarInfo.policyType : "",
                PolicyClaimNo = source.CarInfo != null ? source.CarInfo.policyClaimNo : "",
                RefBribefen = source.RefBribefen,
                PolicyInsurer = source.CarInfo != null && source.CarInfo.policyInsurer != null ?
                new APIInsurer
                {
                    InsurerId = source.CarInfo.policyInsurer.InsID,
                    InsurerNameEN = source.CarInfo.policyInsurer.InsName_en,
                    InsurerNameTH = source.CarInfo.policyInsurer.InsName
                } : null,
                TaskProcessLog = !source.assignAccId.HasValue || allowUnAssign ? (allowUnAssign ? ConvertTaskProcessLogToAPI(source.TaskProcessLogs, Guid.Empty, true).ToList() : null) : ConvertTaskProcessLogToAPI(source.TaskProcessLogs, source.assignAccId.Value).ToList(),
                CarDriverGender = source.CarInfo?.CarDriverGender,
                CarDriverName = source.CarInfo == null ? null : (!string.IsNullOrEmpty(source.CarInfo.CarDriverName) ? source.CarInfo.CarDriverName : source.CarInfo.CarDriverFName + " " + source.CarInfo.CarDriverLName),
                CarDriverTel = source.CarInfo?.CarDriverTel,
                TaskPoint = source.assignAccId == null ? null : logicSurveyorPoint.GetAPITaskPointForTaskHistoryByTaskId(source.taskId, source.assignAccId.Value),
                TaskGenerateCode = GetTaskGenerateCode(source.taskId),
                ScheduleAmphurName = source.ScheduleAmphur != null ? source.ScheduleAmphur.aumphurName.Trim() : "",
                ScheduleProvinceName = source.ScheduleProvince != null ? source.ScheduleProvince.provinceName.Trim() : "",
                TrackingTaskId = source.TrackingTaskId,
                IsCarAct = source.IsCarAct.HasValue ? source.IsCarAct.Value : false,
                CarActNo = source.CarInfo?.actNo,
                AccId = source.assignAccId.HasValue ? source.assignAccId.Value.ToString() : string.Empty,
                ClaimDistance = GetClaimDistanceByTask(source),

            };
        }

        /// <summary>
        /// Prefers the stored ClaimDistance and computes one only when it is null. In both cases
        /// the value is rounded to two places and formatted with thousands separators, dropping
        /// trailing zeros. For example, 1234.567 becomes "1,234.57 km." and 0 becomes "0 km.".
        /// </summary>
        public string GetClaimDistanceByTask(MideFen.DataAccess.Entity.Task task)
        {
            string claimDistance = "";
            try
            {
                if (task.ClaimDistance != null)
                {
                    // Math.Round without a mode uses round-half-to-even. The "#,##0.##" pattern
                    // uses the current culture's group and decimal symbols.
                    claimDistance = Math.Round((double)task.ClaimDistance, 2).ToString("#,##0.##") + " km.";
                }
                else
                {
                    // The fallback builds a PricingLogic over the same task and asks it for the
                    // distance between the start point and the arrival point. Any exception it
                    // raises goes up to the caller unchanged.
                    var pricingLogic = new PricingLogic(task);
                    var distance = pricingLogic.CalculationDistanceBetweenStartAndArrived();
                    claimDistance = Math.Round(distance, 2).ToString("#,##0.##") + " km.";
                }

            }
            catch (Exception)
            {

                throw;
            }
            return claimDistance;
        }

        /// <summary>
        /// Returns null when the task has no Na record, so callers and the ClaimAccidentDetail
        /// field must treat the whole accident block as optional.
        /// </summary>
        public APITaskNA ConvertTaskToAPITaskNa(DataAccess.Entity.Task task)
        {
            // The th-TH culture defaults to the Thai Buddhist calendar, so "yy" prints the last
            // two digits of the Buddhist-era year, which runs 543 ahead of the Gregorian year.
            var cultureInfoTh = new CultureInfo("th-TH");

            var na = task.Na;

            if (na == null)
                return null;

            // ClaimAccidentDate comes from the task's own AccidentDate, not from the Na record. It
            // is an empty string, not null, when the date is missing. The nested full report
            // reaches SummaryOfCase, so a task with Na must also have it loaded.
            return new APITaskNA
            {
                ClaimAccidentDate = task.AccidentDate.HasValue ? task.AccidentDate.Value.ToString("dd MMM yy HH:mm", cultureInfoTh) + " น." : "",
                IsSameInform = na.isSameInform,
                NotInformDetail = na.notInformDetail,
                IsWounded = na.isWounded,
                WoundedTotal = na.woundedTotal,
                IsDeceased = na.isDeceased,
                DeceasedTotal = na.deceasedTotal,
                DamageInsurerCar = na.damageInsurerCar,
                DamageThirdPartyCar = na.damageThirdPartyCar,
                ClaimRequest = na.claimRequest,
                Deduct = na.deduct,
                Excess = na.excess,
                NaNote = na.naNote,
                ResultsCaseId = na.resultCaseId,
                TaskFullReportDetail = ConvertTaskFullReportDetail(task),
            };

        }

        /// <summary>
        /// Collects the summary's document flags into one readable list and adds accident date,
        /// time and place plus the nested wounded, property and car-party lists. SummaryOfCase is
        /// dereferenced directly, so a missing summary throws a NullReferenceException here.
        /// </summary>
        public APITaskFullReportDetail ConvertTaskFullReportDetail(DataAccess.Entity.Task task)
        {
            var apiTaskNaDetail = new APITaskFullReportDetail();

            var cultureInfoTh = new CultureInfo("th-TH");

            string dialy = "คัดประจำวัน";
            string evidencePartyText = "รับหลักฐานจากคู่กรณี";
            string documentConfessText = "บันทึกยอมรับผิด";
            string contactCard = "บัตรติดต่อ";

            var summaryOfCase = task.SummaryOfCase;

            // Each flag is compared with true, so a null flag counts as not set. The labels are
            // added in this fixed order: daily copy, party evidence, confession record, contact
            // card.
            var docList = new List<string>();
            if (summaryOfCase.CopyDialy == true)
            {
                docList.Add(dialy);
            }

            if (summaryOfCase.EvidenceParty == true)
            {
                docList.Add(evidencePartyText);
            }

            if (summaryOfCase.DocumentConfess == true)
            {
                docList.Add(documentConfessText);
            }

            if (summaryOfCase.ContactCard == true)
            {
                docList.Add(contactCard);
            }

            // Date and time are split into two strings. The time gets the Thai suffix; both are
            // null when AccidentDate is empty.
            apiTaskNaDetail.AccidentDate = task.AccidentDate.HasValue ? task.AccidentDate.Value.ToString("dd MMM yy", cultureInfoTh) : null;
            apiTaskNaDetail.AccidentTime = task.AccidentDate.HasValue ? task.AccidentDate.Value.ToString("HH:mm", cultureInfoTh) + " น." : null;
            // The accident place reuses the task's schedule place; there is no separate
            // accident-location field.
            apiTaskNaDetail.AccidentPlace = task.schedulePlance;
            // Labels are joined by a bare comma with no space. For example, CopyDialy and
            // ContactCard set gives "คัดประจำวัน,บัตรติดต่อ". No flags set gives "".
            apiTaskNaDetail.ClaimRequest = docList.Count > 0 ? string.Join(",", docList) : "";

            apiTaskNaDetail.SummaryOfCaseAccidentDetail = summaryOfCase.AccidentDetail;
            apiTaskNaDetail.SummaryOfCaseAccidentResultDetail = summaryOfCase.AccidentResultDetail;
            // A missing accident type yields an empty name, not null.
            apiTaskNaDetail.SummaryOfCaseAccidentTypeName = summaryOfCase.AccidentType != null ? summaryOfCase.AccidentType.AccidentTypeName : "";

            // These three lists come from sibling converters of this class, each working from the
            // whole task.
            apiTaskNaDetail.Woundeds = ConvertTaskToAPIWoundeds(task);
            apiTaskNaDetail.PropertyDamages = ConvertTaskToAPIPropertyDamages(task);
            apiTaskNaDetail.CarParties = ConvertTaskToAPICarPartyList(task);

            return apiTaskNaDetail;
        }

        /// <summary>
        /// Zero is treated as "not entered". For example, a car year of 0 returns "" and 2015
        /// returns "2015".
        /// </summary>
        public string ConvertIntToStringDefaultEmptyWithoutZero(int value)
        {
            if (value == 0) return "";
            return Convert.ToString(value);
        }


        /// <summary>
        /// Returns null, not an empty list, when the log collection is null. Otherwise it keeps
        /// only statuses in the full set, newest first. Every kept entry must have a createDate,
        /// because its Value is read to build the text fields.
        /// </summary>
        public List<APITaskProcessLogResponse> ConvertTaskProcessLogToAPI(List<DataAccess.Entity.TaskProcessLog> taskProcessLog, Guid assignAccId, bool allowUnAssign = false)
        {
            List<APITaskProcessLogResponse> result = null;

            if (taskProcessLog != null)
            {
                // The full set adds image rejection, image approval and cancel to the limited set.
                // Entries with those three statuses skip the account filter.
                int[] taskProcessForFullAPI = new int[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive, StatusSendTask, StatusRejectImage, StatusApproveImage, StatusCancel,StatusRejectTask };
                int[] taskProcessForLimitAPI = new int[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive, StatusSendTask, StatusRejectTask };

                taskProcessLog = taskProcessLog.Where(t => taskProcessForFullAPI.Contains(t.taskProcessId))
                                              .OrderByDescending(o => o.createDate)
                                              .ToList();

                result = new List<APITaskProcessLogResponse>();
                foreach (var o in taskProcessLog)
                {
                    // Limited-set statuses are a surveyor's own steps, and they are kept only for
                    // the assigned account unless allowUnAssign is set. For example, with assignee
                    // A, an Arrive by A is kept, an Arrive by B is dropped, and a Cancel by B is
                    // kept.
                    if (taskProcessForLimitAPI.Contains(o.taskProcessId))
                    {
                        if ((o.accId.HasValue && o.accId == assignAccId) || allowUnAssign)
                        {
                            // Only these account-filtered entries carry CreateDateTime and
                            // coordinates.
                            result.Add(
                                new APITaskProcessLogResponse
                                {
                                    CreateBy = o.createBy,
                                    CreateDateTime = o.createDate,
                                    CreateDateText = o.createDate.Value.ToString("dd MMM yyyy", ci),
                                    CreateTimeText = o.createDate.Value.ToString("HH:mm:ss", ci),
                                    Latitude = o.latitude,
                                    Longitude = o.longitude,
                                    Id = o.Id.ToString(),
                                    TaskProcess = ConvertTaskProcessToAPI(o.taskProcess),
                                });
                        }
                    }
                    else
                    {
                        // Entries outside the limited set leave CreateDateTime, Latitude and
                        // Longitude unset.
                        result.Add(
                               new APITaskProcessLogResponse
                               {
                                   CreateBy = o.createBy,
                                   CreateDateText = o.createDate.Value.ToString("dd MMM yyyy", ci),
                                   CreateTimeText = o.createDate.Value.ToString("HH:mm:ss", ci),
                                   Id = o.Id.ToString(),
                                   TaskProcess = ConvertTaskProcessToAPI(o.taskProcess),
                               }
                        );
                    }

                }

            }
            return result;
        }

        /// <summary>
        /// A null process yields an empty APITaskProcess rather than null, so response fields are
        /// never null from this call.
        /// </summary>
        public APITaskProcess ConvertTaskProcessToAPI(TaskProcess taskProcess)
        {
            APITaskProcess apiTaskProcess = new APITaskProcess();
            if (taskProcess != null)
            {
                apiTaskProcess.Sort = taskProcess.sort;
                apiTaskProcess.TaskProcessId = taskProcess.taskProcessId.ToString();
                apiTaskProcess.TaskProcessName = taskProcess.taskProcessName;
                // The image-approval status is always shown with the fixed Thai approval label,
                // whatever name is stored.
                if (taskProcess.taskProcessId == StatusApproveImage)
                {
                    apiTaskProcess.TaskProcessName = "อนุมัติ";
                }

            }
            return apiTaskProcess;
        }

        /// <summary>
        /// Works out the status shown for non-"INS" tasks by applying rules in order, so later
        /// rules override earlier ones. task.taskProcess must be loaded, since its name is read
        /// without a check. The rules rely on the numeric order of the status constants.
        /// </summary>
        private APITaskProcess GetTaskProcessClaim(DataAccess.Entity.Task task)
        {
            var preappintChangeText = "รออนุมัติ";

            var apiTaskProcess = new APITaskProcess();
            apiTaskProcess.TaskProcessId = task.taskProcessId.ToString();
            apiTaskProcess.TaskProcessName = task.taskProcess.taskProcessName;

            // An arrived task that has uploaded pictures is shown with the upload-picture id and
            // text instead of arrival.
            if (task.taskProcessId == StatusArrive && (task.IsUpload.HasValue && task.IsUpload.Value))
            {
                apiTaskProcess.TaskProcessId = statusUploadPictureClaim;
                apiTaskProcess.TaskProcessName = statusUploadPictureClaimText;
            }

            // A sent task keeps its id but shows the Thai "awaiting approval" text.
            if (task.taskProcessId == StatusSendTask)
            {
                apiTaskProcess.TaskProcessId = task.taskProcessId.ToString();
                apiTaskProcess.TaskProcessName = preappintChangeText;
            }

            // Any status beyond "sent" first gets back its stored name.
            if (task.taskProcessId > StatusSendTask)
            {
                apiTaskProcess.TaskProcessId = task.taskProcessId.ToString();
                apiTaskProcess.TaskProcessName = task.taskProcess.taskProcessName;

                // Any status beyond image approval, except cancel, is folded into the
                // image-approval id and shown as "Pre-Approved". Cancel keeps its own id and name.
                if (task.taskProcessId > StatusApproveImage && task.taskProcessId !=StatusCancel) {
                    apiTaskProcess.TaskProcessId = StatusApproveImage.ToString();
                    apiTaskProcess.TaskProcessName = "Pre-Approved";
                }

            }



            return apiTaskProcess;
        }


        /// <summary>
        /// A null accident type maps to null rather than to an empty object.
        /// </summary>
        private SyncAccidentType ConvertAccidentTypeToSyncAccidentType(AccidentTypeDAO accidentType)
        {
            SyncAccidentType syncAccidentType = null;

            if (accidentType != null)
            {
                syncAccidentType = new SyncAccidentType
                {
                    SyncAccidentTypeId = accidentType.AccidentTypeId,
                    Sort = accidentType.Sort,
                    SyncAccidentTypeName = accidentType.AccidentTypeName,
                };
            }

            return syncAccidentType;
        }

        /// <summary>
        /// This is the public counterpart of ConvertDatetimeToAPIDateFormat and uses the same
        /// pattern. With no culture argument, "/" becomes the current culture's date separator and
        /// the year follows that culture's calendar.
        /// </summary>
        public string ConvertDatetimeToAPIFormat(DateTime? date)
        {
            string apiDateFormat = "dd/MM/yyyy";
            if (date.HasValue)
            {
                return date.Value.ToString(apiDateFormat);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null date gives null, so callers can tell a missing value from an empty one.
        /// </summary>
        private string ConvertDatetimeToAPIDateTimeFormat(DateTime? date)
        {
            string apiDateFormat = "yyyy-MM-dd HH:mm:ss";
            if (date.HasValue)
            {
                return date.Value.ToString(apiDateFormat);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern and behaviour as ConvertDatetimeToAPIFormat.
        /// </summary>
        private string ConvertDatetimeToAPIDateFormat(DateTime? date)
        {
            string apiDateFormat = "dd/MM/yyyy";
            if (date.HasValue)
            {
                return date.Value.ToString(apiDateFormat);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a 24-hour hour and minute only, with no suffix, unlike the display times above.
        /// </summary>
        private string ConvertDatetimeToAPITimeFormat(DateTime? date)
        {
            string apiDateFormat = "HH:mm";
            if (date.HasValue)
            {
                return date.Value.ToString(apiDateFormat);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Null or empty input gives null. Any other string must match the
        /// day/month/four-digit-year pattern in the current culture exactly, or ParseExact throws a
        /// FormatException to the caller.
        /// </summary>
        private DateTime? ConvertStringToDatetime(string dateStr)
        {
            string apiDateFormat = "dd/MM/yyyy";

            if (!string.IsNullOrEmpty(dateStr))
            {
                return DateTime.ParseExact(dateStr, apiDateFormat, CultureInfo.CurrentCulture);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Errors are reported through the result, not thrown: an exception sets Result to "",
        /// StatusCode to "500" and Message, and is logged. An empty insurerId skips generation and
        /// leaves Result unset. A null insurerId passes the empty-string check and goes on to
        /// GetClaimNo.
        /// </summary>
        public BaseResult<string> GetPolicyClaimNo(string insurerId)
        {
            var result = new BaseResult<string>();
            try
            {
                // The generator shares this class's _context, so it sees the same unit of work as
                // the other data calls made through this instance.
                var logicGenerateID = new GenerateID(_context);
                if (insurerId != "")
                {
                    result.Result = logicGenerateID.GetClaimNo(12, insurerId, "");
                }


            }
            catch (Exception ex)
            {
                result.Result = "";
                result.StatusCode = "500";
                result.Message = ex.Message;
                logger.Error(String.Format("Method = {0}", "GetPolicyClaimNo"), ex);
            }
            return result;
        }

    }

}
