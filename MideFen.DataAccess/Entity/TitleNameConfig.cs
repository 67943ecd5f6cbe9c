/*
 * Stores title names in the TitleName table: a string code, the title text, an active flag, a sort
 * order and creation and update audit fields. It mirrors the TaskType shape, but no length limit
 * is set on the title text. The string code is the primary key, so callers supply it and keep it
 * unique.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class TitleName
    {
        public string titleCode { get; set; }
        public string titleName { get; set; }
        /// <summary>
        /// isActive and sort are non-nullable, so a new row gets false and 0 unless set.
        /// </summary>
        public bool isActive { get; set; }
        public int sort { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
    }
    public class TitleNameConfig : EntityTypeConfiguration<TitleName>
    {
        public TitleNameConfig()
        {

            // Table & Column Mappings
            this.ToTable("TitleName");
            // The code becomes the key below; with no generated option, EF sends the value the
            // caller sets.
            Property(t => t.titleCode).HasColumnName("title_code");
            // No HasMaxLength here, so EF validation places no length limit on the title.
            Property(t => t.titleName).HasColumnName("title_name");
            Property(t => t.isActive).HasColumnName("isActive");
            Property(t => t.sort).HasColumnName("sort");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");
            // Primary Key
            this.HasKey(t => t.titleCode);

        }
    }
}
