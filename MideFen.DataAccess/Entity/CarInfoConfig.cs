/*
 * Maps CarInfo onto the CarInfo table with EF6's fluent API. Each scalar property gets an explicit
 * column name, and five display-name properties are left out of the table. Each lookup is linked
 * through a foreign-key property on CarInfo itself. The constructor only records settings for EF,
 * which builds the model once this configuration is registered, so the order of the statements
 * does not change the result.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace MideFen.DataAccess.Entity
{
    public class CarInfoConfig : EntityTypeConfiguration<CarInfo>
    {
        public CarInfoConfig()
        {
            this.ToTable("CarInfo");
            this.Property(t => t.taskId).HasColumnName("task_id");
            this.Property(t => t.carRegis).HasColumnName("car_regis");
            this.Property(t => t.carYear).HasColumnName("car_year");
            this.Property(t => t.carMile).HasColumnName("car_mile");
            this.Property(t => t.carEngine).HasColumnName("car_engine");
            this.Property(t => t.carChassis).HasColumnName("car_chassis");
            this.Property(t => t.policyNo).HasColumnName("policy_no");
            this.Property(t => t.policyType).HasColumnName("policy_type");
            this.Property(t => t.policyStatus).HasColumnName("policy_status");
            this.Property(t => t.policyOwner).HasColumnName("policy_owner");
            this.Property(t => t.policyStartDate).HasColumnName("policy_startdate");
            this.Property(t => t.policyEndDate).HasColumnName("policy_enddate");
            this.Property(t => t.carModelId).HasColumnName("car_model_id");
            this.Property(t => t.carTypeID).HasColumnName("car_type_id");
            this.Property(t => t.carColorId).HasColumnName("car_color_id");
            this.Property(t => t.policyInsurerId).HasColumnName("policy_ins_id");
            this.Property(t => t.carBrandId).HasColumnName("car_brand_id");
            // The column name is taken as it is spelled in the database, not derived from the
            // property name, so this string must stay as written.
            this.Property(t => t.carRegisProvinceCode).HasColumnName("car_regis_provice");
            this.Property(t => t.policyDriver1).HasColumnName("policy_driver1");
            this.Property(t => t.policyDriver2).HasColumnName("policy_driver2");
            this.Property(t => t.policyClaimNo).HasColumnName("policy_claim_no");
            this.Property(t => t.actNo).HasColumnName("act_no");
            this.Property(t => t.CarDriverName).HasColumnName("car_driver_name");
            this.Property(t => t.CarDriverBirthday).HasColumnName("car_driver_birthday");
            this.Property(t => t.CarDriverAge).HasColumnName("car_driver_age");
            this.Property(t => t.CarDriverIdcard).HasColumnName("car_driver_idcard");
            this.Property(t => t.CarDriverAddress).HasColumnName("car_driver_address");
            this.Property(t => t.CarDriverTel).HasColumnName("car_driver_tel");
            this.Property(t => t.CarDriverRelation).HasColumnName("car_driver_relation");
            this.Property(t => t.CarDriverLicenseCard).HasColumnName("car_driver_license_card");
            this.Property(t => t.CarDriverGender).HasColumnName("car_driver_gender");
            this.Property(t => t.CarDriverLicenseCardTypeId).HasColumnName("car_driver_license_card_type_id");
            this.Property(t => t.CarDriverLicenseCardExpireDate).HasColumnName("car_driver_license_card_expire_date");
            this.Property(t => t.CarDriverLicenseCardIssuedDate).HasColumnName("car_driver_license_card_issued_date");
            this.Property(t => t.IsPolicyClaimNoAutoGen).HasColumnName("is_policy_claim_no_auto_gen");
            this.Property(t => t.CarDriverFName).HasColumnName("car_driver_first_name");
            this.Property(t => t.CarDriverLName).HasColumnName("car_driver_last_name");
            this.Property(t => t.CarDriverTitleCode).HasColumnName("car_driver_title_code");
            this.Property(t => t.CarDriverRelationCode).HasColumnName("car_driver_relation_code");
            // This is the only car column without the car_ prefix; CarCapacityCode is also the
            // foreign key for the required CarCapacity link below.
            this.Property(t => t.CarCapacityCode).HasColumnName("capacity_code");
            this.Property(t => t.CarDriverAmphurCode).HasColumnName("car_driver_amphur_code");
            this.Property(t => t.CarDriverDistrictCode).HasColumnName("car_driver_district_code");
            this.Property(t => t.CarDriverProvinceCode).HasColumnName("car_driver_province_code");
            
            
            //ignore columns
            this.Ignore(t => t.CarDriverProvinceName);
            // These and CarDriverProvinceName above are not stored. Without Ignore, EF's
            // conventions would map each of them to a column of the same name, and queries would
            // fail if the table lacks that column. As a result they never come back filled from
            // the database.
            this.Ignore(t => t.CarDriverAmphurName);
            this.Ignore(t => t.CarDriverDistrictName);
            this.Ignore(t => t.CarBrandName);
            this.Ignore(t => t.CarModelName);
            
            //relationship configuration
            this.HasRequired(t => t.CarCapacity)
                .WithMany()
                .HasForeignKey(f => f.CarCapacityCode);

            // Each HasRequired().WithMany() here is a many-to-one link with no collection on the
            // lookup side. The foreign-key property on CarInfo holds the lookup's key; for
            // example, carBrandId carries the brand key that EF resolves into carBrand.
            this.HasRequired(t => t.carBrand)
                .WithMany()
                .HasForeignKey(f=>f.carBrandId);

            // CarModel keeps its own brand in its car_brand_id column, separate from carBrandId
            // here, and this mapping does not keep the two equal.
            this.HasRequired(t => t.carModel)
               .WithMany()
               .HasForeignKey(f => f.carModelId);

            // The type of each foreign-key property must match the target's key; here carTypeID
            // has to match CarType's int key.
            this.HasRequired(t => t.carType)
               .WithMany()
               .HasForeignKey(f => f.carTypeID);

            this.HasRequired(t => t.carColor)
               .WithMany()
               .HasForeignKey(f => f.carColorId);

            this.HasRequired(t => t.policyInsurer)
               .WithMany()
               .HasForeignKey(f => f.policyInsurerId);

            this.HasRequired(t => t.carRegisProvince)
               .WithMany()
               .HasForeignKey(f => f.carRegisProvinceCode);

            this.HasRequired(t => t.CarDriverLicenseCardType)
               .WithMany()
               .HasForeignKey(f => f.CarDriverLicenseCardTypeId);

            // This link runs the other way: damage rows point at this CarInfo through their own
            // TaskId. WithOptional lets a damage row exist with a null TaskId, and no navigation
            // back to CarInfo is declared.
            this.HasMany(t => t.CarInsurerDamages)
                .WithOptional()
                .HasForeignKey(m => m.TaskId);
            
            // Unlike the required links above, these optional codes may be null, in which case the
            // driver's relation, title or address part is absent.
            this.HasOptional(t => t.CarDriverRelationship)
                .WithMany()
                .HasForeignKey(f => f.CarDriverRelationCode);

            this.HasOptional(t => t.CarDriverTitle)
               .WithMany()
               .HasForeignKey(f => f.CarDriverTitleCode);

            // Amphur, district and province are three independent lookups. Nothing here checks
            // that the district lies in the amphur or the amphur in the province.
            this.HasOptional(t => t.CarDriverAmphur)
               .WithMany()
               .HasForeignKey(f => f.CarDriverAmphurCode);

            this.HasOptional(t => t.CarDriverDistrict)
               .WithMany()
               .HasForeignKey(f => f.CarDriverDistrictCode);

            this.HasOptional(t => t.CarDriverProvince)
               .WithMany()
               .HasForeignKey(f => f.CarDriverProvinceCode);

            // taskId does not match EF's Id or CarInfoId naming convention, so without this
            // explicit key the model would fail to build with no key defined.
            this.HasKey(t => t.taskId);
        }
    }
}
