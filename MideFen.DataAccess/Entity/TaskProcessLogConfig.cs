using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskProcessLogConfig : EntityTypeConfiguration<TaskProcessLog>
    {
        public TaskProcessLogConfig()
        {
            this.ToTable("TaskProcessLog");
            this.Property(t => t.Id).HasColumnName("id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.taskId).HasColumnName("task_id");
            this.Property(t => t.taskProcessId).HasColumnName("task_process_id");
            this.Property(t => t.accId).HasColumnName("acc_id");
            this.Property(t => t.latitude).HasColumnName("latitude");
            this.Property(t => t.longitude).HasColumnName("longitude");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.createBy).HasColumnName("create_by");

            // The task process is required; the account is not, as the first log of a new task and
            // the log of an assign step name none.
            this.HasOptional<AccountProfile>(t => t.account).WithMany().HasForeignKey(f => f.accId);
            this.HasRequired<TaskProcess>(t => t.taskProcess).WithMany().HasForeignKey(f => f.taskProcessId);
            // Id is an identity column, so inserts leave it to the database.
            this.HasKey(t => new {t.Id});
        }
    }
}
