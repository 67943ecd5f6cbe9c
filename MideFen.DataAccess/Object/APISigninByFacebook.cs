/*
 * Minimal payload with only a required facebook_id, unlike APIAccountSigninByFacebookRequest,
 * which also carries every signup field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APISigninByFacebook
    {
        [Required]
        [DataMember(Name = "facebook_id")]
        public string FacebookId { get; set; }
    }
}
