/*
 * Maps task rates to the TaskRate table; each rate has a name, a minimum and maximum point value,
 * an active flag and a type code, and TaskPoint rows reference one rate each as a required
 * principal through TaskRateID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class TaskRate
    {
        public int TaskRateID { get; set; }
        public string RateName { get; set; }
        public int MinPoint { get; set; }
        public int MaxPoint { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// TaskTypeId is a string, and no relationship is configured through it, so matching it
        /// against task types or TaskPoint's own TaskTypeID is left to queries.
        /// </summary>
        public string TaskTypeId { get; set; }
    }

    public class TaskRateConfig : EntityTypeConfiguration<TaskRate>
    {
        public TaskRateConfig()
        {
            // Table & Column Mappings
            this.ToTable("TaskRate");
            this.Property(t => t.TaskRateID).HasColumnName("TaskRateID");
            this.Property(t => t.RateName).HasColumnName("RateName");
            this.Property(t => t.MinPoint).HasColumnName("MinPoint");
            this.Property(t => t.MaxPoint).HasColumnName("MaxPoint");
            this.Property(t => t.CreateDate).HasColumnName("CreateDate");
            this.Property(t => t.UpdateDate).HasColumnName("UpdateDate");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.TaskTypeId).HasColumnName("TaskTypeId");

            // Primary Key
            this.HasKey(t => t.TaskRateID);
        }
    } 
}
