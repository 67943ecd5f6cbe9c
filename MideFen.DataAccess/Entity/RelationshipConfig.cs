/*
 * Maps the Relationship entity onto the Relationship table with Entity Framework 6 fluent
 * configuration. The table is a lookup keyed by RelCode, with English and Thai names, an active
 * flag, a sort value and audit columns.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
	public class RelationshipConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Relationship>
	{
		public RelationshipConfig()
        {
            this.ToTable("Relationship");
            // RelCode is the whole primary key, so each code can appear in only one row.
            this.Property(t => t.RelCode).HasColumnName("rel_code");
            this.Property(t => t.RelNameEn).HasColumnName("rel_name_en");
            this.Property(t => t.RelNameTh).HasColumnName("rel_name_th");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");


            // Primary Key
            this.HasKey(t => t.RelCode);
        }
	}
}
