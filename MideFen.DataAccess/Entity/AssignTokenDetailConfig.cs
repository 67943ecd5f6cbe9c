/*
 * Maps the AssignTokenDetail entity onto the AssignTokenDetail table with Entity Framework 6
 * fluent configuration. Each property gets its snake_case column, the database generates the key,
 * and each row may point to one AccountProfile through AccID.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
	public class AssignTokenDetailConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<AssignTokenDetail>
	{
		public AssignTokenDetailConfig()
        {
            this.ToTable("AssignTokenDetail");
            // With the Identity option, EF leaves this column out of inserts and copies the
            // generated value back into the entity after SaveChanges.
            this.Property(t => t.AssignTokenDetailID).HasColumnName("assign_token_detail_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.AssignTokenID).HasColumnName("assign_token_id");
            this.Property(t => t.AccID).HasColumnName("acc_id");
            this.Property(t => t.IsAccept).HasColumnName("is_accept");
            this.Property(t => t.IsActive).HasColumnName("is_active");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.Distance).HasColumnName("distance");
            this.Property(t => t.Latitude).HasColumnName("latitude");
            this.Property(t => t.Longitude).HasColumnName("longitude");

            // The link is optional and has no inverse collection on AccountProfile, so a detail
            // row does not need a matching profile.
            this.HasOptional(t => t.AccountProfile)
                .WithMany()
                .HasForeignKey(f => f.AccID);

            // Primary Key
            this.HasKey(t => t.AssignTokenDetailID);
        }
	}
}
