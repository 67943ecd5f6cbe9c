/*
 * Tells Entity Framework how SurveyorQRCodeTaskLog rows are stored: the table name, one snake_case
 * column per property, and Id as the key. No relationships are declared, so customer_acc_id,
 * surveyor_acc_id and task_id are stored as plain values.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SurveyorQRCodeTaskLogConfig : EntityTypeConfiguration<SurveyorQRCodeTaskLog>
    {
        public SurveyorQRCodeTaskLogConfig()
        {
            // Id is a Guid marked as store-generated, so the database must fill it on insert, and
            // a value set in code is not sent.
            this.ToTable("SurveyorQRCodeTaskLog");

            //Primary key
            this.Property(t => t.Id).HasColumnName("id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.TaskGenerateCode).HasColumnName("task_generate_code");
            this.Property(t => t.CustomerAccId).HasColumnName("customer_acc_id");
            this.Property(t => t.SurveyorAccId).HasColumnName("surveyor_acc_id");
            this.Property(t => t.TaskId).HasColumnName("task_id");
            this.Property(t => t.Latitude).HasColumnName("latitude");
            this.Property(t => t.Longitude).HasColumnName("longitude");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");

            this.HasKey(t => new { t.Id });
        }
    }
}
