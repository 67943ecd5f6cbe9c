using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Links a department (DepId) to an insurer department it serves.
    /// </summary>
    public class InsurerSubDepartment
    {
        public int InsurerSubDepartmentId { get; set; }
        public int InsurerDepartmentId { get; set; }
        public string DepId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }

        public virtual InsurerDepartment InsurerDepartment { get; set; }
    }
}
