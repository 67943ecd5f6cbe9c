/*
 * Entity for a special day, with a code, a price, a type string and a config id, plus a derived
 * check for whether its type is weekend.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class SpecialDay
    {
        public SpecialDay()
        {
        }

        public int SpecialDayID { get; set; }
        public string SpecialDayCode { get; set; }
        public double SpecialDayPrice { get; set; }
        public string SpecialDayType { get; set; }
        public int ConfigID { get; set; }
        /// <summary>
        /// The property is read-only, so EF maps no column for it. The comparison is exact and
        /// case-sensitive: "weekend" gives true, while "Weekend" or null give false.
        /// </summary>
        public bool IsSpecialDayTypeWeek
        {
            get { return (this.SpecialDayType == "weekend"); }
        }
    }
}
