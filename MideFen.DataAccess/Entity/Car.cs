/*
 * Defines the Car entity and its Entity Framework fluent mapping. CarConfig maps the entity to the
 * Car table and gives every scalar property a snake_case column name. It makes carId a database
 * identity key. It links each car to a province through carRegisProvinceCode, to an optional
 * colour, and to a required model and type.
 */
using System.Data.Entity.Spatial;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Car
    {
        public int carId { get; set; }
        public string accId { get; set; }
        public string carRegis { get; set; }
        public string carRegisImg { get; set; }
        public string carModelId { get; set; }
        public string carRegisProvinceCode { get; set; }
        public int carTypeID { get; set; }
        public int? carColorId { get; set; }
        public string carRegisBookImg { get; set; }
        public int carYear { get; set; }
        public string carEngine { get; set; }
        public string carChassis { get; set; }
        public int? carMile { get; set; }
        public int? ownerId { get; set; }
        public string insurerId { get; set; }
        public System.DateTime? createDate { get; set; }
        public System.DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        public virtual Province carRegisProvince { get; set; }
        public virtual CarColor CarColor { get; set; }
        public virtual CarType CarType { get; set; }
        public virtual CarModel CarModel { get; set; }
    }

    public class CarConfig : EntityTypeConfiguration<Car>
    {
        public CarConfig()
        {
            this.ToTable("Car");

            // The database assigns carId on insert, so any value set before saving is not sent,
            // and Entity Framework reads the generated value back.
            this.Property(t => t.carId).HasColumnName("car_id").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            this.Property(t => t.accId).HasColumnName("acc_id");
            this.Property(t => t.carRegis).HasColumnName("car_regis");
            this.Property(t => t.carModelId).HasColumnName("car_model_id");
            this.Property(t => t.carTypeID).HasColumnName("car_type_id");
            this.Property(t => t.carColorId).HasColumnName("car_color_id");
            this.Property(t => t.carRegisImg).HasColumnName("car_regis_img");
            // Column names are matched exactly as written, so this string must stay identical to
            // the column in the database.
            this.Property(t => t.carRegisProvinceCode).HasColumnName("car_regis_provice");
            this.Property(t => t.carRegisBookImg).HasColumnName("car_regis_book_img");
            this.Property(t => t.carYear).HasColumnName("car_year");
            this.Property(t => t.carEngine).HasColumnName("car_engine");
            this.Property(t => t.carChassis).HasColumnName("car_chassis");
            this.Property(t => t.carMile).HasColumnName("car_mile");
            this.Property(t => t.insurerId).HasColumnName("insurer_Id");
            this.Property(t => t.ownerId).HasColumnName("owner_id");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            this.HasKey(t => t.carId);

            // carRegisProvinceCode is a nullable string, so a car with no province code saves with
            // no province link.
            this.HasOptional(t => t.carRegisProvince).WithMany().HasForeignKey(t => t.carRegisProvinceCode);
            // Unlike the province link, the colour, model and type relationships here name no
            // foreign key property. WithMany() without arguments means the other side exposes no
            // collection of cars.
            this.HasOptional(t => t.CarColor).WithMany();
            // Required means the model and type references cannot be absent when a car is saved.
            this.HasRequired(t => t.CarModel).WithMany();
            this.HasRequired(t => t.CarType).WithMany();
        }
    }
}
