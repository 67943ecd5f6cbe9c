/*
 * Declares the Announcement entity and maps it onto the Announcement table with Entity Framework 6
 * fluent configuration. The config class gives every scalar property its column, makes Id the key
 * and links each announcement optionally to one AnnouncementType through the string
 * AnnouncementTypeId. All of the mapping runs in the config constructor when EF builds the model,
 * so the class has to be registered with the model builder before the context is first used.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// The Nullable properties map to nullable columns, so IsSend and IsActive have three states,
    /// and a null value is not the same as false when queries filter on them.
    /// </summary>
    public class Announcement
    {
        public int Id { get; set; }
        public string AnnouncementTypeId { get; set; }
        public string Title { get; set; }
        public string ContentUrl { get; set; }
        public string Picture { get; set; }
        public string GroupSendTo { get; set; }
        public Nullable<DateTime> DatetimeSend { get; set; }
        public Nullable<bool> IsSend { get; set; }
        public Nullable<DateTime> ExpireDate { get; set; }
        public string DeviceType { get; set; }
        public string AppSend { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public string ShortDesc { get; set; }
        public Nullable<Guid> CompanyId { get; set; }
        public string DepId { get; set; }
        /// <summary>
        /// Being virtual lets EF proxies load it lazily when proxy creation is on. It has no column
        /// of its own and is resolved from AnnouncementTypeId by the relationship configured below.
        /// </summary>
        public virtual AnnouncementType AnnouncementType { get; set; }
        public string Topic { get; set; }
        public string ContentHTML { get; set; }
    }

	public class AnnouncementConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Announcement>
	{
		public AnnouncementConfig()
        {
            this.ToTable("Announcement");
            // No generated option is set for Id, so EF6's convention for an int key applies and
            // the database supplies the value on insert.
            this.Property(t => t.Id).HasColumnName("id");
            this.Property(t => t.AnnouncementTypeId).HasColumnName("announcement_type_id");
            this.Property(t => t.Title).HasColumnName("title");
            this.Property(t => t.ContentUrl).HasColumnName("content_url");
            this.Property(t => t.Picture).HasColumnName("picture");
            this.Property(t => t.GroupSendTo).HasColumnName("group_send_to");
            this.Property(t => t.DatetimeSend).HasColumnName("datetime_send");
            this.Property(t => t.IsSend).HasColumnName("is_send");
            this.Property(t => t.ExpireDate).HasColumnName("expire_date");
            this.Property(t => t.AppSend).HasColumnName("app_send");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.DeviceType).HasColumnName("device_type");
            this.Property(t => t.ShortDesc).HasColumnName("short_desc");
            this.Property(t => t.CompanyId).HasColumnName("com_id");
            this.Property(t => t.DepId).HasColumnName("dep_id");
            this.Property(t => t.Topic).HasColumnName("topic");
            this.Property(t => t.ContentHTML).HasColumnName("content_html");

            // Primary Key
            this.HasKey(t => t.Id);

            // This is an optional many-to-one with no collection on AnnouncementType, so a null
            // AnnouncementTypeId leaves the announcement untyped. The string type argument has to
            // match the type of AnnouncementType's key.
            this.HasOptional(t => t.AnnouncementType)
                .WithMany()
                .HasForeignKey<string>(f => f.AnnouncementTypeId);
        }
	}
}
