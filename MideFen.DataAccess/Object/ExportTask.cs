/*
 * Filters for an export, all held as strings, so dates and ids arrive unparsed and must be parsed
 * and checked by whoever reads them.
 */
using System;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// parameter for export the summary of case
    /// </summary>
    public class ExportTask
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string InsId { get; set; }
        public string TaskTypeId { get; set; }
        public string TaskProcessId { get; set; }
        public string DepId { get; set; }
        public string InsDeptId { get; set; }
        /// <summary>
        /// A schedule date filter, kept apart from the start and end of the range above.
        /// </summary>
        public string FindSchedultDate { get; set; }
    }
}
