/*
 * Defines the serialized shapes for a master-data sync response, a few smaller lookup responses,
 * and one policy request, with each property bound to a snake_case wire key through DataMember.
 * SyncMasterDataResponse is the aggregate: it carries one list per lookup table plus two single
 * nested objects, and most of the row classes below it share an id, a display name, a sort integer
 * and an is_active flag. Amphur, district and template rows are not part of that aggregate and
 * travel in their own small wrapper responses. APIPolicyRequest marks four fields with Required
 * for validation and nests separate objects for the inspection and dry_claim sections. None of the
 * types holds logic, so how they behave depends entirely on the serializer and validator that read
 * them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using MideFen.Library;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Because the class carries [DataContract], a data contract serializer reads and writes only
    /// the members marked [DataMember], under the names given there; a property added without that
    /// attribute is left out of the payload. A list whose key is missing from an incoming payload
    /// stays null rather than empty, so readers should check before iterating.
    /// </summary>
    [DataContract]
    public class SyncMasterDataResponse
    {
        /// <summary>
        /// Carried as an uninterpreted string; nothing in these types parses or checks it.
        /// </summary>
        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }

        [DataMember(Name = "car_brands")]
        public List<SyncCarBrand> CarBrands { get; set; }

        [DataMember(Name = "car_models")]
        public List<SyncCarModel> CarModels { get; set; }

        [DataMember(Name = "car_types")]
        public List<SyncCarType> CarTypes { get; set; }

        [DataMember(Name = "cause_of_losses")]
        public List<SyncCauseOfLoss> CauseOfLosses { get; set; }

        [DataMember(Name = "insurers")]
        public List<SyncInsurer> Insurers { get; set; }

        [DataMember(Name = "provinces")]
        public List<SyncProvince> Provinces { get; set; }

        /// <summary>
        /// PictureType and DamageLevel have singular property names but each holds a whole list;
        /// clients only ever see the plural wire keys picture_types and damage_levels.
        /// </summary>
        [DataMember(Name = "picture_types")]
        public List<SyncPictureType> PictureType { get; set; }

        [DataMember(Name = "damage_levels")]
        public List<SyncDamageLevel> DamageLevel { get; set; }

        /// <summary>
        /// The elements are SyncDamagePart, whose members match SyncAccessoryPart one for one; the
        /// two arrive under different keys and stay in separate lists.
        /// </summary>
        [DataMember(Name = "damage_parts")]
        public List<SyncDamagePart> DamageParts { get; set; }

        [DataMember(Name = "accessory_parts")]
        public List<SyncAccessoryPart> AccessoryParts { get; set; }


        [DataMember(Name = "result_cases")]
        public List<SyncResultCase> ResultCases { get; set; }


        [DataMember(Name = "license_card_types")]
        public List<SyncLicenseCardType> LicenseCardTypes { get; set; }

        [DataMember(Name = "accident_types")]
        public List<SyncAccidentType> AccidentTypes { get; set; }

        [DataMember(Name = "wounded_types")]
        public List<SyncWoundedType> WoundedTypes { get; set; }

        [DataMember(Name = "wounded_accident_types")]
        public List<SyncWoundedAccidentType> WoundedAccidentTypes { get; set; }

        [DataMember(Name = "car_colors")]
        public List<SyncCarColor> CarColors { get; set; }


        [DataMember(Name = "car_capacities")]
        public List<SyncCarCapacity> CarCapacities { get; set; }

        [DataMember(Name = "service_types")]
        public List<SyncServiceType> ServiceTypes { get; set; }

        [DataMember(Name = "reason_rejects")]
        public List<SyncReasonReject> ReasonRejects { get; set; }

        [DataMember(Name = "sketch_images")]
        public List<SyncSketchImage> SketchImages { get; set; }

        [DataMember(Name = "title_names")]
        public List<SyncTitleName> TitleNames { get; set; }

        [DataMember(Name = "relationships")]
        public List<SyncRelationship> Relationships { get; set; }

        /// <summary>
        /// Unlike the other members, MQTT and PopupRecommend are single nested objects rather than
        /// lists, so they appear as JSON objects in the payload and are null when their key is
        /// absent.
        /// </summary>
        [DataMember(Name = "mqtt")]
        public SyncMQTTServer MQTT { get; set; }

        [DataMember(Name = "popup_recommend")]
        public SyncPopupRecommend PopupRecommend { get; set; }

    }

    /// <summary>
    /// Here the id is a string, while several sibling rows such as car_capacity, car_color and
    /// car_type use int ids. The C# type decides what value the serializer accepts for each id key,
    /// so changing it changes the payload contract.
    /// </summary>
    [DataContract(Name = "car_brand")]
    public class SyncCarBrand
    {
        [DataMember(Name = "id")]
        public string CarBrandId { get; set; }

        [DataMember(Name = "name")]
        public string CarBrandName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "logo")]
        public string Logo { get; set; }

        /// <summary>
        /// This property is cased isActive, but some sibling classes use IsActive. Only the
        /// DataMember name is_active reaches the wire, so the casing difference does not matter to
        /// clients.
        /// </summary>
        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    /// <summary>
    /// The id key maps to the int CapacityCode, while the separate code key carries the string
    /// CapacitySubCode; take care not to swap the two when mapping rows.
    /// </summary>
    [DataContract(Name = "car_capacity")]
    public class SyncCarCapacity
    {
        [DataMember(Name = "id")]
        public int CapacityCode { get; set; }

        [DataMember(Name = "name")]
        public string CapacityName { get; set; }


        [DataMember(Name = "code")]
        public string CapacitySubCode { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }


    [DataContract(Name = "car_color")]
    public class SyncCarColor
    {
        [DataMember(Name = "id")]
        public int CarColorId { get; set; }

        [DataMember(Name = "name")]
        public string CarColorName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool IsActive { get; set; }

    }

    [DataContract(Name = "service_type")]
    public class SyncServiceType
    {
        [DataMember(Name = "id")]
        public int ServiceTypeId { get; set; }

        [DataMember(Name = "name")]
        public string ServiceTypeName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool IsActive { get; set; }

        /// <summary>
        /// is_cal_percent and default_percent travel together. DefaultPercent is a double, so a
        /// payload value such as 7.5 keeps its fraction, and a missing key reads as 0 with
        /// IsCalPercent reading as false.
        /// </summary>
        [DataMember(Name = "is_cal_percent")]
        public bool IsCalPercent { get; set; }

        [DataMember(Name = "default_percent")]
        public double DefaultPercent { get; set; }
    }


    [DataContract(Name = "car_model")]
    public class SyncCarModel
    {
        [DataMember(Name = "id")]
        public string CarModelId { get; set; }

        [DataMember(Name = "name")]
        public string CarModelName { get; set; }

        /// <summary>
        /// This has the same string type as SyncCarBrand.CarBrandId, so the two values can be
        /// compared without conversion.
        /// </summary>
        [DataMember(Name = "brand_id")]
        public string CarBrandId { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "car_type")]
    public class SyncCarType
    {
        [DataMember(Name = "id")]
        public int CarTypeID { get; set; }

        [DataMember(Name = "name")]
        public string CarTypeName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "logo")]
        public string Logo { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "cause_of_loss")]
    public class SyncCauseOfLoss
    {
        [DataMember(Name = "id")]
        public string CauseId { get; set; }

        [DataMember(Name = "name")]
        public string CauseName { get; set; }


        /// <summary>
        /// A free string group key; no grouping of rows is done in these types.
        /// </summary>
        [DataMember(Name = "group")]
        public string CauseGroup { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    /// <summary>
    /// The is_contact, is_ilertu, is_isp, is_k4k and is_na flags are bool?, so a missing key
    /// deserializes to null and can be told apart from an explicit false. is_active and is_support
    /// are plain bool, so a missing key for either reads as false.
    /// </summary>
    [DataContract(Name = "insurer")]
    public class SyncInsurer
    {
        [DataMember(Name = "id")]
        public string InsurerId { get; set; }

        /// <summary>
        /// Insurer rows carry two name keys, name_en and name_th, instead of the single name key
        /// used by the other rows.
        /// </summary>
        [DataMember(Name = "name_en")]
        public string InsurerNameEN { get; set; }

        [DataMember(Name = "name_th")]
        public string InsurerNameTH { get; set; }
        
        [DataMember(Name = "tel")]
        public string Tel { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "logo")]
        public string Logo { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }

        [DataMember(Name = "is_contact")]
        public bool? isContact { get; set; }

        [DataMember(Name = "is_ilertu")]
        public bool? isILertu { get; set; }

        [DataMember(Name = "is_isp")]
        public bool? isISP { get; set; }

        [DataMember(Name = "is_k4k")]
        public bool? isK4K { get; set; }

        [DataMember(Name = "is_na")]
        public bool? isNA { get; set; }

        [DataMember(Name = "is_support")]
        public bool isSupport { get; set; }
    }

    [DataContract(Name = "province")]
    public class SyncProvince
    {
        [DataMember(Name = "id")]
        public string ProvinceCode { get; set; }

        [DataMember(Name = "name")]
        public string ProvinceName { get; set; }

        [DataMember(Name = "geo_id")]
        public int GeoID { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        /// <summary>
        /// is_active, is_address and is_car_regis are three independent flags, so any combination
        /// can arrive; each reads false when its key is absent.
        /// </summary>
        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }

        [DataMember(Name = "is_address")]
        public bool isAddress { get; set; }

        [DataMember(Name = "is_car_regis")]
        public bool isCarRegis { get; set; }
    }

    /// <summary>
    /// This is not a member of SyncMasterDataResponse; amphur rows arrive through
    /// SyncAmphurDataResponse instead, and SyncDistrict rows likewise arrive through
    /// SyncDistrictsDataResponse.
    /// </summary>
    [DataContract(Name = "amphur")]
    public class SyncAmphur
    {
        [DataMember(Name = "id")]
        public string AmphurCode { get; set; }

        [DataMember(Name = "name")]
        public string AmphurName { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
        
    }

    [DataContract(Name = "district")]
    public class SyncDistrict
    {
        [DataMember(Name = "id")]
        public string DistrictCode { get; set; }

        [DataMember(Name = "name")]
        public string DistrictName { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
      
    }

    [DataContract(Name = "picture_type")]
    public class SyncPictureType
    {
        [DataMember(Name = "id")]
        public string PictureTypeId { get; set; }

        /// <summary>
        /// The name key maps to a property called PictureType, the same word as the master
        /// response's list property; the two are unrelated members.
        /// </summary>
        [DataMember(Name = "name")]
        public string PictureType { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "damage_level")]
    public class SyncDamageLevel
    {
        [DataMember(Name = "id")]
        public string DamageLevelCode { get; set; }

        [DataMember(Name = "name")]
        public string DamageLevelDescription { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "damage_part")]
    public class SyncDamagePart
    {
        /// <summary>
        /// The id key binds to PicturePartId, and car_type is a string here, not the int used by
        /// SyncCarType.CarTypeID.
        /// </summary>
        [DataMember(Name = "id")]
        public int PicturePartId { get; set; }

        [DataMember(Name = "name")]
        public string PicturePartName { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }

        [DataMember(Name = "car_type")]
        public string CarTypePart { get; set; }
    }

    [DataContract(Name = "accessory_part")]
    public class SyncAccessoryPart
    {
        [DataMember(Name = "id")]
        public int PicturePartId { get; set; }

        [DataMember(Name = "name")]
        public string PicturePartName { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }

        [DataMember(Name = "car_type")]
        public string CarTypePart { get; set; }
    }

    [DataContract(Name = "result_case")]
    public class SyncResultCase
    {
        [DataMember(Name = "id")]
        public string ResultCaseId { get; set; }

        [DataMember(Name = "name")]
        public string ResultCaseName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "license_card_type")]
    public class SyncLicenseCardType
    {
        [DataMember(Name = "id")]
        public int SyncLicenseCardTypeId { get; set; }

        [DataMember(Name = "name")]
        public string SyncLicenseCardTypeName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "accident_type")]
    public class SyncAccidentType
    {
        [DataMember(Name = "id")]
        public int SyncAccidentTypeId { get; set; }

        [DataMember(Name = "name")]
        public string SyncAccidentTypeName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "wounded_type")]
    public class SyncWoundedType
    {
        [DataMember(Name = "id")]
        public int SyncWoundedTypeId { get; set; }

        [DataMember(Name = "name")]
        public string SyncWoundedTypeName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }

        /// <summary>
        /// TypeUse is an int, so a payload without type_use reads as 0, which cannot be told apart
        /// from an explicit 0.
        /// </summary>
        [DataMember(Name = "type_use")]
        public int TypeUse { get; set; }
    }

    [DataContract(Name = "wounded_accident_type")]
    public class SyncWoundedAccidentType
    {
        [DataMember(Name = "id")]
        public int SyncWoundedAccidentTypeId { get; set; }

        [DataMember(Name = "name")]
        public string SyncWoundedAccidentTypeName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    [DataContract(Name = "reason_reject")]
    public class SyncReasonReject
    {
        [DataMember(Name = "id")]
        public string ReasonRejectId { get; set; }

        [DataMember(Name = "name")]
        public string ReasonRejectName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Each image row also names its own group through group_name and group_display. Because of
    /// that, images can be sent as one flat list, as SyncMasterDataResponse.SketchImages does, or
    /// nested under a SyncSketchGroupImage.
    /// </summary>
    [DataContract(Name = "sketch_image")]
    public class SyncSketchImage
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "image_url")]
        public string ImageUrl { get; set; }

        [DataMember(Name = "group_name")]
        public string GroupName { get; set; }

        [DataMember(Name = "group_display")]
        public string GroupNameDisplay { get; set; }

        [DataMember(Name = "is_active")]
        public bool IsActive { get; set; }

        /// <summary>
        /// This is read from image_cover_url, whereas SyncSketchGroupImage.ImageCover is read from
        /// image_cover, so the same C# name sits behind two different wire keys.
        /// </summary>
        [DataMember(Name = "image_cover_url")]
        public string ImageCover { get; set; }

    }

    /// <summary>
    /// Wraps a list of SyncSketchImage rows under one group header. Nothing here keeps the nested
    /// rows' group_name equal to the group's own group_name; any such consistency depends on
    /// whoever fills the object.
    /// </summary>
    [DataContract(Name = "sketch_group")]
    public class SyncSketchGroupImage
    {
        [DataMember(Name = "group_name")]
        public string GroupName { get; set; }

        [DataMember(Name = "group_display")]
        public string GroupNameDisplay { get; set; }

        [DataMember(Name = "is_active")]
        public bool IsActive { get; set; }

        [DataMember(Name = "image_cover")]
        public string ImageCover { get; set; }

        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "sketch_image")]
        public List<SyncSketchImage> SyncSketchImage { get; set; }
    }

    /// <summary>
    /// This is not referenced by SyncMasterDataResponse. DatetimeSend is kept as a string, so no
    /// date parsing or time-zone handling happens during deserialization.
    /// </summary>
    [DataContract(Name = "announcement")]
    public class SyncAnnouncement
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "announcement_type_id")]
        public string AnnouncementTypeId { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "picture")]
        public string Picture { get; set; }

        [DataMember(Name = "content_url")]
        public int ContentUrl { get; set; }

        [DataMember(Name = "datetime_send")]
        public string DatetimeSend { get; set; }

        [DataMember(Name = "short_desc")]
        public bool ShortDesc { get; set; }

    }

    [DataContract(Name = "relationship")]
    public class SyncRelationship
    {
        [DataMember(Name = "id")]
        public string RelationshipCode { get; set; }

        [DataMember(Name = "name")]
        public string RelationshipName { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }

        [DataMember(Name = "is_active")]
        public bool isActive { get; set; }
    }

    /// <summary>
    /// Unlike most lookup rows, these rows have no is_active flag, and they are delivered through
    /// TemplateNaResultResponse rather than the master-data response.
    /// </summary>
    [DataContract(Name = "templateNaResult")]
    public class SyncTemplateNaResult
    {
        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name = "template_name")]
        public string TemplateName { get; set; }

        [DataMember(Name = "template_type")]
        public string TemplateType { get; set; }


        [DataMember(Name = "sort")]
        public int Sort { get; set; }
    }

    #region DataResponse

    [DataContract]
    public class TemplateNaResultResponse
    {
        [DataMember(Name = "template_na_result")]
        public List<SyncTemplateNaResult> TemplateNaResult { get; set; }
    }

    /// <summary>
    /// A single-list wrapper, so an amphur payload is an object with one amphurs array, not a bare
    /// array.
    /// </summary>
    [DataContract]
    public class SyncAmphurDataResponse
    {
        [DataMember(Name = "amphurs")]
        public List<SyncAmphur> Amphurs { get; set; }
    }


    /// <summary>
    /// The property is the plural Districts, but its wire key is the singular district, so a
    /// payload must use district for the array.
    /// </summary>
    [DataContract]
    public class SyncDistrictsDataResponse
    {
        [DataMember(Name = "district")]
        public List<SyncDistrict> Districts { get; set; }
    }

    #endregion

    /// <summary>
    /// The [Required] attributes come from DataAnnotations and are checked only when validation
    /// runs, for example through Validator.TryValidateObject or model binding. The data contract
    /// serializer ignores them and leaves a missing required string as null.
    /// </summary>
    [DataContract]
    public class APIPolicyRequest
    {
      
        /// <summary>
        /// task_id has no Required attribute, so validation passes when it is absent and taskId
        /// stays null.
        /// </summary>
        [DataMember(Name = "task_id")]
        public string taskId { get; set; }

        [Required]
        [DataMember(Name = "informer_name")]
        public string informerName { get; set; }

        [Required]
        [DataMember(Name = "informer_tel")]
        public string informerTel { get; set; }

        [Required]
        [DataMember(Name = "task_type_id")]
        public string taskTypeId { get; set; }

        [Required]
        [DataMember(Name = "acc_id")]
        public string accId { get; set; }

        /// <summary>
        /// These ids are strings, matching the string id types of SyncCarBrand and SyncCarModel.
        /// </summary>
        [DataMember(Name = "car_brand_id")]
        public string CarBrandId { get; set; }

        [DataMember(Name = "car_model_id")]
        public string CarModelId { get; set; }

        [DataMember(Name = "car_year")]
        public string carYear { get; set; }

        [DataMember(Name = "car_regis")]
        public string carRegis { get; set; }

        [DataMember(Name = "car_regis_province_code")]
        public string CarRegisProviceCode { get; set; }
     
        [DataMember(Name = "note")]
        public string note { get; set; }

        [DataMember(Name = "cancel_note")]
        public string cancelNote { get; set; }

        [DataMember(Name = "driver_name")]
        public string driverName { get; set; }

        [DataMember(Name = "driver_sex")]
        public string driverSex { get; set; }

        [DataMember(Name = "driver_license")]
        public string driverLicense { get; set; }

        [DataMember(Name = "driver_tel_no")]
        public string driverTelNo { get; set; }

        /// <summary>
        /// Dates and coordinates are strings and are passed through as given; this type applies no
        /// format or range check to them.
        /// </summary>
        [DataMember(Name = "schedule_date")]
        public string scheduleDate { get; set; }

        /// <summary>
        /// The wire keys schedule_plance and schedule_logitude are fixed by the Name argument.
        /// Renaming the C# property leaves the key unchanged, while changing the Name stops the
        /// existing key from binding.
        /// </summary>
        [DataMember(Name = "schedule_plance")]
        public string schedulePlance { get; set; }

        [DataMember(Name = "schedule_latitude")]
        public string scheduleLatitude { get; set; }

        [DataMember(Name = "schedule_logitude")]
        public string scheduleLongitude { get; set; }

        [DataMember(Name = "inspection")]
        public APITaskInspectionRequest Inspection { get; set; }

        /// <summary>
        /// The property is called Na but binds to the dry_claim key. Both Inspection and Na are
        /// nested objects that stay null when their keys are absent, so callers must check them
        /// before use.
        /// </summary>
        [DataMember(Name = "dry_claim")]
        public APITaskNARequest Na { get; set; }
    }
}
