/*
 * A dashboard task row that keeps CreateDate and TaskProcessCreateDate as nullable DateTime and
 * TaskProcessId as int. DashboardReportTask holds similar values as strings.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public class DashboardTaskReportModel
    {
        public string TaskId { get; set; }
        public string CarRegis { get; set; }
        public string SchedulePlance { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string InsName { get; set; }
        public DateTime? CreateDate { get; set; }
        public string TaskTypeId { get; set; }

        public DateTime? TaskProcessCreateDate { get; set; }
        /// <summary>
        /// Non-nullable, so a row with no process id reads as 0.
        /// </summary>
        public int TaskProcessId { get; set; }

    }
}
