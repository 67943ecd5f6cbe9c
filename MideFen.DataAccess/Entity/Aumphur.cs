/*
 * Entity holding a coded, named record with an optional post code, a province code, an active
 * flag, sort order and audit fields, plus its collection of related District entities.
 */
using System.Collections.Generic;
using System.Data.Entity.Spatial;

namespace MideFen.DataAccess.Entity
{
    public class Aumphur
    {
        public string aumphurCode { get; set; }
        public string aumphurName { get; set; }
        public int? postCode { get; set; }
        public string provinceCode { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
         public System.DateTime? createDate { get; set; }
        public System.DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        public virtual ICollection<District> District { get; set; }
    }
}
