/*
 * Soft-deletes, adds or updates and reads the injured-person records that belong to a task,
 * sharing one `MyContext` across its repositories. Delete flags the row inactive and stamps the
 * owning task, with no transaction. Add/edit finds the task inside a transaction, edits the
 * matching entry in `Woundeds` or adds the incoming one with a new id and a sort value of 0,
 * stamps the task, saves through the task repository and commits.
 */
using System;
using System.Data.Entity;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Holds one context for its lifetime; every repository created in the methods wraps it.
    /// </summary>
    public class WoundedLogic
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(WoundedLogic));
        MyContext _context = null;

        public WoundedLogic()
        {
            _context = new MyContext();
        }

        public WoundedLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Deactivates an active record and stamps its task. `Result` is true on success. It is
        /// left null, with no status code, when the id is unknown or already inactive.
        /// </summary>
        public BaseResult<bool?> DeleteWounded(Guid WoundedId, Authentication auth)
        {
            var inputBy = auth != null ? auth.first_name + " " + auth.last_name : "";
            var result = new BaseResult<bool?>();

            try
            {
                var _WoundedRepository = new Repository<Wounded>(_context);
                var _TaskRepository = new Repository<Task>(_context);
                var Wounded = _WoundedRepository.Find(t => t.WoundedId == WoundedId && t.IsActive == true).FirstOrDefault();
                if (Wounded != null)
                {
                    Wounded.IsActive = false;
                    Wounded.UpdateDate = DateTime.Now;
                    Wounded.UpdateBy = inputBy;

                    // The task is stamped only if it exists; the delete still saves without it.
                    var task = _TaskRepository.Find(t => t.taskId == Wounded.TaskId).FirstOrDefault();
                    if (task != null)
                    {
                        task.updateDate = DateTime.Now;
                        task.updateBy = inputBy;
                    }

                    _WoundedRepository.SaveChanges();
                    result.Result = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are returned in the result without logging.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Upserts an injured-person record under `model.TaskId`. The returned entity is the
        /// tracked one on edit and the caller's object on add. A missing task yields a null
        /// `Result` with no status code and nothing saved.
        /// </summary>
        public BaseResult<Wounded> AddEditWounded(Wounded model, Authentication auth)
        {
            var result = new BaseResult<Wounded>();

            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var inputBy = auth != null ? auth.first_name + " " + auth.last_name : "";
                    var _TaskRepository = new Repository<Task>(_context);
                    var taskWounded = _TaskRepository.Find(t => t.taskId == model.TaskId).FirstOrDefault();
                    if (taskWounded != null)
                    {
                        // Lookup is scoped to the task's own collection, so a `WoundedId` that
                        // belongs to another task is treated as new.
                        var Wounded = taskWounded.Woundeds.Find(t => t.WoundedId == model.WoundedId);
                        if (Wounded != null)
                        {
                            // All fields are copied unconditionally, so a null in the model clears
                            // the stored value. `Sort` is not touched on edit.
                            Wounded.WoundedName = model.WoundedName;
                            Wounded.WoundedTypeId = model.WoundedTypeId;
                            Wounded.WoundedIdCard = model.WoundedIdCard;
                            Wounded.WoundedAge = model.WoundedAge;
                            Wounded.WoundedGender = model.WoundedGender;
                            Wounded.WoundedTel = model.WoundedTel;
                            Wounded.WoundedHospitalName = model.WoundedHospitalName;
                            Wounded.WoundedAccidentTypeId = model.WoundedAccidentTypeId;
                            Wounded.WoundedAccidentAmount = model.WoundedAccidentAmount;
                            Wounded.WoundedDescription = model.WoundedDescription;
                            Wounded.UpdateDate = DateTime.Now;
                            Wounded.UpdateBy = inputBy;

                            Wounded.WoundedTitleCode = model.WoundedTitleCode;
                            Wounded.WoundedFirstName = model.WoundedFirstName;
                            Wounded.WoundedLastName = model.WoundedLastName;
                            Wounded.WoundedProvinceCode = model.WoundedProvinceCode;
                            Wounded.WoundedAmphurCode = model.WoundedAmphurCode;
                            Wounded.WoundedDistrictCode = model.WoundedDistrictCode;
                            Wounded.WoundedAddress = model.WoundedAddress;
                            result.Result = Wounded;
                        }
                        else
                        {
                            // The caller's id is replaced with a new `Guid`, and `Sort` starts at
                            // 0 for every added record.
                            model.WoundedId = Guid.NewGuid();
                            model.CreateDate = DateTime.Now;
                            model.CreateBy = inputBy;
                            model.IsActive = true;
                            model.UpdateDate = DateTime.Now;
                            model.UpdateBy = inputBy;
                            model.Sort = 0;
                            taskWounded.Woundeds.Add(model);
                            result.Result = model;
                        }
                        // Stamped on both branches so the task's update time tracks any change to
                        // its records.
                        taskWounded.updateDate = DateTime.Now;
                        taskWounded.updateBy = inputBy;
                        _TaskRepository.SaveChanges();
                        transaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Rollback covers the save done in this transaction. The error is logged with
                    // the method and user, then returned in the result instead of thrown.
                    transaction.Rollback();
                    result.StatusCode = "500";
                    result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    result.SystemErrorMessage = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "AddEditWounded", auth != null ? auth.first_name + " " + auth.last_name : ""), ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the tracked entity regardless of `IsActive`, or null when the id is unknown.
        /// </summary>
        public Wounded GetWoundedById(System.Guid Id)
        {
            var _WoundedRepository = new Repository<Wounded>(_context);
            return _WoundedRepository.Find(t => t.WoundedId == Id).FirstOrDefault();
        }

    }
}
