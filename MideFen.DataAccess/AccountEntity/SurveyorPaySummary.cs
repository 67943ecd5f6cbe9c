/*
 * Holds one summarized surveyor payment: the pay group and date, surveyor and bank details, claim
 * type, invoice count, nullable total and bonus, and an employee code.
 */
using System;

namespace MideFen.DataAccess.AccountEntity
{
    public class SurveyorPaySummary
    {
        public string PayGroupId { get; set; }
        public DateTime PayDate { get; set; }
        public string SurveyorID { get; set; }
        public string SurveyorName { get; set; }
        public string BankId { get; set; }
        public string BookBankId { get; set; }
        public string SurveyorType { get; set; }
        public string ClaimType { get; set; }
        public int InvoiceCount { get; set; }
        public double? Total { get; set; }
        public double? Bonus { get; set; }
        public string EmpCode { get; set; }
    }
}
