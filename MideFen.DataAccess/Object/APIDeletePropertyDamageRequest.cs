/*
 * Delete request with the account and property damage ids as strings. Required rejects null or
 * empty values for either.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDeletePropertyDamageRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "property_damage_id")]
        public string PropertyDamageId { get; set; }
    }
}
