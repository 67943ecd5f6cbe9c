/*
 * Returns a list under surveyor_charges, reusing APISurveyorCharge, the same type that the charge
 * request carries.
 */
namespace MideFen.DataAccess.Object
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class APISurveyorChargeResponse
    {
        [DataMember(Name = "surveyor_charges")]
        public List<APISurveyorCharge> SurveyorCharges { get; set; }
    }
}
