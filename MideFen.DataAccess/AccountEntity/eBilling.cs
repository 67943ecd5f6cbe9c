/*
 * Defines a billing record that gathers invoices for one customer and maps it to the Billing
 * table. BillingConfig sets the column names, makes BillingId the key, and wires two
 * relationships: each billing needs a customer through CusId, and each invoice may point to one
 * billing through its own BillingId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class eBilling
    {
        public string BillingId { get; set; }
        public string BillingCsmileNote { get; set; }
        public DateTime? BillingDate { get; set; }
        public string CusId { get; set; }
        public virtual Customer Customer { get; set; }
        public double? Amount { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateBy { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string UpdateBy { get; set; }
        public string BillingNote { get; set; }
        /// <summary>
        /// Filled from the invoices whose BillingId equals this BillingId; being virtual, it can be
        /// loaded lazily.
        /// </summary>
        public virtual List<Invoice> Invoice { get; set; }
        public DateTime? BillingReceiveDate { get; set; }
    }

    public class BillingConfig : EntityTypeConfiguration<eBilling>
    {
        public BillingConfig()
        {
            ToTable("Billing");
            Property(t => t.BillingId).HasColumnName("Billing_id");
            Property(t => t.BillingCsmileNote).HasColumnName("Billing_csmile_note");
            Property(t => t.BillingDate).HasColumnName("Billing_date");
            Property(t => t.BillingReceiveDate).HasColumnName("Billing_receive_date");
            Property(t => t.CusId).HasColumnName("cus_id");
            Property(t => t.Amount).HasColumnName("amount");
            Property(t => t.CreateDate).HasColumnName("CreateDate");
            Property(t => t.CreateBy).HasColumnName("CreateBy");
            Property(t => t.UpdateDate).HasColumnName("UpdateDate");
            Property(t => t.UpdateBy).HasColumnName("UpdateBy");
            Property(t => t.BillingNote).HasColumnName("Billing_note");

            HasKey(t => t.BillingId);

            // WithMany has no argument, so Customer keeps no collection of its billings; the link
            // is navigable only from this side.
            HasRequired(t => t.Customer).WithMany().HasForeignKey(f => f.CusId);
            // WithOptional lets an invoice keep a null BillingId, so an invoice need not belong to
            // any billing.
            HasMany(t => t.Invoice).WithOptional().HasForeignKey(m => m.BillingId);
        }


    }

}
