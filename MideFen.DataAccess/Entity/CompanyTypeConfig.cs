/*
 * Maps CompanyType to the CompanyType table with snake_case columns, keyed by com_type_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CompanyTypeConfig : EntityTypeConfiguration<CompanyType>
    {
        public CompanyTypeConfig()
        {
            this.ToTable("CompanyType");
            this.Property(t => t.comTypeId).HasColumnName("com_type_id");
            this.Property(t => t.comTypeName).HasColumnName("com_type_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            // This is the key that Company.companyTypeId refers to. As a single int key it is, by
            // EF6 default, an identity generated by the database.
            this.HasKey(T => T.comTypeId);
        }
    }

}
