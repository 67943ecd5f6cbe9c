/*
 * Shapes an accounting KPI report: AccountingKPIModel holds a department id and a string date
 * range with the report, and the report holds per-creator rows of four status counts. Reports
 * declares no members.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using MideFen.DataAccess.AccountEntity;


namespace MideFen.DataAccess.AccountObject
{
    class Reports
    {
    }
    public class AccountingKPIModel
    {
        public string DepId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        /// <summary>
        /// Not initialized, so AccountingKPIReport is null until set, unlike the item list inside
        /// it.
        /// </summary>
        public AccountingKPIReport AccountingKPIReport { get; set; }
    }
    public class AccountingKPIReport
    {
        public AccountingKPIReport()
        {
            AccountingKPIItems = new List<AccountingKPIItemReport>();
        }
        public List<AccountingKPIItemReport> AccountingKPIItems { get; set; }
    }
    public class AccountingKPIItemReport
    {
        /// <summary>
        /// Each row is keyed by CreateBy; the four sums are int counts that default to 0.
        /// </summary>
        public string CreateBy { get; set; }
        
        public int SumStatusWaitApprove { get; set; }
        public int SumStatusApprove { get; set; }
        public int SumStatusOpenBilling { get; set; }
        public int SumStatusCloseBilling { get; set; }
       
    }
   
}
