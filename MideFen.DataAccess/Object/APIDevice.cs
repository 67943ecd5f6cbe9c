/*
 * Device payload that pairs an account and app with a device's type, hardware, OS, token and app
 * version; three of its fields are required.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIDevice
    {
        [Required]
        [DataMember(Name = "acc_id")]
        public string accId { get; set; }
        [Required]
        [DataMember(Name = "app_id")]
        public string appId { get; set; }
        /// <summary>
        /// EnumDataType checks the string against the member names of DataDeviceType; the error
        /// message lists ad and ios.
        /// </summary>
        [Required]
        [EnumDataType(typeof(DataDeviceType), ErrorMessage = "DeviceType not in (ad,ios) ")]
        [DataMember(Name = "device_type")]
        public string deviceType { get; set; }
        /// <summary>
        /// The wire name is spelled manufaturer, matching the property, so clients must send that
        /// exact key.
        /// </summary>
        [DataMember(Name = "manufaturer")]
        public string manufaturer { get; set; }
        [DataMember(Name = "model")]
        public string model { get; set; }
        [DataMember(Name = "os_version")]
        public string os_version { get; set; }
        [DataMember(Name = "token")]
        public string token { get; set; }
        [DataMember(Name = "app_version")]
        public string appVersion { get; set; }
    }
}
