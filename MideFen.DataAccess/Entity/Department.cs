/*
 * Defines the Department entity and its fluent mapping. DepartmentConfig names a column for each
 * scalar property and maps the entity to the Department table keyed by deptId. It ties each
 * department to one required Company through a com_id column that has no property on the class. It
 * also makes every InsurerSubDepartment in the collection belong to a department through its
 * DepId.
 */
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Department
    {
        public string deptId { get; set; }
        public string deptName { get; set; }
        public bool isActive { get; set; }

        public System.DateTime? createDate { get; set; }
        public System.DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        public virtual Company company { get; set; }
        public virtual ICollection<InsurerSubDepartment> InsurerSubDepartments { get; set; }
        /// <summary>
        /// isOutSource is non-nullable, while isUseForConsumer and isUseForSuperBike are nullable,
        /// so for those two null is a third state separate from false.
        /// </summary>
        public bool isOutSource { get; set; }

        public bool? isUseForConsumer { get; set; }
        public string PrefixCode { get; set; }
        public string SubScribePrefixCode { get; set; }
        public string Email { get; set; }
        public bool? isUseForSuperBike { get; set; }
    }

    public class DepartmentConfig : EntityTypeConfiguration<Department>
    {
        public DepartmentConfig()
        {
            this.Property(t => t.deptId).HasColumnName("dep_id");
            this.Property(t => t.deptName).HasColumnName("dep_name");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.isOutSource).HasColumnName("isOutsource");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");
            this.Property(t => t.isUseForConsumer).HasColumnName("isUseForConsumer");
            this.Property(t => t.PrefixCode).HasColumnName("prefixCode");
            this.Property(t => t.SubScribePrefixCode).HasColumnName("subscribePrefixCode");
            this.Property(t => t.Email).HasColumnName("email");
            this.Property(t => t.isUseForSuperBike).HasColumnName("isUseForSuperBike");

            this.ToTable("Department");

            // Primary Key
            this.HasKey(t => t.deptId);

            // MapKey declares com_id as a hidden foreign key, so the company id is reachable only
            // through the company navigation, not through a Department property.
            this.HasRequired(t => t.company) 
                .WithMany()
                .Map(t => t.MapKey("com_id")); 

            // Because WithRequired() has no argument, InsurerSubDepartment gets no navigation
            // back, and its DepId must hold an existing deptId.
            this.HasMany(t => t.InsurerSubDepartments) 
                .WithRequired()
                .HasForeignKey(f => f.DepId); 
        }
    }
}
