/*
 * Data contract for one process step, with an id, a display name and an integer sort key that
 * orders the steps.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITaskProcess
    {
        [DataMember(Name = "task_process_id")]
        public string TaskProcessId { get; set; }

        [DataMember(Name = "task_process_name")]
        public string TaskProcessName { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }
    }
}
