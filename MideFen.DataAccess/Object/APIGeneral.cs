/*
 * Data contracts for a case summary and the vehicle, driver, person, location and damage records
 * nested inside claim payloads. Each DataMember Name fixes the wire key, so the C# property can be
 * renamed freely, but changing a Name breaks clients. Dates, times and coordinates travel as plain
 * strings and are not parsed here. Lookup values such as provinces, damage levels and
 * relationships are held as Sync-prefixed objects rather than ids.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Wraps the summary under a single summary_of_case key instead of sending its fields at the
    /// top level.
    /// </summary>
    [DataContract]
    public class APISummaryOfCaseResponse
    {
        [DataMember(Name = "summary_of_case")]
        public APISummaryOfCase SummaryOfCase { get; set; }
    }

    [DataContract]
    public class APISummaryOfCase
    {
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "accident_type")]
        public SyncAccidentType AccidentType { get; set; }

        /// <summary>
        /// The wire key copy_dialy and the property CopyDialy must be kept exactly as they are,
        /// because clients match on the key.
        /// </summary>
        [DataMember(Name = "copy_dialy")]
        public bool? CopyDialy { get; set; }

        [DataMember(Name = "evidence_party")]
        public bool? EvidenceParty { get; set; }

        [DataMember(Name = "document_confess")]
        public bool? DocumentConfess { get; set; }

        [DataMember(Name = "contact_card")]
        public bool? ContactCard { get; set; }

        /// <summary>
        /// Both amounts are nullable, so "not yet known" stays distinct from zero; nothing here
        /// requires the received amount to stay at or below the recovery amount.
        /// </summary>
        [DataMember(Name = "recovery_amount")]
        public double? RecoveryAmount { get; set; }

        [DataMember(Name = "receive_recovery_amount")]
        public double? ReceiveRecoveryAmount { get; set; }

        [DataMember(Name = "accident_detail")]
        public string AccidentDetail { get; set; }

        [DataMember(Name = "accident_result_detail")]
        public string AccidentResultDetail { get; set; }

        /// <summary>
        /// The date is a raw string with no format enforced here, and the separate date and time
        /// text fields below are not derived from it.
        /// </summary>
        [DataMember(Name = "accident_date")]
        public string AccidentDate { get; set; }

        /// <summary>
        /// The property is spelled SchedulePlance while the key is schedule_place; only the key
        /// matters on the wire.
        /// </summary>
        [DataMember(Name = "schedule_place")]
        public string SchedulePlance { get; set; }

        [DataMember(Name = "accident_date_text")]
        public string AccidentDateText { get; set; }

        [DataMember(Name = "accident_time_text")]
        public string AccidentTimeText { get; set; }

        [DataMember(Name = "result_case_id")]
        public string ResultCaseId { get; set; }

        [DataMember(Name = "is_car_act")]
        public bool? IsCarAct { get; set; }

        /// <summary>
        /// A nested object, so the serialized summary holds the full location, including the
        /// Sync-prefixed province, amphur and district objects.
        /// </summary>
        [DataMember(Name = "accident_location")]
        public APILocationPlace AccidentLocation { get; set; }
    }

    /// <summary>
    /// Because the base class is also a DataContract, the output contains every summary field plus
    /// result_case_name.
    /// </summary>
    [DataContract]
    public class APISummaryOfCaseExtension : APISummaryOfCase
    {
        [DataMember(Name = "result_case_name")]
        public string ResultCaseName { get; set; }
    }

    [DataContract]
    public class APICarInformation
    {
        [DataMember(Name = "car_policy_insurer")]
        public APIInsurer CarPolicyInsurer { get; set; }

        [DataMember(Name = "car_regis")]
        public string CarRegis { get; set; }
        /// <summary>
        /// The property name CarRegisProvice differs from the key car_regis_province, and clients
        /// see only the key.
        /// </summary>
        [DataMember(Name = "car_regis_province")]
        public APIProvince CarRegisProvice { get; set; }

        [DataMember(Name = "car_policy_no")]
        public string CarPolicyNo { get; set; }

        [DataMember(Name = "car_policy_type")]
        public string CarPolicyType { get; set; }

        /// <summary>
        /// Policy start and end dates are unparsed strings, and nothing checks that the start comes
        /// before the end.
        /// </summary>
        [DataMember(Name = "car_policy_startdate")]
        public string PolicyStartDate { get; set; }

        [DataMember(Name = "car_policy_enddate")]
        public string PolicyEndDate { get; set; }

        [DataMember(Name = "car_brand")]
        public APICarBrand CarBrand { get; set; }

        [DataMember(Name = "car_model")]
        public APICarModel CarModel { get; set; }

        [DataMember(Name = "car_color")]
        public APICarColor CarColor { get; set; }

        [DataMember(Name = "car_type")]
        public APICarType CarType { get; set; }

        [DataMember(Name = "car_policy_owner")]
        public string CarPolicyOwner { get; set; }

        [DataMember(Name = "car_engine")]
        public string CarEngine { get; set; }

        [DataMember(Name = "car_chassis")]
        public string CarChassis { get; set; }

        /// <summary>
        /// Two fixed slots for named drivers; a policy with more names cannot be expressed in this
        /// shape.
        /// </summary>
        [DataMember(Name = "policy_driver1")]
        public string PolicyDriverName1 { get; set; }

        [DataMember(Name = "policy_driver2")]
        public string PolicyDriverName2 { get; set; }

        [DataMember(Name = "car_capacity")]
        public SyncCarCapacity CarCapacity { get; set; }
    }

    [DataContract]
    public class APIPersonInfo
    {
        [DataMember(Name = "first_name")]
        public string FirstName { get; set; }

        [DataMember(Name = "last_name")]
        public string LastName { get; set; }
        [DataMember(Name = "title")]
        public SyncTitleName Title { get; set; }
    }

    [DataContract]
    public class APILocationPlace
    {
        [DataMember(Name = "province")]
        public SyncProvince Province { get; set; }

        /// <summary>
        /// The wire key is spelled aumphur while the property is Amphur; renaming the property is
        /// safe, but changing the key is not.
        /// </summary>
        [DataMember(Name = "aumphur")]
        public SyncAmphur Amphur { get; set; }

        [DataMember(Name = "district")]
        public SyncDistrict District { get; set; }

        [DataMember(Name = "place")]
        public string Place { get; set; }

        /// <summary>
        /// Coordinates are strings, so callers must parse them and decide what to do with empty or
        /// malformed values.
        /// </summary>
        [DataMember(Name = "latitude")]
        public string Latitude { get; set; }

        [DataMember(Name = "longitude")]
        public string Longitude { get; set; }
    }

    [DataContract]
    public class APICarDriver
    {
        [DataMember(Name = "car_driver_gender")]
        public string CarDriverGender { get; set; }

        [DataMember(Name = "car_driver_name")]
        public string CarDriverName { get; set; }

        /// <summary>
        /// Birthday and age are sent independently, and nothing here keeps the age consistent with
        /// the birthday.
        /// </summary>
        [DataMember(Name = "car_driver_birthday")]
        public string CarDriverBirthday { get; set; }

        [DataMember(Name = "car_driver_age")]
        public int? CarDriverAge { get; set; }

        [DataMember(Name = "car_driver_idcard")]
        public string CarDriverIdCard { get; set; }

        [DataMember(Name = "car_driver_address")]
        public string CarDriverAddress { get; set; }

        [DataMember(Name = "car_driver_tel")]
        public string CarDriverTel { get; set; }

        /// <summary>
        /// The free-text relation and the structured relationship further down are separate
        /// members, so both can be sent and they may disagree.
        /// </summary>
        [DataMember(Name = "car_driver_relation")]
        public string CarDriverRelation { get; set; }

        [DataMember(Name = "car_driver_license_card")]
        public string CarDriverLicenseCard { get; set; }

        [DataMember(Name = "car_driver_license_card_type")]
        public SyncLicenseCardType CarDriverLicenseCardType { get; set; }

        [DataMember(Name = "car_driver_license_card_expire_date")]
        public string CarDriverLicenseCardExpireDate { get; set; }

        [DataMember(Name = "car_driver_license_card_issued_date")]
        public string CarDriverLicenseCardIssuedDate { get; set; }

        // object
        [DataMember(Name = "car_driver_name_info")]
        public APIPersonInfo CarDriverNameInfo { get; set; }

        // object
        [DataMember(Name = "car_driver_location")]
        public APILocationPlace CarDriverLocation { get; set; }

        [DataMember(Name = "car_driver_relationship")]
        public SyncRelationship CarDriverRelationship { get; set; }
    }

    [DataContract]
    public class APICarDamage
    {
        /// <summary>
        /// A non-nullable int, so a damage entry without car_damage_id deserializes with the id 0.
        /// </summary>
        [DataMember(Name = "car_damage_id")]
        public int CarDamageId { get; set; }

        [DataMember(Name = "car_damage_level")]
        public SyncDamageLevel DamageLevel { get; set; }

        [DataMember(Name = "car_damage_part")]
        public SyncDamagePart DamagePart { get; set; }

        /// <summary>
        /// Free text sent alongside the structured damage part, for example to describe a part that
        /// the lookup does not cover.
        /// </summary>
        [DataMember(Name = "car_damage_part_text")]
        public string DamagePartText { get; set; }
    }
}
