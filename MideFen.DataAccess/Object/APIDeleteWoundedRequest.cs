/*
 * Delete request with the account and wounded ids as strings. Required rejects null or empty
 * values for either.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDeleteWoundedRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "wounded_id")]
        public string WoundedId { get; set; }
    }
}
