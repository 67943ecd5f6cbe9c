/*
 * Holds one named price group with an active flag, audit fields and its price list rows.
 * PriceGroupConfig maps it and fills priceList from each PriceList row's PriceGroupId.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.AccountEntity
{
    public class PriceGroup
    {
        public string priceGroupId { get; set; }
        public string priceGroupName { get; set; }
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public string createBy { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string updateBy { get; set; }

        /// <summary>
        /// Filled from PriceList rows whose PriceGroupId equals this group's key.
        /// </summary>
        public virtual ICollection<PriceList> priceList { get; set; }

    }
}
