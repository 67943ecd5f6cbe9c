/*
 * Records one process step taken on an invoice, with who made it and when, and links to the
 * ProcessStatus that processId names.
 */
using System;

namespace MideFen.DataAccess.AccountEntity
{
    public class ProcessLog
    {
        public int Id { get; set; }
        public string invoiceId { get; set; }
        public int processId { get; set; }
        public DateTime? createDate { get; set; }
        public string createBy { get; set; }
        public virtual ProcessStatus processStatus { get; set; }
    }
}
