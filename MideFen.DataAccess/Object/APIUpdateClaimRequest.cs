/*
 * Request body for updating a task's claim details. Only AccId and TaskId carry Required; every
 * other field is nullable or a string, so a client may send any subset, and an absent member
 * arrives as null.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Claim details sent for a task; copied field by field into its Na row, with the wire names
    /// of APITaskNA.
    /// </summary>
    [DataContract]
    public class APIUpdateClaimRequest
    {
        /// <summary>
        /// Required is enforced only by code that runs data annotation validation, such as model
        /// binding; the data contract serializer itself does not check it.
        /// </summary>
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required]
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "is_same_inform")]
        public bool? IsSameInform { get; set; }

        [DataMember(Name = "not_inform_detail")]
        public string NotInformDetail { get; set; }

        [DataMember(Name = "is_wounded")]
        public bool? IsWounded { get; set; }

        /// <summary>
        /// Paired with IsWounded; nothing in this type checks that the two agree.
        /// </summary>
        [DataMember(Name = "wounded_total")]
        public int? WoundedTotal { get; set; }

        [DataMember(Name = "is_deceased")]
        public bool? IsDeceased { get; set; }

        [DataMember(Name = "deceased_total")]
        public int? DeceasedTotal { get; set; }

        /// <summary>
        /// Amounts are doubles, so sums of decimal values may carry binary rounding.
        /// </summary>
        [DataMember(Name = "damage_insurer_car")]
        public double? DamageInsurerCar { get; set; }

        [DataMember(Name = "damage_thirdparty_car")]
        public double? DamageThirdpartyCar { get; set; }

        [DataMember(Name = "claim_request")]
        public double? ClaimRequest { get; set; }

        [DataMember(Name = "deduct")]
        public double? Deduct { get; set; }

        [DataMember(Name = "excess")]
        public double? Excess { get; set; }

        [DataMember(Name = "results_case_id")]
        public string ResultsCaseId { get; set; }

        /// <summary>
        /// Empty leaves the stored accident detail unchanged.
        /// </summary>
        [DataMember(Name = "na_accident_detail")]
        public string NaAccidentDetail { get; set; }
    }
}
