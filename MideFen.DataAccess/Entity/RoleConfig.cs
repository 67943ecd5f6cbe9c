/*
 * Maps Role to the Role table with snake_case columns, limits roleName to 50 characters and keys
 * the table on roleId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class RoleConfig : EntityTypeConfiguration<Role>
    {
        public RoleConfig()
        {
            this.ToTable("Role");
            this.Property(t => t.roleId).HasColumnName("role_id");
            // HasMaxLength(50) makes EF validation reject longer names on save and sets the column
            // size when the schema is built from this model.
            this.Property(t => t.roleName)
                .HasColumnName("role_name")
                .HasMaxLength(50);
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.IsApprove).HasColumnName("isApprove");
            this.Property(t => t.IsKeyData).HasColumnName("isKeyData");
            this.Property(t => t.IsSurveyor).HasColumnName("isSurveyor");

            this.Property(t => t.DefaultUrl).HasColumnName("default_url");

            // By EF convention a single int key is an identity column, so the database assigns
            // roleId on insert and the caller leaves it unset.
            this.HasKey(t => t.roleId);
        }
    }
}
