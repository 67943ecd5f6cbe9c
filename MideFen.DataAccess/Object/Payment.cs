using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// A surveyor's payment: a row of Proc_GetPayment, or the detail built by
    /// PaymentHistoryLogic.GetPaymentDetail with its PaymentDetails.
    /// </summary>
    public class Payment
    {
        public Guid AccId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string RoleName { get; set; }
        public string DepartmentName { get; set; }
        public DateTime Payday { get; set; }
        public double Bonus { get; set; }
        public double Price { get; set; }
        public double PriceOutsource { get; set; }
        public List<PaymentDetail> PaymentDetails { get; set; }
    }

    /// <summary>
    /// Row of PaymentViewDisplayModel.Payments; nothing in these sources fills or reads it.
    /// </summary>
    public class PaymentModel
    {
    }

    /// <summary>
    /// Row of PaymentHistoryViewModel.PaymentHistory; nothing in these sources fills or reads it.
    /// </summary>
    public class PaymentHistoryModel
    {
    }
}
