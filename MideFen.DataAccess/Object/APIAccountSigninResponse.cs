/*
 * Carries one account id string under acc_id, the same shape as the signup response.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAccountSigninResponse
    {
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }
    }
}
