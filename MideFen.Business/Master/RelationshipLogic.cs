/*
 * Turns the cached relationship master list into sync records for clients. It returns either the
 * full list of active entries or only the entries changed since a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Business.Utility;
using MideFen.Library.Datatables;

namespace MideFen.Business.Master
{
    public class RelationshipLogic
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(RelationshipLogic));

        MyContext _context = null;

        public RelationshipLogic()
        {
            this._context = new MyContext();
        }

        public RelationshipLogic(MyContext context)
        {
            this._context = context;
        }

        public List<SyncRelationship> GetRelationShips(DateTime? lastSyncedDateTime)
        {
            List<Relationship> localRelationships = ApplicationCache.GetMaster<Relationship>();

            List<Relationship> relationships = null;

            if (!lastSyncedDateTime.HasValue)
            {
                // With no sync time, only active entries are returned, in cache order.
                relationships = localRelationships.Where(t => t.IsActive == true).ToList();
            }
            else
            {
                // With a sync time, inactive entries are included too, so the returned isActive
                // flag carries deactivations. UpdateDate falls back to CreateDate, and the
                // comparison is strict. A row with both dates null is excluded, because a lifted
                // comparison with null is false.
                relationships = localRelationships.Where(x =>
                   (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value
                ).OrderBy(x => x.UpdateDate ?? x.CreateDate).ToList();
            }

            return relationships != null ? relationships.Select(t => new SyncRelationship
            {
                RelationshipCode = t.RelCode.ToString(),
                RelationshipName = t.RelNameTh,
                Sort = t.Sort,
                isActive = t.IsActive
            }).ToList() : null;

        }


    }
}
