/*
 * Pairs a CarParty entity with the brand, insurer and province names to show beside it.
 */
using System;
using MideFen.DataAccess.Entity;

namespace MideFen.DataAccess.Object
{
    public class CarPartyModel
    {
        public string BrandName { get; set; }
        public string InsureName { get; set; }
        public string ProvinceName { get; set; }
        public CarParty CarParty { get; set; }
    }
}
