/*
 * Describes one inspection task and maps it to the Inspection table. Each task holds an insurer,
 * two reference fields, two sets of policy number and start/end dates, policy contact details and
 * audit stamps. The string taskId is the key, and the insurer link is optional through ispInsId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Inspection
    {               
        /// <summary>
        /// Primary key. Because it is a string, the database does not generate it, so it must be
        /// set before the row is added.
        /// </summary>
        public string taskId { get; set; }
        /// <summary>
        /// Virtual so EF can lazy-load the Insurer from ispInsId when proxies are enabled; it stays
        /// null when ispInsId is null.
        /// </summary>
        public virtual Insurer ispInsurer { get; set; }
        /// <summary>
        /// Foreign key to Insurer.InsID; a null value means no insurer is linked.
        /// </summary>
        public string ispInsId { get; set; }
        public string ispRef1 { get; set; }
        public string ispRef2 { get; set; }

        public string ispVPolicyNo { get; set; }
        public DateTime? ispVPolicyStartDate { get; set; }
        public DateTime? ispVPolicyEndDate { get; set; }

        public string ispCPolicyNo { get; set; }
        public DateTime? ispCPolicyStartDate { get; set; }
        public DateTime? ispCPolicyEndDate { get; set; }

        public string ispPolicyType { get; set; }
        public string ispPolicyStatus { get; set; }
        public string ispPolicyPerson { get; set; }
        public string ispPolicyTel { get; set; }

        /// <summary>
        /// Audit stamps; nothing in this mapping fills them, so they must be set by whatever saves
        /// the row.
        /// </summary>
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }      
    }

    public class InspectionConfig : EntityTypeConfiguration<Inspection>
    {
        public InspectionConfig()
            : base()
        {
            this.ToTable("Inspection");

            this.Property(t => t.taskId).HasColumnName("task_id");            
            this.Property(t => t.ispInsId).HasColumnName("isp_ins_id");
            this.Property(t => t.ispRef1).HasColumnName("isp_ref1");
            this.Property(t => t.ispRef2).HasColumnName("isp_ref2");
            this.Property(t => t.ispVPolicyNo).HasColumnName("isp_vPolicy_no");
            this.Property(t => t.ispVPolicyStartDate).HasColumnName("isp_vPolicy_startdate");
            this.Property(t => t.ispVPolicyEndDate).HasColumnName("isp_vPolicy_enddate");
            this.Property(t => t.ispCPolicyNo).HasColumnName("isp_cPolicy_no");
            this.Property(t => t.ispCPolicyStartDate).HasColumnName("isp_cPolicy_startdate");
            this.Property(t => t.ispCPolicyEndDate).HasColumnName("isp_cPolicy_enddate");
            this.Property(t => t.ispPolicyType).HasColumnName("isp_policy_type");
            this.Property(t => t.ispPolicyStatus).HasColumnName("isp_policy_status");
            this.Property(t => t.ispPolicyPerson).HasColumnName("isp_policy_person");
            this.Property(t => t.ispPolicyTel).HasColumnName("isp_policy_tel");
        
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");


            this.HasKey(p => p.taskId);

            // WithMany() with no argument means Insurer has no collection of inspections, so the
            // link can only be navigated from the Inspection side.
            HasOptional(f => f.ispInsurer).WithMany().HasForeignKey(f => f.ispInsId);
        }
    }

}
