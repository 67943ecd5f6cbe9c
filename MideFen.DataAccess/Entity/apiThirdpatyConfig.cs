/*
 * Maps apiThirdpaty to the APIThirdParty table, renames each property to its column and makes
 * apiID the primary key.
 */
using MideFen.DataAccess.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class apiThirdpatyConfig : EntityTypeConfiguration<apiThirdpaty>
    {
      
        public apiThirdpatyConfig()
        {
            //mapping table
            ToTable("APIThirdParty");
            // apiID is a single Int32 key, so by convention EF treats it as database-generated and
            // leaves it out of inserts.
            Property(t => t.apiID).HasColumnName("api_id");          
            Property(t => t.InsID).HasColumnName("Ins_id");
            Property(t => t.apiPath).HasColumnName("api_path");
            Property(t => t.apiType).HasColumnName("api_type");
            Property(t => t.description).HasColumnName("description");
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");
            HasKey(t => t.apiID);
            
        }
    }
}
