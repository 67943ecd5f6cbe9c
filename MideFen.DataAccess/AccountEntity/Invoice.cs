/*
 * Holds one invoice record: its customer and process status, survey and policy details, survey and
 * insurer totals, grouping and billing identifiers, audit stamps, and lists of detail lines,
 * process log entries and comments. Navigation members are virtual so Entity Framework can load
 * them lazily through proxies. Helper methods turn the task type code into a display label and
 * split the detail lines into sorted outcome and income lists without changing the stored
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
namespace MideFen.DataAccess.AccountEntity
{
    public class Invoice
    {
        public string InvoiceId { get; set; }
        public string TaskId { get; set; }
        public string TaskTypeId { get; set; }
        public string CusId { get; set; }
        public virtual Customer Customer { get; set; }
        public int ProcessId { get; set; }
        public virtual ProcessStatus ProcessStatus { get; set; }
        public string RefInsurerClaim { get; set; }
        public DateTime? SurveyDate { get; set; }
        public Guid? SurveyorId { get; set; }
        public string SurveyorName { get; set; }
        public string SurveyPlace { get; set; }
        public string PolicyId { get; set; }
        public DateTime? PolicyEnddate { get; set; }
        public string PolicyOwner { get; set; }
        public string PolicyCarname { get; set; }
        public string PolicyCarRegis { get; set; }
        public double? SurveyTotalPrice { get; set; }
        public double? InsurerTotalPrice { get; set; }
        public int? InsurerTaxPercent { get; set; }
        public double? InsurerTaxPrice { get; set; }
        public double? InsurerAmount { get; set; }
        public double? CustomerPay { get; set; }
        public bool? IsPaySurveyor { get; set; }
        public string InvoiceGroupId { get; set; }
        public string PayGroupId { get; set; }
        /// <summary>
        /// Optional foreign key to the eBilling that groups this invoice, as BillingConfig wires
        /// it; null means the invoice is on no billing.
        /// </summary>
        public string BillingId { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreateBy { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string UpdateBy { get; set; }
        public string InvoiceNote { get; set; }
        public string CSmileCode { get; set; }
        public DateTime? CSmileUpdateDate { get; set; }
        public string InvoiceProveId { get; set; }
        public DateTime? InvoicePrinceDate { get; set; }
        public bool? IsReceiveDocument { get; set; }
        public DateTime? ReceiveDocumentUpdateDate { get; set; }
        public string CSmileErrorMessage { get; set; }
        public DateTime? ApproveDate { get; set; }
        public string SendCSmileCode { get; set; }
        public string SendCSmileCodeAdjust { get; set; }
        /// <summary>
        /// Can be null when detail lines were not loaded or set; both split helpers below return an
        /// empty list in that case.
        /// </summary>
        public virtual List<InvoiceDetail> InvoiceDetail { get; set; }
        public virtual List<ProcessLog> ProcessLog { get; set; }
        public virtual List<InvoiceComment> InvoiceComments { get; set; }

        // support method
        public virtual string GetTaskTypeName()
        {
            // Codes are matched by exact, case-sensitive string equality, so a value such as "ins"
            // falls through to the empty label.
            if (TaskTypeId == "INS")
            {
                return "ตรวจสภาพรถ";
            }
            else if (TaskTypeId == "DRY")
            {
                return "เคลมแห้ง";
            }
            else if (TaskTypeId == "FRS")
            {
                return "เคลมสด";
            }
            else if (TaskTypeId == "ROS")
            {
                return "เคลมดิเซอร์วิส";
            }
            else
            {
                // Null or unrecognised codes give an empty string rather than null.
                return "";
            }
        }

        public virtual List<InvoiceDetail> GetInvoiceDetailOutCome()
        {
            if (InvoiceDetail != null)
            {
                // Keeps lines whose InvoiceType is exactly "outcome" and orders them by
                // ServiceTypeId: lines typed outcome/B, income/A and outcome/A yield outcome/A
                // then outcome/B. ToList builds a fresh list, so adding to or removing from it
                // leaves InvoiceDetail unchanged.
                return this.InvoiceDetail.Where(t => t.InvoiceType == "outcome").OrderBy(o => o.ServiceTypeId).ToList();
            }
            else
                return new List<InvoiceDetail>();
        }
        public virtual List<InvoiceDetail> GetInvoiceDetailIncome()
        {
            if (InvoiceDetail != null)
            {
                // Mirror of the outcome split; a line whose InvoiceType is neither exact value
                // appears in neither result.
                return this.InvoiceDetail.Where(t => t.InvoiceType == "income").OrderBy(o => o.ServiceTypeId).ToList();
            }
            else
                return new List<InvoiceDetail>();
        }
    }
}
