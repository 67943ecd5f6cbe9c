/*
 * Links a company, an insurer and a department, with a sort value and creation stamps, and maps
 * the link to the InsurerDepConfig table.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class InsurerDepConfig
    {
        public Guid comId { get; set; }
        public string insId { get; set; }
        public string depId { get; set; }
        public int sort { get; set; }

        public DateTime? createDate { get; set; }
        public string createBy { get; set; }

        public virtual Company Company { get; set; }        
        public virtual Department Department { get; set; }
                        
    }


    public class InsurerDepConfigConfig : EntityTypeConfiguration<InsurerDepConfig>
    {
        public InsurerDepConfigConfig()
            : base()
        {

            this.ToTable("InsurerDepConfig");

            this.Property(t => t.comId).HasColumnName("com_id");
            this.Property(t => t.insId).HasColumnName("Ins_id");
            this.Property(t => t.depId).HasColumnName("dep_id");
            this.Property(t => t.sort).HasColumnName("sort");     
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.createBy).HasColumnName("create_by");

            // Composite key: one row per company, insurer and department. DbSet.Find expects its
            // key values in this order: comId, insId, depId.
            this.HasKey(p => new { p.comId, p.insId, p.depId }); 

        
            // Both links are required. comId and depId, which are part of the key, also serve as
            // foreign keys to Company and Department.
            HasRequired(f => f.Company).WithMany().HasForeignKey(f => f.comId);
            HasRequired(f => f.Department).WithMany().HasForeignKey(f => f.depId);
            
        }
    }
}
