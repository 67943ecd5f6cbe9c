/*
 * Saves, soft-deletes and reads the wounded, summary-of-case and surveyor-charge records attached
 * to a Task, as part of the TaskLogic partial class. Each save resolves the caller's display name
 * from the account profile and loads the Task by id through a Repository built on the shared
 * _context. It then adds or updates the child data, stamps audit fields and calls SaveChanges. The
 * three deletes never remove rows; they set an active flag to false. Results come back in a
 * BaseResult, with StatusCode "403" when the target row is missing and "500" when an exception is
 * caught. The private converters map entities to API and sync objects, leaving null wherever a
 * related entity is missing.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using MideFen.Library;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Dynamic;
using System.Globalization;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /*********************************************************************** WOUNDED 
         * *************************************************/
        public BaseResult<bool?> SaveWounded(APIWounded apiWounded, String accId)
        {
            // Result stays unset on every failure path; only the two success branches assign true,
            // so callers must look at StatusCode as well as Result.
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                // The display name is first_name, a space, then last_name, so "A" and "B" give "A
                // B"; it goes into every CreateBy and UpdateBy below. If no profile comes back,
                // reading first_name throws and the generic catch reports 500.
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                string accountName = accountProfile.first_name + " " + accountProfile.last_name;
                Repository<DataAccess.Entity.Task> repoTask = new Repository<DataAccess.Entity.Task>(_context);
                // FirstOrDefault yields null rather than throwing when no task has this taskId,
                // which routes the request to the 403 branch.
                DataAccess.Entity.Task updateTask = repoTask.Find(t => t.taskId == apiWounded.TaskId).FirstOrDefault();
                if (updateTask != null)
                {
                    Wounded wounded = new Wounded(); 
                    // A null or empty WoundedId means insert; any other value must be the Guid of
                    // a wounded entry already on this task.
                    if (String.IsNullOrEmpty(apiWounded.WoundedId))
                    {
                        // The converter's return value replaces the local reference, so the audit
                        // fields below are set on whatever object it hands back.
                        wounded = ConvertAPIWoundedToWounded(wounded, apiWounded);
                        wounded.CreateDate = DateTime.Now;
                        wounded.CreateBy = accountName;
                        wounded.UpdateDate = DateTime.Now;
                        wounded.UpdateBy = accountName;
                        wounded.IsActive = true;
                        // Adding through the task's Woundeds collection attaches the new row to
                        // this task, so one SaveChanges writes it together with the task's own
                        // update stamp.
                        updateTask.Woundeds.Add(wounded);
                        updateTask.updateDate = DateTime.Now;
                        updateTask.updateBy = accountName;
                        repoTask.SaveChanges();
                        result.Result = true;
                    }
                    else
                    {
                        // Guid.Parse throws FormatException on a malformed id, which lands in the
                        // generic catch as 500.
                        Guid woundedId = Guid.Parse(apiWounded.WoundedId);
                        // The search covers only this task's wounded entries and does not filter
                        // on IsActive, so a soft-deleted entry can still be edited. First throws
                        // when the id is not on this task, which gives 500 rather than 403.
                        Wounded existWounded = updateTask.Woundeds.Where(t => t.WoundedId == woundedId).First();
                        existWounded = ConvertAPIWoundedToWounded(existWounded, apiWounded);
                        // This branch writes only the update stamp; create fields and IsActive are
                        // not assigned here.
                        existWounded.UpdateDate = DateTime.Now;
                        existWounded.UpdateBy = accountName;
                        updateTask.updateDate = DateTime.Now;
                        updateTask.updateBy = accountName;
                        repoTask.SaveChanges();
                        result.Result = true;
                    }
                }
                else
                {
                    // A missing task produces StatusCode "403" with a fixed user-facing message
                    // and nothing is logged.
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Entity Framework validation failures carry errors per entity and per property;
                // each one is logged on its own line before the 500 response is built.
                foreach (var eve in ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                // SystemErrorMessage carries the raw exception text alongside the generic user
                // message.
                result.SystemErrorMessage = ex.Message;
                logger.Error(String.Format("Method = {0}", "SavePropertyDamage"), ex);
            }
            catch (Exception ex)
            {
                // Every other failure ends here, such as a missing profile, a bad Guid, or an id
                // that is not on the task.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(String.Format("Method = {0},User = {1}", "SavePropertyDamage", accId), ex);
            }
            // Exceptions raised inside the try never escape; the caller always gets this result
            // object.
            return result;
        }


        /// <summary>
        /// Soft-deletes one wounded entry by its Guid string: the entry must still be active, and
        /// it is flagged inactive with an update stamp rather than removed.
        /// </summary>
        public BaseResult<bool?> DeleteWounded(String woundedId, String accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                // Works directly on the Wounded set, so the id alone picks the row and no task id
                // is checked.
                Repository<Wounded> repoWounded = new Repository<Wounded>(_context);
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                string accountName = accountProfile.first_name + " " + accountProfile.last_name;
                Guid guidWoundedId = Guid.Parse(woundedId);
                // Only active rows match, so deleting the same id twice returns 403 the second
                // time instead of re-stamping it.
                Wounded wounded = repoWounded.Find(t => t.WoundedId == guidWoundedId && t.IsActive).FirstOrDefault();
                if (wounded != null)
                {
                    wounded.IsActive = false;
                    wounded.UpdateDate = DateTime.Now;
                    wounded.UpdateBy = accountName;
                    repoWounded.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                // Unlike the save methods, this catch writes no log entry; the exception text is
                // returned only in SystemErrorMessage.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }


        /// <summary>
        /// Soft-deletes a task picture chosen by its numeric PictureId and records who changed it.
        /// </summary>
        public BaseResult<bool?> DeleteImage(long pictureId, String accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                Repository<TaskPicture> repoTaskPicture = new Repository<TaskPicture>(_context);

                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                string accountName = accountProfile.first_name + " " + accountProfile.last_name;
                // A null isActive counts as active. For isActive null, true or false the filter
                // matches, matches and skips respectively, so only pictures explicitly marked
                // false are treated as already deleted.
                TaskPicture taskPicture = repoTaskPicture.Find(t => t.PictureId == pictureId && (!t.isActive.HasValue || (t.isActive.HasValue && t.isActive.Value))).FirstOrDefault();
                if (taskPicture != null)
                {
                    // Storing false, not null, is what sends a later call on the same id to the
                    // 403 branch.
                    taskPicture.isActive = false;
                    taskPicture.UpdateDate = DateTime.Now;
                    taskPicture.UpdateBy = accountName;
                    repoTaskPicture.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                // As in DeleteWounded, no log entry is written here.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /*********************************************************************** SUMMARY OF CASE 
         * *************************************************/

        public BaseResult<bool?> SaveSummaryOfCase(APISummaryOfCase apiSummaryOfCase, String accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                string accountName = accountProfile.first_name + " " + accountProfile.last_name;
                Repository<DataAccess.Entity.Task> repoTask = new Repository<DataAccess.Entity.Task>(_context);
                // The task is looked up by the taskId in the request; FirstOrDefault gives null
                // when none matches.
                DataAccess.Entity.Task updateTask = repoTask.Find(t => t.taskId == apiSummaryOfCase.TaskId).FirstOrDefault();
                if (updateTask != null)
                {
                    // Captures AccidentDate and CarInfo before any field is overwritten, and is
                    // passed with the edited task to CheckAndInsertCommentWhenChangeData. Building
                    // it after the edits would hand that call the new values on both sides.
                    DataAccess.Entity.Task oldTask = new DataAccess.Entity.Task()
                    {
                        AccidentDate = updateTask.AccidentDate,
                        CarInfo = updateTask.CarInfo,
                    };
                    // A task with no SummaryOfCase gets a fresh one filled by the converter;
                    // otherwise the existing one is refilled through the converter's return value.
                    if (updateTask.SummaryOfCase == null)
                    {
                        updateTask.SummaryOfCase = new SummaryOfCase();
                        updateTask.SummaryOfCase = ConvertAPISummaryOfCaseToSummaryOfCase(updateTask.SummaryOfCase, apiSummaryOfCase);
                        updateTask.updateBy = accountName;
                        updateTask.updateDate = DateTime.Now;
                    }
                    else
                    {
                        updateTask.SummaryOfCase = ConvertAPISummaryOfCaseToSummaryOfCase(updateTask.SummaryOfCase, apiSummaryOfCase);
                    }
                    // AccidentDate changes only when a non-empty string is sent. ParseExact
                    // requires exactly "yyyy-MM-dd HH:mm:ss", so a value without seconds throws
                    // FormatException and ends in the 500 branch. The year is read in the server's
                    // current-culture calendar.
                    if (!String.IsNullOrEmpty(apiSummaryOfCase.AccidentDate))
                    {
                        updateTask.AccidentDate = DateTime.ParseExact(apiSummaryOfCase.AccidentDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                    }
                    // IsCarAct is nullable on input; null leaves the stored value unchanged.
                    if (apiSummaryOfCase.IsCarAct.HasValue)
                    {
                        updateTask.IsCarAct = apiSummaryOfCase.IsCarAct.Value;
                    }
                    // Unlike the guarded fields above, these two are copied unconditionally, so
                    // whatever the request carries, null included, replaces the stored value.
                    updateTask.schedulePlance = apiSummaryOfCase.SchedulePlance;
                    updateTask.Na.resultCaseId = apiSummaryOfCase.ResultCaseId;
                    // Amphur, district and province codes are each written only when supplied.
                    // Place is copied whenever the location object exists, even when Place itself
                    // is null.
                    if (apiSummaryOfCase.AccidentLocation != null)
                    {
                        if (apiSummaryOfCase.AccidentLocation.Amphur != null)
                        {
                            updateTask.Na.naAccidentAmphurCode = apiSummaryOfCase.AccidentLocation.Amphur.AmphurCode;
                        }
                        if (apiSummaryOfCase.AccidentLocation.District != null)
                        {
                            updateTask.Na.naAccidentDistrictCode = apiSummaryOfCase.AccidentLocation.District.DistrictCode;
                        }
                        if (apiSummaryOfCase.AccidentLocation.Province != null)
                        {
                            updateTask.Na.naAccidentProvinceCode = apiSummaryOfCase.AccidentLocation.Province.ProvinceCode;
                        }
                        updateTask.Na.naAccidentPlance = apiSummaryOfCase.AccidentLocation.Place;
                    }
                    // Setting the audit stamp here covers both branches above, whether the summary
                    // was new or existing.
                    updateTask.updateBy = accountName;
                    updateTask.updateDate = DateTime.Now;
                    // Gets the edited task, the snapshot and an Authentication built from the
                    // profile, with the flags true and false. It runs before SaveChanges, so
                    // changes it makes to tracked entities are written in the same call.
                    CheckAndInsertCommentWhenChangeData(updateTask, oldTask, new Authentication() { acc_id = accountProfile.acc_id.ToString(), first_name = accountProfile.first_name, last_name = accountProfile.last_name }, true, false);
                    // SaveChanges writes the summary, the task fields and the stamp at once; a
                    // validation failure here falls to the first catch.
                    repoTask.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (DbEntityValidationException ex)
            {
                foreach (var eve in ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(String.Format("Method = {0}", "transferTaskToCompany"), ex);
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(String.Format("Method = {0},User = {1}", "SaveCarParty", accId), ex);
            }
            return result;
        }


        /// <summary>
        /// Has no try/catch, so an exception from the query or from ConvertTaskToAPISummaryOfCase
        /// reaches the caller instead of becoming a 500 result.
        /// </summary>
        public BaseResult<APISummaryOfCaseResponse> GetSummaryOfCase(String taskId)
        {
            BaseResult<APISummaryOfCaseResponse> result = new BaseResult<APISummaryOfCaseResponse>();
            Repository<DataAccess.Entity.Task> repoTask = new Repository<DataAccess.Entity.Task>(_context);
            IQueryable<DataAccess.Entity.Task> qTask = repoTask.GetQuery().Where(t => t.taskId == taskId);
            // SingleOrDefault returns null when no task matches but throws if two tasks share the
            // taskId.
            DataAccess.Entity.Task crtTask = qTask.SingleOrDefault();
            if (crtTask != null)
            {
                result.Result = ConvertTaskToAPISummaryOfCase(crtTask);
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }
            return result;
        }

        /*********************************************************************** SURVEYOR CHARGE 
         * *************************************************/

        public BaseResult<APISurveyorChargeResponse> GetSurveyorCharges(String taskId)
        {
            // Also has no try/catch, so failures propagate to the caller.
            BaseResult<APISurveyorChargeResponse> result = new BaseResult<APISurveyorChargeResponse>();
            Repository<DataAccess.Entity.Task> repoTask = new Repository<DataAccess.Entity.Task>(_context);
            IQueryable<DataAccess.Entity.Task> qTask = repoTask.GetQuery().Where(t => t.taskId == taskId);
            DataAccess.Entity.Task crtTask = qTask.SingleOrDefault();
            if (crtTask != null)
            {
                // The response object is created only on success, so on 403 Result stays unset;
                // the list itself comes from ConvertTaskToAPISurveyorCharges.
                result.Result = new APISurveyorChargeResponse();
                result.Result.SurveyorCharges = ConvertTaskToAPISurveyorCharges(crtTask);
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }
            return result;
        }

        /// <summary>
        /// Inserts or updates one surveyor charge on a task and returns the charge's id as a
        /// string.
        /// </summary>
        public BaseResult<APISurveyorChargeSaveResponse> SaveSurveyorCharge(APISurveyorCharge apiSurveyorCharge, String accId)
        {
            BaseResult<APISurveyorChargeSaveResponse> result = new BaseResult<APISurveyorChargeSaveResponse>();
            try
            {
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                string accountName = accountProfile.first_name + " " + accountProfile.last_name;
                Repository<DataAccess.Entity.Task> repoTask = new Repository<DataAccess.Entity.Task>(_context);
                // FirstOrDefault gives null for an unknown taskId, which leads to the 403 branch.
                DataAccess.Entity.Task updateTask = repoTask.Find(t => t.taskId == apiSurveyorCharge.TaskId).FirstOrDefault();
                if (updateTask != null)
                {
                    // Allocated before branching so that both paths can fill SurveyorChargeId; on
                    // 403 Result stays unset.
                    result.Result = new APISurveyorChargeSaveResponse();
                    SurveyorCharge surveyorCharge = new SurveyorCharge();
                    // A null or empty SurveyorChargeId means insert; anything else must parse as a
                    // Guid already on this task.
                    if (String.IsNullOrEmpty(apiSurveyorCharge.SurveyorChargeId))
                    {
                        surveyorCharge = ConvertAPISurveyorChargeToSurveyorCharge(surveyorCharge, apiSurveyorCharge);
                        // The insert sets CreateDate, CreateBy and IsActive but no UpdateDate or
                        // UpdateBy on the charge; only the task receives an update stamp.
                        surveyorCharge.CreateDate = DateTime.Now;
                        surveyorCharge.CreateBy = accountName;
                        surveyorCharge.IsActive = true;
                        updateTask.SurveyorCharges.Add(surveyorCharge);
                        updateTask.updateDate = DateTime.Now;
                        updateTask.updateBy = accountName;
                        repoTask.SaveChanges();
                        // The id is read only after SaveChanges has run, from the object the
                        // converter returned.
                        result.Result.SurveyorChargeId = surveyorCharge.SurveyorChargeId.ToString();
                    }
                    else
                    {
                        Guid surveyorChargeId = Guid.Parse(apiSurveyorCharge.SurveyorChargeId);
                        // The search covers only this task's charges and ignores IsActive, so an
                        // inactive charge can still be edited; First throws for an id not on this
                        // task, which ends as 500.
                        SurveyorCharge existingSurveyorCharge = updateTask.SurveyorCharges.Where(t => t.SurveyorChargeId == surveyorChargeId).First();
                        existingSurveyorCharge = ConvertAPISurveyorChargeToSurveyorCharge(existingSurveyorCharge, apiSurveyorCharge);
                        updateTask.updateDate = DateTime.Now;
                        updateTask.updateBy = accountName;
                        repoTask.SaveChanges();
                        // Echoes the parsed Guid, and Guid.ToString uses the lowercase hyphenated
                        // form, so an id sent in uppercase comes back lowercase.
                        result.Result.SurveyorChargeId = surveyorChargeId.ToString();
                    }
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (DbEntityValidationException ex)
            {
                foreach (var eve in ex.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(String.Format("Method = {0}", "SaveSurveyorCharge"), ex);
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(String.Format("Method = {0},User = {1}", "SaveSurveyorCharge", accId), ex);
            }
            return result;
        }


        /// <summary>
        /// Soft-deletes a surveyor charge by its Guid string; only the active flag changes and no
        /// update stamp is written.
        /// </summary>
        public BaseResult<bool?> DeleteSurveyorCharge(String surveyorChargeId, String accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                Repository<SurveyorCharge> repoSurve = new Repository<SurveyorCharge>(_context);
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                string accountName = accountProfile.first_name + " " + accountProfile.last_name;
                Guid guidSurveyorChargeId = Guid.Parse(surveyorChargeId);
                // Only active charges match, so a second delete of the same id returns 403.
                SurveyorCharge surveyorCharge = repoSurve.Find(t => t.SurveyorChargeId == guidSurveyorChargeId && t.IsActive == true).FirstOrDefault();
                if (surveyorCharge != null)
                {
                    surveyorCharge.IsActive = false;
                    repoSurve.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception ex)
            {
                // This catch writes no log entry; the exception text goes back only in
                // SystemErrorMessage.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /*********************************************************************** PRIVATE FUNCTION 
         * *************************************************/

        #region wounded
        private List<APIWounded> ConvertTaskToAPIWoundeds(DataAccess.Entity.Task task)
        {
            // The method returns an empty list, never null, when the task has no wounded
            // collection.
            List<APIWounded> apiWoundeds = new List<APIWounded>();
            if (task.Woundeds != null)
            {
                
                // Inactive entries are skipped and the rest are ordered oldest CreateDate first.
                // For example, entries created at times 3, 1 and 2, with the one at 2 inactive,
                // come out as 1 then 3.
                foreach (Wounded wounded in task.Woundeds.Where(t => t.IsActive).OrderBy(t => t.CreateDate).ToList())
                {
                    // Null lookups (title, amphur, district, province) map to null rather than
                    // empty objects, while WoundedLocationPlace itself is always created. Both
                    // type fields go through the converters below, which also turn null into null.
                    apiWoundeds.Add(new APIWounded()
                    {
                        TaskId = wounded.TaskId,
                        WoundedAccidentAmount = wounded.WoundedAccidentAmount,
                        WoundedAccidentType = ConvertWoundedAccidentTypeToSyncWoundedAccidentType(wounded.WoundedAccidentType),
                        WoundedAge = wounded.WoundedAge,
                        WoundedDescription = wounded.WoundedDescription,
                        WoundedGender = wounded.WoundedGender,
                        WoundedHospitalName = wounded.WoundedHospitalName,
                        WoundedId = wounded.WoundedId.ToString(),
                        WoundedIdCard = wounded.WoundedIdCard,
                        WoundedName = wounded.WoundedName,
                        WoundedNameInfo = new APIPersonInfo() { FirstName = wounded.WoundedFirstName, LastName = wounded.WoundedLastName, Title = (wounded.WoundedTitle == null ? null : new SyncTitleName() { TitleCode = wounded.WoundedTitle.titleCode, TitleName = wounded.WoundedTitle.titleName }) },
                        WoundedAddress = wounded.WoundedAddress,
                        WoundedLocationPlace = new APILocationPlace()
                        {
                            Amphur = (wounded.WoundedAmphur == null ? null : new SyncAmphur() { AmphurCode = wounded.WoundedAmphur.aumphurCode, AmphurName = wounded.WoundedAmphur.aumphurName }),
                            District = (wounded.WoundedDistrict == null ? null : new SyncDistrict() { DistrictCode = wounded.WoundedDistrict.districtCode, DistrictName = wounded.WoundedDistrict.districtName }),
                            Province = (wounded.WoundedProvince == null ? null : new SyncProvince() { ProvinceCode = wounded.WoundedProvince.provinceCode, ProvinceName = wounded.WoundedProvince.provinceName }),
                        },
                        WoundedTel = wounded.WoundedTel,
                        WoundedType = ConvertWoundedTypeToSyncWoundedType(wounded.WoundedType),
                    });
                }
            }
            return apiWoundeds;
        }

        /// <summary>
        /// Copies a WoundedAccidentType into its sync form field by field; null in gives null out.
        /// </summary>
        private SyncWoundedAccidentType ConvertWoundedAccidentTypeToSyncWoundedAccidentType(WoundedAccidentType woundedAccidentType)
        {
            SyncWoundedAccidentType syncWoundedAccidentType = null;
            if (woundedAccidentType != null)
            {
                syncWoundedAccidentType = new SyncWoundedAccidentType()
                {
                    isActive = woundedAccidentType.IsActive,
                    Sort = woundedAccidentType.Sort,
                    SyncWoundedAccidentTypeId = woundedAccidentType.WoundedAccidentTypeId,
                    SyncWoundedAccidentTypeName = woundedAccidentType.WoundedAccidentTypeName,
                };
            }
            return syncWoundedAccidentType;

        }

        /// <summary>
        /// Copies a WoundedType into its sync form the same way; a null input returns null.
        /// </summary>
        private SyncWoundedType ConvertWoundedTypeToSyncWoundedType(WoundedType woundedType)
        {
            SyncWoundedType syncWoundedType = null;
            if (woundedType != null)
            {
                syncWoundedType = new SyncWoundedType()
                {
                    isActive = woundedType.IsActive,
                    Sort = woundedType.Sort,
                    SyncWoundedTypeId = woundedType.WoundedTypeId,
                    SyncWoundedTypeName = woundedType.WoundedTypeName,

                };
            }
            return syncWoundedType;

        }


        #endregion
    }
}
