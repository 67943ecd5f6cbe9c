/*
 * Maps SubscribeCompany to its table and keys it on the (comId, comRefId) pair, so each pair is
 * stored only once.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SubscribeCompanyConfig : EntityTypeConfiguration<SubscribeCompany>
    {
        public SubscribeCompanyConfig()
        {
            this.ToTable("SubscribeCompany");
            this.Property(t => t.comId).HasColumnName("com_id");
            this.Property(t => t.comRefId).HasColumnName("com_ref_id");

            this.HasKey(t => new { t.comId, t.comRefId });
            // Only comRefId is tied to a Company through CompanyRef; comId is a plain key column
            // with no relationship configured here.
            this.HasRequired(t => t.CompanyRef).WithMany().HasForeignKey(f => f.comRefId);
        }
    }
}
