/*
 * Creates, edits, soft-deletes and reads the car parties, property damages and injured people
 * attached to a task, and reports each outcome in a BaseResult. Each write method first builds a
 * display name from the caller's account profile through AccountProfileLogic on the shared
 * _context. It then loads the owning row through a Repository on that same context, changes the
 * tracked entities, stamps their audit fields with that name, and calls SaveChanges once. An empty
 * incoming id means create and a filled one means update of a child found in the task's
 * collection; deletes set IsActive to false instead of removing rows. A missing row gives
 * StatusCode 403, and an exception thrown inside a try gives 500.
 */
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
            // The success paths never assign StatusCode or Message; only the 403 and 500 branches
            // set them.
            BaseResult<APICarPartyResponse> result = new BaseResult<APICarPartyResponse>();
            try
            {

                // The audit name is built before the task lookup, so a profile problem fails the
                // call even when the task exists. If the profile comes back null, reading
                // first_name throws and the general catch returns 500. For example, first_name "A"
                // and last_name "B" give "A B".
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = accountProfile.first_name + " " + accountProfile.last_name;

                Repository<Task> repo = new Repository<Task>(_context);
                // FirstOrDefault returns the first task with this taskId, or null; null leads to
                // the 403 branch, where nothing is saved.
                Task task = repo.Find(t => t.taskId == apiCarParty.TaskId).FirstOrDefault();
                if (task != null)
                {
                    // Result is created only after the task is found, so a 403 reply carries no
                    // result object.
                    result.Result = new APICarPartyResponse();
                    CarParty carParty = new CarParty();
                    // A null or empty CarPartyId selects the create branch. Any other value must
                    // parse as a Guid that matches a party already in task.CarParties.
                    if (String.IsNullOrEmpty(apiCarParty.CarPartyId))
                    {
                        // The helper's return value is used from here on, which lets the same
                        // helper serve both the create and update branches.
                        carParty = ConvertAPICarToCarParty(carParty, apiCarParty.CarPartyInfo, apiCarParty.CarPartyDriver);
                        // Damages are optional; when the list is null, no damage collection is
                        // assigned to the new party here.
                        if (apiCarParty.CarPartyDamages != null)
                        {
                            carParty.CarPartyDamages = new List<CarDamage>();
                            foreach (APICarDamage c in apiCarParty.CarPartyDamages)
                            {
                                // Only entries whose CarDamageId is 0 are added; entries with a
                                // nonzero id are skipped on this path.
                                if (c.CarDamageId == 0)
                                {
                                    // DamagePart and DamageLevel are dereferenced without checks,
                                    // so a null in either one throws and the call returns 500.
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
                        // A total at or above 50000 marks the whole task as heavy damage: 50000
                        // sets the flag, while 49999 leaves it as it was. The flag is only ever
                        // raised here, so a later, lower total keeps an earlier true.
                        int maxHeavyDamage = 50000;
                        if (apiCarParty.SummaryDamageCar >= maxHeavyDamage)
                        {
                            task.IsHeavyDamage = true;
                        }

                        // The create and update stamps use the same userBy. Each DateTime.Now call
                        // reads the clock separately, so CreateDate and UpdateDate may differ
                        // slightly.
                        carParty.CreateDate = DateTime.Now;
                        carParty.CreateBy = userBy;
                        carParty.UpdateDate = DateTime.Now;
                        carParty.UpdateBy = userBy;
                        carParty.IsActive = true;

                        // The new party is linked by adding it to the task's collection rather
                        // than through a CarParty repository. The single SaveChanges below is the
                        // only save in this branch.
                        task.CarParties.Add(carParty);


                        // The parent task's audit fields change as well, so any change to a child
                        // also moves the task's update time and user.
                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;
                        repo.SaveChanges();
                        // CarPartyId is read only after SaveChanges has run. Its string form is
                        // the same form the update branch parses.
                        result.Result.CarPartyId = carParty.CarPartyId.ToString();
                    }
                    else
                    {
                        // Guid.Parse throws FormatException on a malformed id, and the general
                        // catch turns that into a 500.
                        Guid carPartyId = Guid.Parse(apiCarParty.CarPartyId);
                        // The search covers only this task's CarParties and applies no IsActive
                        // filter. First throws when nothing matches, so an id belonging to another
                        // task also ends as 500 rather than 403.
                        CarParty existingCarParty = task.CarParties.Where(t => t.CarPartyId == carPartyId).First();
                        existingCarParty = ConvertAPICarToCarParty(existingCarParty, apiCarParty.CarPartyInfo, apiCarParty.CarPartyDriver);

                        // On edit the existing damage collection is appended to, not replaced, so
                        // damages left out of the request stay in place.
                        if (apiCarParty.CarPartyDamages != null)
                        {
                            foreach (APICarDamage ca in apiCarParty.CarPartyDamages)
                            {
                                if (ca.CarDamageId == 0)
                                {
                                    existingCarParty.CarPartyDamages.Add(new CarDamage()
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

                        // This repeats the create branch's heavy-damage rule: the same 50000
                        // threshold and the same one-way flag.
                        existingCarParty.SummaryDamageCar = apiCarParty.SummaryDamageCar;
                        int maxHeavyDamage = 50000;
                        if (apiCarParty.SummaryDamageCar >= maxHeavyDamage)
                        {
                            task.IsHeavyDamage = true;
                        }
                        // Only the Update stamps change on edit; CreateDate, CreateBy and IsActive
                        // keep their stored values.
                        existingCarParty.UpdateDate = DateTime.Now;
                        existingCarParty.UpdateBy = userBy;


                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;
                        repo.SaveChanges();
                        // The id parsed from the request is returned, and it equals the matched
                        // party's key.
                        result.Result.CarPartyId = carPartyId.ToString();
                    }
                }
                else
                {
                    // This uses the same fixed user text as every other 403 in this file. Nothing
                    // has been modified at this point, so returning early leaves the context
                    // unchanged.
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }


            }
            catch (DbEntityValidationException dbEx)
            {
                // Each failing entity is logged with its type name and state, followed by each
                // failing property with its message. This happens before the generic 500 fields
                // are set.
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                        validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"", validationError.PropertyName, validationError.ErrorMessage));
                    }
                }

                // SystemErrorMessage carries the raw exception text, while Message holds fixed
                // user text shared by every 500 in this file.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = dbEx.Message;
                logger.Error(string.Format("Method = {0}", "SaveCarParty"), dbEx);

            }
            catch (Exception ex)
            {
                // Any other failure lands here: parse errors, a null profile, a First with no
                // match, and save errors.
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
                // Unlike SaveCarParty, this loads the party directly by id without checking which
                // task owns it.
                Repository<CarParty> repo = new Repository<CarParty>(_context);

                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = accountProfile.first_name + " " + accountProfile.last_name;

                // Only active parties match, so deleting an already deleted id returns 403. A
                // malformed id makes the Guid constructor throw inside the try, which yields 500.
                CarParty carParty = repo.Find(t => t.CarPartyId.Equals(new Guid(carPartyId)) && t.IsActive).FirstOrDefault();
                if (carParty != null)
                {
                    // This is a soft delete: the row and its damages are not removed; only the
                    // flag changes.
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
                // Any exception, including a failed SaveChanges, becomes a 500 with the raw
                // message in SystemErrorMessage.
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
            // There is no try block, so exceptions from the query or the conversion reach the
            // caller instead of becoming a 500.
            BaseResult<APIPropertyDamages> result = new BaseResult<APIPropertyDamages>();
            Repository<Task> repo = new Repository<Task>(_context);
            var txQuery = repo.GetQuery().Where(t => t.taskId == taskId);
            // SingleOrDefault gives null when no task matches and throws if more than one task has
            // this taskId.
            Task task = txQuery.SingleOrDefault();
            if (task != null)
            {
                result.Result = new APIPropertyDamages();
                // The whole task is handed to ConvertTaskToAPIPropertyDamages; the query here
                // applies no IsActive filter to the task itself.
                result.Result.PropertyDamages = ConvertTaskToAPIPropertyDamages(task);
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Builds the API view of one active property damage by copying fields inline rather than
        /// through a helper. Guid.Parse sits outside any try, so a malformed id throws to the
        /// caller.
        /// </summary>
        public BaseResult<APIPropertyDamageResponse> GetPropertyDamage(String propertyDamageId)
        {
            BaseResult<APIPropertyDamageResponse> result = new BaseResult<APIPropertyDamageResponse>();
            Repository<PropertyDamage> repo = new Repository<PropertyDamage>(_context);
            Guid guidpropertyDamageId = Guid.Parse(propertyDamageId);
            // The IsActive == true filter hides soft-deleted rows, so an id removed by
            // DeletePropertyDamage returns 403. SingleOrDefault throws if two active rows share
            // the id.
            var txQuery = repo.GetQuery().Where(t => t.PropertyDamageId == guidpropertyDamageId && t.IsActive == true);
            PropertyDamage propertyDamage = txQuery.SingleOrDefault();
            if (propertyDamage != null)
            {
                result.Result = new APIPropertyDamageResponse();
                result.Result.PropertyDamage = new APIPropertyDamage();
                result.Result.PropertyDamage.TaskId = propertyDamage.TaskId;
                result.Result.PropertyDamage.PropertyDamageAmount = propertyDamage.PropertyDamageAmount;
                result.Result.PropertyDamage.PropertyDamageDescription = propertyDamage.PropertyDamageDescription;
                result.Result.PropertyDamage.PropertyDamageId = propertyDamage.PropertyDamageId.ToString();
                result.Result.PropertyDamage.PropertyDamageName = propertyDamage.PropertyDamageName;
                result.Result.PropertyDamage.PropertyDamageOwnerAddress = propertyDamage.PropertyDamageOwnerAddress;
                result.Result.PropertyDamage.PropertyDamageOwnerName = propertyDamage.PropertyDamageOwnerName;
                result.Result.PropertyDamage.PropertyDamageOwnerTel = propertyDamage.PropertyDamageOwnerTel;
                // The name parts go into a new APIPersonInfo alongside the flat owner-name fields.
                // Title is filled only when the related title row is present.
                result.Result.PropertyDamage.PropertyDamageOwnerNameInfo = new APIPersonInfo();
                result.Result.PropertyDamage.PropertyDamageOwnerNameInfo.FirstName = propertyDamage.PropertyDamageOwnerFirstName;
                result.Result.PropertyDamage.PropertyDamageOwnerNameInfo.LastName = propertyDamage.PropertyDamageOwnerLastName;
                if (propertyDamage.PropertyDamageOwnerTitle != null)
                {
                    result.Result.PropertyDamage.PropertyDamageOwnerNameInfo.Title =
                        new SyncTitleName()
                        {
                            TitleCode = propertyDamage.PropertyDamageOwnerTitle.titleCode
                            ,
                            TitleName = propertyDamage.PropertyDamageOwnerTitle.titleName
                        };
                }
                // The location object is always created, even when amphur, district and province
                // are all null, so callers receive an empty place instead of null.
                result.Result.PropertyDamage.PropertyDamageOwnerLocationPlace = new APILocationPlace();
                if (propertyDamage.PropertyDamageOwnerAmphur != null)
                {
                    result.Result.PropertyDamage.PropertyDamageOwnerLocationPlace.Amphur =
                        new SyncAmphur()
                        {
                            AmphurCode = propertyDamage.PropertyDamageOwnerAmphur.aumphurCode
                            ,
                            AmphurName = propertyDamage.PropertyDamageOwnerAmphur.aumphurName
                        };
                }
                if (propertyDamage.PropertyDamageOwnerDistrict != null)
                {
                    result.Result.PropertyDamage.PropertyDamageOwnerLocationPlace.District =
                        new SyncDistrict()
                        {
                            DistrictCode = propertyDamage.PropertyDamageOwnerDistrict.districtCode
                            ,
                            DistrictName = propertyDamage.PropertyDamageOwnerDistrict.districtName
                        };
                }
                if (propertyDamage.PropertyDamageOwnerProvince != null)
                {
                    result.Result.PropertyDamage.PropertyDamageOwnerLocationPlace.Province =
                        new SyncProvince()
                        {
                            ProvinceCode = propertyDamage.PropertyDamageOwnerProvince.provinceCode
                            ,
                            ProvinceName = propertyDamage.PropertyDamageOwnerProvince.provinceName
                        };
                }
                // The damage type is carried in a SyncWoundedType built from WoundedTypeId and
                // WoundedTypeName; when there is no type, the field is left unset.
                if (propertyDamage.PropertyDamageType != null)
                {
                    result.Result.PropertyDamage.PropertyDamageType =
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
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return result;
            }
            return result;
        }



        /// <summary>
        /// SavePropertyDamage
        /// </summary>
        public BaseResult<bool?> SavePropertyDamage(APIPropertyDamage apiPropertyDamage, string accId)
        {
            BaseResult<bool?> result = new BaseResult<bool?>();
            try
            {

                // As in SaveCarParty, a null profile throws here and the call ends in 500.
                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = accountProfile.first_name + " " + accountProfile.last_name;

                Repository<Task> repo = new Repository<Task>(_context);
                Task task = repo.Find(t => t.taskId == apiPropertyDamage.TaskId).FirstOrDefault();
                if (task != null)
                {
                    PropertyDamage propertyDamage = new PropertyDamage();
                    // A null or empty PropertyDamageId creates a new damage under the task. There
                    // is no threshold or task flag for property damage, and the caller gets only
                    // true back, not the new id.
                    if (String.IsNullOrEmpty(apiPropertyDamage.PropertyDamageId))
                    {
                        propertyDamage = ConvertAPIPropertyDamageToPropertyDamage(propertyDamage, apiPropertyDamage);

                        propertyDamage.CreateDate = DateTime.Now;
                        propertyDamage.CreateBy = userBy;
                        propertyDamage.UpdateDate = DateTime.Now;
                        propertyDamage.UpdateBy = userBy;
                        propertyDamage.IsActive = true;
                        // The damage is added through the task's collection, and the task
                        // repository's SaveChanges below is the only save in this branch.
                        task.PropertyDamages.Add(propertyDamage);

                        task.updateDate = DateTime.Now;
                        task.updateBy = userBy;

                        repo.SaveChanges();
                        result.Result = true;
                    }
                    else
                    {
                        Guid propertyDamageId = Guid.Parse(apiPropertyDamage.PropertyDamageId);
                        // The lookup is confined to this task's PropertyDamages and ignores
                        // IsActive, so an inactive damage can still be edited. First throws when
                        // nothing matches, which gives 500.
                        PropertyDamage existingPropertyDamage = task.PropertyDamages.Where(t => t.PropertyDamageId == propertyDamageId).First();
                        // The helper's return value replaces the local, and the audit stamps are
                        // applied after it.
                        existingPropertyDamage = ConvertAPIPropertyDamageToPropertyDamage(existingPropertyDamage, apiPropertyDamage);
                        existingPropertyDamage.UpdateDate = DateTime.Now;
                        existingPropertyDamage.UpdateBy = userBy;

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
                // This is the same per-property validation logging as in SaveCarParty, tagged with
                // this method's name in the final log line.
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

                AccountProfile accountProfile = new AccountProfileLogic(_context).getAccountProfileById(accId);
                String userBy = accountProfile.first_name + " " + accountProfile.last_name;

                // Unlike DeleteCarParty, the id is parsed before the query; a malformed id throws
                // FormatException, which the catch turns into 500.
                Guid guidPropertyDamageId = Guid.Parse(propertyDamageId);
                // Only active rows match, so a second delete of the same id gives 403.
                PropertyDamage propertyDamage = repo.Find(t => t.PropertyDamageId == guidPropertyDamageId && t.IsActive).FirstOrDefault();
                if (propertyDamage != null)
                {
                    // This is a soft delete. GetPropertyDamage filters on IsActive, so the damage
                    // no longer comes back from that read afterwards.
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
            // Mirrors GetPropertyDamages: there is no try, SingleOrDefault runs on taskId, and
            // ConvertTaskToAPIWoundeds builds the list from the loaded task.
            BaseResult<APIWoundeds> result = new BaseResult<APIWoundeds>();
            Repository<Task> repo = new Repository<Task>(_context);
            var txQuery = repo.GetQuery().Where(t => t.taskId == taskId);
            Task task = txQuery.SingleOrDefault();
            if (task != null)
            {
                result.Result = new APIWoundeds();
                result.Result.Woundeds = ConvertTaskToAPIWoundeds(task);
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Reads one active wounded record and maps it through ConvertWoundedToAPIWounded.
        /// Guid.Parse runs outside any try, so a malformed id throws to the caller.
        /// </summary>
        public BaseResult<APIWoundedResponse> GetWounded(String woundedId)
        {
            BaseResult<APIWoundedResponse> result = new BaseResult<APIWoundedResponse>();
            Repository<Wounded> repo = new Repository<Wounded>(_context);
            Guid guidWoundedId = Guid.Parse(woundedId);
            // Inactive records are excluded, so a soft-deleted wounded id returns 403.
            var txQuery = repo.GetQuery().Where(t => t.WoundedId == guidWoundedId && t.IsActive==true);
            Wounded wounded = txQuery.SingleOrDefault();
            if (wounded != null)
            {
                result.Result = new APIWoundedResponse();
                result.Result.Wounded = ConvertWoundedToAPIWounded(wounded);
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Maps a Wounded entity to its API shape. For null input it returns a new APIWounded with
        /// nothing set, rather than null.
        /// </summary>
        private APIWounded ConvertWoundedToAPIWounded(Wounded item)
        {
            APIWounded result = new APIWounded();
            if (item != null)
            {
                result.TaskId = item.TaskId;
                result.WoundedAccidentAmount = item.WoundedAccidentAmount;
                // The accident type and wounded type go through their own converters, while the
                // title and location references below are mapped inline.
                result.WoundedAccidentType = ConvertWoundedAccidentTypeToSyncWoundedAccidentType(item.WoundedAccidentType);
                result.WoundedAge = item.WoundedAge;
                result.WoundedDescription = item.WoundedDescription;
                result.WoundedGender = item.WoundedGender;
                result.WoundedHospitalName = item.WoundedHospitalName;
                // The Guid key is returned as a string, the same form GetWounded parses back.
                result.WoundedId = item.WoundedId.ToString();
                result.WoundedIdCard = item.WoundedIdCard;
                result.WoundedName = item.WoundedName;
                result.WoundedTel = item.WoundedTel;
                result.WoundedType = ConvertWoundedTypeToSyncWoundedType(item.WoundedType);
                result.WoundedNameInfo = new APIPersonInfo();
                result.WoundedNameInfo.FirstName = item.WoundedFirstName;
                result.WoundedNameInfo.LastName = item.WoundedLastName;
                // The title and each place part are set only when the related row exists. When one
                // is missing that property stays unset, but the WoundedLocationPlace container is
                // still created.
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
