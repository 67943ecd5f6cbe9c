using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MideFen.DataAccess.Entity;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// One page of tasks. Tasks starts empty so a single task can be added to a new list.
    /// </summary>
    [DataContract]
    public class APITaskList
    {
        [DataMember(Name = "previous_page")]
        public int previous_page { get; set; }
        [DataMember(Name = "next_page")]
        public int next_page { get; set; }
        [DataMember(Name = "this_page")]
        public int this_page { get; set; }
        [DataMember(Name = "page_size")]
        public int page_size { get; set; }
        [DataMember(Name = "total_record")]
        public int total_record { get; set; }

        [DataMember(Name = "tasks")]
        public List<Task> Tasks { get; set; } = new List<Task>();
    }

    /// <summary>
    /// One page of a surveyor's task rows, as returned by the task procedures.
    /// </summary>
    [DataContract]
    public class APISurveyorTask
    {
        [DataMember(Name = "previous_page")]
        public int previous_page { get; set; }
        [DataMember(Name = "next_page")]
        public int next_page { get; set; }
        [DataMember(Name = "this_page")]
        public int this_page { get; set; }
        [DataMember(Name = "page_size")]
        public int page_size { get; set; }
        [DataMember(Name = "total_record")]
        public int total_record { get; set; }

        [DataMember(Name = "surveyor_tasks")]
        public List<SurveyorTasks> surveyor_tasks { get; set; }
    }
}
