/*
 * Holds a single data contract, a role id and name pair, nested inside an otherwise empty class,
 * so callers refer to it as APITSoftService.APIEmployeeResString.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    public class APITSoftService
    {
        [DataContract]
        public class APIEmployeeResString
        {
            [DataMember(Name = "role_id")]
            public int role_id { get; set; }

            [DataMember(Name = "role_name")]
            public string role_name { get; set; }
        }
    }
}
