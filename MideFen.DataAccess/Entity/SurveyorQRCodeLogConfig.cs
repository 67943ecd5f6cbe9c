/*
 * Declares the SurveyorQRCodeLog entity and maps it onto the SurveyorQRCodeLog table with Entity
 * Framework 6 fluent configuration. It has a Guid key, and the account id is kept as a plain
 * column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    public class SurveyorQRCodeLog
    {
        public Guid Id { get; set; }
        public Nullable<Guid> AccId { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public string CreateBy { get; set; }
    }

	public class SurveyorQRCodeLogConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<SurveyorQRCodeLog>
	{
		public SurveyorQRCodeLogConfig()
        {
            this.ToTable("SurveyorQRCodeLog");
            // Identity on a Guid key makes EF leave it out of inserts, so the database has to
            // produce the Guid itself. A value assigned in code is not saved.
            this.Property(t => t.Id).HasColumnName("id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.AccId).HasColumnName("acc_id");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");


            // Primary Key
            this.HasKey(t => t.Id);
        }
	}
}
