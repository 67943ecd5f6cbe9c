/*
 * Seeds what a claim notification test needs. NotifyMasters writes, once per database, the claim
 * and inspection task types, two task processes, one task action, a province and the
 * running-number rows for task and insurer ids. Surveyor signs up an account in a department and
 * subscribes one or more devices for it. ClaimTask calls NotifyMasters, saves a fresh insurer,
 * then saves a claim task through TaskLogic.saveTask and returns the id that save assigned. The
 * task points at the fixed ids written here (type "CC", process and action 1001, province "10"),
 * so NotifyMasters must run before the task is saved.
 */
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
        /// The master rows a claim task shows (type, process, action, province) and the running
        /// numbers of task and insurer ids; once per database.
        /// </summary>
        public static void NotifyMasters()
        {
            using (var context = new MyContext())
            {
                // The CC type stands for the whole set: once it is present, every later call
                // returns here, so repeated calls in one database add no duplicate keys.
                if (new Repository<TaskType>(context).Find(t => t.taskTypeId == "CC").Any()) return;
                new Repository<TaskType>(context).Add(new TaskType { taskTypeId = "CC", taskTypeName = "Claim", isActive = true });
                new Repository<TaskType>(context).Add(new TaskType { taskTypeId = "INS", taskTypeName = "Inspection", isActive = true });
                // Their int keys are identities in the model, so the ids the code knows are written as such.
                context.Database.ExecuteSqlCommand("INSERT INTO TaskProcess (task_process_id, task_process_name, sequence, sort, isActive) VALUES (1001, @p0, 1, 1, 1), (1002, @p1, 2, 2, 1)", "Open", "Accept");
                // Raw SQL runs at once, apart from SaveChanges; this action belongs to type CC,
                // the type ClaimTask uses with action 1001.
                context.Database.ExecuteSqlCommand("INSERT INTO TaskAction (task_action_id, task_action_name, sort, task_type_id) VALUES (1001, @p0, 1, 'CC')", "Auto Assign");
                new Repository<Province>(context).Add(new Province { provinceCode = "10", provinceName = "Bangkok" });
                // Row 7 numbers task ids with prefix T and five digits; row 2 numbers insurer ids
                // with prefix IN and four digits.
                new Repository<Running>(context).Add(new Running { ID = 7, Running_type = 7, Running_format = "{0}{1}{2}{4}", Prefix = "T", LengthNumber = 5, isActive = true });
                new Repository<Running>(context).Add(new Running { ID = 2, Running_type = 2, Prefix = "IN", LengthNumber = 4, isActive = true });
                // Commits the rows added through the repositories in this context.
                context.SaveChanges();
            }
        }

        /// <summary>A bike surveyor signed up to the department, with a device of each type given (token: type-token-accId; default one Android).</summary>
        public static Guid Surveyor(Department department, params string[] deviceTypes)
        {
            var name = Unique("surveyor");
            var accId = SignedUpAccount(department, name, firstName: name, lastName: "S");
            // With no types given, one Android ("ad") device is subscribed.
            foreach (var deviceType in deviceTypes.Length == 0 ? new[] { "ad" } : deviceTypes)
            {
                // The token joins device type and account, e.g. "ad-token-" followed by the
                // account id, so each account and device type gets a token of its own.
                var device = new AccountProfileLogic().Subscribe(new APIDevice { accId = accId.ToString(), appId = "4", deviceType = deviceType, token = deviceType + "-token-" + accId, manufaturer = "m", model = "m", os_version = "1", appVersion = "1" });
                // Only status 500 and 405 count as a failed subscription; any other code goes on
                // to the next device.
                if (device.StatusCode == "500" || device.StatusCode == "405") throw new InvalidOperationException("Subscribe " + device.Message + device.SystemErrorMessage);
            }
            return accId;
        }

        /// <summary>A new claim task saved by the owner through TaskLogic.saveTask; its id.</summary>
        public static string ClaimTask(Guid ownerId, string lat = "13.7563", string lng = "100.5018", Guid? assignAccId = null, int? notifyStatus = null, DateTime? scheduleDate = null)
        {
            // After the first call in a database this returns at once, so every claim can call it.
            NotifyMasters();
            var insurer = new Insurer { InsName = "Insurer", InsName_en = "Insurer", CallCenter = "021234567", isActive = true };
            // Each claim gets a new insurer; the InsID read after this save becomes the car's
            // policy insurer.
            var saved = new InsurerLogic().saveInsurer(insurer, null);
            if (string.IsNullOrEmpty(saved.Result)) throw new InvalidOperationException("saveInsurer " + saved.Message);
            // NEWID marks a task not yet stored; saveTask replaces it with the generated id, which
            // is what is returned at the end.
            var task = new Task
            {
                taskId = TaskLogic.NEWID,
                taskOwnerId = ownerId,
                assignAccId = assignAccId,
                taskTypeId = "CC",
                InsTaskTypeId = "CC",
                taskProcessId = 1001,
                taskActionId = 1001,
                informerName = "Informer",
                informerTel = "0812345678",
                scheduleDate = scheduleDate ?? DateTime.Now.AddDays(3),
                notifyStatus = notifyStatus,
                schedulePlance = "Siam",
                scheduleLatitude = lat,
                scheduleLongitude = lng,
                CarInfo = new CarInfo { carRegis = "1AB 1234", carRegisProvinceCode = "10", policyInsurerId = insurer.InsID, carBrandId = "B1", carModelId = "M1", carTypeID = 1, carColorId = 1, CarCapacityCode = 1, CarDriverLicenseCardTypeId = 1, policyNo = "P-1", CarDriverName = "Driver", CarDriverTel = "0899999999" },
                Na = new Na { naAccidentProvinceCode = "10", naAccidentAmphurCode = "1001", naAccidentDistrictCode = "100101", naAccidentDetail = "Rear-ended" },
                SummaryOfCase = new SummaryOfCase { AccidentTypeId = 1 }
            };
            var result = new TaskLogic().saveTask(task, new Authentication { first_name = "Owner", last_name = "O" });
            // A null Result and an unsuccessful one both become an exception that carries the
            // logic's message.
            if (result.Result == null || !result.Result.Success) throw new InvalidOperationException("saveTask " + result.Message);
            return result.Result.Task.taskId;
        }
    }
}
