/*
 * Describes an insurer with names, contact, display and audit fields, and maps it to the Insurer
 * table keyed by the string InsID. The configuration ties in four related entities. Third-party
 * API entries and the rate group are optional links, while department configs and departments must
 * each belong to an insurer. Length limits are set on the two names and the logo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Insurer
    {
        public string InsID { get; set; }
        public string InsName { get; set; }
        public string InsName_en { get; set; }
        public string InsTel { get; set; }
        public bool isContact { get; set; }
        public string description { get; set; }
        public string logo { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
        public int InsType { get; set; }

        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        /// <summary>
        /// Virtual collections, so EF can lazy-load them on first access when proxies are enabled.
        /// </summary>
        public virtual ICollection<apiThirdpaty> apiThirdparty { get; set; }
        public virtual ICollection<InsurerDepConfig> InsurerDepConfig { get; set; }
        public virtual ICollection<InsurerDepartment> InsurerDepartments { get; set; }

        /// <summary>
        /// Plain nullable columns; no relationship is configured for either of them here.
        /// </summary>
        public int? BribeFenInsurerID { get; set; }
        public int? RunningId { get; set; }

        public virtual InsurerRateGroup InsurerRateGroup { get; set; }
        /// <summary>
        /// Foreign key for InsurerRateGroup; null leaves the insurer without a rate group.
        /// </summary>
        public int? InsurerRateGroupId { get; set; }

        public string CallCenter { get; set; }
        public string Email { get; set; }

    }


    public class InsurerConfig : EntityTypeConfiguration<Insurer>
    {
        public InsurerConfig()
            : base()
        {



            this.ToTable("Insurer");

            this.Property(t => t.InsID).HasColumnName("Ins_id");
            // HasMaxLength makes EF validation reject names over 150 characters on SaveChanges. It
            // also sizes the column when EF creates the schema.
            this.Property(t => t.InsName).HasColumnName("Ins_name").HasMaxLength(150);
            this.Property(t => t.InsName_en).HasColumnName("Ins_name_en").HasMaxLength(150);
            this.Property(t => t.InsType).HasColumnName("Ins_type");
            this.Property(t => t.InsTel).HasColumnName("Ins_tel");
            this.Property(t => t.isContact).HasColumnName("isContact");
            this.Property(t => t.description).HasColumnName("description");
            this.Property(t => t.logo).HasColumnName("logo").HasMaxLength(250);
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            this.Property(t => t.BribeFenInsurerID).HasColumnName("bribefen_insurer_id");
            this.Property(t => t.RunningId).HasColumnName("running_id");
            this.Property(t => t.CallCenter).HasColumnName("call_center");
            this.Property(t => t.Email).HasColumnName("email");

            this.Property(t => t.InsurerRateGroupId).HasColumnName("insurer_rate_group_id");

            this.HasKey(p => p.InsID);

            // Optional: an apiThirdpaty row may have a null InsID and exist without an insurer.
            HasMany(t => t.apiThirdparty)
            .WithOptional()
            .HasForeignKey(f => f.InsID);

            // Required: each InsurerDepConfig row must carry the insId of an existing insurer.
            // That insId is also one part of InsurerDepConfig's composite key.
            HasMany(t => t.InsurerDepConfig)
            .WithRequired()
            .HasForeignKey(f => f.insId);


            // Departments follow the same required rule, joined on their InsId property.
            HasMany(t => t.InsurerDepartments)
            .WithRequired()
            .HasForeignKey(f => f.InsId);

            HasOptional(t => t.InsurerRateGroup)
                .WithMany()
                .HasForeignKey(f => f.InsurerRateGroupId);

        }
    }
}
