/*
 * Holds a company type lookup row: an integer key, a name, a sort order, a nullable active flag
 * and audit fields.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class CompanyType
    {
        public int comTypeId { get; set; }
        public string comTypeName { get; set; }
        public int sort { get; set; }
        /// <summary>
        /// Nullable here, unlike the bool flags on the other lookups, so a row can leave it unset.
        /// </summary>
        public bool? isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
