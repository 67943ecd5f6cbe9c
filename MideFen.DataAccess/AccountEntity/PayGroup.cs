/*
 * Holds one pay group: a pay date, a surveyor, a claim type, a note, audit fields and the invoices
 * paid in it. PayGroupConfig fills Invoices from each Invoice row's PayGroupId. Two helpers read
 * from this data: one sums a bonus from the invoices' line items, the other turns ClaimType into a
 * display label.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace MideFen.DataAccess.AccountEntity
{
    public class PayGroup
    {
        public string PayGroupId { get; set; }
        public Nullable<DateTime> PayDate { get; set; }
        public string SurveyorId { get; set; }
        public string ClaimType { get; set; }
        public virtual SurveyorPay Surveyor { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public string CreateBy { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string UpdateBy { get; set; }
        public virtual List<Invoice> Invoices { get; set; }
        public string PayGroupNote { get; set; }

        /// <summary>
        /// Walks Invoices and their InvoiceDetail lists, so both must be non-null. The result is
        /// never null: Sum over double? skips nulls and returns 0 for no rows.
        /// </summary>
        public virtual double? Bonus()
        {
            // Example: invoice A has rows (9, outcome, 100) and (9, income, 50), and invoice B has
            // (9, outcome, 20); A gives 100, B gives 20, and the result is 120.
            return Invoices.Sum(t => t.InvoiceDetail.Where(m => m.ServiceTypeId == 9 && m.InvoiceType.Equals("outcome")).Sum(s1 => s1.Total)).Value;
        }

        /// <summary>
        /// The compare is exact and case-sensitive: INS gets one label, DRY and FRS share a second,
        /// and any other code, including null, gets "".
        /// </summary>
        public virtual string GetTaskTypeName()
        {
            if (ClaimType == "INS")
            {
                return "งานตรวจสภาพรถ";
            }
            else if (ClaimType == "DRY" || ClaimType == "FRS")
            {
                return "งานเคลม";
            }
            else
            {
                return "";
            }
        }
    }
}
