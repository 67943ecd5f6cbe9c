/*
 * Request carrying a task id and an account id, each marked Required, so DataAnnotations
 * validation rejects a null or empty value for either.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDuplicateTaskRequest
    {
        [System.ComponentModel.DataAnnotations.Required]
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }
    }
}
