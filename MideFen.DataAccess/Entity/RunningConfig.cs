/*
 * Maps Running to the Running table. Most columns keep the property names unchanged, and only the
 * audit fields are renamed to snake_case; EF accepts ToTable after HasKey because the order of
 * these calls does not matter.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
	public class RunningConfig : EntityTypeConfiguration<Running>
	{
		public RunningConfig()
		{
			this.Property(t => t.ID).HasColumnName("ID");
			this.Property(t => t.Running_type).HasColumnName("Running_type");
			this.Property(t => t.Running_format).HasColumnName("Running_format");
			this.Property(t => t.RunningNo).HasColumnName("RunningNo");
			this.Property(t => t.Prefix).HasColumnName("Prefix");
			this.Property(t => t.isYear).HasColumnName("isYear");
			this.Property(t => t.LengthNumber).HasColumnName("LengthNumber");
			this.Property(t => t.isActive).HasColumnName("isActive");
			this.Property(t => t.createDate).HasColumnName("create_date");
			this.Property(t => t.updateDate).HasColumnName("update_date");
			this.Property(t => t.createBy).HasColumnName("create_by");
			this.Property(t => t.updateBy).HasColumnName("update_by");
			this.Property(t => t.Year).HasColumnName("Year");

			// ID is the key, and the entity marks it DatabaseGeneratedOption.None, so EF expects
			// no database-generated value and each Running row needs its ID set explicitly.
			this.HasKey(t => t.ID);
			this.ToTable("Running");
		}
	}
}
