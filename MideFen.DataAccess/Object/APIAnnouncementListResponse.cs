/*
 * Two paged announcement containers with identical JSON keys: previous, next and current page,
 * page size, total record count, a criteria string and an announcements array.
 * APIAnnouncementListResponse holds APIAnnouncementInfo objects, while APIAnnouncementList holds
 * Announcement entities from the Entity namespace, so the same page metadata can carry either
 * form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MideFen.DataAccess.Entity;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAnnouncementListResponse
    {
        [DataMember(Name = "previous_page")]
        public int previous_page { get; set; }
        [DataMember(Name = "next_page")]
        public int next_page { get; set; }
        [DataMember(Name = "this_page")]
        public int this_page { get; set; }
        [DataMember(Name = "page_size")]
        public int page_size { get; set; }
        [DataMember(Name = "total_record")]
        public int total_record { get; set; }
        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add items without a null check.
        /// </summary>
        [DataMember(Name = "announcements")]
        public List<APIAnnouncementInfo> Announcements = new List<APIAnnouncementInfo>();
    }

    [DataContract]
    public class APIAnnouncementList
    {
        [DataMember(Name = "previous_page")]
        public int previous_page { get; set; }
        [DataMember(Name = "next_page")]
        public int next_page { get; set; }
        [DataMember(Name = "this_page")]
        public int this_page { get; set; }
        [DataMember(Name = "page_size")]
        public int page_size { get; set; }
        [DataMember(Name = "total_record")]
        public int total_record { get; set; }
        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }

        /// <summary>
        /// Uses the same key as the list above but holds entity objects, whose serialized form
        /// depends on the Announcement type.
        /// </summary>
        [DataMember(Name = "announcements")]
        public List<Announcement> Announcements = new List<Announcement>();
    }
}
