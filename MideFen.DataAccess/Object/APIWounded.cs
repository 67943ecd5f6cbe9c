/*
 * One wounded-person entry tied to a task by TaskId. It is used singly in wounded requests and
 * responses and as a list in APIWoundeds and the full report. Like APIPropertyDamage, it holds
 * both flat name and address strings and nested person and location objects, and it shares
 * SyncWoundedType with that type.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APIWounded
    {
        [DataMember(Name = "wounded_id")]
        public string WoundedId { get; set; }

        [DataMember(Name = "wounded_name")]
        public string WoundedName { get; set; }

        [DataMember(Name = "wounded_type")]
        public SyncWoundedType WoundedType { get; set; }

        [DataMember(Name = "wounded_id_card")]
        public string WoundedIdCard { get; set; }

        /// <summary>
        /// Age and gender are strings, so no range or value check happens in this type.
        /// </summary>
        [DataMember(Name = "wounded_age")]
        public string WoundedAge { get; set; }

        [DataMember(Name = "wounded_gender")]
        public string WoundedGender { get; set; }

        [DataMember(Name = "wounded_tel")]
        public string WoundedTel { get; set; }

        [DataMember(Name = "wounded_hospital_name")]
        public string WoundedHospitalName { get; set; }

        [DataMember(Name = "wounded_accident_type")]
        public SyncWoundedAccidentType WoundedAccidentType { get; set; }

        /// <summary>
        /// Nullable, so an unset amount stays null rather than becoming zero.
        /// </summary>
        [DataMember(Name = "wounded_accident_amount")]
        public double? WoundedAccidentAmount { get; set; }

        [DataMember(Name = "wounded_description")]
        public string WoundedDescription { get; set; }

        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "wounded_address")]
        public string WoundedAddress { get; set; }

        [DataMember(Name = "wounded_location_place")]
        public APILocationPlace WoundedLocationPlace { get; set; }

        [DataMember(Name = "wounded_name_info")]
        public APIPersonInfo WoundedNameInfo { get; set; }
    }
}
