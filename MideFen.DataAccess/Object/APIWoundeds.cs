/*
 * Wraps a list of wounded entries under woundeds. A null list is written as null.
 */
namespace MideFen.DataAccess.Object
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIWoundeds
    {
        [DataMember(Name = "woundeds")]
        public List<APIWounded> Woundeds { get; set; }
    }
}
