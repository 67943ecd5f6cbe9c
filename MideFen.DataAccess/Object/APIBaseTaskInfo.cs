/*
 * Shared task record that APIPolicyInfo, APIPolicyInfoAutoAssign and APITaskInfoResponse extend,
 * mapped to snake_case keys through data-contract serialization. Only members marked DataMember
 * are read or written, and each Name sets the wire key. A C# property can therefore be renamed
 * without changing the wire format, but changing a Name changes the key that every client sees.
 * Most values travel as strings, including coordinates, dates and distances, and nothing here
 * parses them. CreateDateTime and ScheduleDateTime are the only typed date fields, and both are
 * nullable.
 */
namespace MideFen.DataAccess.Object
{
    using SurveyorPointObject;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class APIBaseTaskInfo
    {


        [DataMember(Name = "task_id")]
        public string TaskID { get; set; }

        [DataMember(Name = "informer_name")]
        public string InformerName { get; set; }

        [DataMember(Name = "informer_tel")]
        public string InformerTel { get; set; }

        [DataMember(Name = "informer_tel2")]
        public string InformerTel2 { get; set; }

        [DataMember(Name = "informer_tel3")]
        public string InformerTel3 { get; set; }

        [DataMember(Name = "task_type")]
        public APITaskType TaskType { get; set; }

        [DataMember(Name = "task_process")]
        public APITaskProcess TaskProcess { get; set; }

        /// <summary>
        /// Nullable, so a task with no creation time is written as null rather than as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "create_datetime")]
        public DateTime? CreateDateTime { get; set; }

        //ใช้แทน create_datetime
        [DataMember(Name = "create_date")]
        public string CreateDate { get; set; }

        [DataMember(Name = "car_brand")]
        public APICarBrand CarBrand { get; set; }

        [DataMember(Name = "car_model")]
        public APICarModel CarModel { get; set; }

        [DataMember(Name = "car_year")]
        public string CarYear { get; set; }

        [DataMember(Name = "car_regis")]
        public string CarRegis { get; set; }

        [DataMember(Name = "car_regis_province")]
        public APIProvince CarRegisProvice { get; set; }

        /// <summary>
        /// Latitude and longitude are strings, so any arithmetic on them needs parsing first, and
        /// an empty or non-numeric value passes through here unchanged.
        /// </summary>
        [DataMember(Name = "schedule_latitude")]
        public string ScheduleLatitude { get; set; }

        [DataMember(Name = "schedule_longitude")]
        public string ScheduleLongitude { get; set; }

        [DataMember(Name = "schedule_date")]
        public string ScheduleDate { get; set; }

        /// <summary>
        /// Sits beside ScheduleDate and the two schedule text fields, and nothing in this type
        /// keeps the four in agreement, so code that sets one has to set the others itself.
        /// </summary>
        [DataMember(Name = "schedule_datetime")]
        public DateTime? ScheduleDateTime { get; set; }

        [DataMember(Name = "schedule_place")]
        public string SchedulePlance { get; set; }

        [DataMember(Name = "schedule_date_text")]
        public string ScheduleDateText { get; set; }

        [DataMember(Name = "schedule_time_text")]
        public string ScheduleTimeText { get; set; }

        /// <summary>
        /// Both distances are plain strings, with no unit or number format enforced by this type.
        /// </summary>
        [DataMember(Name = "distance")]
        public string Distance { get; set; }

        [DataMember(Name = "claim_distance")]
        public string ClaimDistance { get; set; }

        [DataMember(Name = "update_date")]
        public string UpdateDate { get; set; }

        [DataMember(Name = "update_date_text")]
        public string UpdateDateText { get; set; }

        [DataMember(Name = "update_time_text")]
        public string UpdateTimeText { get; set; }

        /// <summary>
        /// The property is called IsManual, but its wire key is is_assigned, so JSON clients only
        /// ever see is_assigned. Being a plain bool, it is always written, as false when never set.
        /// </summary>
        [DataMember(Name = "is_assigned")]
        public bool IsManual { get; set; }

        [DataMember(Name = "url_keyin_full_report")]
        public string UrlKeyinFullReport { get; set; }

        [DataMember(Name = "claim_accident_detail")]
        public string ClaimAccidentDetail { get; set; }

        [DataMember(Name = "policy_owner")]
        public string PolicyOwner { get; set; }

        [DataMember(Name = "policy_driver1")]
        public string PolicyDriverName1 { get; set; }

        [DataMember(Name = "policy_driver2")]
        public string PolicyDriverName2 { get; set; }

        [DataMember(Name = "policy_no")]
        public string PolicyNo { get; set; }

        [DataMember(Name = "policy_type")]
        public string PolicyType { get; set; }

        [DataMember(Name = "policy_enddate")]
        public string PolicyEndDate { get; set; }

        /// <summary>
        /// Nested APIInsurer with an id and English and Thai names, or null when no insurer is
        /// attached.
        /// </summary>
        [DataMember(Name = "policy_insurer")]
        public APIInsurer PolicyInsurer { get; set; }

        [DataMember(Name = "policy_claim_no")]
        public string PolicyClaimNo { get; set; }

        [DataMember(Name = "ref_bribefen")]
        public string RefBribefen { get; set; }

        [DataMember(Name = "schedule_province_name")]
        public string ScheduleProvinceName { get; set; }

        [DataMember(Name = "schedule_amphur_name")]
        public string ScheduleAmphurName { get; set; }

        [DataMember(Name = "tracking_task_id")]
        public string TrackingTaskId { get; set; }

        [DataMember(Name = "car_act_no")]
        public string CarActNo { get; set; }

        /// <summary>
        /// Non-nullable like IsManual, so an unset value goes out as false rather than being left
        /// absent.
        /// </summary>
        [DataMember(Name = "is_car_act")]
        public bool IsCarAct { get; set; }

    }

}
