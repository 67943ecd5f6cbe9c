/*
 * Holds one row of a claim-count report by name, with its count, a decimal percent and two case
 * counts.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using MideFen.Library;

namespace MideFen.DataAccess.Entity
{
    public class TaskCountClaimCompanyAssignReport
    { 
        public string Name { get; set; }
        public int Counting { get; set; }
        /// <summary>
        /// A decimal keeps the percent exact in base 10, unlike the doubles used in other report
        /// rows.
        /// </summary>
        public decimal Percent { get; set; }
        public int CountResultsCase { get; set; }
        public int NoCountResultsCase { get; set; }
    }
}
