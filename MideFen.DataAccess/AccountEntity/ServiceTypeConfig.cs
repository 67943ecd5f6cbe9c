using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    /// <summary>
    /// Maps ServiceType to the ServiceType table, renames each property to its column and keys rows
    /// by service_type_id.
    /// </summary>
    public class ServiceTypeConfig : EntityTypeConfiguration<ServiceType>
    {
        public ServiceTypeConfig()
        {
            this.ToTable("ServiceType");
            this.Property(t => t.ServiceTypeId).HasColumnName("service_type_id");
            // service_type_name is limited to 50 characters, and EF validation enforces this on
            // save.
            this.Property(t => t.ServiceTypeName).HasMaxLength(50).HasColumnName("service_type_name");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            // The flag columns keep the camel-case names isActive and isCalPercent rather than
            // snake_case.
            this.Property(t => t.IsCalPercent).HasColumnName("isCalPercent");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.Sort).HasColumnName("sort");

            this.HasKey(t => t.ServiceTypeId);
        }
    }
}
