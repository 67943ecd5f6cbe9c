/*
 * Entity for one charge line on a task. It holds a Guid id, an optional service type and
 * description, quantity, unit price and total, the TaskId it belongs to, an optional active flag
 * and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SurveyorCharge
    {
        public SurveyorCharge()
        {
        }
        public System.Guid SurveyorChargeId { get; set; }
        public Nullable<int> ServiceTypeId { get; set; }
        public string ServiceDesc { get; set; }
        public Nullable<double> Quantity { get; set; }
        public Nullable<double> UnitPrice { get; set; }
        /// <summary>
        /// Total is stored in its own field, and nothing in this class computes it from Quantity
        /// times UnitPrice.
        /// </summary>
        public Nullable<double> Total { get; set; }
        /// <summary>
        /// CreateDate is non-nullable, so a charge built without setting it holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public System.DateTime CreateDate { get; set; }
        public string CreateBy { get; set; }
        public string TaskId { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string UpdateBy { get; set; }
    }
}
