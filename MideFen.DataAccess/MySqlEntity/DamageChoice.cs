/*
 * Maps a two-field lookup row to the tbdamage_choice table through Entity Framework's fluent
 * configuration, which takes effect once the config is added to the model builder.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class DamageChoice
    {
        public int choiceId { get; set; }
        public string choiceName { get; set; }
    }

    /// <summary>
    /// Explicit names are needed because conventions would use the property names as columns and
    /// would not find choiceId as the key.
    /// </summary>
    public class DamageChoiceConfig : EntityTypeConfiguration<DamageChoice>
    {
        public DamageChoiceConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbdamage_choice");
            this.Property(t => t.choiceId).HasColumnName("choice_id");
            this.Property(t => t.choiceName).HasColumnName("choice_name");

            // Primary Key
            this.HasKey(t => t.choiceId);
        }
    } 
}
