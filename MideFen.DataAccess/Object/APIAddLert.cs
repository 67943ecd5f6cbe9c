using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// TELNEFEN.AddLert API Request object
    /// </summary>
    [DataContract]
    public class AddLertRequest
    {
        [DataMember(Name = "account_id")]
        public string AccountID { get; set; }
        [DataMember(Name="device_id")]
        public string DeviceID { get; set; }
        [DataMember(Name="device_type")]
        public string DeviceType { get; set; }
        [DataMember(Name="insurance_company_id")]
        public string InsuranceCompanyID { get; set; }
        /// <summary>
        /// Coordinates travel as strings here, unlike the double values in LORRIRIALocation.
        /// </summary>
        [DataMember(Name="latitude")]
        public string Latitude { get; set; }
        [DataMember(Name="longitude")]
        public string Longitude { get; set; }
        [DataMember(Name="message")]
        public string Message { get; set; }
        [DataMember(Name="os_version")]
        public string OSVersion { get; set; }
    }

    /// <summary>
    /// API response object for TELNEFEN.AddLert
    /// </summary>
    [DataContract]
    public class AddLertResponse
    {
        /// <summary>
        /// Both ids are returned as strings, whatever type they hold on the server.
        /// </summary>
        [DataMember(Name="lert_id")]
        public string LertID { get; set; }
        [DataMember(Name="user_id")]
        public string UserID { get; set; }
    }
}
