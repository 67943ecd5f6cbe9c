/*
 * Data contracts for the two sides of a vehicle claim: the insurer's own car and another party's
 * car, each tied to a task. Both have the same shape: a task id, a nullable damage total, vehicle
 * details, driver details and a list of damage entries. Code that reads one side can therefore
 * read the other in the same way.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APICarInsurer
    {
        /// <summary>
        /// Required is a validation attribute and only acts where model validation runs;
        /// DataMember's IsRequired is not set, so the serializer itself still accepts a missing
        /// task_id.
        /// </summary>
        [Required, DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        /// <summary>
        /// Null means no total was sent, which is not the same as a total of zero.
        /// </summary>
        [DataMember(Name = "summary_damage_insurer_car")]
        public double? SummaryDamageInsurerCar { get; set; }

        [DataMember(Name = "car_insurer_info")]
        public APICarInformation CarInsurerInfo { get; set; }

        [DataMember(Name = "car_insurer_driver")]
        public APICarDriver CarInsurerDriver { get; set; }

        [DataMember(Name = "car_insurer_damages")]
        public List<APICarDamage> CarInsurerDamages { get; set; }
    }

    [DataContract]
    public class APICarParty
    {
        [Required, DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        /// <summary>
        /// Unlike the insurer record, a party record must carry its own id as well as the task id.
        /// </summary>
        [Required, DataMember(Name = "car_party_id")]
        public string CarPartyId { get; set; }

        [DataMember(Name = "summary_damage_car")]
        public double? SummaryDamageCar { get; set; }

        [DataMember(Name = "car_party_info")]
        public APICarInformation CarPartyInfo { get; set; }

        [DataMember(Name = "car_party_driver")]
        public APICarDriver CarPartyDriver { get; set; }

        [DataMember(Name = "car_party_damages")]
        public List<APICarDamage> CarPartyDamages { get; set; }
    }
}
