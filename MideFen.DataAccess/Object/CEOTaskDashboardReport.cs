using System;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Row of MyContext.GetCEOTaskDashboardReport: one task created in the period.
    /// </summary>
    public class CEOTaskDashboardReport
    {
        public string TaskId { get; set; }
        public string TaskTypeId { get; set; }
        public string InsId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
    }
}
