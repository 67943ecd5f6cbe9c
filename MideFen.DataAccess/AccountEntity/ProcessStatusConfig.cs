/*
 * Maps ProcessStatus onto the ProcessStatus table, renames each property to its snake_case column
 * and keys rows by process_id.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class ProcessStatusConfig : EntityTypeConfiguration<ProcessStatus>
    {
        public ProcessStatusConfig()
        {
            this.ToTable("ProcessStatus");
            this.Property(t => t.ProcessId).HasColumnName("process_id");
            // HasMaxLength(50) caps process_name, and EF validation on SaveChanges rejects a
            // longer name before it reaches the database.
            this.Property(t => t.ProcessName).HasMaxLength(50).HasColumnName("process_name");
            this.Property(t => t.sequence).HasColumnName("sequence");
            this.Property(t => t.parentSeq).HasColumnName("parent_seq");
            this.Property(t => t.roleType).HasColumnName("role_type");
            this.Property(t => t.sort).HasColumnName("sort");
            // isActive keeps its camel-case column name, unlike the snake_case audit columns
            // below.
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            // ProcessLogConfig's required foreign key process_id refers to this key, so a status
            // row cannot be removed while log rows still point to it.
            this.HasKey(t => t.ProcessId);
        }
    }
}
