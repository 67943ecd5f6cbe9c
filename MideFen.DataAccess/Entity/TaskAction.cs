/*
 * Maps task actions onto the TaskAction table for Entity Framework 6, with snake_case column names
 * and a primary key on the int id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskAction
    {
        public int taskActionId { get; set; }
        public string taskActionName { get; set; }
        public int sort { get; set; }
        public Nullable<System.DateTime> createDate { get; set; }
        public Nullable<System.DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public string TaskTypeId { get; set; }
    }

    public class TaskActionConfig : EntityTypeConfiguration<TaskAction>
    {
        public TaskActionConfig()
        {
            this.ToTable("TaskAction");
            this.Property(t => t.taskActionId).HasColumnName("task_action_id");
            // Limits the name to 50 characters in the model, which EF6 validation checks on save.
            this.Property(t => t.taskActionName).HasColumnName("task_action_name").HasMaxLength(50);
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            // This is mapped only as a plain column, with no relationship to TaskType configured.
            this.Property(t => t.TaskTypeId).HasColumnName("task_type_id");
            // By EF's convention, a single int key is treated as store-generated on insert.
            this.HasKey(t => t.taskActionId);
        }
    }
}
