/*
 * Current income request for an acc_id, with an is_bonus flag. As a bool the flag never holds
 * null, so an absent key reads as false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIIncomeCurrentRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }
        [Required]
        [DataMember(Name = "is_bonus")]
        public bool IsBonus { get; set; }
    }
}
