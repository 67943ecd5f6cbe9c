/*
 * Holds the invoice line items and maps them to the InvoiceDetail table. Each row has a service
 * type, quantity, prices and an income or outcome tag, and links to its invoice through InvoiceId.
 * PayGroup.Bonus reads Total, ServiceTypeId and InvoiceType from these rows, so those fields shape
 * what it returns.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.AccountEntity
{
    #region Factoring
    /// <summary>
    /// Line item that InvoiceConfig collects into Invoice.InvoiceDetail through InvoiceId.
    /// </summary>
    public class InvoiceDetail
    {
        public int Id { get; set; }
        public string InvoiceId { get; set; }
        /// <summary>
        /// PayGroup.Bonus only counts rows whose ServiceTypeId is 9.
        /// </summary>
        public int ServiceTypeId { get; set; }
        public virtual ServiceType ServiceType { get; set; }
        public string ServiceDesc { get; set; }
        public int Quantity { get; set; }
        public Nullable<double> Unitprice { get; set; }
        /// <summary>
        /// Nullable; Bonus skips null totals rather than treating them as 0.
        /// </summary>
        public Nullable<double> Total { get; set; }
        /// <summary>
        /// Bonus calls Equals("outcome") on this value, so any row with ServiceTypeId 9 must have a
        /// non-null InvoiceType or Bonus throws.
        /// </summary>
        public string InvoiceType { get; set; } // income , outcome

        public Nullable<DateTime> CreateDate { get; set; }
        public string CreateBy { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string UpdateBy { get; set; }

    }
    #endregion

    public class InvoiceDetailConfig : EntityTypeConfiguration<InvoiceDetail>
    {
        public InvoiceDetailConfig()
        {
            this.ToTable("InvoiceDetail");
            // The database generates the id, so new rows leave Id at 0 and read it back after the
            // save.
            this.Property(t => t.Id).HasColumnName("id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.InvoiceId).HasColumnName("InvoiceID");
            this.Property(t => t.ServiceTypeId).HasColumnName("service_type_id");
            this.Property(t => t.ServiceDesc).HasColumnName("service_desc");
            this.Property(t => t.Quantity).HasColumnName("quantity");
            this.Property(t => t.Unitprice).HasColumnName("unitprice");
            this.Property(t => t.Total).HasColumnName("total");
            this.Property(t => t.InvoiceType).HasColumnName("invoice_type");
            // This table uses camelCase audit column names, unlike the snake_case audit columns of
            // the other tables here.
            this.Property(t => t.CreateDate).HasColumnName("createDate");
            this.Property(t => t.CreateBy).HasColumnName("createBy");
            this.Property(t => t.UpdateDate).HasColumnName("updateDate");
            this.Property(t => t.UpdateBy).HasColumnName("updateBy");
            // Required link through ServiceTypeId, with no back-collection on ServiceType.
            this.HasRequired(t => t.ServiceType).WithMany().HasForeignKey(f => f.ServiceTypeId);
            this.HasKey(t => t.Id);
        }
    }
}
