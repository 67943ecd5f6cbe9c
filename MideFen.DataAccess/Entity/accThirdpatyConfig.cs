/*
 * Maps accThirdpaty to the AccThirdParty table with accId as the primary key; AccountProfileConfig
 * also makes that key the link to the owning profile.
 */
using MideFen.DataAccess.Entity;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class accThirdpatyConfig : EntityTypeConfiguration<accThirdpaty>
    {
      
        public accThirdpatyConfig()
        {
            //mapping table
            ToTable("AccThirdParty");
            Property(t => t.accId).HasColumnName("acc_id");          
            Property(t => t.budMemberId).HasColumnName("budMemberID"); 
            HasKey(t => t.accId);         
        }
    }
}
