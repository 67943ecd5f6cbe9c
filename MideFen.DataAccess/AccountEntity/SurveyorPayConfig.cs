/*
 * Maps SurveyorPay onto the SurveyorPay table keyed by Surveyor_id, with mixed-case column names.
 * It links each surveyor to at most one Bank through bank_id.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class SurveyorPayConfig : EntityTypeConfiguration<SurveyorPay>
    {
        public SurveyorPayConfig() {

            this.ToTable("SurveyorPay");
            this.Property(t => t.SurveyorId).HasColumnName("Surveyor_id");
            this.Property(t => t.SurveyorName).HasColumnName("Surveyor_name");
            this.Property(t => t.SurveyorAddress).HasColumnName("Surveyor_address");
            this.Property(t => t.SurveyorEmail).HasColumnName("Surveyor_email");
            this.Property(t => t.SurveyorTel).HasColumnName("Surveyor_tel");
            this.Property(t => t.SurveyorType).HasColumnName("Surveyor_type");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.BankId).HasColumnName("bank_id");
            this.Property(t => t.BookbankId).HasColumnName("bookbank_id");
            // acc_id and bookbank_id are plain columns; only bank_id takes part in a relationship.
            this.Property(t => t.acc_id).HasColumnName("acc_id");
            
            // SurveyorId is a string key that EF does not generate, so it must be set before the
            // entity is added.
            this.HasKey(t=>t.SurveyorId);
            // The relationship is optional: a null BankId leaves Bank unset instead of failing,
            // while a non-null BankId must match a Bank key.
            this.HasOptional(t => t.Bank)
            .WithMany()
            .HasForeignKey(f => f.BankId);
        }
    }
}
