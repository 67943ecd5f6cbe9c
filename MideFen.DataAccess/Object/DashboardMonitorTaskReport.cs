/*
 * Carries per-surveyor task counts for a monitoring report over a date range. MonitorTaskModel
 * pairs the department and date filter with the result. MonitorTaskReport holds a shared list of
 * dates plus one MonitorTaskItemReport per account. In each item, nothing links a count in
 * TotalTask or FinishTask to a date except its position in the list.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    public class MonitorTaskModel
    {
        public string DepId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public MonitorTaskReport MonitorTaskReport { get; set; }
    }

    public class MonitorTaskReport
    {
        public MonitorTaskReport()
        {
            MonitorTaskItemReports = new List<MonitorTaskItemReport>();
            CreateDate = new List<DateTime>();
        }
        public List<DateTime> CreateDate { get; set; }
        public List<MonitorTaskItemReport> MonitorTaskItemReports { get; set; }
    }

    public class MonitorTaskItemReport
    {
        public Guid? AccId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DeptName { get; set; }
        /// <summary>
        /// These three item lists are not initialised, unlike the two lists in MonitorTaskReport,
        /// so they are null until set.
        /// </summary>
        public List<DateTime> CreateDate { get; set; }
        public List<int> TotalTask { get; set; }
        public List<int> FinishTask { get; set; }
    }
}
