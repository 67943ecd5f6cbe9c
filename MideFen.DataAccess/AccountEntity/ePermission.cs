/*
 * Holds one permission row; PermissionConfig maps it and limits the name to 50 characters.
 */
using System;

namespace MideFen.DataAccess.AccountEntity
{
    public class ePermission
    {

        public int permissionId { get; set; }
        public string permissionName { get; set; }
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
}
