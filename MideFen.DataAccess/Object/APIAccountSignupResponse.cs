/*
 * Holds one account id string under acc_id, the same shape as APIAccountSigninResponse.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAccountSignupResponse
    {
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }
    }
}
