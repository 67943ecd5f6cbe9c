/*
 * Holds one row of a claim-count report by province: name, code, count, a decimal percent and two
 * further integer counts, frs and dry.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class TaskCountClaimProvinceReport
    { 
        public string ProvinceName { get; set; }
        public string ProvinceCode { get; set; }
        public int Count { get; set; }
        public decimal Percent { get; set; }
        public int frs { get; set; }
        public int dry { get; set; }
    }
}
