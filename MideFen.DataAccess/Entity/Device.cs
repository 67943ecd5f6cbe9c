/*
 * Holds one registered device: an integer key, the owning account's Guid, hardware and OS details,
 * a token, app details and timestamps.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class Device
    {
        public int Id { get; set; }
        /// <summary>
        /// A bare Guid with no navigation, so nothing in the mapping ties it to an account row.
        /// </summary>
        public Guid acc_id { get; set; }
        public string deviceType { get; set; }
        public string manufacturer { get; set; }
        public string model { get; set; }
        public string os_version { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string token { get; set; }
        public string appId { get; set; }
        public string appVersion { get; set; }
    }
}
