/*
 * Holds one row of a call-centre task report: policy and claim numbers, car and place, driver and
 * informer details, damage amounts for both cars, casualty counts, and the chain of survey dates
 * from receipt and order through completion and callback. Every numeric and date member is
 * nullable, so partly filled tasks still load, and the strings carry names and references as
 * given.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class TaskCallCenterReport
    { 
        public string Task_Id { get; set; }
        public string policy_claim_no { get; set; }
        public string policy_no { get; set; }
        public string Car_regis { get; set; }
        public string Schedule_plance { get; set; }
        public string car_driver_name { get; set; }
        public string informer_name { get; set; }
        public string informer_tel { get; set; }
        /// <summary>
        /// Damage amounts are nullable doubles; null means no figure, not zero.
        /// </summary>
        public double? damage_insurer_car { get; set; }
        public double? damage_thirdparty_car { get; set; }
        public string task_type_id { get; set; }
        public string create_by { get; set; }
        /// <summary>
        /// Casualty counts are nullable ints, so an unrecorded count stays null and differs from a
        /// recorded 0.
        /// </summary>
        public int? wounded_total { get; set; }
        public int? deceased_total { get; set; }
        public DateTime? Accident_date { get; set; }
        public string Survey_receipt_no { get; set; }
        /// <summary>
        /// Each survey date is nullable, so a row may stop at any stage of the survey chain.
        /// </summary>
        public DateTime? Survey_receipt_date { get; set; }
        public string survey_receipt_by { get; set; }
        public DateTime? survey_order_date { get; set; }
        public DateTime? survey_complete_date { get; set; }
        public DateTime? Survey_callback_date { get; set; }
        public string survey_tel { get; set; }
        public string company_os_name { get; set; }
        public string survey_os_name { get; set; }
        public DateTime? create_date { get; set; }
        public string accident_type_name { get; set; }
        public string policy_owner { get; set; }
    }
}
