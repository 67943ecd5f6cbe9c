/*
 * Holds two shapes of the same CEO dashboard task row. CEODashboardReportForView keeps
 * ScheduleDate, OnStart and OnEnd as strings, while CEODashboardReportModel keeps them as nullable
 * DateTime, so a row with no value stays null. Code that moves rows between the two must convert
 * those three fields. The other properties share name and type and copy across unchanged.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public class CEODashboardReportForView
    {
        public string TaskId { get; set; }
        public string CarRegis { get; set; }
        public string CarRegisProvinceName { get; set; }
        public string InsId { get; set; }
        public string SchedulePlace { get; set; }
        public string ScheduleDate { get; set; }
        public string ProvinceCode { get; set; }
        public string ProvinceName { get; set; }

        public string TaskTypeId { get; set; }
        public string OnStart { get; set; }
        public string OnEnd { get; set; }
        /// <summary>
        /// This is a plain int in both classes, so when it is unset it reads as 0. That cannot be
        /// told apart from a real zero-minute difference.
        /// </summary>
        public int TimeDiffMinute { get; set; }

        public string SurveyorFirstName { get; set; }
        public string SurveyorLastName { get; set; }
    }

    public class CEODashboardReportModel
    {
        public string TaskId { get; set; }
        public string CarRegis { get; set; }
        public string CarRegisProvinceName { get; set; }
        public string InsId { get; set; }
        public string SchedulePlace { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public string ProvinceCode { get; set; }
        public string ProvinceName { get; set; }

        public string TaskTypeId { get; set; }
        public DateTime? OnStart { get; set; }
        public DateTime? OnEnd { get; set; }
        public int TimeDiffMinute { get; set; }

        public string SurveyorFirstName { get; set; }
        public string SurveyorLastName { get; set; }

    }
}
