/*
 * Lookup entity for notification types, mapped to the NotifyType table with a numeric id, a
 * display name, a sort order, an active flag and audit columns.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class NotifyType
    {
        /// <summary>
        /// A single int key, so EF6 treats it as a database-generated identity by convention; leave
        /// it 0 on insert and read it back after saving.
        /// </summary>
        public int notifyId { get; set; }
        public string notifyName { get; set; }
        /// <summary>
        /// Display order only; nothing in the mapping makes it unique.
        /// </summary>
        public int sort { get; set; }
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
    public class NotifyTypeConfig : EntityTypeConfiguration<NotifyType>
    {
        public NotifyTypeConfig()
        {
            //table name on database
            ToTable("NotifyType");

            //highlight Primary key
            HasKey(t => t.notifyId);
            Property(t => t.notifyId)
                .HasColumnName("notify_id");
            // HasMaxLength(50) makes EF validation reject names longer than 50 characters when
            // saving.
            Property(t => t.notifyName)
                .HasColumnName("notify_name")
                .HasMaxLength(50);
            Property(t => t.sort)
                .HasColumnName("sort");
            Property(t => t.isActive)
                   .HasColumnName("isActive");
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
