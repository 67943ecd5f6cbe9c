/*
 * Response shapes for task data. APITasksIntergrationResponse lists task summaries with car brand,
 * model, registration and two reference strings. Separate wrappers return a task's car insurer
 * with a case summary, its car parties, its property damages and its woundeds, each under its own
 * key. APITaskPicturesIntergrationResponse lists pictures, each with a type id and name, a path, a
 * damage level code and a nested APIDamagePart giving the part id, name, code and an excel column
 * value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APITasksIntergrationResponse
    {
        /// <summary>
        /// Left uninitialised, so the list is null until assigned.
        /// </summary>
        [DataMember(Name = "tasks")]
        public List<APIBaseTaskIntergration> Tasks { get; set; }
    }

    [DataContract]
    public class APITaskCarInsurerChromeExtensionResponse
    {
        /// <summary>
        /// Pairs two objects in one response: the insurer under car_insurer and the summary under
        /// summary_of_case.
        /// </summary>
        [DataMember(Name = "car_insurer")]
        public APICarInsurer CarInsurer { get; set; }

        [DataMember(Name = "summary_of_case")]
        public APISummaryOfCaseExtension SummaryOfCase { get; set; }
    }

    [DataContract]
    public class APITaskCarPartiesChromeExtensionResponse
    {
        [DataMember(Name = "car_parties")]
        public List<APICarParty> CarParties { get; set; }
    }

    [DataContract]
    public class APITaskPropertyDamagesChromeExtensionResponse
    {
        [DataMember(Name = "property_damages")]
        public List<APIPropertyDamage> PropertyDamages { get; set; }
    }

    [DataContract]
    public class APITaskWoundedsChromeExtensionResponse
    {
        [DataMember(Name = "woundeds")]
        public List<APIWounded> Woundeds { get; set; }
    }

    [DataContract]
    public class APIBaseTaskIntergration
    {
        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }

        [DataMember(Name = "car_brand_name")]
        public string CarBrandName { get; set; }

        [DataMember(Name = "car_model_name")]
        public string CarModelName { get; set; }

        [DataMember(Name = "car_regis")]
        public string CarRegis { get; set; }

        [DataMember(Name = "reference1")]
        public string Reference1 { get; set; }

        [DataMember(Name = "reference2")]
        public string Reference2 { get; set; }
    }

    [DataContract]
    public class APIBasePictureIntergration
    {
        [DataMember(Name = "picture_type_id")]
        public string PictureTypeId { get; set; }

        [DataMember(Name = "picture_type_name")]
        public string PictureTypeName { get; set; }

        [DataMember(Name = "picture_path")]
        public string PicturePath { get; set; }

        [DataMember(Name = "picture_damage_level_code")]
        public string DamageLevelCode { get; set; }

        /// <summary>
        /// A nested object rather than flat fields, so the part id, name, code and excel column
        /// serialize inside picture_damage.
        /// </summary>
        [DataMember(Name = "picture_damage")]
        public APIDamagePart PictureDamage { get; set; }
    }

    [DataContract]
    public class APIDamagePart
    {
        [DataMember(Name = "picture_part_id")]
        public string PicturePartId { get; set; }

        [DataMember(Name = "picture_part_name")]
        public string PicturePartName { get; set; }

        [DataMember(Name = "picture_part_code")]
        public string PicturePartCode { get; set; }

        [DataMember(Name = "excel_column")]
        public string ExcelColumn { get; set; }
    }

    [DataContract]
    public class APITaskPicturesIntergrationResponse
    {
        [DataMember(Name = "pictures")]
        public List<APIBasePictureIntergration> TaskPictures { get; set; }
    }
}
