/*
 * Builds the paged survey-task list for a data table, plus the task counts shown on its status
 * tabs, and turns task process ids into the status text shown in each row.
 * GetTaskSurveyByCondition keeps two filter expressions. exp collects role, company, insurer, date
 * and text-search filters; expProcess holds only the process-status group of the selected tab.
 * Both are combined for the page query, while the tab counts use exp alone. Each row's status text
 * comes from GetGroupStatusByInsurerLogin when auth.com_type_id is 1001 and from
 * GetGroupStatusFullReport otherwise.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MideFen.DataAccess.Object;
using MideFen.Library.Datatables;
using MideFen.Library;
using System.Web;
using System.Globalization;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MideFen.Intergration;
using MideFen.Business.Master;
using Ionic.Zip;
using System.Data.Entity;
using Newtonsoft.Json.Serialization;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Returns one page of survey tasks matching the table's column search values, scoped by
        /// the caller's role and company. When the global search box is empty it also returns
        /// per-status counts for the tabs. auth is dereferenced unconditionally from the
        /// insurer-department block onward, so it must be non-null in practice.
        /// </summary>
        public DTResultTaskClaim<TaskDataTables> GetTaskSurveyByCondition(DTParameters param, Authentication auth)
        {
            Repository<Task> repoTask = new Repository<Task>(_context);

            IQueryable<Task> queryable = repoTask.GetQuery();
            // exp and expProcess start as always-true predicates so filters can be And-ed on
            // conditionally; baseWhereClaim is overwritten later before use.
            Expression<Func<Task, bool>> exp = ExpressionBuilder.True<Task>();
            Expression<Func<Task, bool>> baseWhereClaim = ExpressionBuilder.True<Task>();
            Expression<Func<Task, bool>> expProcess = ExpressionBuilder.True<Task>();
            InsurerLogic logicInsurer = new InsurerLogic();

            // Non-admin users see only tasks their company owns or is assigned, plus any task
            // flagged IsSendToClaimdiApp.
            if (auth != null && auth.Role.roleId != (int)RoleConstant.ROLE.ADMIN)
            {
                exp = exp.And(t => t.taskOwner.com_id == auth.com_id || t.assignComId == auth.com_id || t.IsSendToClaimdiApp == true);
            }

            // A surveyor is recognised either by role id in surveyorRole_id or by a role name
            // containing "surveyor" in any letter case, and is limited to tasks assigned to their
            // own account.
            if (auth != null && (surveyorRole_id.Contains(auth.Role.roleId) || (auth.Role.roleName.ToLower().IndexOf("surveyor") >= 0)))
                exp = exp.And(t => t.assignAccId == new Guid(auth.acc_id));
           
            #region Search
            // Only task types FRS, DRY and CC belong to the survey list, whatever other filters
            // are set.
            exp = exp.And(p => p.taskTypeId == "FRS" || p.taskTypeId == "DRY" || p.taskTypeId == "CC");

            if (auth.com_type_id == 1001)
            {
                // For company type 1001 the user's subscribed insurer departments narrow the list,
                // unless the user has no subscriptions or holds the OFFICEINSURER role.
                var dataSubscribeInsurerDepartment = logicInsurer.GetSubscribeInsurerDepartment(auth.dev_id);
                List<int> insurerDeptId = new List<int>();
                if (dataSubscribeInsurerDepartment.Count > 0&& auth.Role.roleId != (int)RoleConstant.ROLE.OFFICEINSURER)
                {                  
                    foreach (var item in dataSubscribeInsurerDepartment)
                    {
                        insurerDeptId.Add(item.InsurerDepartmentId);
                    }
                    // Tasks without an insurer department stay visible alongside those in a
                    // subscribed department.
                    exp = exp.And(t => insurerDeptId.Contains(t.InsurerDepartmentId.Value) || t.InsurerDepartmentId == null);
                }
            }

            string depId = param.GetSearchValueByColumnName("insDepId");

            // "0" and an empty value both mean all insurer departments; any other value must parse
            // as an integer or Int32.Parse throws.
            if (depId != "0" && depId != "") {
                var _insDepId = Int32.Parse(depId);
                exp = exp.And(p => p.InsurerDepartmentId == _insDepId);
             }


            string strStartDate = param.GetSearchValueByColumnName("StartDate");
            string strEndDate = param.GetSearchValueByColumnName("EndDate");
            DateTime sDate = DateTime.Now;
            DateTime eDate = DateTime.Now;


            string ins = param.GetSearchValueByColumnName("InsId");

            // With no insurer chosen, the training insurer is hidden by both its id and its name;
            // choosing it explicitly still shows its tasks.
            if (!string.IsNullOrEmpty(ins))
            {
                exp = exp.And(p => p.insId == ins);
            }
            else
            {
                exp = exp.And(p => p.insId != ClaimdiTraining && p.Insurers.InsName != ClaimdiTrainingName);
            }

            var typeId = param.GetSearchValueByColumnName("TaskTypeId");
            if (!string.IsNullOrEmpty(typeId))
                exp = exp.And(p => p.taskTypeId == typeId);

            var deptId = param.GetSearchValueByColumnName("DepId");
            if (!string.IsNullOrEmpty(deptId))
                exp = exp.And(p => p.assignAcc.dev_id == deptId);

            var resultCaseId = param.GetSearchValueByColumnName("ResultCaseId");
            if (!string.IsNullOrEmpty(resultCaseId))
                exp = exp.And(p => p.Na.resultCaseId == resultCaseId);

            // TaskProcessId picks the status tab; the named groups below map it to sets of
            // taskProcessId values.
            var groupIdStr = param.GetSearchValueByColumnName("TaskProcessId");

            #region GroupId and Define Customer Group         

            // Differs from the "all" set only by including StatusAcceptJobInsurance, the extra
            // state an insurer login can see.
            int[] allProcess = new[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive, StatusRejectImage, StatusCancel, StatusSendTask, StatusApproveImage, StatusKeyData, StatusAcceptJobInsurance }; //all process and insurer login

            int[] groupIdInProcess = new[] { StatusAcceptTask, StatusStartTask, StatusArrive, StatusSendTask, StatusRejectImage };

            int[] groupIdBeginSubmit = new[] { StatusArrive };

            int[] groupIdFinishJob = new[] { StatusApproveImage, StatusKeyData };

            var groupId = new int[] { };
            

            if (!string.IsNullOrEmpty(groupIdStr))
            {
                if (groupIdStr == "all")
                    groupId = new[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive, StatusRejectImage, StatusCancel, StatusSendTask, StatusApproveImage, StatusKeyData };
                else if (groupIdStr == "pre-send")
                    groupId = new[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive };
                else if (groupIdStr == "all-insurance")
                    groupId = allProcess;
                else if (groupIdStr == "inProcess")
                    groupId = groupIdInProcess;
                else if (groupIdStr == "beginSubmit")
                {
                    // The beginSubmit tab needs both StatusArrive and IsSendInformationClaim set
                    // to true; the flag check goes into expProcess so it is dropped together with
                    // the group filter when the tab counts are computed.
                    expProcess = expProcess.And(p => p.IsSendInformationClaim != null && p.IsSendInformationClaim == true);
                    groupId = groupIdBeginSubmit;
                }
                else if (groupIdStr == "finishJob")
                    groupId = groupIdFinishJob;
                else
                {
                    // Any other tab value is treated as a single process id, e.g. "7" gives {7}; a
                    // non-numeric value makes Int32.Parse throw.
                    var id = Int32.Parse(groupIdStr);
                    groupId = new[] { id };
                }
            }
            else
            {
                // With no tab chosen the default depends on role: supervisors get the
                // sent-for-review state, and surveyors get the four states before sending.
                if (auth.Role.roleId == supervisor)
                {
                    groupId = new[] { StatusSendTask };
                }
                else if (surveyorRole_id.Contains(auth.Role.roleId) || (auth.Role.roleName.ToLower().IndexOf("surveyor") >= 0))
                {
                    groupId = new[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive };
                }
                else
                {
                    // The {0} sentinel means no process filter, so every status is listed for
                    // other roles.
                    groupId = new[] { 0 };
                }
            }

            // Only a non-sentinel group adds the status condition, and it is added to expProcess,
            // not exp.
            if (!groupId.Contains(0))
                expProcess = expProcess.And(p => groupId.Contains(p.taskProcessId));


            var taskid = param.GetSearchValueByColumnName("taskId");
            if (!string.IsNullOrEmpty(taskid))
            {
                // Task id, claim number, plate and name searches are all case-insensitive
                // substring matches.
                exp = exp.And(p => p.taskId.ToLower().Contains(taskid.ToLower()));
            }

            var policyClaimNo = param.GetSearchValueByColumnName("policyClaimNo");
            if (!string.IsNullOrEmpty(policyClaimNo))
            {
                exp = exp.And(p => p.CarInfo.policyClaimNo.ToLower().Contains(policyClaimNo.ToLower()));
            }

            var CarRegis = param.GetSearchValueByColumnName("CarRegis");
            if (!string.IsNullOrEmpty(CarRegis))
            {
                exp = exp.And(p => p.CarInfo.carRegis.ToLower().Contains(CarRegis.ToLower()));
            }

            #endregion GroupID

            #region Where

            var taskOwnerName = param.GetSearchValueByColumnName("taskOwnerName");
            if (!string.IsNullOrEmpty(taskOwnerName))
            {

                exp = exp.And(p => p.createBy.ToLower().Contains(taskOwnerName.ToLower()));
            }

            var assignAccName = param.GetSearchValueByColumnName("assignAccName");
            if (!string.IsNullOrEmpty(assignAccName))
            {

                // Matches the assignee by first name, last name, or the combined "first last"
                // string, so a query spanning the space still matches.
                exp = exp.And(p => p.assignAcc.first_name.ToLower().Contains(assignAccName.ToLower())
                || p.assignAcc.last_name.ToLower().Contains(assignAccName.ToLower())
                || (p.assignAcc.first_name + " " + p.assignAcc.last_name).ToLower().Contains(assignAccName.ToLower()));
            }
            
            
            // Both dates must be present to use them; the end date gets " 23:59" appended so tasks
            // created during that last day are included.
            if (!string.IsNullOrEmpty(strStartDate) && !string.IsNullOrEmpty(strEndDate))
            {
                sDate = DateTime.ParseExact(strStartDate, "dd/MM/yyyy", CultureInfo.CurrentCulture);
                eDate = DateTime.ParseExact(strEndDate + " 23:59", "dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);
                exp = exp.And(t => t.createDate >= sDate && t.createDate <= eDate);
            }
            else
            {
                // Without a full date range, the list defaults to the last 30 days up to now.
                sDate = DateTime.Now.AddDays(-30);
                eDate = DateTime.Now;
                
                // && binds tighter than ||, so tasks with a null createDate pass regardless of the
                // 30-day window.
                exp = exp.And(t => t.createDate >= sDate && t.createDate <= eDate || t.createDate == null);
            }
            #endregion
            #endregion Search
            //query
            var resultSet = new ResultSet<Task>();
            //order
            Func<Task, Object> orderByFunc = GetTaskSurveyByConditionOrder(param);
            //sorting
            SortingCriteria sorting = GetTaskSurveyBySortingCriteria(param);
            //data search            
            var data = resultSet.GetResultFuncOrderBy(param, queryable, exp.And(expProcess), orderByFunc, sorting).Select(t => new TaskDataTables()
            {
                taskId = t.taskId,
                InsName = t.Insurers != null && !string.IsNullOrEmpty(t.Insurers.InsName) ? t.Insurers.InsName : "-",
                taskOwnerName = t.taskOwner != null ? t.taskOwner.first_name + " " + t.taskOwner.last_name : "-",
                assignAccName = t.assignAcc != null ? t.assignAcc.first_name + " " + t.assignAcc.last_name : "-",
                taskProcessName = auth.com_type_id == 1001 ? GetGroupStatusByInsurerLogin(t.taskProcessId, t.taskProcess.taskProcessName, t.IsSendInformationClaim) : GetGroupStatusFullReport(t.taskProcessId, t.taskProcess.taskProcessName),
                taskTypeName = t.taskType.taskTypeName,
                ScheduleDate = t.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"),
                SchedulePlance = t.schedulePlance.CheckStringNull(),
                CarRegis = t.CarInfo != null ? t.CarInfo.carRegis + " " + (t.CarInfo.carRegisProvince != null ? t.CarInfo.carRegisProvince.provinceName : "") : "-",
                IsEmail = (t.SummaryOfCase != null && t.SummaryOfCase.RecieveEmail == true) ? "Yes" : "No",
                IsDocOriginal = (t.SummaryOfCase != null && t.SummaryOfCase.OriginalDocument == true) ? "Yes" : "No",
                createDate = t.createDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"),
                insId = t.insId,
                taskProcessId = t.taskProcessId.ToString(),
                taskTypeId = t.taskTypeId,
                depId = t.assignAcc != null ? t.assignAcc.dev_id : "",
                depName = t.assignAcc != null ? t.assignAcc.Dept != null ? t.assignAcc.Dept.deptName : "-" : "-",
                policyClaimNo = t.CarInfo != null ? t.CarInfo.policyClaimNo.CheckStringNull() : "-",
                IsScanDoc = (t.SummaryOfCase != null && t.SummaryOfCase.IsScanDoc == true) ? "Yes" : "No",
                Remark = t.TaskComments.Where(s => s.isActive).Count() > 0 ? t.TaskComments.Where(s => s.isActive).OrderByDescending(s => s.createDate).FirstOrDefault().commentDesc : "-",
                IsHeavyDamage = t.IsHeavyDamage.HasValue && t.IsHeavyDamage.Value ? "1" : "0",
                IsCarAct = t.IsCarAct.HasValue && t.IsCarAct.Value ? "1" : "0",
                insDepId = t.InsurerDepartment != null && t.InsurerDepartmentId!=null ? (t.InsurerDepartmentId.Value).ToString():"",
                insDepName = t.InsurerDepartment != null && t.InsurerDepartmentId != null ? t.InsurerDepartment.InsurerDepartmentName : "-",
                ResultCaseId = t.Na != null ? t.Na.resultCaseId : ""
            }).ToList();

            // recordsTotal and recordsFiltered both come from resultSet.rowCount, read after
            // GetResultFuncOrderBy has been called on the same resultSet.
            DTResultTaskClaim<TaskDataTables> resultTask = new DTResultTaskClaim<TaskDataTables>();

            //count all
            var recordsTotal = resultSet.rowCount;

            #region Count Tab Status

            // Tab counts are computed only when the global search box is empty; otherwise the
            // result carries only the page and totals.
            if (string.IsNullOrEmpty(param.Search.Value))
            {
                #region Where ClaimTotal condition
                // Built from exp alone, without expProcess, so each tab count follows the current
                // search filters but not the selected tab; the training insurer is always excluded
                // here, even when it was chosen as InsId.
                baseWhereClaim = exp.And(p => p.insId != MideFen.Business.Master.TaskLogic.ClaimdiTraining);
                #endregion
                var dataQuery = queryable.Where(baseWhereClaim);

                // Each count runs as a separate query on the same base filter. waiting defines the
                // fill-in tab, and inProcess, finishJob and beginSubmit reuse the same arrays as
                // the tab filters, so each count matches the list shown on its tab.
                var fillTask = dataQuery.Count(t => waiting.Contains(t.taskProcessId));
                var editTask = dataQuery.Count(t => t.taskProcessId == StatusRejectImage);
                var waitPreApproveTask = dataQuery.Count(t => t.taskProcessId == StatusSendTask);
                var preApproved = dataQuery.Count(t => t.taskProcessId == StatusApproveImage);
                var keyData = dataQuery.Count(t => t.taskProcessId == StatusKeyData);
                var inProcess = dataQuery.Count(t => groupIdInProcess.Contains(t.taskProcessId));
                var finishJob = dataQuery.Count(t => groupIdFinishJob.Contains(t.taskProcessId));
                // Repeats the beginSubmit tab condition, StatusArrive plus IsSendInformationClaim
                // true, so the badge agrees with that tab's list.
                var beginSubmit = dataQuery.Count(t => groupIdBeginSubmit.Contains(t.taskProcessId) && t.IsSendInformationClaim != null && t.IsSendInformationClaim == true);

                resultTask = new DTResultTaskClaim<TaskDataTables>
                {
                    draw = param.Draw,
                    data = data,
                    recordsFiltered = recordsTotal,
                    recordsTotal = recordsTotal,
                    fillTask = fillTask,
                    editTask = editTask,
                    waitPreApproveTask = waitPreApproveTask,
                    preApproved = preApproved,
                    keyData = keyData,
                    inProcess = inProcess,
                    finishJob = finishJob,
                    beginSubmit = beginSubmit
                };
            }
            else
            {
                resultTask = new DTResultTaskClaim<TaskDataTables>
                {
                    draw = param.Draw,
                    data = data,
                    recordsFiltered = recordsTotal,
                    recordsTotal = recordsTotal
                };

            }

            #endregion

            return resultTask;
        }



        /// <summary>
        /// Maps a process id to the status label used outside insurer logins: the four states
        /// before sending share one fixed Thai label, and rejected, sent, approved and keyed each
        /// get their own. Any other id falls back to the given taskProcessName.
        /// </summary>
        public string GetGroupStatusFullReport(int taskProcessId, string taskProcessName)
        {
            int[] groupProcessWaitFillIn = new[] { TaskLogic.StatusOpenTask, TaskLogic.StatusAcceptTask, TaskLogic.StatusStartTask, TaskLogic.StatusArrive };

            var groupStatus = "";
            if (groupProcessWaitFillIn.Contains(taskProcessId))
            {
                groupStatus = "รอกรอกรายงาน";
            }
            else if (taskProcessId == TaskLogic.StatusRejectImage)
            {
                groupStatus = "แก้ไขงาน";
            }
            else if (taskProcessId == TaskLogic.StatusSendTask)
            {
                groupStatus = "รอตรวจงาน";
            }
            else if (taskProcessId == TaskLogic.StatusApproveImage)
            {
                groupStatus = "ตรวจงานแล้ว";
            }
            else if (taskProcessId == TaskLogic.StatusKeyData)
            {
                groupStatus = "คีย์งานแล้ว";
            }
            else
            {
                groupStatus = taskProcessName;
            }
            return groupStatus;
        }

        /// <summary>
        /// Maps a process id to the status label shown to insurer logins, starting from
        /// taskProcessName and overriding it in steps. The order matters: an arrived task with
        /// IsSendInformationClaim true first gets the in-process label and is then relabelled as a
        /// preliminary report. Approved or keyed tasks, and cancelled tasks, are relabelled last.
        /// </summary>
        public string GetGroupStatusByInsurerLogin(int taskProcessId, string taskProcessName, bool? isSendInformationClaim)
        {
            // Accepted, started, arrived, sent and rejected tasks all show as one in-process label
            // to insurers.
            int[] inProcess = new[] { TaskLogic.StatusAcceptTask, TaskLogic.StatusStartTask, TaskLogic.StatusArrive, TaskLogic.StatusSendTask, TaskLogic.StatusRejectImage };
            var groupStatus = taskProcessName;
            if (taskProcessId == TaskLogic.StatusOpenTask)
            {
                groupStatus = "เปิดเรื่อง";
            }
            else if (taskProcessId == TaskLogic.StatusAcceptJobInsurance)
            {
                groupStatus = "รับเรื่องแล้ว";
            }
            else if (inProcess.Contains(taskProcessId))
            {
                groupStatus = "กำลังปฏิบัติงาน";
            }

            // Checked after the in-process mapping so it can replace that label for arrived tasks,
            // matching the beginSubmit tab's condition.
            if (isSendInformationClaim != null && isSendInformationClaim == true && taskProcessId == TaskLogic.StatusArrive)
            {
                groupStatus = "ส่งรายงานเบื้องต้น";
            }

            // Approved and keyed states both show to insurers as the same sent-report label.
            int[] additional = new[] { TaskLogic.StatusApproveImage, TaskLogic.StatusKeyData };
            if (additional.Contains(taskProcessId))
            {
                groupStatus = "ส่งรายงาน";
            }
            else if (taskProcessId == TaskLogic.StatusCancel)
            {
                groupStatus = "ยกเลิก";
            }
            return groupStatus;
        }
    }
}
