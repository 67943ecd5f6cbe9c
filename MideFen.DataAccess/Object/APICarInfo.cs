/*
 * Car data contracts: APICarInfo describes one car with its registration, year, engine, chassis
 * and insurer, plus nested lookup objects for province, color, type, brand and model, each holding
 * an id, a name and a sort value. CarList pages a list of these cars, and CarAPI wraps a single
 * car under the car key. APIRequireCarInfo carries the same data flattened into separate id and
 * name properties and has no DataContract attributes, so its property names are not remapped to
 * snake_case keys. APIAumphur follows the code, name and sort pattern with its own key names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class CarList
    {
        [DataMember(Name = "previous_page")]
        public int previous_page { get; set; }
        [DataMember(Name = "next_page")]
        public int next_page { get; set; }
        [DataMember(Name = "this_page")]
        public int this_page { get; set; }
        [DataMember(Name = "page_size")]
        public int page_size { get; set; }
        [DataMember(Name = "total_record")]
        public int total_record { get; set; }

        /// <summary>
        /// A field rather than a property, initialised empty so a new page lists no cars instead of
        /// null.
        /// </summary>
        [DataMember(Name = "car_list")]
        public List<APICarInfo> carList = new List<APICarInfo>();
    }
    [DataContract]
    public class CarAPI
    {
        /// <summary>
        /// Holds a single APICarInfo, built eagerly so its nested lookup objects exist before any
        /// value is set.
        /// </summary>
        [DataMember(Name = "car")]
        public APICarInfo carList = new APICarInfo();
    }
    [DataContract]
    public class APICarInfo
    {
        [DataMember(Name = "acc_id")]
        public string accID { get; set; }
        /// <summary>
        /// The car id is an int, while acc_id stays a string.
        /// </summary>
        [DataMember(Name = "car_id")]
        public int carID { get; set; }
        [DataMember(Name = "car_regis")]
        public string carRegis { get; set; }
        [DataMember(Name = "car_year")]
        public int carYear { get; set; }
        [DataMember(Name = "car_engine")]
        public string carEngine { get; set; }
        [DataMember(Name = "car_chassis")]
        public string carChassis { get; set; }
        [DataMember(Name = "insurer_id")]
        public string insurerId { get; set; }
        /// <summary>
        /// Each nested lookup is created eagerly, so a new APICarInfo serializes province, color,
        /// type, brand and model as objects holding default values rather than null.
        /// </summary>
        [DataMember(Name = "car_regis_provice")]
        public APIProvince carRegisProvice = new APIProvince();
        [DataMember(Name = "car_color")]
        public APICarColor carColor = new APICarColor();
        [DataMember(Name = "car_type")]
        public APICarType carType = new APICarType();
        [DataMember(Name = "car_brand")]
        public APICarBrand carBrand = new APICarBrand();
        [DataMember(Name = "car_model")]
        public APICarModel carModel = new APICarModel();
    }

    /// <summary>
    /// The nullable carColorID mirrors APICarColor, so a car without a color id can be represented;
    /// carTypeID is a plain int, like APICarType's id.
    /// </summary>
    public class APIRequireCarInfo
    {
        public string accID { get; set; }
        public int carID { get; set; }
        public string carRegis { get; set; }
        public string carRegisProviceID { get; set; }
        public string carRegisProviceName { get; set; }
        public Nullable<int> carColorID { get; set; }
        public string carColorName { get; set; }
        public int carTypeID { get; set; }
        public string carTypeName { get; set; }
        public string carBrandID { get; set; }
        public string carBrandName { get; set; }
        public string carModelID { get; set; }
        public string carModelName { get; set; }
        public int carYear { get; set; }
        public string carEngine { get; set; }
        public string carChassis { get; set; }
        public string insurerId { get; set; }
    }
    [DataContract]
    public class APICarBrand
    {
        [DataMember(Name = "id")]
        public string carBrandId { get; set; }
        [DataMember(Name = "name")]
        public string carBrandName { get; set; }
        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }
    [DataContract]
    public class APICarModel
    {
        [DataMember(Name = "id")]
        public string carModelId { get; set; }
        [DataMember(Name = "name")]
        public string carModelName { get; set; }
        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }
    [DataContract]
    public class APICarType
    {
        /// <summary>
        /// Type ids are ints, unlike the string ids of brand, model and province.
        /// </summary>
        [DataMember(Name = "id")]
        public int CarTypeID { get; set; }
        [DataMember(Name = "name")]
        public string CarTypeName { get; set; }
        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }
    [DataContract]
    public class APIProvince
    {
        [DataMember(Name = "id")]
        public string provinceCode { get; set; }
        [DataMember(Name = "name")]
        public string provinceName { get; set; }
        /// <summary>
        /// Carries an int geo_id in addition to the string province code and name.
        /// </summary>
        [DataMember(Name = "geo_id")]
        public int geoID { get; set; }
        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }
    [DataContract]
    public class APIAumphur
    {
        [DataMember(Name = "aumphur_code")]
        public string aumphurCode { get; set; }
        [DataMember(Name = "aumphur_name")]
        public string aumphurName { get; set; }
        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }
    [DataContract]
    public class APICarColor
    {
        /// <summary>
        /// Nullable, so a color without an id serializes id as null instead of 0.
        /// </summary>
        [DataMember(Name = "id")]
        public Nullable<int> colorID { get; set; }
        [DataMember(Name = "name")]
        public string colorName { get; set; }
        [DataMember(Name = "sort")]
        public int sort { get; set; }
    }

}
