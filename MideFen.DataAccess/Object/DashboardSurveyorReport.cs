namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// One surveyor row of the dashboard, with the numbers already formatted for display.
    /// </summary>
    public class DashboardSurveyorReport
    {
        public string DepName { get; set; }
        public string Distance { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Price { get; set; }
        public string RoleName { get; set; }
        public string TaskTotal { get; set; }
        public string TaskTypeId { get; set; }
    }

    /// <summary>
    /// Row of MyContext.GetDashboardSurveyorReport; names follow the column aliases of its SQL.
    /// </summary>
    public class DashboardSurveyorReportModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string RoleName { get; set; }
        public int TaskTotal { get; set; }
        public double Distance { get; set; }
        public double Price { get; set; }
        public string TaskTypeId { get; set; }
        public string DepName { get; set; }
    }
}
