/*
 * Wraps a single account id string, serialized under the acc_id key.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    //ที่จะ return จาก service
    [DataContract]
    public class APIAccountResString
    {
        [DataMember(Name = "acc_id")]
        public string accid { get; set; }
    }
}
