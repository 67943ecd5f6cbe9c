/*
 * Maps task reason rows, each a description with an active flag and a comment type id, onto the
 * TaskReason table.
 */
using System;

using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class TaskReason
    {
        public int ReasonId { get; set; }
        public string ReasonDesc { get; set; }
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public string CommentTypeId { get; set; }
    }

    public class TaskReasonConfig : EntityTypeConfiguration<TaskReason>
    {
        public TaskReasonConfig()
        {
            this.ToTable("TaskReason");
            // The database generates reason_id on insert, so new reasons are saved with the id
            // left at 0 and get the real value read back afterwards.
            this.Property(t => t.ReasonId).HasColumnName("reason_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.ReasonDesc).HasColumnName("reason_desc");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            // comment_type_id is only a plain column here; no relationship is configured, so the
            // model checks no link to a comment type.
            this.Property(t => t.CommentTypeId).HasColumnName("comment_type_id");
            this.HasKey(t => t.ReasonId);
        }
    }
}
