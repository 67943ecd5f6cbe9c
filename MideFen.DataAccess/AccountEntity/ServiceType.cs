/*
 * Describes a service type with a name, active and percent-calculation flags, a sort order and
 * audit fields. It has no behavior.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.AccountEntity
{
    public class ServiceType
    {
        public int ServiceTypeId { get; set; }
        public string ServiceTypeName { get; set; }
        public bool IsActive { get; set; }
        public bool IsCalPercent { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public int Sort { get; set; }
    }
}
