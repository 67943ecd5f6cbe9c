/*
 * Maps Invoice to the Invoice table, column by column, and declares its relationships. Invoice is
 * the hub of this model: its string InvoiceId is the key that InvoiceDetail, ProcessLog and
 * InvoiceComment rows point to. Its InvoiceGroupId and PayGroupId are the foreign keys that
 * InvoiceGroupConfig and PayGroupConfig use for their Invoice collections. Because those two links
 * are declared from the group side, changing the column names here also changes which rows those
 * groups load.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.AccountEntity
{
    public class InvoiceConfig : EntityTypeConfiguration<Invoice>
    {
        public InvoiceConfig()
        {
            this.ToTable("Invoice");
            // The column is "InvoiceID", in the same casing InvoiceDetailConfig uses for its own
            // InvoiceId column.
            this.Property(t => t.InvoiceId).HasColumnName("InvoiceID");
            this.Property(t => t.TaskId).HasColumnName("task_id");
            this.Property(t => t.TaskTypeId).HasColumnName("task_type_id");
            this.Property(t => t.CusId).HasColumnName("cus_id");
            this.Property(t => t.ProcessId).HasColumnName("process_id");
            this.Property(t => t.RefInsurerClaim).HasColumnName("ref_insurer_claim");
            this.Property(t => t.SurveyDate).HasColumnName("survey_date");
            this.Property(t => t.SurveyorId).HasColumnName("surveyor_id");
            this.Property(t => t.SurveyorName).HasColumnName("surveyor_name");
            this.Property(t => t.SurveyPlace).HasColumnName("survey_place");
            this.Property(t => t.PolicyId).HasColumnName("policy_id");
            this.Property(t => t.PolicyEnddate).HasColumnName("policy_enddate");
            this.Property(t => t.PolicyOwner).HasColumnName("policy_owner");
            this.Property(t => t.PolicyCarname).HasColumnName("policy_carname");
            this.Property(t => t.PolicyCarRegis).HasColumnName("policy_car_regis");
            this.Property(t => t.SurveyTotalPrice).HasColumnName("survey_total_price");
            this.Property(t => t.InsurerTotalPrice).HasColumnName("insurer_total_price");
            this.Property(t => t.InsurerTaxPercent).HasColumnName("insurer_tax_percent");
            this.Property(t => t.InsurerTaxPrice).HasColumnName("insurer_tax_price");
            this.Property(t => t.InsurerAmount).HasColumnName("insurer_amount");
            this.Property(t => t.CustomerPay).HasColumnName("customer_pay");
            this.Property(t => t.IsPaySurveyor).HasColumnName("isPaySurveyor");
            // This property and PayGroup_id below are not related here; InvoiceGroupConfig and
            // PayGroupConfig use them as foreign keys, with WithOptional, so either may be null.
            this.Property(t => t.InvoiceGroupId).HasColumnName("InvoiceGroup_id");
            this.Property(t => t.BillingId).HasColumnName("Billing_id");
            this.Property(t => t.PayGroupId).HasColumnName("PayGroup_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.InvoiceNote).HasColumnName("invoice_note");
            this.Property(t => t.InvoiceProveId).HasColumnName("invoice_prove_id");
            // The csmile columns hold a code, an update time and an error message for each
            // invoice; the send code columns below are separate values.
            this.Property(t => t.CSmileCode).HasColumnName("csmile_code");
            this.Property(t => t.CSmileUpdateDate).HasColumnName("csmile_update_date");
            this.Property(t => t.InvoicePrinceDate).HasColumnName("invoice_prince_date");
            this.Property(t => t.IsReceiveDocument).HasColumnName("IsReceiveDocument");
            this.Property(t => t.ReceiveDocumentUpdateDate).HasColumnName("ReceiveDocumentUpdateDate");
            this.Property(t => t.CSmileErrorMessage).HasColumnName("csmile_error_message");
            this.Property(t => t.ApproveDate).HasColumnName("approve_date");
            // InvoiceGroup also has a send_csmile_code column, so a send code can be stored on the
            // group and on each invoice.
            this.Property(t => t.SendCSmileCode).HasColumnName("send_csmile_code");
            this.Property(t => t.SendCSmileCodeAdjust).HasColumnName("send_csmile_code_adjust");
            // A string key, so every child table that points at an invoice must use a string
            // InvoiceId column to match.
            this.HasKey(t => t.InvoiceId);
            // Customer and ProcessStatus are required links through CusId and ProcessId, and
            // WithMany() leaves no back-collection on either target.
            this.HasRequired(t => t.Customer).WithMany().HasForeignKey(f => f.CusId);
            this.HasRequired(t => t.ProcessStatus).WithMany().HasForeignKey(f => f.ProcessId);
            
            // WithOptional means a detail row's InvoiceId may be null; deleting or re-keying an
            // invoice affects every row these three collections load.
            this.HasMany(t => t.InvoiceDetail).WithOptional().HasForeignKey(m => m.InvoiceId);
            // The ProcessLog side uses a lower-case invoiceId property as its key, and the name
            // must match exactly.
            this.HasMany(t => t.ProcessLog).WithOptional().HasForeignKey(m => m.invoiceId);
            this.HasMany(t => t.InvoiceComments).WithOptional().HasForeignKey(m => m.InvoiceId);
        }
    }
}
