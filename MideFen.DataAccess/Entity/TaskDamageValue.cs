/*
 * Holds one task record keyed by the string taskId, with its informer, driver, schedule, survey
 * dates and damage figures. TaskDamageValueConfig maps each scalar to a column of the
 * TaskDamageValue table and ties the id properties to their navigations. Under that mapping,
 * taskProcess, taskAction, taskType and notify are mandatory, while taskOwner, assignAcc, Companys
 * and Insurers are optional. The lists hold the task's comments, pictures, process logs and other
 * child rows, each linked back by a task id column. Because the navigations are virtual, EF can
 * load related rows on first access when lazy loading is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskDamageValue
    {
       /// <summary>
       /// taskId is the key and the database does not generate it, so the caller must set it before
       /// inserting. Child rows store this same value as their task id.
       /// </summary>
       public String taskId { get; set; }
        public Nullable<double> summaryDamageInsurerCar { get; set; }
        public Nullable<double> summaryDamageCar { get; set; }
        public Nullable<int> isHeavyDamage { get; set; }
        public Nullable<Guid> taskOwnerId { get; set; }
        public virtual AccountProfile taskOwner { get; set; }
        public Nullable<Guid> assignAccId { get; set; }
        public virtual AccountProfile assignAcc { get; set; }
        public Nullable<Guid> assignComId { get; set; }
        public int taskProcessId { get; set; }
        public virtual TaskProcess taskProcess { get; set; }
        public int taskActionId { get; set; }
        public virtual TaskAction taskAction { get; set; }
        public string taskTypeId { get; set; }
        public virtual TaskType taskType { get; set; }
        public string informerName { get; set; }
        /// <summary>
        /// Required rejects null or an empty string. After that, the pattern demands digits only,
        /// and its lookahead demands at least nine of them. For example, 0812345678 passes, while
        /// 08123456 (eight digits) and 081-234-5678 fail.
        /// </summary>
        [Required(ErrorMessage = "กรุณาระบุ โทรศัพท์ผู้แจ้ง")]
        [RegularExpression(@"^(?=.{9,10})[0-9]*$", ErrorMessage = "ระบุเป็นตัวเลข 10 ตัวเท่านั้น")]
        public string informerTel { get; set; }
        public int notifyId { get; set; }
        public virtual NotifyType notify { get; set; }
        public string note { get; set; }
        public string cancelNote { get; set; }
        public string driverName { get; set; }
        public string driverSex { get; set; }
        public string driverLicense { get; set; }
        public string driverTelNo { get; set; }
        public Nullable<System.DateTime> scheduleDate { get; set; }
        public string schedulePlance { get; set; }
        public string scheduleLatitude { get; set; }
        public string scheduleLongitude { get; set; }
        /// <summary>
        /// CarInfo, Inspection, Na and SummaryOfCase are mapped as optional one-to-one dependents
        /// that share this task's key, so each has at most one row per task.
        /// </summary>
        public virtual CarInfo CarInfo { get; set; }
        public virtual Inspection Inspection { get; set; }
        public virtual Na Na { get; set; }
        public string insId { get; set; }
        public Nullable<System.DateTime> createDate { get; set; }
        public Nullable<System.DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public Nullable<bool> isNotify { get; set; }
        public Nullable<int> notifyStatus { get; set; }
        public Nullable<long> importFileId { get; set; }
        public virtual List<TaskComment> TaskComments { get; set; }
        public virtual List<TaskPicture> TaskPicture { get; set; }
        public virtual List<TaskProcessLog> TaskProcessLogs { get; set; }
        public string informer_tel2 { get; set; }
        public string informer_tel3 { get; set; }
        public Nullable<bool> IsBike { get; set; }
        public string RefTaskId { get; set; }
        public string RefBribefen { get; set; }
        public string InsurerRemark { get; set; }
        public Nullable<bool> IsUpload { get; set; }
        public string SurveyReceiptNo { get; set; }
        public Nullable<System.DateTime> SurveyReceiptDate { get; set; }
        public string SurveyReceiptBy { get; set; }
        public Nullable<System.DateTime> SurveyOrderDate { get; set; }
        public Nullable<System.DateTime> SurveyCompleteDate { get; set; }
        public Nullable<System.DateTime> SurveyCallBackDate { get; set; }
        public string SurveyTel { get; set; }
        public virtual Company Companys { get; set; }
        public virtual Insurer Insurers { get; set; }
        public string OverallDamageInfo { get; set; }
        public Nullable<System.DateTime> AccidentDate { get; set; }
        public virtual SummaryOfCase SummaryOfCase { get; set; }
        public virtual List<Wounded> Woundeds { get; set; }
        public virtual List<PropertyDamage> PropertyDamages { get; set; }
        public virtual List<CarParty> CarParties { get; set; }
        /// <summary>
        /// CarParties and SurveyorCharges are optional links, so those rows may exist with no task,
        /// whereas the other lists require one.
        /// </summary>
        public virtual List<SurveyorCharge> SurveyorCharges { get; set; }
        public Nullable<bool> IsSendInformationClaim { get; set; }
        public Nullable<bool> IsSendToClaimdiApp { get; set; }
        public Nullable<int> InsurerDepartmentId { get; set; }
        public Nullable<double> ClaimDistance { get; set; }
        /// <summary>
        /// InsurerDepartment is the only navigation that TaskDamageValueConfig does not configure,
        /// so its link to InsurerDepartmentId is left to EF conventions.
        /// </summary>
        public virtual InsurerDepartment InsurerDepartment { get; set; }
        /// <summary>
        /// These name strings are separate columns of the same table and are not read through the
        /// navigations. Changing taskOwnerId or taskProcessId therefore leaves them as they were
        /// unless they are set as well.
        /// </summary>
        public string InsName { get; set; }
        public string taskProcessName { get; set; }
        public string taskTypeName { get; set; }
        public string taskOwnerName { get; set; }
        public string assignAccName { get; set; }
    }
}
