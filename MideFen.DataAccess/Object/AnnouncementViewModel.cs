/*
 * Announcement screen models: AnnouncementViewModel holds filter values as strings alongside the
 * Announcement entities to show, and AnnouncementDataTables is one flat display row.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Every filter, including the dates and the active flag, is a string that callers parse;
    /// Announcements isn't created here and stays null until assigned.
    /// </summary>
    public class AnnouncementViewModel
    {
        public string AnnouncementTypeId { get; set; }
        public string AnnouncementCompanyId { get; set; }
        public string AnnouncementDepartmentId { get; set; }
        public string AnnouncementDeviceType { get; set; }
        public string AnnouncementStartDate { get; set; }
        public string AnnouncementEndDate { get; set; }
        public string AnnouncementAppSend { get; set; }
        public string AnnouncementIsActive { get; set; }
        public List<Announcement> Announcements { get; set; }
    }

    /// <summary>
    /// All fields are strings except Sort, an int that defaults to 0 when not set, so ids, flags
    /// and dates must be turned into text before a row is filled.
    /// </summary>
    public class AnnouncementDataTables
    {
        public string Id { get; set; }
        public string AnnouncementTypeId { get; set; }
        public string AnnouncementTypeName { get; set; }
        public string Title { get; set; }
        public string ContentUrl { get; set; }
        public string GroupSendTo { get; set; }
        public string DatetimeSend { get; set; }
        public string IsSend { get; set; }
        public string ExpireDate { get; set; }
        public string DeviceType { get; set; }
        public string AppSend { get; set; }
        public string IsActive { get; set; }
        public int Sort { get; set; }
        public string CreateDate { get; set; }
        public string UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }

        /// <summary>
        /// ShortDesc is a plain auto-property like the others; putting set before get has no
        /// effect.
        /// </summary>
        public string ShortDesc
        {
            set; get;
        }

        public string ComId { get; set; }
        public string ComName { get; set; }
        public string DepId { get; set; }
        public string DepName { get; set; }
        public string AnnouncementStartDate { get; set; }
        public string AnnouncementEndDate { get; set; }
    }
}
