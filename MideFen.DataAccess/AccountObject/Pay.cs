/*
 * Holds surveyor pay groupings: a filter-plus-list model over PayGroup records, a per-group table
 * row with amounts as strings, and a by-payday summary with its own list model.
 */
using MideFen.DataAccess.AccountEntity;
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class PayGroupListModel
    {
        /// <summary>
        /// PayGroups starts as an empty list, so callers can loop over it before any results are
        /// added.
        /// </summary>
        public PayGroupListModel()
        {
            PayGroups = new List<PayGroup>();
        }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string SurveyorId { get; set; }
        public string SurveyorType { get; set; }
        public string ClaimType { get; set; }
        public List<PayGroup> PayGroups { get; set; }
    }
    public class PaySurveyGroupDataTables
    {
        public string PayGroupId { get; set; }
        public string PayDate { get; set; }
        public string SurveyorID { get; set; }
        public string SurveyorName { get; set; }
        public string BankId { get; set; }
        public string BookBankId { get; set; }
        public string SurveyorType { get; set; }
        public string ClaimType { get; set; }
        /// <summary>
        /// InvoiceCount is the only number; Total, Bonus and TotalExcludingBonus are text, so no
        /// arithmetic ties them together here.
        /// </summary>
        public int InvoiceCount { get; set; }
        public string Total { get; set; }
        public string Bonus { get; set; }
        public string TotalExcludingBonus { get; set; }
        public string EmpCode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

    }
    public class PayGroupByPayDayListModel
    {
        public PayGroupByPayDayListModel()
        {
            // PayGroupByPayDays starts empty, never null.
            PayGroupByPayDays = new List<PayGroupByPayDayModel>();
        }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public List<PayGroupByPayDayModel> PayGroupByPayDays { get; set; }
    }
    public class PayGroupByPayDayModel
    {
        /// <summary>
        /// All three fields are nullable, so a day without data can carry nulls instead of zeros.
        /// </summary>
        public DateTime? Payday { get; set; }
        public int? TotalTransaction { get; set; }
        public double? Amount { get; set; }
    }
}
