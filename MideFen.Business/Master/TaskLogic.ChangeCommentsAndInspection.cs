/*
 * Compares an old and a new copy of a task and saves a task comment listing every tracked field
 * that changed, then separately applies an insurer's inspection result to a stored task. The
 * comparison fills two parallel text buffers, one with old values and one with new, and saves a
 * comment only when at least one field differed. The inspection save runs inside one database
 * transaction on the shared _context. It updates the stored task, its pictures and its inspection
 * references, and writes a process log row. Any exception rolls the transaction back and comes
 * back as a failed result, not a thrown error.
 */
using System;
using System.Data.Entity.Validation;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;
using MideFen.DataAccess;
using DE = MideFen.DataAccess.Entity;
using MOBILEOBJ = MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.DataAccess.Object;
using System.Dynamic;
using log4net;
using System.Data.Entity;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Each tracked field is recorded only when the old value is present (non-null, and
        /// non-empty for strings), the new value is non-null, and the two differ. Clearing a field
        /// to null or filling a field that was empty therefore never shows up in the comment, while
        /// a change to an empty string does. The two flags let callers leave the accident date and
        /// accident detail out of the check.
        /// </summary>
        public void CheckAndInsertCommentWhenChangeData(DataAccess.Entity.Task newTask,DataAccess.Entity.Task oldTask,DataAccess.Object.Authentication authen,bool isCheckAccidentDate = true, bool isCheckAccidentDetail = true)
        {
            // Both buffers always get lines for the same fields in the same order, one "label :
            // value" line per changed field. That keeps the old block and the new block aligned
            // line for line in the saved comment.
            StringBuilder sb_old = new StringBuilder();
            StringBuilder sb_new = new StringBuilder();

            if (isCheckAccidentDate)
            {
                // The new date is read with .Value once the old one is known to be non-null. When
                // the new task has no accident date, the block is skipped.
                if (oldTask.AccidentDate != null
                && newTask.AccidentDate != null
                && oldTask.AccidentDate != newTask.AccidentDate)
                {
                    sb_old.Append("วันเวลาที่เกิดเหตุ : ");
                    sb_old.AppendLine(oldTask.AccidentDate.Value.ConvertDateTimeToStringFormatDateTimeObj());

                    sb_new.Append("วันเวลาที่เกิดเหตุ : ");
                    sb_new.AppendLine(newTask.AccidentDate.Value.ConvertDateTimeToStringFormatDateTimeObj());
                }
            }

            if (isCheckAccidentDetail)
            {
                // The old text is trimmed and the new text goes through TrimAndNullDisplayEmtry
                // before they are compared. The same normalized values are then written, so the
                // comment shows exactly what was compared.
                if (oldTask.Na != null
                    && !string.IsNullOrEmpty(oldTask.Na.naAccidentDetail)
                    && newTask.Na != null
                   && oldTask.Na.naAccidentDetail.Trim() != newTask.Na.naAccidentDetail.TrimAndNullDisplayEmtry()
                   )
                {
                    sb_old.Append("ลักษณะการเกิดเหตุ : ");
                    sb_old.AppendLine(oldTask.Na.naAccidentDetail.Trim());

                    sb_new.Append("ลักษณะการเกิดเหตุ : ");
                    sb_new.AppendLine(newTask.Na.naAccidentDetail.TrimAndNullDisplayEmtry());
                }
            }

            // Each driver block below follows the same old-present, new-non-null, different
            // pattern, but each reads newTask.CarInfo directly, with no check of its own on that
            // object.
            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverGender)
                && newTask.CarInfo.CarDriverGender != null
                && oldTask.CarInfo.CarDriverGender != newTask.CarInfo.CarDriverGender)
            {
                sb_old.Append("เพศ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverGender);


                sb_new.Append("เพศ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverGender);
            }

            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverName)
                && newTask.CarInfo.CarDriverName != null
                && oldTask.CarInfo.CarDriverName != newTask.CarInfo.CarDriverName)
            {
                sb_old.Append("ชื่อ-นามสกุล ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverName);

                sb_new.Append("ชื่อ-นามสกุล ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverName);
            }

            // For nullable dates and numbers, != compares the underlying values once both sides
            // have them. Two equal birthdays therefore add nothing, even when they come from
            // different objects.
            if (oldTask.CarInfo != null
                && oldTask.CarInfo.CarDriverBirthday != null
                && newTask.CarInfo.CarDriverBirthday != null
                && oldTask.CarInfo.CarDriverBirthday != newTask.CarInfo.CarDriverBirthday)
            {
                sb_old.Append("วันเกิด ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverBirthday.ConvertDateToStringFormatDate());


                sb_new.Append("วันเกิด ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverBirthday.ConvertDateToStringFormatDate());
            }

            if (oldTask.CarInfo != null
                && oldTask.CarInfo.CarDriverAge != null
                && newTask.CarInfo.CarDriverAge != null
                && oldTask.CarInfo.CarDriverAge != newTask.CarInfo.CarDriverAge)
            {
                sb_old.Append("อายุ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverAge.Value.ToString());


                sb_new.Append("อายุ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverAge.Value.ToString());
            }

            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverIdcard)
                && newTask.CarInfo.CarDriverIdcard != null
                && oldTask.CarInfo.CarDriverIdcard != newTask.CarInfo.CarDriverIdcard)
            {
                sb_old.Append("เลขบัตรประชาชน ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverIdcard);


                sb_new.Append("เลขบัตรประชาชน ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverIdcard);
            }

            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverAddress)
                && newTask.CarInfo.CarDriverAddress != null
                && oldTask.CarInfo.CarDriverAddress != newTask.CarInfo.CarDriverAddress)
            {
                sb_old.Append("ที่อยู่ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverAddress);

                sb_new.Append("ที่อยู่ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverAddress);
            }

            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverTel)
                && newTask.CarInfo.CarDriverTel != null
                && oldTask.CarInfo.CarDriverTel != newTask.CarInfo.CarDriverTel)
            {
                sb_old.Append("เบอร์โทรศัพท์ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverTel);

                sb_new.Append("เบอร์โทรศัพท์ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverTel);
            }

            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverRelation)
                && newTask.CarInfo.CarDriverRelation != null
                && oldTask.CarInfo.CarDriverRelation != newTask.CarInfo.CarDriverRelation)
            {
                sb_old.Append("ความสัมพันธ์กับเจ้าของรถ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverRelation);

                sb_new.Append("ความสัมพันธ์กับเจ้าของรถ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverRelation);
            }

            if (oldTask.CarInfo != null
                && !string.IsNullOrEmpty(oldTask.CarInfo.CarDriverLicenseCard)
                && newTask.CarInfo.CarDriverLicenseCard != null
                && oldTask.CarInfo.CarDriverLicenseCard != newTask.CarInfo.CarDriverLicenseCard)
            {
                sb_old.Append("เลขที่ใบขับขี่ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverLicenseCard);

                sb_new.Append("เลขที่ใบขับขี่ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverLicenseCard);
            }

            // Only the licence type ids are compared, but names are what get written to the
            // comment. The old and new names are fetched in different ways below.
            if (oldTask.CarInfo != null
                && oldTask.CarInfo.CarDriverLicenseCardTypeId != null
                && newTask.CarInfo.CarDriverLicenseCardTypeId != null
                && oldTask.CarInfo.CarDriverLicenseCardTypeId != newTask.CarInfo.CarDriverLicenseCardTypeId)
            {
                // The new name is looked up by id through LicenseCardTypeLogic. If no type
                // matches, newLicenseName stays "", and the new block shows the label with an
                // empty value.
                LicenseCardTypeLogic licenseCardTypeLogic = new LicenseCardTypeLogic();
                string newLicenseName = "";

                if(newTask.CarInfo.CarDriverLicenseCardTypeId != null)
                {
                    DataAccess.Entity.LicenseCardType licenseCardType = licenseCardTypeLogic.GetLicenseCardTypeByID(newTask.CarInfo.CarDriverLicenseCardTypeId.Value);
                    if(licenseCardType != null)
                    {
                        newLicenseName = licenseCardType.LicenseCardTypeName;
                    }
                }

                sb_old.Append("ประเภทใบขับขี่ ผู้ขับขี่ : ");
                // The old name comes from the navigation property, so oldTask must arrive with
                // CarDriverLicenseCardType loaded whenever its type id is set.
                sb_old.AppendLine(oldTask.CarInfo.CarDriverLicenseCardType.LicenseCardTypeName);

                sb_new.Append("ประเภทใบขับขี่ ผู้ขับขี่ : ");
                sb_new.AppendLine(newLicenseName);
            }

            if (oldTask.CarInfo != null
                && oldTask.CarInfo.CarDriverLicenseCardIssuedDate != null
                && newTask.CarInfo.CarDriverLicenseCardIssuedDate != null
                && oldTask.CarInfo.CarDriverLicenseCardIssuedDate != newTask.CarInfo.CarDriverLicenseCardIssuedDate)
            {
                sb_old.Append("วันที่ออกใบขับขี่ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverLicenseCardIssuedDate.ConvertDateToStringFormatDate());

                sb_new.Append("วันที่ออกใบขับขี่ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverLicenseCardIssuedDate.ConvertDateToStringFormatDate());
            }

            if (oldTask.CarInfo != null
                && oldTask.CarInfo.CarDriverLicenseCardExpireDate != null
                && newTask.CarInfo.CarDriverLicenseCardExpireDate != null
                && oldTask.CarInfo.CarDriverLicenseCardExpireDate != newTask.CarInfo.CarDriverLicenseCardExpireDate)
            {
                sb_old.Append("วันที่หมดอายุใบขับขี่ ผู้ขับขี่ : ");
                sb_old.AppendLine(oldTask.CarInfo.CarDriverLicenseCardExpireDate.ConvertDateToStringFormatDate());

                sb_new.Append("วันที่หมดอายุใบขับขี่ ผู้ขับขี่ : ");
                sb_new.AppendLine(newTask.CarInfo.CarDriverLicenseCardExpireDate.ConvertDateToStringFormatDate());
            }

            // Only sb_old is tested, which is enough because every block appends to both buffers
            // together. A call with no detected change writes nothing.
            if(sb_old.Length > 0)
            {
                TaskCommentLogic taskCommentLogic = new TaskCommentLogic();
                DataAccess.Entity.TaskComment taskComment = new DataAccess.Entity.TaskComment();
                taskComment.task_Id = newTask.taskId;
                taskComment.comment_type_id = "9"; // แก้ไขข้อมูล
                // Example: if only the driver name changed from A to B, the text is a header line,
                // the label line with A, an extra blank line, the second header, then the label
                // line with B. The blank line appears because AppendLine is given buffer text that
                // already ends in a newline.
                taskComment.commentDesc = new StringBuilder().AppendLine("แก้ไขข้อมูล จากเดิม").AppendLine(sb_old.ToString()).AppendLine("เป็นข้อมูลใหม่ ตามนี้").AppendLine(sb_new.ToString()).ToString();
                // The comment is tied to newTask.taskId, so both tasks are expected to describe
                // the same record.
                taskCommentLogic.saveTaskComment(taskComment, authen, true);
            }
        }

        /// <summary>
        /// Copies the process id, insurer remark, per-picture approvals and inspection references
        /// from obj onto the stored task with the same taskId. It returns a result whose Success
        /// flag reports whether the transaction committed.
        /// </summary>
        private BaseResult<TaskLogicModel.TaskActionModel> saveTaskInspection(DataAccess.Entity.Task obj, DataAccess.Object.Authentication authen)
        {
            BaseResult<TaskLogicModel.TaskActionModel> result = new BaseResult<TaskLogicModel.TaskActionModel>();

            result.Result = new TaskLogicModel.TaskActionModel();
            // Falls back to an empty name when no authentication is passed. The same string is
            // used for updateBy, createBy and the log lines.
            string username = authen != null ? (authen.first_name + " " + authen.last_name) : "";
            // The transaction wraps both SaveChanges and the process-log write made through the
            // same _context. Either both are kept or the rollback in the catch blocks undoes both.
            using (var trans = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<DataAccess.Entity.Task> repoTask = new Repository<DataAccess.Entity.Task>(_context);

                    // When no task has this id, nothing is changed or logged. The code still falls
                    // through to Success = true and a commit.
                    var storedTask = repoTask.Find(t => t.taskId == obj.taskId).FirstOrDefault();
                    if (storedTask != null)
                    {
                        // Only these fields are taken from obj. Everything else on the stored row
                        // keeps its database value.
                        storedTask.taskProcessId = obj.taskProcessId;
                        storedTask.updateBy = username;
                        storedTask.updateDate = DateTime.Now;
                        storedTask.InsurerRemark = obj.InsurerRemark;

                        // Every inspection save resets both notification fields, whatever obj
                        // carries.
                        storedTask.isNotify = false;
                        storedTask.notifyStatus = Notify_Action.None;


                        // Pictures in obj update their stored counterparts in place. Stored
                        // pictures that obj does not list keep their current approval and remark.
                        if (obj.TaskPicture != null && obj.TaskPicture.Count > 0)
                        {
                            foreach (var picture in obj.TaskPicture)
                            {
                                // SingleOrDefault throws if two stored pictures share the id. Any
                                // exception here is caught by the general handler below, which
                                // rolls back.
                                var dbPicture = storedTask.TaskPicture.Where(t => t.PictureId == picture.PictureId).SingleOrDefault();

                                dbPicture.PictureInsurerApprove = picture.PictureInsurerApprove;
                                dbPicture.PictureInsurerRemark = picture.PictureInsurerRemark;
                            }
                        }

                        //Task Process Log
                        var taskProcessLog = new DataAccess.Entity.TaskProcessLog();
                        // If the new process id is one of the processes returned for "insurance",
                        // the log is attributed to the signed-in account. Otherwise it goes to the
                        // account already assigned to the task.
                        var workTaskProcess = getAllTaskProcess("insurance");
                        var taskProcess = workTaskProcess.Where(t => t.taskProcessId == obj.taskProcessId);
                        if (taskProcess.Any())
                        {
                            // Guid.Parse throws FormatException when acc_id is not a valid GUID,
                            // which ends in the general catch and a rollback.
                            taskProcessLog.accId = Guid.Parse(authen.acc_id);
                        }
                        else
                        {
                            taskProcessLog.accId = storedTask.assignAccId;
                        }

                        taskProcessLog.taskId = obj.taskId;
                        // No position is available for this action, so the coordinates are stored
                        // as the string "0".
                        taskProcessLog.latitude = "0";
                        taskProcessLog.longitude = "0";
                        taskProcessLog.createDate = DateTime.Now;
                        taskProcessLog.createBy = username;
                        taskProcessLog.taskProcessId = obj.taskProcessId;

                        // TaskProcessLogic is given the same _context, so changes it makes through
                        // that context fall under the open transaction.
                        TaskProcessLogic taskProcessLogic = new TaskProcessLogic(_context);
                        taskProcessLogic.CreateTaskProcessLog(taskProcessLog);


                        // The references are copied only when at least one is non-null. Inside,
                        // both are assigned, so a null in one clears its stored value.
                        // storedTask.Inspection is assumed to be loaded.
                        if (obj.Inspection != null
                            && (obj.Inspection.ispRef1 != null
                            || obj.Inspection.ispRef2 != null))
                        {
                            //Inspection
                            storedTask.Inspection.ispRef1 = obj.Inspection.ispRef1;
                            storedTask.Inspection.ispRef2 = obj.Inspection.ispRef2;
                            storedTask.Inspection.updateBy = username;
                            storedTask.Inspection.updateDate = DateTime.Now;
                        }

                        // The task fields, picture updates and inspection fields are all tracked
                        // changes on the same context and are saved here together.
                        repoTask.SaveChanges();
                    }

                    result.Result.Success = true;

                    // Commit runs only after every step above succeeded. Any exception before it
                    // skips the commit and lands in one of the rollback paths.
                    trans.Commit();
                }
                catch (DbEntityValidationException ex)
                {
                    // DbEntityValidationException must be caught before the general Exception,
                    // since C# rejects a catch clause that follows a more general one. Each
                    // failing entity and each failing property gets its own log line, because
                    // ex.Message alone does not name them.
                    foreach (var eve in ex.EntityValidationErrors)
                    {
                        logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                            eve.Entry.Entity.GetType().Name,
                            eve.Entry.State));

                        foreach (var ve in eve.ValidationErrors)
                        {
                            logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                                ve.PropertyName,
                                ve.ErrorMessage));
                        }
                    }

                    result.Result.Success = false;
                    result.Result.Task = null;
                    result.Message = ex.Message;

                    // The method name is written into the log as a fixed string, so it does not
                    // follow a rename of this method.
                    logger.Error(string.Format("Method = {0},User = {1}", "saveTaskStatusInspection", username), ex);

                    trans.Rollback();
                }
                catch (Exception ex)
                {
                    // Any other failure, such as the picture lookup, GUID parsing or a database
                    // error, is reported the same way: Success false, Task null and the exception
                    // message.
                    result.Result.Success = false;
                    result.Result.Task = null;
                    result.Message = ex.Message;

                    logger.Error(string.Format("Method = {0},User = {1}", "saveTaskStatusInspection", username), ex);

                    trans.Rollback();
                }
            }

            // The result is returned, not thrown, on every path, so callers must check
            // Result.Success and Message.
            return result;
        }

    }
}
