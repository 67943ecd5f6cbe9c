using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Reads the accident-type master list straight from the database.
    /// </summary>
    public class WoundedAccidentTypeLogic
    {
        private MyContext _context = null;

        /// <summary>
        /// Creates its own context. The other constructor shares the caller's context instead.
        /// </summary>
        public WoundedAccidentTypeLogic()
        {
            _context = new MyContext();
        }

        public WoundedAccidentTypeLogic(MyContext context)
        {
            _context = context;
        }

        public List<WoundedAccidentType> GetWoundedAccidentTypes()
        {
            Repository<WoundedAccidentType> repo = new Repository<WoundedAccidentType>(_context);
            // Only active rows, higher Sort first, with ties broken by name.
            var query = repo.GetQuery().Where(t => t.IsActive)
                        .OrderByDescending(o => o.Sort).ThenBy(o => o.WoundedAccidentTypeName);

            return query.ToList();
        }

        /// <summary>
        /// Feeds app sync. A null time means a first full load; otherwise only rows created or
        /// updated after that time are returned.
        /// </summary>
        public List<SyncWoundedAccidentType> GetWoundedAccidentTypes(DateTime? lastSyncedDateTime)
        {
            Repository<WoundedAccidentType> repo = new Repository<WoundedAccidentType>(_context);
            // The full load returns active rows unordered. With a time, a row's change time is
            // UpdateDate, or CreateDate if it was never updated. Rows come oldest change first, so
            // the last item holds the newest change time. A row made inactive since the last sync
            // is returned with isActive false.
            if (lastSyncedDateTime == null)
                return repo.GetQuery().Where(t => t.IsActive == true)
                        .Select(t => new SyncWoundedAccidentType
                        {
                            SyncWoundedAccidentTypeId = t.WoundedAccidentTypeId,
                            SyncWoundedAccidentTypeName = t.WoundedAccidentTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive
                        }).ToList();
            else
                return repo.GetQuery()
                        .Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime).OrderBy(x => x.UpdateDate ?? x.CreateDate)
                        .Select(t => new SyncWoundedAccidentType
                        {
                            SyncWoundedAccidentTypeId = t.WoundedAccidentTypeId,
                            SyncWoundedAccidentTypeName = t.WoundedAccidentTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive
                        }).ToList();

        }
    }
}
