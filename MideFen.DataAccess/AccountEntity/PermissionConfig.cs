/*
 * Maps ePermission to the ePermission table with snake_case columns and permissionId as the key.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class PermissionConfig : EntityTypeConfiguration<ePermission>
    {
        public PermissionConfig()
        {
            this.ToTable("ePermission");
            this.Property(t => t.permissionId).HasColumnName("permission_id");
            // Names are limited to 50 characters; EF validation rejects longer names on save, so
            // callers must trim or check them first.
            this.Property(t => t.permissionName).HasColumnName("permission_name").HasMaxLength(50);
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.HasKey(t => t.permissionId);
        }
    }
}
