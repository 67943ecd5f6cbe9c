/*
 * Declares the TemplateNaResult entity and maps it onto the TemplateNaResult table with Entity
 * Framework 6 fluent configuration. Its column names are identical to the property names.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace MideFen.DataAccess.Entity
{
    public class TemplateNaResult
    {
        public string ID { get; set; }
        public string TemplateFormat { get; set; }
        public string TemplateName { get; set; }
        public string TemplateType { get; set; }
        /// <summary>
        /// isActive and sort are non-nullable, so their columns are required. A new entity saved
        /// without setting them writes false and 0.
        /// </summary>
        public bool isActive { get; set; }
        public Nullable<System.DateTime> createDate { get; set; }
        public Nullable<System.DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }
        public int sort { get; set; }
    }

	public class TemplateNaResultConfig : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<TemplateNaResult>
	{
		public TemplateNaResultConfig()
        {
            this.ToTable("TemplateNaResult");
            // Each HasColumnName repeats the name EF would choose by default, so renaming a
            // property later keeps it bound to the same column.
            this.Property(t => t.ID).HasColumnName("ID");
            this.Property(t => t.TemplateName).HasColumnName("TemplateName");
            this.Property(t => t.TemplateFormat).HasColumnName("TemplateFormat");
            this.Property(t => t.TemplateType).HasColumnName("TemplateType");
            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.createDate).HasColumnName("createDate");
            this.Property(t => t.updateDate).HasColumnName("updateDate");
            this.Property(t => t.createBy).HasColumnName("createBy");
            this.Property(t => t.updateBy).HasColumnName("updateBy");
            this.Property(t => t.sort).HasColumnName("sort");


            // ID is a string key with no generated option, so the caller has to assign a unique ID
            // before saving.
            this.HasKey(t => t.ID);
        }
	}
}
