/*
 * Request and response shapes for the loyalty member and point calls: creating a member, earning
 * points, redeeming and fetching a balance, plus the responses for member id mapping and balance.
 * Only APILoyaltyResBalance and APILoyaltyResBalanceHead carry [DataContract]; the other classes
 * are plain types, and there a serializer can fall back to the public property names, which match
 * the DataMember names here, so the wire keys come out the same either way. [Required] takes
 * effect only when the object is validated through DataAnnotations, and for strings it rejects
 * null, empty and whitespace-only values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    #region "Api For Loyalty"

    /// <summary>
    /// Loyalty Member.CreateMember API Request object
    /// </summary>
    public class APILoyaltyMember
    {
        [Required()]
           [DataMember(Name = "acc_id")]
           public Guid acc_id { get; set; }
        [Required()]
           [DataMember(Name = "member_group")]
           public string member_group { get; set; }
        [Required()]
           [DataMember(Name = "member_email")]
           public string member_email { get; set; }
        [Required()]
           [DataMember(Name = "member_phone")]
           public string member_phone { get; set; }
        [Required()]
           [DataMember(Name = "member_name")]
           public string member_name { get; set; }
           /// <summary>
           /// Last name, birthdate and gender are optional; the birthdate is a string, so its
           /// format is not checked here.
           /// </summary>
           [DataMember(Name = "member_lastname")]
           public string member_lastname { get; set; }
           [DataMember(Name = "member_birthdate")]
           public string member_birthdate { get; set; }
           [DataMember(Name = "member_gender")]
           public string member_gender { get; set; }
    }

    //"Member Point.CreatePointEarning API
    public class APILoyaltyEarn
    {
        [DataMember(Name = "bud_member_id")]
           public string bud_member_id { get; set; }
        [DataMember(Name = "task_id")]
        public string task_id { get; set; }
        /// <summary>
        /// price is a float, which keeps about seven significant digits: 1234567.89 is stored as
        /// 1234567.875, so larger amounts lose their cents.
        /// </summary>
        [DataMember(Name = "price")]
           public float price { get; set; }
        [DataMember(Name = "status")]
           public int status { get; set; }
    }

    //"Member Point.CreateRedemption" API
    public class APILoyaltyRedeem
    {
        [DataMember(Name = "acc_id")]
           public Guid acc_id { get; set; }
        /// <summary>
        /// Here the member id is an int, while the earn and balance requests carry it as a string,
        /// so a caller holding the string form must convert it before filling this request.
        /// </summary>
        [DataMember(Name = "bud_member_id")]
           public int bud_member_id { get; set; }
        [DataMember(Name = "redeem_type")]
           public string redeem_type { get; set; }
        [DataMember(Name = "member_group")]
           public string member_group { get; set; }
        /// <summary>
        /// The redeem amount is text, so no numeric range is enforced by this class.
        /// </summary>
        [DataMember(Name = "redeem_amount")]
           public string redeem_amount { get; set; }
    }
    //"Member Point.Getbalance" API
    public class APILoyaltyBalance
    {
        [Required()]
           [DataMember(Name = "acc_id")]
           public string acc_id { get; set; }
        [Required()]
           [DataMember(Name = "bud_member_id")]
           public string bud_member_id { get; set; }
        /// <summary>
        /// limit and page are optional strings; require_history defaults to false, so it is sent as
        /// false unless a caller sets it.
        /// </summary>
        [DataMember(Name = "limit")]
           public string limit { get; set; }
        [DataMember(Name = "page")]
           public string page { get; set; }
        [DataMember(Name = "require_history")]
           public bool require_history { get; set; }
    }



    /// <summary>
    ///  Member.GetMemberIdMapping API response object
    /// </summary>
    public class APILoyaltyResString
    {
        [DataMember(Name = "bud_member_id")]
           public string bud_member_id { get; set; }
    }

    [DataContract]
    public class APILoyaltyResBalance
    {
        [DataMember(Name="balance")]
           public APILoyaltyResBalanceHead balance { get; set; }
        /// <summary>
        /// The wire key is balance_detail, singular, while the property is balance_details, so only
        /// a key spelled balance_detail fills this list.
        /// </summary>
        [DataMember(Name = "balance_detail")]
        public List<APILoyaltyResBalanceDetail> balance_details { get; set; }
    }
    [DataContract]
    public class APILoyaltyResBalanceHead
    {        
        /// <summary>
        /// All three balances are strings, passed through without numeric parsing.
        /// </summary>
        [DataMember(Name = "member_point_balance")]
           public string member_point_balance { get; set; }  
        [DataMember(Name = "member_cash_balance")]
           public string member_cash_balance { get; set; }  
        [DataMember(Name = "member_bonus_balance")]
           public string member_bonus_balance { get; set; } 
    }
    /// <summary>
    /// Member.Balance API response object
    /// </summary>
   
    public class APILoyaltyResBalanceDetail
    {
        /// <summary>
        /// With neither [DataContract] nor DataMember attributes, each public property is read and
        /// written under its own name: licence_no, money and create_date.
        /// </summary>
        public string licence_no { get; set; }
        public string money { get; set; }
        public string create_date { get; set; }
   }
    #endregion "Api For Loyalty"
}
