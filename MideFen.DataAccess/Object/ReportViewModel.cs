/*
 * Holds filters and results for the report screens. ReportViewModel carries string filters plus
 * one result list per report kind. ReportSearchModel repeats most of those filters with only the
 * TaskReport list. All these filters are strings, so telling null from empty and parsing the dates
 * is up to whoever reads them. ReportBribefenSearchModel and ReportBribefenViewModel carry
 * TRAdvertiseTemp rows.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// None of the result lists is initialised. A list the report did not fill is null, not empty,
    /// so a view must check before iterating.
    /// </summary>
    public class ReportViewModel
    {
        public string RepTaskId { get; set; }
        public string RepTaskProcessId { get; set; }
        public string RepInsurerId { get; set; }
        public string RepInsurerDeptId { get; set; }
        public string RepTaskTypeId { get; set; }
        public string RepDepartmentId { get; set; }
        public string RepStartDate { get; set; }
        public string RepEndDate { get; set; }
        public string RepTaskDisplay { get; set; }
        public List<TaskReport> TaskReportData { get; set; }

        public List<TaskInspectionReport> TaskInspectionReportData { get; set; }

        public List<InsPaymentReport> InsPaymentReportData { get; set; }

        public List<InsCountTaskReport> InsCountTaskReportData { get; set; }

        public List<InsTaskIncomeReport> InsTaskIncomeReport { get; set; }

        public List<InsTaskApproveReport> InsTaskApproveReport { get; set; }

        public List<InsTaskContactedCustomerReport> InsTaskContactedCustomerReport { get; set; }

        public string RepProvinceCode { get; set; }
        public string RepAmphurCode { get; set; }
        public string RepDistrictCode { get; set; }
        public string RepCarRegis { get; set; }
        public string RepComId { get; set; }
        public string RepAssignAccId { get; set; }
        public List<TaskCountClaimReport> TaskCountClaimReport { get; set; }
        public List<TaskCountClaimProvinceReport> TaskCountClaimProvinceReport { get; set; }
        public List<TaskCountClaimCompanyAssignReport> TaskCountClaimCompanyAssignReport { get; set; }
        public List<TaskCallCenterReport> TaskCallCenterReport { get; set; }
    }

    /// <summary>
    /// Uses RepProcessId and RepEmployeeId where ReportViewModel has RepTaskProcessId and
    /// RepAssignAccId, and it has no RepInsurerDeptId. Copying values by name between the two
    /// classes therefore drops those filters.
    /// </summary>
    public class ReportSearchModel
    {
        public string RepTaskDisplay { get; set; }
        public string RepProcessId { get; set; }
        public string RepInsurerId { get; set; }
        public string RepTaskTypeId { get; set; }
        public string RepDepartmentId { get; set; }
        public string RepStartDate { get; set; }
        public string RepEndDate { get; set; }
        public List<TaskReport> TaskReportData { get; set; }

        public string RepProvinceCode { get; set; }
        public string RepAmphurCode { get; set; }
        public string RepDistrictCode { get; set; }
        public string RepCarRegis { get; set; }
        public string RepComId { get; set; }
        public string RepEmployeeId { get; set; }
    }

    /// <summary>
    /// Same fields as ReportBribefenViewModel; keep the two matched. The int filters default to 0
    /// rather than null, so a 0 has to be read as "no filter" or it will match only zero values.
    /// </summary>
    public class ReportBribefenSearchModel
    {
        public int TRAdvertiseID { get; set; }
        public int ClaimType { get; set; }
        public int InsurerID { get; set; }
        public string SurvJobNo { get; set; }
        public string RefClaimNo { get; set; }
        public string PrbNumber { get; set; }
        public string AccPolicyNo { get; set; }
        public string AssuredName { get; set; }
        public string TxtCallPlace { get; set; }
        public string TxtCallCause { get; set; }
        public string TxtCallName { get; set; }
        public string PolicyType { get; set; }
        public int AdvertiseStatus { get; set; }

        /// <summary>
        /// These two arrays sit beside the single AdvertiseStatus int and stay null until set. A
        /// reader building a query must handle null and an empty array as separate states.
        /// </summary>
        public int[] NoAdvertiseStatus { get; set; }
        public int[] AdvertiseStatuses { get; set; }

        public int TypeJob { get; set; }
        public List<TRAdvertiseTemp> TRAdvertiseData { get; set; }
        /// <summary>
        /// The dates are strings, so nothing in this class enforces their format.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }

    }
    public class ReportBribefenViewModel
    {
        public int TRAdvertiseID { get; set; }
        public int ClaimType { get; set; }
        public int InsurerID { get; set; }
        public string SurvJobNo { get; set; }
        public string RefClaimNo { get; set; }
        public string PrbNumber { get; set; }
        public string AccPolicyNo { get; set; }
        public string AssuredName { get; set; }
        public string TxtCallPlace { get; set; }
        public string TxtCallCause { get; set; }
        public string TxtCallName { get; set; }
        public string PolicyType { get; set; }
        public int AdvertiseStatus { get; set; }

        public int[] NoAdvertiseStatus { get; set; }
        public int[] AdvertiseStatuses { get; set; }

        public int TypeJob { get; set; }
        public List<TRAdvertiseTemp> TRAdvertiseData { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

    }

    /// <summary>
    /// A result row whose date fields are non-nullable DateTime, so a missing date reads as
    /// DateTime.MinValue rather than null.
    /// </summary>
    public class TRAdvertiseTemp
    {
        public int TRAdvertiseID { get; set; }
        public DateTime TRAdvertiseDate { get; set; }
        /// <summary>
        /// The time of day is kept apart from the date. A full timestamp is TRAdvertiseDate.Date +
        /// TRAdvertiseTime; for example, a date at midnight plus a TimeSpan of 14:30 gives 14:30 on
        /// that day.
        /// </summary>
        public TimeSpan TRAdvertiseTime { get; set; }
        public int ClaimType { get; set; }
        public string SurveyID { get; set; }
        public string SurveyName { get; set; }
        public int InsurerID { get; set; }
        public string InsurerName { get; set; }
        public string SurvJobNo { get; set; }
        public string RefClaimNo { get; set; }
        public string AccPolicyNo { get; set; }
        public DateTime PolicyStart { get; set; }
        public DateTime PolicyEnd { get; set; }
        public string AssuredName { get; set; }
        public string TxtCallPlace { get; set; }
        public string TxtCallCause { get; set; }
        public string TxtCallName { get; set; }
        public string PolicyType { get; set; }
        public int AdvertiseStatus { get; set; }

        /// <summary>
        /// Carries display text next to the numeric AdvertiseStatus. CreateByName does the same for
        /// the CreateBy id.
        /// </summary>
        public string AdvertiseStatusName { get; set; }

        public string CreateBy { get; set; }

        public string CreateByName { get; set; }
        public DateTime CreateDate { get; set; }

        public int TypeJob { get; set; }
        // เิพิ่มหมายเลขมือถือ
        public string TxtDriName1 { get; set; }
        public string TxtDriTel1 { get; set; }
        /// <summary>
        /// Also non-nullable, so a row with no call date reads as DateTime.MinValue.
        /// </summary>
        public DateTime TxtCallDate { get; set; }
    }
}
