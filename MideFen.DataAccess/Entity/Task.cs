/*
 * Maps a task record and everything attached to it onto the Task table for Entity Framework 6
 * code-first. The Task class holds scalar columns, foreign-key ids and virtual navigation
 * properties. TaskConfig tells the model builder the table and column names, the primary key,
 * which relationships are required or optional, and which properties stay out of the database.
 * Each foreign-key id is tied to its navigation property through HasForeignKey, so a rename or
 * type change on one side must be matched on the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using System.Threading.Tasks;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Inside this namespace the name Task resolves to this class rather than to
    /// System.Threading.Tasks.Task, which the usings also bring in; a file that imports both
    /// namespaces has to qualify one of them.
    /// </summary>
    public class Task
    {

        /// <summary>
        /// Primary key, set by HasKey at the end of TaskConfig. Because it is a string, EF
        /// generates no value for it, so it must be filled in before the entity is added.
        /// </summary>
        public string taskId { get; set; }
        /// <summary>
        /// The nullable Guid makes taskOwner optional: null means the task has no owner row.
        /// </summary>
        public Nullable<System.Guid> taskOwnerId { get; set; }
        public virtual AccountProfile taskOwner { get; set; }
        /// <summary>
        /// This is a second, independent key into AccountProfile. Both account links use WithMany()
        /// with no inverse collection, so AccountProfile has no navigation back to its tasks.
        /// </summary>
        public Nullable<System.Guid> assignAccId { get; set; }
        public virtual AccountProfile assignAcc { get; set; }
        /// <summary>
        /// This is the key behind the Companys navigation further down, not behind a property with
        /// a matching name; null leaves the task without a company.
        /// </summary>
        public Nullable<System.Guid> assignComId { get; set; }
        /// <summary>
        /// The id is not nullable and the relationship is HasRequired. If it is never assigned, the
        /// task is saved with taskProcessId 0.
        /// </summary>
        public int taskProcessId { get; set; }
        public virtual TaskProcess taskProcess { get; set; }
        public int taskActionId { get; set; }
        public virtual TaskAction taskAction { get; set; }
        /// <summary>
        /// taskTypeId and InsTaskTypeId both reference TaskType through separate required
        /// relationships, so a task carries two TaskType links that can differ.
        /// </summary>
        public string taskTypeId { get; set; }
        public virtual TaskType taskType { get; set; }
        public virtual TaskType InsTaskType { get; set; }
        public string informerName { get; set; }
        /// <summary>
        /// The lookahead fixes the length at 9 or 10 characters and [0-9]* allows digits only. For
        /// example, 021234567 and 0812345678 pass, while 081-234-567 and 08123 fail. The pattern
        /// treats null and empty as valid, so Required is what rejects them. EF6 runs these checks
        /// on SaveChanges for added and modified entities.
        /// </summary>
        [Required(ErrorMessage = "กรุณาระบุ โทรศัพท์ผู้แจ้ง")]
        [RegularExpression("^(?=.{9,10}$)[0-9]*$", ErrorMessage = "โทรศัพท์ผู้แจ้งระบุเป็นตัวเลข 10 ตัวเท่านั้น")]
        public string informerTel { get; set; }

        /// <summary>
        /// Required foreign key to NotifyType through notify.
        /// </summary>
        public int notifyId { get; set; }
        public virtual NotifyType notify { get; set; }
        public string note { get; set; }
        public string cancelNote { get; set; }
        public string driverName { get; set; }
        public string driverSex { get; set; }
        public string driverLicense { get; set; }
        public string driverTelNo { get; set; }
        public Nullable<System.DateTime> scheduleDate { get; set; }
        /// <summary>
        /// The spelling is kept as is and matches the schedule_plance column.
        /// </summary>
        public string schedulePlance { get; set; }
        /// <summary>
        /// Coordinates are stored as text, and nothing here checks that they are numeric.
        /// </summary>
        public string scheduleLatitude { get; set; }
        public string scheduleLongitude { get; set; }
        /// <summary>
        /// CarInfo, Inspection and Na, together with SummaryOfCase and TaskDamageValue, are
        /// configured HasOptional().WithRequired(). Each related row is the dependent, its key
        /// equals this task's taskId, a task may have none, and such a row cannot exist without its
        /// task.
        /// </summary>
        public virtual CarInfo CarInfo { get; set; }
        public virtual Inspection Inspection { get; set; }
        public virtual Na Na { get; set; }
        /// <summary>
        /// String foreign key behind the Insurers navigation.
        /// </summary>
        public string insId { get; set; }
        public Nullable<System.DateTime> createDate { get; set; }
        public Nullable<System.DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public Nullable<bool> isNotify { get; set; }
        public Nullable<int> notifyStatus { get; set; }
        /// <summary>
        /// Mapped to the import_id column, not to a column named after the property.
        /// </summary>
        public Nullable<long> importFileId { get; set; }
        /// <summary>
        /// Because the collections are virtual, EF proxies can lazy-load them when proxy creation
        /// is on. Otherwise they stay null until they are loaded with Include or an explicit load.
        /// </summary>
        public virtual List<TaskComment> TaskComments { get; set; }
        public virtual List<TaskPicture> TaskPicture { get; set; }
        public virtual List<TaskProcessLog> TaskProcessLogs { get; set; }
        /// <summary>
        /// Unlike informerTel, these extra numbers have no Required or pattern attributes.
        /// </summary>
        public string informer_tel2 { get; set; }
        public string informer_tel3 { get; set; }

        public Nullable<bool> IsBike { get; set; }
        public string RefTaskId { get; set; }
        public string RefBribefen { get; set; }
        public string InsurerRemark { get; set; }
        public Nullable<bool> IsUpload { get; set; }
        public string SurveyReceiptNo { get; set; }
        public Nullable<DateTime> SurveyReceiptDate { get; set; }
        public string SurveyReceiptBy { get; set; }
        public Nullable<DateTime> SurveyOrderDate { get; set; }
        public Nullable<DateTime> SurveyCompleteDate { get; set; }
        public Nullable<DateTime> SurveyCallBackDate { get; set; }
        public string SurveyTel { get; set; }
        /// <summary>
        /// Companys is keyed by assignComId and Insurers by insId. Both are optional.
        /// </summary>
        public virtual Company Companys { get; set; }
        public virtual Insurer Insurers { get; set; }
        public string OverallDamageInfo { get; set; }
        public Nullable<DateTime> AccidentDate { get; set; }
        public virtual SummaryOfCase SummaryOfCase { get; set; }
        /// <summary>
        /// Woundeds and PropertyDamages are required children: their TaskId must name a task.
        /// CarParties and SurveyorCharges are configured WithOptional, so their rows may have no
        /// task.
        /// </summary>
        public virtual List<Wounded> Woundeds { get; set; }
        public virtual List<PropertyDamage> PropertyDamages { get; set; }
        public virtual List<CarParty> CarParties { get; set; }
        public virtual List<SurveyorCharge> SurveyorCharges { get; set; }
        public Nullable<bool> IsSendInformationClaim { get; set; }
        public Nullable<bool> IsSendToClaimdiApp { get; set; }
        public Nullable<int> InsurerDepartmentId { get; set; }
        public Nullable<double> ClaimDistance { get; set; }
        public virtual InsurerDepartment InsurerDepartment { get; set; }
        public string CompanyOsName { get; set; }
        public string BranchOsName { get; set; }
        public string SurveyOsName { get; set; }
        public Nullable<bool> FleetCar { get; set; }

        /// <summary>
        /// One-to-zero-or-one, like CarInfo: any TaskDamageValue row shares the task's key.
        /// </summary>
        public virtual TaskDamageValue TaskDamageValue { get; set; }
        public Nullable<bool> IsHeavyDamage { get; set; }
        public string InsTaskTypeId { get; set; }
        /// <summary>
        /// Province, amphur and district codes are three independent optional foreign keys. Nothing
        /// here checks that a district lies within the chosen amphur or province.
        /// </summary>
        public string ScheduleProvinceCode { get; set; }
        public virtual Province ScheduleProvince { get; set; }
        public string ScheduleAmphurCode { get; set; }
        public virtual Aumphur ScheduleAmphur { get; set; }
        public string ScheduleDistrictCode { get; set; }
        public virtual District ScheduleDistrict { get; set; }

        public string TrackingTaskId { get; set; }
        public Nullable<bool> IsCarAct { get; set; }
        public Nullable<bool> IsWinAppDownloadImage { get; set; }

        public Nullable<bool> IsWorkApprovalReservation { get; set; }
        public string WorkApprovalReservationBy { get; set; }
        public Nullable<DateTime> PrintFullReportDate { get; set; }

        public string telnefenTaskRef { get; set; }
        public Nullable<bool> IsAutoAssignClaim { get; set; }
        /// <summary>
        /// carRegisProvince and the three Schedule*Name strings are ignored by TaskConfig. They are
        /// never saved and come back null on a loaded entity unless code fills them in.
        /// </summary>
        public string carRegisProvince { get; set; }
        public string ScheduleProvinceName { get; set; }
        public string ScheduleAmphurName { get; set; }
        public string ScheduleDistrictName { get; set; }
        public Nullable<bool> IsSendDataInsurer { get; set; }
        public Nullable<DateTime> SendDataInsurerDate { get; set; }
        public string SendDataInsurerStatus { get; set; }
        public string SendDataInsurerDesc { get; set; }

    }

    public class TaskConfig : EntityTypeConfiguration<Task>
    {
        /// <summary>
        /// All mappings are declared in the constructor. EF applies them when the model is built,
        /// so the order of the calls does not matter.
        /// </summary>
        public TaskConfig()
        {
            // An explicit table name stops EF's pluralising convention from looking for a Tasks
            // table.
            this.ToTable("Task");
            // Each HasColumnName ties a property to a column in the existing schema. A mismatch
            // only shows up as an invalid-column error when a query runs.
            this.Property(t => t.taskId).HasColumnName("task_id");
            this.Property(t => t.informerName).HasColumnName("informer_name");
            this.Property(t => t.informerTel).HasColumnName("informer_tel");
            this.Property(t => t.note).HasColumnName("note");
            this.Property(t => t.assignComId).HasColumnName("assign_com_id");
            this.Property(t => t.driverName).HasColumnName("driver_name");
            this.Property(t => t.driverLicense).HasColumnName("driver_license");
            this.Property(t => t.driverSex).HasColumnName("driver_sex");
            this.Property(t => t.driverTelNo).HasColumnName("driver_tel_no");
            this.Property(t => t.scheduleDate).HasColumnName("schedule_date");
            this.Property(t => t.schedulePlance).HasColumnName("schedule_plance");
            this.Property(t => t.scheduleLatitude).HasColumnName("schedule_latitude");
            this.Property(t => t.scheduleLongitude).HasColumnName("schedule_longitude");
            this.Property(t => t.insId).HasColumnName("ins_id");
            this.Property(t => t.cancelNote).HasColumnName("cancel_note");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.taskTypeId).HasColumnName("task_type_id");
            this.Property(t => t.notifyId).HasColumnName("notify_id");
            this.Property(t => t.taskProcessId).HasColumnName("task_process_id");
            this.Property(t => t.taskActionId).HasColumnName("task_action_id");
            this.Property(t => t.taskOwnerId).HasColumnName("task_owner_id");
            this.Property(t => t.assignAccId).HasColumnName("assign_acc_id");
            this.Property(t => t.importFileId).HasColumnName("import_id");
            this.Property(t => t.informer_tel2).HasColumnName("informer_tel2");
            this.Property(t => t.informer_tel3).HasColumnName("informer_tel3");
            // isNotify and isHeavyDamage keep camelCase column names, while most other columns use
            // snake_case.
            this.Property(t => t.isNotify).HasColumnName("isNotify");
            this.Property(t => t.notifyStatus).HasColumnName("notify_status");
            this.Property(t => t.IsBike).HasColumnName("isBike");
            this.Property(t => t.RefTaskId).HasColumnName("ref_task_id");
            this.Property(t => t.InsurerRemark).HasColumnName("insurer_remark");
            this.Property(t => t.RefBribefen).HasColumnName("ref_bribefen");
            this.Property(t => t.IsUpload).HasColumnName("is_upload");
            this.Property(t => t.IsSendInformationClaim).HasColumnName("is_send_information_claim");
            this.Property(t => t.OverallDamageInfo).HasColumnName("overall_damage_info");
            this.Property(t => t.AccidentDate).HasColumnName("accident_date");
            this.Property(t => t.IsSendToClaimdiApp).HasColumnName("is_send_to_claimdi_app");
            this.Property(t => t.InsurerDepartmentId).HasColumnName("insurer_department_id");
            this.Property(t => t.ClaimDistance).HasColumnName("claim_distance");
            this.Property(t => t.FleetCar).HasColumnName("fleet_car");

            // Required many-to-one links with no collection on the other side. These four ids are
            // non-nullable, so a task always references a process, an action, a type and a notify
            // row.
            this.HasRequired(t => t.taskProcess).WithMany().HasForeignKey(f => f.taskProcessId);
            this.HasRequired(t => t.taskAction).WithMany().HasForeignKey(f => f.taskActionId);
            this.HasRequired(t => t.taskType).WithMany().HasForeignKey(f => f.taskTypeId);
            this.HasRequired(t => t.notify).WithMany().HasForeignKey(f => f.notifyId);
            // Optional links whose nullable keys allow null. Companys is keyed by assignComId.
            this.HasOptional(t => t.taskOwner).WithMany().HasForeignKey(f => f.taskOwnerId);
            this.HasOptional(t => t.assignAcc).WithMany().HasForeignKey(f => f.assignAccId);
            this.HasOptional(t => t.Companys).WithMany().HasForeignKey(f => f.assignComId);
            this.HasOptional(t => t.Insurers).WithMany().HasForeignKey(f => f.insId);
            this.HasOptional(t => t.CarInfo).WithRequired();
            this.HasOptional(t => t.Inspection).WithRequired();
            this.HasOptional(t => t.Na).WithRequired();
            this.HasOptional(t => t.SummaryOfCase).WithRequired();
            // The key property on the child class has different casing per collection (task_Id,
            // TaskId, taskId). Each name must match its child class exactly.
            this.HasMany(t => t.TaskComments).WithRequired().HasForeignKey(m => m.task_Id);
            this.HasMany(t => t.TaskPicture).WithRequired().HasForeignKey(m => m.TaskId);
            this.HasMany(t => t.TaskProcessLogs).WithRequired().HasForeignKey(m => m.taskId);
            this.HasMany(t => t.Woundeds).WithRequired().HasForeignKey(m => m.TaskId);
            this.HasMany(t => t.PropertyDamages).WithRequired().HasForeignKey(m => m.TaskId);
            // WithOptional lets car parties and surveyor charges exist without a task.
            this.HasMany(t => t.CarParties).WithOptional().HasForeignKey(m => m.TaskId);
            this.HasMany(t => t.SurveyorCharges).WithOptional().HasForeignKey(m => m.TaskId);
            // A second required link to TaskType. A task therefore needs both taskTypeId and
            // InsTaskTypeId to match TaskType rows.
            this.HasRequired(t => t.InsTaskType).WithMany().HasForeignKey(f => f.InsTaskTypeId);
            // Optional, as InsurerDepartmentId is a nullable int: a task may have no department.
            this.HasOptional(t => t.InsurerDepartment).WithMany().HasForeignKey(f => f.InsurerDepartmentId);
            this.Property(t => t.CompanyOsName).HasColumnName("company_os_name");
            this.Property(t => t.SurveyOsName).HasColumnName("survey_os_name");
            this.Property(t => t.IsHeavyDamage).HasColumnName("isHeavyDamage");
            this.Property(t => t.InsTaskTypeId).HasColumnName("ins_task_type_id");
            this.Property(t => t.BranchOsName).HasColumnName("branch_os_name");
            this.Property(t => t.ScheduleProvinceCode).HasColumnName("schedule_province_code");
            this.Property(t => t.ScheduleAmphurCode).HasColumnName("schedule_amphur_code");
            this.Property(t => t.ScheduleDistrictCode).HasColumnName("schedule_district_code");
            this.Property(t => t.TrackingTaskId).HasColumnName("tracking_task_id");
            this.Property(t => t.IsCarAct).HasColumnName("is_car_act");
            this.Property(t => t.SurveyReceiptNo).HasColumnName("survey_receipt_no");
            this.Property(t => t.SurveyReceiptDate).HasColumnName("survey_receipt_date");
            this.Property(t => t.SurveyReceiptBy).HasColumnName("survey_receipt_by");
            this.Property(t => t.SurveyOrderDate).HasColumnName("survey_order_date");
            this.Property(t => t.SurveyCompleteDate).HasColumnName("survey_complete_date");
            this.Property(t => t.SurveyCallBackDate).HasColumnName("survey_callback_date");
            this.Property(t => t.SurveyTel).HasColumnName("survey_tel");
            this.Property(t => t.IsWinAppDownloadImage).HasColumnName("is_winapp_download_image");

            this.Property(t => t.IsWorkApprovalReservation).HasColumnName("is_work_approval_reservation");
            this.Property(t => t.WorkApprovalReservationBy).HasColumnName("work_approval_reservation_by");
            this.Property(t => t.PrintFullReportDate).HasColumnName("print_full_report_date");
            this.Property(t => t.IsAutoAssignClaim).HasColumnName("is_auto_assign_claim");
          

            // These properties are excluded from the model and have no column. Setting them has no
            // effect on what is saved.
            Ignore(t => t.carRegisProvince);
            Ignore(t => t.ScheduleProvinceName);
            Ignore(t => t.ScheduleAmphurName);
            Ignore(t => t.ScheduleDistrictName);

            // Optional links keyed by the string codes, so a task may have no scheduled location.
            this.HasOptional(t => t.ScheduleProvince).WithMany().HasForeignKey(f => f.ScheduleProvinceCode);
            this.HasOptional(t => t.ScheduleAmphur).WithMany().HasForeignKey(f => f.ScheduleAmphurCode);
            this.HasOptional(t => t.ScheduleDistrict).WithMany().HasForeignKey(f => f.ScheduleDistrictCode);

            this.Property(t => t.telnefenTaskRef).HasColumnName("telnefen_task_ref");
            
            this.HasOptional(t => t.TaskDamageValue).WithRequired();

            this.Property(t => t.IsSendDataInsurer).HasColumnName("is_send_data_insurer");
            this.Property(t => t.SendDataInsurerDate).HasColumnName("send_data_insurer_date");
            this.Property(t => t.SendDataInsurerStatus).HasColumnName("send_data_insurer_status");
            this.Property(t => t.SendDataInsurerDesc).HasColumnName("send_data_insurer_desc");
            // The key is declared last. Because the configuration is gathered before the model is
            // built, it still applies to every relationship above.
            this.HasKey(t => t.taskId);


        }
    }

}
