/*
 * Holds two plain data carriers nested in an outer class that has no members of its own. The first
 * carries task report search criteria: identifiers and dates kept as strings, page and size
 * numbers, and two Guid fields. The second pairs a success flag with a TaskReport.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Web;

namespace MideFen.Business.Master
{
    public class TaskReportLogicModel
    {
        public class TaskReportSearchModel
        {
            public string TaskId { get; set; }
            public string TaskProcessId { get; set; }
            public string InsurerId { get; set; }
            public string InsurerDeptId { get; set; }
            public string TaskTypeId { get; set; }
            public string DepartmentId { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public Guid AssignAccId { get; set; }

            public int page { get; set; }
            public int size { get; set; }
            public Guid ComId { get; set; }
        }

        /// <summary>
        /// Has the same shape as ServiceRateActionModel: a flag plus the affected entity.
        /// </summary>
        public class TaskActionModel
        {
            public bool Success { get; set; }
            public TaskReport TaskReport { get; set; }
        }
    }
}
