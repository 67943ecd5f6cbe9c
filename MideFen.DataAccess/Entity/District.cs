/*
 * Holds a district lookup row: a string code key, a name, the code of its amphur as plain text, an
 * active flag, a sort order and audit fields.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    public class District
    {
        public string districtCode { get; set; }
        public string districtName { get; set; }
        public string ampurID { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
}
