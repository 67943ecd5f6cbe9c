/*
 * Delete request with two string ids. Required rejects null or empty strings for both.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDeleteCarPartyRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "car_party_id")]
        public string CarPartyId { get; set; }
    }
}
