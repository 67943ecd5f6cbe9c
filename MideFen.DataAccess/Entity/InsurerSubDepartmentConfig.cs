/*
 * Maps InsurerSubDepartment onto the InsurerSubDepartment table with Entity Framework 6 fluent
 * configuration. Each row links to a required InsurerDepartment, and DepId is mapped as a plain
 * column.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    public class InsurerSubDepartmentConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<InsurerSubDepartment>
    {
        public InsurerSubDepartmentConfig()
        {
            this.Property(t => t.InsurerSubDepartmentId).HasColumnName("insurer_sub_department_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.InsurerDepartmentId).HasColumnName("insurer_department_id");
            this.Property(t => t.DepId).HasColumnName("dep_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");

            // Primary Key
            this.HasKey(t => t.InsurerSubDepartmentId);

            // No foreign key is named, so EF6 infers one by convention, which can match
            // InsurerDepartmentId because it shares the principal key's name. Because the link is
            // required, every row must reference an existing department.
            this.HasRequired(t => t.InsurerDepartment)
                .WithMany();

            this.ToTable("InsurerSubDepartment");
        }
    }
}
