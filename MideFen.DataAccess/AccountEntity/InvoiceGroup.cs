/*
 * Holds one invoice group: its customer, an income or outcome type, a note, a send code and audit
 * fields, plus the invoices in it. InvoiceGroupConfig maps it and fills Invoice from each Invoice
 * row's InvoiceGroupId.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.AccountEntity
{
    public class InvoiceGroup
    {
        public string InvoiceGroupId { get; set; }
        public string cusId { get; set; }
        public virtual Customer Customer { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public string createBy { get; set; }
        public string InvoiceType { get; set; } //income,outcome
        public Nullable<DateTime> updateDate { get; set; }
        public string updateBy { get; set; }
        public string InvoiceGroupNote { get; set; }
        public string SendCSmileCode { get; set; }
        /// <summary>
        /// Filled by matching Invoice.InvoiceGroupId against this group's key.
        /// </summary>
        public virtual List<Invoice> Invoice { get; set; }

    }
}
