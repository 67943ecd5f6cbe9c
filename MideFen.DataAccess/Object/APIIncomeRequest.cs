/*
 * Paged income request for a required acc_id. page_index and page_size are optional ints that
 * default to 0 when omitted.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIIncomeRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "page_index")]
        public int Page { get; set; }

        [DataMember(Name = "page_size")]
        public int Size { get; set; }
    }
}
