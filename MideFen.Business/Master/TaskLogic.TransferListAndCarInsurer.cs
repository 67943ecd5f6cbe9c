/*
 * Serves task data to a dashboard and API: a paged, filtered list of tasks sent to insurers, two
 * access checks, and reading and writing of insured-car and car-party damage details. Each method
 * makes its own Repository over the shared _context, so saves go through that context. The list
 * method builds one combined filter expression, then pages and sorts it with helpers from
 * elsewhere in the class. Read methods answer a missing record with StatusCode "403" and a fixed
 * message. Write methods load the acting account to build an "updateBy" name, change the tracked
 * entities, then call SaveChanges once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Library;
using MideFen.DataAccess.Entity;
using System.Linq.Expressions;
using MideFen.DataAccess;
using System.Globalization;
using System.Data.SqlClient;
using MideFen.DataAccess.Object;
using MideFen.Library.Datatables;

namespace MideFen.Business.Master
{
    
    public partial class TaskLogic
    {
        /// <summary>
        /// Builds the list behind a DataTables grid. Every filter is AND-ed onto one expression so
        /// the database receives a single predicate. The expression is applied to dataFilter inside
        /// rs.GetResultFuncOrderBy for the page and again in the extra count.
        /// </summary>
        public MideFen.Library.Datatables.DTResultDashboard<TaskTransferToInsurerDataTables> GetTaskTransferToInsurerByCondition(MideFen.Library.Datatables.DTParameters param, Authentication auth)
        {
            Repository<MideFen.DataAccess.Entity.Task> taskRepository = new Repository<MideFen.DataAccess.Entity.Task>(_context);
            IQueryable<MideFen.DataAccess.Entity.Task> dataFilter = taskRepository.GetQuery();


            Expression<Func<MideFen.DataAccess.Entity.Task, bool>> queryQueryFilter = ExpressionBuilder.True<MideFen.DataAccess.Entity.Task>();
            
            // Only tasks that carry a telnefenTaskRef reach the list.
            queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => !String.IsNullOrEmpty(p.telnefenTaskRef));

            var InsId = param.GetSearchValueByColumnName("InsId");
            // Both "0" and an empty value mean "all insurers", and that case still leaves out the
            // tasks whose insId equals ClaimdiTraining.
            if (InsId != "0" && InsId != "")
            {
                queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.insId == InsId);
            }
            else
            {
                var TaskTypeId = ClaimdiTraining;
                queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.insId != TaskTypeId);
            }

            string StartDate = param.GetSearchValueByColumnName("startDate");
            string EndDate = param.GetSearchValueByColumnName("endDate");
            // When neither date is given the range defaults to today only. If just one is given
            // the other defaults to today.
            if (string.IsNullOrEmpty(StartDate))
            {
                // Defaults are written in the same dd/MM/yyyy text form that ParseExact expects
                // further down, so a filled-in value and a default are parsed the same way.
                StartDate = DateTime.Now.ToString("dd/MM/yyyy");
            }
            if (string.IsNullOrEmpty(EndDate))
            {
                EndDate = DateTime.Now.ToString("dd/MM/yyyy");
            }

            var statusType = param.GetSearchValueByColumnName("SendDataInsurerStatus");
            if (!string.IsNullOrEmpty(statusType))
            {
                // "wait" is a UI keyword for records not yet sent, which have a null status. Any
                // other value must match the stored status text exactly.
                if (statusType == "wait")
                {
                    queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.SendDataInsurerStatus == null);
                }
                else
                {
                    queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.SendDataInsurerStatus == statusType);
                }

            }


            //Search
            if (param != null)
            {
                // The search clauses start from False and are OR-ed together, then AND-ed onto the
                // main filter as one group. A row passes if any single clause matches.
                Expression<Func<MideFen.DataAccess.Entity.Task, bool>> queryFilterSearch = ExpressionBuilder.False<MideFen.DataAccess.Entity.Task>();
                //default return everything
                queryFilterSearch = ExpressionBuilder.Or(queryFilterSearch, p => param.Search.Value == null);
                // Matches are case-insensitive substring checks on the task id and, on the next
                // line, on the insurer name.
                queryFilterSearch = ExpressionBuilder.Or(queryFilterSearch, p => p.taskId.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                queryFilterSearch = ExpressionBuilder.Or(queryFilterSearch, p => p.Insurers.InsName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
    

                queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, queryFilterSearch);
            }

            // Only task types FRS, DRY and CC are listed, whatever the other filters say.
            queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.taskTypeId == "FRS" || p.taskTypeId == "DRY" || p.taskTypeId == "CC");

            // Parsing throws FormatException if a supplied date is not exactly dd/MM/yyyy, and the
            // method has no catch around it.
            DateTime sDate = DateTime.ParseExact(StartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
            // " 23:59" is added so the range covers the end day. For an end date D, eDate is D at
            // 23:59:00, and a row stamped D 18:30 falls inside the range.
            DateTime eDate = DateTime.ParseExact(EndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
            
            var findDateBy = param.GetSearchValueByColumnName("findScheduleDate");
            // "1" filters on scheduleDate and "2" filters on SendDataInsurerDate. Any other value
            // filters on createDate.
            if (findDateBy == "1")
            {   
                queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.scheduleDate >= sDate && p.scheduleDate <= eDate);
            }else if (findDateBy == "2")
            {
                queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.SendDataInsurerDate >= sDate && p.SendDataInsurerDate <= eDate);
            }else{
                // && binds tighter than ||, so this reads as (in range) OR (no createDate). Tasks
                // without a createDate are therefore kept whatever the range.
                queryQueryFilter = ExpressionBuilder.And(queryQueryFilter, p => p.createDate >= sDate && p.createDate <= eDate|| !p.createDate.HasValue);
            }

       

            ResultSet<MideFen.DataAccess.Entity.Task> rs = new ResultSet<MideFen.DataAccess.Entity.Task>();
            Func<MideFen.DataAccess.Entity.Task, object> orderingFunctionOrder = GetTaskDashboardByConditionOrder(param);
            var sortingCriteria = GetTaskDashboardBySortingCriteria(param);
            // The Select maps each task on the returned page to a grid row. The index parameter i
            // is not used.
            List<TaskTransferToInsurerDataTables> tDt = rs.GetResultFuncOrderBy(param, dataFilter, queryQueryFilter, orderingFunctionOrder, sortingCriteria).Select((t, i) =>
            {
                TaskTransferToInsurerDataTables tasItem = new TaskTransferToInsurerDataTables();
                tasItem.TaskID = t.taskId;
                tasItem.insId = t.insId;
                // For type INS the insurer name comes from the Insurers navigation; otherwise it
                // comes from the car's policy insurer. A missing link shows "-".
                if (t.taskTypeId == "INS")
                {
                    tasItem.InsName = t.Insurers != null ? t.Insurers.InsName : "-";
                }
                else
                {
                    tasItem.InsName = t.CarInfo != null && t.CarInfo.policyInsurer != null ? t.CarInfo.policyInsurer.InsName : "-";
                }

                tasItem.CreateDate = t.createDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm");

                tasItem.ScheduleDate = t.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm");

                // A null IsSendDataInsurer is shown as "0", the same as false.
                tasItem.IsSendDataInsurer = (t.IsSendDataInsurer.HasValue && t.IsSendDataInsurer.Value) ? "1" : "0";
                tasItem.SendDataInsurerDate = t.SendDataInsurerDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm");
                // The status text has its first letter capitalised for display;
                // SendDataInsurerDesc is passed through unchanged.
                tasItem.SendDataInsurerStatus = t.SendDataInsurerStatus.FirstCharToUpper();
                tasItem.SendDataInsurerDesc = t.SendDataInsurerDesc;
                return tasItem;
            }).ToList();

            var dataDt = new DTResultDashboard<TaskTransferToInsurerDataTables>();


            int rowCount = rs.rowCount;
            // totalTask is filled in only when there is no search text. It comes from a second
            // database count over the same combined filter.
            if (String.IsNullOrEmpty(param.Search.Value))
            {
                int rowCountTask = dataFilter.Count(queryQueryFilter);
                dataDt = new DTResultDashboard<TaskTransferToInsurerDataTables>()
                {
                    draw = param.Draw,
                    data = tDt,
                    recordsFiltered = rowCount,
                    recordsTotal = rowCount,
                    totalTask = rowCountTask

                };
            }
            else
            {
                // With search text, the result has the same page and counts as the other branch,
                // but totalTask keeps its default value.
                dataDt = new DTResultDashboard<TaskTransferToInsurerDataTables>()
                {
                    draw = param.Draw,
                    data = tDt,
                    recordsTotal = rowCount,
                    recordsFiltered = rowCount
                };
            }


            return dataDt;
        }

        /// <summary>
        /// Grants access (Result true) unless the task does not exist or is assigned to a different
        /// account. A task with no assignAccId passes for any account.
        /// </summary>
        public BaseResult<bool> AuthorizationByAccountIdAndTaskId(Guid AccId, string TaskId)
        {
            var result = new BaseResult<bool>();
            result.Result = true;
            
            try
            {
                var task = GetTaskById(TaskId);

                // A missing task and a task assigned to someone else get the same 403 result and
                // message, so the caller cannot tell the two apart.
                if (task == null)
                {
                    return new BaseResult<bool>() { Result = false, StatusCode = "403", Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง" };
                }

                if (task.assignAccId != null)
                {
                    if(task.assignAccId != AccId)
                    {
                        return new BaseResult<bool>() { Result = false, StatusCode = "403", Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง" };
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0},User = {1}", "AuthorizationByAccountIdAndTaskId", AccId), ex);
                return new BaseResult<bool>() { Result = false, StatusCode = "403", Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง" };
            }

            return result;
        }

        /// <summary>
        /// Result is true only when both the account profile and its company exist and are active.
        /// Other failures are returned as 403 results.
        /// </summary>
        public BaseResult<bool> AuthorizationByAccountId(Guid AccId, string TaskId)
        {
            var result = new BaseResult<bool>();
            try
            {
                
                GetTaskById(TaskId);
                
                AccountProfileLogic accountProfileLogic = new AccountProfileLogic(_context);
                CompanyLogic companyLogic = new CompanyLogic(_context);

                // The profile lookup takes the Guid as a string, and its com_id is then used to
                // find the company.
                AccountProfile user = accountProfileLogic.getAccountProfileById(AccId.ToString());
                if (user == null)
                {
                    return new BaseResult<bool>() { Result = false, StatusCode = "403", Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง" };
                }

                Company company = companyLogic.GetCompanyById(user.com_id);
                if (company == null)
                {
                    return new BaseResult<bool>() { Result = false, StatusCode = "403", Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง" };
                }

                // Example: an active user in an inactive company gives Result false, with no
                // status code or message set.
                result.Result = user.isActive && company.isActive;

            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Returns a new empty Task when RefBribefen is null or empty, and null when no task has that
        /// reference, so callers must handle both.
        /// </summary>
        public MideFen.DataAccess.Entity.Task getTaskByRefBribefen(string RefBribefen)
        {

            Repository<MideFen.DataAccess.Entity.Task> taskData = new Repository<MideFen.DataAccess.Entity.Task>(_context);
            MideFen.DataAccess.Entity.Task task = new MideFen.DataAccess.Entity.Task();
            if (!String.IsNullOrEmpty(RefBribefen))
            {
                // All matches are loaded into a list before FirstOrDefault picks one, so the first
                // match is whatever order the query returns.
                task = taskData.GetQuery().Where(t => t.RefBribefen == RefBribefen).ToList().FirstOrDefault();
            }

            return task;
        }


        /// <summary>
        /// Adds one active damage record and returns its CarDamageId. If carPartyId is given the
        /// damage goes to that car party; otherwise it goes to the task's insured car.
        /// </summary>
        public BaseResult<int> AddCarDamage(string taskId, int damagePartId, string damageLevelCode, string carPartyId, string picturePartsText, string accId)
        {
            var result = new BaseResult<int>();
            try
            {
                var userData = new AccountProfileLogic(_context).getAccountProfileById(accId);
                // Uses the acting account's first and last name as both CreateBy and UpdateBy, and
                // as the task's updateBy.
                var updateBy = userData.first_name + " " + userData.last_name;

                Repository<MideFen.DataAccess.Entity.Task> taskData = new Repository<MideFen.DataAccess.Entity.Task>(_context);

                var task = taskData.Find(t => t.taskId == taskId).FirstOrDefault();

                if (task != null)
                {
                    
                    MideFen.DataAccess.Entity.CarDamage carDamage = new MideFen.DataAccess.Entity.CarDamage
                    {
                        PicturePartId = damagePartId,
                        DamageLevelCode = damageLevelCode,
                        IsActive = true,
                        CreateDate = DateTime.Now,
                        CreateBy = updateBy,
                        UpdateDate = DateTime.Now,
                        UpdateBy = updateBy,
                        PicturePartText = picturePartsText
                    };

                    if (!string.IsNullOrEmpty(carPartyId))
                    {
                        // A carPartyId that is not a valid Guid throws here. The catch below
                        // reports that as a 500 result.
                        carDamage.CarPartyId = new Guid(carPartyId);
                        Repository<MideFen.DataAccess.Entity.CarParty> carPartyData = new Repository<MideFen.DataAccess.Entity.CarParty>(_context);
                        var carParty = carPartyData.Find(t => t.CarPartyId == carDamage.CarPartyId).FirstOrDefault();
                        // Party damages are linked through the car party, so TaskId is cleared to
                        // null.
                        carDamage.TaskId = null;
                        carParty.CarPartyDamages.Add(carDamage);

                    }
                    else
                    {
                        task.CarInfo.CarInsurerDamages.Add(carDamage);
                    }
                    
                    task.updateDate = DateTime.Now;
                    task.updateBy = updateBy;
                    // One SaveChanges stores the new damage and the task's update stamp together.
                    taskData.SaveChanges();

                    // CarDamageId is read after SaveChanges, so it holds whatever key the save
                    // assigned.
                    result.Result = carDamage.CarDamageId;
                }
                else
                {
                    // An unknown taskId leaves Result at its default of 0 and sets the 403 status.
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }

            }
            catch (Exception ex)
            {
                result.Result = 0;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "AddCarDamage", accId), ex);
            }

            return result;
        }

        /// <summary>
        /// Builds the insured-car view of a task: damage total, active damages, driver and car
        /// details. It has no try/catch, and SingleOrDefault throws if more than one task has the
        /// id.
        /// </summary>
        public BaseResult<APICarInsurer> GetCarInsurer(string taskId)
        {
            var result = new BaseResult<APICarInsurer>();
            Repository<MideFen.DataAccess.Entity.Task> taskData = new Repository<Task>(_context);

            var task = taskData.GetQuery().Where(t => t.taskId == taskId).SingleOrDefault();
            if (task != null)
            {
                result.Result = new APICarInsurer();
                result.Result.TaskId = taskId;
                // The damage total comes from the related Na record and is null when there is
                // none.
                result.Result.SummaryDamageInsurerCar = task.Na != null ? task.Na.SummaryDamageInsurerCar : null;

                if (task.CarInfo.CarInsurerDamages != null)
                {
                    // Only damages with IsActive true are returned; inactive and null-flagged
                    // records are left out.
                    result.Result.CarInsurerDamages = ConvertCarDamageToAPICarInsurerDamages(task.CarInfo.CarInsurerDamages.Where(t => t.IsActive != null && t.IsActive == true).ToList());
                }

                result.Result.CarInsurerDriver = ConvertCarInfoToAPICarInsurerDriver(task.CarInfo);
                result.Result.CarInsurerInfo = ConvertCarInfoToAPICarInformation(task.CarInfo);


            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }

        /// <summary>
        /// Applies an edited insured-car form to a task. It records the old driver fields so that
        /// change comments can be written, then saves everything in one SaveChanges.
        /// </summary>
        public BaseResult<bool?> UpdateCarInsurer(APICarInsurer apiCarInsurer, string accId)
        {
            var result = new BaseResult<bool?>();
            try
            {

                var userData = new AccountProfileLogic(_context).getAccountProfileById(accId);
                var updateBy = userData.first_name + " " + userData.last_name;

                Repository<MideFen.DataAccess.Entity.Task> taskData = new Repository<Task>(_context);
                var task = taskData.Find(t => t.taskId == apiCarInsurer.TaskId).FirstOrDefault();

                if (task != null)
                {
                // The driver fields are copied into a detached Task before ConvertAPICarToCarInfo
                // overwrites task.CarInfo. CheckAndInsertCommentWhenChangeData compares this
                // snapshot with the new values, so the copy must come first.
                var oldTask = new Task();
                oldTask.CarInfo = new CarInfo();
                oldTask.CarInfo.CarDriverGender = task.CarInfo.CarDriverGender;
                oldTask.CarInfo.CarDriverName = task.CarInfo.CarDriverName;
                oldTask.CarInfo.CarDriverBirthday = task.CarInfo.CarDriverBirthday;
                oldTask.CarInfo.CarDriverAge = task.CarInfo.CarDriverAge;
                oldTask.CarInfo.CarDriverIdcard = task.CarInfo.CarDriverIdcard;
                oldTask.CarInfo.CarDriverAddress = task.CarInfo.CarDriverAddress;
                oldTask.CarInfo.CarDriverTel = task.CarInfo.CarDriverTel;
                oldTask.CarInfo.CarDriverRelation = task.CarInfo.CarDriverRelation;
                oldTask.CarInfo.CarDriverLicenseCard = task.CarInfo.CarDriverLicenseCard;
                oldTask.CarInfo.CarDriverLicenseCardTypeId = task.CarInfo.CarDriverLicenseCardTypeId;
                oldTask.CarInfo.CarDriverLicenseCardType = task.CarInfo.CarDriverLicenseCardType;
                oldTask.CarInfo.CarDriverLicenseCardIssuedDate = task.CarInfo.CarDriverLicenseCardIssuedDate;
                oldTask.CarInfo.CarDriverLicenseCardExpireDate = task.CarInfo.CarDriverLicenseCardExpireDate;

                    if (task.Na != null)
                    {
                        task.Na.SummaryDamageInsurerCar = apiCarInsurer.SummaryDamageInsurerCar;
                    }
                    // The heavy-damage flag is only ever set here, never cleared. A total of 50000
                    // sets it, 49999 leaves it as it was, and lowering a total later does not
                    // reset it.
                    if (apiCarInsurer.SummaryDamageInsurerCar >= 50000)
                    {
                        task.IsHeavyDamage = true;
                    }

                    task.CarInfo = ConvertAPICarToCarInfo(task.CarInfo, apiCarInsurer.CarInsurerInfo, apiCarInsurer.CarInsurerDriver);

                    if (apiCarInsurer.CarInsurerDamages != null)
                    {
                        if (task.CarInfo.CarInsurerDamages == null) {
                            task.CarInfo.CarInsurerDamages = new List<MideFen.DataAccess.Entity.CarDamage>();
                        }

                        // Only entries with CarDamageId 0 are added as new rows. Entries that
                        // already have an id are neither updated nor removed by this loop.
                        foreach(var carDamage in apiCarInsurer.CarInsurerDamages)
                        {
                            if (carDamage.CarDamageId == 0)
                            {
                                task.CarInfo.CarInsurerDamages.Add(new MideFen.DataAccess.Entity.CarDamage() {
                                    PicturePartId = carDamage.DamagePart.PicturePartId,
                                    DamageLevelCode = carDamage.DamageLevel.DamageLevelCode,
                                    PicturePartText = carDamage.DamagePartText,
                                    IsActive = true,
                                    CreateDate = DateTime.Now,
                                    CreateBy = updateBy                                    
                                });
                            }
                        }
                    }

                    task.updateDate = DateTime.Now;
                    task.updateBy = updateBy;

                    // Runs before SaveChanges, so any comments it adds are saved in the same call
                    // as the task changes.
                    CheckAndInsertCommentWhenChangeData(task, oldTask, new Authentication() { acc_id = userData.acc_id.ToString(), first_name = userData.first_name, last_name = userData.last_name }, false, false);

                    taskData.SaveChanges();
                }

                // Result is true even when no task matches TaskId. A failure sets the 500 status
                // and message and leaves Result null.
                result.Result = true;
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
                logger.Error(string.Format("Method = {0},User = {1}", "UpdateCarInsurer", accId), ex);
            }

            return result;
        }

        /// <summary>
        /// Wraps the list of car parties for a task. An unknown task gives the 403 result, and
        /// SingleOrDefault throws if the id is duplicated.
        /// </summary>
        public BaseResult<APICarParties> GetCarParties(string taskId)
        {
            var result = new BaseResult<APICarParties>();
            Repository<MideFen.DataAccess.Entity.Task> taskData = new Repository<MideFen.DataAccess.Entity.Task>(_context);
            var task = taskData.GetQuery().Where(t => t.taskId == taskId).SingleOrDefault();
            if(task != null)
            {
                result.Result = new APICarParties();
                result.Result.CarParties = ConvertTaskToAPICarPartyList(task);
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }

        /// <summary>
        /// Guid.Parse throws on a malformed carPartyId and nothing catches it. Only an active car
        /// party is found; an inactive one gets the same 403 result as a missing one.
        /// </summary>
        public BaseResult<APICarParty> GetCarParty(string carPartyId)
        {
            var result = new BaseResult<APICarParty>();
            Repository<MideFen.DataAccess.Entity.CarParty> carPartyData = new Repository<MideFen.DataAccess.Entity.CarParty>(_context);
            Guid guidCarParty = Guid.Parse(carPartyId);
            var carParty = carPartyData.GetQuery().Where(t => t.CarPartyId == guidCarParty && t.IsActive==true).SingleOrDefault();
            if (carParty != null)
            {
                result.Result = new APICarParty();
                result.Result.TaskId = carParty.TaskId;
                result.Result.CarPartyId = carParty.CarPartyId.ToString();

                if (carParty.CarPartyDamages != null)
                {
                    // Unlike GetCarInsurer, party damages are converted without filtering on
                    // IsActive.
                    result.Result.CarPartyDamages = ConvertCarDamageToAPICarInsurerDamages(carParty.CarPartyDamages);
                }
                result.Result.CarPartyDriver = ConvertCarPartyToAPICarInsurerDriver(carParty);
                result.Result.CarPartyInfo = ConvertCarPartyToAPICarInformation(carParty);
                result.Result.SummaryDamageCar = carParty.SummaryDamageCar;
            }
            else
            {
                result.StatusCode = "403";
                result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
            }

            return result;
        }
        
    }
}
