/*
 * Adds no members, so it serializes exactly the fields of APIBaseAnnouncement.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAnnouncementInfo : APIBaseAnnouncement
    {
    }
}
