/*
 * Holds a car type lookup row: an integer key, a display name, a logo string, an active flag, a
 * sort order, and creation and update audit fields.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class CarType
    {
        public int carTypeID { get; set; }
        public string carTypeName { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
        public string logo { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
