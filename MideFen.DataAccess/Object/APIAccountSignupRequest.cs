/*
 * Signup payload that maps snake_case JSON keys such as first_name and reference_code onto
 * PascalCase properties. Every field except address is Required, and RequiredAttribute by default
 * treats null, empty and whitespace-only strings as missing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAccountSignupRequest
    {
        [Required]
        [DataMember(Name = "username")]
        public string Username { get; set; }
        [Required]
        [DataMember(Name = "password")]
        public string Password { get; set; }
        [Required]
        [DataMember(Name = "first_name")]
        public string FirstName { get; set; }
        [Required]
        [DataMember(Name = "last_name")]
        public string LastName { get; set; }
        /// <summary>
        /// The only optional field here; it stays null when the key is absent.
        /// </summary>
        [DataMember(Name = "address")]
        public string Address { get; set; }
        [Required]
        [DataMember(Name = "gender")]
        public string Gender { get; set; }
        [Required]
        [DataMember(Name = "tel")]
        public string Tel { get; set; }
        [Required]
        [DataMember(Name = "reference_code")]
        public string ReferenceCode { get; set; }
    }
}
