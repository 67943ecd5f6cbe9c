/*
 * Soft-deletes, adds or updates and reads the property-damage records that belong to a task,
 * through repositories that share one `MyContext`. Delete marks the row inactive and stamps the
 * owning task, with no transaction. Add/edit runs in a transaction: it finds the task, then edits
 * the matching damage in the task's `PropertyDamages` collection or adds the incoming one with a
 * new id, stamps the task, saves and commits. Reads return the tracked entity directly.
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
    /// All repositories here wrap the single `_context` chosen at construction, so changes made
    /// through one are visible to the others.
    /// </summary>
    public class PropertyDamageLogic
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PropertyDamageLogic));
        MyContext _context = null;

        public PropertyDamageLogic()
        {
            _context = new MyContext();
        }

        public PropertyDamageLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Deactivates an active damage row and stamps its task. `Result` is true on success. It
        /// stays null, with no status code, when no active row matches, including a row that was
        /// already deleted.
        /// </summary>
        public BaseResult<bool?> DeletePropertyDamage(Guid PropertyDamageId, Authentication auth)
        {
            var inputBy = auth != null ? auth.first_name + " " + auth.last_name : "";
            var result = new BaseResult<bool?>();

            try
            {
                var _PropertyDamageRepository = new Repository<PropertyDamage>(_context);
                var _TaskRepository = new Repository<Task>(_context);
                var PropertyDamage = _PropertyDamageRepository.Find(t => t.PropertyDamageId == PropertyDamageId && t.IsActive == true).FirstOrDefault();
                if (PropertyDamage != null)
                {
                    PropertyDamage.IsActive = false;
                    PropertyDamage.UpdateDate = DateTime.Now;
                    PropertyDamage.UpdateBy = inputBy;

                    // A missing task does not block the delete; only the damage row is changed
                    // then.
                    var task = _TaskRepository.Find(t => t.taskId == PropertyDamage.TaskId).FirstOrDefault();
                    if (task != null)
                    {
                        task.updateDate = DateTime.Now;
                        task.updateBy = inputBy;
                    }

                    _PropertyDamageRepository.SaveChanges();

                    result.Result = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported back in the result but, unlike add/edit, are not logged.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Upserts a damage row under `model.TaskId`. `Result` is the tracked entity on edit, or
        /// the caller's own object on add. If the task is not found, nothing is saved, `Result`
        /// stays null and no status code is set.
        /// </summary>
        public BaseResult<PropertyDamage> AddEditPropertyDamage(PropertyDamage model, Authentication auth)
        {
            var result = new BaseResult<PropertyDamage>();

            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var inputBy = auth != null ? auth.first_name + " " + auth.last_name : "";
                    var _TaskRepository = new Repository<Task>(_context);
                    var taskPropertyDamage = _TaskRepository.Find(t => t.taskId == model.TaskId).FirstOrDefault();
                    if (taskPropertyDamage != null)
                    {
                        // A match must share both the task and `PropertyDamageId`; otherwise the
                        // row is added as new.
                        var PropertyDamage = taskPropertyDamage.PropertyDamages.Find(t => t.PropertyDamageId == model.PropertyDamageId);
                        if (PropertyDamage != null)
                        {
                            // Every field is overwritten from the model without checks, so empty
                            // values in the model clear stored ones.
                            PropertyDamage.PropertyDamageName = model.PropertyDamageName;
                            PropertyDamage.PropertyDamageOwnerTel = model.PropertyDamageOwnerTel;
                            PropertyDamage.PropertyDamageOwnerAddress = model.PropertyDamageOwnerAddress;
                            PropertyDamage.PropertyDamageAmount = model.PropertyDamageAmount;
                            PropertyDamage.PropertyDamageDescription = model.PropertyDamageDescription;
                            PropertyDamage.UpdateDate = DateTime.Now;
                            PropertyDamage.UpdateBy = inputBy;

                            PropertyDamage.PropertyDamageOwnerTitleCode = model.PropertyDamageOwnerTitleCode;
                            PropertyDamage.PropertyDamageOwnerFirstName = model.PropertyDamageOwnerFirstName;
                            PropertyDamage.PropertyDamageOwnerLastName = model.PropertyDamageOwnerLastName;
                            PropertyDamage.PropertyDamageOwnerAmphurCode = model.PropertyDamageOwnerAmphurCode;
                            PropertyDamage.PropertyDamageOwnerDistrictCode = model.PropertyDamageOwnerDistrictCode;
                            PropertyDamage.PropertyDamageOwnerProvinceCode = model.PropertyDamageOwnerProvinceCode;
                            PropertyDamage.PropertyDamageTypeId = model.PropertyDamageTypeId;
                            result.Result = PropertyDamage;
                        }
                        else
                        {
                            // A fresh id is always generated for a new row, replacing whatever id
                            // the caller sent. `Result` then carries that new id back.
                            model.PropertyDamageId = Guid.NewGuid();
                            model.CreateDate = DateTime.Now;
                            model.CreateBy = inputBy;
                            model.IsActive = true;
                            model.UpdateDate = DateTime.Now;
                            model.UpdateBy = inputBy;
                            taskPropertyDamage.PropertyDamages.Add(model);
                            result.Result = model;
                        }
                        taskPropertyDamage.updateDate = DateTime.Now;
                        taskPropertyDamage.updateBy = inputBy;
                        // The child row is saved through the task repository, as it is a
                        // child of the task on the same context.
                        _TaskRepository.SaveChanges();
                        transaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Rollback undoes the save if the commit did not run. The error is logged with
                    // the user's name and not rethrown.
                    transaction.Rollback();
                    result.StatusCode = "500";
                    result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    result.SystemErrorMessage = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "AddEditPropertyDamage", auth != null ? auth.first_name + " " + auth.last_name : ""), ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the tracked entity, active or not, or null for an unknown id.
        /// </summary>
        public PropertyDamage GetPropertyDamageById(System.Guid Id)
        {
            var _PropertyDamageRepository = new Repository<PropertyDamage>(_context);
            return _PropertyDamageRepository.Find(t => t.PropertyDamageId == Id).FirstOrDefault();
        }

    }
}
