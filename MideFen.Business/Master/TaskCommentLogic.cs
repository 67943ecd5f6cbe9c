/*
 * Reads, adds, updates and soft-deletes task comments through Repository instances built on one
 * MyContext, returning BaseResult wrappers that carry either a result or error details instead of
 * throwing. Deletion only clears isActive, and every read here filters on isActive. The acting
 * user is identified by first and last name joined with a space; this is stored in createBy and
 * updateBy and later matched by getTaskCommentList. Assignment comments are built by
 * GetCommentMessage, tagged with type "10" or "11", and saved through saveTaskCommentNoSendPush.
 * saveTaskComment can also push a notification to the assigned surveyor for new untyped comments.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using MideFen.Library;
using MideFen.Business;
using log4net;

namespace MideFen.Business.Master
{
    public class TaskCommentLogic
    {
        public const string TaskCommentSchedulePlanning = "4";
        /// <summary>
        /// Every repository this instance creates uses this context, as does the
        /// AccountProfileLogic in AddTaskCommentByAPI, so lookups and saves share change tracking.
        /// </summary>
        private MyContext _context = null;
        private static readonly ILog logger = LogManager.GetLogger(typeof(TaskCommentLogic));
        public static readonly string TaskCommentTypeManualAssign = "10"; // TASK_COMMENT_TYPE = 10	สั่งงานแบบ Manual Assign
        public static readonly string TaskCommentTypeAutoAssign = "11"; // TASK_COMMENT_TYPE = 11	สั่งงานแบบ Auto Assign

        public TaskCommentLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Passing a context lets this class take part in the caller's unit of work; the
        /// parameterless form opens its own.
        /// </summary>
        public TaskCommentLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Returns only active comments on the task whose updateBy equals the caller's name, so
        /// comments last edited by someone else are left out. When commentId is given, the result
        /// narrows to at most that one comment. Results are ordered newest updateDate first.
        /// </summary>
        public List<TaskComment> getTaskCommentList(Authentication auth, string taskId, int? commentId = null)
        {
            Repository<TaskComment> rep = new Repository<TaskComment>(_context);

            // updateBy holds the name of whoever saved the comment last (see saveTaskComment).
            var user = auth.first_name + " " + auth.last_name;
            var obj = rep.GetQuery().Where(t => t.task_Id == taskId && t.updateBy == user && t.isActive == true);

            if (commentId != null || commentId.HasValue)
            {
                obj = obj.Where(t => t.comment_Id == commentId);
            }

            return obj.OrderByDescending(t => t.updateDate).ToList();
        }

        /// <summary>
        /// Lists the task's active comments whose comment type is null, oldest first. This excludes
        /// the assignment comments saved with type "10" or "11".
        /// </summary>
        public BaseResult<APITaskComments> GetTaskCommentsByCommentTypeIsNull(string taskId)
        {
            BaseResult<APITaskComments> retObj = new BaseResult<APITaskComments>();
            try
            {
                // The th-TH culture supplies the month names and the calendar used for the year in
                // CreateDate, and " น." is appended after the time.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("th-TH");
                Repository<TaskComment> rep = new Repository<TaskComment>(_context);

                var commentQuery = rep.GetQuery().Where(t => t.task_Id == taskId && t.isActive == true && t.comment_type_id == null);
                var comments = commentQuery.OrderBy(t => t.updateDate).ToList();

                // The Select index i is not read. A missing account gives empty name fields rather
                // than an exception. createDate must be set, since .Value throws on null and the
                // error then lands in the "500" branch.
                List<APITaskComment> TaskCommentList = comments.Select((t, i) => new APITaskComment()
                {
                    AccId = t.accId.ToString(),
                    CommentDesc = t.commentDesc,
                    CommentId = t.comment_Id,
                    CreateDate = t.createDate.Value.ToString("dd MMM yy HH:mm", ci) + " น.",
                    TaskId = t.task_Id,
                    FullName = t.account != null ? t.account.first_name + " " + t.account.last_name : "",
                    FirstName = t.account != null ? t.account.first_name : "",
                    LastName = t.account != null ? t.account.last_name : ""
                }).ToList();

                retObj.Result = new APITaskComments()
                {
                    TaskComments = TaskCommentList
                };
            }
            catch (Exception ex)
            {
                // Errors come back as data: StatusCode "500", the exception text for the system,
                // and a fixed message for the user.
                retObj.StatusCode = "500";
                retObj.SystemErrorMessage = ex.Message;
                retObj.Message = "กรุณาติดต่อผู้ดูแลระบบ";
            }
            return retObj;
        }

        /// <summary>
        /// Adds an active comment for the account found by accId, recording that account's first
        /// and last name as creator and updater. It returns the comment in the same shape that
        /// GetTaskCommentsByCommentTypeIsNull uses.
        /// </summary>
        public BaseResult<APITaskComment> AddTaskCommentByAPI(string taskId, string accId, string commentDesc)
        {
            BaseResult<APITaskComment> retObj = new BaseResult<APITaskComment>();
            // Declared before the try so both catch blocks can log who was acting.
            string Createby = "";
            try
            {
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("th-TH");

                Repository<TaskComment> rep = new Repository<TaskComment>(_context);
                AccountProfileLogic acclogic = new AccountProfileLogic(_context);
                AccountProfile acc = acclogic.getAccountProfileById(accId);
                Createby = acc != null ? acc.first_name + " " + acc.last_name : "";

                TaskComment obj = new TaskComment();
                obj.isActive = true;

                obj.commentDesc = commentDesc;
                obj.accId = acc.acc_id;
                obj.task_Id = taskId;
                obj.createBy = Createby;
                obj.createDate = DateTime.Now;
                obj.updateBy = Createby;
                obj.updateDate = DateTime.Now;

                // The result is built after SaveChanges, so it reflects the entity as it stands
                // once saved.
                rep.Add(obj);
                rep.SaveChanges();
                retObj.Result = new APITaskComment()
                {
                    AccId = obj.accId.ToString(),
                    CommentDesc = obj.commentDesc,
                    CommentId = obj.comment_Id,
                    CreateDate = obj.createDate.Value.ToString("dd MMM yy HH:mm", ci) + " น.",
                    TaskId = obj.task_Id,
                    FullName = obj.account != null ? obj.account.first_name + " " + obj.account.last_name : "",
                    FirstName = obj.account != null ? obj.account.first_name : "",
                    LastName = obj.account != null ? obj.account.last_name : ""
                };
            }
            catch (DbEntityValidationException dbEx)
            {
                // Each failing entity is logged with its type name and state, followed by each
                // failing property and its message, before the result is marked as failed.
                foreach (var entityValidationErrors in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                       entityValidationErrors.Entry.Entity.GetType().Name, entityValidationErrors.Entry.State));

                    foreach (var validationError in entityValidationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                        validationError.PropertyName, validationError.ErrorMessage));
                    }
                }

                // Unlike the general catch below, the user-facing Message here carries the raw
                // validation text.
                retObj.StatusCode = "500";
                retObj.SystemErrorMessage = dbEx.Message;
                retObj.Message = dbEx.Message;

                logger.Error(string.Format("Method = {0},User = {1}", "transferTaskToCompany", Createby), dbEx);
            }
            catch (Exception ex)
            {
                retObj.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                retObj.StatusCode = "500";
                retObj.SystemErrorMessage = ex.Message;

                logger.Error(string.Format("Method = {0},User = {1}", "AddTaskCommentByAPI", Createby), ex);
            }
            return retObj;
        }

        /// <summary>
        /// Builds a Manual Assign comment, passing 0 as the distance, which the manual template
        /// never prints. It stores the comment with type "10" and sends no push notification.
        /// </summary>
        public BaseResult<string> SaveTaskCommentManualAssign(string taskId, string schedulePlace, string scheduleDateTime, Authentication authen)
        {
            var comment = GetCommentMessage("Manual Assign", schedulePlace, scheduleDateTime, 0, authen);

            var taskComment = new TaskComment
            {
                task_Id = taskId,
                commentDesc = comment,
                comment_type_id = TaskCommentTypeManualAssign
            };
            return saveTaskCommentNoSendPush(taskComment, authen);
        }

        /// <summary>
        /// Works like the manual form, but the comment is typed "11" and the text includes the
        /// radius in kilometres.
        /// </summary>
        public BaseResult<string> SaveTaskCommentAutoAssign(string taskId, string schedulePlace, string scheduleDateTime, double distance, Authentication authen)
        {
            var comment = GetCommentMessage("Auto Assign", schedulePlace, scheduleDateTime, distance, authen);
            var taskComment = new TaskComment
            {
                task_Id = taskId,
                commentDesc = comment,
                comment_type_id = TaskCommentTypeAutoAssign
            };
            return saveTaskCommentNoSendPush(taskComment, authen);
        }

        /// <summary>
        /// Don't use this method, use SaveTaskCommentManualAssign or SaveTaskCommentAutoAssign instead.
        /// </summary>
        private static string GetCommentMessage(string assignType, string schedulePlace, string scheduleDateTime, double distance, Authentication authen)
        {
            // A null authen leaves the author part of the text empty instead of failing.
            var authorBy = authen != null ? authen.first_name + " " + authen.last_name : "";
            var autoAssignComment = "จ่ายงานแบบ {0} โดย {1} <br />สถานที่นัดหมาย : {2} <br />วันเวลาที่นัดหมาย : {3} <br />รัศมี : {4} กิโลเมตร ";
            var manualAssignComment = "จ่ายงานแบบ {0} โดย {1} <br />สถานที่นัดหมาย : {2} <br />วันเวลาที่นัดหมาย : {3} ";
            // Only the exact string "Auto Assign" selects the template with a radius; any other
            // value gets the manual one. For example, distance 2.5 fills {4} with 2.5 formatted by
            // the current culture, while the manual text has no {4} at all.
            return assignType == "Auto Assign"
                ? string.Format(autoAssignComment, assignType, authorBy, schedulePlace, scheduleDateTime, distance)
                : string.Format(manualAssignComment, assignType, authorBy, schedulePlace, scheduleDateTime);
        }

        /// <summary>
        /// Inserts when comment_Id is 0 and otherwise updates the stored comment; it matches
        /// saveTaskComment minus the notification step. A failure sets only Message and leaves
        /// Result null; StatusCode is not set here.
        /// </summary>
        public BaseResult<string> saveTaskCommentNoSendPush(TaskComment obj, Authentication authen)
        {
            var ret = new BaseResult<string>();
            var user = authen != null ? authen.first_name + " " + authen.last_name : "";
            var consumerId = authen.acc_id;
            try
            {
                var rep = new Repository<TaskComment>(_context);
                if (obj.comment_Id == 0)
                {
                    obj.isActive = true;
                    // acc_id must parse as a Guid; otherwise the constructor throws and the catch
                    // turns that into an error result.
                    obj.accId = new Guid(consumerId);
                    obj.createBy = user;
                    obj.createDate = DateTime.Now;
                    obj.updateBy = user;
                    obj.updateDate = DateTime.Now;

                    rep.Add(obj);
                    rep.SaveChanges();
                }
                else
                {
                    // Only isActive, ReasonId and commentDesc are copied from the caller's object,
                    // so task, account, creator and comment type keep their stored values. An
                    // unknown id saves nothing but still returns a result.
                    var objResult = rep.Find(t => t.comment_Id == obj.comment_Id)
                        .FirstOrDefault();
                    if (objResult != null)
                    {
                        objResult.isActive = obj.isActive;
                        objResult.ReasonId = obj.ReasonId;
                        objResult.commentDesc = obj.commentDesc;
                        objResult.updateBy = user;
                        objResult.updateDate = DateTime.Now;

                        rep.SaveChanges();
                    }
                }
                // For an update, this is simply the id the caller passed in.
                ret.Result = obj.comment_Id.ToString();
            }
            catch (Exception ex)
            {
                ret.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}",
                    "saveTaskComment", user), ex);
            }
            return ret;
        }

        /// <summary>
        /// Saves like saveTaskCommentNoSendPush and, by default, may also push a notification when
        /// inserting.
        /// </summary>
        public BaseResult<string> saveTaskComment(TaskComment obj, Authentication authen, bool isSendPush = true)
        {
            var ret = new BaseResult<string>();
            var user = authen != null ? authen.first_name + " " + authen.last_name : "";
            var consumerId = authen.acc_id;
            try
            {
                var rep = new Repository<TaskComment>(_context);
                if (obj.comment_Id == 0)
                {
                    obj.isActive = true;
                    obj.accId = new Guid(consumerId);
                    obj.createBy = user;
                    obj.createDate = DateTime.Now;
                    obj.updateBy = user;
                    obj.updateDate = DateTime.Now;

                    rep.Add(obj);
                    rep.SaveChanges();

                    // The task is loaded after the save to decide on the push. A push is attempted
                    // only when isSendPush is true, the new comment has no type, the task type is
                    // not "INS" and the task has an assigned account.
                    var task = new TaskLogic().GetTaskById(obj.task_Id);
                    if (isSendPush
                        && string.IsNullOrEmpty(obj.comment_type_id) // หมายเหตุถึงผู้สำรวจ
                        && task.taskTypeId != "INS")
                    {
                        var fcmNotification = new Utility.FCMNotification();
                        if (task.assignAccId.HasValue)
                        {
                            // Push notification to Surveyor
                            try
                            {
                                // A failed push is logged here and neither undoes the saved
                                // comment nor turns the result into an error.
                                fcmNotification.Push(task, Utility.FCMNotification.EPushType.NoteForSurveyor);
                            }
                            catch (Exception ex)
                            {
                                logger.Error(string.Format("Method = {0},User = {1}",
                                    "saveTaskComment PushNotification", user), ex);
                            }
                        }
                    }
                }
                else
                {
                    // Updates follow the same rules as in saveTaskCommentNoSendPush and never
                    // push.
                    var objResult = rep.Find(t => t.comment_Id == obj.comment_Id)
                        .FirstOrDefault();
                    if (objResult != null)
                    {
                        objResult.isActive = obj.isActive;
                        objResult.ReasonId = obj.ReasonId;
                        objResult.commentDesc = obj.commentDesc;
                        objResult.updateBy = user;
                        objResult.updateDate = DateTime.Now;

                        rep.SaveChanges();
                    }
                }
                ret.Result = obj.comment_Id.ToString();
            }
            catch (Exception ex)
            {
                ret.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}",
                    "saveTaskComment", user), ex);
            }
            return ret;
        }

        /// <summary>
        /// Soft delete: marks the comment inactive and stamps the updater and time, so every read
        /// here stops returning it. An unknown id still returns true; only an exception gives
        /// false.
        /// </summary>
        public BaseResult<bool> deleteTaskComment(TaskComment obj, Authentication authen)
        {
            var ret = new BaseResult<bool>();
            var user = authen != null ? authen.first_name + " " + authen.last_name : "";
            try
            {
                var rep = new Repository<TaskComment>(_context);
                var objResult = rep.Find(t => t.comment_Id == obj.comment_Id)
                    .FirstOrDefault();
                if (objResult != null)
                {
                    objResult.isActive = false;
                    objResult.updateBy = user;
                    objResult.updateDate = DateTime.Now;

                    rep.SaveChanges();
                }
                ret.Result = true;
            }
            catch (Exception ex)
            {
                ret.Result = false;
                ret.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}",
                    "deleteTaskComment", user), ex);
            }
            return ret;
        }
    }
}
