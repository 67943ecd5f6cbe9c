/*
 * Holds one row of a task income report. Its members are those of InsTaskApproveReport without the
 * department name and approval date: insurer, dates, informer, place, province, policy references,
 * car, process name and two nullable insurer price figures.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class InsTaskIncomeReport
    {
        public string Ins_id { get; set; }
        public string Ins_name { get; set; }
        public DateTime? create_date { get; set; }
        public DateTime? schedule_date { get; set; }
        public string informer_name { get; set; }
        public string informer_tel { get; set; }
        public string schedule_plance { get; set; }
        public string PROVINCE_NAME { get; set; }
        public string isp_ref1 { get; set; }
        public string isp_ref2 { get; set; }
        public string isp_policy_person { get; set; }
        public string car_regis { get; set; }
        public string carname { get; set; }
        public string task_process_name { get; set; }
        /// <summary>
        /// Nullable doubles, so a missing price reads as null; totals must handle that case.
        /// </summary>
        public double? insurer_total_price { get; set; }
        public double? insurer_amount { get; set; }
        public string task_id { get; set; }
    }
}
