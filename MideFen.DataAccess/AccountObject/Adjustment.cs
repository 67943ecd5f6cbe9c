/*
 * Defines plain data shapes for searching, grouping, reporting and sending adjustments, each keyed
 * by customer, task type and a date range held as strings. AdjustmentSearchModel carries the
 * filters. AdjustmentListModel and AdjustmentReportModel repeat those filters next to a result
 * list. GroupAdjustmentModel holds one customer and task-type total, and AdjustmentDetail holds
 * one summary row. Only GroupAdjustmentModel has logic, which turns its task type into a display
 * label.
 */
using MideFen.DataAccess.AccountEntity;
using System;
using System.Collections.Generic;
namespace MideFen.DataAccess.AccountObject
{
    public class AdjustmentSearchModel
    {
        public string ProcessId { get; set; }
        public string TaskTypeId { get; set; }
        public string CustomerId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
    /// <summary>
    /// Holds an invoice count, double totals and two separate lists of invoice ids; nothing here
    /// checks that SumTotalAmount agrees with the other totals, and both id lists start null.
    /// </summary>
    public class SendAdjustmentToCSmileModel
    {
        public string TaskTypeId { get; set; }
        public string CustomerId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public int TotalInvoice { get; set; }
        public double TotalAmount { get; set; }
        public double TotalAdjust { get; set; }
        public double TotalOther { get; set; }
        public double SumTotalAmount { get; set; }
        public string DocDate { get; set; }
        public List<string> AmountInvoiceIDs { get; set; }
        public List<string> AdjustmentInvoiceIDs { get; set; }
    }
    public class AdjustmentListModel
    {
        /// <summary>
        /// GroupAdjustments is created empty so callers can add or loop without a null check.
        /// </summary>
        public AdjustmentListModel()
        {
            GroupAdjustments = new List<GroupAdjustmentModel>();
        }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string CustomerId { get; set; }
        public string TaskTypeId { get; set; }
        public List<GroupAdjustmentModel> GroupAdjustments { get; set; }
    }
    public class AdjustmentReportModel
    {
        /// <summary>
        /// Same pattern: SendCSmiles starts as an empty list, not null.
        /// </summary>
        public AdjustmentReportModel()
        {
            SendCSmiles = new List<SendCSmile>();
        }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string CustomerId { get; set; }
        public string TaskTypeId { get; set; }
        public List<SendCSmile> SendCSmiles { get; set; }
    }
    public class GroupAdjustmentModel
    {
        public string CusId { get; set; }
        public string CusName { get; set; }
        public string TaskTypeId { get; set; }
        /// <summary>
        /// Virtual, so a subclass can supply other labels. Only an exact, case-sensitive match on
        /// "INS" returns the first Thai label; any other value, including "ins", empty or null,
        /// falls through to the second.
        /// </summary>
        public virtual string GetTaskTypeName()
        {
            if (this.TaskTypeId == "INS")
            {
                return "ตรวจสภาพรถ";
            }
            else
            {
                return "เคลม";
            }
        }
        public int TotalInvoice { get; set; }
        /// <summary>
        /// Nullable, so a group can report no insurer amount as null rather than 0.
        /// </summary>
        public double? InsurerAmount { get; set; }
        
    }
    public class AdjustmentDetail {
        /// <summary>
        /// Unlike the search models, this row keeps its document date as a nullable DateTime, while
        /// StartDate and EndDate stay strings; every money field is nullable.
        /// </summary>
        public DateTime? DocDate { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string TaskTypeId { get; set; }
        public string TaskTypeName { get; set; }
        public int TotalInvoice { get; set; }
        public double? TotalInsurerAmount { get; set; }
        public double? Adjustment { get; set; }
        public double? Other { get; set; }
        public double? SumTotal { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
