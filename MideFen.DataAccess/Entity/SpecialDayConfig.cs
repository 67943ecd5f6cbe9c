/*
 * Maps SpecialDay to the SpecialDay table with snake_case columns and SpecialDayID as the key.
 * ConfigID is mapped as a plain column, with no relationship declared.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SpecialDayConfig : EntityTypeConfiguration<SpecialDay>
    {
        public SpecialDayConfig()
        {
            this.ToTable("SpecialDay");
            this.Property(t => t.SpecialDayID).HasColumnName("special_day_id");
            this.Property(t => t.SpecialDayCode).HasColumnName("special_day_code");
            this.Property(t => t.SpecialDayPrice).HasColumnName("special_day_price");
            this.Property(t => t.SpecialDayType).HasColumnName("special_day_type");
            this.Property(t => t.ConfigID).HasColumnName("config_id");
            // By EF convention a single int key is an identity column, so the database supplies
            // SpecialDayID on insert.
            this.HasKey(t => t.SpecialDayID);
        }
    }
}
