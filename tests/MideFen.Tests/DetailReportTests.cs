/*
 * Tests ReportLogic's reports against the class's database. Tasks are seeded through Seed with
 * callbacks that set status, assignee, insurer or registration, and each test checks which tasks a
 * report picks and how it counts them. Auth builds the caller with a company and a role name; the
 * role decides whether the task report is limited to the caller's company. Dates are passed as
 * dd/MM/yyyy strings for today, so the counting tests rely on the seeded tasks being created
 * today. The CEO chart and date-range tests use in-memory lists and the clock, not seeded rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library.Datatables;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>The reports ReportLogic builds from queries of its own (those run by SQL Server procedures are not run here).</summary>
    [Trait("Category", "Database")]
    public class DetailReportTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Today's date as the dd/MM/yyyy string the report methods parse.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("dd/MM/yyyy");

        /// <summary>
        /// Caller built from an account. It defaults to the "Staff" role with id 2 and carries the
        /// account's company id.
        /// </summary>
        private static Authentication Auth(AccountProfile account, string roleName = "Staff", int roleId = 2)
        {
            return new Authentication { acc_id = account.acc_id.ToString(), first_name = account.first_name, last_name = account.last_name, com_id = account.com_id, Role = new Role { roleId = roleId, roleName = roleName } };
        }

        [Fact]
        public void TaskReportListsSentTasksOfTheCallersCompany()
        {
            var surveyor = Seed.DetailAccount();
            // An account in a different company, whose tasks a Staff caller must not see.
            var other = Seed.DetailAccount(newCompany: true);
            var sent = Seed.ClaimTask(surveyor, t => t.taskProcessId = TaskLogic.StatusSendTask);
            // This task is not sent, so it stays off the report.
            Seed.ClaimTask(surveyor);
            var othersSent = Seed.ClaimTask(other, t => t.taskProcessId = TaskLogic.StatusSendTask);

            // An empty search model uses default paging: 20 per page, with next_page 1 because
            // there is a single record.
            var report = new ReportLogic().getTaskReport(Auth(surveyor), new TaskLogicModel.TaskSearchModel());
            Assert.Equal(sent.taskId, Assert.Single(report.Tasks).taskId);
            Assert.Equal(1, report.total_record);
            Assert.Equal(20, report.page_size);
            Assert.Equal(1, report.next_page);

            // An admin sees every company's; the filters narrow the list.
            var admin = new ReportLogic().getTaskReport(Auth(surveyor, "Administrator"), new TaskLogicModel.TaskSearchModel { StartDate = Today, EndDate = Today });
            Assert.Contains(admin.Tasks, t => t.taskId == othersSent.taskId);
            Assert.Contains(admin.Tasks, t => t.taskId == sent.taskId);
            // A filter on another company's task id does not get around the company limit.
            Assert.Empty(new ReportLogic().getTaskReport(Auth(surveyor), new TaskLogicModel.TaskSearchModel { TaskId = othersSent.taskId }).Tasks);
            // The sent task is not assigned to the other account, so the assignee filter returns
            // nothing.
            Assert.Empty(new ReportLogic().getTaskReport(null, new TaskLogicModel.TaskSearchModel { TaskId = sent.taskId, AssignAccId = other.acc_id }).Tasks);
        }

        [Fact]
        public void TaskByIdAndItsCommentsInTheirOrder()
        {
            var surveyor = Seed.DetailAccount();
            var task = Seed.ClaimTask(surveyor);
            // Comments are saved in order. The report reads them by index, and an index past the
            // end gives "".
            new TaskCommentLogic().saveTaskComment(new TaskComment { task_Id = task.taskId, commentDesc = "first", comment_type_id = "1" }, Auth(surveyor));
            new TaskCommentLogic().saveTaskComment(new TaskComment { task_Id = task.taskId, commentDesc = "second", comment_type_id = "1" }, Auth(surveyor));

            Assert.Equal(task.taskId, Assert.Single(new ReportLogic().getTaskByTaskId(task.taskId).Tasks).taskId);
            Assert.Equal("first", new ReportLogic().getTaskCommentByTaskId(task.taskId, 0));
            Assert.Equal("second", new ReportLogic().getTaskCommentByTaskId(task.taskId, 1));
            Assert.Equal("", new ReportLogic().getTaskCommentByTaskId(task.taskId, 2));
        }

        [Fact]
        public void MonitorTaskCountsEachSurveyorsTasksAndFinishedOnesPerDay()
        {
            var surveyor = Seed.DetailAccount();
            // Both tasks are assigned to the surveyor, and only the ApproveImage one counts as
            // finished.
            Seed.ClaimTask(surveyor, t => { t.assignAccId = surveyor.acc_id; t.taskProcessId = TaskLogic.StatusApproveImage; });
            Seed.ClaimTask(surveyor, t => { t.assignAccId = surveyor.acc_id; t.taskProcessId = TaskLogic.StatusStartTask; });
            // This task is not assigned to the surveyor, and the report still has a single item.
            Seed.ClaimTask(Seed.DetailAccount(), t => t.taskProcessId = TaskLogic.StatusStartTask);
            var yesterday = DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy");

            // A range from yesterday to today gives two days. No tasks fall on yesterday, so the
            // totals are [0, 2] and the finished counts are [0, 1].
            var report = new ReportLogic().GetMonitorTask(Auth(surveyor), null, yesterday, Today);
            Assert.Equal(new[] { DateTime.Today.AddDays(-1), DateTime.Today }, report.CreateDate);
            var item = Assert.Single(report.MonitorTaskItemReports);
            Assert.Equal(surveyor.acc_id, item.AccId);
            Assert.Equal(new[] { 0, 2 }, item.TotalTask);
            Assert.Equal(new[] { 0, 1 }, item.FinishTask);
            // An unknown department yields no items.
            Assert.Empty(new ReportLogic().GetMonitorTask(Auth(surveyor), "NO-DEPT", yesterday, Today).MonitorTaskItemReports);
        }

        [Fact]
        public void CompanyDepartmentAndSurveyDepartmentLists()
        {
            var surveyor = Seed.DetailAccount();
            // The same company id gives one company for true and none for false.
            var company = Assert.Single(new ReportLogic().getCompanyList(surveyor.com_id, true));
            Assert.Empty(new ReportLogic().getCompanyList(surveyor.com_id, false));
            var department = Assert.Single(new ReportLogic().getDepartmentList(company.comId.ToString()));
            Assert.Equal(surveyor.dev_id, department.deptId);
            // Filtering by an unknown department id yields an empty list.
            Assert.Empty(new ReportLogic().getDepartmentList(company.comId.ToString(), "NO-DEPT"));

            // Departments that have surveyors (role 103 on sign-up), of one company.
            Assert.Equal(surveyor.dev_id, Assert.Single(new ReportLogic().GetSurveyDepartmentList(company.comId)).deptId);
            // A random company id has no survey departments.
            Assert.Empty(new ReportLogic().GetSurveyDepartmentList(Guid.NewGuid()));
        }

        [Fact]
        public void CeoChartsCountTasksPerDayAndMonthByType()
        {
            var today = DateTime.Today;
            // One INS task and two DRY tasks, all created today. Two of them belong to IN0001.
            var tasks = new List<CEOTaskDashboardReport>
            {
                new CEOTaskDashboardReport { TaskTypeId = "INS", InsId = "IN0001", CreateDate = today.AddHours(9) },
                new CEOTaskDashboardReport { TaskTypeId = "DRY", InsId = "IN0001", CreateDate = today.AddHours(10) },
                new CEOTaskDashboardReport { TaskTypeId = "DRY", InsId = "IN0002", CreateDate = today.AddHours(11) },
            };

            // Two days gives two points each. Today holds all 3 tasks. For IN0001 there is 1 claim
            // (the DRY task) and 1 inspection (the INS task).
            var byDay = new ReportLogic().GetCeoDashboardReportChartType("IN0001", tasks, today.AddDays(-1), today);
            Assert.Equal(new[] { 0, 3 }, byDay.ChartAllTask.Select(c => c.Total));
            Assert.Equal(new[] { 0, 1 }, byDay.ChartClaimByInsurer.Select(c => c.Total));
            Assert.Equal(new[] { 0, 1 }, byDay.ChartInspectionByInsurer.Select(c => c.Total));
            Assert.Equal(today.ToString("dd/MM/yyyy"), byDay.ChartAllTask[1].Date);
            // With no insurer, the claim count covers both DRY tasks: 2.
            Assert.Equal(2, new ReportLogic().GetCeoDashboardReportChartType(null, tasks, today, today).ChartClaimByInsurer[0].Total);

            // Yields one point per month from January up to the current month, so the count equals
            // today.Month. The last point holds all 3 tasks and 2 claims.
            var byYear = new ReportLogic().GetCeoDashboardReportChartTypeByYear(null, tasks);
            Assert.Equal(today.Month, byYear.ChartAllTask.Count);
            Assert.Equal(today.ToString("MM/yyyy"), byYear.ChartAllTask.Last().Date);
            Assert.Equal(3, byYear.ChartAllTask.Last().Total);
            Assert.Equal(2, byYear.ChartClaimByInsurer.Last().Total);
        }

        [Fact]
        public void StartAndEndOfTheWeekMonthAndYear()
        {
            var now = DateTime.Now;
            DateTime start = DateTime.MinValue, end = DateTime.MinValue;
            // The week runs from Sunday to one second before the next Sunday, and now falls inside
            // it.
            new ReportLogic().GetStartDateEndDateByRangeType("week", ref start, ref end);
            Assert.Equal(DayOfWeek.Sunday, start.DayOfWeek);
            Assert.Equal(start.AddDays(7).AddSeconds(-1), end);
            Assert.True(start <= now && now <= end);

            // The month runs from the 1st to one second before the next month's 1st.
            new ReportLogic().GetStartDateEndDateByRangeType("month", ref start, ref end);
            Assert.Equal(new DateTime(now.Year, now.Month, 1), start);
            Assert.Equal(new DateTime(now.Year, now.Month, 1).AddMonths(1).AddSeconds(-1), end);

            new ReportLogic().GetStartDateEndDateByRangeType("year", ref start, ref end);
            Assert.Equal(new DateTime(now.Year, 1, 1), start);

            // Another range leaves the dates as they are.
            DateTime keepStart = new DateTime(2000, 1, 1), keepEnd = new DateTime(2000, 1, 2);
            // "day" is not one of the handled ranges, so both ref values stay unchanged.
            new ReportLogic().GetStartDateEndDateByRangeType("day", ref keepStart, ref keepEnd);
            Assert.Equal(new DateTime(2000, 1, 1), keepStart);
        }

        [Fact]
        public void CeoDashboardListsTodaysTasksWithTotalsByType()
        {
            var surveyor = Seed.DetailAccount();
            // A fresh insurer with a random suffix, so its name cannot clash within the shared
            // database.
            var insId = Seed.SavedInsurer("Insurer " + Guid.NewGuid().ToString("N").Substring(0, 8)).InsID;
            // Only this task has the new insurer, which lets the insurer column filter isolate it.
            var claim = Seed.ClaimTask(surveyor, t => { t.CarInfo.policyInsurerId = insId; t.CarInfo.carRegis = "CEO-1"; t.assignAccId = surveyor.acc_id; t.taskProcessId = TaskLogic.StatusStartTask; });
            var second = Seed.ClaimTask(surveyor, t => { t.CarInfo.carRegis = "CEO-2"; });

            // Draw is echoed back. Column 1's search filters by insurer id, and the order sorts on
            // column 0 (TaskId) descending.
            var param = new DTParameters
            {
                Draw = 3, Start = 0, Length = 10, Search = new DTSearch(),
                Columns = new[] { new DTColumn { Data = "TaskId" }, new DTColumn { Data = "insId", Search = new DTSearch() } },
                Order = new[] { new DTOrder { Column = 0, Dir = DTOrderDir.DESC } },
            };
            var all = new ReportLogic().GetCEODashboardReportByCondition(param);
            Assert.Equal(3, all.draw);
            Assert.Contains(all.data, d => d.TaskId == claim.taskId && d.CarRegis == "CEO-1" && d.SurveyorFirstName == surveyor.first_name);
            // Sorting is descending by TaskId: the first row's id compares greater than the
            // second's.
            Assert.True(string.CompareOrdinal(all.data[0].TaskId, all.data[1].TaskId) > 0);
            // The check uses ">=" because claim tasks seeded by other tests of this class also
            // fall on today.
            Assert.True(all.TotalClaimAllToday >= 2);
            // No test in this class seeds an inspection, so the count stays 0.
            Assert.Equal(0, all.TotalInspectionAllToday);

            // Setting the insurer column's search leaves only the claim with that insurer, and its
            // per-insurer total is 1.
            param.Columns[1].Search.Value = insId;
            var ofInsurer = new ReportLogic().GetCEODashboardReportByCondition(param);
            Assert.Equal(claim.taskId, Assert.Single(ofInsurer.data).TaskId);
            Assert.Equal(1, ofInsurer.TotalClaimInsuranceToday);

            param.Columns[1].Search.Value = null;
            // The global search "ceo-2" matches the registration "CEO-2", so matching ignores
            // case.
            param.Search.Value = "ceo-2";
            Assert.Equal(second.taskId, Assert.Single(new ReportLogic().GetCEODashboardReportByCondition(param).data).TaskId);
        }

        [Fact]
        public void KpiCountsEachUsersStepsPerDay()
        {
            var surveyor = Seed.DetailAccount();
            // Two tasks have the KeyData status and one is only started, so the KeyData count for
            // today is 2.
            Seed.ClaimTask(surveyor, t => t.taskProcessId = TaskLogic.StatusKeyData);
            Seed.ClaimTask(surveyor, t => t.taskProcessId = TaskLogic.StatusKeyData);
            Seed.ClaimTask(surveyor, t => t.taskProcessId = TaskLogic.StatusStartTask);

            var report = new ReportLogic().GetKPITask(Auth(surveyor), new KPISearchModel { TaskProcessId = TaskLogic.StatusKeyData, TaskTypeId = "CLM", StartDate = Today, EndDate = Today });
            Assert.Equal(new[] { DateTime.Today }, report.CreateDate);
            var item = Assert.Single(report.KPIItemReports);
            // AccName is the first and last name joined by a space.
            Assert.Equal(surveyor.first_name + " " + surveyor.last_name, item.AccName);
            Assert.Equal(new[] { 2 }, item.FinishTask);
            // No task has the Pay status, so the report has no items.
            Assert.Empty(new ReportLogic().GetKPITask(Auth(surveyor), new KPISearchModel { TaskProcessId = TaskLogic.StatusPay, StartDate = Today, EndDate = Today }).KPIItemReports);
        }
    }
}
