/*
 * Defines a table row for SendCSmile records, with money and dates as strings plus a send status
 * and error text, and a DTResult subtype that adds nothing.
 */
using MideFen.Library.Datatables;
namespace MideFen.DataAccess.AccountObject
{
    public class SendCSmileDataTables
    {
        public string SendCSmileCode { get; set; }
        public string CusId { get; set; }
        public string CustomerName { get; set; }
        public string TaskTypeId { get; set; }
        public string TaskTypeName { get; set; }
        /// <summary>
        /// TotalInvoice is the only int; every total, date and status is text.
        /// </summary>
        public int TotalInvoice { get; set; }
        public string TotalAmount { get; set; }
        public string TotalAdjust { get; set; }
        public string SumTotalAmount { get; set; }
        public string DocDate { get; set; }
        public string CreateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateDate { get; set; }
        public string UpdateBy { get; set; }
        public string SendStatus { get; set; }
        public string SendErrorMessage { get; set; }
        public string TotalOther { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
    /// <summary>
    /// Adds no members, so it carries exactly what DTResult&lt;T&gt; declares, under a distinct
    /// name.
    /// </summary>
    public class DTResultSendCSmile<T> : DTResult<T>
    {
    }
}
