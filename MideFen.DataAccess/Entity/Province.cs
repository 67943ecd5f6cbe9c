/*
 * Holds a province with its name, region id, flags, sort order, audit fields and the Aumphur rows
 * under it; Na refers to a Province through naAccidentProvinceCode.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Province
    {
        public string provinceCode { get; set; }
        public string provinceName { get; set; }
        public int geoID { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        /// <summary>
        /// Virtual, so EF can lazy-load the Aumphur rows when proxies are enabled.
        /// </summary>
        public virtual ICollection<Aumphur> Aumphur { get; set; }
        public string ProvinceTitle { get; set; }
        public Nullable<Boolean> isAddress { get; set; }
        public Nullable<Boolean> isCarRegis { get; set; }
    }
}
