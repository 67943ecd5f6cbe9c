/*
 * Paged search request: acc_id is required, while page_index, page_size and criteria are optional.
 * Omitted paging values stay at the int default of 0, and criteria stays null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;


namespace MideFen.DataAccess.Object
{
    //ที่ส่งมาจาก Client
    [DataContract]
    public class APIAnnouncementSearch
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string accId { get; set; }


        [DataMember(Name = "page_index")]
        public int Page { get; set; }

        [DataMember(Name = "page_size")]
        public int Size { get; set; }

        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }
    }
}
