/*
 * Stores task types in the TaskType table: a string id, a display name, a sort order, an active
 * flag and creation and update audit fields. The fluent configuration maps the properties to
 * snake_case columns, caps the name length and makes the string id the primary key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskType
    {
        /// <summary>
        /// The key is a string supplied by the caller; no generated option is set, so every insert
        /// must carry a unique id.
        /// </summary>
        public string taskTypeId { get; set; }
        public string taskTypeName { get; set; }
        public int sort { get; set; }
        public bool isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }

    public class TaskTypeConfig : EntityTypeConfiguration<TaskType>
    {
        public TaskTypeConfig()
        {
            ToTable("TaskType");

            Property(t => t.taskTypeId).HasColumnName("task_type_id");
            // With HasMaxLength(50), entity validation on save rejects a name longer than 50
            // characters before any SQL runs.
            Property(t => t.taskTypeName).HasColumnName("task_type_name").HasMaxLength(50);
            Property(t => t.sort).HasColumnName("sort");
            // isActive keeps its own casing as the column name, unlike the snake_case audit
            // columns below.
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");
            // Primary Key
            this.HasKey(t => t.taskTypeId);

        }
    }
}
