/*
 * Database-backed tests of billing and surveyor payment, built on BikeTransaction lines that Seed
 * adds per surveyor and task with an owner (surveyor or insurer) and a type (normal or bonus).
 * BillingLogic bills a task's insurer line. PaymentHistoryLogic pays unpaid lines by account, by
 * task or by outsource token, and writes a history whose base, bonus and total prices add up the
 * paid surveyor lines. CancelPayment takes lines out of the payable set. Every date filter takes
 * dd/MM/yyyy strings, and Today keeps the seeded lines inside the range.
 */
using System;
using System.Linq;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class MoneyBillingTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Using today as both start and end of a range covers lines created during the test; the
        /// 2001 ranges used elsewhere cover none of them.
        /// </summary>
        private static string Today { get { return DateTime.Now.ToString("dd/MM/yyyy"); } }

        [Fact]
        public void AddBillingByTaskIdBillsTheInsurerLinesOfTheCompany()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            // The rate uses config 1 with surveyor 300 and insurer 500, the same prices the seeded
            // lines carry.
            var rate = Seed.MoneyRate(1, 300, 500);
            // INSB becomes the task's insurer id, which GetBillingByComIdInsId filters on.
            var taskId = Seed.MoneyInspectionTask(surveyor, surveyor, "INSB");
            Seed.MoneyLine(surveyor, taskId, 300, rate.ID);
            Seed.MoneyLine(surveyor, taskId, 500, rate.ID, owner: BikeTransactionLogic.TransactionOwnerInsurer);
            var comId = department.company.comId;

            // With the third argument true the listing returns the one unbilled INSB line. Another
            // insurer id matches nothing.
            Assert.Single(new BillingLogic().GetBillingByComIdInsId(comId, "INSB", true));
            Assert.Empty(new BillingLogic().GetBillingByComIdInsId(comId, "OTHER"));

            // AddBillingByTaskId bills the insurer line of each given task and stamps the acting
            // user from the Authentication.
            Assert.True(new BillingLogic().AddBillingByTaskId(new[] { taskId }, Seed.MoneyAuth(surveyor, department)));

            Assert.Empty(new BillingLogic().GetBillingByComIdInsId(comId, "INSB", true));
            // With false and a date range the listing returns billed lines, and an empty insurer
            // id matches every insurer. The billed line is the 500 insurer line with BillingStatus
            // 1.
            var billed = new BillingLogic().GetBillingByComIdInsId(comId, "", false, Today, Today).Single();
            Assert.Equal(500, billed.Price);
            Assert.Equal(1, billed.BillingStatus);
            Assert.Equal("Admin A", billed.BillingUpdateBy);
            // The same query over a range in 2001 finds nothing.
            Assert.Empty(new BillingLogic().GetBillingByComIdInsId(comId, "", false, "01/01/2001", "31/01/2001"));
        }

        [Fact]
        public void InsertPaymentHistoryPaysTheUnpaidLinesAndTheDetailShowsThem()
        {
            // The role seeded here is what later makes detail.RoleName read Surveyor.
            Seed.MoneySurveyorRole();
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department, "Somsak");
            var rate = Seed.MoneyRate(1, 300, 500);
            var taskId = Seed.MoneyInspectionTask(surveyor, surveyor);
            Seed.MoneyStep(taskId, surveyor, 1007, "0", "0");
            Seed.MoneyLine(surveyor, taskId, 300, rate.ID);
            Seed.MoneyLine(surveyor, taskId, 100, rate.ID, type: BikeTransactionLogic.TransactionTypeBonus);
            Seed.MoneyLine(surveyor, taskId, 500, rate.ID, owner: BikeTransactionLogic.TransactionOwnerInsurer);

            // The preview of what is owed.
            var owed = new PaymentHistoryLogic().GetPaymentDetail(surveyor.ToString(), "", Today, Today);
            // The preview adds up only the surveyor-owned unpaid lines by type: the 300 normal
            // line into Price and the 100 bonus into Bonus. The 500 insurer line is left out.
            Assert.Equal(new[] { 300.0, 100.0 }, new[] { owed.Price, owed.Bonus });
            Assert.Equal("Somsak", owed.Firstname);

            // InsertPaymentHistory takes account ids, a month label, a payment method and a date
            // range, and returns the new history ids in Result.
            var paid = new PaymentHistoryLogic().InsertPaymentHistory(new[] { surveyor.ToString() }, "May", "transfer", Today, Today);
            Assert.Null(paid.SystemErrorMessage);
            var historyId = paid.Result.Single();

            // Once paid, the lines drop out of the payable set.
            Assert.Empty(new BikeTransactionLogic().GetBikeTransactionsForPayment(surveyor));
            var history = new PaymentHistoryLogic().GetPaymentHistoryByAccId(surveyor.ToString()).Single();
            Assert.Equal(historyId, history.PaymentHistoryId);
            // The history's total is its base plus its bonus: 300 + 100 = 400.
            Assert.Equal(new[] { 300.0, 100.0, 400.0 }, new[] { history.BasePrice, history.BonusPrice, history.TotalPrice });

            // Looked up by history id, the detail lists one line, the 300 normal line; the 100
            // bonus is counted in BonusPrice but not listed as a line.
            var detail = new PaymentHistoryLogic().GetPaymentDetail(PaymentHistoryId: historyId.ToString());
            Assert.Equal(history.Payday, detail.Payday);
            var line = detail.PaymentDetails.Single();
            Assert.Equal(taskId, line.TaskId);
            Assert.Equal(300, line.ServiceRatePrice);
            Assert.Equal("Surveyor", detail.RoleName);

            var auth = Seed.MoneyAuth(surveyor, department);
            // The history list is filtered by dates and department. An empty search with the third
            // argument true returns no payments here.
            var listed = new PaymentHistoryLogic().GetPaymentHistory(new PaymentLogicModel.PaymentHistorySearch { StartDate = Today, EndDate = Today, DepId = department.deptId }, auth);
            Assert.Equal(historyId, listed.Payments.Single().PaymentHistoryId);
            Assert.Empty(new PaymentHistoryLogic().GetPaymentHistory(new PaymentLogicModel.PaymentHistorySearch(), auth, true).Payments);

            // An account id that is not a Guid pays nothing.
            var wrong = new PaymentHistoryLogic().InsertPaymentHistory(new[] { "not-an-id" }, "", "transfer", "", "");
            // A failure is reported as a null Result plus a SystemErrorMessage, not as an
            // exception.
            Assert.Null(wrong.Result);
            Assert.NotNull(wrong.SystemErrorMessage);
        }

        [Fact]
        public void InsertPaymentHistoryByTaskIdPaysEveryLineOfTheTasks()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            var rate = Seed.MoneyRate(1, 300, 500);
            // These lines are tied to a task id string without calling MoneyInspectionTask.
            var surveyorLine = Seed.MoneyLine(surveyor, "T-BYTASK", 300, rate.ID);
            var insurerLine = Seed.MoneyLine(surveyor, "T-BYTASK", 500, rate.ID, owner: BikeTransactionLogic.TransactionOwnerInsurer);

            // Only TaskID is set on the posted transaction, which is enough to select the lines.
            // The Authentication supplies the UpdateBy name.
            var result = new PaymentHistoryLogic().InsertPaymentHistoryByTaskId(new[] { new BikeTransaction { TaskID = "T-BYTASK" } }.ToList(), "cash", Seed.MoneyAuth(surveyor, department));
            // The message argument shows the logic's error text if Result is false.
            Assert.True(result.Result, result.SystemErrorMessage);

            var history = new PaymentHistoryLogic().GetPaymentHistoryByAccId(surveyor.ToString()).Single();
            // The total is 300 because only the surveyor line goes into the history.
            Assert.Equal(300, history.TotalPrice);
            var logic = new BikeTransactionLogic();
            var sur = logic.GetBikeTransactionByTokenId(surveyorLine.Token);
            var ins = logic.GetBikeTransactionByTokenId(insurerLine.Token);
            // Both lines are marked paid, but only the surveyor line points at the new history;
            // the insurer line keeps a null PaymentHistoryId.
            Assert.Equal(new[] { 1, 1 }, new[] { sur.PaymentStatus, ins.PaymentStatus });
            Assert.Equal(history.PaymentHistoryId, sur.PaymentHistoryId);
            Assert.Null(ins.PaymentHistoryId);
            Assert.Equal("Admin A", sur.UpdateBy);
        }

        [Fact]
        public void InsertPaymentOutsourceHistoryPaysTheOutsourcePrices()
        {
            var department = Seed.CompanyWithDepartment();
            // This is a second department of the same company flagged isOutSource, so its
            // surveyor's lines count as outsource lines while the in-house surveyor's do not.
            var outsource = new Department { deptName = "Outsource", isActive = true, isOutSource = true, company = department.company };
            Assert.True(new DepartmentLogic().saveDepartment(outsource, null).Result);
            var surveyor = Seed.MoneySurveyor(outsource);
            var inHouse = Seed.MoneySurveyor(department);
            var rate = Seed.MoneyRate(1, 300, 500);
            Seed.MoneyLine(surveyor, "T-OUT-1", 300, rate.ID);
            Seed.MoneyLine(surveyor, "T-OUT-2", 100, rate.ID, type: BikeTransactionLogic.TransactionTypeBonus);
            Seed.MoneyLine(inHouse, "T-IN-1", 300, rate.ID);

            // The company's outsource listing returns the outsource surveyor's two lines, T-OUT-1
            // and T-OUT-2, and not T-IN-1.
            var owed = new BikeTransactionLogic().GetBikeTransactionOutSource(department.company.comId);
            Assert.Equal(2, owed.Count);
            // Filtered to the in-house department, the listing is empty.
            Assert.Empty(new BikeTransactionLogic().GetBikeTransactionOutSource(department.company.comId, department.deptId));

            // A token that is no line pays nothing.
            Assert.False(new PaymentHistoryLogic().InsertPaymentOutsourceHistory(new[] { new BikeTransaction { Token = Guid.NewGuid(), PriceOutsource = 1 } }.ToList(), "transfer").Result);

            // The front end posts the lines back by token with the outsource price.
            var posted = owed.Select(l => new BikeTransaction { Token = l.Token, PriceOutsource = l.Price - 50 }).ToList();
            // Each posted PriceOutsource replaces the line's price in the history. Worked through:
            // 300 − 50 = 250 base, 100 − 50 = 50 bonus, total 300.
            var result = new PaymentHistoryLogic().InsertPaymentOutsourceHistory(posted, "transfer");
            Assert.True(result.Result, result.SystemErrorMessage);

            var history = new PaymentHistoryLogic().GetPaymentHistoryByAccId(surveyor.ToString()).Single();
            Assert.Equal(new[] { 250.0, 50.0, 300.0 }, new[] { history.BasePrice, history.BonusPrice, history.TotalPrice });
            // Paid lines no longer appear in the outsource listing.
            Assert.Empty(new BikeTransactionLogic().GetBikeTransactionOutSource(department.company.comId));
        }

        [Fact]
        public void CancelPaymentTakesTheLinesOutOfPayment()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.MoneySurveyor(department);
            var rate = Seed.MoneyRate(1, 300, 500);
            var line = Seed.MoneyLine(surveyor, "T-CANCEL", 300, rate.ID);

            // Outside the dates nothing is cancelled.
            Assert.True(new PaymentHistoryLogic().CancelPayment(new[] { surveyor.ToString() }, "01/01/2001", "31/01/2001", "Admin").Result);
            // The call above still returned true even though no line fell in its range, and the
            // line is still payable.
            Assert.Single(new BikeTransactionLogic().GetBikeTransactionsForPayment(surveyor));

            // Within today's range the line is cancelled and leaves the payable set.
            Assert.True(new PaymentHistoryLogic().CancelPayment(new[] { surveyor.ToString() }, Today, Today, "Admin").Result);
            Assert.Empty(new BikeTransactionLogic().GetBikeTransactionsForPayment(surveyor));
            var cancelled = new BikeTransactionLogic().GetBikeTransactionByTokenId(line.Token);
            // After cancelling, the line has BillingStatus 2 and PaymentStatus 0.
            Assert.Equal(2, cancelled.BillingStatus);
            Assert.Equal(0, cancelled.PaymentStatus);

            // An account id that is not a Guid gives Result false.
            Assert.False(new PaymentHistoryLogic().CancelPayment(new[] { "not-an-id" }, "", "", "Admin").Result);
        }
    }
}
