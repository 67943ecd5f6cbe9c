/*
 * Billing rows, and two search models that hold a filter and the matching rows.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    public class Billing
    {
        public string TaskId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DeptName { get; set; }
        public double InsPrice { get; set; }
        public string InsName { get; set; }
        public double Distance { get; set; }
        public string SchedulePlance { get; set; }
        /// <summary>
        /// Nullable, so a row without a billing date is allowed.
        /// </summary>
        public DateTime? BillingDate { get; set; }
    }

    public class BillingSearchModel
    {
        public BillingSearchModel()
        {
            // The list starts empty, so a fresh model has no null list and can be iterated or
            // added to at once.
            this.Billings = new List<Billing>();
        }

        public string InsId { get; set; }
        public List<Billing> Billings { get; set; }
    }

    public class BillingHistorySearchModel
    {
        public BillingHistorySearchModel()
        {
            // Same empty-list start as BillingSearchModel; the date range is kept as unparsed
            // strings.
            this.Billings = new List<Billing>();
        }

        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string InsId { get; set; }
        public List<Billing> Billings { get; set; }
    }
}
