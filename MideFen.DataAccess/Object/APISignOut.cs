/*
 * Sign-out body; [Required] rejects a null, empty or whitespace-only acc_id or token.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APISignOut
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string accId { get; set; }
        [Required]
        [DataMember(Name = "token")]
        public string token { get; set; }
    }
}
