/*
 * Holds one entry of a wounded-accident type list: an integer id, two name fields, an active flag,
 * a sort order and creation and update audit fields. No mapping is configured in this code.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class WoundedAccidentType
    {
        public int WoundedAccidentTypeId { get; set; }
        public string WoundedAccidentTypeName { get; set; }
        public string WoundedAccidentTypeNameEn { get; set; }
        /// <summary>
        /// IsActive and Sort are non-nullable, so they default to false and 0 when unset.
        /// </summary>
        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
    }
}
