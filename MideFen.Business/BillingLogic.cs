/*
 * Reads and updates the billing state of insurer-owned bike transactions. GetBillingByComIdInsId
 * builds a filtered, sorted query of a company's transactions with Status 200, and
 * AddBillingByTaskId stamps transactions as billed, which takes them out of the former's unbilled
 * filter.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace MideFen.Business
{
    public class BillingLogic
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(BikeTransactionLogic));
        private MyContext _context = null;
        public BillingLogic()
        {
            _context = new MyContext();
        }
        public BillingLogic(MyContext context)
        {
            _context = context;
        }

        public List<BikeTransaction> GetBillingByComIdInsId(Guid comId,string insId,bool isBilling =false,string startDate = "", string endDate = "", SortingCriteria sorting = null)
        {
            // Without criteria the newest billing dates come first.
            if (sorting == null)
            {
                sorting = new SortingCriteria
                {
                    new SortBy{ Name = "BillingDate", Direction = SortDirection.Descending}
                };
            }
            var repo = new Repository<BikeTransaction>(_context);
            var query = repo.GetQuery().Where(t => t.Task.assignAcc.com_id == comId && t.Status == 200 && t.TransactionOwner == BikeTransactionLogic.TransactionOwnerInsurer);
            if (!string.IsNullOrEmpty(insId))
            {
                query = query.Where(t => t.Task.insId == insId);
            }
            if (isBilling)
            {
                // isBilling narrows to transactions not yet billed, meaning BillingStatus null or
                // 0; AddBillingByTaskId sets it to 1.
                query = query.Where(t =>  !t.BillingStatus.HasValue || t.BillingStatus.Value == 0);
            }
            // The date filter applies only when both dates are given; either one alone is ignored.
            if (!string.IsNullOrEmpty(startDate)&&!string.IsNullOrEmpty(endDate))
            {
                var sDate = DateTime.ParseExact(startDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                // Both dates must be dd/MM/yyyy or ParseExact throws a FormatException; the end
                // date is moved to 23:59 of that day so entries made on that day up to that minute
                // are included.
                var eDate = DateTime.ParseExact(endDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                query = query.Where(t => t.BillingDate>= sDate && t.BillingDate <= eDate);
            }
            query = query.OrderBy(sorting);

            return query.ToList();
        }
        public bool AddBillingByTaskId(string[] taskId,MideFen.DataAccess.Object.Authentication auth)
        {
            var repo = new Repository<BikeTransaction>(_context);

            var updateBy = auth.first_name + " " + auth.last_name;

            // Task IDs with no insurer-owned transaction are skipped without notice; the method
            // returns true whatever matched.
            var results = repo.GetQuery().Where(t => taskId.Contains(t.TaskID) && t.TransactionOwner == BikeTransactionLogic.TransactionOwnerInsurer).ToList();
            foreach (var r in results)
            {
                // Every matched transaction gets the same billing stamp and the caller's full
                // name.
                r.BillingDate = DateTime.Now;
                r.BillingStatus = 1;
                r.UpdateDate = DateTime.Now;
                r.BillingUpdateBy = updateBy;
            }

            repo.SaveChanges();

            return true;
        }

    }
}
