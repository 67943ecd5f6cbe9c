/*
 * Describes one process stage that ProcessLog rows point to: its id and name, the ordering fields
 * sequence, parentSeq and sort, a role type, an active flag and audit fields. It carries no logic.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class ProcessStatus
    {
        public int ProcessId { get; set; }
        public string ProcessName { get; set; }
        public int sequence { get; set; }
        public string parentSeq { get; set; }
        public string roleType { get; set; }
        public int sort { get; set; }
        public bool isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
