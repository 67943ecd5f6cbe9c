/*
 * Creates copies of existing tasks and maintains the priority, type and process-stage lookup
 * records. Each duplicate method follows the same sequence. It loads the caller's profile and
 * company, asks GenerateID for a new task id, and copies the source task's fields and child rows
 * onto a new entity. It then adds that entity, writes a process log through TaskProcessLogic, and
 * calls SaveChanges on the task repository, all on the shared _context. DuplicateTask keeps the
 * source's type and stage, and re-uploads the picture files that carry an insurer approval value.
 * DuplicateTaskCallCenterType forces type "FRS" and the StatusOpenTask stage. The remaining
 * methods query or insert-or-update single lookup records through Repository.
 */
using System;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Business.Utility;
using log4net;
using MideFen.Library;
using System.IO;
using System.Collections.Generic;
using MideFen.Library.Upload;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Copies the task taskId into a new task owned by the account accId and returns the new
        /// id. GetTaskById returning null skips all work. A DbEntityValidationException is logged
        /// and turns the result into an empty string. Any other exception, including file or upload
        /// failures, propagates unchanged.
        /// </summary>
        public string DuplicateTask(string taskId, string accId)
        {
            string newTaskId = "";
            try
            {
                // The profile supplies three things: the company used for the id, the new owner
                // id, and the display name stamped on every create and update field below.
                var profile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                var generateId = new GenerateID(_context);

                Repository<DataAccess.Entity.Task> repo = new Repository<DataAccess.Entity.Task>(_context);

                // SingleOrDefault throws InvalidOperationException if the company query yields
                // more than one row. comp.com_code becomes part of the generated id.
                var comp = new CompanyLogic(_context).getCompany(profile.com_id, true).SingleOrDefault();

                // The profile and company lookups above run even when this returns null and
                // nothing is copied.
                var sourceTask = GetTaskById(taskId);
                if (sourceTask != null)
                {

                    // The display name is first and last name joined by one space. Every createBy
                    // and updateBy value in this method uses it.
                    var _curName = profile.first_name + " " + profile.last_name;

                    var newTask = new DataAccess.Entity.Task();

                    // The id is drawn from the TASK running number for this company code and the
                    // source's own type id, so the copy is numbered within the same type as its
                    // source.
                    newTaskId = generateId.GetNewID(Running_Type.TASK, comp.com_code, sourceTask.taskTypeId);

                    newTask.taskId = newTaskId;
                    // RefTaskId links the copy back to its source. IsDuplicateTask searches on
                    // this column.
                    newTask.RefTaskId = taskId;
                    // Ownership moves to the caller; the source's owner is not carried over.
                    newTask.taskOwnerId = profile.acc_id;
                    newTask.createBy = _curName;
                    newTask.createDate = DateTime.Now;
                    newTask.updateBy = _curName;
                    newTask.updateDate = DateTime.Now;
                    newTask.cancelNote = sourceTask.cancelNote;
                    newTask.driverLicense = sourceTask.driverLicense;
                    newTask.driverName = sourceTask.driverName;
                    newTask.driverSex = sourceTask.driverSex;
                    newTask.driverTelNo = sourceTask.driverTelNo;
                    newTask.informer_tel2 = sourceTask.informer_tel2;
                    newTask.informer_tel3 = sourceTask.informer_tel3;
                    newTask.informerName = sourceTask.informerName;
                    newTask.informerTel = sourceTask.informerTel;
                    newTask.insId = sourceTask.insId;
                    newTask.InsurerRemark = sourceTask.InsurerRemark;
                    newTask.IsBike = sourceTask.IsBike;
                    newTask.isNotify = sourceTask.isNotify;
                    newTask.note = sourceTask.note;
                    newTask.notifyId = sourceTask.notifyId;
                    newTask.notifyStatus = sourceTask.notifyStatus;
                    newTask.scheduleDate = sourceTask.scheduleDate;
                    newTask.scheduleLatitude = sourceTask.scheduleLatitude;
                    newTask.scheduleLongitude = sourceTask.scheduleLongitude;
                    newTask.schedulePlance = sourceTask.schedulePlance;
                    newTask.taskActionId = sourceTask.taskActionId;

                    // Comments are not carried to the copy.
                    newTask.TaskComments = null;

                    // Only pictures whose PictureInsurerApprove is set are copied; all others are
                    // dropped. When the source has no picture collection at all, the copy's
                    // collection is left untouched.
                    if (sourceTask.TaskPicture != null)
                    {
                        newTask.TaskPicture = new List<TaskPicture>();
                        var pictureInsurerApprove = sourceTask.TaskPicture.Where(t => t.PictureInsurerApprove != null);
                        foreach (var p in pictureInsurerApprove)
                        {
                              // The file is read from the configured ImageInspection folder joined
                              // with the stored relative path. A missing file makes ReadAllBytes
                              // throw, and that exception propagates before anything is saved.
                              String filePath = Configurator.ImageInspection +"/" + p.PicturePath;
                              byte[] bytes = File.ReadAllBytes(filePath);
                              // The bytes are uploaded again under the new task id, so the copy
                              // gets its own file rather than sharing the source's. The path
                              // returned here becomes the new row's PicturePath.
                              string path = UploadImage.Upload(bytes, newTaskId, p.PictureTypeId, Configurator.ImageInspection, "ImageInspection/");

                              // Descriptive and approval fields come from the source picture;
                              // TaskId, PicturePath, authors and timestamps are set for the copy.
                              // PictureApprove takes the source's insurer approval value.
                              newTask.TaskPicture.Add(
                                    new TaskPicture
                                    {
                                        CreateBy = _curName,
                                        DamageLevelCode = p.DamageLevelCode,
                                        CreateDate = DateTime.Now,
                                        Latitude = p.Latitude,
                                        Longitude = p.Longitude,
                                        PictureApprove = p.PictureInsurerApprove,
                                        PictureDesc = p.PictureDesc,
                                        TaskId = newTaskId,
                                        PictureId = p.PictureId,
                                        PictureInsurerApprove = p.PictureInsurerApprove,
                                        PictureInsurerRemark = p.PictureInsurerRemark,
                                        PictureName = p.PictureName,
                                        PictureNotApprove = p.PictureInsurerRemark,
                                        PictureParentId = p.PictureParentId,
                                        PicturePath = path,
                                        PictureToken = p.PictureToken,
                                        PictureTypeId = p.PictureTypeId,
                                        Sequence = p.Sequence,
                                        UpdateBy = _curName,
                                        UpdateDate = DateTime.Now,

                                    });

                        }
                    }

                    // The copy stays at the same process stage and type as the source. The log row
                    // below records that same stage.
                    newTask.taskProcessId = sourceTask.taskProcessId;
                    newTask.taskTypeId = sourceTask.taskTypeId;
                    newTask.updateBy = _curName;
                    newTask.updateDate = DateTime.Now;
                    // Na is cleared, so this kind of copy is saved without an Na row.
                    newTask.Na = null;

                    #region carInfo

                    // The vehicle and policy data are copied field by field onto a new row keyed
                    // to the new id. The source must have CarInfo; a null one throws
                    // NullReferenceException, which propagates.
                    newTask.CarInfo = new DataAccess.Entity.CarInfo
                    {
                        carBrandId = sourceTask.CarInfo.carBrandId,
                        carChassis = sourceTask.CarInfo.carChassis,
                        carColorId = sourceTask.CarInfo.carColorId,
                        carEngine = sourceTask.CarInfo.carEngine,
                        carMile = sourceTask.CarInfo.carMile,
                        carModelId = sourceTask.CarInfo.carModelId,
                        carRegis = sourceTask.CarInfo.carRegis,
                        carRegisProvinceCode = sourceTask.CarInfo.carRegisProvinceCode,
                        carTypeID = sourceTask.CarInfo.carTypeID,
                        carYear = sourceTask.CarInfo.carYear,
                        policyEndDate = sourceTask.CarInfo.policyEndDate,
                        policyInsurer = sourceTask.CarInfo.policyInsurer,
                        policyInsurerId = sourceTask.CarInfo.policyInsurerId,
                        policyNo = sourceTask.CarInfo.policyNo,
                        policyOwner = sourceTask.CarInfo.policyOwner,
                        policyStartDate = sourceTask.CarInfo.policyStartDate,
                        policyStatus = sourceTask.CarInfo.policyStatus,
                        policyType = sourceTask.CarInfo.policyType,
                        taskId = newTaskId
                    };

                    #endregion carInfo

                    #region Inspection

                    // Inspection is copied only when the source has one. Policy and reference
                    // fields are kept, while authors and dates are reset for the copy.
                    if (sourceTask.Inspection != null)
                    {
                        newTask.Inspection = new DataAccess.Entity.Inspection
                        {
                            createBy = _curName,
                            createDate = DateTime.Now,
                            ispCPolicyEndDate = sourceTask.Inspection.ispCPolicyEndDate,
                            ispCPolicyNo = sourceTask.Inspection.ispCPolicyNo,
                            ispCPolicyStartDate = sourceTask.Inspection.ispCPolicyStartDate,
                            ispInsId = sourceTask.Inspection.ispInsId,
                            ispPolicyPerson = sourceTask.Inspection.ispPolicyPerson,
                            ispPolicyStatus = sourceTask.Inspection.ispPolicyStatus,
                            ispPolicyTel = sourceTask.Inspection.ispPolicyTel,
                            ispPolicyType = sourceTask.Inspection.ispPolicyType,
                            ispRef1 = sourceTask.Inspection.ispRef1,
                            ispRef2 = sourceTask.Inspection.ispRef2,
                            ispVPolicyEndDate = sourceTask.Inspection.ispVPolicyEndDate,
                            ispVPolicyNo = sourceTask.Inspection.ispVPolicyNo,
                            ispVPolicyStartDate = sourceTask.Inspection.ispVPolicyStartDate,
                            taskId = newTaskId,
                            updateBy = _curName,
                            updateDate = DateTime.Now

                        };
                    }
                    #endregion Inspection

                    // The children set above (pictures, CarInfo, Inspection) hang off the task's
                    // navigation properties, so only the root task is added here.
                    repo.Add(newTask);


                    #region Log
                    //log
                    var _itemTaskProcessLog = new DataAccess.Entity.TaskProcessLog();
                    // The log row is written against the new task id and the source's current stage.
                    _itemTaskProcessLog.taskId = newTaskId;
                    // A duplicate is made by the system, not on site, so both coordinates hold the
                    // string "0" instead of a position.
                    _itemTaskProcessLog.latitude = "0";
                    _itemTaskProcessLog.longitude = "0";
                    _itemTaskProcessLog.createDate = DateTime.Now;
                    _itemTaskProcessLog.createBy = _curName;
                    _itemTaskProcessLog.taskProcessId = sourceTask.taskProcessId;

                    var _taskProcessLogic = new TaskProcessLogic(_context);
                    // The log goes through TaskProcessLogic on the same _context, so it shares the
                    // context with the task added above.
                    _taskProcessLogic.CreateTaskProcessLog(_itemTaskProcessLog);
                    #endregion Log
                    // This single SaveChanges writes the new task and its children. Nothing on the
                    // task side reaches the database before it.
                    repo.SaveChanges();
                }

            }
            catch (System.Data.Entity.Validation.DbEntityValidationException dbEx)
            {
                // Each invalid entity is logged with its type and state, followed by one line per
                // failing property and message.
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                       validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                           validationError.PropertyName, validationError.ErrorMessage));
                    }
                }
                // The id was already taken from the running number but nothing was saved; clearing
                // it lets callers test for an empty string.
                newTaskId = "";
            }
            catch (Exception) { throw; }

            // Returns the generated id, or empty when the source task was not found or not saved.
            return newTaskId;
        }

        /// <summary>
        /// Copies taskId into a new "FRS" task owned by accId. Loading, id generation, logging,
        /// saving and error handling work as in DuplicateTask. The differences: the copy always
        /// starts at StatusOpenTask, pictures and Inspection are not copied, and extra survey,
        /// tracking and claim fields are carried. Empty Na and SummaryOfCase rows are also created.
        /// </summary>
        public string DuplicateTaskCallCenterType(string taskId, string accId)
        {
            string newTaskId = "";
            try
            {
                var profile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                var generateId = new GenerateID(_context);

                Repository<DataAccess.Entity.Task> repo = new Repository<DataAccess.Entity.Task>(_context);

                // As above, SingleOrDefault throws if more than one company row matches, and
                // com_code feeds the id.
                var comp = new CompanyLogic(_context).getCompany(profile.com_id, true).SingleOrDefault();

                var sourceTask = GetTaskById(taskId);
                if (sourceTask != null)
                {

                    var _curName = profile.first_name + " " + profile.last_name;

                    var newTask = new DataAccess.Entity.Task();
                    // The id sequence is chosen by the fixed type "FRS", not by the source's type,
                    // so a copy of any type is numbered as "FRS".
                    newTaskId = generateId.GetNewID(Running_Type.TASK, comp.com_code, "FRS");

                    newTask.taskId = newTaskId;
                    newTask.RefTaskId = taskId;
                    newTask.taskOwnerId = profile.acc_id;
                    newTask.createBy = _curName;
                    newTask.createDate = DateTime.Now;
                    newTask.updateBy = _curName;
                    newTask.updateDate = DateTime.Now;
                    newTask.cancelNote = sourceTask.cancelNote;
                    newTask.driverLicense = sourceTask.driverLicense;
                    newTask.driverName = sourceTask.driverName;
                    newTask.driverSex = sourceTask.driverSex;
                    newTask.driverTelNo = sourceTask.driverTelNo;
                    newTask.informer_tel2 = sourceTask.informer_tel2;
                    newTask.informer_tel3 = sourceTask.informer_tel3;
                    newTask.informerName = sourceTask.informerName;
                    newTask.informerTel = sourceTask.informerTel;
                    newTask.insId = sourceTask.insId;
                    newTask.InsurerRemark = sourceTask.InsurerRemark;
                    newTask.IsBike = sourceTask.IsBike;
                    newTask.isNotify = sourceTask.isNotify;
                    newTask.note = sourceTask.note;
                    newTask.notifyId = sourceTask.notifyId;
                    newTask.notifyStatus = sourceTask.notifyStatus;
                    newTask.scheduleDate = sourceTask.scheduleDate;
                    newTask.scheduleLatitude = sourceTask.scheduleLatitude;
                    newTask.scheduleLongitude = sourceTask.scheduleLongitude;
                    newTask.schedulePlance = sourceTask.schedulePlance;
                    newTask.taskActionId = sourceTask.taskActionId;
                    newTask.TaskComments = null;

                    // The tracking id is carried over only in this variant; DuplicateTask leaves
                    // it unset.
                    newTask.TrackingTaskId = sourceTask.TrackingTaskId;

                    // The copy restarts at StatusOpenTask whatever stage the source had reached.
                    // The log row below uses the same value, so the task and its first log agree.
                    newTask.taskProcessId = StatusOpenTask;

                    // The type matches the "FRS" used for the id above. GetTaskTypeClm lists this
                    // type among its three fixed ids.
                    newTask.taskTypeId = "FRS";
                    newTask.updateBy = _curName;
                    newTask.updateDate = DateTime.Now;
                    // Survey, outsource, assignment, location and accident fields are copied here;
                    // DuplicateTask does not copy them. The copy therefore keeps the source's
                    // assignee.
                    newTask.IsCarAct = sourceTask.IsCarAct;
                    newTask.SurveyCallBackDate = sourceTask.SurveyCallBackDate;
                    newTask.SurveyCompleteDate = sourceTask.SurveyCompleteDate;
                    newTask.SurveyOrderDate = sourceTask.SurveyOrderDate;
                    newTask.SurveyOsName = sourceTask.SurveyOsName;
                    newTask.SurveyReceiptBy = sourceTask.SurveyReceiptBy;
                    newTask.SurveyReceiptDate = sourceTask.SurveyReceiptDate;
                    newTask.SurveyReceiptNo = sourceTask.SurveyReceiptNo;
                    newTask.SurveyTel = sourceTask.SurveyTel;
                    newTask.CompanyOsName = sourceTask.CompanyOsName;
                    newTask.BranchOsName = sourceTask.BranchOsName;
                    newTask.InsTaskTypeId = sourceTask.InsTaskTypeId;
                    newTask.assignAccId = sourceTask.assignAccId;
                    newTask.ScheduleProvinceCode = sourceTask.ScheduleProvinceCode;
                    newTask.ScheduleAmphurCode = sourceTask.ScheduleAmphurCode;
                    newTask.InsurerDepartmentId = sourceTask.InsurerDepartmentId;
                    newTask.AccidentDate = sourceTask.AccidentDate;

                    #region Na
                    // An Na row is always created for the copy. Only accident detail and date are
                    // taken from the source's Na, and only when it exists.
                    newTask.Na = new Na();
                    newTask.Na.taskId = newTaskId;

                    if (sourceTask.Na != null)
                    {
                        newTask.Na.naAccidentDetail = sourceTask.Na.naAccidentDetail;
                        newTask.Na.naAccidentDate = sourceTask.Na.naAccidentDate;
                    }

                    #endregion Na

                    #region SummaryOfCase 

                    // A blank SummaryOfCase row is created and keyed to the new id, with no
                    // content copied from the source.
                    newTask.SummaryOfCase = new DataAccess.Entity.SummaryOfCase();

                    newTask.SummaryOfCase.TaskId = newTaskId;

                    #endregion

                    #region carInfo

                    // This copy adds claim number, drivers, act number and car driver details to
                    // the fields DuplicateTask copies. A null source CarInfo throws here as well.
                    newTask.CarInfo = new DataAccess.Entity.CarInfo
                    {
                        carBrandId = sourceTask.CarInfo.carBrandId,
                        carChassis = sourceTask.CarInfo.carChassis,
                        carColorId = sourceTask.CarInfo.carColorId,
                        carEngine = sourceTask.CarInfo.carEngine,
                        carMile = sourceTask.CarInfo.carMile,
                        carModelId = sourceTask.CarInfo.carModelId,
                        carRegis = sourceTask.CarInfo.carRegis,
                        carRegisProvinceCode = sourceTask.CarInfo.carRegisProvinceCode,
                        carTypeID = sourceTask.CarInfo.carTypeID,
                        carYear = sourceTask.CarInfo.carYear,
                        policyEndDate = sourceTask.CarInfo.policyEndDate,
                        policyInsurer = sourceTask.CarInfo.policyInsurer,
                        policyInsurerId = sourceTask.CarInfo.policyInsurerId,
                        policyNo = sourceTask.CarInfo.policyNo,
                        policyOwner = sourceTask.CarInfo.policyOwner,
                        policyStartDate = sourceTask.CarInfo.policyStartDate,
                        policyStatus = sourceTask.CarInfo.policyStatus,
                        policyType = sourceTask.CarInfo.policyType,
                        taskId = newTaskId,
                        policyClaimNo = sourceTask.CarInfo.policyClaimNo,
                        policyDriver1 = sourceTask.CarInfo.policyDriver1,
                        policyDriver2 = sourceTask.CarInfo.policyDriver2,
                        actNo = sourceTask.CarInfo.actNo,
                        CarDriverName = sourceTask.CarInfo.CarDriverName,
                        CarDriverGender = sourceTask.CarInfo.CarDriverGender,
                    };

                    #endregion carInfo

                    #region  Inspection
                    // The copy is saved without an Inspection; the source task's is left as it is.
                    newTask.Inspection = null;
                    #endregion

                    // Na, SummaryOfCase and CarInfo are reached through navigation properties, so
                    // only the task is added.
                    repo.Add(newTask);


                    #region Log
                    //log
                    var _itemTaskProcessLog = new DataAccess.Entity.TaskProcessLog();
                    _itemTaskProcessLog.taskId = newTaskId;
                    _itemTaskProcessLog.latitude = "0";
                    _itemTaskProcessLog.longitude = "0";
                    _itemTaskProcessLog.createDate = DateTime.Now;
                    _itemTaskProcessLog.createBy = _curName;
                    // The log records the open stage, not the source's stage as in DuplicateTask.
                    _itemTaskProcessLog.taskProcessId = StatusOpenTask;

                    var _taskProcessLogic = new TaskProcessLogic(_context);
                    _taskProcessLogic.CreateTaskProcessLog(_itemTaskProcessLog);
                    #endregion Log
                    // The task graph is written only here; an exception before this line leaves
                    // nothing saved for the task.
                    repo.SaveChanges();
                }

            }
            catch (System.Data.Entity.Validation.DbEntityValidationException dbEx)
            {
                // Validation failures are logged per entity and per property, exactly as in
                // DuplicateTask.
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                       validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                           validationError.PropertyName, validationError.ErrorMessage));
                    }
                }
                // Resetting the id tells the caller that no copy exists despite the consumed
                // running number.
                newTaskId = "";
            }
            catch (Exception) { throw; }

            // The result is empty when the source was missing or validation failed; otherwise it
            // holds the generated "FRS" id.
            return newTaskId;
        }


        /// <summary>
        /// CheckIsDuplicate
        /// </summary>
        public bool IsDuplicateTask(string refTaskId)
        {
            Repository<DataAccess.Entity.Task> repo = new Repository<DataAccess.Entity.Task>(_context);
            // Returns true when at least one task, made by either duplicate method, names
            // refTaskId as its source. Count runs over every match, so many copies still give
            // true.
            return repo.GetQuery().Where(t => t.RefTaskId == refTaskId).Count() > 0;
        }

        /// <summary>
        /// Sets the auto-assign-claim flag on one task and saves. An unknown taskId is ignored
        /// without error.
        /// </summary>
        public void UpdateIsAutoAssignClaim(string taskId, bool isAutoAssignClaim)
        {
            Repository<DataAccess.Entity.Task> repo = new Repository<DataAccess.Entity.Task>(_context);
            var task = repo.GetQuery().Where(t => t.taskId == taskId).FirstOrDefault();
            if (task != null)
            {
                task.IsAutoAssignClaim = isAutoAssignClaim;
                repo.SaveChanges();
            }
        }
        #region TaskPriority
        /// <summary>
        /// Passing the default empty string returns every priority; any other value returns the
        /// rows with that id, usually one or none. No order is applied.
        /// </summary>
        public List<TaskPriority> getTaskPriority(string taskPriorityId = "")
        {

            Repository<TaskPriority> repo = new Repository<TaskPriority>(_context);
            var result = new List<TaskPriority>();

            if (taskPriorityId != "")
            {
                result = repo.GetQuery().Where(t => t.taskPriorityId == taskPriorityId).ToList();
            }
            else
            {
                result = repo.GetQuery().ToList();
            }

            return result;
        }

        /// <summary>
        /// Inserts or updates a priority and reports the outcome in a BaseResult instead of
        /// throwing.
        /// </summary>
        public BaseResult<bool> saveTaskPriority(TaskPriority obj, Authentication authen)
        {
            var result = new BaseResult<bool>();
            // With no authentication, the audit name fields are written as an empty string.
            string _curName = authen != null ? authen.first_name + " " + authen.last_name : "";

            try
            {
                Repository<TaskPriority> repo = new Repository<TaskPriority>(_context);
                var generateId = new GenerateID(_context);

                // A null or empty id means a new record. The id comes from GenerateID with running
                // type 9, and both create and update fields are stamped.
                if (obj.taskPriorityId == null || obj.taskPriorityId == "")
                {
                    obj.taskPriorityId = generateId.GetNewID(9, "", "");
                    obj.createBy = _curName;
                    obj.createDate = DateTime.Now;
                    obj.updateBy = _curName;
                    obj.updateDate = DateTime.Now;
                    repo.Add(obj);
                    repo.SaveChanges();

                }
                else
                {
                    // On update only name, point, sort and active flag are copied, so the creation
                    // fields keep their first values. An id that matches nothing updates nothing,
                    // yet the result is still true.
                    var _item = repo.Find(t => t.taskPriorityId == obj.taskPriorityId).FirstOrDefault();
                    if (_item != null)
                    {
                        _item.taskPriorityName = obj.taskPriorityName;
                        _item.point = obj.point;
                        _item.sort = obj.sort;
                        _item.isActive = obj.isActive;
                        _item.updateBy = _curName;
                        _item.updateDate = DateTime.Now;
                        repo.SaveChanges();
                    }
                }

                result.Result = true;
            }
            catch (Exception ex)
            {
                // Any exception becomes Result false with its message, and it is logged with the
                // method name and user.
                result.Result = false;
                result.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "saveTaskPriority", _curName), ex);
            }

            return result;
        }
        #endregion TaskPriority

        #region TaskType

        /// <summary>
        /// Both filters are optional and combine: an empty id and a null isActive return all types.
        /// For example, ("", true) returns only active types. The result is sorted by sort, highest
        /// first.
        /// </summary>
        public List<TaskType> getTaskType(string taskTypeId = "", bool? isActive = null)
        {

            Repository<TaskType> repo = new Repository<TaskType>(_context);
            var query = repo.GetQuery();
            if (taskTypeId != "")
            {
                query = query.Where(t => t.taskTypeId == taskTypeId);
            }

            if (isActive != null)
            {
                query = query.Where(t => t.isActive == isActive);
            }

            return query.OrderByDescending(t => t.sort).ToList();
        }

        /// <summary>
        /// Returns only the types "DRY", "FRS" and "CC" whose active flag equals isActive, in no
        /// set order.
        /// </summary>
        public List<TaskType> GetTaskTypeClm(bool isActive = true)
        {

            Repository<TaskType> repo = new Repository<TaskType>(_context);

            var query = repo.GetQuery();
            query = query.Where(t => t.taskTypeId == "DRY" || t.taskTypeId == "FRS" || t.taskTypeId == "CC");
            query = query.Where(t => t.isActive == isActive);

            return query.ToList();
        }

        /// <summary>
        /// The caller supplies the id. A type that does not exist yet is inserted, and an existing
        /// one has its name, sort and active flag overwritten. Failures come back as Result false
        /// with the message, not as an exception.
        /// </summary>
        public BaseResult<bool> saveTaskType(TaskType obj, Authentication authen)
        {
            var result = new BaseResult<bool>();
            string _curName = authen != null ? authen.first_name + " " + authen.last_name : "";

            try
            {
                Repository<TaskType> repo = new Repository<TaskType>(_context);

                // Unlike saveTaskPriority, no id is generated; the lookup decides between insert
                // and update.
                var _item = repo.Find(t => t.taskTypeId == obj.taskTypeId).FirstOrDefault();
                if (_item == null)
                {
                    obj.createBy = _curName;
                    obj.createDate = DateTime.Now;
                    obj.updateBy = _curName;
                    obj.updateDate = DateTime.Now;
                    repo.Add(obj);
                    repo.SaveChanges();

                }
                else
                {
                    if (_item != null)
                    {
                        _item.taskTypeName = obj.taskTypeName;
                        _item.sort = obj.sort;
                        _item.isActive = obj.isActive;
                        _item.updateBy = _curName;
                        _item.updateDate = DateTime.Now;
                        repo.SaveChanges();
                    }
                }

                result.Result = true;
            }
            catch (Exception ex)
            {
                result.Result = false;
                result.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "saveTaskType", _curName), ex);
            }

            return result;
        }
        #endregion TaskType

        #region TaskProcess


        /// <summary>
        /// Zero, the default, returns every active stage. A non-zero id returns that stage even
        /// when it is inactive. Both lists are sorted by sort, highest first.
        /// </summary>
        public List<TaskProcess> getTaskProcess(int taskProcessId = 0)
        {

            Repository<TaskProcess> repo = new Repository<TaskProcess>(_context);
            var result = new List<TaskProcess>();

            if (taskProcessId != 0)
            {
                result = repo.GetQuery().Where(t => t.taskProcessId == taskProcessId).OrderByDescending(t => t.sort).ToList();
            }
            else
            {
                result = repo.GetQuery().Where(t => t.isActive == true).OrderByDescending(t => t.sort).ToList();
            }

            return result;
        }

        /// <summary>
        /// An empty role_type returns every stage, active or not. Any other value filters by
        /// roleType, and "service" also takes in the "insurance" stages. No order is applied.
        /// </summary>
        public List<TaskProcess> getAllTaskProcess(string role_type = "")
        {

            Repository<TaskProcess> repo = new Repository<TaskProcess>(_context);

            var query = repo.GetQuery();
            if (role_type != "")
            {                
                if (role_type == "service")
                {
                    query = query.Where(t => t.roleType == role_type || t.roleType == "insurance");
                }
                else
                {
                    query = query.Where(t => t.roleType == role_type);
                }
            }

            return query.ToList();            
        }

        #endregion TaskProcess
    }
}
