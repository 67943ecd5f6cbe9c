/*
 * Maps a row of survey answers to tbtradvertisepersonsurvey, with every property typed as string,
 * the key included, and each column given a lower-case or snake_case name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.MySqlEntity
{
    public class TRAdvertisePersonSurvey
    {
        /// <summary>
        /// The string key allows at most one row per value and is never store-generated, so it must
        /// be set before insert. TRAdvertise has an int property with the same name, but no
        /// relationship between the two is configured, so any join between them needs an explicit
        /// conversion.
        /// </summary>
        public string TRAdvertiseID { get; set; }
        public string Car { get; set; }
        public string CarAccident { get; set; }
        /// <summary>
        /// Since all fields are strings, any numeric value is stored as text and parsing is left to
        /// whatever reads these rows.
        /// </summary>
        public string CboPatient { get; set; }
        public string CboDead { get; set; }
        public string Patient { get; set; }
        public string Dead { get; set; }
        public string Claim { get; set; }
        public string Deduct { get; set; }
        public string Exceed { get; set; }
        public string Tf { get; set; }
        public string Comment { get; set; }
        public string CreateEmp { get; set; }
    }

    public class TRAdvertisePersonSurveyConfig : EntityTypeConfiguration<TRAdvertisePersonSurvey>
    {
        public TRAdvertisePersonSurveyConfig()
        {
            // Table & Column Mappings
            this.ToTable("tbtradvertisepersonsurvey");
            this.Property(t => t.TRAdvertiseID).HasColumnName("tbtradvertiseid");
            this.Property(t => t.Car).HasColumnName("car");
            this.Property(t => t.CarAccident).HasColumnName("caraccident");
            this.Property(t => t.CboPatient).HasColumnName("cbo_patient");
            this.Property(t => t.CboDead).HasColumnName("cbo_dead");
            this.Property(t => t.Patient).HasColumnName("patient");
            this.Property(t => t.Dead).HasColumnName("dead");
            this.Property(t => t.Claim).HasColumnName("claim");
            this.Property(t => t.Deduct).HasColumnName("deduct");
            this.Property(t => t.Exceed).HasColumnName("exceed");
            this.Property(t => t.Tf).HasColumnName("tf");
            this.Property(t => t.Comment).HasColumnName("comment");
            this.Property(t => t.CreateEmp).HasColumnName("create_emp");

            // Primary Key
            this.HasKey(t => t.TRAdvertiseID);
        }
    } 
}
