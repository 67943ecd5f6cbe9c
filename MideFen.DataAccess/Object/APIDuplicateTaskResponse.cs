/*
 * Holds one task id as a string, under the task_id key.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDuplicateTaskResponse
    {
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }
    }
}
