/*
 * Lists announcements by id alone: each element of the announcements array carries only an id
 * string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAnnouncementActiveResponse
    {
        /// <summary>
        /// Starts as an empty list, so a newly built response serializes an empty array rather than
        /// null.
        /// </summary>
        [DataMember(Name = "announcements")]
        public List<APIBaseAnnouncementActive> Announcements = new List<APIBaseAnnouncementActive>();
    }

    [DataContract]
    public class APIBaseAnnouncementActive
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }
    }
}
