/*
 * Maps a running-number row to tbmtrunning, where each row is keyed by RunningPrefix alone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class MtRunning
    {
        /// <summary>
        /// Because the key is RunningPrefix only, one row exists per prefix; counters for different
        /// months or years of the same prefix cannot be stored as separate rows.
        /// </summary>
        public string RunningPrefix { get; set; }
        public int RunningNumber { get; set; }
        public string RunningMonth { get; set; }
        public int RunningYear { get; set; }
    }

    public class MtRunningConfig : EntityTypeConfiguration<MtRunning>
    {
        public MtRunningConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbmtrunning");
            this.Property(t => t.RunningMonth).HasColumnName("RunningMonth");
            this.Property(t => t.RunningNumber).HasColumnName("RunningNumber");
            this.Property(t => t.RunningPrefix).HasColumnName("RunningPrefix");
            this.Property(t => t.RunningYear).HasColumnName("RunningYear");

            // Primary Key
            this.HasKey(t => t.RunningPrefix);
        }
    } 
}
