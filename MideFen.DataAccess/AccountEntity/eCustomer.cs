/*
 * Defines a customer record and maps it to the Customer table. Besides its own contact and audit
 * fields, each customer links to two company rows for regular and inspection billing, to a price
 * group, and to another customer used as its billing reference. CustomerConfig renames every
 * scalar property to a snake_case column, declares these four links as required foreign keys, and
 * makes cusId the key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
namespace MideFen.DataAccess.AccountEntity
{
    public class Customer
    {
        public string cusId { get; set; }
        public string cusName { get; set; }
        public string cusTel { get; set; }
        public string cusTaxNumber { get; set; }
        public string cusFax { get; set; }
        public string cusAddress { get; set; }
        public string cusEmail { get; set; }
        public string comId { get; set; } // the company what will paid
        public string inspectionComId { get; set; } // the company what will paid from inspection
        public bool isActive { get; set; }
        public string priceGroupId { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public string billingRefId { get; set; }


        /// <summary>
        /// Both company navigations target eCompany; they are told apart only by their foreign
        /// keys, comId and inspectionComId.
        /// </summary>
        public virtual eCompany companyRefBill { get; set; }
        public virtual eCompany companyRefBillInspection { get; set; }
        public virtual PriceGroup priceGroup { get; set; }
        /// <summary>
        /// Self-reference: billingRefId names a Customer row, which may be this same customer.
        /// </summary>
        public virtual Customer refInsureBilling { get; set; }
    }

    public class CustomerConfig : EntityTypeConfiguration<Customer>
    {
        public CustomerConfig()
        {
            ToTable("Customer");

            Property(t => t.cusId).HasColumnName("cus_id");
            Property(t => t.cusName).HasColumnName("cus_name");
            Property(t => t.cusTel).HasColumnName("cus_tel");
            Property(t => t.cusTaxNumber).HasColumnName("cus_tax_number");
            Property(t => t.cusFax).HasColumnName("cus_fax");
            Property(t => t.cusEmail).HasColumnName("cus_email");
            Property(t => t.cusAddress).HasColumnName("cus_address");
            Property(t => t.comId).HasColumnName("com_id");
            Property(t => t.inspectionComId).HasColumnName("inspection_com_id");
            Property(t => t.priceGroupId).HasColumnName("Price_Group_id");
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");
            Property(t => t.billingRefId).HasColumnName("billing_ref_id");
            
            // HasRequired marks each foreign key as required, so a customer with a null comId,
            // inspectionComId, priceGroupId or billingRefId is rejected on save; WithMany without
            // an argument adds no reverse collection on the target.
            HasRequired(t => t.companyRefBill).WithMany().HasForeignKey(f => f.comId);
            HasRequired(t => t.companyRefBillInspection).WithMany().HasForeignKey(f => f.inspectionComId);
            HasRequired(t => t.priceGroup).WithMany().HasForeignKey(f => f.priceGroupId);
            // Because the target is Customer itself, a new customer needs an existing customer
            // row, or its own cusId, as billingRefId.
            HasRequired(t => t.refInsureBilling).WithMany().HasForeignKey(f => f.billingRefId);

            HasKey(t => t.cusId);
        }
    }
}
