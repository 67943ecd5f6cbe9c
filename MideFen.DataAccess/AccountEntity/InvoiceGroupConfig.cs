/*
 * Maps InvoiceGroup to the InvoiceGroup table, keyed by the string InvoiceGroupId. It ties each
 * group to a required customer and collects the invoices whose InvoiceGroup_id points to it.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class InvoiceGroupConfig : EntityTypeConfiguration<InvoiceGroup>
    {
        public InvoiceGroupConfig()
        {
            this.ToTable("InvoiceGroup");

            this.Property(t => t.InvoiceGroupId).HasColumnName("InvoiceGroup_id");
            this.Property(t => t.cusId).HasColumnName("cus_id");
            // Lower-case property names here map to PascalCase columns, the reverse of most other
            // configs.
            this.Property(t => t.createDate).HasColumnName("CreateDate");
            this.Property(t => t.createBy).HasColumnName("CreateBy");
            this.Property(t => t.updateDate).HasColumnName("UpdateDate");
            this.Property(t => t.updateBy).HasColumnName("UpdateBy");
            this.Property(t => t.InvoiceGroupNote).HasColumnName("InvoiceGroup_note");
            this.Property(t => t.InvoiceType).HasColumnName("InvoiceType");
            this.Property(t => t.SendCSmileCode).HasColumnName("send_csmile_code");
            this.HasKey(t => t.InvoiceGroupId);

            // Required customer link; WithMany() gives Customer no back-collection.
            this.HasRequired(t => t.Customer).WithMany().HasForeignKey(f => f.cusId);
            // WithOptional lets an invoice belong to no group; the key is the InvoiceGroup_id
            // column that InvoiceConfig maps on Invoice.
            this.HasMany(t => t.Invoice).WithOptional().HasForeignKey(m => m.InvoiceGroupId);

        }
    }
}
