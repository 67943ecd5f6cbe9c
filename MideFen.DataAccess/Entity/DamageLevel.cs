/*
 * Defines the DamageLevel lookup entity, keyed by a string code with a description, sort order and
 * active flag, and maps it to the DamageLevel table with snake_case columns.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class DamageLevel
    {
        /// <summary>
        /// CarDamageConfig makes this code the required target of CarDamage.DamageLevelCode.
        /// </summary>
        public string DamageLevelCode { get; set; }
        public string DamageLevelDescription { get; set; }
        public int Sort { get; set; }
        public bool IsActive { get; set; }
        public System.DateTime? CreateDate { get; set; }
        public System.DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
    }

    public class DamageLevelConfig : EntityTypeConfiguration<DamageLevel>
    {
        public DamageLevelConfig()
        {
            this.ToTable("DamageLevel");
            this.Property(t => t.DamageLevelCode).HasColumnName("damage_level_code");
            this.Property(t => t.DamageLevelDescription).HasColumnName("damage_level_description");
            this.Property(t => t.Sort).HasColumnName("sort");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");

            // A string key is not generated by the database, so each new level needs its code set
            // before insert.
            this.HasKey(t => t.DamageLevelCode);
        }
    }
}
