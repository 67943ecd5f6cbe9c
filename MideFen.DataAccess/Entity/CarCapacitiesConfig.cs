/*
 * Maps the CarCapacities entity onto the CarCapacities table with Entity Framework 6 fluent
 * configuration, giving each property its column and making CapacityCode the key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
	public class CarCapacitiesConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<CarCapacities>
	{
		public CarCapacitiesConfig()
        {
            this.ToTable("CarCapacities");
            // CapacityCode alone is the primary key, so two rows cannot share a code even when
            // their CapacitySubCode values differ.
            this.Property(t => t.CapacityCode).HasColumnName("capacity_code");
            this.Property(t => t.CapacitySubCode).HasColumnName("capacity_sub_code");
            this.Property(t => t.CapacityName).HasColumnName("capacity_name");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");            
            this.Property(t => t.CreateDate).HasColumnName("create_date");            
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");


            // Primary Key
            this.HasKey(t => t.CapacityCode);
        }
	}
}
