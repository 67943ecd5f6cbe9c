/*
 * Exercises sign-up, sign-in, device subscription, app tokens and password handling against the
 * shared database. Each test seeds what it needs and checks the status-code strings that
 * AccountProfileLogic and AuthenToken return, such as "200", "403", "405" or "411". Deactivations
 * are written straight through Repository and MyContext, so the logic must read them back from the
 * database. The password-reset test recovers the new password from a mail file written to disk.
 */
using System;
using System.IO;
using System.Linq;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class AccountsTests : IClassFixture<DatabaseFixture>
    {
        [Fact]
        public void SignUpByFacebookThenSignInByFacebookId()
        {
            var department = Seed.CompanyWithDepartment();
            // ReferenceCode carries the department id the new account joins.
            var request = new APIAccountSigninByFacebookRequest { Username = "fbuser", Password = "secret", FirstName = "Fb", LastName = "User", Gender = "F", Tel = "0811111111", ReferenceCode = department.deptId, FacebookId = "fb-1" };

            var signUp = new AccountProfileLogic().SingUpByFacebook(request);
            Assert.Equal("200", signUp.StatusCode);
            request.Username = "fbuser2";
            // A new username with the same FacebookId is refused with "411".
            Assert.Equal("411", new AccountProfileLogic().SingUpByFacebook(request).StatusCode);
            request.ReferenceCode = "unknown";
            // The Facebook id is still a duplicate here, yet the result is "412", so an unknown
            // reference code is reported first.
            Assert.Equal("412", new AccountProfileLogic().SingUpByFacebook(request).StatusCode);

            var signIn = new AccountProfileLogic().signInByFacebookId(new APISigninByFacebook { FacebookId = "fb-1" });
            // The id comes back as AccId from sign-up and as accid from the Facebook sign-in.
            Assert.Equal(signUp.Result.AccId, signIn.Result.accid);
            Assert.Equal("403", new AccountProfileLogic().signInByFacebookId(new APISigninByFacebook { FacebookId = "fb-2" }).StatusCode);
            // A request without a FacebookId gives "405", not "403".
            Assert.Equal("405", new AccountProfileLogic().signInByFacebookId(new APISigninByFacebook()).StatusCode);
            Assert.Equal(signUp.Result.AccId, new AccountProfileLogic().signIn(facebook: "fb-1").Result.AccId.ToString());

            // A deactivated account no longer signs in with its Facebook id.
            using (var context = new MyContext())
            {
                // The account is deactivated directly in the database, bypassing the logic.
                new Repository<AccountProfile>(context).Find(a => a.facebook_id == "fb-1").Single().isActive = false;
                context.SaveChanges();
            }
            Assert.Equal("403", new AccountProfileLogic().signInByFacebookId(new APISigninByFacebook { FacebookId = "fb-1" }).StatusCode);
            Assert.Equal("403", new AccountProfileLogic().signIn(facebook: "fb-1").StatusCode);
        }

        [Fact]
        public void SignInWithTheApiAccountAndFindTheProfile()
        {
            var department = Seed.CompanyWithDepartment();
            var accId = Seed.SignedUpAccount(department, "apiuser");

            var signIn = new AccountProfileLogic().signIn(new APIAccount { username = "apiuser", password = "secret" });
            Assert.Equal(accId.ToString(), signIn.Result.accid);
            // A wrong password gives "403", while a missing password gives "405".
            Assert.Equal("403", new AccountProfileLogic().signIn(new APIAccount { username = "apiuser", password = "wrong" }).StatusCode);
            Assert.Equal("405", new AccountProfileLogic().signIn(new APIAccount { username = "apiuser" }).StatusCode);

            Assert.Equal(accId, new AccountProfileLogic().getAccountProfileByUsernamePassword("apiuser", "secret").acc_id);
            // A failed match returns null rather than throwing.
            Assert.Null(new AccountProfileLogic().getAccountProfileByUsernamePassword("apiuser", "wrong"));
            Assert.Equal(accId, new AccountProfileLogic().getExistingAccount("apiuser").acc_id);
            Assert.Null(new AccountProfileLogic().getExistingAccount("nobody"));
        }

        [Fact]
        public void AnAccountOfAnInactiveCompanyCannotSignIn()
        {
            var department = Seed.CompanyWithDepartment();
            Seed.SignedUpAccount(department, "closed");
            using (var context = new MyContext())
            {
                // Only the company is deactivated; the account itself stays active.
                new Repository<Company>(context).Find(c => c.comId == department.company.comId).Single().isActive = false;
                context.SaveChanges();
            }

            // An inactive company alone is enough to refuse sign-in and the username/password
            // lookup.
            Assert.Equal("403", new AccountProfileLogic().signIn("closed", "secret").StatusCode);
            Assert.Null(new AccountProfileLogic().getAccountProfileByUsernamePassword("closed", "secret"));
        }

        [Fact]
        public void SubscribeADeviceThenSignOutByItsToken()
        {
            var department = Seed.CompanyWithDepartment();
            var accId = Seed.SignedUpAccount(department, "phone");
            var device = new APIDevice { accId = accId.ToString(), appId = "app", deviceType = "ad", token = "tok-1", model = "m" };

            Assert.Equal("200", new AccountProfileLogic().Subscribe(device).StatusCode);
            // Subscribing the same token twice still succeeds. The later single-device check shows
            // it is not stored twice.
            Assert.Equal("200", new AccountProfileLogic().Subscribe(device).StatusCode);
            // Without a token or device type the request gives "405".
            Assert.Equal("405", new AccountProfileLogic().Subscribe(new APIDevice { accId = accId.ToString(), appId = "app" }).StatusCode);
            Assert.Equal("200", new AccountProfileLogic().UpdateAPISetting(new APISettingRequest { AccId = accId.ToString(), IsAvailable = true }).StatusCode);
            Assert.Equal("403", new AccountProfileLogic().UpdateAPISetting(new APISettingRequest { AccId = Guid.NewGuid().ToString(), IsAvailable = true }).StatusCode);

            var devices = new AccountProfileLogic().GetDevicesByAccIDs(new[] { accId }.ToList());
            Assert.Equal("tok-1", Assert.Single(devices).token);
            Assert.True(new AccountProfileLogic().getAccountProfileById(accId.ToString()).IsAvailable);

            // Signing out by token removes the device and clears IsAvailable.
            Assert.Equal("200", new AccountProfileLogic().SignOutByToken(accId.ToString(), "tok-1").StatusCode);
            Assert.Empty(new AccountProfileLogic().GetDevicesByAccIDs(new[] { accId }.ToList()));
            Assert.False(new AccountProfileLogic().getAccountProfileById(accId.ToString()).IsAvailable);
        }

        [Fact]
        public void CreateGetAndVerifyATokenOfAnApp()
        {
            using (var context = new MyContext())
            {
                // "user" and "second" have isCreate true and get generated tokens. "fixed" has
                // isCreate false and is expected to return its stored user_secret.
                new Repository<AppSecret>(context).Add(new AppSecret { user_key = "user", app_id = "app", password = "pw", isCreate = true });
                new Repository<AppSecret>(context).Add(new AppSecret { user_key = "fixed", app_id = "app", password = "pw", isCreate = false, user_secret = "fixed-secret" });
                new Repository<AppSecret>(context).Add(new AppSecret { user_key = "second", app_id = "app", password = "pw", isCreate = true });
                context.SaveChanges();
            }

            var created = new AuthenToken().CreateToken("user", "app", "pw");
            Assert.False(string.IsNullOrEmpty(created.Result));
            Assert.True(new AuthenToken().VerifyToken(created.Result));
            Assert.False(new AuthenToken().VerifyToken("other"));
            // GetToken returns the token CreateToken made for the same credentials.
            Assert.Equal(created.Result, new AuthenToken().GetToken("user", "app", "pw").Result);
            Assert.Equal("fixed-secret", new AuthenToken().GetToken("fixed", "app", "pw").Result);
            // Another user gets a token of its own, not the one created last.
            var second = new AuthenToken().GetToken("second", "app", "pw").Result;
            Assert.NotEqual(created.Result, second);
            Assert.True(new AuthenToken().VerifyToken(second));

            // With a wrong password, CreateToken returns a null Result and GetToken gives "401".
            Assert.Null(new AuthenToken().CreateToken("user", "app", "wrong").Result);
            Assert.Equal("401", new AuthenToken().GetToken("user", "app", "wrong").StatusCode);
        }

        [Fact]
        public void ChangeForceAndCheckThePassword()
        {
            var department = Seed.CompanyWithDepartment();
            var accId = Seed.SignedUpAccount(department, "changer").ToString();

            // After the change, CheckoldPassword accepts the new password and rejects the old
            // "secret".
            Assert.Equal("200", new AccountProfileLogic().ChangePassword(accId, "second").StatusCode);
            Assert.Equal("200", new AccountProfileLogic().signIn("changer", "second").StatusCode);
            Assert.True(new AccountProfileLogic().CheckoldPassword(accId, "second").Result);
            Assert.False(new AccountProfileLogic().CheckoldPassword(accId, "secret").Result);

            // A forced change clears IsForce_Password and stamps lastupdate_password.
            Assert.Equal("200", new AccountProfileLogic().ForceChangePassword(accId, "third").StatusCode);
            var profile = new AccountProfileLogic().getAccountProfileById(accId);
            Assert.False(profile.IsForce_Password);
            Assert.NotNull(profile.lastupdate_password);
            Assert.Equal("200", new AccountProfileLogic().signIn("changer", "third").StatusCode);

            // An empty password and an unknown account both give "405", and the last password
            // still signs in.
            Assert.Equal("405", new AccountProfileLogic().ChangePassword(accId, "").StatusCode);
            Assert.Equal("405", new AccountProfileLogic().ForceChangePassword(Guid.NewGuid().ToString(), "x").StatusCode);
            Assert.Equal("200", new AccountProfileLogic().signIn("changer", "third").StatusCode);
        }

        [Fact]
        public void ForgetPasswordMailsANewPasswordThatSignsIn()
        {
            const string pickup = "/tmp/midefen-tests-mail";
            // Sent mail is read as .eml files from this directory. Creating it first keeps the
            // listing from failing when nothing has been written yet.
            Directory.CreateDirectory(pickup);
            var department = Seed.CompanyWithDepartment();
            var accId = Seed.SignedUpAccount(department, "forgetful").ToString();
            // The account has no email yet, so the reset fails with "500".
            Assert.Equal("500", new AccountProfileLogic().ForgetPassword(accId).StatusCode);
            using (var context = new MyContext())
            {
                new Repository<AccountProfile>(context).Find(a => a.username == "forgetful").Single().email = "forgetful@example.test";
                context.SaveChanges();
            }
            // A one-second margin keeps a mail file whose timestamp is rounded down from being
            // skipped.
            var before = DateTime.Now.AddSeconds(-1);

            var forget = new AccountProfileLogic().ForgetPassword(accId);
            Assert.True(forget.StatusCode == "200", forget.Message + forget.SystemErrorMessage);

            // Single with the address filter picks this test's mail from any other files in the
            // directory.
            var mail = new DirectoryInfo(pickup).GetFiles("*.eml").Where(f => f.LastWriteTime >= before)
                .Select(f => File.ReadAllText(f.FullName)).Single(t => t.Contains("forgetful@example.test"));
            var body = mail.Contains("base64") ? DecodeBase64Body(mail) : mail;
            // The new password is taken as the six word characters after "Password ...: ".
            var password = System.Text.RegularExpressions.Regex.Match(body, @"Password [^:]*: (\w{6})").Groups[1].Value;
            Assert.Equal("200", new AccountProfileLogic().signIn("forgetful", password).StatusCode);
        }

        private static string DecodeBase64Body(string mail)
        {
            // Splits the mail at blank lines, skips the headers and decodes each remaining part.
            // Trailing hyphens are trimmed first, and a part that still isn't base64 is kept as
            // raw text, so the regex searches either form.
            var parts = mail.Split(new[] { "\r\n\r\n", "\n\n" }, StringSplitOptions.None);
            return string.Join("", parts.Skip(1).Select(p =>
            {
                try { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(p.Trim().Replace("\r\n", "").Replace("\n", "").TrimEnd('-'))); }
                catch (FormatException) { return p; }
            }));
        }
    }
}
