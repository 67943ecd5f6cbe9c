/*
 * Defines a member's monthly point summary entity and its Entity Framework mapping to the
 * PointOfMonth table. Each row carries two parallel sets of figures: the plain ones and a nullable
 * INS set, each with its own level of member. The mapping renames several properties to underscore
 * or "Ins" columns and links both level IDs to LevelOfMember. It also ties the month's TaskPoint
 * rows to it through their PointOfMonthID.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.SurveyorPointEntity
{
    public class PointOfMonth
    {
        public int ID { get; set; }
        /// <summary>
        /// Month and year are stored as two separate ints rather than as a date.
        /// </summary>
        public int PointMonth { get; set; }
        public int PointYear { get; set; }
        public int PointTotal { get; set; }
        public int LevelOfMemberID { get; set; }
        public Double? BonusTotal { get; set; }
        public int GoodTask { get; set; }
        public int NormalTask { get; set; }
        public int BadTask { get; set; }
        public Double? Ratio { get; set; }
        public Guid MemberID { get; set; }
        public string MemberName { get; set; }
        public int TaskTotal { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// The INS figures are nullable, so a row can exist with none of them set. A null
        /// LevelOfMemberIDINS leaves LevelOfMemberINS empty.
        /// </summary>
        public int? PointTotalINS { get; set; }
        public int? LevelOfMemberIDINS { get; set; }
        /// <summary>
        /// Unlike BonusTotal, which is a nullable double, the INS bonus is a nullable int.
        /// </summary>
        public int? BonusTotalINS { get; set; }
        public int? GoodTaskINS { get; set; }
        public int? NormalTaskINS { get; set; }
        public int? BadTaskINS { get; set; }
        public Double? RatioINS { get; set; }
        public int? TaskTotalINS { get; set; }

        /// <summary>
        /// Two navigations point at the same LevelOfMember type, one for each set of figures. The
        /// mapping below keys them by LevelOfMemberID and LevelOfMemberIDINS.
        /// </summary>
        public virtual LevelOfMember LevelOfMember { get; set; }
        public virtual LevelOfMember LevelOfMemberINS { get; set; }
        /// <summary>
        /// Filled from TaskPoint rows whose PointOfMonthID equals this ID.
        /// </summary>
        public virtual List<TaskPoint> TaskPoints { get; set; }
    }

    /// <summary>
    /// PointOfMonthConfig
    /// </summary>
    public class PointOfMonthConfig : EntityTypeConfiguration<PointOfMonth>
    {
        /// <summary>
        /// Action ColumnName
        /// </summary>
        public PointOfMonthConfig() 
        {
            this.ToTable("PointOfMonth");
            this.Property(t => t.ID).HasColumnName("ID");
            // Column names differ from property names here, so raw SQL against this table must use
            // Point_Month, Point_Year and Point_Total.
            this.Property(t => t.PointMonth).HasColumnName("Point_Month");
            this.Property(t => t.PointYear).HasColumnName("Point_Year");
            this.Property(t => t.PointTotal).HasColumnName("Point_Total");
            this.Property(t => t.LevelOfMemberID).HasColumnName("LevelOfMemberID");
            this.Property(t => t.BonusTotal).HasColumnName("BonusTotal");
            this.Property(t => t.GoodTask).HasColumnName("GoodTask");
            this.Property(t => t.NormalTask).HasColumnName("NormalTask");
            this.Property(t => t.BadTask).HasColumnName("BadTask");
            this.Property(t => t.Ratio).HasColumnName("Ratio");
            this.Property(t => t.MemberID).HasColumnName("MemberID");
            this.Property(t => t.MemberName).HasColumnName("MemberName");
            this.Property(t => t.TaskTotal).HasColumnName("TaskTotal");
            this.Property(t => t.CreateDate).HasColumnName("CreateDate");
            this.Property(t => t.UpdateDate).HasColumnName("UpdateDate");
            this.Property(t => t.PointTotalINS).HasColumnName("Point_Total_Ins");
            this.Property(t => t.LevelOfMemberIDINS).HasColumnName("LevelOfMemberIDIns");
            this.Property(t => t.BonusTotalINS).HasColumnName("BonusTotalIns");
            this.Property(t => t.GoodTaskINS).HasColumnName("GoodTaskIns");
            this.Property(t => t.NormalTaskINS).HasColumnName("NormalTaskIns");
            this.Property(t => t.BadTaskINS).HasColumnName("BadTaskIns");
            this.Property(t => t.RatioINS).HasColumnName("RatioIns");
            this.Property(t => t.TaskTotalINS).HasColumnName("TaskTotalIns");

            // Relationship
            this.HasRequired(mp => mp.LevelOfMember)
                .WithMany()
                .HasForeignKey(f => f.LevelOfMemberID);
            // Configured as optional since its key LevelOfMemberIDINS is a nullable int.
            this.HasOptional(mp => mp.LevelOfMemberINS)
                .WithMany()
                .HasForeignKey(f => f.LevelOfMemberIDINS);
            // TaskPoint has no navigation back to its month, so this relationship can only be
            // navigated from the PointOfMonth side.
            this.HasMany(t => t.TaskPoints)
                .WithRequired()
                .HasForeignKey(m => m.PointOfMonthID);
            this.HasKey(t => t.ID);
        }
    }
}
