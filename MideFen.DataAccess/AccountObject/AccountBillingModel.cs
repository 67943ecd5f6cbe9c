/*
 * Groups a customer id and string start and end dates with an eBilling list, which starts null
 * until assigned.
 */
using MideFen.DataAccess.AccountEntity;
using System.Collections.Generic;

namespace MideFen.DataAccess.AccountObject
{
    public class AccountBillingModel
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string CustomerId { get; set; }
        public List<eBilling> Billings { get; set; }
    }
}
