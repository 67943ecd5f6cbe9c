/*
 * Looks up car models in the in-memory master list from ApplicationCache instead of querying the
 * database, so these methods never use the constructors' context. The two lookups each return one
 * active model, by id or by name. GetCarModels builds the list a client downloads: every active
 * model on a first sync, or only the rows changed after the client's last sync time.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public class CarModelLogic
    {
        private MyContext _context = null;

        public CarModelLogic()
        {
            _context = new MyContext();
        }

        public CarModelLogic(MyContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Only active models match. SingleOrDefault returns null when none match and throws if two
        /// active rows share the id.
        /// </summary>
        public CarModel GetCarModelById(string CarModelId)
        {
            var data = ApplicationCache.GetMaster<CarModel>();
            return data
                    .Where(t => t.isActive == true && t.carModelId == CarModelId)
                    .SingleOrDefault();
        }


        /// <summary>
        /// Spaces are removed from both sides before comparing, so "Corolla Altis" matches
        /// "CorollaAltis". Case still matters, the first match is returned, and name must not be
        /// null.
        /// </summary>
        public CarModel GetCarModelByName(string name)
        {
            var data = ApplicationCache.GetMaster<CarModel>();
            return data.Where(t => t.isActive == true && t.carModelName.Trim().Replace(" ",string.Empty) == name.Trim().Replace(" ", string.Empty)).FirstOrDefault();
        }

        public List<SyncCarModel> GetCarModels(DateTime? lastSyncedDateTime)
        {
            var data = ApplicationCache.GetMaster<CarModel>();

            if (!lastSyncedDateTime.HasValue)
            {
                return data
                       .Where(t => t.isActive == true)
                       .Select(t => new SyncCarModel
                       {
                           CarModelId = t.carModelId,
                           CarModelName = t.carModelName,
                           CarBrandId = t.CarBrand.carBrandId,
                           Sort = t.sort,
                           isActive = t.isActive
                       })
                       .ToList();
            }
            else
            {
                // A row's change time is updateDate, or createDate if it was never updated. The
                // test is strictly greater, so a row stamped exactly at lastSyncedDateTime is not
                // sent again. Inactive rows are included here with their isActive value, oldest
                // change first.
                return data
                      .Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value)
                      .OrderBy(x => x.updateDate ?? x.createDate)
                      .Select(t => new SyncCarModel
                      {
                          CarModelId = t.carModelId,
                          CarModelName = t.carModelName,
                          CarBrandId = t.CarBrand.carBrandId,
                          Sort = t.sort,
                          isActive = t.isActive
                      })
                      .ToList();
            }

        }


    }
}
