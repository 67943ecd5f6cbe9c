/*
 * Data contracts for account data on the API. APIAccountInfo carries the full account under
 * snake_case wire names and inherits APIAccountInfoTimeOnline, so a serialized account also
 * includes hour_online and minute_online. APIAccountInfoRequest is a separate, smaller input shape
 * whose contact fields carry validation attributes.
 */
using MideFen.DataAccess.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Web;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAccountInfo: APIAccountInfoTimeOnline
    {
        [DataMember(Name = "acc_id")]
        public Guid AccId { get; set; }

        [DataMember(Name = "username")]
        public string Username { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "address")]
        public string Address { get; set; }
        [DataMember(Name = "first_name")]
        public string FirstName { get; set; }
        [DataMember(Name = "last_name")]
        public string LastName { get; set; }
        [DataMember(Name = "tel")]
        public string Tel { get; set; }
        [DataMember(Name = "facebook_id")]
        public string FacebookId { get; set; }
        /// <summary>
        /// A Guid, unlike DepId and RankId below, which are strings; when the payload leaves it out
        /// it keeps its default, Guid.Empty.
        /// </summary>
        [DataMember(Name = "com_id")]
        public Guid CompanyId { get; set; }
        /// <summary>
        /// Role and province are nested objects with their own contracts, and they stay null when
        /// not supplied.
        /// </summary>
        [DataMember(Name = "role")]
        public APIRole Role { get; set; }
        [DataMember(Name = "province")]
        public APIProvince Province { get; set; }
        [DataMember(Name = "image_url")]
        public string ImageUrl { get; set; }
        [DataMember(Name = "dep_id")]
        public string DepId { get; set; }
        [DataMember(Name = "emp_code")]
        public string EmpCode { get; set; }
        [DataMember(Name = "rank_id")]
        public string RankId { get; set; }
    }


    [DataContract]
    public class APIAccountInfoTimeOnline
    {
        /// <summary>
        /// Online time travels as two strings rather than numbers, so any arithmetic on it needs
        /// parsing first.
        /// </summary>
        [DataMember(Name = "hour_online")]
        public String HourOnline { get; set; }

        [DataMember(Name = "minute_online")]
        public String MinuteOnline { get; set; }
    }

    public class APIAccountInfoRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public Guid AccId { get; set; }

        /// <summary>
        /// EmailAddress and Phone treat null as valid, so email and tel may be left out, but a
        /// supplied value must match the format.
        /// </summary>
        [DataMember(Name = "email")]
        [EmailAddress(ErrorMessage = "Invalid Email Address")]
        public string Email { get; set; }

        [DataMember(Name = "address")]
        public string Address { get; set; }
        [DataMember(Name = "first_name")]
        public string FirstName { get; set; }
        [DataMember(Name = "last_name")]
        public string LastName { get; set; }

        [DataMember(Name = "province_code")]
        public string ProvinceCode { get; set; }

        /// <summary>
        /// The wire name is tel while the property is Telephone; the Phone check applies to that
        /// value.
        /// </summary>
        [DataMember(Name = "tel")]
        [Phone(ErrorMessage = "Invalid Tel")]
        public string Telephone { get; set; }
    }
}
