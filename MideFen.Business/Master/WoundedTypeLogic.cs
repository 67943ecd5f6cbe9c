/*
 * Serves wounded-type master rows from the list ApplicationCache.GetMaster returns rather than by
 * querying through the context. The list methods keep active rows, highest Sort first and then by
 * name, and one of them is narrowed to a single TypeUse. The sync method maps rows to
 * SyncWoundedType for a full or incremental load.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Business.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideFen.Business.Master
{
    public class WoundedTypeLogic
    {
        private MyContext _context = null;

        /// <summary>
        /// Either constructor only sets _context; the parameterless one uses MyContext's default
        /// constructor.
        /// </summary>
        public WoundedTypeLogic()
        {
            _context = new MyContext();
        }

        public WoundedTypeLogic(MyContext context)
        {
            _context = context;
        }

        public List<WoundedType> GetWoundedTypes()
        {
            var lst = ApplicationCache.GetMaster<WoundedType>();

            // Descending Sort: a row with Sort 5 comes before one with Sort 3, and rows with equal
            // Sort fall back to name order.
            var query = lst.Where(t => t.IsActive)
                        .OrderByDescending(o => o.Sort).ThenBy(o => o.WoundedTypeName);

            return query.ToList();
        }

        public List<WoundedType> GetWoundedTypes(int type_use)
        {
            var lst = ApplicationCache.GetMaster<WoundedType>();

            // TypeUse is nullable, so rows with no TypeUse never match any type_use.
            var query = lst.Where(t => t.IsActive == true && t.TypeUse == type_use)
                .OrderByDescending(o => o.Sort).ThenBy(o => o.WoundedTypeName);

            return query.ToList();
        }


        /// <summary>
        /// Sync from the cache. A null time gives all active rows. Otherwise it gives every row
        /// changed after that time, oldest first, where the change time is UpdateDate or else
        /// CreateDate. Rows made inactive are returned with isActive false. A null TypeUse is sent as 0.
        /// </summary>
        public List<SyncWoundedType> GetWoundedTypes(DateTime? lastSyncedDateTime)
        {
            // Each call filters whatever list the cache returns at that moment, so results follow
            // the cache's contents.
            var lst = ApplicationCache.GetMaster<WoundedType>();

            // Unlike the two list methods, the full load applies no ordering.
            if (lastSyncedDateTime == null)
                return lst.Where(t => t.IsActive)
                        .Select(t => new SyncWoundedType
                        {
                            SyncWoundedTypeId = t.WoundedTypeId,
                            SyncWoundedTypeName = t.WoundedTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive,
                            TypeUse = t.TypeUse ?? 0
                        }).ToList();
            else
                return lst
                        .Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime)
                        .OrderBy(x => x.UpdateDate ?? x.CreateDate)
                        .Select(t => new SyncWoundedType
                        {
                            SyncWoundedTypeId = t.WoundedTypeId,
                            SyncWoundedTypeName = t.WoundedTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive,
                            TypeUse = t.TypeUse ?? 0
                        }).ToList();

        }
    }
}
