/*
 * Maps PayGroup to the PayGroup table, keyed by PayGroupId. It ties each group to a required
 * SurveyorPay through Surveyor_id and collects the invoices whose PayGroup_id points to it.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class PayGroupConfig : EntityTypeConfiguration<PayGroup>
    {
        public PayGroupConfig()
        {
            this.ToTable("PayGroup");
            this.Property(t => t.PayGroupId).HasColumnName("PayGroup_id");
            this.Property(t => t.PayDate).HasColumnName("PayDate");
            this.Property(t => t.SurveyorId).HasColumnName("Surveyor_id");
            this.Property(t => t.ClaimType).HasColumnName("claim_type");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.PayGroupNote).HasColumnName("PayGroup_note");
            this.HasKey(t => t.PayGroupId);
            // Required link: Surveyor is loaded through SurveyorId, and WithMany() leaves
            // SurveyorPay with no back-collection.
            this.HasRequired(t => t.Surveyor).WithMany().HasForeignKey(f => f.SurveyorId);
            // WithOptional lets an invoice be in no pay group; unpaid invoices keep PayGroup_id
            // null and drop out of every Bonus sum.
            this.HasMany(t=>t.Invoices).WithOptional().HasForeignKey(m=>m.PayGroupId);
        }
    }
}
