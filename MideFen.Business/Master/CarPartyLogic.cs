/*
 * Soft-deletes, adds or updates and reads the car records that hang under a task, each read and
 * write going through a `Repository` built on the one `MyContext` the class holds.
 * `DeleteCarParty` marks the car and its damage rows inactive without removing them.
 * `AddEditCarParty` loads the owning task inside a database transaction, then either edits the
 * matching car in the task's collection or adds the incoming one. Every write also stamps the
 * owning task's update time and user, so a task shows activity whenever one of its cars changes.
 * `GetCarPartyById` returns a detached copy of the stored car rather than the tracked entity.
 */
using System;
using System.Data.Entity;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Each instance keeps one context for its whole life, and every repository it creates wraps
    /// that same context.
    /// </summary>
    public class CarPartyLogic
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(CarPartyLogic));
        /// <summary>
        /// Set by the constructor: the parameterless one opens a fresh `MyContext`, the other takes
        /// the caller's, so work from several logic classes can run on one context and one
        /// transaction.
        /// </summary>
        MyContext _context = null;

        public CarPartyLogic()
        {
            _context = new MyContext();
        }

        public CarPartyLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Deactivates an active car, all of its damage rows, and stamps the owning task. On
        /// success `Result` is true; when no active car matches, `Result` stays null and no status
        /// code is set, so a second call for the same id returns null instead of true.
        /// </summary>
        public BaseResult<bool?> DeleteCarParty(Guid CarPartyId, Authentication auth)
        {
            // The audit name is built as first name, space, last name, for example "Ann Lee"; with
            // no `auth` it is the empty string.
            var inputBy = auth != null ? auth.first_name + " " + auth.last_name : "";
            var result = new BaseResult<bool?>();

            try
            {
                var _CarPartyRepository = new Repository<CarParty>(_context);
                var _TaskRepository = new Repository<Task>(_context);
                // The `IsActive` filter means a car that is already inactive is treated the same
                // as a missing one.
                var CarParty = _CarPartyRepository.Find(t => t.CarPartyId == CarPartyId && t.IsActive == true).FirstOrDefault();
                if (CarParty != null)
                {
                    CarParty.IsActive = false;
                    CarParty.UpdateDate = DateTime.Now;
                    CarParty.UpdateBy = inputBy;

                    // Damage rows are flagged inactive too, not removed, so a soft-deleted car
                    // keeps its history. Each row reads `DateTime.Now` separately, so their stamps
                    // can differ slightly from the car's.
                    foreach (var CarDamage in CarParty.CarPartyDamages.Where(t => t.CarPartyId == CarPartyId))
                    {
                        CarDamage.IsActive = false;
                        CarDamage.UpdateBy = inputBy;
                        CarDamage.UpdateDate = DateTime.Now;
                    }

                    // The task is only touched, never changed otherwise; a missing task does not
                    // stop the delete.
                    var task = _TaskRepository.Find(t => t.taskId == CarParty.TaskId).FirstOrDefault();
                    if (task != null)
                    {
                        task.updateDate = DateTime.Now;
                        task.updateBy = inputBy;
                    }
                    // Called once after all edits. The car, damage and task repositories all wrap
                    // the same `_context`, and no transaction is opened here.
                    _CarPartyRepository.SaveChanges();

                    result.Result = true;
                }
            }
            catch (Exception ex)
            {
                // No log entry is written on this path; the caller gets status "500", a fixed user
                // message and the raw exception text.
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Upserts a car under the task named by `model.TaskId`. On success `Result` holds a
        /// `CarPartyModel` whose `CarParty` carries only the id, not the saved data. When the task
        /// does not exist, status "403" is returned and nothing is written.
        /// </summary>
        public BaseResult<CarPartyModel> AddEditCarParty(CarParty model, Authentication auth)
        {
            var result = new BaseResult<CarPartyModel>();

            // The save and the commit both run inside this transaction. On an early return without
            // `Commit`, for example when the task is missing, the `using` block disposes the
            // transaction and nothing is committed.
            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var inputBy = auth != null ? auth.first_name + " " + auth.last_name : "";
                    var _TaskRepository = new Repository<Task>(_context);
                    // The task is the anchor: the car is looked up and added through the task's
                    // `CarParties` collection, not through a car repository.
                    var taskCarParty = _TaskRepository.Find(t => t.taskId == model.TaskId).FirstOrDefault();
                    var carPartyModel = new CarPartyModel();
                    if (taskCarParty != null)
                    {
                        // A match needs both the same task and the same `CarPartyId`. An id that
                        // exists under a different task falls through to the add branch.
                        var CarParty = taskCarParty.CarParties.Find(t => t.CarPartyId == model.CarPartyId);
                        if (CarParty != null)
                        {
                            CarParty.CarRegis = model.CarRegis;
                            CarParty.PolicyInsurerId = model.PolicyInsurerId;
                            CarParty.CarRegisProvinceCode = model.CarRegisProvinceCode;
                            CarParty.ActNo = model.ActNo;
                            CarParty.PolicyType = model.PolicyType;
                            // Dates and lookup ids are copied only when the incoming value is set.
                            // For example, a `CarColorId` of 0 or a null `CarBrandId` leaves the
                            // stored value unchanged, while plain text fields below are always
                            // overwritten, even with null.
                            if (model.PolicyStartDate != null)
                                CarParty.PolicyStartDate = model.PolicyStartDate;
                            if (model.CarBrandId != null)
                                CarParty.CarBrandId = model.CarBrandId;
                            if (model.CarModelId != null)
                                CarParty.CarModelId = model.CarModelId;
                            if (model.CarColorId != 0)
                                CarParty.CarColorId = model.CarColorId;
                            if (model.PolicyEndDate != null)
                                CarParty.PolicyEndDate = model.PolicyEndDate;
                            if (model.CarTypeID != 0)
                                CarParty.CarTypeID = model.CarTypeID;
                            // These fields are copied unconditionally, so a caller that sends a
                            // partial model clears whatever it leaves empty.
                            CarParty.PolicyOwner = model.PolicyOwner;
                            CarParty.PolicyDriver1 = model.PolicyDriver1;
                            CarParty.PolicyDriver2 = model.PolicyDriver2;
                            CarParty.CarDriverGender = model.CarDriverGender;
                            CarParty.CarChassis = model.CarChassis;
                            CarParty.PolicyNo = model.PolicyNo;
                            CarParty.CarDriverBirthday = model.CarDriverBirthday;
                            CarParty.CarDriverAge = model.CarDriverAge;
                            CarParty.CarDriverIdCard = model.CarDriverIdCard;
                            CarParty.CarDriverAddress = model.CarDriverAddress;
                            CarParty.CarDriverTel = model.CarDriverTel;
                            CarParty.CarDriverRelation = model.CarDriverRelation;
                            CarParty.CarDriverLicenseCardTypeId = model.CarDriverLicenseCardTypeId;
                            CarParty.CarDriverLicenseCard = model.CarDriverLicenseCard;
                            if (model.CarDriverLicenseCardExpireDate != null)
                                CarParty.CarDriverLicenseCardExpireDate = model.CarDriverLicenseCardExpireDate;
                            if (model.CarDriverLicenseCardIssuedDate != null)
                                CarParty.CarDriverLicenseCardIssuedDate = model.CarDriverLicenseCardIssuedDate;
                            CarParty.SummaryDamageCar = model.SummaryDamageCar;
                            CarParty.UpdateDate = DateTime.Now;
                            CarParty.UpdateBy = inputBy;
                            // The owning task is stamped in the edit branch as well, so the task's
                            // update time follows any change to its cars.
                            taskCarParty.updateDate = DateTime.Now;
                            taskCarParty.updateBy = inputBy;

                            CarParty.CarCapacityCode = model.CarCapacityCode;
                            CarParty.CarDriverTitleCode = model.CarDriverTitleCode;
                            CarParty.CarDriverFirstName = model.CarDriverFirstName;
                            CarParty.CarDriverLastName = model.CarDriverLastName;
                            CarParty.CarDriverProvinceCode = model.CarDriverProvinceCode;
                            CarParty.CarDriverAmphurCode = model.CarDriverAmphurCode;
                            CarParty.CarDriverDistrictCode = model.CarDriverDistrictCode;
                            CarParty.CarDriverRelationCode = model.CarDriverRelationCode;
                            CarParty.CarDriverAddress = model.CarDriverAddress;

                            // Saved through the task repository, because the tracked car was
                            // reached through the task on the same context.
                            _TaskRepository.SaveChanges();

                            // The returned object is a new, empty `CarParty` holding only the id,
                            // not the tracked entity, so callers must reload it with
                            // `GetCarPartyById` to see the saved values.
                            var carParty = new CarParty();
                            carParty.CarPartyId = CarParty.CarPartyId;
                            carPartyModel.CarParty = carParty;

                            result.Result = carPartyModel;
                        }
                        else
                        {
                            // A new car takes the caller's object as is, with creation and update
                            // audit set to now and `IsActive` set to true. Any `CarPartyId` the
                            // caller supplied is kept.
                            model.CreateDate = DateTime.Now;
                            model.CreateBy = inputBy;
                            model.IsActive = true;
                            model.UpdateDate = DateTime.Now;
                            model.UpdateBy = inputBy;
                            taskCarParty.CarParties.Add(model);
                            taskCarParty.updateDate = DateTime.Now;
                            taskCarParty.updateBy = inputBy;
                            _TaskRepository.SaveChanges();

                            var carParty = new CarParty();
                            // The id is read from `model` after `SaveChanges`, so it is whatever
                            // value the entity holds once the save has run.
                            carParty.CarPartyId = model.CarPartyId;
                            carPartyModel.CarParty = carParty;

                            result.Result = carPartyModel;
                        }
                        // Reached only from the two branches above; both have already saved before
                        // the commit.
                        transaction.Commit();
                    }
                    else
                    {
                        // The status is "403" with a fixed message, and `Result` stays null. The
                        // transaction ends in disposal with no commit.
                        result.StatusCode = "403";
                        result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    }
                }
                catch (Exception ex)
                {
                    // Rollback undoes anything `SaveChanges` wrote inside this transaction. The
                    // exception is logged with the method name and the user's name, and is not
                    // rethrown.
                    transaction.Rollback();
                    result.StatusCode = "500";
                    result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    result.SystemErrorMessage = ex.Message;
                    logger.Error(string.Format("Method = {0},User = {1}", "AddEditCarParty", auth != null ? auth.first_name + " " + auth.last_name : ""), ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new `CarParty` from the stored one instead of returning the tracked entity.
        /// There is no `IsActive` filter, so inactive cars are returned too, with `IsActive` copied
        /// so callers can tell. An unknown id gives an empty `CarParty`, not null.
        /// </summary>
        public CarParty GetCarPartyById(System.Guid Id)
        {
            var _CarPartyRepository = new Repository<CarParty>(_context);
            var CarParty = _CarPartyRepository.Find(t => t.CarPartyId == Id).FirstOrDefault();

            var CarPartyNew = new CarParty();
            if (CarParty != null)
            {
                CarPartyNew.PolicyInsurerId = CarParty.PolicyInsurerId;
                // The insurer is rebuilt with only `InsID` and `InsName`, and only when the
                // insurer id is non-empty; otherwise `PolicyInsurer` stays null on the copy.
                if (!string.IsNullOrEmpty(CarParty.PolicyInsurerId))
                {
                    CarPartyNew.PolicyInsurer = new Insurer();
                    CarPartyNew.PolicyInsurer.InsID = CarParty.PolicyInsurer.InsID;
                    CarPartyNew.PolicyInsurer.InsName = CarParty.PolicyInsurer.InsName;
                }
                // Navigation values such as `CarBrand`, `CarModel`, `CarType` and
                // `CarPartyDamages` are copied by reference, so the copy shares those objects with
                // the context's entity. Audit fields such as `CreateDate`, `CreateBy`,
                // `UpdateDate` and `UpdateBy` are not copied.
                CarPartyNew.CarBrand = CarParty.CarBrand;
                CarPartyNew.CarBrandId = CarParty.CarBrandId;
                CarPartyNew.CarChassis = CarParty.CarChassis;
                CarPartyNew.CarColor = CarParty.CarColor;
                CarPartyNew.CarColorId = CarParty.CarColorId;
                CarPartyNew.CarDriverAddress = CarParty.CarDriverAddress;
                CarPartyNew.CarDriverAge = CarParty.CarDriverAge;
                CarPartyNew.CarDriverBirthday = CarParty.CarDriverBirthday;
                CarPartyNew.CarDriverGender = CarParty.CarDriverGender;
                CarPartyNew.CarDriverIdCard = CarParty.CarDriverIdCard;
                CarPartyNew.CarDriverLicenseCard = CarParty.CarDriverLicenseCard;
                CarPartyNew.CarDriverLicenseCardExpireDate = CarParty.CarDriverLicenseCardExpireDate;
                CarPartyNew.CarDriverLicenseCardIssuedDate = CarParty.CarDriverLicenseCardIssuedDate;
                CarPartyNew.CarDriverLicenseCardType = CarParty.CarDriverLicenseCardType;
                CarPartyNew.CarDriverLicenseCardTypeId = CarParty.CarDriverLicenseCardTypeId;
                CarPartyNew.CarDriverName = CarParty.CarDriverName;
                CarPartyNew.CarDriverRelation = CarParty.CarDriverRelation;
                CarPartyNew.CarDriverTel = CarParty.CarDriverTel;
                CarPartyNew.CarEngine = CarParty.CarEngine;
                CarPartyNew.CarMile = CarParty.CarMile;
                CarPartyNew.CarModel = CarParty.CarModel;
                CarPartyNew.CarModelId = CarParty.CarModelId;
                CarPartyNew.CarPartyDamages = CarParty.CarPartyDamages;
                CarPartyNew.CarPartyId = CarParty.CarPartyId;
                CarPartyNew.CarRegis = CarParty.CarRegis;
                CarPartyNew.CarRegisProvince = CarParty.CarRegisProvince;
                CarPartyNew.CarRegisProvinceCode = CarParty.CarRegisProvinceCode;
                CarPartyNew.CarType = CarParty.CarType;
                CarPartyNew.CarTypeID = CarParty.CarTypeID;
                CarPartyNew.CarYear = CarParty.CarYear;
                CarPartyNew.IsActive = CarParty.IsActive;
                CarPartyNew.PolicyClaimNo = CarParty.PolicyClaimNo;
                CarPartyNew.PolicyDriver1 = CarParty.PolicyDriver1;
                CarPartyNew.PolicyDriver2 = CarParty.PolicyDriver2;
                CarPartyNew.PolicyEndDate = CarParty.PolicyEndDate;
                CarPartyNew.PolicyNo = CarParty.PolicyNo;
                CarPartyNew.PolicyOwner = CarParty.PolicyOwner;
                CarPartyNew.PolicyStartDate = CarParty.PolicyStartDate;
                CarPartyNew.PolicyType = CarParty.PolicyType;
                CarPartyNew.SummaryDamageCar = CarParty.SummaryDamageCar;
                CarPartyNew.TaskId = CarParty.TaskId;

                CarPartyNew.CarDriverTitleCode = CarParty.CarDriverTitleCode;
                CarPartyNew.CarDriverFirstName = CarParty.CarDriverFirstName;
                CarPartyNew.CarDriverLastName = CarParty.CarDriverLastName;
                CarPartyNew.CarDriverRelationCode = CarParty.CarDriverRelationCode;
                CarPartyNew.CarDriverProvinceCode = CarParty.CarDriverProvinceCode;
                CarPartyNew.CarDriverAmphurCode = CarParty.CarDriverAmphurCode;
                CarPartyNew.CarDriverDistrictCode = CarParty.CarDriverDistrictCode;
                CarPartyNew.CarCapacityCode = CarParty.CarCapacityCode;
                CarPartyNew.CarDriverAddress = CarParty.CarDriverAddress;
            }

            // Always non-null. A missing record comes back as a default `CarParty` whose
            // `CarPartyId` is `Guid.Empty`.
            return CarPartyNew;
        }
    }
}
