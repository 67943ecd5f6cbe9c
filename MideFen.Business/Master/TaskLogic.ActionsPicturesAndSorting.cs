/*
 * Reads task lookup data, task pictures and picture types through a new repository per call over
 * the shared _context, and saves picture changes. It also turns DataTables request parameters into
 * sort settings for the task dashboard and survey grids. Saving a picture either inserts a new row
 * or merges the supplied non-empty fields into the stored row; the update path also refreshes the
 * parent task's update stamp. Picture types are returned either as the full active list or as only
 * the rows changed since a given sync time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using MideFen.Business.Utility;
using MideFen.Library;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Business Logic สำหรับจัดงานนะจ๊ะ
    /// 
    /// </summary>
    public partial class TaskLogic
    {
        /// <summary>
        /// A non-zero taskActionId takes precedence over taskTypeId, and with neither set every
        /// action is returned. Each branch orders by sort, descending.
        /// </summary>
        public List<TaskAction> getTaskAction(int taskActionId = 0,string taskTypeId = null)
        {
            var repository = new Repository<TaskAction>(_context);

            List<TaskAction> resultEntity = new List<TaskAction>();
            if (taskActionId != 0)
            {
                resultEntity = repository.GetQuery().Where(t => t.taskActionId == taskActionId).OrderByDescending(t => t.sort).ToList();
            } 
            else if(!string.IsNullOrEmpty(taskTypeId)){
                resultEntity = repository.GetQuery().Where(t => t.TaskTypeId == taskTypeId).OrderByDescending(t => t.sort).ToList();
            }else
            {
                resultEntity = repository.GetQuery().OrderByDescending(t => t.sort).ToList();
            }

            return resultEntity;
        }

        /// <summary>
        /// A non-zero notifyId returns the matching row whether or not it is active. Without one,
        /// only active types are returned. For example, GetNotifyType() returns the active list,
        /// while GetNotifyType(5) returns row 5 even when it is inactive.
        /// </summary>
        public List<NotifyType> GetNotifyType(int notifyId = 0)
        {
            var repository = new Repository<NotifyType>(_context);

            List<NotifyType> resultEntity = new List<NotifyType>();
            if (notifyId != 0)
            {
                resultEntity = repository.GetQuery().Where(t => t.notifyId == notifyId).ToList();
            }
            else
            {
                resultEntity = repository.GetQuery().Where(t => t.isActive == true).ToList();
            }

            return resultEntity;
        }

        /// <summary>
        /// get the picture by task id and picture type id
        /// </summary>
        /// <param name="TaskId"></param>
        /// <param name="PictureTypeId"></param>
        /// <returns></returns>
        public TaskPicture GetTaskPicture(string TaskId, string PictureTypeId)
        {
            var repositoryPicture = new Repository<TaskPicture>(_context);
            var query = repositoryPicture.GetQuery();

            // SingleOrDefault returns null when nothing matches and throws when more than one
            // picture shares the task and type. GetTaskPictures returns all such rows as a list
            // instead.
            return query.Where(t => t.TaskId == TaskId && t.PictureTypeId == PictureTypeId).SingleOrDefault();
        }

        /// <summary>
        ///  get all exist picture by task id and picture type id
        /// </summary>
        /// <param name="TaskId"></param>
        /// <param name="PictureTypeId"></param>
        /// <returns></returns>
        public List<TaskPicture> GetTaskPictures(string TaskId, string PictureTypeId)
        {
            var repositoryPicture = new Repository<TaskPicture>(_context);
            var query = repositoryPicture.GetQuery();

            return query.Where(t => t.TaskId == TaskId && t.PictureTypeId == PictureTypeId).ToList();
        }

        public List<TaskPicture> GetTaskPicturesByTaskId(string TaskId)
        {
            var repositoryPicture = new Repository<TaskPicture>(_context);
            var query = repositoryPicture.GetQuery();

            // Testing != false rather than == true means a null isActive, where the column allows
            // one, counts as active.
            return query.Where(t => t.TaskId == TaskId && t.isActive != false).ToList();
        }

        /// <summary>
        ///  Save Task Picture .
        /// </summary>
        public BaseResult<long> saveTaskPicture(TaskPicture obj, Authentication authen, string updateBy = "")
        {
            BaseResult<long> responseResult = new BaseResult<long>();
            // If authen is present but both names are empty, the result is a single space rather
            // than "", so the updateBy fallback on the next line is not used.
            string strFullName = authen != null ? authen.first_name + " " + authen.last_name : "";
            strFullName = strFullName == "" ? updateBy : strFullName; //overwrite username
            try
            {
                var repositoryTaskPicture = new Repository<TaskPicture>(_context);
                var repositoryTask = new Repository<Task>(_context);



                // A PictureId of 0 marks a new picture. Any other value is treated as the key of
                // an existing row.
                if (obj.PictureId == 0)
                {
                    obj.CreateBy = strFullName;
                    obj.CreateDate = DateTime.Now;
                    obj.UpdateBy = strFullName;
                    obj.UpdateDate = DateTime.Now;
                    // A parent id of 0 is stored as null, meaning no parent. Clearing the
                    // PictureParent navigation keeps Add from also attaching or inserting a parent
                    // object graph.
                    obj.PictureParentId = obj.PictureParentId == 0 ? null : obj.PictureParentId;
                    obj.PictureParent = null;
                    repositoryTaskPicture.Add(obj);
                    // When the key is store-generated, SaveChanges writes the new key back into
                    // obj.PictureId, which is the value returned further down.
                    repositoryTaskPicture.SaveChanges();
                }
                else
                {
                    // Each field below is copied only when the caller supplies a value, so empty
                    // or null inputs keep the stored values.
                    var entityTaskPicture = repositoryTaskPicture.Find(t => t.PictureId == obj.PictureId).FirstOrDefault();
                    if (entityTaskPicture != null)
                    {
                        // Because only non-null values are copied, this method cannot reset an
                        // approval back to pending (null).
                        if (obj.PictureApprove != null)
                        {
                            entityTaskPicture.PictureApprove = obj.PictureApprove;
                        }
                        if (!string.IsNullOrEmpty(obj.PictureNotApprove))
                        {
                            entityTaskPicture.PictureNotApprove = obj.PictureNotApprove;
                        }
                        if (!string.IsNullOrEmpty(obj.PicturePath))
                        {
                            entityTaskPicture.PicturePath = obj.PicturePath;
                        }
                        if (!string.IsNullOrEmpty(obj.PictureDesc))
                        {
                            entityTaskPicture.PictureDesc = obj.PictureDesc;
                        }
                        if (!string.IsNullOrEmpty(obj.DamageLevelCode))
                        {
                            entityTaskPicture.DamageLevelCode = obj.DamageLevelCode;
                        }
                        // PictureInsurerApprove is copied only together with a non-empty
                        // PictureName. Otherwise the stored value is kept.
                        if (!string.IsNullOrEmpty(obj.PictureName))
                        {
                            entityTaskPicture.PictureInsurerApprove = obj.PictureInsurerApprove;
                            entityTaskPicture.PictureName = obj.PictureName;
                        }
                        if (!string.IsNullOrEmpty(obj.PictureTypeId))
                        {
                            entityTaskPicture.PictureTypeId = obj.PictureTypeId;
                        }
                        entityTaskPicture.UpdateBy = strFullName;
                        entityTaskPicture.UpdateDate = DateTime.Now;
                        // Unlike the other fields, isActive is always copied, so a caller that
                        // leaves it unset overwrites the stored flag.
                        entityTaskPicture.isActive = obj.isActive;
                        repositoryTaskPicture.SaveChanges();
                    }

                    // The task's update stamp is refreshed even when no picture with that id was
                    // found. This happens only on the update path, not on insert.
                    var taskEntity = repositoryTask.Find(t => t.taskId == obj.TaskId).FirstOrDefault();
                    if (taskEntity != null)
                    {
                        taskEntity.updateBy = strFullName;
                        taskEntity.updateDate = DateTime.Now;
                        repositoryTask.SaveChanges();
                    }
                }
                // On the update path this echoes the caller's PictureId, even when no row matched.
                responseResult.Result = obj.PictureId;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported through the result rather than rethrown. On
                // success StatusCode and Message are left unset.
                responseResult.Result = 0;
                responseResult.StatusCode = "500";
                responseResult.Message = ex.Message;
                logger.Error(String.Format("Method = {0},User = {1}", "saveTaskPicture", strFullName), ex);
            }

            return responseResult;
        }

        /// <summary>
        /// Get All Picture Type
        /// </summary>
        /// <returns></returns>
        public List<SyncPictureType> GetPictureTypes(DateTime? lastSyncedDateTime)
        {
            var repositoryPictureType = new Repository<PictureType>(_context);
            // A full load returns active rows only, in no set order. The incremental branch also
            // returns inactive rows, so a deactivation made after the last sync is included.
            if (lastSyncedDateTime == null)
            {
                return repositoryPictureType.GetQuery().Where(t => t.isActive == true).Select(t => new SyncPictureType()
                {
                    isActive = t.isActive,
                    PictureType = t.pictureType,
                    PictureTypeId = t.pictureTypeId,
                    Sort = t.sort
                }).ToList();
            }
            else
            {
                // The last-change time is updateDate, falling back to createDate when updateDate
                // is null. The comparison is strict, so a row stamped exactly at
                // lastSyncedDateTime is not returned again.
                return repositoryPictureType.GetQuery().Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value)
                    .OrderBy(x => (x.updateDate ?? x.createDate))
                    .Select(t => new SyncPictureType()
                    {
                        isActive = t.isActive,
                        PictureType = t.pictureType,
                        PictureTypeId = t.pictureTypeId,
                        Sort = t.sort
                    }).ToList();
            }
        }

        /// <summary>
        /// approve all pictures of the task that are still pending
        /// </summary>
        /// <param name="TaskId"></param>
        /// <returns></returns>
        public bool UpdatePictureApprove(string TaskId, string UpdateBy)
        {
            var repositoryTaskPicture = new Repository<TaskPicture>(_context);
            var query = repositoryTaskPicture.GetQuery();
            // All pictures of the task are loaded, but only those with a null approval are set to
            // true. Pictures already approved, or marked false, are left as they are. A single
            // SaveChanges commits every change, and exceptions propagate to the caller.
            var taskPictures = query.Where(t => t.TaskId == TaskId).ToList();
            foreach (TaskPicture tp in taskPictures)
            {
                if (!tp.PictureApprove.HasValue)
                {
                    tp.PictureApprove = true;
                    tp.UpdateDate = DateTime.Now;
                    tp.UpdateBy = UpdateBy;
                }
            }
            repositoryTaskPicture.SaveChanges();
            return true;
        }

        public List<TaskReason> getTaskReasonByCommentTypeId(string CommentTypeId = "")
        {
            var repository = new Repository<TaskReason>(_context);

            List<TaskReason> resultEntity = new List<TaskReason>();
            // An empty string means no filter and returns every reason, inactive ones included. A
            // null argument is not treated as empty and goes to the filtered branch.
            if (CommentTypeId != "")
            {
                resultEntity = repository.GetQuery().Where(t => t.CommentTypeId == CommentTypeId && t.isActive == true).ToList();
            }
            else
            {
                resultEntity = repository.GetQuery().ToList();
            }

            return resultEntity;
        }


        /// <summary>
        /// Returns a key selector for the requested sort name, or null for any name not listed, so
        /// the caller must handle null. Because it is a Func rather than an Expression, ordering
        /// with it runs in memory. A task whose navigation along the chosen path is null would
        /// throw there.
        /// </summary>
        public Func<Task, Object> GetTaskDashboardByConditionOrder(Library.Datatables.DTParameters param)
        {
            Func<Task, Object> orderCriteria = null;
            if (param.SortOrder == "taskTypeName")
            {
                orderCriteria = item => item.taskType.taskTypeName;
            }
            else if (param.SortOrder == "insName")
            {
                orderCriteria = item => item.Insurers.InsName;
            }
            else if (param.SortOrder == "carRegis")
            {
                orderCriteria = item => item.CarInfo.carRegis;
            }
            else if (param.SortOrder == "taskProcessName")
            {
                orderCriteria = item => item.taskProcess.taskProcessName;
            }
            else if (param.SortOrder == "ownerName")
            {
                // Owners are sorted by first name only.
                orderCriteria = item => item.taskOwner.first_name;
            }
            else if (param.SortOrder == "ref1")
            {
                orderCriteria = item => item.Inspection.ispRef1;
            }
            else if (param.SortOrder == "ref2")
            {
                orderCriteria = item => item.Inspection.ispRef2;
            }
            return orderCriteria;
        }

        /// <summary>
        /// Returns null when the request has no order entries; otherwise one SortBy is added per
        /// entry. Column 16 maps to notifyStatus, column 4 to scheduleDate, and any other column to
        /// param.SortOrder. For example, an entry for column 4 whose direction text contains "DESC"
        /// becomes scheduleDate, Descending. The Contains check is case-sensitive, so any other
        /// text means Ascending.
        /// </summary>
        public SortingCriteria GetTaskDashboardBySortingCriteria(Library.Datatables.DTParameters param)
        {
            SortingCriteria sortingCriteria = null;
            //Sorting
            if (param.Order.Count() > 0)
            {
                sortingCriteria = new Library.SortingCriteria();
                foreach (var aOrder in param.Order)
                {
                    string sortOrder = param.SortOrder;
                    if (aOrder.Column == 16) sortOrder = "notifyStatus";
                    else if (aOrder.Column == 4) sortOrder = "scheduleDate";
                    sortingCriteria.Add(new Library.SortBy()
                    {
                        Name = sortOrder,
                        Direction = aOrder.Dir.ToString().Contains("DESC") ? Library.SortDirection.Descending : Library.SortDirection.Ascending
                    });
                }
            }
            return sortingCriteria;
        }

        /// <summary>
        /// Follows the same pattern as the dashboard version. Column 20 maps to IsHeavyDamage,
        /// column 8 to createDate and column 22 to IsCarAct, and any other column uses
        /// param.SortOrder.
        /// </summary>
        public SortingCriteria GetTaskSurveyBySortingCriteria(Library.Datatables.DTParameters param)
        {
            SortingCriteria sortingCriteria = null;
            //Sorting
            if (param.Order.Count() > 0)
            {
                sortingCriteria = new Library.SortingCriteria();
                foreach (var aOrder in param.Order)
                {
                    string sortOrder = param.SortOrder;
                    if (aOrder.Column == 20) sortOrder = "IsHeavyDamage";
                    else if (aOrder.Column == 8) sortOrder = "createDate";
                    else if (aOrder.Column == 22) sortOrder = "IsCarAct";
                    sortingCriteria.Add(new Library.SortBy()
                    {
                        Name = sortOrder,
                        Direction = aOrder.Dir.ToString().Contains("DESC") ? Library.SortDirection.Descending : Library.SortDirection.Ascending
                    });
                }
            }
            return sortingCriteria;
        }
    }
}
