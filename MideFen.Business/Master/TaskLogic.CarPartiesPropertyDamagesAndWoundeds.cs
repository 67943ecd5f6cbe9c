using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Web;
using MideFen.DataAccess.Object;
using MideFen.Library;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Save CarParty
        /// </summary>
        public BaseResult<APICarPartyResponse> SaveCarParty(APICarParty apiCarParty, string accId)
        {
            BaseResult<APICarPartyResponse> result = new BaseResult<APICarPartyResponse>();
            try
            {

                AccountProfile a = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = a.first_name + " " + a.last_name;

                Repository<Task> repo = new Repository<Task>(_context);
                Task task = repo.Find(t => t.taskId == apiCarParty.TaskId).FirstOrDefault();
                if (task != null)
                {
                    result.Result = new APICarPartyResponse();
                    CarParty carParty = new CarParty();
                    if (String.IsNullOrEmpty(apiCarParty.CarPartyId))
                    {
                        carParty = ConvertAPICarToCarParty(carParty, apiCarParty.CarPartyInfo, apiCarParty.CarPartyDriver);
                        if (apiCarParty.CarPartyDamages != null)
                        {
                            carParty.CarPartyDamages = new List<CarDamage>();
                            foreach (APICarDamage c in apiCarParty.CarPartyDamages)
                            {
                                if (c.CarDamageId == 0)
                                {
                                    carParty.CarPartyDamages.Add(new CarDamage()
                                    {
                                        PicturePartId = c.DamagePart.PicturePartId,
                                        DamageLevelCode = c.DamageLevel.DamageLevelCode,
                                        PicturePartText = c.DamagePartText,
                                        IsActive = true,
                                        CreateDate = DateTime.Now,
                                        CreateBy = userBy,
                                        UpdateDate = DateTime.Now,
                                        UpdateBy = userBy
                                    });
                                }
                            }
                        }
                        carParty.SummaryDamageCar = apiCarParty.SummaryDamageCar;
                        int maxHeavyDamage = 50000;
                        if (apiCarParty.SummaryDamageCar >= maxHeavyDamage)
                        {
                            task.IsHeavyDamage = true;
                        }

                        carParty.CreateDate = DateTime.Now;
                        carParty.CreateBy = userBy;
                        carParty.UpdateDate = DateTime.Now;
                        carParty.UpdateBy = userBy;
                        carParty.IsActive = true;

                        task.CarParties.Add(carParty);


                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;
                        repo.SaveChanges();
                        result.Result.CarPartyId = carParty.CarPartyId.ToString();
                    }
                    else
                    {
                        Guid carPartyId = Guid.Parse(apiCarParty.CarPartyId);
                        CarParty c = task.CarParties.Where(t => t.CarPartyId == carPartyId).First();
                        c = ConvertAPICarToCarParty(c, apiCarParty.CarPartyInfo, apiCarParty.CarPartyDriver);

                        if (apiCarParty.CarPartyDamages != null)
                        {
                            foreach (APICarDamage ca in apiCarParty.CarPartyDamages)
                            {
                                if (ca.CarDamageId == 0)
                                {
                                    c.CarPartyDamages.Add(new CarDamage()
                                    {
                                        PicturePartId = ca.DamagePart.PicturePartId,
                                        DamageLevelCode = ca.DamageLevel.DamageLevelCode,
                                        PicturePartText = ca.DamagePartText,
                                        IsActive = true,
                                        CreateDate = DateTime.Now,
                                        CreateBy = userBy,
                                        UpdateDate = DateTime.Now,
                                        UpdateBy = userBy
                                    });
                                }
                            }
                        }

                        c.SummaryDamageCar = apiCarParty.SummaryDamageCar;
                        int maxHeavyDamage = 50000;
                        if (apiCarParty.SummaryDamageCar >= maxHeavyDamage)
                        {
                            task.IsHeavyDamage = true;
                        }
                        c.UpdateDate = DateTime.Now;
                        c.UpdateBy = userBy;


                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;
                        repo.SaveChanges();
                        result.Result.CarPartyId = carPartyId.ToString();
                    }
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }


            }
            catch (DbEntityValidationException dbEx)
            {
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"", validationError.PropertyName, validationError.ErrorMessage));
                    }
                }

                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = dbEx.Message;
                logger.Error(string.Format("Method = {0}", "SaveCarParty"), dbEx);

            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0}", "SaveCarParty"), ex);

            }
            return result;
        }

        /// <summary>
        /// Delete CarParty
        /// </summary>
        public BaseResult<bool?> DeleteCarParty(String carPartyId, string accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                Repository<CarParty> repo = new Repository<CarParty>(_context);

                AccountProfile a = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = a.first_name + " " + a.last_name;

                CarParty carParty = repo.Find(t => t.CarPartyId.Equals(new Guid(carPartyId)) && t.IsActive).FirstOrDefault();
                if (carParty != null)
                {
                    carParty.IsActive = false;

                    carParty.UpdateDate = DateTime.Now;
                    carParty.UpdateBy = userBy;

                    repo.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }


            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;

            }
            return result;
        }

        /// <summary>
        /// GetPropertyDamages
        /// </summary>
        public BaseResult<APIPropertyDamages> GetPropertyDamages(String taskId)
        {
            BaseResult<APIPropertyDamages> r = new BaseResult<APIPropertyDamages>();
            Repository<Task> repo = new Repository<Task>(_context);
            var txQuery = repo.GetQuery().Where(t => t.taskId == taskId);
            Task task = txQuery.SingleOrDefault();
            if (task != null)
            {
                r.Result = new APIPropertyDamages();
                r.Result.PropertyDamages = ConvertTaskToAPIPropertyDamages(task);
            }
            else
            {
                r.StatusCode = "403";
                r.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return r;
            }
            return r;
        }

        public BaseResult<APIPropertyDamageResponse> GetPropertyDamage(String propertyDamageId)
        {
            BaseResult<APIPropertyDamageResponse> r = new BaseResult<APIPropertyDamageResponse>();
            Repository<PropertyDamage> repo = new Repository<PropertyDamage>(_context);
            Guid guidpropertyDamageId = Guid.Parse(propertyDamageId);
            var txQuery = repo.GetQuery().Where(t => t.PropertyDamageId == guidpropertyDamageId && t.IsActive == true);
            PropertyDamage propertyDamage = txQuery.SingleOrDefault();
            if (propertyDamage != null)
            {
                r.Result = new APIPropertyDamageResponse();
                r.Result.PropertyDamage = new APIPropertyDamage();
                r.Result.PropertyDamage.TaskId = propertyDamage.TaskId;
                r.Result.PropertyDamage.PropertyDamageAmount = propertyDamage.PropertyDamageAmount;
                r.Result.PropertyDamage.PropertyDamageDescription = propertyDamage.PropertyDamageDescription;
                r.Result.PropertyDamage.PropertyDamageId = propertyDamage.PropertyDamageId.ToString();
                r.Result.PropertyDamage.PropertyDamageName = propertyDamage.PropertyDamageName;
                r.Result.PropertyDamage.PropertyDamageOwnerAddress = propertyDamage.PropertyDamageOwnerAddress;
                r.Result.PropertyDamage.PropertyDamageOwnerName = propertyDamage.PropertyDamageOwnerName;
                r.Result.PropertyDamage.PropertyDamageOwnerTel = propertyDamage.PropertyDamageOwnerTel;
                r.Result.PropertyDamage.PropertyDamageOwnerNameInfo = new APIPersonInfo();
                r.Result.PropertyDamage.PropertyDamageOwnerNameInfo.FirstName = propertyDamage.PropertyDamageOwnerFirstName;
                r.Result.PropertyDamage.PropertyDamageOwnerNameInfo.LastName = propertyDamage.PropertyDamageOwnerLastName;
                if (propertyDamage.PropertyDamageOwnerTitle != null)
                {
                    r.Result.PropertyDamage.PropertyDamageOwnerNameInfo.Title =
                        new SyncTitleName()
                        {
                            TitleCode = propertyDamage.PropertyDamageOwnerTitle.titleCode
                            ,
                            TitleName = propertyDamage.PropertyDamageOwnerTitle.titleName
                        };
                }
                r.Result.PropertyDamage.PropertyDamageOwnerLocationPlace = new APILocationPlace();
                if (propertyDamage.PropertyDamageOwnerAmphur != null)
                {
                    r.Result.PropertyDamage.PropertyDamageOwnerLocationPlace.Amphur =
                        new SyncAmphur()
                        {
                            AmphurCode = propertyDamage.PropertyDamageOwnerAmphur.aumphurCode
                            ,
                            AmphurName = propertyDamage.PropertyDamageOwnerAmphur.aumphurName
                        };
                }
                if (propertyDamage.PropertyDamageOwnerDistrict != null)
                {
                    r.Result.PropertyDamage.PropertyDamageOwnerLocationPlace.District =
                        new SyncDistrict()
                        {
                            DistrictCode = propertyDamage.PropertyDamageOwnerDistrict.districtCode
                            ,
                            DistrictName = propertyDamage.PropertyDamageOwnerDistrict.districtName
                        };
                }
                if (propertyDamage.PropertyDamageOwnerProvince != null)
                {
                    r.Result.PropertyDamage.PropertyDamageOwnerLocationPlace.Province =
                        new SyncProvince()
                        {
                            ProvinceCode = propertyDamage.PropertyDamageOwnerProvince.provinceCode
                            ,
                            ProvinceName = propertyDamage.PropertyDamageOwnerProvince.provinceName
                        };
                }
                if (propertyDamage.PropertyDamageType != null)
                {
                    r.Result.PropertyDamage.PropertyDamageType =
                        new SyncWoundedType()
                        {
                            SyncWoundedTypeId = propertyDamage.PropertyDamageType.WoundedTypeId
                            ,
                            SyncWoundedTypeName = propertyDamage.PropertyDamageType.WoundedTypeName
                        };
                }
            }
            else
            {
                r.StatusCode = "403";
                r.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return r;
            }
            return r;
        }



        /// <summary>
        /// SavePropertyDamage
        /// </summary>
        public BaseResult<bool?> SavePropertyDamage(APIPropertyDamage apiPropertyDamage, string accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {

                AccountProfile a = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = a.first_name + " " + a.last_name;

                Repository<Task> repo = new Repository<Task>(_context);
                Task task = repo.Find(t => t.taskId == apiPropertyDamage.TaskId).FirstOrDefault();
                if (task != null)
                {
                    PropertyDamage propertyDamage = new PropertyDamage();
                    if (String.IsNullOrEmpty(apiPropertyDamage.PropertyDamageId))
                    {
                        propertyDamage = ConvertAPIPropertyDamageToPropertyDamage(propertyDamage, apiPropertyDamage);

                        propertyDamage.CreateDate = DateTime.Now;
                        propertyDamage.CreateBy = userBy;
                        propertyDamage.UpdateDate = DateTime.Now;
                        propertyDamage.UpdateBy = userBy;
                        propertyDamage.IsActive = true;
                        task.PropertyDamages.Add(propertyDamage);

                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;

                        repo.SaveChanges();
                        result.Result = true;
                    }
                    else
                    {
                        Guid propertyDamageId = Guid.Parse(apiPropertyDamage.PropertyDamageId);
                        PropertyDamage c = task.PropertyDamages.Where(t => t.PropertyDamageId == propertyDamageId).First();
                        c = ConvertAPIPropertyDamageToPropertyDamage(c, apiPropertyDamage);
                        c.UpdateDate = DateTime.Now;
                        c.UpdateBy = userBy;

                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;
                        repo.SaveChanges();
                        result.Result = true;
                    }
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }


            }
            catch (DbEntityValidationException dbEx)
            {
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"", validationError.PropertyName, validationError.ErrorMessage));
                    }
                }

                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = dbEx.Message;
                logger.Error(string.Format("Method = {0}", "SavePropertyDamage"), dbEx);

            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0}", "SavePropertyDamage"), ex);

            }
            return result;
        }

        /// <summary>
        /// DeletePropertyDamage
        /// </summary>
        public BaseResult<bool?> DeletePropertyDamage(String propertyDamageId, string accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {
                Repository<PropertyDamage> repo = new Repository<PropertyDamage>(_context);

                AccountProfile a = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = a.first_name + " " + a.last_name;

                Guid guidPropertyDamageId = Guid.Parse(propertyDamageId);
                PropertyDamage propertyDamage = repo.Find(t => t.PropertyDamageId == guidPropertyDamageId && t.IsActive).FirstOrDefault();
                if (propertyDamage != null)
                {
                    propertyDamage.IsActive = false;

                    propertyDamage.UpdateDate = DateTime.Now;
                    propertyDamage.UpdateBy = userBy;

                    repo.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }


            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;

            }
            return result;
        }



        /// <summary>
        /// GetWoundeds
        /// </summary>
        public BaseResult<APIWoundeds> GetWoundeds(String taskId)
        {
            BaseResult<APIWoundeds> r = new BaseResult<APIWoundeds>();
            Repository<Task> repo = new Repository<Task>(_context);
            var txQuery = repo.GetQuery().Where(t => t.taskId == taskId);
            Task task = txQuery.SingleOrDefault();
            if (task != null)
            {
                r.Result = new APIWoundeds();
                r.Result.Woundeds = ConvertTaskToAPIWoundeds(task);
            }
            else
            {
                r.StatusCode = "403";
                r.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return r;
            }
            return r;
        }

        public BaseResult<APIWoundedResponse> GetWounded(String woundedId)
        {
            BaseResult<APIWoundedResponse> r = new BaseResult<APIWoundedResponse>();
            Repository<Wounded> repo = new Repository<Wounded>(_context);
            Guid guidWoundedId = Guid.Parse(woundedId);
            var txQuery = repo.GetQuery().Where(t => t.WoundedId == guidWoundedId && t.IsActive==true);
            Wounded wounded = txQuery.SingleOrDefault();
            if (wounded != null)
            {
                r.Result = new APIWoundedResponse();
                APIWounded d = new APIWounded();
                r.Result.Wounded = new APIWounded();
                d = ConvertWoundedToAPIWounded(wounded);
                r.Result.Wounded = d;
            }
            else
            {
                r.StatusCode = "403";
                r.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return r;
            }
            return r;
        }

        private APIWounded ConvertWoundedToAPIWounded(Wounded item)
        {
            APIWounded result = new APIWounded();
            if (item != null)
            {
                result.TaskId = item.TaskId;
                result.WoundedAccidentAmount = item.WoundedAccidentAmount;
                result.WoundedAccidentType = ConvertWoundedAccidentTypeToSyncWoundedAccidentType(item.WoundedAccidentType);
                result.WoundedAge = item.WoundedAge;
                result.WoundedDescription = item.WoundedDescription;
                result.WoundedGender = item.WoundedGender;
                result.WoundedHospitalName = item.WoundedHospitalName;
                result.WoundedId = item.WoundedId.ToString();
                result.WoundedIdCard = item.WoundedIdCard;
                result.WoundedName = item.WoundedName;
                result.WoundedTel = item.WoundedTel;
                result.WoundedType = ConvertWoundedTypeToSyncWoundedType(item.WoundedType);
                result.WoundedNameInfo = new APIPersonInfo();
                result.WoundedNameInfo.FirstName = item.WoundedFirstName;
                result.WoundedNameInfo.LastName = item.WoundedLastName;
                if (item.WoundedTitle != null)
                {
                    result.WoundedNameInfo.Title =
                        new SyncTitleName()
                        {
                            TitleCode = item.WoundedTitle.titleCode
                            ,
                            TitleName = item.WoundedTitle.titleName
                        };
                }
                result.WoundedAddress = item.WoundedAddress;
                result.WoundedLocationPlace = new APILocationPlace();
                if (item.WoundedAmphur != null)
                {
                    result.WoundedLocationPlace.Amphur =
                        new SyncAmphur()
                        {
                            AmphurCode = item.WoundedAmphur.aumphurCode
                            ,
                            AmphurName = item.WoundedAmphur.aumphurName
                        };
                }
                if (item.WoundedDistrict != null)
                {
                    result.WoundedLocationPlace.District =
                        new SyncDistrict()
                        {
                            DistrictCode = item.WoundedDistrict.districtCode
                            ,
                            DistrictName = item.WoundedDistrict.districtName
                        };
                }
                if (item.WoundedProvince != null)
                {
                    result.WoundedLocationPlace.Province =
                        new SyncProvince()
                        {
                            ProvinceCode = item.WoundedProvince.provinceCode
                            ,
                            ProvinceName = item.WoundedProvince.provinceName
                        };
                }

            }
            return result;
        }
    }
}
