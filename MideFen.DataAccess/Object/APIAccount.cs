/*
 * Reads a username and password from JSON keys of the same names. Both are marked Required, so
 * validation rejects a payload missing either.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    //ที่ส่งมาจาก Client
    [DataContract]
    public class APIAccount
    {
        [Required]
        [DataMember(Name = "username")]
        public string username { get; set; }
        [Required]
        [DataMember(Name = "password")]
        public string password { get; set; }
    }
}
