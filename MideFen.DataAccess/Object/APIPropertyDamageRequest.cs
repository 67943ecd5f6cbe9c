/*
 * Pairs an account id with one property damage entry. Unlike the delete requests, neither member
 * is marked Required.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APIPropertyDamageRequest
    {
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "property_damage")]
        public APIPropertyDamage PropertyDamage { get; set; }
    }
}
