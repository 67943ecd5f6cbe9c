/*
 * Claim assessment data for a task, nested in APITaskInfoResponse under the claim key. Every
 * value-type member is nullable, so an unanswered yes-or-no or an unfilled amount stays null
 * instead of reading as false or zero.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APITaskNA
    {
        //Type nullable e.g. int?, DateTime?

        [DataMember(Name = "claim_accident_date")]
        public string ClaimAccidentDate { get; set; }

        [DataMember(Name = "is_same_inform")]
        public bool? IsSameInform { get; set; }

        [DataMember(Name = "not_inform_detail")]
        public string NotInformDetail { get; set; }

        [DataMember(Name = "is_wounded")]
        public bool? IsWounded { get; set; }

        /// <summary>
        /// Stored separately from IsWounded, and nothing here checks that the count is set only
        /// when the flag is true. The same holds for DeceasedTotal and IsDeceased.
        /// </summary>
        [DataMember(Name = "wounded_total")]
        public int? WoundedTotal { get; set; }

        [DataMember(Name = "is_deceased")]
        public bool? IsDeceased { get; set; }

        [DataMember(Name = "deceased_total")]
        public int? DeceasedTotal { get; set; }

        [DataMember(Name = "damage_insurer_car")]
        public double? DamageInsurerCar { get; set; }

        [DataMember(Name = "damage_thirdparty_car")]
        public double? DamageThirdPartyCar { get; set; }

        /// <summary>
        /// Numeric here, while the nested TaskFullReportDetail carries its own claim_request as a
        /// string.
        /// </summary>
        [DataMember(Name = "claim_request")]
        public double? ClaimRequest { get; set; }

        [DataMember(Name = "deduct")]
        public double? Deduct { get; set; }

        [DataMember(Name = "excess")]
        public double? Excess { get; set; }

        [DataMember(Name = "na_note")]
        public string NaNote { get; set; }

        [DataMember(Name = "results_case_id")]
        public string ResultsCaseId { get; set; }

        /// <summary>
        /// Nested report holding the wounded, property damage and car party lists, or null when
        /// absent.
        /// </summary>
        [DataMember(Name = "task_full_report_detail")]
        public APITaskFullReportDetail TaskFullReportDetail { get; set; }
    }
}
