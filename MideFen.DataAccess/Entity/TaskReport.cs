/*
 * Maps a flat task record that combines the task's own fields with text values named for the
 * assignee, task type, process, insurer and province, plus a distance. TaskReportConfig gives
 * every property a column of the same name and routes inserts, updates and deletes through stored
 * procedures instead of table commands. With no ToTable call, the table name comes from the
 * context's conventions.
 */
using System;

using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskReport
    {
        public string task_id { get; set; }
        public Nullable<Guid> task_owner_id { get; set; }
        public Nullable<Guid> assign_acc_id { get; set; }
        public Nullable<Guid> assign_com_id { get; set; }
        /// <summary>
        /// task_process_id, task_action_id and notify_id are non-nullable ints, so an unset value
        /// is saved as 0 rather than null.
        /// </summary>
        public int task_process_id { get; set; }
        public int task_action_id { get; set; }
        public string task_type_id { get; set; }
        public string informer_name { get; set; }
        public string informer_tel { get; set; }
        public int notify_id { get; set; }
        public string note { get; set; }
        public string cancel_note { get; set; }
        public string ins_id { get; set; }
        public string driver_name { get; set; }
        public string driver_sex { get; set; }
        public string driver_license { get; set; }
        public string driver_tel_no { get; set; }
        public Nullable<DateTime> schedule_date { get; set; }
        public string schedule_plance { get; set; }
        public string schedule_latitude { get; set; }
        public string schedule_longitude { get; set; }
        public Nullable<DateTime> create_date { get; set; }
        public Nullable<DateTime> update_date { get; set; }
        public string create_by { get; set; }
        public string update_by { get; set; }
        public string assign_name { get; set; }
        public string task_type_name { get; set; }
        public string task_process_name { get; set; }
        public string Ins_name { get; set; }
        /// <summary>
        /// A nullable double, unlike the schedule coordinates, which are kept as strings.
        /// </summary>
        public Nullable<double> distance { get; set; }
        public string car_regis { get; set; }
        public string province_name { get; set; }
        public Nullable<long> import_id { get; set; }
        
    }

    public class TaskReportConfig : EntityTypeConfiguration<TaskReport>
    {
        public TaskReportConfig()
        {
            // MapToStoredProcedures makes SaveChanges call insert, update and delete procedures,
            // by default named TaskReport_Insert, TaskReport_Update and TaskReport_Delete, with
            // parameters derived from the mapped properties; those procedures must exist in the
            // database or saving fails.
            this.MapToStoredProcedures();
            // Each column name matches its property name, so these calls state the conventional
            // mapping explicitly rather than renaming anything; all 33 properties of TaskReport
            // are listed.
            this.Property(t => t.task_id).HasColumnName("task_id");
            this.Property(t => t.informer_name).HasColumnName("informer_name");
            this.Property(t => t.informer_tel).HasColumnName("informer_tel");
            this.Property(t => t.note).HasColumnName("note");
            this.Property(t => t.assign_com_id).HasColumnName("assign_com_id");        
            this.Property(t => t.driver_name).HasColumnName("driver_name");
            this.Property(t => t.driver_license).HasColumnName("driver_license");
            this.Property(t => t.driver_sex).HasColumnName("driver_sex");
            this.Property(t => t.driver_tel_no).HasColumnName("driver_tel_no");
            this.Property(t => t.schedule_date).HasColumnName("schedule_date");
            this.Property(t => t.schedule_plance).HasColumnName("schedule_plance");
            this.Property(t => t.schedule_latitude).HasColumnName("schedule_latitude");
            this.Property(t => t.schedule_longitude).HasColumnName("schedule_longitude");
            this.Property(t => t.ins_id).HasColumnName("ins_id");
            this.Property(t => t.cancel_note).HasColumnName("cancel_note");
            this.Property(t => t.create_date).HasColumnName("create_date");
            this.Property(t => t.update_date).HasColumnName("update_date");
            this.Property(t => t.create_by).HasColumnName("create_by");
            this.Property(t => t.update_by).HasColumnName("update_by");
            this.Property(t => t.task_type_id).HasColumnName("task_type_id");
            this.Property(t => t.notify_id).HasColumnName("notify_id");
            this.Property(t => t.task_process_id).HasColumnName("task_process_id");
            this.Property(t => t.task_action_id).HasColumnName("task_action_id");
            this.Property(t => t.task_owner_id).HasColumnName("task_owner_id");
            this.Property(t => t.assign_acc_id).HasColumnName("assign_acc_id");
            this.Property(t => t.import_id).HasColumnName("import_id");
            this.Property(t => t.assign_name).HasColumnName("assign_name");
            this.Property(t => t.task_type_name).HasColumnName("task_type_name");
            this.Property(t => t.task_process_name).HasColumnName("task_process_name");
            this.Property(t => t.Ins_name).HasColumnName("Ins_name");
            this.Property(t => t.distance).HasColumnName("distance");
            this.Property(t => t.car_regis).HasColumnName("car_regis");
            this.Property(t => t.province_name).HasColumnName("province_name");
            
            // task_id is a string key with no store-generated option, so the caller must fill it
            // before an insert; every other property, including the name and distance columns, is
            // passed to the insert procedure.
            this.HasKey(t => t.task_id);
        }
    }
}
