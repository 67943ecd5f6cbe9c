/*
 * Maps employee records, with sign-in fields and create/modify audit stamps, to tbmtemployee. The
 * entity holds plain values only, and EmployeeConfig supplies every column name, the length limits
 * on several strings and the string key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class Employee
    {
        /// <summary>
        /// empCode is the primary key, so it must be set before insert and unique per row; a string
        /// key is never store-generated, and values over ten characters fail validation on save.
        /// </summary>
        public string empCode { get; set; }
        public string titleOfCourtesy { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public int positions { get; set; }
        public string mobile { get; set; }
        public string FAuthorize { get; set; }
        /// <summary>
        /// createDate and modifyDate are non-nullable DateTime, so an unset value is saved as the
        /// default DateTime rather than NULL, and a NULL column cannot be loaded into this type.
        /// </summary>
        public DateTime createDate { get; set; }
        public string createBy { get; set; }
        public DateTime modifyDate { get; set; }
        public string modifyBy { get; set; }
        public string userID { get; set; }
        public string password { get; set; }
        public int status { get; set; }

    }

    public class EmployeeConfig : EntityTypeConfiguration<Employee>
    {
        /// <summary>
        /// Each HasMaxLength feeds Entity Framework's validation, so SaveChanges rejects an entity
        /// whose string exceeds its limit; for example, a mobile value of eleven characters fails
        /// before any SQL is sent.
        /// </summary>
        public EmployeeConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbmtemployee");

            //Attribute
            this.Property(t => t.empCode)
                .HasColumnName("empCode")
                .HasMaxLength(10);
            this.Property(t => t.titleOfCourtesy)
                .HasColumnName("titleOfCourtesy")
                .HasMaxLength(10);
            this.Property(t => t.firstName)
                .HasColumnName("firstName")
                .HasMaxLength(50);
            this.Property(t => t.lastName)
                .HasColumnName("lastName")
                .HasMaxLength(80);
            this.Property(t => t.positions).HasColumnName("positions");
            this.Property(t => t.mobile)
                .HasColumnName("mobile")
                .HasMaxLength(10);
            // FAuthorize is limited to a single character.
            this.Property(t => t.FAuthorize)
                .HasColumnName("FAuthorize")
                .HasMaxLength(1);
            this.Property(t => t.createDate).HasColumnName("createDate");
            this.Property(t => t.createBy).HasColumnName("createBy");
            this.Property(t => t.modifyDate).HasColumnName("modifyDate");
            this.Property(t => t.modifyBy).HasColumnName("modifyBy");
            this.Property(t => t.userID).HasColumnName("userID");
            this.Property(t => t.password).HasColumnName("password");
            this.Property(t => t.status).HasColumnName("status");

            //Primary Key
            this.HasKey(t => t.empCode);
        }
    } 
}
