/*
 * Holds one surveyor payment row as plain auto-properties with no logic: invoice and task
 * identifiers, the surveyor's Guid and string ids, nullable amounts, dates and flags, and bank
 * references.
 */
using System;
using System.Data.Entity;

namespace MideFen.DataAccess.AccountEntity
{
    public class PaySurveyor
    {
        public string InvoiceID { get; set; }
        public string Task_ID { get; set; }
        /// <summary>
        /// Surveyor_ID is a non-nullable Guid, so an instance that was never assigned one carries
        /// Guid.Empty, not null.
        /// </summary>
        public Guid Surveyor_ID { get; set; }
        public string Sur_id { get; set; }
        public string Surveyor_Name { get; set; }
        public string Surveyor_type { get; set; }
        /// <summary>
        /// Total and Bonus are nullable, and adding a null double? to a number in C# gives null, so
        /// callers summing these must handle missing values.
        /// </summary>
        public Nullable<double> Total { get; set; }
        public Nullable<double> Bonus { get; set; }
        public Nullable<System.DateTime> Approve_Date { get; set; }
        public Nullable<System.DateTime> Create_Date { get; set; }
        public Nullable<System.DateTime> Survey_Date { get; set; }
        public Nullable<bool> isPaySurveyor { get; set; }
        public Nullable<int> process_ID { get; set; }
        public Nullable<int> jobs { get; set; }
        public string Bookbank_id { get; set; }
        public string Bank_id { get; set; }
        public Nullable<bool> IsReceiveDocument { get; set; }
        public string task_type_id { get; set; }
    }
}
