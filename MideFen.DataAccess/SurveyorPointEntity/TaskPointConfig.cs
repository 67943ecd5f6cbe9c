/*
 * Configures TaskPoint for the TaskPoint table: each property maps to a column of nearly the same
 * name, TranID is the key, and three relationships tie a task point to its events, to one TaskRate
 * and to one LevelOfMember.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class TaskPointConfig : EntityTypeConfiguration<TaskPoint>
    {
        public TaskPointConfig()
        {
            // Table & Column Mappings
            this.ToTable("TaskPoint");
            this.Property(t => t.TranID).HasColumnName("TranID");
            this.Property(t => t.TaskID).HasColumnName("TaskID");
            this.Property(t => t.MemberID).HasColumnName("MemberID");
            this.Property(t => t.MemberName).HasColumnName("MemberName");
            this.Property(t => t.TaskSummaryPoint).HasColumnName("TaskSummaryPoint");
            this.Property(t => t.LevelOfMemberID).HasColumnName("LevelOfMemberID");
            this.Property(t => t.TaskRateID).HasColumnName("TaskRateID");
            this.Property(t => t.CreateDate).HasColumnName("CreateDate");
            this.Property(t => t.UpdateDate).HasColumnName("UpdateDate");
            this.Property(t => t.PointOfLevel).HasColumnName("PointOfLevel");
            this.Property(t => t.BonusOfLevelMember).HasColumnName("BonusOfLevelMember");
            this.Property(t => t.BonusOfTaskRate).HasColumnName("BonusOfTaskRate");
            this.Property(t => t.isCalculate).HasColumnName("isCalculate");
            this.Property(t => t.PointOfMonthID).HasColumnName("PointOfMonthID");
            this.Property(t => t.TaskTypeName).HasColumnName("TaskTypeName");
            this.Property(t => t.TaskTypeID).HasColumnName("TaskTypeID");
            this.Property(t => t.IsCountryside).HasColumnName("isCountryside");

            // Relationships
            this.HasMany(t => t.TaskEvents)
            .WithRequired()
            .HasForeignKey(m => m.TranID);

            // TaskRateID and LevelOfMemberID are required foreign keys, so each TaskPoint must
            // reference existing TaskRate and LevelOfMember rows; WithMany() leaves those types
            // without a TaskPoint collection.
            this.HasRequired(t => t.TaskRate)
               .WithMany()
               .HasForeignKey(f => f.TaskRateID);

            this.HasRequired(t => t.LevelOfMember)
                .WithMany()
                .HasForeignKey(f => f.LevelOfMemberID);

            // Primary Key
            this.HasKey(t => t.TranID);
        }
    } 
}
