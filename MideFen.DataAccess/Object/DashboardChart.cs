/*
 * Holds data for the dashboard charts and for the task, template, notification and map-tracking
 * screens. ChartType bundles sixteen chart series and sixteen row lists in four sets: overview,
 * INS, DRY and FRS. Each set carries all-task, approved, cancelled and surveyor figures. Its
 * constructor creates every list empty, so callers can add to any of them without a null check.
 * DashboardChart wraps a list of ChartType, and CeoDashboardReportChartType does the same job for
 * three CEO series. The map-tracking classes pair a typed row, a string-only result row and a
 * search filter.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideFen.DataAccess.Object
{
  /// <summary>
  /// One point of a chart series. Date is a string label, not a DateTime, so ordering or grouping
  /// points by date depends on the text format used when the item is filled.
  /// </summary>
  public class ChartItem
    {
        public string Date { get; set; }
        public int Total { get; set; }
     
    }

    public class ChartType
    {
        /// <summary>
        /// Every list property still has a public setter, so the empty-list guarantee holds only
        /// until a caller assigns null to one of them.
        /// </summary>
        public ChartType()
        {
            ChartOverviewAllTask = new List<ChartItem>();
            ChartOverviewApprovedTask = new List<ChartItem>();
            ChartOverviewCancelledTask = new List<ChartItem>();
            ChartOverviewSurveyor = new List<ChartItem>();
            ChartAllTaskINS = new List<ChartItem>();
            ChartApprovedTaskINS = new List<ChartItem>();
            ChartCancelledTaskINS = new List<ChartItem>();
            ChartSurveyorINS = new List<ChartItem>();
            ChartAllTaskDRY = new List<ChartItem>();
            ChartApprovedTaskDRY = new List<ChartItem>();
            ChartCancelledTaskDRY = new List<ChartItem>();
            ChartSurveyorDRY = new List<ChartItem>();
            ChartAllTaskFRS = new List<ChartItem>();
            ChartApprovedTaskFRS = new List<ChartItem>();
            ChartCancelledTaskFRS = new List<ChartItem>();
            ChartSurveyorFRS = new List<ChartItem>();

            DataOverviewAllTask = new List<DashboardReportTask>();
            DataOverviewApproved = new List<DashboardReportTask>();
            DataOverviewCancelled = new List<DashboardReportTask>();
            DataAllTaskINS = new List<DashboardReportTask>();
            DataApprovedINS = new List<DashboardReportTask>();
            DataCancelledINS = new List<DashboardReportTask>();
            DataAllTaskDRY = new List<DashboardReportTask>();
            DataApprovedDRY = new List<DashboardReportTask>();
            DataCancelledDRY = new List<DashboardReportTask>();
            DataAllTaskFRS = new List<DashboardReportTask>();
            DataApprovedFRS = new List<DashboardReportTask>();
            DataCancelledFRS = new List<DashboardReportTask>();
            // The surveyor sets use DashboardSurveyorReport rows, while the all, approved and
            // cancelled sets use DashboardReportTask.
            DataSurveyorOverview = new List<DashboardSurveyorReport>();
            DataSurveyorDRY = new List<DashboardSurveyorReport>();
            DataSurveyorFRS = new List<DashboardSurveyorReport>();
            DataSurveyorINS = new List<DashboardSurveyorReport>();
        }

        public List<ChartItem> ChartOverviewAllTask{ get; set; }
        public List<ChartItem> ChartOverviewApprovedTask { get; set; }
        public List<ChartItem> ChartOverviewCancelledTask { get; set; }
        public List<ChartItem> ChartOverviewSurveyor { get; set; }
        public List<ChartItem> ChartAllTaskINS { get; set; }
        public List<ChartItem> ChartApprovedTaskINS { get; set; }
        public List<ChartItem> ChartCancelledTaskINS { get; set; }
        public List<ChartItem> ChartSurveyorINS { get; set; }
        public List<ChartItem> ChartAllTaskDRY { get; set; }
        public List<ChartItem> ChartApprovedTaskDRY { get; set; }
        public List<ChartItem> ChartCancelledTaskDRY { get; set; }
        public List<ChartItem> ChartSurveyorDRY { get; set; }
        public List<ChartItem> ChartAllTaskFRS { get; set; }
        public List<ChartItem> ChartApprovedTaskFRS { get; set; }
        public List<ChartItem> ChartCancelledTaskFRS { get; set; }
        public List<ChartItem> ChartSurveyorFRS { get; set; }

        public List<DashboardReportTask> DataOverviewAllTask { get; set; }
        public List<DashboardReportTask> DataOverviewApproved { get; set; }
        public List<DashboardReportTask> DataOverviewCancelled { get; set; }
        public List<DashboardReportTask> DataAllTaskINS { get; set; }
        public List<DashboardReportTask> DataApprovedINS { get; set; }
        public List<DashboardReportTask> DataCancelledINS { get; set; }
        public List<DashboardReportTask> DataAllTaskDRY { get; set; }
        public List<DashboardReportTask> DataApprovedDRY { get; set; }
        public List<DashboardReportTask> DataCancelledDRY { get; set; }
        public List<DashboardReportTask> DataAllTaskFRS { get; set; }
        public List<DashboardReportTask> DataApprovedFRS { get; set; }
        public List<DashboardReportTask> DataCancelledFRS { get; set; }
        public List<DashboardSurveyorReport> DataSurveyorOverview { get; set; }
        public List<DashboardSurveyorReport> DataSurveyorINS { get; set; }
        public List<DashboardSurveyorReport> DataSurveyorDRY { get; set; }
        public List<DashboardSurveyorReport> DataSurveyorFRS { get; set; }

    }

    public class DashboardChart
    {
        /// <summary>
        /// There is no initializer here, unlike ChartType, so ChartTypes is null on a new
        /// DashboardChart until it is assigned.
        /// </summary>
        public List<ChartType> ChartTypes { get; set; }
    }

    public class CeoDashboardReportChartType
    {
        /// <summary>
        /// Starts all three CEO series as empty lists, so a chart with no data comes out empty
        /// rather than null.
        /// </summary>
        public CeoDashboardReportChartType()
        {
            ChartAllTask = new List<ChartItem>();
            ChartInspectionByInsurer = new List<ChartItem>();
            ChartClaimByInsurer = new List<ChartItem>();
        }

        public List<ChartItem> ChartAllTask { get; set; }
        public List<ChartItem> ChartInspectionByInsurer { get; set; }
        public List<ChartItem> ChartClaimByInsurer { get; set; }

    }

    /// <summary>
    /// Every field here is a string, including CreateDate, ApproveDate, CancelDate and
    /// TaskProcessId. DashboardTaskReportModel holds the same kind of values as DateTime? and int,
    /// so dates reach this class already formatted.
    /// </summary>
    public class DashboardReportTask
    {
        public string TaskId { get; set; }
        public string CarRegis { get; set; }
        public string SchedulePlance { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string InsName { get; set; }
        public string CreateDate { get; set; }
        public string TaskTypeId { get; set; }
        public string ApproveDate { get; set; }
        public string CancelDate { get; set; }
        public string TaskProcessId { get; set; }
    }

    /// <summary>
    /// Holds pictures in two forms: TaskPictures as APITaskPicture and TaskPictureList as entity
    /// TaskPicture. Neither list is created here, so both are null until set.
    /// </summary>
    public class InsurerTaskModel
    {
        /// <summary>
        /// The name is fully qualified because this file imports both System.Threading.Tasks and
        /// MideFen.DataAccess.Entity. A bare Task would be ambiguous between the two.
        /// </summary>
        public MideFen.DataAccess.Entity.Task Task { get; set; }
        public TaskProcessLog TaskProcessLog { get; set; }
        public List<APITaskPicture> TaskPictures { get; set; }
        public List<MideFen.DataAccess.Entity.TaskPicture> TaskPictureList { get; set; }
    }

    /// <summary>
    /// Reuses resultCaseCarDetail for three car slots. None of them is created by default, so a
    /// slot the caller does not fill is null.
    /// </summary>
    public class NaTemplateModel
    {
        public string schedulePlance { get; set; }
        public DateTime? accidentDate { get; set; }
        public string policyType { get; set; }
        public string resultCase { get; set; }
        public resultCaseCarDetail resultCaseTrue { get; set; }
        public resultCaseCarDetail resultCaseFalse { get; set; }
        public resultCaseCarDetail carParty { get; set; }
    }

    public class resultCaseCarDetail
    {
        public string TitleCar { get; set; }
        public string carRegis { get; set; }
        public string policyType { get; set; }

        public string insurance { get; set; }
    }

    /// <summary>
    /// MapTrackingResultModel has the same field names, but AccId, CountTask and FirstTimeReceived
    /// become strings there. Mapping across therefore needs formatting, and a null CountTask or
    /// AccId has to be turned into some string.
    /// </summary>
    public class MapTrackingModel
    {
        public string SurveyName { get; set; }
        public string DepName { get; set; }
        public string Tel { get; set; }
        public bool? IsAvailable { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public Guid? AccId { get; set; }
        public int? CountTask { get; set; }
        public DateTime? FirstTimeReceived { get; set; }
        public string HourPerDay { get; set; }
        public string DepId { get; set; }
    }

    public class MapTrackingResultModel
    {
        public string SurveyName { get; set; }
        public string DepName { get; set; }
        public string Tel { get; set; }
        public bool? IsAvailable { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string AccId { get; set; }
        public string CountTask { get; set; }
        public string FirstTimeReceived { get; set; }
        public string HourPerDay { get; set; }
        public string DepId { get; set; }
    }

    /// <summary>
    /// RowStart, RowEnd and Size are nullable, so an unset paging value stays null rather than
    /// becoming 0. CountTask, FirstTimeReceived and HourPerDay are strings here, as in the result
    /// row.
    /// </summary>
    public class MapTrackingSearchModel
    {
        public string DepId { get; set; }
        public Guid? ComId { get; set; }
        public int? RowStart { get; set; }
        public int? RowEnd { get; set; }
        public string SurveyName { get; set; }
        public string DepName { get; set; }
        public string CountTask { get; set; }
        public string FirstTimeReceived { get; set; }
        public string HourPerDay { get; set; }
        public int? Size { get; set; }
    }


    /// <summary>
    /// Unlike the other classes in this file, it exposes public fields rather than properties.
    /// notifyType is nullable, so an unset type stays null.
    /// </summary>
    public class NotifyObject
    {
        public string title;
        public int? notifyType;
        public string taskID;
    }
}
