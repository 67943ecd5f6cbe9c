/*
 * Holds one car model row: a string key and a name, a brand reference that can load lazily, an
 * active flag, a sort order and audit fields.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class CarModel
    {
        public string carModelId { get; set; }
        public string carModelName { get; set; }

        public virtual CarBrand CarBrand { get; set; }

        public bool isActive { get; set; }
        public int sort { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
