/*
 * Maps partner rows to tbmtpartner, with PartnerConfig naming each column and setting PartnerId as
 * the key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class Partner
    {
        /// <summary>
        /// As a single int key, it is treated as store-generated on insert by Entity Framework
        /// convention.
        /// </summary>
        public int PartnerId { get; set; }
        public string PartnerNameE { get; set; }
        public string PartnerNameT { get; set; }
        public string BranchNameT { get; set; }
        public int InsureId { get; set; }
        public int status { get; set; }
    }

    public class PartnerConfig : EntityTypeConfiguration<Partner>
    {
        public PartnerConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbmtpartner");
            this.Property(t => t.PartnerId).HasColumnName("PartnerID");
            this.Property(t => t.PartnerNameE).HasColumnName("PartnerNameE");
            this.Property(t => t.PartnerNameT).HasColumnName("PartnerNameT");
            this.Property(t => t.BranchNameT).HasColumnName("BranchNameT");
            // InsureId is stored in the Mapcode column, so LINQ queries use InsureId while the
            // generated SQL refers to Mapcode.
            this.Property(t => t.InsureId).HasColumnName("Mapcode");
            this.Property(t => t.status).HasColumnName("status");

            // Primary Key
            this.HasKey(t => t.PartnerId);
        }
    } 
}
