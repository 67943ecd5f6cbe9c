/*
 * Maps District to the District table, keyed by DISTRICT_CODE.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class DistrictConfig : EntityTypeConfiguration<District>
    {
        public DistrictConfig()
        {
            this.ToTable("District");
            // These three columns use upper-case names while the audit columns use lower-case, so
            // each string must match its own column exactly.
            this.Property(t => t.districtCode).HasColumnName("DISTRICT_CODE");
            this.Property(t => t.districtName).HasColumnName("DISTRICT_NAME");
            this.Property(t => t.ampurID).HasColumnName("AMPHUR_ID");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.HasKey(T => T.districtCode);
        }
    }
}
