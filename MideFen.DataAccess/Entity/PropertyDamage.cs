/*
 * Holds one damaged-property record linked to a task and maps it to the "PropertyDamage" table for
 * Entity Framework 6. The owner's title, province, amphur and district are joined through string
 * code columns and the damage type through an integer id. Each of these is an optional one-way
 * relationship, so a record can be saved with any of them null. The database fills the key on
 * insert.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// The owner is stored two ways, as a single PropertyDamageOwnerName and as title code plus
    /// first and last name, and nothing in the mapping ties them together.
    /// </summary>
    public class PropertyDamage
    {
        /// <summary>
        /// Can be left unset before insert, because the database supplies the value and EF reads it
        /// back after SaveChanges.
        /// </summary>
        public Nullable<Guid> PropertyDamageId { get; set; }
        public string PropertyDamageName { get; set; }
        public string PropertyDamageOwnerName { get; set; }
        public string PropertyDamageOwnerTel { get; set; }
        public string PropertyDamageOwnerAddress { get; set; }
        public Nullable<double> PropertyDamageAmount { get; set; }
        /// <summary>
        /// No navigation or relationship is configured for this column here.
        /// </summary>
        public string TaskId { get; set; }
        public string PropertyDamageDescription { get; set; }
        public Nullable<System.DateTime> CreateDate { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// Not nullable, so a new instance starts as false and is saved as false unless it is set.
        /// </summary>
        public bool IsActive { get; set; }
        public string PropertyDamageOwnerTitleCode { get; set; }
        public string PropertyDamageOwnerFirstName { get; set; }
        public string PropertyDamageOwnerLastName { get; set; }
        public string PropertyDamageOwnerAmphurCode { get; set; }
        public string PropertyDamageOwnerDistrictCode { get; set; }
        public string PropertyDamageOwnerProvinceCode { get; set; }
        public Nullable<int> PropertyDamageTypeId { get; set; }

        /// <summary>
        /// Being virtual lets EF substitute lazy-loading proxies, and each navigation is matched
        /// through its code or id property above.
        /// </summary>
        public virtual TitleName PropertyDamageOwnerTitle { get; set; }
        public virtual Province PropertyDamageOwnerProvince { get; set; }
        public virtual Aumphur PropertyDamageOwnerAmphur { get; set; }
        public virtual District PropertyDamageOwnerDistrict { get; set; }
        /// <summary>
        /// The related entity type is WoundedType, joined through PropertyDamageTypeId.
        /// </summary>
        public virtual WoundedType PropertyDamageType { get; set; }
    }

    public class PropertyDamageConfig : EntityTypeConfiguration<PropertyDamage>
    {
        public PropertyDamageConfig()
        {
            // Table & Column Mappings
            this.ToTable("PropertyDamage");
            // With the Identity option, EF leaves this column out of INSERT statements and reads
            // the generated value back, so a value set in code before insert is not sent.
            this.Property(t => t.PropertyDamageId)
                .HasColumnName("property_damage_id")
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.PropertyDamageName).HasColumnName("property_damage_name");
            this.Property(t => t.PropertyDamageOwnerName).HasColumnName("property_damage_owner_name");
            this.Property(t => t.PropertyDamageOwnerTel).HasColumnName("property_damage_owner_tel");
            this.Property(t => t.PropertyDamageOwnerAddress).HasColumnName("property_damage_owner_address");
            this.Property(t => t.PropertyDamageAmount).HasColumnName("property_damage_amount");
            this.Property(t => t.TaskId).HasColumnName("task_id");
            this.Property(t => t.PropertyDamageDescription).HasColumnName("property_damage_description");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.PropertyDamageOwnerTitleCode).HasColumnName("property_damage_owner_title_code");
            this.Property(t => t.PropertyDamageOwnerFirstName).HasColumnName("property_damage_owner_first_name");
            this.Property(t => t.PropertyDamageOwnerLastName).HasColumnName("property_damage_owner_last_name");
            this.Property(t => t.PropertyDamageOwnerAmphurCode).HasColumnName("property_damage_owner_amphur_code");
            this.Property(t => t.PropertyDamageOwnerDistrictCode).HasColumnName("property_damage_owner_district_code");
            this.Property(t => t.PropertyDamageOwnerProvinceCode).HasColumnName("property_damage_owner_province_code");  
            // The column name drops the "_id" suffix, so raw SQL must use property_damage_type
            // while LINQ uses PropertyDamageTypeId.
            this.Property(t => t.PropertyDamageTypeId).HasColumnName("property_damage_type");

            //Relationship
            this.HasOptional(t => t.PropertyDamageOwnerTitle)
                .WithMany()
                .HasForeignKey(f => f.PropertyDamageOwnerTitleCode);
            // WithMany() with no argument declares no collection on the other side, so the related
            // types need no back-reference to PropertyDamage.
            this.HasOptional(t => t.PropertyDamageOwnerAmphur)
                .WithMany()
                .HasForeignKey(f => f.PropertyDamageOwnerAmphurCode);
            this.HasOptional(t => t.PropertyDamageOwnerDistrict)
                .WithMany()
                .HasForeignKey(f => f.PropertyDamageOwnerDistrictCode);
            this.HasOptional(t => t.PropertyDamageOwnerProvince)
                .WithMany()
                .HasForeignKey(f => f.PropertyDamageOwnerProvinceCode);
            this.HasOptional(t => t.PropertyDamageType)
                .WithMany()
                .HasForeignKey(f => f.PropertyDamageTypeId);

            //primary_key
            this.HasKey(t => t.PropertyDamageId);
            
        }
    }
}
