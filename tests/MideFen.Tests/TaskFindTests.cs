/*
 * Exercises the read side of TaskLogic against a seeded database: paged and sorted task lists,
 * lookups by id, the calendar and dashboard grids, the surveyor worklist, status labels, account
 * authorization and conversion to the app's response. The constructor seeds the task masters, an
 * owner account, a surveyor account and one insurer before every test, and most tests then save
 * their own tasks through Seed. Grid builds the DataTables request that the dashboard, survey and
 * transfer queries take, so those tests differ only in sort column and per-column search text.
 * Several tests create an extra account in another company and check that it sees none of the
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Library.Datatables;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>
    /// The Database trait lets a runner include or skip these tests by category; the class fixture
    /// is shared across the class, while xUnit builds a new instance, and so reruns the
    /// constructor, for every test.
    /// </summary>
    [Trait("Category", "Database")]
    public class TaskFindTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Fresh for every test; tests that declare a local owner hide this field and work with
        /// their own account instead.
        /// </summary>
        private readonly Authentication owner, surveyor;
        /// <summary>
        /// Id of the insurer seeded as "Insurer", given as the insurer of nearly every saved task.
        /// </summary>
        private readonly string insId;

        /// <summary>
        /// Because this runs before every test, each test starts with the masters, the two accounts
        /// and the insurer in place; the surveyor is the account that tasks get assigned to.
        /// </summary>
        public TaskFindTests()
        {
            Seed.TaskMasters();
            owner = Seed.Account();
            surveyor = Seed.Account("Surveyor");
            insId = Seed.SavedInsurer("Insurer").InsID;
        }

        /// <summary>The grid's request as DataTables posts it: every column, with its search text.</summary>
        private static DTParameters Grid(string sortColumn, DTOrderDir dir, params string[] searches)
        {
            // Some columns differ only in case, such as insId and InsId or taskProcessId and
            // TaskProcessId; the dictionary below matches names case-sensitively, so a search
            // value lands only on the column spelled exactly as given.
            var names = new[] { "taskId", "insDepId", "devId", "taskTypeId", "taskTypeName", "createDate", "insId", "InsId", "taskProcessId", "TaskProcessId", "startDate", "endDate", "StartDate", "EndDate", "IsBike", "SendDataInsurerStatus", "assignName",
                "carRegis", "CarRegis", "ownerName", "schedulePlance", "ref1", "informerName", "assignEmpCode", "policyClaimNo", "findScheduleDate", "quickMenu", "TaskTypeId", "DepId", "ResultCaseId", "taskOwnerName", "assignAccName" };
            var values = new Dictionary<string, string>();
            // searches is read as name, value pairs: Grid("taskTypeName", ASC, "taskTypeId",
            // "INS") sets the taskTypeId search to INS. An odd count reads past the end of the
            // array and throws, and a repeated name keeps its last value.
            for (int i = 0; i < searches.Length; i += 2) values[searches[i]] = searches[i + 1];
            // Columns not named in searches get an empty search value, not null.
            var columns = names.Select(n => new DTColumn { Data = n, Name = n, Search = new DTSearch { Value = values.ContainsKey(n) ? values[n] : "" } }).ToArray();
            // The sort column is passed as its index in names, e.g. taskId is 0 and taskTypeName
            // is 4; a name missing from the list gives -1. The request asks for one page of ten
            // rows from row 0, with an empty global search.
            return new DTParameters { Draw = 1, Columns = columns, Order = new[] { new DTOrder { Column = Array.IndexOf(names, sortColumn), Dir = dir } }, Start = 0, Length = 10, Search = new DTSearch() };
        }

        [Fact]
        public void GetTaskPagesAndSortsTheTasksOfTheCallersCompany()
        {
            // The local owner hides the field, so this company holds exactly the three tasks
            // below; stranger's company holds none, as the zero count later shows.
            var owner = Seed.Account("Owner", true);
            var stranger = Seed.Account("Stranger", true);
            var ids = Enumerable.Range(0, 3).Select(i => Seed.SavedTask(owner, "DRY", insId)).ToList();
            // Paging example: three tasks, two per page, sorted by taskId descending, so page 2
            // holds only the third row, which has the smallest id.
            var search = new TaskLogicModel.TaskSearchModel { page = 2, size = 2 };
            var sorting = new SortingCriteria { new SortBy { Name = "taskId", Direction = SortDirection.Descending } };

            var page2 = new TaskLogic().getTask(owner, search, sorting);

            // total_record counts every matching task, not just the page; on this last page
            // next_page stays at 2 rather than moving past it.
            Assert.Equal(3, page2.total_record);
            Assert.Equal(ids.Min(), page2.Tasks.Single().taskId);
            Assert.Equal(1, page2.previous_page);
            Assert.Equal(2, page2.next_page);
            // With no sorting and an empty search the owner still sees all three tasks, and the
            // stranger sees none.
            Assert.Equal(3, new TaskLogic().getTask(owner, new TaskLogicModel.TaskSearchModel()).total_record);
            Assert.Equal(0, new TaskLogic().getTask(stranger, new TaskLogicModel.TaskSearchModel()).total_record);
            // An admin role finds the task by TaskId even though it carries the stranger's com_id,
            // so the admin lookup is not limited to the caller's company.
            var admin = new Authentication { com_id = stranger.com_id, Role = new Role { roleId = (int)RoleConstant.ROLE.ADMIN } };
            Assert.Equal(ids[1], new TaskLogic().getTask(admin, new TaskLogicModel.TaskSearchModel { TaskId = ids[1] }).Tasks.Single().taskId);
        }

        [Fact]
        public void GetTaskByIdAndItsVariantsFindOnlyTheMatchingTask()
        {
            // One task of each type, so the type-checked lookup can be tried against both.
            var na = Seed.SavedTask(owner, "DRY", insId);
            var ins = Seed.SavedTask(owner, "INS", insId);
            var logic = new TaskLogic();
            Assert.Equal(na, logic.GetTaskById(na).taskId);
            Assert.Null(logic.GetTaskById("unknown"));
            // Unknown ids are dropped instead of failing the lookup: three ids go in and two tasks
            // come out.
            Assert.Equal(2, logic.GetTasksByIDs(new List<string> { na, ins, "unknown" }).Count);
            // GetTaskByIdType returns null when the type doesn't match, even for an existing id.
            Assert.NotNull(logic.GetTaskByIdType(ins, "INS"));
            Assert.Null(logic.GetTaskByIdType(ins, "DRY"));
            // The two-argument GetTaskById also requires the task's insurer id to match.
            Assert.NotNull(logic.GetTaskById(na, insId));
            Assert.Null(logic.GetTaskById(na, "other"));
        }

        [Fact]
        public void GetCalendarTaskListsScheduledTasksInTheRange()
        {
            var stranger = Seed.Account("Stranger", true);
            var id = Seed.SavedTask(owner, "DRY", insId);
            // A Seed task is found in a range of tomorrow but not in a range of today; dates are
            // passed as dd/MM/yyyy strings.
            var day = DateTime.Today.AddDays(1).ToString("dd/MM/yyyy");
            Assert.Contains(new TaskLogic().GetCalendatTask(owner, new TaskLogicModel.TaskSearchModel { StartDate = day, EndDate = day }), t => t.taskId == id);
            var today = DateTime.Today.ToString("dd/MM/yyyy");
            Assert.DoesNotContain(new TaskLogic().GetCalendatTask(owner, new TaskLogicModel.TaskSearchModel { StartDate = today, EndDate = today }), t => t.taskId == id);
            // A caller from another company gets an empty list, even with no date range.
            Assert.Empty(new TaskLogic().GetCalendatTask(stranger, new TaskLogicModel.TaskSearchModel()));
        }

        [Fact]
        public void DashboardListsTodaysTasksWithCountsAndSorting()
        {
            // These are new accounts again, so the company holds exactly the two tasks saved
            // below.
            var owner = Seed.Account("Owner", true);
            var stranger = Seed.Account("Stranger", true);
            var first = Seed.SavedTask(owner, "DRY", insId);
            var second = Seed.SavedTask(owner, "INS", insId);

            var byId = new TaskLogic().GetTaskDashboardByCondition(Grid("taskId", DTOrderDir.DESC), owner);
            // The expected order comes from sorting the ids descending, not from the order the
            // tasks were saved in.
            Assert.Equal(new[] { second, first }.OrderByDescending(i => i).ToArray(), byId.data.Select(t => t.taskId).ToArray());
            Assert.Equal(2, byId.totalTask);
            // The first row carries the registration that Seed saves with the task.
            Assert.Equal("1AB234", byId.data[0].carRegis);

            // The search on the taskTypeId column keeps only the INS task, and the sort uses the
            // taskTypeName column at index 4.
            var byType = new TaskLogic().GetTaskDashboardByCondition(Grid("taskTypeName", DTOrderDir.ASC, "taskTypeId", "INS"), owner);
            Assert.Equal(second, byType.data.Single().taskId);
            // recordsTotal is 0 for another company's caller, not just an empty page.
            Assert.Equal(0, new TaskLogic().GetTaskDashboardByCondition(Grid("taskId", DTOrderDir.ASC), stranger).recordsTotal);
        }

        [Fact]
        public void SurveyListsClaimTasksAssignedToTheSurveyor()
        {
            var owner = Seed.Account("Owner", true);
            // Only this DRY task assigned to the surveyor should appear; an unassigned DRY task
            // and an assigned INS task are saved as well.
            var assigned = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            Seed.SavedTask(owner, "DRY", insId);
            Seed.SavedTask(owner, "INS", insId, new Guid(surveyor.acc_id));
            // The caller is built by hand with the surveyorBike role, the surveyor's account and
            // the owner's company.
            var auth = new Authentication { acc_id = surveyor.acc_id, com_id = owner.com_id, Role = new Role { roleId = TaskLogic.surveyorBike, roleName = "Surveyor Bike" } };

            var result = new TaskLogic().GetTaskSurveyByCondition(Grid("taskId", DTOrderDir.ASC), auth);

            Assert.Equal(assigned, result.data.Single().taskId);
            // The row's process name matches the label GetGroupStatusFullReport gives for
            // StatusArrive, and fillTask counts that row.
            Assert.Equal("รอกรอกรายงาน", result.data.Single().taskProcessName);
            Assert.Equal(1, result.fillTask);
            var manager = new Authentication { acc_id = owner.acc_id, com_id = owner.com_id, Role = new Role { roleId = 2, roleName = "Manager" } };
            // A manager of the company who searches TaskProcessId "all" gets two of the three
            // tasks, where the surveyor got one.
            Assert.Equal(2, new TaskLogic().GetTaskSurveyByCondition(Grid("createDate", DTOrderDir.DESC, "TaskProcessId", "all"), manager).recordsTotal);
            // A manager of another company sees none of them, whichever insurer is searched for.
            var stranger = Seed.Account("Stranger", true);
            var outsider = new Authentication { acc_id = stranger.acc_id, com_id = stranger.com_id, Role = new Role { roleId = 2, roleName = "Manager" } };
            Assert.Equal(0, new TaskLogic().GetTaskSurveyByCondition(Grid("createDate", DTOrderDir.DESC, "TaskProcessId", "all", "InsId", insId), outsider).recordsTotal);
        }

        [Fact]
        public void GroupStatusNamesFollowTheProcess()
        {
            var logic = new TaskLogic();
            // GetGroupStatusFullReport turns the arrive and send-task steps into Thai labels, and
            // for cancel it returns the name passed in unchanged.
            Assert.Equal("รอกรอกรายงาน", logic.GetGroupStatusFullReport(TaskLogic.StatusArrive, "Arrive"));
            Assert.Equal("รอตรวจงาน", logic.GetGroupStatusFullReport(TaskLogic.StatusSendTask, "Send"));
            Assert.Equal("Cancel", logic.GetGroupStatusFullReport(TaskLogic.StatusCancel, "Cancel"));
            // GetGroupStatusByInsurerLogin takes a third argument; for the same StatusArrive step,
            // true and false give different labels, and null is accepted for other steps.
            Assert.Equal("เปิดเรื่อง", logic.GetGroupStatusByInsurerLogin(1001, "Open", null));
            Assert.Equal("ส่งรายงานเบื้องต้น", logic.GetGroupStatusByInsurerLogin(TaskLogic.StatusArrive, "Arrive", true));
            Assert.Equal("กำลังปฏิบัติงาน", logic.GetGroupStatusByInsurerLogin(TaskLogic.StatusArrive, "Arrive", false));
            Assert.Equal("ยกเลิก", logic.GetGroupStatusByInsurerLogin(TaskLogic.StatusCancel, "Cancel", null));
        }

        [Fact]
        public void AuthorizationLetsOnlyTheAssigneeAndActiveAccountsIn()
        {
            var stranger = Seed.Account("Stranger", true);
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            var logic = new TaskLogic();
            // Only the assigned surveyor passes; another account or an unknown task id gets status
            // code 403 in the result rather than an exception.
            Assert.True(logic.AuthorizationByAccountIdAndTaskId(new Guid(surveyor.acc_id), taskId).Result);
            Assert.Equal("403", logic.AuthorizationByAccountIdAndTaskId(new Guid(stranger.acc_id), taskId).StatusCode);
            Assert.Equal("403", logic.AuthorizationByAccountIdAndTaskId(new Guid(surveyor.acc_id), "unknown").StatusCode);
            // AuthorizationByAccountId accepts the surveyor and refuses an account id that exists
            // nowhere.
            Assert.True(logic.AuthorizationByAccountId(new Guid(surveyor.acc_id), taskId).Result);
            Assert.Equal("403", logic.AuthorizationByAccountId(Guid.NewGuid(), taskId).StatusCode);
        }

        [Fact]
        public void ViewTaskApproveImageListsTasksInTheProcess()
        {
            var taskId = Seed.SavedTask(owner, "INS", insId);
            // TaskProcessId is given as a string: the new INS task matches 1001 and not 1005.
            var result = new TaskLogic().getViewTaskApproveImage(owner, new TaskLogicModel.TaskSearchModel { TaskId = taskId, TaskProcessId = "1001" });
            Assert.Equal(taskId, result.Tasks.Single().taskId);
            Assert.Empty(new TaskLogic().getViewTaskApproveImage(owner, new TaskLogicModel.TaskSearchModel { TaskId = taskId, TaskProcessId = "1005" }).Tasks);
        }

        [Fact]
        public void ConvertTaskToApiInfoGivesTheTaskForTheApp()
        {
            // The task is assigned to the surveyor, whose id is passed to the conversion as well.
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            var logic = new TaskLogic();
            var info = logic.ConvertTaskToAPITaskInfoResponse(logic.GetTaskById(taskId), surveyor.acc_id);
            Assert.Equal(taskId, info.TaskID);
            Assert.Equal("1AB234", info.CarRegis);
            // A task saved through Seed comes out with IsManual true.
            Assert.True(info.IsManual);
            // TaskGenerateCode round-trips: GetTaskIdFromTaskGenerateCode gives back the task id.
            Assert.Equal(taskId, TaskLogic.GetTaskIdFromTaskGenerateCode(info.TaskGenerateCode));
            Assert.NotNull(info.Na);
            // ConvertTaskProcessToAPI carries the process name that the seeded masters give the
            // task's current step.
            Assert.Equal("P1001", logic.ConvertTaskProcessToAPI(logic.GetTaskById(taskId).taskProcess).TaskProcessName);
        }

        [Fact]
        public void InsurerUsersSeeTheTasksOfTheirInsurer()
        {
            // The second insurer has the same name, so the filter must go by insurer id and not by
            // name.
            var otherInsurer = Seed.SavedInsurer("Insurer").InsID;
            var ours = Seed.SavedTask(owner, "INS", insId);
            var theirs = Seed.SavedTask(owner, "INS", otherInsurer);
            var ourClaim = Seed.SavedTask(owner, "DRY", insId);
            // A user of the first insurer sees both its INS and DRY tasks in the task list, while
            // the dashboard shows only the INS one.
            var insurer = Seed.InsurerUser(insId);

            var tasks = new TaskLogic().getTask(insurer, new TaskLogicModel.TaskSearchModel()).Tasks.Select(t => t.taskId).ToList();
            Assert.Contains(ours, tasks);
            Assert.Contains(ourClaim, tasks);
            Assert.DoesNotContain(theirs, tasks);

            // The dashboard shows an insurer company only its insurer's inspections.
            var dashboard = new TaskLogic().GetTaskDashboardByCondition(Grid("taskId", DTOrderDir.ASC), insurer);
            Assert.Equal(ours, dashboard.data.Single().taskId);
        }

        [Fact]
        public void TransferToInsurerListsClaimsWithAnInsurerTaskReference()
        {
            // Saving a task with a reference tells the insurer's task service (its stand-in here).
            MideFen.WebStandIns.SEICStandIn.Shared.Start();
            // A unique reference is registered with the shared task service object before the task
            // is saved with it.
            var reference = Seed.TaskUnique("SEIC-");
            MideFen.WebStandIns.SEICStandIn.Shared.AddTask(new MideFen.Intergration.APIResponse.TaskAssignment { taskId = reference });
            var sent = Seed.NewTask(owner, "DRY", insId);
            sent.telnefenTaskRef = reference;
            // saveTask is called directly rather than Seed, so the reference goes through the save
            // path that records the accept status update checked below.
            var sentId = new TaskLogic().saveTask(sent, owner, null).Result.Task.taskId;
            // A second task with no reference, which the transfer list must leave out.
            Seed.SavedTask(owner, "DRY", insId);

            var result = new TaskLogic().GetTaskTransferToInsurerByCondition(Grid("taskId", DTOrderDir.ASC), owner);

            // Exactly one accept update exists for this reference, and it carries the saved task's
            // id.
            Assert.Equal(sentId, MideFen.WebStandIns.SEICStandIn.Shared.StatusUpdates.Single(u => u.TaskRef == reference && u.Status == "accept").TaskId);
            Assert.Equal(sentId, result.data.Single().TaskID);
            Assert.Equal("Insurer", result.data.Single().InsName);
            Assert.Equal(1, result.totalTask);
            // A SendDataInsurerStatus search of success leaves the list empty, since the saved
            // task doesn't match that filter.
            Assert.Empty(new TaskLogic().GetTaskTransferToInsurerByCondition(Grid("taskId", DTOrderDir.ASC, "SendDataInsurerStatus", "success"), owner).data);
        }
    }
}
