/*
 * Entity for a location-specific rate. It holds insurer and surveyor rates for a province, amphur
 * and district code, and links to a PriceRateConfig through ConfigId. It also carries audit fields
 * and an optional active flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class ServiceRate
    {
        public ServiceRate()
        {
        }

        public int ID { get; set; }
        public string ProvinceCode { get; set; }
        public string AmphurCode { get; set; }
        public string DistrictCode { get; set; }
        /// <summary>
        /// Both rates are double?, so a rate that was never set reads as null, not 0.
        /// </summary>
        public double? InsurerRate { get; set; }
        public double? SurveyorRate { get; set; }
        public int ConfigId { get; set; }
        public virtual PriceRateConfig PriceRateConfig { get; set; }

        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public bool? IsActive { get; set; }

        /// <summary>
        /// These three navigations are loaded through the string codes above, as ServiceRateConfig
        /// wires them.
        /// </summary>
        public virtual Province Province { get; set; }
        public virtual Aumphur Aumphur { get; set; }
        public virtual District District { get; set; }
    }
}
