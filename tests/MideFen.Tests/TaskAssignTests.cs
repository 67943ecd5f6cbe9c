/*
 * Tests how TaskLogic and TaskCommentLogic assign tasks and handle comments on tasks saved through
 * Seed: moving tasks between calendar sections, transferring a task to another company, manual
 * assignment, the comment list operations and the comment left when driver data changes. Each test
 * asserts through fresh logic instances and reads comments straight from the database with
 * Seed.TaskComments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class TaskAssignTests : IClassFixture<DatabaseFixture>
    {
        private readonly Authentication owner, surveyor;
        private readonly string insId;

        /// <summary>
        /// xUnit builds the class anew for each test. TaskMasters then returns early, both accounts
        /// share the department cached for this database, and each test gets a new insurer.
        /// </summary>
        public TaskAssignTests()
        {
            Seed.TaskMasters();
            owner = Seed.Account();
            surveyor = Seed.Account("Surveyor");
            insId = Seed.SavedInsurer("Insurer").InsID;
        }

        [Fact]
        public void SaveTaskCalendarMovesTasksBetweenSectionsTogether()
        {
            var toSurveyor = Seed.SavedTask(owner, "DRY", insId);
            var toBike = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            // The unassigned task goes to the surveyor's section and the assigned one goes to the
            // bike section.
            var calendars = new List<TaskLogicModel.TaskCalendarSave>
            {
                new TaskLogicModel.TaskCalendarSave { TaskId = toSurveyor, SectionId = surveyor.acc_id },
                new TaskLogicModel.TaskCalendarSave { TaskId = toBike, SectionId = TaskLogic.CalendarSectionBike },
            };

            Assert.True(new TaskLogic().SaveTaskCalendar(calendars, owner).Result);

            Assert.Equal(new Guid(surveyor.acc_id), new TaskLogic().GetTaskById(toSurveyor).assignAccId);
            var bike = new TaskLogic().GetTaskById(toBike);
            // The bike section clears the assignee, sets IsBike and leaves one comment of type
            // "4".
            Assert.Null(bike.assignAccId);
            Assert.True(bike.IsBike);
            Assert.Single(Seed.TaskComments(toBike), c => c.comment_type_id == "4");

            // A section that is no account id rolls the whole batch back.
            calendars[0].SectionId = TaskLogic.CalendarSectionNoAssign;
            // Only this entry is invalid; the assertion after the call shows that the valid first
            // entry was not applied either.
            calendars[1].SectionId = "not-an-account";
            Assert.False(new TaskLogic().SaveTaskCalendar(calendars, owner).Result);
            Assert.NotNull(new TaskLogic().GetTaskById(toSurveyor).assignAccId);
        }

        [Fact]
        public void TransferTaskToCompanySetsTheAssignedCompany()
        {
            // ownCompany gives this account a company apart from the owner's.
            var surveyor = Seed.Account("Other", true);
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            Assert.True(new TaskLogic().transferTaskToCompany(taskId, surveyor.com_id.ToString(), owner).Result);
            Assert.Equal(surveyor.com_id, new TaskLogic().GetTaskById(taskId).assignComId);
            // The surveyor's company now sees the task.
            Assert.Equal(1, new TaskLogic().getTask(surveyor, new TaskLogicModel.TaskSearchModel { TaskId = taskId }).total_record);

            var unknown = new TaskLogic().transferTaskToCompany("unknown", surveyor.com_id.ToString(), owner);
            Assert.False(unknown.Result);
            Assert.Equal("Task Id not found !", unknown.Message);
            // A company id that is not a Guid also fails.
            Assert.False(new TaskLogic().transferTaskToCompany(taskId, "not-a-guid", owner).Result);
        }

        [Fact]
        public void SaveTaskAssignsASurveyorWithAManualAssignComment()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            // The flag is set first so the test can show that a manual assignment clears it.
            new TaskLogic().UpdateIsAutoAssignClaim(taskId, true);
            var task = new TaskLogic().GetTaskById(taskId);
            task.assignAccId = new Guid(surveyor.acc_id);

            // Passing a TaskComment makes saveTask record the assignment as a manual-assign
            // comment and report the AssignJob push type.
            var result = new TaskLogic().saveTask(task, owner, new TaskComment());

            Assert.True(result.Result.Success, result.Message);
            Assert.Equal(Business.Utility.FCMNotification.EPushType.AssignJob, result.Result.PushType);
            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(new Guid(surveyor.acc_id), saved.assignAccId);
            Assert.False(saved.IsAutoAssignClaim);
            // Single holds because the task was saved unassigned, so the save left no other
            // comment.
            Assert.Equal(TaskCommentLogic.TaskCommentTypeManualAssign, Seed.TaskComments(taskId).Single().comment_type_id);
        }

        [Fact]
        public void TaskCommentsAreSavedListedEditedAndDeleted()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            var logic = new TaskCommentLogic();
            var note = new TaskComment { task_Id = taskId, commentDesc = "Call first" };
            // saveTaskComment returns the new comment's id as a string.
            var id = int.Parse(logic.saveTaskComment(note, owner).Result);
            new TaskCommentLogic().saveTaskCommentNoSendPush(new TaskComment { task_Id = taskId, commentDesc = "Typed", comment_type_id = "9" }, owner);
            // Adds an auto-assign comment whose text carries the distance 2.5.
            new TaskCommentLogic().SaveTaskCommentAutoAssign(taskId, "Place", "01/01/2027 10:00", 2.5, owner);

            // The assignment at creation left a manual-assign comment too.
            Assert.Equal(4, new TaskCommentLogic().getTaskCommentList(owner, taskId).Count);
            Assert.Equal("Call first", new TaskCommentLogic().getTaskCommentList(owner, taskId, id).Single().commentDesc);
            // Of the four comments, only the note has no comment type.
            Assert.Equal("Call first", new TaskCommentLogic().GetTaskCommentsByCommentTypeIsNull(taskId).Result.TaskComments.Single().CommentDesc);
            Assert.Contains("2.5", Seed.TaskComments(taskId).Single(c => c.comment_type_id == TaskCommentLogic.TaskCommentTypeAutoAssign).commentDesc);

            // A set comment_Id makes the save edit that comment instead of adding one.
            new TaskCommentLogic().saveTaskComment(new TaskComment { comment_Id = id, task_Id = taskId, commentDesc = "Call twice", isActive = true }, owner);
            Assert.Equal("Call twice", new TaskCommentLogic().getTaskCommentList(owner, taskId, id).Single().commentDesc);
            Assert.True(new TaskCommentLogic().deleteTaskComment(new TaskComment { comment_Id = id }, owner).Result);
            // Deleting the note takes the list from 4 to 3.
            Assert.Equal(3, new TaskCommentLogic().getTaskCommentList(owner, taskId).Count);
        }

        [Fact]
        public void AddTaskCommentByApiSavesTheAccountsComment()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            var result = new TaskCommentLogic().AddTaskCommentByAPI(taskId, surveyor.acc_id, "On my way");
            Assert.Equal("On my way", result.Result.CommentDesc);
            Assert.Equal(surveyor.acc_id, result.Result.AccId);
            // createBy is the account's first and last name, as Seed.Account made them
            // ("Surveyor", "S").
            Assert.Equal("Surveyor S", Seed.TaskComments(taskId).Single().createBy);
            // An account id that matches no account gives status 500.
            Assert.Equal("500", new TaskCommentLogic().AddTaskCommentByAPI(taskId, Guid.NewGuid().ToString(), "x").StatusCode);
        }

        [Fact]
        public void ChangedDriverDataLeavesAnEditComment()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            var oldTask = new Task { taskId = taskId, CarInfo = new CarInfo { CarDriverName = "Old Name", CarDriverTel = "0811111111" } };
            var newTask = new Task { taskId = taskId, CarInfo = new CarInfo { CarDriverName = "New Name", CarDriverTel = "0811111111" } };

            new TaskLogic().CheckAndInsertCommentWhenChangeData(newTask, oldTask, owner);
            // Comparing a task with itself finds no change and adds nothing, so exactly one
            // comment exists below.
            new TaskLogic().CheckAndInsertCommentWhenChangeData(newTask, newTask, owner);

            var comment = Seed.TaskComments(taskId).Single();
            Assert.Equal("9", comment.comment_type_id);
            Assert.Contains("Old Name", comment.commentDesc);
            Assert.Contains("New Name", comment.commentDesc);
            Assert.DoesNotContain("0811111111", comment.commentDesc);
        }
    }
}
