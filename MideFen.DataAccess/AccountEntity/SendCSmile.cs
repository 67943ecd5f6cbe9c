/*
 * Holds one record keyed by a send code for a customer and task type. It stores the invoice count,
 * amount totals, a document date, the send status and error text, plus audit fields.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class SendCSmile
    {
        /// <summary>
        /// Invoice and InvoiceGroup also store a value in send_csmile_code columns.
        /// </summary>
        public string SendCSmileCode { get; set; }
        public string CusId { get; set; }
        public virtual Customer Customer { get; set; }
        public string TaskTypeId { get; set; }
        public int TotalInvoice { get; set; }
        public Nullable<double> TotalAmount { get; set; }
        public Nullable<double> TotalAdjust { get; set; }
        public Nullable<double> SumTotalAmount { get; set; }
        public Nullable<double> TotalOther { get; set; }
        public Nullable<DateTime> DocDate { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public string SendStatus { get; set; }
        public string SendErrorMessage { get; set; }
    }
}
