/*
 * Holds one imported billing-check row: ids, company, claim type, money as text, a Status flag, a
 * note and an int processID.
 */
namespace MideFen.DataAccess.AccountObject
{
   public class ImportCheckBilling
    {
        public string index { get; set; }
        public string TaskID { get; set; }
        public string InvoiceID { get; set; }
        public string InvoiceProvID { get; set; }
        public string CompanyName { get; set; }
        public bool Status { get; set; }
        public string ClaimType { get; set; }
        /// <summary>
        /// Total and CustomerPay are strings, so any conversion to numbers happens where the row is
        /// read.
        /// </summary>
        public string Total { get; set; }
        public string CustomerPay { get; set; }
        public string Note { get; set; }
        public int processID { get; set; }
    }
}
