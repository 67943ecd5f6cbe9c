using System;
using System.Linq;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

namespace MideFen.Tests
{
    /// <summary>Money and points data: surveyors, rates, inspection tasks and payment lines.</summary>
    public static partial class Seed
    {
        // Names of money data; kept off Unique's counter, whose company codes must stay short.
        private static int _moneyNext;

        private static string MoneyUnique(string prefix) { return prefix + System.Threading.Interlocked.Increment(ref _moneyNext).ToString("D3"); }

        /// <summary>A surveyor signed up into the department; returns the account id.</summary>
        public static Guid MoneySurveyor(Department department, string firstName = "Surveyor")
        {
            return SignedUpAccount(department, MoneyUnique("sur"), firstName: firstName, lastName: "S");
        }

        /// <summary>The surveyor role (103) SignUp gives, as master data with its fixed id.</summary>
        public static void MoneySurveyorRole()
        {
            using (var context = new MyContext())
                if (!new Repository<Role>(context).GetQuery().Any(r => r.roleId == 103))
                    context.Database.ExecuteSqlCommand("INSERT INTO Role (role_id, role_name, isActive) VALUES (@p0, @p1, 1)", 103, "Surveyor");
        }

        public static Authentication MoneyAuth(Guid accId, Department department)
        {
            return new Authentication { acc_id = accId.ToString(), first_name = "Admin", last_name = "A", com_id = department.company.comId, dev_id = department.deptId };
        }

        /// <summary>A province, amphur and district (master data), a price config and one active service rate there.</summary>
        public static ServiceRate MoneyRate(int configId, double surveyorRate, double insurerRate, int overDistance = 20, double priceRate = 10, int bonusCount = 10, int bonusPrice = 100, string provinceName = null, string amphurName = null, bool districtWide = false)
        {
            var province = MoneyUnique("P");
            var amphur = MoneyUnique("A");
            var district = MoneyUnique("D");
            using (var context = new MyContext())
            {
                new Repository<Province>(context).Add(new Province { provinceCode = province, provinceName = provinceName ?? province, isActive = true });
                new Repository<Aumphur>(context).Add(new Aumphur { aumphurCode = amphur, aumphurName = amphurName ?? amphur, provinceCode = province, isActive = true });
                new Repository<District>(context).Add(new District { districtCode = district, districtName = district, ampurID = amphur, isActive = true });
                context.SaveChanges();
                // The model makes config_id an identity, but callers know configs by fixed ids (3, 4).
                if (!new Repository<PriceRateConfig>(context).GetQuery().Any(c => c.ConfigId == configId))
                    context.Database.ExecuteSqlCommand("INSERT INTO PriceRateConfig (config_id, config_name, price_rate, over_distance, isActive, bonus_count, bonus_price) VALUES (@p0, @p1, @p2, @p3, 1, @p4, @p5)",
                        configId, "Config " + configId, priceRate, overDistance, bonusCount, bonusPrice);
            }
            var rate = new ServiceRate { ProvinceCode = province, AmphurCode = amphur, DistrictCode = districtWide ? null : district, ConfigId = configId, SurveyorRate = surveyorRate, InsurerRate = insurerRate, IsActive = true };
            if (!new ServiceRateLogic().saveServiceRate(rate, null).Result.Success) throw new InvalidOperationException("saveServiceRate");
            return rate;
        }

        /// <summary>An inspection task owned by the owner and assigned to the surveyor, created by TaskLogic.saveTask.</summary>
        public static string MoneyInspectionTask(Guid ownerId, Guid surveyorId, string insId = null, bool isBike = false)
        {
            using (var context = new MyContext())
            {
                if (!new Repository<Running>(context).GetQuery().Any(r => r.ID == Running.TASK_INSPECTION))
                {
                    new Repository<Running>(context).Add(new Running { ID = Running.TASK_INSPECTION, Running_type = Running.TASK_INSPECTION, Prefix = "T", LengthNumber = 5, isActive = true });
                    context.SaveChanges();
                }
                if (insId != null && !new Repository<Insurer>(context).GetQuery().Any(i => i.InsID == insId))
                {
                    new Repository<Insurer>(context).Add(new Insurer { InsID = insId, InsName = "Insurer " + insId, isActive = true });
                    context.SaveChanges();
                }
            }
            var task = new Task
            {
                taskId = "New ID", taskOwnerId = ownerId, assignAccId = surveyorId, taskProcessId = 1001, taskActionId = 1, taskTypeId = "INS", InsTaskTypeId = "INS", notifyId = 1,
                informerName = "Informer", informerTel = "0800000000", insId = insId,
                CarInfo = new CarInfo { carRegis = MoneyUnique("REG"), carBrandId = "B1", carModelId = "M1", policyInsurerId = insId ?? "I1", carRegisProvinceCode = "10", carTypeID = 1, carColorId = 1, CarDriverLicenseCardTypeId = 1, CarCapacityCode = 1 }, Inspection = new Inspection()
            };
            var owner = new Authentication { acc_id = ownerId.ToString(), first_name = "Owner", last_name = "O" };
            var saved = new TaskLogic().saveTask(task, owner, null);
            if (saved.Result.Task == null) throw new InvalidOperationException("saveTask " + saved.Message);
            if (isBike)
            {
                // Marked a bike task by an update: a bike task created as such has its comment
                // saved on a second connection while the save's transaction holds the database.
                var stored = new TaskLogic().GetTaskById(saved.Result.Task.taskId);
                stored.IsBike = true;
                saved = new TaskLogic().saveTask(stored, owner, null, null, null, "", "", new TaskLogicModel.TaskMailModel { IsSendMail = "0" });
                if (!saved.Result.Success) throw new InvalidOperationException("saveTask " + saved.Message);
            }
            return saved.Result.Task.taskId;
        }

        /// <summary>A process step logged by the surveyor at a point, as the phone reports it.</summary>
        public static void MoneyStep(string taskId, Guid accId, int taskProcessId, string lat, string lng, DateTime? at = null)
        {
            var log = new TaskProcessLog { taskId = taskId, accId = accId, taskProcessId = taskProcessId, latitude = lat, longitude = lng, createDate = at ?? DateTime.Now, createBy = "Surveyor" };
            if (!new TaskProcessLogic().CreateTaskProcessLog(log).Result) throw new InvalidOperationException("CreateTaskProcessLog");
        }

        /// <summary>A successful unpaid payment line saved by BikeTransactionLogic.</summary>
        public static BikeTransaction MoneyLine(Guid accId, string taskId, double price, int serviceRateId, string owner = "sur", string type = "normal", int isCalculationBonus = 0)
        {
            var line = new BikeTransaction { Token = Guid.NewGuid(), AccID = accId, TaskID = taskId, Price = price, Distance = 5, ServiceRateID = serviceRateId, Status = 200, TransactionOwner = owner, TransactionType = type, IsCalculationBonus = isCalculationBonus };
            if (!new BikeTransactionLogic().SaveBikeTransaction(line).Result) throw new InvalidOperationException("SaveBikeTransaction");
            return line;
        }
    }
}
