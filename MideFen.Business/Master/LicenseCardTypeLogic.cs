/*
 * Reads license card types through a repository over one context, either passed in by the caller
 * or created by the parameterless constructor. The ID lookup and the plain list return entities,
 * while the sync overload turns rows into SyncLicenseCardType records chosen by a last-sync time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;

namespace MideFen.Business.Master
{
    public class LicenseCardTypeLogic
    {
        /// <summary>
        /// Every query runs on this context; passing one into the second constructor lets several
        /// logic classes share it.
        /// </summary>
        private MideFen.DataAccess.MyContext _context = null;

        public LicenseCardTypeLogic()
        {
            _context = new MideFen.DataAccess.MyContext();
        }

        public LicenseCardTypeLogic(MideFen.DataAccess.MyContext context)
        {
            this._context = context;
        }

        public LicenseCardType GetLicenseCardTypeByID(int licenseCardTypeId)
        {
            MideFen.DataAccess.Repository<LicenseCardType> repo = new MideFen.DataAccess.Repository<LicenseCardType>(_context);
            var rets = repo.GetQuery().Where(t => t.LicenseCardTypeId == licenseCardTypeId);
            // FirstOrDefault gives null when no type has the ID and, unlike SingleOrDefault, does
            // not throw if several rows share it.
            return rets.FirstOrDefault();
        }

        public List<LicenseCardType> GetLicenseCardTypes()
        {
            Repository<LicenseCardType> repo = new Repository<LicenseCardType>(_context);
            // Inactive types are dropped; a higher Sort comes first, so Sort 5 precedes Sort 1,
            // and equal Sort values fall back to name order.
            var res = repo.GetQuery().Where(t => t.IsActive == true)
                .OrderByDescending(o => o.Sort)
                .ThenBy(o => o.LicenseCardTypeName);

            return res.ToList();
        }

        /// <summary>
        /// With no sync time every active type is returned unsorted; with one, every type
        /// changed strictly after it is returned, inactive ones included, oldest change first.
        /// </summary>
        public List<SyncLicenseCardType> GetLicenseCardTypes(DateTime? lastSyncedDateTime)
        {
            Repository<LicenseCardType> repo = new Repository<LicenseCardType>(_context);

            // For example, with a last sync at 09:00, a type created at 10:00 and never updated is
            // returned, while one whose UpdateDate is exactly 09:00 is not, because the comparison
            // is strictly later.
            if (!lastSyncedDateTime.HasValue)
            {
                return repo.GetQuery().Where(t => t.IsActive == true)
                        .Select(t => new SyncLicenseCardType()
                        {
                            SyncLicenseCardTypeId = t.LicenseCardTypeId,
                            SyncLicenseCardTypeName = t.LicenseCardTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive
                        }).ToList();
            }
            else
            {
                // Types deactivated since the last sync are included, so the app is told
                // they became inactive.
                return repo.GetQuery().Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value)
                        .OrderBy(x => x.UpdateDate ?? x.CreateDate)
                        .Select(t => new SyncLicenseCardType()
                        {
                            SyncLicenseCardTypeId = t.LicenseCardTypeId,
                            SyncLicenseCardTypeName = t.LicenseCardTypeName,
                            Sort = t.Sort,
                            isActive = t.IsActive
                        }).ToList();
            }
        }
    }
}
