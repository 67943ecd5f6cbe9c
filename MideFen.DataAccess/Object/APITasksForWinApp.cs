/*
 * Request and response shapes for task listing and third-party transfer calls. For WinApp a caller
 * lists tasks by date range and limit and gets back task ids, type ids, creation dates and picture
 * paths. For the third-party side it lists task strings for an insurer, describes a full task
 * report, and reports a transfer result per task. The DataAnnotations attributes take effect only
 * when the object is validated, where Required rejects null, empty and whitespace-only strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// TELNEFEN.Task.ListForWinApp API Request object
    /// </summary>
    [DataContract]
    public class APITasksForWinAppRequest
    {
        /// <summary>
        /// Start and end dates are optional strings, so neither their format nor their order is
        /// checked here.
        /// </summary>
        [DataMember(Name="start_date")]
        public string StartDate { get; set; }
        [DataMember(Name="end_date")]
        public string EndDate { get; set; }
        /// <summary>
        /// Limit is required yet typed as string, so a numeric limit travels as text; null or blank
        /// fails validation.
        /// </summary>
        [Required()]
        [DataMember(Name="limit")]
        public string Limit { get; set; }
    }

    /// <summary>
    /// TELNEFEN.Tasks.ListForTransferDataToThirdParty API Request object
    /// </summary>
    [DataContract]
    public class APITasksForTransferDataToThirdPartyRequest
    {
        [DataMember(Name="start_date")]
        public string StartDate { get; set; }
        [DataMember(Name="end_date")]
        public string EndDate { get; set; }
        [Required()]
        [DataMember(Name="insurer_id")]
        public string InsurerID { get; set; }   //ACCID of insurance company
    }

    /// <summary>
    /// TELNEFEN.Task.TransferToThirdPartyResult API Request object
    /// </summary>
    [DataContract]
    public class APITaskTransferToThirdPartyResultRequest
    {
        [Required()]
        [DataMember(Name="task_id")]
        public string TaskID { get; set; }
        /// <summary>
        /// EnumDataType checks the string against TransferStatusEnum and fails with the given
        /// message when it does not match, while an empty value passes this check and is caught by
        /// Required.
        /// </summary>
        [Required()]
        [DataMember(Name = "status")]
        [EnumDataType(typeof(TransferStatusEnum), ErrorMessage = "status not in (processing, success, error) ")]
        public string Status { get; set; }
        [DataMember(Name="description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// TELNEFEN.Task.DownloadSuccess API Request object
    /// </summary>
    [DataContract]
    public class APITaskDownloadSuccessRequest
    {
        [Required()]
        [DataMember(Name="task_id")]
        public string TaskId { get; set; }
    }

    [DataContract]
    public class APITaskPictureDetailForWinApp
    {
        /// <summary>
        /// Each task's Pictures list holds these id and path pairs, with the id as a long.
        /// </summary>
        [DataMember(Name = "picture_id")]
        public long PictureId { get; set; }
        [DataMember(Name="picture_path")]
        public string PicturePath { get; set; }
    }

    [DataContract]
    public class APITaskDetailForWinApp
    {
        [DataMember(Name="task_id")]
        public string TaskId { get; set; }
        [DataMember(Name="task_type_id")]
        public string TaskTypeId { get; set; }
        [DataMember(Name = "create_date")]
        public string CreateDate { get; set; }
        /// <summary>
        /// A missing pictures key leaves the list null, not empty.
        /// </summary>
        [DataMember(Name="pictures")]
        public List<APITaskPictureDetailForWinApp> Pictures { get; set; }
    }

    /// <summary>
    /// API response object for TELNEFEN.Task.ListForWinApp
    /// </summary>
    [DataContract]
    public class APITaskDetailForWinAppResponse
    {
        [DataMember(Name="tasks")]
        public List<APITaskDetailForWinApp> Tasks { get; set; }
    }

    [DataContract]
    public class APITaskFullReportForTransferDataToThirdParty : APIBaseTaskInfo
    {
        [DataMember(Name = "telnefen_task_ref")]
        public string TELNEFENTaskRef { get; set; }
        [DataMember(Name="task_action")]
        public APITaskAction TaskAction { get; set; }
        /// <summary>
        /// The wire key claim fills the property Na of type APITaskNA, so the property and wire
        /// names differ when tracing the payload.
        /// </summary>
        [DataMember(Name="claim")]
        public APITaskNA Na { get; set; }
        [DataMember(Name="task_picture_list")]
        public List<APITaskPicture> TaskPictures { get; set; }
        [DataMember(Name = "car_insurer")]
        public APICarInsurer CarInsurer { get; set; }
        [DataMember(Name="car_parties")]
        public List<APICarParty> CarParties { get; set; }
        [DataMember(Name="summary_of_case")]
        public APISummaryOfCase SummaryOfCase { get; set; }
        [DataMember(Name="woundeds")]
        public List<APIWounded> Woundeds { get; set; }
        [DataMember(Name="property_damages")]
        public List<APIPropertyDamage> PropertyDamages { get; set; }
        [DataMember(Name = "surveyor_charges")]
        public List<APISurveyorCharge> SurveyorCharges { get; set; }
    }

    /// <summary>
    /// API response object for TELNEFEN.Task.ListForTransferDataToThirdParty
    /// </summary>
    [DataContract]
    public class APITasksForTransferDataToThirdParty
    {
        /// <summary>
        /// The listing response holds plain strings rather than
        /// APITaskFullReportForTransferDataToThirdParty objects.
        /// </summary>
        [DataMember(Name="tasks")]
        public List<string> Tasks { get; set; }
    }
}
