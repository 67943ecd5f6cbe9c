/*
 * Join entity that links a role to a permission. It holds nullable view, add, edit and delete
 * flags for users and for blogs, plus audit fields, and its Permission navigation loads the linked
 * permission.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class RolePermission
    {
        public RolePermission()
        {
        }

        public int permissionId { get; set; }
        public int roleId { get; set; }
        /// <summary>
        /// The flags are bool?, so null is a third state, and a check such as userView == true
        /// treats null the same as false.
        /// </summary>
        public bool? userView { get; set; }
        public bool? userAdd { get; set; }
        public bool? userEdit { get; set; }
        public bool? userDelete { get; set; }
        public bool? blogView { get; set; }
        public bool? blogAdd { get; set; }
        public bool? blogEdit { get; set; }
        public bool? blogDelete { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        public virtual Permission Permission { get; set; }
    }
}
