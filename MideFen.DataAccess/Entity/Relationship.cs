using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Driver relationship lookup referenced by CarInfo and CarParty through CarDriverRelationCode.
    /// </summary>
    public class Relationship
    {
        public int RelCode { get; set; }
        public string RelNameEn { get; set; }
        public string RelNameTh { get; set; }
        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
    }
}
