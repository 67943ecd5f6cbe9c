/*
 * Data contracts for a surveyor's service charge line and for the request that deletes one such
 * line.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APISurveyorCharge
    {
        [DataMember(Name = "surveyor_charge_id")]
        public string SurveyorChargeId { get; set; }

        [DataMember(Name = "service_type")]
        public SyncServiceType ServiceType { get; set; }

        [DataMember(Name = "service_desc")]
        public string ServiceDesc { get; set; }

        [DataMember(Name = "quantity")]
        public double? Quantity { get; set; }

        [DataMember(Name = "unitprice")]
        public double? UnitPrice { get; set; }

        /// <summary>
        /// Total is sent independently of quantity and unit price; nothing here computes it or
        /// checks it against them.
        /// </summary>
        [DataMember(Name = "total")]
        public double? Total { get; set; }

        [DataMember(Name = "task_id")]
        public string TaskId { get; set; }
    }

    [DataContract]
    public class APIDeleteSurveyorChargeRequest
    {
        /// <summary>
        /// Both ids are required, so a delete names the acting account as well as the charge line
        /// to remove.
        /// </summary>
        [Required, DataMember(Name = "acc_id")]
        public string AccId { get; set; }

        [Required, DataMember(Name = "surveyor_charge_id")]
        public string SurveyorChargeId { get; set; }
    }
}
