/*
 * Four string properties with no data-contract attributes, so no Name remaps them, and names such
 * as accidentPlance stand as written.
 */
namespace MideFen.DataAccess.Object
{
    using System;

    public class NA
    {
        public string taskID { get; set; }
        public string accidentPlance { get; set; }
        public string accidentDate { get; set; }
        public string accidentDetail { get; set; }
    }
}
