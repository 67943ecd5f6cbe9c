/*
 * Looks up provinces, Aumphur and District records from the in-memory ApplicationCache master
 * lists by code, by name or by a free-text address, and builds province sync rows for clients.
 * Each method reads the cache on its own and keeps only active rows, except the change-based
 * branch of GetProvinces, which returns inactive rows too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public class ProvinceLogic
    {
        private MyContext _context = null;
     
        public ProvinceLogic()
        {
            _context = new MyContext();
        }

        public ProvinceLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// A null time returns every active province in cache order. Otherwise it returns every
        /// row created or updated strictly after that time, inactive ones included, oldest change
        /// first, so a client can resume from the last row it received.
        /// </summary>
        public List<SyncProvince> GetProvinces(DateTime? lastSyncedDateTime)
        {
            // A row that was never updated is compared on its createDate. For example, with a last
            // sync of 09:00, a row created at 10:00 and never updated is returned, while a row
            // created at 07:00 and updated at 08:00 is not.
            var provinces = ApplicationCache.GetMaster<Province>();
            // Both branches build the same SyncProvince shape, and a null isAddress or isCarRegis
            // flag becomes false.
            if (!lastSyncedDateTime.HasValue)
                // เอาข้อมูลจังหวัดมาไม่จำกัดเวลา 
                return provinces.Where(t => t.isActive == true)
                    .Select(t => new SyncProvince
                    {
                        ProvinceCode = t.provinceCode,
                        ProvinceName = t.provinceName,
                        GeoID = t.geoID,
                        Sort = t.sort,
                        isActive = t.isActive,
                        isAddress = t.isAddress != null ? t.isAddress.Value : false,
                        isCarRegis = t.isCarRegis != null ? t.isCarRegis.Value : false
                    }).ToList();
            else
                return provinces.Where(x => (x.updateDate ?? x.createDate) > lastSyncedDateTime.Value).OrderBy(x => (x.updateDate ?? x.createDate))
                    .Select(t => new SyncProvince
                    {
                        ProvinceCode = t.provinceCode,
                        ProvinceName = t.provinceName,
                        GeoID = t.geoID,
                        Sort = t.sort,
                        isActive = t.isActive,
                        isAddress = t.isAddress != null ? t.isAddress.Value : false,
                        isCarRegis = t.isCarRegis != null ? t.isCarRegis.Value : false
                    }).ToList();

        }

        //===Mobile
        public Province GetProvincesByAddress(string strAddress)
        {

            var provinces = ApplicationCache.GetMaster<Province>();

            // A null or empty address returns an empty Province rather than null. A non-empty
            // address with no matching province returns null.
            if (!string.IsNullOrEmpty(strAddress))
            {
                // A province matches when its name appears anywhere inside the address text. When
                // several names appear, the one that sorts first by the default string ordering
                // wins.
                return provinces.Where(t => t.isActive == true && strAddress.Contains(t.provinceName)).OrderBy(t => t.provinceName).FirstOrDefault();
            }
            else return new Province();



        }
        public Province GetProvinceById(string id)
        {
            var provinces = ApplicationCache.GetMaster<Province>();
            // The code must match exactly. An unknown or inactive code gives null.
            return provinces.Where(t => t.isActive == true && t.provinceCode == id).FirstOrDefault();
        }
        public Province GetProvinceByName(string name)
        {
            var provinces = ApplicationCache.GetMaster<Province>();
            // Both sides are trimmed and have every space removed before an exact, case-sensitive
            // comparison, so "A B" matches "AB". The name must not be null.
            return provinces.Where(t => t.isActive == true && t.provinceName.Trim().Replace(" ", string.Empty) == name.Trim().Replace(" ", string.Empty)).FirstOrDefault();
        }
        public Aumphur GetAmphurById(string id)
        {
            var amphur = ApplicationCache.GetMaster<Aumphur>();
            // The code must match exactly, and only active rows count; otherwise the result is
            // null.
            return amphur.Where(t => t.isActive == true && t.aumphurCode == id).FirstOrDefault();
        }
        public District GetDistrictById(string id)
        {
            var district = ApplicationCache.GetMaster<District>();
            // The code must match exactly, and only active rows count; otherwise the result is
            // null.
            return district.Where(t => t.isActive == true && t.districtCode == id).FirstOrDefault();
        }
        public Aumphur GetAmphurByName(string name)
        {
            var amphur = ApplicationCache.GetMaster<Aumphur>();
            // This uses the same space-stripping comparison as GetProvinceByName, applied to
            // Aumphur names.
            return amphur.Where(t => t.isActive == true && t.aumphurName.Trim().Replace(" ", string.Empty) == name.Trim().Replace(" ", string.Empty)).FirstOrDefault();
        }
        public District GetDistrictByName(string name)
        {
            var district = ApplicationCache.GetMaster<District>();
            // This uses the same space-stripping comparison as GetProvinceByName, applied to
            // District names.
            return district.Where(t => t.isActive == true && t.districtName.Trim().Replace(" ", string.Empty) == name.Trim().Replace(" ", string.Empty)).FirstOrDefault();
        }

    }



}
