/*
 * Holds one priced entry: a name, a rate, a service type and the group it belongs to.
 * PriceListConfig maps it, and PriceGroupConfig gathers entries by PriceGroupId.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.AccountEntity
{
    public class PriceList
    {
        public int PriceListId { get; set; }
        public string PriceListName { get; set; }
        public string PriceGroupId { get; set; }
        /// <summary>
        /// A non-nullable double, so EF treats the rate as required and an unset rate is saved as
        /// 0.
        /// </summary>
        public double PriceRate { get; set; }
        public int ServiceTypeId { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public string CreateBy { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string UpdateBy { get; set; }
        public virtual ServiceType ServiceType { get; set; }

    }
}
