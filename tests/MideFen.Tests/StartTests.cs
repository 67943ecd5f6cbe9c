/*
 * Checks two parts of the program against a real database: the id generator's format and counters,
 * and account sign-up and sign-in.
 */
using System;
using System.Linq;
using MideFen.Business.Master;
using MideFen.Business.Utility;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class StartTests : IClassFixture<DatabaseFixture>
    {
        [Fact]
        public void GenerateIdFollowsTheRunningFormatAndAdvances()
        {
            using (var context = new MyContext())
            {
                // Per the first assertion, this format puts prefix T, then the two arguments, then
                // a dash and the number padded to five digits: "T" + "ABC" + "INS" + "-" +
                // "00001".
                new Repository<Running>(context).Add(new Running { ID = 70, Running_type = 70, Running_format = "{0}{1}{2}-{4}", Prefix = "T", LengthNumber = 5, isActive = true });
                // Row 71 stores year 2000 and counter 41; its first new id is Y01, not Y42.
                new Repository<Running>(context).Add(new Running { ID = 71, Running_type = 71, Prefix = "Y", LengthNumber = 2, RunningNo = 41, isYear = true, Year = 2000, isActive = true });
                context.SaveChanges();

                var ids = new GenerateID(context);
                Assert.Equal("TABCINS-00001", ids.GetNewID(70, "ABC", "INS"));
                Assert.Equal("TABCINS-00002", ids.GetNewID(70, "ABC", "INS"));
                // A yearly number starts again from 1 in a new year.
                Assert.Equal("Y01", ids.GetNewID(71));
            }
            // A fresh context reads 2, so each GetNewID call stored its advanced counter.
            using (var context = new MyContext())
                Assert.Equal(2, new Repository<Running>(context).Single(r => r.ID == 70).RunningNo);
        }

        [Fact]
        public void SignUpWithTheDepartmentCodeThenSignIn()
        {
            var department = Seed.CompanyWithDepartment();
            var request = new APIAccountSignupRequest { Username = "somchai", Password = "secret", FirstName = "Somchai", LastName = "S", Gender = "M", Tel = "0800000000", ReferenceCode = department.deptId };

            var signUp = new AccountProfileLogic().SignUp(request);
            Assert.Equal("200", signUp.StatusCode);
            // Signing up again with the same request returns 410.
            Assert.Equal("410", new AccountProfileLogic().SignUp(request).StatusCode);

            var signIn = new AccountProfileLogic().signIn("somchai", "secret");
            Assert.Equal("200", signIn.StatusCode);
            // SignUp gives the account id as a string and signIn gives it as a Guid, hence
            // ToString.
            Assert.Equal(signUp.Result.AccId, signIn.Result.AccId.ToString());
            Assert.Equal("403", new AccountProfileLogic().signIn("somchai", "wrong").StatusCode);
        }
    }
}
