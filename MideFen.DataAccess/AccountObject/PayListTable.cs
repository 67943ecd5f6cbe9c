/*
 * Describes one pay-list row per pay group and surveyor, with bank details, claim and task type,
 * and counts and totals kept as strings.
 */
using System;

namespace MideFen.DataAccess.AccountObject
{
    public class PayListTable
    {
        public string PayGroupID { get; set; }
        /// <summary>
        /// PayDay is a non-nullable DateTime, so an unset row reads as DateTime.MinValue.
        /// </summary>
        public DateTime PayDay { get; set; }
        public string Surveyor_id { get; set; }
        public string Surveyor_name { get; set; }
        public string Tel { get; set; }
        public string Bank_id { get; set; }
        public string Bank_name { get; set; }
        public string Bookbank { get; set; }
        public string ClaimType { get; set; }
        public string TaskType { get; set; }
        public string TaskCount { get; set; }
        public string PriceTotal { get; set; }
        public string Bonus { get; set; }
    }
}
