/*
 * Serves car types and car capacities from ApplicationCache master lists, shaped as sync records
 * for clients. Each sync method has two modes keyed on lastSyncedDateTime. Null returns every
 * active row. A value returns only rows whose update date, or create date if never updated, is
 * later than it, oldest change first, with inactive rows included. GetCapacity looks up one active
 * capacity by its code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using MideFen.DataAccess.Object;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public class CarTypeLogic
    {
        private MyContext _context = null;

        public CarTypeLogic()
        {
            _context = new MyContext();
        }

        public CarTypeLogic(MyContext context)
        {
            _context = context;
        }

        #region sync

        /// <summary>
        /// Logo is the stored file name with Configurator.PathImage in front. A null logo leaves
        /// just the prefix, since string concatenation treats null as empty.
        /// </summary>
        public List<SyncCarType> GetCarTypes(DateTime? lastSyncedDateTime)
        {
            var data = ApplicationCache.GetMaster<CarType>();

            if (!lastSyncedDateTime.HasValue)
            {
                return data
                     .Where(t => t.isActive == true)
                     .Select(t => new SyncCarType
                     {
                         CarTypeID = t.carTypeID,
                         CarTypeName = t.carTypeName,
                         Sort = t.sort,
                         isActive = t.isActive,
                         Logo = Configurator.PathImage + t.logo
                     })
                     .ToList();
            }
            else
            {
                // The comparison is strictly greater, so a row changed exactly at
                // lastSyncedDateTime is not sent a second time.
                return data
                       .Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value)
                       .OrderBy(x => x.updateDate ?? x.createDate)
                       .Select(t => new SyncCarType
                       {
                           CarTypeID = t.carTypeID,
                           CarTypeName = t.carTypeName,
                           Sort = t.sort,
                           isActive = t.isActive,
                           Logo = Configurator.PathImage + t.logo
                       })
                       .ToList();
            }
        }


        #endregion
        /// <summary>
        /// Only rows with IsActive true match. If several active rows share the code, the first in
        /// cache order is returned; null is returned when none match.
        /// </summary>
        public CarCapacities GetCapacity(int id)
        {
            var data = ApplicationCache.GetMaster<CarCapacities>();
            return data.Where(t => t.IsActive == true && t.CapacityCode == id).FirstOrDefault();
        }

        #region sync2
        public List<SyncCarCapacity> GetCarCapacities(DateTime? lastSyncedDateTime)
        {
            var data = ApplicationCache.GetMaster<CarCapacities>();


            if (!lastSyncedDateTime.HasValue)
            {
                // IsActive.Value cannot throw here because the filter keeps only rows whose
                // IsActive is true. A null Sort is sent as 99.
                return data
                    .Where(t => t.IsActive == true)
                    .Select(t => new SyncCarCapacity
                    {
                        CapacityCode = t.CapacityCode,
                        CapacityName  = t.CapacityName,
                        CapacitySubCode = t.CapacitySubCode,
                        isActive=t.IsActive.Value,
                        Sort= t.Sort.HasValue ? t.Sort.Value : 99
                    })
                    .ToList();
            }
            else
            {
                // Unlike the full sync, this branch does not filter IsActive, so a changed row
                // with a null IsActive is sent as inactive.
                return data
                    .Where(x => (x.UpdateDate ?? x.CreateDate) > lastSyncedDateTime.Value)
                    .OrderBy(x => x.UpdateDate ?? x.CreateDate)
                     .Select(t => new SyncCarCapacity
                     {
                         CapacityCode = t.CapacityCode,
                         CapacityName = t.CapacityName,
                         CapacitySubCode = t.CapacitySubCode,
                         isActive = t.IsActive == true,
                         Sort = t.Sort.HasValue ? t.Sort.Value : 99
                     })
                     .ToList();
            }

        }
        #endregion

    }
}
