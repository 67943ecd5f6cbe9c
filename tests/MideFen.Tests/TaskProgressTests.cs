/*
 * Drives the write side of task handling: surveyor process steps, saves that approve or reject
 * images, rejects that give a reason, status moves by external reference, assignment by upload,
 * work reservation, and TaskProcessLogic's logs, tracking points and process lookups. The
 * constructor seeds the masters, three accounts and an insurer before every test, and Log builds
 * the process request with fixed coordinates. Results are read back through GetTaskById or a fresh
 * MyContext, and refusals are checked through StatusCode strings such as 403 and 407 or through
 * Result.Success and the message.
 */
using System;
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
    public class TaskProgressTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// stranger is a separate account, used to try steps on tasks that are assigned to
        /// surveyor.
        /// </summary>
        private readonly Authentication owner, surveyor, stranger;
        private readonly string insId;

        public TaskProgressTests()
        {
            Seed.TaskMasters();
            owner = Seed.Account();
            surveyor = Seed.Account("Surveyor");
            stranger = Seed.Account("Stranger");
            insId = Seed.SavedInsurer("Insurer").InsID;
        }

        private static APITaskProcessLog Log(string taskId, Authentication by, int process)
        {
            // The process id is sent as its decimal string; the coordinates are fixed because none
            // of these tests checks them.
            return new APITaskProcessLog { taskId = taskId, accId = by.acc_id, TaskProcessId = process.ToString(), latitude = "13.7", longitude = "100.5" };
        }

        /// <summary>The surveyor's steps end in T-SQL run on SQL Server; their checks come first and answer here.</summary>
        [Fact]
        public void UpdateTaskProcessRefusesStepsOutOfOrderOrOfOthers()
        {
            // Both tasks are assigned to the surveyor, so any refusal below comes from the step or
            // the account, not from the assignment.
            var ins = Seed.SavedTask(owner, "INS", insId, new Guid(surveyor.acc_id));
            var na = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));

            // Moving a new INS task straight to StatusArrive gives 407, as does a step by an
            // account the task isn't assigned to; an unknown task id gives 403.
            Assert.Equal("407", new TaskLogic().UpdateTaskProcess(ins, TaskLogic.StatusArrive, surveyor.acc_id, surveyor, Log(ins, surveyor, TaskLogic.StatusArrive)).StatusCode);
            Assert.Equal("407", new TaskLogic().UpdateTaskProcess(na, TaskLogic.StatusAcceptTask, stranger.acc_id, stranger, Log(na, stranger, TaskLogic.StatusAcceptTask)).StatusCode);
            Assert.Equal("403", new TaskLogic().UpdateTaskProcess("unknown", TaskLogic.StatusAcceptTask, surveyor.acc_id, surveyor, Log("unknown", surveyor, TaskLogic.StatusAcceptTask)).StatusCode);
            // The refused step leaves the task at its starting process, 1001.
            Assert.Equal(1001, new TaskLogic().GetTaskById(ins).taskProcessId);
        }

        [Fact]
        public void SaveTaskApprovesAnInspectionAndRecordsTheFees()
        {
            var taskId = Seed.SavedTask(owner, "INS", insId, new Guid(surveyor.acc_id));
            var task = new TaskLogic().GetTaskById(taskId);
            // Approval is done by setting the process id on the loaded task and saving the whole
            // task.
            task.taskProcessId = TaskLogic.StatusApproveImage;

            // The fee arguments are strings; the insurer's fee row later shows a Price of 300.
            var result = new TaskLogic().saveTask(task, owner, null, null, null, "300", "5", new TaskLogicModel.TaskMailModel());

            Assert.True(result.Result.Success, result.Message);
            Assert.Equal(Business.Utility.FCMNotification.EPushType.ApproveImage, result.Result.PushType);
            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(TaskLogic.StatusApproveImage, saved.taskProcessId);
            Assert.Equal(2, saved.TaskProcessLogs.Count);
            // Fees are read straight from the BikeTransaction rows: two rows for this task, one of
            // them owned by the insurer.
            using (var context = new MyContext())
            {
                var fees = new Repository<BikeTransaction>(context).Find(b => b.TaskID == taskId).ToList();
                Assert.Equal(2, fees.Count);
                Assert.Equal(300, fees.Single(f => f.TransactionOwner == BikeTransactionLogic.TransactionOwnerInsurer).Price);
            }
        }

        [Fact]
        public void SaveTaskRejectsTheImagesOfANaTask()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            var task = new TaskLogic().GetTaskById(taskId);
            task.taskProcessId = TaskLogic.StatusRejectImage;

            // The owner saves, yet the reject log below is recorded under the assigned surveyor's
            // account.
            var result = new TaskLogic().saveTask(task, owner, null);

            Assert.True(result.Result.Success, result.Message);
            Assert.Equal(Business.Utility.FCMNotification.EPushType.RejectImage, result.Result.PushType);
            var log = new TaskLogic().GetTaskById(taskId).TaskProcessLogs.Single(l => l.taskProcessId == TaskLogic.StatusRejectImage);
            Assert.Equal(new Guid(surveyor.acc_id), log.accId);
        }

        [Fact]
        public void UpdateTaskProcessRejectReturnsTheTaskWithAReason()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));

            // An account the task isn't assigned to gets 407; the surveyor's reject then stores
            // "Too far" as the task's comment of type 5.
            Assert.Equal("407", new TaskLogic().UpdateTaskProcessReject(taskId, TaskLogic.StatusRejectTask, stranger.acc_id, stranger).StatusCode);
            var result = new TaskLogic().UpdateTaskProcessReject(taskId, TaskLogic.StatusRejectTask, surveyor.acc_id, surveyor, null, "Too far");

            Assert.True(result.Result, result.SystemErrorMessage);
            var task = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(TaskLogic.StatusRejectTask, task.taskProcessId);
            Assert.Equal("Too far", task.TaskComments.Single(c => c.comment_type_id == "5").commentDesc);
        }

        [Fact]
        public void UpdateTaskProcessByBribeFenStatusIdMovesTheTaskAndLogsIt()
        {
            // The task is saved through saveTask with a RefBribefen reference and scheduled now;
            // CheckOnWorking stays false until the status move below.
            var task = Seed.NewTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            task.RefBribefen = Seed.TaskUnique("TR");
            task.scheduleDate = DateTime.Now;
            var taskId = new TaskLogic().saveTask(task, owner, null).Result.Task.taskId;
            Assert.False(new TaskLogic().CheckOnWorking(new Guid(surveyor.acc_id)));

            // The external status id passed is StatusStartTask minus 1000, and the task ends at
            // StatusStartTask with a log under the assigned surveyor.
            Assert.True(new TaskLogic().UpdateTaskProcessByBribeFenStatusID(task.RefBribefen, TaskLogic.StatusStartTask - 1000).Result);

            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(TaskLogic.StatusStartTask, saved.taskProcessId);
            Assert.Contains(saved.TaskProcessLogs, l => l.taskProcessId == TaskLogic.StatusStartTask && l.accId == new Guid(surveyor.acc_id));
            Assert.True(new TaskLogic().CheckOnWorking(new Guid(surveyor.acc_id)));
            // An unknown reference and an unmapped status id of 99 both give 403.
            Assert.Equal("403", new TaskLogic().UpdateTaskProcessByBribeFenStatusID("unknown", 3).StatusCode);
            Assert.Equal("403", new TaskLogic().UpdateTaskProcessByBribeFenStatusID(task.RefBribefen, 99).StatusCode);
        }

        [Fact]
        public void UpdateTaskByUploadAssignsTheUploader()
        {
            // The task has no assignee; an upload assigns the uploader and sets IsUpload.
            var taskId = Seed.SavedTask(owner, "INS", insId);
            Assert.True(new TaskLogic().UpdateTaskByUpload(taskId, surveyor.acc_id).Result);
            var task = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(new Guid(surveyor.acc_id), task.assignAccId);
            Assert.True(task.IsUpload);
            Assert.Equal("403", new TaskLogic().UpdateTaskByUpload("unknown", surveyor.acc_id).StatusCode);
        }

        [Fact]
        public void WorkReservationIsHeldByOneUserUntilTheyLetItGo()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            // The Task object carries only the id, the reserving owner and the reservation flag.
            var reserve = new Task { taskId = taskId, taskOwnerId = new Guid(owner.acc_id), IsWorkApprovalReservation = true };

            // The holder's own check succeeds and reports the reserver's name from the owner
            // account.
            var mine = new TaskLogic().CheckTaskWorkReservation(reserve, owner);
            Assert.True(mine.Result.Success);
            Assert.Equal("Somchai S", mine.Result.ReservationBy);

            // Another user is refused and told who holds the reservation.
            var theirs = new TaskLogic().CheckTaskWorkReservation(reserve, stranger);
            Assert.False(theirs.Result.Success);
            Assert.Equal("Somchai S", theirs.Result.ReservationBy);
            // A release by the stranger is refused as well; only the holder's release succeeds and
            // clears the stored flag.
            Assert.False(new TaskLogic().CheckTaskWorkReservation(new Task { taskId = taskId, IsWorkApprovalReservation = false }, stranger).Result.Success);

            Assert.True(new TaskLogic().CheckTaskWorkReservation(new Task { taskId = taskId, IsWorkApprovalReservation = false }, owner).Result.Success);
            Assert.False(new TaskLogic().GetTaskById(taskId).IsWorkApprovalReservation);
        }

        [Fact]
        public void TaskProcessLogicKeepsLogsTrackingPointsAndLooksUpProcesses()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            var logic = new TaskProcessLogic();
            var log = new TaskProcessLog { taskId = taskId, accId = new Guid(surveyor.acc_id), taskProcessId = TaskLogic.StatusAcceptTask, latitude = "1", longitude = "2", createDate = DateTime.Now };
            // The first log for a step is saved; the same task and step again gives 400, even a
            // second later and with no account.
            Assert.True(logic.CreateTaskProcessLog(log).Result);
            // The same step again is refused.
            Assert.Equal("400", new TaskProcessLogic().CreateTaskProcessLog(new TaskProcessLog { taskId = taskId, taskProcessId = TaskLogic.StatusAcceptTask, createDate = DateTime.Now.AddSeconds(1) }).StatusCode);

            // Two points are saved for the surveyor and GetTrackingPoint returns the second one;
            // an unknown account gets an object whose Latitude is null, not a null object.
            Assert.True(new TaskProcessLogic().CreateTrackingPoint(new TrackingPoint { AccId = new Guid(surveyor.acc_id), Latitude = "1", Longitude = "2" }).Result);
            new TaskProcessLogic().CreateTrackingPoint(new TrackingPoint { AccId = new Guid(surveyor.acc_id), Latitude = "3", Longitude = "4" });
            Assert.Equal("3", new TaskProcessLogic().GetTrackingPoint(new Guid(surveyor.acc_id)).Latitude);
            Assert.Null(new TaskProcessLogic().GetTrackingPoint(Guid.NewGuid()).Latitude);

            // In the seeded masters StatusArrive is named P1004, and both external-id lookups map
            // 4 to it; an unmapped 7 gives a process with id 0 rather than null.
            Assert.Equal("P1004", new TaskProcessLogic().GetTaskProcessById(TaskLogic.StatusArrive).taskProcessName);
            Assert.Equal(TaskLogic.StatusArrive, new TaskProcessLogic().GetTaskProcessByBribeFenStatusId(4).taskProcessId);
            Assert.Equal(TaskLogic.StatusArrive, new TaskProcessLogic().GetTaskProcessBytsoftStatusId(4).taskProcessId);
            Assert.Equal(0, new TaskProcessLogic().GetTaskProcessBytsoftStatusId(7).taskProcessId);
        }

        [Fact]
        public void GetLocationAccidentListsTodaysLocatedClaims()
        {
            // This claim is scheduled now and has coordinates; the plain Seed task saved after it
            // must not appear.
            var task = Seed.NewTask(owner, "FRS", insId);
            task.scheduleDate = DateTime.Now;
            task.scheduleLatitude = "13.7";
            task.scheduleLongitude = "100.5";
            var today = new TaskLogic().saveTask(task, owner, null).Result.Task.taskId;
            var tomorrow = Seed.SavedTask(owner, "FRS", insId);

            var found = new TaskProcessLogic().GetLocationAccident();

            Assert.Contains(found, t => t.taskId == today);
            Assert.DoesNotContain(found, t => t.taskId == tomorrow);
        }

        [Fact]
        public void AnInsurerCannotCancelATaskAlreadyUnderWay()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            // The surveyor first moves the task to StatusSendTask, so work on it is already under
            // way.
            new TaskLogic().UpdateTaskProcessFullReport(new Task { taskId = taskId, taskProcessId = TaskLogic.StatusSendTask }, surveyor.acc_id);
            var task = new TaskLogic().GetTaskById(taskId);
            task.taskProcessId = TaskLogic.StatusCancel;
            // An account with com_type_id 1001 and role 2 is built from the owner's ids to cancel
            // as an insurer user.
            var insurer = new Authentication { acc_id = owner.acc_id, first_name = "Insurer", last_name = "U", com_id = owner.com_id, com_type_id = 1001, Role = new Role { roleId = 2 } };

            var result = new TaskLogic().saveTask(task, insurer, null, new TaskComment { commentDesc = "No longer needed" });

            // The cancel is refused with the Thai message, and the task keeps its StatusSendTask
            // process.
            Assert.False(result.Result.Success);
            Assert.Equal("ไม่สามารถยกเลิกงานได้ เนื่องจากมีการดำเนินการไปแล้ว", result.Message);
            Assert.Equal(TaskLogic.StatusSendTask, new TaskLogic().GetTaskById(taskId).taskProcessId);
        }
    }
}
