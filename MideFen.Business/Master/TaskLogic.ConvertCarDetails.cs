/*
 * Converts car records from two sources, CarInfo and CarParty, into the APICarDriver and
 * APICarInformation objects. Each source has a driver converter and a car-information converter,
 * and both pairs share the small lookup converters further down. Each of those converters turns a
 * null input into a null output, so a missing brand, model, colour, insurer, province or licence
 * type becomes a null member rather than an exception. Dates go through
 * ConvertDatetimeToAPIFormat. The top-level carInfo or carParty argument is read without a null
 * check, so callers must pass a non-null record.
 */
using System;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Business.Master;
namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Builds the driver part of the payload from a CarInfo. Plain values such as address, age,
        /// gender, ID card and telephone are copied unchanged. Birthday and licence dates go
        /// through ConvertDatetimeToAPIFormat, and the licence type goes through its own
        /// null-tolerant converter. Lookups that are navigated here directly (title, relationship,
        /// amphur, province, district) are each guarded by a null check, so any of them can be
        /// absent without throwing.
        /// </summary>
        private APICarDriver ConvertCarInfoToAPICarInsurerDriver(CarInfo carInfo)
        {
            // CarDriverNameInfo is always created, even when first and last name are null. Only
            // its Title is conditional, because reading titleCode on a null CarDriverTitle would
            // throw.
            APICarDriver dr = new APICarDriver()
            {
                CarDriverAddress = carInfo.CarDriverAddress,
                CarDriverAge = carInfo.CarDriverAge,
                CarDriverBirthday = ConvertDatetimeToAPIFormat(carInfo.CarDriverBirthday),
                CarDriverGender = carInfo.CarDriverGender,
                CarDriverIdCard = carInfo.CarDriverIdcard,
                CarDriverLicenseCard = carInfo.CarDriverLicenseCard,
                CarDriverLicenseCardExpireDate = ConvertDatetimeToAPIFormat(carInfo.CarDriverLicenseCardExpireDate),
                CarDriverLicenseCardIssuedDate = ConvertDatetimeToAPIFormat(carInfo.CarDriverLicenseCardIssuedDate),
                CarDriverLicenseCardType = ConvertLicenseCardTypeToSyncLicenseCardType(carInfo.CarDriverLicenseCardType),
                CarDriverName = carInfo.CarDriverName,
                CarDriverRelation = carInfo.CarDriverRelation,
                CarDriverTel = carInfo.CarDriverTel,
                CarDriverNameInfo = new APIPersonInfo()
                {
                    FirstName = carInfo.CarDriverFName,
                    LastName = carInfo.CarDriverLName,
                    Title = carInfo.CarDriverTitle == null ? null : new SyncTitleName()
                    {
                        TitleCode = carInfo.CarDriverTitle.titleCode,
                        TitleName = carInfo.CarDriverTitle.titleName,

                    }
                }
            };
            // The relationship is assigned only when the source has one. Otherwise
            // CarDriverRelationship keeps whatever value a new APICarDriver starts with. RelCode
            // is passed through Convert.ToString because the API side holds the code as a string.
            if (carInfo.CarDriverRelationship != null)
            {
                // Only the Thai name (RelNameTh) is carried into RelationshipName.
                dr.CarDriverRelationship = new SyncRelationship()
                {
                    RelationshipCode = Convert.ToString(carInfo.CarDriverRelationship.RelCode),
                    RelationshipName = carInfo.CarDriverRelationship.RelNameTh
                };
            }

            // The location object is created every time, even when amphur, province and district
            // are all missing. Consumers therefore get a location whose members are null rather
            // than a null location. The three parts are independent: a record with a province but
            // no amphur gives Province filled and Amphur null.
            dr.CarDriverLocation = new APILocationPlace()
            {
                Amphur = carInfo.CarDriverAmphur == null ? null : new SyncAmphur()
                {
                    AmphurCode = carInfo.CarDriverAmphur.aumphurCode,
                    AmphurName = carInfo.CarDriverAmphur.aumphurName,
                },
                Province = carInfo.CarDriverProvince == null ? null : new SyncProvince()
                {
                    ProvinceCode = carInfo.CarDriverProvince.provinceCode,
                    ProvinceName = carInfo.CarDriverProvince.provinceName,
                },
                District = carInfo.CarDriverDistrict == null ? null : new SyncDistrict()
                {
                    DistrictCode = carInfo.CarDriverDistrict.districtCode,
                    DistrictName = carInfo.CarDriverDistrict.districtName,
                }
            };

            return dr;
        }

        /// <summary>
        /// Maps a CarInfo's vehicle and policy data. Strings such as chassis, engine, registration,
        /// policy number, owner, type and the two policy driver names are copied as they are. Every
        /// lookup object goes through its matching converter, and each of those returns null for a
        /// null source. Both policy dates are formatted with ConvertDatetimeToAPIFormat.
        /// </summary>
        private APICarInformation ConvertCarInfoToAPICarInformation(CarInfo carInfo)
        {
            return new APICarInformation()
            {
                CarBrand = ConvertCarBrandToAPICarBrand(carInfo.carBrand),
                CarChassis = carInfo.carChassis,
                CarColor = ConvertCarColorToAPICarColor(carInfo.carColor),
                CarEngine = carInfo.carEngine,
                CarModel = ConvertCarModelToAPICarModel(carInfo.carModel),
                CarPolicyInsurer = ConvertInsurerToAPIInsurer(carInfo.policyInsurer),
                CarPolicyNo = carInfo.policyNo,
                CarPolicyOwner = carInfo.policyOwner,
                CarPolicyType = carInfo.policyType,
                CarRegis = carInfo.carRegis,
                CarRegisProvice = ConvertCarRegisProviceToAPIProvince(carInfo.carRegisProvince),
                CarType = ConvertCarTypeToAPICarType(carInfo.carType),
                PolicyDriverName1 = carInfo.policyDriver1,
                PolicyDriverName2 = carInfo.policyDriver2,
                PolicyEndDate = ConvertDatetimeToAPIFormat(carInfo.policyEndDate),
                PolicyStartDate = ConvertDatetimeToAPIFormat(carInfo.policyStartDate),
                CarCapacity = ConvertCarCapacityToSyncCarCapacity(carInfo.CarCapacity),
            };
        }

        /// <summary>
        /// Unlike the other converters, this one fills defaults for nullable fields instead of
        /// copying them through.
        /// </summary>
        private SyncCarCapacity ConvertCarCapacityToSyncCarCapacity(CarCapacities carCapacity)
        {
            SyncCarCapacity apiCarCapacity = null;
            if (carCapacity != null)
            {
                apiCarCapacity = new SyncCarCapacity();
                apiCarCapacity.CapacityCode = carCapacity.CapacityCode;
                apiCarCapacity.CapacityName = carCapacity.CapacityName;
                apiCarCapacity.CapacitySubCode = carCapacity.CapacitySubCode;
                // A missing IsActive is treated as inactive. For example, IsActive null gives
                // isActive false, and IsActive true gives true.
                apiCarCapacity.isActive = carCapacity.IsActive.HasValue ? carCapacity.IsActive.Value : false;
                // A missing Sort becomes 99. For example, Sort null gives 99, and Sort 3 stays 3.
                apiCarCapacity.Sort = carCapacity.Sort.HasValue ? carCapacity.Sort.Value : 99;
            }
            return apiCarCapacity;
        }

        /// <summary>
        /// Same mapping as ConvertCarInfoToAPICarInsurerDriver, but read from a CarParty. The
        /// source property names differ, for example CarDriverFirstName instead of CarDriverFName
        /// and CarDriverIdCard instead of CarDriverIdcard. A field added to one converter has to be
        /// added to the other by hand to keep the two payloads alike.
        /// </summary>
        private APICarDriver ConvertCarPartyToAPICarInsurerDriver(CarParty carParty)
        {
            APICarDriver dr = new APICarDriver()
            {
                CarDriverAddress = carParty.CarDriverAddress,
                CarDriverAge = carParty.CarDriverAge,
                CarDriverBirthday = ConvertDatetimeToAPIFormat(carParty.CarDriverBirthday),
                CarDriverGender = carParty.CarDriverGender,
                CarDriverIdCard = carParty.CarDriverIdCard,
                CarDriverLicenseCard = carParty.CarDriverLicenseCard,
                CarDriverLicenseCardExpireDate = ConvertDatetimeToAPIFormat(carParty.CarDriverLicenseCardExpireDate),
                CarDriverLicenseCardIssuedDate = ConvertDatetimeToAPIFormat(carParty.CarDriverLicenseCardIssuedDate),
                CarDriverLicenseCardType = ConvertLicenseCardTypeToSyncLicenseCardType(carParty.CarDriverLicenseCardType),
                CarDriverName = carParty.CarDriverName,
                CarDriverRelation = carParty.CarDriverRelation,
                CarDriverTel = carParty.CarDriverTel,
                CarDriverNameInfo = new APIPersonInfo()
                {
                    FirstName = carParty.CarDriverFirstName,
                    LastName = carParty.CarDriverLastName,
                    Title = carParty.CarDriverTitle == null ? null : new SyncTitleName()
                    {
                        TitleCode = carParty.CarDriverTitle.titleCode,
                        TitleName = carParty.CarDriverTitle.titleName,

                    }
                }
            };
            // Same rule as for CarInfo: the relationship is set only when present, and its code is
            // turned into a string.
            if (carParty.CarDriverRelationship != null)
            {
                dr.CarDriverRelationship = new SyncRelationship()
                {
                    RelationshipCode = Convert.ToString(carParty.CarDriverRelationship.RelCode),
                    RelationshipName = carParty.CarDriverRelationship.RelNameTh
                };
            }

            // The location is always built here too, with each of its three parts null when
            // missing.
            dr.CarDriverLocation = new APILocationPlace()
            {
                Amphur = carParty.CarDriverAmphur == null ? null : new SyncAmphur()
                {
                    AmphurCode = carParty.CarDriverAmphur.aumphurCode,
                    AmphurName = carParty.CarDriverAmphur.aumphurName,
                },
                Province = carParty.CarDriverProvince == null ? null : new SyncProvince()
                {
                    ProvinceCode = carParty.CarDriverProvince.provinceCode,
                    ProvinceName = carParty.CarDriverProvince.provinceName,
                },
                District = carParty.CarDriverDistrict == null ? null : new SyncDistrict()
                {
                    DistrictCode = carParty.CarDriverDistrict.districtCode,
                    DistrictName = carParty.CarDriverDistrict.districtName,
                }
            };

            return dr;
        }

        /// <summary>
        /// CarParty counterpart of ConvertCarInfoToAPICarInformation. It produces the same
        /// APICarInformation shape from the party's properties, using the same shared converters,
        /// so both sources format dates and lookups the same way.
        /// </summary>
        private APICarInformation ConvertCarPartyToAPICarInformation(CarParty carParty)
        {
            return new APICarInformation()
            {
                CarBrand = ConvertCarBrandToAPICarBrand(carParty.CarBrand),
                CarChassis = carParty.CarChassis,
                CarColor = ConvertCarColorToAPICarColor(carParty.CarColor),
                CarEngine = carParty.CarEngine,
                CarModel = ConvertCarModelToAPICarModel(carParty.CarModel),
                CarPolicyInsurer = ConvertInsurerToAPIInsurer(carParty.PolicyInsurer),
                CarPolicyNo = carParty.PolicyNo,
                CarPolicyOwner = carParty.PolicyOwner,
                CarPolicyType = carParty.PolicyType,
                CarRegis = carParty.CarRegis,
                CarRegisProvice = ConvertCarRegisProviceToAPIProvince(carParty.CarRegisProvince),
                CarType = ConvertCarTypeToAPICarType(carParty.CarType),
                PolicyDriverName1 = carParty.PolicyDriver1,
                PolicyDriverName2 = carParty.PolicyDriver2,
                PolicyEndDate = ConvertDatetimeToAPIFormat(carParty.PolicyEndDate),
                PolicyStartDate = ConvertDatetimeToAPIFormat(carParty.PolicyStartDate),
                CarCapacity = ConvertCarCapacityToSyncCarCapacity(carParty.CarCapacity),
            };
        }

        /// <summary>
        /// Copies IsActive and Sort straight through with no defaults, unlike the capacity
        /// converter. A null licence type yields null, which the driver converters store as-is.
        /// </summary>
        private SyncLicenseCardType ConvertLicenseCardTypeToSyncLicenseCardType(LicenseCardType license)
        {
            SyncLicenseCardType syncLicenseType = null;
            if (license != null)
            {
                syncLicenseType = new SyncLicenseCardType();
                syncLicenseType.isActive = license.IsActive;
                syncLicenseType.Sort = license.Sort;
                syncLicenseType.SyncLicenseCardTypeId = license.LicenseCardTypeId;
                syncLicenseType.SyncLicenseCardTypeName = license.LicenseCardTypeName;
            }
            return syncLicenseType;
        }

        /// <summary>
        /// Copies ID, sort and name. A null colour yields a null APICarColor.
        /// </summary>
        private APICarColor ConvertCarColorToAPICarColor(CarColor carColor)
        {
            APICarColor clr = null;
            if (carColor != null)
            {
                clr = new APICarColor();
                clr.colorID = carColor.carColorId;
                clr.sort = carColor.sort;
                clr.colorName = carColor.carColorName;
            }
            return clr;
        }

        /// <summary>
        /// Copies ID, sort and name. A null brand yields a null APICarBrand.
        /// </summary>
        private APICarBrand ConvertCarBrandToAPICarBrand(CarBrand carBrand)
        {
            APICarBrand brand = null;
            if (carBrand != null)
            {
                brand = new APICarBrand();
                brand.carBrandId = carBrand.carBrandId;
                brand.sort = carBrand.sort;
                brand.carBrandName = carBrand.carBrandName;
            }
            return brand;
        }

        /// <summary>
        /// Copies ID, sort and name. A null model yields a null APICarModel. No check is made that
        /// the model belongs to the converted brand.
        /// </summary>
        private APICarModel ConvertCarModelToAPICarModel(CarModel carModel)
        {
            APICarModel model = null;
            if (carModel != null)
            {
                model = new APICarModel();
                model.carModelId = carModel.carModelId;
                model.sort = carModel.sort;
                model.carModelName = carModel.carModelName;
            }
            return model;
        }

        /// <summary>
        /// Copies ID, sort and name. A null car type yields a null APICarType. Target property
        /// casing differs from the source, for example carTypeID maps to CarTypeID.
        /// </summary>
        private APICarType ConvertCarTypeToAPICarType(CarType carType)
        {
            APICarType apiCarType = null;
            if (carType != null)
            {
                apiCarType = new APICarType();
                apiCarType.CarTypeID = carType.carTypeID;
                apiCarType.sort = carType.sort;
                apiCarType.CarTypeName = carType.carTypeName;
            }
            return apiCarType;
        }

        /// <summary>
        /// Maps an insurer lookup. A null insurer yields null.
        /// </summary>
        private APIInsurer ConvertInsurerToAPIInsurer(Insurer insurer)
        {
            APIInsurer apiInsurer = null;
            if (insurer != null)
            {
                apiInsurer = new APIInsurer();
                apiInsurer.InsurerId = insurer.InsID;
                // InsName_en goes to the English name and InsName to the Thai name. Swapping these
                // two lines would mislabel the names on the API side.
                apiInsurer.InsurerNameEN = insurer.InsName_en;
                apiInsurer.InsurerNameTH = insurer.InsName;
            }
            return apiInsurer;
        }

        /// <summary>
        /// Used for the car's registration province. It produces an APIProvince carrying geoID and
        /// sort as well as code and name. The driver location instead uses SyncProvince, which
        /// carries only code and name.
        /// </summary>
        private APIProvince ConvertCarRegisProviceToAPIProvince(Province carRegisProvince)
        {
            APIProvince apiProvince = null;
            if (carRegisProvince != null)
            {
                apiProvince = new APIProvince();
                apiProvince.geoID = carRegisProvince.geoID;
                apiProvince.provinceCode = carRegisProvince.provinceCode;
                apiProvince.provinceName = carRegisProvince.provinceName;
                apiProvince.sort = carRegisProvince.sort;
            }
            return apiProvince;
        }
    }
}
