using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

namespace MideFen.Tests
{
    public static partial class Seed
    {
        /// <summary>
        /// A signed-up account, in the department of this database's first company (made on first use) or,
        /// with newCompany, of a company of its own. Company codes are few (3 letters), so they are spent sparingly.
        /// </summary>
        public static AccountProfile DetailAccount(bool newCompany = false)
        {
            Department department = null;
            if (!newCompany)
                using (var context = new MyContext())
                    department = new Repository<Department>(context).GetQuery().OrderBy(d => d.createDate).FirstOrDefault();
            if (department == null) department = CompanyWithDepartment();
            var name = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var accId = SignedUpAccount(department, name, firstName: "Somchai", lastName: name);
            return new AccountProfileLogic().getAccountProfileById(accId.ToString());
        }

        /// <summary>The running number of task ids (type 7), as StartTests seeds running rows.</summary>
        public static void TaskRunning()
        {
            using (var context = new MyContext())
            {
                if (!new Repository<Running>(context).Find(r => r.ID == 7).Any())
                {
                    new Repository<Running>(context).Add(new Running { ID = 7, Running_type = 7, Running_format = "{0}{1}{2}-{4}", Prefix = "T", LengthNumber = 5, isActive = true });
                    context.SaveChanges();
                }
            }
        }

        /// <summary>A claim (DRY) task opened by the account through TaskLogic.saveTask, with the task running number as StartTests seeds it.</summary>
        public static Task ClaimTask(AccountProfile owner, Action<Task> fill = null)
        {
            TaskRunning();
            var task = new Task
            {
                taskId = TaskLogic.NEWID,
                taskTypeId = TaskLogic.TASK_TYPE_DRY,
                InsTaskTypeId = TaskLogic.TASK_TYPE_DRY,
                taskOwnerId = owner.acc_id,
                taskProcessId = TaskLogic.StatusOpenTask,
                informerName = "Informer",
                informerTel = "0811111111",
                CarInfo = new CarInfo { carRegis = "1AB-1234", carRegisProvinceCode = "10", carBrandId = "B1", carModelId = "M1", carTypeID = 1, carColorId = 1, CarCapacityCode = 1, policyInsurerId = "IN0999", CarDriverLicenseCardTypeId = 1 },
                Na = new Na { naAccidentProvinceCode = "10", naAccidentAmphurCode = "1001", naAccidentDistrictCode = "100101" },
                SummaryOfCase = new SummaryOfCase { AccidentTypeId = 1 },
            };
            fill?.Invoke(task);
            var auth = new Authentication { acc_id = owner.acc_id.ToString(), first_name = owner.first_name, last_name = owner.last_name, com_id = owner.com_id };
            var saved = new TaskLogic().saveTask(task, auth);
            if (saved.Result == null || saved.Result.Task == null) throw new InvalidOperationException("saveTask " + saved.Message);
            return saved.Result.Task;
        }
    
        /// <summary>The task process master rows (no logic class saves them).</summary>
        public static void DetailTaskProcesses()
        {
            using (var context = new MyContext())
            {
                // Their ids are fixed codes, while the model lets the database number them: inserted by SQL.
                if (new Repository<TaskProcess>(context).Find(p => p.taskProcessId == TaskLogic.StatusOpenTask).Any()) return;
                foreach (var id in new[] { 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1009, 1010, 1011, 1012, 1013, 1014, 2001, 2002 })
                    context.Database.ExecuteSqlCommand("INSERT INTO TaskProcess (task_process_id, task_process_name, sequence, sort, isActive) VALUES (@p0, @p1, @p0, @p0, 1)", id, "Process " + id);
            }
        }
    }
}
