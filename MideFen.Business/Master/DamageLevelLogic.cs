/*
 * Serves damage levels from the ApplicationCache master list: a lookup by code, a sync list for
 * clients, and a plain list of active levels. The sync overload's full mode sends every level,
 * active or not, ordered by Sort descending, then by code. Its incremental mode sends rows changed
 * after the client's last sync, oldest first. The parameterless overload returns only active
 * levels, ordered by code.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Transactions;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public class DamageLevelLogic
    {
        private MyContext _context = null;

        public DamageLevelLogic()
        {
            _context = new MyContext();
        }

        public DamageLevelLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// No isActive filter applies, so an inactive level is still returned. SingleOrDefault
        /// gives null when the code is absent and throws if two rows share it.
        /// </summary>
        public DamageLevel GetDamageLevelById(string DamageLevelCode)
        {
            var data = ApplicationCache.GetMaster<DamageLevel>();
            return data
                    .Where(t => t.DamageLevelCode == DamageLevelCode)
                    .SingleOrDefault();
        }


        #region sync 

        public List<SyncDamageLevel> GetDamageLevel(DateTime? lastSyncedDateTime)
        {
            var data = ApplicationCache.GetMaster<DamageLevel>();

            if (!lastSyncedDateTime.HasValue)
            {
                return data
                    .Select(t => new SyncDamageLevel
                    {
                        DamageLevelCode = t.DamageLevelCode,
                        DamageLevelDescription = t.DamageLevelDescription,
                        Sort = t.Sort,
                        isActive = t.IsActive
                    })
                    .OrderByDescending(s=> s.Sort)
                    .ThenBy(s=>s.DamageLevelCode)
                    .ToList();
            }
            else
            {
                // A row counts as changed by UpdateDate, or by CreateDate when never updated, and
                // that time must be strictly later than lastSyncedDateTime.
                return data
                    .Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value)
                    .OrderBy(x => x.UpdateDate ?? x.CreateDate)
                    .Select(t => new SyncDamageLevel
                    {
                        DamageLevelCode = t.DamageLevelCode,
                        DamageLevelDescription = t.DamageLevelDescription,
                        Sort = t.Sort,
                        isActive = t.IsActive
                    })
                    .ToList();
            }
        }


        #endregion
        /// <summary>
        /// A call with no argument picks this overload rather than GetDamageLevel(DateTime?).
        /// Callers then get only active levels, sorted by code rather than by Sort.
        /// </summary>
        public List<SyncDamageLevel> GetDamageLevel()
        {
            var data = ApplicationCache.GetMaster<DamageLevel>();

            return   data.Where(x => x.IsActive == true).OrderBy(x => x.DamageLevelCode)
                   .Select(t => new SyncDamageLevel
                   {
                       DamageLevelCode = t.DamageLevelCode,
                       DamageLevelDescription = t.DamageLevelDescription,
                       Sort = t.Sort,
                       isActive = t.IsActive
                   })
                   .ToList();
        }
    }
}
