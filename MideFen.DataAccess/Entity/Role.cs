/*
 * Entity for a user role: an integer key, a name, an active flag, audit fields, three optional
 * flags (approve, key data, surveyor), a default URL and the role's permission rows reached
 * through RolePermissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Role
    {
        public Role()
        {
        }

        public int roleId { get; set; }
        public string roleName { get; set; }
        public bool isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public bool? IsApprove { get; set; }
        public bool? IsKeyData { get; set; }
        public bool? IsSurveyor { get; set; }
        /// <summary>
        /// The collection is virtual so EF can lazy-load it through a proxy, and the empty
        /// constructor leaves it null on a role built with new.
        /// </summary>
        public virtual ICollection<RolePermission> RolePermissions { get; set; }

        public string DefaultUrl { get; set; }
    }
}
