/*
 * Dashboard data in two layers. DashboardReportModel holds the per-date counters read from the
 * data source. DashboardReport holds the date range, today's totals, speed figures in minutes and
 * the CEO report rows for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.DataAccess.Object
{
    public class DashboardReport
    {
        /// <summary>
        /// The range is kept as unparsed strings.
        /// </summary>
        public string StartDate { get; set; } 
        public string EndDate { get; set; }
        public int TotalClaimInsuranceToday { get; set; }
        public int TotalClaimAllToday { get; set; }
        public int TotalInspectionInsuranceToday { get; set; }
        public int TotalInspectionAllToday { get; set; }
        /// <summary>
        /// The average and maximum are stored separately; nothing here derives one from the other.
        /// </summary>
        public double AverageSpeedMinute { get; set; }
        public double MaxSpeedMinute { get; set; }
        public List<CEODashboardReportForView> CEODashboardReports { get; set; }
    }


    /// <summary>
    /// this model for create get count from data source
    /// </summary>
    public class DashboardReportModel
    {
        /// <summary>
        /// Each suffix, INS, DRY and FRS, has the same four counters: approved, cancelled, all
        /// tasks and surveyors.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public int ApprovedINS { get; set; }
        public int CancelledINS { get; set; }
        public int AlltaskINS { get; set; }

        public int ApprovedDRY { get; set; }
        public int CancelledDRY { get; set; }
        public int AlltaskDRY { get; set; }

        public int ApprovedFRS { get; set; }
        public int CancelledFRS { get; set; }
        public int AlltaskFRS { get; set; }

        public int SurveyorINS { get; set; }
        public int SurveyorDRY { get; set; }
        public int SurveyorFRS { get; set; }
    }
}
