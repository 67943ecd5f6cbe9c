/*
 * Plain data carriers for reports, dashboards, surveyor lists and data-table views. They hold
 * search filters going in and rows or totals coming out, and none of them reads or writes the
 * database. Most filter dates and many row values are strings, so parsing and formatting happen in
 * whatever code fills or reads them. KPIReport is the only type that builds its own collections,
 * and every other list property stays null until assigned. TaskProcessLogCreateBy pairs an object
 * with an AccountProfile and demands, through a cast, that the object be a Task.
 */
using System;
using System.Collections.Generic;
using MideFen.DataAccess.Entity;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Result holder for a KPI report, with the report dates, the item rows and the account they
    /// belong to.
    /// </summary>
    public class KPIReport
    {
        /// <summary>
        /// Every property is filled here, so callers can add to CreateDate and KPIItemReports
        /// without null checks. A new AccountProfile is also created, so an unset account shows up
        /// as an empty object, not as null.
        /// </summary>
        public KPIReport()
        {
            this.KPIItemReports = new List<KPIItemReport>();
            this.CreateDate = new List<DateTime>();
            this.AccountProfile = new AccountProfile();
        }

        public List<DateTime> CreateDate { get; set; }
        public List<KPIItemReport> KPIItemReports { get; set; }
        public AccountProfile AccountProfile { get; set; }
    }
    /// <summary>
    /// Couples a task object with an AccountProfile. obj stays typed as object even though the
    /// constructor only accepts a Task.
    /// </summary>
    public class TaskProcessLogCreateBy
    {
        public object obj { get; set; }
        public AccountProfile AccountProfile { get; set; }

        /// <summary>
        /// obj must be a Task. The cast throws InvalidCastException for any other type. A null obj
        /// passes the cast but throws NullReferenceException when taskId is read, and in both cases
        /// neither property gets set.
        /// </summary>
        public TaskProcessLogCreateBy(object obj,AccountProfile AccountProfile)
        {
            Task t = (Task)obj;
            string s = t.taskId;
            this.obj = obj;
            this.AccountProfile = AccountProfile;
        }
    }
    /// <summary>
    /// One row of a KPI report. Unlike KPIReport, it has no constructor, so CreateDate, FinishTask
    /// and FinishTask2 are null until a caller assigns them.
    /// </summary>
    public class KPIItemReport
    {
        public string AccName { get; set; }
        public string DeptName { get; set; }
        public List<DateTime> CreateDate { get; set; }
        /// <summary>
        /// TotalTask is a single count, while FinishTask and FinishTask2 hold lists of counts.
        /// </summary>
        public int TotalTask { get; set; }
        public List<int> FinishTask { get; set; }
        public List<int> FinishTask2 { get; set; }
    }
    /// <summary>
    /// Filter for KPI searches. The value-type fields default to 0 or Guid.Empty when unset, so an
    /// unset TaskProcessId, RoleId, AssignAccId or ComId looks the same as an explicit 0 or
    /// Guid.Empty.
    /// </summary>
    public class KPISearchModel
    {
        public String TaskId { get; set; }
        public int TaskProcessId { get; set; }

        public String InsurerId { get; set; }
        public String TaskTypeId { get; set; }
        public String DepartmentId { get; set; }

        /// <summary>
        /// Dates arrive as strings in whatever format the caller sends, and nothing here parses
        /// them.
        /// </summary>
        public String StartDate { get; set; }
        public String EndDate { get; set; }
        public Guid AssignAccId { get; set; }

        public int RoleId { get; set; }
        /// <summary>
        /// page and size are plain ints with no range check here, so a 0 or negative value reaches
        /// whatever code pages the results.
        /// </summary>
        public int page { get; set; }
        public int size { get; set; }
        public Guid ComId { get; set; }
        /// <summary>
        /// Lets one object carry both the search filter and the KPIReport it produced.
        /// </summary>
        public KPIReport KPIReport { get; set; }
    }
    /// <summary>
    /// Report wrapper whose top-level fields repeat those of each SurveyorOnline row and add the
    /// row list. SurveyorOnlines is null until set.
    /// </summary>
    public class SurveyorOnlineReportModel
    {
        public string FullName { get; set; }
        public string DeptName { get; set; }
        public string DeptId { get; set; }
        public int TimeOnline { get; set; }
        public int Tasks { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public List<SurveyorOnline> SurveyorOnlines { get; set; }
    }
    public class SurveyorOnline
    {
        /// <summary>
        /// AccId is nullable here, unlike SurveryorTracking.AccId, so a row can exist without an
        /// account id.
        /// </summary>
        public Guid? AccId { get; set; }
        public string FullName { get; set; }
        public string DeptName { get; set; }
        public string DeptId { get; set; }
        public int TimeOnline { get; set; }
        public int Tasks { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }

    /// <summary>
    /// Filter and result for cancelled tasks. StartDate, EndDate, TaskTypeId and InsId narrow the
    /// search, and Tasks holds the rows.
    /// </summary>
    public class TaskCancelReportModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public List<TaskCancelModel> Tasks { get; set; }
        public string TaskTypeId { get; set; }
        public string InsId { get; set; }
    }
    /// <summary>
    /// CreateDate and CancelDate are non-nullable DateTime values, so a missing date reads as
    /// DateTime.MinValue rather than null.
    /// </summary>
    public class TaskCancelModel
    {
        public string TaskId { get; set; }
        /// <summary>
        /// TaskProcessId and CommentId are ints, so an unset value reads as 0.
        /// </summary>
        public int TaskProcessId { get; set; }
        public int CommentId { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateBy { get; set; }
        public string ReasonDesc { get; set; }
        public string AccId { get; set; }
        public string CommentTypeId { get; set; }
        public string CommentDesc { get; set; }

        public string CarRegis { get; set; }
        public string InsName { get; set; }
        public string SchedulePlance { get; set; }


        public DateTime CancelDate { get; set; }
        public string CancelBy { get; set; }
        public string CarProvince { get; set; }
        public string TaskTypeName { get; set; }
    }
    /// <summary>
    /// Filter and result for the insured-task report. TaskProcessId is a string here but an int in
    /// TaskCancelModel, so comparing the two needs a conversion.
    /// </summary>
    public class TaskInsureReportModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public List<TaskInsureModel> Tasks { get; set; }
        public string TaskTypeId { get; set; }
        public string InsId { get; set; }
        public string TaskProcessId { get; set; }
        public string InsureDepartmentId { get; set; }
        public string DepartmentId { get; set; }

    }
    public class TaskInsureModel
    {
        public string TaskId { get; set; }
        public string InsName { get; set; }
        public string IspRef1 { get; set; }
        public string IspRef2 { get; set; }
        public string IspPolicyPerson { get; set; }
        public string IspPolicyTel { get; set; }
        public string BrandName { get; set; }
        public string CarModelName { get; set; }
        public string CarRegis { get; set; }
        public string ProvinceName { get; set; }
        public string SchedulePlace { get; set; }
        /// <summary>
        /// ScheduleDate is non-nullable, so a row without a schedule carries DateTime.MinValue.
        /// </summary>
        public DateTime ScheduleDate { get; set; }
        public string InformerName { get; set; }
        public string InformerTel { get; set; }
        public string Description { get; set; }
        public string InsuranceRemark { get; set; }
        public string DamageInfo { get; set; }
        public string TaskProcessName { get; set; }
        public string InsurerDepartmentName { get; set; }
    }

    
    /// <summary>
    /// Filter and result for status tracking. The dates, InsId and DeptId narrow the search, and
    /// TaskStatusTrackings holds the rows.
    /// </summary>
    public class TaskStatusTrackingReportModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string InsId { get; set; }
        public string DeptId { get; set; }
        public List<TaskStatusTracking> TaskStatusTrackings { get; set; }
    }
    public class TaskStatusTracking
    {
        public string TaskId { get; set; }
        /// <summary>
        /// Unlike the insured-task row, the dates in this class are nullable, so an absent value
        /// stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? AccidentDate { get; set; }
        public string InsName { get; set; }
        public string PolicyClaimNo { get; set; }
        public string ActNo { get; set; }
        public string CarRegis { get; set; }
        public string TaskProcessName { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public string SurveyorName { get; set; }
        public string OwnerName { get; set; }
        public string TaskTypeId { get; set; }
        public string SchedulePlace { get; set; }

        /// <summary>
        /// Each of these timestamps is nullable, so any stage not yet reached stays null. A
        /// duration between two of them is only defined when both are present.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public DateTime? OpenTask { get; set; }
        public DateTime? StartTask { get; set; }
        public DateTime? Arrived { get; set; }
        public DateTime? SendTask { get; set; }
        public DateTime? PreApprove { get; set; } 
        public DateTime? KeyInformation { get; set; } 
        /// <summary>
        /// PreApproveBy and KeyInformationBy are strings that pair with the PreApprove and
        /// KeyInformation times above.
        /// </summary>
        public string PreApproveBy { get; set; }
        public string KeyInformationBy { get; set; }
        public DateTime? RecieveEmailDate { get; set; }
        public DateTime? OriginalDocumentDate { get; set; }

        public DateTime? IsScanDocDate { get; set; }
        public string CommentDesc { get; set; }
        public string IsScanDocUser { get; set; }

        /// <summary>
        /// The CP-prefixed fields form a group separate from CarDriverName and CarDriverTitleName.
        /// Each group has its own driver name, and the damage totals are split the same way.
        /// </summary>
        public string CPCarDriverName { get; set; }
        public string CPCarDriverTel { get; set; }

        public string CPPolicyType { get; set; }
        /// <summary>
        /// Both damage totals are nullable doubles, so a sum over rows has to handle null.
        /// </summary>
        public double? CPSummaryDamageCar { get; set; }

        public string CPInsName { get; set; }

        public string CPTitleName { get; set; }
        public string CarDriverName { get; set; }
        public string CarDriverTitleName { get; set; }
        public string NaAccidentDetail { get; set; }

        public double? SummaryDamageInsurerCar { get; set; }
        public string PROVINCE_NAME { get; set; }
        public string TaskTypeName { get; set; }


    }
    /// <summary>
    /// Dashboard bundle of three lists. The rows are keyed by Ins_name, by Surveyor and by
    /// province, and each row carries Claim and ISP counts plus their cancelled counts.
    /// </summary>
    public class DashboardReportOverview
    {
        public List<DashboardReportTasks> Tasks { get; set; }
        public List<DashboradSurveyor> Surveyor { get; set; }
        public List<DashboradJobProvice> JobProvice { get; set; }

    }

    public class DashboardReportTasks
    {
        public string Ins_name { get; set; }
        public int Claim { get; set; }
        public int ISP { get; set; }
        public int Claim_cancel { get; set; }
        public int ISP_cancel { get; set; }

    }

    public class DashboradSurveyor
    {
        public string Surveyor { get; set; }
        public int Claim { get; set; }
        public int ISP { get; set; }
        public int Claim_cancel { get; set; }
        public int ISP_cancel { get; set; }
    }

    /// <summary>
    /// province_code is an int here but a string in MapReportSurveyor, so matching the two needs a
    /// conversion.
    /// </summary>
    public class DashboradJobProvice
    {
        public int province_code { get; set; }
        public string Province { get; set; }
        public int Claim { get; set; }
        public int ISP { get; set; }
        public int Claim_cancel { get; set; }
        public int ISP_cancel { get; set; }
    }
    public class MapReportSurveyor
    {
        public string province_code { get; set; }
        public string Province { get; set; }
        public int Claim { get; set; }
        public int ISP { get; set; }
        public int Outsource { get; set; }
        public int Bike { get; set; }
        public int Surveyor { get; set; }

    }
    /// <summary>
    /// Surveyor row with a location. distance is a string while dist is a nullable double, so both
    /// a text and a numeric distance can be carried.
    /// </summary>
    public class SurveyorDistance
    {
        public Guid accId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string gender { get; set; }
        public string tel { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public string picture { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public int trackingId { get; set; }
        public string distance { get; set; }
        /// <summary>
        /// isonline, isInspection and isClaim are nullable, so null is a third state next to true
        /// and false.
        /// </summary>
        public Boolean? isonline { get; set; }
        public System.DateTime createDate { get; set; }
        public string depName { get; set; }
        public Boolean? isInspection { get; set; }
        public Boolean? isClaim { get; set; }
        public string rankId { get; set; }
        public int? roleId { get; set; }
        public string roleName { get; set; }
        public double? dist { get; set; }
        /// <summary>
        /// isWorking is an int, not a bool like isonline, so it can hold values other than 0 and 1.
        /// </summary>
        public int isWorking { get; set; }

    }
    /// <summary>
    /// Task row with a non-nullable dist, so an unset distance reads as 0, the same as a real zero
    /// distance.
    /// </summary>
    public class TaskBroadcastDistance
    {
        public string task_id { get; set; }
        public DateTime? schedule_date { get; set; }
        public Boolean? isBike { get; set; }
        public double dist { get; set; }
    }
    /// <summary>
    /// Task list row for a surveyor. create_date and schedule_date are nullable, while distance is
    /// a non-nullable double that defaults to 0.
    /// </summary>
    public class SurveyorTasks
    {
        public string task_id { get; set; }
        public string informer_name { get; set; }
        public string informer_tel { get; set; }
        public string task_type_id { get; set; }
        public string task_type_name { get; set; }
        public int task_process_id { get; set; }
        public string task_process_name { get; set; }
        public DateTime? create_date { get; set; }
        public string brand_id { get; set; }
        public string brand_name { get; set; }
        public string car_model_id { get; set; }
        public string car_model_name { get; set; }
        public int? car_year { get; set; }
        public string car_regis { get; set; }
        public string car_regis_province_code { get; set; }
        public string car_regis_province_name { get; set; }
        public string schedule_latitude { get; set; }
        public string schedule_longitude { get; set; }
        public DateTime? schedule_date { get; set; }
        public string schedule_plance { get; set; }
        public Guid? assign_acc_id { get; set; }
        /// <summary>
        /// isManual is a plain bool, so an unset value reads as false.
        /// </summary>
        public Boolean isManual { get; set; }
        public double distance { get; set; }
        public string policy_ins_id { get; set; }
        public string policy_ins_name { get; set; }
        public string policy_ins_name_en { get; set; }
        public string schedule_province_name { get; set; }
        public string schedule_amphur_name { get; set; }
    }
    /// <summary>
    /// Pairs an account id with an UpdateDate. Both are value types, so unset values are Guid.Empty
    /// and DateTime.MinValue.
    /// </summary>
    public class SurveryorTracking
    {
        public Guid AccId { get; set; }
        public DateTime UpdateDate { get; set; }
    }
    /// <summary>
    /// Department option. subInsurerSort is an int that defaults to 0, so unset entries all share
    /// the same sort value.
    /// </summary>
    public class DepartmentAssign
    {
        public string deptId { get; set; }
        public string deptName { get; set; }
        public Boolean isOutSource { get; set; }
        public int subInsurerSort { get; set; }
    }
    /// <summary>
    /// View model that repeats the filter strings of SurveyorSearchModel and adds the TaskData
    /// list, a single Task and ResultCaseId.
    /// </summary>
    public class SurveyorTaskViewModel
    {
        public string SurveyorTaskProcessId { get; set; }
        public string SurveyorInsurerId { get; set; }
        public string SurveyorTaskTypeId { get; set; }
        public string SurveyorDepartmentId { get; set; }
        public string SurveyorStartDate { get; set; }
        public string SurveyorEndDate { get; set; }
        public string taskDisplay { get; set; }
        public List<Task> TaskData { get; set; }
        public Task Task { get; set; }
        public string ResultCaseId { get; set; }
    }
    public class SurveyorSearchModel
    {
        public string taskDisplay { get; set; }
        public string SurveyorTaskProcessId { get; set; }
        public string SurveyorInsurerId { get; set; }
        public string SurveyorTaskTypeId { get; set; }
        public string SurveyorDepartmentId { get; set; }
        public string SurveyorStartDate { get; set; }
        public string SurveyorEndDate { get; set; }
    }

    
    /// <summary>
    /// Filter by date range and SendDataInsurerStatusId, all kept as strings.
    /// </summary>
    public class SearchTransferToInsurer
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string  SendDataInsurerStatusId { get; set; }
    }



     /// <summary>
     /// Flat task row for a data table with dates preformatted as strings. startDate, endDate,
     /// findScheduleDate and findSendTransferDate sit beside the row fields, so the same class can
     /// carry filter values.
     /// </summary>
     public class TaskDashboardDataTables
    {
        public string taskId { get; set; }
        public string insId { get; set; }
        public string insName { get; set; }
        public string createDate { get; set; }
        public string scheduleDate { get; set; }
        
        public string carRegis { get; set; }
        public string carRegisProvince { get; set; }
        public string schedulePlance { get; set; }
        public string taskTypeId { get; set; }
        public string taskTypeName { get; set; }
        /// <summary>
        /// taskProcessId is an int here but a string in TaskDataTables, so mapping between the two
        /// needs a conversion.
        /// </summary>
        public int taskProcessId { get; set; }
        public string taskProcessName { get; set; }
        public string ownerName { get; set; }
        public string assignName { get; set; }
        public string informerName { get; set; }
        
        /// <summary>
        /// notifyStatus and isSendToBeltedorApp are nullable, so null stays distinct from 0 or
        /// false.
        /// </summary>
        public Nullable<int> notifyStatus { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string quickMenu { get; set; }
        public string devId { get; set; }
        public Nullable<bool> isSendToBeltedorApp { get; set; }
        public string ref1 { get; set; }
        public string insDepId { get; set; }
        public string insDepName { get; set; }
        public string ref2 { get; set; }
        public string InsurerDeptName { get; set; }
        public string findScheduleDate { get; set; }
        public string findSendTransferDate { get; set; }
        public string assignEmpCode { get; set; }
        /// <summary>
        /// IsBike and IsSendDataInsurer are strings here, while TaskBroadcastDistance holds isBike
        /// as a nullable Boolean.
        /// </summary>
        public string IsBike { get; set; }
        public string policyClaimNo { get; set; }
        public string IsSendDataInsurer { get; set; }
        public string SendDataInsurerDate { get; set; }
        public string SendDataInsurerStatus { get; set; }
        public string SendDataInsurerDesc { get; set; }

    }
   


    /// <summary>
    /// Follows the same pattern as TaskDashboardDataTables, trimmed to the task id, the date
    /// filters, the insurer and the send-to-insurer fields.
    /// </summary>
    public class TaskTransferToInsurerDataTables
    {
        public string TaskID { get; set; }
        
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string findScheduleDate { get; set; }
        public string insId { get; set; }
        public string InsName { get; set; }
        public string CreateDate { get; set; }
        public string ScheduleDate { get; set; }

        public string IsSendDataInsurer { get; set; }
        public string SendDataInsurerDate { get; set; }
        public string SendDataInsurerStatus { get; set; }
        public string SendDataInsurerDesc { get; set; }

    }

    /// <summary>
    /// Task data-table row in which every field is a string apart from the two damage totals, which
    /// stay nullable doubles.
    /// </summary>
    public class TaskDataTables
    {
        public string taskId { get; set; }
        public string taskOwnerName { get; set; }
        public string assignAccName { get; set; }
        public string taskProcessName { get; set; }
        public string taskProcessId { get; set; }
        public string taskTypeId { get; set; }
        public string taskTypeName { get; set; }
        public string InformerName { get; set; }
        public string ScheduleDate { get; set; }
        public string SchedulePlance { get; set; }
        public string CarRegis { get; set; }
        public string insId { get; set; }
        public string InsName { get; set; }
        public string IsEmail { get; set; }
        public string IsDocOriginal { get; set; }
        public string createDate { get; set; }
        public string updateDate { get; set; }
        public string createBy { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string depId { get; set; }
        public string depName { get; set; }
        public string IsScanDoc { get; set; }
        public string policyClaimNo { get; set; }

        public string Remark { get; set; }
        public string insDepId { get; set; }
        public string insDepName { get; set; }
        public string IsHeavyDamage { get; set; }
        public string IsCarAct { get; set; }
        public string ResultCaseId { get; set; }
        public Nullable<double> SummaryDamageInsurerCar { get; set; }
        public Nullable<double> SummaryDamageCar { get; set; }


    }

    /// <summary>
    /// Wrapper whose suggestions list holds AutoCompleteInsurerRate entries. The list is null until
    /// assigned.
    /// </summary>
    public class  ResultSuggestion
    {
        public List<AutoCompleteInsurerRate> suggestions { get; set; }
    }

    /// <summary>
    /// Each entry holds value, data and price, all as strings, so a numeric price has to be parsed
    /// by the reader.
    /// </summary>
    public class AutoCompleteInsurerRate
    {
        public string value { get; set; }
        public string data { get; set; }
        public string price { get; set; }
    }

    /// <summary>
    /// View row in which every field is a string, dates, ages and damage totals included, so all
    /// formatting happens before it is filled.
    /// </summary>
    public class TaskViewDataTables
    {
        public string TaskId { get; set; }
        public string CarBrandName { get; set; }
        public string CarModelName { get; set; }
        public string CarDriverName { get; set; }
        public string CarDriverIdcard { get; set; }
        public string CarDriverBirthday { get; set; }
        public string CarDriverAge { get; set; }
        public string TaskTypeName { get; set; }
        public string ScheduleDate { get; set; }
        public string SchedulePlance { get; set; }
        public string CarRegis { get; set; }
        public string insId { get; set; }
        public string InsName { get; set; }
        public string IsEmail { get; set; }
        public string IsDocOriginal { get; set; }
        public string createDate { get; set; }
        public string updateDate { get; set; }
        public string createBy { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string depId { get; set; }
        public string depName { get; set; }
        public string IsScanDoc { get; set; }
        public string PolicyClaimNo { get; set; }
        public string PolicyType { get; set; }
        public string Remark { get; set; }
        public string insDepId { get; set; }
        public string insDepName { get; set; }
        public string IsHeavyDamage { get; set; }
        public string SummaryDamageInsurerCar { get; set; }
        public string SummaryDamageCar { get; set; }
        public string CompanyName { get; set; }
        public string ResultCase { get; set; }
        public string CarInsureDamage { get; set; }
        public string CarInsureAge { get; set; }
        public string CarParties { get; set; }
        public string CarPartiesDamage { get; set; }
        public string CarPartiesDamageFull { get; set; }
    }

    /// <summary>
    /// Result is a plain bool that defaults to false, so an instance that is never set reads as a
    /// failed send with a null ErrorMessage.
    /// </summary>
    public class ResultSendMail
    {
        public bool Result { get; set; }
        public string ErrorMessage { get; set; }
    }
}
