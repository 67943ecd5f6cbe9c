using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// A named set of insurer rates, chosen per insurer through Insurer.InsurerRateGroupId.
    /// </summary>
    public class InsurerRateGroup
    {
        public int InsurerRateGroupId { get; set; }
        public string InsurerRateGroupName { get; set; }
        public string InsurerRateGroupDesc { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public bool? IsActive { get; set; }
        public int? Sort { get; set; }

        /// <summary>
        /// A single rate despite the plural name: InsurerRateGroupConfig maps it one-to-zero-or-one.
        /// </summary>
        public virtual InsurerRate InsurerRates { get; set; }
    }
}
