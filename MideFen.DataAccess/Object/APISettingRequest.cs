/*
 * Account setting request carrying an availability flag plus latitude and longitude, with the
 * coordinates as strings rather than numbers. Every member is marked Required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APISettingRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }
        [Required]
        [DataMember(Name = "is_available")]
        public bool IsAvailable { get; set; }
        [Required]
        [DataMember(Name = "latitude")]
        public string Latitude { get; set; }
        [Required]
        [DataMember(Name = "longitude")]
        public string Longitude { get; set; }
    }
}
