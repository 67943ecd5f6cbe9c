/*
 * Tests how surveyor reports are written and read: the full report with its insurer task
 * reference, process moves by full report, the claim and bike updates from the app, the summary of
 * case, and NaTemplateReportLogic filling text templates from a task. Most tests save a task
 * assigned to the surveyor, change it through TaskLogic and read it back through GetTaskById,
 * Seed.TaskComments or the repositories. Unknown task ids are expected to give status code 403
 * throughout.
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
    public class TaskReportTests : IClassFixture<DatabaseFixture>
    {
        private readonly Authentication owner, surveyor;
        private readonly string insId;

        public TaskReportTests()
        {
            Seed.TaskMasters();
            owner = Seed.Account();
            surveyor = Seed.Account("Surveyor");
            insId = Seed.SavedInsurer("Insurer").InsID;
        }

        [Fact]
        public void UpdateFullReportSavesTheReportAndSendsItForApproval()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            // The report is the loaded task with fields changed, then passed whole to
            // UpdateFullReport.
            var report = new TaskLogic().GetTaskById(taskId);
            report.taskProcessId = TaskLogic.StatusSendTask;
            // A damage sum of 60000 leaves the saved task with IsHeavyDamage true, while 100 in
            // the next test leaves it false.
            report.Na.SummaryDamageInsurerCar = 60000;
            report.Na.resultCaseId = "1003";
            report.CarInfo.policyNo = "P-1";
            report.AccidentDate = new DateTime(2026, 12, 1, 9, 30, 0);
            report.SummaryOfCase = new SummaryOfCase { AccidentDetail = "Hit a post", RecieveEmail = true, OriginalDocument = false, IsScanDoc = false };
            // The shared task service object knows only the reference registered here, so an
            // unregistered reference is refused with the Thai message.
            MideFen.WebStandIns.SEICStandIn.Shared.Start();
            MideFen.WebStandIns.SEICStandIn.Shared.AddTask(new MideFen.Intergration.APIResponse.TaskAssignment { taskId = "SEIC-FULL" });
            report.telnefenTaskRef = "SEIC-NONE";
            Assert.Equal("รหัสส่งงานประกันภัยไม่ถูกต้อง", new TaskLogic().UpdateFullReport(report, surveyor).Message);
            report.telnefenTaskRef = "SEIC-FULL";

            var result = new TaskLogic().UpdateFullReport(report, surveyor);

            Assert.True(result.Result.Success, result.Message);
            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(TaskLogic.StatusSendTask, saved.taskProcessId);
            Assert.True(saved.IsHeavyDamage);
            Assert.Equal(new[] { "P-1", "SEIC-FULL" }, new[] { saved.CarInfo.policyNo, saved.telnefenTaskRef });
            Assert.Equal("Hit a post", saved.SummaryOfCase.AccidentDetail);
            // With RecieveEmail true, the save fills in RecieveEmailDate.
            Assert.NotNull(saved.SummaryOfCase.RecieveEmailDate);
            Assert.Contains(saved.TaskProcessLogs, l => l.taskProcessId == TaskLogic.StatusSendTask && l.accId == new Guid(surveyor.acc_id));
            Assert.Equal("403", new TaskLogic().UpdateFullReport(new Task { taskId = "unknown" }, surveyor).StatusCode);
        }

        [Fact]
        public void UpdateFullReportKeepsAWaitingStepButLogsIt()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            var report = new TaskLogic().GetTaskById(taskId);
            // Sending StatusArrive saves the report and logs the step, but the task stays at 1001.
            report.taskProcessId = TaskLogic.StatusArrive;
            report.Na.SummaryDamageInsurerCar = 100;
            // With IsScanDoc true, the surveyor's name is recorded in IsScanDocUser.
            report.SummaryOfCase.RecieveEmail = false; report.SummaryOfCase.OriginalDocument = false; report.SummaryOfCase.IsScanDoc = true;

            Assert.True(new TaskLogic().UpdateFullReport(report, surveyor).Result.Success);

            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(1001, saved.taskProcessId);
            Assert.False(saved.IsHeavyDamage);
            Assert.Equal("Surveyor S", saved.SummaryOfCase.IsScanDocUser);
            Assert.Contains(saved.TaskProcessLogs, l => l.taskProcessId == TaskLogic.StatusArrive);
        }

        [Fact]
        public void UpdateTaskProcessFullReportMovesTheTaskAndLogsTheAccount()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            // A bare Task holding only an id and a process is enough to move the task and log the
            // step under the given account.
            Assert.True(new TaskLogic().UpdateTaskProcessFullReport(new Task { taskId = taskId, taskProcessId = TaskLogic.StatusKeyData }, surveyor.acc_id).Result);
            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.Equal(TaskLogic.StatusKeyData, saved.taskProcessId);
            Assert.Equal(new Guid(surveyor.acc_id), saved.TaskProcessLogs.Single(l => l.taskProcessId == TaskLogic.StatusKeyData).accId);
            Assert.Equal("403", new TaskLogic().UpdateTaskProcessFullReport(new Task { taskId = "unknown", taskProcessId = 1005 }, surveyor.acc_id).StatusCode);
        }

        [Fact]
        public void UpdateInformationClaimAndBikeSaveTheSurveyorsFirstReport()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            // Both app requests are saved to the same task; the claim sets IsSendInformationClaim
            // and the bike update replaces the registration and mileage.
            var claim = new APIUpdateClaimRequest { AccId = surveyor.acc_id, TaskId = taskId, IsWounded = true, WoundedTotal = 2, ResultsCaseId = "1002", NaAccidentDetail = "Rear-ended" };
            Assert.True(new TaskLogic().UpdateInformationClaim(claim).Result);
            Assert.True(new TaskLogic().UpdateInformationBike(new APIUpdateBikeRequest { AccId = surveyor.acc_id, TaskId = taskId, CarMile = "12000", CarRegis = "2CD345" }).Result);

            var saved = new TaskLogic().GetTaskById(taskId);
            Assert.True(saved.IsSendInformationClaim);
            Assert.Equal(2, saved.Na.woundedTotal);
            Assert.Equal("Rear-ended", saved.Na.naAccidentDetail);
            Assert.Equal("2CD345", saved.CarInfo.carRegis);
            Assert.Equal("12000", saved.CarInfo.carMile);
            // updateBy holds the surveyor's name, not the account id.
            Assert.Equal("Surveyor S", saved.updateBy);
            Assert.Equal("403", new TaskLogic().UpdateInformationClaim(new APIUpdateClaimRequest { AccId = surveyor.acc_id, TaskId = "unknown" }).StatusCode);
            Assert.Equal("403", new TaskLogic().UpdateInformationBike(new APIUpdateBikeRequest { AccId = surveyor.acc_id, TaskId = "unknown" }).StatusCode);
        }

        [Fact]
        public void SummaryOfCaseIsSavedReadBackAndAChangedAccidentDateIsNoted()
        {
            var taskId = Seed.SavedTask(owner, "DRY", insId, new Guid(surveyor.acc_id));
            var summary = new APISummaryOfCase { TaskId = taskId, AccidentDetail = "Side swipe", CopyDialy = true, RecoveryAmount = 1500, AccidentDate = "2026-12-01 09:30:00", SchedulePlance = "Junction", ResultCaseId = "1003", IsCarAct = true };

            // A first save with an accident date adds no comment of type 9; saving again with a
            // changed date adds exactly one.
            Assert.True(new TaskLogic().SaveSummaryOfCase(summary, surveyor.acc_id).Result);
            Assert.Empty(Seed.TaskComments(taskId).Where(c => c.comment_type_id == "9"));
            summary.AccidentDate = "2026-12-02 10:00:00";
            Assert.True(new TaskLogic().SaveSummaryOfCase(summary, surveyor.acc_id).Result);

            // The read-back shows the fields from the second save.
            var read = new TaskLogic().GetSummaryOfCase(taskId).Result.SummaryOfCase;
            Assert.Equal("Side swipe", read.AccidentDetail);
            Assert.Equal(1500, read.RecoveryAmount);
            Assert.True(read.CopyDialy);
            Assert.Equal("Junction", read.SchedulePlance);
            Assert.Equal("1003", read.ResultCaseId);
            Assert.Single(Seed.TaskComments(taskId), c => c.comment_type_id == "9");
            Assert.Equal("403", new TaskLogic().GetSummaryOfCase("unknown").StatusCode);
            Assert.Equal("403", new TaskLogic().SaveSummaryOfCase(new APISummaryOfCase { TaskId = "unknown" }, surveyor.acc_id).StatusCode);
        }

        [Fact]
        public void NaTemplateIsFilledFromTheTaskAndItsParties()
        {
            using (var context = new MyContext())
            {
                // The result case and templates are added straight through the repositories; T2 is
                // inactive, so both template lists return only T1.
                new Repository<ResultCase>(context).Add(new ResultCase { ResultCaseId = "1003", ResultCaseName = "Insured at fault", isActive = true });
                new Repository<TemplateNaResult>(context).Add(new TemplateNaResult { ID = "T1", TemplateName = "Fault", TemplateType = "NA", isActive = true, sort = 1,
                    TemplateFormat = "[schedulePlance]: [resultCase]; [resultCaseTrue.TitleCar] [resultCaseTrue.insurance]; [resultCaseFalse.TitleCar]; [carParty.policyType]\r\nend" });
                new Repository<TemplateNaResult>(context).Add(new TemplateNaResult { ID = "T2", TemplateName = "Old", TemplateType = "NA", isActive = false, TemplateFormat = "" });
                context.SaveChanges();
            }
            var taskId = Seed.SavedTask(owner, "DRY", insId);
            // The summary save supplies the schedulePlance and resultCase fields that the template
            // uses.
            new TaskLogic().SaveSummaryOfCase(new APISummaryOfCase { TaskId = taskId, SchedulePlance = "Junction", ResultCaseId = "1003" }, owner.acc_id);

            var text = new NaTemplateReportLogic().GenFormatTemplate(taskId, "T1", true);

            // Each bracketed field is replaced from the task: resultCaseTrue's two fields give the
            // Thai title and the insurer name, resultCaseFalse.TitleCar gives nothing here,
            // carParty.policyType gives x, and the CRLF becomes <br/>.
            Assert.Equal("Junction: Insured at fault; รถประกัน Insurer; รถคู่กรณี; x<br/>end", text);
            Assert.Equal("T1", new NaTemplateReportLogic().GetTemplateList("NA").Single().ID);
            Assert.Equal("T1", new NaTemplateReportLogic().GetTemplateNaResults().Result.TemplateNaResult.Single().ID);

            // GetCarParty and GetCarPartyFirst both pick the first party in the list; an empty
            // list gives null.
            var parties = new List<CarParty> { new CarParty { CarRegis = "9ZZ999", PolicyType = "1" }, new CarParty { CarRegis = "8YY888" } };
            Assert.Equal("9ZZ999", new NaTemplateReportLogic().GetCarParty(parties).carRegis);
            Assert.Equal("9ZZ999", new NaTemplateReportLogic().GetCarPartyFirst(parties).CarRegis);
            Assert.Null(new NaTemplateReportLogic().GetCarParty(new List<CarParty>()));
            var model = new NaTemplateReportLogic().ConvertTaskToNaTemplateModel(new TaskLogic().GetTaskById(taskId));
            Assert.Equal("Insured at fault", model.resultCase);
            // Converting a null task gives null instead of throwing.
            Assert.Null(new NaTemplateReportLogic().ConvertTaskToNaTemplateModel(null));
        }
    }
}
