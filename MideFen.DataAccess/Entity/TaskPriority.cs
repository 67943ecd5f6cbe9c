/*
 * Maps the task priority lookup onto the TaskPriority table, pairing each priority's name with a
 * point value, a sort position and an active flag.
 */
using System;

using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskPriority
    {
        public string taskPriorityId { get; set; }
        public string taskPriorityName { get; set; }
        public int point { get; set; }
        public int sort { get; set; }
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }

    public class TaskPriorityConfig : EntityTypeConfiguration<TaskPriority>
    {
        public TaskPriorityConfig()
        {
            this.ToTable("TaskPriority");
            this.Property(t => t.taskPriorityId).HasColumnName("task_priority_id");
            // The 50-character limit is recorded in the model, so a longer name does not fit the
            // mapped column.
            this.Property(t => t.taskPriorityName).HasColumnName("task_priority_name").HasMaxLength(50);
            this.Property(t => t.point).HasColumnName("point");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            // No identity option is set on this string key, so the caller must supply
            // task_priority_id before inserting.
            this.HasKey(t => t.taskPriorityId);
        }
    }
}
