/*
 * Wraps one APIAccountInfo object under the account key; that type defines the account fields.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    //ที่จะ return จาก service
    [DataContract]
    public class APIAccountResponse
    {
        [DataMember(Name = "account")]
        public APIAccountInfo account { get; set; }
    }
}
