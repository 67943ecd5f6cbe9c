using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Maps Province with the upper-case code columns of the region tables (see GeographyConfig,
    /// DistrictConfig); ProvinceTitle, isAddress and isCarRegis keep their property names.
    /// </summary>
    public class ProvinceConfig : EntityTypeConfiguration<Province>
    {
        public ProvinceConfig()
        {
            this.ToTable("Province");
            this.Property(t => t.provinceCode).HasColumnName("PROVINCE_CODE");
            this.Property(t => t.provinceName).HasColumnName("PROVINCE_NAME");
            this.Property(t => t.geoID).HasColumnName("GEO_ID");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.HasKey(t => t.provinceCode);

            // Each amphur row holds its province code.
            this.HasMany(t => t.Aumphur)
                .WithRequired()
                .HasForeignKey(f => f.provinceCode);
        }
    }
}
