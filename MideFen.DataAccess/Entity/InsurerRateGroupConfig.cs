using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Maps InsurerRateGroup.
    /// </summary>
    public class InsurerRateGroupConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<InsurerRateGroup>
    {
        public InsurerRateGroupConfig()
        {
            this.Property(t => t.InsurerRateGroupId).HasColumnName("insurer_rate_group_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.InsurerRateGroupName).HasColumnName("insurer_rate_group_name");
            this.Property(t => t.InsurerRateGroupDesc).HasColumnName("insurer_rate_group_desc");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");

            // Primary Key
            this.HasKey(t => t.InsurerRateGroupId);

            // A group has many rates, each naming it by InsurerRateGroupId; the single InsurerRates
            // reference cannot map that, so it is left out of the model.
            this.Ignore(t => t.InsurerRates);

            // The table name is set explicitly; EF's pluralising convention would otherwise pick a
            // different name.
            this.ToTable("InsurerRateGroup");
        }
    }
}
