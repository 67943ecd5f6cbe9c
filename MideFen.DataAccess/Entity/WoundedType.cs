/*
 * Holds one wounded-type lookup row with a name and an En name, sort order, active flag, audit
 * fields and a nullable TypeUse number.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class WoundedType 
    {
        public int WoundedTypeId { get; set; }
        public string WoundedTypeName { get; set; }
        public string WoundedTypeNameEn { get; set; }
        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// TypeUse is nullable, so a row may leave it unset.
        /// </summary>
        public int? TypeUse { get; set; }

    }

}
