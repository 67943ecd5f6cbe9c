/*
 * Holds invoice search filters, all strings including ProcessId, and a list model that pairs date
 * and customer filters with matching InvoiceGroup records.
 */
using MideFen.DataAccess.AccountEntity;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class InvoiceSearchModel
    {
        public string ProcessId { get; set; }
        public string TaskTypeId { get; set; }
        public string CustomerId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
    
    public class InvoiceGroupListModel
    {
        /// <summary>
        /// InvoiceGroups starts as an empty list, not null.
        /// </summary>
        public InvoiceGroupListModel()
        {
            InvoiceGroups = new List<InvoiceGroup>();
        }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string CustomerId { get; set; }
        public List<InvoiceGroup> InvoiceGroups { get; set; }
    }
}
