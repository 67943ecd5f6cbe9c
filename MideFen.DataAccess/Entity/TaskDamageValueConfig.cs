/*
 * Builds the Entity Framework mapping for TaskDamageValue: the table name, a column name for every
 * scalar property, the links to process, action, type, notify, account, company and insurer rows,
 * and the child collections. The constructor only records rules, and EF applies them when the
 * model is first built, so the order of calls has no effect. The key is declared last, after the
 * relationships.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskDamageValueConfig : EntityTypeConfiguration<TaskDamageValue>
    {
        public TaskDamageValueConfig()
        {
            // EF builds every SQL statement from these names, so each one must match the table's
            // column exactly, including mixed spellings such as isHeavyDamage and isNotify.
            this.ToTable("TaskDamageValue");
            // taskId is a plain string key with no generated option, so each new task needs its id
            // set before SaveChanges.
            this.Property(t => t.taskId).HasColumnName("task_id");
            this.Property(t => t.summaryDamageInsurerCar).HasColumnName("summary_damage_insurer_car");
            this.Property(t => t.summaryDamageCar).HasColumnName("summary_damage_car");
            this.Property(t => t.isHeavyDamage).HasColumnName("isHeavyDamage");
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
            this.Property(t => t.SurveyReceiptNo).HasColumnName("survey_receipt_no");
            this.Property(t => t.SurveyReceiptDate).HasColumnName("survey_receipt_date");
            this.Property(t => t.SurveyReceiptBy).HasColumnName("survey_receipt_by");
            this.Property(t => t.SurveyOrderDate).HasColumnName("survey_order_date");
            this.Property(t => t.SurveyCompleteDate).HasColumnName("survey_complete_date");
            this.Property(t => t.SurveyCallBackDate).HasColumnName("survey_callback_date");
            this.Property(t => t.SurveyTel).HasColumnName("survey_tel");
            this.Property(t => t.InsName).HasColumnName("ins_name");
            this.Property(t => t.taskProcessName).HasColumnName("task_process_name");
            this.Property(t => t.taskTypeName).HasColumnName("task_type_name");
            // taskOwnerName and assignAccName are stored in owner_full_name and assign_full_name,
            // whose names do not follow the property names. The same holds for importFileId, which
            // is stored in import_id.
            this.Property(t => t.taskOwnerName).HasColumnName("owner_full_name");
            this.Property(t => t.assignAccName).HasColumnName("assign_full_name");

            //table Relation
            this.HasRequired<TaskProcess>(t => t.taskProcess).WithMany().HasForeignKey(f => f.taskProcessId);
            // These are required links with WithMany() and no inverse navigation, so EF treats
            // taskProcessId, taskActionId, taskTypeId and notifyId as mandatory foreign keys. A
            // task cannot be saved without them, and taskTypeId, being a string, is also made
            // non-null.
            this.HasRequired<TaskAction>(t => t.taskAction).WithMany().HasForeignKey(f => f.taskActionId);
            this.HasRequired<TaskType>(t => t.taskType).WithMany().HasForeignKey(f => f.taskTypeId);
            this.HasRequired<NotifyType>(t => t.notify).WithMany().HasForeignKey(f => f.notifyId);
            // These are optional links whose keys are nullable, so a null taskOwnerId,
            // assignAccId, assignComId or insId means no owner, assignee, company or insurer. Two
            // of these links go to AccountProfile, so each must keep its own key property, as
            // given here.
            this.HasOptional<AccountProfile>(t => t.taskOwner).WithMany().HasForeignKey(f => f.taskOwnerId);
            this.HasOptional<AccountProfile>(t => t.assignAcc).WithMany().HasForeignKey(f => f.assignAccId);
            this.HasOptional<Company>(t => t.Companys).WithMany().HasForeignKey(f => f.assignComId);
            this.HasOptional<Insurer>(t => t.Insurers).WithMany().HasForeignKey(f => f.insId);
            // WithRequired on an optional navigation with no foreign key makes each dependent
            // share the task's primary key. For example, the CarInfo row for task T has key T, and
            // a task has at most one of each.
            this.HasOptional(t => t.CarInfo).WithRequired();
            this.HasOptional(t => t.Inspection).WithRequired();
            this.HasOptional(t => t.Na).WithRequired();
            this.HasOptional(t => t.SummaryOfCase).WithRequired();
            // Each TaskComment, TaskPicture, TaskProcessLog, Wounded and PropertyDamage row must
            // name its task through the given foreign key. The key property is spelled differently
            // per type (task_Id, TaskId, taskId), and each spelling must match that class.
            this.HasMany(t => t.TaskComments).WithRequired().HasForeignKey(m => m.task_Id);
            this.HasMany(t => t.TaskPicture).WithRequired().HasForeignKey(m => m.TaskId);
            this.HasMany(t => t.TaskProcessLogs).WithRequired().HasForeignKey(m => m.taskId);
            this.HasMany(t => t.Woundeds).WithRequired().HasForeignKey(m => m.TaskId);
            this.HasMany(t => t.PropertyDamages).WithRequired().HasForeignKey(m => m.TaskId);
            // CarParties and SurveyorCharges are optional, so their TaskId may be null. Removing
            // such a row from a tracked task's collection and saving clears its TaskId rather than
            // deleting the row.
            this.HasMany(t => t.CarParties).WithOptional().HasForeignKey(m => m.TaskId);
            this.HasMany(t => t.SurveyorCharges).WithOptional().HasForeignKey(m => m.TaskId);

            // Primary Key
            this.HasKey(t => new { t.taskId });
        }
    }
}
