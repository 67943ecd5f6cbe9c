using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// A department of an insurer; InsId is the foreign key of Insurer.InsurerDepartments.
    /// </summary>
    public class InsurerDepartment
    {
        public int InsurerDepartmentId { get; set; }
        public string InsurerDepartmentName { get; set; }
        public string InsurerDepartmentDesc { get; set; }
        public string InsId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        public bool? IsActive { get; set; }
        public int? Sort { get; set; }
    }
}
