/*
 * Exercises AnnouncementLogic against the test database: saving and editing announcements, listing
 * announcement types, the searched admin grid, the surveyor-facing API lists and pushing an
 * announcement to its topics. Each test builds its announcements through Save, which fills in an
 * active announcement that is already due and not yet expired, and fails the test at once if the
 * save does not succeed. The constructor starts PushStandIn so pushes made while saving or sending
 * have a receiver. The push test clears the recorded requests before each step, so its assertions
 * see only that step's traffic.
 */
using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library.Datatables;
using MideFen.WebStandIns;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class NotifyAnnouncementTests : IClassFixture<DatabaseFixture>
    {
        public NotifyAnnouncementTests()
        {
            PushStandIn.Shared.Start();
        }

        /// <summary>
        /// The defaults make the announcement due and live: sendInDays -1 puts DatetimeSend one day
        /// in the past, and ExpireDate is ten days ahead. Passing sendInDays 1 makes it not yet
        /// due. companyId and depId stay null unless given, which is how the surveyor test saves an
        /// announcement for everyone. The logic's reply message is used as the assertion text, so a
        /// failed save shows its reason.
        /// </summary>
        private static Announcement Save(string title, Guid? companyId = null, string depId = null, string topic = "general", bool isSend = true, int sendInDays = -1)
        {
            var announcement = new Announcement { Title = title, ShortDesc = title + " short", AnnouncementTypeId = "A1", AppSend = "bike", DeviceType = "ios", IsActive = true, IsSend = isSend, DatetimeSend = DateTime.Now.AddDays(sendInDays), ExpireDate = DateTime.Now.AddDays(10), CompanyId = companyId, DepId = depId, Topic = topic };
            var saved = new AnnouncementLogic().SaveAnnouncement(announcement, new Authentication { first_name = "Admin", last_name = "A" });
            Assert.True(saved.Result.Success, saved.Message);
            return saved.Result.Announcement;
        }

        [Fact]
        public void SaveThenEditAnAnnouncement()
        {
            var first = Save("First");
            // ContentUrl is derived on save from the site root and the new Id, so Id 42 gives
            // .../AnnouncementNews/42. CreateBy joins first_name and last_name with a space.
            Assert.Equal("http://127.0.0.1/Announcement/AnnouncementNews/" + first.Id, first.ContentUrl);
            Assert.Equal("Admin A", new AnnouncementLogic().GetAnnouncementById(first.Id).CreateBy);

            // The edit carries only Id, Title and IsActive and passes no authentication. The test
            // expects UpdateBy to read "Admin A" and ContentUrl to stay unchanged.
            var edit = new Announcement { Id = first.Id, Title = "Edited", IsActive = false };
            Assert.True(new AnnouncementLogic().SaveAnnouncement(edit, null).Result.Success);
            var edited = new AnnouncementLogic().GetAnnouncementById(first.Id);
            Assert.Equal(new object[] { "Edited", false, "Admin A", first.ContentUrl }, new object[] { edited.Title, edited.IsActive, edited.UpdateBy, edited.ContentUrl });

            var second = Save("Second");
            // With isActive true, only the second of the two comes back, because the edit
            // deactivated the first. Single fails if both appear or neither does.
            Assert.Equal(second.Id, new AnnouncementLogic().GetAnnouncement(isActive: true).Single(a => a.Id == first.Id || a.Id == second.Id).Id);
            // Filtering by id alone still finds the deactivated announcement.
            Assert.Equal(first.Id, new AnnouncementLogic().GetAnnouncement(id: first.Id).Single().Id);
        }

        [Fact]
        public void AnnouncementTypesByActivity()
        {
            using (var context = new MyContext())
            {
                // Two types are inserted directly through the repository, one active and one
                // inactive, and committed before the logic reads them in its own context.
                new Repository<AnnouncementType>(context).Add(new AnnouncementType { AnnouncementTypeId = "T1", AnnouncementTypeName = "News", IsActive = true });
                new Repository<AnnouncementType>(context).Add(new AnnouncementType { AnnouncementTypeId = "T2", AnnouncementTypeName = "Old", IsActive = false });
                context.SaveChanges();
            }
            // Passing true limits the list to active types, so T2 drops out. The call without an
            // argument returns both, which are counted only among ids starting with T.
            Assert.Equal(new[] { "T1" }, new AnnouncementLogic().GetAnnouncementType(true).Select(t => t.AnnouncementTypeId));
            Assert.Equal(2, new AnnouncementLogic().GetAnnouncementType().Count(t => t.AnnouncementTypeId.StartsWith("T")));
        }

        [Fact]
        public void TheGridShowsOnlyTheUsersCompanyAndMatchesTheSearchText()
        {
            var mine = Guid.NewGuid();
            Save("Flood warning", mine);
            Save("Flood other company", Guid.NewGuid());
            Save("Holiday", mine);
            // The search text is upper case and the titles are not, so the match must ignore case.
            // The IsActive column filter "1" keeps active rows, and column 0 (CreateDate)
            // descending sets the order.
            var param = new DTParameters
            {
                Draw = 3, Start = 0, Length = 10, Search = new DTSearch { Value = "FLOOD" },
                Columns = new[] { new DTColumn { Data = "CreateDate", Search = new DTSearch() }, new DTColumn { Data = "IsActive", Search = new DTSearch { Value = "1" } } },
                Order = new[] { new DTOrder { Column = 0, Dir = DTOrderDir.DESC } }
            };

            // A user with roleId 2 and com_id set sees only that company's announcements. "Flood
            // other company" therefore drops out even though it matches the text, and "Holiday"
            // fails the search.
            var grid = new AnnouncementLogic().GetAnnouncementByCondition(param, new Authentication { com_id = mine, Role = new Role { roleId = 2 } });

            // Draw is echoed back unchanged. IsActive and IsSend come back as display text, not
            // booleans.
            Assert.Equal(3, grid.draw);
            Assert.Equal("Flood warning", grid.data.Single().Title);
            Assert.Equal(new[] { "ใช้งาน", "ส่งแล้ว" }, new[] { grid.data[0].IsActive, grid.data[0].IsSend });
            // Asking for inactive rows with the same search returns nothing, because all three
            // announcements were saved active.
            param.Columns[1].Search.Value = "0";
            Assert.Empty(new AnnouncementLogic().GetAnnouncementByCondition(param, new Authentication { com_id = mine, Role = new Role { roleId = 2 } }).data);
        }

        [Fact]
        public void ASurveyorSeesSentNewsOfTheCompanyTheDepartmentAndEveryone()
        {
            var department = Seed.CompanyWithDepartment();
            var surveyor = Seed.Surveyor(department);
            // Of the seven announcements, the surveyor should see three. These are the one for its
            // company, the one whose DepId list includes its department (saved under an unrelated
            // company), and the one with no company. Left out are another company's, a department
            // id with an extra character, an unsent one and one not yet due.
            var companyWide = Save("Company", department.company.comId, topic: "company");
            var ofDepartment = Save("Department", Guid.NewGuid(), "X1," + department.deptId, topic: "dep");
            var forEveryone = Save("Everyone", topic: "news");
            Save("Other company", Guid.NewGuid(), topic: "other");
            Save("Other department", Guid.NewGuid(), department.deptId + "2", topic: "dep");
            Save("Not sent", department.company.comId, topic: "company", isSend: false);
            Save("Not due", department.company.comId, topic: "company", sendInDays: 1);

            // Page 1 of size 2 over 3 records gives next_page 2 and previous_page 1, and the page
            // holds 2 items.
            var page = new AnnouncementLogic().GetAnnouncementAPI(new APIAnnouncementSearch { accId = surveyor.ToString(), Page = 1, Size = 2 });
            Assert.Equal(new[] { 3, 1, 2, 1 }, new[] { page.total_record, page.this_page, page.next_page, page.previous_page });
            Assert.Equal(2, page.Announcements.Count);

            // With checkExp, the unpaged list returns exactly the three visible ids. They are
            // compared sorted because no order is asserted.
            var all = new AnnouncementLogic().GetAnnouncementActiveAPI(new APIAnnouncementSearch { accId = surveyor.ToString() }, checkExp: true);
            Assert.Equal(new[] { companyWide.Id, ofDepartment.Id, forEveryone.Id }.OrderBy(i => i), all.Select(a => a.Id).OrderBy(i => i));
        }

        [Fact]
        public void PushingAnAnnouncementSendsItsTopicsAndMarksItSent()
        {
            // The first two announcements are due but unsent, and the third is due tomorrow. Clear
            // drops the requests made while saving.
            var toDepartments = Save("Departments", depId: "D1,D2,D3,D4", isSend: false);
            var toTopic = Save("Topic", isSend: false);
            var notDue = Save("Later", isSend: false, sendInDays: 1);
            PushStandIn.Shared.Clear();

            // The four departments become conditions on topics named by department id, device type
            // and the suffix test-server-key, joined by "||". They are sent three to a request,
            // which leaves D4 in a second request of its own.
            Assert.True(new AnnouncementLogic().PushAnnouncementById(toDepartments.Id, "ios").Result.Successful);
            Assert.Equal(new[] { "'D1_iostest-server-key' in topics ||'D2_iostest-server-key' in topics ||'D3_iostest-server-key' in topics", "'D4_iostest-server-key' in topics" },
                PushStandIn.Shared.Requests.Select(r => (string)JObject.Parse(r.Body)["to"]));
            var sent = new AnnouncementLogic().GetAnnouncementById(toDepartments.Id);
            // Pushing marks the announcement sent and keeps its topic, and UpdateBy becomes a
            // single space.
            Assert.Equal(new object[] { true, "general", " " }, new object[] { sent.IsSend, sent.Topic, sent.UpdateBy });

            PushStandIn.Shared.Clear();
            // With no departments, the announcement goes to its own topic with the same suffix,
            // and the result carries the id as text.
            Assert.Equal(toTopic.Id.ToString(), new AnnouncementLogic().PushAnnouncementById(toTopic.Id).Result.Id);
            Assert.Equal("/topics/generaltest-server-key", (string)JObject.Parse(PushStandIn.Shared.Requests.Single().Body)["to"]);

            // Not yet due: nothing is sent or saved.
            PushStandIn.Shared.Clear();
            Assert.False(new AnnouncementLogic().PushAnnouncementById(notDue.Id).Result.Successful);
            Assert.Empty(PushStandIn.Shared.Requests);
            Assert.False(new AnnouncementLogic().GetAnnouncementById(notDue.Id).IsSend);
        }
    }
}
