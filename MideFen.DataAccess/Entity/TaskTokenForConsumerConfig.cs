/*
 * Stores one-time access tokens for tasks in the TaskTokenForConsumer table. Each token has a
 * code, the task id, expiry and creation times, its creator and a used flag. The fluent
 * configuration maps the properties to snake_case columns and makes the Guid id a
 * database-generated key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskTokenForConsumer
    {
        public Guid TaskTokenId { get; set; }
        public string TokenCode { get; set; }
        public string TaskId { get; set; }
        /// <summary>
        /// The expiry time and the used flag are nullable, so code must handle a null expiry and
        /// treat a null IsUsed apart from true or false.
        /// </summary>
        public DateTime? ExpireDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateBy { get; set; }
        public bool? IsUsed { get; set; }
    }

    public class TaskTokenForConsumerConfig : EntityTypeConfiguration<TaskTokenForConsumer>
    {
        public TaskTokenForConsumerConfig()
        {
            ToTable("TaskTokenForConsumer");

            // Identity tells EF to leave this Guid out of inserts and read back the value the
            // database generates, so the column needs a database default that produces it.
            Property(t => t.TaskTokenId).HasColumnName("task_token_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.TokenCode).HasColumnName("token_code");
            Property(t => t.TaskId).HasColumnName("task_id");
            Property(t => t.ExpireDate).HasColumnName("expire_date");
            Property(t => t.CreateDate).HasColumnName("create_date");
            Property(t => t.IsUsed).HasColumnName("is_used");
            Property(t => t.CreateBy).HasColumnName("create_by");

            HasKey(t => t.TaskTokenId);
        }
    }
}
