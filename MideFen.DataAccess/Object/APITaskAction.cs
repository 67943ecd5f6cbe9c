/*
 * Task action with a numeric id, a name and a sort value. The properties are camelCase, but the
 * wire keys stay snake_case.
 */
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITaskAction
    {
        [DataMember(Name = "task_action_id")]
        public int taskActionId { get; set; }

        [DataMember(Name = "task_action_name")]
        public string taskActionName { get; set; }

        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }
}
