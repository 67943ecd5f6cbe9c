/*
 * Database-backed xUnit tests for the master-data logic classes. Each test seeds its own rows
 * through Seed, saves with one logic instance and reads back with fresh instances, so every
 * assertion sees what reached the database and not objects held in memory. Edits send a new child
 * list (subscribed insurers, insurer sub-departments, API configs, dependency configs, role
 * permissions), and the tests check that children left out of the list are gone afterwards. Most
 * tests end by checking the refusal paths: a duplicate code or name, a missing company, or an
 * incomplete role.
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
    /// <summary>
    /// The trait lets a runner include or exclude these tests by category. IClassFixture makes
    /// xUnit build one DatabaseFixture and share it across every test in the class.
    /// </summary>
    [Trait("Category", "Database")]
    public class OrganisationTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// The user passed to the saves. The tests expect its first and last name, joined by a
        /// space as "Admin A", in the createBy and updateBy fields.
        /// </summary>
        private static readonly Authentication Admin = new Authentication { acc_id = "admin", first_name = "Admin", last_name = "A" };

        [Fact]
        public void SaveACompanyWithItsInsurersThenReplaceThem()
        {
            var department = Seed.CompanyWithDepartment();
            var first = Seed.SavedInsurer("First", 1);
            var second = Seed.SavedInsurer("Second", 2);
            // Seed.Unique keeps the code apart from codes saved earlier, so the duplicate-code
            // refusal tested below fires only for the deliberate copy. comType carries nothing but
            // the id of the seeded company's type.
            var company = new Company { comName = "Broker", com_code = Seed.Unique("B"), isActive = true, comType = new CompanyType { comTypeId = department.company.companyTypeId },
                subscribeInsurer = new List<SubscribeInsurer> { new SubscribeInsurer { insId = first.InsID }, new SubscribeInsurer { insId = second.InsID } } };
            // company has no comId here, yet the lines below read company.comId, so the test
            // relies on saveCompany writing the new id back onto the object it was given.
            var saved = new CompanyLogic().saveCompany(company, Admin);
            // The logic's message is passed as the assertion message, so a failed save reports why
            // it failed.
            Assert.True(saved.Result, saved.Message);

            // The expected order is Second, then First, which is the reverse of the subscription
            // list above. The order comes from getCompanySubIns, not from the order of the list
            // that was saved.
            Assert.Equal(new[] { second.InsID, first.InsID }, new CompanyLogic().getCompanySubIns(company.comId).Select(i => i.InsID));
            Assert.Equal(company.comId, Assert.Single(new CompanyLogic().GetCompanyByInsId(first.InsID)).comId);
            Assert.Equal("Admin A", new CompanyLogic().GetCompanyById(company.comId).createBy);

            // The edit keeps the company's own comId and com_code, so the duplicate-code check
            // must not reject a company for using its own code. The new subscription list holds
            // only Second.
            var edit = new Company { comId = company.comId, comName = "Broker 2", com_code = company.com_code, isActive = true, comType = new CompanyType { comTypeId = department.company.companyTypeId },
                subscribeInsurer = new List<SubscribeInsurer> { new SubscribeInsurer { comId = company.comId, insId = second.InsID } } };
            Assert.True(new CompanyLogic().saveCompany(edit, Admin).Result);
            // Only Second is expected back, so the save replaces the subscription list rather than
            // adding to it. The next line confirms this from the First insurer's side.
            Assert.Equal(new[] { second.InsID }, new CompanyLogic().getCompanySubIns(company.comId).Select(i => i.InsID));
            Assert.Empty(new CompanyLogic().GetCompanyByInsId(first.InsID));
            Assert.Equal("Broker 2", new CompanyLogic().getCompany(company.comId, true).Single().comName);

            // The copy has no comId but reuses the saved code, so it is treated as a new company
            // and must be refused.
            var copy = new Company { comName = "Copy", com_code = company.com_code, isActive = true, comType = new CompanyType { comTypeId = department.company.companyTypeId } };
            var duplicate = new CompanyLogic().saveCompany(copy, Admin);
            Assert.False(duplicate.Result);
            // The exact message text is compared, so changing the wording in the logic breaks this
            // test.
            Assert.Equal("ชื่อย่อบริษัทซ้ำกับในระบบ", duplicate.Message);
        }

        [Fact]
        public void CompanyLookups()
        {
            // The returned department is not used. The call is made only for the rows it saves.
            Seed.CompanyWithDepartment();
            var insurer = Seed.SavedInsurer("Lookup");
            int garageType;
            using (var context = new MyContext())
            {
                var types = new Repository<CompanyType>(context);
                var garage = new CompanyType { comTypeName = "Garage", isActive = true };
                // SaveChanges fills garage.comTypeId, and it is read only after the save for that
                // reason. The inactive "Old" type exists so the no-argument lookup can be shown to
                // leave it out.
                types.Add(garage);
                types.Add(new CompanyType { comTypeName = "Old", isActive = false });
                context.SaveChanges();
                garageType = garage.comTypeId;
            }
            Assert.Equal("Garage", Assert.Single(new CompanyLogic().getCompanyType(garageType)).comTypeName);
            Assert.DoesNotContain("Old", new CompanyLogic().getCompanyType().Select(t => t.comTypeName));

            var company = new Company { comName = "Sub", com_code = Seed.Unique("S"), isActive = true, comType = new CompanyType { comTypeId = garageType },
                subscribeInsurer = new List<SubscribeInsurer> { new SubscribeInsurer { insId = insurer.InsID } } };
            // Passing a null user is expected to succeed.
            Assert.True(new CompanyLogic().saveCompany(company, null).Result);
            Assert.Equal(company.comId, Assert.Single(new CompanyLogic().GetCompanyByInsId(insurer.InsID)).comId);
            // Expected to be empty for this company even though it subscribes to the insurer,
            // which sets this lookup apart from GetCompanyByInsId on the line above.
            Assert.Empty(new CompanyLogic().GetCompanyInsureByInsId(insurer.InsID));
            Assert.Equal(insurer.InsID, new InsurerLogic().getSubscribeInsurer(insurer.InsID).insId);

            using (var context = new MyContext())
            {
                // The same context is handed to CompanyLogic, so the row it removes is the one
                // this context loaded. No SaveChanges follows, so removeSubscribeInsurer must
                // persist the removal itself.
                var sub = new Repository<SubscribeInsurer>(context).Find(s => s.comId == company.comId).Single();
                new CompanyLogic(context).removeSubscribeInsurer(sub);
            }
            Assert.Empty(new CompanyLogic().getCompanySubIns(company.comId));
            // An unknown id is expected to return null, not to throw.
            Assert.Null(new CompanyLogic().GetCompanyById(Guid.NewGuid()));
        }

        [Fact]
        public void SaveADepartmentWithInsurerSubDepartments()
        {
            var department = Seed.CompanyWithDepartment();
            var insurer = Seed.SavedInsurer("WithDeps");
            // Departments are attached to the already-saved insurer and saved again. saveInsurer
            // returns the InsID as its Result.
            insurer.InsurerDepartments = new List<InsurerDepartment> { new InsurerDepartment { InsId = insurer.InsID, InsurerDepartmentName = "Claims", IsActive = true }, new InsurerDepartment { InsId = insurer.InsID, InsurerDepartmentName = "Motor", IsActive = true } };
            Assert.Equal(insurer.InsID, new InsurerLogic().saveInsurer(insurer, Admin).Result);
            // Ordering by name fixes the indexes used below: insDeps[0] is Claims and insDeps[1]
            // is Motor.
            var insDeps = new InsurerLogic().GetSubscribeInsurerDepartmentByInsurerId(insurer.InsID).OrderBy(d => d.InsurerDepartmentName).ToList();
            Assert.Equal(new[] { "Claims", "Motor" }, insDeps.Select(d => d.InsurerDepartmentName));

            // Sub-departments are given only by the insurer department id.
            var edit = new Department { deptId = department.deptId, deptName = "Renamed", isActive = true, company = department.company, PrefixCode = "101",
                InsurerSubDepartments = insDeps.Select(d => new InsurerSubDepartment { InsurerDepartmentId = d.InsurerDepartmentId }).ToList() };
            var saved = new DepartmentLogic().saveDepartment(edit, Admin);
            Assert.True(saved.Result, saved.Message);
            Assert.Equal(2, new InsurerLogic().GetSubscribeInsurerDepartment(department.deptId).Count);
            // The account is saved into the edited department with role 4. The next line expects
            // it to be found through the Claims insurer department, which reaches it only through
            // that department's link.
            var account = Seed.SavedAccount(department, "insdept", 4);
            Assert.Equal(account.acc_id, Assert.Single(new InsurerLogic().GetAccountProfileByInsdeptId(insDeps[0].InsurerDepartmentId)).acc_id);
            Assert.Equal("Claims", new InsurerLogic().GetInsureDepartmentById(insDeps[0].InsurerDepartmentId).InsurerDepartmentName);

            // Leaving Claims out of the list is expected to delete its link, so only Motor
            // remains.
            edit.InsurerSubDepartments = new List<InsurerSubDepartment> { new InsurerSubDepartment { InsurerDepartmentId = insDeps[1].InsurerDepartmentId } };
            Assert.True(new DepartmentLogic().saveDepartment(edit, Admin).Result);
            Assert.Equal(insDeps[1].InsurerDepartmentId, Assert.Single(new InsurerLogic().GetSubscribeInsurerDepartment(department.deptId)).InsurerDepartmentId);
            var stored = new DepartmentLogic().getDepartment(department.deptId);
            Assert.Equal(new object[] { "Renamed", "101", "Admin A" }, new object[] { stored.deptName, stored.PrefixCode, stored.updateBy });

            // A new department in the same company whose name differs only in case ("renamed"
            // against "Renamed") is expected to be refused, so the name check ignores case.
            var again = new DepartmentLogic().saveDepartment(new Department { deptName = "renamed", isActive = true, company = department.company }, Admin);
            Assert.False(again.Result);
            Assert.Equal("This department have been created", again.Message);
            // A company id that exists nowhere is expected to make the save fail.
            Assert.False(new DepartmentLogic().saveDepartment(new Department { deptName = "Nowhere", company = new Company { comId = Guid.NewGuid() } }, Admin).Result);
        }

        [Fact]
        public void DepartmentLookups()
        {
            var department = Seed.CompanyWithDepartment();
            var comId = department.company.comId;
            var consumer = new Department { deptName = "Consumer", isActive = true, company = new Company { comId = comId } };
            var outsource = new Department { deptName = "Outsource", isActive = true, company = new Company { comId = comId } };
            // The first saves create the rows and fill deptId. The flags, prefixes and empty
            // sub-department lists are then applied as edits of those rows.
            Assert.True(new DepartmentLogic().saveDepartment(consumer, null).Result);
            Assert.True(new DepartmentLogic().saveDepartment(outsource, null).Result);
            // Consumer's SubScribePrefixCode of 201 equals outsource's PrefixCode. That match is
            // the only link the data sets up between the two departments, and the consumer lookup
            // below returns both.
            consumer.isUseForConsumer = true; consumer.PrefixCode = "999"; consumer.SubScribePrefixCode = "201"; consumer.InsurerSubDepartments = new List<InsurerSubDepartment>();
            outsource.isOutSource = true; outsource.isUseForConsumer = true; outsource.PrefixCode = "201"; outsource.InsurerSubDepartments = new List<InsurerSubDepartment>();
            Assert.True(new DepartmentLogic().saveDepartment(consumer, null).Result);
            Assert.True(new DepartmentLogic().saveDepartment(outsource, null).Result);

            // Only the seeded department is expected. The two consumer-flagged departments are
            // left out of this list but included by getDepartmentListAll on the next line.
            Assert.Equal(new[] { department.deptId }, new DepartmentLogic().getDepartmentList(comId).Select(d => d.deptId));
            Assert.Equal(3, new DepartmentLogic().getDepartmentListAll(comId).Count);
            // With these arguments only outsource, the one department with isOutSource, is
            // expected.
            Assert.Equal(new[] { outsource.deptId }, new DepartmentLogic().getDepartmentListAll(comId, null, true, true).Select(d => d.deptId));
            Assert.Equal(3, new DepartmentLogic().GetDepartmentListByComIds(new[] { comId }, true).Count);
            Assert.Empty(new DepartmentLogic().getSuperBikeDepartmentList(comId));
            // The company id goes in as a string. Prefix 201 matches outsource's PrefixCode, not
            // consumer's SubScribePrefixCode.
            Assert.Equal(outsource.deptId, new DepartmentLogic().GetDepartmentByCompIdAndPrefixCode(comId.ToString(), "201").deptId);
            // The upper-case "CONSUMER" still finds "Consumer", so the name match ignores case.
            Assert.Equal(consumer.deptId, new DepartmentLogic().GetDepartmentByName("CONSUMER", comId).deptId);
            Assert.Equal(new[] { consumer.deptId, outsource.deptId }, new DepartmentLogic().GetDepartmentForConsumerByDeptId(consumer.deptId).Select(d => d.deptId));
            // The seeded department has no consumer flag and is expected to give an empty list.
            Assert.Empty(new DepartmentLogic().GetDepartmentForConsumerByDeptId(department.deptId));
            Assert.Null(new DepartmentLogic().GetDepartmentByDeptIdIsActive("none"));
        }

        [Fact]
        public void SaveAnInsurerThenUpdateItsApisConfigsAndRunningNumber()
        {
            var department = Seed.CompanyWithDepartment();
            var comId = department.company.comId;
            Seed.SavedInsurer("Zeta", 0);
            // No InsID is set, so the save generates one. The test expects that id to start with
            // "I".
            var insurer = new Insurer { InsName = "Alpha", isActive = true, sort = 0,
                InsurerDepConfig = new List<InsurerDepConfig> { new InsurerDepConfig { comId = comId, depId = department.deptId, sort = 1 } } };
            var saved = new InsurerLogic().saveInsurer(insurer, Admin);
            Assert.False(string.IsNullOrEmpty(saved.Result), saved.Message);
            Assert.StartsWith("I", saved.Result);
            var stored = new InsurerLogic().getInsurerById(saved.Result);
            Assert.Equal("Admin A", Assert.Single(stored.InsurerDepConfig).createBy);

            // The edit adds one API row and sends an empty dependency-config list. The save is
            // expected to clear the config saved earlier.
            var edit = new Insurer { InsID = saved.Result, InsName = "Alpha 2", isActive = true, sort = 5,
                apiThirdparty = new List<apiThirdpaty> { new apiThirdpaty { InsID = saved.Result, apiPath = "http://127.0.0.1/api", isActive = true } },
                InsurerDepConfig = new List<InsurerDepConfig>() };
            Assert.Equal(saved.Result, new InsurerLogic().saveInsurer(edit, Admin).Result);
            stored = new InsurerLogic().getInsurerById(saved.Result);
            Assert.Equal("Alpha 2", stored.InsName);
            Assert.Equal("http://127.0.0.1/api", Assert.Single(stored.apiThirdparty).apiPath);
            Assert.Empty(stored.InsurerDepConfig);
            // An empty API list on the next save is expected to delete the stored API row.
            edit.apiThirdparty = new List<apiThirdpaty>();
            Assert.Equal(saved.Result, new InsurerLogic().saveInsurer(edit, Admin).Result);
            Assert.Empty(new InsurerLogic().getInsurerById(saved.Result).apiThirdparty);

            // Only the id and RunningId are given. The test expects RunningId to be stored as 42.
            new InsurerLogic().UpdateInsurerRunNo(new Insurer { InsID = saved.Result, RunningId = 42 });
            Assert.Equal(42, new InsurerLogic().getInsurerById(saved.Result).RunningId);
            // With an empty filter, "Alpha 2" is expected first and "Zeta" is expected somewhere
            // in the list.
            var names = new InsurerLogic().getInsurer("", true).Select(i => i.InsName).ToList();
            Assert.Equal("Alpha 2", names[0]);
            Assert.Contains("Zeta", names);
            Assert.Null(new InsurerLogic().getInsurerById("none"));
        }

        [Fact]
        public void SaveRolesAndPermissions()
        {
            var view = new Permission { permissionName = "View tasks", isActive = true };
            var edit = new Permission { permissionName = "Edit tasks", isActive = true };
            Assert.True(new PermissionLogic().savePermission(view, Admin).Result);
            Assert.True(new PermissionLogic().savePermission(edit, Admin).Result);
            // Renames the View permission and makes it inactive by sending its existing
            // permissionId.
            Assert.True(new PermissionLogic().savePermission(new Permission { permissionId = view.permissionId, permissionName = "View", isActive = false }, Admin).Result);
            Assert.Equal("View", new PermissionLogic().getPermission(view.permissionId).Single().permissionName);
            // Two saved permissions and a count of 2 mean the inactive View is still returned by
            // the no-argument lookup.
            Assert.Equal(2, new PermissionLogic().getPermission().Count);

            var role = new Role { roleName = "Clerk", isActive = true, RolePermissions = new List<RolePermission> { new RolePermission { permissionId = view.permissionId, userView = true } } };
            Assert.True(new RoleLogic().saveRole(role, Admin).Result);
            // The update replaces the role's permissions: View gains userEdit, and Edit is added
            // with only userAdd set.
            var update = new Role { roleId = role.roleId, roleName = "Senior clerk", isActive = true, RolePermissions = new List<RolePermission> {
                new RolePermission { permissionId = view.permissionId, userView = true, userEdit = true }, new RolePermission { permissionId = edit.permissionId, userAdd = true } } };
            var saved = new RoleLogic().saveRole(update, Admin);
            Assert.True(saved.Result, saved.Message);

            var stored = new RoleLogic().getRole(role.roleId, true).Single();
            Assert.Equal("Senior clerk", stored.roleName);
            // Ordered by permissionId, View comes first because it was saved first. View's
            // userEdit is true, and Edit's was never set, so it reads back as null.
            Assert.Equal(new bool?[] { true, null }, stored.RolePermissions.OrderBy(p => p.permissionId).Select(p => p.userEdit));
            Assert.True(stored.RolePermissions.Single(p => p.permissionId == edit.permissionId).userAdd);
            // A role with only a name is expected to be refused.
            Assert.False(new RoleLogic().saveRole(new Role { roleName = "Broken" }, Admin).Result);
        }
    }
}
