/*
 * Shared announcement fields: id, type id, title, content URL, send time, short description and
 * update time. Every member is a string, including the two date values, so their format is
 * whatever the sender writes; nothing here parses them.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIBaseAnnouncement
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }
        [DataMember(Name = "announcement_type_id")]
        public string AnnouncementTypeId { get; set; }
        [DataMember(Name = "title")]
        public string Title { get; set; }
        [DataMember(Name = "content_url")]
        public string ContentUrl { get; set; }
        [DataMember(Name = "datetime_send")]
        public string DatetimeSend { get; set; }

        [DataMember(Name = "short_desc")]
        public string ShortDesc { get; set; }
        [DataMember(Name = "update_date")]
        public string UpdateDate { get; set; }
    }
}
