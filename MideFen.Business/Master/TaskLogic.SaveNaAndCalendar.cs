/*
 * Saves a task together with its Na, CarInfo and SummaryOfCase details inside one database
 * transaction, and applies schedule-planning moves to a batch of tasks. saveTaskNa either inserts
 * a new task with a generated id and a first process-log row, or copies the incoming fields onto
 * the stored task. On the edit path it writes task comments and process-log rows whenever the
 * status, schedule or assignee changes. Both paths report on a TaskActionModel whether a push
 * notification should follow and of which type; this code only sets those flags and sends no push
 * itself. SaveTaskCalendar moves each listed task to an assignee, to the bike section or to no
 * assignee, and logs a comment for each one. Any exception rolls back the transaction and is
 * reported in the returned BaseResult instead of being thrown.
 */
#region using can't remove related NameSpace

using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Business.Utility;
using MideFen.Library;
using MideFen.Intergration;

using System;
using System.Linq;
using System.Data.Entity.Validation;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Collections.Generic;


#endregion using can't remove related NameSpace

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// save or edit task by NA
        /// </summary>
        /// <param name="obj">Task</param>
        /// <param name="authen">Authentication</param>
        /// <param name="mCommentSchedule">TaskComment</param>
        /// <param name="mCommentCancel">TaskComment</param>
        /// <returns>BaseResult TaskActionModel</returns>
        private BaseResult<TaskLogicModel.TaskActionModel> saveTaskNa(Task obj, Authentication authen, TaskComment mCommentSchedule = null, TaskComment mCommentCancel = null
            , TaskComment reassignComment = null, bool customPushNotify = false, TaskLogicModel.TaskMailModel email = null)
        {
            // The result and its inner model are created before any work starts, so both catch
            // blocks can set Success and Task on them.
            BaseResult<TaskLogicModel.TaskActionModel> result = new BaseResult<TaskLogicModel.TaskActionModel>();
            result.Result = new TaskLogicModel.TaskActionModel();

            var taskOwnerId = obj.taskOwnerId.ToString();
            // fullName is empty when authen is null and fills every createBy and updateBy stamp
            // below. Several later steps still read authen.acc_id directly.
            var fullName = authen != null ? authen.first_name + " " + authen.last_name : "";

            // One transaction covers the insert or update. Commit is reached only if no step
            // throws; otherwise a catch rolls it back.
            using (DbContextTransaction transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var taskRepository = new Repository<Task>(_context);

                    // The company used for id generation is found through the task owner's
                    // account. taskOwnerId must therefore point to an existing account that
                    // belongs to a company.
                    var account = new AccountProfileLogic(_context).getAccountProfileById(taskOwnerId);

                    var generateID = new Utility.GenerateID(_context);

                    var company = new CompanyLogic(_context).getCompany(account.com_id, true).SingleOrDefault();

                    // A taskId equal to NEWID selects the insert path. Any other id is treated as
                    // an edit of a stored task.
                    if (obj.taskId == TaskLogic.NEWID)
                    {
                        // The new id comes from GenerateID, keyed by the TASK running type, the
                        // company code and the task type. It is then copied onto each child row
                        // below, so they all share the same key.
                        obj.taskId = generateID.GetNewID(Running_Type.TASK, company.com_code, obj.taskTypeId);
                        obj.createBy = fullName;
                        obj.createDate = DateTime.Now;

                        obj.updateBy = fullName;
                        obj.updateDate = DateTime.Now;

                        // The related objects are cleared so that adding the task does not also
                        // add them as new rows. Only their id fields are kept, such as
                        // policyInsurerId, which also feeds insId.
                        obj.Inspection = null;

                        obj.CarInfo.taskId = obj.taskId;
                        obj.CarInfo.carModel = null;
                        obj.CarInfo.carBrand = null;
                        obj.CarInfo.policyInsurer = null;
         
                        obj.Na.taskId = obj.taskId;
                        obj.Na.updateBy = fullName;
                        obj.Na.updateDate = DateTime.Now;

                        obj.insId = obj.CarInfo.policyInsurerId;

                        obj.SummaryOfCase.TaskId = obj.taskId;
                        obj.SummaryOfCase.CreateBy = fullName;
                        obj.SummaryOfCase.UpdateBy = fullName;
                        obj.SummaryOfCase.CreateDate = DateTime.Now;
                        obj.SummaryOfCase.UpdateDate = DateTime.Now;

                        var objTaskprocess = new TaskProcessLog();
                        // A new task saved straight into ASSIGN_JOB_ with an assignee asks for an
                        // AssignJob push.
                        if (obj.taskProcessId == (int)Config.TASKSTATUS.ASSIGN_JOB_ && obj.assignAccId != null)
                        {
                            result.Result.IsSendPush = true;
                            result.Result.PushType = FCMNotification.EPushType.AssignJob;
                            // The count runs before the new task is added, so the +1 stands for
                            // this task. For example, an assignee already holding two tasks in
                            // ASSIGN_JOB_ gets TotalAssign 3.
                            result.Result.TotalAssign =
                                    taskRepository.GetQuery().Where(t => t.assignAccId == obj.assignAccId && t.taskProcessId == (int)Config.TASKSTATUS.ASSIGN_JOB_).Count() + 1;
                        }

                        objTaskprocess.taskId = obj.taskId;
                        objTaskprocess.latitude = "0";
                        objTaskprocess.longitude = "0";
                        objTaskprocess.createDate = DateTime.Now;
                        objTaskprocess.createBy = fullName;
                        objTaskprocess.taskProcessId = obj.taskProcessId;
                        TaskProcessLogic objTaskProcessLogic = new TaskProcessLogic(_context);
                        // The first process-log row records the starting taskProcessId and the
                        // creator's name, and leaves accId unset.
                        objTaskProcessLogic.CreateTaskProcessLog(objTaskprocess);

                        taskRepository.Add(obj);
                        taskRepository.SaveChanges();

                        result.Result.Task = obj;
                    }
                    else//edit
                    {
                        // The stored task is found by id. If none matches, nothing is changed, but
                        // Success is still set to true further down.
                        var objCurrent = taskRepository.Find(t => t.taskId == obj.taskId).FirstOrDefault();
                        if (objCurrent != null)
                        {
                            // A process-log row is written only when the status actually changes.
                            // Saving with the same status adds no row.
                            if (objCurrent.taskProcessId != obj.taskProcessId)
                            {
                                TaskProcessLog objTaskprocess = new TaskProcessLog();

                                // accId stays unset for ASSIGN_JOB_. An image approve or reject is
                                // credited to the current assignee. Any other status is credited
                                // to the signed-in user, so authen must then be non-null and hold
                                // a GUID acc_id, or the save rolls back.
                                if (obj.taskProcessId != (int)Config.TASKSTATUS.ASSIGN_JOB_)
                                {
                                    if (obj.taskProcessId == StatusRejectImage || obj.taskProcessId == StatusApproveImage)
                                    {
                                        if (objCurrent.assignAcc != null)
                                        {
                                            objTaskprocess.accId = objCurrent.assignAccId;
                                        }
                                    }
                                    else
                                    {
                                        objTaskprocess.accId = new Guid(authen.acc_id);
                                    }
                                }

                                objTaskprocess.createBy = fullName;
                                objTaskprocess.taskId = obj.taskId;
                                objTaskprocess.latitude = "0";
                                objTaskprocess.longitude = "0";
                                objTaskprocess.createDate = DateTime.Now;
                                objTaskprocess.taskProcessId = obj.taskProcessId;
                                TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                                taskProcessLogic.CreateTaskProcessLog(objTaskprocess);
                            }

                            // These push types depend only on the new status. Later blocks can
                            // overwrite PushType, so the last matching block decides what is
                            // returned.
                            if (objCurrent.taskProcessId != obj.taskProcessId)
                            {
                                if (obj.taskProcessId == StatusApproveImage)
                                {
                                    result.Result.IsSendPush = true;
                                    result.Result.PushType = FCMNotification.EPushType.ApproveImage;
                                    //หา ClaimDistance
                                    PricingLogic pricingLogic = new PricingLogic(objCurrent);
                                    try
                                    {
                                        // A failure while computing the distance stores 0 instead
                                        // of aborting the whole save.
                                        objCurrent.ClaimDistance = pricingLogic.CalculationDistanceBetweenStartAndArrived();
                                    }
                                    catch
                                    {
                                        objCurrent.ClaimDistance = 0;
                                    }
                                }
                                else if (obj.taskProcessId == StatusRejectImage)
                                {
                                    result.Result.IsSendPush = true;
                                    result.Result.PushType = FCMNotification.EPushType.RejectImage;
                                }

                                if (obj.taskProcessId == TaskLogic.StatusCancel)
                                {
                                    TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                                    // A cancel stores mCommentCancel as an active comment, so a
                                    // caller that cancels a task must pass it in.
                                    mCommentCancel.task_Id = obj.taskId;
                                    mCommentCancel.isActive = true;
                                    taskCommentLogic.saveTaskComment(mCommentCancel, authen, true);

                                    result.Result.IsSendPush = true;
                                    result.Result.PushType = FCMNotification.EPushType.CancelJob;
                                }

                                if (obj.taskProcessId == StatusSendTask)
                                {
                                    result.Result.IsSendPush = true;
                                    result.Result.PushType = FCMNotification.EPushType.KeyFullReport;
                                }

                            }

                            // && binds tighter than ||, so customPushNotify alone forces an
                            // AssignJob push. Otherwise the push needs status ASSIGN_JOB_, a new
                            // assignee and no previous one.
                            if (obj.taskProcessId == (int)Config.TASKSTATUS.ASSIGN_JOB_ && obj.assignAccId != null && objCurrent.assignAccId == null || customPushNotify)
                            {
                                result.Result.IsSendPush = true;
                                result.Result.PushType = FCMNotification.EPushType.AssignJob;
                                // This task is excluded from the count and then added back with
                                // +1. The total is therefore the same whether or not the task was
                                // already counted for this assignee; two other tasks give 3.
                                result.Result.TotalAssign =
                                                taskRepository.GetQuery().Where(t => t.assignAccId == obj.assignAccId && t.taskProcessId == (int)Config.TASKSTATUS.ASSIGN_JOB_ && t.taskId != obj.taskId).Count() + 1;
                            }

                            // A schedule comment is written only when the stored task already had
                            // some schedule data (date, place, province or amphur) and at least
                            // one of date, place, province, amphur or district differs. Scheduling
                            // a task for the first time, when it had none of those four values,
                            // logs nothing.
                            if ((objCurrent.scheduleDate != null || objCurrent.schedulePlance != null || objCurrent.ScheduleProvinceCode != null || objCurrent.ScheduleAmphurCode != null)
                                && (objCurrent.scheduleDate != obj.scheduleDate || objCurrent.schedulePlance != obj.schedulePlance || objCurrent.ScheduleProvinceCode != obj.ScheduleProvinceCode || objCurrent.ScheduleAmphurCode != obj.ScheduleAmphurCode || objCurrent.ScheduleDistrictCode != obj.ScheduleDistrictCode))
                            {
                                ProvinceLogic provinceLogic = new ProvinceLogic();

                                TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                                // The caller's text becomes the reason, followed by the old and
                                // the new date (dd/MM/yyyy HH:mm), place, province and amphur,
                                // with "<br />" breaks between parts. Old names come from
                                // objCurrent's navigation properties; new names are looked up by
                                // code through ProvinceLogic.
                                mCommentSchedule.commentDesc = "สาเหตุการเลื่อน : " + mCommentSchedule.commentDesc.CheckStringNulltoString("") + " จากวันที่ : " + objCurrent.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm") + " จากสถานที่ : " + objCurrent.schedulePlance.CheckStringNulltoString("") + " <br />จังหวัด : " + (objCurrent.ScheduleProvinceCode != null ? objCurrent.ScheduleProvince.provinceName : "") + " เขต/อำเภอ : " + (objCurrent.ScheduleAmphurCode != null ? objCurrent.ScheduleAmphur.aumphurName : "") + " <br />เป็นวันที่ : " + obj.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm") + " เป็นสถานที่ : " + obj.schedulePlance.CheckStringNulltoString("") + " <br />จังหวัด : " + (obj.ScheduleProvinceCode != null ? provinceLogic.GetProvinceById(obj.ScheduleProvinceCode).provinceName : "") + " เขต/อำเภอ : " + (obj.ScheduleAmphurCode != null ? provinceLogic.GetAmphurById(obj.ScheduleAmphurCode).aumphurName : "");
                                mCommentSchedule.task_Id = obj.taskId;
                                mCommentSchedule.comment_type_id = "1";
                                // mCommentSchedule is filled in and saved here, so a caller that
                                // changes an existing schedule must pass it in.
                                taskCommentLogic.saveTaskComment(mCommentSchedule, authen, true);

                                // EditAppointment is only a fallback. It is used when no earlier
                                // block chose a push and someone is or was assigned.
                                if (!result.Result.IsSendPush && (obj.assignAccId != null || objCurrent.assignAccId != null))
                                {
                                    result.Result.IsSendPush = true;
                                    result.Result.PushType = FCMNotification.EPushType.EditAppointment;
                                }
                            }

                            // Reassignment means both the old and the new assignee exist and
                            // differ. Clearing an assignee, or assigning one for the first time,
                            // takes other branches.
                            if (objCurrent.assignAccId != null && obj.assignAccId != null && objCurrent.assignAccId != obj.assignAccId)
                            {
                                var subject = "เปลี่ยนพนักงานใหม่ จากเดิม {0} เปลี่ยนเป็น {1} ด้วยสาเหตุ {2} ";
                                var assignNameOld = objCurrent.assignAcc.first_name + " " + objCurrent.assignAcc.last_name;
                                var newAssignAccount = new AccountProfileLogic(_context).getAccountProfileById(obj.assignAccId.ToString());
                                var assignNameNew = newAssignAccount.first_name + " " + newAssignAccount.last_name;
                                var commentTypeId = "3";

                                TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                                if (reassignComment == null)
                                {
                                    reassignComment = new TaskComment();
                                }
                                // Any text already in reassignComment becomes the reason in slot
                                // {2}. With a freshly created TaskComment, that slot formats as
                                // empty.
                                reassignComment.commentDesc = string.Format(subject, assignNameOld, assignNameNew, reassignComment.commentDesc);
                                reassignComment.task_Id = obj.taskId;
                                reassignComment.comment_type_id = commentTypeId;
                                taskCommentLogic.saveTaskComment(reassignComment, authen, true);

                                // The previous assignee is returned along with ReAssignJob, which
                                // overrides any push type chosen above.
                                result.Result.OldAssignAccId = objCurrent.assignAccId;
                                result.Result.IsSendPush = true;
                                result.Result.PushType = FCMNotification.EPushType.ReAssignJob;
                            }

                            // Removing the assignee logs a comment naming the removed person, the
                            // current time and the editor. It sets no push.
                            if (objCurrent.assignAccId != null && obj.assignAccId == null)
                            {
                                TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                                var taskCommentRemoveSurveyor = new TaskComment();
                                taskCommentRemoveSurveyor.commentDesc = "ลบผู้รับผิดชอบ : " + objCurrent.assignAcc.first_name + " " + objCurrent.assignAcc.last_name + " วันที่ " + DateTime.Now.ConvertDateTimeToStringFormatDateTimeObj() + " โดย "  + fullName;
                                taskCommentRemoveSurveyor.task_Id = obj.taskId;
                                taskCommentRemoveSurveyor.comment_type_id = "8";
                                taskCommentLogic.saveTaskComment(taskCommentRemoveSurveyor, authen, true);
                            }

                            // This is called while objCurrent still holds the stored values,
                            // before the copying below overwrites them.
                            CheckAndInsertCommentWhenChangeData(obj, objCurrent, authen, true, true);

                            objCurrent.IsBike = obj.IsBike;
                            objCurrent.informerName = obj.informerName;
                            objCurrent.informerTel = obj.informerTel;
                            objCurrent.informer_tel2 = obj.informer_tel2;
                            objCurrent.informer_tel3 = obj.informer_tel3;
                            objCurrent.taskTypeId = obj.taskTypeId;
                            objCurrent.notifyId = obj.notifyId;
                            objCurrent.taskActionId = obj.taskActionId;
                            objCurrent.AccidentDate = obj.AccidentDate;
                            objCurrent.driverLicense = obj.driverLicense;
                            objCurrent.driverName = obj.driverName;
                            objCurrent.driverTelNo = obj.driverTelNo;

                            objCurrent.ScheduleProvinceCode = obj.ScheduleProvinceCode;
                            objCurrent.ScheduleAmphurCode = obj.ScheduleAmphurCode;
                            // A blank district code keeps the stored one. The same rule holds for
                            // the accident and driver address fields further down, so sending
                            // empty values cannot clear them.
                            if (!string.IsNullOrEmpty(obj.ScheduleDistrictCode))
                                objCurrent.ScheduleDistrictCode = obj.ScheduleDistrictCode;
                            objCurrent.TrackingTaskId = obj.TrackingTaskId;

                            // The status is copied only after the comparisons above have used the
                            // old value.
                            objCurrent.taskProcessId = obj.taskProcessId;

                            objCurrent.Na.naRelationDesc = obj.Na.naRelationDesc;
                            objCurrent.Na.naAccidentDate = obj.Na.naAccidentDate;
                            objCurrent.Na.naAccidentDetail = obj.Na.naAccidentDetail;
                            objCurrent.Na.naSerialNumber = obj.Na.naSerialNumber;
                            objCurrent.Na.naSerialDate = obj.Na.naSerialDate;
                            objCurrent.Na.naException = obj.Na.naException;
                            objCurrent.Na.claimRequest = obj.Na.claimRequest;
                            objCurrent.Na.damageInsurerCar = obj.Na.damageInsurerCar;
                            objCurrent.Na.damageThirdPartyCar = obj.Na.damageThirdPartyCar;
                            objCurrent.Na.deceasedTotal = obj.Na.deceasedTotal;
                            objCurrent.Na.deduct = obj.Na.deduct;
                            objCurrent.Na.excess = obj.Na.excess;
                            objCurrent.Na.isDeceased = obj.Na.isDeceased;
                            objCurrent.Na.isSameInform = obj.Na.isSameInform;
                            objCurrent.Na.isWounded = obj.Na.isWounded;
                            objCurrent.Na.notInformDetail = obj.Na.notInformDetail;
                            objCurrent.Na.resultCaseId = obj.Na.resultCaseId;
                            objCurrent.Na.woundedTotal = obj.Na.woundedTotal;

                            if (!string.IsNullOrEmpty(obj.Na.naAccidentAmphurCode)) objCurrent.Na.naAccidentAmphurCode = obj.Na.naAccidentAmphurCode;
                            if (!string.IsNullOrEmpty(obj.Na.naAccidentProvinceCode)) objCurrent.Na.naAccidentProvinceCode = obj.Na.naAccidentProvinceCode;
                            if (!string.IsNullOrEmpty(obj.Na.naAccidentDistrictCode)) objCurrent.Na.naAccidentDistrictCode = obj.Na.naAccidentDistrictCode;
                            if (!string.IsNullOrEmpty(obj.Na.AccidentPlace)) objCurrent.Na.AccidentPlace = obj.Na.AccidentPlace;

                            objCurrent.CarInfo.policyNo = obj.CarInfo.policyNo;
                            objCurrent.CarInfo.policyInsurerId = obj.CarInfo.policyInsurerId;
                            // Only the insurer id is taken from the input; the insurer object
                            // loaded on the stored car info is cleared.
                            objCurrent.CarInfo.policyInsurer = null;
                            objCurrent.CarInfo.policyType = obj.CarInfo.policyType;
                            objCurrent.CarInfo.policyOwner = obj.CarInfo.policyOwner;
                            objCurrent.CarInfo.policyStartDate = obj.CarInfo.policyStartDate;
                            objCurrent.CarInfo.policyEndDate = obj.CarInfo.policyEndDate;
                            objCurrent.CarInfo.policyClaimNo = obj.CarInfo.policyClaimNo;
                            // A null IsPolicyClaimNoAutoGen leaves the stored flag unchanged.
                            if (obj.CarInfo.IsPolicyClaimNoAutoGen.HasValue)
                            {
                                objCurrent.CarInfo.IsPolicyClaimNoAutoGen = obj.CarInfo.IsPolicyClaimNoAutoGen;
                            }
                            objCurrent.CarInfo.policyDriver1 = obj.CarInfo.policyDriver1;
                            objCurrent.CarInfo.policyDriver2 = obj.CarInfo.policyDriver2;
                            objCurrent.CarInfo.carRegis = obj.CarInfo.carRegis;
                            objCurrent.CarInfo.carRegisProvinceCode = obj.CarInfo.carRegisProvinceCode;
                            // An incoming "0" is stored as null for both the model id and the
                            // brand id.
                            objCurrent.CarInfo.carModelId = obj.CarInfo.carModelId == "0" ? null : obj.CarInfo.carModelId;
                            objCurrent.CarInfo.carBrandId = obj.CarInfo.carBrandId == "0" ? null : obj.CarInfo.carBrandId;
                            objCurrent.CarInfo.carYear = obj.CarInfo.carYear;
                            objCurrent.CarInfo.carChassis = obj.CarInfo.carChassis;
                            objCurrent.CarInfo.carEngine = obj.CarInfo.carEngine;
                            objCurrent.CarInfo.carMile = obj.CarInfo.carMile;
                            objCurrent.CarInfo.carTypeID = obj.CarInfo.carTypeID;
                            // A null colour keeps the stored colour.
                            if (obj.CarInfo.carColorId != null)
                                objCurrent.CarInfo.carColorId = obj.CarInfo.carColorId;
                            objCurrent.CarInfo.actNo = obj.CarInfo.actNo;


                            objCurrent.CarInfo.CarDriverGender = obj.CarInfo.CarDriverGender;
                            objCurrent.CarInfo.CarDriverFName = obj.CarInfo.CarDriverFName;
                            objCurrent.CarInfo.CarDriverLName = obj.CarInfo.CarDriverLName;
                            if (!string.IsNullOrEmpty(obj.CarInfo.CarDriverAmphurCode)) objCurrent.CarInfo.CarDriverAmphurCode = obj.CarInfo.CarDriverAmphurCode;
                            if (!string.IsNullOrEmpty(obj.CarInfo.CarDriverProvinceCode)) objCurrent.CarInfo.CarDriverProvinceCode = obj.CarInfo.CarDriverProvinceCode;
                            if (!string.IsNullOrEmpty(obj.CarInfo.CarDriverDistrictCode)) objCurrent.CarInfo.CarDriverDistrictCode = obj.CarInfo.CarDriverDistrictCode;
                            if (!string.IsNullOrEmpty(obj.CarInfo.CarDriverAddress)) objCurrent.CarInfo.CarDriverAddress = obj.CarInfo.CarDriverAddress;

                            objCurrent.scheduleDate = obj.scheduleDate;
                            objCurrent.scheduleLatitude = obj.scheduleLatitude;
                            objCurrent.scheduleLongitude = obj.scheduleLongitude;
                            objCurrent.schedulePlance = obj.schedulePlance;
                            // assignAccId is copied this late because the assignee blocks above
                            // first compare the old and new values.
                            objCurrent.assignAccId = obj.assignAccId;
                            // The owner id is filled in only when the stored task has no owner
                            // loaded. An existing owner is not changed here.
                            if (objCurrent.taskOwner == null) { objCurrent.taskOwnerId = new Guid(taskOwnerId); }
                            objCurrent.insId = obj.CarInfo.policyInsurerId;
                            objCurrent.SurveyReceiptNo = obj.SurveyReceiptNo;
                            objCurrent.SurveyReceiptDate = obj.SurveyReceiptDate;
                            objCurrent.SurveyReceiptBy = obj.SurveyReceiptBy;
                            objCurrent.SurveyOrderDate = obj.SurveyOrderDate;
                            objCurrent.SurveyCompleteDate = obj.SurveyCompleteDate;
                            objCurrent.SurveyCallBackDate = obj.SurveyCallBackDate;
                            objCurrent.SurveyTel = obj.SurveyTel;
                            // Names are trimmed when present; null stays null.
                            objCurrent.CompanyOsName = obj.CompanyOsName == null ? obj.CompanyOsName : obj.CompanyOsName.Trim();
                            objCurrent.SurveyOsName = obj.SurveyOsName == null ? obj.SurveyOsName : obj.SurveyOsName.Trim();
                            objCurrent.BranchOsName = obj.BranchOsName == null ? obj.BranchOsName : obj.BranchOsName.Trim();
                            objCurrent.InsTaskTypeId = obj.InsTaskTypeId;
                            objCurrent.IsCarAct = obj.IsCarAct;
                            objCurrent.InsurerDepartmentId = obj.InsurerDepartmentId;
                            // Every edit resets the notify flag to false and the notify status to
                            // None.
                            objCurrent.isNotify = false;
                            objCurrent.notifyStatus = Notify_Action.None;
                            objCurrent.updateBy = fullName;
                            objCurrent.updateDate = DateTime.Now;

                            //update picture
                            if (obj.TaskPicture != null && obj.TaskPicture.Count() > 0)
                            {
                                // Only the approve and not-approve flags are copied. Each incoming
                                // PictureId is expected to match exactly one stored picture.
                                foreach (var picture in obj.TaskPicture)
                                {
                                    TaskPicture picObj = objCurrent.TaskPicture.Where(t => t.PictureId == picture.PictureId).SingleOrDefault();
                                    picObj.PictureApprove = picture.PictureApprove;
                                    picObj.PictureNotApprove = picture.PictureNotApprove;

                                }
                            }

                            //update SummaryOfCase
                            if (obj.SummaryOfCase != null)
                            {
                                // A missing SummaryOfCase is created even when no AccidentTypeId
                                // is given. Its audit fields are stamped only when an
                                // AccidentTypeId is present.
                                if (objCurrent.SummaryOfCase == null)
                                {
                                    objCurrent.SummaryOfCase = new SummaryOfCase();
                                    objCurrent.SummaryOfCase.TaskId = objCurrent.taskId;

                                    if (obj.SummaryOfCase.AccidentTypeId != null)
                                    {
                                        objCurrent.SummaryOfCase.AccidentTypeId = obj.SummaryOfCase.AccidentTypeId;
                                        objCurrent.SummaryOfCase.UpdateBy = fullName;
                                        objCurrent.SummaryOfCase.UpdateDate = DateTime.Now;
                                        objCurrent.SummaryOfCase.CreateBy = fullName;
                                        objCurrent.SummaryOfCase.CreateDate = DateTime.Now;
                                    }
                                }
                                else
                                {
                                    // An existing summary changes only when an AccidentTypeId is
                                    // sent; a null value leaves it untouched.
                                    if (obj.SummaryOfCase.AccidentTypeId != null)
                                    {
                                        objCurrent.SummaryOfCase.AccidentTypeId = obj.SummaryOfCase.AccidentTypeId;
                                        objCurrent.SummaryOfCase.UpdateBy = fullName;
                                        objCurrent.SummaryOfCase.UpdateDate = DateTime.Now;
                                    }
                                }
                            }

                            // The task changes are saved before the mail step, so the email and
                            // its process-log row follow the stored data.
                            taskRepository.SaveChanges();

                            result.Result.Task = objCurrent;

                            #region "Check Status Insure by send mail"

                            // Mail runs only when IsSendMail is "1" and TemplateId parses to a
                            // non-zero number. An empty TemplateId leaves 0 and skips the mail,
                            // while a non-numeric one throws and the whole save rolls back.
                            if (email != null && email.IsSendMail == "1")
                            {
                                int templateProcessId = 0;
                                if (email.TemplateId != "")
                                {
                                    templateProcessId = int.Parse(email.TemplateId);
                                }

                                if (templateProcessId != 0)
                                {
                                    // TemplateId serves both as the mail template and as the
                                    // taskProcessId of the log row written right after the mail.
                                    // That row is credited to the task owner.
                                    SendEmailInsure(obj.taskId, email);

                                    var objTaskprocess = new TaskProcessLog();
                                    objTaskprocess.taskId = obj.taskId;
                                    objTaskprocess.latitude = "0";
                                    objTaskprocess.longitude = "0";
                                    objTaskprocess.createDate = DateTime.Now;
                                    objTaskprocess.createBy = fullName;
                                    objTaskprocess.taskProcessId = templateProcessId;
                                    objTaskprocess.accId = new Guid(taskOwnerId);
                                    TaskProcessLogic objTaskProcessLogic = new TaskProcessLogic(_context);
                                    objTaskProcessLogic.CreateTaskProcessLog(objTaskprocess);
                                }
                            }
                            #endregion "Check Status Insure by send mail"
                        }
                    }

                    // Success is set before the external call. If that call throws, the catch
                    // resets Success to false and rolls back.
                    result.Result.Success = true;
                    // A task with a telnefenTaskRef reports "accept" through SEICAPI before the
                    // local commit. A fresh client is assigned to _telnefenAPI on each such save.
                    if (!string.IsNullOrEmpty(obj.telnefenTaskRef))
                    {
                        _telnefenAPI = new SEICAPI();
                        _telnefenAPI.UpdateTaskAssignmentStatus(obj.taskId, obj.telnefenTaskRef, "accept", Configurator.TELNEFENSecretKey);
                    }

                    transaction.Commit();
                }
                #region Catch
                catch (DbEntityValidationException ex)
                {
                    // Each failing entity, and each of its property errors, is logged before the
                    // rollback. This gives more detail than ex.Message alone.
                    foreach (var entityValidationErrors in ex.EntityValidationErrors)
                    {
                        logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        entityValidationErrors.Entry.Entity.GetType().Name, entityValidationErrors.Entry.State));

                        foreach (var validationError in entityValidationErrors.ValidationErrors)
                        {
                            logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"", validationError.PropertyName,
                            validationError.ErrorMessage));
                        }
                    }

                    // Unlike the general catch below, this branch leaves StatusCode unset.
                    result.Result.Success = false;
                    result.Result.Task = null;
                    result.Message = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "saveTaskNa", fullName), ex);
                    transaction.Rollback();
                }
                catch (Exception ex)
                {
                    result.Result.Success = false;
                    result.Result.Task = null;
                    result.StatusCode = "500";
                    result.Message = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "saveTaskNa", fullName), ex);
                    transaction.Rollback();
                }
                #endregion Catch
                
            }
            // The result is returned on both success and failure, so callers must check
            // Result.Success and Message.
            return result;
        }

        /// <summary>
        /// Applies a batch of schedule-planning moves in one transaction. Each entry's SectionId is
        /// CalendarSectionNoAssign, CalendarSectionBike, or an assignee's GUID string. A single
        /// SaveChanges after the loop stores all moves together, so one failing entry rolls back
        /// the whole batch and returns false. An empty list commits nothing and returns true.
        /// </summary>
        public BaseResult<bool> SaveTaskCalendar(List<TaskLogicModel.TaskCalendarSave> calendars, Authentication authen)
        {

            BaseResult<bool> result = new BaseResult<bool>();
            var fullName = authen != null ? authen.first_name + " " + authen.last_name : "";
            using (DbContextTransaction transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var taskRepository = new Repository<Task>(_context);
                    TaskCommentLogic taskCommentLogic = new TaskCommentLogic(_context);

                    foreach (var calendar in calendars)
                    {
                        var task = GetTaskById(calendar.TaskId);
                        // Both special sections clear the assignee and differ only in IsBike. Any
                        // other SectionId must parse as a GUID, or new Guid throws and the whole
                        // batch fails.
                        if (calendar.SectionId == CalendarSectionNoAssign)
                        {
                            task.assignAccId = null;
                            task.IsBike = false;
                        }
                        else if (calendar.SectionId == CalendarSectionBike)
                        {
                            task.assignAccId = null;
                            task.IsBike = true;
                        }
                        else
                        {
                            task.assignAccId = new Guid(calendar.SectionId);
                            task.IsBike = false;
                        }
                        // Each moved task gets a fixed-text comment of type "4" credited to the
                        // signed-in user. authen must therefore be non-null here, although
                        // fullName tolerates null.
                        var taskComment = new TaskComment();
                        taskComment.commentDesc = "เปลี่ยนแปลงข้อมูลผ่านเมนู Schedule Planning";
                        taskComment.task_Id = calendar.TaskId;
                        taskComment.comment_type_id = "4";
                        taskComment.accId = new Guid(authen.acc_id);
                        taskCommentLogic.saveTaskComment(taskComment, authen, true);
                    }

                    // Changes are saved once, after every entry has been applied and commented,
                    // and only then is the transaction committed and true returned.
                    taskRepository.SaveChanges();
                    transaction.Commit();
                    result.Result = true;

                }
                catch (Exception ex)
                {
                    // On any failure the whole batch is rolled back, false is returned and the
                    // exception message is passed back in Message.
                    result.Result = false;
                    result.Message = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "SaveTaskCalendar", fullName), ex);
                    transaction.Rollback();
                }
            }

            return result;
        }

    }

}
