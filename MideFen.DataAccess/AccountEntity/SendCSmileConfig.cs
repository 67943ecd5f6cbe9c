/*
 * Maps SendCSmile onto the SendCSmile table. Each row is a document keyed by send_csmile_code,
 * with a customer, a task type, an invoice count, amount totals, dates, audit fields and a send
 * status with its error message. Each document is tied to exactly one customer through cus_id.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class SendCSmileConfig : EntityTypeConfiguration<SendCSmile>
    {
        public SendCSmileConfig() {

            this.ToTable("SendCSmile");
            this.Property(t => t.SendCSmileCode).HasColumnName("send_csmile_code");
            this.Property(t => t.CusId).HasColumnName("cus_id");
            this.Property(t => t.TaskTypeId).HasColumnName("task_type_id");
            this.Property(t => t.TotalInvoice).HasColumnName("total_invoice");
            this.Property(t => t.TotalAmount).HasColumnName("total_amount");
            this.Property(t => t.TotalAdjust).HasColumnName("total_adjust");
            this.Property(t => t.SumTotalAmount).HasColumnName("sum_total_amount");
            this.Property(t => t.TotalOther).HasColumnName("total_other");
            this.Property(t => t.DocDate).HasColumnName("doc_date");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            // send_status and send_error_message sit next to each other so that a failed send can
            // keep its message on the same row.
            this.Property(t => t.SendStatus).HasColumnName("send_status");
            this.Property(t => t.SendErrorMessage).HasColumnName("send_error_message");


            // The relationship is required: CusId must reference an existing customer row.
            // WithMany() with no argument gives the customer no collection back to these
            // documents.
            this.HasRequired(t => t.Customer)
             .WithMany()
             .HasForeignKey(f => f.CusId);

            // SendCSmileCode is the only key, so every code must be unique in the table.
            this.HasKey(t => t.SendCSmileCode);

        }
    }
}
