/*
 * Creates or updates an inspection task inside one database transaction and tells the caller which
 * push notification to send. A new task, marked by the taskId "New ID", gets a generated id, audit
 * fields and a first process log, and is then added. For an existing task, the stored row is
 * loaded and compared with the incoming copy. The differences decide which comments, process logs,
 * bike transactions and push type to produce. The stored row is then overwritten with the incoming
 * values. Helpers built on _context share the transaction that is committed at the end; any
 * exception becomes a failed result instead of propagating.
 */
using MideFen.Business.Utility;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;
using System;
using System.Data.Entity;
using System.Linq;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// obj is the incoming copy of the task, not a tracked entity in the update path. The
        /// optional comments are only touched in some branches: mCommentCancel when the status
        /// changes to cancel, and mCommentSchedule when the schedule changes. Both must then be
        /// non-null. reassignComment may be null. email is dereferenced on every update, so update
        /// callers must pass it. insurerPrice and insurerRateId are numeric strings read only when
        /// a task moves to image approval.
        /// </summary>
        private BaseResult<TaskLogicModel.TaskActionModel> saveTaskInspection(MideFen.DataAccess.Entity.Task obj, Authentication authen, TaskComment mCommentSchedule = null, TaskComment mCommentCancel = null, TaskComment reassignComment = null, string insurerPrice = "", string insurerRateId = "", TaskLogicModel.TaskMailModel email = null)
        {
            // Result is created up front so that both the success path and the catch blocks can
            // write to it without null checks.
            BaseResult<TaskLogicModel.TaskActionModel> baseResult = new BaseResult<TaskLogicModel.TaskActionModel>();
            baseResult.Result = new TaskLogicModel.TaskActionModel();
            // taskOwnerId is kept as a string. Later it is turned back into a Guid for the owner
            // assignment and the email process log.
            string taskOwnerId = obj.taskOwnerId.ToString();
            // With no authentication, updateBy is an empty string rather than null, so every audit
            // field and log below gets "".
            string updateBy = (authen != null ? (authen.first_name + " " + authen.last_name) : "");
            // One transaction wraps the whole save. Work done through objects built on _context is
            // committed only at the end, or rolled back in the catch blocks.
            using (DbContextTransaction dbContextTransaction = this._context.Database.BeginTransaction())
            {
                try
                {
                    Repository<MideFen.DataAccess.Entity.Task> repository = new Repository<MideFen.DataAccess.Entity.Task>(_context);
                    // The owner's profile supplies the company id used for task id generation. If
                    // no profile comes back, the next line throws and the save rolls back.
                    AccountProfile createByProfile = new AccountProfileLogic(_context).getAccountProfileById(taskOwnerId);
                    GenerateID generateID = new GenerateID(_context);
                    // SingleOrDefault throws if more than one company matches. A null company only
                    // fails later, in the new-task path where com_code is read.
                    Company company = (from c in new CompanyLogic(_context).getCompany(createByProfile.com_id, true)
                                       select c).SingleOrDefault();
                    TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                    // The literal "New ID" is the only marker for a create; any other taskId is
                    // treated as an update of an existing row.
                    if (obj.taskId == "New ID")
                    {
                        // The generated id comes from the running-number type for inspections, the
                        // company code and the task type. It must be set before the child objects
                        // below copy it.
                        obj.taskId = generateID.GetNewID(Running.TASK_INSPECTION, company.com_code, obj.taskTypeId);
                        obj.createBy = updateBy;
                        obj.createDate = new DateTime?(DateTime.Now);
                        obj.updateBy = updateBy;
                        obj.updateDate = new DateTime?(DateTime.Now);
                        // These navigation references are cleared before obj is added. The car
                        // info and inspection children are linked only through the taskId copied
                        // onto them.
                        obj.Na = null;
                        obj.CarInfo.taskId = obj.taskId;
                        obj.CarInfo.carModel = null;
                        obj.CarInfo.carBrand = null;
                        obj.CarInfo.policyInsurer = null;
                        // The inspection's own insurer id mirrors the task's insId. The update
                        // path keeps the same pairing.
                        obj.Inspection.ispInsId = obj.insId;
                        obj.Inspection.taskId = obj.taskId;
                        obj.Inspection.createBy = updateBy;
                        obj.Inspection.createDate = new DateTime?(DateTime.Now);
                        obj.Inspection.updateBy = updateBy;
                        obj.Inspection.updateDate = new DateTime?(DateTime.Now);
                        // The task is only added here. It is written by SaveChanges further down,
                        // after the process log has been queued on the same context.
                        repository.Add(obj);
                        // A newly created task that is already open and has an assignee triggers
                        // an assign-job push.
                        if (obj.taskProcessId == StatusOpenTask && obj.assignAccId.HasValue)
                        {
                            baseResult.Result.IsSendPush = true;
                            baseResult.Result.PushType = FCMNotification.EPushType.AssignJob;
                            // TotalAssign counts the assignee's other open tasks and then adds one
                            // for this task. Example: an account with 2 other open tasks gets
                            // TotalAssign = 3. The taskId filter stops this task being counted
                            // twice.
                            baseResult.Result.TotalAssign = Queryable.Count<MideFen.DataAccess.Entity.Task>(
                                Queryable.Where<MideFen.DataAccess.Entity.Task>(repository.GetQuery(), 
                                (System.Linq.Expressions.Expression<Func<MideFen.DataAccess.Entity.Task, bool>>)(t => t.assignAccId == obj.assignAccId
                                && t.taskProcessId == StatusOpenTask
                                && t.taskId != obj.taskId))) + 1;
                        }
                        bool? isBike = obj.IsBike;
                        // A null IsBike counts as false, so only an explicit true writes the
                        // fixed-text distribution comment (type "7"), stamped with the current
                        // time and updateBy.
                        if (isBike.HasValue && isBike.Value)
                        {
                            TaskComment comment = new TaskComment();
                            comment.commentDesc = "ข้อมูลการแจกงาน : แจกงาน วันที่ " + DateExtension.ConvertDateTimeToStringFormatDateTimeObj(DateTime.Now) + " โดย " + updateBy;
                            comment.task_Id = obj.taskId;
                            comment.comment_type_id = "7";
                            taskCommentLogic.saveTaskComment(comment, authen, true);
                        }
                        // Every created task gets a first process log for its starting status. The
                        // coordinates are the placeholder "0".
                        DataAccess.Entity.TaskProcessLog log = new DataAccess.Entity.TaskProcessLog();
                        log.taskId = obj.taskId;
                        log.latitude = "0";
                        log.longitude = "0";
                        log.createDate = new DateTime?(DateTime.Now);
                        log.taskProcessId = obj.taskProcessId;
                        log.createBy = updateBy;
                        TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                        taskProcessLogic.CreateTaskProcessLog(log);
                        // A single SaveChanges writes the task, its children and the log together.
                        // The transaction still has to be committed below.
                        repository.SaveChanges();
                        baseResult.Result.Task = obj;
                    }
                    else
                    {
                        // The stored row is loaded by taskId. If none is found, nothing is
                        // changed, but the result still reports success with a null Task.
                        MideFen.DataAccess.Entity.Task task = Queryable.FirstOrDefault<MideFen.DataAccess.Entity.Task>(repository.Find((System.Linq.Expressions.Expression<Func<MideFen.DataAccess.Entity.Task, bool>>)(t => t.taskId == obj.taskId)));
                        if (task != null)
                        {
                            // Push types chosen later overwrite earlier ones in this method. A
                            // status change sets approve, reject or cancel first. The assign and
                            // reassign checks further down can still replace it, and the
                            // appointment edit only fills in when nothing was chosen.
                            if (task.taskProcessId != obj.taskProcessId)
                            {
                                if (obj.taskProcessId == StatusApproveImage)
                                {
                                    baseResult.Result.IsSendPush = true;
                                    baseResult.Result.PushType = FCMNotification.EPushType.ApproveImage;
                                }
                                else if (obj.taskProcessId == StatusRejectImage)
                                {
                                    baseResult.Result.IsSendPush = true;
                                    baseResult.Result.PushType = FCMNotification.EPushType.RejectImage;
                                }
                                if (obj.taskProcessId == StatusCancel)
                                {
                                    // Moving to cancel saves the caller's cancel comment, so
                                    // mCommentCancel must be non-null here. A
                                    // NullReferenceException would roll the whole save back.
                                    mCommentCancel.task_Id = obj.taskId;
                                    mCommentCancel.isActive = true;
                                    taskCommentLogic.saveTaskComment(mCommentCancel, authen, true);
                                    baseResult.Result.IsSendPush = true;
                                    baseResult.Result.PushType = FCMNotification.EPushType.CancelJob;
                                }
                            }
                            // UpdatePictureApprove runs for every save whose incoming status is
                            // reject, not only when the status first changes to reject.
                            if (obj.taskProcessId == StatusRejectImage)
                            {
                                this.UpdatePictureApprove(obj.taskId, updateBy);
                            }
                            // Assign-job is sent only when an open task gains its first assignee.
                            // Replacing an existing assignee is handled by the reassign block
                            // instead.
                            if (obj.taskProcessId == StatusOpenTask && obj.assignAccId.HasValue && !task.assignAccId.HasValue)
                            {
                                baseResult.Result.IsSendPush = true;
                                baseResult.Result.PushType = FCMNotification.EPushType.AssignJob;
                                // Same count as in the create path: other open tasks of the new
                                // assignee, plus one.
                                baseResult.Result.TotalAssign = Queryable.Count<MideFen.DataAccess.Entity.Task>(
                                    Queryable.Where<MideFen.DataAccess.Entity.Task>(repository.GetQuery(), 
                                    (System.Linq.Expressions.Expression<Func<MideFen.DataAccess.Entity.Task, bool>>)(t => t.assignAccId == obj.assignAccId
                                    && t.taskProcessId == StatusOpenTask
                                    && t.taskId != obj.taskId))) + 1;
                            }
                            // Approval runs on every save whose incoming status is approve, even
                            // if the stored status was already approve. Each run writes another
                            // surveyor/insurer pair of bike transactions.
                            if (obj.taskProcessId == StatusApproveImage)
                            {
                                // Pricing reads the stored row before this request's edits are
                                // copied onto it further down. The location, assignee and flags
                                // used are therefore the previous ones.
                                PricingLogic pricingLogic = new PricingLogic(task);
                                PricingLogic.PricingResponse pricingResponse = pricingLogic.CalculationNewLogic();
                                BikeTransactionLogic bikeTransactionLogic = new BikeTransactionLogic(_context);
                                int calCulationBonus = 0;
                                // Bonus flag 3 marks fixed-rate transactions, and 0 marks the
                                // priced insurer transaction. Fleet cars use service rate -1 at a
                                // flat price of 50.
                                int fixedCalculationBonus = 3;
                                MideFen.DataAccess.Entity.BikeTransaction bikeTransaction = null;
                                MideFen.DataAccess.Entity.BikeTransaction insurerBikeTransaction = null;
                                int fleetCarServiceRateId = -1;
                                int fleetCarPrice = 50;
                                double insurerPriceValue = 0d;
                                if (!string.IsNullOrEmpty(insurerPrice))
                                {
                                    insurerPriceValue = Convert.ToDouble(insurerPrice);
                                }
                                int insurerRateIdValue = 0;
                                if (!string.IsNullOrEmpty(insurerRateId))
                                {
                                    insurerRateIdValue = Convert.ToInt32(insurerRateId);
                                }
                                // Status 500 from pricing selects a fallback. The surveyor gets
                                // the default service rate at price 0 and distance 0, and the
                                // insurer transaction gets the caller's price and rate. Both are
                                // recorded with status 200.
                                if (pricingResponse.StatusCode == 500)
                                {
                                    int defaultServiceRateId = BikeTransactionLogic.SURVICE_RATE_DEFAULT;
                                    bikeTransaction = new MideFen.DataAccess.Entity.BikeTransaction
                                    {
                                        AccID = task.assignAccId.Value,
                                        Price = 0.0,
                                        Distance = 0.0,
                                        ServiceRateID = defaultServiceRateId,
                                        Status = 200,
                                        TaskID = task.taskId,
                                        TransactionType = BikeTransactionLogic.TransactionTypeNormal,
                                        TransactionOwner = BikeTransactionLogic.TransactionOwnerSurveyor,
                                        Token = Guid.NewGuid()
                                    };
                                    insurerBikeTransaction = new MideFen.DataAccess.Entity.BikeTransaction
                                    {
                                        AccID = task.assignAccId.Value,
                                        Price = insurerPriceValue,
                                        Distance = 0.0,
                                        ServiceRateID = insurerRateIdValue,
                                        Status = 200,
                                        TaskID = task.taskId,
                                        TransactionType = BikeTransactionLogic.TransactionTypeNormal,
                                        TransactionOwner = BikeTransactionLogic.TransactionOwnerInsurer,
                                        IsCalculationBonus = fixedCalculationBonus,
                                        Token = Guid.NewGuid()
                                    };
                                    // The fleet-car override uses obj.FleetCar, the incoming flag.
                                    // The stored flag is only updated later.
                                    if (obj.FleetCar.HasValue && obj.FleetCar.Value)
                                    {
                                        bikeTransaction.ServiceRateID = fleetCarServiceRateId;
                                        bikeTransaction.Price = fleetCarPrice;
                                        bikeTransaction.IsCalculationBonus = fixedCalculationBonus;
                                    }
                                    // The surveyor transaction is saved first, then the insurer
                                    // one. No bonus calculation is run in this fallback branch.
                                    bikeTransactionLogic.SaveBikeTransaction(bikeTransaction);
                                    bikeTransactionLogic.SaveBikeTransaction(insurerBikeTransaction);
                                }
                                else
                                {
                                    // When pricing succeeds, its location, distance, message and
                                    // status are copied onto both transactions. Only the surveyor
                                    // transaction takes the computed SurveyorPrice and
                                    // ServiceRateId; the insurer keeps the caller's values.
                                    bikeTransaction = new MideFen.DataAccess.Entity.BikeTransaction
                                    {
                                        AccID = task.assignAccId.Value,
                                        AmphurCode = pricingResponse.AmphurCode,
                                        AmphurNameGoogle = pricingResponse.AmphurNameFromGoogle,
                                        Distance = (double)pricingResponse.Distance,
                                        ErrorMessage = pricingResponse.ErrorMessage,
                                        Price = (double)pricingResponse.SurveyorPrice,
                                        ServiceRateID = pricingResponse.ServiceRateId,
                                        Status = pricingResponse.StatusCode,
                                        DistrictCode = pricingResponse.DistrictCode,
                                        DistrictNameGoogle = pricingResponse.DistrictNameFromGoogle,
                                        TaskID = task.taskId,
                                        TransactionType = BikeTransactionLogic.TransactionTypeNormal,
                                        TransactionOwner = BikeTransactionLogic.TransactionOwnerSurveyor,
                                        Place = pricingResponse.Place,
                                        Token = Guid.NewGuid()
                                    };
                                    insurerBikeTransaction = new MideFen.DataAccess.Entity.BikeTransaction
                                    {
                                        AccID = task.assignAccId.Value,
                                        AmphurCode = pricingResponse.AmphurCode,
                                        AmphurNameGoogle = pricingResponse.AmphurNameFromGoogle,
                                        Distance = (double)pricingResponse.Distance,
                                        ErrorMessage = pricingResponse.ErrorMessage,
                                        Price = insurerPriceValue,
                                        ServiceRateID = insurerRateIdValue,
                                        Status = pricingResponse.StatusCode,
                                        DistrictCode = pricingResponse.DistrictCode,
                                        DistrictNameGoogle = pricingResponse.DistrictNameFromGoogle,
                                        TaskID = task.taskId,
                                        TransactionType = BikeTransactionLogic.TransactionTypeNormal,
                                        TransactionOwner = BikeTransactionLogic.TransactionOwnerInsurer,
                                        IsCalculationBonus = calCulationBonus,
                                        Place = pricingResponse.Place,
                                        Token = Guid.NewGuid()
                                    };
                                    // A bike task whose rate config is the one for outside the
                                    // capital area has its surveyor price replaced by that
                                    // broadcast rate. The fleet-car check that follows can
                                    // override this again with the flat 50.
                                    if (task.IsBike.HasValue && task.IsBike.Value && pricingResponse.ServiceRate.PriceRateConfig.ConfigId == BikeTransactionLogic.PriceRateConfigIDNotInAroundCapital)
                                    {
                                        bikeTransaction.Price = (double)BikeTransactionLogic.ServiceRateBroadcastNotInAroundCapital;
                                    }
                                    if (obj.FleetCar.HasValue && obj.FleetCar.Value)
                                    {
                                        bikeTransaction.ServiceRateID = fleetCarServiceRateId;
                                        bikeTransaction.Price = fleetCarPrice;
                                        bikeTransaction.IsCalculationBonus = fixedCalculationBonus;
                                    }
                                    bikeTransactionLogic.SaveBikeTransaction(bikeTransaction);
                                    bikeTransactionLogic.SaveBikeTransaction(insurerBikeTransaction);
                                    // The bonus calculation is wrapped on its own. A failure there
                                    // is logged and swallowed, so the task save and the
                                    // transactions just written still commit.
                                    try
                                    {
                                        bikeTransactionLogic.CalCulationBonus(task.assignAccId.Value, task.taskId);
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error($"Method = {"saveTaskInspection CalCulationBonus"},User = {updateBy}", ex);
                                    }
                                }
                            }
                            DateTime? scheduleDate;
                            // Schedule changes are only checked when the stored task already had
                            // some schedule data. Giving a task its first schedule writes no
                            // schedule comment and no appointment push.
                            if (task.scheduleDate.HasValue
                                || task.schedulePlance != null
                                || task.ScheduleProvinceCode != null
                                || task.ScheduleAmphurCode != null)
                            {
                                scheduleDate = task.scheduleDate;
                                // The condition is true when any of date, place, province or
                                // district code differs between the stored and incoming task.
                                // Example: the same date and place but a new amphur code still
                                // counts as a change.
                                if (!(scheduleDate.HasValue == obj.scheduleDate.HasValue
                                    && scheduleDate.GetValueOrDefault() == obj.scheduleDate.GetValueOrDefault()
                                    && task.schedulePlance == obj.schedulePlance
                                    && task.ScheduleProvinceCode == obj.ScheduleProvinceCode)
                                    || task.ScheduleAmphurCode != obj.ScheduleAmphurCode
                                    )
                                {
                                    ProvinceLogic provinceLogic = new ProvinceLogic();
                                    // The caller's schedule reason is expanded into one text
                                    // showing the old and new date (dd/MM/yyyy HH:mm), place,
                                    // province and amphur. Old names come from the stored
                                    // navigations; new names are looked up by code through
                                    // ProvinceLogic.
                                    mCommentSchedule.commentDesc = "สาเหตุการเลื่อน : " + MideFen.Library.TextExtensions.CheckStringNulltoString(mCommentSchedule.commentDesc, "") + " จากวันที่ : " + DateExtension.ConvertDateTimeToStringFormatDateTime(task.scheduleDate, "dd/MM/yyyy HH:mm") + " จากสถานที่ : " + MideFen.Library.TextExtensions.CheckStringNulltoString(task.schedulePlance, "") + " <br />จังหวัด : " + (task.ScheduleProvinceCode != null ? task.ScheduleProvince.provinceName : "") + " เขต/อำเภอ : " + (task.ScheduleAmphurCode != null ? task.ScheduleAmphur.aumphurName : "") + " <br />เป็นวันที่ : " + DateExtension.ConvertDateTimeToStringFormatDateTime(obj.scheduleDate, "dd/MM/yyyy HH:mm") + " เป็นสถานที่ : " + MideFen.Library.TextExtensions.CheckStringNulltoString(obj.schedulePlance, "") + " <br />จังหวัด : " + (obj.ScheduleProvinceCode != null ? provinceLogic.GetProvinceById(obj.ScheduleProvinceCode).provinceName : "") + " เขต/อำเภอ : " + (obj.ScheduleAmphurCode != null ? provinceLogic.GetAmphurById(obj.ScheduleAmphurCode).aumphurName : "");
                                    mCommentSchedule.task_Id = obj.taskId;
                                    // Comment type "1" is the schedule-change type.
                                    // mCommentSchedule must be non-null whenever this branch runs.
                                    mCommentSchedule.comment_type_id = "1";
                                    taskCommentLogic.saveTaskComment(mCommentSchedule, authen, true);
                                    // The edit-appointment push is only a fallback. It is set if
                                    // no other push was chosen and either the old or new task has
                                    // an assignee.
                                    if (!baseResult.Result.IsSendPush && (obj.assignAccId.HasValue || task.assignAccId.HasValue))
                                    {
                                        baseResult.Result.IsSendPush = true;
                                        baseResult.Result.PushType = FCMNotification.EPushType.EditAppointment;
                                    }
                                }
                            }
                            bool? newIsBike = obj.IsBike;
                            // Distribution comments are written only when the stored IsBike has a
                            // value and the incoming one is its opposite. Turning it on writes the
                            // "distribute" text, and turning it off writes the "cancel
                            // distribution" text, both as type "7". A null on either side writes
                            // nothing.
                            if (newIsBike.HasValue
                                && newIsBike.Value
                                && task.IsBike.HasValue
                                && task.IsBike.Value != obj.IsBike.Value)
                            {
                                TaskComment comment = new TaskComment();
                                comment.commentDesc = "ข้อมูลการแจกงาน : แจกงาน วันที่ " + DateExtension.ConvertDateTimeToStringFormatDateTimeObj(DateTime.Now) + " โดย " + updateBy;
                                comment.task_Id = obj.taskId;
                                comment.comment_type_id = "7";
                                taskCommentLogic.saveTaskComment(comment, authen, true);
                            }
                            else
                            {
                                bool? requestedIsBike = obj.IsBike;
                                if (requestedIsBike.HasValue
                                    && !requestedIsBike.Value
                                    && task.IsBike.HasValue
                                    && task.IsBike.Value != obj.IsBike.Value)
                                {
                                    TaskComment comment = new TaskComment();
                                    comment.commentDesc = "ข้อมูลการแจกงาน : ยกเลิกแจกงาน วันที่ " + DateExtension.ConvertDateTimeToStringFormatDateTimeObj(DateTime.Now) + " โดย " + updateBy;
                                    comment.task_Id = obj.taskId;
                                    comment.comment_type_id = "7";
                                    taskCommentLogic.saveTaskComment(comment, authen, true);
                                }
                            }
                            // A change from one assignee to another records the old id in the
                            // result, so the caller can still reach the previous assignee. It also
                            // writes a type "3" comment with old name, new name and the caller's
                            // reason.
                            if (task.assignAccId.HasValue && obj.assignAccId.HasValue && task.assignAccId.Value != obj.assignAccId.Value)
                            {
                                baseResult.Result.OldAssignAccId = task.assignAccId;
                                var message = "เปลี่ยนพนักงานใหม่ จากเดิม {0} เปลี่ยนเป็น {1} ด้วยสาเหตุ {2} ";
                                string oldReAssign = task.assignAcc.first_name + " " + task.assignAcc.last_name;
                                AccountProfile newAccountReassign = new AccountProfileLogic(_context).getAccountProfileById(obj.assignAccId.Value.ToString());
                                string newReAssign = newAccountReassign.first_name + " " + newAccountReassign.last_name;
                                var typeCommentId = "3";
                                // With no reassign comment from the caller, an empty one is
                                // created. The reason slot {2} is then filled from a null
                                // description and comes out empty.
                                if (reassignComment == null)
                                {
                                    reassignComment = new TaskComment();
                                }
                                // The caller's description is used as the reason and then replaced
                                // by the formatted message. The same TaskComment object is what
                                // gets saved.
                                reassignComment.commentDesc = string.Format(message, oldReAssign, newReAssign, reassignComment.commentDesc);
                                reassignComment.task_Id = obj.taskId;
                                reassignComment.comment_type_id = typeCommentId;
                                taskCommentLogic.saveTaskComment(reassignComment, authen, true);
                                // Reassign sets its push type after all the checks above, so it
                                // wins over approve, reject, cancel or assign-job from the same
                                // save.
                                baseResult.Result.IsSendPush = true;
                                baseResult.Result.PushType = FCMNotification.EPushType.ReAssignJob;
                            }
                            // Clearing the assignee writes a type "8" comment naming the removed
                            // person. No push type is set for this case.
                            if (task.assignAccId.HasValue && !obj.assignAccId.HasValue)
                            {
                                TaskComment comment = new TaskComment();
                                comment.commentDesc = "ลบผู้รับผิดชอบ : " + task.assignAcc.first_name + " " + task.assignAcc.last_name + " วันที่ " + DateExtension.ConvertDateTimeToStringFormatDateTimeObj(DateTime.Now) + " โดย " + updateBy;
                                comment.task_Id = obj.taskId;
                                comment.comment_type_id = "8";
                                taskCommentLogic.saveTaskComment(comment, authen, true);
                            }
                            // A process log is written only on an actual status change, and is
                            // stamped with the new status.
                            if (task.taskProcessId != obj.taskProcessId)
                            {
                                DataAccess.Entity.TaskProcessLog log = new DataAccess.Entity.TaskProcessLog();
                                // The account on the log depends on the new status. Open leaves it
                                // empty. Approve or reject credits the stored assignee, but only
                                // when the assignAcc navigation is non-null. Any other status
                                // credits the current user, which requires authen to be non-null
                                // and its acc_id to parse as a Guid.
                                if (obj.taskProcessId != StatusOpenTask)
                                {
                                    if (obj.taskProcessId == StatusRejectImage || obj.taskProcessId == StatusApproveImage)
                                    {
                                        if (task.assignAcc != null)
                                            log.accId = task.assignAccId;
                                    }
                                    else
                                    {
                                        log.accId = new Guid?(new Guid(authen.acc_id));
                                    }
                                }
                                log.taskId = obj.taskId;
                                log.latitude = "0";
                                log.longitude = "0";
                                log.createDate = new DateTime?(DateTime.Now);
                                log.createBy = updateBy;
                                log.taskProcessId = obj.taskProcessId;
                                TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                                taskProcessLogic.CreateTaskProcessLog(log);
                            }
                            // From here the stored row takes the incoming values field by field.
                            // Fields not listed, such as the creation audit fields, keep their
                            // stored values.
                            task.IsBike = obj.IsBike;
                            task.informerName = obj.informerName;
                            task.informerTel = obj.informerTel;
                            task.taskTypeId = obj.taskTypeId;
                            task.notifyId = obj.notifyId;
                            task.taskActionId = obj.taskActionId;
                            task.ScheduleProvinceCode = obj.ScheduleProvinceCode;
                            task.ScheduleAmphurCode = obj.ScheduleAmphurCode;
                            task.ScheduleDistrictCode = obj.ScheduleDistrictCode;
                            task.Inspection.ispPolicyPerson = obj.Inspection.ispPolicyPerson;
                            task.Inspection.ispPolicyTel = obj.Inspection.ispPolicyTel;
                            task.CarInfo.carRegis = obj.CarInfo.carRegis;
                            task.CarInfo.carRegisProvinceCode = obj.CarInfo.carRegisProvinceCode;
                            // A model or brand id of "0" is stored as null, so "0" means no
                            // selection.
                            task.CarInfo.carModelId = ((obj.CarInfo.carModelId == "0") ? null : obj.CarInfo.carModelId);
                            task.CarInfo.carBrandId = ((obj.CarInfo.carBrandId == "0") ? null : obj.CarInfo.carBrandId);
                            task.CarInfo.carYear = obj.CarInfo.carYear;
                            task.CarInfo.carChassis = obj.CarInfo.carChassis;
                            task.CarInfo.carEngine = obj.CarInfo.carEngine;
                            task.CarInfo.carMile = obj.CarInfo.carMile;
                            task.CarInfo.carTypeID = obj.CarInfo.carTypeID;
                            task.CarInfo.carColorId = obj.CarInfo.carColorId;
                            task.insId = obj.insId;
                            task.Inspection.ispRef1 = obj.Inspection.ispRef1;
                            task.Inspection.ispRef2 = obj.Inspection.ispRef2;
                            task.taskProcessId = obj.taskProcessId;
                            task.Inspection.ispInsId = obj.insId;
                            task.Inspection.ispVPolicyNo = obj.Inspection.ispVPolicyNo;
                            task.Inspection.ispVPolicyStartDate = obj.Inspection.ispVPolicyStartDate;
                            task.Inspection.ispVPolicyEndDate = obj.Inspection.ispVPolicyEndDate;
                            task.Inspection.ispPolicyType = obj.Inspection.ispPolicyType;
                            task.note = obj.note;
                            if (task.scheduleDate.HasValue && task.scheduleDate != obj.scheduleDate)
                            {
                                task.isNotify = new bool?(false);
                            }
                            task.scheduleDate = obj.scheduleDate;
                            task.scheduleLatitude = obj.scheduleLatitude;
                            task.scheduleLongitude = obj.scheduleLongitude;
                            task.schedulePlance = obj.schedulePlance;
                            task.assignAccId = obj.assignAccId;
                            task.informer_tel2 = obj.informer_tel2;
                            task.informer_tel3 = obj.informer_tel3;
                            // The owner is set from taskOwnerId only when the navigation is null.
                            // taskOwnerId came from obj.taskOwnerId, so it must parse as a Guid.
                            if (task.taskOwner == null)
                            {
                                task.taskOwnerId = Guid.Parse(taskOwnerId);
                            }
                            // Each incoming picture must match exactly one stored picture by
                            // PictureId. No match gives a null and a NullReferenceException, and
                            // two matches make SingleOrDefault throw; either way the save rolls
                            // back. Only the approve and not-approve flags are copied.
                            if (obj.TaskPicture != null && obj.TaskPicture.Count > 0)
                            {
                                foreach (DataAccess.Entity.TaskPicture picture in obj.TaskPicture)
                                {
                                    DataAccess.Entity.TaskPicture taskPicture = Enumerable.SingleOrDefault<DataAccess.Entity.TaskPicture>(
                                        Enumerable.Where<DataAccess.Entity.TaskPicture>(task.TaskPicture, (DataAccess.Entity.TaskPicture t) => t.PictureId == picture.PictureId));
                                    taskPicture.PictureApprove = picture.PictureApprove;
                                    taskPicture.PictureNotApprove = picture.PictureNotApprove;
                                }
                            }
                            // Every update resets the notification flag to false and the notify
                            // status to None, whatever changed.
                            task.isNotify = new bool?(false);
                            task.notifyStatus = new int?(Notify_Action.None);
                            task.InsurerRemark = obj.InsurerRemark;
                            task.OverallDamageInfo = obj.OverallDamageInfo;
                            task.InsurerDepartmentId = obj.InsurerDepartmentId;
                            task.FleetCar = obj.FleetCar;
                            task.updateBy = updateBy;
                            task.updateDate = new DateTime?(DateTime.Now);
                            // Mail is sent only when IsSendMail is exactly "1". An empty
                            // TemplateId gives 0, which sends nothing, and a non-numeric one makes
                            // int.Parse throw and roll back the save.
                            if (email.IsSendMail == "1")
                            {
                                int templateProcessId = 0;
                                if (email.TemplateId!="")
                                {
                                    templateProcessId = int.Parse(email.TemplateId);
                                }

                                if (templateProcessId != 0)
                                {
                                    // A non-zero template id is also logged as a process status.
                                    // That log uses the owner's account, not the assignee or the
                                    // current user.
                                    SendEmailInsure(obj.taskId, email);
                                    DataAccess.Entity.TaskProcessLog log = new DataAccess.Entity.TaskProcessLog();
                                    log.taskId = obj.taskId;
                                    log.latitude = "0";
                                    log.longitude = "0";
                                    log.createDate = new DateTime?(DateTime.Now);
                                    log.createBy = updateBy;
                                    log.taskProcessId = templateProcessId;
                                    log.accId = new Guid?(new Guid(taskOwnerId));
                                    TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                                    taskProcessLogic.CreateTaskProcessLog(log);
                                }
                            }
                            // One SaveChanges writes the overwritten task along with the logs and
                            // transactions queued on the context. The commit below then makes them
                            // permanent.
                            repository.SaveChanges();
                            baseResult.Result.Task = task;
                        }
                    }
                    // Success is set before Commit. If Commit throws, the catch blocks reset it to
                    // false.
                    baseResult.Result.Success = true;
                    dbContextTransaction.Commit();
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException exc)
                {
                    // Entity validation failures are logged first, one line per entity and one per
                    // failing property. After that the generic failure handling runs.
                    foreach (System.Data.Entity.Validation.DbEntityValidationResult eve in exc.EntityValidationErrors)
                    {
                        logger.Error($"Entity of type \"{eve.Entry.Entity.GetType().Name}\" in state \"{eve.Entry.State}\" has the following validation errors:");
                        foreach (System.Data.Entity.Validation.DbValidationError ve in eve.ValidationErrors)
                        {
                            logger.Error($"- Property: \"{ve.PropertyName}\", Error: \"{ve.ErrorMessage}\"");
                        }
                    }
                    // Both failure paths return the same shape: Success false, no Task, and the
                    // exception message. The push fields set earlier are left as they were.
                    baseResult.Result.Success = false;
                    baseResult.Result.Task = null;
                    baseResult.Message = exc.Message;
                    logger.Error($"Method = {"saveTaskInspection"},User = {updateBy}", exc);
                    dbContextTransaction.Rollback();
                }
                catch (Exception ex)
                {
                    baseResult.Result.Success = false;
                    baseResult.Result.Task = null;
                    baseResult.Message = ex.Message;
                    logger.Error($"Method = {"saveTaskInspection"},User = {updateBy}", ex);
                    dbContextTransaction.Rollback();
                }
            }
            // The result is always returned, never thrown. Callers must check Result.Success, and
            // on success read Task, IsSendPush, PushType, TotalAssign and OldAssignAccId.
            return baseResult;
        }
    }
}
