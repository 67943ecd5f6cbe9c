/*
 * Maps AccidentType to the AccidentType table, gives each property its column name and makes
 * AccidentTypeId the primary key; SummaryOfCaseConfig points its required AccidentTypeId foreign
 * key at this key.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class AccidentTypeConfig : EntityTypeConfiguration<AccidentType>
    {

        public AccidentTypeConfig()
        {
            //mapping table
            ToTable("AccidentType");
            // AccidentTypeId is a single int key, so by convention EF treats it as
            // database-generated and leaves it out of inserts.
            Property(t => t.AccidentTypeId).HasColumnName("accident_type_id");
            Property(t => t.AccidentTypeName).HasColumnName("accident_type_name");
            Property(t => t.AccidentTypeNameEn).HasColumnName("accident_type_name_en");
            // The column keeps the name isActive, unlike the snake_case columns around it, so this
            // mapping must name it exactly.
            Property(t => t.IsActive).HasColumnName("isActive");
            Property(t => t.Sort).HasColumnName("sort");
            Property(t => t.CreateDate).HasColumnName("create_date");
            Property(t => t.UpdateDate).HasColumnName("update_date");
            Property(t => t.CreateBy).HasColumnName("create_by");
            Property(t => t.UpdateBy).HasColumnName("update_by");
            Property(t => t.AccidentTypeSolnonor).HasColumnName("accident_type_solnonor");
            //primary			
            HasKey(t => t.AccidentTypeId);
        }
    }
}
