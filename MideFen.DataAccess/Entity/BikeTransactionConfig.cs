/*
 * Maps BikeTransaction to the BikeTransaction table. Each property gets its snake_case column,
 * Token is the primary key and is generated by the database, and TaskID is an optional foreign key
 * to Task. The columns cover pricing, amphur and district names with codes, payment and billing
 * state, and audit fields.
 */
using MideFen.DataAccess.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class BikeTransactionConfig : EntityTypeConfiguration<BikeTransaction>
    {

        public BikeTransactionConfig()
        {
            //mapping table
            ToTable("BikeTransaction");
            Property(t => t.AccID).HasColumnName("acc_id");
            // With Identity, the database creates Token and EF reads it back after SaveChanges, so
            // a new transaction's Token is known only after saving.
            Property(t => t.Token).HasColumnName("token").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.TaskID).HasColumnName("task_id");
            Property(t => t.CreateDate).HasColumnName("create_date");
            Property(t => t.UpdateDate).HasColumnName("update_date");
            Property(t => t.Status).HasColumnName("status");
            Property(t => t.Distance).HasColumnName("distance");
            Property(t => t.Price).HasColumnName("price");
            Property(t => t.PriceOutsource).HasColumnName("price_outsource");
            Property(t => t.AmphurNameGoogle).HasColumnName("amphur_name_google");
            Property(t => t.AmphurCode).HasColumnName("amphur_code");
            Property(t => t.DistrictNameGoogle).HasColumnName("district_name_google");
            Property(t => t.DistrictCode).HasColumnName("district_code");
            Property(t => t.ServiceRateID).HasColumnName("service_rate_id");
            Property(t => t.ErrorMessage).HasColumnName("error_message");
            Property(t => t.PaymentStatus).HasColumnName("payment_status");
            Property(t => t.TransactionType).HasColumnName("transaction_type");
            Property(t => t.TransactionOwner).HasColumnName("transaction_owner");
            Property(t => t.IsCalculationBonus).HasColumnName("is_calculation_bonus");
            Property(t => t.PaymentHistoryId).HasColumnName("payment_history_id");
            Property(t => t.SpecialDayId).HasColumnName("special_day_id");
            Property(t => t.BillingDate).HasColumnName("billing_date");
            Property(t => t.BillingStatus).HasColumnName("billing_status");
            Property(t => t.UpdateBy).HasColumnName("update_by");
            Property(t => t.BillingUpdateBy).HasColumnName("billing_update_by");
            Property(t => t.Place).HasColumnName("place");           

            // Optional relationship: a transaction may have no Task and a null TaskID; when TaskID
            // is set, it must match an existing Task key.
            HasOptional(t => t.Task)
            .WithMany().HasForeignKey(f => f.TaskID);

            // The key is the generated Token, not AccID or TaskID, so several transactions can
            // share one account or one task.
            HasKey(t => t.Token);
        }
    }
}
