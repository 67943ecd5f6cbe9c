/*
 * Maintains surveyor charge lines that belong to a Task, through one shared MyContext.
 * AddEditSurveyorCharge either updates a charge found in the task's SurveyorCharges collection or
 * adds the model as a new charge. DeleteSurveyorCharge deactivates a charge instead of removing
 * it. Both of these also stamp the owning task's update fields and save once. Their errors are
 * caught and returned as status "500" with a fixed user message and the exception text, not
 * thrown.
 */
using MideFen.Business.Utility;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;
using System;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace MideFen.Business.Master
{
    public class SurveyorChargeLogic
    {
        private MyContext _context = null;
        public SurveyorChargeLogic()
        {
            _context = new MyContext();
        }

        public SurveyorChargeLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Only an active charge is matched. If none is found, Result stays null and no error is
        /// set, so callers must read null as "not deleted".
        /// </summary>
        public BaseResult<bool?> DeleteSurveyorCharge(Guid SurveyorChargeId, Authentication auth)
        {
            // The updater name is the first and last name joined by a space, or an empty string
            // when auth is null.
            string evaluatorName = auth != null ? auth.first_name + " " + auth.last_name : "";
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                Repository<SurveyorCharge> repos = new Repository<SurveyorCharge>(_context);
                Repository<Task> reposTask = new Repository<Task>(_context);
                SurveyorCharge SurveyorCharge = repos.Find(t => t.SurveyorChargeId == SurveyorChargeId && t.IsActive.Value).FirstOrDefault();
                if (SurveyorCharge != null)
                {
                    // Soft delete: the row stays in the table with IsActive set to false.
                    SurveyorCharge.IsActive = false;
                    SurveyorCharge.UpdateDate = DateTime.Now;
                    SurveyorCharge.UpdateBy = evaluatorName;

                    var task = reposTask.Find(t => t.taskId == SurveyorCharge.TaskId).FirstOrDefault();
                    if (task != null) 
                    {
                        task.updateDate = DateTime.Now;
                        task.updateBy = evaluatorName;
                    }
                    // The task was loaded through the same context, so this single save is the
                    // step that writes the task's update stamp along with the charge.
                    repos.SaveChanges();
                    result.Result = true;
                }
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// If no task matches model.TaskId, nothing changes and Result is null with no error.
        /// </summary>
        public BaseResult<SurveyorCharge> AddEditSurveyorCharge(SurveyorCharge model, string user)
        {
            BaseResult<SurveyorCharge> result = new BaseResult<SurveyorCharge>();
            try
            {
                Repository<Task> reposTask = new Repository<Task>(_context);
                var task = reposTask.Find(t => t.taskId == model.TaskId).FirstOrDefault();
                if (task != null)
                {
                    // The charge is matched by id within the task's own charges, with no IsActive
                    // filter, so a deactivated charge is still updated here.
                    SurveyorCharge surveyorCharge = task.SurveyorCharges.Find(t => t.SurveyorChargeId == model.SurveyorChargeId);
                    if (surveyorCharge != null)
                    {
                        // Only these fields are copied. Total is taken from the model as given,
                        // not recomputed from Quantity and UnitPrice, and IsActive and the create
                        // fields keep their stored values.
                        surveyorCharge.ServiceTypeId = model.ServiceTypeId;
                        surveyorCharge.ServiceDesc = model.ServiceDesc;
                        surveyorCharge.Quantity = model.Quantity;
                        surveyorCharge.UnitPrice = model.UnitPrice;
                        surveyorCharge.Total = model.Total;
                        surveyorCharge.UpdateDate = DateTime.Now;
                        surveyorCharge.UpdateBy = user;
                        result.Result = surveyorCharge;
                    }
                    else
                    {
                        // Any id sent with a new charge is replaced, so the returned model carries
                        // the id that is actually stored.
                        model.SurveyorChargeId = Guid.NewGuid();
                        model.CreateDate = DateTime.Now;
                        model.CreateBy = user;
                        model.IsActive = true;
                        model.UpdateDate = DateTime.Now;
                        model.UpdateBy = user;
                        task.SurveyorCharges.Add(model);
                        result.Result = model;
                    }

                    task.updateDate = DateTime.Now;
                    task.updateBy = user;
                    // Saving through the task repository also inserts a new charge that was added
                    // to the task's collection.
                    reposTask.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                // The method name and user are logged before the error result is returned.
                logger.Error(string.Format("Method = {0},User = {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, user), ex);
            }
            return result;
        }

        public SurveyorCharge GetSurveyorChargeById(Guid Id)
        {
            Repository<SurveyorCharge> repository = new Repository<SurveyorCharge>(_context);
            // Returns the charge whether it is active or not, and null when no row has this id.
            return repository.Find(t => t.SurveyorChargeId == Id).FirstOrDefault();
        }
        private static readonly ILog logger = LogManager.GetLogger(typeof(SurveyorChargeLogic));
    }
}
