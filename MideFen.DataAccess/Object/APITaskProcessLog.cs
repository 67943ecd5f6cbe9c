/*
 * Data contracts that record a task's progress: a process step change with the account and
 * position, a call log entry, and a rejection that adds a reason to the step log. Except for a few
 * optional members, each field is marked Required for model validation.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MideFen.DataAccess.Object
{
    using System;
    using System.ComponentModel.DataAnnotations;


    [DataContract]
    public class APITaskProcessLog
    {
        [Required, DataMember(Name = "task_id")]
        public string taskId { get; set; }

        [Required, DataMember(Name = "acc_id")]
        public string accId { get; set; }

        /// <summary>
        /// The property TaskProcessId is sent under the key task_process, not task_process_id.
        /// </summary>
        [Required, DataMember(Name = "task_process")]
        public string TaskProcessId { get; set; }

        [Required, DataMember(Name = "latitude")]
        public string latitude { get; set; }

        [Required, DataMember(Name = "longitude")]
        public string longitude { get; set; }

        /// <summary>
        /// The only optional member of the step log, so a client may leave the update time out.
        /// </summary>
        [DataMember(Name = "update_date")]
        public string updateDate { get; set; }

    }

    [DataContract]
    public class APILogCall
    {
        /// <summary>
        /// The task id is optional for a call log, unlike account, position and call code, so a
        /// call can be logged without a task.
        /// </summary>
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [Required, DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required, DataMember(Name = "latitude")]
        public string Latitude { get; set; }

        [Required, DataMember(Name = "longitude")]
        public string Longitude { get; set; }

        [Required, DataMember(Name = "call_code")]
        public string CallCode { get; set; }
    }

    /// <summary>
    /// The base class is a DataContract, so a rejection carries all of the step log's required
    /// fields plus reason_reject, which is itself optional.
    /// </summary>
    [DataContract]
    public class APITaskProcessLogReject : APITaskProcessLog
    {
        [DataMember(Name = "reason_reject")]
        public string reasonReject { get; set; }
    }
}
