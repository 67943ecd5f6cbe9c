using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

namespace MideFen.Tests
{
    /// <summary>Task data: the task masters, an insurer, accounts and tasks, made as the program makes them.</summary>
    public static partial class Seed
    {
        public static readonly int[] TaskProcesses = { 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1011, 1012, 1013, 1014 };

        /// <summary>
        /// Running rows for task ids (7) and insurer ids (2), task types and the masters with fixed ids.
        /// TaskProcess, TaskAction and NotifyType keys are identities in the model but fixed numbers the
        /// code names (1001 ...), and no logic class saves them: they are written with their ids.
        /// </summary>
        public static void TaskMasters()
        {
            using (var context = new MyContext())
            {
                if (new Repository<Running>(context).Find(r => r.ID == 7).Any()) return;
                new Repository<Running>(context).Add(new Running { ID = 7, Running_type = 7, Running_format = "{1}{2}{4}", LengthNumber = 5, isActive = true });
                new Repository<Running>(context).Add(new Running { ID = 2, Running_type = 2, Prefix = "IN", LengthNumber = 4, isActive = true });
                context.SaveChanges();
                foreach (var id in TaskProcesses)
                    context.Database.ExecuteSqlCommand("INSERT INTO TaskProcess (task_process_id, task_process_name, sequence, sort, isActive, bribefen_status_id) VALUES (@p0, @p1, @p2, @p2, 1, @p3)", id, "P" + id, id - 1000, id - 1000);
                context.Database.ExecuteSqlCommand("INSERT INTO TaskAction (task_action_id, task_action_name, sort) VALUES (1, 'Action', 1)");
                context.Database.ExecuteSqlCommand("INSERT INTO NotifyType (notify_id, notify_name, sort, isActive) VALUES (1, 'Notify', 1, 1)");
            }
            var logic = new TaskLogic();
            foreach (var type in new[] { "INS", "DRY", "CC", "FRS" })
                logic.saveTaskType(new TaskType { taskTypeId = type, taskTypeName = type, sort = 1, isActive = true }, null);
        }

        /// <summary>The comments stored for a task.</summary>
        public static System.Collections.Generic.List<TaskComment> TaskComments(string taskId)
        {
            using (var context = new MyContext())
                return new Repository<TaskComment>(context).Find(c => c.task_Id == taskId).ToList();
        }

        private static int _taskNext;
        private static readonly System.Collections.Generic.Dictionary<object, Department> _taskDepartments = new System.Collections.Generic.Dictionary<object, Department>();

        /// <summary>A name of its own; Unique's numbers are kept for company codes (3 characters at most).</summary>
        public static string TaskUnique(string prefix) { return prefix + System.Threading.Interlocked.Increment(ref _taskNext); }

        /// <summary>
        /// A signed-up account and its session: in the one company of the test database, or in a
        /// company of its own.
        /// </summary>
        public static Authentication Account(string first = "Somchai", bool ownCompany = false)
        {
            var database = AppDomain.CurrentDomain.GetData("DataDirectory");
            Department department;
            if (ownCompany || !_taskDepartments.TryGetValue(database, out department))
            {
                department = CompanyWithDepartment();
                if (!ownCompany) _taskDepartments[database] = department;
            }
            var accId = SignedUpAccount(department, TaskUnique("u"), firstName: first, lastName: "S");
            return new Authentication { acc_id = accId.ToString(), first_name = first, last_name = "S", com_id = department.company.comId, dev_id = department.deptId, Role = new Role { roleId = 103 } };
        }

        public static Task NewTask(Authentication owner, string type, string insId, Guid? assign = null)
        {
            var task = new Task
            {
                taskId = TaskLogic.NEWID, taskTypeId = type, InsTaskTypeId = type, taskProcessId = 1001, taskActionId = 1, notifyId = 1,
                taskOwnerId = new Guid(owner.acc_id), assignAccId = assign, informerName = "Informer", informerTel = "0812345678", insId = insId,
                scheduleDate = DateTime.Today.AddDays(1), schedulePlance = "Place",
                CarInfo = new CarInfo { carRegis = "1AB234", policyInsurerId = insId, carYear = 2020 },
            };
            if (type == "INS") task.Inspection = new Inspection();
            else { task.Na = new Na(); task.SummaryOfCase = new SummaryOfCase(); }
            return task;
        }

        /// <summary>Saves a new task through TaskLogic.saveTask and returns its id.</summary>
        public static string SavedTask(Authentication owner, string type, string insId, Guid? assign = null)
        {
            var result = new TaskLogic().saveTask(NewTask(owner, type, insId, assign), owner, null);
            if (!result.Result.Success) throw new InvalidOperationException("saveTask " + result.Message);
            return result.Result.Task.taskId;
        }

        /// <summary>
        /// A user of an insurer company (company type 1001, a fixed id no logic class saves) that
        /// subscribes to the given insurer.
        /// </summary>
        public static Authentication InsurerUser(string insId)
        {
            using (var context = new MyContext())
                if (!new Repository<CompanyType>(context).Find(t => t.comTypeId == 1001).Any())
                    context.Database.ExecuteSqlCommand("INSERT INTO CompanyType (com_type_id, com_type_name, isActive, sort) VALUES (1001, 'Insurance', 1, 0)");
            var company = new Company { comName = "Insurance", com_code = Unique("I"), isActive = true, comType = new CompanyType { comTypeId = 1001 },
                subscribeInsurer = new System.Collections.Generic.List<SubscribeInsurer> { new SubscribeInsurer { insId = insId } } };
            if (!new CompanyLogic().saveCompany(company, null).Result) throw new InvalidOperationException("saveCompany");
            var department = new Department { deptName = "Claims", isActive = true, company = company };
            if (!new DepartmentLogic().saveDepartment(department, null).Result) throw new InvalidOperationException("saveDepartment");
            return new Authentication { acc_id = Guid.NewGuid().ToString(), first_name = "Insurer", last_name = "U", com_id = company.comId, com_type_id = 1001, dev_id = department.deptId, Role = new Role { roleId = 2, roleName = "Insurer" } };
        }
    }
}
