/*
 * Holds a notification state and flag per car registration, and configures how Entity Framework 6
 * persists it. No ToTable call is made, so the table name comes from EF's conventions.
 * MapToStoredProcedures sends inserts, updates and deletes of this entity through stored
 * procedures instead of generated SQL.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class NotifyAlert
    {
        /// <summary>
        /// String primary key, so at most one row can exist per registration, and the value must be
        /// supplied before adding.
        /// </summary>
        public string carRegis { get; set; }
        public int notifyStatus { get; set; }
        public bool isNotify { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
    public class NotifyAlertConfig : EntityTypeConfiguration<NotifyAlert>
    {
        public NotifyAlertConfig()
        {
            // The stored procedures must exist with the names and parameters EF expects by
            // convention, or saving fails; reads still use ordinary queries.
            MapToStoredProcedures();

            //highlight Primary key
            HasKey(t => t.carRegis);
            Property(t => t.carRegis)
                .HasColumnName("carRegis");
            Property(t => t.notifyStatus)
                .HasColumnName("notifyStatus");
            Property(t => t.isNotify)
                   .HasColumnName("isNotify");
            Property(t => t.createDate)
                   .HasColumnName("create_date");
            Property(t => t.updateDate)
                    .HasColumnName("update_date");
            Property(t => t.createBy)
                   .HasColumnName("create_by");
            Property(t => t.updateBy)
                    .HasColumnName("update_by");

        }
    }
}
