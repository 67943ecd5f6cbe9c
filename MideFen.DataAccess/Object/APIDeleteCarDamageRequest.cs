/*
 * Delete request naming an account and a car damage record by numeric id. An int is never null, so
 * only AccId can fail Required.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIDeleteCarDamageRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "car_damage_id")]
        public int CarDamageId { get; set; }
    }
}
