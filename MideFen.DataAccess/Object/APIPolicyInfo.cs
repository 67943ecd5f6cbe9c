/*
 * Extends the shared task record with a task-point object under task_point. The inherited members
 * are serialized in the same object.
 */
namespace MideFen.DataAccess.Object
{
    using SurveyorPointObject;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIPolicyInfo : APIBaseTaskInfo
    {
        [DataMember(Name = "task_point")]
        public APITaskPointForTaskHistory TaskPoint { get; set; }
    }

}
