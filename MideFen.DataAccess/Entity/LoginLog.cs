/*
 * Records one login event (user, IP address, browser, access type, access status and time) and
 * maps it to the LoginLog table, whose id the database generates.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class LoginLog
    {
        public int id { get; set; }
        /// <summary>
        /// Nullable, so a row can be saved without a timestamp.
        /// </summary>
        public Nullable<DateTime> LogDate { get; set; }
        public string user_id { get; set; }
        public string ip_address { get; set; }
        public string web_browser { get; set; }
        public string access_type { get; set; }
        public string access_status { get; set; }
    }

    public class  LoginLogConfig:EntityTypeConfiguration<LoginLog>
    {
        public LoginLogConfig():base()
        {
            this.ToTable("LoginLog");
            // The properties keep snake_case names, so most columns match them exactly; only
            // LogDate is renamed, to log_date.
            this.Property(x => x.id).HasColumnName("id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(x => x.LogDate).HasColumnName("log_date");
            this.Property(x => x.user_id).HasColumnName("user_id");
            this.Property(x => x.ip_address).HasColumnName("ip_address");
            this.Property(x => x.web_browser).HasColumnName("web_browser");
            this.Property(x => x.access_type).HasColumnName("access_type");
            this.Property(x => x.access_status).HasColumnName("access_status");

            this.HasKey(p => p.id);
        }
    }
}
