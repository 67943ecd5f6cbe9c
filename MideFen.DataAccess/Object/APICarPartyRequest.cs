/*
 * Request body pairing a required account id with one car party payload, which is not itself
 * marked Required.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APICarPartyRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "car_party")]
        public APICarParty CarParty { get; set; }
    }
}
