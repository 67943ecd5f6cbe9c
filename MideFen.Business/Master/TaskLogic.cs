/*
 * Reads Task records for list, lookup and calendar views through Repository<Task> objects built on
 * the one MyContext the instance holds, so every query in the class shares that context. getTask
 * narrows the query by the caller's company and role, then by each search field that is set,
 * counts the matches, fills the paging numbers and returns one sorted page. GetCalendatTask
 * applies a smaller set of filters to the schedule date and returns every match without paging.
 * The constants hold the numeric process status codes and the string codes for comment, picture
 * and task types. Filters are only composed as IQueryable until Count or ToList runs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Intergration;
using log4net;
using uPLibrary.Networking.M2Mqtt.Messages;
using System.Globalization;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        public const string NEWID = "New ID";
    /// <summary>
    /// These status codes are compared with taskProcessId. StatusRejectTask and StatusSendTask are
    /// also matched against TaskProcessLogs, so a task can be found through an account's past
    /// action.
    /// </summary>
    public const int StatusOpenTask = 1001;
    public const int StatusAcceptTask = 1002;
    public const int StatusStartTask = 1003;
    public const int StatusArrive = 1004;
    public const int StatusSendTask = 1005;
    public const int StatusRejectImage = 1006;
    public const int StatusApproveImage = 1007;
    public const int StatusPolicyApprove = 1009;
    public const int StatusPolicyNotApprove = 1010;
    public const int StatusCancel = 1011;
    public const int StatusRejectTask = 1012;
    public const int StatusKeyData = 1013;
    public const int StatusInvoice = 2001;
    public const int StatusPay = 2002;
    public const int StatusAcceptJobInsurance = 1014;
    public const string CommentTypeEditShcedule = "1";
    public const string CommentTypeCancel = "2";
    public const string CommentTypeReassign = "3";
    public const string CalendarSectionNoAssign = "100";
    public const string CalendarSectionBike = "200";

    public const string PictureTypeAccessory = "PT01";
    public const string PictureTypeDocument = "PT02";
    public const string PictureTypeDamage = "PT03";
    public const string PictureTypePart = "PT04";
    public const string PictureTypeSignature = "PT05";
    public const string PictureTypeInspectionDocument = "PT06";
    public const string ClaimdiTraining = "IN0066";
    public const string ClaimdiTrainingName = "เคลมดิเทรนนิ่ง";

    /// <summary>
    /// Compared with auth.com_type_id to choose the insurer branch of the company filter in
    /// getTask.
    /// </summary>
    private const int com_type_insurer = 1001;
    public const string ReAssignCommentTypeId = "3";
    public const string ChangeScheduleCommentTypeId = "1";
    public const string ChangeBroadcastCommentTypeId = "7";
    public const string RemoveSurveyorCommentTypeId = "8";
    public const string EditDataCommentTypeId = "9";
    public const string TASK_TYPE_INS = "INS";
    public const string TASK_TYPE_FRS = "FRS";
    public const string TASK_TYPE_DRY = "DRY";
    public const string TASK_TYPE_CC = "CC";

    /// <summary>
    /// Every Repository created in this class uses this context. The parameterless constructor
    /// creates its own context.
    /// </summary>
    MyContext _context = null;
    CultureInfo ci = new CultureInfo("th-TH");

    MideFen.Intergration.SEICAPI _telnefenAPI = null;

    private string statusUploadPictureClaim = "8001";
    private string statusUploadPictureClaimText = "รอกรอกรายงาน";

        public TaskLogic()
        {
            _context = new MyContext();
        }
        /// <summary>
        /// Lets the caller pass in an existing context, so these queries share it with other work
        /// done on the same context.
        /// </summary>
        public TaskLogic(MyContext context)
        {
            _context = context;
        }
        public APITaskList getTask(Authentication auth, TaskLogicModel.TaskSearchModel searchModel, SortingCriteria sorting = null)
        {
            // When no sorting is given, results are ordered by notifyStatus and then by
            // scheduleDate, both ascending.
            if (sorting == null)
            {
                sorting = new SortingCriteria();
                sorting.Add(new SortBy()
                {
                Name = "notifyStatus",
                Direction = SortDirection.Ascending
                });
                
                sorting.Add(new SortBy()
                {
                Name = "scheduleDate",
                Direction = SortDirection.Ascending
                });
                
            }

            // A page or size of zero is replaced with page 1 and size 20.
            if (searchModel.page == 0)
            {
                searchModel.page = 1;
            }
            if (searchModel.size == 0)
            {
                searchModel.size = 20;
            }

        APITaskList o = new APITaskList();
        
        o.this_page = searchModel.page;
        o.page_size = searchModel.size;
        // previous_page never drops below 1.
        if(searchModel.page>1)
            o.previous_page = searchModel.page-1;
        else
            o.previous_page = 1;

        // PageIndex is zero-based, so page 3 becomes index 2.
        PagingCriteria paging = new PagingCriteria
        {
                PageIndex = (searchModel.page - 1),
                PageSize = searchModel.size,
        };

        Repository<Task> r = new Repository<Task>(_context);

        IQueryable<Task> query = r.GetQuery();
        // Non-admin callers see only tasks owned by or assigned to their company, or flagged
        // IsSendToClaimdiApp. An insurer company also sees tasks whose insId matches its first
        // subscribed insurer.
        if (auth != null && auth.Role.roleId != (int)MideFen.DataAccess.RoleConstant.ROLE.ADMIN)
        {
            if (auth.com_type_id == com_type_insurer)
            {
                CompanyLogic companyLogic = new CompanyLogic();
                Company com = companyLogic.GetCompanyById(auth.com_id);
                // Needs the company to have at least one subscribed insurer. With none, indexing
                // the empty list throws.
                String insId = com.subscribeInsurer.ToList()[0].insId;
                query = query.Where(t => t.taskOwner.com_id == auth.com_id
                                    || t.assignComId == auth.com_id
                                    || (t.IsSendToClaimdiApp ?? false)
                                    || t.insId == insId);
                InsurerLogic insurerLogic = new InsurerLogic();
                List<InsurerSubDepartment> insDepartment = insurerLogic.GetSubscribeInsurerDepartment(auth.dev_id);
                List<int> insurerDeptId = new List<int>();
                // Every role except OFFICEINSURER is further limited to tasks in the departments
                // subscribed for auth.dev_id, or tasks with no department.
                if (auth.Role.roleId != (int)MideFen.DataAccess.RoleConstant.ROLE.OFFICEINSURER)
                {
                    foreach (InsurerSubDepartment d in insDepartment)
                    {
                        insurerDeptId.Add(d.InsurerDepartmentId);
                    }             
                    query = query.Where(t => insurerDeptId.Contains(t.InsurerDepartmentId.Value) || !t.InsurerDepartmentId.HasValue);
                }
                // filter department insurer by searchModel
                if (!(String.IsNullOrEmpty(searchModel.InsureDepartmentId)))
                {
                    // int.Parse throws a FormatException if the text is not a whole number.
                    int insDeptId = int.Parse(searchModel.InsureDepartmentId);
                    query = query.Where(p => p.InsurerDepartmentId == insDeptId);
                }
            }
            else
            {
                query = query.Where(t => t.taskOwner.com_id == auth.com_id || t.assignComId == auth.com_id || (t.IsSendToClaimdiApp??false));
            }
        }
        if (!String.IsNullOrEmpty(searchModel.TaskId))
        {
            query = query.Where(t => t.taskId == searchModel.TaskId);
        }
        if (!String.IsNullOrEmpty(searchModel.DepartmentId))
        {
            query = query.Where(t => t.taskOwner.dev_id == searchModel.DepartmentId || (t.assignAcc != null && t.assignAcc.dev_id == searchModel.DepartmentId));
        }
        if (!String.IsNullOrEmpty(searchModel.InsurerId))
        {
            // Where the insurer is looked up depends on the task type. INS checks
            // Inspection.ispInsId, while FRS, DRY and CC check CarInfo.policyInsurerId. Any other
            // type, including none, accepts a match on either.
            if (searchModel.TaskTypeId == "INS")
            {
                query = query.Where(t => t.Inspection != null && t.Inspection.ispInsId == searchModel.InsurerId);
            }
            else if (searchModel.TaskTypeId == "FRS" || searchModel.TaskTypeId == "DRY" || searchModel.TaskTypeId == "CC")
            {
                query = query.Where(t => t.CarInfo != null && t.CarInfo.policyInsurerId == searchModel.InsurerId);
            }
            else
            {
                query = query.Where(t => (t.Inspection != null && t.Inspection.ispInsId == searchModel.InsurerId) || (t.CarInfo != null && t.CarInfo.policyInsurerId == searchModel.InsurerId));
            }
        }
        if (!String.IsNullOrEmpty(searchModel.TaskProcessId))
        {
            // Convert.ToInt32 throws on text that is not a number. The same applies to
            // NotTaskProcessId below.
            int id = Convert.ToInt32(searchModel.TaskProcessId);
            query = query.Where(t => t.taskProcess.taskProcessId == id);
        }
        if (!String.IsNullOrEmpty(searchModel.NotTaskProcessId))
        {
            int id = Convert.ToInt32(searchModel.NotTaskProcessId);
            query = query.Where(t => t.taskProcess.taskProcessId != id);
        }
        if (searchModel.TaskProcessIds != null && searchModel.TaskProcessIds.Count() > 0)
        {
            query = query.Where(t => searchModel.TaskProcessIds.Contains(t.taskProcessId));
            // When the status list includes StatusRejectTask and an account is given, this narrows
            // the whole result to tasks assigned to that account or rejected by it. The narrowing
            // applies to tasks of every status in the list, not only to rejected ones.
            if (searchModel.TaskProcessIds.Contains(StatusRejectTask)&& searchModel.AssignAccId!=Guid.Empty)
            {
                query = query.Where(t => t.assignAccId == searchModel.AssignAccId 
                    || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == StatusRejectTask).Count() > 0);

            }
        }
        if (!String.IsNullOrEmpty(searchModel.TaskTypeId))
        {
            query = query.Where(t => t.taskType.taskTypeId == searchModel.TaskTypeId);
        }
        if (searchModel.TaskTypeIds != null && searchModel.TaskTypeIds.Count() > 0)
        {
            query = query.Where(t => searchModel.TaskTypeIds.Contains(t.taskType.taskTypeId));
            
        }
        if (!String.IsNullOrEmpty(searchModel.StartDate) && !String.IsNullOrEmpty(searchModel.EndDate))
        {
            // ParseExact uses the thread's current culture, so the yyyy year is read in that
            // culture's calendar. The end date gets 23:59 added so the last day is included. Tasks
            // with no createDate also pass this filter.
            DateTime sDate = DateTime.ParseExact(searchModel.StartDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            DateTime eDate = DateTime.ParseExact(searchModel.EndDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            query = query.Where(t => (t.createDate >= sDate && t.createDate <= eDate) || (!t.createDate.HasValue));
        }
            // In bike mode a task matches if it is assigned to the account, if it is any bike
            // task, or if the account logged StatusSendTask on it. Otherwise the bike case is
            // dropped, and the account filter applies only when an account is set.
            if(searchModel.IsBikeIndy)
            {
                query = query.Where(t => t.assignAccId == searchModel.AssignAccId
                        || t.IsBike==true
                        || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == StatusSendTask).Count() > 0);

            }
            else
            {
                if (searchModel.AssignAccId != Guid.Empty)
                {
                    query = query.Where(t => t.assignAccId == searchModel.AssignAccId 
                        || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == StatusSendTask).Count() > 0);
                }
            }
            if (searchModel.Criteria != null)
            {
                // Returns only tasks whose last update, or their creation if they were never
                // updated, is later than Criteria.
                query = query.Where(t => (t.updateDate ?? t.createDate) > searchModel.Criteria.Value);
            }
            if (searchModel.HaveSchedule)
            {
                query = query.Where(t => t.scheduleDate != null);
            }
        // The total is counted on the filtered query before paging, so it covers all pages.
        o.total_record = query.Count();
        // With size 20 and page 3, a total of 50 gives 60 > 50, so next_page stays 3. A total of
        // 100 gives next_page 4.
        if (searchModel.size *searchModel.page > o.total_record)
            o.next_page = searchModel.page;
        else
            o.next_page = searchModel.page + 1;
        
            // Sorting is applied before paging, so each page is a slice of the sorted order.
            query = query.OrderBy(sorting).Page(paging);
            o.Tasks = query.ToList();

        return o;
    }

    /// <summary>
    /// Returns null when no task has this id.
    /// </summary>
    public Task GetTaskById(string TaskId)
    {
        Repository<Task> r = new Repository<Task>(_context);
        return r.Find(t => t.taskId == TaskId).FirstOrDefault();
    }

    /// <summary>
    /// Ids that have no matching task are simply absent from the result.
    /// </summary>
    public List<Task> GetTasksByIDs(List<string> taskIDs)
    {
        Repository<Task> r = new Repository<Task>(_context);
        return r.Find(t => taskIDs.Contains(t.taskId)).ToList();
    }

  
    /// <summary>
    /// Both the id and the type must match. The default type is compared exactly as passed.
    /// </summary>
    public Task GetTaskByIdType( string TaskId,string TaskTypeId="")
    {
        Repository<Task> r = new Repository<Task>(_context);
        return r.Find(t => t.taskId == TaskId && t.taskTypeId == TaskTypeId).FirstOrDefault();
    }

    /// <summary>
    /// Matches only when the task also belongs to the given insId. Returns null otherwise.
    /// </summary>
    public Task GetTaskById(string TaskId,string InsId)
    {
       
       Repository<Task> r = new Repository<Task>(_context);
       return r.Find(t => t.taskId == TaskId && t.insId == InsId).FirstOrDefault();
    }

    /// <summary>
    /// Unlike getTask, the company filter here ignores IsSendToClaimdiApp and has no insurer
    /// branch. The result is not paged.
    /// </summary>
    public List<Task> GetCalendatTask(Authentication auth, TaskLogicModel.TaskSearchModel searchModel)
    {
        Repository<Task> r = new Repository<Task>(_context);

        IQueryable<Task> query = r.GetQuery();
        if (auth != null && auth.Role.roleId != (int)MideFen.DataAccess.RoleConstant.ROLE.ADMIN)
        {
            query = query.Where(t => t.taskOwner.com_id == auth.com_id || t.assignComId == auth.com_id);
        }
        if (!String.IsNullOrEmpty(searchModel.DepartmentId))
        {
            query = query.Where(t => t.taskOwner.dev_id == searchModel.DepartmentId || (t.assignAcc != null && t.assignAcc.dev_id == searchModel.DepartmentId));
        }
        if (!String.IsNullOrEmpty(searchModel.TaskProcessId))
        {
            int id = Convert.ToInt32(searchModel.TaskProcessId);
            query = query.Where(t => t.taskProcess.taskProcessId == id);
        }
        if (searchModel.TaskProcessIds != null && searchModel.TaskProcessIds.Count() > 0)
        {
            query = query.Where(t => searchModel.TaskProcessIds.Contains(t.taskProcessId));
            // Unlike getTask, this restriction applies whether or not AssignAccId is set.
            if (searchModel.TaskProcessIds.Contains(StatusRejectTask))
            {
                query = query.Where(t => t.assignAccId == searchModel.AssignAccId || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == StatusRejectTask).Count() > 0);
            }
        }

        if (!String.IsNullOrEmpty(searchModel.TaskTypeId))
        {
            query = query.Where(t => t.taskType.taskTypeId == searchModel.TaskTypeId);
        }
        if (!String.IsNullOrEmpty(searchModel.StartDate) && !String.IsNullOrEmpty(searchModel.EndDate))
        {
            DateTime sDate = DateTime.ParseExact(searchModel.StartDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            DateTime eDate = DateTime.ParseExact(searchModel.EndDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // The date range is checked against scheduleDate, not createDate, so tasks without a
            // schedule are excluded.
            query = query.Where(t => t.scheduleDate >= sDate && t.scheduleDate <= eDate && t.scheduleDate != null);
        }
        if (searchModel.Criteria != null)
        {
            query = query.Where(t => (t.updateDate ?? t.createDate) > searchModel.Criteria.Value);
        }
        if (searchModel.HaveSchedule)
        {
            query = query.Where(t => t.scheduleDate != null);
        }

        // No OrderBy is applied, so the order of the result is not set here.
        return query.ToList();
    }

}
}
