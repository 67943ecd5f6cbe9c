/*
 * Holds the signed-in user for two account stores. Authentication uses Entity role and permission
 * types and carries company fields: id, type and name. AccountingAuthentication uses the
 * AccountEntity eRole types, adds a signature and has no company fields. The two are parallel
 * types with no shared base, so code written for one cannot accept the other.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;
using MideFen.DataAccess.AccountEntity;

namespace MideFen.DataAccess.Object
{
    public class Authentication
    {
        // Values of com_type_id; OEM is the insurer company type that sees inspection tasks only.
        public enum AuthenticationCompanyType
        {
            /// <summary>
            /// Explicit value so it can be compared directly with com_type_id.
            /// </summary>
            OEM = 1001
        }

        public string acc_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string gender { get; set; }
        public string username { get; set; }
        public string picture { get; set; }
        public string facebook_id { get; set; }
        public Guid com_id { get; set; }
        public string dev_id { get; set; }
        public Role Role { get; set; }
        /// <summary>
        /// An int rather than the enum, so any company type id can be stored, including ones the
        /// enum does not list.
        /// </summary>
        public int com_type_id { get; set; }
        public string com_name { get; set; }
        public string NotInBranchConsumer { get; set; }

        /// <summary>
        /// Permissions are held beside the Role, not reached through it, so whoever fills this
        /// object must set both.
        /// </summary>
        public ICollection<RolePermission> RolePermissions { get; set; }        
    }

    /// <summary>
    /// A separate type from Authentication with the same user fields, but typed with the eRole and
    /// eRolePermission entities.
    /// </summary>
    public class AccountingAuthentication
    {
        public string acc_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string gender { get; set; }
        public string username { get; set; }
        public string picture { get; set; }
        public string signature { get; set; }
        public string dev_id { get; set; }
        public eRole Role { get; set; }

        /// <summary>
        /// Declared virtual here, unlike the permissions in Authentication.
        /// </summary>
        public virtual ICollection<eRolePermission> RolePermissions { get; set; }

    }


}
