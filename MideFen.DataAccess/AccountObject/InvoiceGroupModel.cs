/*
 * Bundles one invoice group with two invoice lists; the constructor creates an empty InvoiceGroup,
 * but both lists start null.
 */
using MideFen.DataAccess.AccountEntity;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class InvoiceGroupModel
    {
        public InvoiceGroupModel()
        {
            InvoiceGroup = new InvoiceGroup();
        }
        public InvoiceGroup InvoiceGroup { get; set; }
        public List<Invoice> InvoiceApprove { get; set; }
        public List<Invoice> InvoiceInGroup { get; set; }
    }
}
