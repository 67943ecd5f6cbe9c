/*
 * Types for a member points service. BudResponse is the one data contract here: it carries a
 * result flag, status, member id, three balances and paging counters. The request-side classes,
 * for member sign-up, reward earning, balance queries and redemption, have no DataContract, so
 * their property names as written become the keys under name-based serializers. Those request
 * classes hold every value, amounts and counts included, as strings, so whoever builds them
 * formats the numbers. Two price-rate config classes have identical members except that one names
 * the area code Amphur_code and the other AmphurCode.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class BudResponse
    {
        /// <summary>
        /// Here result is a bool for success, separate from status_code, which is a string.
        /// </summary>
        [DataMember(Name = "result")]
        public bool result { get; set; }
        [DataMember(Name = "status_message")]
        public string status_message { get; set; }
        [DataMember(Name = "status_code")]
        public string status_code { get; set; }

        [DataMember(Name = "bud_member_id")]
        public string budMemberID { get; set; }

        /// <summary>
        /// The balances are non-nullable Int32, so a response without a balance reads as 0 rather
        /// than "unknown".
        /// </summary>
        [DataMember(Name = "member_point_balance")]
        public Int32 memberPointBalance { get; set; }

        [DataMember(Name = "member_cash_balance")]
        public Int32 memberCashBalance { get; set; }

        [DataMember(Name = "member_bonus_balance")]
        public Int32 memberBonusBalance { get; set; }


        /// <summary>
        /// Paging values come back as strings and must be parsed before any arithmetic.
        /// </summary>
        [DataMember(Name = "current_page")]
        public string currentPage { get; set; }

        [DataMember(Name = "all_page_number")]
        public string allPageNumber { get; set; }

        [DataMember(Name = "all_list_number")]
        public string allListNumber { get; set; }

        [DataMember(Name = "limit_list_perpage")]
        public string limitListPerpage { get; set; }
    }
    /// <summary>
    /// Has no DataContract, so any renamed property changes its serialized key.
    /// </summary>
    public class BudMember
    {
        public string memberGroup { get; set; }
        public string memberEmail { get; set; }
        public string memberPhone { get; set; }
        public string memberName { get; set; }
        public string memberLastname { get; set; }
        public string memberBirthdate { get; set; }
        public string memberGender { get; set; }
    }
    /// <summary>
    /// Every value is a string, including total, itemAmount and itemPrice, so the caller must
    /// format the numbers before sending.
    /// </summary>
    public class rewardEarn
    {
        public string budMemberID { get; set; }
        public string referanceID { get; set; }
        public string total { get; set; }
        public string itemNumber { get; set; }
        public string itemName { get; set; }
        public string itemAmount { get; set; }
        public string itemPrice { get; set; }
    }
    /// <summary>
    /// A balance query that takes its paging limit and page as strings.
    /// </summary>
    public class memberBalance
    {
        public string budMemberID { get; set; }
        public string limit { get; set; }
        public string page { get; set; }
        public string requiredType { get; set; }
        public string requiredHistory { get; set; }
        public string type { get; set; }

    }
    /// <summary>
    /// Redemption request; the member id, type, group, reference and amount are all strings.
    /// </summary>
    public class Redeem
    {
        public string budMemberID { get; set; }
        public string redeemType { get; set; }
        public string memberGroup { get; set; }
        public string referanceID { get; set; }
        public string redeemAmount { get; set; }
        public string redeemCampaign { get; set; }
    }


    /// <summary>
    /// Same members as BudPriceSummary except for the area code property name, Amphur_code here and
    /// AmphurCode there; copying between them needs that one field mapped by hand.
    /// </summary>
    public class BudPriceRateConfig
    {
        public string Amphur_code { get; set; }
        public string insurerRate { get; set; }
        public string surveyorRate { get; set; }
        public string configName { get; set; }
        public string configPriceRate { get; set; }
        public string configOverDistance { get; set; }
        public string configisActive { get; set; }
    }
    /// <summary>
    /// Mirrors BudPriceRateConfig apart from the name AmphurCode.
    /// </summary>
    public class BudPriceSummary
    {
        public string AmphurCode { get; set; }
        public string insurerRate { get; set; }
        public string surveyorRate { get; set; }
        public string configName { get; set; }
        public string configPriceRate { get; set; }
        public string configOverDistance { get; set; }
        public string configisActive { get; set; }
    }

    /// <summary>
    /// Inputs and outputs of a price calculation, all held as strings, so distance and prices need
    /// parsing before use.
    /// </summary>
    public class BudCalculateData
    {
        public string amphurCode { get; set; }
        public string insurerPrice { get; set; }
        public string surveyorPrice { get; set; }
        public string distance { get; set; }
    }
}
