// One task of the SEIC task service (see SEICAPI); its parts carry the member names of the local entities.
using System;
using System.Collections.Generic;
using MideFen.DataAccess.Entity;

namespace MideFen.Intergration.APIResponse
{
    public class TaskAssignment
    {
        public string taskId { get; set; }
        public string createBy { get; set; }
        public DateTime? createDate { get; set; }
        public string carRegis { get; set; }
        public string carRegisProvince { get; set; }
        public string taskTypeId { get; set; }
        public string taskTypeName { get; set; }
        public string taskProcessId { get; set; }
        public string taskProcessName { get; set; }
        /// <summary>
        /// Non-nullable, like notifyId, so a missing value reads as 0.
        /// </summary>
        public int taskActionId { get; set; }
        public DateTime? scheduleDate { get; set; }
        public string schedulePlance { get; set; }
        public string scheduleProvinceCode { get; set; }
        public string scheduleAmphurCode { get; set; }
        /// <summary>
        /// These names arrive beside the codes above. Only province and amphur have codes; the
        /// district comes as a name alone.
        /// </summary>
        public string ScheduleProvinceName { get; set; }
        public string ScheduleAmphurName { get; set; }
        public string ScheduleDistrictName { get; set; }
        public string scheduleLatitude { get; set; }
        public string scheduleLongitude { get; set; }
        /// <summary>
        /// Nullable, unlike the other ids, so a task with no insurer department can be told apart
        /// from one whose id is 0.
        /// </summary>
        public int? inSurerDepartment { get; set; }
        public string InformerName { get; set; }
        public string InformerTel { get; set; }
        public string InformerTel2 { get; set; }
        public int notifyId { get; set; }
        /// <summary>
        /// These members reuse the entity types directly, so any change to CarInfo, Na, TaskPicture
        /// or TaskProcessLog also changes the shape of this object.
        /// </summary>
        public CarInfo CarInfo { get; set; }
        public Na Na { get; set; }
        public List<TaskPicture> TaskPicture { get; set; }
        public List<TaskProcessLog> TaskProcessLogs { get; set; }
    }
}
