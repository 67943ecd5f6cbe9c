/*
 * Maps AccountProfile to the AccountProfile table and wires its relationships: optional links to
 * Role, Dept and Ranking, a one-to-zero-or-one link to accThirdpaty, a required child collection
 * and an optional one. Each listed property is renamed to its column, and each navigation setting
 * tells EF which foreign key property backs the link.
 */
using MideFen.DataAccess.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class AccountProfileConfig : EntityTypeConfiguration<AccountProfile>
    {

        public AccountProfileConfig()
        {
            //mapping table
            ToTable("AccountProfile");
            // With Identity, EF leaves acc_id out of the INSERT and reads the database value back
            // after SaveChanges, so a value set in code is not used for new rows.
            Property(t => t.acc_id).HasColumnName("acc_id")
            .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            Property(t => t.first_name).HasColumnName("first_name");
            Property(t => t.last_name).HasColumnName("last_name");
            Property(t => t.gender).HasColumnName("gender");
            Property(t => t.tel).HasColumnName("tel");
            Property(t => t.address).HasColumnName("address");
            Property(t => t.provice_id).HasColumnName("provice_id");
            Property(t => t.email).HasColumnName("email");
            Property(t => t.username).HasColumnName("username");
            Property(t => t.password).HasColumnName("password");
            Property(t => t.picture).HasColumnName("picture");
            Property(t => t.facebook_id).HasColumnName("facebook_id");
            Property(t => t.com_id).HasColumnName("com_id");
            Property(t => t.role_id).HasColumnName("role_id");
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");
            Property(t => t.IsAvailable).HasColumnName("is_available");
            Property(t => t.IsInspection).HasColumnName("is_inspection");
            Property(t => t.IsClaim).HasColumnName("is_claim");
            Property(t => t.rankId).HasColumnName("rank_id");
            Property(t => t.empCodeRef).HasColumnName("emp_code_ref");
            Property(t => t.LocationPlace).HasColumnName("location_place");
            Property(t => t.empCode).HasColumnName("emp_code");
            Property(t => t.lastupdate_password).HasColumnName("lastupdate_password");
            Property(t => t.IsExpired_Password).HasColumnName("isexpired_password");
            Property(t => t.IsForce_Password).HasColumnName("isforce_password");
            //primary
            HasKey(t => t.acc_id);
            //foriegn
            HasOptional(t => t.Role)
            .WithMany().HasForeignKey(t=>t.role_id);

            // dev_id has no HasColumnName call, so EF maps it to a column named dev_id by
            // convention.
            HasOptional(t => t.Dept)
            .WithMany().HasForeignKey(t => t.dev_id);

            HasOptional(t => t.Ranking)
            .WithMany().HasForeignKey(t => t.rankId);

            // WithRequired with no foreign key makes accThirdpaty share the primary key: its accId
            // is both its own key and the link to this profile. An accThirdpaty row therefore
            // cannot exist without a matching profile.
            HasOptional(t => t.accountThirdpaty).WithRequired();

            // Required: every tracking point must carry the AccId of an existing profile.
            HasMany(t => t.trackingPoints).WithRequired().HasForeignKey(t => t.AccId);

            // Optional: a QR code log may have a null AccId and exist without any profile.
            HasMany(t => t.SurveyorQRCodeLogs).WithOptional().HasForeignKey(t => t.AccId);
        }
    }
}
