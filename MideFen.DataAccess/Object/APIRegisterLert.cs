/*
 * Request shapes sent to LORRIRIA: one carries phone numbers, license plates, provinces and
 * policies for notification registration, the other carries device and position data, with
 * coordinates as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// LORRIRIA.Notification API Request object
    /// </summary>
    [DataContract]
    public class LORRIRIARegisterLertRequest
    {
        /// <summary>
        /// Nothing here makes Tels, LicenseNo, LicenseProvince and Policies the same length or ties
        /// their entries together by index.
        /// </summary>
        [DataMember(Name = "ilertuTel")]
        public List<string> Tels { get; set; }
        [DataMember(Name = "License_no")]
        public List<string> LicenseNo { get; set; }
        [DataMember(Name = "License_province_name")]
        public List<string> LicenseProvince { get; set; }
        [DataMember(Name = "language")]
        public string Language { get; set; }
        [DataMember(Name = "policies")]
        public List<string> Policies { get; set; }
    }

    /// <summary>
    /// LORRIRIA.Notification API Request object
    /// </summary>
    [DataContract]
    public class LORRIRIAAddLertRequest
    {
        /***
         * field name is maker from API of LORRIRIA
         ***/
        [DataMember(Name = "osVersion")]
        public string OsVersion { get; set; }
        [DataMember(Name = "remark")]
        public string Remark { get; set; }
        [DataMember(Name = "deviceType")]
        public string DeviceType { get; set; }
        /// <summary>
        /// RegisterId is sent under the key registerrefId, so the property and wire names differ
        /// when tracing the payload.
        /// </summary>
        [DataMember(Name = "registerrefId")]
        public string RegisterId { get; set; }
        [DataMember(Name = "longitude")]
        public string Longitude { get; set; }
        [DataMember(Name = "language")]
        public string Language { get; set; }
        [DataMember(Name = "latitude")]
        public string Latitude { get; set; }
        [DataMember(Name = "deviceId")]
        public string DeviceId { get; set; }
    }
}
