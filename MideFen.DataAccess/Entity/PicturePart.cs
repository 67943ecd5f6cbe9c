/*
 * Describes a named picture part with a group, a code, a spreadsheet column reference, a sort
 * order and a car type, and maps it to the PicturePart table. Only plain columns are mapped and no
 * relationships are configured. Any link from a part to other data goes through these stored
 * string values.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class PicturePart
    {
        public int PicturePartId { get; set; }
        public string PicturePartName { get; set; }
        public string PicturePartGroup { get; set; }
        public string PicturePartCode { get; set; }
        /// <summary>
        /// Stored as free text in excel_column; the mapping places no length or format limit on it.
        /// </summary>
        public string ExcelColumn { get; set; }
        public bool IsActive { get; set; }
        public int Sort { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        /// <summary>
        /// The property name differs from its column; it is stored in car_type.
        /// </summary>
        public string CarTypePart { get; set; }
    }
    public class PicturePartConfig : EntityTypeConfiguration<PicturePart>
    {
        public PicturePartConfig()
        {
            //table name on database
            ToTable("PicturePart");

            // Int key, so EF6 treats it as an identity by convention, and inserts leave it unset.
            HasKey(t => t.PicturePartId);
            Property(t => t.PicturePartId)
                .HasColumnName("picture_part_id");
            // Length limits of 250 for the name and 50 for the group are checked by EF validation
            // on save; the other strings are unbounded in the model.
            Property(t => t.PicturePartName)
                .HasColumnName("picture_part_name")
                .HasMaxLength(250);
            Property(t => t.PicturePartGroup)
                .HasColumnName("picture_part_group")
                .HasMaxLength(50);

            Property(t => t.PicturePartCode)
                .HasColumnName("picture_part_code");

            Property(t => t.ExcelColumn)
                .HasColumnName("excel_column");

            Property(t => t.IsActive)
                .HasColumnName("is_active");

            Property(t => t.Sort)
                 .HasColumnName("sort");

            Property(t => t.createDate)
                    .HasColumnName("create_date");
            Property(t => t.updateDate)
                    .HasColumnName("update_date");

            Property(t => t.createBy)
                    .HasColumnName("create_by");
            Property(t => t.updateBy)
                    .HasColumnName("update_by");

            Property(t => t.CarTypePart)
                    .HasColumnName("car_type");


        }
    }
}
