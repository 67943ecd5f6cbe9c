/*
 * Data contract for a task type, with an id, a display name and an integer sort key that orders
 * the types.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITaskType
    {
        [DataMember(Name = "task_type_id")]
        public string TaskTypeId { get; set; }

        [DataMember(Name = "task_type_name")]
        public string TaskTypeName { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }
    }
}
