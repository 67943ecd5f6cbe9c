/*
 * Lookup entity for permission names, mapped to the Permission table with an int id, a name
 * limited to 50 characters, an active flag and audit columns.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Permission
    {
        /// <summary>
        /// A single int key, so EF6 treats it as an identity by convention and the database assigns
        /// it on insert.
        /// </summary>
        public int permissionId { get; set; }
        public string permissionName { get; set; }
        /// <summary>
        /// A plain column with no filter in the mapping, so queries must test it themselves to skip
        /// inactive permissions.
        /// </summary>
        public bool isActive { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }
    public class PermissionConfig : EntityTypeConfiguration<Permission>
    {
        public PermissionConfig()
        {
            //table name on database
            ToTable("Permission");

            //highlight Primary key
            HasKey(t => t.permissionId);
            Property(t => t.permissionId)
                .HasColumnName("permission_id");
            Property(t => t.permissionName)
                .HasColumnName("permission_name")
                .HasMaxLength(50);
            Property(t => t.isActive)
                   .HasColumnName("isActive");
            Property(t => t.createDate)
                   .HasColumnName("create_date");
            Property(t => t.updateDate)
                    .HasColumnName("update_date");
            Property(t => t.createBy)
                   .HasColumnName("create_by");
            Property(t => t.updateBy)
                    .HasColumnName("update_by");

        }
    }

}
