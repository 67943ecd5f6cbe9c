/*
 * Image payload offering three forms, base64 text, raw bytes or a URL; the class sets no rule on
 * which of them is filled.
 */
using System;
using System.Runtime.Serialization;
using System.Web;
using System.Security.Cryptography;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIImage
    {
        [DataMember(Name = "image_base64")]
        public string image_base64 { get; set; }
        [DataMember(Name = "image_byte")]
        public Byte[] image_byte { get; set; }
        [DataMember(Name = "image_url")]
        public string image_url { get; set; }
    }
}
