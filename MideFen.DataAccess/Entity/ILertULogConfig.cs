/*
 * Maps the ILertULog entity to the ILertULog table, renaming each property to its snake_case
 * column; the database generates the id.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class ILertULogConfig : EntityTypeConfiguration<ILertULog>
    {
        public ILertULogConfig()
            : base()
        {



            // No HasKey call is made, so the key comes from EF conventions or attributes on the
            // entity.
            this.ToTable("ILertULog");

            // Identity means EF leaves ID out of INSERT statements and reads the database-assigned
            // value back after SaveChanges.
            this.Property(t => t.ID).HasColumnName("id")
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.LertID).HasColumnName("lert_id");
            this.Property(t => t.Note).HasColumnName("note");
            this.Property(t => t.Latitude).HasColumnName("latitude");
            this.Property(t => t.Longitude).HasColumnName("longitude");
            this.Property(t => t.IlertuUserID).HasColumnName("ilertu_user_id");
            this.Property(t => t.ClaimDiUserID).HasColumnName("claimdi_user_id");
            this.Property(t => t.CreatedDatetime).HasColumnName("created_datetime");






        }
    }
}
