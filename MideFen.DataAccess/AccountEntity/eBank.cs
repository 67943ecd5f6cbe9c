/*
 * Describes a bank record and, through BankConfig, maps it to the Bank table with snake_case
 * column names and BankId as the string primary key; isActive is a non-nullable bool, so its
 * column is required.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
namespace MideFen.DataAccess.AccountEntity
{
    public class Bank
    {
        public string BankId { get; set; }
        public string BankName { get; set; }
        public string BankNickname { get; set; }
        public bool isActive { get; set; }
    }

    public class BankConfig : EntityTypeConfiguration<Bank>
    {
        public BankConfig()
        {
            ToTable("Bank");
            Property(t => t.BankId).HasColumnName("bank_id");
            Property(t => t.BankName).HasColumnName("bank_name");
            Property(t => t.BankNickname).HasColumnName("bank_nickname");
            Property(t => t.isActive).HasColumnName("isActive");

            HasKey(t => t.BankId);
        }
    }
}
