/*
 * Part of TaskLogic that lists tasks for image approval, moves a task to another company, routes
 * task saves and picks sort keys. getViewTaskApproveImage builds one IQueryable over Task entities
 * through a Repository on the shared _context. It narrows the query by the caller's company and by
 * the search fields, counts the matches, then orders and pages them and relabels some statuses in
 * memory. The saveTask overloads dispatch on taskTypeId to saveTaskInspection or saveTaskNa; the
 * fuller overload then sends push notifications from the returned TaskActionModel.
 * GetTaskSurveyByConditionOrder maps a column name to an in-memory sort key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MideFen.Library;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library.Datatables;
using System.Data.Entity.Validation;
using System.Globalization;
using static MideFen.Business.Master.TaskLogicModel;

namespace MideFen.Business.Master 
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Returns one page of tasks plus paging metadata; every filter is composed on the query
        /// before any database call, so only the Count and the paged ToList reach the database.
        /// </summary>
        public APITaskList getViewTaskApproveImage(DataAccess.Object.Authentication auth, TaskSearchModel searchModel, Library.SortingCriteria sorting = null)
        {
            // With no sorting given, results are ordered by notifyStatus, then by scheduleDate,
            // both ascending.
            if (sorting == null)
            {
                sorting = new Library.SortingCriteria();
                sorting.Add(new Library.SortBy { Name = "notifyStatus", Direction = Library.SortDirection.Ascending });
                sorting.Add(new Library.SortBy { Name = "scheduleDate", Direction = Library.SortDirection.Ascending });
            }

            // A page or size of 0 means "not set", so the defaults are page 1 with 20 rows per
            // page.
            if (searchModel.page == 0)
            {
                searchModel.page = 1;
            }
            if (searchModel.size == 0)
            {
                searchModel.size = 20;
            }

            var taskResult = new DataAccess.Object.APITaskList();
            taskResult.this_page = searchModel.page;
            taskResult.page_size = searchModel.size;
            // previous_page never goes below 1: page 3 gives 2, and page 1 gives 1.
            if (searchModel.page > 1)
            {
                taskResult.previous_page = searchModel.page - 1;
            }
            else
            {
                taskResult.previous_page = 1;
            }          

            // PageIndex is zero-based while searchModel.page is one-based, so page 3 with size 20
            // gives PageIndex 2.
            PagingCriteria pgCri = new PagingCriteria
            {
                PageIndex = searchModel.page - 1,
                PageSize = searchModel.size
            };
            var taskRepos = new Repository<DataAccess.Entity.Task>(_context);
            IQueryable<DataAccess.Entity.Task> resultQuery = taskRepos.GetQuery();
            // Callers whose com_type_id is 1001 see only "INS" tasks, whatever their role.
            if (auth != null && auth.com_type_id == 1001)
            {
                resultQuery = resultQuery.Where(t => t.taskTypeId == "INS");
            }
            if (auth != null)
            {
                // Non-admin callers of company type 1001 are further limited to the insurers their
                // company subscribes to, but only when the stored company's own companyTypeId is
                // also 1001. An empty subscription list leaves no rows.
                if (auth.Role.roleId != (int)RoleConstant.ROLE.ADMIN)
                {
                    if (auth.com_type_id == 1001)
                    {
                        CompanyLogic companyLogic = new CompanyLogic(_context);
                        Company company = companyLogic.GetCompanyById(auth.com_id);
                        if (company.companyTypeId == 1001)
                        {
                            // The ids are copied to a List so Contains can be turned into a SQL IN
                            // over plain values.
                            List<string> insIDs = company.subscribeInsurer.Select(t => t.insId).ToList();
                            resultQuery = resultQuery.Where(t => insIDs.Contains(t.insId));
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(searchModel.TaskId))
            {
                resultQuery = resultQuery.Where(t => t.taskId == searchModel.TaskId);
            }
            if (!string.IsNullOrEmpty(searchModel.InsurerId))
            {
                resultQuery = resultQuery.Where(t => t.insId == searchModel.InsurerId);
            }
            // A single TaskProcessId takes precedence, and TaskProcessIds is ignored when it is
            // set. A non-numeric value makes Convert.ToInt32 throw, and this method does not catch
            // it.
            if (!string.IsNullOrEmpty(searchModel.TaskProcessId))
            {
                int taskProId = Convert.ToInt32(searchModel.TaskProcessId);
                resultQuery = resultQuery.Where(t => t.taskProcess.taskProcessId == taskProId);
            }
            else if (searchModel.TaskProcessIds != null && searchModel.TaskProcessIds.Count() > 0)
            {
                resultQuery = resultQuery.Where(t => searchModel.TaskProcessIds.Contains(t.taskProcessId));
            }
            if (!string.IsNullOrEmpty(searchModel.TaskTypeId))
            {
                resultQuery = resultQuery.Where(t => t.taskType.taskTypeId == searchModel.TaskTypeId);
            }
            // The date range applies only when both ends are given, in dd/MM/yyyy. The end date is
            // pushed to 23:59 so tasks scheduled on that day up to that minute are included. Tasks
            // with no scheduleDate always pass this filter.
            if (!string.IsNullOrEmpty(searchModel.StartDate) && !string.IsNullOrEmpty(searchModel.EndDate))
            {
                DateTime sDate = DateTime.ParseExact(searchModel.StartDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
                DateTime eDate = DateTime.ParseExact(searchModel.EndDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
                resultQuery = resultQuery.Where(t => (t.scheduleDate >= sDate && t.scheduleDate <= eDate) || t.scheduleDate == null);
            }
            // For bike users, a task matches if it is assigned to the account, is flagged IsBike,
            // or has a log entry by that account with status StatusSendTask.
            if (searchModel.IsBikeIndy)
            {
                resultQuery = resultQuery.Where(t => t.assignAccId == searchModel.AssignAccId || t.IsBike == true || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == StatusSendTask).Count() > 0);
            }
            else
            {
                // Otherwise the account filter applies only when AssignAccId is set. It matches
                // assigned tasks and tasks the account has sent.
                if (searchModel.AssignAccId != Guid.Empty)
                {
                    resultQuery = resultQuery.Where(t => t.assignAccId == searchModel.AssignAccId || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == TaskLogic.StatusSendTask).Count() > 0);
                }
            }
            if (searchModel.Criteria != null)
            {
                // Keeps tasks changed after Criteria, using createDate for tasks that were never
                // updated.
                resultQuery = resultQuery.Where(t => (t.updateDate ?? t.createDate) > searchModel.Criteria.Value);
            }

            if (searchModel.HaveSchedule)
            {
                resultQuery = resultQuery.Where(t => t.scheduleDate != null);
            }

            // The total is counted before ordering and paging, so it covers all filtered rows, not
            // just this page.
            taskResult.total_record = resultQuery.Count();
            // next_page stays on the current page when the rows up to this page exceed the total.
            // For example, size 20, page 2 and total 35 give 40 > 35, so next_page is 2; with a
            // total of 45 it becomes 3.
            if ((searchModel.size * searchModel.page) > taskResult.total_record)
            {
                taskResult.next_page = searchModel.page;
            }
            else
            {
                taskResult.next_page = searchModel.page + 1;
            }

            resultQuery = resultQuery.OrderBy(sorting).Page(pgCri);
            taskResult.Tasks = resultQuery.ToList();

            
            // Runs in memory on the loaded entities. Each task in one of the five working statuses
            // (accepted, started, arrived, sent or image rejected) gets the same fixed display
            // name on its taskProcess.
            taskResult.Tasks = taskResult.Tasks.Select(i =>
                {
                    if (i.taskProcessId == StatusAcceptTask || i.taskProcessId == StatusStartTask || i.taskProcessId == StatusArrive ||
                          i.taskProcessId == StatusSendTask || i.taskProcessId == StatusRejectImage) { i.taskProcess.taskProcessName = "กำลังดำเนินการ"; }
                    return i;
                }).ToList();

            return taskResult;
        }

        /// <summary>
        /// Sets assignComId on the task, stamps updateBy and updateDate, and saves. It returns
        /// Result false with a message when the task is missing or any step throws.
        /// </summary>
        public BaseResult<bool> transferTaskToCompany(string taskId,string comId,DataAccess.Object.Authentication authen)
        {
            BaseResult<bool> response = new BaseResult<bool>();

            // The user's full name is used for updateBy and in log lines. Without authentication
            // it is an empty string.
            string user = authen != null ? authen.first_name + " " + authen.last_name : "";

            try
            {
                var taskRepos = new Repository<Task>(_context);
                var task = taskRepos.GetQuery().Where(t => t.taskId == taskId).FirstOrDefault();
                if (task != null)
                {
                    // comId must be a GUID string; otherwise the Guid constructor throws and the
                    // general catch below reports the failure.
                    task.assignComId = new Guid(comId);
                    task.updateBy = user;
                    task.updateDate = DateTime.Now;

                    taskRepos.SaveChanges();
                    response.Result = true;

                }
                else
                {
                    response.Result = false;
                    response.Message = "Task Id not found !";
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException dbEx)
            {
                // Each entity that failed validation is logged with its type and state, followed
                // by every failing property and its message.
                foreach (DbEntityValidationResult validationResult in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:", validationResult.Entry.Entity.GetType().Name, validationResult.Entry.State));
                    foreach (DbValidationError err in validationResult.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"", err.PropertyName, err.ErrorMessage));
                    }
                }
                response.Result = false;
                response.Message = dbEx.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "transferTaskToCompany", user), dbEx);
            }
            catch (Exception ex)
            {
                response.Result = false;
                response.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "transferTaskToCompany", user), ex);
            }

            return response;
        }

        /// <summary>
        /// Validates the entity, checks cancel rights for company type 1001 callers and delegates
        /// the save by task type. When the result asks for it, it also sends push notifications and
        /// records manual assignment.
        /// </summary>
        public BaseResult<TaskActionModel> saveTask(Task obj, DataAccess.Object.Authentication authen, TaskComment mCommentSchedule = null, TaskComment mCommentCancel = null,TaskComment reassignComment = null,string insurerPrice = "",string insurerRateId = "" , TaskMailModel email = null , bool customPushNotify = false)
        {
            BaseResult<TaskActionModel> response = new BaseResult<TaskActionModel>();
            response.Result = new TaskActionModel();

            string user = authen != null ? authen.first_name : "";
            try
            {
                // A data-annotation failure returns at once with StatusCode "405" and the
                // validation message; nothing is saved.
                var validateResult = Library.DataAnnotation.ValidateEntity<Task>(obj);
                if (validateResult.HasError)
                {
                    response.StatusCode = "405";
                    response.Message = validateResult.HasErrorMessage;
                    return response;
                }

                if (authen != null)
                {
                    if (authen.com_type_id == 1001)
                    {
                        obj.IsSendToClaimdiApp = true;
                        // Company type 1001 callers may cancel only a task whose stored status is
                        // still StatusOpenTask. Any other status returns Success false with a
                        // fixed message and a Task holding only the id.
                        if (obj.taskProcessId == TaskLogic.StatusCancel)
                        {
                            DataAccess.Entity.Task storedTask = GetTaskById(obj.taskId);
                            if (storedTask.taskProcessId != StatusOpenTask)
                            {
                                response.Result.Task = new Task { taskId = obj.taskId };
                                response.Result.Success = false;
                                response.Message = "ไม่สามารถยกเลิกงานได้ เนื่องจากมีการดำเนินการไปแล้ว";
                                return response;
                            }
                        }
                    }
                }

                
                

                // "INS" tasks go to saveTaskInspection; every other type goes to saveTaskNa. The
                // response returned by the callee replaces the one built above.
                if (obj.taskTypeId == "INS")
                {
                    response = saveTaskInspection(obj, authen, mCommentSchedule, mCommentCancel,reassignComment, insurerPrice, insurerRateId, email);
                }
                else
                {
                    response = saveTaskNa(obj, authen, mCommentSchedule, mCommentCancel, reassignComment , customPushNotify, email);
                }

                if (response.Result.IsSendPush)
                {
                    try
                    {
                        Utility.FCMNotification push = new Utility.FCMNotification();
                        push.TotalAssign = response.Result.TotalAssign;
                        push.Badge = response.Result.TotalAssign;

                        // On a reassignment, the new assignee gets an AssignJob push for the saved
                        // task. Then obj's assignAccId is overwritten with OldAssignAccId so the
                        // previous assignee gets a ReAssignJob push; the caller's obj is changed
                        // as a side effect.
                        if (response.Result.PushType == Utility.FCMNotification.EPushType.ReAssignJob)
                        {
                            push.Push(response.Result.Task, Utility.FCMNotification.EPushType.AssignJob);


                            obj.assignAccId = response.Result.OldAssignAccId;
                            push.Push(obj, Utility.FCMNotification.EPushType.ReAssignJob);
                        }
                        else
                        {
                            push.Push(response.Result.Task, response.Result.PushType);
                        }

                        // For non-"INS" tasks assigned by hand, a comment with the place and the
                        // schedule (dd/MM/yyyy HH:mm) is saved, and IsAutoAssignClaim is cleared
                        // on the task.
                        if (response.Result.PushType == Utility.FCMNotification.EPushType.AssignJob && obj.taskTypeId != "INS")
                        {
                            TaskCommentLogic taskcmm = new TaskCommentLogic();
                            taskcmm.SaveTaskCommentManualAssign(response.Result.Task.taskId, response.Result.Task.schedulePlance.CheckStringNulltoString(""), response.Result.Task.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"), authen);
                            UpdateIsAutoAssignClaim(response.Result.Task.taskId, false);
                        }
                    }
                    catch(Exception ex)
                    {
                        // Push failures are only logged, so a saved task is still reported with
                        // its save result.
                        logger.Error(string.Format("Method = {0},User = {1}", "FCMNotification", user), ex);
                    }

                }
            }
            catch (Exception ex)
            {
                response.Result.Success = false;
                response.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "saveTask", user), ex);
            }
            return response;
        }

        /// <summary>
        /// Shorter save path with no validation, no cancel check and no push. Only "INS", "DRY" and
        /// "CC" are dispatched; any other type returns the empty default response.
        /// </summary>
        public BaseResult<TaskActionModel> saveTask(Task obj, DataAccess.Object.Authentication authen)
        {
            BaseResult<TaskActionModel> response = new BaseResult<TaskActionModel>();
            response.Result = new TaskActionModel();

            string user = authen != null ? authen.first_name : "";
            try
            {
                if (obj.taskTypeId == "INS")
                {
                    response = saveTaskInspection(obj, authen);
                }
                else if (obj.taskTypeId == "DRY" || obj.taskTypeId == "CC")
                {
                    response = saveTaskNa(obj, authen);
                }
            }
            catch (Exception ex)
            {
                response.Result.Success = false;
                response.Message = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "saveTaskStatus", user), ex);
            }
            return response;
        }

        /// <summary>
        /// Returns a key selector for the requested sort column, or null when the name is not
        /// listed. Being a Func rather than an Expression, any OrderBy using it runs in memory on
        /// IEnumerable.
        /// </summary>
        public Func<DataAccess.Entity.Task, object> GetTaskSurveyByConditionOrder(DTParameters param)
        {
            Func<DataAccess.Entity.Task, object> orderBy = null;

            if (param.SortOrder == "taskTypeName")
            {
                orderBy = item => item.taskType.taskTypeName;
            }
            else if (param.SortOrder == "InsName")
            {
                orderBy = item => item.Insurers.InsName;
            }
            else if(param.SortOrder == "CarRegis")
            {
                orderBy = item => item.CarInfo.carRegis;
            }
            else if (param.SortOrder == "taskProcessName")
            {
                orderBy = item => item.taskProcess.taskProcessName;
            }
            else if (param.SortOrder == "taskOwnerName")
            {
                // Sorting by owner uses the first and last names joined by a space, so tasks are
                // ordered by first name first.
                orderBy = item => item.taskOwner.first_name + " " + item.taskOwner.last_name;
            }
            else if (param.SortOrder == "DepName")
            {
                orderBy = item => item.assignAcc.Dept.deptName;
            }
            else if (param.SortOrder == "policyClaimNo")
            {
                orderBy = item => item.CarInfo.policyClaimNo;
            }

            return orderBy;
        }
    }
}
