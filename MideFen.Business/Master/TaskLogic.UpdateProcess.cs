/*
 * Records changes to a task's state for several workflow events: marking it uploaded, moving it to
 * a new process step, rejecting a step with a reason, syncing the step from an external status id,
 * and editing its vehicle details. Each method loads the task, and usually the caller's account
 * profile, through Repository instances built over the shared _context, changes fields, saves, and
 * returns a BaseResult<bool>. The StatusCode tells failures apart: 403 when the lookup finds
 * nothing, 407 for a step out of order, 408 for a refused acceptance, and 500 for a caught
 * exception. Most writes also clear isNotify and set notifyStatus back to None. Only
 * UpdateTaskProcess opens an explicit transaction and uses a conditional SQL update. Exceptions
 * are turned into result codes rather than rethrown, and entity validation errors are logged
 * property by property.
 */
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideFen.DataAccess;
using System.Data.Entity;
using System.Data.Entity.Validation;
using MideFen.DataAccess.Entity;
using log4net;
using MideFen.Business.Utility;
using static MideFen.Business.Utility.FCMNotification;
using MideFen.Intergration;
using MideFen.Library;
using System.Data.SqlClient;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Assigns the task to the account in AccId and flags it as uploaded. Returns true after
        /// the save, or false with 403 when no task has this TaskId.
        /// </summary>
        public BaseResult<bool> UpdateTaskByUpload(string TaskId, string AccId)
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            var acc_id = AccId;
            try
            {
                Repository<MideFen.DataAccess.Entity.Task> rTask = new Repository<MideFen.DataAccess.Entity.Task>(_context);
                Repository<AccountProfile> rAccountProfile = new Repository<AccountProfile>(_context);
                var Task = rTask.Find(t => t.taskId == TaskId).FirstOrDefault();
                var AccountProfile = rAccountProfile.Find(t => t.acc_id == new Guid(acc_id)).FirstOrDefault();
                if (Task != null)
                {
                    Task.assignAccId = AccountProfile.acc_id;
                    Task.IsUpload = true;
                    Task.isNotify = false;
                    // This is the same notification reset that the other update methods apply, so
                    // after the upload the task counts as not yet notified.
                    Task.notifyStatus = Notify_Action.None;
                    Task.updateDate = DateTime.Now;
                    rTask.SaveChanges();
                    Result.Result = true;
                }
                else
                {
                    Result.Result = false;
                    Result.StatusCode = "403";
                    Result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }

            }
            catch (DbEntityValidationException Ex)
            {
                // Logs each failing entity and then each property error inside it, because the
                // exception message alone does not list which fields failed.
                foreach (var eve in Ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                Result.SystemErrorMessage = Ex.Message;
                // The log tag is the literal "UpdateTaskProcess", so failures from this method
                // show up in the logs under that name.
                logger.Error(string.Format("Method = {0}", "UpdateTaskProcess"), Ex);
            }
            catch (Exception ex)
            {
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                Result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0}", "UpdateTaskProcess"), ex);
            }
            return Result;
        }
        /// <summary>
        /// Moves the task to TaskProcessId for the account in AccId, all inside one database
        /// transaction. The checks depend on the task type. If they pass, a conditional SQL update
        /// claims the task, and only when exactly one row changes are a process log written and the
        /// transaction committed. obj supplies the log's account, coordinates and process id.
        /// updateDate, when given, sets only the log's createDate, because the task row is stamped
        /// by GETDATE() in SQL.
        /// </summary>
        public BaseResult<bool> UpdateTaskProcess(string TaskId, int TaskProcessId, string AccId, Authentication authen, APITaskProcessLog obj, DateTime? updateDate = null )
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            var acc_id = AccId;
            // Used only in the error log lines. The SQL update_by value comes from the account
            // profile instead.
            var UpdateBy = authen != null ? authen.first_name + " " + authen.last_name : "";
            // A task whose taskTypeId equals this value takes the first validation branch; every
            // other type takes the assign-token branch.
            var TaskTypeIdIns = "INS";
            // The SQL update, the process log and the token update all go through _context while
            // this transaction is open, so a rollback or an uncommitted dispose undoes them
            // together.
            using (var trans = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<MideFen.DataAccess.Entity.Task> rTask = new Repository<MideFen.DataAccess.Entity.Task>(_context);
                    Repository<AccountProfile> rAccountProfile = new Repository<AccountProfile>(_context);
                    var Task = rTask.Find(t => t.taskId == TaskId).FirstOrDefault();
                    var AccountProfile = rAccountProfile.Find(t => t.acc_id == new Guid(acc_id)).FirstOrDefault();
                    if (Task != null)
                    { 
                        // Starts as true, and any failing check below sets it to false, so the
                        // update at the next step runs only when no check failed.
                        Result.Result = true;
                        AssignTokenLogic assignTokenLogic = new AssignTokenLogic(_context);
                        if (Task.taskTypeId == TaskTypeIdIns)
                        {
                            // For an acceptance of an unassigned bike task, the schedule-date
                            // check runs before the flow check. A failure here returns 408 even if
                            // the flow would also be wrong.
                            if (TaskProcessId == StatusAcceptTask && Task.IsBike.Value && !Task.assignAccId.HasValue && !ValidateAcceptTaskScheduleDateOverthanNow(Task))
                            {
                                Result.Result = false;
                                Result.StatusCode = "408";
                                Result.Message = "ไม่สามารถรับงานได้";
                            }
                            else if(!ValidateFlowTaskProcess(Task,TaskProcessId, AccountProfile.acc_id))
                            {
                                Result.Result = false;
                                Result.StatusCode = "407";
                                Result.Message = "ลำดับการทำงานไม่ถูกต้อง";
                            } 
                            else if (TaskProcessId == StatusAcceptTask && Task.IsBike.Value && !Task.assignAccId.HasValue && !ValidateAcceptTask(Task, AccountProfile.acc_id))
                            {
                                Result.Result = false;
                                Result.StatusCode = "408";
                                Result.Message = "ไม่สามารถรับงานได้";
                            }
                        }
                        else
                        {
                            // For types other than INS, accepting needs a valid assign token for
                            // this task and account. IsValidAssignToken is evaluated first, so it
                            // is called for every process id, but only an acceptance is refused by
                            // it.
                            if ( !assignTokenLogic.IsValidAssignToken(TaskId, AccountProfile.acc_id) && TaskProcessId == StatusAcceptTask)
                            {
                                Result.Result = false;
                                Result.StatusCode = "408";
                                Result.Message = "ไม่สามารถรับงานได้";
                            }
                            else if (!ValidateFlowTaskProcess(Task, TaskProcessId, AccountProfile.acc_id))
                            {
                                Result.Result = false;
                                Result.StatusCode = "407";
                                Result.Message = "ลำดับการทำงานไม่ถูกต้อง";
                            }
                        }
                            
                        if (Result.Result)
                        {
                            // The WHERE clause makes the write conditional: the row changes only
                            // if nobody holds the task or the caller already does. If another
                            // account claimed it after the checks above, no row matches.
                            string sql = "Update Task set task_process_id = @TaskProcessId" +
                                ",assign_acc_id = @AccId,isNotify = 0" +
                                ",notify_status = 0,update_by = @UpdateBy" +
                                ",update_date = GETDATE() where task_id = @TaskId and (assign_acc_id is null or assign_acc_id = @AccId)";
                            // ExecuteSqlCommand returns the number of affected rows and bypasses
                            // the change tracker, so the loaded Task entity keeps its old field
                            // values after this call.
                            var update_count = _context.Database.ExecuteSqlCommand(sql, new SqlParameter("TaskProcessId", TaskProcessId)
                                , new SqlParameter("AccId", AccountProfile.acc_id), new SqlParameter("UpdateBy", AccountProfile.first_name + " " + AccountProfile.last_name), new SqlParameter("TaskId", TaskId));
                            // Exactly one changed row counts as success. Zero means the task is
                            // held by another account, which produces 408 and a rollback.
                            if(update_count == 1) {
                                Result.Result = true;
                                // The log's creator name comes from the profile of obj.accId,
                                // which is looked up separately from the AccId parameter.
                                var account = (new AccountProfileLogic(_context)).getAccountProfileById(obj.accId);
                                TaskProcessLog taskProcess = new TaskProcessLog();
                                taskProcess.accId = new Guid(obj.accId.ToString());
                                taskProcess.taskId = obj.taskId;
                                taskProcess.latitude = obj.latitude;
                                taskProcess.longitude = obj.longitude;
                                // For example, when the caller passes a device timestamp, the log
                                // keeps that time, while the task row still gets the database
                                // server time.
                                taskProcess.createDate = updateDate.HasValue ? updateDate.Value : DateTime.Now; ;
                                taskProcess.createBy = account.first_name + " " + account.last_name;
                                // The logged step comes from obj.TaskProcessId, not from the
                                // TaskProcessId parameter, so callers must pass matching values
                                // for the log to agree with the task row.
                                taskProcess.taskProcessId = Convert.ToInt32(obj.TaskProcessId);
                                TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                                taskProcessLogic.CreateTaskProcessLog(taskProcess);
                                // Only an acceptance of a type other than INS updates the assign
                                // token and publishes over MQTT. This happens before Commit, so if
                                // it throws, the catch rolls back the task update and the log as
                                // well.
                                if (Task.taskTypeId != TaskTypeIdIns)
                                {
                                    if (TaskProcessId == StatusAcceptTask)
                                    {
                                        assignTokenLogic.UpdateAcceptTaskTokenAndPublishMQTT(TaskId, AccId);
                                    }
                                }
                                
                                // Commit is reached only on this path. When a validation check
                                // fails, the using block disposes the transaction without a
                                // commit, so nothing is kept.
                                trans.Commit();
                                
                            }
                            else
                            {
                                Result.Result = false;
                                Result.StatusCode = "408";
                                Result.Message = "ไม่สามารถรับงานได้";
                                trans.Rollback();
                            }
                        }
                    }
                    else
                    {
                        // No task matches TaskId. Nothing was written, so the transaction is
                        // simply disposed.
                        Result.Result = false;
                        Result.StatusCode = "403";
                        Result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    }

                } catch(DbEntityValidationException Ex)
                {
                    // The rollback comes first, so the open transaction is ended before any
                    // logging can fail.
                    trans.Rollback();
                    foreach (var eve in Ex.EntityValidationErrors)
                    {
                        logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                            eve.Entry.Entity.GetType().Name, eve.Entry.State));
                        foreach (var ve in eve.ValidationErrors)
                        {
                            logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                                ve.PropertyName, ve.ErrorMessage));
                        }
                    }
                    Result.Result = false;
                    Result.StatusCode = "500";
                    Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    Result.SystemErrorMessage = Ex.Message;
                    // Unlike the other methods, this log line includes the caller's name taken
                    // from authen, which is empty when authen is null.
                    logger.Error(string.Format("Method = {0},User = {1}",
                        "UpdateTaskProcess",UpdateBy), Ex);
                }
                catch (Exception ex) {
                    trans.Rollback();
                    Result.Result = false;
                    Result.StatusCode = "500";
                    Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    Result.SystemErrorMessage = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}",
                        "UpdateTaskProcess", UpdateBy), ex);
                }
            }
            return Result;
        }
        /// <summary>
        /// Moves the task to a reject step after the same flow validation, and attaches a comment
        /// holding reasonReject. The task changes and the new comment are written by a single
        /// SaveChanges, without an explicit transaction. reasonReject defaults to an empty string,
        /// which is stored as it is.
        /// </summary>
        public BaseResult<bool> UpdateTaskProcessReject(string TaskId,int TaskProcessId,string AccId,Authentication authen, DateTime? updateDate = null,string reasonReject = "")
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            var acc_id = AccId;
            var UpdateBy = authen != null ? authen.first_name + " " + authen.last_name : "";
            try
            {
                Repository<MideFen.DataAccess.Entity.Task> rTask = new Repository<MideFen.DataAccess.Entity.Task>(_context);
                Repository<AccountProfile> rAccountProfile = new Repository<AccountProfile>(_context);
                var Task = rTask.Find(t => t.taskId == TaskId).FirstOrDefault();
                var AccountProfile = rAccountProfile.Find(t => t.acc_id == new Guid(acc_id)).FirstOrDefault();
                if (Task != null)
                {
                    if (!ValidateFlowTaskProcess(Task, TaskProcessId, AccountProfile.acc_id))
                    {
                        Result.Result = false;
                        Result.StatusCode = "407";
                        Result.Message = "ลำดับการทำงานไม่ถูกต้อง";
                    }
                    else
                    {
                        Task.taskProcessId = TaskProcessId;
                        Task.isNotify = false;
                        Task.notifyStatus = Notify_Action.None;
                        Task.updateBy = AccountProfile.first_name +" " + AccountProfile.last_name;
                        // The optional updateDate stamps only the task. The comment's create and
                        // update dates always use DateTime.Now.
                        Task.updateDate = updateDate.HasValue ? updateDate : DateTime.Now;
                        Task.TaskComments = new List<TaskComment>();
                        var commentType = "5";
                        TaskComment rejectReasonComment = new TaskComment()
                        {
                            commentDesc = reasonReject,
                            task_Id = TaskId,
                            isActive = true,
                            accId = AccountProfile.acc_id,
                            updateBy = Task.updateBy,
                            updateDate = DateTime.Now,
                            createBy = Task.updateBy,
                            createDate = DateTime.Now,
                            comment_type_id = commentType
                        };
                        // Adding the comment through the task's navigation collection makes
                        // SaveChanges insert it along with the task update.
                        Task.TaskComments.Add(rejectReasonComment);
                        rTask.SaveChanges();
                        Result.Result = true;
                    }

                }
                else
                {
                    Result.Result = false;
                    Result.StatusCode = "403";
                    Result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (DbEntityValidationException Ex)
            {
                foreach (var eve in Ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                Result.SystemErrorMessage = Ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}",
                    "UpdateTaskProcess", UpdateBy), Ex);
            }
            catch (Exception ex)
            {
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                Result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}",
                    "UpdateTaskProcess", UpdateBy), ex);
            }
            return Result;
        }

        /// <summary>
        /// Applies a status pushed by an external system. The task is found by RefBribefen, and
        /// bribeFenStatusId is mapped to a task process through TaskProcessLogic. Both must exist,
        /// otherwise the result is 403. The method saves the task, writes a process log, and then
        /// sends a push notification for certain steps.
        /// </summary>
        public BaseResult<bool> UpdateTaskProcessByBribeFenStatusID(string trAdvertiseId, int bribeFenStatusId)
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            // The literal "Aplus" becomes the log's createBy, while the task's updateBy comes from
            // Configurator.UserForUpdateTask.
            var UpdateBy = "Aplus";
            try
            {
                Repository<MideFen.DataAccess.Entity.Task> rTask = new Repository<MideFen.DataAccess.Entity.Task>(_context);
                var Task = rTask.Find(t => t.RefBribefen == trAdvertiseId).FirstOrDefault();
                var taskProcess = new TaskProcessLogic(_context).GetTaskProcessByBribeFenStatusId(bribeFenStatusId);
                if (Task != null && taskProcess != null)
                {
                    Task.taskProcessId = taskProcess.taskProcessId;
                    Task.isNotify = false;
                    Task.notifyStatus = Notify_Action.None;
                    Task.updateBy = Configurator.UserForUpdateTask;
                    Task.updateDate = DateTime.Now;
                    // The task is saved before the log is written. If the log insert then throws,
                    // the outer catch returns 500 even though the task change is already stored.
                    rTask.SaveChanges();
                    Result.Result = true;

                    TaskProcessLog taskProcessLog = new TaskProcessLog();
                    // The log is credited to whoever holds the task, which may be no account when
                    // assignAccId is null. Coordinates are "0" because no location comes from this
                    // source.
                    taskProcessLog.accId = Task.assignAccId;
                    taskProcessLog.taskId = Task.taskId;
                    taskProcessLog.latitude = "0";
                    taskProcessLog.longitude = "0";
                    taskProcessLog.createDate = DateTime.Now;
                    taskProcessLog.createBy = UpdateBy;
                    taskProcessLog.taskProcessId = Task.taskProcessId;
                    TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                    taskProcessLogic.CreateTaskProcessLog(taskProcessLog);

                    // The push has its own try, so a notification failure is only logged and the
                    // result stays true.
                    try
                    {
                        logger.Debug(string.Format("Method = {0},User = API UpdateTaskProcessByBribeFenStatusID",
                                "UpdateTaskProcessByBribeFenStatusID"));
                        var fcm = new FCMNotification();
                        // Only StatusSendTask and StatusApproveImage send a push, each with its
                        // own EPushType. Other steps send nothing.
                        if (taskProcess.taskProcessId == StatusSendTask)
                        {
                            logger.Debug(string.Format("Method = {0},User = API EPushType",
                                "KeyFullReport"));
                            fcm.Push(Task, EPushType.KeyFullReport);
                        } else if(taskProcess.taskProcessId == StatusApproveImage)
                        {
                            logger.Debug(string.Format("Method = {0},User = API EPushType",
                                "ApproveImage"));
                            fcm.Push(Task, EPushType.ApproveImage);
                        }
                    } catch(Exception ex)
                    {
                        logger.Error(string.Format("Method = {0},User = API UpdateTaskProcessByBribeFenStatusID",
                            "UpdateTaskProcessByBribeFenStatusID" ), ex);
                    }

                }
                else
                {
                    Result.Result = false;
                    Result.StatusCode = "403";
                    Result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (DbEntityValidationException Ex)
            {
                foreach (var eve in Ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                Result.SystemErrorMessage = Ex.Message;
                logger.Error(string.Format("Method = {0}",
                    "UpdateTaskProcess"), Ex);
            }
            catch (Exception ex)
            {
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                Result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0}",
                    "UpdateTaskProcess"), ex);
            }
            return Result;
        }

        /// <summary>
        /// Copies mileage, registration, brand and model from the request into the task's CarInfo
        /// and stamps the updater and date. Unlike the other methods, it leaves the process step
        /// and the notification flags unchanged. Any exception, including a validation failure,
        /// returns 500 without the per-property log.
        /// </summary>
        public BaseResult<bool> UpdateInformationBike(APIUpdateBikeRequest obj)
        {
            BaseResult<bool> Result = new BaseResult<bool>();
            var acc_id = obj.AccId;
            string UpdateBy = "";
            try
            {
                Repository<MideFen.DataAccess.Entity.Task> rTask = new Repository<MideFen.DataAccess.Entity.Task>(_context);
                Repository<AccountProfile> rAccountProfile = new Repository<AccountProfile>(_context);
                var Task = rTask.Find(t => t.taskId == obj.TaskId).FirstOrDefault();
                var AccountProfile = rAccountProfile.Find(t => t.acc_id == new Guid(acc_id)).FirstOrDefault();
                // UpdateBy is set before the task check so the error log can name the user. It
                // stays "" if the profile lookup throws first.
                UpdateBy = AccountProfile.first_name + " " + AccountProfile.last_name;
                if (Task != null)
                {
                        Task.CarInfo.carMile = obj.CarMile;
                        Task.CarInfo.carRegis = obj.CarRegis;
                        Task.CarInfo.carBrandId = obj.CarBrandId;
                        Task.CarInfo.carModelId = obj.CarModelId;
                        Task.updateBy = UpdateBy;
                        Task.updateDate = DateTime.Now;
                        rTask.SaveChanges();
                        Result.Result = true;

                }
                else
                {
                    Result.Result = false;
                    Result.StatusCode = "403";
                    Result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                Result.Result = false;
                Result.StatusCode = "500";
                Result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                logger.Error(string.Format("Method = {0},User = {1}",
                    "UpdateInformationBike", UpdateBy), ex);
            }
            return Result;
        }
    }
}
