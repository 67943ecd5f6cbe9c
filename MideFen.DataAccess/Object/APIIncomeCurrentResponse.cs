/*
 * Current income response: a list of details, each holding a create date, task id and price, all
 * as strings. The list is not initialised, so it stays null until a caller assigns it.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIIncomeCurrentResponse
    {
        [DataMember(Name = "income_current_details")]
        public List<APIIncomeCurrentDetails> IncomeCurrentDetails { get; set; }
    }

    [DataContract]
    public class APIIncomeCurrentDetails
    {
        [DataMember(Name ="create_date")]
        public string CreateDate { get; set; }
        [DataMember(Name ="task_id")]
        public string TaskId { get; set; }
        [DataMember(Name ="price")]
        public string Price { get; set; }
    }
}
