/*
 * Defines the eRole entity and its mapping to the eRole table. A role carries a name, active and
 * approve flags, an optional cancel flag and audit fields, and it exposes the permission rows
 * attached to it. RoleConfig renames properties to snake_case columns and keys rows by role_id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class eRole
    {
        public int roleId { get; set; }
        public string roleName { get; set; }
        public bool isActive { get; set; }
        public bool isApprove { get; set; }
        /// <summary>
        /// isCancel is nullable, unlike isActive and isApprove, so code that reads it must handle
        /// null as a separate state.
        /// </summary>
        public bool? isCancel { get; set; }

        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        /// <summary>
        /// Virtual, so EF can lazy-load the permission rows when proxies are enabled. RoleConfig
        /// does not configure this collection, so EF's conventions decide how it is joined.
        /// </summary>
        public virtual ICollection<eRolePermission> RolePermissions { get; set; }
    }


    public class RoleConfig : EntityTypeConfiguration<eRole>
    {
        public RoleConfig()
        {
            this.ToTable("eRole");
            this.Property(t => t.roleId).HasColumnName("role_id");
            // role_name is limited to 50 characters, and EF validation on save enforces the limit.
            this.Property(t => t.roleName).HasMaxLength(50).HasColumnName("role_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.isApprove).HasColumnName("isApprove");
            this.Property(t => t.isCancel).HasColumnName("isCancel");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            this.HasKey(t => t.roleId);
        }
    }
}
