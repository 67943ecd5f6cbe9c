/*
 * Describes one accident record keyed by task id and maps it to the NA table with snake_case
 * columns, using Entity Framework 6 fluent configuration in NaConfig. NaConfig ties the three
 * location codes to required Province, Aumphur and District rows. It ties the result case id to an
 * optional ResultCase row, so those navigations can be loaded from the same entity. A second group
 * of Accident* properties and ResultCaseName is excluded from the mapping. Those properties exist
 * only in memory, hold whatever a caller assigns, and are never read from or written to the table.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace MideFen.DataAccess.Entity
{
    public class Na
    {
        /// <summary>
        /// Primary key, a string stored in task_id, so at most one NA row can exist per task id.
        /// </summary>
        public String taskId { get; set; }
        public string naAccidentPlance { get; set; }
        public string naAccidentProvinceCode { get; set; }
        /// <summary>
        /// Loaded through naAccidentProvinceCode. NaConfig marks the relationship required, so EF
        /// treats that code column as not nullable.
        /// </summary>
        public virtual Province naAccidentProvince { get; set; }
        public virtual Aumphur naAccidentAumphur { get; set; }
        public string naAccidentAmphurCode { get; set; }
        public virtual District naAccidentDistrict { get; set; }
        public string naAccidentDistrictCode { get; set; }
        public Nullable<DateTime> naAccidentDate { get; set; }
        public string naAccidentDetail { get; set; }
        public Nullable<Boolean> naInsIsDrive { get; set; }
        public string naRelationDesc { get; set; }
        public string naSerialNumber { get; set; }
        public Nullable<DateTime> naSerialDate { get; set; }
        /// <summary>
        /// Foreign key for the optional resultCase; null means no result case is linked.
        /// </summary>
        public string resultCaseId { get; set; }
        public virtual ResultCase resultCase { get; set; }
        public string naException { get; set; }
        public Nullable<DateTime> updateDate { get; set; }
        public string updateBy { get; set; }

        /// <summary>
        /// The amounts, counts and flags below are nullable, so null and zero are distinct stored
        /// values in these columns.
        /// </summary>
        public Nullable<Double> damageInsurerCar { get; set; }
        public Nullable<Double> damageThirdPartyCar { get; set; }
        public Nullable<Boolean> isWounded { get; set; }
        public Nullable<int> woundedTotal { get; set; }
        public Nullable<Boolean> isDeceased { get; set; }
        public Nullable<int> deceasedTotal { get; set; }
        public Nullable<Double> claimRequest { get; set; }
        public Nullable<Double> deduct { get; set; }
        public Nullable<Double> excess { get; set; }
        public Nullable<Boolean> isSameInform { get; set; }
        public string notInformDetail { get; set; }
        public string naNote { get; set; }
        public Nullable<Double> SummaryDamageInsurerCar { get; set; }

        /// <summary>
        /// From here down the properties are ignored by NaConfig and have no columns. After a query
        /// they hold their default null until code sets them.
        /// </summary>
        public string AccidentPlace { get; set; }
        public string AccidentProvinceCode { get; set; }
        public string AccidentProvinceName { get; set; }
        public string AccidentAmphurCode { get; set; }
        public string AccidentAmphurName { get; set; }
        public string AccidentDistrictCode { get; set; }
        public string AccidentDistrictName { get; set; }
        public string ResultCaseName { get; set; }


    }
    public class NaConfig : EntityTypeConfiguration<Na>
    {
        public NaConfig()
        {
            //table name on database
            ToTable("NA");

            //highlight Primary key
            HasKey(t => t.taskId);

            // Each column string must match the existing NA table exactly; EF does not check it
            // until a query runs against the database.
            Property(t => t.taskId)
            .HasColumnName("task_id");
            Property(t => t.naAccidentPlance)
                .HasColumnName("na_accident_plance");
            Property(t => t.naAccidentDate)
                .HasColumnName("na_accident_date");
            Property(t => t.naAccidentDetail)
                .HasColumnName("na_accident_detail");
            Property(t => t.naInsIsDrive)
                .HasColumnName("na_ins_isdrive");
            Property(t => t.naRelationDesc)
                .HasColumnName("na_relation_desc");
            Property(t => t.naSerialNumber)
                .HasColumnName("na_serial_number");
            Property(t => t.naSerialDate)
            .HasColumnName("na_serial_date");
            Property(t => t.resultCaseId)
                .HasColumnName("results_case_id");
            Property(t => t.naException)
                .HasColumnName("na_exception");
            Property(t => t.naAccidentProvinceCode)
                .HasColumnName("na_accident_provice");
            Property(t => t.naAccidentAmphurCode)
                .HasColumnName("na_accident_aumphur");
            Property(t => t.naAccidentDistrictCode)
                .HasColumnName("na_accident_district");

            Property(t => t.damageInsurerCar)
                .HasColumnName("damage_insurer_car");

            Property(t => t.damageThirdPartyCar)
                .HasColumnName("damage_thirdparty_car");

            Property(t => t.isWounded)
                .HasColumnName("is_wounded");

            Property(t => t.woundedTotal)
                .HasColumnName("wounded_total");

            Property(t => t.isDeceased)
                .HasColumnName("is_deceased");

            Property(t => t.deceasedTotal)
                .HasColumnName("deceased_total");

            Property(t => t.claimRequest)
                .HasColumnName("claim_request");

            Property(t => t.deduct)
                .HasColumnName("deduct");

            Property(t => t.excess)
                .HasColumnName("excess");

            Property(t => t.isSameInform)
                .HasColumnName("is_same_inform");

            Property(t => t.notInformDetail)
                .HasColumnName("not_inform_detail");

            Property(t => t.naNote)
                .HasColumnName("na_note");

            Property(t => t.SummaryDamageInsurerCar)
                .HasColumnName("summary_damage_insurer_car");


            // Audit columns, set by callers; nothing in this mapping fills them automatically.
            Property(t => t.updateDate)
                    .HasColumnName("update_date");
            Property(t => t.updateBy)
                    .HasColumnName("update_by");

            // Removing any of these Ignore calls makes EF expect a column of the conventional name
            // in NA, and queries fail if it is absent.
            Ignore(t => t.AccidentProvinceCode);
            Ignore(t => t.AccidentProvinceName);
            Ignore(t => t.AccidentProvinceCode);
            Ignore(t => t.AccidentAmphurName);
            Ignore(t => t.AccidentAmphurCode);
            Ignore(t => t.AccidentPlace);
            Ignore(t => t.AccidentDistrictCode);
            Ignore(t => t.AccidentDistrictName);
            Ignore(t => t.ResultCaseName);

            // WithMany() with no argument means Province, Aumphur and District carry no collection
            // back to Na, so the link is navigable only from this side. Because it is required, EF
            // uses an inner join when these navigations are included.
            HasRequired(t => t.naAccidentProvince)
                .WithMany()
            .HasForeignKey(f => f.naAccidentProvinceCode);
            HasRequired(t => t.naAccidentAumphur)
                .WithMany()
            .HasForeignKey(f => f.naAccidentAmphurCode);
            HasRequired(t => t.naAccidentDistrict)
                .WithMany()
            .HasForeignKey(f => f.naAccidentDistrictCode);

            // Optional, so resultCaseId may be null, and EF uses an outer join when resultCase is
            // included.
            HasOptional(t => t.resultCase)
                .WithMany()
            .HasForeignKey(t => t.resultCaseId);



        }
    }
}
