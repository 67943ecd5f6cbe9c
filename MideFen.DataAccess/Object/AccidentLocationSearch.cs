/*
 * Search form model that keeps its date and time bounds as strings, plus a list of
 * AccidentLocation rows, each with task ids, schedule date and coordinates, detail text, surveyor
 * name and a process id.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    public class AccidentLocationSearch
    {
        /// <summary>
        /// The list starts empty so callers can Add results without a null check; assigning null
        /// through the setter undoes that.
        /// </summary>
        public AccidentLocationSearch()
        {
            AccidentLocation = new List<AccidentLocation>();
        }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public List<AccidentLocation> AccidentLocation { get; set; }
    }

    public class AccidentLocation
    {
        public string task_id { get; set; }
        public string task_type_id { get; set; }
        public string schedule_date { get; set; }        
        public string schedule_latitude { get; set; }
        public string schedule_longitude { get; set; }        
        public string na_accident_detail { get; set; }  
        public string surveyor_name { get; set; }      
        public int task_process_id { get; set; }
    }
}
