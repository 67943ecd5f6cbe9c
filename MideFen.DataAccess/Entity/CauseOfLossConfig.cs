/*
 * Maps CauseOfLoss to the CauseOfLoss table with snake_case columns, keyed by the string cause_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CauseOfLossConfig : EntityTypeConfiguration<CauseOfLoss>
    {
        public CauseOfLossConfig()
        {
            this.ToTable("CauseOfLoss");
            this.Property(t => t.causeId).HasColumnName("cause_id");
            // HasMaxLength(50) makes EF validation reject a longer causeName on SaveChanges. For
            // example, a 51-character name fails before any SQL is sent. causeGroup gets no such
            // limit here.
            this.Property(t => t.causeName).HasColumnName("cause_name").HasMaxLength(50);
            this.Property(t => t.causeGroup).HasColumnName("cause_group");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.HasKey(T => T.causeId);
        }
    }
}
