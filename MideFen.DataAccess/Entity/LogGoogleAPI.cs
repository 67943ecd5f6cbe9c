/*
 * Records a logged call's URL, account id, result and time, and maps it to the LogGoogleAPI table
 * with a database-generated id.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class LogGoogleAPI
    {
        public int Id { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Not nullable, so an unset value is saved as DateTime.MinValue; it should be set before
        /// the row is added.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public string AccId { get; set; }
        public string Result { get; set; }
    }

    public class LogGoogleAPIConfig:EntityTypeConfiguration<LogGoogleAPI>
    {
        /// <summary>
        /// No explicit base() call is needed; the base constructor still runs implicitly, as it
        /// does in the other configurations.
        /// </summary>
        public LogGoogleAPIConfig()
        {
            this.ToTable("LogGoogleAPI");

            this.Property(t => t.Id).HasColumnName("id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.Url).HasColumnName("url");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.AccId).HasColumnName("acc_id");
            this.Property(t => t.Result).HasColumnName("result");

            this.HasKey(p => p.Id);
        }
    }
}
