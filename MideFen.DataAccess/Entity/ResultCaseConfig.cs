/*
 * Maps ResultCase to the ResultCase table, one property to one snake_case column, and keys the
 * table on ResultCaseId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
	public class ResultCaseConfig : EntityTypeConfiguration<ResultCase>
	{
		public ResultCaseConfig()
		{
			this.ToTable("ResultCase");
			this.Property(t => t.ResultCaseId).HasColumnName("result_case_id");
			this.Property(t => t.ResultCaseName).HasColumnName("result_case_name");
			this.Property(t => t.isActive).HasColumnName("isActive");
			this.Property(t => t.Sort).HasColumnName("sort");
			this.Property(t => t.createDate).HasColumnName("create_date");
			this.Property(t => t.updateDate).HasColumnName("update_date");
			this.Property(t => t.createBy).HasColumnName("create_by");
			this.Property(t => t.updateBy).HasColumnName("update_by");

			// The key is a string, so EF does not treat it as store-generated, and callers must
			// assign a unique ResultCaseId before adding a row.
			this.HasKey(t => t.ResultCaseId);
		}
	}
}
