/*
 * Defines the CarColor lookup entity and its fluent mapping to the CarColor table, naming a column
 * for each property and keying rows by carColorId.
 */
using System.Data.Entity.Spatial;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CarColor
    {
        public int carColorId { get; set; }
        public string carColorName { get; set; }
        /// <summary>
        /// isActive is a plain bool, so a new colour is inactive until it is set.
        /// </summary>
        public bool isActive { get; set; }
        public int sort { get; set; }
         public System.DateTime? createDate { get; set; }
        public System.DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }

    public class CarColorConfig : EntityTypeConfiguration<CarColor>
    {
        public CarColorConfig()
        {
            this.ToTable("CarColor");
            this.Property(t => t.carColorId).HasColumnName("car_color_id");
            this.Property(t => t.carColorName).HasColumnName("car_color_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            // No generation option is set here. Under Entity Framework's convention, a single
            // integer key like this one is treated as a database identity, which Car states
            // explicitly for carId.
            this.HasKey(t => t.carColorId);
        }
    }
}
