/*
 * Serves two account and task operations on the shared context. The first builds a filtered,
 * searchable account list for a data-table request: it combines a company filter, optional device
 * and active-state filters read from column positions, and a global text search. It then hands the
 * query to ResultSet and maps the rows to display strings. The second imports a batch of
 * inspection tasks inside one database transaction, giving each task a generated ID and a
 * process-log entry before a single save and commit.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq.Expressions;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Library.Datatables;
using MideFen.Business.Utility;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Returns one data-table page of accounts for the company compId; the result's draw value
        /// echoes the request.
        /// </summary>
        public DTResult<AccountDataTables> getAccountProfilesByCondition(DTParameters param, Guid compId)
        {
            var repo = new Repository<AccountProfile>(_context);
            var query = repo.GetQuery();

            // Collects each column's search text by position, so the checks below depend on the
            // request's column order and need at least six columns.
            List<string> searchValues = new List<string>();
            foreach (var col in param.Columns)
            {
                searchValues.Add(col.Search.Value);
            }

            var where = ExpressionBuilder.True<AccountProfile>();
            where = ExpressionBuilder.And(where, p => p.com_id == compId);
            // A device filter of "0" or null means any device; any other value must match dev_id
            // exactly.
            if (searchValues[3] != "0" && searchValues[3] != null)
            {
                var dev_id = searchValues[3];
                where = ExpressionBuilder.And(where, p => p.dev_id == dev_id);
            }

            if (searchValues[5] != null)
            {
                // A non-null active filter is parsed as a number: 1 selects active accounts, and
                // any other number selects inactive ones; non-numeric text throws.
                int isActive = Convert.ToInt16(searchValues[5]);
                where = ExpressionBuilder.And(where, p => p.isActive == (isActive == 1 ? true : false));
            }


            if (param != null)
            {
                // The search predicate starts as false and is OR-ed, so a row passes if any field
                // contains the global search text, ignoring case.
                var seach = ExpressionBuilder.False<AccountProfile>();
                // Makes an empty global search (null value) match every row, so the other OR terms
                // don't narrow the result.
                seach = ExpressionBuilder.Or(seach, p => param.Search.Value == null);
                seach = ExpressionBuilder.Or(seach, p => p.first_name.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                seach = ExpressionBuilder.Or(seach, p => p.last_name.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                seach = ExpressionBuilder.Or(seach, p => p.Role.roleName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                seach = ExpressionBuilder.Or(seach, p => p.Dept.deptName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                seach = ExpressionBuilder.Or(seach, p => p.tel.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                where = ExpressionBuilder.And(where, seach);
            }

            // GetResult gets the request, base query and combined predicate; its rowCount is read
            // afterwards for both totals.
            ResultSet<AccountProfile> resultSet = new ResultSet<AccountProfile>();
            // Shapes each account for display: a full name, a "-" for a missing department or
            // role, and a status label chosen by isActive.
            var result = resultSet.GetResult(param, query, where).Select((t, i) => new AccountDataTables
            {
                acc_id = t.acc_id.ToString(),
                first_name = t.first_name + " " + t.last_name,
                tel = t.tel,
                deptName = (t.Dept != null && !string.IsNullOrEmpty(t.Dept.deptName)) ? t.Dept.deptName : "-",
                roleName = (t.Role != null) ? t.Role.roleName : "-",
                isActive = (t.isActive) ? "ใช้งาน" : "ไม่ใช้งาน",
                updateDate = t.updateDate.ToString(),
                lastOnline = t.updateDate.HasValue ? t.updateDate.Value.TimeAgo().ToString() : "-",
                dev_id = t.dev_id
            }).ToList();

            // recordsFiltered and recordsTotal both take the same rowCount from the result set.
            return new DTResult<AccountDataTables>
            {
                draw = param.Draw,
                data = result,
                recordsFiltered = resultSet.rowCount,
                recordsTotal = resultSet.rowCount
            };
        }
             

        /// <summary>
        /// Saves all tasks or none: any exception rolls back the whole batch and returns false with
        /// the exception message.
        /// </summary>
        public BaseResult<bool> importTaskInspection(List<DataAccess.Entity.Task> obj, Authentication authen)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            // Builds the "first last" name used as createBy and in log lines, or an empty string
            // when authen is null.
            var userUpdate = (authen != null ? authen.first_name + " " + authen.last_name : "");
            using (System.Data.Entity.DbContextTransaction dbContextTransaction = this._context.Database.BeginTransaction())
            {
                try
                {
                    // Repository
                    Repository<DataAccess.Entity.Task> _repTask = new Repository<DataAccess.Entity.Task>(_context);

                    GenerateID gid = new GenerateID(_context);
                    // Loads the caller's company for its com_code, which feeds every generated
                    // task ID.
                    var _company = new CompanyLogic(_context).getCompany(authen.com_id, true).SingleOrDefault();
                    TaskProcessLogic _taskProcessLogic = new TaskProcessLogic(_context);
                    foreach (var task in obj)
                    {
                        // Generate Running ID
                        task.taskId = gid.GetNewID(Running.TASK_INSPECTION, _company.com_code, task.taskTypeId);
                        // Copies the new ID into the attached car info and inspection records so
                        // they stay linked to their task.
                        task.CarInfo.taskId = task.taskId;
                        task.Inspection.taskId = task.taskId;
                        task.taskOwnerId = Guid.Parse(authen.acc_id);

                        // Create TaskProcessLog
                        TaskProcessLog taskLog = new TaskProcessLog();
                        taskLog.accId = task.assignAccId;
                        taskLog.taskId = task.taskId;
                        // Import has no location, so the log gets "0" for both coordinates.
                        taskLog.latitude = "0";
                        taskLog.longitude = "0";
                        taskLog.createDate = DateTime.Now;
                        taskLog.createBy = userUpdate;
                        taskLog.taskProcessId = task.taskProcessId;
                        // Writes one process-log entry per task with its assignee and starting
                        // process step, before the task itself is added.
                        _taskProcessLogic.CreateTaskProcessLog(taskLog);

                        // Add Task
                        _repTask.Add(task);
                    }
                    // A single save after the loop sends the whole batch; with an empty list
                    // nothing is added and the result is still true.
                    _repTask.SaveChanges();

                    dbContextTransaction.Commit();
                    result.Result = true;
                }
                catch (DbEntityValidationException dbex)
                {
                    // Logs each failing entity's type and state, then each property error, before
                    // the summary entry.
                    foreach (var validationErrors in dbex.EntityValidationErrors)
                    {
                        logger.Error(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                            validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));

                        foreach (var validationError in validationErrors.ValidationErrors)
                        {
                            logger.Error(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                                validationError.PropertyName, validationError.ErrorMessage));
                        }
                    }
                    result.Result = false;
                    result.Message = dbex.Message;
                    logger.Error(String.Format("Method = {0},User = {1}", "importTaskInspection", userUpdate), dbex);
                    dbContextTransaction.Rollback();
                }
                catch (Exception ex)
                {
                    result.Result = false;
                    result.Message = ex.Message;
                    logger.Error(String.Format("Method = {0},User = {1}", "importTaskInspection", userUpdate), ex);
                    dbContextTransaction.Rollback();
                }
            }
            return result;
        }
    }
}
