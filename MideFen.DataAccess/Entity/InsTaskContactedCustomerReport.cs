/*
 * Holds one row of a report on customer contact per task: task and insurer ids, dates, informer,
 * place, policy references and process name, plus a contact count and the time of the last
 * contact.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class InsTaskContactedCustomerReport
    {
        public string task_id { get; set; }
        public string Ins_id { get; set; }
        public string Ins_name { get; set; }
        public DateTime? create_date { get; set; }
        public DateTime? schedule_date { get; set; }
        public string informer_name { get; set; }
        public string informer_tel { get; set; }
        public string schedule_plance { get; set; }
        public string isp_ref1 { get; set; }
        public string isp_ref2 { get; set; }
        public string isp_policy_person { get; set; }
        public string task_process_name { get; set; }
        /// <summary>
        /// The count is a non-nullable int and must always be supplied, while the last contact time
        /// is nullable for rows with no recorded contact.
        /// </summary>
        public int ContactedCustomer { get; set; }
        public DateTime? LastContactedCustomer { get; set; }
    }
}
