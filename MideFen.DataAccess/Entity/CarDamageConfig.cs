/*
 * Maps the CarDamage entity to the CarDamage table, naming a column for each property and keying
 * rows by CarDamageId. It also requires each damage row to point at a picture part and a damage
 * level.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CarDamageConfig : EntityTypeConfiguration<CarDamage>
    {
        public CarDamageConfig()
        {
            this.ToTable("CarDamage");
            this.Property(t => t.CarDamageId).HasColumnName("car_damage_id");
            this.Property(t => t.PicturePartId).HasColumnName("picture_part_id");
            this.Property(t => t.PicturePartText).HasColumnName("picture_part_text");
            this.Property(t => t.DamageLevelCode).HasColumnName("damage_level_code");
            // TaskId and CarPartyId are mapped only as columns, and this configuration sets up no
            // relationship for them.
            this.Property(t => t.TaskId).HasColumnName("task_id");
            this.Property(t => t.CarPartyId).HasColumnName("car_party_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");

            // navigation
            this.HasRequired(t => t.PicturePart)
                .WithMany()
                .HasForeignKey(f => f.PicturePartId);

            // DamageLevelCode joins to DamageLevel's string key of the same name, and a damage row
            // cannot be saved without it.
            this.HasRequired(t => t.DamageLevel)
               .WithMany()
               .HasForeignKey(f => f.DamageLevelCode);

            this.HasKey(t => t.CarDamageId);
        }
    }
}
