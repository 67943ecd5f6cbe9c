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
    /// <summary>What third parties read of a task: the insurer's transfer, the browser extension's views, the reference of the claims partner.</summary>
    [Trait("Category", "Database")]
    public class DetailThirdPartyTests : IClassFixture<DatabaseFixture>
    {
        private readonly AccountProfile _surveyor;

        public DetailThirdPartyTests()
        {
            _surveyor = Seed.Account();
        }

        private string AccId { get { return _surveyor.acc_id.ToString(); } }

        [Fact]
        public void InsurerTransferListsFinishedTasksUntilSentWithSuccess()
        {
            var insId = Seed.Insurer();
            var ready = Seed.ClaimTask(_surveyor, t => { t.taskProcessId = TaskLogic.StatusKeyData; t.telnefenTaskRef = "SEIC-1"; t.CarInfo.policyInsurerId = insId; });
            Seed.ClaimTask(_surveyor, t => { t.taskProcessId = TaskLogic.StatusOpenTask; t.telnefenTaskRef = "SEIC-2"; t.CarInfo.policyInsurerId = insId; });
            Seed.ClaimTask(_surveyor, t => { t.taskProcessId = TaskLogic.StatusKeyData; t.CarInfo.policyInsurerId = insId; });
            new TaskLogic().SaveCarParty(new APICarParty { TaskId = ready.taskId, CarPartyInfo = new APICarInformation { CarRegis = "5JK-1" } }, AccId);
            var today = DateTime.Now.ToString("dd/MM/yyyy");

            Assert.Equal(new[] { ready.taskId }, new TaskLogic().GetTasksForTransferDataToThirdParty(today, today, insId).Result.Tasks);
            var report = new TaskLogic().GetTaskFullReportForTransferDataToThirdParty(ready.taskId).Result;
            Assert.Equal("SEIC-1", report.TELNEFENTaskRef);
            Assert.Equal("1AB-1234", report.CarRegis);
            Assert.Equal("5JK-1", Assert.Single(report.CarParties).CarPartyInfo.CarRegis);

            // Any status but "success" leaves the task to be sent again.
            Assert.True(new TaskLogic().SetTaskTrasnferToThirdPartyResult(ready.taskId, "fail", "timeout").Result);
            Assert.Single(new TaskLogic().GetTasksForTransferDataToThirdParty(today, today, insId).Result.Tasks);
            Assert.True(new TaskLogic().SetTaskTrasnferToThirdPartyResult(ready.taskId, "success", "ok").Result);
            Assert.Empty(new TaskLogic().GetTasksForTransferDataToThirdParty(null, null, insId).Result.Tasks);
            Assert.Equal("ok", new TaskLogic().GetTaskById(ready.taskId).SendDataInsurerDesc);

            Assert.Equal("403", new TaskLogic().GetTasksForTransferDataToThirdParty(today, today, "NO-INSURER").StatusCode);
            Assert.Equal("403", new TaskLogic().GetTaskFullReportForTransferDataToThirdParty("NO-TASK").StatusCode);
            Assert.Equal("403", new TaskLogic().SetTaskTrasnferToThirdPartyResult("NO-TASK", "success", "").StatusCode);
        }

        [Fact]
        public void ChromeExtensionViewsFindATaskByItsClaimNumber()
        {
            var task = Seed.ClaimTask(_surveyor, t => t.CarInfo.policyClaimNo = "CLAIM-77");
            new TaskLogic().UpdateCarInsurer(new APICarInsurer { TaskId = task.taskId, SummaryDamageInsurerCar = 900, CarInsurerInfo = new APICarInformation { CarRegis = "1AB-1234" }, CarInsurerDriver = new APICarDriver { CarDriverName = "Driver" } }, AccId);
            var partyId = new TaskLogic().SaveCarParty(new APICarParty { TaskId = task.taskId, CarPartyInfo = new APICarInformation { CarRegis = "6LM-2" } }, AccId).Result.CarPartyId;
            new TaskLogic().SaveCarParty(new APICarParty { TaskId = task.taskId, CarPartyInfo = new APICarInformation { CarRegis = "gone" } }, AccId);
            new TaskLogic().DeleteCarParty(new TaskLogic().GetCarParties(task.taskId).Result.CarParties.Single(p => p.CarRegis == "gone").CarPartyId, AccId);
            new TaskLogic().SavePropertyDamage(new APIPropertyDamage { TaskId = task.taskId, PropertyDamageName = "Gate" }, AccId);
            new TaskLogic().SaveWounded(new APIWounded { TaskId = task.taskId, WoundedName = "Malee" }, AccId);

            var detail = new TaskLogic().GetTaskDetailForChromeExtension("CLAIM-77").Result;
            Assert.Equal(task.taskId, detail.CarInsurer.TaskId);
            Assert.Equal(900, detail.CarInsurer.SummaryDamageInsurerCar);
            Assert.Equal("Driver", detail.CarInsurer.CarInsurerDriver.CarDriverName);
            Assert.Equal(partyId, Assert.Single(new TaskLogic().GetTaskCarPartiesForChromeExtension("CLAIM-77").Result.CarParties).CarPartyId);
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
            Assert.Null(new TaskLogic().getTaskByRefBribefen("BF-404"));
            // No reference gives an empty task rather than none.
            Assert.Null(new TaskLogic().getTaskByRefBribefen("").taskId);
        }
    }
}
