/*
 * Task query request: task_process_id and insurer_id are required, while the start_date and
 * end_date strings are optional and stay null when omitted.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITasksIntergrationRequest
    {
        [Required]
        [DataMember(Name = "task_process_id")]
        public string TaskProcessId { get; set; }

        [Required]
        [DataMember(Name = "insurer_id")]
        public string InsurerId { get; set; }

        [DataMember(Name = "start_date")]
        public string StartDate { get; set; }

        [DataMember(Name = "end_date")]
        public string EndDate { get; set; }
    }
}
