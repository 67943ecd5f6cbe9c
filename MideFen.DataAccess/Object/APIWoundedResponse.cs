/*
 * Wraps a single wounded entry under the wounded key, without an account id.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APIWoundedResponse
    {
        [DataMember(Name = "wounded")]
        public APIWounded Wounded { get; set; }
    }
}
