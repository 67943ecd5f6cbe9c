/*
 * Maps member levels to the LevelOfMember table; each level has a minimum and maximum point value,
 * a bonus, an active flag and a type, and TaskPointConfig makes TaskPoint rows reference one level
 * each through LevelOfMemberID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class LevelOfMember
    {
        public int LevelOfMemberID { get; set; }
        public string LevelName { get; set; }
        /// <summary>
        /// The mapping sets no constraint between MinPoint and MaxPoint or across levels, so the
        /// ranges are only as consistent as the data written.
        /// </summary>
        public int MinPoint { get; set; }
        public int MaxPoint { get; set; }
        public int BonusOfLevel { get; set; }
        /// <summary>
        /// CreateDate and UpdateDate are nullable, unlike the audit dates in the MySqlEntity types,
        /// so rows without them load as null.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsActive { get; set; }
        public string LevelType { get; set; }
    }

    public class LevelOfMemberConfig : EntityTypeConfiguration<LevelOfMember>
    {
        public LevelOfMemberConfig()
        {
            // Table & Column Mappings
            this.ToTable("LevelOfMember");
            this.Property(t => t.LevelOfMemberID).HasColumnName("LevelOfMemberID");
            this.Property(t => t.LevelName).HasColumnName("LevelName");
            this.Property(t => t.MinPoint).HasColumnName("MinPoint");
            this.Property(t => t.MaxPoint).HasColumnName("MaxPoint");
            this.Property(t => t.BonusOfLevel).HasColumnName("BonusOfLevel");
            this.Property(t => t.CreateDate).HasColumnName("CreateDate");
            this.Property(t => t.UpdateDate).HasColumnName("UpdateDate");
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.LevelType).HasColumnName("LevelType");

            // Primary Key
            this.HasKey(t => t.LevelOfMemberID);
        }
    } 
}
