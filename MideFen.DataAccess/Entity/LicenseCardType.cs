/*
 * Describes a license card type lookup row with a name, an English name, an active flag, a sort
 * value and audit stamps. It maps the row to the LicenseCardType table keyed by LicenseCardTypeId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class LicenseCardType
    {
        /// <summary>
        /// A single integer key, which EF's convention treats as a database-generated identity, so
        /// the value is assigned on insert.
        /// </summary>
        public int LicenseCardTypeId { get; set; }
        public string LicenseCardTypeName { get; set; }
        public string LicenseCardTypeNameEn { get; set; }

        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }

    }


    public class LicenseCardTypeConfig : EntityTypeConfiguration<LicenseCardType>
    {
        public LicenseCardTypeConfig()
            : base()
        {
            this.ToTable("LicenseCardType");

            this.Property(t => t.LicenseCardTypeId).HasColumnName("license_card_type_id");
            this.Property(t => t.LicenseCardTypeName).HasColumnName("license_card_type_name");
            this.Property(t => t.LicenseCardTypeNameEn).HasColumnName("license_card_type_name_en");
            
            // These columns follow the same isActive, sort and create_/update_ naming as the other
            // lookup tables, even though the properties here are PascalCase.
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");

            this.HasKey(p => p.LicenseCardTypeId);
        }
    }
}
