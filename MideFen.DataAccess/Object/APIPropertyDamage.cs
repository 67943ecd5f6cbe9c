/*
 * One property damage entry tied to a task by TaskId. It is used singly in requests and responses
 * and as a list in APIPropertyDamages and the full report. Owner details appear both as flat
 * strings and as the nested PropertyDamageOwnerNameInfo and location objects, and nothing here
 * keeps the two in step.
 */
namespace MideFen.DataAccess.Object
{
    using System.Runtime.Serialization;

    [DataContract]
    public class APIPropertyDamage
    {
        [DataMember(Name = "property_damage_id")]
        public string PropertyDamageId { get; set; }

        [DataMember(Name = "property_damage_name")]
        public string PropertyDamageName { get; set; }

        [DataMember(Name = "property_damage_owner_name")]
        public string PropertyDamageOwnerName { get; set; }

        [DataMember(Name = "property_damage_owner_tel")]
        public string PropertyDamageOwnerTel { get; set; }

        [DataMember(Name = "property_damage_owner_address")]
        public string PropertyDamageOwnerAddress { get; set; }

        /// <summary>
        /// Nullable, so an amount that has not been entered stays null instead of reading as zero.
        /// </summary>
        [DataMember(Name = "property_damage_amount")]
        public double? PropertyDamageAmount { get; set; }

        [DataMember(Name = "property_damage_description")]
        public string PropertyDamageDescription { get; set; }

        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "property_damage_owner_location_place")]
        public APILocationPlace PropertyDamageOwnerLocationPlace { get; set; }

        /// <summary>
        /// Typed with SyncWoundedType, the same type that WoundedType uses in APIWounded.
        /// </summary>
        [DataMember(Name = "property_damage_type")]
        public SyncWoundedType PropertyDamageType { get; set; }

        [DataMember(Name = "property_damage_owner_name_info")]
        public APIPersonInfo PropertyDamageOwnerNameInfo { get; set; }
    }
}
