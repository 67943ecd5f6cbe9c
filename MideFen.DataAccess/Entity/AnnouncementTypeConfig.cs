/*
 * Maps the AnnouncementType entity onto the "AnnouncementType" table for Entity Framework 6,
 * pairing each property with a column name and making AnnouncementTypeId the primary key. EF
 * applies this mapping when an instance is added to a DbModelBuilder's configurations.
 */
using System;

namespace MideFen.DataAccess.Entity
{
    using MideFen.Library;
    using System.Data.Entity.ModelConfiguration;
    /// <summary>
    /// AnnouncementType Config
    /// </summary>
    public class AnnouncementTypeConfig : EntityTypeConfiguration<AnnouncementType>
    {
        public AnnouncementTypeConfig()
        {
             // Table & Column Mappings
            this.ToTable("AnnouncementType");
            this.Property(t => t.AnnouncementTypeId).HasColumnName("announcement_type_id");
            this.Property(t => t.AnnouncementTypeName).HasColumnName("announcement_type_name");
            this.Property(t => t.AnnouncementTypeNameEn).HasColumnName("announcement_type_name_en");
            // This column is spelled "isActive", unlike the snake_case names around it, so the
            // table column must match exactly as written here.
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.Sort).HasColumnName("sort");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            //primary_key
            this.HasKey(t => t.AnnouncementTypeId);
        }
    }
}
