/*
 * Builds report data for tasks, companies, departments, dashboards and KPIs, with every query
 * going through one MyContext held by the instance. Most list reports pass search-model fields
 * straight to a stored procedure and turn the result into a list. On an exception they log it and
 * return the empty list they started with. The LINQ reports (task paging, monitor, KPI) add
 * filters to a Task query one by one and count or group it in the database. They then fill per-day
 * series in memory, so each series has one entry for every day of the requested range. The
 * dashboard methods turn procedure rows into ChartItem series and display rows through two private
 * transform helpers, and the three CEO task loaders take their date windows from
 * GetStartDateEndDateByRangeType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Data.Entity;
using System.Data.SqlClient;
using log4net;
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using MideFen.Library.Datatables;
using Newtonsoft.Json;
using MideFen.DataAccess.SurveyorPointObject;
using Task = System.Threading.Tasks.Task;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Holds no state except the context and the static logger, so the repositories each method
    /// builds all read through the same context instance.
    /// </summary>
    public class ReportLogic
    {
        /// <summary>
        /// One static log4net logger for the class. Each catch block below writes a "Method = name"
        /// label and the exception to it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(ReportLogic));

        #region
        /// <summary>
        /// Set by one of the two constructors and then read by every method. Nothing in this class
        /// replaces it or disposes it.
        /// </summary>
        private MyContext _context = null;

        /// <summary>
        /// Creates a context of its own, used only by this instance.
        /// </summary>
        public ReportLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Keeps the caller's context, so these reports share it, and anything it has loaded, with
        /// the caller's other work. The argument is stored as given, with no null check.
        /// </summary>
        public ReportLogic(MyContext context)
        {
            this._context = context;
        }
        #endregion

        /// <summary>
        /// Passes the five search fields to Proc_GetTaskDetailReport exactly as given. The date
        /// fields stay strings and are not parsed or checked here.
        /// </summary>
        public List<TaskReport> getTaskReportList(TaskReportLogicModel.TaskReportSearchModel searchModel)
        {
            var query = new List<TaskReport>();

            try
            {
                // On failure the error is logged and an empty list is returned, so callers cannot
                // tell a failure from an empty result.
                query = _context.Proc_GetTaskDetailReport(searchModel.InsurerId, searchModel.TaskTypeId, searchModel.TaskProcessId, searchModel.StartDate, searchModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getTaskReportList"), ex);
            }

            return query;
        }

        #region "Get Task"
        /// <summary>
        /// Returns one page of tasks that reached the send-task process (StatusSendTask), newest
        /// first. The response also carries the page numbers and the total a client needs to build
        /// paging links. Filters are added only for search fields that are set, and the count and
        /// the page are both taken from the same filtered query.
        /// </summary>
        public APITaskList getTaskReport(Authentication auth, TaskLogicModel.TaskSearchModel searchModel)
        {
            // A page or size of 0 means unset and falls back to page 1 with 20 rows. Negative
            // values pass through unchanged.
            if (searchModel.page == 0)
            {
                searchModel.page = 1;
            }
            if (searchModel.size == 0)
            {
                searchModel.size = 20;
            }
            // The page and size echoed back are the values after the defaults above, so a request
            // with 0 gets back 1 and 20.
            APITaskList data = new APITaskList();
            data.this_page = searchModel.page;
            data.page_size = searchModel.size;

            // previous_page never drops below 1, so on page 1 it points back at page 1.
            if (searchModel.page > 1)
            {
                data.previous_page = searchModel.page - 1;
            }
            else
            {
                data.previous_page = 1;
            }

            MideFen.Library.PagingCriteria pagingCriteria = new MideFen.Library.PagingCriteria() { PageIndex = searchModel.page - 1, PageSize = searchModel.size };
            // The repository wraps the shared context, so this query sees the same connection and
            // tracked entities as the rest of the instance.
            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Task>(_context);

            var iquery = repo.GetQuery();
            // Keeps only tasks that have a process log with id 1005. A task with several 1005 logs
            // appears once per log, so it can show up more than once and be counted more than once
            // in total_record.
            iquery = iquery.SelectMany(t => t.TaskProcessLogs.Where(tpl => tpl.taskProcessId == TaskLogic.StatusSendTask), (task, taskpl) => task);

            // Any role name that contains "admin" skips the company filter. Every other role sees
            // only tasks owned by, or assigned to, its own company.
            if (auth != null && auth.Role.roleName.ToLower().IndexOf("admin") < 0)
            {
                iquery = iquery.Where(t => t.taskOwner.com_id == auth.com_id || t.assignComId == auth.com_id);
            }
            // Each optional text filter below runs only when its field is non-empty. An empty
            // string and null both mean no filter.
            if (!string.IsNullOrEmpty(searchModel.TaskId))
            {
                iquery = iquery.Where(t => t.taskId == searchModel.TaskId);
            }
            if (!string.IsNullOrEmpty(searchModel.DepartmentId))
            {
                // DepartmentId is matched against the owner's department, not the assignee's.
                iquery = iquery.Where(t => t.taskOwner.dev_id == searchModel.DepartmentId);
            }
            if (!string.IsNullOrEmpty(searchModel.InsurerId))
            {
                iquery = iquery.Where(t => t.insId == searchModel.InsurerId);
            }
            if (!string.IsNullOrEmpty(searchModel.TaskProcessId))
            {
                // Convert.ToInt32 throws on text that is not a number.
                int _taskProcessId = Convert.ToInt32(searchModel.TaskProcessId);
                // This tests the process set on the task itself. The StatusSendTask test above
                // looks at the task's logs instead, so both conditions must hold.
                iquery = iquery.Where(t => t.taskProcess.taskProcessId == _taskProcessId);
            }
            if (!string.IsNullOrEmpty(searchModel.TaskTypeId))
            {
                iquery = iquery.Where(t => t.taskType.taskTypeId == searchModel.TaskTypeId);
            }
            // Both dates must be given. When only one is set, no date filter is applied.
            // ParseExact throws when a date does not follow "dd/MM/yyyy".
            if (!string.IsNullOrEmpty(searchModel.StartDate) && !string.IsNullOrEmpty(searchModel.EndDate))
            {
                DateTime sDate = DateTime.ParseExact(searchModel.StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                // Adding " 23:59" makes the end day inclusive up to its last minute. Entries
                // stamped in the final 59 seconds of the day still fall outside the range.
                DateTime eDate = DateTime.ParseExact(searchModel.EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                iquery = iquery.Where(t => t.createDate >= sDate && t.createDate <= eDate);
            }
            // Guid.Empty means no account was chosen, and then no account filter is added.
            if (searchModel.AssignAccId != Guid.Empty)
            {
                // The account matches when it is the assignee, the owner, or the author of a
                // process log with id 1005.
                iquery = iquery.Where(t => t.assignAccId == searchModel.AssignAccId
                                           || t.taskOwnerId == searchModel.AssignAccId
                                           || t.TaskProcessLogs.Where(p => p.accId == searchModel.AssignAccId && p.taskProcessId == TaskLogic.StatusSendTask).Count() > 0);
            }

            data.total_record = iquery.Count();

            // next_page stays on the current page once this page reaches the total. Example: size
            // 20, page 3, total 55. Then 60 > 55, so next_page is 3.
            if ((searchModel.size * searchModel.page) > data.total_record)
            {
                data.next_page = searchModel.page;
            }
            else
            {
                // When size times page equals the total exactly, next_page still moves on.
                // Example: size 20, page 2, total 40. Then 40 > 40 is false, so next_page is 3, a
                // page that holds no rows.
                data.next_page = searchModel.page + 1;
            }
            // Paging comes after the count, so total_record covers all filtered rows, not just one
            // page. PageIndex is zero-based, which is why it was set to page - 1.
            iquery = iquery.OrderByDescending(t => t.createDate).Page(pagingCriteria);

            // The ordered, paged query runs here, and only these rows are loaded.
            data.Tasks = iquery.ToList();

            return data;
        }

        /// <summary>
        /// An empty task_id adds no filter, so every task is returned, oldest first. Only Tasks is
        /// set, and the paging fields keep their default values.
        /// </summary>
        public APITaskList getTaskByTaskId(string task_id)
        {
            var response = new APITaskList();

            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Task>(_context);

            var query = repo.GetQuery();

            if (!string.IsNullOrEmpty(task_id))
            {
                query = query.Where(t => t.taskId == task_id);
            }

            query = query.OrderBy(t => t.createDate);

            response.Tasks = query.ToList();
            return response;
        }

        /// <summary>
        /// Returns the text of the comment at position rownum among the task's comments. All
        /// matching comments are loaded first, and the position is then picked in memory.
        /// </summary>
        public string getTaskCommentByTaskId(string task_id, int rownum)
        {
            var response = "";

            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.TaskComment>(_context);

            var query = repo.GetQuery();

            // With an empty task_id, rownum indexes into every comment in the table, ordered by
            // createDate.
            if (!string.IsNullOrEmpty(task_id))
            {
                query = query.Where(t => t.task_Id == task_id);
            }

            query = query.OrderBy(t => t.createDate);

            // values2 is in memory, so the index check below uses its real Count. Example: three
            // comments allow rownum 0, 1 and 2, and rownum 3 returns "".
            var values2 = query.ToList();

            // A rownum past the end returns "". rownum counts from 0 over comments sorted by
            // createDate. A negative rownum fails on the index.
            if (rownum <= (values2.Count - 1))
            {
                response = values2[rownum].commentDesc;
            }
            return response;
        }
        #endregion

        #region "Inspection"

        /// <summary>
        /// Works like getTaskReportList but passes TaskId and no task type. An exception is logged
        /// and the empty list is returned.
        /// </summary>
        public List<TaskInspectionReport> getTaskInspectionReportList(TaskReportLogicModel.TaskReportSearchModel searchModel)
        {
            var query = new List<MideFen.DataAccess.Entity.TaskInspectionReport>();

            try
            {
                query = _context.Proc_Report_GetTask_Inspection(
                    searchModel.InsurerId,
                    searchModel.TaskProcessId,
                    searchModel.StartDate,
                    searchModel.EndDate,
                    searchModel.TaskId
                ).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getTaskInspectionReportList"), ex);
            }

            return query;
        }

        #endregion

        /// <summary>
        /// Builds a grid of assignees by day for the caller's company, giving the total and
        /// finished task counts for each cell. The database does the grouping, and the loops below
        /// stretch each assignee's rows to cover every day of the range. There is no try/catch, so
        /// a parse error or a database error reaches the caller.
        /// </summary>
        public MonitorTaskReport GetMonitorTask(Authentication auth, string deptId, string startDate, string endDate)
        {
            var response = new MonitorTaskReport();

            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Task>(_context);

            
            // Only tasks with an assignee in the caller's company are counted. auth must not be
            // null.
            var query = repo.GetQuery().Where(t => t.assignAcc != null && t.assignAcc.com_id == auth.com_id);

            // These process ids count as finished in FinishTask. Any other id counts toward
            // TotalTask only.
            int[] FinishTaskStatus = { TaskLogic.StatusApproveImage, TaskLogic.StatusPolicyApprove, TaskLogic.StatusPolicyNotApprove, TaskLogic.StatusCancel, TaskLogic.StatusInvoice, TaskLogic.StatusPay };
            // The date filter uses the same 23:59 end-of-day rule as getTaskReport and applies
            // only when both dates are present.
            if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
            {
                DateTime sDate = DateTime.ParseExact(startDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                DateTime eDate = DateTime.ParseExact(endDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                query = query.Where(t => t.createDate >= sDate && t.createDate <= eDate);
            }
            // deptId matches when either the owner's or the assignee's department equals it. The
            // null check keeps tasks without an assignee from being tested on assignAcc.
            if (!string.IsNullOrEmpty(deptId))
            {
                query = query.Where(t => t.taskOwner.dev_id == deptId || (t.assignAcc != null && t.assignAcc.dev_id == deptId));
            }
            var queryMonitor = query;
            // Rows are grouped per assignee per calendar day. TruncateTime drops the time part so
            // that all tasks from one day fall into one group.
            var monitorTaskReport = queryMonitor
                                .GroupBy(s => new
                                {
                                    assignAccId = s.assignAccId,
                                    first_name = s.assignAcc.first_name,
                                    last_name = s.assignAcc.last_name,
                                    deptName = s.assignAcc.Dept.deptName,
                                    createDate = DbFunctions.TruncateTime(s.createDate)
                                })
                                .Select(s => new
                                {
                                    AccId = s.Key.assignAccId,
                                    FirstName = s.Key.first_name,
                                    LastName = s.Key.last_name,
                                    CreateDate = s.Key.createDate,
                                    DeptName = s.Key.deptName,
                                    TotalTask = s.Count(),
                                    FinishTask = s.Sum(ss => FinishTaskStatus.Contains(ss.taskProcessId) ? 1 : 0)
                                })
                                .OrderBy(o => o.FirstName)
                                .ThenBy(o => o.LastName);

            // The grouped query runs once here. Every later lookup searches this in-memory list
            // and goes back to the database no more.
            var monitorTaskReport2 = monitorTaskReport.ToList();

            // These parse the raw strings again, outside the null check above, so empty startDate
            // or endDate throws here. The loop fills in every day from start to end, both ends
            // included.
            DateTime start = DateTime.ParseExact(startDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            DateTime end = DateTime.ParseExact(endDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);

            // One date is added per day, both ends included. Example: a start one day before the
            // end adds two dates. An end before the start adds none, and every item then gets
            // empty series.
            for (; start <= end; start = start.AddDays(1))
            {
                response.CreateDate.Add(start);
            }

            // Distinct compares the four anonymous fields by value, so an account's many daily
            // rows collapse into one entry for each distinct set of id, names and department.
            var datalist = monitorTaskReport2.Select(s => new
            {
                AccId = s.AccId,
                FirstName = s.FirstName,
                LastName = s.LastName,
                DeptName = s.DeptName
            }).ToList().Distinct().ToList();

            foreach (var data in datalist)
            {
                var itemTaskReport = new MonitorTaskItemReport();
                itemTaskReport.AccId = data.AccId;
                itemTaskReport.FirstName = data.FirstName;
                itemTaskReport.LastName = data.LastName;
                itemTaskReport.DeptName = data.DeptName;
                // Each item gets new lists, so the series of one assignee are never shared with
                // another.
                itemTaskReport.CreateDate = new List<DateTime>();
                itemTaskReport.TotalTask = new List<int>();
                itemTaskReport.FinishTask = new List<int>();

                foreach (var createDate in response.CreateDate)
                {
                    // Every day in the range gets one value, and days with no tasks get 0. So
                    // TotalTask and FinishTask always have the same length as CreateDate.
                    var monitortask = monitorTaskReport2.Where(t => t.AccId == itemTaskReport.AccId && t.CreateDate.Value == createDate).FirstOrDefault();

                    // The item's CreateDate list copies response.CreateDate day by day. The index
                    // of a day in the response dates is its index in this item's series.
                    itemTaskReport.CreateDate.Add(createDate);
                    if (monitortask != null)
                    {
                        itemTaskReport.TotalTask.Add(monitortask.TotalTask);
                        itemTaskReport.FinishTask.Add(monitortask.FinishTask);
                    }
                    else
                    {
                        itemTaskReport.TotalTask.Add(0);
                        itemTaskReport.FinishTask.Add(0);
                    }

                }

                // Items keep the FirstName-then-LastName order of the grouped query, because
                // Distinct and the loop keep the first-seen order.
                response.MonitorTaskItemReports.Add(itemTaskReport);
            }
            return response;
        }

        #region "Insurance Payment"

        /// <summary>
        /// Passes insurer, company, department, assignee and both date strings to
        /// Proc_Report_InsurancePayment unchanged. On an exception it logs and returns the empty
        /// list.
        /// </summary>
        public List<InsPaymentReport> getInsurancePaymentReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<MideFen.DataAccess.Entity.InsPaymentReport>();

            try
            {
                query = _context.Proc_Report_InsurancePayment(sModel.InsurerId, sModel.ComId, sModel.DepartmentId, sModel.AssignAccId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getInsurancePaymentReportList"), ex);
            }

            return query;
        }

        #endregion

        /// <summary>
        /// Returns the companies whose comId equals the argument, which is at most the rows holding
        /// that id. isActive null keeps active and inactive rows alike.
        /// </summary>
        public List<Company> getCompanyList(Guid comId, bool? isActive = null)
        {
            var values = new List<MideFen.DataAccess.Entity.Company>();

            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Company>(_context);
            var query = repo.GetQuery().Where(t => t.comId == comId);

            if (isActive != null)
            {
                query = query.Where(t => t.isActive == isActive);
            }

            values = query.ToList();
            return values;
        }

        /// <summary>
        /// Every filter is optional, so with all arguments null or empty this returns every
        /// department.
        /// </summary>
        public List<Department> getDepartmentList(string comId, string deptId = null, bool? isActive = null)
        {
            var values = new List<MideFen.DataAccess.Entity.Department>();

            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Department>(_context);

            var query = repo.GetQuery();
            if (!string.IsNullOrEmpty(comId))
            {
                // comId arrives as text, and Guid.Parse throws when it is not a valid Guid.
                Guid comid = Guid.Parse(comId);
                query = query.Where(t => t.company.comId == comid);
            }
            if (!string.IsNullOrEmpty(deptId))
            {
                query = query.Where(t => t.deptId == deptId);
            }
            if (isActive != null)
            {
                query = query.Where(t => t.isActive == isActive);
            }

            values = query.ToList();
            return values;
        }

        /// <summary>
        /// Passes the insurer and the two date strings to the count procedure. An exception is
        /// logged, and the empty list is returned.
        /// </summary>
        public List<InsCountTaskReport> getInsCountReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<InsCountTaskReport>();

            try
            {
                query = _context.Proc_Report_GetCountTask_Inspection(sModel.InsurerId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getInsCountReportList"), ex);
            }

            return query;
        }

        /// <summary>
        /// Runs the sum-amount procedure with the same inputs as getInsCountReportList and returns
        /// the same row type.
        /// </summary>
        public List<InsCountTaskReport> getInsSumAmtReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<InsCountTaskReport>();

            try
            {
                query = _context.Proc_Report_GetSumAmountTask_Inspection(sModel.InsurerId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                // This log text names getInsCountReportList, not this method.
                logger.Error(string.Format("Method = {0}", "getInsCountReportList"), ex);
            }

            return query;
        }

        #region "Dashboard Report"
        /// <summary>
        /// The three dashboard procedures run with the same searchType. When one of them throws,
        /// the lists already assigned stay set and the rest keep whatever DashboardReportOverview
        /// gave them.
        /// </summary>
        public DashboardReportOverview getDashboardReportOverview(string searchType = "1")
        {
            var overview = new DashboardReportOverview();

            try
            {

                var tasks = _context.Proc_ReportDashboard(searchType);
                var surveyor = _context.Proc_ReportDashboard_Surveyor(searchType);
                var jobProvice = _context.Proc_ReportDashboard_JobProvice(searchType);

                overview.Tasks = tasks.ToList();
                overview.Surveyor = surveyor.ToList();
                overview.JobProvice = jobProvice.ToList();

            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "DashboardReportOverview"), ex);
            }

            return overview;
        }

        /// <summary>
        /// Fills the province list with ISP and Claim figures taken from the job-by-province
        /// procedure. There is no try/catch, so any error reaches the caller.
        /// </summary>
        public List<MapReportSurveyor> getMapReportSurveyor(string searchType = "1")
        {
            var jobProvice = _context.Proc_ReportDashboard_JobProvice(searchType).ToList();

            // options holds the full province list from Proc_ReportSurveyor_Provice. Rows that
            // jobProvice does not name keep the values that procedure returned.
            var options = _context.Proc_ReportSurveyor_Provice().ToList();

            // province_code from jobProvice goes through ToString before the compare, so a numeric
            // code matches its text form in options.
            foreach (var data in jobProvice)
            {
                // Find returns null when a province code from jobProvice has no match in options,
                // and the next line then throws. The options list is returned with ISP and Claim
                // filled in for matched provinces only.
                var item = options.Find(t => t.province_code == data.province_code.ToString());
                item.ISP = data.ISP;
                item.Claim = data.Claim;

            }

            return options;

        }

        /// <summary>
        /// Builds per-day chart series for the DRY, FRS and INS task types and their overviews,
        /// then the task and surveyor detail tables, all from three procedures run with the same
        /// four filters. A failure partway leaves the response filled up to that point.
        /// </summary>
        public ChartType GetDashboardReport(Guid comId, string insId, string startDate, string endDate)
        {
            var response = new ChartType();

            try
            {

                // The chart rows are loaded into memory once, and the loop below searches them one
                // day at a time.
                var dataA = _context.GetDashboardReport(comId, insId, startDate, endDate);
                var dataB = dataA.ToList();

                // DateTime.Parse uses the current culture, unlike the exact "dd/MM/yyyy" parsing
                // used elsewhere.
                DateTime sDate = DateTime.Parse(startDate);
                DateTime eDate = DateTime.Parse(endDate);
                // One entry is added to every series for each day from sDate to eDate, both
                // included. An end before the start leaves all series empty.
                for (; sDate <= eDate; sDate = sDate.AddDays(1))
                {
                    // Dates are compared as "dd/MM/yyyy" text, so each day matches no matter its
                    // time. SingleOrDefault throws if the procedure returns two rows for the same
                    // day. Days without a row get zeros in every series, so all the series stay
                    // the same length.
                    var dayRow = dataB.Where(t => t.CreateDate.ToString("dd/MM/yyyy") == sDate.ToString("dd/MM/yyyy")).SingleOrDefault();
                    if (dayRow != null)
                    {
                        // Taken from the row's own date and formatted the same way as the else
                        // branch, so labels have one form whether or not the day had data.
                        string chartDate = dayRow.CreateDate.ToString("dd/MM/yyyy");

                        response.ChartAllTaskDRY.Add(new ChartItem() { Date = chartDate, Total = dayRow.AlltaskDRY });
                        response.ChartAllTaskFRS.Add(new ChartItem() { Date = chartDate, Total = dayRow.AlltaskFRS });
                        response.ChartAllTaskINS.Add(new ChartItem() { Date = chartDate, Total = dayRow.AlltaskINS });
                        response.ChartApprovedTaskDRY.Add(new ChartItem() { Date = chartDate, Total = dayRow.ApprovedDRY });
                        response.ChartApprovedTaskFRS.Add(new ChartItem() { Date = chartDate, Total = dayRow.ApprovedFRS });
                        response.ChartApprovedTaskINS.Add(new ChartItem() { Date = chartDate, Total = dayRow.ApprovedINS });
                        response.ChartCancelledTaskDRY.Add(new ChartItem() { Date = chartDate, Total = dayRow.CancelledDRY });
                        response.ChartCancelledTaskFRS.Add(new ChartItem() { Date = chartDate, Total = dayRow.CancelledFRS });
                        response.ChartCancelledTaskINS.Add(new ChartItem() { Date = chartDate, Total = dayRow.CancelledINS });
                        response.ChartSurveyorDRY.Add(new ChartItem() { Date = chartDate, Total = dayRow.SurveyorDRY });
                        response.ChartSurveyorFRS.Add(new ChartItem() { Date = chartDate, Total = dayRow.SurveyorFRS });
                        response.ChartSurveyorINS.Add(new ChartItem() { Date = chartDate, Total = dayRow.SurveyorINS });

                        // Each overview value adds the three task types for the day. Example: 2
                        // DRY, 3 FRS and 1 INS give 6.
                        response.ChartOverviewAllTask.Add(new ChartItem() { Date = chartDate, Total = (dayRow.AlltaskDRY + dayRow.AlltaskFRS + dayRow.AlltaskINS) });
                        response.ChartOverviewApprovedTask.Add(new ChartItem() { Date = chartDate, Total = (dayRow.ApprovedDRY + dayRow.ApprovedFRS + dayRow.ApprovedINS) });
                        response.ChartOverviewCancelledTask.Add(new ChartItem() { Date = chartDate, Total = (dayRow.CancelledDRY + dayRow.CancelledFRS + dayRow.CancelledINS) });
                        response.ChartOverviewSurveyor.Add(new ChartItem() { Date = chartDate, Total = (dayRow.SurveyorDRY + dayRow.SurveyorFRS + dayRow.SurveyorINS) });
                    }
                    else
                    {
                        string chartDate = sDate.ToString("dd/MM/yyyy");
                        response.ChartAllTaskDRY.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartAllTaskFRS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartAllTaskINS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartApprovedTaskDRY.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartApprovedTaskFRS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartApprovedTaskINS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartCancelledTaskDRY.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartCancelledTaskFRS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartCancelledTaskINS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartSurveyorDRY.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartSurveyorFRS.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartSurveyorINS.Add(new ChartItem() { Date = chartDate, Total = 0 });

                        response.ChartOverviewAllTask.Add(new ChartItem() { Date = chartDate, Total = (0 + 0 + 0) });
                        response.ChartOverviewApprovedTask.Add(new ChartItem() { Date = chartDate, Total = (0 + 0 + 0) });
                        response.ChartOverviewCancelledTask.Add(new ChartItem() { Date = chartDate, Total = (0 + 0 + 0) });
                        response.ChartOverviewSurveyor.Add(new ChartItem() { Date = chartDate, Total = (0 + 0 + 0) });
                    }
                }

                // The second procedure returns one row per task. Every detail list below is
                // filtered from this one in-memory list and not queried again.
                var dataB2 = _context.GetDashboardTaskReport(comId, insId, startDate, endDate);
                var data = dataB2.ToList();

                response.DataAllTaskDRY = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "DRY").ToList());
                response.DataAllTaskFRS = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "FRS").ToList());
                response.DataAllTaskINS = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "INS").ToList());
                // Approved and cancelled rows are chosen by TaskProcessId equal to
                // StatusApproveImage or StatusCancel, the same ids that
                // TransfromDashboardReportTask uses to fill ApproveDate and CancelDate.
                response.DataApprovedDRY = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "DRY" && t.TaskProcessId == TaskLogic.StatusApproveImage).ToList());
                response.DataApprovedFRS = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "FRS" && t.TaskProcessId == TaskLogic.StatusApproveImage).ToList());
                response.DataApprovedINS = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "INS" && t.TaskProcessId == TaskLogic.StatusApproveImage).ToList());
                response.DataCancelledDRY = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "DRY" && t.TaskProcessId == TaskLogic.StatusCancel).ToList());
                response.DataCancelledFRS = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "FRS" && t.TaskProcessId == TaskLogic.StatusCancel).ToList());
                response.DataCancelledINS = TransfromDashboardReportTask(data.Where(t => t.TaskTypeId == "INS" && t.TaskProcessId == TaskLogic.StatusCancel).ToList());

                // The overview "all task" list takes process id 1001 only, not every row. Ids 1007
                // and 1011 are read as approved and cancelled.
                response.DataOverviewAllTask = TransfromDashboardReportTask(data.Where(t => t.TaskProcessId == TaskLogic.StatusOpenTask).ToList());
                response.DataOverviewApproved = TransfromDashboardReportTask(data.Where(t => t.TaskProcessId == TaskLogic.StatusApproveImage).ToList());
                response.DataOverviewCancelled = TransfromDashboardReportTask(data.Where(t => t.TaskProcessId == TaskLogic.StatusCancel).ToList());

                // Surveyor rows come from a third procedure run with the same filters.
                var datasurveyor = _context.GetDashboardSurveyorReport(comId, insId, startDate, endDate);
                var surveyorData = datasurveyor.ToList();

                // The overview list holds surveyor rows of every task type, and the three lists
                // below split the same rows by TaskTypeId.
                response.DataSurveyorOverview = TransfromDashboardSurveyorReport(surveyorData);

                response.DataSurveyorDRY = TransfromDashboardSurveyorReport(surveyorData.Where(t => t.TaskTypeId == "DRY").ToList());
                response.DataSurveyorINS = TransfromDashboardSurveyorReport(surveyorData.Where(t => t.TaskTypeId == "INS").ToList());
                response.DataSurveyorFRS = TransfromDashboardSurveyorReport(surveyorData.Where(t => t.TaskTypeId == "FRS").ToList());

            }
            catch (System.Exception ex)
            {
                // This log text names a different method, so log searches under GetDashboardReport
                // will not find this entry.
                logger.Error(string.Format("Method = {0}", "getInsCountReportList"), ex);
            }

            return response;
        }

        /// <summary>
        /// Counts the rows of ceoTaskData for each day from startDate to endDate, in memory. The
        /// list must be non-null, because Where is called on it inside the loop and the catch then
        /// logs the failure.
        /// </summary>
        public CeoDashboardReportChartType GetCeoDashboardReportChartType(string insId, List<CEOTaskDashboardReport> ceoTaskData, DateTime startDate, DateTime endDate)
        {
            var response = new CeoDashboardReportChartType();

            try
            {
                // startDate is a value-type parameter, so moving it forward here does not change
                // the caller's value.
                for (; startDate <= endDate; startDate = startDate.AddDays(1))
                {
                    // Comparing "dd/MM/yyyy" text ignores the time of day. A row whose CreateDate
                    // is null makes .Value throw, and the catch logs it and returns the series
                    // built so far.
                    var data = ceoTaskData.Where(t => t.CreateDate.Value.ToString("dd/MM/yyyy") == startDate.ToString("dd/MM/yyyy")).ToList();
                    // Where().ToList() never returns null, so the else branch never runs. A day
                    // with no data still gets 0 through the Count calls.
                    if (data != null)
                    {
                        string chartDate = startDate.ToString("dd/MM/yyyy");
                        int inspectionCount = 0;
                        int claimCount = 0;

                        // insId narrows only the claim and inspection counts. ChartAllTask below
                        // still counts every row of the day, whatever its insurer.
                        if (!string.IsNullOrEmpty(insId))
                        {
                            inspectionCount = data.Count(t => t.TaskTypeId == "INS" && t.InsId == insId);
                            // Any task type other than "INS" counts as a claim, and "INS" counts
                            // as an inspection.
                            claimCount = data.Count(t => t.TaskTypeId != "INS" && t.InsId == insId);
                        }
                        else
                        {
                            inspectionCount = data.Count(t => t.TaskTypeId == "INS");
                            claimCount = data.Count(t => t.TaskTypeId != "INS");
                        }


                        // Example: a day with 5 rows, of which 2 are INS for insurer X, 1 is INS
                        // for insurer Y and 2 are other types for X. With insId X, inspection is
                        // 2, claim is 2 and all is 5.
                        response.ChartAllTask.Add(new ChartItem() { Date = chartDate, Total = data.Count() });
                        response.ChartClaimByInsurer.Add(new ChartItem() { Date = chartDate, Total = claimCount });
                        response.ChartInspectionByInsurer.Add(new ChartItem() { Date = chartDate, Total = inspectionCount });

                    }
                    else
                    {
                        string chartDate = startDate.ToString("dd/MM/yyyy");
                        response.ChartAllTask.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartClaimByInsurer.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartInspectionByInsurer.Add(new ChartItem() { Date = chartDate, Total = 0 });

                    }

                }


            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetCeoDashboardReportChartType"), ex);
            }

            return response;
        }
        /// <summary>
        /// Counts ceoTaskData per month of the current year in memory, with the same insurer and
        /// type rules as the daily version.
        /// </summary>
        public CeoDashboardReportChartType GetCeoDashboardReportChartTypeByYear(string insId, List<CEOTaskDashboardReport> ceoTaskData)
        {
            var response = new CeoDashboardReportChartType();

            try
            {
                // DateTime.Now gives local server time, so the current month and year come from
                // the server clock.
                DateTime currentDateTime = DateTime.Now;
                DateTime checkDate = new DateTime(currentDateTime.Year, 1, 1);
                // Runs from January up to the current month of the current year.
                for (; checkDate.Year == currentDateTime.Year && checkDate.Month <= currentDateTime.Month; checkDate = checkDate.AddMonths(1))
                {
                    // Rows are matched on month number alone, so the same month in another year
                    // would also count. In normal use the year range from
                    // GetStartDateEndDateByRangeType keeps the data within this year.
                    var data = ceoTaskData.Where(t => t.CreateDate.Value.ToString("MM") == checkDate.ToString("MM")).ToList();
                    if (data != null)
                    {
                        // Labels use "MM/yyyy", so every label carries the current year.
                        string chartDate = checkDate.ToString("MM/yyyy");
                        int inspectionCount = 0;
                        int claimCount = 0;

                        if (!string.IsNullOrEmpty(insId))
                        {
                            inspectionCount = data.Count(t => t.TaskTypeId == "INS" && t.InsId == insId);
                            claimCount = data.Count(t => t.TaskTypeId != "INS" && t.InsId == insId);
                        }
                        else
                        {
                            inspectionCount = data.Count(t => t.TaskTypeId == "INS");
                            claimCount = data.Count(t => t.TaskTypeId != "INS");
                        }

                        response.ChartAllTask.Add(new ChartItem() { Date = chartDate, Total = data.Count() });
                        response.ChartClaimByInsurer.Add(new ChartItem() { Date = chartDate, Total = claimCount });
                        response.ChartInspectionByInsurer.Add(new ChartItem() { Date = chartDate, Total = inspectionCount });

                    }
                    else
                    {
                        string chartDate = checkDate.ToString("MM/yyyy");
                        response.ChartAllTask.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartClaimByInsurer.Add(new ChartItem() { Date = chartDate, Total = 0 });
                        response.ChartInspectionByInsurer.Add(new ChartItem() { Date = chartDate, Total = 0 });

                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetCeoDashboardReportChartTypeByYear"), ex);
            }

            return response;
        }

        /// <summary>
        /// Fills the claim and inspection totals and the speed figures from
        /// GetCEODashboardReportAll. insId narrows the insurance totals and the speed figures but
        /// never the all-insurer totals.
        /// </summary>
        public DashboardReport GetCEODashboardReport(string insId)
        {
            var response = new DashboardReport();
            try
            {
                // The speed figures use only tasks whose ProvinceCode is "1".
                var bangkokProvinceCode = "1";

                var dataA = _context.GetCEODashboardReportAll();
                var dataB = dataA.ToList();

                // With no rows, the response keeps the values DashboardReport gave it, and no
                // speed figure is computed.
                if (dataB.Count > 0)
                {
                    response.TotalClaimAllToday = dataB.Count(t => t.TaskTypeId != "INS");
                    response.TotalInspectionAllToday = dataB.Count(t => t.TaskTypeId == "INS");
                    var tasksByCarProvince = new List<CEODashboardReportModel>();

                    if (!string.IsNullOrEmpty(insId))
                    {
                        response.TotalClaimInsuranceToday = dataB.Count(t => t.TaskTypeId != "INS" && t.InsId == insId);
                        response.TotalInspectionInsuranceToday = dataB.Count(t => t.TaskTypeId == "INS" && t.InsId == insId);
                        tasksByCarProvince = dataB.Where(t => t.ProvinceCode == bangkokProvinceCode && t.InsId == insId).ToList();
                    }
                    else
                    {
                        response.TotalClaimInsuranceToday = response.TotalClaimAllToday;
                        response.TotalInspectionInsuranceToday = response.TotalInspectionAllToday;
                        tasksByCarProvince = dataB.Where(t => t.ProvinceCode == bangkokProvinceCode).ToList();
                    }

                    if (tasksByCarProvince.Count > 0)
                    {
                        /// Max speed 
                        double max = tasksByCarProvince.Max(t => t.TimeDiffMinute);
                        // TimeDiffMinute is an int, because its Sum below is an int, so the
                        // maximum is a whole number of minutes.
                        response.MaxSpeedMinute = Math.Round(max, 2);

                        /// Average speed
                        int sum = tasksByCarProvince.Sum(t => t.TimeDiffMinute);
                        double countAll = tasksByCarProvince.Count();
                        // countAll is a double, so the division is not integer division. Example:
                        // a sum of 25 minutes over 4 tasks gives 6.25.
                        double average = sum / countAll;
                        response.AverageSpeedMinute = Math.Round(average, 2);

                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetCEODashboardReport"), ex);
            }

            return response;
        }

        /// <summary>
        /// Returns null for any SortOrder not listed here.
        /// </summary>
        public Func<MideFen.DataAccess.Entity.Task, object> GetCEODashboardReportByConditionOrder(DTParameters param)
        {
            Func<MideFen.DataAccess.Entity.Task, object> func = null;
            if (param.SortOrder == "TaskId")
            {
                func = item => item.taskId;
            }
            else if (param.SortOrder == "CarRegis")
            {
                func = item => item.CarInfo.carRegis;
            }
            else if (param.SortOrder == "SchedulePlace")
            {
                func = item => item.schedulePlance;
            }
            else if (param.SortOrder == "ScheduleDate")
            {
                func = item => item.scheduleDate;
            }

            return func;
        }

        /// <summary>
        /// Adds one SortBy for each entry in param.Order and returns null when Order is empty.
        /// </summary>
        public MideFen.Library.SortingCriteria GetCEODashboardReportBySortingCriteria(DTParameters param)
        {
            MideFen.Library.SortingCriteria sortingCriteria = null;

            if (param.Order.Count() > 0)
            {
                sortingCriteria = new MideFen.Library.SortingCriteria();
                foreach (var criteria in param.Order)
                {
                    // Every order entry except column 0 gets the same sort name, param.SortOrder,
                    // so several entries can repeat one name.
                    var sortName = param.SortOrder;
                    // Column 0 always sorts by TaskId. Other columns use param.SortOrder.
                    if (criteria.Column == 0)
                        sortName = "TaskId";

                    sortingCriteria.Add(new MideFen.Library.SortBy()
                    {
                        Name = sortName,
                        Direction = criteria.Dir.ToString().Contains("DESC") ?
                 MideFen.Library.SortDirection.Descending :
                 MideFen.Library.SortDirection.Ascending
                    });
                }
            }

            return sortingCriteria;
        }

        /// <summary>
        /// Serves a DataTables grid of today's tasks, filtered by the insId column search and the
        /// search box and then sorted and paged by ResultSet. It also returns claim and inspection
        /// counts that ignore the search box.
        /// </summary>
        public DTResultCEOReport<CEODashboardReportForView> GetCEODashboardReportByCondition(DTParameters param)
        {
            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Task>(_context);
            var query = repo.GetQuery();

            Expression<Func<MideFen.DataAccess.Entity.Task, bool>> predicate = ExpressionBuilder.True<MideFen.DataAccess.Entity.Task>();

            // login test can't get task data
            predicate = predicate.And(p => p.insId != "IN0066");
            //only get today data
            string sDate = DateTime.Now.ToString("dd/MM/yyyy");
            // Both strings hold today's date, so the parse round trip gives midnight today as the
            // start and 23:59 today as the end.
            string eDate = DateTime.Now.ToString("dd/MM/yyyy");
            DateTime start = DateTime.ParseExact(sDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            DateTime end = DateTime.ParseExact(eDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
            predicate = predicate.And(p => p.createDate >= start && p.createDate <= end);

            // basePredicate is saved before the insurer and search filters are added, so the totals
            // below ignore the grid search and count only by type and insurer.
            Expression<Func<MideFen.DataAccess.Entity.Task, bool>> basePredicate = predicate;

            // The insurer filter comes from the grid's column search value for "insId". An empty
            // value keeps every insurer apart from the one excluded above.
            string dInsId = DataTablesExtension.GetSearchValueByColumnName(param, "insId");
            if (!string.IsNullOrEmpty(dInsId))
            {
                predicate = predicate.And(p => p.insId == dInsId);
            }

            #region // Get Task By Param
            var resultSet = new ResultSet<MideFen.DataAccess.Entity.Task>();

            if (param != null)
            {
                // Starting from False means the OR chain matches only when one of its branches
                // does. Without the null-value branch, no row could pass.
                Expression<Func<MideFen.DataAccess.Entity.Task, bool>> searchPredicate = ExpressionBuilder.False<MideFen.DataAccess.Entity.Task>();
                // A null search value makes this OR true, so no text filter is applied. A non-null
                // value is matched, ignoring case, against the task id, registration, place and
                // surveyor names.
                searchPredicate = searchPredicate.Or(p => param.Search.Value == null);
                searchPredicate = searchPredicate.Or(p => p.taskId.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                searchPredicate = searchPredicate.Or(p => p.CarInfo.carRegis.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                searchPredicate = searchPredicate.Or(p => p.schedulePlance.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                searchPredicate = searchPredicate.Or(p => p.assignAcc.first_name.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                searchPredicate = searchPredicate.Or(p => p.assignAcc.last_name.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                predicate = predicate.And(searchPredicate);
            }

            // func is null when SortOrder is not one of the four names handled in
            // GetCEODashboardReportByConditionOrder, and sortingCriteria is null when the grid
            // sends no order.
            Func<MideFen.DataAccess.Entity.Task, object> func = GetCEODashboardReportByConditionOrder(param);
            MideFen.Library.SortingCriteria sortingCriteria = GetCEODashboardReportBySortingCriteria(param);

            /// Get Query by Param
            IEnumerable<MideFen.DataAccess.Entity.Task> tasks = resultSet.GetResultFuncOrderBy(param, query, predicate, func, sortingCriteria);

            // Related entities can be null, and each one falls back to "". The province and time
            // fields are always sent empty.
            var data = tasks.Select((t, i) => new CEODashboardReportForView()
            {
                CarRegis = (t.CarInfo != null ? t.CarInfo.carRegis : ""),
                CarRegisProvinceName = (t.CarInfo != null && t.CarInfo.carRegisProvince != null ? t.CarInfo.carRegisProvince.provinceName : ""),
                InsId = t.insId,
                OnEnd = "",
                OnStart = "",
                ProvinceCode = "",
                ProvinceName = "",
                ScheduleDate = t.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"),
                SchedulePlace = t.schedulePlance,
                SurveyorFirstName = (t.assignAcc != null ? t.assignAcc.first_name : ""),
                SurveyorLastName = (t.assignAcc != null ? t.assignAcc.last_name : ""),
                TaskId = t.taskId,
                TaskTypeId = t.taskTypeId
            }).ToList();

            // These are separate database counts run with basePredicate, so the grid's paging and
            // text search do not change them.
            var countByInsurerClaim = 0;
            var countByInsurerInspection = 0;

            if (!string.IsNullOrEmpty(dInsId))
            {
                countByInsurerClaim = query.Count(basePredicate.And(t => t.taskTypeId != "INS" && t.insId == dInsId));
                countByInsurerInspection = query.Count(basePredicate.And(t => t.taskTypeId == "INS" && t.insId == dInsId));
            }
            else
            {
                countByInsurerClaim = query.Count(basePredicate.And(t => t.taskTypeId != "INS"));
                countByInsurerInspection = query.Count(basePredicate.And(t => t.taskTypeId == "INS"));
            }

            #endregion

            // recordsTotal and recordsFiltered both take resultSet.rowCount, which
            // GetResultFuncOrderBy sets, so the grid sees the same number for both.
            return new DTResultCEOReport<CEODashboardReportForView>
            {
                draw = param.Draw,
                data = data,
                recordsFiltered = resultSet.rowCount,
                recordsTotal = resultSet.rowCount,
                TotalClaimAllToday = query.Count(basePredicate.And(t => t.taskTypeId != "INS")),
                TotalClaimInsuranceToday = countByInsurerClaim,
                TotalInspectionAllToday = query.Count(basePredicate.And(t => t.taskTypeId == "INS")),
                TotalInspectionInsuranceToday = countByInsurerInspection
            };
        }

        /// <summary>
        /// Sets a week, month or year window ending around the current moment, using the local
        /// clock. The dates come back through the ref parameters, which is how the three CEO task
        /// loaders below read them.
        /// </summary>
        public void GetStartDateEndDateByRangeType(string rangeType, ref DateTime startDate, ref DateTime endDate)
        {
            DateTime dt = DateTime.Now;
            // Any other rangeType leaves both ref dates unchanged.
            switch (rangeType)
            {
                case "week":
                    // The week starts on Sunday at midnight. Example: on a Wednesday at 10:00 it
                    // goes back 3 days to Sunday at 00:00 and ends 7 days later, minus 1 second.
                    startDate = dt.Date.AddDays(-(int)dt.DayOfWeek);
                    endDate = startDate.AddDays(7).AddSeconds(-1);
                    break;
                case "month":
                    // Example: in a 30-day month the range runs from the 1st at 00:00 to the 30th
                    // at 23:59:59.
                    startDate = new DateTime(dt.Year, dt.Month, 1);
                    // Runs from 00:00 on the 1st to the last second of the month.
                    endDate = startDate.AddMonths(1).AddSeconds(-1);
                    break;
                case "year":
                    // A year window starts at 00:00 on January 1 of the current year.
                    startDate = new DateTime(dt.Year, 1, 1);
                    // The year range ends at the current moment, not at year end.
                    endDate = dt;
                    break;
            }
        }

        /// <summary>
        /// The two dates start at DateTime's default and are always overwritten, since "week" is a
        /// handled case. The procedure receives the Sunday-to-Saturday window.
        /// </summary>
        public List<CEOTaskDashboardReport> GetCEOTaskDashboardReportByWeek()
        {
            DateTime startDate = new DateTime();
            DateTime endDate = new DateTime();
            GetStartDateEndDateByRangeType("week", ref startDate, ref endDate);
            return _context.GetCEOTaskDashboardReport(startDate, endDate).ToList();
        }

        /// <summary>
        /// Loads the rows from the first to the last second of the current month.
        /// </summary>
        public List<CEOTaskDashboardReport> GetCEOTaskDashboardReportByMonth()
        {
            DateTime startDate = new DateTime();
            DateTime endDate = new DateTime();
            GetStartDateEndDateByRangeType("month", ref startDate, ref endDate);
            return _context.GetCEOTaskDashboardReport(startDate, endDate).ToList();

        }
        /// <summary>
        /// Loads the rows from January 1 up to now. GetCeoDashboardReportChartTypeByYear groups
        /// these rows by month.
        /// </summary>
        public List<CEOTaskDashboardReport> GetCEOTaskDashboardReportByYear()
        {
            DateTime startDate = new DateTime();
            DateTime endDate = new DateTime();
            GetStartDateEndDateByRangeType("year", ref startDate, ref endDate);
            return _context.GetCEOTaskDashboardReport(startDate, endDate).ToList();
        }

        /// <summary>
        /// Copies each surveyor row and turns the numbers into display strings. "#,##0.##" adds
        /// group separators and keeps up to two decimals, so under a comma-grouping culture 1234.5
        /// becomes "1,234.5" and 1234 becomes "1,234".
        /// </summary>
        List<DashboardSurveyorReport> TransfromDashboardSurveyorReport(List<DashboardSurveyorReportModel> data)
        {
            var result = new List<DashboardSurveyorReport>();

            foreach (var item in data)
            {
                result.Add(new DashboardSurveyorReport()
                {
                    DepName = item.DepName,
                    Distance = item.Distance.ToString("#,##0.##"),
                    FirstName = item.FirstName,
                    LastName = item.LastName,
                    Price = item.Price.ToString("#,##0.##"),
                    RoleName = item.RoleName,
                    TaskTotal = item.TaskTotal.ToString("#,##0.##"),
                    TaskTypeId = item.TaskTypeId
                });
            }

            return result;
        }

        /// <summary>
        /// Copies each task row into display strings. ApproveDate and CancelDate are filled only
        /// for rows at the approve or cancel process, and such a row with a null
        /// TaskProcessCreateDate throws on .Value.
        /// </summary>
        List<DashboardReportTask> TransfromDashboardReportTask(List<DashboardTaskReportModel> data)
        {
            var result = new List<DashboardReportTask>();

            foreach (var item in data)
            {
                result.Add(new DashboardReportTask()
                {
                    ApproveDate = item.TaskProcessId == TaskLogic.StatusApproveImage ? item.TaskProcessCreateDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : "",
                    CancelDate = item.TaskProcessId == TaskLogic.StatusCancel ? item.TaskProcessCreateDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : "",
                    CarRegis = item.CarRegis,
                    CreateDate = item.CreateDate != null ? item.CreateDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : "",
                    FirstName = item.FirstName,
                    InsName = item.InsName,
                    LastName = item.LastName,
                    SchedulePlance = item.SchedulePlance,
                    TaskId = item.TaskId,
                    TaskProcessId = item.TaskProcessId.ToString(),
                    TaskTypeId = item.TaskTypeId
                });
            }

            return result;
        }

        /// <summary>
        /// Passes the Rep-prefixed fields of the view model to the income procedure. On an
        /// exception it logs and returns the empty list.
        /// </summary>
        public List<InsTaskIncomeReport> GetTaskInsIncomeReport(ReportViewModel model)
        {
            var query = new List<InsTaskIncomeReport>();

            try
            {
                query = _context.Proc_Report_GetTask_Inspection_Income(
                        model.RepInsurerId,
                        model.RepTaskProcessId,
                        model.RepStartDate,
                        model.RepEndDate
                        ).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetTaskInsIncomeReport"), ex);
            }

            return query;

        }

        /// <summary>
        /// Like the income report but with no process id. The procedure gets only the insurer and
        /// the two date strings.
        /// </summary>
        public List<InsTaskApproveReport> GetTaskInsApproveReport(ReportViewModel model)
        {
            var query = new List<InsTaskApproveReport>();


            try
            {
                query = _context.Proc_Report_GetTask_Inspection_Approve(
                        model.RepInsurerId,
                        model.RepStartDate,
                        model.RepEndDate
                        ).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetTaskInsTaskApproveReport"), ex);
            }

            return query;
        }

        /// <summary>
        /// Takes the same four view-model fields as the income report and calls the
        /// contacted-customer procedure.
        /// </summary>
        public List<InsTaskContactedCustomerReport> GetTaskContactedCustomerReport(ReportViewModel model)
        {
            var query = new List<InsTaskContactedCustomerReport>();


            try
            {
                query = _context.Proc_Report_GetTask_ContactedCustomer(
                        model.RepInsurerId,
                        model.RepTaskProcessId,
                        model.RepStartDate,
                        model.RepEndDate
                        ).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetTaskContactedCustomerReport"), ex);
            }

            return query;
        }

        #endregion

        /// <summary>
        /// Counts, for each log author and day, the process logs at the chosen process id, skipping
        /// authors whose name contains "training". The result is padded into one series per author
        /// that covers every day of the range. There is no try/catch here.
        /// </summary>
        public KPIReport GetKPITask(Authentication auth, KPISearchModel model)
        {
            var response = new KPIReport();

            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.Task>(_context);

            var query = repo.GetQuery();

            // A null auth adds no company filter, so every company's tasks are counted.
            if (auth != null)
            {
                // Role id 1 sees every company. Other roles see only tasks owned by, or assigned
                // to, their own company.
                if (auth.Role.roleId != (int)RoleConstant.ROLE.ADMIN)
                    query = query.Where(t => t.taskOwner.com_id == auth.com_id || t.assignComId == auth.com_id);
            }

            string startDate = model.StartDate;
            string endDate = model.EndDate;
            string deptId = model.DepartmentId;
            int taskProcessId = model.TaskProcessId;

            // "CLM" is not a stored task type. It stands for both DRY and FRS.
            if (model.TaskTypeId == "CLM")
            {
                query = query.Where(t => t.taskTypeId == "DRY" || t.taskTypeId == "FRS");
            }

            // Each task is expanded into its process logs, so every log is one row. A task with
            // several matching logs adds several to the count. A process id of 0 in the model
            // matches nothing, because of the != 0 test.
            var queryKPI = query.SelectMany(t => t.TaskProcessLogs, (t, tl) => new { tl })
                                .Where(x => x.tl.taskProcessId == taskProcessId
                                            && x.tl.taskProcessId != 0
                                            && (x.tl.createBy.Contains("training")==false));

            if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
            {
                DateTime sDate = DateTime.ParseExact(startDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                DateTime eDate = DateTime.ParseExact(endDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                // The range here is tested against the log's createDate, not the task's own
                // createDate.
                queryKPI = queryKPI.Where(x => x.tl.createDate >= sDate && x.tl.createDate <= eDate);
            }

            // Grouping is by log author and calendar day. Since the Where above already kept only
            // the chosen process id, FinishTask equals the size of each group.
            var kpiTaskReport = queryKPI
                                .GroupBy(s => new
                                {
                                    createBy = s.tl.createBy,
                                    createDate = DbFunctions.TruncateTime(s.tl.createDate)
                                })
                                .Select(s => new
                                {
                                    AccName = s.Key.createBy,
                                    CreateDate = DbFunctions.TruncateTime(s.Key.createDate),
                                    FinishTask = s.Count(ss => ss.tl.taskProcessId == taskProcessId)
                                });
            var kpiTaskReport2 = kpiTaskReport.ToList();

            // Parsed again without a null check, so missing dates throw here even though the
            // filter above allows them.
            DateTime start = DateTime.ParseExact(startDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            DateTime end = DateTime.ParseExact(endDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);

            for (; start <= end; start = start.AddDays(1))
            {
                response.CreateDate.Add(start);
            }

            // One entry per distinct author name. Each one becomes a KPIItemReport with a series
            // that covers every day.
            var datalist = kpiTaskReport2.Select(s => new
            {
                AccName = s.AccName
            }).ToList().Distinct().ToList();

            foreach (var data in datalist)
            {
                var itemTaskReport = new KPIItemReport();
                itemTaskReport.AccName = data.AccName;
                itemTaskReport.CreateDate = new List<DateTime>();
                itemTaskReport.FinishTask = new List<int>();

                foreach (var createDate in response.CreateDate)
                {
                    // Every day gets a value, filled with 0 when the account logged nothing that
                    // day. FinishTask stays the same length as CreateDate.
                    var kpitask = kpiTaskReport2.Where(t => t.AccName == itemTaskReport.AccName && t.CreateDate.Value == createDate).FirstOrDefault();

                    itemTaskReport.CreateDate.Add(createDate);
                    if (kpitask != null)
                    {
                        itemTaskReport.FinishTask.Add(kpitask.FinishTask);
                    }
                    else
                    {
                        itemTaskReport.FinishTask.Add(0);
                    }

                }

                // Items follow the order in which author names first appear in the grouped
                // results, because no OrderBy is applied.
                response.KPIItemReports.Add(itemTaskReport);
            }

            return response;
        }

        /// <summary>
        /// Returns the rows of the surveyor-online procedure for the caller's company. auth must
        /// not be null, because com_id is read from it without a check.
        /// </summary>
        public List<SurveyorOnline> GetSurveyorOnline(Authentication auth, SurveyorOnlineReportModel model)
        {
            List<SurveyorOnline> data = new List<SurveyorOnline>();

            DateTime sDate = new DateTime();
            DateTime eDate = new DateTime();
            // Both dates must be present for either one to be parsed. The end gets the usual 23:59
            // time.
            if (!string.IsNullOrEmpty(model.StartDate) && !string.IsNullOrEmpty(model.EndDate))
            {
                sDate = DateTime.ParseExact(model.StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                eDate = DateTime.ParseExact(model.EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
            }

            // The dates are passed to the procedure as "MM/dd/yyyy HH:mm" strings, not as DateTime
            // values. With no start or end date, both strings come from default(DateTime).
            var data1 = _context.GetSurveyorOnlineReport(sDate.ToString("MM/dd/yyyy HH:mm"), eDate.ToString("MM/dd/yyyy HH:mm"), model.DeptId, auth.com_id);
            data = data1.ToList();

            return data;
        }

        /// <summary>
        /// Runs a raw SQL query over the summary view and maps the rows to TaskStatusTracking.
        /// There is no try/catch, so database errors reach the caller.
        /// </summary>
        public List<TaskStatusTracking> GetTaskStatusTrackingReport(Authentication auth, TaskStatusTrackingReportModel model)
        {
            List<TaskStatusTracking> data = new List<TaskStatusTracking>();

            DateTime sDate = new DateTime();
            DateTime eDate = new DateTime();
            if (!string.IsNullOrEmpty(model.StartDate) && !string.IsNullOrEmpty(model.EndDate))
            {
                sDate = DateTime.ParseExact(model.StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                eDate = DateTime.ParseExact(model.EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
            }
            // Collects the parameters that match the @-names added to queryStr below. Each name is
            // added only when its clause is added.
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            // Builds a raw SQL query over View_ReportSummaryAccident. Each filter below adds one
            // more "and" clause to the fixed "WHERE 1=1" head. Insurer, company, department and
            // the date range are passed as SqlParameter values, not joined into the text.
            string queryStr = " SELECT [TaskId] ,[CreateDate]\r\n                                  ,[AccidentDate]\r\n                                  ,[InsName]\r\n                                  ,[PolicyClaimNo]\r\n                                  ,[ActNo]\r\n                                  ,[CarRegis]\r\n                                  ,[TaskProcessName]\r\n                                  ,[ScheduleDate]\r\n                                  ,[SurveyorName]\r\n                                  ,[OwnerName]\r\n                                  ,[TaskTypeId]\r\n                                  ,[SchedulePlace]    \r\n                                  ,[RecieveEmailDate]\r\n                                  ,[OriginalDocumentDate]\r\n                                  ,[IsScanDocDate]\r\n                                  ,[IsScanDocUser]\r\n                                  ,[OpenTask]\r\n                                  ,[StartTask]\r\n                                  ,[Arrived]\r\n                                  ,[SendTask]\r\n                                  ,[PreApprove]\r\n                                  ,[PreApproveBy]\r\n                                  ,[KeyInformation]\r\n                                  ,[KeyInformationBy]\r\n                                  ,[CommentDesc]\r\n                                  ,[CPCarDriverName]\r\n                                  ,[CPCarDriverTel]\r\n                                  ,[CPPolicyType]\r\n                                  ,[CPSummaryDamageCar]\r\n                                  ,[CPInsName]\r\n                                  ,[CPTitleName]\r\n                                  ,[CarDriverName]\r\n                                  ,[CarDriverTitleName]\r\n                                  ,[NaAccidentDetail]\r\n                                  ,[SummaryDamageInsurerCar]\r\n                                  ,[TaskTypeName]\r\n                                  ,[PROVINCE_NAME]\r\n                              FROM [View_ReportSummaryAccident]  WHERE 1=1 ";

            if (!string.IsNullOrEmpty(model.InsId))
            {
                // One @ins_id parameter serves both columns, so a row matches when either its
                // ins_id or its policy_ins_id equals the chosen insurer.
                queryStr += " and (ins_id = @ins_id or policy_ins_id = @ins_id) ";
                sqlParams.Add(new SqlParameter("ins_id", model.InsId));
            }
            else
            {
                // When no insurer is given, this fixed insurer id is left out of the results, the
                // same id that GetCEODashboardReportByCondition leaves out. The clause uses "or"
                // across ins_id and policy_ins_id, so a row is dropped only when both columns
                // equal this id.
                string TestLoginInsId = "IN0066";
                queryStr += " and (ins_id != '" + TestLoginInsId + "' or policy_ins_id != '" + TestLoginInsId + "') ";
            }

            // A null auth adds no company clause, so every owner's tasks are included.
            if (auth != null)
            {
                if (auth.Role.roleId != (int)RoleConstant.ROLE.ADMIN)
                {
                    // Users whose role id is not 1 see only tasks whose owner belongs to their own
                    // company.
                    queryStr += " and (task_owner_id in (\r\n                                select acc_id from AccountProfile\r\n                                where com_id = @com_id) ) ";
                    sqlParams.Add(new SqlParameter("com_id", auth.com_id));
                }
            }

            if (!string.IsNullOrEmpty(model.DeptId))
            {
                // The department filter tests the assignee's account, not the owner's.
                queryStr += " and (assign_acc_id in (select acc_id from accountprofile where dev_id = @dev_id)) ";
                sqlParams.Add(new SqlParameter("dev_id", model.DeptId));
            }

            // The range is inclusive at both ends. When either date is missing, sDate and eDate
            // stay at DateTime's default value.
            queryStr += " and CreateDate between @start_date and @end_date\r\n\t                                order by OpenTask desc\r\n                                 ";

            // Both parameters are always added, because the date clause is always part of the
            // query.
            sqlParams.Add(new SqlParameter("start_date", sDate));
            sqlParams.Add(new SqlParameter("end_date", eDate));

            // SqlQuery maps each result column to the TaskStatusTracking property of the same
            // name. The query runs when ToList is called.
            var data1 = _context.Database.SqlQuery<TaskStatusTracking>(queryStr, sqlParams.ToArray());
            data = data1.ToList();

            return data;
        }

        /// <summary>
        /// Returns cancelled-task rows from GetTaskCancelReport. auth must not be null, because
        /// both com_id and Role are read from it.
        /// </summary>
        public List<TaskCancelModel> GetTaskCancel(Authentication auth, TaskCancelReportModel model)
        {
            List<TaskCancelModel> data = new List<TaskCancelModel>();
            DateTime sDate = new DateTime();
            DateTime eDate = new DateTime();
            Guid compId = auth.com_id;
            // Both dates are parsed only when both are given. Otherwise both stay at DateTime's
            // default value.
            if (!string.IsNullOrEmpty(model.StartDate) && !string.IsNullOrEmpty(model.EndDate))
            {
                sDate = DateTime.ParseExact(model.StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                eDate = DateTime.ParseExact(model.EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
            }

            // Role id 1 gets Guid.Empty in place of its company id. The procedure receives
            // Guid.Empty rather than the caller's com_id.
            if (auth.Role.roleId == (int)RoleConstant.ROLE.ADMIN)
            {
                compId = Guid.Empty;
            }

            // Dates are sent as "MM/dd/yyyy HH:mm" strings. The end date already carries the 23:59
            // time added above.
            var data1 = _context.GetTaskCancelReport(sDate.ToString("MM/dd/yyyy HH:mm"), eDate.ToString("MM/dd/yyyy HH:mm"), compId, model.TaskTypeId, model.InsId);
            data = data1.ToList();

            return data;
        }

        /// <summary>
        /// Passes the formatted date range, the caller's com_id and the whole model to the insurer
        /// report procedure. auth must not be null.
        /// </summary>
        public List<TaskInsureModel> GetTaskInsurerReport(Authentication auth, TaskInsureReportModel model)
        {
            List<TaskInsureModel> data = new List<TaskInsureModel>();
            DateTime start = new DateTime();
            DateTime end = new DateTime();
            if (!string.IsNullOrEmpty(model.StartDate) && !string.IsNullOrEmpty(model.EndDate))
            {
                start = DateTime.ParseExact(model.StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                end = DateTime.ParseExact(model.EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
            }

            var data1 = _context.GetTaskInsurerReport(start.ToString("MM/dd/yyyy HH:mm"), end.ToString("MM/dd/yyyy HH:mm"), auth.com_id, model);
            data = data1.ToList();

            return data;
        }

        /// <summary>
        /// Passes the model's dates, company, department and level fields to
        /// Proc_Report_SurveyorPoint. On an exception it logs and returns the empty list.
        /// </summary>
        public List<PointOfMonthReport> GetSurveyorPointReport(SurveyorPointReportModel model)
        {
            var query = new List<MideFen.DataAccess.SurveyorPointObject.PointOfMonthReport>();
            try
            {
                query = _context.Proc_Report_SurveyorPoint(
                    model.StartDate,
                    model.EndDate,
                    model.ComId,
                    model.DeptId,
                    model.LevelOfMemberId,
                    model.LevelType
                ).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetSurveyorPointReport"), ex);
            }

            return query;
        }

        /// <summary>
        /// Lists the departments that contain at least one surveyor account, optionally within one
        /// company. A null comId returns departments from every company.
        /// </summary>
        public List<Department> GetSurveyDepartmentList(Guid? comId)
        {
            var repo = new MideFen.DataAccess.Repository<MideFen.DataAccess.Entity.AccountProfile>(_context);

            var query = repo.GetQuery();

            // A surveyor is either one of these role ids or any role whose name contains
            // "surveyor". role_id.Value throws when role_id is null.
            int[] surveyorRole_id = { 4, 103, 109 };

            query = query.Where(t => (surveyorRole_id.Contains(t.role_id.Value)
                                           || t.Role.roleName.ToLower().IndexOf("surveyor") >= 0)
                                    );

            if (comId != null)
            {
                query = query.Where(t => t.Dept.company.comId == comId);
            }

            // Distinct runs in the database on id and name. The Department objects are built
            // afterward in memory and hold only those two fields.
            var query4 = query.Select(d => new { deptId = d.Dept.deptId, deptName = d.Dept.deptName }).Distinct()
                    .ToList()
                    .Select(t => new MideFen.DataAccess.Entity.Department()
                    {
                        deptId = t.deptId,
                        deptName = t.deptName
                    });

            // Departments are returned in whatever order the database gives for the distinct
            // pairs, since no OrderBy is applied.
            return query4.ToList();
        }

        /// <summary>
        /// Passes insurer, insurer department and both date strings to the claim count procedure.
        /// On an exception it logs and returns the empty list.
        /// </summary>
        public List<TaskCountClaimReport> getClaimCountReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<MideFen.DataAccess.Entity.TaskCountClaimReport>();

            try
            {
                query = _context.Proc_Report_GetCountTask_Claim(sModel.InsurerId, sModel.InsurerDeptId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getClaimCountReportList"), ex);
            }

            return query;
        }

        /// <summary>
        /// Calls the call-center claim procedure with the insurer and the two date strings.
        /// </summary>
        public List<TaskCallCenterReport> getCallCenterTaskReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<MideFen.DataAccess.Entity.TaskCallCenterReport>();

            try
            {
                query = _context.Proc_Report_GetTaskCallCenter_Claim(sModel.InsurerId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                // This log text names getClaimCountReportList, not this method.
                logger.Error(string.Format("Method = {0}", "getClaimCountReportList"), ex);
            }

            return query;
        }

        /// <summary>
        /// Uses the same four inputs as getClaimCountReportList, but the procedure returns counts
        /// per province.
        /// </summary>
        public List<TaskCountClaimProvinceReport> getClaimCountProvinceReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<MideFen.DataAccess.Entity.TaskCountClaimProvinceReport>();

            try
            {
                query = _context.Proc_Report_GetTaskCount_Claim_Province(sModel.InsurerId, sModel.InsurerDeptId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getClaimCountProvinceReportList"), ex);
            }

            return query;
        }

        /// <summary>
        /// Uses the same four inputs again, but the procedure returns counts per assigned company.
        /// </summary>
        public List<TaskCountClaimCompanyAssignReport> getClaimCountCompanyAssignReportList(TaskReportLogicModel.TaskReportSearchModel sModel)
        {
            var query = new List<MideFen.DataAccess.Entity.TaskCountClaimCompanyAssignReport>();

            try
            {
                query = _context.Proc_Report_GetTaskCount_Claim_CompanyAssign(sModel.InsurerId, sModel.InsurerDeptId, sModel.StartDate, sModel.EndDate).ToList();
            }
            catch (System.Exception ex)
            {
                // This log text names getClaimCountProvinceReportList, not this method.
                logger.Error(string.Format("Method = {0}", "getClaimCountProvinceReportList"), ex);
            }

            return query;
        }
    }
}
