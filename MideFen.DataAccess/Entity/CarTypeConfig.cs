/*
 * Maps CarType to the CarType table with snake_case column names.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CarTypeConfig : EntityTypeConfiguration<CarType>
    {
        public CarTypeConfig()
        {
            this.ToTable("CarType");
            this.Property(t => t.carTypeID).HasColumnName("car_type_id");
            this.Property(t => t.carTypeName).HasColumnName("car_type_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.logo).HasColumnName("logo");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            // Because this is a single int key with no generation option set, EF6 treats it as a
            // database identity by default, so an insert does not send a value assigned in code.
            this.HasKey(T => T.carTypeID);
        }
    }
}
