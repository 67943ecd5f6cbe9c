/*
 * Maps the InsurerRate entity onto the InsurerRate table with Entity Framework 6 fluent
 * configuration. It sets a database-generated key, the columns, and optional links to Province and
 * Amphur through their string codes.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    public class InsurerRateConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<InsurerRate>
    {
        public InsurerRateConfig()
        {
            this.Property(t => t.InsurerRateId).HasColumnName("insurer_rate_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.InsurerRatePrice).HasColumnName("insurer_rate_price");
            // This is only a plain column. InsurerRateGroupConfig ignores its InsurerRates
            // reference, so the model holds no rate-to-group relationship, and joins must match on
            // this id directly.
            this.Property(t => t.InsurerRateGroupId).HasColumnName("insurer_rate_group_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.ProvinceCode).HasColumnName("province_code");
            this.Property(t => t.AmphurCode).HasColumnName("amphur_code");

            // Primary Key
            this.HasKey(t => t.InsurerRateId);

            // Both links are optional with no inverse collection, so a rate may carry a province
            // code, an amphur code, both or neither.
            this.HasOptional(t => t.Province)
                .WithMany()
                .HasForeignKey<string>(f => f.ProvinceCode);
            this.HasOptional(t => t.Amphur)
                .WithMany()
                .HasForeignKey<string>(f => f.AmphurCode);

            this.ToTable("InsurerRate");
        }
    }
}
