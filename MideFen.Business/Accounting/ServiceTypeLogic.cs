/*
 * Reads service types through a Repository over the single MyContext each instance holds, either
 * opened on Configurator.CrmAccountingConnection or handed in by the caller. Plain lookups keep
 * only active rows. The incremental sync also returns rows that were turned inactive. Sync results
 * carry a DefaultPercent that the query computes rather than reads from the row.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.AccountEntity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Accounting
{
    public class ServiceTypeLogic
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ServiceTypeLogic));

        private MyContext _context = null;

        public ServiceTypeLogic()
        {

            // The parameterless constructor opens its own context on the accounting connection;
            // the other constructor reuses a caller's context, so this class works through that
            // same context.
            _context = new MyContext(Configurator.CrmAccountingConnection);
        }

        public ServiceTypeLogic(MyContext context)
        {
            _context = context;
        }

        public List<ServiceType> GetServiceTypes()
        {
            Repository<ServiceType> repo = new Repository<ServiceType>(_context);
            // Sort ascending, ties broken by name, e.g. Sort 1 "B" comes before Sort 2 "A".
            var query = repo.GetQuery().Where(t => t.IsActive)
                       .OrderBy(o => o.Sort).ThenBy(o => o.ServiceTypeName);

            return query.ToList();
        }

        public List<SyncServiceType> GetAPIServiceTypes(DateTime? lastSyncedDateTime)
        {
            Repository<ServiceType> repo = new Repository<ServiceType>(_context);
            int serviceTypeCar = 2;
            // DefaultPercent rule: ServiceTypeId 2 always gets 4 whatever IsCalPercent says; any
            // other id gets 5 when IsCalPercent is true and 0 otherwise, e.g. id 7 with
            // IsCalPercent true gets 5.
            int serviceTypeCarDefaultPercent= 4;
            // The full load gives active rows in no set order. With a time, it gives rows whose
            // UpdateDate, or CreateDate if never updated, is later than that time, oldest change
            // first, whether active or not.
            if (lastSyncedDateTime == null)
                return repo.GetQuery().Where(t => t.IsActive == true)
                        .Select(t => new SyncServiceType
                        {
                            DefaultPercent = t.ServiceTypeId == serviceTypeCar ? serviceTypeCarDefaultPercent :( t.IsCalPercent ? 5 : 0 ),
                            IsActive = t.IsActive,
                            IsCalPercent = t.IsCalPercent,
                            ServiceTypeId = t.ServiceTypeId,
                            ServiceTypeName = t.ServiceTypeName,
                            Sort = t.Sort

                        }).ToList();
            else
                return repo.GetQuery()
                        .Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime).OrderBy(x => x.UpdateDate ?? x.CreateDate)
                        .Select(t => new SyncServiceType
                        {
                            DefaultPercent = t.ServiceTypeId == serviceTypeCar ? serviceTypeCarDefaultPercent : (t.IsCalPercent ? 5 : 0),
                            IsActive = t.IsActive,
                            IsCalPercent = t.IsCalPercent,
                            ServiceTypeId = t.ServiceTypeId,
                            ServiceTypeName = t.ServiceTypeName,
                            Sort = t.Sort
                        }).ToList();

        }

        public BaseResult<int> GetServiceTypePercentById(int serviceTypeId)
        {
            var result = new BaseResult<int>();
            Repository<ServiceType> repo = new Repository<ServiceType>(_context);

            // Takes the first active row with this id; if none matches, Result stays as the new
            // BaseResult set it.
            var serviceType = repo.GetQuery().Where(t => t.IsActive && t.ServiceTypeId == serviceTypeId).FirstOrDefault();

            if (serviceType != null)
                result.Result = serviceType.Sort;
            return result;
        }

    }
}
