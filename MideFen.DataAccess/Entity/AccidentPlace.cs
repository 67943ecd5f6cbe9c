/*
 * Maps an accident location to a database table with Entity Framework code-first. AccidentPlace
 * holds a place name, three nullable area codes, coordinates and create/update stamps.
 * AccidentPlaceConfig binds each property to a snake_case column of the AccidentPlace table and
 * makes taskId the key. Renaming a property here means its HasColumnName line has to keep pointing
 * at the same column.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class AccidentPlace
    {
        public string taskId { get; set; }
        public string accidentPlaceName { get; set; }
        /// <summary>
        /// The area codes are nullable integers, so a row can be saved with only a name or
        /// coordinates and no area codes.
        /// </summary>
        public Nullable<int> accidentProvince { get; set; }
        public Nullable<int> accidentAmphur { get; set; }
        public Nullable<int> accidentDistrict { get; set; }
        /// <summary>
        /// Coordinates are stored as strings, not numbers, so any distance math has to parse them
        /// first.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
        public Nullable<System.DateTime> createDate { get; set; }
        public Nullable<System.DateTime> updateDate { get; set; }
        public string createBy { get; set; }
        public string updateBy { get; set; }

    }

    public class AccidentPlaceConfig : EntityTypeConfiguration<AccidentPlace>
    {
        public AccidentPlaceConfig()
        {
            ToTable("AccidentPlace");
            Property(t => t.taskId).HasColumnName("task_id");
            Property(t => t.accidentPlaceName).HasColumnName("accident_place_name");
            Property(t => t.accidentProvince).HasColumnName("accident_province");
            Property(t => t.accidentAmphur).HasColumnName("accident_amphur");
            Property(t => t.accidentDistrict).HasColumnName("accident_district");
            Property(t => t.latitude).HasColumnName("latitude");
            Property(t => t.longitude).HasColumnName("longitude");
            Property(t => t.createDate).HasColumnName("create_date");
            Property(t => t.updateDate).HasColumnName("update_date");
            Property(t => t.createBy).HasColumnName("create_by");
            Property(t => t.updateBy).HasColumnName("update_by");
            // taskId is the primary key, so each task has at most one accident place row, and a
            // second insert with the same taskId fails on the key.
            HasKey(t => t.taskId);
        }

    }
}
