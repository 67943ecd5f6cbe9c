/*
 * Defines the data shapes used by the surveyor point features: API contracts serialized under
 * snake_case names, and plain view models. The API classes mirror the entities but retype some
 * fields, for example member IDs become strings and dates become text. They nest APILevelOfMember,
 * APITaskRate and APIEventList where the entities have navigations. Paged history pairs paging
 * fields with a list of APIPointOfMonth, and a request type carries the account and filters for
 * it. The model classes combine entities, API objects and display strings for report, ranking and
 * current-point views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using MideFen.DataAccess.SurveyorPointEntity;

namespace MideFen.DataAccess.SurveyorPointObject
{
    #region API
    /// <summary>
    /// As a DataContract, only members marked DataMember are serialized, under the names given
    /// here, so renaming a property leaves its wire name unchanged. This level shape is nested in
    /// several API classes below.
    /// </summary>
    [DataContract]
    public class APILevelOfMember
    {
        [DataMember(Name = "level_of_member_id")]
        public int LevelOfMemberId { get; set; }

        [DataMember(Name = "level_name")]
        public string LevelName { get; set; }

        [DataMember(Name = "min_point")]
        public int MinPoint { get; set; }

        [DataMember(Name = "max_point")]
        public int MaxPoint { get; set; }

        [DataMember(Name = "bonus_of_level")]
        public int BonusOfLevel { get; set; }
    }

    [DataContract]
    public class APIPointOfMonth
    {
        [DataMember(Name = "id")]
        public int ID { get; set; }

        [DataMember(Name = "point_month")]
        public int PointMonth { get; set; }

        [DataMember(Name = "point_year")]
        public int PointYear { get; set; }

        [DataMember(Name = "point_total")]
        public int PointTotal { get; set; }

        /// <summary>
        /// Nests the full level object instead of the entity's LevelOfMemberID.
        /// </summary>
        [DataMember(Name = "level_of_member")]
        public APILevelOfMember LevelOfMember { get; set; }

        [DataMember(Name = "bonus_total")]
        public double? BonusTotal { get; set; }

        [DataMember(Name = "good_task")]
        public int GoodTask { get; set; }

        [DataMember(Name = "normal_task")]
        public int NormalTask { get; set; }

        [DataMember(Name = "bad_task")]
        public int BadTask { get; set; }

        [DataMember(Name = "ratio")]
        public double? Ratio { get; set; }

        [DataMember(Name = "task_total")]
        public int TaskTotal { get; set; }

        /// <summary>
        /// The creation date is carried as text rather than as a DateTime.
        /// </summary>
        [DataMember(Name = "create_date_text")]
        public string CreateDateText { get; set; }
    }

    [DataContract]
    public class APIHistoryPointOfMonth
    {
        /// <summary>
        /// Page numbers are plain ints, and nothing here enforces how PreviousPage, ThisPage and
        /// NextPage relate.
        /// </summary>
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

        /// <summary>
        /// Criteria is text in the response but a nullable DateTime in the request.
        /// </summary>
        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }

        [DataMember(Name = "point_of_months")]
        public List<APIPointOfMonth> PointOfMonths { get; set; }
    }

    [DataContract]
    public class APIHistoryPointOfMonthRequest
    {
        /// <summary>
        /// Required is a data-annotation rule checked by validation, not by the serializer. Omitted
        /// page fields stay 0 and an omitted Criteria stays null.
        /// </summary>
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "page_index")]
        public int PageIndex { get; set; }

        [DataMember(Name = "page_size")]
        public int PageSize { get; set; }

        [DataMember(Name = "criteria")]
        public DateTime? Criteria { get; set; }

        [DataMember(Name = "level_type")]
        public string LevelType { get; set; }
    }

    [DataContract]
    public class APITaskPoint
    {
        [DataMember(Name = "tran_id")]
        public int TranID { get; set; }

        [DataMember(Name = "task_id")]
        public string TaskID { get; set; }

        /// <summary>
        /// MemberID is a string here, although the entity holds a Guid.
        /// </summary>
        [DataMember(Name = "member_id")]
        public string MemberID { get; set; }

        [DataMember(Name = "member_name")]
        public string MemberName { get; set; }

        [DataMember(Name = "task_summary_point")]
        public int TaskSummaryPoint { get; set; }

        [DataMember(Name = "task_rate")]
        public APITaskRate TaskRate { get; set; }

        [DataMember(Name = "level_of_member")]
        public APILevelOfMember LevelOfMember { get; set; }

        [DataMember(Name = "point_of_level")]
        public int PointOfLevel { get; set; }

        [DataMember(Name = "bonus_of_level_member")]
        public int BonusOfLevelMember { get; set; }

        [DataMember(Name = "bonus_of_task_rate")]
        public int BonusOfTaskRate { get; set; }

        /// <summary>
        /// Non-nullable here, while TaskPoint.PointOfMonthID is an int?.
        /// </summary>
        [DataMember(Name = "point_of_month_id")]
        public int PointOfMonthID { get; set; }

        /// <summary>
        /// Dates are sent as text.
        /// </summary>
        [DataMember(Name = "create_date")]
        public string CreateDate { get; set; }

        [DataMember(Name = "update_date")]
        public string UpdateDate { get; set; }
    }

    [DataContract]
    public class APITaskPointForTaskHistory
    {
        [DataMember(Name = "task_summary_point")]
        public int TaskSummaryPoint { get; set; }

        [DataMember(Name = "bonus_of_level_member")]
        public int BonusOfLevelMember { get; set; }

        [DataMember(Name = "bonus_of_task_rate")]
        public int BonusOfTaskRate { get; set; }
            
        /// <summary>
        /// Stored as its own value; this class does not compute it from the two bonuses above.
        /// </summary>
        [DataMember(Name = "bonus_total")]
        public int BonusTotal { get; set; }

        [DataMember(Name = "task_rate")]
        public APITaskRate TaskRate { get; set; }

        [DataMember(Name = "level_of_member")]
        public APILevelOfMember LevelOfMember { get; set; }

        [DataMember(Name = "task_events")]
        public List<APITaskEvent> TaskEvents { get; set; }

        /// <summary>
        /// The member name starts with a lower-case letter, unlike the others, but the wire name is
        /// "is_countryside" either way.
        /// </summary>
        [DataMember(Name = "is_countryside")]
        public bool? isCountryside { get; set; }
    }

    [DataContract]
    public class APITaskEvent
    {
        [DataMember(Name = "point")]
        public int Point { get; set; }

        /// <summary>
        /// The property is named EventList, but it is serialized as "event".
        /// </summary>
        [DataMember(Name = "event")]
        public APIEventList EventList { get; set; }
    }

    [DataContract]
    public class APIEventList
    {
        [DataMember(Name = "event_id")]
        public int EventID { get; set; }

        [DataMember(Name = "event_name")]
        public string EventName { get; set; }

        [DataMember(Name = "event_point")]
        public int EventPoint { get; set; }

        [DataMember(Name = "event_description")]
        public string EventDescription { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }
    }

    [DataContract]
    public class APITaskRate
    {
        [DataMember(Name = "task_rate_id")]
        public int TaskRateID { get; set; }

        [DataMember(Name = "rate_name")]
        public string RateName { get; set; }

        [DataMember(Name = "min_point")]
        public int MinPoint { get; set; }

        [DataMember(Name = "max_point")]
        public int MaxPoint { get; set; }
    }

    [DataContract]
    public class APIRankingOfMember
    {
        /// <summary>
        /// The ranking number is text, not an int.
        /// </summary>
        [DataMember(Name = "ranking_no")]
        public string RankingNo { get; set; }
        
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "member_name")]
        public string MemberName { get; set; }

        [DataMember(Name = "level_of_member")]
        public APILevelOfMember LevelOfMember { get; set; }

        [DataMember(Name = "point_total")]
        public int PointTotal { get; set; }

        [DataMember(Name = "ratio")]
        public double? Ratio { get; set; }
        
        /// <summary>
        /// The wire name is spelled "is_hilight", and clients must use that spelling.
        /// </summary>
        [DataMember(Name = "is_hilight")]
        public Boolean IsHilight { get; set; }
    }

    [DataContract]
    public class APIRankingOfMembers
    {
        /// <summary>
        /// Wraps the list so the payload is an object holding a ranking_of_members array.
        /// </summary>
        [DataMember(Name = "ranking_of_members")]
        public List<APIRankingOfMember> RankingOfMember { get; set; }
    }

    [DataContract]
    public class APILevelOfMembers
    {
        /// <summary>
        /// Wraps the list under a level_of_members key in the same way.
        /// </summary>
        [DataMember(Name = "level_of_members")]
        public List<APILevelOfMember> LevelOfMembers { get; set; }
    }
    #endregion

    public class SurveyorPointObject
    {

    }

    #region Model
    /// <summary>
    /// Plain view models carry no DataContract, so they are not tied to the API wire names.
    /// </summary>
    public class SurveyorPointReportModel 
    {
        public string DeptName { get; set; }
        public string DeptId { get; set; }
        public string ComId { get; set; }
        /// <summary>
        /// Dates and the level ID are held as strings, not as DateTime or int.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string LevelOfMemberId { get; set; }
        public List<PointOfMonthReport> PointOfMonths { get; set; }
        public string LevelType { get; set; }
    }

    public class SurveyorPointTaskPointModel
    {
        /// <summary>
        /// Pairs a list of events with one TaskPoint and its TaskID.
        /// </summary>
        public List<EventList> EventLists { get; set; }
        public TaskPoint TaskPoint { get; set; }
        public string TaskID { get; set; }
    }

    public class SurveyorPointCurrentModel 
    {
        /// <summary>
        /// Despite the singular name, TaskPoint holds a list.
        /// </summary>
        public List<TaskPoint> TaskPoint { get; set; }
        public APIHistoryPointOfMonth APIHistoryPointOfMonth { get; set; }
        public List<APILevelOfMember> APILevelOfMembers { get; set; }
        public SurveyorPointTotalModel SurveyorPointTotalModel { get; set; }
        public string LevelType { get; set; }
    }

    public class SurveyorPointTotalModel
    {
        /// <summary>
        /// Every value is a string, so numbers and dates are kept here as text.
        /// </summary>
        public string MaxPointLevel { get; set; }
        public string TaskTypeName { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// The property is spelled DepartmanetName, and bindings must match that spelling.
        /// </summary>
        public string DepartmanetName { get; set; }
        public string MemberId { get; set; }
        public string PointTotal { get; set; }
        public string Percent { get; set; }
        public string BonusTotal { get; set; }
        public string GoodTask { get; set; }
        public string NormalTask { get; set; }
        public string BadTask { get; set; }
        public string LvName { get; set; }
        public string TaskTotal { get; set; }
        public string BonusOfLv { get; set; }
        public string CreateDate { get; set; }
        public string Month { get; set; }
        public string Year { get; set; }
    }

    public class PointOfMonthReport 
    {
        public int ID { get; set; }
        public string FullName { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string ComName { get; set; }
        public string DepName { get; set; }
        /// <summary>
        /// Point_Month, Point_Year and Point_Total match the PointOfMonth column names, not the
        /// entity's property names, and role_name is lower case.
        /// </summary>
        public int Point_Month { get; set; }
        public int Point_Year { get; set; }
        public int Point_Total { get; set; }
        /// <summary>
        /// Holds the level ID and also LevelName, which flattens the level for display.
        /// </summary>
        public int LevelOfMemberID { get; set; }
        public Double? BonusTotal { get; set; }
        public int GoodTask { get; set; }
        public int NormalTask { get; set; }
        public int BadTask { get; set; }
        public Double? Ratio { get; set; }
        public Guid MemberID { get; set; }
        public string MemberName { get; set; }
        public int TaskTotal { get; set; }
        public string LevelName { get; set; }
        public string role_name { get; set; }
    }

    public class SurveyorPointRankingModel
    {
        /// <summary>
        /// Reuses the API ranking list together with a LevelType.
        /// </summary>
        public List<APIRankingOfMember> RankingOfMember { get; set; }
        public string LevelType { get; set; }
    }
    #endregion
}
