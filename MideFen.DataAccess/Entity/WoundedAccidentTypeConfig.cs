/*
 * Maps the WoundedAccidentType entity for Entity Framework to the WoundedAccidentType table,
 * giving each listed property its column name and making WoundedAccidentTypeId the primary key.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class WoundedAccidentTypeConfig : EntityTypeConfiguration<WoundedAccidentType>
    {
        /// <summary>
        /// Entity Framework applies these rules when this configuration is added to the model, so a
        /// column renamed in the database must be renamed here too.
        /// </summary>
        public WoundedAccidentTypeConfig()
        {
            // Table & Column Mappings
            this.ToTable("WoundedAccidentType");
            this.Property(t => t.WoundedAccidentTypeId).HasColumnName("wounded_accident_type_id");
            this.Property(t => t.WoundedAccidentTypeName).HasColumnName("wounded_accident_type_name");
            this.Property(t => t.WoundedAccidentTypeNameEn).HasColumnName("wounded_accident_type_name_en");
            // The column is "isActive" in camel case, unlike the snake_case names around it.
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");

            // Primary Key
            this.HasKey(t => t.WoundedAccidentTypeId);

        }
    }
}
