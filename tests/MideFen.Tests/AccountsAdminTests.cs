/*
 * Exercises account administration against the database shared through DatabaseFixture. Each test
 * seeds its own company and department with Seed, then drives AccountProfileLogic (and TaskLogic
 * for one grid query) through creating, editing, tracking, deactivating, listing and paging
 * accounts. Every call uses a new AccountProfileLogic instance, so each assertion reads back what
 * the previous call stored. The usernames differ between tests, and the list counts are scoped to
 * the company each test seeds.
 */
using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library.Datatables;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>
    /// The Database trait lets a test run select or skip these tests by category.
    /// </summary>
    [Trait("Category", "Database")]
    public class AccountsAdminTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// The acting user passed to saveAccountProfile. The tests expect createBy to hold its
        /// first and last names joined by a space, "Admin A".
        /// </summary>
        private static readonly Authentication Admin = new Authentication { acc_id = "admin", first_name = "Admin", last_name = "A" };

        [Fact]
        public void SaveAccountProfileCreatesThenUpdatesTheAccount()
        {
            var department = Seed.CompanyWithDepartment();
            var account = Seed.SavedAccount(department, "office", 4);
            // The seeded account signs in with "Passw0rd", and the returned status is compared as
            // the string "200".
            Assert.Equal("200", new AccountProfileLogic().signIn("office", "Passw0rd").StatusCode);
            Assert.Equal("Admin A", new AccountProfileLogic().getExistingAccount("office").createBy);

            var stored = new AccountProfileLogic().getExistingAccount("office");
            // This sends back the stored password value unchanged. The rename must leave
            // "Passw0rd" working, which the sign-in two steps later checks.
            var edit = new AccountProfile { acc_id = account.acc_id, username = "office", password = stored.password, first_name = "Renamed", com_id = stored.com_id, dev_id = stored.dev_id, role_id = 4, isActive = true };
            Assert.True(new AccountProfileLogic().saveAccountProfile(edit, Admin).Result);
            Assert.Equal("Renamed", new AccountProfileLogic().getExistingAccount("office").first_name);
            Assert.Equal("200", new AccountProfileLogic().signIn("office", "Passw0rd").StatusCode);

            // Setting a plain new password stores it, so the new one signs in and
            // lastupdate_password gets a value.
            edit.password = "Newpassw0rd";
            Assert.True(new AccountProfileLogic().saveAccountProfile(edit, Admin).Result);
            Assert.Equal("200", new AccountProfileLogic().signIn("office", "Newpassw0rd").StatusCode);
            Assert.NotNull(new AccountProfileLogic().getExistingAccount("office").lastupdate_password);
            // Saving the same new password a second time is refused, and Result comes back false.
            edit.password = "Newpassw0rd";
            Assert.False(new AccountProfileLogic().saveAccountProfile(edit, Admin).Result);
        }

        [Fact]
        public void SaveAccountProfileRefusesATakenUsernameAndAWeakPassword()
        {
            var department = Seed.CompanyWithDepartment();
            Seed.SavedAccount(department, "taken", 4);
            // Reusing the username of an existing account is refused.
            var again = new AccountProfile { username = "taken", password = "Passw0rd", first_name = "F", com_id = department.company.comId, isActive = true };
            Assert.False(new AccountProfileLogic().saveAccountProfile(again, Admin).Result);
            // "password" has no capital letter or digit, so it fails the rule named in the
            // returned message. The message is checked verbatim, and no account named "weak" is
            // stored.
            var weak = new AccountProfile { username = "weak", password = "password", first_name = "F", com_id = department.company.comId, isActive = true };
            var result = new AccountProfileLogic().saveAccountProfile(weak, Admin);
            Assert.False(result.Result);
            Assert.Equal("รหัสผ่านจะต้องประกอบไปด้วย a-z , A-Z และ 0-9", result.Message);
            Assert.Null(new AccountProfileLogic().getExistingAccount("weak"));
        }

        [Fact]
        public void SaveAccountProfileWithAPositionTracksTheSurveyor()
        {
            var department = Seed.CompanyWithDepartment();
            var account = new AccountProfile { username = "tracked", password = "Passw0rd", first_name = "T", com_id = department.company.comId, dev_id = department.deptId, role_id = 4, isActive = true };
            // The account is built without acc_id, yet the test later reads account.acc_id.
            // saveAccountProfile must therefore fill it into the passed object. Passing a
            // TrackingPoint also marks the account IsAvailable and stores the point under that id.
            var result = new AccountProfileLogic().saveAccountProfile(account, Admin, new TrackingPoint { Latitude = "13.75", Longitude = "100.5" });
            Assert.True(result.Result, result.Message);

            Assert.True(new AccountProfileLogic().getExistingAccount("tracked").IsAvailable);
            var point = new AccountProfileLogic().GetTrackingPoint(account.acc_id);
            Assert.Equal("13.75", point.Latitude);
            // An unknown account id yields a point whose TrackingId is 0, not null.
            Assert.Equal(0, new AccountProfileLogic().GetTrackingPoint(Guid.NewGuid()).TrackingId);
        }

        [Fact]
        public void UpdateTheProfileFromTheAppAndDeactivateIt()
        {
            var department = Seed.CompanyWithDepartment();
            var accId = Seed.SignedUpAccount(department, "mobile");
            // The province code "10" is expected back as the number 10 in provice_id. updateBy is
            // expected to be first and last name joined, "New Name".
            var info = new APIAccountInfo { AccId = accId, FirstName = "New", LastName = "Name", Email = "m@example.test", Tel = "0833333333", Province = new APIProvince { provinceCode = "10" } };

            Assert.True(new AccountProfileLogic().updateApiAccountProfile(info).Result);
            var profile = new AccountProfileLogic().getAccountProfileById(accId.ToString());
            Assert.Equal(new object[] { "New", "m@example.test", 10, "New Name" }, new object[] { profile.first_name, profile.email, profile.provice_id, profile.updateBy });
            // An AccId that matches no account gives "403".
            Assert.Equal("403", new AccountProfileLogic().updateApiAccountProfile(new APIAccountInfo { AccId = Guid.NewGuid() }).StatusCode);

            var before = profile.updateDate;
            // The 20 ms pause makes the tracking update's timestamp strictly later than the one
            // read before it.
            System.Threading.Thread.Sleep(20);
            Assert.True(new AccountProfileLogic().updateTrakingAccountProfile(accId).Result);
            Assert.True(new AccountProfileLogic().getAccountProfileById(accId.ToString()).updateDate > before);

            // inActiveAccount returns the number of accounts changed: 1 for the real id and 0 for
            // an unknown one.
            Assert.Equal(1, new AccountProfileLogic().inActiveAccount(accId.ToString()));
            Assert.Equal(0, new AccountProfileLogic().inActiveAccount(Guid.NewGuid().ToString()));
            // Once deactivated, the account can neither sign in nor record tracking, and both give
            // "403".
            Assert.Equal("403", new AccountProfileLogic().signIn("mobile", "secret").StatusCode);
            Assert.Equal("403", new AccountProfileLogic().updateTrakingAccountProfile(accId).StatusCode);
            Assert.Equal("403", new AccountProfileLogic().getUserDetail(Guid.NewGuid().ToString()).StatusCode);
        }

        [Fact]
        public void SaveAGuestMemberOfADepartment()
        {
            var department = Seed.CompanyWithDepartment();
            // Only the company and department are supplied, yet the guest is stored with
            // first_name "Guest", role 99 and createBy "systemApi".
            Assert.Equal("200", new AccountProfileLogic().saveApiGuestMember(new APIAccountInfo { CompanyId = department.company.comId, DepId = department.deptId }).StatusCode);
            var guest = Assert.Single(new AccountProfileLogic().getListAccountProfilesByComDep(department.company.comId.ToString(), department.deptId));
            Assert.Equal(new object[] { "Guest", 99, "systemApi" }, new object[] { guest.first_name, guest.role_id, guest.createBy });
            // A null request is answered with "500" rather than an exception.
            Assert.Equal("500", new AccountProfileLogic().saveApiGuestMember(null).StatusCode);
        }

        [Fact]
        public void ListAccountsByCompanyDepartmentRoleAndRank()
        {
            var department = Seed.CompanyWithDepartment();
            var other = Seed.CompanyWithDepartment();
            // One active and one inactive ranking let getListRanking(true) be told apart from the
            // unfiltered list.
            using (var context = new MyContext())
            {
                new Repository<Ranking>(context).Add(new Ranking { rankId = "A", rankName = "Gold", isActive = true });
                new Repository<Ranking>(context).Add(new Ranking { rankId = "B", rankName = "Old", isActive = false });
                context.SaveChanges();
            }
            Seed.SavedAccount(department, "surveyor", 4);
            var biker = Seed.SavedAccount(department, "biker", 103);
            var clerk = Seed.SavedAccount(department, "clerk", 77);
            Seed.SavedAccount(other, "clerk2", 77);
            Seed.SavedAccount(other, "elsewhere", 4);
            // Deactivating biker (role 103) makes it the only inactive account in the department.
            new AccountProfileLogic().inActiveAccount(biker.acc_id.ToString());
            var comId = department.company.comId;

            // The department holds surveyor, biker and clerk, so the plain list gives 3. Passing
            // true drops the inactive biker, leaving 2. Accounts of the other company are never
            // counted.
            Assert.Equal(3, new AccountProfileLogic().getListAccountProfiles(comId).Count);
            Assert.Equal(2, new AccountProfileLogic().getListAccountProfiles(comId, true).Count);
            Assert.Equal(new[] { "biker" }, new AccountProfileLogic().getListAccountProfiles(new AccountProfileSearchModel { CompanyId = comId, DeptId = department.deptId, isActive = "false" }).Select(a => a.username));
            // Without a department this list still omits the inactive biker. It is sorted because
            // the query gives no order.
            Assert.Equal(new[] { "clerk", "surveyor" }, new AccountProfileLogic().getListAccountProfilesByComDep(comId.ToString()).Select(a => a.username).OrderBy(n => n));
            // For one company only the active role-4 account qualifies. With null, every company
            // is searched: "elsewhere" appears, while biker (inactive, role 103) and clerk (role
            // 77) do not.
            Assert.Equal(new[] { "surveyor" }, new AccountProfileLogic().GetSurveyors(comId).Select(a => a.username));
            var all = new AccountProfileLogic().GetSurveyors(null).Select(a => a.username).ToList();
            Assert.Contains("elsewhere", all);
            Assert.DoesNotContain("biker", all);
            Assert.DoesNotContain("clerk", all);
            // Accounts sharing clerk's role 77 are matched across companies, giving clerk and
            // clerk2.
            Assert.Equal(new[] { "clerk", "clerk2" }, new AccountProfileLogic().GetAccountProfilesSameRoleByAccId(clerk.acc_id.ToString()).Select(a => a.username).OrderBy(n => n));
            Assert.Equal(new[] { "A" }, new AccountProfileLogic().getListRanking(true).Select(r => r.rankId));
            Assert.Equal(2, new AccountProfileLogic().getListRanking().Count);
        }

        /// <summary>
        /// Builds a datatable request with ten columns. The column search values sit at index 3
        /// (department), 5 (active flag) and 9 (company), and column 1 is first_name. Ordering on
        /// column 1 ascending sorts by first name, and Draw 3 is expected to come back unchanged.
        /// </summary>
        private static DTParameters Grid(string search, string deptId, string isActive, string comId, int start, int length)
        {
            var values = new string[10];
            values[3] = deptId; values[5] = isActive; values[9] = comId;
            return new DTParameters
            {
                Draw = 3, Start = start, Length = length, Search = new DTSearch { Value = search },
                Columns = values.Select((v, i) => new DTColumn { Data = i == 1 ? "first_name" : "acc_id", Search = new DTSearch { Value = v } }).ToArray(),
                Order = new[] { new DTOrder { Column = 1, Dir = DTOrderDir.ASC } }
            };
        }

        [Fact]
        public void SearchAndPageAccountsInTheGrid()
        {
            var department = Seed.CompanyWithDepartment();
            // Three accounts go in one department and Dan goes in another company. The grid is
            // expected to return first_name with " Last" appended, e.g. "Bill Last".
            foreach (var name in new[] { "Anna", "Bill", "Carl" }) Seed.SavedAccount(department, name.ToLower() + "grid", 4, name);
            var otherDepartment = Seed.CompanyWithDepartment();
            Seed.SavedAccount(otherDepartment, "dangrid", 4, "Dan");
            var comId = department.company.comId;

            // Sorted by first name the rows are Anna, Bill, Carl. Start 1 with length 1 gives only
            // Bill, while recordsTotal still counts all 3.
            var page = new AccountProfileLogic().getAccountProfilesByCondition(Grid(null, null, "1", comId.ToString(), 1, 1), comId);
            Assert.Equal(3, page.draw);
            Assert.Equal(3, page.recordsTotal);
            Assert.Equal("Bill Last", Assert.Single(page.data).first_name);
            Assert.Equal(comId.ToString(), page.data[0].com_id);
            // Searching "car" within the department picks out only Carl's account.
            var found = new AccountProfileLogic().getAccountProfilesByCondition(Grid("car", department.deptId, "1", null, 0, 10), comId);
            Assert.Equal("Carl Last", Assert.Single(found.data).first_name);
            // Active flag "0" finds nothing, since every seeded account is active.
            Assert.Empty(new AccountProfileLogic().getAccountProfilesByCondition(Grid(null, null, "0", comId.ToString(), 0, 10), comId).data);
            // With no company column value, the comId argument alone scopes the result to Dan.
            Assert.Equal("Dan Last", Assert.Single(new AccountProfileLogic().getAccountProfilesByCondition(Grid(null, null, "1", null, 0, 10), otherDepartment.company.comId).data).first_name);

            // "an" would also match Dan, but Dan's account is in another company, so only Anna
            // remains.
            var accountPage = new TaskLogic().getAccountProfilesByCondition(Grid("an", null, "1", null, 0, 10), comId);
            Assert.Equal("Anna Last", Assert.Single(accountPage.data).first_name);
            // Length -1 pages nothing away, and recordsFiltered counts all 3 department accounts.
            Assert.Equal(3, new TaskLogic().getAccountProfilesByCondition(Grid(null, department.deptId, null, null, 0, -1), comId).recordsFiltered);
        }
    }
}
