/*
 * Role as sent over the API: a numeric role_id with its role_name.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIRole
    {
        [DataMember(Name = "role_id")]
        public int role_id { get; set; }

        [DataMember(Name = "role_name")]
        public string role_name { get; set; }
    }
}
