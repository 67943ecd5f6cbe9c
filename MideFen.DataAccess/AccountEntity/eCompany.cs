/*
 * Defines a company record with contact, tax and logo fields plus audit stamps, and maps it
 * through CompanyConfig to the eCompany table using snake_case column names and comId as the
 * string key. Customer refers to this type twice, once for regular billing and once for inspection
 * billing.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
namespace MideFen.DataAccess.AccountEntity
{
    public class eCompany
    {
        public string comId { get; set; }
        public string comName { get; set; }
        public string comTel { get; set; }
        public string comTaxNumber { get; set; }
        public string comAddress { get; set; }
        public string comFax { get; set; }
        public string comEmail { get; set; }
        public string comLogo { get; set; }
        public bool isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
    public class CompanyConfig : EntityTypeConfiguration<eCompany>
    {
        public CompanyConfig()
        {
            ToTable("eCompany");

            Property(t => t.comId).HasColumnName("com_id");
            Property(t => t.comName).HasColumnName("com_name");
            Property(t => t.comTel).HasColumnName("com_tel");
            Property(t => t.comTaxNumber).HasColumnName("com_tax_number");
            Property(t => t.comAddress).HasColumnName("com_address");
            Property(t => t.comFax).HasColumnName("com_fax");
            Property(t => t.comEmail).HasColumnName("com_email");
            Property(t => t.comLogo).HasColumnName("com_logo");
            // isActive maps to a required column because the property is a non-nullable bool,
            // unlike the nullable audit dates.
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");

            // comId is the target of both the Customer.comId and Customer.inspectionComId foreign
            // keys, so one company row can serve either role.
            HasKey(t => t.comId);
        }
    }
}
