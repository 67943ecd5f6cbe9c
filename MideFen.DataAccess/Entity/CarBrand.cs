/*
 * Defines the CarBrand entity and its fluent mapping to the CarBrand table. The id and name
 * properties use brand_ columns, and the other properties keep their own or snake_case names.
 */
using System;
using System.Data.Entity.Spatial;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CarBrand
    {
        public string carBrandId { get; set; }
        public string carBrandName { get; set; }
        /// <summary>
        /// isActive and sort are non-nullable, so a new brand starts as false and 0 unless they are
        /// set.
        /// </summary>
        public bool isActive { get; set; } 
        public int sort { get; set; }
        public string logo { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }

    public class CarBrandConfig : EntityTypeConfiguration<CarBrand>
    {
        public CarBrandConfig()
        {
            this.ToTable("CarBrand");

            this.Property(t => t.carBrandId).HasColumnName("brand_id");
            this.Property(t => t.carBrandName).HasColumnName("brand_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.logo).HasColumnName("logo");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            // The key is a string and is not marked as database-generated, so carBrandId must be
            // set in code before a new brand is inserted.
            this.HasKey(t => t.carBrandId);
        }
    }
}
