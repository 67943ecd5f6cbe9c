/*
 * Holds a cause-of-loss lookup row: a string key, a name, a free-text group string, an active
 * flag, a sort order and audit fields.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class CauseOfLoss
    {
        public string causeId { get; set; }
        public string causeName { get; set; }
        public string causeGroup { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
