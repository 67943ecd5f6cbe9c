/*
 * Represents a policy row holding two numbered parts, marked by the v and c prefixes, each with
 * its own policy number and start and end dates. It also carries a type, a status, a note and
 * audit columns, all mapped to the Policy table. Every date is nullable, so a row can carry dates
 * for only one of the two parts.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Policy
    {
        /// <summary>
        /// A single int key, so EF6 treats it as an identity by convention and the database assigns
        /// it on insert.
        /// </summary>
        public int policyId { get; set; }
        /// <summary>
        /// A plain int column with no relationship configured; because it is not nullable, it is
        /// stored as 0 when unset.
        /// </summary>
        public int insuredCode { get; set; }
        public string vPolicyNo { get; set; }
        public string cPolicyNo { get; set; }
        /// <summary>
        /// Start and end dates are independent columns; nothing here checks that a start comes
        /// before its end.
        /// </summary>
        public Nullable<DateTime> vStartDt { get; set; }
        public Nullable<DateTime> vEndDt { get; set; }
        public Nullable<DateTime> cStartDt { get; set; }
        public Nullable<DateTime> cEndDt { get; set; }
        /// <summary>
        /// Type and status are free strings with no length limit or allowed set in the model.
        /// </summary>
        public string policyType { get; set; }
        public string policyStatus { get; set; }
        public string policyNote { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
    public class PolicyConfig : EntityTypeConfiguration<Policy>
    {
        public PolicyConfig()
        {
            //table name on database
            ToTable("Policy");

            //highlight Primary key
            HasKey(t => t.policyId);
            Property(t => t.policyId)
                .HasColumnName("policy_id");
            Property(t => t.insuredCode)
                .HasColumnName("insured_code");
            Property(t => t.vPolicyNo)
                .HasColumnName("v_policy_no");
            Property(t => t.cPolicyNo)
                .HasColumnName("c_policy_no");
            Property(t => t.vStartDt)
                .HasColumnName("v_start_dt");
            Property(t => t.vEndDt)
                .HasColumnName("v_end_dt");
            Property(t => t.cStartDt)
            .HasColumnName("c_start_dt");
            Property(t => t.cEndDt)
                .HasColumnName("c_end_dt");
            Property(t => t.policyType)
                .HasColumnName("policy_type");
            Property(t => t.policyStatus)
                .HasColumnName("policy_status");
            Property(t => t.policyNote)
                .HasColumnName("policy_note");

            Property(t => t.createDate)
                   .HasColumnName("create_date");
            Property(t => t.updateDate)
                    .HasColumnName("update_date");
            Property(t => t.createBy)
                   .HasColumnName("create_by");
            Property(t => t.updateBy)
                    .HasColumnName("update_by");
        }
    }

}
