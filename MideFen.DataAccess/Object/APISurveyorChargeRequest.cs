/*
 * Pairs a required account id with one surveyor charge. The charge itself is not marked Required
 * and may arrive as null.
 */
namespace MideFen.DataAccess.Object
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class APISurveyorChargeRequest
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [DataMember(Name = "surveyor_charge")]
        public APISurveyorCharge SurveyorCharge { get; set; }
    }
}
