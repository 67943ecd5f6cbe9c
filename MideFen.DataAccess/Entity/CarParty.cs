/*
 * Maps a third-party vehicle record to the "CarParty" table with Entity Framework 6 code-first.
 * CarParty holds the scalar columns and the navigation properties. CarPartyConfig gives each
 * scalar an explicit snake_case column name, ties each navigation to its key property with
 * HasForeignKey, and sets CarPartyId as the key. None of these mappings apply until a
 * CarPartyConfig instance is added to a DbModelBuilder's configurations.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Third-party vehicle on a task, holding vehicle, policy and driver details, and linked to
    /// CarDamage rows through CarPartyId.
    /// </summary>
    public class CarParty
    {
        /// <summary>
        /// Because the key is configured as Identity, EF leaves any value assigned here out of the
        /// insert and reads back the database value after SaveChanges.
        /// </summary>
        public Guid CarPartyId { get; set; }
        /// <summary>
        /// TaskId has no navigation and no relationship in the config, so it is stored only as a
        /// plain "task_id" column.
        /// </summary>
        public string TaskId { get; set; }     
        public string CarRegis { get; set; }
        /// <summary>
        /// CarModelId and the CarModel navigation describe one relationship. The config links them
        /// with HasForeignKey, so the string held here is what ends up in car_model_id.
        /// </summary>
        public string CarModelId { get; set; }  
        public virtual CarModel CarModel { get; set; }
        public Nullable<int> CarTypeID { get; set; }  
        public virtual CarType CarType { get; set; }
        /// <summary>
        /// CarYear is a non-nullable int, so an unset value is saved as 0, not NULL.
        /// </summary>
        public int CarYear { get; set; }
        public Nullable<int> CarColorId { get; set; }
        public virtual CarColor CarColor { get; set; }  
        /// <summary>
        /// CarMile is kept as a string, so nothing at this layer checks that it is numeric or does
        /// arithmetic on it.
        /// </summary>
        public string CarMile { get; set; }
        public string CarEngine { get; set; }
        public string CarChassis { get; set; }
        public string PolicyNo { get; set; }
        /// <summary>
        /// PolicyInsurerId is the string key for the PolicyInsurer navigation and is stored in the
        /// "policy_ins_id" column.
        /// </summary>
        public string PolicyInsurerId { get; set; }
        public virtual Insurer PolicyInsurer { get; set; }
        public string PolicyType { get; set; }
        public string PolicyStatus { get; set; }
        public string PolicyOwner { get; set; }
        /// <summary>
        /// Both policy dates are nullable, so a party can be saved with neither, either or both
        /// set.
        /// </summary>
        public Nullable<System.DateTime> PolicyStartDate { get; set; }
        public Nullable<System.DateTime> PolicyEndDate { get; set; }
        public string ActNo { get; set; }
        public virtual CarBrand CarBrand { get; set; }
        public string CarBrandId { get; set; }
        public virtual Province CarRegisProvince { get; set; }
        /// <summary>
        /// Province is the target of both this key and CarDriverProvinceCode. Each has its own
        /// HasForeignKey, so they stay two separate relationships.
        /// </summary>
        public string CarRegisProvinceCode { get; set; }   
        /// <summary>
        /// PolicyDriver1 and PolicyDriver2 are free-text strings with no relationship mapped for
        /// them.
        /// </summary>
        public string PolicyDriver1 { get; set; }
        public string PolicyDriver2 { get; set; }
        public string PolicyClaimNo { get; set; }
        /// <summary>
        /// CarDriverName, CarDriverFirstName and CarDriverLastName are each mapped to their own
        /// column. No value here is built from the others.
        /// </summary>
        public string CarDriverName { get; set; }
        public Nullable<System.DateTime> CarDriverBirthday { get; set; }
        /// <summary>
        /// CarDriverAge and CarDriverBirthday are stored separately and nothing here computes one
        /// from the other, so they only agree if callers set both.
        /// </summary>
        public Nullable<int> CarDriverAge { get; set; }
        public string CarDriverIdCard { get; set; }
        public string CarDriverAddress { get; set; }
        public string CarDriverTel { get; set; }
        public string CarDriverRelation { get; set; }
        public string CarDriverLicenseCard { get; set; }
        public string CarDriverGender { get; set; }       
        /// <summary>
        /// CarDriverLicenseCardTypeId is the nullable int key for the CarDriverLicenseCardType
        /// navigation.
        /// </summary>
        public Nullable<int> CarDriverLicenseCardTypeId { get; set; }
        public virtual LicenseCardType CarDriverLicenseCardType { get; set; }        
        public Nullable<System.DateTime> CarDriverLicenseCardExpireDate { get; set; }
        public Nullable<System.DateTime> CarDriverLicenseCardIssuedDate { get; set; }
        /// <summary>
        /// The four audit fields are plain mapped columns. Nothing in this class fills them, so
        /// their values depend on the caller.
        /// </summary>
        public Nullable<System.DateTime> CreateDate { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string CreateBy { get; set; }
        public string UpdateBy { get; set; }
        /// <summary>
        /// A List rather than ICollection, and virtual, so EF can lazy-load the damages while a
        /// context is open.
        /// </summary>
        public virtual List<CarDamage> CarPartyDamages { get; set; }
        /// <summary>
        /// IsActive is a non-nullable bool, so a newly constructed CarParty is saved with false
        /// unless it is set.
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// SummaryDamageCar is a separate nullable column. It is not calculated from
        /// CarPartyDamages here.
        /// </summary>
        public Nullable<double> SummaryDamageCar { get; set; }
        public string CarDriverFirstName { get; set; }
        public string CarDriverLastName { get; set; }
        public string CarDriverTitleCode { get; set; }
        public virtual TitleName CarDriverTitle { get; set; }
        /// <summary>
        /// The three driver address codes are separate string keys, each with its own relationship.
        /// This mapping does not require the district and amphur to belong to the chosen province.
        /// </summary>
        public string CarDriverProvinceCode { get; set; }
        public string CarDriverAmphurCode { get; set; }
        public string CarDriverDistrictCode { get; set; }
        public virtual Aumphur CarDriverAmphur { get; set; }
        public virtual District CarDriverDistrict { get; set; }
        public virtual Province CarDriverProvince { get; set; }
        /// <summary>
        /// CarDriverRelationCode has an optional relationship, so null means no linked Relationship
        /// row.
        /// </summary>
        public Nullable<int> CarDriverRelationCode { get; set; }
        public virtual Relationship CarDriverRelationship { get; set; }
        /// <summary>
        /// CarCapacityCode is also optional, so a null value leaves CarCapacity unset.
        /// </summary>
        public Nullable<int> CarCapacityCode { get; set; }
        public virtual CarCapacities CarCapacity { get; set; }

    }

    /// <summary>
    /// CarPartyConfig collects the table, column, relationship and key settings for CarParty in a
    /// single EntityTypeConfiguration.
    /// </summary>
    public class CarPartyConfig : EntityTypeConfiguration<CarParty>
    {
        /// <summary>
        /// Every setting is recorded as the constructor runs and is read when the model is built.
        /// That is why the HasKey call at the end still defines the key.
        /// </summary>
        public CarPartyConfig()
        {
             // Table & Column Mappings
            this.ToTable("CarParty");
            // Identity on the Guid key means the database generates it on insert.
            this.Property(t => t.CarPartyId)
                .HasColumnName("car_party_id")
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Column names are given explicitly. Renaming a C# property leaves its column
            // unchanged, but each string must match the table's column name as written.
            this.Property(t => t.TaskId).HasColumnName("task_id");   
            this.Property(t => t.CarRegis).HasColumnName("car_regis");   
            this.Property(t => t.CarYear).HasColumnName("car_year");
            this.Property(t => t.CarMile).HasColumnName("car_mile");
            this.Property(t => t.CarEngine).HasColumnName("car_engine");
            this.Property(t => t.CarChassis).HasColumnName("car_chassis");
            this.Property(t => t.PolicyNo).HasColumnName("policy_no");
            this.Property(t => t.PolicyType).HasColumnName("policy_type");
            this.Property(t => t.PolicyStatus).HasColumnName("policy_status");
            this.Property(t => t.PolicyOwner).HasColumnName("policy_owner");
            this.Property(t => t.PolicyStartDate).HasColumnName("policy_startdate");
            this.Property(t => t.PolicyEndDate).HasColumnName("policy_enddate");
            this.Property(t => t.CarModelId).HasColumnName("car_model_id");
            this.Property(t => t.CarTypeID).HasColumnName("car_type_id");
            this.Property(t => t.CarColorId).HasColumnName("car_color_id");
            this.Property(t => t.PolicyInsurerId).HasColumnName("policy_ins_id");
            this.Property(t => t.CarBrandId).HasColumnName("car_brand_id");
            // The column is spelled "car_regis_provice"; it has to match the table exactly.
            this.Property(t => t.CarRegisProvinceCode).HasColumnName("car_regis_provice"); 
            this.Property(t => t.PolicyDriver1).HasColumnName("policy_driver1");  
            this.Property(t => t.PolicyDriver2).HasColumnName("policy_driver2");
            this.Property(t => t.PolicyClaimNo).HasColumnName("policy_claim_no");
            this.Property(t => t.CarDriverName).HasColumnName("car_driver_name");  
            this.Property(t => t.CarDriverBirthday).HasColumnName("car_driver_birthday");  
            this.Property(t => t.CarDriverAge).HasColumnName("car_driver_age"); 
            // Mixed-case names such as "car_driver_idCard" and "car_driver_license_Card" are
            // passed exactly as written. Keep them in step with the table when they change.
            this.Property(t => t.CarDriverIdCard).HasColumnName("car_driver_idCard"); 
            this.Property(t => t.CarDriverAddress).HasColumnName("car_driver_address");
            this.Property(t => t.CarDriverTel).HasColumnName("car_driver_tel"); 
            this.Property(t => t.CarDriverRelation).HasColumnName("car_driver_relation"); 
            this.Property(t => t.CarDriverLicenseCard).HasColumnName("car_driver_license_Card");
            this.Property(t => t.CarDriverGender).HasColumnName("car_driver_gender");
            this.Property(t => t.CarDriverLicenseCardTypeId).HasColumnName("car_driver_license_Card_type_id");              
            this.Property(t => t.CarDriverLicenseCardExpireDate).HasColumnName("car_driver_license_Card_expire_date");
            this.Property(t => t.CarDriverLicenseCardIssuedDate).HasColumnName("car_driver_license_Card_issued_date");
            this.Property(t => t.ActNo).HasColumnName("act_no");
            this.Property(t => t.CreateDate).HasColumnName("create_date");
            this.Property(t => t.UpdateDate).HasColumnName("update_date");
            this.Property(t => t.CreateBy).HasColumnName("create_by");
            this.Property(t => t.UpdateBy).HasColumnName("update_by");
            // IsActive maps to "isActive", which is camel case rather than the snake case used
            // elsewhere.
            this.Property(t => t.IsActive).HasColumnName("isActive");
            this.Property(t => t.SummaryDamageCar).HasColumnName("summary_damage_car");
            this.Property(t => t.CarDriverFirstName).HasColumnName("car_driver_first_name");
            this.Property(t => t.CarDriverLastName).HasColumnName("car_driver_last_name");
            this.Property(t => t.CarDriverTitleCode).HasColumnName("car_driver_title_code");
            this.Property(t => t.CarDriverRelationCode).HasColumnName("car_driver_relation_code");
            this.Property(t => t.CarCapacityCode).HasColumnName("capacity_code");
            this.Property(t => t.CarDriverAmphurCode).HasColumnName("car_driver_amphur_code");
            this.Property(t => t.CarDriverDistrictCode).HasColumnName("car_driver_district_code");
            this.Property(t => t.CarDriverProvinceCode).HasColumnName("car_driver_province_code"); 
            

            //Relationship
            this.HasRequired(t => t.CarBrand)
                .WithMany()
                .HasForeignKey(f => f.CarBrandId);

            // WithMany() with no argument means many CarParty rows can share one CarModel, and
            // CarModel gets no collection back to CarParty. The other single-key relationships
            // below follow the same pattern.
            this.HasRequired(t => t.CarModel)
                .WithMany()
                .HasForeignKey(f => f.CarModelId);

            // HasRequired on a nullable int foreign key (CarTypeID, CarColorId and the others)
            // makes EF treat the relationship as required, which can conflict with saving a null
            // value.
            this.HasRequired(t => t.CarType)
                .WithMany()
                .HasForeignKey(f => f.CarTypeID);

            // CarColor is keyed by the nullable int CarColorId, so the existing note on required
            // nullable keys applies here too.
            this.HasRequired(t => t.CarColor)
                .WithMany()
                .HasForeignKey(f => f.CarColorId);

            // PolicyInsurer is tied to PolicyInsurerId, the string stored in "policy_ins_id".
            this.HasRequired(t => t.PolicyInsurer)
                .WithMany()
                .HasForeignKey(f => f.PolicyInsurerId);

            // This relationship uses CarRegisProvinceCode. CarDriverProvince below uses
            // CarDriverProvinceCode, so the two links to Province never share a column.
            this.HasRequired(t => t.CarRegisProvince)
                .WithMany()
                .HasForeignKey(f => f.CarRegisProvinceCode);

            // The license card type uses a nullable int key under a required relationship, like
            // CarType and CarColor.
            this.HasRequired(t => t.CarDriverLicenseCardType)
                .WithMany()
                .HasForeignKey(f => f.CarDriverLicenseCardTypeId);

            // Damages are optional on the party side, so a CarDamage row may have a null
            // CarPartyId. Without WillCascadeOnDelete, EF's default is no cascade delete for an
            // optional relationship.
            this.HasMany(t => t.CarPartyDamages)
                .WithOptional()
                .HasForeignKey(m => m.CarPartyId);
            
            // The int CarDriverRelationCode links to Relationship, while the CarDriverRelation
            // string is mapped to its own column and is not tied to this navigation.
            this.HasOptional(t => t.CarDriverRelationship)
                .WithMany()
                .HasForeignKey(f => f.CarDriverRelationCode);

            // The driver's title is linked by the string CarDriverTitleCode, not by an int.
            this.HasRequired(t => t.CarDriverTitle)
                .WithMany()
                .HasForeignKey(f => f.CarDriverTitleCode);

            // The amphur link uses CarDriverAmphurCode, which is stored in
            // "car_driver_amphur_code".
            this.HasRequired(t => t.CarDriverAmphur)
                .WithMany()
                .HasForeignKey(f => f.CarDriverAmphurCode);

            // The district link is independent of the amphur link above, so EF does not check that
            // the two codes match each other.
            this.HasRequired(t => t.CarDriverDistrict)
                .WithMany()
                .HasForeignKey(f => f.CarDriverDistrictCode);

            // The driver's province is required through CarDriverProvinceCode, separate from the
            // registration province above.
            this.HasRequired(t => t.CarDriverProvince)
                .WithMany()
                .HasForeignKey(f => f.CarDriverProvinceCode);
            
            // CarCapacityCode maps to the column "capacity_code", without the "car_" prefix.
            this.HasOptional(t => t.CarCapacity)
                .WithMany()
                .HasForeignKey(f => f.CarCapacityCode);

            //primary_key
            this.HasKey(t => t.CarPartyId);
        }
    }
}
