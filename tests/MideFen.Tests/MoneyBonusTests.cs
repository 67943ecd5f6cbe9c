/*
 * Database-backed tests of BikeTransactionLogic, which keeps money lines per task for the surveyor
 * side ("sur") and the insurer side. They cover the upsert rule of SaveBikeTransaction and the
 * lookups by task, owner, type and token. They also cover the payable-lines query with its date
 * and flag filters, the volume and special-day bonus worked out for a task, and repricing a
 * surveyor line by distance. The last two facts add no rows: they test day-name parsing and
 * CalculateBonus on a blank Task.
 */
using System;
using System.Linq;
using MideFen.Business;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class MoneyBonusTests : IClassFixture<DatabaseFixture>
    {
        [Fact]
        public void SaveBikeTransactionUpsertsUnpaidLinesAndTheLookupsFindThem()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            var rate = Seed.MoneyRate(1, 300, 500);
            var taskId = Seed.MoneyInspectionTask(surveyor, surveyor);
            var first = Seed.MoneyLine(surveyor, taskId, 300, rate.ID);
            Seed.MoneyLine(surveyor, taskId, 500, rate.ID, owner: BikeTransactionLogic.TransactionOwnerInsurer);

            // The same account, task, owner and type updates the unpaid line, here to paid.
            var paid = new BikeTransaction { AccID = surveyor, TaskID = taskId, Price = 400, ServiceRateID = rate.ID, Status = 200, TransactionOwner = "sur", TransactionType = "normal", PaymentStatus = 1 };
            // The match on account, task, owner sur and type normal updates the first seeded line
            // in place, setting its price to 400 and PaymentStatus to 1; its token stays the same,
            // as asserted below.
            Assert.True(new BikeTransactionLogic().SaveBikeTransaction(paid).Result);
            // A paid line is left as it is.
            Assert.True(new BikeTransactionLogic().SaveBikeTransaction(new BikeTransaction { AccID = surveyor, TaskID = taskId, Price = 999, Status = 200, TransactionOwner = "sur", TransactionType = "normal" }).Result);

            // After the second save, which still returned true, the task still has two lines: the
            // 999 save neither replaced the paid 400 nor added a new row.
            var logic = new BikeTransactionLogic();
            Assert.Equal(2, logic.GetBikeTransactionByTaskId(taskId).Count);
            Assert.Equal(400, logic.GetBikeTransactionByTaskIdForSurveyor(taskId).Price);
            // This lookup returns the normal surveyor line and skips bonus lines, so its token is
            // still the one of the first seeded line.
            Assert.Equal(first.Token, logic.GetBikeTransactionByTaskIdAndTransactionTypeNormalForSurveyorIgnoreBonus(taskId).Token);
            Assert.Equal(500, logic.GetBikeTransactionByTaskIdForInsurer(taskId).Price);
            Assert.Equal(taskId, logic.GetBikeTransactionByTokenId(first.Token).TaskID);
            // An unknown token gives null rather than throwing.
            Assert.Null(logic.GetBikeTransactionByTokenId(Guid.NewGuid()));
        }

        [Fact]
        public void BikeTransactionsForPaymentAreTheUnpaidSurveyorLinesOfTheDates()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            var rate = Seed.MoneyRate(1, 300, 500);
            // Two surveyor lines (300 and 250) and one insurer line are seeded on two tasks.
            Seed.MoneyLine(surveyor, "T-PAY-1", 300, rate.ID);
            Seed.MoneyLine(surveyor, "T-PAY-1", 500, rate.ID, owner: BikeTransactionLogic.TransactionOwnerInsurer);
            Seed.MoneyLine(surveyor, "T-PAY-2", 250, rate.ID);

            var logic = new BikeTransactionLogic();
            var today = DateTime.Now.ToString("dd/MM/yyyy");
            // With no dates, only the two unpaid surveyor-owned lines count; the insurer line is
            // left out. A range of today gives the same result.
            Assert.Equal(2, logic.GetBikeTransactionsForPayment(surveyor).Count);
            Assert.Equal(2, logic.GetBikeTransactionsForPayment(surveyor, today, today).Count);
            // A range in 2001 excludes lines created today.
            Assert.Empty(logic.GetBikeTransactionsForPayment(surveyor, "01/01/2001", "31/01/2001"));
            // With IsNotPay set to 1, none of these unpaid lines is returned.
            Assert.Empty(logic.GetBikeTransactionsForPayment(surveyor, IsNotPay: 1));
        }

        [Fact]
        public void CalCulationBonusPaysTheVolumeBonusAndTheSpecialDay()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            // Config 11 sets a bonus of 100 once the surveyor has 2 normal lines. The special day
            // below uses today's lowercase English day name, so today earns an extra 50.
            var rate = Seed.MoneyRate(11, 300, 500, bonusCount: 2, bonusPrice: 100);
            using (var context = new MyContext())
            {
                new Repository<SpecialDay>(context).Add(new SpecialDay { SpecialDayCode = DateTime.Now.DayOfWeek.ToString().ToLower(), SpecialDayPrice = 50, SpecialDayType = "weekend", ConfigID = 11 });
                context.SaveChanges();
            }
            var taskId = Seed.MoneyInspectionTask(surveyor, surveyor);
            Seed.MoneyLine(surveyor, "T-EARLIER", 300, rate.ID);
            Seed.MoneyLine(surveyor, taskId, 300, rate.ID);

            // As the task's save runs it: on the task's context, saved with the task.
            using (var context = new MyContext())
            {
                // The logic works on the context passed in, and the test commits its changes with
                // SaveChanges, as the task save does.
                var result = new BikeTransactionLogic(context).CalCulationBonus(surveyor, taskId);
                Assert.True(result.Result, result.SystemErrorMessage);
                context.SaveChanges();
            }

            // The trace: two normal lines (T-EARLIER and the task) reach bonusCount 2, giving 100,
            // and today's special day gives 50. Both bonus lines carry the task's id, and every
            // normal line is left with IsCalculationBonus 1.
            var lines = new BikeTransactionLogic().GetBikeTransactionsForPayment(surveyor);
            var bonuses = lines.Where(l => l.TransactionType == BikeTransactionLogic.TransactionTypeBonus).ToList();
            Assert.Equal(new double?[] { 50, 100 }, bonuses.Select(b => b.Price).OrderBy(p => p));
            Assert.All(bonuses, b => Assert.Equal(taskId, b.TaskID));
            Assert.All(lines.Where(l => l.TransactionType == BikeTransactionLogic.TransactionTypeNormal), l => Assert.Equal(1, l.IsCalculationBonus));

            // A task with no surveyor line is a 500, not a throw.
            Assert.Equal("500", new BikeTransactionLogic().CalCulationBonus(surveyor, "T-UNKNOWN").StatusCode);
        }

        [Fact]
        public void UpdateDistanceByTaskIdRepricesTheSurveyorLine()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            var rate = Seed.MoneyRate(1, 300, 500, overDistance: 20, priceRate: 10);
            // This flat rate uses the config id the logic names
            // PriceRateConfigIDNotInAroundCapital.
            var flat = Seed.MoneyRate(BikeTransactionLogic.PriceRateConfigIDNotInAroundCapital, 300, 500);
            var auth = Seed.MoneyAuth(surveyor, department);
            var taskId = Seed.MoneyInspectionTask(surveyor, surveyor);
            // The second task is flagged isBike and priced under the flat rate.
            var bikeTaskId = Seed.MoneyInspectionTask(surveyor, surveyor, isBike: true);
            Seed.MoneyLine(surveyor, taskId, 300, rate.ID);
            Seed.MoneyLine(surveyor, taskId, 500, rate.ID, owner: BikeTransactionLogic.TransactionOwnerInsurer);
            Seed.MoneyLine(surveyor, bikeTaskId, 300, flat.ID);

            // 24.6 km rounds to 25: 300 + (25 - 20) x 10.
            var result = new BikeTransactionLogic().UpdateDistanceByTaskId(taskId, 24.6, rate.ID, 0, auth);
            // The returned price is the new surveyor price.
            Assert.Equal(350, result.Result);
            var logic = new BikeTransactionLogic();
            var line = logic.GetBikeTransactionByTaskIdForSurveyor(taskId);
            // The stored distance is the rounded 25, not 24.6.
            Assert.Equal(new double?[] { 350, 25 }, new[] { line.Price, line.Distance });
            Assert.Equal("Admin A", line.UpdateBy);
            // The insurer line keeps its 500; only the surveyor line is repriced.
            Assert.Equal(500, logic.GetBikeTransactionByTaskIdForInsurer(taskId).Price);

            // A bike task under the outside-capital config gets the flat price.
            var bike = new BikeTransactionLogic().UpdateDistanceByTaskId(bikeTaskId, 40, flat.ID, 0, auth);
            // For the bike task the result equals the constant
            // ServiceRateBroadcastNotInAroundCapital, whatever the 40 km distance.
            Assert.True(BikeTransactionLogic.ServiceRateBroadcastNotInAroundCapital == bike.Result, bike.SystemErrorMessage);

            // An unknown rate is a 500.
            Assert.Equal("500", new BikeTransactionLogic().UpdateDistanceByTaskId(taskId, 10, 123456, 0, auth).StatusCode);
        }

        [Fact]
        public void GetDayOfWeekReadsEnglishNamesAndDefaultsToMonday()
        {
            // A null context is passed, since only parsing is tested. Matching ignores case, so
            // SATURDAY is read, and a name that does not parse falls back to Monday.
            var logic = new BikeTransactionLogic(null);
            Assert.Equal(DayOfWeek.Saturday, logic.GetDayOfWeek("SATURDAY"));
            Assert.Equal(DayOfWeek.Monday, logic.GetDayOfWeek("someday"));
        }

        [Fact]
        public void CalculateBonusGivesOnePerSide()
        {
            // A Task with no fields set yields 1 for the surveyor side and 1 for the insurer side.
            var bonus = new CalculateBonus(new Task());
            Assert.Equal(new[] { 1, 1 }, new[] { bonus.CalSurveyor(), bonus.CalInsurer() });
        }
    }
}
