/*
 * Lookup entity for picture types, mapped to the PictureType table. It is keyed by a string id and
 * refers to a parent type and a task type by id only, with sort order, an active flag and audit
 * columns.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class PictureType
    {
        /// <summary>
        /// String key, so EF does not generate it; callers must supply a unique id before adding.
        /// </summary>
        public string pictureTypeId { get; set; }
        public string pictureType { get; set; }
        /// <summary>
        /// Holds another pictureTypeId to form a hierarchy, but no relationship is configured. EF
        /// neither checks that the parent exists nor offers a navigation to it, and null is
        /// allowed.
        /// </summary>
        public string parentPictureTypeId { get; set; }
        public bool isActive { get; set; }
        public int sort { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        /// <summary>
        /// A plain string column with no foreign key configured.
        /// </summary>
        public string taskTypeId { get; set; }

    }
    public class PictureTypeConfig : EntityTypeConfiguration<PictureType>
    {
        public PictureTypeConfig()
        {
            //table name on database
            ToTable("PictureType");

            //highlight Primary key
            HasKey(t => t.pictureTypeId);
            Property(t => t.pictureTypeId)
                .HasColumnName("picture_type_id");
            Property(t => t.pictureType)
                    .HasColumnName("picture_type");
            Property(t => t.parentPictureTypeId)
                    .HasColumnName("parent_picture_type_id");
            Property(t => t.isActive)
                   .HasColumnName("isActive");
            Property(t => t.sort)
                .HasColumnName("sort");
            Property(t => t.createDate)
                   .HasColumnName("create_date");
            Property(t => t.updateDate)
                    .HasColumnName("update_date");
            Property(t => t.createBy)
                   .HasColumnName("create_by");
            Property(t => t.updateBy)
                    .HasColumnName("update_by");
            Property(t => t.taskTypeId)
                    .HasColumnName("task_type_id");
        }
    }

}
