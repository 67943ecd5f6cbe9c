/*
 * Wraps a list of car-party records under car_parties. Each record holds an id, a registration
 * with its province, and a brand and model.
 */
namespace MideFen.DataAccess.Object
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class APICarParties
    {
        /// <summary>
        /// A null list is written as null, not as an empty array.
        /// </summary>
        [DataMember(Name = "car_parties")]
        public List<APICarPartyList> CarParties { get; set; }
    }

    [DataContract]
    public class APICarPartyList
    {
        [DataMember(Name = "car_party_id")]
        public string CarPartyId { get; set; }

        [DataMember(Name = "car_regis")]
        public string CarRegis { get; set; }

        [DataMember(Name = "car_regis_province")]
        public APIProvince CarRegisProvince { get; set; }

        [DataMember(Name = "car_brand")]
        public APICarBrand CarBrand { get; set; }

        [DataMember(Name = "car_model")]
        public APICarModel CarModel { get; set; }
    }
}
