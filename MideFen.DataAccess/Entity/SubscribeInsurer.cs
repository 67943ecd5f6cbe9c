/*
 * Entity pairing a company id with an insurer id. It holds the nullable flags isContact, isILertu,
 * isISP, isK4K, isNA and approvePolicy plus audit fields, and Insurer is the navigation to the
 * linked insurer.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SubscribeInsurer
    {
        public SubscribeInsurer()
        {
        }

        public Guid comId { get; set; }
        public virtual Insurer Insurer { get; set; }
        public string insId { get; set; }
        /// <summary>
        /// Every flag here is bool?, so null, false and true are three separate states.
        /// </summary>
        public bool? isContact { get; set; }
        public bool? isILertu { get; set; }
        public bool? isISP { get; set; }
        public bool? isK4K { get; set; }
        public bool? isNA { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public bool? approvePolicy { get; set; }
    }
}
