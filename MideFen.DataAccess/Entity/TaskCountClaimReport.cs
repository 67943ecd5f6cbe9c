/*
 * Holds claim-count totals for a report: five integer counts and a string task id.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class TaskCountClaimReport
    { 
        public int AdjustorTask { get; set; }
        public int Insfault { get; set; }
        public int DriverInsured { get; set; }
        public int TotalTask { get; set; }
        public int CallBackTask { get; set; }
        /// <summary>
        /// The only non-count member; a string, and not set as a key anywhere in this class.
        /// </summary>
        public string TaskId { get; set; }
    }
}
