/*
 * Tells Entity Framework how Aumphur is stored: its table, the column for each property, the
 * amphur code as key, and the one-to-many link to its districts.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Maps Aumphur; like District.ampurID, the parent code column is named with _ID.
    /// </summary>
    public class AumphurConfig : EntityTypeConfiguration<Aumphur>
    {
        public AumphurConfig()
        {
            this.ToTable("Aumphur");
            this.Property(t => t.aumphurCode).HasColumnName("AMPHUR_CODE");
            this.Property(t => t.aumphurName).HasColumnName("AMPHUR_NAME");
            this.Property(t => t.postCode).HasColumnName("POSTCODE");
            // provinceCode is stored in PROVINCE_ID; ProvinceConfig uses this same property as the
            // foreign key of Province.Aumphur.
            this.Property(t => t.provinceCode).HasColumnName("PROVINCE_ID");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            // The code alone identifies a row, so no two amphur rows can share a code.
            this.HasKey(t => t.aumphurCode);

            // District.ampurID holds the amphur code.
            this.HasMany(t => t.District)
                .WithRequired()
                .HasForeignKey(f => f.ampurID);
        }
    }
}
