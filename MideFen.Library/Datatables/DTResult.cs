/*
 * Reply shapes for DataTables grids: the base carries the draw echo, the two counts and the page
 * of rows, and each subclass adds counters that one screen shows beside its grid.
 */
using System.Collections.Generic;

namespace MideFen.Library.Datatables
{
    /// <summary>
    /// Response of a jQuery DataTables grid; the lower-case names are its JSON contract.
    /// </summary>
    public class DTResult<T>
    {
        /// <summary>
        /// Should echo DTParameters.Draw of the request, so the grid can match each reply to the
        /// request it sent.
        /// </summary>
        public int draw { get; set; }
        public int recordsTotal { get; set; }
        /// <summary>
        /// recordsTotal counts rows before filtering and recordsFiltered after; ResultSet.rowCount
        /// is the filtered count.
        /// </summary>
        public int recordsFiltered { get; set; }
        public List<T> data { get; set; }
    }

    /// <summary>
    /// Adds no members, so it serialises exactly like DTResult.
    /// </summary>
    public class DTResultAnnouncement<T> : DTResult<T>
    {
    }

    public class DTResultDashboard<T> : DTResult<T>
    {
        public int totalTask { get; set; }
        public int ownerTask { get; set; }
        public int noAssignTask { get; set; }
        public int noAcceptTask { get; set; }
        public int notifyTask { get; set; }
    }

    public class DTResultCEOReport<T> : DTResult<T>
    {
        public int TotalClaimAllToday { get; set; }
        public int TotalClaimInsuranceToday { get; set; }
        public int TotalInspectionAllToday { get; set; }
        public int TotalInspectionInsuranceToday { get; set; }
    }

    public class DTResultSurveyorOnlineTracking<T> : DTResult<T>
    {
        public int online { get; set; }
        public int offline { get; set; }
    }

    public class DTResultTaskClaim<T> : DTResult<T>
    {
        public int fillTask { get; set; }
        public int editTask { get; set; }
        public int waitPreApproveTask { get; set; }
        public int preApproved { get; set; }
        public int keyData { get; set; }
        public int inProcess { get; set; }
        public int finishJob { get; set; }
        public int beginSubmit { get; set; }
    }
}
