/*
 * Describes a report row of task counts and amounts, with an Entity Framework 6 fluent
 * configuration that binds each property to a column of the same name. The configuration also
 * sends this type's insert, update and delete through stored procedures.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class InsCountTaskReport
    { 
        public int InsPreStartDateCount
        {
            get;
            set;
        }
        public int InsCurCount
        {
            get;
            set;
        }
        public int ApproveCurCount { get; set; }
        public int InsCancelCount { get; set; }
        public int ApproveCurGrpCount { get; set; }
        public string PROVINCE_NAME { get; set; }
        public string amphur_name { get; set; }
        /// <summary>
        /// The int counts have no null form, so their result columns must never come back NULL or
        /// materialization throws; only the two doubles below accept NULL.
        /// </summary>
        public int CarAmount { get; set; }
        public double? Surveyor_rate { get; set; }
        public double? SumAmount { get; set; }
    }

    public class InsCountTaskReportConfig : EntityTypeConfiguration<InsCountTaskReport>
    {
        public InsCountTaskReportConfig()
        {
            // EF6 then routes insert, update and delete for this type through stored procedures
            // instead of generated SQL; queries are unaffected.
            MapToStoredProcedures();

            // The explicit names pin the column even if a property is later renamed, so change the
            // string only when the database column itself changes.
            Property(t => t.InsPreStartDateCount).HasColumnName("InsPreStartDateCount");
            Property(t => t.InsCurCount).HasColumnName("InsCurCount");
            Property(t => t.ApproveCurCount).HasColumnName("ApproveCurCount");
            Property(t => t.InsCancelCount).HasColumnName("InsCancelCount");
            Property(t => t.ApproveCurGrpCount).HasColumnName("ApproveCurGrpCount");
            Property(t => t.PROVINCE_NAME).HasColumnName("PROVINCE_NAME");
            Property(t => t.amphur_name).HasColumnName("amphur_name");
            Property(t => t.CarAmount).HasColumnName("CarAmount");
            Property(t => t.Surveyor_rate).HasColumnName("Surveyor_rate");
            Property(t => t.SumAmount).HasColumnName("SumAmount");

        }
    }
}
