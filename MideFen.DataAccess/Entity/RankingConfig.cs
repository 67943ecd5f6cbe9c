/*
 * Maps Ranking onto the Ranking table and renames each property to its snake_case column, except
 * isActive and remark, which keep their names.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
	public class RankingConfig : EntityTypeConfiguration<Ranking>
	{
		public RankingConfig()
		{
			this.ToTable("Ranking");
			this.Property(t => t.rankId).HasColumnName("rank_id");
			this.Property(t => t.rankName).HasColumnName("rank_name");
			this.Property(t => t.isActive).HasColumnName("isActive");
			this.Property(t => t.remark).HasColumnName("remark");
			this.Property(t => t.createDate).HasColumnName("create_date");
			this.Property(t => t.sort).HasColumnName("sort");
			this.Property(t => t.createBy).HasColumnName("create_by");

			// The key is a string, so EF does not treat it as store-generated, and each new
			// Ranking must carry its own unique rankId before saving.
			this.HasKey(t => t.rankId);
		}
	}
}
