/*
 * Pairs a surveyor pay search, made of string dates and filters, with its matching pay rows; each
 * SurveyorPayListModel row carries surveyor and bank identity, a job count, amounts and dates.
 */
using MideFen.DataAccess.AccountEntity;
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class SurveyorPayList
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string SurveyorType { get; set; }
        public string SurveyorID { get; set; }
        public string ClaimType { get; set; }
        /// <summary>
        /// PaySurveyor has no initializer, so it stays null until assigned.
        /// </summary>
        public List<SurveyorPayListModel> PaySurveyor { get; set; }
    }

    public class SurveyorPayListModel
    {
        public string SurveyorID { get; set; }
        public string AccID { get; set; }
        public string InvoiceID { get; set; }
        public string TaskID { get; set; }
        public string SurveyorName { get; set; }
        public string SurveyorType { get; set; }
        public string SurveyorBankNo { get; set; }
        public string SurveyorBankName { get; set; }
        /// <summary>
        /// Jobs and Summary are nullable numbers, while Bonus, Money and Total are strings, so
        /// their values are not checked against each other.
        /// </summary>
        public int? Jobs { get; set; }
        public string Bonus { get; set; }
        public string Money { get; set; }
        public string Total { get; set; }
        public double? Summary { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ApproveDate { get; set; }
    }
}
