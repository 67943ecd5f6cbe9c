/*
 * Maps Company to the Company table, with length limits, a generated key and three relations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CompanyConfig : EntityTypeConfiguration<Company>
    {
        public CompanyConfig()
        {
            this.ToTable("Company");
            // Identity on a Guid key means the database supplies the value on insert and EF reads
            // it back, so a comId set in code is not the one stored.
            this.Property(t => t.comId).HasColumnName("com_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.comName).HasColumnName("com_name").HasMaxLength(50);
            // EF validation on SaveChanges enforces these limits. For example, "0212345678" fits
            // comTel's 10 characters, but an 11th digit fails, and com_code takes at most 3.
            this.Property(t => t.comTel).HasColumnName("com_tel").HasMaxLength(10);
            this.Property(t => t.com_code).HasColumnName("com_code").HasMaxLength(3);
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.companyTypeId).HasColumnName("com_type_id");
            this.HasKey(t => t.comId);

            this.HasRequired(t => t.comType)
                .WithMany()
                .HasForeignKey(f => f.companyTypeId);

            // No foreign key is named for this link, so EF picks the SubscribeInsurer column by
            // convention. WithRequired means each such row needs a Company.
            this.HasMany(t => t.subscribeInsurer)
                .WithRequired();

            // Each SubscribeCompany row must belong to a Company through its own comId.
            this.HasMany(t => t.subscribeCompany)
                .WithRequired()
                .HasForeignKey(f => f.comId);
        }
    }
}
