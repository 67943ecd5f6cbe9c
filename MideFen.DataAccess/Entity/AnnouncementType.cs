using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Announcement type lookup; its string key is the target of Announcement.AnnouncementTypeId.
    /// </summary>
    public class AnnouncementType
    {
        public string AnnouncementTypeId { get; set; }
        public string AnnouncementTypeName { get; set; }
        public string AnnouncementTypeNameEn { get; set; }
        public bool? IsActive { get; set; }
        public int? Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
    }
}
