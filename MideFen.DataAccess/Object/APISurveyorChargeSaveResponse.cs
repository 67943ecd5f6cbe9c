/*
 * Holds one surveyor charge id as a string, under surveyor_charge_id.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APISurveyorChargeSaveResponse
    {
        [DataMember(Name = "surveyor_charge_id")]
        public string SurveyorChargeId { get; set; }
    }
}
