/*
 * Holds one log entry: long identifiers, a note, coordinates kept as strings, two user identifiers
 * and a non-nullable creation time.
 */
using System;

namespace MideFen.DataAccess.Entity
{


    public class ILertULog
    {
        public long ID { get; set; }
        public long LertID { get; set; }
        public string Note { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string IlertuUserID { get; set; }
        public string ClaimDiUserID { get; set; }
        public DateTime CreatedDatetime { get; set; }
    }
}
