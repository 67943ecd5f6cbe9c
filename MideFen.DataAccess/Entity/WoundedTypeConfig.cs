/*
 * Maps WoundedType for Entity Framework to the WoundedType table, giving each of its ten
 * properties a column name and making WoundedTypeId the key.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class WoundedTypeConfig : EntityTypeConfiguration<WoundedType>
    {
        public WoundedTypeConfig()
        {
            // Table & Column Mappings
            this.ToTable("WoundedType");
            this.Property(t => t.WoundedTypeId).HasColumnName("wounded_type_id");
            this.Property(t => t.WoundedTypeName).HasColumnName("wounded_type_name");
            this.Property(t => t.WoundedTypeNameEn).HasColumnName("wounded_type_name_en");
            // The column is "isActive" in camel case, while the other columns use snake_case.
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            // A property added to WoundedType without a line here falls back to an Entity
            // Framework column named after the property itself.
            this.Property(t => t.TypeUse).HasColumnName("type_use");

            // Primary Key
            this.HasKey(t => t.WoundedTypeId);
        }
    }

}
