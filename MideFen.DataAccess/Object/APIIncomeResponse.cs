/*
 * Income page: paging fields and the current income, bonus, job count and month sit at the top
 * level, followed by an income_history array. Each history entry carries payday, description,
 * base, bonus and total price, and pay type, plus its own transactions. Transactions are
 * APIIncomeCurrentDetails extended with a bonus value. Money amounts and dates are strings
 * throughout, while the job count and paging values are ints.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIIncomeResponse
    {
        [DataMember(Name = "previous_page")]
        public int PreviousPage { get; set; }
        [DataMember(Name = "next_page")]
        public int NextPage { get; set; }
        [DataMember(Name = "this_page")]
        public int ThisPage { get; set; }
        [DataMember(Name = "page_size")]
        public int PageSize { get; set; }
        [DataMember(Name = "total_record")]
        public int TotalRecord { get; set; }

        [DataMember(Name = "current_income")]
        public string CurrentIncome { get; set; }
        [DataMember(Name = "current_bonus")]
        public string CurrentBonus { get; set; }
        [DataMember(Name = "current_job")]
        public int CurrentJob { get; set; }
        [DataMember(Name = "current_month")]
        public string CurrentMonth { get; set; }
        

        /// <summary>
        /// Not initialised, unlike the announcement lists, so it is null until assigned.
        /// </summary>
        [DataMember(Name = "income_history")]
        public List<APIIncomeHistory> History { get; set; }
    }

    [DataContract]
    public class APIIncomeHistory
    {
        [DataMember(Name = "payday")]
        public string Payday { get; set; }
        [DataMember(Name = "description")]
        public string Description { get; set; }
        [DataMember(Name = "base_price")]
        public string BasePrice { get; set; }
        [DataMember(Name = "bonus_price")]
        public string BonusPrice { get; set; }
        [DataMember(Name = "total_price")]
        public string TotalPrice { get; set; }
        [DataMember(Name = "pay_type")]
        public string PayType { get; set; }

        [DataMember(Name = "transactions")]
        public List<APIIncomeDetail> Transactions { get; set; }   
    }

    /// <summary>
    /// Inherits create_date, task_id and price, so each transaction serializes all four keys.
    /// </summary>
    [DataContract]
    public class APIIncomeDetail : APIIncomeCurrentDetails
    {
        [DataMember(Name = "bonus")]
        public string Bonus { get; set; }
    }

}
