using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Intergration.APIResponse;
using MideFen.WebStandIns;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>What third parties read of a task: the insurer's transfer, the browser extension's views, the reference of the claims partner.</summary>
    [Trait("Category", "Database")]
    public class DetailThirdPartyTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Owner of every task a test seeds. It is created anew per fact, so tasks from one test
        /// never share an owner with another's.
        /// </summary>
        private readonly AccountProfile _surveyor;

        public DetailThirdPartyTests()
        {
            _surveyor = Seed.DetailAccount();
            SEICStandIn.Shared.Start();
            Seed.DetailTaskProcesses();
        }

        /// <summary>
        /// The TaskLogic save methods take the account id as a string, not a Guid.
        /// </summary>
        private string AccId { get { return _surveyor.acc_id.ToString(); } }

        [Fact]
        public void InsurerTransferListsFinishedTasksUntilSentWithSuccess()
        {
            // A random eight-character suffix keeps the insurer new on the shared database, so a
            // transfer query filtered by this id sees only the three tasks seeded below.
            var insId = Seed.SavedInsurer("Insurer " + Guid.NewGuid().ToString("N").Substring(0, 8)).InsID;
            // A task the SEIC service handed on is told to it as accepted when saved.
            SEICStandIn.Shared.AddTask(new TaskAssignment { taskId = "SEIC-1" });
            SEICStandIn.Shared.AddTask(new TaskAssignment { taskId = "SEIC-2" });
            // Of the three tasks for this insurer, only this one is expected in the list: it is at
            // the key-data status and has an SEIC reference. The second is still open and the
            // third has no reference.
            var ready = Seed.ClaimTask(_surveyor, t => { t.taskProcessId = TaskLogic.StatusKeyData; t.telnefenTaskRef = "SEIC-1"; t.CarInfo.policyInsurerId = insId; });
            Seed.ClaimTask(_surveyor, t => { t.taskProcessId = TaskLogic.StatusOpenTask; t.telnefenTaskRef = "SEIC-2"; t.CarInfo.policyInsurerId = insId; });
            Seed.ClaimTask(_surveyor, t => { t.taskProcessId = TaskLogic.StatusKeyData; t.CarInfo.policyInsurerId = insId; });
            // A car party is added so the full report has one party to return.
            new TaskLogic().SaveCarParty(new APICarParty { TaskId = ready.taskId, CarPartyInfo = new APICarInformation { CarRegis = "5JK-1" } }, AccId);
            // The transfer query takes day/month/year strings, and a range from today to today
            // covers tasks seeded in this run.
            var today = DateTime.Now.ToString("dd/MM/yyyy");

            Assert.Equal(new[] { ready.taskId }, new TaskLogic().GetTasksForTransferDataToThirdParty(today, today, insId).Result.Tasks);
            var report = new TaskLogic().GetTaskFullReportForTransferDataToThirdParty(ready.taskId).Result;
            Assert.Equal("SEIC-1", report.TELNEFENTaskRef);
            // 1AB-1234 comes from the car that Seed.ClaimTask gives the task, not from anything
            // set in this test.
            Assert.Equal("1AB-1234", report.CarRegis);
            Assert.Equal("5JK-1", Assert.Single(report.CarParties).CarPartyInfo.CarRegis);

            // Any status but "success" leaves the task to be sent again.
            Assert.True(new TaskLogic().SetTaskTrasnferToThirdPartyResult(ready.taskId, "fail", "timeout").Result);
            Assert.Single(new TaskLogic().GetTasksForTransferDataToThirdParty(today, today, insId).Result.Tasks);
            Assert.True(new TaskLogic().SetTaskTrasnferToThirdPartyResult(ready.taskId, "success", "ok").Result);
            // Null dates are accepted as well, and even then the list is empty, so once marked
            // "success" the task drops out whatever the range.
            Assert.Empty(new TaskLogic().GetTasksForTransferDataToThirdParty(null, null, insId).Result.Tasks);
            // The description passed with the last result is stored on the task.
            Assert.Equal("ok", new TaskLogic().GetTaskById(ready.taskId).SendDataInsurerDesc);

            // An unknown insurer or task gives "403" from all three transfer calls.
            Assert.Equal("403", new TaskLogic().GetTasksForTransferDataToThirdParty(today, today, "NO-INSURER").StatusCode);
            Assert.Equal("403", new TaskLogic().GetTaskFullReportForTransferDataToThirdParty("NO-TASK").StatusCode);
            Assert.Equal("403", new TaskLogic().SetTaskTrasnferToThirdPartyResult("NO-TASK", "success", "").StatusCode);
        }

        [Fact]
        public void ChromeExtensionViewsFindATaskByItsClaimNumber()
        {
            // The claim number is the key for the car-insurer, car-party and wounded lookups
            // below.
            var task = Seed.ClaimTask(_surveyor, t => t.CarInfo.policyClaimNo = "CLAIM-77");
            new TaskLogic().UpdateCarInsurer(new APICarInsurer { TaskId = task.taskId, SummaryDamageInsurerCar = 900, CarInsurerInfo = new APICarInformation { CarRegis = "1AB-1234" }, CarInsurerDriver = new APICarDriver { CarDriverName = "Driver" } }, AccId);
            var partyId = new TaskLogic().SaveCarParty(new APICarParty { TaskId = task.taskId, CarPartyInfo = new APICarInformation { CarRegis = "6LM-2" } }, AccId).Result.CarPartyId;
            new TaskLogic().SaveCarParty(new APICarParty { TaskId = task.taskId, CarPartyInfo = new APICarInformation { CarRegis = "gone" } }, AccId);
            // The party registered as "gone" is deleted, so the extension's party list must hold
            // only the 6LM-2 party.
            new TaskLogic().DeleteCarParty(new TaskLogic().GetCarParties(task.taskId).Result.CarParties.Single(p => p.CarRegis == "gone").CarPartyId, AccId);
            new TaskLogic().SavePropertyDamage(new APIPropertyDamage { TaskId = task.taskId, PropertyDamageName = "Gate" }, AccId);
            new TaskLogic().SaveWounded(new APIWounded { TaskId = task.taskId, WoundedName = "Malee" }, AccId);

            var detail = new TaskLogic().GetTaskDetailForChromeExtension("CLAIM-77").Result;
            Assert.Equal(task.taskId, detail.CarInsurer.TaskId);
            Assert.Equal(900, detail.CarInsurer.SummaryDamageInsurerCar);
            Assert.Equal("Driver", detail.CarInsurer.CarInsurerDriver.CarDriverName);
            Assert.Equal(partyId, Assert.Single(new TaskLogic().GetTaskCarPartiesForChromeExtension("CLAIM-77").Result.CarParties).CarPartyId);
            // Property damages are looked up by task id, while the other three extension lookups
            // take the claim number.
            Assert.Equal("Gate", Assert.Single(new TaskLogic().GetTaskPropertyDamagesForChromeExtension(task.taskId).Result.PropertyDamages).PropertyDamageName);
            Assert.Equal("Malee", Assert.Single(new TaskLogic().GetTaskWoundedsForChromeExtension("CLAIM-77").Result.Woundeds).WoundedName);

            Assert.Equal("403", new TaskLogic().GetTaskDetailForChromeExtension("NO-CLAIM").StatusCode);
            Assert.Equal("403", new TaskLogic().GetTaskCarPartiesForChromeExtension("NO-CLAIM").StatusCode);
            Assert.Equal("403", new TaskLogic().GetTaskPropertyDamagesForChromeExtension("NO-CLAIM").StatusCode);
            Assert.Equal("403", new TaskLogic().GetTaskWoundedsForChromeExtension("NO-CLAIM").StatusCode);
        }

        [Fact]
        public void TaskByTheClaimsPartnerReference()
        {
            var task = Seed.ClaimTask(_surveyor, t => t.RefBribefen = "BF-900");
            Assert.Equal(task.taskId, new TaskLogic().getTaskByRefBribefen("BF-900").taskId);
            // An unknown reference gives null, unlike the empty reference below.
            Assert.Null(new TaskLogic().getTaskByRefBribefen("BF-404"));
            // No reference gives an empty task rather than none.
            Assert.Null(new TaskLogic().getTaskByRefBribefen("").taskId);
        }
    
        [Fact]
        public void SeicAssignmentsAreListedReadAcceptedAndAnswered()
        {
            // The first assignment fills most fields so the mapping into a local task can be
            // checked. The second differs in type, so the type filter below must leave it out.
            SEICStandIn.Shared.AddTask(new TaskAssignment
            {
                taskId = "SEIC-10", taskTypeId = "DRY", taskTypeName = "Claim", taskProcessId = "1001", taskProcessName = "Open", taskActionId = 1, notifyId = 1,
                carRegis = "7NP-3", InformerName = "Informer", InformerTel = "0811111111", createDate = new DateTime(2024, 5, 1, 9, 30, 0), scheduleDate = new DateTime(2024, 5, 2, 10, 0, 0),
                CarInfo = new CarInfo { carRegis = "7NP-3", policyClaimNo = "C-10" },
                Na = new Na { naAccidentDetail = "rear-ended", resultCaseId = "2" },
            });
            SEICStandIn.Shared.AddTask(new TaskAssignment { taskId = "SEIC-11", taskTypeId = "INS", taskProcessId = "1001" });

            // Filtering by type DRY and registration 7NP-3 matches only SEIC-10, so recordsTotal
            // is 1.
            var listed = new TaskLogic().GetTaskAssignment(new Dictionary<string, string> { { "taskTypeId", "DRY" }, { "carRegis", "7NP-3" } });
            Assert.Equal(1, listed.recordsTotal);
            Assert.Equal("C-10", Assert.Single(listed.data).policyClaimNo);
            Assert.Equal("SEIC-10", listed.data[0].taskId);

            // Reading by id puts the service's taskId into telnefenTaskRef. This is the field the
            // saved task keeps later.
            var task = new TaskLogic().GetTaskAssignmentById("SEIC-10");
            Assert.Equal("SEIC-10", task.telnefenTaskRef);
            Assert.Equal("7NP-3", task.CarInfo.carRegis);
            Assert.Equal("rear-ended", task.Na.naAccidentDetail);
            // The service's result case 2 is case 1001 here.
            Assert.Equal("1001", task.Na.resultCaseId);
            // An id the service does not know gives null.
            Assert.Null(new TaskLogic().GetTaskAssignmentById("SEIC-404"));

            // Accepting saves the task here and tells the service; any other answer only tells it.
            SEICStandIn.Shared.ClearStatusUpdates();
            Seed.TaskRunning();
            // TaskLogic.NEWID in taskId has the accept path save the task as a new local one. Its
            // local id is then read from the result.
            task.taskId = TaskLogic.NEWID;
            task.taskOwnerId = _surveyor.acc_id;
            var auth = new Authentication { acc_id = AccId, first_name = "Somchai", last_name = "S" };
            var accepted = new TaskLogic().UpdateTaskAssignmentProcess(task, auth, "accept", Configurator.TELNEFENSecretKey);
            Assert.True(accepted.Result.Success, accepted.Message);
            var saved = new TaskLogic().GetTaskById(accepted.Result.Task.taskId);
            Assert.Equal("SEIC-10", saved.telnefenTaskRef);
            Assert.Equal("C-10", saved.CarInfo.policyClaimNo);

            // A rejection with an empty taskId still succeeds, because nothing is saved locally.
            var rejected = new TaskLogic().UpdateTaskAssignmentProcess(new Task { taskId = "", telnefenTaskRef = "SEIC-11" }, auth, "reject", Configurator.TELNEFENSecretKey);
            Assert.True(rejected.Result.Success);
            var updates = SEICStandIn.Shared.StatusUpdates;
            // Each status update is recorded as reference, status and local task id. The rejected
            // assignment has no local task, so its string ends with a space.
            Assert.Equal(new[] { "SEIC-10 accept " + saved.taskId, "SEIC-11 reject " }, updates.Select(u => u.TaskRef + " " + u.Status + " " + u.TaskId));

            // A wrong key is refused by the service.
            Assert.False(new TaskLogic().UpdateTaskAssignmentProcess(new Task { taskId = "", telnefenTaskRef = "SEIC-11" }, auth, "reject", "wrong-key").Result?.Success ?? false);
        }
    
        [Fact]
        public void IlertuServiceByInsurerAndItsLog()
        {
            using (var context = new MyContext())
            {
                // An ILertU service row is seeded for insurer code IN0007 so the lookup by code
                // has one match.
                new Repository<ILertUService>(context).Add(new ILertUService { ServiceID = 5, ServiceNameEN = "Tow", InsuranceCompanyCode = "IN0007", IlertuUserID = 70 });
                context.SaveChanges();
            }
            Assert.Equal(5, new IlertuLogic().GetILertUService("IN0007").ServiceID);
            // A code with no row gives null.
            Assert.Null(new IlertuLogic().GetILertUService("IN0404"));

            // The creation date passed in is in 2000, but the stored one is today, so the save
            // sets the time itself.
            new IlertuLogic().SaveILertULog(new ILertULog { LertID = 9, Note = "sent", IlertuUserID = "70", ClaimDiUserID = AccId, CreatedDatetime = new DateTime(2000, 1, 1) });
            using (var context = new MyContext())
                Assert.Equal(DateTime.Today, new Repository<ILertULog>(context).Single(l => l.LertID == 9).CreatedDatetime.Date);
        }

        [Fact]
        public void MappingApiClientByKeyAndSecret()
        {
            using (var context = new MyContext())
            {
                // The client mapping is found only by key and secret together.
                new Repository<MappingAPI>(context).Add(new MappingAPI { MappingAPIKey = "key-1", MappingAPISecret = "secret-1", MappingAPIINSId = "IN0007" });
                context.SaveChanges();
            }
            Assert.Equal("IN0007", new MappingAPILogic().GetMappingAPIById("key-1", "secret-1").MappingAPIINSId);
            // The right key with a wrong secret gives null.
            Assert.Null(new MappingAPILogic().GetMappingAPIById("key-1", "wrong"));
        }

        [Fact]
        public void GoogleApiCallsAndImportFilesAreRecorded()
        {
            // No creation date is given here. The check below expects the save to stamp today's
            // date.
            new LogGoogleAPILogic().SaveLogGoogleAPI(new LogGoogleAPI { Url = "http://127.0.0.1/maps", AccId = AccId, Result = "OK" });
            using (var context = new MyContext())
                Assert.Equal(DateTime.Today, new Repository<LogGoogleAPI>(context).Single(l => l.AccId == AccId).CreateDate.Date);

            var auth = new Authentication { acc_id = AccId, first_name = "Somchai", last_name = "S" };
            // The save returns the new ImportId, and the stored row's accId is taken from the
            // authentication passed in.
            var saved = new ImportFileLogic().saveImportFile(new ImportFile { ImportFileName = "tasks.xlsx", ImportType = "task" }, auth);
            Assert.True(saved.Result > 0);
            using (var context = new MyContext())
                Assert.Equal(_surveyor.acc_id, new Repository<ImportFile>(context).Single(f => f.ImportId == saved.Result).accId);
            // Without a signed-in account nothing is recorded.
            Assert.Equal(0, new ImportFileLogic().saveImportFile(new ImportFile { ImportFileName = "x" }, null).Result);
        }
    }
}
