/*
 * Tests the task-detail logic against the class's database: the other cars, the insured car,
 * damages, property damage, wounded and surveyor charges. xUnit builds a new instance for each
 * test, so the constructor gives every test its own surveyor account and claim task, while the
 * database file is shared by all tests of the class through the fixture. Most tests call
 * TaskLogic, whose methods take the user as an acc_id string and return a StatusCode/Result
 * envelope, then read back through the same API. The later tests use the web-side logic classes,
 * which take an Authentication. A refusal shows as StatusCode "403", or for some web-side calls as
 * a null Result.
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
    /// <summary>Task details: the other cars, the insured car, damages, property damage, wounded and surveyor charges.</summary>
    [Trait("Category", "Database")]
    public class DetailPartyTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Account that owns the seeded task and whose acc_id is passed as the acting user on every
        /// write.
        /// </summary>
        private readonly AccountProfile _surveyor;
        /// <summary>
        /// Claim task owned by _surveyor. It is new for each test, so lists checked with
        /// Assert.Single or Assert.Empty start with no rows from other tests.
        /// </summary>
        private readonly Task _task;

        /// <summary>
        /// Runs before every test because xUnit creates one class instance per test.
        /// </summary>
        public DetailPartyTests()
        {
            _surveyor = Seed.DetailAccount();
            _task = Seed.ClaimTask(_surveyor);
        }

        /// <summary>
        /// TaskLogic's app-facing methods take the user as this string, not as an account or
        /// Authentication.
        /// </summary>
        private string AccId { get { return _surveyor.acc_id.ToString(); } }

        [Fact]
        public void SaveCarPartyThenListGetEditAndDelete()
        {
            // No CarPartyId, so this inserts, and the Result carries the new id. A
            // SummaryDamageCar of 60000 is above the heavy-damage threshold checked below. The
            // damage is given only by a level code and a part id.
            var saved = new TaskLogic().SaveCarParty(new APICarParty
            {
                TaskId = _task.taskId,
                SummaryDamageCar = 60000,
                CarPartyInfo = new APICarInformation { CarRegis = "2CD-5678" },
                CarPartyDriver = new APICarDriver { CarDriverName = "Driver" },
                CarPartyDamages = new List<APICarDamage> { new APICarDamage { DamageLevel = new SyncDamageLevel { DamageLevelCode = "L" }, DamagePart = new SyncDamagePart { PicturePartId = 3 }, DamagePartText = "door" } },
            }, AccId);
            // "200" is the envelope's success code.
            Assert.Equal("200", saved.StatusCode);
            var id = saved.Result.CarPartyId;

            // The list holds flat rows with CarRegis at the top, while GetCarParty returns the
            // nested info, driver and damages.
            var list = new TaskLogic().GetCarParties(_task.taskId).Result.CarParties;
            Assert.Equal("2CD-5678", Assert.Single(list).CarRegis);
            var party = new TaskLogic().GetCarParty(id).Result;
            Assert.Equal(_task.taskId, party.TaskId);
            Assert.Equal("Driver", party.CarPartyDriver.CarDriverName);
            Assert.Equal("door", Assert.Single(party.CarPartyDamages).DamagePartText);
            // A damage of 50000 or more marks the task as heavy damage.
            Assert.True(new TaskLogic().GetTaskById(_task.taskId).IsHeavyDamage);

            // With CarPartyId set, the call edits the existing party and returns the same id. The
            // summary drops to 10.
            var edited = new TaskLogic().SaveCarParty(new APICarParty { TaskId = _task.taskId, CarPartyId = id, SummaryDamageCar = 10, CarPartyInfo = new APICarInformation { CarRegis = "3EF-9999" } }, AccId);
            Assert.Equal(id, edited.Result.CarPartyId);
            Assert.Equal("3EF-9999", new TaskLogic().GetCarParty(id).Result.CarPartyInfo.CarRegis);

            // After the delete the party leaves the list, and both a get and a second delete of
            // the same id give "403". A deleted party is handled as not found.
            Assert.True(new TaskLogic().DeleteCarParty(id, AccId).Result);
            Assert.Empty(new TaskLogic().GetCarParties(_task.taskId).Result.CarParties);
            Assert.Equal("403", new TaskLogic().GetCarParty(id).StatusCode);
            Assert.Equal("403", new TaskLogic().DeleteCarParty(id, AccId).StatusCode);
        }

        [Fact]
        public void CarPartyOfAnUnknownTaskIsRefused()
        {
            // An unknown task id is refused on save and on list alike, instead of an empty list
            // being returned.
            Assert.Equal("403", new TaskLogic().SaveCarParty(new APICarParty { TaskId = "NO-TASK" }, AccId).StatusCode);
            Assert.Equal("403", new TaskLogic().GetCarParties("NO-TASK").StatusCode);
        }

        [Fact]
        public void AddCarDamageToTheInsuredCarAndAPartyThenDeleteIt()
        {
            // Creates a party so that a damage can be attached to it by id.
            var partyId = new TaskLogic().SaveCarParty(new APICarParty { TaskId = _task.taskId, CarPartyInfo = new APICarInformation { CarRegis = "X" } }, AccId).Result.CarPartyId;

            // Arguments are task, part id, level code, party id, text and user. A null party id
            // attaches the damage to the insured car. A party id attaches it to that party
            // instead.
            var onInsured = new TaskLogic().AddCarDamage(_task.taskId, 5, "M", null, "bumper", AccId);
            var onParty = new TaskLogic().AddCarDamage(_task.taskId, 6, "H", partyId, "hood", AccId);
            // Result is the new damage's id, which is positive on success.
            Assert.True(onInsured.Result > 0 && onParty.Result > 0);

            // Each damage appears only on its own car: the insured car's damages come from
            // GetCarInsurer, and the party's come from GetCarParty.
            var insurer = new TaskLogic().GetCarInsurer(_task.taskId).Result;
            Assert.Equal("bumper", Assert.Single(insurer.CarInsurerDamages).DamagePartText);
            Assert.Equal("hood", Assert.Single(new TaskLogic().GetCarParty(partyId).Result.CarPartyDamages).DamagePartText);

            // Damages are deleted through CarDamageLogic. A second delete of the same id gives
            // "403".
            Assert.True(new CarDamageLogic().DeleteCarDamage(onInsured.Result, AccId).Result);
            Assert.Empty(new TaskLogic().GetCarInsurer(_task.taskId).Result.CarInsurerDamages);
            Assert.Equal("403", new CarDamageLogic().DeleteCarDamage(onInsured.Result, AccId).StatusCode);

            // Adding a damage to an unknown task is refused.
            Assert.Equal("403", new TaskLogic().AddCarDamage("NO-TASK", 5, "M", null, "x", AccId).StatusCode);
        }

        [Fact]
        public void UpdateCarInsurerKeepsCarDriverAndNewDamages()
        {
            // The callback sets a driver before the task is saved, so the update below has an old
            // driver to replace.
            var task = Seed.ClaimTask(_surveyor, t => t.CarInfo.CarDriverName = "Old driver");
            var update = new APICarInsurer
            {
                TaskId = task.taskId,
                SummaryDamageInsurerCar = 1200,
                CarInsurerInfo = new APICarInformation { CarRegis = "9ZZ-1111" },
                CarInsurerDriver = new APICarDriver { CarDriverName = "New driver", CarDriverTel = "0822222222" },
                CarInsurerDamages = new List<APICarDamage> { new APICarDamage { DamageLevel = new SyncDamageLevel { DamageLevelCode = "L" }, DamagePart = new SyncDamagePart { PicturePartId = 1 }, DamagePartText = "mirror" } },
            };
            // One call writes the summary, the car information, the driver and the damage list.
            Assert.True(new TaskLogic().UpdateCarInsurer(update, AccId).Result);

            var insurer = new TaskLogic().GetCarInsurer(task.taskId);
            Assert.Equal(1200, insurer.Result.SummaryDamageInsurerCar);
            Assert.Equal("9ZZ-1111", insurer.Result.CarInsurerInfo.CarRegis);
            Assert.Equal("New driver", insurer.Result.CarInsurerDriver.CarDriverName);
            Assert.Equal("mirror", Assert.Single(insurer.Result.CarInsurerDamages).DamagePartText);
            // 1200 is under the heavy-damage threshold. IsHeavyDamage is nullable, and `?? false`
            // treats an unset value as not heavy.
            Assert.False(new TaskLogic().GetTaskById(task.taskId).IsHeavyDamage ?? false);
            // The change of driver is written down as a comment on the task.
            Assert.Contains("New driver", new ReportLogic().getTaskCommentByTaskId(task.taskId, 0));

            // Reading an unknown task gives "403", even though updating one (below) succeeds.
            Assert.Equal("403", new TaskLogic().GetCarInsurer("NO-TASK").StatusCode);
            // An update of an unknown task changes nothing and is not an error.
            var unknown = new TaskLogic().UpdateCarInsurer(new APICarInsurer { TaskId = "NO-TASK" }, AccId);
            Assert.Equal("200", unknown.StatusCode);
            Assert.True(unknown.Result);
        }

        [Fact]
        public void SavePropertyDamageThenGetEditAndDelete()
        {
            // SavePropertyDamage returns only a bool, so the new row's id is taken from the list.
            Assert.True(new TaskLogic().SavePropertyDamage(new APIPropertyDamage { TaskId = _task.taskId, PropertyDamageName = "Fence", PropertyDamageAmount = 3000 }, AccId).Result);
            var listed = Assert.Single(new TaskLogic().GetPropertyDamages(_task.taskId).Result.PropertyDamages);
            Assert.Equal("Fence", listed.PropertyDamageName);

            // The listed object carries its PropertyDamageId, so saving it back updates that row
            // rather than adding one.
            listed.PropertyDamageName = "Wall";
            Assert.True(new TaskLogic().SavePropertyDamage(listed, AccId).Result);
            Assert.Equal("Wall", new TaskLogic().GetPropertyDamage(listed.PropertyDamageId).Result.PropertyDamage.PropertyDamageName);

            Assert.True(new TaskLogic().DeletePropertyDamage(listed.PropertyDamageId, AccId).Result);
            Assert.Empty(new TaskLogic().GetPropertyDamages(_task.taskId).Result.PropertyDamages);
            // Once the row is deleted, getting it by id gives "403".
            Assert.Equal("403", new TaskLogic().GetPropertyDamage(listed.PropertyDamageId).StatusCode);
            // Saving against an unknown task is refused.
            Assert.Equal("403", new TaskLogic().SavePropertyDamage(new APIPropertyDamage { TaskId = "NO-TASK" }, AccId).StatusCode);
        }

        [Fact]
        public void SaveWoundedThenGetEditAndDelete()
        {
            // WoundedAge is a string field.
            Assert.True(new TaskLogic().SaveWounded(new APIWounded { TaskId = _task.taskId, WoundedName = "Somsak", WoundedAge = "30" }, AccId).Result);
            var listed = Assert.Single(new TaskLogic().GetWoundeds(_task.taskId).Result.Woundeds);
            Assert.Equal("Somsak", listed.WoundedName);

            listed.WoundedAge = "31";
            Assert.True(new TaskLogic().SaveWounded(listed, AccId).Result);
            var got = new TaskLogic().GetWounded(listed.WoundedId).Result.Wounded;
            // One assertion checks both fields: the edited age and the name that was not touched.
            Assert.Equal(new[] { "31", "Somsak" }, new[] { got.WoundedAge, got.WoundedName });

            Assert.True(new TaskLogic().DeleteWounded(listed.WoundedId, AccId).Result);
            Assert.Empty(new TaskLogic().GetWoundeds(_task.taskId).Result.Woundeds);
            // A second delete of the same wounded row gives "403".
            Assert.Equal("403", new TaskLogic().DeleteWounded(listed.WoundedId, AccId).StatusCode);
            Assert.Equal("403", new TaskLogic().SaveWounded(new APIWounded { TaskId = "NO-TASK" }, AccId).StatusCode);
        }

        [Fact]
        public void SaveSurveyorChargeThenGetEditAndDelete()
        {
            // Service types are master data of the accounting database (its setting names the stand-in here).
            using (var context = new MyContext())
            {
                // Adds service type 1 with an explicit id, so the charge list below can show its
                // name. The database is shared by the class, and this is the only test here that
                // adds the row.
                new Repository<MideFen.DataAccess.AccountEntity.ServiceType>(context).Add(new MideFen.DataAccess.AccountEntity.ServiceType { ServiceTypeId = 1, ServiceTypeName = "Towing", IsActive = true });
                context.SaveChanges();
            }
            // The service type is sent by id only, and the Result carries the new
            // SurveyorChargeId.
            var saved = new TaskLogic().SaveSurveyorCharge(new APISurveyorCharge { TaskId = _task.taskId, ServiceType = new SyncServiceType { ServiceTypeId = 1 }, ServiceDesc = "Tow", Quantity = 2, UnitPrice = 500 }, AccId);
            var listed = Assert.Single(new TaskLogic().GetSurveyorCharges(_task.taskId).Result.SurveyorCharges);
            Assert.Equal(saved.Result.SurveyorChargeId, listed.SurveyorChargeId);
            Assert.Equal("Tow", listed.ServiceDesc);
            // The name comes from the ServiceType row added above, so the list joins the charge to
            // its type.
            Assert.Equal("Towing", listed.ServiceType.ServiceTypeName);

            listed.Quantity = 3;
            // Saving the listed charge back returns the same id, and the list still holds a single
            // row, so this is an update.
            Assert.Equal(listed.SurveyorChargeId, new TaskLogic().SaveSurveyorCharge(listed, AccId).Result.SurveyorChargeId);
            Assert.Equal(3, Assert.Single(new TaskLogic().GetSurveyorCharges(_task.taskId).Result.SurveyorCharges).Quantity);

            Assert.True(new TaskLogic().DeleteSurveyorCharge(listed.SurveyorChargeId, AccId).Result);
            Assert.Empty(new TaskLogic().GetSurveyorCharges(_task.taskId).Result.SurveyorCharges);
            Assert.Equal("403", new TaskLogic().SaveSurveyorCharge(new APISurveyorCharge { TaskId = "NO-TASK" }, AccId).StatusCode);
        }
    
        /// <summary>
        /// The web-side logic classes take an Authentication. A new one is built on each read,
        /// carrying the surveyor's acc_id.
        /// </summary>
        private Authentication Auth { get { return new Authentication { acc_id = AccId, first_name = "Web", last_name = "User" }; } }

        [Fact]
        public void CarPartyLogicAddsEditsAndDeletesWithItsDamages()
        {
            // No CarPartyId, so this adds a party, and the new id is read from Result.CarParty.
            var id = new CarPartyLogic().AddEditCarParty(new CarParty { TaskId = _task.taskId, CarRegis = "4GH-1" }, Auth).Result.CarParty.CarPartyId;
            // Attaches a damage through TaskLogic so the party delete below can be checked against
            // it.
            new TaskLogic().AddCarDamage(_task.taskId, 2, "L", id.ToString(), "wheel", AccId);

            // Passing the id edits the party instead of adding one.
            new CarPartyLogic().AddEditCarParty(new CarParty { CarPartyId = id, TaskId = _task.taskId, CarRegis = "4GH-2" }, Auth);
            var party = new CarPartyLogic().GetCarPartyById(id);
            Assert.Equal("4GH-2", party.CarRegis);

            // This delete keeps the party's damage row but sets its IsActive to false. Single also
            // shows that the party had exactly one damage.
            Assert.True(new CarPartyLogic().DeleteCarParty(id, Auth).Result);
            using (var context = new MyContext())
                Assert.False(new Repository<CarDamage>(context).Single(d => d.CarPartyId == id).IsActive.Value);
            // A second delete gives a null Result rather than a "403" status.
            Assert.Null(new CarPartyLogic().DeleteCarParty(id, Auth).Result);
            // Adding a party to an unknown task is refused with "403".
            Assert.Equal("403", new CarPartyLogic().AddEditCarParty(new CarParty { TaskId = "NO-TASK" }, Auth).StatusCode);
        }

        [Fact]
        public void PropertyDamageLogicAddsEditsAndDeletes()
        {
            // PropertyDamageId is nullable here, hence `.Value` below.
            var added = new PropertyDamageLogic().AddEditPropertyDamage(new PropertyDamage { TaskId = _task.taskId, PropertyDamageName = "Pole" }, Auth).Result;
            new PropertyDamageLogic().AddEditPropertyDamage(new PropertyDamage { PropertyDamageId = added.PropertyDamageId, TaskId = _task.taskId, PropertyDamageName = "Sign" }, Auth);
            Assert.Equal("Sign", new PropertyDamageLogic().GetPropertyDamageById(added.PropertyDamageId.Value).PropertyDamageName);

            Assert.True(new PropertyDamageLogic().DeletePropertyDamage(added.PropertyDamageId.Value, Auth).Result);
            Assert.Empty(new TaskLogic().GetPropertyDamages(_task.taskId).Result.PropertyDamages);
            // For an unknown task this class returns a null Result, where TaskLogic gives "403".
            Assert.Null(new PropertyDamageLogic().AddEditPropertyDamage(new PropertyDamage { TaskId = "NO-TASK" }, Auth).Result);
        }

        [Fact]
        public void WoundedLogicAddsEditsAndDeletes()
        {
            // The Result carries the new WoundedId, which the edit below reuses to update the same
            // row.
            var added = new WoundedLogic().AddEditWounded(new Wounded { TaskId = _task.taskId, WoundedName = "Anan" }, Auth).Result;
            new WoundedLogic().AddEditWounded(new Wounded { WoundedId = added.WoundedId, TaskId = _task.taskId, WoundedName = "Anong" }, Auth);
            Assert.Equal("Anong", new WoundedLogic().GetWoundedById(added.WoundedId).WoundedName);

            Assert.True(new WoundedLogic().DeleteWounded(added.WoundedId, Auth).Result);
            Assert.Empty(new TaskLogic().GetWoundeds(_task.taskId).Result.Woundeds);
            // A second delete gives a null Result.
            Assert.Null(new WoundedLogic().DeleteWounded(added.WoundedId, Auth).Result);
        }

        [Fact]
        public void SurveyorChargeLogicAddsEditsAndDeletes()
        {
            // This class takes the user as a name string rather than an Authentication, and Total
            // is set directly instead of a quantity and a unit price.
            var added = new SurveyorChargeLogic().AddEditSurveyorCharge(new SurveyorCharge { TaskId = _task.taskId, ServiceTypeId = 4, ServiceDesc = "Parking", Total = 40 }, "Web User").Result;
            // The same id with a new total and service type replaces both values on that charge.
            new SurveyorChargeLogic().AddEditSurveyorCharge(new SurveyorCharge { SurveyorChargeId = added.SurveyorChargeId, TaskId = _task.taskId, ServiceTypeId = 2, ServiceDesc = "Parking", Total = 60 }, "Web User");
            var charge = new SurveyorChargeLogic().GetSurveyorChargeById(added.SurveyorChargeId);
            Assert.Equal(60, charge.Total);
            Assert.Equal(2, charge.ServiceTypeId);

            Assert.True(new SurveyorChargeLogic().DeleteSurveyorCharge(added.SurveyorChargeId, Auth).Result);
            // Both logic classes treat the deleted charge as not found: this one gives a null
            // Result, and TaskLogic (below) gives "403".
            Assert.Null(new SurveyorChargeLogic().DeleteSurveyorCharge(added.SurveyorChargeId, Auth).Result);
            // The app's delete of a charge already deleted finds nothing too.
            Assert.Equal("403", new TaskLogic().DeleteSurveyorCharge(added.SurveyorChargeId.ToString(), AccId).StatusCode);
        }
    }
}
