/*
 * Holds payment data for the payment screens. PaymentDetail is a flat row per transaction.
 * PaymentHistoryViewModel and PaymentGroupViewModel pair a date-range and department filter with
 * result rows. PaymentDetailViewModel holds one person's totals and contact data over
 * PaymentDetailModel rows, and the search models hold filters only. In both classes that have
 * Total, it is computed on each read as Price plus Bonus rather than stored.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    public class PaymentDetail
    {
        // transaction detail only
        public string Token { get; set; }
        public string TaskId { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public string CarRegis { get; set; }
        public string SchedulePlace { get; set; }
        /// <summary>
        /// The numeric fields are non-nullable, so a row with no distance, price or bonus reads as
        /// 0.
        /// </summary>
        public double Distance { get; set; }
        public string TransactionType { get; set; }
        public double Price { get; set; }
        public double PriceOutsource { get; set; }
        public string InsurerName { get; set; }
        public string JobNoInMonth { get; set; }
        public string accName { get; set; }
        public double ServiceRatePrice { get; set; }
        public double Bonus { get; set; }
        public string RoleName { get; set; }
        public string UpdateBy { get; set; }
        public int ServiceRateID { get; set; }
    }

    public class PaymentHistoryViewModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string DepId { get; set; }
        public List<PaymentHistoryModel> PaymentHistory { get; set; }
    }
    /// <summary>
    /// Has the same filter fields as PaymentHistoryViewModel. Its list is also named PaymentHistory
    /// but holds PaymentGroupModel rows.
    /// </summary>
    public class PaymentGroupViewModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string DepId { get; set; }
        public List<PaymentGroupModel> PaymentHistory { get; set; }
    }

    public class PaymentGroupModel
    {
        public DateTime Payday { get; set; }
        public double Price { get; set; }
        public double Bonus { get; set; }
        public int TotalTransaction { get; set; }
        /// <summary>
        /// Read-only and recomputed on each access. For example, Price 1500 and Bonus 200 give
        /// 1700, and changing either input changes Total at once.
        /// </summary>
        public double Total
        {
            get { return Price + Bonus; }
        }
    }

    public class PaymentDetailViewModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AccBranch { get; set; }
        /// <summary>
        /// String concatenation treats a null part as empty, so FirstName "A" with a null LastName
        /// gives "A " with a trailing space.
        /// </summary>
        public string FullName
        {
            get { return FirstName + " " + LastName; }
        }
        public double Bonus { get; set; }
        public double Price { get; set; }
        public double PriceOutsource { get; set; }
        /// <summary>
        /// PriceOutsource is not part of Total. For example, Price 1000, Bonus 50 and
        /// PriceOutsource 300 give 1050.
        /// </summary>
        public double Total { get { return Price + Bonus; } }
        public string TelNo { get; set; }
        public DateTime PayDay { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Not initialised, so it is null until the detail rows are assigned.
        /// </summary>
        public List<PaymentDetailModel> PaymentDetails { get; set; }

        public string AccId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public string PaymentHistoryId { get; set; }

        public string TypeFormat { get; set; }
        public string PayBy { get; set; }
    }

    public class PaymentDetailModel
    {
        public string TaskId { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public string CarRegis { get; set; }
        public string SchedulePlace { get; set; }
        public double Distance { get; set; }
        public double Price { get; set; }
        public double PriceOutsource { get; set; }
        public string Token { get; set; }
        public int ServiceRateID { get; set; }
    }

    /// <summary>
    /// Filters on NameSearch, DevId and a string date range. PaymentSearchModel below has the same
    /// four filters without the Payments list.
    /// </summary>
    public class PaymentViewDisplayModel
    {
        public string NameSearch { get; set; }
        public string DevId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public List<PaymentModel> Payments { get; set; }
    }

    public class PaymentSearchModel
    {
        public string NameSearch { get; set; }
        public string DevId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }

    /// <summary>
    /// Has the same three filters as PaymentHistoryViewModel, without the result list.
    /// </summary>
    public class PaymentHistorySearchModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string DepId { get; set; }
    }
}
