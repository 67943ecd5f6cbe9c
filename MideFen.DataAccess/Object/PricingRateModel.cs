/*
 * Holds one pricing rate record keyed by Id and ConfigId. It gives province, district and amphur
 * codes and separate insurer and surveyor rates as doubles, with the related ServiceRate entities
 * attached. The ServiceRate list is not initialised.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;

// Add pricing rate model 
namespace MideFen.DataAccess.Object
{
    public class PricingRateModel
    {
        public List<ServiceRate> ServiceRate { get; set; }
        public int Id { get; set; }
        public string ProvinceCode { get; set; }
        public string DistrictCode { get; set; }
        public string AmphurCode { get; set; }
        public int ConfigId { get; set; }
        public double InsurerRate { get; set; }
        public double SurveyorRate { get; set; }
    }
}
