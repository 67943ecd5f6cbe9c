/*
 * Saves an edited claim task's full report and handles related task updates, writing through a
 * shared `_context` with `Repository` wrappers. `UpdateFullReport` runs inside one database
 * transaction. It can check a changed transfer reference through `CheckTaskForTransfer`, copies
 * car, accident, case-summary and surveyor-charge data onto the stored task, and can move the task
 * to a new process status. Any push notification is sent only after the commit.
 * `UpdateTaskProcessFullReport` and `UpdateInformationClaim` make narrower updates without an
 * explicit transaction. `CheckTaskWorkReservation` runs `CheckCurrentWorkReservation` first and
 * calls `UpdateWorkReservation` only when that check passes.
 */
using MideFen.Business.Utility;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Web;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {

        /// <summary>
        /// อนุมัติข้อมูล และถอนข้อมูลการอนุมัติ
        /// </summary>
        /// <param name="task"></param>
        /// <param name="auth"></param>
        /// <param name="isSaveOnly"></param>
        /// <returns></returns>
        public BaseResult<TaskLogicModel.TaskActionModel> UpdateFullReport(MideFen.DataAccess.Entity.Task task, Authentication auth, String isSaveOnly = "")
        {

            // The model is allocated up front so every path, including the catch block, can set
            // Success and push fields on it without a null check.
            BaseResult<TaskLogicModel.TaskActionModel> result = new BaseResult<TaskLogicModel.TaskActionModel>();
            result.Result = new TaskLogicModel.TaskActionModel();

            String user = "";
            // Every change below, including the summary insert, surveyor charges and process log,
            // sits in this transaction. Leaving the using block without Commit, as the early
            // return does, discards it.
            using (DbContextTransaction transaction = _context.Database.BeginTransaction())
            {
                try
                {

                    Repository<DataAccess.Entity.Task> _rep = new Repository<DataAccess.Entity.Task>(_context);


                    MideFen.DataAccess.Entity.Task queryTask = _rep.Find(t => t.taskId == task.taskId).FirstOrDefault();
                    user = auth.first_name + " " + auth.last_name;
                    if (queryTask != null)
                    {
                        // The remote transfer check runs only when a non-empty reference is sent
                        // and it differs from the stored one. An unchanged or blank reference
                        // skips the HTTP call.
                        if (!string.IsNullOrEmpty(task.telnefenTaskRef) && task.telnefenTaskRef != queryTask.telnefenTaskRef)
                        {
                            BaseResult<bool> checkTaskForTransferResult = new BaseResult<bool>();
                            // A false Result covers a rejected reference, an OK reply with an
                            // empty body and any non-OK status. In each case the method returns
                            // with the invalid-reference message before anything is modified.
                            checkTaskForTransferResult = CheckTaskForTransfer(task, checkTaskForTransferResult);
                            if (!checkTaskForTransferResult.Result)
                            {
                                result.Result.Success = false;
                                result.Message = "รหัสส่งงานประกันภัยไม่ถูกต้อง";
                                return result;
                            }
                        }
                        // This runs before any field is copied onto queryTask, so it still
                        // compares the incoming values against the stored ones. Moving it below
                        // the assignments would leave nothing to compare.
                        CheckAndInsertCommentWhenChangeData(task, queryTask, auth, true, false);

                        // Enumerable.Sum over nullable doubles skips nulls and gives 0 when there
                        // are no active parties, so this total is never null.
                        Double? totalCarDamageOther = queryTask.CarParties.Where(t => t.IsActive == true).Sum(r => r.SummaryDamageCar);

                        queryTask.Na.SummaryDamageInsurerCar = task.Na.SummaryDamageInsurerCar;
                        // The task is heavy damage when either the insurer's own car or the
                        // combined active third-party cars reach 50000. For example, an insurer
                        // car of 30000 and parties of 20000 and 40000 give 30000 and 60000, so the
                        // flag is true. A null insurer figure makes its comparison false and
                        // leaves only the party total to decide.
                        if (task.Na.SummaryDamageInsurerCar >= 50000 || totalCarDamageOther >= 50000)
                        {
                            queryTask.IsHeavyDamage = true;
                        }
                        else
                        {
                            queryTask.IsHeavyDamage = false;
                        }

                        // A missing print date leaves the stored one in place, so sending no date
                        // never clears it.
                        if (task.PrintFullReportDate.HasValue)
                        {
                            queryTask.PrintFullReportDate = task.PrintFullReportDate;
                        }

                        queryTask.CarInfo.policyInsurerId = task.CarInfo.policyInsurerId;
                        queryTask.CarInfo.carRegis = task.CarInfo.carRegis;
                        // A null province code keeps the stored code, while the plate number above
                        // is always overwritten.
                        if (task.CarInfo.carRegisProvinceCode != null)
                        {
                            queryTask.CarInfo.carRegisProvinceCode = task.CarInfo.carRegisProvinceCode;
                        }
                        queryTask.CarInfo.policyNo = task.CarInfo.policyNo;
                        queryTask.CarInfo.policyType = task.CarInfo.policyType;
                        queryTask.CarInfo.policyStartDate = task.CarInfo.policyStartDate;
                        queryTask.CarInfo.policyEndDate = task.CarInfo.policyEndDate;
                        // A brand or model id of "0" is stored as null, and a missing colour id is
                        // stored as 0.
                        queryTask.CarInfo.carBrandId = (task.CarInfo.carBrandId == "0") ? null : task.CarInfo.carBrandId;
                        queryTask.CarInfo.carModelId = (task.CarInfo.carModelId == "0") ? null : task.CarInfo.carModelId;
                        queryTask.CarInfo.carColorId = (!task.CarInfo.carColorId.HasValue) ? 0 : task.CarInfo.carColorId;

                        // Unlike the colour id, a missing car type is stored explicitly as 0
                        // rather than left unchanged.
                        if (task.CarInfo.carTypeID.HasValue)
                        {
                            queryTask.CarInfo.carTypeID = task.CarInfo.carTypeID;
                        }
                        else
                            queryTask.CarInfo.carTypeID = 0;


                        queryTask.CarInfo.policyOwner = task.CarInfo.policyOwner;
                        queryTask.CarInfo.carEngine = task.CarInfo.carEngine;
                        queryTask.CarInfo.carChassis = task.CarInfo.carChassis;
                        queryTask.CarInfo.policyDriver1 = task.CarInfo.policyDriver1;
                        queryTask.CarInfo.policyDriver2 = task.CarInfo.policyDriver2;
                        queryTask.CarInfo.CarDriverGender = task.CarInfo.CarDriverGender;
                        queryTask.CarInfo.CarDriverName = task.CarInfo.CarDriverName;
                        queryTask.CarInfo.CarDriverBirthday = task.CarInfo.CarDriverBirthday;
                        queryTask.CarInfo.CarDriverAge = task.CarInfo.CarDriverAge;
                        queryTask.CarInfo.CarDriverIdcard = task.CarInfo.CarDriverIdcard;
                        queryTask.CarInfo.CarDriverAddress = task.CarInfo.CarDriverAddress;
                        queryTask.CarInfo.CarDriverTel = task.CarInfo.CarDriverTel;
                        queryTask.CarInfo.CarDriverRelation = task.CarInfo.CarDriverRelation;
                        queryTask.CarInfo.CarDriverLicenseCard = task.CarInfo.CarDriverLicenseCard;
                        //CarDriverLicenseCardType
                        if (task.CarInfo.CarDriverLicenseCardTypeId.HasValue)
                        {
                            queryTask.CarInfo.CarDriverLicenseCardTypeId = task.CarInfo.CarDriverLicenseCardTypeId;
                        }
                        queryTask.CarInfo.CarDriverLicenseCardExpireDate = task.CarInfo.CarDriverLicenseCardExpireDate;
                        queryTask.CarInfo.CarDriverLicenseCardIssuedDate = task.CarInfo.CarDriverLicenseCardIssuedDate;
                        queryTask.CarInfo.policyClaimNo = task.CarInfo.policyClaimNo;
                        queryTask.CarInfo.CarDriverFName = task.CarInfo.CarDriverFName;
                        queryTask.CarInfo.CarDriverLName = task.CarInfo.CarDriverLName;
                        queryTask.CarInfo.CarDriverTitleCode = task.CarInfo.CarDriverTitleCode;
                        queryTask.CarInfo.CarDriverRelationCode = task.CarInfo.CarDriverRelationCode;
                        queryTask.CarInfo.CarCapacityCode = task.CarInfo.CarCapacityCode;
                        queryTask.CarInfo.CarDriverProvinceCode = task.CarInfo.CarDriverProvinceCode;
                        queryTask.CarInfo.CarDriverAmphurCode = task.CarInfo.CarDriverAmphurCode;
                        queryTask.CarInfo.CarDriverDistrictCode = task.CarInfo.CarDriverDistrictCode;

                        queryTask.AccidentDate = task.AccidentDate;
                        queryTask.Na.resultCaseId = task.Na.resultCaseId;
                        queryTask.Na.naAccidentProvinceCode = task.Na.naAccidentProvinceCode;
                        queryTask.Na.naAccidentAmphurCode = task.Na.naAccidentAmphurCode;
                        queryTask.Na.naAccidentDistrictCode = task.Na.naAccidentDistrictCode;
                        queryTask.Na.naAccidentPlance = task.Na.naAccidentPlance;


                        Repository<SummaryOfCase> _sumRep = new Repository<SummaryOfCase>(_context);
                        // Whether a summary row exists is decided by this query, but an existing
                        // row is updated through the queryTask.SummaryOfCase navigation property.
                        SummaryOfCase querySum = _sumRep.Find(t => t.TaskId == task.taskId).FirstOrDefault();
                        if (querySum == null)
                        {                            
                            // On first insert, the incoming summary entity itself is added. All
                            // three document flags must have values here, because .Value on a null
                            // flag throws and the catch then rolls back with a 500.
                            task.SummaryOfCase.TaskId = task.taskId;
                            task.SummaryOfCase.CreateBy = user;
                            task.SummaryOfCase.CreateDate = DateTime.Now;
                            task.SummaryOfCase.UpdateBy = user;
                            task.SummaryOfCase.UpdateDate = DateTime.Now;
                            if (task.SummaryOfCase.RecieveEmail.Value)
                            {
                                task.SummaryOfCase.RecieveEmailDate = DateTime.Now;
                            }
                            if (task.SummaryOfCase.OriginalDocument.Value)
                            {
                                task.SummaryOfCase.OriginalDocumentDate = DateTime.Now;
                            }
                            if (task.SummaryOfCase.IsScanDoc.Value)
                            {
                                task.SummaryOfCase.IsScanDocDate = DateTime.Now;
                            }
                            _sumRep.Add(task.SummaryOfCase);

                        }
                        else
                        {
                            queryTask.SummaryOfCase.AccidentTypeId = task.SummaryOfCase.AccidentTypeId;
                            queryTask.SummaryOfCase.ReceiveRecoveryAmount = task.SummaryOfCase.ReceiveRecoveryAmount;
                            queryTask.SummaryOfCase.RecoveryAmount = task.SummaryOfCase.RecoveryAmount;
                            queryTask.SummaryOfCase.CopyDialy = task.SummaryOfCase.CopyDialy;
                            queryTask.SummaryOfCase.EvidenceParty = task.SummaryOfCase.EvidenceParty;
                            queryTask.SummaryOfCase.DocumentConfess = task.SummaryOfCase.DocumentConfess;
                            queryTask.SummaryOfCase.ContactCard = task.SummaryOfCase.ContactCard;
                            // A flag is written only when nothing was stored or the value changes.
                            // Its date is stamped only on a change to true, so switching back to
                            // false keeps the earlier date. For example, stored RecieveEmail true
                            // and incoming false updates the flag and leaves RecieveEmailDate as
                            // it was.
                            if (!queryTask.SummaryOfCase.RecieveEmail.HasValue || queryTask.SummaryOfCase.RecieveEmail.Value != task.SummaryOfCase.RecieveEmail.Value)
                            {
                                queryTask.SummaryOfCase.RecieveEmail = task.SummaryOfCase.RecieveEmail;
                                if (task.SummaryOfCase.RecieveEmail.Value)
                                {
                                    queryTask.SummaryOfCase.RecieveEmailDate = DateTime.Now;
                                }
                            }
                            if (!queryTask.SummaryOfCase.OriginalDocument.HasValue || queryTask.SummaryOfCase.OriginalDocument.Value != task.SummaryOfCase.OriginalDocument.Value)
                            {
                                queryTask.SummaryOfCase.OriginalDocument = task.SummaryOfCase.OriginalDocument;
                                if (task.SummaryOfCase.OriginalDocument.Value)
                                {
                                    queryTask.SummaryOfCase.OriginalDocumentDate = DateTime.Now;
                                }
                            }
                            if (!queryTask.SummaryOfCase.IsScanDoc.HasValue || queryTask.SummaryOfCase.IsScanDoc.Value != task.SummaryOfCase.IsScanDoc.Value)
                            {
                                queryTask.SummaryOfCase.IsScanDoc = task.SummaryOfCase.IsScanDoc;
                                if (task.SummaryOfCase.IsScanDoc.Value)
                                {
                                    queryTask.SummaryOfCase.IsScanDocDate = DateTime.Now;
                                    // Only the scan flag also records which user made the change.
                                    queryTask.SummaryOfCase.IsScanDocUser = user;
                                }
                            }
                            queryTask.SummaryOfCase.AccidentDetail = task.SummaryOfCase.AccidentDetail;
                            queryTask.SummaryOfCase.AccidentResultDetail = task.SummaryOfCase.AccidentResultDetail;
                            queryTask.SummaryOfCase.UpdateDate = DateTime.Now;
                            queryTask.SummaryOfCase.UpdateBy = user;
                        }


                        if (task.SurveyorCharges != null)
                        {
                            // Charges are matched by id against those already loaded on the task.
                            // Stored charges missing from the incoming list are left untouched.
                            // Matched ones are overwritten field by field.
                            foreach (var surveyorCharge in task.SurveyorCharges)
                            {

                                Repository<SurveyorCharge> _surveyorChargeRep = new Repository<SurveyorCharge>(_context);
                                SurveyorCharge querySurveyorCharge = queryTask.SurveyorCharges.Find(t => t.SurveyorChargeId == surveyorCharge.SurveyorChargeId);
                                if (querySurveyorCharge != null)
                                {
                                    querySurveyorCharge.ServiceTypeId = surveyorCharge.ServiceTypeId;
                                    querySurveyorCharge.ServiceDesc = surveyorCharge.ServiceDesc;
                                    querySurveyorCharge.Quantity = surveyorCharge.Quantity;
                                    querySurveyorCharge.UnitPrice = surveyorCharge.UnitPrice;
                                    querySurveyorCharge.Total = surveyorCharge.Total;
                                    querySurveyorCharge.UpdateDate = DateTime.Now;
                                    querySurveyorCharge.UpdateBy = user;
                                }
                                else
                                {
                                    // An unmatched charge always gets a fresh Guid, so any id the
                                    // caller supplied for it is replaced before insert.
                                    surveyorCharge.SurveyorChargeId = Guid.NewGuid();
                                    surveyorCharge.CreateDate = DateTime.Now;
                                    surveyorCharge.CreateBy = user;
                                    surveyorCharge.IsActive = true;
                                    surveyorCharge.UpdateDate = DateTime.Now;
                                    surveyorCharge.UpdateBy = user;
                                    _surveyorChargeRep.Add(surveyorCharge);
                                }

                            }
                        
                        }

                        // A status change is logged and applied only when the status differs and
                        // the caller did not pass isSaveOnly "1". With "1", the other edits are
                        // saved and the status is kept.
                        if (queryTask.taskProcessId != task.taskProcessId && isSaveOnly != "1")
                        {
                            TaskProcessLog taskLog = new TaskProcessLog();
                            taskLog.taskId = task.taskId;
                            // No location is available for a change made from the full report, so
                            // the log records "0" coordinates.
                            taskLog.latitude = "0";
                            taskLog.longitude = "0";
                            taskLog.createDate = DateTime.Now;
                            taskLog.createBy = user;
                            taskLog.taskProcessId = task.taskProcessId;
                            // An open-task status is logged with no account. Image approval or
                            // rejection is credited to the task's assigned account, and only when
                            // that navigation property is loaded and non-null. Every other status
                            // is credited to the acting user, whose acc_id must parse as a Guid.
                            if (task.taskProcessId != StatusOpenTask)
                            {
                                if (task.taskProcessId == StatusRejectImage || task.taskProcessId == StatusApproveImage)
                                {
                                    if (queryTask.assignAcc != null)
                                    {
                                        taskLog.accId = queryTask.assignAccId;
                                    }
                                }
                                else
                                {
                                    taskLog.accId = new Guid(auth.acc_id);
                                }

                            }
                            TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                            taskProcessLogic.CreateTaskProcessLog(taskLog);

                            // Statuses in the waiting set are logged but not written to the task,
                            // so the task keeps its previous status.
                            if (!waiting.Contains(task.taskProcessId))
                            {
                                queryTask.taskProcessId = task.taskProcessId;
                            }
                            if (task.taskProcessId == StatusRejectImage)
                            {
                                TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                                // Only the first attached comment is stored, as the rejection
                                // reason. It is saved without its own push because the rejection
                                // push is sent after the commit.
                                if (task.TaskComments.Count() > 0)
                                {                                    
                                    task.TaskComments[0].task_Id = task.taskId;
                                    taskCommentLogic.saveTaskCommentNoSendPush(task.TaskComments[0], auth);
                                }
                                result.Result.IsSendPush = true;
                                result.Result.PushType = FCMNotification.EPushType.RejectImage;
                            }
                            else if (task.taskProcessId == StatusApproveImage)
                            {
                                result.Result.IsSendPush = true;
                                result.Result.PushType = FCMNotification.EPushType.ApproveImage;
                            }

                            // This reads queryTask after the possible assignment above, so it
                            // holds the new status unless the waiting set kept the old one.
                            if (queryTask.taskProcessId == StatusApproveImage)
                            {
                                try
                                {
                                    PricingLogic pricingLogic = new PricingLogic(queryTask);

                                    // Any failure in the distance calculation is swallowed and
                                    // stored as 0.00, so a pricing problem never blocks the
                                    // approval.
                                    queryTask.ClaimDistance = pricingLogic.CalculationDistanceBetweenStartAndArrived();
                                }
                                catch
                                {
                                    queryTask.ClaimDistance = 0.00;
                                }
                            }
                        }

                        queryTask.IsCarAct = task.IsCarAct;
                        // The task's insurer id is taken from the policy insurer just copied into
                        // CarInfo, so the two stay equal after a save.
                        queryTask.insId = task.CarInfo.policyInsurerId;
                        // Notification state is reset on every full-report save, whether or not
                        // the status changed.
                        queryTask.isNotify = false;
                        queryTask.notifyStatus = Notify_Action.None;

                        queryTask.updateBy = user;
                        queryTask.updateDate = DateTime.Now;

                        queryTask.telnefenTaskRef = task.telnefenTaskRef;

                        // One SaveChanges writes the task, the summary, the charges and any
                        // entities added through repositories on the same context. The process log
                        // is written here too if CreateTaskProcessLog only adds it.
                        _rep.SaveChanges();
                        transaction.Commit();
                        result.Result.Success = true;
                        // The push goes out only after the commit. A notification failure is
                        // logged but never undoes the save or changes Success.
                        if(result.Result.IsSendPush)
                        {
                            try
                            {
                                FCMNotification push = new FCMNotification();
                                push.TotalAssign = result.Result.TotalAssign;
                                push.Badge = result.Result.TotalAssign;
                                push.Push(queryTask, result.Result.PushType);
                            }
                            catch (Exception ex)
                            {
                                logger.Error(string.Format("Method = {0},User = {1}", "FCMNotification", user), ex);
                            }
                        }

                    }
                    else
                    {
                        // A missing task returns status "403" with a message asking the user to
                        // try again.
                        transaction.Rollback();
                        result.Result.Success = false;
                        result.StatusCode = "403";
                        result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including those from the remote check or from null flag
                    // values, rolls back all changes and returns status "500" with a
                    // contact-administrator message.
                    transaction.Rollback();
                    result.Result.Success = false;
                    result.StatusCode = "500";
                    result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    logger.Error(string.Format("Method = {0},User = {1}", "UpdateFullReport", user), ex);
                }
                return result;
            }

        }

        /// <summary>
        /// Asks the external task-integration API whether the transfer reference can be used, by
        /// sending a GET with the reference appended to the configured base URL.
        /// </summary>
        private static BaseResult<bool> CheckTaskForTransfer(MideFen.DataAccess.Entity.Task task, BaseResult<bool> result)
        {
            string url = MideFen.DataAccess.Object.Configurator.SEICAPI;
            ApiHttpProcessor httpClient = new ApiHttpProcessor("");
            String apirUrl = ApiUrlHelper.AppendUrlAsPath(url, "/taskintegrate/checktaskfortransfer/" + task.telnefenTaskRef);
            ApiResponse checkResponse = httpClient.ExecuteGET(apirUrl);

            if (checkResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // An OK reply with a body replaces the passed-in result with the deserialized one.
                // An OK reply with an empty body keeps the caller's default, whose Result is
                // false.
                if (!string.IsNullOrEmpty(checkResponse.ResponseContent))
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResult<bool>>(checkResponse.ResponseContent);
                }
            }
            else
            {
                // On a non-OK status, Result stays false and the raw response body is kept in
                // SystemErrorMessage. A JSON parse error is not caught here and reaches the
                // caller's catch.
                result.StatusCode = checkResponse.StatusCode.ToString();
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = checkResponse.ResponseContent;
            }

            return result;
        }

        /// <summary>
        /// Changes only the process status, crediting the log to the given account. There is no
        /// explicit transaction and no waiting-set filter, unlike the full-report save.
        /// </summary>
        public BaseResult<bool> UpdateTaskProcessFullReport(MideFen.DataAccess.Entity.Task task, String accId)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            String user = "";
            try
            {
                Repository<DataAccess.Entity.Task> _rep = new Repository<DataAccess.Entity.Task>(_context);
                AccountProfileLogic accLogic = new AccountProfileLogic(_context);


                MideFen.DataAccess.Entity.Task queryTask = _rep.Find(t => t.taskId == task.taskId).FirstOrDefault();
                // The acting account is loaded first because its name is stamped on the log and
                // the task. A missing account leads into the catch and returns a "500".
                MideFen.DataAccess.Entity.AccountProfile account = accLogic.getAccountProfileById(accId);
                user = account.first_name + " " + account.last_name;
                if (queryTask != null)
                {
                    // A log entry is added only on a real change, but the status and notification
                    // fields below are written and saved either way.
                    if (queryTask.taskProcessId != task.taskProcessId)
                    {
                        TaskProcessLog taskLog = new TaskProcessLog();
                        taskLog.taskId = task.taskId;
                        taskLog.latitude = "0";
                        taskLog.longitude = "0";
                        taskLog.createDate = DateTime.Now;
                        taskLog.createBy = user;

                        taskLog.taskProcessId = task.taskProcessId;

                        // accId must be a valid Guid string. Otherwise the constructor throws and
                        // the method returns "500".
                        taskLog.accId = new Guid(accId);
                        TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                        taskProcessLogic.CreateTaskProcessLog(taskLog);
                    }
                    queryTask.taskProcessId = task.taskProcessId;
                    queryTask.isNotify = false;
                    queryTask.notifyStatus = Notify_Action.None;

                    queryTask.updateBy = user;
                    queryTask.updateDate = DateTime.Now;
                    _rep.SaveChanges();

                    result.Result = true;

                }
                else
                {
                    result.Result = false;
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                logger.Error(string.Format("Method = {0},User = {1}", "UpdateTaskProcessFullReport", user), ex);
            }
            return result;
        }

        /// <summary>
        /// Reserves or releases the right to dispatch a task for the current user. The requested
        /// state comes from obj.IsWorkApprovalReservation, which must have a value.
        /// </summary>
        public BaseResult<TaskLogicModel.TaskActionWorkApprovalReservationModel> CheckTaskWorkReservation(Task obj, Authentication authen)
        {
            BaseResult<TaskLogicModel.TaskActionWorkApprovalReservationModel> result = new BaseResult<TaskLogicModel.TaskActionWorkApprovalReservationModel>();
            result.Result = new TaskLogicModel.TaskActionWorkApprovalReservationModel();
            // This name is compared with the stored reservation owner, so it must be built the
            // same way as the name UpdateWorkReservation writes. Only this version turns a null
            // last name into an empty string.
            String user = authen != null ? authen.first_name + " " + authen.last_name.CheckStringNulltoString("") : "";
            try
            {
                // The result object allocated above is replaced by the check's result, so the
                // success flag, message and reservation owner all come from
                // CheckCurrentWorkReservation.
                result = CheckCurrentWorkReservation(obj.taskId, obj.IsWorkApprovalReservation.Value, user);
                if (result.Result.Success)
                {
                    // The confirmation message is set only when both the check and the update
                    // succeed.
                    if (UpdateWorkReservation(obj, authen).Result)
                    {
                        if (obj.IsWorkApprovalReservation.Value)
                        {
                            result.Result.Message = "คุณจองการจ่ายงานนี้แล้ว";
                            result.Result.ReservationBy = user;
                        }
                        else
                        {
                            result.Result.Message = "คุณยกเลิกการจ่ายงานนี้แล้ว";
                        }
                    }
                }

            }
            catch (Exception e)
            {
                result.Result.Success = false;
                // The exception's own message is returned to the caller here, not the generic
                // administrator text used elsewhere in this file.
                result.Message = e.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "CheckTaskWorkReservation", user), e);

            }
            return result;
        }

        /// <summary>
        /// Writes the reservation flag and records the user as the reserver, even when the flag is
        /// being cleared.
        /// </summary>
        private BaseResult<bool> UpdateWorkReservation(Task obj, Authentication authen)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            String taskOwnerId = obj.taskOwnerId.ToString();
            String user = authen != null ? authen.first_name + " " + authen.last_name : "";
            try
            {
                Repository<Task> _taskRepository = new Repository<Task>(_context);
                Task task = _taskRepository.Find(t => t.taskId == obj.taskId).FirstOrDefault();

                if (task != null)
                {
                    task.updateBy = user;
                    task.updateDate = DateTime.Now;
                    task.WorkApprovalReservationBy = user;
                    task.IsWorkApprovalReservation = obj.IsWorkApprovalReservation;
                    _taskRepository.SaveChanges();
                }
                // Result is true even when no task matches the id, so only an exception makes this
                // return false.
                result.Result = true;
            }
            catch (Exception e)
            {
                result.Result = false;
                result.Message = e.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "UpdateWorkReservation", user), e);
            }
            return result;
        }

        /// <summary>
        /// Decides whether the user may change the reservation. An unreserved task always passes,
        /// and a reserved task passes only for the user who reserved it.
        /// </summary>
        private BaseResult<TaskLogicModel.TaskActionWorkApprovalReservationModel> CheckCurrentWorkReservation(String taskId, bool isReservation, String user)
        {
            BaseResult<TaskLogicModel.TaskActionWorkApprovalReservationModel> result = new BaseResult<TaskLogicModel.TaskActionWorkApprovalReservationModel>();
            result.Result = new TaskLogicModel.TaskActionWorkApprovalReservationModel();
            result.Result.Success = true;

            // The task is loaded through GetTaskById. The flag and owner checked below are read
            // from that instance.
            Task checkTask = GetTaskById(taskId);

            if (checkTask.IsWorkApprovalReservation.HasValue && checkTask.IsWorkApprovalReservation.Value)
            {
                // For example, with a task reserved by user A, user B asking to reserve gets the
                // already-reserved-by-another-employee message, and B asking to release gets the
                // not-yours-cannot-cancel message from the else branch. User A passes both ways.
                if (isReservation == checkTask.IsWorkApprovalReservation.Value && user != checkTask.WorkApprovalReservationBy)
                {
                    result.Result.Success = false;
                    result.Result.Message = "มีพนักงานจองจ่ายงานนี้แล้ว";
                    result.Result.ReservationBy = checkTask.WorkApprovalReservationBy;
                }
                else
                {
                    if (user != checkTask.WorkApprovalReservationBy)
                    {
                        result.Result.Success = false;
                        result.Result.Message = "คุณไม่ได้จองงานนี้ ไม่สามารถยกเลิกได้";
                        result.Result.ReservationBy = checkTask.WorkApprovalReservationBy;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// UPDATE INFORMATION CLAIM
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public BaseResult<Boolean> UpdateInformationClaim(APIUpdateClaimRequest obj)
        {
            BaseResult<Boolean> result = new BaseResult<bool>();
            String acc_id = obj.AccId;
            String user = "";

            try
            {
                Repository<DataAccess.Entity.Task> _taskRepository = new Repository<DataAccess.Entity.Task>(_context);
                Repository<DataAccess.Entity.AccountProfile> _rep_ac = new Repository<DataAccess.Entity.AccountProfile>(_context);

                MideFen.DataAccess.Entity.Task task = _taskRepository.Find(t => t.taskId == obj.TaskId).FirstOrDefault();
                // acc_id must parse as a Guid and match an account. Otherwise the name lookup
                // throws and the catch returns "500" before the task is examined.
                AccountProfile account = _rep_ac.Find(t => t.acc_id == new Guid(acc_id)).FirstOrDefault();
                user = account.first_name + " " + account.last_name;

                if (task != null)
                {


                    #region task                    

                    task.IsSendInformationClaim = true;



                    task.Na.isSameInform = obj.IsSameInform;
                    task.Na.notInformDetail = obj.NotInformDetail;
                    task.Na.isWounded = obj.IsWounded;
                    task.Na.woundedTotal = obj.WoundedTotal;
                    task.Na.isDeceased = obj.IsDeceased;
                    task.Na.deceasedTotal = obj.DeceasedTotal;
                    task.Na.damageInsurerCar = obj.DamageInsurerCar;
                    task.Na.damageThirdPartyCar = obj.DamageThirdpartyCar;
                    task.Na.claimRequest = obj.ClaimRequest;
                    task.Na.deduct = obj.Deduct;
                    task.Na.excess = obj.Excess;
                    task.Na.resultCaseId = obj.ResultsCaseId;
                    // An empty or null accident detail leaves the stored text in place. Every
                    // other Na field is overwritten, including with null.
                    if (!String.IsNullOrEmpty(obj.NaAccidentDetail))
                    {
                        task.Na.naAccidentDetail = obj.NaAccidentDetail;
                    }

                    task.updateBy = user;
                    task.updateDate = DateTime.Now;


                    // No explicit transaction is used, so this single SaveChanges is the only
                    // write.
                    _taskRepository.SaveChanges();



                    result.Result = true;



                    #endregion
                }
                else
                {
                    result.Result = false;
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";

                logger.Error(string.Format("Method = {0},User = {1}", "UpdateInformationBike", user), ex);
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the task's schedule date is strictly later than the current local
        /// time. For example, scheduled 10:00 checked at 09:59 gives true, and checked at exactly
        /// 10:00 gives false. A null schedule date throws from .Value.
        /// </summary>
        private bool ValidateAcceptTaskScheduleDateOverthanNow(Task taskInfo)
        {
            bool result = true;

            DateTime now = DateTime.Now;

            if (DateTime.Compare(taskInfo.scheduleDate.Value, now) <= 0)
            {
                result = false;
            }



            return result;
        }
    }
}
