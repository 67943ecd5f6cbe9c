/*
 * Defines eRunning, a numbering setting, and maps it to the eRunning table keyed by ID. Each row
 * has a type, a format, the current counter RunningNo, a prefix, a year flag, a digit length and
 * audit fields. Nothing in these classes formats numbers; the fields only store settings.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class eRunning
    {
        public int ID { get; set; }
        public int Running_type { get; set; }
        public string  Running_format { get; set; }
        public int  RunningNo { get; set; }
        public string  Prefix { get; set; }
        public bool isYear { get; set; }
        /// <summary>
        /// LengthNumber and RunningNo are non-nullable ints, so a row created without them holds 0.
        /// </summary>
        public int LengthNumber { get; set; }
        public bool isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }


    public class RunningConfig : EntityTypeConfiguration<eRunning>
    {


        public RunningConfig()
        {

            // Most column names match the property names, so these calls only state the mapping
            // outright. The audit fields below are the only ones actually renamed.
            this.Property(t => t.ID).HasColumnName("ID");
            this.Property(t => t.Running_type).HasColumnName("Running_type");
            this.Property(t => t.Running_format).HasColumnName("Running_format");
            this.Property(t => t.RunningNo).HasColumnName("RunningNo");
            this.Property(t => t.Prefix).HasColumnName("Prefix");
            this.Property(t => t.isYear).HasColumnName("isYear");
            this.Property(t => t.LengthNumber).HasColumnName("LengthNumber");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            this.HasKey(t => t.ID);
            // ToTable comes last here, but within a configuration constructor the order does not
            // matter, because EF applies every setting when it builds the model.
            this.ToTable("eRunning");
        }
    }
}
