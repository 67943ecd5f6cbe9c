/*
 * Returns the availability flag together with a call center telephone number string.
 */
using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APISettingResponse
    {
        [DataMember(Name = "is_available")]
        public bool IsAvailable { get; set; }
        [DataMember(Name = "call_center_tel_no")]
        public string CallCenterTelNo { get; set; }
    }
}
