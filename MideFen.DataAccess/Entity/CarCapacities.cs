using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Car capacity lookup referenced by CarInfo and CarParty through CarCapacityCode.
    /// </summary>
    public class CarCapacities
    {
        public int CapacityCode { get; set; }
        public string CapacitySubCode { get; set; }
        public string CapacityName { get; set; }
        public bool? IsActive { get; set; }
        public int? Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
    }
}
