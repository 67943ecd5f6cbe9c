/*
 * Checks how SurveyorPointLogic reads monthly points, rankings, level lists, task points and
 * reports from a database that DatabaseFixture shares across the class. The constructor seeds
 * level, event and task-rate master rows once. Each test then adds its own surveyors through Seed,
 * monthly rows through Month and task points through Point, and each helper saves in its own
 * context before the logic is called. Expected values are worked from the seeded numbers, so
 * changing a seeded level, bonus or point means changing the matching assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business.SurveyorPoint;
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using MideFen.DataAccess.SurveyorPointEntity;
using MideFen.DataAccess.SurveyorPointObject;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>
    /// Points are written by the scoring job outside this code, so its rows are seeded as master
    /// data; levels and events have the fixed ids the code names (levels 1 and 7, events 6, 7, 10, 12).
    /// </summary>
    [Trait("Category", "Database")]
    public class MoneyPointsTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Read once for the run. Tests write rows stamped with these dates and expect the logic's
        /// "current month" reads to find the Now rows and not the LastMonth ones.
        /// </summary>
        private static readonly DateTime Now = DateTime.Now;
        private static readonly DateTime LastMonth = DateTime.Now.AddMonths(-1);

        /// <summary>
        /// xUnit builds a new instance for each test while the database stays shared, so the guard
        /// below keeps seeding to the first test that runs.
        /// </summary>
        public MoneyPointsTests()
        {
            using (var context = new MyContext())
            {
                if (new Repository<LevelOfMember>(context).GetQuery().Any()) return;
                // Each level is id, name, min, max, bonus and type, with explicit ids. A seventh
                // element marks the level inactive, so "Old" (3) is stored inactive. Silver's 600
                // maximum and 200 bonus reappear in the summary test.
                foreach (var level in new[] { new object[] { 1, "Bronze", 0, 400, 0, "FRS" }, new object[] { 2, "Silver", 401, 600, 200, "FRS" }, new object[] { 3, "Old", 0, 0, 0, "FRS", 0 },
                                              new object[] { 7, "Ins Bronze", 0, 100, 0, "INS" }, new object[] { 8, "Ins Gold", 101, 200, 50, "INS" } })
                    context.Database.ExecuteSqlCommand("INSERT INTO LevelOfMember (LevelOfMemberID, LevelName, MinPoint, MaxPoint, BonusOfLevel, LevelType, isActive) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                        level[0], level[1], level[2], level[3], level[4], level[5], level.Length > 6 ? 0 : 1);
                // Each event is id, name, Sort and TaskTypeId. Every event gets EventPoint 5 and
                // is active.
                foreach (var e in new[] { new object[] { 1, "On time", 3, "FRS" }, new object[] { 6, "Late", 2, "FRS" }, new object[] { 9, "Photos", 1, "INS" } })
                    context.Database.ExecuteSqlCommand("INSERT INTO EventList (EventID, EventName, EventPoint, EventTaskProcessID, isActive, Sort, TaskTypeId) VALUES (@p0, @p1, @p2, 0, 1, @p3, @p4)", e[0], e[1], 5, e[2], e[3]);
                // Point refers to this rate as TaskRateID 1, and its TaskSummaryPoint of 9 falls
                // inside the 8 to 10 range.
                new Repository<TaskRate>(context).Add(new TaskRate { RateName = "Good", MinPoint = 8, MaxPoint = 10, IsActive = true });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Saves one claim and inspection month for the member, keyed by the date's month and year,
        /// with BonusTotal fixed at 300.7. insLevel defaults to 7 (Ins Bronze). The returned row
        /// carries the ID from the save, which Point links to.
        /// </summary>
        private static PointOfMonth Month(Guid member, DateTime month, int points, int level, double ratio, int insPoints = 0, int insLevel = 7)
        {
            var row = new PointOfMonth { MemberID = member, MemberName = "Member " + points, PointMonth = month.Month, PointYear = month.Year, PointTotal = points, LevelOfMemberID = level, Ratio = ratio, BonusTotal = 300.7, GoodTask = 4, NormalTask = 1, BadTask = 0, TaskTotal = 5,
                                         PointTotalINS = insPoints, LevelOfMemberIDINS = insLevel, RatioINS = 0.5, TaskTotalINS = 2, CreateDate = month, UpdateDate = month };
            using (var context = new MyContext())
            {
                new Repository<PointOfMonth>(context).Add(row);
                context.SaveChanges();
            }
            return row;
        }

        /// <summary>
        /// Saves a task point under the month's ID with the same member and level. Each event id
        /// becomes a TaskEventList worth 3 points. BonusOfLevelMember 20 plus BonusOfTaskRate 30 is
        /// the 50 the later tests expect.
        /// </summary>
        private static TaskPoint Point(PointOfMonth month, string taskId, string taskType, bool calculated, params int[] eventIds)
        {
            var point = new TaskPoint { TaskID = taskId, MemberID = month.MemberID, MemberName = month.MemberName, TaskSummaryPoint = 9, TaskRateID = 1, LevelOfMemberID = month.LevelOfMemberID, PointOfLevel = 9,
                                        BonusOfLevelMember = 20, BonusOfTaskRate = 30, isCalculate = calculated, PointOfMonthID = month.ID, TaskTypeID = taskType, CreateDate = month.CreateDate, UpdateDate = month.CreateDate,
                                        TaskEvents = eventIds.Select(id => new TaskEventList { EventID = id, Point = 3 }).ToList() };
            using (var context = new MyContext())
            {
                new Repository<TaskPoint>(context).Add(point);
                context.SaveChanges();
            }
            return point;
        }

        [Fact]
        public void GetCurrentPointOfMonthReadsTheMonthOfTheLevelType()
        {
            var member = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            Month(member, Now, 450, 2, 12.346, insPoints: 150, insLevel: 8);

            // An empty level type comes from the member's role: a surveyor is a claim member.
            var claim = new SurveyorPointLogic().GetCurrentPointOfMonth(member, "").Result;
            // The stored ratio 12.346 comes back as 12.35.
            Assert.Equal(new object[] { 450, 12.35, "Silver", 300.7 }, new object[] { claim.PointTotal, claim.Ratio, claim.LevelOfMember.LevelName, claim.BonusTotal });
            // Lowercase "ins" still selects the inspection columns: 150 points at level 8, "Ins
            // Gold".
            var inspection = new SurveyorPointLogic().GetCurrentPointOfMonth(member, "ins").Result;
            Assert.Equal(new object[] { 150, "Ins Gold" }, new object[] { inspection.PointTotal, inspection.LevelOfMember.LevelName });

            // A member with no month gets the default level.
            var none = new SurveyorPointLogic().GetCurrentPointOfMonth(Guid.NewGuid(), "FRS").Result;
            // Level 1 (Bronze) is the default.
            Assert.Equal(new object[] { 0, 1 }, new object[] { none.PointTotal, none.LevelOfMember.LevelOfMemberId });
        }

        [Fact]
        public void GetCurrentRankingOfMembersRanksTheMonthAndHighlightsTheCaller()
        {
            var department = Seed.CompanyWithDepartment();
            var first = Seed.MoneySurveyor(department);
            var second = Seed.MoneySurveyor(department);
            var unranked = Seed.MoneySurveyor(department, "Unranked");
            Month(first, Now, 9000, 2, 90);
            Month(second, Now, 8000, 2, 80, insPoints: 190, insLevel: 8);
            // Only last month has this member's 9500 points. That total would top the ranking, so
            // this month's ranking must leave it out.
            Month(unranked, LastMonth, 9500, 2, 95);

            var ranking = new SurveyorPointLogic().GetCurrentRankingOfMembers(second).Result.RankingOfMember;
            // 9000 ranks ahead of 8000, and AccId is the account Guid as a string.
            Assert.Equal(new[] { first.ToString(), second.ToString() }, ranking.Take(2).Select(r => r.AccId));
            // RankingNo is a string, and the caller's own row carries the highlight.
            Assert.Equal(new object[] { "2", true, 8000, "Silver" }, new object[] { ranking[1].RankingNo, ranking[1].IsHilight, ranking[1].PointTotal, ranking[1].LevelOfMember.LevelName });
            Assert.Single(ranking, r => r.IsHilight);

            var inspection = new SurveyorPointLogic().GetCurrentRankingOfMembers(second, "INS").Result.RankingOfMember;
            // The inspection ranking orders by the inspection columns, where second's 190 points
            // lead.
            Assert.Equal(new object[] { second.ToString(), 190, "Ins Gold" }, new object[] { inspection[0].AccId, inspection[0].PointTotal, inspection[0].LevelOfMember.LevelName });

            // A member with no points this month comes last, unranked, at the default level.
            var mine = new SurveyorPointLogic().GetCurrentRankingOfMembers(unranked).Result.RankingOfMember.Last();
            // The name joins the first name with Seed's last name "S", and "-" stands in the rank
            // position.
            Assert.Equal(new object[] { unranked.ToString(), "-", "Unranked S", "Bronze", true }, new object[] { mine.AccId, mine.RankingNo, mine.MemberName, mine.LevelOfMember.LevelName, mine.IsHilight });
        }

        [Fact]
        public void GetPointOfMonthsPagesThePastMonths()
        {
            var member = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            // Four months are saved: this month, one month back, two months back and one year
            // back.
            Month(member, Now, 100, 2, 10);
            Month(member, LastMonth, 200, 2, 20);
            Month(member, Now.AddMonths(-2), 300, 2, 30);
            Month(member, Now.AddYears(-1), 400, 2, 40);

            var page = new SurveyorPointLogic().GetPointOfMonths(new APIHistoryPointOfMonthRequest { AccId = member.ToString(), PageSize = 1 }).Result;
            // The current month is not counted, so 3 past months remain. With PageSize 1 the first
            // page holds the newest of them, last month's 200, and points to page 2.
            Assert.Equal(new[] { 3, 1, 2 }, new[] { page.TotalRecord, page.ThisPage, page.NextPage });
            Assert.Equal(200, page.PointOfMonths.Single().PointTotal);

            // The extra day keeps last month's row inside the range, since its stamp was taken a
            // moment before this Now. The rows two months and a year back fall before it.
            var since = new SurveyorPointLogic().GetPointOfMonths(new APIHistoryPointOfMonthRequest { AccId = member.ToString(), Criteria = Now.AddMonths(-1).AddDays(-1) }).Result;
            Assert.Equal(200, since.PointOfMonths.Single().PointTotal);
        }

        [Fact]
        public void GetLevelOfMembersListsTheActiveLevelsOfTheType()
        {
            var levels = new SurveyorPointLogic().GetLevelOfMembers("FRS").Result.LevelOfMembers;
            // The inactive "Old" level and the INS levels are left out.
            Assert.Equal(new[] { "Bronze", "Silver" }, levels.Select(l => l.LevelName));
            // Unlike the "ins" read above, this lookup matches the type's case exactly and finds
            // nothing.
            Assert.Empty(new SurveyorPointLogic().GetLevelOfMembers("frs").Result.LevelOfMembers);
        }

        [Fact]
        public void TaskPointsOfTheMonthAndOfATaskWithItsEvents()
        {
            var member = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            var month = Month(member, Now, 450, 2, 12.3);
            Point(month, "T-POINT-1", "INS", true);
            Point(month, "T-POINT-2", "CC", true, 9);
            // T-POINT-3 is not calculated, so the month and history reads below skip it.
            Point(month, "T-POINT-3", "CC", false);

            var logic = new SurveyorPointLogic();
            // With an empty type this surveyor gets the calculated non-inspection point only.
            Assert.Equal(new[] { "T-POINT-2" }, logic.GetTaskPointByMemberId(member, "").Select(p => p.TaskID));
            // Month and year can also be given explicitly.
            Assert.Equal(new[] { "T-POINT-1" }, logic.GetTaskPointByMemberId(member, "INS", Now.Month, Now.Year).Select(p => p.TaskID));

            var history = logic.GetAPITaskPointForTaskHistoryByTaskId("T-POINT-2", member);
            // 50 is 20 plus 30 from Point. 9 and "Good" come from the seeded rate.
            Assert.Equal(new object[] { 50, 9, "Good", "Silver" }, new object[] { history.BonusTotal, history.TaskSummaryPoint, history.TaskRate.RateName, history.LevelOfMember.LevelName });
            // Every active event in sort order: the task's own with its points, others at 0, and event 6 left out.
            Assert.Equal(new[] { "On time:0", "Photos:3" }, history.TaskEvents.Select(e => e.EventList.EventName + ":" + e.Point));
            // An uncalculated task has no history.
            Assert.Null(logic.GetAPITaskPointForTaskHistoryByTaskId("T-POINT-3", member));
            // Only events whose TaskTypeId is "INS" are listed.
            Assert.Equal(new[] { "Photos" }, logic.GetEventList("INS").Select(e => e.EventName));

            var api = logic.ConvertTaskPointToAPITaskPoint(logic.GetTaskPointByTaskId("T-POINT-2", member));
            // The dates compare as text at whole seconds, in "yyyy-MM-dd HH:mm:ss".
            Assert.Equal(new object[] { "T-POINT-2", member.ToString(), month.ID, "Good", "Silver", Now.ToString("yyyy-MM-dd HH:mm:ss") },
                new object[] { api.TaskID, api.MemberID, api.PointOfMonthID, api.TaskRate.RateName, api.LevelOfMember.LevelName, api.CreateDate });

            var policies = new List<APIPolicyInfo> { new APIPolicyInfo { TaskID = "T-POINT-2" }, new APIPolicyInfo { TaskID = "T-NONE" } };
            // Fills each policy's TaskPoint in place. A task id with no point leaves it null.
            logic.GetTaskPointByAPIPolicyInfo(policies, member);
            Assert.Equal(50, policies[0].TaskPoint.BonusTotal);
            Assert.Null(policies[1].TaskPoint);
        }

        [Fact]
        public void GetSurveyorPointSummaryTotalsTheMonth()
        {
            var member = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            var month = Month(member, Now, 450, 2, 12.3);
            Point(month, "T-SUM-1", "CC", true);
            Point(month, "T-SUM-2", "INS", true);
            Month(member, LastMonth, 300, 2, 10);

            var summary = new SurveyorPointLogic().GetSurveyorPointSummary(member.ToString(), "", "", "");
            // 450 of Silver's 600 maximum is 75 percent. The 300.7 bonus shows as "300", and "200"
            // is Silver's level bonus. TotalRecord 1 counts last month's row only, and the 2
            // levels are the active FRS ones.
            Assert.Equal(new[] { "450", "75", "Silver", "600", "300", "200" },
                new[] { summary.SurveyorPointTotalModel.PointTotal, summary.SurveyorPointTotalModel.Percent, summary.SurveyorPointTotalModel.LvName, summary.SurveyorPointTotalModel.MaxPointLevel, summary.SurveyorPointTotalModel.BonusTotal, summary.SurveyorPointTotalModel.BonusOfLv });
            Assert.Equal(new[] { "T-SUM-1" }, summary.TaskPoint.Select(p => p.TaskID));
            Assert.Equal(1, summary.APIHistoryPointOfMonth.TotalRecord);
            Assert.Equal(2, summary.APILevelOfMembers.Count);
            // Null month and year read the current month, as empty strings do.
            Assert.Equal("450", new SurveyorPointLogic().GetSurveyorPointSummary(member.ToString(), null, null, "").SurveyorPointTotalModel.PointTotal);

            var past = new SurveyorPointLogic().GetSurveyorPointSummary(member.ToString(), LastMonth.Month.ToString(), LastMonth.Year.ToString(), "FRS");
            Assert.Equal("300", past.SurveyorPointTotalModel.PointTotal);
            // Month and year must be numeric, so "May" throws FormatException.
            Assert.Throws<FormatException>(() => new SurveyorPointLogic().GetSurveyorPointSummary(member.ToString(), "May", "2024", "FRS"));
        }

        [Fact]
        public void GetSurveyorPointReportListsTheMonthsOfTheDates()
        {
            var member = Seed.MoneySurveyor(Seed.CompanyWithDepartment());
            var old = new DateTime(2001, 3, 1);
            Month(member, old, 123, 2, 1);
            Month(member, old.AddMonths(1), 124, 2, 1);
            // Three months are saved: March and April 2001, and December 2000.
            Month(member, new DateTime(2000, 12, 1), 122, 2, 1);

            // Dates are day first. The March range matches only March's 123, not April's 124.
            var rows = new SurveyorPointLogic().GetSurveyorPointReport(new Authentication(), new SurveyorPointReportModel { StartDate = "01/03/2001", EndDate = "31/03/2001" });
            Assert.Equal(new[] { 123 }, rows.Select(r => r.PointTotal));
            // December to February takes December's 122 and leaves out March.
            Assert.Equal(new[] { 122 }, new SurveyorPointLogic().GetSurveyorPointReport(new Authentication(), new SurveyorPointReportModel { StartDate = "01/12/2000", EndDate = "28/02/2001" }).Select(r => r.PointTotal));
            // ISO dates do not parse in this format and throw FormatException.
            Assert.Throws<FormatException>(() => new SurveyorPointLogic().GetSurveyorPointReport(new Authentication(), new SurveyorPointReportModel { StartDate = "2001-03-01", EndDate = "2001-03-31" }));
        }
    }
}
