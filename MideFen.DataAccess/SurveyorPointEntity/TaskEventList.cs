/*
 * Defines a row that pairs a TranID with an event and a point value. It is mapped to the
 * TaskEventList table, with TaskEventListID as the key and a required link to its EventList
 * through EventID.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class TaskEventList
    {
        public int TaskEventListID { get; set; }
        public int TranID { get; set; }
        public int EventID { get; set; }
        /// <summary>
        /// Point is stored on this row, so it can differ from the linked event's EventPoint.
        /// </summary>
        public int Point { get; set; }
        public DateTime? CreateDate { get; set; }

        public string TaskTypeId { get; set; }
        /// <summary>
        /// Virtual, so Entity Framework can load the event lazily when proxies are enabled.
        /// </summary>
        public virtual EventList EventList { get; set; }
    }

    /// <summary>
    /// TaskEventListConfig
    /// </summary>
    public class TaskEventListConfig : EntityTypeConfiguration<TaskEventList>
    {
        /// <summary>
        /// Action ColumnName
        /// </summary>
        public TaskEventListConfig() 
        {
            this.ToTable("TaskEventList");
            this.Property(t => t.TaskEventListID).HasColumnName("TaskEventListID");
            this.Property(t => t.TranID).HasColumnName("TranID");
            this.Property(t => t.EventID).HasColumnName("EventID");
            this.Property(t => t.Point).HasColumnName("Point");
            this.Property(t => t.CreateDate).HasColumnName("CreateDate");
            this.Property(t => t.TaskTypeId).HasColumnName("TaskTypeId");

            // Relationship
            this.HasRequired(mp => mp.EventList)
                .WithMany()
                .HasForeignKey(f => f.EventID);
            this.HasKey(t => t.TaskEventListID);
        }
    }
}
