/*
 * Database-backed tests of PricingLogic, which prices a task from its start and arrival steps. It
 * measures the distance, resolves the arrival's place through the geocoder, picks a ServiceRate
 * and adds a per-km charge beyond the config's distance threshold. TaskArrivedAt builds each task
 * at its own latitude and registers the arrival place with GoogleMapsStandIn.Shared, so each fact
 * reads its own place. The facts cover district, province and insurer-group rate choice, the
 * approval path through TaskLogic.saveTask that writes the payment lines, the raw distance, and
 * the config list.
 */
using System;
using System.Linq;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.WebStandIns;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>
    /// Distances and places come from the Google Maps stand-in: a start (1003) and an arrival (1004)
    /// 0.25 degree of latitude apart are 27.8 km (27799 m) by the great circle.
    /// </summary>
    [Trait("Category", "Database")]
    public class MoneyPricingTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// The counter is shared by every instance; Interlocked.Increment gives each TaskArrivedAt
        /// call a new whole-degree latitude (2, 3, ...), so the registered places never overlap.
        /// </summary>
        private static int _place;

        public MoneyPricingTests()
        {
            // xUnit builds a new instance for each fact, so Start is called on the shared
            // geocoding server before every fact.
            GoogleMapsStandIn.Shared.Start();
        }

        /// <summary>A task of the surveyor who started and arrived 27.8 km north, at a place the geocoder names.</summary>
        private static Task TaskArrivedAt(Guid surveyor, string province, string amphur, string district, string insId = null)
        {
            // The start point is at latitude 1 + counter and longitude 150. The arrival registered
            // below is 0.25 degree further north.
            double lat = 1 + System.Threading.Interlocked.Increment(ref _place), lng = 150;
            GoogleMapsStandIn.Shared.AddPlace(lat + 0.25, lng, province, amphur, district);
            var taskId = Seed.MoneyInspectionTask(surveyor, surveyor, insId);
            // The start step is written 30 minutes ago and the arrival step 1 minute ago, so the
            // start comes first in time.
            Seed.MoneyStep(taskId, surveyor, 1003, lat.ToString(), lng.ToString(), DateTime.Now.AddMinutes(-30));
            Seed.MoneyStep(taskId, surveyor, 1004, (lat + 0.25).ToString(), lng.ToString(), DateTime.Now.AddMinutes(-1));
            return new TaskLogic().GetTaskById(taskId);
        }

        [Fact]
        public void CalculationPricesByTheDistrictOfTheArrival()
        {
            var surveyor = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            var wide = Seed.MoneyRate(1, 300, 500, overDistance: 20, priceRate: 10, districtWide: true);
            var district = new RegionLogic().getDistrict(wide.AmphurCode).Single();
            // A rate for one district of the amphur sits beside the amphur-wide rate. It shares
            // config 1, so it also gets the over-20 km charge of 10 per km.
            var own = new ServiceRate { ProvinceCode = wide.ProvinceCode, AmphurCode = wide.AmphurCode, DistrictCode = district.districtCode, ConfigId = 1, SurveyorRate = 400, InsurerRate = 600, IsActive = true };
            Assert.True(new ServiceRateLogic().saveServiceRate(own, null).Result.Success);
            var amphurName = new RegionLogic().GetAumphurByName(wide.AmphurCode).aumphurName;

            // Prefixes are added to the amphur and district names given to the geocoder, and the
            // lookup still resolves both codes, as asserted below.
            var p = new PricingLogic(TaskArrivedAt(surveyor, "P", "อำเภอ " + amphurName, "ตำบล" + district.districtName)).Calculation();
            Assert.Equal(200, p.StatusCode);
            // 27.8 km rounds to 28, so the district rate gives 400 + (28 − 20) × 10 = 480, while
            // the insurer's 600 is not raised.
            Assert.Equal(new object[] { 27.8f, own.ID, 480f, 600f, wide.AmphurCode, district.districtCode },
                new object[] { p.Distance, p.ServiceRateId, p.SurveyorPrice, p.InsurerPrice, p.AmphurCode, p.DistrictCode });

            // Another district of the amphur takes the district-wide rate.
            p = new PricingLogic(TaskArrivedAt(surveyor, "P", amphurName, "Elsewhere")).Calculation();
            // An unmatched district falls back to the amphur-wide rate: 300 + 8 × 10 = 380, with
            // an empty DistrictCode.
            Assert.Equal(new object[] { wide.ID, 380f, "" }, new object[] { p.ServiceRateId, p.SurveyorPrice, p.DistrictCode });

            // A task with no arrival is a 500.
            var started = new TaskLogic().GetTaskById(Seed.MoneyInspectionTask(surveyor, surveyor));
            // Without steps there is no arrival, so the status is 500.
            Assert.Equal(500, new PricingLogic(started).Calculation().StatusCode);
        }

        [Fact]
        public void CalculationNewLogicPricesByTheProvinceOfTheArrival()
        {
            var surveyor = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            var rate = Seed.MoneyRate(1, 300, 500, overDistance: 20, priceRate: 10, provinceName: "NewLogicProvince");

            // This variant matches the rate by the province name in the arrival's address.
            var p = new PricingLogic(TaskArrivedAt(surveyor, "NewLogicProvince", "A", "D")).CalculationNewLogic();
            Assert.Equal(200, p.StatusCode);
            Assert.Equal(new object[] { rate.ID, 380f, 500f }, new object[] { p.ServiceRateId, p.SurveyorPrice, p.InsurerPrice });
            // Here Distance keeps the unrounded 27.799 km, compared to 3 decimals, while the price
            // still follows 300 + 8 × 10 = 380.
            Assert.Equal(27.799f, p.Distance, 3);
            Assert.NotEmpty(p.Place);

            // A province the tables do not know, and no province in the address, is a 500.
            Assert.Equal(500, new PricingLogic(TaskArrivedAt(surveyor, "Nowhere", "A", "D")).CalculationNewLogic().StatusCode);
        }

        [Fact]
        public void ApprovingTheTaskPricesItIntoPaymentLines()
        {
            var surveyor = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            var rate = Seed.MoneyRate(1, 300, 500, overDistance: 20, priceRate: 10, provinceName: "ApproveProvince");
            var task = TaskArrivedAt(surveyor, "ApproveProvince", "A", "D");

            // The task is moved to process 1007 before saving. The 700 and 9 passed to saveTask
            // end up as the insurer line's price and rate id, as asserted below.
            task.taskProcessId = 1007;
            var saved = new TaskLogic().saveTask(task, Seed.MoneyAuth(surveyor, Seed.CompanyWithDepartment()), null, null, null, "700", "9", new TaskLogicModel.TaskMailModel { IsSendMail = "0" });
            Assert.True(saved.Result.Success, saved.Message);

            var logic = new BikeTransactionLogic();
            var sur = logic.GetBikeTransactionByTaskIdForSurveyor(task.taskId);
            var ins = logic.GetBikeTransactionByTaskIdForInsurer(task.taskId);
            // The surveyor line gets 380 from the ApproveProvince rate. Its stored distance is not
            // rounded, so the test rounds it before comparing it with 28.
            Assert.Equal(new object[] { 380.0, rate.ID, 28.0 }, new object[] { sur.Price, sur.ServiceRateID, Math.Round(sur.Distance.Value) });
            Assert.Equal(new object[] { 700.0, 9 }, new object[] { ins.Price, ins.ServiceRateID });
        }

        [Fact]
        public void CalculationForInsurerTakesTheRateOfTheInsurersGroup()
        {
            var surveyor = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            // This rate fixes the province and amphur codes that the group rate below is written
            // under.
            var rate = Seed.MoneyRate(1, 300, 500, provinceName: "InsurerProvince", amphurName: "InsurerAmphur");
            int groupId;
            using (var context = new MyContext())
            {
                var group = new InsurerRateGroup { InsurerRateGroupName = "Group", IsActive = true };
                new Repository<InsurerRateGroup>(context).Add(group);
                context.SaveChanges();
                // The group's id is read after the first SaveChanges, and the rate and insurer
                // rows added next refer to it.
                groupId = group.InsurerRateGroupId;
                new Repository<InsurerRate>(context).Add(new InsurerRate { InsurerRateGroupId = groupId, ProvinceCode = rate.ProvinceCode, AmphurCode = rate.AmphurCode, InsurerRatePrice = 650, IsActive = true });
                new Repository<Insurer>(context).Add(new Insurer { InsID = "IGRP", InsName = "Grouped", isActive = true, InsurerRateGroupId = groupId });
                new Repository<Insurer>(context).Add(new Insurer { InsID = "INOG", InsName = "No group", isActive = true });
                context.SaveChanges();
            }

            // With no district given, an insurer in the group is priced at its group's 650 for
            // that province and amphur.
            var p = new PricingLogic(TaskArrivedAt(surveyor, "InsurerProvince", "InsurerAmphur", null, "IGRP")).CalculationForInsurer();
            Assert.Equal(new object[] { 200, 650f }, new object[] { p.StatusCode, p.InsurerPrice });

            // An insurer with no group gives status 500.
            Assert.Equal(500, new PricingLogic(TaskArrivedAt(surveyor, "InsurerProvince", "InsurerAmphur", null, "INOG")).CalculationForInsurer().StatusCode);
        }

        [Fact]
        public void CalculationDistanceBetweenStartAndArrivedIsTheRoadDistance()
        {
            var surveyor = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            // The raw distance is the unrounded 27.799 km, compared to 3 decimals.
            Assert.Equal(27.799, new PricingLogic(TaskArrivedAt(surveyor, "P", "A", "D")).CalculationDistanceBetweenStartAndArrived(), 3);

            var started = new TaskLogic().GetTaskById(Seed.MoneyInspectionTask(surveyor, surveyor));
            // With no steps the distance is 0, not an error.
            Assert.Equal(0, new PricingLogic(started).CalculationDistanceBetweenStartAndArrived());
        }

        [Fact]
        public void GetPriceRateConfigListsTheConfigs()
        {
            Seed.MoneyRate(21, 300, 500, bonusCount: 7);
            // getPriceRateConfig lists the configs, and config 21 carries the bonusCount of 7
            // seeded just above.
            Assert.Equal(7, new PricingLogic().getPriceRateConfig().Single(c => c.ConfigId == 21).BonusCount);
        }
    }
}
