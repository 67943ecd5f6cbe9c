/*
 * Creates test accounts in two ways: through the mobile sign-up, tied to a department by its
 * deptId sent as the reference code, or through the back-office account save. Both throw
 * InvalidOperationException when the logic reports failure, so a seeding problem surfaces at the
 * call site and not as a later failed assertion.
 */
using System;
using MideFen.Business.Master;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

namespace MideFen.Tests
{
    public static partial class Seed
    {
        /// <summary>An account signed up through the mobile sign-up with the department's code; its account id is returned.</summary>
        public static Guid SignedUpAccount(Department department, string username, string password = "secret", string firstName = "First", string lastName = "Last")
        {
            // ReferenceCode carries the department id, and that value is what places the new
            // account in the department.
            var request = new APIAccountSignupRequest { Username = username, Password = password, FirstName = firstName, LastName = lastName, Gender = "M", Tel = "0800000000", ReferenceCode = department.deptId };
            var result = new AccountProfileLogic().SignUp(request);
            // Success is the string status "200". Any other status throws with the system error
            // message.
            if (result.StatusCode != "200") throw new InvalidOperationException("SignUp " + result.StatusCode + " " + result.SystemErrorMessage);
            // The account id comes back as a string and is parsed into a Guid.
            return new Guid(result.Result.AccId);
        }

        /// <summary>An account saved by the back office's account form.</summary>
        public static AccountProfile SavedAccount(Department department, string username, int roleId, string firstName = "First")
        {
            // The company and department ids come from the given department.
            var account = new AccountProfile { username = username, password = "Passw0rd", first_name = firstName, last_name = "Last", tel = "0822222222", com_id = department.company.comId, dev_id = department.deptId, role_id = roleId, isActive = true };
            var result = new AccountProfileLogic().saveAccountProfile(account, new Authentication { acc_id = "admin", first_name = "Admin", last_name = "A" });
            if (!result.Result) throw new InvalidOperationException("saveAccountProfile " + result.Message);
            // Returns the same object that was passed to the save.
            return account;
        }
    }
}
