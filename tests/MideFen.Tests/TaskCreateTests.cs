using System;
using System.Linq;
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

        public TaskCreateTests()
        {
            TaskScratch.Trace(); Seed.TaskMasters();
            owner = Seed.Account();
            insId = Seed.Insurer();
        }

        [Fact]
        public void SaveTaskMakesAnInspectionAndANaTaskWithIdsFromTheRunningNumber()
        {
            var ins = new TaskLogic().saveTask(Seed.NewTask(owner, "INS", insId), owner, null);
            Assert.True(ins.Result.Success, ins.Message);
            var na = new TaskLogic().saveTask(Seed.NewTask(owner, "DRY", insId), owner, null);
            Assert.True(na.Result.Success, na.Message);

            var company = new CompanyLogic().GetCompanyById(owner.com_id).com_code;
            Assert.StartsWith(company + "INS", ins.Result.Task.taskId);
            Assert.StartsWith(company + "DRY", na.Result.Task.taskId);
            var saved = new TaskLogic().GetTaskById(na.Result.Task.taskId);
            Assert.Equal(insId, saved.insId);
            Assert.Single(saved.TaskProcessLogs);
            Assert.NotNull(new TaskLogic().GetTaskById(ins.Result.Task.taskId).Inspection);
        }
    }
}
