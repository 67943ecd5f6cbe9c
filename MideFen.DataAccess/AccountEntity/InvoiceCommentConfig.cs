/*
 * Maps InvoiceComment to the InvoiceComment table with snake_case columns, keyed by CommentId. It
 * sets the link to the account but not the link to the invoice, which InvoiceConfig sets from the
 * invoice side.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class InvoiceCommentConfig : EntityTypeConfiguration<InvoiceComment>
    {
        public InvoiceCommentConfig()
        {
            this.ToTable("InvoiceComment");
            this.Property(t => t.CommentId).HasColumnName("comment_id");
            this.Property(t => t.InvoiceId).HasColumnName("invoice_id");
            this.Property(t => t.CommentDesc).HasColumnName("comment_desc");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.AccId).HasColumnName("acc_id");
            // WithMany() with no argument gives eAccountProfile no back-collection, so comments
            // are reached only from the comment side or through Invoice.InvoiceComments.
            this.HasRequired(t => t.Account).WithMany().HasForeignKey(f => f.AccId);
            this.HasKey(t => t.CommentId);

        }
    }
}
