/*
 * Tests how TaskLogic creates, updates, duplicates and imports tasks. It also covers how task
 * types, priorities, processes, actions, notify types and reasons are saved and listed, and how
 * consumer tokens, task codes and QR-code logs behave. Every test starts from the masters of
 * Seed.TaskMasters, an owner account in the database's shared company and an insurer of its own,
 * and saves tasks through Seed or TaskLogic as the program does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class TaskCreateTests : IClassFixture<DatabaseFixture>
    {
        private readonly Authentication owner;
        private readonly string insId;

        /// <summary>
        /// Runs before each test; TaskMasters writes its rows only on its first call for this
        /// class's database.
        /// </summary>
        public TaskCreateTests()
        {
            Seed.TaskMasters();
            owner = Seed.Account();
            insId = Seed.SavedInsurer("Insurer").InsID;
        }

        [Fact]
        public void SaveTaskMakesAnInspectionAndANaTaskWithIdsFromTheRunningNumber()
        {
            var ins = new TaskLogic().saveTask(Seed.NewTask(owner, "INS", insId), owner, null);
            Assert.True(ins.Result.Success, ins.Message);
            var na = new TaskLogic().saveTask(Seed.NewTask(owner, "DRY", insId), owner, null);
            Assert.True(na.Result.Success, na.Message);

            var companyCode = new CompanyLogic().GetCompanyById(owner.com_id).com_code;
            // Ids start with the owner's company code and the task type.
            Assert.StartsWith(companyCode + "INS", ins.Result.Task.taskId);
            Assert.StartsWith(companyCode + "DRY", na.Result.Task.taskId);
            // Both type codes have three letters, so cutting the company code plus three
            // characters leaves the part after the type. For a code "C05", the ids "C05INS..." and
            // "C05DRY..." each lose six characters, and what is left must differ.
            Assert.NotEqual(ins.Result.Task.taskId.Substring(companyCode.Length + 3), na.Result.Task.taskId.Substring(companyCode.Length + 3));
            var saved = new TaskLogic().GetTaskById(na.Result.Task.taskId);
            Assert.Equal(insId, saved.insId);
            // A new task has one process log, at process 1001.
            Assert.Equal(1001, saved.TaskProcessLogs.Single().taskProcessId);
            Assert.NotNull(new TaskLogic().GetTaskById(ins.Result.Task.taskId).Inspection);
        }

        [Fact]
        public void SaveTaskRefusesABadInformerTelephone()
        {
            var task = Seed.NewTask(owner, "DRY", insId);
            // A dash in the number is refused.
            task.informerTel = "08-1234567";
            var result = new TaskLogic().saveTask(task, owner, null);
            Assert.Equal("405", result.StatusCode);
            // A refused task keeps NEWID, so no id was assigned to it.
            Assert.Equal(TaskLogic.NEWID, task.taskId);
        }

        [Fact]
        public void SaveTaskShortFormUpdatesAStoredInspectionTask()
        {
            var taskId = Seed.SavedTask(owner, "INS", insId);
            var task = new TaskLogic().GetTaskById(taskId);
            // Only the fields the short form needs are set: type, process, action and notify type,
            // plus the car data and inspection taken from the stored task.
            var update = new Task { taskId = taskId, taskTypeId = "INS", taskProcessId = TaskLogic.StatusSendTask, taskActionId = task.taskActionId, notifyId = 1, CarInfo = task.CarInfo, Inspection = task.Inspection };

            var result = new TaskLogic().saveTask(update, owner);

            Assert.True(result.Result.Success, result.Message);
            Assert.Equal(TaskLogic.StatusSendTask, new TaskLogic().GetTaskById(taskId).taskProcessId);
        }

        [Fact]
        public void DuplicateTaskCopiesATaskAndMarksTheSourceAsDuplicated()
        {
            var taskId = Seed.SavedTask(owner, "INS", insId);
            // A task not yet copied reports false.
            Assert.False(new TaskLogic().IsDuplicateTask(taskId));

            var copyId = new TaskLogic().DuplicateTask(taskId, owner.acc_id);
            var callCenterCopyId = new TaskLogic().DuplicateTaskCallCenterType(taskId, owner.acc_id);

            Assert.True(new TaskLogic().IsDuplicateTask(taskId));
            var copy = new TaskLogic().GetTaskById(copyId);
            Assert.Equal(taskId, copy.RefTaskId);
            Assert.Equal("1AB234", copy.CarInfo.carRegis);
            Assert.NotNull(copy.Inspection);
            // The copy's single log carries the source's current process.
            Assert.Equal(new TaskLogic().GetTaskById(taskId).taskProcessId, copy.TaskProcessLogs.Single().taskProcessId);
            var callCenterCopy = new TaskLogic().GetTaskById(callCenterCopyId);
            Assert.Equal("FRS", callCenterCopy.taskTypeId);
            // The call-center copy is of type FRS and starts again at process 1001.
            Assert.Equal(1001, callCenterCopy.TaskProcessLogs.Single().taskProcessId);
            // An unknown source id gives an empty string from both copy methods.
            Assert.Equal("", new TaskLogic().DuplicateTask("unknown", owner.acc_id));
            Assert.Equal("", new TaskLogic().DuplicateTaskCallCenterType("unknown", owner.acc_id));
        }

        [Fact]
        public void ImportTaskInspectionSavesTheListWithTheOwnersCompanyIds()
        {
            var tasks = new List<Task> { Seed.NewTask(owner, "INS", insId), Seed.NewTask(owner, "INS", insId) };

            var result = new TaskLogic().importTaskInspection(tasks, owner);

            Assert.True(result.Result, result.Message);
            // Each imported task gets its own id, which is written back into the list's objects.
            Assert.NotEqual(tasks[0].taskId, tasks[1].taskId);
            Assert.Equal(2, new TaskLogic().GetTasksByIDs(new List<string> { tasks[0].taskId, tasks[1].taskId }).Count);
            // An account whose company id is a new Guid makes the import fail.
            Assert.False(new TaskLogic().importTaskInspection(new List<Task> { Seed.NewTask(owner, "INS", insId) }, new Authentication { acc_id = owner.acc_id, com_id = Guid.NewGuid() }).Result);
        }

        [Fact]
        public void UpdateIsAutoAssignClaimSetsTheFlag()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            new TaskLogic().UpdateIsAutoAssignClaim(taskId, true);
            Assert.True(new TaskLogic().GetTaskById(taskId).IsAutoAssignClaim);
            // An unknown id only has to pass without an exception.
            new TaskLogic().UpdateIsAutoAssignClaim("unknown", true);
        }

        [Fact]
        public void TaskMastersAreSavedAndListed()
        {
            var logic = new TaskLogic();
            // INS already exists from TaskMasters, so this save updates it rather than adding a
            // type.
            Assert.True(logic.saveTaskType(new TaskType { taskTypeId = "INS", taskTypeName = "Inspection", sort = 5, isActive = false }, owner).Result);
            Assert.Equal("Inspection", new TaskLogic().getTaskType("INS").Single().taskTypeName);
            // Inactive types are left out when isActive is true.
            Assert.DoesNotContain(new TaskLogic().getTaskType(isActive: true), t => t.taskTypeId == "INS");
            // Puts INS back to active, because the other tests of this class share the database
            // and save INS tasks.
            logic.saveTaskType(new TaskType { taskTypeId = "INS", taskTypeName = "INS", sort = 1, isActive = true }, owner);

            using (var context = new MyContext())
            {
                // Row 9 numbers priorities with prefix PR and two digits, so the first priority
                // saved without an id gets PR01.
                new Repository<Running>(context).Add(new Running { ID = 9, Running_type = 9, Prefix = "PR", LengthNumber = 2, isActive = true });
                context.SaveChanges();
                // The model maps TaskReason as sharing TaskComment's key, so EF can't insert one.
                context.Database.ExecuteSqlCommand("INSERT INTO TaskReason (reason_desc, comment_type_id, isActive) VALUES ('Moved', '1', 1), ('Old', '1', 0)");
            }
            Assert.True(new TaskLogic().saveTaskPriority(new TaskPriority { taskPriorityName = "High", point = 3, isActive = true }, owner).Result);
            // Saving with PR01 edits the priority made just before, as the next line reads one row
            // named Urgent.
            Assert.True(new TaskLogic().saveTaskPriority(new TaskPriority { taskPriorityId = "PR01", taskPriorityName = "Urgent", point = 5, isActive = true }, owner).Result);
            Assert.Equal("Urgent", new TaskLogic().getTaskPriority("PR01").Single().taskPriorityName);

            // getTaskProcess and getAllTaskProcess both return the eleven processes TaskMasters
            // wrote.
            Assert.Equal(Seed.TaskProcesses.Length, new TaskLogic().getTaskProcess().Count);
            // TaskMasters names each process "P" followed by its id.
            Assert.Equal("P1005", new TaskLogic().getTaskProcess(1005).Single().taskProcessName);
            Assert.Equal(Seed.TaskProcesses.Length, new TaskLogic().getAllTaskProcess().Count);
            Assert.Equal("Action", new TaskLogic().getTaskAction(1).Single().taskActionName);
            Assert.Equal("Notify", new TaskLogic().GetNotifyType(1).Single().notifyName);
            // Of the two reasons of comment type 1, only the active one is returned.
            Assert.Equal("Moved", new TaskLogic().getTaskReasonByCommentTypeId("1").Single().ReasonDesc);
        }

        [Fact]
        public void ConsumerTokenIsIssuedForATaskAndFoundByItsCode()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            var first = new TaskTokenForConsumerLogic().AddTaskTokenForConsumerByTaskId(taskId, owner.acc_id);
            var second = new TaskTokenForConsumerLogic().AddTaskTokenForConsumerByTaskId(taskId, owner.acc_id);
            // A token code is six lower-case letters.
            Assert.Matches("^[a-z]{6}$", second.Result.TokenCode);

            // A new code expires the task's earlier one.
            Assert.Null(new TaskTokenForConsumerLogic().GetTaskTokenForConsumerByTokenCode(first.Result.TokenCode));
            var token = new TaskTokenForConsumerLogic().GetTaskTokenForConsumerByTokenCode(second.Result.TokenCode);
            Assert.Equal(taskId, token.TaskId);
            // A code marked as used is no longer found.
            new TaskTokenForConsumerLogic().UpdateTaskTokenIsUsedByTaskTokenId(token.TaskTokenId);
            Assert.Null(new TaskTokenForConsumerLogic().GetTaskTokenForConsumerByTokenCode(second.Result.TokenCode));
            // An account id that matches no account gives status 403.
            Assert.Equal("403", new TaskTokenForConsumerLogic().AddTaskTokenForConsumerByTaskId(taskId, Guid.NewGuid().ToString()).StatusCode);
        }

        [Fact]
        public void TaskGenerateCodeRoundTripsAndQRCodeLogsAreKept()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            var code = TaskLogic.GetTaskGenerateCode(taskId);
            // The code is derived from the task id and can be turned back into it.
            Assert.NotEqual(taskId, code);
            Assert.Equal(taskId, TaskLogic.GetTaskIdFromTaskGenerateCode(code));

            // The code is reported as a duplicate after a QR-code task log with it is saved, and
            // not before.
            Assert.False(new SurveyorQRCodeTaskLogLogic().IsDuplicateTaskGenerateCode(code));
            var taskLog = new SurveyorQRCodeTaskLog { TaskGenerateCode = code, TaskId = taskId, SurveyorAccId = new Guid(owner.acc_id) };
            Assert.True(new SurveyorQRCodeTaskLogLogic().SaveSurveyorQRCodeTaskLog(taskLog).Result);
            Assert.True(new SurveyorQRCodeTaskLogLogic().IsDuplicateTaskGenerateCode(code));
            Assert.Equal(taskId, new SurveyorQRCodeTaskLogLogic().GetSurveyorQRCodeTaskLogById(taskLog.Id.ToString()).TaskId);

            var log = new SurveyorQRCodeLog { AccId = new Guid(owner.acc_id) };
            Assert.True(new SurveyorQRCodeLogLogic().SaveSurveyorQRCodeLog(log).Result);
            // A log saved with no user is created by "system".
            Assert.Equal("system", new SurveyorQRCodeLogLogic().GetSurveyorQRCodeLogById(log.Id.ToString()).CreateBy);
            // An unknown id gives null.
            Assert.Null(new SurveyorQRCodeLogLogic().GetSurveyorQRCodeLogById(Guid.NewGuid().ToString()));
        }
    }
}
