/*
 * Runs the auto-assign flow that offers a claim task to nearby surveyors for a short window and
 * records who takes it. FilterSurveyorDistance gets driving distances from the Google distance API
 * and drops candidates beyond the distance limit. AutoAssignClaim then deactivates any active
 * token for the task, saves a new token with one detail row per candidate, and notifies each
 * candidate by push and MQTT. Surveyors read their open offers through
 * GetTaskAutoAssignBySurveyorID. Acceptance or clearing closes the token and publishes the task on
 * the task's available topic. Database work goes through the instance's MyContext, though some
 * task lookups create their own TaskLogic context.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using static MideFen.Intergration.MapGoogleAPI;
using MideFen.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace MideFen.Business
{
    /// <summary>
    /// Holds one MyContext for its lifetime, and every repository it creates shares that context,
    /// so entities loaded in one method are tracked for the later SaveChanges calls.
    /// </summary>
    public class AssignTokenLogic
    {
        #region filed
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(AssignTokenLogic));
        /// <summary>
        /// Thai culture used only to format the schedule date and time text that surveyors see.
        /// </summary>
        private System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("th-TH");
        private MyContext _context = null;
        /// <summary>
        /// Lifetime of a token in seconds, counted from its creation in AddAssignToken; after that
        /// it no longer counts as waiting or valid.
        /// </summary>
        private static readonly int _expireTimeSecond = 25;
        /// <summary>
        /// Cut-off in kilometres, compared with distances already converted from metres and rounded
        /// to one decimal.
        /// </summary>
        static int _maxDistance = 20;
        /// <summary>
        /// Base topic for new offers; NotificationPushAndMQTT appends each surveyor's account id,
        /// so each surveyor gets its own topic.
        /// </summary>
        static readonly string _publicAutoAssignTopic = @"claimdi/bike/" + Configurator.SubScribeTopicAutoAssign + @"/waitingtask/";
        /// <summary>
        /// Base topic for task status changes; the task id is appended when a token is cleared or
        /// accepted.
        /// </summary>
        static readonly string _publicAutoAssignAcceptTopic = @"claimdi/bike/" + Configurator.SubScribeTopicAutoAssign + @"/available/";
        public static int ExpireTimeSecond { get { return _expireTimeSecond; } }
        public static string TopicDomainAvailable { get { return _publicAutoAssignAcceptTopic; } }



        #endregion filed

        #region default constructor

        /// <summary>
        /// Creates its own context, so its entities are not shared with a caller's context.
        /// </summary>
        public AssignTokenLogic()
        {
            _context = new MyContext();
        }

        /// <summary>
        /// Shares the caller's context, so changes saved here and by the caller go through the same
        /// change tracker.
        /// </summary>
        public AssignTokenLogic(MyContext context)
        {
            _context = context;
        }

        #endregion

        /// <summary>
        /// Decides whether a surveyor may act on a task: the assigned surveyor always may, and
        /// anyone else only through their newest token for that task.
        /// </summary>
        public bool IsValidAssignToken(string taskId, Guid surveyorId)
        {
            // The task's current assignee passes without any token check.
            var gettask = new Master.TaskLogic().GetTaskById(taskId);
            if (gettask.assignAccId == surveyorId) { return true; }

            var _validate = true;
            var repoAssignToken = new Repository<AssignToken>(_context);
            // Considers only tokens that list this surveyor as a candidate, newest first, so older
            // offers do not count.
            var latestToken = repoAssignToken.GetQuery().Where(t => t.TaskID == taskId && t.AssignTokenDetails.Any(s => s.AccID == surveyorId)).OrderByDescending(o => o.CreateDate).FirstOrDefault();

            //get from assigntoken
            if (latestToken == null)
            {
                // A surveyor with no token is still allowed when the task has never had any token,
                // which means it was not auto-assigned; if the task has tokens for others, this
                // surveyor is refused.
                _validate = !repoAssignToken.GetQuery().Any(t => t.TaskID == taskId);
            }
            else
            {
                // The newest offer must still be active and not expired; a token created at
                // 10:00:00 stays valid until 10:00:25.
                _validate = (latestToken.IsActive == true && latestToken.ExpireDate > DateTime.Now);
            }

            return _validate;
                       
        }
    
        /// <summary>
        /// Guid.Parse throws on a null or malformed id, and only an active token is returned.
        /// </summary>
        public AssignToken GetAssignTokenIsActiveByID(string assignTokenID)
        {
            Guid guidAssignTokenID = Guid.Parse(assignTokenID);
            return GetAssignTokenByID(guidAssignTokenID);
        }

        public AssignToken GetAssignTokenByID(Guid assignTokenID, bool isActive = true)
        {
            Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
            // Returns null when no token matches; passing false finds a closed token instead.
            var queryAssignToken = repoAssignToken.GetQuery().Where(t => t.AssignTokenID == assignTokenID && t.IsActive == isActive);
            return queryAssignToken.FirstOrDefault();
        }

        public AssignToken GetAssignTokenByTaskID(string taskId, bool isActive = true)
        {
            Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
            // Takes the first active token for the task with no ordering, so which one is returned
            // is not defined if more than one is active.
            var queryAssignToken = repoAssignToken.GetQuery().Where(t => t.TaskID == taskId && t.IsActive == isActive);
            return queryAssignToken.FirstOrDefault();
        }

        public AssignTokenDto GetAssignTokenByCommentID(int commentID)
        {
            Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
            var queryAssignToken = repoAssignToken.GetQuery().Where(t => t.CommentID == commentID);
            // Projects inside the query, so only the listed columns are read. Candidates are
            // sorted nearest first, and a missing distance counts as 0, which puts those
            // candidates first.
            return queryAssignToken.Select(s => new AssignTokenDto()
            {
                AssignTokenId = s.AssignTokenID,
                AssignTokenDetails = s.AssignTokenDetails.Select(atd => new AssignTokenDetailDto()
                {
                    AccId = atd.AccID.Value,
                    FirstName = atd.AccountProfile.first_name,
                    LastName = atd.AccountProfile.last_name,
                    Distance = atd.Distance.HasValue ? atd.Distance.Value : 0,
                    Latitude = atd.Latitude,
                    Longitude = atd.Longitude
                }).OrderBy(o => o.Distance).ToList()
            }).FirstOrDefault();
        }

        /// <summary>
        /// Returns tokens that are active and not expired, and in which this surveyor's detail row
        /// is active and not yet accepted (IsAccept false or null).
        /// </summary>
        public List<Guid> GetAssignTokenIDBySurveyorIDForWaitingAccept(string surveyorID)
        {
            Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
            Guid guidSurveyorID = Guid.Parse(surveyorID);
            var queryAssignToken = repoAssignToken.GetQuery().Where(t => t.AssignTokenDetails.Any(s => s.AccID == guidSurveyorID && (s.IsAccept == false || s.IsAccept == null) && (s.IsActive == true)) && t.ExpireDate >= DateTime.Now && t.IsActive == true);
            return queryAssignToken.Select(s => s.AssignTokenID).ToList();
        }

        /// <summary>
        /// Builds the list of tasks that the surveyor is currently being offered. The latitude and
        /// longitude arguments are not used; distances come from the values stored on the token
        /// details.
        /// </summary>
        public BaseResult<APIPolicyAutoAssignListResponse> GetTaskAutoAssignBySurveyorID(string surveyorID, string latitude, string longitude)
        {
            BaseResult<APIPolicyAutoAssignListResponse> baseResult = new BaseResult<APIPolicyAutoAssignListResponse>();
           
            baseResult.Result = new APIPolicyAutoAssignListResponse();
            baseResult.Result.Tasks = new List<APIPolicyInfoAutoAssign>();
            Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
            Master.TaskLogic taskLogic = new Master.TaskLogic(_context);

            // Waiting tokens for this surveyor; an empty list leads to an empty task list, not a
            // null result.
            var assignTokenIDs = GetAssignTokenIDBySurveyorIDForWaitingAccept(surveyorID);

            if (assignTokenIDs == null)
                return null;

            Guid guidSurveyorID = Guid.Parse(surveyorID);
            // Pairs each waiting token's task with this surveyor's own stored distance, so every
            // surveyor sees their own distance for the same task.
            var assignTokenTaskAndDistances = repoAssignToken.GetQuery().Where(t => assignTokenIDs.Contains(t.AssignTokenID)).Select(s => new AssignTokenTaskAndDistance()
            {
                TaskId = s.TaskID,
                Distance = s.AssignTokenDetails.Where(t => t.AccID == guidSurveyorID).FirstOrDefault().Distance
            }).ToList();
            var taskIds = repoAssignToken.GetQuery().Where(t => assignTokenIDs.Contains(t.AssignTokenID)).Select(s => s.TaskID).ToList();
            var tasks = taskLogic.GetTasksByIDs(taskIds);
           
            if (tasks != null)
            {
                for (int i = 0; i < tasks.Count; i++)
                {
                    var item = tasks[i];
                    // Passes no distance response, so the mapper sets Distance to "-". The next
                    // lines then replace it with the stored value.
                    var _transform = TransfromTaskToAPIPolicyInfo(ci, null, i, item, true, "");
                    var _taskMerge = assignTokenTaskAndDistances.Where(t => t.TaskId == item.taskId).FirstOrDefault();
                    // Uses fixed-point formatting under the current culture plus the unit suffix;
                    // a task without a stored distance shows "-".
                    _transform.Distance = (_taskMerge != null && _taskMerge.Distance.HasValue) ? (_taskMerge.Distance.Value.ToString("F")+" กม.") : "-";
                   baseResult.Result.Tasks.Add(_transform);
                }
            }
           
            return baseResult;
        }
        /// <summary>
        /// Maps a task entity to the payload used both in the surveyor list and in MQTT messages.
        /// Missing car info gives empty strings or nulls. createDate must have a value, or .Value
        /// throws. When a distance response is passed, entry i is read in metres and shown in
        /// kilometres to one decimal, so 12345 becomes 12.3.
        /// </summary>
        private static APIPolicyInfoAutoAssign TransfromTaskToAPIPolicyInfo(System.Globalization.CultureInfo ci, DistanceResponse result, int i, MideFen.DataAccess.Entity.Task item, bool IsAvailable, string surveyorName)
        {
            APIPolicyInfoAutoAssign aPIPolicyInfo = new APIPolicyInfoAutoAssign();

            aPIPolicyInfo.CarBrand = (item.CarInfo != null && item.CarInfo.carBrand != null ? new APICarBrand()
            {
                carBrandId = item.CarInfo.carBrand.carBrandId,
                carBrandName = item.CarInfo.carBrand.carBrandName
            } : null);
            aPIPolicyInfo.CarModel = (item.CarInfo != null && item.CarInfo.carModel != null ? new APICarModel()
            {
                carModelId = item.CarInfo.carModel.carModelId,
                carModelName = item.CarInfo.carModel.carModelName
            } : null);
            aPIPolicyInfo.CarRegis = (item.CarInfo != null ? item.CarInfo.carRegis : "");
            aPIPolicyInfo.CarRegisProvice = (item.CarInfo != null && item.CarInfo.carRegisProvince != null ? new APIProvince()
            {
                provinceCode = item.CarInfo.carRegisProvince.provinceCode,
                provinceName = item.CarInfo.carRegisProvince.provinceName
            } : null);
            aPIPolicyInfo.CarYear = (item.CarInfo != null ? Convert.ToString(item.CarInfo.carYear) : "");
            aPIPolicyInfo.CreateDate = item.createDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
            aPIPolicyInfo.InformerName = item.informerName;
            aPIPolicyInfo.InformerTel = item.informerTel;
            aPIPolicyInfo.TaskID = item.taskId;
            aPIPolicyInfo.TaskProcess = new APITaskProcess()
            {
                TaskProcessId = item.taskProcessId.ToString(),
                TaskProcessName = item.taskProcess.taskProcessName
            };
            aPIPolicyInfo.TaskType = new APITaskType()
            {
                TaskTypeId = item.taskTypeId,
                TaskTypeName = item.taskType.taskTypeName
            };
            aPIPolicyInfo.ScheduleLatitude = item.scheduleLatitude;
            aPIPolicyInfo.ScheduleLongitude = item.scheduleLongitude;
            // Sortable machine format, separate from the culture-formatted text fields below.
            aPIPolicyInfo.ScheduleDate = (item.scheduleDate.HasValue ? item.scheduleDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : null);
            aPIPolicyInfo.SchedulePlance = item.schedulePlance;
            aPIPolicyInfo.IsManual = false;
            aPIPolicyInfo.Distance = (result != null && result.Distances != null ? Math.Round(Convert.ToDouble(result.Distances[i].value) / 1000.0, 1) + " กม." : "-");
            // Formatted with the Thai culture, so the month abbreviation and year follow that
            // culture's calendar.
            aPIPolicyInfo.ScheduleDateText = (item.scheduleDate.HasValue ? item.scheduleDate.Value.ToString("dd MMM yy", ci) : null);
            aPIPolicyInfo.ScheduleTimeText = (item.scheduleDate.HasValue ? item.scheduleDate.Value.ToString("HH:mm", ci) + " น." : null);
            aPIPolicyInfo.ClaimAccidentDetail = (item.Na != null ? item.Na.naAccidentDetail : "");
            aPIPolicyInfo.PolicyInsurer = (item.CarInfo != null && item.CarInfo.policyInsurer != null ? new APIInsurer()
            {
                InsurerId = item.CarInfo.policyInsurer.InsID,
                InsurerNameEN = item.CarInfo.policyInsurer.InsName_en,
                InsurerNameTH = item.CarInfo.policyInsurer.InsName
            } : null);
            aPIPolicyInfo.ScheduleAmphurName= (item.ScheduleAmphur != null ? item.ScheduleAmphur.aumphurName.Trim() : "");
            aPIPolicyInfo.ScheduleProvinceName = (item.ScheduleProvince != null ? item.ScheduleProvince.provinceName.Trim() : "");
            // True for offers sent to candidates; false in status messages that report the task is
            // no longer available.
            aPIPolicyInfo.IsAvailable = new bool?(IsAvailable);
            aPIPolicyInfo.SurveyorName= surveyorName;
            aPIPolicyInfo.TaskAction = ((item.taskAction == null) ? null : new APITaskAction()
            {
                sort = item.taskAction.sort,
                taskActionId = item.taskAction.taskActionId,
                taskActionName = item.taskAction.taskActionName
            });
            return aPIPolicyInfo;
        }
        #region auto assign claim

        /// <summary>
        /// Starts a new offer round for a task. Any current offer is closed and announced first, a
        /// fresh token with one detail per surveyor is saved, and then the candidates are notified.
        /// </summary>
        public void AutoAssignClaim(string taskId, List<AssignTokenSurveyorDto> surveyors,int commentID, Authentication auth)
        {
            Master.TaskLogic taskLogic = new Master.TaskLogic();
            var taskData = taskLogic.GetTaskById(taskId);

            // Closes the previous active token so the new token becomes the active one for this
            // task. Its result is not checked, so a failure here does not stop the new token.
            ClearAssignTokenAndPublishMQTTByTaskID(taskId, auth);

            //add new assign token
            AssignToken assignToken = new AssignToken();
            assignToken.TaskID = taskId;
            assignToken.CommentID = commentID;
            assignToken.AssignTokenDetails = new List<AssignTokenDetail>();

            List<Guid> surveyorAccIDs = surveyors.Select(s => s.AccId).ToList();
            // An empty list still saves a token with no details, which no surveyor can see as
            // waiting.
            if (surveyors.Count > 0)
            {
                foreach (var surveyor in surveyors)
                {             
                        assignToken.AssignTokenDetails.Add(new AssignTokenDetail()
                        {
                            AccID = surveyor.AccId,
                            Distance = surveyor.Distance,
                            Latitude = surveyor.Latitude,
                            Longitude = surveyor.Longitude
                        });                
                }
            }
            // Sets the audit fields, the active flag and the expiry, then saves; notifications go
            // out only after this save has succeeded.
            AddAssignToken(assignToken, auth);
            

            NotificationPushAndMQTT(surveyors, taskData, surveyorAccIDs);
            
        }

        //filter 

        public List<AssignTokenSurveyorDto> FilterSurveyorDistance(List<AssignTokenSurveyorDto> surveyors,string lat,string lng)
        {
            string apiGoogleKey = Configurator.ApiGoogleKey;
            var distanceDatas = GetDistanceFromGoogleAPI(surveyors, apiGoogleKey, lat, lng);
           
            // A surveyor with no matching result gets 9999 km, so the filter below always drops
            // them.
            for (int i = 0; i < surveyors.Count; i++)
            {
                // Converts metres to kilometres rounded to one decimal: 18500 gives 18.5, which is
                // kept, and 21300 gives 21.3, which is dropped.
                surveyors[i].Distance = (distanceDatas != null && distanceDatas.Distances != null && i < distanceDatas.Distances.Count) ? Math.Round(Convert.ToDouble(distanceDatas.Distances[i].value) / 1000.0, 1) : 9999;
                surveyors[i].DistanceText = (distanceDatas != null && distanceDatas.Distances != null && i < distanceDatas.Distances.Count) ? Math.Round(Convert.ToDouble(distanceDatas.Distances[i].value) / 1000.0, 1) + " กม." : "-";
            }
            //get filter by max distance only,so surveyor break 20 kM
            surveyors = surveyors.Where(t => t.Distance <= _maxDistance).ToList();

            return surveyors;
        }
        #endregion
        //----------------PUSH+MQTT
        private void NotificationPushAndMQTT(List<AssignTokenSurveyorDto> surveyors, DataAccess.Entity.Task taskData, List<Guid> surveyorAccIDs)
        {
            var fcm = new Business.Utility.FCMNotification();
            fcm.PushAutoAssign(taskData, surveyorAccIDs);
            #region mqtt
            System.Threading.Tasks.Task.Run(() =>
            {
                Business.Utility.MQTTNotification mqtt = new Business.Utility.MQTTNotification();
                for (int i = 0; i < surveyors.Count; i++)
                {                  
                    // The task payload is the same for every candidate; only the distance text and
                    // the topic suffix differ.
                    var _transform = TransfromTaskToAPIPolicyInfo(ci, null, 0, taskData, true, "");
                    _transform.Distance = surveyors[i].DistanceText;
                    string _topicMQTT = _publicAutoAssignTopic + surveyors[i].AccId;
                    mqtt.PublishMessage(_topicMQTT, JsonConvert.SerializeObject(_transform));
                }
            });
            #endregion
        }

        //--------------------distance fromgoogleapi
        private static GoogleAPIDistanceVersion2.pRequestResult.DistanceResponse GetDistanceFromGoogleAPI(List<AssignTokenSurveyorDto> surveyors, string apiGoogleKey,string scheduleLat,string scheduleLng)
        {
            List<GoogleAPIDistanceVersion2.pRequestResult.LatLng> mapTemp = new List<GoogleAPIDistanceVersion2.pRequestResult.LatLng>();
            GoogleAPIDistanceVersion2.pRequestResult.DistanceResponse result = new GoogleAPIDistanceVersion2.pRequestResult.DistanceResponse();
            result.Distances = new List<GoogleAPIDistanceVersion2.pRequestResult.Distance>();
            int limitSurveyorForGetDistance = 15;
            for (int i = 0; i < surveyors.Count; i++)
            {
                var s = surveyors[i];
                mapTemp.Add(new GoogleAPIDistanceVersion2.pRequestResult.LatLng() { Lat = s.Latitude, Lng = s.Longitude });
                // Sends a request whenever the index is a multiple of 15. With 20 surveyors, the
                // first request covers index 0, the second covers 1 to 15, and the rest go in the
                // remainder request.
                if (i % limitSurveyorForGetDistance == 0)
                {
                   
                    var batchResult = GoogleAPIDistanceVersion2.GetDistance(new GoogleAPIDistanceVersion2.pRequest.DistanceRequest()
                    {
                        DestinationLatLng = mapTemp,
                        OriginLatLng = new GoogleAPIDistanceVersion2.pRequestResult.LatLng()
                        {
                            Lat = scheduleLat,
                            Lng = scheduleLng
                        }
                    }, apiGoogleKey, "us-en");
                    result.Distances.AddRange(batchResult.Distances);
                    //clear old data
                    mapTemp.Clear();
                }
            }
            // Sends whatever destinations are left after the last batch.
            if (mapTemp.Count > 0)
            {
                var remainderResult = GoogleAPIDistanceVersion2.GetDistance(new GoogleAPIDistanceVersion2.pRequest.DistanceRequest()
                {
                    DestinationLatLng = mapTemp,
                    OriginLatLng = new GoogleAPIDistanceVersion2.pRequestResult.LatLng()
                    {
                        Lat = scheduleLat,
                        Lng = scheduleLng
                    }
                }, apiGoogleKey, "us-en");
                result.Distances.AddRange(remainderResult.Distances);
                mapTemp.Clear();
            }
            //reinsert maptemp for take maptemp.usage to update record
            foreach (var s in surveyors)
            {
                mapTemp.Add(new GoogleAPIDistanceVersion2.pRequestResult.LatLng()
                {
                    Lat = s.Latitude,
                    Lng = s.Longitude
                });
            }
            return result;
        }

        /// <summary>
        /// add new assign token
        /// </summary>
        /// <param name="assignToken"></param>
        /// <param name="auth"></param>
        /// <returns></returns>
        public AssignToken AddAssignToken(AssignToken assignToken, Authentication auth)
        {
            var repo = new Repository<AssignToken>(_context);
            try
            {

                //add
                string requestBy = auth != null ? (auth.first_name + " " + auth.last_name) : "";
                assignToken.CreateDate = DateTime.Now;
                assignToken.CreateBy = requestBy;
                assignToken.UpdateDate = DateTime.Now;
                assignToken.UpdateBy = requestBy;
                // The offer window starts here, so a token saved at 10:00:00 expires at 10:00:25.
                assignToken.ExpireDate = DateTime.Now.AddSeconds(_expireTimeSecond);
                assignToken.IsActive = true;
                assignToken.CommentID = assignToken.CommentID;
                if (assignToken.AssignTokenDetails != null)
                {
                    foreach (var item in assignToken.AssignTokenDetails)
                    {
                        item.CreateDate = DateTime.Now;
                        item.CreateBy = requestBy;
                        item.UpdateDate = DateTime.Now;
                        item.UpdateBy = requestBy;
                        // Every detail starts active with IsAccept unset, which makes it count as
                        // waiting in GetAssignTokenIDBySurveyorIDForWaitingAccept.
                        item.IsActive = true;
                    }
                }
                repo.Add(assignToken);
                repo.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return assignToken;
        }
        /// <summary>
        /// deactivate the active assign token of the task
        /// and publish the task as available
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public BaseResult<bool> ClearAssignTokenAndPublishMQTTByTaskID(string taskId, Authentication auth)
        {
            var baseResult = new BaseResult<bool>();
            // The deactivation runs in a transaction, so a failure rolls back the token and its
            // details together.
            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
                    var assignTokenQuery = repoAssignToken.GetQuery().Where(t => t.TaskID == taskId && t.IsActive == true);
                    // Only the first active token is closed.
                    var assignTokenRow = assignTokenQuery.FirstOrDefault();

                    if (assignTokenRow == null)
                    {
                        return baseResult;
                    }

                    string requestBy = auth != null ? (auth.first_name + " " + auth.last_name) : "";
                    string acceptBy = "";
                    assignTokenRow.IsAccept = false;
                    assignTokenRow.IsActive = false;
                    assignTokenRow.UpdateBy = requestBy;
                    assignTokenRow.UpdateDate = DateTime.Now;
                    if (assignTokenRow.AssignTokenDetails != null)
                    {
                        foreach (var item in assignTokenRow.AssignTokenDetails)
                        {
                            item.IsAccept = false;
                            item.IsActive = false;
                            item.UpdateBy = requestBy;
                            item.UpdateDate = DateTime.Now;
                        }
                    }

                    var task = new Master.TaskLogic().GetTaskById(taskId);
                    // The message is built before the save with IsAvailable false and an empty
                    // surveyor name, so subscribers see the offer withdrawn without an acceptor.
                    var messageMQTTAutoAssignClaim = TransfromTaskToAPIPolicyInfo(ci, null, 0, task, false, acceptBy);
                  

                    repoAssignToken.SaveChanges();
                    // Publishes only after the commit, so a rollback never produces a status
                    // message.
                    transaction.Commit();
                    baseResult.Result = true;

                    #region send mqtt
                    MideFen.Business.Utility.MQTTNotification mqtt = new Business.Utility.MQTTNotification();
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        string _topicMQTT = _publicAutoAssignAcceptTopic + taskId;
                        mqtt.PublishMessage(_topicMQTT, JsonConvert.SerializeObject(messageMQTTAutoAssignClaim));
                    });
                    #endregion
                }
                catch (Exception ex)
                {
                    // Errors are returned in the result rather than thrown, which lets
                    // AutoAssignClaim continue.
                    transaction.Rollback();
                    baseResult.Result = false;
                    baseResult.Message = ex.Message;
                    baseResult.SystemErrorMessage = ex.Message;
                }

            }
            return baseResult;
        }

        /// <summary>
        /// update Accept is true when surveyor click accept task
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public BaseResult<bool> UpdateAcceptTaskTokenAndPublishMQTT(string taskId, string surveyorId)
        {
            var baseResult = new BaseResult<bool>();

            try
            {
                Repository<AssignToken> repoAssignToken = new Repository<AssignToken>(_context);
                var assignTokenQuery = repoAssignToken.GetQuery().Where(t => t.TaskID == taskId && t.IsActive == true);
                var assignTokenRow = assignTokenQuery.FirstOrDefault();

                if (assignTokenRow == null)
                {
                    return baseResult;
                }

                var accountProfile = new Master.AccountProfileLogic(_context).getAccountProfileById(surveyorId);

                if (accountProfile == null)
                {
                    return baseResult;
                }

                string acceptBy = accountProfile.first_name + " " + accountProfile.last_name;
                // The acceptor's account id and time are stored on the token, and the token
                // becomes inactive so it stops counting as waiting for every candidate.
                assignTokenRow.AcceptBy = accountProfile.acc_id;
                assignTokenRow.AcceptDate = DateTime.Now;
                assignTokenRow.IsAccept = true;
                assignTokenRow.IsActive = false;
                assignTokenRow.UpdateBy = acceptBy;
                assignTokenRow.UpdateDate = DateTime.Now;
                if (assignTokenRow.AssignTokenDetails != null)
                {
                    foreach (var item in assignTokenRow.AssignTokenDetails)
                    {
                        // Only the accepting surveyor's detail is marked accepted; all other
                        // candidates are marked not accepted.
                        if (item.AccID == accountProfile.acc_id)
                        {
                            item.IsAccept = true;
                        }
                        else
                        {
                            item.IsAccept = false;
                        }

                        // All details are closed, so the offer leaves every candidate's waiting
                        // list.
                        item.IsActive = false;
                        item.UpdateBy = "auto assign system";
                        item.UpdateDate = DateTime.Now;
                    }
                }

                var task = new MideFen.Business.Master.TaskLogic(_context).GetTaskById(taskId);
                // The status message carries the acceptor's name and IsAvailable false, and it is
                // built before the save.
                var messageMQTTAutoAssignClaim = TransfromTaskToAPIPolicyInfo(ci, null, 0, task, false, acceptBy);
                repoAssignToken.SaveChanges();
                baseResult.Result = true;

                #region send mqtt
                Business.Utility.MQTTNotification mqtt = new Business.Utility.MQTTNotification();
                // Publishes on the task's available topic in the background after the save; the
                // result does not reflect whether publishing succeeds.
                System.Threading.Tasks.Task.Run(() =>
                {
                    string _topicMQTT = _publicAutoAssignAcceptTopic + taskId;
                    mqtt.PublishMessage(_topicMQTT, JsonConvert.SerializeObject(messageMQTTAutoAssignClaim));
                });
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception is reported in the result, and tracked changes that were not saved
                // stay pending in the shared context.
                baseResult.Result = false;
                baseResult.Message = ex.Message;
                baseResult.SystemErrorMessage = ex.Message;
            }

            return baseResult;
        }
    }
}
