/*
 * Maps RolePermission to the RolePermission table. Each permission flag gets its own snake_case
 * column, and rows are keyed on the (permissionId, roleId) pair.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class RolePermissionConfig : EntityTypeConfiguration<RolePermission>
    {
        public RolePermissionConfig()
        {
            this.ToTable("RolePermission");
            this.Property(t => t.permissionId).HasColumnName("permission_id");
            this.Property(t => t.roleId).HasColumnName("role_id");
            // Flag columns are named subject first, then action, so userView maps to user_view and
            // blogDelete maps to blog_delete.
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

            // Composite key: a role can hold a given permission only once. Neither part is
            // store-generated, so the caller sets both ids before a row is added.
            this.HasKey(t => new { t.permissionId, t.roleId });
        }
    }
}
