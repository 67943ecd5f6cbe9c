/*
 * Request body pairing an account id, which validation requires, with a car insurer payload that
 * may be null.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APICarInsurerRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "car_insurer")]
        public APICarInsurer CarInsurer { get; set; }

    }
}
