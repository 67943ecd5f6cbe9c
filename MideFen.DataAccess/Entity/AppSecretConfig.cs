/*
 * Maps AppSecret to the AppSecret table, renaming ID to id and the dates to create_date and
 * update_date, and makes ID the primary key.
 */
using MideFen.DataAccess.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class AppSecretConfig : EntityTypeConfiguration<AppSecret>
    {

        public AppSecretConfig()
        {
            //mapping table
            ToTable("AppSecret");

            // ID is a single int key, so by convention EF treats it as database-generated and does
            // not send it on insert.
            Property(t => t.ID)
                  .HasColumnName("id");
            Property(t => t.user_key)
                .HasColumnName("user_key");  
            Property(t => t.app_id)
                .HasColumnName("app_id");
            Property(t => t.user_secret)
                .HasColumnName("user_secret");
            Property(t => t.isCreate)
                .HasColumnName("isCreate");
            Property(t => t.username)              
                .HasColumnName("username");
            Property(t => t.password)               
                .HasColumnName("password");
            Property(t => t.createDate)
                .HasColumnName("create_date");
            Property(t => t.updateDate)
                .HasColumnName("update_date");
            //primary
            HasKey(t => t.ID);

        }
    }
}
