/*
 * Reads the accident type lookup for app sync through a repository built on the caller's context,
 * and maps each active row to a sync object. Nothing is saved, and the query runs in the database
 * only when ToList is called.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    public class AccidentTypeLogic
    {
        private MyContext _context = null;

        public AccidentTypeLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Feeds app sync. A null time gives all active rows; otherwise active rows created or
        /// updated after that time, oldest change first.
        /// </summary>
        public List<SyncAccidentType> GetAccidentTypes(DateTime? lastSyncedDateTime)
        {
            Repository<AccidentType> repo = new Repository<AccidentType>(_context);
            var query = repo.GetQuery().Where(t => t.IsActive);
            // Rows never updated fall back to CreateDate, so a new row still counts: a row with
            // UpdateDate null and CreateDate after the sync time is returned. Without a time, no
            // order is applied.
            if (lastSyncedDateTime != null)
                query = query.Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime).OrderBy(x => x.UpdateDate ?? x.CreateDate);

            return query.Select(t => new SyncAccidentType
                        {
                            SyncAccidentTypeId = t.AccidentTypeId,
                            SyncAccidentTypeName = t.AccidentTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive
                        }).ToList();
        }
    }
}
