/*
 * Defines the event entity and its Entity Framework mapping to the EventList table, with each
 * property bound to a column and EventID as the key. TaskEventList rows reference these events by
 * EventID.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class EventList
    {
        public int EventID { get; set; }
        public string EventName { get; set; }
        public int EventPoint { get; set; }
        public string EventDescription { get; set; }
        public int EventTaskProcessID { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsActive { get; set; }
        public string TaskTypeId { get; set; }
        /// <summary>
        /// An ordering value that APIEventList also exposes as "sort".
        /// </summary>
        public int Sort { get; set; }
    }

    /// <summary>
    /// EventListConfig
    /// </summary>
    public class EventListConfig : EntityTypeConfiguration<EventList>
    {
        /// <summary>
        /// Action ColumnName
        /// </summary>
        public EventListConfig() 
        {
            this.ToTable("EventList");
            this.Property(t => t.EventID).HasColumnName("EventID");
            this.Property(t => t.EventName).HasColumnName("EventName");
            this.Property(t => t.EventPoint).HasColumnName("EventPoint");
            this.Property(t => t.EventDescription).HasColumnName("EventDescription");
            this.Property(t => t.EventTaskProcessID).HasColumnName("EventTaskProcessID");
            this.Property(t => t.CreateDate).HasColumnName("CreateDate");
            this.Property(t => t.UpdateDate).HasColumnName("UpdateDate");
            // The column is spelled "isActive" with a lower-case i, unlike the property, and the
            // mapping must keep that spelling to match the table.
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.TaskTypeId).HasColumnName("TaskTypeId");
            this.Property(t => t.Sort).HasColumnName("Sort");

            // Primary Key
            this.HasKey(t => t.EventID);
        }
    }
}
