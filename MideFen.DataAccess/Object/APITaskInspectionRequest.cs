using System;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Inspection details of a task, the wire form of the Inspection entity.
    /// </summary>
    [DataContract]
    public class APITaskInspectionRequest
    {
        [DataMember(Name = "ins_id")]
        public string InsId { get; set; }
        [DataMember(Name = "ref1")]
        public string Ref1 { get; set; }
        [DataMember(Name = "ref2")]
        public string Ref2 { get; set; }
        [DataMember(Name = "v_policy_no")]
        public string VPolicyNo { get; set; }
        [DataMember(Name = "v_policy_start_date")]
        public DateTime? VPolicyStartDate { get; set; }
        [DataMember(Name = "v_policy_end_date")]
        public DateTime? VPolicyEndDate { get; set; }
        [DataMember(Name = "c_policy_no")]
        public string CPolicyNo { get; set; }
        [DataMember(Name = "c_policy_start_date")]
        public DateTime? CPolicyStartDate { get; set; }
        [DataMember(Name = "c_policy_end_date")]
        public DateTime? CPolicyEndDate { get; set; }
        [DataMember(Name = "policy_type")]
        public string PolicyType { get; set; }
        [DataMember(Name = "policy_status")]
        public string PolicyStatus { get; set; }
        [DataMember(Name = "policy_person")]
        public string PolicyPerson { get; set; }
        [DataMember(Name = "policy_tel")]
        public string PolicyTel { get; set; }
    }

    /// <summary>
    /// The dry claim part of a task request; nothing in these sources reads its fields yet.
    /// </summary>
    [DataContract]
    public class APITaskNARequest
    {
    }
}
