/*
 * Flattened accident report for a task: date, time and place as strings, claim request and
 * summary-of-case texts, plus the related wounded, property damage and car party lists. It reuses
 * APIWounded, APIPropertyDamage and APICarPartyList, so any change to those contracts also changes
 * this report.
 */
namespace MideFen.DataAccess.Object
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class APITaskFullReportDetail
    {
        [DataMember(Name = "accident_date")]
        public string AccidentDate { get; set; }

        [DataMember(Name = "accident_time")]
        public string AccidentTime { get; set; }

        [DataMember(Name = "accident_place")]
        public string AccidentPlace { get; set; }

        /// <summary>
        /// A string here, while APITaskNA, which nests this report, types its own claim_request as
        /// double?.
        /// </summary>
        [DataMember(Name = "claim_request")]
        public string ClaimRequest { get; set; }

        [DataMember(Name = "summary_of_case_accident_detail")]
        public string SummaryOfCaseAccidentDetail { get; set; }

        [DataMember(Name = "summary_of_case_accident_result_detail")]
        public string SummaryOfCaseAccidentResultDetail { get; set; }

        [DataMember(Name = "summary_of_case_accident_type_name")]
        public string SummaryOfCaseAccidentTypeName { get; set; }

        [DataMember(Name = "woundeds")]
        public List<APIWounded> Woundeds { get; set; }

        [DataMember(Name = "property_damages")]
        public List<APIPropertyDamage> PropertyDamages { get; set; }

        [DataMember(Name = "car_parties")]
        public List<APICarPartyList> CarParties { get; set; }
    }
}
