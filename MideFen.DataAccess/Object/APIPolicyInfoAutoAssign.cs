/*
 * Extends the shared task record with availability, a surveyor name and a task action. IsAvailable
 * is nullable, so an unknown availability stays null rather than becoming false.
 */
namespace MideFen.DataAccess.Object
{
    using SurveyorPointObject;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIPolicyInfoAutoAssign : APIBaseTaskInfo
    {
        [DataMember(Name = "is_available")]
        public bool? IsAvailable { get; set; }

        [DataMember(Name = "surveyor_name")]
        public string SurveyorName { get; set; }

        [DataMember(Name = "task_action")]
        public APITaskAction TaskAction { get; set; }
    }

}
