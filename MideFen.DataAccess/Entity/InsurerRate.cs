/*
 * Entity for one insurer rate row: a nullable price, tied to a rate group and to a province and
 * amphur pair, with navigations to that province and amphur.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// The insurer's price for one province and amphur within a rate group.
    /// </summary>
    public class InsurerRate
    {
        public int InsurerRateId { get; set; }
        public double? InsurerRatePrice { get; set; }
        public int InsurerRateGroupId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public bool? IsActive { get; set; }
        public string ProvinceCode { get; set; }
        public string AmphurCode { get; set; }

        /// <summary>
        /// Being virtual lets EF6 proxies load these on first access when lazy loading is on;
        /// otherwise they stay null unless included in the query.
        /// </summary>
        public virtual Province Province { get; set; }
        public virtual Aumphur Amphur { get; set; }
    }
}
