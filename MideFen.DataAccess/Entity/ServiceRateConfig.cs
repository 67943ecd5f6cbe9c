/*
 * Maps ServiceRate to the ServiceRate table and declares four required many-to-one links: one to
 * PriceRateConfig through ConfigId, and one each to Province, Aumphur and District through their
 * string codes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class ServiceRateConfig : EntityTypeConfiguration<ServiceRate>
    {
        public ServiceRateConfig()
        {
            this.ToTable("ServiceRate");

            this.Property(t => t.ID).HasColumnName("ID");
            this.Property(t => t.ProvinceCode).HasColumnName("province_code");
            this.Property(t => t.AmphurCode).HasColumnName("amphur_code");
            this.Property(t => t.DistrictCode).HasColumnName("district_code");
            this.Property(t => t.InsurerRate).HasColumnName("insurer_rate");
            this.Property(t => t.SurveyorRate).HasColumnName("surveyor_rate");
            this.Property(t => t.ConfigId).HasColumnName("config_id");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            // By EF convention a single int key is an identity column, so the database assigns ID
            // on insert.
            this.HasKey(t => t.ID);
            // Calling WithMany() with no argument leaves PriceRateConfig without a collection of
            // rates. Because the link is required, EF's cascade-delete convention applies, so
            // deleting a config can also delete the rates that point to it.
            this.HasRequired(t => t.PriceRateConfig).WithMany().HasForeignKey(f => f.ConfigId);

            // Required links make ProvinceCode, AmphurCode and DistrictCode mandatory in the
            // model, and each code has to match the key of an existing Province, Aumphur or
            // District.
            this.HasRequired(t => t.Province).WithMany().HasForeignKey(f => f.ProvinceCode);
            this.HasRequired(t => t.Aumphur).WithMany().HasForeignKey(f => f.AmphurCode);
            this.HasRequired(t => t.District).WithMany().HasForeignKey(f => f.DistrictCode);
        }
    }
}
