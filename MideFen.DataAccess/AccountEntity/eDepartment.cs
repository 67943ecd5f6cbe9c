/*
 * Defines a department record and maps it through DepartmentConfig to the eDepartment table with
 * deptId as the string key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
namespace MideFen.DataAccess.AccountEntity
{
    public class eDepartment
    {
        public string deptId { get; set; }
        public string deptName { get; set; }
        public bool isActive { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
    public class DepartmentConfig : EntityTypeConfiguration<eDepartment>
    {
        public DepartmentConfig()
        {

            // Properties use a dept prefix while the columns use dep, so SQL written against the
            // table must use dep_id and dep_name.
            Property(t => t.deptId).HasColumnName("dep_id");
            Property(t => t.deptName).HasColumnName("dep_name");
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");

            HasKey(t => t.deptId);
            // Fluent calls in the constructor only record configuration, so calling ToTable last
            // has the same effect as calling it first.
            ToTable("eDepartment");
        }
    }
}
