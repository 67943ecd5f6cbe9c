/*
 * Holds one accident type row with two names, an active flag, a sort order and audit fields;
 * AccidentTypeConfig maps it to the AccidentType table.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class AccidentType
    {
        public int AccidentTypeId { get; set; }
        public string AccidentTypeName { get; set; }
        public string AccidentTypeNameEn { get; set; }
        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public int? AccidentTypeSolnonor { get; set; }

    }
}
