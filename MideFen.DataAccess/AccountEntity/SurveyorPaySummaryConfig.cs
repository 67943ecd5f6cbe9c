/*
 * Maps SurveyorPaySummary onto the SurveyorPaySummary table, giving each property its column name.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class SurveyorPaySummaryConfig : EntityTypeConfiguration<SurveyorPaySummary>
    {
        public SurveyorPaySummaryConfig() {

            this.ToTable("SurveyorPaySummary");
            this.Property(t => t.PayGroupId).HasColumnName("paygroup_id");
            // PayDate and InvoiceCount are non-nullable, so the columns they read from must not
            // contain nulls, or materializing a row fails.
            this.Property(t => t.PayDate).HasColumnName("paydate");
            this.Property(t => t.SurveyorID).HasColumnName("surveyor_id");
            this.Property(t => t.SurveyorName).HasColumnName("surveyor_name");
            this.Property(t => t.BankId).HasColumnName("bank_id");
            this.Property(t => t.BookBankId).HasColumnName("bookbank_id");
            this.Property(t => t.SurveyorType).HasColumnName("Surveyor_type");
            this.Property(t => t.ClaimType).HasColumnName("claim_type");
            this.Property(t => t.InvoiceCount).HasColumnName("invoiceCount");
            this.Property(t => t.Total).HasColumnName("total");
            this.Property(t => t.Bonus).HasColumnName("bonus");
            this.Property(t => t.EmpCode).HasColumnName("emp_code");

            
            // paygroup_id alone is the key, so within one context EF resolves rows that share a
            // pay group id to a single tracked object. Each summary row needs its own id to be
            // read as a separate object.
            this.HasKey(t=>t.PayGroupId);
        }
    }
}
