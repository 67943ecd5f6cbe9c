/*
 * Wraps a list of property damage entries under property_damages. A null list is written as null.
 */
namespace MideFen.DataAccess.Object
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIPropertyDamages
    {
        [DataMember(Name = "property_damages")]
        public List<APIPropertyDamage> PropertyDamages { get; set; }
    }
}
