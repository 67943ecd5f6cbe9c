/*
 * Holds a key, a secret and an insurer id for each mapping row, and maps them to the MappingAPI
 * table keyed by MappingAPIId.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class MappingAPI
    { 
        public int MappingAPIId { get; set; }     
        public string MappingAPIKey { get; set; }
        public string MappingAPISecret { get; set; }
        public string MappingAPIINSId { get; set; }
    }

    public class MappingAPIConfig : EntityTypeConfiguration<MappingAPI>
    {
        public MappingAPIConfig()
            : base()
        {
            this.Property(t => t.MappingAPIId ).HasColumnName("mapping_api_id");            
            this.Property(t => t.MappingAPIKey).HasColumnName("mapping_api_key");
            this.Property(t => t.MappingAPISecret).HasColumnName("mapping_api_secret");
            this.Property(t => t.MappingAPIINSId).HasColumnName("mapping_api_ins_id");

            // Calling ToTable after the Property calls is fine. EF gathers the whole configuration
            // and applies it when the model is built, so call order here has no effect.
            this.ToTable("MappingAPI");            
            this.HasKey(p => p.MappingAPIId);
        }
    }
}
