/*
 * Maps SurveyorCharge onto the SurveyorCharge table with Entity Framework's fluent API, giving
 * each property its column name and making SurveyorChargeId the key. The constructor only records
 * rules, and EF applies them when it builds the model, so the order of these calls has no effect.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SurveyorChargeConfig : EntityTypeConfiguration<SurveyorCharge>
    {
        public SurveyorChargeConfig()
        {
            // SurveyorChargeId is database-generated, so EF leaves it out of the insert and reads
            // the new value back after saving.
            this.ToTable("SurveyorCharge");

            //Primary key
            this.Property(t => t.SurveyorChargeId).HasColumnName("surveyor_charge_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.ServiceTypeId).HasColumnName("service_type_id");
            this.Property(t => t.ServiceDesc).HasColumnName("service_desc");
            this.Property(t => t.Quantity).HasColumnName("quantity");
            this.Property(t => t.UnitPrice).HasColumnName("unitprice");
            this.Property(t => t.Total).HasColumnName("total");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            // TaskDamageValueConfig links charges to tasks through this column as an optional
            // relationship, so a charge may have no task.
            this.Property(t => t.TaskId).HasColumnName("task_id");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");

            this.HasKey(t => new { t.SurveyorChargeId });
            
        }
    }
}
