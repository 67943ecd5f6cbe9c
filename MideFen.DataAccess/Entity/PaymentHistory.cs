/*
 * Records one payout to an account, with base, bonus and total amounts and a pay type, and maps it
 * to the PaymentHistory table. The configuration links each record to an optional AccountProfile
 * through AccId. It also links the record to the BikeTransaction rows that carry its id in their
 * own PaymentHistoryId, so loading Payments returns the transactions that point at this record.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class PaymentHistory
    {
        /// <summary>
        /// Key set by the database on insert because of the Identity option; EF reads the generated
        /// Guid back after SaveChanges.
        /// </summary>
        public Guid PaymentHistoryId { get; set; }
        public DateTime Payday { get; set; }
        public string Description { get; set; }

        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }

        public Nullable<Guid> AccId { get; set; }

        public virtual AccountProfile AccountProfile { get; set; }

        /// <summary>
        /// The three amounts are separate stored columns; this mapping never computes TotalPrice
        /// from BasePrice and BonusPrice.
        /// </summary>
        public Double BasePrice { get; set; }

        public Double BonusPrice { get; set; }

        public Double TotalPrice { get; set; }

        public string PayType { get; set; }

        /// <summary>
        /// Virtual, so EF can lazy-load the transactions when proxies are enabled.
        /// </summary>
        public virtual List<BikeTransaction> Payments { get; set; }


    }

    public class PaymentHistoryConfig : EntityTypeConfiguration<PaymentHistory>
    {
        public PaymentHistoryConfig()
        {
            ToTable("PaymentHistory");


            Property(t => t.PaymentHistoryId)
                .HasColumnName("payment_history_id")
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.Payday)
                .HasColumnName("payday");

            Property(t => t.Description)
                .HasColumnName("description");

            Property(t => t.AccId)
                .HasColumnName("acc_id");

            Property(t => t.CreateDate)
                .HasColumnName("create_date");

            Property(t => t.UpdateDate)
                .HasColumnName("update_date");

            Property(t => t.BasePrice)
                .HasColumnName("base_price");


            Property(t => t.BonusPrice)
               .HasColumnName("bonus_price");


            Property(t => t.TotalPrice)
               .HasColumnName("total_price");

            Property(t => t.PayType)
             .HasColumnName("pay_type");


            HasOptional(t => t.AccountProfile)
               .WithMany()
               .HasForeignKey(f => f.AccId);

            // WithOptional lets a BikeTransaction exist with a null PaymentHistoryId, so it is not
            // attached to any payout.
            HasMany(t => t.Payments)
            .WithOptional()
            .HasForeignKey(f => f.PaymentHistoryId);


            HasKey(t => t.PaymentHistoryId);


        }
    }
}
