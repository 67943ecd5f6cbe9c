/*
 * Wraps one property damage entry under the property_damage key.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APIPropertyDamageResponse
    {
        [DataMember(Name = "property_damage")]
        public APIPropertyDamage PropertyDamage { get; set; }
    }
}
