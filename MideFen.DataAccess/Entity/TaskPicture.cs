/*
 * Describes one stored picture of a task and tells Entity Framework how to map it onto the
 * TaskPicture table. TaskPicture holds the row's values plus three navigation properties, and
 * TaskPictureConfig gives each scalar value a snake_case column, sets the identity key, and ties
 * the picture type, damage level and optional parent picture to their foreign keys. The
 * configuration only takes effect once it is added to the model builder's configurations.
 */
using System;

using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class TaskPicture
    {
        public long PictureId { get; set; }
        public string TaskId { get; set; }
        /// <summary>
        /// Nullable, so a picture may stand alone; when set it holds the id of another TaskPicture
        /// row, which loads through PictureParent.
        /// </summary>
        public Nullable<long> PictureParentId { get; set; }
        public virtual TaskPicture PictureParent { get; set; }
        public string PictureTypeId { get; set; }
        public virtual PictureType PictureType { get; set; }
        public string PicturePath { get; set; }
        public string PictureName { get; set; }
        public string PictureDesc { get; set; }
        public Nullable<bool> PictureApprove { get; set; }
        public string PictureNotApprove { get; set; }
        /// <summary>
        /// Coordinates are held as text, so no numeric range is checked on them here.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// A non-nullable int, so a picture saved without a sequence is written as 0.
        /// </summary>
        public int Sequence { get; set; }
        public string DamageLevelCode { get; set; }
        public string PictureToken { get; set; }
        public Nullable<bool> PictureInsurerApprove { get; set; }
        public string PictureInsurerRemark { get; set; }
        public Nullable<DateTime> PictureTakenDate { get; set; }
        public Nullable<bool> isActive { get; set; }
        public virtual DamageLevel DamageLv { get; set; }

        public Nullable<bool> IsWinAppDownloadImage { get; set; }
    }

    public class TaskPictureConfig : EntityTypeConfiguration<TaskPicture>
    {
        public TaskPictureConfig()
        {
            this.ToTable("TaskPicture");
            // Identity means the database assigns the id on insert; a value set before saving is
            // not sent and is replaced by the generated one.
            this.Property(t => t.PictureId).HasColumnName("picture_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            this.Property(t => t.TaskId).HasColumnName("task_id");
            this.Property(t => t.PictureParentId).HasColumnName("picture_parent_id");
            this.Property(t => t.PictureTypeId).HasColumnName("picture_type_id");
            this.Property(t => t.PicturePath).HasColumnName("picture_path");
            this.Property(t => t.PictureDesc).HasColumnName("picture_desc");
            this.Property(t => t.PictureApprove).HasColumnName("picture_approve");
            this.Property(t => t.PictureNotApprove).HasColumnName("picture_notapprove");
            this.Property(t => t.Latitude).HasColumnName("latitude");
            this.Property(t => t.Longitude).HasColumnName("longitude");
            this.Property(t => t.Sequence).HasColumnName("sequence");
            this.Property(t => t.DamageLevelCode).HasColumnName("damage_level_code");
            this.Property(t => t.PictureName).HasColumnName("picture_name");
            this.Property(t => t.PictureToken).HasColumnName("picture_token");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            this.Property(t => t.PictureTakenDate).HasColumnName("picture_taken_date");
            this.Property(t => t.PictureInsurerApprove).HasColumnName("picture_insurer_approve");
            this.Property(t => t.PictureInsurerRemark).HasColumnName("picture_insurer_remark");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.IsWinAppDownloadImage).HasColumnName("is_winapp_download_image");
            // A required relationship: a picture must point at an existing PictureType row through
            // PictureTypeId. WithMany() with no argument adds no collection on the PictureType
            // side.
            this.HasRequired(t => t.PictureType).WithMany().HasForeignKey(f => f.PictureTypeId);
            // An optional self-relationship, so a null PictureParentId leaves the picture without
            // a parent.
            this.HasOptional(t => t.PictureParent).WithMany().HasForeignKey(f => f.PictureParentId);
            // Also required, so DamageLevelCode is treated as a mandatory foreign key to
            // DamageLevel even though its type is a string that could be null.
            this.HasRequired(t => t.DamageLv).WithMany().HasForeignKey(f => f.DamageLevelCode);
            this.HasKey(t => t.PictureId);
        }
    }
}
