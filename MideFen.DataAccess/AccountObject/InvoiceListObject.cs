/*
 * Defines flat row shapes for listing invoices. InvoiceForInvoiceGroupDetail is one invoice in a
 * group, and InvoiceForInvoiceGroupDetailAjax is nearly the same row plus customer id and
 * date-range filters. InvoiceInGroupForInvoiceGroupDetail wraps a list of the first kind together
 * with three sums. InvoiceDataTables repeats most of these fields as strings for a table, adding
 * group, billing and filter fields. No type here computes or converts anything.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class InvoiceForInvoiceGroupDetail
    {
        public string InvoiceId { get; set; }
        public string TaskId { get; set; }
        /// <summary>
        /// CreateDate is text while the money values are nullable doubles; nothing in this class
        /// converts between them.
        /// </summary>
        public string CreateDate { get; set; }
        public string CustormerName { get; set; }
        public string RefInsurerClaim { get; set; }
        public string PolicyCarRegis { get; set; }
        public int ProcessId { get; set; }
        public string ProcessName { get; set; }
        public double? SurveyTotalPrice { get; set; }
        public double? InsurerTotalPrice { get; set; }
        /// <summary>
        /// The tax percent is a nullable whole number, unlike the double tax price beside it.
        /// </summary>
        public int? InsurerTaxPercent { get; set; }
        public double? InsurerTaxPrice { get; set; }
        public double? InsurerAmount { get; set; }
        public string TaskTypeName { get; set; }
        public double? CustomerPay { get; set; }
        public string SurveyorName { get; set; }
        public bool IsReceiveDocument { get; set; }
        public string SendCSmileCode { get; set; }
    }
    /// <summary>
    /// Shares every field of InvoiceForInvoiceGroupDetail except SendCSmileCode, and adds
    /// CustomerId, StartDate and EndDate.
    /// </summary>
    public class InvoiceForInvoiceGroupDetailAjax
    {
        public string InvoiceId { get; set; }
        public string TaskId { get; set; }
        public string CreateDate { get; set; }
        public string CustomerId { get; set; }
        public string CustormerName { get; set; }
        public string RefInsurerClaim { get; set; }
        public string PolicyCarRegis { get; set; }
        public int ProcessId { get; set; }
        public string ProcessName { get; set; }
        public double? SurveyTotalPrice { get; set; }
        public double? InsurerTotalPrice { get; set; }
        public int? InsurerTaxPercent { get; set; }
        public double? InsurerTaxPrice { get; set; }
        public double? InsurerAmount { get; set; }
        public string TaskTypeName { get; set; }
        public double? CustomerPay { get; set; }
        public string SurveyorName { get; set; }
        public bool IsReceiveDocument { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
    public class InvoiceInGroupForInvoiceGroupDetail
    {
        /// <summary>
        /// The three sums are plain doubles set by whoever fills the object; nothing here
        /// recomputes them from Invoices, which starts null.
        /// </summary>
        public double SumInvoicePrice { get; set; }
        public double SumCustomerPay { get; set; }
        public double SumSurveyorPrice { get; set; }
        public List<InvoiceForInvoiceGroupDetail> Invoices { get; set; }
    }
    /// <summary>
    /// Every money value, and even IsReceiveDocument, is a string here, so a total such as 1500.5
    /// is kept exactly as the text it was given.
    /// </summary>
    public class InvoiceDataTables
    {
        public string TaskId { get; set; }
        public string CustomerName { get; set; }
        public string PolicyCarRegis { get; set; }
        public string TaskTypeName { get; set; }
        public string CreateDate { get; set; }
        public string ProcessName { get; set; }
        public string SurveyTotalPrice { get; set; }
        public string InsurerTotalPrice { get; set; }
        public string InsurerAmount { get; set; }
        public string CustomerPay { get; set; }
        public string InvoiceGroupId { get; set; }
        public string InvoiceId { get; set; }
        public string InvoiceProveId { get; set; }
        public string BillingId { get; set; }
        public string PaySurveyor { get; set; }
        /// <summary>
        /// ProcessId is the only numeric field, kept as an int next to the text ProcessName.
        /// </summary>
        public int ProcessId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string CustomerId { get; set; }
        public string TaskTypeId { get; set; }
        public string Action { get; set; }
        public string SurveyorName { get; set; }
        public string ClaimCode { get; set; }
        public string IsReceiveDocument { get; set; }
    }
}
