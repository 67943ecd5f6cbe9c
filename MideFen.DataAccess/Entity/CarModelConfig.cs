/*
 * Maps CarModel to the CarModel table with snake_case columns, keyed by the string car_model_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CarModelConfig : EntityTypeConfiguration<CarModel>
    {
        public CarModelConfig()
        {
            this.ToTable("CarModel");
            this.Property(t => t.carModelId).HasColumnName("car_model_id");
            this.Property(t => t.carModelName).HasColumnName("car_model_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.HasKey(T => T.carModelId);

            // CarModel has no brand key property, so EF reaches the car_brand_id column only
            // through the CarBrand navigation. To change a model's brand, assign CarBrand.
            // HasOptional allows the column to be null.
            this.HasOptional(t => t.CarBrand)
                .WithMany()
                .Map(t => t.MapKey("car_brand_id"));
        }
    }
}
