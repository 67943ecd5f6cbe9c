/*
 * Maps the InsurerDepartment entity onto the InsurerDepartment table with Entity Framework 6
 * fluent configuration. Each property gets its column, InsurerDepartmentId is a database-generated
 * key, and InsId is kept as a plain column with no relationship configured.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    public class InsurerDepartmentConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<InsurerDepartment>
    {
        public InsurerDepartmentConfig()
        {
            // With the Identity option, EF does not send this value on insert and copies the
            // generated one back after saving.
            this.Property(t => t.InsurerDepartmentId).HasColumnName("insurer_department_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.InsurerDepartmentName).HasColumnName("insurer_department_name");
            this.Property(t => t.InsurerDepartmentDesc).HasColumnName("insurer_department_desc");
            this.Property(t => t.InsId).HasColumnName("ins_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");

            // Primary Key
            this.HasKey(t => t.InsurerDepartmentId);

            // The table name can be set last because EF applies the whole configuration together
            // when it builds the model.
            this.ToTable("InsurerDepartment");
        }
    }
}
