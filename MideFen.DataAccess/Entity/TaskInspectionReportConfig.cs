/*
 * Configures, with Entity Framework 6 fluent calls, how TaskInspectionReport maps onto database
 * columns. Its constructor sends insert, update and delete through stored procedures, binds every
 * listed property to a column of the identical name, including twenty-six numbered picture
 * columns, and finally makes task_id the primary key. The settings take effect only once an
 * instance is added to the model builder's configurations, and each lambda must name a real
 * property of TaskInspectionReport or the project does not compile.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TaskInspectionReportConfig : EntityTypeConfiguration<TaskInspectionReport>
    {
        /// <summary>
        /// All mapping happens in this constructor; the order of the Property calls has no effect,
        /// but HasKey must name a property that is mapped.
        /// </summary>
        public TaskInspectionReportConfig()
        {
            // Writes for this type use stored procedures instead of generated SQL, so those
            // procedures must accept the columns mapped below; queries are unaffected.
            MapToStoredProcedures();

                    // task_id is both mapped here and made the key at the end, so rows sharing a
                    // task_id are merged into one tracked instance.
                    Property(t => t.task_id).HasColumnName("task_id");
                    Property(t => t.isp_ref1).HasColumnName("isp_ref1");
                    Property(t => t.car_regis).HasColumnName("car_regis");
                    Property(t => t.informer_name).HasColumnName("informer_name");
                    Property(t => t.informer_tel).HasColumnName("informer_tel");
                    // Column strings keep the exact spelling and casing of the property names,
                    // such as carUserful and Duedate; they must match the database column names as
                    // written, so keep them unchanged.
                    Property(t => t.brand_name).HasColumnName("brand_name");
                    Property(t => t.car_chassis).HasColumnName("car_chassis");
                    Property(t => t.service_area).HasColumnName("service_area");
                    Property(t => t.task_process_name).HasColumnName("task_process_name");
                    Property(t => t.Ins_name).HasColumnName("Ins_name");
                    Property(t => t.PROVINCE_NAME).HasColumnName("PROVINCE_NAME");
                    Property(t => t.amphur_name).HasColumnName("amphur_name");
                    Property(t => t.com_name).HasColumnName("com_name");
                    // The send and return dates and the return reason sit together; only their
                    // column names are set here, and their types come from the entity class.
                    Property(t => t.sendTaskDate).HasColumnName("sendTaskDate");
                    Property(t => t.returnTaskDate).HasColumnName("returnTaskDate");
                    Property(t => t.reasonTaskReturn).HasColumnName("reasonTaskReturn");
                    Property(t => t.carDefect).HasColumnName("carDefect");
                    Property(t => t.carUserful).HasColumnName("carUserful");
                    Property(t => t.accessories).HasColumnName("accessories");
                    Property(t => t.detail).HasColumnName("detail");
                    Property(t => t.remark1).HasColumnName("remark1");
                    Property(t => t.Surveyor).HasColumnName("Surveyor");
                    // Two comment columns, one from the insurer and one from the call centre, are
                    // mapped separately alongside the update date.
                    Property(t => t.commentByIns).HasColumnName("commentByIns");
                    Property(t => t.update_date).HasColumnName("update_date");
                    Property(t => t.commentByCC).HasColumnName("commentByCC");
                    Property(t => t.Duedate).HasColumnName("Duedate");
                    Property(t => t.tasktype).HasColumnName("tasktype");
                    Property(t => t.FolderName).HasColumnName("FolderName");
                    Property(t => t.schedule_date).HasColumnName("schedule_date");
                    Property(t => t.schedule_plance).HasColumnName("schedule_plance");
                    Property(t => t.remark2).HasColumnName("remark2");
                    Property(t => t.isp_policy_person).HasColumnName("isp_policy_person");
                    // Twenty-six picture columns, pic1 to pic26, each need their own line. By EF
                    // convention a property with no line still maps to a column of its own name,
                    // so a new line is needed only where the column name differs from the
                    // property.
                    Property(t => t.pic1).HasColumnName("pic1");
                    Property(t => t.pic2).HasColumnName("pic2");
                    Property(t => t.pic3).HasColumnName("pic3");
                    Property(t => t.pic4).HasColumnName("pic4");
                    Property(t => t.pic5).HasColumnName("pic5");
                    Property(t => t.pic6).HasColumnName("pic6");
                    Property(t => t.pic7).HasColumnName("pic7");
                    Property(t => t.pic8).HasColumnName("pic8");
                    Property(t => t.pic9).HasColumnName("pic9");
                    Property(t => t.pic10).HasColumnName("pic10");
                    Property(t => t.pic11).HasColumnName("pic11");
                    Property(t => t.pic12).HasColumnName("pic12");
                    Property(t => t.pic13).HasColumnName("pic13");
                    Property(t => t.pic14).HasColumnName("pic14");
                    Property(t => t.pic15).HasColumnName("pic15");
                    Property(t => t.pic16).HasColumnName("pic16");
                    Property(t => t.pic17).HasColumnName("pic17");
                    Property(t => t.pic18).HasColumnName("pic18");
                    Property(t => t.pic19).HasColumnName("pic19");
                    Property(t => t.pic20).HasColumnName("pic20");
                    Property(t => t.pic21).HasColumnName("pic21");
                    Property(t => t.pic22).HasColumnName("pic22");
                    Property(t => t.pic23).HasColumnName("pic23");
                    Property(t => t.pic24).HasColumnName("pic24");
                    Property(t => t.pic25).HasColumnName("pic25");
                    Property(t => t.pic26).HasColumnName("pic26");

                // Primary Key
                this.HasKey(t => t.task_id);
            
        }
    }
}
