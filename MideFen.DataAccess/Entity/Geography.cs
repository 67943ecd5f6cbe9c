/*
 * Describes a geography lookup row and maps it to the Geography table with Entity Framework's
 * fluent API. The mapping renames each property to its column and links each geography to its
 * provinces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class Geography
    {
        public int geoID { get; set; }
        public string geoName { get; set; }

        public bool isActive { get; set; }
        public int sort { get; set; }
        public DateTime? createDate { get; set; }
        public DateTime? updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

        /// <summary>
        /// Not virtual, so EF will not lazy-load provinces. Callers get them only by eager loading
        /// with Include, or when the provinces are already tracked by the same context.
        /// </summary>
        public ICollection<Province> province { get; set; }

    }


    public class GeographyConfig : EntityTypeConfiguration<Geography>
    {
        public GeographyConfig()
            : base()
        {            
            this.ToTable("Geography");
            this.Property(t => t.geoID).HasColumnName("GEO_ID");
            this.Property(t => t.geoName).HasColumnName("GEO_NAME");            

            this.Property(t => t.isActive).HasColumnName("isActive");
            this.Property(t => t.sort).HasColumnName("sort");
            this.Property(t => t.createDate).HasColumnName("create_date");
            this.Property(t => t.updateDate).HasColumnName("update_date");
            this.Property(t => t.createBy).HasColumnName("create_by");
            this.Property(t => t.updateBy).HasColumnName("update_by");

            this.HasKey(p => p.geoID);

            // Each Province must belong to a geography. No foreign key property is named here, so
            // EF picks the Province-side column by its own conventions.
            HasMany(t => t.province)
            .WithRequired();
        }
    }
}
