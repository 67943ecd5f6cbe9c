/*
 * Copies task data between the stored entities and the API objects in both directions. The inbound
 * methods take an existing entity and the API objects, write fields onto that entity in place and
 * return the same instance. On the way in, lookup objects are reduced to their code or id, and
 * date strings pass through ConvertStringToDatetime. The outbound methods build new API objects or
 * lists from a Task, keep only active child rows and fix their order. They rely on other helpers
 * of the class to convert lookups and format dates.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Writes the car's insurer-side details and the driver details onto the given CarParty and
        /// returns that same object. carParty must not be null, but either API argument may be. The
        /// insurer, province, brand, model, color, type and capacity lookups are each reduced to
        /// their id or code. When one of these lookups is missing, the field is set to null, so an
        /// absent lookup clears an earlier value instead of keeping it.
        /// </summary>
        private CarParty ConvertAPICarToCarParty(CarParty carParty, APICarInformation carInfo, APICarDriver carDriver)
        {
            if (carInfo != null)
            {
                if (carInfo.CarPolicyInsurer != null)
                {
                    carParty.PolicyInsurerId = carInfo.CarPolicyInsurer.InsurerId;
                }
                else
                {
                    carParty.PolicyInsurerId = null;
                }
                // Registration, policy number and type, owner, engine and chassis are straight
                // copies, so whatever the API holds replaces the stored value, null included.
                carParty.CarRegis = carInfo.CarRegis;
                if (carInfo.CarRegisProvice != null)
                {
                    carParty.CarRegisProvinceCode = carInfo.CarRegisProvice.provinceCode;
                }
                else
                {
                    carParty.CarRegisProvinceCode = null;
                }
                carParty.PolicyNo = carInfo.CarPolicyNo;
                carParty.PolicyType = carInfo.CarPolicyType;
                carParty.PolicyStartDate = ConvertStringToDatetime(carInfo.PolicyStartDate);
                carParty.PolicyEndDate = ConvertStringToDatetime(carInfo.PolicyEndDate);
                if (carInfo.CarBrand != null)
                {
                    carParty.CarBrandId = carInfo.CarBrand.carBrandId;
                }
                else
                {
                    carParty.CarBrandId = null;
                }
                if (carInfo.CarModel != null)
                {
                    carParty.CarModelId = carInfo.CarModel.carModelId;
                }
                else
                {
                    carParty.CarModelId = null;
                }
                if (carInfo.CarColor != null)
                {
                    carParty.CarColorId = carInfo.CarColor.colorID;
                }
                else
                {
                    carParty.CarColorId = null;
                }
                if (carInfo.CarType != null)
                {
                    carParty.CarTypeID = carInfo.CarType.CarTypeID;
                }
                else
                {
                    carParty.CarTypeID = null;
                }
                if (carInfo.CarCapacity != null)
                {
                    carParty.CarCapacityCode = carInfo.CarCapacity.CapacityCode;
                }
                else
                {
                    carParty.CarCapacityCode = null;
                }
                carParty.PolicyOwner = carInfo.CarPolicyOwner;
                carParty.CarEngine = carInfo.CarEngine;
                carParty.CarChassis = carInfo.CarChassis;

                carParty.PolicyDriver1 = carInfo.PolicyDriverName1;
                carParty.PolicyDriver2 = carInfo.PolicyDriverName2;
            }
            else
            {
                // With no car information, only these five lookup ids are cleared.
                // PolicyInsurerId, CarCapacityCode and the plain registration and policy fields
                // keep whatever the entity already held.
                carParty.CarRegisProvinceCode = null;
                carParty.CarBrandId = null;
                carParty.CarModelId = null;
                carParty.CarColorId = null;
                carParty.CarTypeID = null;
            }
            if (carDriver != null)
            {
                carParty.CarDriverGender = carDriver.CarDriverGender;
                carParty.CarDriverName = carDriver.CarDriverName;
                carParty.CarDriverBirthday = ConvertStringToDatetime(carDriver.CarDriverBirthday);
                // Age is copied as given and is not worked out from the birthday converted on the
                // line above.
                carParty.CarDriverAge = carDriver.CarDriverAge;
                carParty.CarDriverIdCard = carDriver.CarDriverIdCard;
                carParty.CarDriverAddress = carDriver.CarDriverAddress;
                carParty.CarDriverTel = carDriver.CarDriverTel;
                carParty.CarDriverRelation = carDriver.CarDriverRelation;
                carParty.CarDriverLicenseCard = carDriver.CarDriverLicenseCard;
                if (carDriver.CarDriverLicenseCardType != null)
                {
                    carParty.CarDriverLicenseCardTypeId = carDriver.CarDriverLicenseCardType.SyncLicenseCardTypeId;
                }
                else
                {
                    carParty.CarDriverLicenseCardTypeId = null;
                }
                carParty.CarDriverLicenseCardExpireDate = ConvertStringToDatetime(carDriver.CarDriverLicenseCardExpireDate);
                carParty.CarDriverLicenseCardIssuedDate = ConvertStringToDatetime(carDriver.CarDriverLicenseCardIssuedDate);
                // The split name and the title are written only when present. When
                // CarDriverNameInfo or its Title is null, the entity keeps its previous first
                // name, last name or title code, unlike the lookup ids above, which are set to
                // null.
                if (carDriver.CarDriverNameInfo != null)
                {
                    carParty.CarDriverFirstName = carDriver.CarDriverNameInfo.FirstName;
                    carParty.CarDriverLastName = carDriver.CarDriverNameInfo.LastName;
                    if (carDriver.CarDriverNameInfo.Title != null)
                    {
                        carParty.CarDriverTitleCode = carDriver.CarDriverNameInfo.Title.TitleCode;
                    }
                }
                // Each location part is copied on its own. For example, a location holding only a
                // province updates the province code and leaves the amphur and district codes
                // untouched.
                if (carDriver.CarDriverLocation != null)
                {
                    if (carDriver.CarDriverLocation.Amphur != null)
                    {
                        carParty.CarDriverAmphurCode = carDriver.CarDriverLocation.Amphur.AmphurCode;
                    }
                    if (carDriver.CarDriverLocation.District != null)
                    {
                        carParty.CarDriverDistrictCode = carDriver.CarDriverLocation.District.DistrictCode;
                    }
                    if (carDriver.CarDriverLocation.Province != null)
                    {
                        carParty.CarDriverProvinceCode = carDriver.CarDriverLocation.Province.ProvinceCode;
                    }
                }
                // The relationship code is a string in the API and an int on the entity, so "3" is
                // stored as 3. A null or empty code is skipped and the old value stays. A
                // non-numeric code makes Convert.ToInt32 throw FormatException, and one outside
                // the int range throws OverflowException.
                if (carDriver.CarDriverRelationship != null&&!string.IsNullOrEmpty(carDriver.CarDriverRelationship.RelationshipCode))
                {
                    carParty.CarDriverRelationCode = Convert.ToInt32(carDriver.CarDriverRelationship.RelationshipCode);
                }
            }
            else
            {
                // Without driver data, only the license card type id is cleared. Every other
                // driver field keeps its earlier value.
                carParty.CarDriverLicenseCardTypeId = null;

            }
            return carParty;
        }

        /// <summary>
        /// Fills a CarInfo with the same mapping that ConvertAPICarToCarParty applies to a
        /// CarParty, then returns the same instance. This includes setting missing lookups to null
        /// and clearing only some fields when an argument is null. A field added to one of these
        /// two mappings is not carried by the other unless it is added there as well.
        /// </summary>
        private CarInfo ConvertAPICarToCarInfo(CarInfo carInfo,APICarInformation carInsurerInfo,APICarDriver carDriver)
        {
            if (carInsurerInfo != null)
            {
                if (carInsurerInfo.CarPolicyInsurer != null)
                {
                    carInfo.policyInsurerId = carInsurerInfo.CarPolicyInsurer.InsurerId;
                }
                else
                {
                    carInfo.policyInsurerId = null;
                }
                carInfo.carRegis = carInsurerInfo.CarRegis;
                if (carInsurerInfo.CarRegisProvice != null)
                {
                    carInfo.carRegisProvinceCode = carInsurerInfo.CarRegisProvice.provinceCode;
                }
                else
                {
                    carInfo.carRegisProvinceCode = null;
                }
                carInfo.policyNo = carInsurerInfo.CarPolicyNo;
                carInfo.policyType = carInsurerInfo.CarPolicyType;
                carInfo.policyStartDate = ConvertStringToDatetime(carInsurerInfo.PolicyStartDate);
                carInfo.policyEndDate = ConvertStringToDatetime(carInsurerInfo.PolicyEndDate);
                if (carInsurerInfo.CarBrand != null)
                {
                    carInfo.carBrandId = carInsurerInfo.CarBrand.carBrandId;
                }
                else
                {
                    carInfo.carBrandId = null;
                }
                if (carInsurerInfo.CarModel != null)
                {
                    carInfo.carModelId = carInsurerInfo.CarModel.carModelId;
                }
                else
                {
                    carInfo.carModelId = null;
                }
                if (carInsurerInfo.CarColor != null)
                {
                    carInfo.carColorId = carInsurerInfo.CarColor.colorID;
                }
                else
                {
                    carInfo.carColorId = null;
                }
                if (carInsurerInfo.CarType != null)
                {
                    carInfo.carTypeID = carInsurerInfo.CarType.CarTypeID;
                }
                else
                {
                    carInfo.carTypeID = null;
                }
                if (carInsurerInfo.CarCapacity != null)
                {
                    carInfo.CarCapacityCode = carInsurerInfo.CarCapacity.CapacityCode;
                }
                else
                {
                    carInfo.CarCapacityCode = null;
                }
                carInfo.policyOwner = carInsurerInfo.CarPolicyOwner;
                carInfo.carEngine = carInsurerInfo.CarEngine;
                carInfo.carChassis = carInsurerInfo.CarChassis;
                carInfo.policyDriver1 = carInsurerInfo.PolicyDriverName1;
                carInfo.policyDriver2 = carInsurerInfo.PolicyDriverName2;
            }
            else
            {
                // As with CarParty, a null insurer-info argument clears only these five ids, and
                // the other car fields are left as they were.
                carInfo.carRegisProvinceCode = null;
                carInfo.carBrandId = null;
                carInfo.carModelId = null;
                carInfo.carColorId = null;
                carInfo.carTypeID = null;
            }
            if (carDriver != null)
            {
                carInfo.CarDriverGender = carDriver.CarDriverGender;
                if (carDriver.CarDriverNameInfo != null)
                {
                    carInfo.CarDriverFName = carDriver.CarDriverNameInfo.FirstName;
                    carInfo.CarDriverLName = carDriver.CarDriverNameInfo.LastName;
                    if (carDriver.CarDriverNameInfo.Title != null)
                    {
                        carInfo.CarDriverTitleCode = carDriver.CarDriverNameInfo.Title.TitleCode;
                    }
                }
                carInfo.CarDriverName = carDriver.CarDriverName;
                carInfo.CarDriverBirthday = ConvertStringToDatetime(carDriver.CarDriverBirthday);
                carInfo.CarDriverAge = carDriver.CarDriverAge;
                carInfo.CarDriverIdcard = carDriver.CarDriverIdCard;
                carInfo.CarDriverAddress = carDriver.CarDriverAddress;
                carInfo.CarDriverTel = carDriver.CarDriverTel;
                carInfo.CarDriverRelation = carDriver.CarDriverRelation;
                carInfo.CarDriverLicenseCard = carDriver.CarDriverLicenseCard;
                if (carDriver.CarDriverLicenseCardType != null)
                {
                    carInfo.CarDriverLicenseCardTypeId = carDriver.CarDriverLicenseCardType.SyncLicenseCardTypeId;
                }
                else
                {
                    carInfo.CarDriverLicenseCardTypeId = null;
                }
                carInfo.CarDriverLicenseCardExpireDate = ConvertStringToDatetime(carDriver.CarDriverLicenseCardExpireDate);
                carInfo.CarDriverLicenseCardIssuedDate = ConvertStringToDatetime(carDriver.CarDriverLicenseCardIssuedDate);
                if (carDriver.CarDriverNameInfo != null)
                {
                    carInfo.CarDriverFName = carDriver.CarDriverNameInfo.FirstName;
                    carInfo.CarDriverLName = carDriver.CarDriverNameInfo.LastName;
                    if (carDriver.CarDriverNameInfo.Title != null)
                    {
                        carInfo.CarDriverTitleCode = carDriver.CarDriverNameInfo.Title.TitleCode;
                    }
                }
                if (carDriver.CarDriverLocation != null)
                {
                    if (carDriver.CarDriverLocation.Amphur != null)
                    {
                        carInfo.CarDriverAmphurCode = carDriver.CarDriverLocation.Amphur.AmphurCode;
                    }
                    if (carDriver.CarDriverLocation.District != null)
                    {
                        carInfo.CarDriverDistrictCode = carDriver.CarDriverLocation.District.DistrictCode;
                    }
                    if (carDriver.CarDriverLocation.Province != null)
                    {
                        carInfo.CarDriverProvinceCode = carDriver.CarDriverLocation.Province.ProvinceCode;
                    }
                }
                // This follows the same string-to-int rule as CarParty: empty codes are skipped
                // and non-numeric ones throw.
                if (carDriver.CarDriverRelationship != null && !string.IsNullOrEmpty(carDriver.CarDriverRelationship.RelationshipCode))
                {
                    carInfo.CarDriverRelationCode = Convert.ToInt32(carDriver.CarDriverRelationship.RelationshipCode);
                }
            }
            else
            {
                carInfo.CarDriverLicenseCardTypeId = null;

            }
            return carInfo;
        }

        /// <summary>
        /// Builds the short car-party list for the API from the task's CarParties. Inactive rows
        /// are dropped and the rest are ordered by CreateDate ascending, so the oldest party comes
        /// first. Each item carries only brand, model and province (each converted by its helper),
        /// the registration, and the id as a string. A null collection gives an empty list rather
        /// than null.
        /// </summary>
        private List<APICarPartyList> ConvertTaskToAPICarPartyList(Task task)
        {
            List<APICarPartyList> carParties = new List<APICarPartyList>();
            if (task.CarParties != null)
            {
                foreach (var p in task.CarParties.Where(t => t.IsActive).OrderBy(t => t.CreateDate).ToList())
                {
                   
                    carParties.Add(new APICarPartyList() { CarBrand = ConvertCarBrandToAPICarBrand(p.CarBrand),
                        CarModel = ConvertCarModelToAPICarModel(p.CarModel),
                        CarPartyId = p.CarPartyId.ToString(),
                        CarRegis = p.CarRegis,
                        CarRegisProvince = ConvertCarRegisProviceToAPIProvince(p.CarRegisProvince)
                    });
                }
            }
           
            return carParties;

        }

        /// <summary>
        /// Projects the task's active PropertyDamages, oldest CreateDate first, into API objects,
        /// with the id turned into a string. Only the flat owner fields and the amount, description
        /// and name are sent. The split owner name, title, type and location that
        /// ConvertAPIPropertyDamageToPropertyDamage reads on the way in are not filled here. A null
        /// collection gives an empty list.
        /// </summary>
        private List<APIPropertyDamage> ConvertTaskToAPIPropertyDamages(Task task)
        {
          

            List<APIPropertyDamage> carPropertyDamages = new List<APIPropertyDamage>();
            if (task.PropertyDamages != null)
            {
                foreach (var p in task.PropertyDamages.Where(t => t.IsActive).OrderBy(t => t.CreateDate).ToList())
                {
                    
                    carPropertyDamages.Add(new APIPropertyDamage() {
                        PropertyDamageAmount = p.PropertyDamageAmount,
                        PropertyDamageDescription = p.PropertyDamageDescription,
                        PropertyDamageId = p.PropertyDamageId.ToString(),
                        PropertyDamageName = p.PropertyDamageName,
                        PropertyDamageOwnerAddress = p.PropertyDamageOwnerAddress,
                        PropertyDamageOwnerName = p.PropertyDamageOwnerName,
                        PropertyDamageOwnerTel = p.PropertyDamageOwnerTel,
                        TaskId = p.TaskId                       
                        
                    });
                }
            }


            return carPropertyDamages;

        }

        /// <summary>
        /// Wraps the summary built by TransfromTaskToAPISummryOfCase in the response object and
        /// sets no other response fields.
        /// </summary>
        private APISummaryOfCaseResponse ConvertTaskToAPISummaryOfCase(Task task)
        {
            APISummaryOfCaseResponse summary = new APISummaryOfCaseResponse();
            summary.SummaryOfCase = TransfromTaskToAPISummryOfCase(task);

            return summary;
        }

        /// <summary>
        /// Builds the API summary from the task's SummaryOfCase row plus fields held on the task
        /// itself. When SummaryOfCase is null, the case-detail fields keep their defaults. The
        /// accident date texts, result case, schedule place, task id, car act flag and accident
        /// location are still filled. task.Na must be non-null, because resultCaseId and the
        /// location are read from it without a check.
        /// </summary>
        private APISummaryOfCase TransfromTaskToAPISummryOfCase(Task task)
        {
            APISummaryOfCase summaryOfCase = new APISummaryOfCase();
            if (task.SummaryOfCase != null)
            {
                summaryOfCase.AccidentDetail = task.SummaryOfCase.AccidentDetail;
                summaryOfCase.AccidentResultDetail = task.SummaryOfCase.AccidentResultDetail;
                summaryOfCase.AccidentType = ConvertAccidentTypeToSyncAccidentType(task.SummaryOfCase.AccidentType);
                summaryOfCase.ContactCard = task.SummaryOfCase.ContactCard;
                summaryOfCase.CopyDialy = task.SummaryOfCase.CopyDialy;
                summaryOfCase.DocumentConfess = task.SummaryOfCase.DocumentConfess;
                summaryOfCase.EvidenceParty = task.SummaryOfCase.EvidenceParty;
                summaryOfCase.ReceiveRecoveryAmount = task.SummaryOfCase.ReceiveRecoveryAmount;
                summaryOfCase.RecoveryAmount = task.SummaryOfCase.RecoveryAmount;

            }
            // The single AccidentDate value is rendered three ways by separate helpers: as a
            // combined date-time, as a date-only text and as a time-only text.
            summaryOfCase.AccidentDate = ConvertDatetimeToAPIDateTimeFormat(task.AccidentDate);
            summaryOfCase.AccidentDateText = ConvertDatetimeToAPIDateFormat(task.AccidentDate);
            summaryOfCase.AccidentTimeText = ConvertDatetimeToAPITimeFormat(task.AccidentDate);
            summaryOfCase.ResultCaseId = task.Na.resultCaseId;
          
            summaryOfCase.SchedulePlance = task.schedulePlance;
            summaryOfCase.TaskId = task.taskId;
            summaryOfCase.IsCarAct = task.IsCarAct;
            summaryOfCase.AccidentLocation = task.Na.ConvertTaskInfoToAccidentLocationPlace();
            return summaryOfCase;

        }

        /// <summary>
        /// Produces the same summary fields as TransfromTaskToAPISummryOfCase, plus ResultCaseName,
        /// which is taken from task.Na.resultCase when that is not null. Unlike that method, it
        /// does not set IsCarAct or AccidentLocation. task.Na must also be non-null here.
        /// </summary>
        private APISummaryOfCaseExtension ConvertTaskToAPISummaryOfCaseExtension(Task task)
        {
            APISummaryOfCaseExtension summaryOfCase = new APISummaryOfCaseExtension();
            if (task.SummaryOfCase != null)
            {
                summaryOfCase.AccidentDetail = task.SummaryOfCase.AccidentDetail;
                summaryOfCase.AccidentResultDetail = task.SummaryOfCase.AccidentResultDetail;
                summaryOfCase.AccidentType = ConvertAccidentTypeToSyncAccidentType(task.SummaryOfCase.AccidentType);
                summaryOfCase.ContactCard = task.SummaryOfCase.ContactCard;
                summaryOfCase.CopyDialy = task.SummaryOfCase.CopyDialy;
                summaryOfCase.DocumentConfess = task.SummaryOfCase.DocumentConfess;
                summaryOfCase.EvidenceParty = task.SummaryOfCase.EvidenceParty;
                summaryOfCase.ReceiveRecoveryAmount = task.SummaryOfCase.ReceiveRecoveryAmount;
                summaryOfCase.RecoveryAmount = task.SummaryOfCase.RecoveryAmount;

            }
            summaryOfCase.AccidentDate = ConvertDatetimeToAPIDateTimeFormat(task.AccidentDate);
            summaryOfCase.AccidentDateText = ConvertDatetimeToAPIDateFormat(task.AccidentDate);
            summaryOfCase.AccidentTimeText = ConvertDatetimeToAPITimeFormat(task.AccidentDate);
            summaryOfCase.ResultCaseId = task.Na.resultCaseId;
            if (task.Na.resultCase != null)
            {
                summaryOfCase.ResultCaseName = task.Na.resultCase.ResultCaseName;
            }
            summaryOfCase.SchedulePlance = task.schedulePlance;
            summaryOfCase.TaskId = task.taskId;
           
            return summaryOfCase;

        }



        /// <summary>
        /// Copies an API property damage onto the given entity and returns the same instance. A
        /// null API object returns the entity untouched.
        /// </summary>
        private PropertyDamage ConvertAPIPropertyDamageToPropertyDamage(PropertyDamage propertyDamage, APIPropertyDamage apiPropertyDamage)
        {
            if (apiPropertyDamage != null)
            {
                propertyDamage.PropertyDamageAmount = apiPropertyDamage.PropertyDamageAmount;
                propertyDamage.PropertyDamageDescription = apiPropertyDamage.PropertyDamageDescription;
                // The id is overwritten only when the API sends one, so an entity keeps its
                // existing id when the string is null or empty. A non-empty string that is not a
                // valid GUID makes Guid.Parse throw FormatException.
                if (!string.IsNullOrEmpty(apiPropertyDamage.PropertyDamageId))
                {
                    propertyDamage.PropertyDamageId = Guid.Parse(apiPropertyDamage.PropertyDamageId);
                }
                propertyDamage.PropertyDamageName = apiPropertyDamage.PropertyDamageName;
                propertyDamage.PropertyDamageOwnerAddress = apiPropertyDamage.PropertyDamageOwnerAddress;
                propertyDamage.PropertyDamageOwnerName = apiPropertyDamage.PropertyDamageOwnerName;
                propertyDamage.PropertyDamageOwnerTel = apiPropertyDamage.PropertyDamageOwnerTel;
                propertyDamage.TaskId = apiPropertyDamage.TaskId;
                // The owner name, title, type and location parts are each copied only when
                // present, and missing ones leave earlier values. This differs from the lookup ids
                // in ConvertAPICarToCarParty, which are set to null when missing.
                if (apiPropertyDamage.PropertyDamageOwnerNameInfo != null)
                {
                    propertyDamage.PropertyDamageOwnerFirstName = apiPropertyDamage.PropertyDamageOwnerNameInfo.FirstName;
                    propertyDamage.PropertyDamageOwnerLastName = apiPropertyDamage.PropertyDamageOwnerNameInfo.LastName;
                    if (apiPropertyDamage.PropertyDamageOwnerNameInfo.Title != null)
                    {
                        propertyDamage.PropertyDamageOwnerTitleCode = apiPropertyDamage.PropertyDamageOwnerNameInfo.Title.TitleCode;
                    }
                }
                if (apiPropertyDamage.PropertyDamageType != null)
                {
                    propertyDamage.PropertyDamageTypeId = apiPropertyDamage.PropertyDamageType.SyncWoundedTypeId;
                }
                if (apiPropertyDamage.PropertyDamageOwnerLocationPlace != null)
                {
                    if (apiPropertyDamage.PropertyDamageOwnerLocationPlace.Amphur != null)
                    {
                        propertyDamage.PropertyDamageOwnerAmphurCode = apiPropertyDamage.PropertyDamageOwnerLocationPlace.Amphur.AmphurCode;
                    }
                    if (apiPropertyDamage.PropertyDamageOwnerLocationPlace.District != null)
                    {
                        propertyDamage.PropertyDamageOwnerDistrictCode = apiPropertyDamage.PropertyDamageOwnerLocationPlace.District.DistrictCode;
                    }
                    if (apiPropertyDamage.PropertyDamageOwnerLocationPlace.Province != null)
                    {
                        propertyDamage.PropertyDamageOwnerProvinceCode = apiPropertyDamage.PropertyDamageOwnerLocationPlace.Province.ProvinceCode;
                    }
                }
            }

            return propertyDamage;
        }
        /// <summary>
        /// Copies the API summary onto the entity and returns it. A null API object leaves the
        /// entity as it was. Only the case-detail fields and TaskId are written. The accident
        /// dates, result case and other task-level values that the outbound summary produces are
        /// not read back here.
        /// </summary>
        private SummaryOfCase ConvertAPISummaryOfCaseToSummaryOfCase(SummaryOfCase summaryOfCase, APISummaryOfCase apiSummaryOfCase)
        {
            if (apiSummaryOfCase != null)
            {
                summaryOfCase.AccidentDetail = apiSummaryOfCase.AccidentDetail;
                summaryOfCase.AccidentResultDetail = apiSummaryOfCase.AccidentResultDetail;
                if (apiSummaryOfCase.AccidentType != null)
                {
                    // A present AccidentType contributes only its SyncAccidentTypeId, and a
                    // missing one clears AccidentTypeId.
                    summaryOfCase.AccidentTypeId = apiSummaryOfCase.AccidentType.SyncAccidentTypeId;
                }
                else
                {
                    summaryOfCase.AccidentTypeId = null;
                }
                summaryOfCase.ContactCard = apiSummaryOfCase.ContactCard;
                summaryOfCase.CopyDialy = apiSummaryOfCase.CopyDialy;
                summaryOfCase.DocumentConfess = apiSummaryOfCase.DocumentConfess;
                summaryOfCase.EvidenceParty = apiSummaryOfCase.EvidenceParty;
                summaryOfCase.ReceiveRecoveryAmount = apiSummaryOfCase.ReceiveRecoveryAmount;
                summaryOfCase.RecoveryAmount = apiSummaryOfCase.RecoveryAmount;
                summaryOfCase.TaskId = apiSummaryOfCase.TaskId;

            }

            return summaryOfCase;
        }
        /// <summary>
        /// Turns the car damage rows into API items. Only rows whose nullable IsActive is true are
        /// kept, so a null IsActive counts as inactive. The rows are ordered by CarDamageId
        /// descending, so the highest id comes first. The list argument must not be null, because
        /// Where would then throw ArgumentNullException.
        /// </summary>
        private List<APICarDamage>ConvertCarDamageToAPICarInsurerDamages(List<CarDamage> carDamage){
        List<APICarDamage> APICarDamageList =new List<APICarDamage>();
        // item is assigned a new object on each pass, so every element added to the list is a
        // separate instance.
        APICarDamage item;
            foreach(var p in carDamage.Where(t=>t.IsActive.HasValue&&t.IsActive.Value).OrderByDescending(o=>o.CarDamageId).ToList()){
                item=new APICarDamage();
                // The damage level and the picture part are copied into new Sync objects only when
                // present. Otherwise those properties keep their default values on the item.
                if(p.DamageLevel!=null){
                    item.DamageLevel=new SyncDamageLevel(){DamageLevelCode=p.DamageLevel.DamageLevelCode,DamageLevelDescription=p.DamageLevel.DamageLevelDescription,isActive=p.DamageLevel.IsActive,Sort=p.DamageLevel.Sort};
                }
                if(p.PicturePart!=null){
                    item.DamagePart=new SyncDamagePart(){isActive=p.PicturePart.IsActive,PicturePartId=p.PicturePart.PicturePartId,PicturePartName=p.PicturePart.PicturePartName,Sort=p.PicturePart.Sort};
                }
                item.CarDamageId=p.CarDamageId;
                // The free-text part name comes from PicturePartText, which is separate from the
                // PicturePart lookup, so it is sent even when the lookup is null.
                item.DamagePartText=p.PicturePartText;
                APICarDamageList.Add(item);
            }
            return APICarDamageList;
        }

        
    }
}
