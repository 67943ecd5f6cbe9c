/*
 * Defines eRolePermission, one row of nullable view, add, edit and delete switches for users and
 * blogs. Each row is tied to a role and a permission id, and the class is mapped to the
 * eRolePermission table. The composite key of permission_id and role_id allows only one row per
 * pair.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class eRolePermission
    {
        public int permissionId { get; set; }
        public int roleId { get; set; }
        /// <summary>
        /// Each flag is bool?, so null is a third state apart from false. A check such as userView
        /// == true treats null as not granted.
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
        /// <summary>
        /// Permission is not configured in RolePermissionConfig, so how it joins to permissionId is
        /// left to EF's conventions.
        /// </summary>
        public virtual ePermission Permission { get; set; }
    }


    public class RolePermissionConfig : EntityTypeConfiguration<eRolePermission>
    {
        public RolePermissionConfig()
        {
            this.ToTable("eRolePermission");

            // Both key columns are mapped here before HasKey combines them below.
            this.Property(t => t.permissionId).HasColumnName("permission_id");
            this.Property(t => t.roleId).HasColumnName("role_id");
            this.Property(t => t.userView).HasColumnName("user_view");
            this.Property(t => t.userAdd).HasColumnName("user_add");
            this.Property(t => t.userEdit).HasColumnName("user_edit");
            this.Property(t => t.userDelete).HasColumnName("user_delete");
            this.Property(t => t.blogView).HasColumnName("blog_view");
            this.Property(t => t.blogAdd).HasColumnName("blog_add");
            this.Property(t => t.blogEdit).HasColumnName("blog_edit");
            this.Property(t => t.blogDelete).HasColumnName("blog_delete");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            // Primary Key
            this.HasKey(t => new { t.permissionId, t.roleId });
        }
    }
}
