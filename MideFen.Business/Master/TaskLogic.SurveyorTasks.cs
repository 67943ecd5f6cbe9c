/*
 * Decides which task status changes a surveyor may make, and builds the task lists the surveyor
 * app shows. The list methods return paged APISurveyorTask results, either from stored procedures
 * or from task queries. One list method ranks open and broadcast tasks by road distance from the
 * Google distance service and by schedule time. The validation helpers compare a task's current
 * taskProcessId with the requested one. Before an accept, they also check that the travel time
 * from the surveyor's latest accepted task of the same type that day is long enough.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Intergration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using MideFen.Library;
using System.Globalization;

namespace MideFen.Business.Master
{
    public partial class TaskLogic
    {
        /// <summary>
        /// Returns true when the surveyor has no accepted task of this type scheduled between
        /// today's midnight and this moment tomorrow. Otherwise it uses the road distance from the
        /// newest such task to the new one. Up to 20 km needs a 60-minute gap, over 20 up to 35 km
        /// needs 90 minutes, and over 35 up to 50 km needs 120 minutes. Beyond 50 km it always
        /// returns false.
        /// </summary>
        private bool ValidateAcceptTask(MideFen.DataAccess.Entity.Task TaskInfo, Guid AccId)
        {

            bool canAccept = true;
            var repo = new Repository<MideFen.DataAccess.Entity.Task>(_context);
            // Midnight today, built from the parts of DateTime.Now; the query uses strict
            // comparisons on both ends of the window.
            DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            // A rolling end one day after the current moment, not the end of tomorrow.
            DateTime endDate = DateTime.Now.AddDays(1);

            // Sorted newest schedule first, so First() below picks the accepted task nearest the
            // end of the window.
            var taskqry = repo.GetQuery().Where(t => t.assignAccId == AccId && t.taskProcessId == StatusAcceptTask && t.taskTypeId == TaskInfo.taskTypeId && (t.scheduleDate.HasValue && (t.scheduleDate.Value > startDate && t.scheduleDate.Value < endDate))).OrderByDescending(o => o.scheduleDate);
            int acceptedTaskCount = taskqry.Count();
            if (acceptedTaskCount > 0)
            {
                // Taken only when the count is non-zero, so First() cannot run on an empty result.
                MideFen.DataAccess.Entity.Task latestAcceptedTask = taskqry.First();

                List<MapGoogleAPI.LatLng> listOriginsLatlng = new List<MapGoogleAPI.LatLng>();
                listOriginsLatlng.Add(new MapGoogleAPI.LatLng { Lat = TaskInfo.scheduleLatitude, Lng = TaskInfo.scheduleLongitude });
                // The latest accepted task is the origin and the candidate task is the only
                // destination, so Distances has one entry. Latitude and longitude stay as stored
                // strings.
                MapGoogleAPI.DistanceResponse resp = MapGoogleAPI.GetDistance(new MapGoogleAPI.DistanceRequest { DestinationLatLng = listOriginsLatlng, OriginLatLng = new MapGoogleAPI.LatLng { Lat = latestAcceptedTask.scheduleLatitude, Lng = latestAcceptedTask.scheduleLongitude } }, "", "us-en");

                double diffMinutes = (TaskInfo.scheduleDate.Value - latestAcceptedTask.scheduleDate.Value).TotalMinutes;
                // Metres from the single destination result.
                double diffDistanceMeter = resp.Distances[0].value;

                // Example: the latest task is at 10:00 and 30,000 m away, so the 90-minute rule
                // applies and the new task must be at 11:30 or later. At 11:15 this gives false.
                canAccept = ((diffDistanceMeter <= 20000 && TaskInfo.scheduleDate.Value >= latestAcceptedTask.scheduleDate.Value.AddMinutes(60)) ||
                       ((diffDistanceMeter > 20000 && diffDistanceMeter <= 35000) && TaskInfo.scheduleDate.Value >= latestAcceptedTask.scheduleDate.Value.AddMinutes(90)) ||
                       ((diffDistanceMeter > 35000 && diffDistanceMeter <= 50000) && TaskInfo.scheduleDate.Value >= latestAcceptedTask.scheduleDate.Value.AddMinutes(120)));
            }

            return canAccept;
        }

        /// <summary>
        /// Checks that TaskInfo's current taskProcessId allows moving to TaskProcessId, and that
        /// AccId may act on it. Any target status not listed in the switch leaves the result true.
        /// </summary>
        private bool ValidateFlowTaskProcess(MideFen.DataAccess.Entity.Task TaskInfo, int TaskProcessId, Guid AccId)
        {
            bool res = true;
            var repo = new Repository<MideFen.DataAccess.Entity.Task>(_context);

            switch (TaskProcessId)
            {
                case StatusAcceptTask:
                   // Accepting is allowed only from the open state, and only when the task is
                   // unassigned or already assigned to this account.
                   res = ((TaskInfo.taskProcessId == StatusOpenTask) && (TaskInfo.assignAccId.HasValue == false || (TaskInfo.assignAccId.HasValue == true && TaskInfo.assignAccId == AccId)));
                    break;
                case StatusRejectTask:
                    // Rejecting has the same rule as accepting: open, and either unassigned or
                    // assigned to AccId.
                    res = ((TaskInfo.taskProcessId == StatusOpenTask) && (TaskInfo.assignAccId.HasValue == false || (TaskInfo.assignAccId.HasValue == true && TaskInfo.assignAccId == AccId)));
                    break;
                case StatusStartTask:
                    //ไม่อนุญาติให้ Accept INS มากกว่า 1 งาน
                    if (TaskInfo.taskTypeId == "INS")
                    {
                        // Counts other tasks of the same type for the task's assignee that are
                        // already started or arrived. The current task is excluded by its id. The
                        // assignee comes from TaskInfo.assignAccId, not from AccId.
                        int existsTaskAccept = repo.GetQuery().Count(t => t.assignAccId == TaskInfo.assignAccId &&
                                                                        (t.taskProcessId == StatusStartTask || t.taskProcessId == StatusArrive) &&
                                                                         t.taskId != TaskInfo.taskId && t.taskTypeId==TaskInfo.taskTypeId);
                        // For INS, starting needs the task to be accepted and no other started or
                        // arrived INS task for that assignee. This branch does not compare the
                        // assignee with AccId.
                        res = (existsTaskAccept == 0 && TaskInfo.taskProcessId == StatusAcceptTask);
                    }
                    else
                    {
                        // For other task types, starting needs the task to be accepted and
                        // assigned to the calling account.
                        res = (TaskInfo.taskProcessId == StatusAcceptTask && (TaskInfo.assignAccId.HasValue && TaskInfo.assignAccId == AccId));
                    }
                        
                    break;
                case StatusArrive:
                    // Arriving is only allowed from the started state.
                    res = (TaskInfo.taskProcessId == StatusStartTask);
                    break;
                case StatusSendTask:
                    // Sending is allowed after arrival, or again after an image rejection.
                    res = (TaskInfo.taskProcessId == StatusArrive || TaskInfo.taskProcessId == StatusRejectImage);
                    break;
            }



            return res;
        }

        /// <summary>
        /// Returns true when the account has any task scheduled today that counts as in progress.
        /// INS tasks count in the start, arrive, send or image-rejected states. Other types count
        /// when started, or when arrived with IsSendInformationClaim still null.
        /// </summary>
        public bool CheckOnWorking(Guid AssignAccId)
        {
            var repo = new Repository<MideFen.DataAccess.Entity.Task>(_context);

            string today = System.DateTime.Now.ToString("dd/MM/yyyy");
            // Formatting and parsing the date back gives midnight today in the current culture.
            DateTime sDate = DateTime.ParseExact(today, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
            // The upper bound is 23:59:00, so a schedule later in that last minute falls outside
            // the window.
            DateTime eDate = DateTime.ParseExact(today + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            int count = repo.GetQuery().Count(t => t.assignAccId == AssignAccId &&
                (t.scheduleDate >= sDate && t.scheduleDate <= eDate) &&
                (  (t.taskTypeId == "INS" && (t.taskProcessId == TaskLogic.StatusStartTask || t.taskProcessId == TaskLogic.StatusArrive || t.taskProcessId == TaskLogic.StatusSendTask || t.taskProcessId == TaskLogic.StatusRejectImage))
                || (t.taskTypeId != "INS" && (t.taskProcessId == TaskLogic.StatusStartTask || (t.taskProcessId == TaskLogic.StatusArrive && !t.IsSendInformationClaim.HasValue))) ));
            return count > 0;
        }

        /// <summary>
        /// Returns one page of tasks from Proc_GetTasks_Surveyor. A zero page means 1 and a zero
        /// size means 20. The whole procedure result is loaded into memory, then sorted and paged.
        /// </summary>
        public APISurveyorTask GetTasks_Surveyor(string AccId, string TaskTypeId, int[] TaskProcessId, float Latitude, float Longitude, int page, int size, DateTime? LastSyncedDateTime)
        {

            APISurveyorTask response = new APISurveyorTask();

            //page no default


            if (page == 0)
            {
                page = 1;
            }

            //size default
            if (size == 0)
            {
                size = 20;
            }
            response.this_page = page;
            response.page_size = size;

            if (page > 1)
            {
                // previous_page never goes below 1; on the first page it points to the page
                // itself.
                response.previous_page = page - 1;
            }
            else
            {
                response.previous_page = 1;
            }

            SortingCriteria sorting = new SortingCriteria();
            sorting.Add(new SortBy() { Name = "assign_acc_id", Direction = SortDirection.Ascending });
            sorting.Add(new SortBy() { Name = "schedule_date", Direction = SortDirection.Descending });

            // PagingCriteria uses a zero-based PageIndex, while the page argument is one-based.
            PagingCriteria paging = new PagingCriteria() { PageIndex = page - 1, PageSize = size };
            List<SurveyorTasks> allTasks = _context.Proc_GetTasks_Surveyor(AccId, TaskTypeId, TaskProcessId, Latitude, Longitude, LastSyncedDateTime).ToList();
            response.total_record = allTasks.Count;
            // Example with size 20 and page 2: a total of 35 gives 40 > 35, so next_page stays 2.
            // A total of 45 gives next_page 3.
            if (size * page > response.total_record)
            {
                response.next_page = page;
            }
            else
            {
                response.next_page = page + 1;
            }

            IQueryable<SurveyorTasks> surveyorTask = allTasks.AsQueryable();

            // Sorts by the column names set above, assignee ascending then schedule date
            // descending, before cutting the page.
            surveyorTask = surveyorTask.OrderBy(sorting).Page(paging);

            response.surveyor_tasks = surveyorTask.ToList();
            // From here total_record holds the number of rows on this page, replacing the full
            // count used for next_page.
            response.total_record = response.surveyor_tasks.Count();
            return response;



        }

        /// <summary>
        /// Builds the task list for a surveyor: open tasks of the given type assigned to AccId,
        /// plus broadcast tasks after 17:30 for eligible accounts. At most 15 combined tasks are
        /// sent to the Google distance service. Results are filtered by time and distance, then
        /// ordered with assigned tasks first. Page and size are fixed at 1 and 50.
        /// </summary>
        public APISurveyorTask GetTasks_Surveyor2(Guid AccId, string TaskTypeId, double Latitude, double Longitude)
        {

             string apiKey = MideFen.DataAccess.Object.Configurator.ApiGoogleKey;


            APISurveyorTask response = new APISurveyorTask();

            //page no default

            int page = 1;

            //size default
            
            int size = 50;

            response.this_page = page;
            response.page_size = size;


            if (page > 1)
            {
                response.previous_page = page - 1;
            }
            else
            {
                response.previous_page = 1;
            }

            // total_record is still zero here, so with page 1 and size 50 the condition holds and
            // next_page is set to 1.
            if (size * page > response.total_record)
            {
                response.next_page = page;
            }
            else
            {
                response.next_page = page + 1;
            }

           
            // Rank ids whose accounts may receive broadcast tasks; they are checked against
            // account.rankId.
            string[] validAccountType = { "S","A","B" };
            AccountProfile account = new AccountProfileLogic(_context).getAccountProfileById(AccId.ToString());
            var repo = new Repository<MideFen.DataAccess.Entity.Task>(_context);
            DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            string tomorrow = DateTime.Now.AddDays(1).ToString("dd/MM/yyyy");
            // The active-task window runs from midnight today to 23:59 tomorrow, so it is wider
            // than the window in ValidateAcceptTask.
            DateTime endDate = DateTime.ParseExact(tomorrow + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            // Accepted, started and arrived tasks for this account, newest schedule first. The
            // newest one becomes the reference point below.
            var taskqry = repo.GetQuery().Where(t => t.assignAccId == AccId &&
                                                (t.taskProcessId == StatusAcceptTask || t.taskProcessId == StatusStartTask || t.taskProcessId == StatusArrive) &&
                                                (t.scheduleDate.HasValue &&
                                                (t.scheduleDate.Value > startDate
                                                && t.scheduleDate.Value < endDate))).OrderByDescending(o => o.scheduleDate);
             
            var taskqrylist = taskqry.ToList();
            int activeTaskCount = taskqrylist.Count;

            DateTime dateStart = DateTime.Now;
            DateTime dateNow = DateTime.Now;

            if (activeTaskCount >= 1)
            {
                // With an active task, distances are measured from its scheduled location instead
                // of the caller's position. double.Parse throws if the stored text isn't a number
                // in the current culture.
                Latitude = double.Parse(taskqrylist[0].scheduleLatitude);
                Longitude = double.Parse(taskqrylist[0].scheduleLongitude);

                // dateStart becomes the newest active task's schedule. The final filter then
                // requires broadcast tasks to start at least 60 minutes after it.
                dateStart = taskqrylist[0].scheduleDate.Value;
            }


            // Open tasks of the requested type whose owner or assigned company matches the
            // account's company. The query also requires the task to be assigned to AccId.
            var listTask = repo.GetQuery().Where(t => t.taskProcessId == StatusOpenTask && t.taskTypeId == TaskTypeId 
                                               && (t.scheduleLatitude != null || t.scheduleLatitude != "")
                                               && t.scheduleDate.HasValue 
                                               && (t.taskOwner.com_id == account.com_id || (t.assignComId.HasValue && t.assignComId.Value == account.com_id))
                                               && t.assignAccId == AccId);

            // Broadcast tasks are considered only after 17:30 local time today.
            DateTime broadcastStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 17, 30, 0);
            bool isOvertranBroadcastTime = false;
            if (DateTime.Now > broadcastStartTime)
            {
                isOvertranBroadcastTime = true;
            }
            var listTaskId = listTask.Select(t => t.taskId).ToList<string>();
            List<string> listTaskIdBroadcast = new List<string>();
            if (isOvertranBroadcastTime && validAccountType.Contains(account.rankId)
                && account.IsInspection.HasValue && account.IsInspection.Value)
            {
                // The procedure gets the reference coordinates narrowed to float, plus dateStart,
                // and returns candidate task ids.
                listTaskIdBroadcast = _context.Proc_GetTaskBroadcast_Distance(Convert.ToSingle(Latitude), Convert.ToSingle(Longitude),dateStart).Select(t => t.task_id).ToList();
            }

            List<string> taskIdAll = new List<string>();
            if (listTaskId != null)
            {
                foreach (string row in listTaskId)
                {
                    taskIdAll.Add(row);
                }
            }

            if (listTaskIdBroadcast != null)
            {
                foreach (string row in listTaskIdBroadcast)
                {
                    taskIdAll.Add(row);
                }
            }

            // Overlapping ids from the two lists still match each task row once, because this is a
            // filter over tasks.
            var listTaskAll = repo.GetQuery().Where(t => taskIdAll.Contains(t.taskId));

            // No ordering is applied before Take, so which 15 tasks are kept is decided by the
            // database.
            var listTaskForDistance = listTaskAll.Take(15).ToList();

            List<MideFen.Intergration.MapGoogleAPI.LatLng> listOriginsLatlng = new List<MideFen.Intergration.MapGoogleAPI.LatLng>();
            foreach (MideFen.DataAccess.Entity.Task row in listTaskForDistance)
            {
                listOriginsLatlng.Add(new MideFen.Intergration.MapGoogleAPI.LatLng { Lat = row.scheduleLatitude, Lng = row.scheduleLongitude });
            }
            // Distances come back in the same order as listTaskForDistance, so index i pairs each result with
            // its task.
            MapGoogleAPI.DistanceResponse resp = MapGoogleAPI.GetDistance(new MapGoogleAPI.DistanceRequest { DestinationLatLng = listOriginsLatlng, OriginLatLng = new MapGoogleAPI.LatLng { Lat = Latitude.ToString(), Lng = Longitude.ToString() } }, apiKey, "us-en");

            LogGoogleAPILogic _LogGoogleAPILogic = new LogGoogleAPILogic();
            // Stores the request URL and raw response text of the distance call under this
            // account.
            _LogGoogleAPILogic.SaveLogGoogleAPI(new LogGoogleAPI { AccId = AccId.ToString(), Url = resp.RequestURL, Result = resp.ResponseText });

         


            response.surveyor_tasks = new List<SurveyorTasks>();

            


            for (int i = 0; i < listTaskForDistance.Count; i++)
            {
                // isManual ends up true only when the task already has an assignee; the IsBike
                // branch leaves it false.
                bool isManual = false;
                if (listTaskForDistance[i].assignAccId.HasValue)
                {
                    isManual = true;
                }
                else
                {
                    if (listTaskForDistance[i].IsBike.HasValue && listTaskForDistance[i].IsBike.Value == true)
                    {
                        isManual = false;
                    }
                }

                // Tasks without an assignee are dropped when the distance call returned no list,
                // or when their destination had no route. Assigned tasks are kept either way, with
                // distance 0 if the list is missing.
                if (!isManual && resp.Distances == null)
                {
                    continue;
                }
                else
                {
                    if (!isManual && resp.Distances != null && resp.Distances[i].status == "ZERO_RESULTS")
                    {
                        continue;
                    }
                }

                response.surveyor_tasks.Add(new SurveyorTasks()
                {
                     distance = resp.Distances!=null ?resp.Distances[i].value:0,
                     assign_acc_id = listTaskForDistance[i].assignAccId,
                     brand_id =((listTaskForDistance[i].CarInfo != null && listTaskForDistance[i].CarInfo.carBrand != null) ? listTaskForDistance[i].CarInfo.carBrand.carBrandId : ""),
                     brand_name =((listTaskForDistance[i].CarInfo != null && listTaskForDistance[i].CarInfo.carBrand != null) ? listTaskForDistance[i].CarInfo.carBrand.carBrandName : ""),
                     car_model_id =((listTaskForDistance[i].CarInfo != null && listTaskForDistance[i].CarInfo.carModel != null) ?listTaskForDistance[i].CarInfo.carModel.carModelId : ""),
                     car_model_name =((listTaskForDistance[i].CarInfo != null && listTaskForDistance[i].CarInfo.carModel != null) ?listTaskForDistance[i].CarInfo.carModel.carModelName : ""),
                     car_regis = listTaskForDistance[i].CarInfo != null ? listTaskForDistance[i].CarInfo.carRegis : "",
                     car_regis_province_code =((listTaskForDistance[i].CarInfo != null && listTaskForDistance[i].CarInfo.carRegisProvince != null) ? listTaskForDistance[i].CarInfo.carRegisProvince.provinceCode : ""),
                     car_regis_province_name =((listTaskForDistance[i].CarInfo != null && listTaskForDistance[i].CarInfo.carRegisProvince != null) ? listTaskForDistance[i].CarInfo.carRegisProvince.provinceName : ""),
                     car_year = listTaskForDistance[i].CarInfo != null ? listTaskForDistance[i].CarInfo.carYear : 0,
                     create_date = listTaskForDistance[i].createDate,
                     informer_name = listTaskForDistance[i].informerName,
                     informer_tel = listTaskForDistance[i].informerTel,
                     isManual = isManual,
                     schedule_date = listTaskForDistance[i].scheduleDate,
                     schedule_latitude = listTaskForDistance[i].scheduleLatitude,
                     schedule_longitude = listTaskForDistance[i].scheduleLongitude,
                     schedule_plance = listTaskForDistance[i].schedulePlance,
                     task_id = listTaskForDistance[i].taskId,
                     task_process_id = listTaskForDistance[i].taskProcessId,
                     task_process_name = listTaskForDistance[i].taskProcess != null ? listTaskForDistance[i].taskProcess.taskProcessName : "",
                     task_type_id =listTaskForDistance[i].taskType != null ? listTaskForDistance[i].taskType.taskTypeId : "",
                     task_type_name = listTaskForDistance[i].taskType != null ? listTaskForDistance[i].taskType.taskTypeName : "",
                     policy_ins_name =(listTaskForDistance[i].Insurers != null? listTaskForDistance[i].Insurers.InsName:""),
                     policy_ins_id = (listTaskForDistance[i].Insurers != null? listTaskForDistance[i].Insurers.InsID:""),
                     policy_ins_name_en = (listTaskForDistance[i].Insurers != null? listTaskForDistance[i].Insurers.InsName_en:""),
                     schedule_amphur_name =(listTaskForDistance[i].ScheduleAmphur != null? listTaskForDistance[i].ScheduleAmphur.aumphurName.Trim():""),
                     schedule_province_name = (listTaskForDistance[i].ScheduleProvince !=null? listTaskForDistance[i].ScheduleProvince.provinceName.Trim():"")
                });

            }

            // Keeps a task if it was reached after 17:30 and passes every broadcast test. Those
            // tests are: scheduled later than now, before 23:59 tomorrow, within 20 km, and at
            // least 60 minutes after dateStart. Any other task is kept only when it is assigned to
            // AccId.
            response.surveyor_tasks = response.surveyor_tasks.Where(t=>
            {
                if (isOvertranBroadcastTime && 
                    t.schedule_date > dateNow && 
                    t.schedule_date < endDate &&
                    t.distance <= 20000 && t.schedule_date >= dateStart.AddMinutes(60))
                {
                    return true;
                }
                return (t.assign_acc_id.HasValue && t.assign_acc_id == AccId);
            }).OrderByDescending(t => t.isManual).ThenBy(t=>t.schedule_date).ThenBy(t=>t.distance).ToList();
           
            response.total_record = response.surveyor_tasks.Count();
            return response;
        }

        /// <summary>
        /// Returns one page of the account's task history from Proc_GetTask_History, optionally
        /// limited to the given task type ids. A null array means no type filter; an empty array
        /// matches nothing.
        /// </summary>
        public APISurveyorTask GetTask_History(string AccId, int page, int size, string[] taskTypeIds)
        {

            APISurveyorTask response = new APISurveyorTask();

            //page no default


            if (page == 0)
            {
                page = 1;
            }

            //size default
            if (size == 0)
            {
                size = 20;
            }
            response.this_page = page;
            response.page_size = size;

            if (page > 1)
            {
                response.previous_page = page - 1;
            }
            else
            {
                response.previous_page = 1;
            }

            PagingCriteria paging = new PagingCriteria() { PageIndex = page - 1, PageSize = size };

            // This first procedure call is used only to count the filtered rows for total_record
            // and next_page.
            IQueryable<SurveyorTasks> filteredTasks = _context.Proc_GetTask_History(AccId).AsQueryable();

            if (taskTypeIds != null)
                filteredTasks = filteredTasks.Where(t => taskTypeIds.Contains(t.task_type_id));

            response.total_record = filteredTasks.Count();

            // Same next_page rule as GetTasks_Surveyor: it stays on the current page once size *
            // page exceeds the filtered total.
            if (size * page > response.total_record)
            {
                response.next_page = page;
            }
            else
            {
                response.next_page = page + 1;
            }

            // The procedure is called again and filtered the same way, so the page comes from a
            // fresh result.
            IQueryable<SurveyorTasks> surveyorTask = _context.Proc_GetTask_History(AccId).AsQueryable();

            if (taskTypeIds != null)
                surveyorTask = surveyorTask.Where(t => taskTypeIds.Contains(t.task_type_id));


            // Only the page slice is kept; total_record keeps the full filtered count.
            surveyorTask = surveyorTask.Page(paging);

            response.surveyor_tasks = surveyorTask.ToList();
            return response;



        }


    }
}
