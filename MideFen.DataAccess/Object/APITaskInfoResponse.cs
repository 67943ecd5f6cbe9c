/*
 * Full task detail that extends the shared task record with car and driver data, a note,
 * inspection and claim data, pictures, a process log, a task point and an account id.
 * APITaskProcessLogResponse is one entry of that log and records a process, who created it, when,
 * and at which coordinates. Because the base class is also a data contract, inherited members such
 * as task_id and task_process are written in the same object as these.
 */
namespace MideFen.DataAccess.Object
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using SurveyorPointObject;

    [DataContract]
    public class APITaskInfoResponse : APIBaseTaskInfo
    {

        [DataMember(Name = "cancel_note")]
        public string CancelNote { get; set; }

        [DataMember(Name = "car_type")]
        public APICarType CarType { get; set; }

        [DataMember(Name = "car_engine")]
        public string CarEngine { get; set; }

        [DataMember(Name = "car_chassis")]
        public string CarChassis { get; set; }

        [DataMember(Name = "car_color")]
        public APICarColor CarColor { get; set; }

        [DataMember(Name = "car_mile")]
        public string CarMile { get; set; }

        [DataMember(Name = "car_driver_name")]
        public string CarDriverName { get; set; }

        [DataMember(Name = "car_driver_gender")]
        public string CarDriverGender { get; set; }

        [DataMember(Name = "car_driver_tel")]
        public string CarDriverTel { get; set; }

        [DataMember(Name = "task_action")]
        public APITaskAction TaskAction { get; set; }

        [DataMember(Name = "note")]
        public string Note { get; set; }

        [DataMember(Name = "inspection")]
        public APITaskInspectionRequest Inspection { get; set; }

        /// <summary>
        /// The property is called Na, but its wire key is claim. It nests the full report detail.
        /// </summary>
        [DataMember(Name = "claim")]
        public APITaskNA Na { get; set; }

        [DataMember(Name = "task_picture_list")]
        public List<APITaskPicture> TaskPictures { get; set; }

        /// <summary>
        /// Each log entry carries its own task_process, separate from the TaskProcess this object
        /// inherits from the base.
        /// </summary>
        [DataMember(Name = "task_process_log")]
        public List<APITaskProcessLogResponse> TaskProcessLog { get; set; }

        [DataMember(Name = "task_point")]
        public APITaskPointForTaskHistory TaskPoint { get; set; }

        [DataMember(Name = "task_generate_code")]
        public string TaskGenerateCode { get; set; }

        [DataMember(Name = "acc_id")]
        public string AccId { get; set; }
    }

    [DataContract]
    public class APITaskProcessLogResponse
    {
        [DataMember(Name = "task_process")]
        public APITaskProcess TaskProcess { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Nullable, so an entry with no recorded time is written as null.
        /// </summary>
        [DataMember(Name = "create_datetime")]
        public DateTime? CreateDateTime { get; set; }

        //ใช้แทน create_datetime ตอน update in com
        [DataMember(Name = "create_date_text")]
        public string CreateDateText { get; set; }

        [DataMember(Name = "create_time_text")]
        public string CreateTimeText { get; set; }

        [DataMember(Name = "create_by")]
        public string CreateBy { get; set; }

        /// <summary>
        /// Coordinates are strings here, as the schedule coordinates are in the base record.
        /// </summary>
        [DataMember(Name = "latitude")]
        public string Latitude { get; set; }

        [DataMember(Name = "longitude")]
        public string Longitude { get; set; }

    }
}
