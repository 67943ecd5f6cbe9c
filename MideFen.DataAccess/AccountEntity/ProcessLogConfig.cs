/*
 * Maps ProcessLog onto the ProcessLog table with snake_case column names. It lets the database
 * generate id values and ties each log row to one ProcessStatus through process_id.
 */
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class ProcessLogConfig : EntityTypeConfiguration<ProcessLog>
    {
        public ProcessLogConfig()
        {
            this.ToTable("ProcessLog");
            // With Identity, EF reads Id back after insert, so any value set before adding is not
            // written.
            this.Property(t => t.Id).HasColumnName("id")
                                    .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            this.Property(t => t.invoiceId).HasColumnName("invoice_id");
            this.Property(t => t.processId).HasColumnName("process_id");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.createBy).HasColumnName("create_by");

            // The relationship is required: processId must match an existing ProcessStatus key.
            // WithMany() with no argument leaves ProcessStatus without a collection of its logs.
            this.HasRequired(t => t.processStatus)
             .WithMany()
             .HasForeignKey(f => f.processId);

            this.HasKey(t => t.Id);

        }
    }
}
