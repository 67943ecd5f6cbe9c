/*
 * Serves lookup lists of geography, province, Aumphur and District records. Most lists come from
 * ApplicationCache master lists, filtered and then ordered by descending sort value, with ties
 * broken by a Thai-culture name comparison. Some methods query the database through Repository
 * instead. getGeography, GetAumphurByName and GetDistrictByName use the context held by the
 * instance, while the province-by-code, by-name and by-number lookups each open their own
 * MyContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.OleDb;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
   public class RegionLogic
    {

         private MyContext _context = null;






         public RegionLogic()
        {
            _context = new MyContext();
        }

         public RegionLogic(MyContext context)
        {
            _context = context;

        }


        public List<MideFen.DataAccess.Entity.Geography> getGeography()
        {
            var geographyRepo = new Repository<Geography>(_context);
            // Reads from the database on every call through the instance's context, not from the
            // cache.
            return geographyRepo.GetQuery().Where(t => t.isActive == true).ToList();
        }

        //-- จังหวัด

        public List<MideFen.DataAccess.Entity.Province> getAllProvice()
        {
            // Returns the cached province list as the cache gives it, inactive rows included.
            return ApplicationCache.GetMaster<MideFen.DataAccess.Entity.Province>();
        }

        public List<MideFen.DataAccess.Entity.Province> getProvice(int geoID = 0)
        {
            List<Province> provice = getAllProvice();
            // A geoID of 0 means no region filter.
            if (geoID != 0)
            {
                provice = provice.Where(t => t.geoID == geoID).ToList() ?? null;

            }
            // Keeps active provinces flagged for addresses. A province with sort 2 comes before
            // one with sort 1, and provinces sharing a sort value are ordered by Thai-culture
            // name.
            provice = provice

               .Where(t => t.isActive == true && t.isAddress == true)
               .OrderByDescending(s => s.sort)
               .ThenBy(s => s.provinceName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).ToList() ?? null;

            return provice;
        }
        public List<MideFen.DataAccess.Entity.Province> GetProviceCarRegis()
        {
            List<Province> provice = getAllProvice();
            // This uses the same ordering as getProvice, but filters on the car-registration flag
            // and ignores region.
            provice = provice

               .Where(t => t.isActive == true && t.isCarRegis == true)
               .OrderByDescending(s => s.sort)
               .ThenBy(s => s.provinceName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).ToList() ?? null;
            return provice;
        }
        public Province GetProvinceByCode(string ProvinceCode)
        {
            // This local context hides the instance field, so the query runs on a fresh context.
            MyContext _context = new MyContext();
            Repository<Province> repo = new Repository<Province>(_context);
            // The lookup has no isActive filter. It returns null when nothing matches, and
            // SingleOrDefault throws InvalidOperationException if two rows share the code.
            return repo.GetQuery().Where(t => t.provinceCode == ProvinceCode).SingleOrDefault();
        }
        public Province GetProvinceByName(string ProvinceName)
        {
            MyContext _context = new MyContext();
            Repository<Province> repo = new Repository<Province>(_context);
            // This is an exact, untrimmed name match with the same single-row rule as
            // GetProvinceByCode.
            return repo.GetQuery().Where(t => t.provinceName == ProvinceName).SingleOrDefault();
        }



        public List<MideFen.DataAccess.Entity.Province> provinceID( int provinceID=0)
        {
            MyContext _context = new MyContext();
            Repository<Province> repo = new Repository<Province>(_context);
            List<MideFen.DataAccess.Entity.Province> province = new List<Province>();
            if (provinceID != 0)
            {
                // The number is turned into text, so 10 matches the code "10" but not "010".
                province = repo.GetQuery().Where(t => t.provinceCode == provinceID.ToString()).ToList();
            }
            else
            {
                // An argument of 0 returns every province row from the database, inactive ones
                // included.
                province = repo.GetQuery().ToList();
            }
            return province;
        }





        //--อำเภอ
        public MideFen.DataAccess.Entity.Aumphur GetAumphurByName(string name)
        {
            var _repo = new Repository<Aumphur>(_context);
            // Both names are lowercased before comparing, so the match ignores case, and the first
            // match is returned.
            return _repo.GetQuery().Where(t => t.aumphurName.ToLower() == name.ToLower()).FirstOrDefault();

            
        }

       public   List<MideFen.DataAccess.Entity.Aumphur> getAumphur(string proviceID,bool isActive){
           List<Aumphur> autophur = ApplicationCache.GetMaster<Aumphur>();
          

               // The isActive filter matches the flag exactly, so passing false returns only
               // inactive Aumphur rows of that province.
               autophur = autophur.Where(t =>  t.provinceCode == proviceID  && t.isActive ==isActive )
               .OrderByDescending(o => o.sort)
               .ThenBy(o => o.aumphurName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).ToList() ?? autophur;
           

            return autophur;
        }


        public List<MideFen.DataAccess.Entity.Aumphur> getAumphur(string proviceID=null)
        {
               List<Aumphur> autophur = ApplicationCache.GetMaster<Aumphur>();
            // A null code returns the whole cached list, unsorted and unfiltered by activity. Any
            // non-null code, the empty string included, filters by province with no isActive
            // filter.
            if (proviceID != null)
            {
                autophur = autophur.Where(t => t.provinceCode == proviceID)
                .OrderByDescending(s => s.sort)
                .ThenBy(s => s.aumphurName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).ToList() ?? null;
            }
            else if (proviceID == "")
            {
                autophur = autophur.ToList() ?? null;
            }

            return autophur;
        }

      

        //-- ตำบล

        public List<MideFen.DataAccess.Entity.District> getDistrict(string aumphurID, bool isActive)
        {
            List<MideFen.DataAccess.Entity.District> district = new List<District>();
             try
            {
                district = ApplicationCache.GetMaster<District>();
                // The isActive filter matches exactly, as in getAumphur. The result is ordered by
                // descending sort value, then by Thai-culture District name.
                district = district.Where(t => t.ampurID == aumphurID && t.isActive == isActive)
                .OrderByDescending(o => o.sort)
                .ThenBy(o => o.districtName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).ToList() ?? null;
             }
            catch (Exception ex)
           {
                throw ex;
           }

            return district;
        }


        public List<MideFen.DataAccess.Entity.District> getDistrict(string aumphurID=null)
        {
            List<MideFen.DataAccess.Entity.District> district = null;
            try
            {
                district = ApplicationCache.GetMaster<District>();
                // A null aumphurID returns the cached list as is. A non-null value, the empty
                // string included, filters by ampurID with no isActive filter.
                if (aumphurID != null)
                {
                    district = district.Where(t => t.ampurID == aumphurID)
                     .OrderByDescending(s => s.sort)
                     .ThenBy(s => s.districtName, StringComparer.Create(new System.Globalization.CultureInfo("th-TH"), false)).ToList() ?? null;
                }
                else if (aumphurID == "")
                {
                    district = district.ToList() ?? null;
                }
                else return district;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return district;
        }



        public MideFen.DataAccess.Entity.District GetDistrictByName(string name)
        {
            var repo = new Repository<District>(_context);
            // This is an exact name match through the instance's context, returning the first row
            // found or null.
            return repo.GetQuery().Where(t => t.districtName == name).FirstOrDefault();
        }
    }
}
