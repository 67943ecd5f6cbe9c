/*
 * Builds the filtered, sorted and paged task list shown on the dashboard, together with summary
 * counters for its quick-menu buckets. One LINQ predicate is grown step by step, starting from an
 * always-true seed: access rules come from the caller's company type and role, then each search
 * column sent by the datatable narrows the set, and the active branch depends on the controller
 * argument. The predicate is copied before the quick-menu filter is added. The full predicate
 * drives the page of rows, and the copy drives the bucket counts, so the counts do not shift when
 * a quick-menu bucket is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Library.Datatables;

namespace MideFen.Business.Master
{    
    /// <summary>
    /// Task Logic
    /// </summary>
    public partial class TaskLogic
    {
        /// <summary>
        /// Get List by datatable condition and mobile condition for Dashboard.
        /// </summary>
        public MideFen.Library.Datatables.DTResultDashboard<TaskDashboardDataTables> GetTaskDashboardByCondition(DTParameters param, Authentication auth, string controller = "dashboard")
        {
            // The query is the unfiltered task set. It is used twice: once through the result set
            // for the page of rows, and again directly for each bucket count.
            var taskRepository = new Repository<DataAccess.Entity.Task>(_context);
            var query = taskRepository.GetQuery();

            var insurerlogic = new InsurerLogic();

            List<string> insIDs = new List<string>();

            // The seed is always true, so every And below only narrows the set, and with no
            // filters at all every task matches.
            var predicate = ExpressionBuilder.True<Task>();

            // OEM companies see only TASK_TYPE_INS tasks. A null auth skips this block and the
            // company block further down, so no access restriction is applied.
            if (auth != null && auth.com_type_id == (int)Authentication.AuthenticationCompanyType.OEM)
            {
                predicate = ExpressionBuilder.And<Task>(predicate, t => t.taskTypeId == TASK_TYPE_INS);

                // The subscribed departments are looked up by the caller's dev_id. They are used
                // only when the role is not ADMIN, so an OEM admin sees inspection tasks of every
                // department.
                var resultSubDept = insurerlogic.GetSubscribeInsurerDepartment(auth.dev_id);

                List<int> insurerDeptId = new List<int>();
                if (auth.Role.roleId != (int)RoleConstant.ROLE.ADMIN)
                {
                    foreach (var item in resultSubDept)
                    {
                        insurerDeptId.Add(item.InsurerDepartmentId);
                    }
                    // A task passes if its department is one of the subscribed ids or if it has no
                    // department at all. With no subscriptions, only tasks without a department
                    // remain.
                    predicate = ExpressionBuilder.And<Task>(predicate, t => insurerDeptId.Contains(t.InsurerDepartmentId.Value) || !t.InsurerDepartmentId.HasValue);
                }
            }

            var insDepId = param.GetSearchValueByColumnName("insDepId");

            // Both "0" and an empty string mean no department filter. Any other value goes through
            // int.Parse, which throws FormatException if the value is not numeric.
            if (insDepId != "0" && insDepId != "")
            {
                int insDeptId = int.Parse(insDepId);
                predicate = ExpressionBuilder.And<Task>(predicate, p => p.InsurerDepartmentId == insDeptId);
            }

            if (auth != null)
            {
                // Only SUPERADMIN skips the company restriction. Every other role is limited
                // either by its company's subscribed insurers or by its ownership of, or
                // assignment to, the task.
                if (auth.Role.roleId != (int)RoleConstant.ROLE.SUPERADMIN)
                {
                    CompanyLogic companyLogic = new CompanyLogic(_context);
                    var company = companyLogic.GetCompanyById(auth.com_id);
                    // Companies with type id 1001 are limited to tasks whose insId is among their
                    // subscribed insurers. An empty subscription list therefore matches no task.
                    if (company.companyTypeId == 1001)
                    {
                        insIDs = company.subscribeInsurer.Select(t => t.insId).ToList();

                        predicate = ExpressionBuilder.And<Task>(predicate, t => insIDs.Contains(t.insId));
                    }
                    else
                    {
                        // Other companies see tasks owned by one of their accounts, tasks assigned
                        // to their company, and any task whose IsSendToClaimdiApp flag is true,
                        // whoever owns it.
                        predicate = ExpressionBuilder.And<Task>(predicate, t => t.taskOwner.com_id == auth.com_id || t.assignComId == auth.com_id || (t.IsSendToClaimdiApp.HasValue && t.IsSendToClaimdiApp.Value));
                    }
                }
            }

            var devId = param.GetSearchValueByColumnName("devId");

            // A device filter matches either the task owner's dev_id or the assigned account's
            // dev_id. "all" is treated like "0" and like an empty value.
            if (devId != "0" && devId != "" && devId != "all")
                predicate = ExpressionBuilder.And<Task>(predicate, p => (p.taskOwner.dev_id == devId) || (p.assignAcc != null && p.assignAcc.dev_id == devId));

            var taskTypeId = param.GetSearchValueByColumnName("taskTypeId");
            if (taskTypeId != "0" && taskTypeId != "")
                predicate = ExpressionBuilder.And<Task>(predicate, p => p.taskType.taskTypeId == taskTypeId);

            var insId = param.GetSearchValueByColumnName("insId");
            if (insId != "0" && insId != "")
            {
                // Which insurer field is compared depends on the task type searched: TASK_TYPE_INS
                // compares the inspection's insurer, while FRS, DRY and CC compare the policy
                // insurer on the car info. With no type chosen, either field may match.
                if (taskTypeId == TASK_TYPE_INS)
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.Inspection != null && p.Inspection.ispInsId == insId);
                else if (taskTypeId == TASK_TYPE_FRS || taskTypeId == TASK_TYPE_DRY || taskTypeId == TASK_TYPE_CC)
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.CarInfo != null && p.CarInfo.policyInsurerId == insId);
                else
                    predicate = ExpressionBuilder.And<Task>(predicate, p => (p.Inspection != null && p.Inspection.ispInsId == insId) || (p.CarInfo != null && p.CarInfo.policyInsurerId == insId));
            }
            else
            {
                // When no insurer is searched, tasks whose insId equals this stored value are left
                // out. They appear only when that insurer is searched explicitly.
                var claimdiTraningId = ClaimdiTraining;
                predicate = ExpressionBuilder.And<Task>(predicate, p => p.insId != claimdiTraningId);
            }

            var taskProcessId = param.GetSearchValueByColumnName("taskProcessId");
            if (taskProcessId != "0" && taskProcessId != "")
            {
                if (taskProcessId == "99999") // "99999" คือรายการค้าง
                {
                    // This filter covers the six statuses from open through rejected image, the
                    // same six that lead the default list below.
                    int[] taskProcessIds = new int[] { StatusOpenTask, StatusAcceptTask, StatusStartTask, StatusArrive, StatusSendTask, StatusRejectImage };
                    predicate = ExpressionBuilder.And<Task>(predicate, p => taskProcessIds.Contains(p.taskProcessId));
                }
                else
                {
                    // Any other value is taken as a single status id. Convert.ToInt32 throws on
                    // text that is not a number.
                    int tpId = Convert.ToInt32(taskProcessId);
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.taskProcess.taskProcessId == tpId);
                }
            }
            else
            {
                // With no status chosen, twelve statuses are allowed. StatusCancel is not among
                // them, so cancelled tasks appear only when their status id is requested
                // explicitly.
                int[] taskProcessIds = new int[]
                                      {
                                          StatusOpenTask,
                                          StatusAcceptTask,
                                          StatusStartTask,
                                          StatusArrive,
                                          StatusSendTask,
                                          StatusRejectImage,
                                          StatusApproveImage,
                                          StatusPolicyApprove,
                                          StatusPolicyNotApprove,
                                          StatusRejectTask,
                                          StatusKeyData,
                                          StatusAcceptJobInsurance
                                      };
                predicate = ExpressionBuilder.And<Task>(predicate, p => taskProcessIds.Contains(p.taskProcessId));
            }

            //Check Date
            var startdate = param.GetSearchValueByColumnName("startDate");
            var enddate = param.GetSearchValueByColumnName("endDate");

            // With neither date given, both default to today, so an unfiltered dashboard shows
            // only today's tasks. If only one is given, the other defaults to today.
            if (string.IsNullOrEmpty(startdate))
            {
                // The date text is written as dd/MM/yyyy here and read back with the same pattern
                // and culture further down, so these defaults round-trip.
                startdate = DateTime.Now.ToString("dd/MM/yyyy");
            }
            if (string.IsNullOrEmpty(enddate))
            {
                enddate = DateTime.Now.ToString("dd/MM/yyyy");
            }

            var IsBike = param.GetSearchValueByColumnName("IsBike");
            if (IsBike == "1")
            {
                // This filter is added only for "1". Any other value leaves both bike and non-bike
                // tasks in the list.
                predicate = ExpressionBuilder.And<Task>(predicate, p => p.IsBike.Value);
            }

            var sendDataInsurerStatus = param.GetSearchValueByColumnName("SendDataInsurerStatus");

            if (!string.IsNullOrEmpty(sendDataInsurerStatus))
            {
                // "wait" stands for tasks not yet given a send status, that is, a null
                // SendDataInsurerStatus. Any other text must match the stored status exactly.
                if (sendDataInsurerStatus == "wait")
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.SendDataInsurerStatus == null);
                }
                else
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.SendDataInsurerStatus == sendDataInsurerStatus);
                }
            }

            // The controller name picks the search style. The dashboard uses per-column searches.
            // The other two controllers use the single global search box, restricted to FRS, DRY
            // and CC tasks, and the transfer page also requires a non-empty telnefenTaskRef.
            if (controller == "dashboard")
            {
                var taskid = param.GetSearchValueByColumnName("taskId");

                if (!string.IsNullOrEmpty(taskid))
                {
                    // The per-column text searches below all lower-case both sides and test for a
                    // substring, so "ab" matches a task id "XABY".
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.taskId.ToLower().Contains(taskid.ToLower()));
                }

                var assignAccName = param.GetSearchValueByColumnName("assignName");
                if (!string.IsNullOrEmpty(assignAccName))
                {
                    // The combined first-name, space, last-name test lets a query that spans both
                    // names match. For example, "n s" matches a first name ending in "n" followed
                    // by a last name starting with "s".
                    predicate = ExpressionBuilder
                        .And<Task>(predicate, 
                            p => p.assignAcc.first_name.ToLower().Contains(assignAccName.ToLower()) || 
                                p.assignAcc.last_name.ToLower().Contains(assignAccName.ToLower()) ||
                                (p.assignAcc.first_name + " " + p.assignAcc.last_name).ToLower().Contains(assignAccName.ToLower()));
                }

                var CarRegis = param.GetSearchValueByColumnName("carRegis");
                if (!string.IsNullOrEmpty(CarRegis))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.CarInfo.carRegis.ToLower().Contains(CarRegis.ToLower()));
                }

                var ownerName = param.GetSearchValueByColumnName("ownerName");
                if (!string.IsNullOrEmpty(ownerName))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.createBy.ToLower().Contains(ownerName.ToLower()));
                }

                var schedulePlance = param.GetSearchValueByColumnName("schedulePlance");
                if (!string.IsNullOrEmpty(schedulePlance))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.schedulePlance.ToLower().Contains(schedulePlance.ToLower()));
                }

                var ref1 = param.GetSearchValueByColumnName("ref1");
                if (!string.IsNullOrEmpty(ref1))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.Inspection.ispRef1.ToLower().Contains(ref1.ToLower()));
                }

                var informerName = param.GetSearchValueByColumnName("informerName");
                if (!string.IsNullOrEmpty(informerName))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.informerName.ToLower().Contains(informerName.ToLower()));
                }

                var assignEmpCode = param.GetSearchValueByColumnName("assignEmpCode");
                if (!string.IsNullOrEmpty(assignEmpCode))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.assignAcc != null && p.assignAcc.empCode.ToLower().Contains(assignEmpCode.ToLower()));
                }

                var policyClaimNo = param.GetSearchValueByColumnName("policyClaimNo");
                if (!string.IsNullOrEmpty(policyClaimNo))
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, p => p.CarInfo.policyClaimNo.ToLower().Contains(policyClaimNo.ToLower()));
                }
            }
            else if (controller == "tasktransfertoinsurer")
            {
                //search taskid and insurer name
                if (param != null)
                {
                    // This predicate starts as always false and is grown with Or. If the search
                    // value is null, the first branch is true and the global search lets every
                    // task through. Otherwise the task id or the insurer name must contain the
                    // text.
                    var predicateSearch = ExpressionBuilder.False<Task>();
                    predicateSearch = ExpressionBuilder.Or<Task>(predicateSearch, p => param.Search.Value == null);
                    predicateSearch = ExpressionBuilder.Or<Task>(predicateSearch, p => p.taskId.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                    predicateSearch = ExpressionBuilder.Or<Task>(predicateSearch, p => p.Insurers.InsName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                    predicate = ExpressionBuilder.And<Task>(predicate, predicateSearch);
                }

                predicate = ExpressionBuilder.And<Task>(predicate, p => p.taskTypeId == TASK_TYPE_FRS || p.taskTypeId == TASK_TYPE_DRY || p.taskTypeId == TASK_TYPE_CC);
                predicate = ExpressionBuilder.And<Task>(predicate, p => !String.IsNullOrEmpty(p.telnefenTaskRef));
            }
            else
            {
                if (param != null)
                {
                    // This is the same global search as on the transfer page, but without the
                    // telnefenTaskRef requirement.
                    var predicateSearch = ExpressionBuilder.False<Task>();
                    predicateSearch = ExpressionBuilder.Or<Task>(predicateSearch, p => param.Search.Value == null);
                    predicateSearch = ExpressionBuilder.Or<Task>(predicateSearch, p => p.taskId.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                    predicateSearch = ExpressionBuilder.Or<Task>(predicateSearch, p => p.Insurers.InsName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                    predicate = ExpressionBuilder.And<Task>(predicate, predicateSearch);
                }

                predicate = ExpressionBuilder.And<Task>(predicate, p => p.taskTypeId == TASK_TYPE_FRS || p.taskTypeId == TASK_TYPE_DRY || p.taskTypeId == TASK_TYPE_CC);
            }
            
            // The start date is midnight of its day. The end date is set to 23:59 of its day, so a
            // row stamped later within that last minute, for example 23:59:30, falls outside the
            // range. Text not in dd/MM/yyyy throws FormatException.
            DateTime sDate = DateTime.ParseExact(startdate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            DateTime eDate = DateTime.ParseExact(enddate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);

            var findScheduleDate = param.GetSearchValueByColumnName("findScheduleDate");

            // "1" filters by schedule date, "2" by the date data was sent to the insurer, and
            // anything else by creation date. Only the creation-date branch also keeps tasks whose
            // date is null.
            if (findScheduleDate == "1")
            {
                predicate = ExpressionBuilder.And<Task>(predicate, p => p.scheduleDate >= sDate && p.scheduleDate <= eDate);
            }
            else if (findScheduleDate == "2")
            {
                predicate = ExpressionBuilder.And<Task>(predicate, p => p.SendDataInsurerDate >= sDate && p.SendDataInsurerDate <= eDate);
            }
            else
            {
                predicate = ExpressionBuilder.And<Task>(predicate, p => (p.createDate >= sDate && p.createDate <= eDate) || p.createDate == null);
            }

            // This keeps the predicate as it stands before any quick-menu condition, so the bucket
            // counts below are all taken over the same base set.
            var predicateCount = predicate;

            var quickMenu = param.GetSearchValueByColumnName("quickMenu");
            if (quickMenu != "")
            {
                // Each quick-menu value narrows the page to one bucket. OwnerTask and NoAssignTask
                // use the same conditions as the matching counts below. NotifyTask does not
                // exclude StatusApproveImage, while the notifyTask count does. An unknown value
                // adds nothing.
                if (quickMenu == "OwnerTask")
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, t => t.scheduleDate == null && t.taskProcessId != StatusCancel);
                }
                else if (quickMenu == "NoAssignTask")
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, t => t.assignAcc == null && t.scheduleDate != null && t.taskProcessId != StatusCancel);
                }
                else if (quickMenu == "NotifyTask")
                {
                    predicate = ExpressionBuilder.And<Task>(predicate, t => t.notifyStatus.HasValue && t.notifyStatus.Value != Notify_Action.None);
                }
            }

            ResultSet<Task> rs = new ResultSet<Task>();
            
            // The ordering function and the sorting criteria both come from the datatable
            // parameters. They are handed, with the query and the full predicate, to the result
            // set, which returns the rows for the current page.
            Func<Task, object> taskOrder = GetTaskDashboardByConditionOrder(param);
            var taskSorting = GetTaskDashboardBySortingCriteria(param);
            // For TASK_TYPE_INS tasks, the insurer id and name come from the task's own insurer.
            // For other types they come from the car info's policy insurer. A missing insurer
            // gives "" for the id and "-" for the name.
            var results = rs.GetResultFuncOrderBy(param, query, predicate, taskOrder, taskSorting).Select(t => new TaskDashboardDataTables()
            {
                assignName = t.assignAcc != null ? t.assignAcc.first_name + " " + t.assignAcc.last_name : "",
                carRegis = t.CarInfo.carRegis,
                carRegisProvince = t.CarInfo.carRegisProvince != null ? t.CarInfo.carRegisProvince.provinceName : "",
                createDate = t.createDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"),
                informerName = t.informerName,
                insId = t.taskTypeId == TASK_TYPE_INS ? (t.Insurers != null ? t.Insurers.InsID : "") : (t.CarInfo != null && t.CarInfo.policyInsurer != null ? t.CarInfo.policyInsurer.InsID : ""),
                insName = t.taskTypeId == TASK_TYPE_INS ? (t.Insurers != null ? t.Insurers.InsName : "-") : (t.CarInfo != null && t.CarInfo.policyInsurer != null ? t.CarInfo.policyInsurer.InsName : "-"),
                ownerName = t.taskOwner != null ? (t.taskOwner.first_name + " " + t.taskOwner.last_name) : "",
                scheduleDate = t.scheduleDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"),
                schedulePlance = t.schedulePlance,
                taskId = t.taskId,
                taskProcessId = t.taskProcessId,
                taskProcessName = t.taskProcess != null ? t.taskProcess.taskProcessName : "",
                taskTypeId = t.taskTypeId,
                taskTypeName = t.taskType.taskTypeName,
                notifyStatus = t.notifyStatus,
                isSendToBeltedorApp = t.IsSendToClaimdiApp,
                insDepId = (t.InsurerDepartment != null && t.InsurerDepartmentId.HasValue) ? t.InsurerDepartmentId.Value.ToString() : "",
                insDepName = (t.InsurerDepartment != null && t.InsurerDepartmentId.HasValue) ? t.InsurerDepartment.InsurerDepartmentName : "",
                ref1 = t.Inspection != null ? (t.Inspection.ispRef1 != null ? t.Inspection.ispRef1 : "") : "",
                ref2 = t.Inspection != null ? (t.Inspection.ispRef2 != null ? t.Inspection.ispRef2 : "") : "",
                policyClaimNo = t.CarInfo.policyClaimNo != null ? t.CarInfo.policyClaimNo : "",
                IsBike = t.IsBike.HasValue ? ((bool)t.IsBike ? "1" : "0") : "0",
                IsSendDataInsurer = t.IsSendDataInsurer.HasValue ? ((bool)t.IsSendDataInsurer ? "1" : "0") : "0",
                SendDataInsurerDate = t.SendDataInsurerDate.ConvertDateTimeToStringFormatDateTime("dd/MM/yyyy HH:mm"),
                SendDataInsurerStatus = t.SendDataInsurerStatus.FirstCharToUpper(),
                SendDataInsurerDesc = t.SendDataInsurerDesc
            }).ToList();

            DTResultDashboard<TaskDashboardDataTables> result = new DTResultDashboard<TaskDashboardDataTables>();

            // rowCount is read only after the rows have been fetched and materialized by ToList.
            // The same value is reported as both the filtered and the total count.
            var countFiltered = rs.rowCount;

            // The five bucket counts run only when the global search box is empty. Each one is a
            // separate query over the pre-quick-menu predicate.
            if (string.IsNullOrEmpty(param.Search.Value))
            {
                var totalTask = query.Where(predicateCount).Count();

                var ownerTask = query.Where(ExpressionBuilder.And<Task>(predicateCount, t => t.scheduleDate == null && t.taskProcessId != StatusCancel)).Count();

                var noAssignTask = query.Where(ExpressionBuilder.And<Task>(predicateCount, t => t.assignAcc == null && t.scheduleDate != null && t.taskProcessId != StatusCancel)).Count();

                // A task counts as not yet accepted when it is assigned to an account whose role
                // name is exactly "Surveyor" and its status is still StatusOpenTask.
                var noAcceptTask = query.Where(ExpressionBuilder.And<Task>(predicateCount, t => t.assignAcc != null && t.assignAcc.Role.roleName.Equals("Surveyor") && t.taskProcess.taskProcessId == StatusOpenTask)).Count();

                var notifyTask = query.Where(ExpressionBuilder.And<Task>(predicateCount, t => t.notifyStatus.HasValue && t.notifyStatus.Value != Notify_Action.None && t.taskProcessId != StatusApproveImage)).Count();

                result = new DTResultDashboard<TaskDashboardDataTables>
                {
                    draw = param.Draw,
                    data = results,
                    recordsFiltered = countFiltered,
                    recordsTotal = countFiltered,
                    totalTask = totalTask,
                    ownerTask = ownerTask,
                    noAssignTask = noAssignTask,
                    noAcceptTask = noAcceptTask,
                    notifyTask = notifyTask
                };
            }
            else
            {
                // With global search text present, the bucket counters are not set, so they keep
                // their default values.
                result = new DTResultDashboard<TaskDashboardDataTables>
                {
                    draw = param.Draw,
                    data = results,
                    recordsTotal = countFiltered,
                    recordsFiltered = countFiltered
                };
            }

            return result;
        }
    }
}
