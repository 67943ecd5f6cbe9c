/*
 * Holds one comment row on an invoice, with an active flag, audit fields and an account key.
 * InvoiceCommentConfig maps it to its table, and InvoiceConfig links its InvoiceId to the invoice.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class InvoiceComment
    {

        public int CommentId { get; set; }
        public string InvoiceId { get; set; }
        public string CommentDesc { get; set; }
        public bool IsActive { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// Nullable here, but InvoiceCommentConfig marks Account as required through this key.
        /// </summary>
        public Nullable<Guid> AccId { get; set; }
        public virtual eAccountProfile Account { get; set; }
       
    }
}
