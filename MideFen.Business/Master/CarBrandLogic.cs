/*
 * Serves car brand master data from the in-memory cache returned by ApplicationCache.GetMaster,
 * not from the context. It offers a lookup by id, a lookup by name that ignores spaces, and a sync
 * list of brands. The sync list holds every active brand when no previous sync time is given, and
 * otherwise holds only brands changed after that time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using MideFen.Business.Utility;
using MideFen.DataAccess.Object;

namespace MideFen.Business.Master
{
    public class CarBrandLogic
    {
        /*Declaration*/
        private MyContext _context = null;
        /*Constructure*/

        public CarBrandLogic()
        {
            _context = new MyContext();
        }

        public CarBrandLogic(MyContext context)
        {
            _context = context;
        }

        public CarBrand GetCarBrandById(string CarBrandId)
        {
            var cachedData = ApplicationCache.GetMaster<CarBrand>();

            // Returns null when no active brand has the id, and throws InvalidOperationException
            // if more than one active brand shares it.
            return cachedData.Where(t => t.isActive && t.carBrandId == CarBrandId).SingleOrDefault();
           
        }

        public CarBrand GetCarBrandByName(string name)
        {
            var cachedData = ApplicationCache.GetMaster<CarBrand>();

            // Names are compared after trimming and removing every space, so "Land Rover" matches
            // "LandRover". The comparison is case-sensitive, the first match wins, and a null name
            // throws.
            return cachedData.Where(t => t.isActive && t.carBrandName.Trim().Replace(" ", string.Empty) == name.Trim().Replace(" ", string.Empty)).FirstOrDefault();
        }

        public List<SyncCarBrand> GetCarBrands(DateTime? lastSyncedDateTime)
        {
            var cachedData = ApplicationCache.GetMaster<CarBrand>();
                
            // A null time means a full sync of active brands.
            if (!lastSyncedDateTime.HasValue)
            {
                return cachedData.Where(t => t.isActive)
                                 .Select(t => new SyncCarBrand()
                                 {
                                     CarBrandId = t.carBrandId,
                                     CarBrandName = t.carBrandName,
                                     Sort = t.sort,
                                     isActive = t.isActive,
                                     Logo = Configurator.PathImage + t.logo,
                                 })
                                 .ToList();
            }
            else
            {
                // A brand's change time is updateDate, or createDate when it was never updated.
                // Only brands changed strictly after the last sync are kept, oldest change first.
                // Inactive brands are not filtered out here, so deactivated ones come back with
                // isActive false.
                return cachedData.Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value)
                                    .OrderBy(x => (x.updateDate ?? x.createDate))
                                    .Select(t => new SyncCarBrand()
                                    {
                                        CarBrandId = t.carBrandId,
                                        CarBrandName = t.carBrandName,
                                        Sort = t.sort,
                                        isActive = t.isActive,
                                        Logo = Configurator.PathImage + t.logo,
                                    })
                                    .ToList();
            }
         }//GetCarBrands
    }
}
