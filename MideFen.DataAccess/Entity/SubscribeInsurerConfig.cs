/*
 * Maps SubscribeInsurer to the SubscribeInsurer table, keyed on the (comId, insId) pair. Some
 * column names are capitalised differently from their properties, such as Com_id, Ins_id and
 * Approve_Policy.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SubscribeInsurerConfig : EntityTypeConfiguration<SubscribeInsurer>
    {
        public SubscribeInsurerConfig()
        {
            this.ToTable("SubscribeInsurer");
            this.Property(t => t.comId).HasColumnName("Com_id");
            this.Property(t => t.insId).HasColumnName("Ins_id");
            this.Property(t => t.isContact).HasColumnName("isContact");
            this.Property(t => t.isILertu).HasColumnName("isILertu");
            this.Property(t => t.isISP).HasColumnName("isISP");
            this.Property(t => t.isK4K).HasColumnName("isK4K");
            this.Property(t => t.isNA).HasColumnName("isNA");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.approvePolicy).HasColumnName("Approve_Policy");

            // No foreign key is named for the required Insurer link, so EF chooses the key
            // property by its own conventions. WithMany() adds no collection on the Insurer side.
            this.HasRequired(t => t.Insurer).WithMany();

            // One row per company and insurer pair. Neither part is store-generated, so both
            // values must be set before saving.
            this.HasKey(t => new { t.comId, t.insId });
        }
    }
}
