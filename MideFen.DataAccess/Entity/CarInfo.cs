/*
 * Plain class gathering the vehicle, insurance policy and driver details of a task in one flat
 * object. Many code or id fields sit beside a virtual navigation property for the entity they
 * reference. Several values are also carried as plain text names, so the same fact can appear as a
 * code, a loaded entity and a string.
 */
using System;
using System.Collections.Generic;

namespace MideFen.DataAccess.Entity
{
    public class CarInfo
    {
        public string taskId { get; set; }
        public string carRegis { get; set; }

        public string carModelId { get; set; }
        public virtual CarModel carModel { get; set; }

        /// <summary>
        /// carTypeID is nullable here although Car.carTypeID is not, so copying to a Car needs a
        /// choice for the null case.
        /// </summary>
        public int? carTypeID { get; set; }
        public virtual CarType carType { get; set; }

        public int carYear { get; set; }

        public int? carColorId { get; set; }
        public virtual CarColor carColor { get; set; }

        /// <summary>
        /// carMile is a string here but an int? on Car, so moving values between them needs parsing
        /// or formatting.
        /// </summary>
        public string carMile { get; set; }
        public string carEngine { get; set; }
        public string carChassis { get; set; }
        public string policyNo { get; set; }

        public string policyInsurerId { get; set; }
        public virtual Insurer policyInsurer { get; set; }

        public string policyType { get; set; }
        public string policyStatus { get; set; }
        public string policyOwner { get; set; }

        public DateTime? policyStartDate { get; set; }
        public DateTime? policyEndDate { get; set; }


        public virtual CarBrand carBrand { get; set; }
        public string carBrandId { get; set; }

        public virtual Province carRegisProvince { get; set; }
        public string carRegisProvinceCode { get; set; }

        public string policyDriver1 { get; set; }
        public string policyDriver2 { get; set; }
        public string policyClaimNo { get; set; }
        public string actNo { get; set; }

        /// <summary>
        /// The driver's name exists both as this single string and as the separate first and last
        /// names below, and nothing in this class keeps them in step.
        /// </summary>
        public string CarDriverName { get; set; }
        public DateTime? CarDriverBirthday { get; set; }
        /// <summary>
        /// Age is stored, not computed from CarDriverBirthday, so the two can disagree.
        /// </summary>
        public int? CarDriverAge { get; set; }
        public string CarDriverIdcard { get; set; }
        public string CarDriverAddress { get; set; }
        public string CarDriverTel { get; set; }
        /// <summary>
        /// The relation is held as free text here and again as CarDriverRelationCode with its
        /// Relationship entity further down.
        /// </summary>
        public string CarDriverRelation { get; set; }
        public string CarDriverLicenseCard { get; set; }
        public string CarDriverGender { get; set; }
        
        public int? CarDriverLicenseCardTypeId { get; set; }
        public virtual LicenseCardType CarDriverLicenseCardType { get; set; }
        public DateTime? CarDriverLicenseCardExpireDate { get; set; }
        public DateTime? CarDriverLicenseCardIssuedDate { get; set; }

        public virtual List<CarDamage> CarInsurerDamages { get; set; }
        /// <summary>
        /// Nullable, so null (not set) is distinct from false.
        /// </summary>
        public bool? IsPolicyClaimNoAutoGen { get; set; }

        public string CarDriverFName { get; set; }
        public string CarDriverLName { get; set; }

        public string CarDriverTitleCode { get; set; }
        public virtual TitleName  CarDriverTitle { get; set; }

        public string CarDriverProvinceCode { get; set; }
        public string CarDriverAmphurCode { get; set; }
        public string CarDriverDistrictCode { get; set; }
        public virtual Aumphur CarDriverAmphur { get; set; }
        public virtual District CarDriverDistrict { get; set; }
        public virtual Province CarDriverProvince { get; set; }

        /// <summary>
        /// These names repeat what the code fields and their navigation entities describe, as do
        /// CarBrandName and CarModelName below.
        /// </summary>
        public string CarDriverProvinceName { get; set; }
        public string CarDriverAmphurName { get; set; }
        public string CarDriverDistrictName { get; set; }

        public int? CarDriverRelationCode { get; set; }
        public virtual Relationship CarDriverRelationship { get; set; }

        public int? CarCapacityCode { get; set; }
        public virtual CarCapacities CarCapacity { get; set; }

        public string CarBrandName { get; set; }
        public string CarModelName { get; set; }
    }
}
