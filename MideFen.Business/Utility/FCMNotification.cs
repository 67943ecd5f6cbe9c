/*
 * Builds push notifications for tasks and announcements and posts them as JSON to the configured
 * Firebase Cloud Messaging endpoint in the legacy server-key HTTP format. Push(Task, EPushType)
 * looks up every device of the task's assigned account and fills one PushModel per device from the
 * stored task and its car data. It then hands that model either to PushNotification or to
 * Push(PushModel), which runs PushAndroid or PushIOS on a background task. PushAutoAssign gathers
 * the tokens of several accounts into one model that PushMultipleDevices sends, while
 * SendNotificationTopic addresses a topic and returns its outcome. The public Badge and
 * TotalAssign fields are shared state read into every payload, so they must be set before a push
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MideFen.DataAccess.Entity;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MideFen.DataAccess.Object;
using MideFen.Library;

namespace MideFen.Business.Utility
{
    public class FCMNotification
    {
        /// <summary>
        /// Carries everything a device payload needs; DeviceToken is used by the single-device
        /// sends and DeviceTokens by the multicast send.
        /// </summary>
        public class PushModel
        {
            public List<string> DeviceTokens { get; set; }
            public string DeviceToken { get; set; }
            public string AlertMessage { get; set; }
            public EPushType Type { get; set; }
            public string TaskId { get; set; }
            public string CarRegis { get; set; }
            public string CarRegisFront { get; set; }
            public string CarRegisBack { get; set; }
            public string CarBrandName { get; set; }
            public string Application { get; set; }
            public EDevice DeviceType { get; set; }
            public int TotalAssign { get; set; }
            public string TaskTypeId { get; set; }
            public int TaskActionId { get; set; }
            public string TaskActionName { get; set; }
            public string SchedulePlace { get; set; }
            public string CarModelName { get; set; }
            public string CarRegisProvinceName { get; set; }
        }

        /// <summary>
        /// Format templates for the alert body, each with placeholders {0}, {1} and {2}, filled
        /// with the job kind, the registration and the brand before sending.
        /// </summary>
        public class PushMessage
        {
            public const string AssignJob = "{0} ท่านได้รับมอบหมายงานเข้ามาใหม่: {1} {2}";
            public const string ApproveImage = "{0} งานของท่านได้รับการอนุมัติแล้ว: {1} {2}";
            public const string RejectImage = "{0} ท่านมีงานที่ต้องแก้ไข: {1} {2}";
            public const string CancelJob = "{0} ลูกค้าทะเบียนรถ {1} {2} ไม่สามารถให้ข้อมูลได้ ระบบเราจำเป็นต้องขอยกเลิกงาน";
            public const string ReAssignJob = "{0} เพื่อความรวดเร็วให้กับลูกค้าทะเบียนรถ {1} {2} เราจึงขอเปลี่ยนผู้ให้บริการลูกค้าท่านใหม่";
            public const string EditAppointment = "{0} ลูกค้าทะเบียนรถ {1} {2} มีการเปลี่ยนแปลงรายละเอียดงาน";
            public const string KeyFullReport = "{0} ได้รับรายงานแล้ว ผลอนุมัติจะแจ้งให้ทราบอีกครั้ง: {1} {2}";
            public const string NoteForSurveyor = "{0} คุณมี Note ใหม่จาก: {1} {2}";
            public const string AutoAssign = "{0} คุณมีงาน Auto Assign เข้ามาใหม่: {1} {2}";
        }

        #region Enum
        /// <summary>
        /// These numeric values are what the apps receive as tType, tSts or type, so changing one
        /// changes the code the clients see.
        /// </summary>
        public enum EPushType
        {
            AssignJob = 1001,
            ApproveImage = 1002,
            RejectImage = 1003,
            EditAppointment = 1004,
            ReAssignJob = 1005,
            CancelJob = 1006,
            KeyFullReport = 1007,
            News = 1008,
            NoteForSurveyor = 1009,
            AutoAssign = 1010,
            None = 1011
        }
        public enum EApplication
        {
            ClaimDiBike = 4,
            ClaimDiConsumer = 5
        }
        /// <summary>
        /// None marks an unrecognised device type text, and a model with None is not sent.
        /// </summary>
        public enum EDevice
        {
            Android = 0,
            IOS = 1,
            None = 2
        }
        #endregion
        /// <summary>
        /// Sound name used for iOS single-device and topic notifications when the FRS special case
        /// does not apply.
        /// </summary>
        const string Sound = "default";

        /// <summary>
        /// Sent as Authorization key= on every request, while SenderId goes in the Sender header.
        /// </summary>
        const string ApplicationID = "YOUR_FCM_SERVER_KEY";
        const string SenderId = "YOUR_FCM_SENDER_ID";
        const int StatusApproveImage = 1015;
        const int StatusRejectImage = 1006;

        /// <summary>
        /// One shared log4net logger named LogPushNotify records every send, failure and caught
        /// exception.
        /// </summary>
        static readonly log4net.ILog logger = log4net.LogManager.GetLogger("LogPushNotify");
        /// <summary>
        /// Copied into payloads; a value of 0 or less leaves badge out of the iOS and multicast
        /// notification blocks, while the Android data block always carries it.
        /// </summary>
        public int Badge = 0;
        /// <summary>
        /// Sent as total in every device payload and also copied into each PushModel and into
        /// PushNotification.
        /// </summary>
        public int TotalAssign = 0;

        public FCMNotification()
        {
        }

        /// <summary>
        /// Sends one notification per registered device of the task's assigned account, choosing
        /// the sender per device; TaskData supplies only the ids, and the rest is reloaded from
        /// storage.
        /// </summary>
        public void Push(DataAccess.Entity.Task TaskData, EPushType PushType)
        {
            Business.Master.AccountProfileLogic acclogic = new Business.Master.AccountProfileLogic();
            try
            {
                // assignAccId is converted to a string for the profile lookup, and each entry in
                // devices gets its own payload.
                List<Device> devices = acclogic.getAccountProfileById(TaskData.assignAccId.ToString()).devices;
                foreach (Device dv in devices)
                {
                    // The stored device type text decides which sender and payload shape is used
                    // further down.
                    EDevice DeviceType = GetEDevice(dv.deviceType);
                    PushModel PushData = new PushModel();
                    PushData.AlertMessage = GetMessageByStatusId(PushType);
                    PushData.Application = dv.appId;
                    PushData.DeviceToken = dv.token;
                    PushData.DeviceType = DeviceType;
                    PushData.TaskId = TaskData.taskId;
                    PushData.TaskTypeId = TaskData.taskTypeId;
                    // The task is reloaded on every loop pass, so car, action and schedule details
                    // come from the stored record, not from the TaskData argument.
                    DataAccess.Entity.Task storedTask = new Business.Master.TaskLogic().GetTaskById(TaskData.taskId);
                    if (storedTask != null && storedTask.CarInfo != null)
                    {
                        PushData.CarRegis = storedTask.CarInfo.carRegis;
                        PushData.CarRegisProvinceName = storedTask.CarInfo.carRegisProvince != null ? storedTask.CarInfo.carRegisProvince.provinceName : "";
                        PushData.CarBrandName = "";
                        PushData.CarModelName = "";
                        // A loaded carBrand object wins; only when it is absent is carBrandId
                        // looked up, and an unknown id leaves the name empty.
                        if (storedTask.CarInfo.carBrand != null)
                        {
                            PushData.CarBrandName = storedTask.CarInfo.carBrand.carBrandName;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(storedTask.CarInfo.carBrandId))
                            {
                                Business.Master.CarBrandLogic cblogic = new Business.Master.CarBrandLogic();
                                CarBrand cb = cblogic.GetCarBrandById(storedTask.CarInfo.carBrandId);
                                PushData.CarBrandName = cb != null ? cb.carBrandName : "";
                            }
                        }
                        // Same rule as the brand: a loaded carModel wins, otherwise carModelId is
                        // looked up, and a missing record gives an empty name.
                        if (storedTask.CarInfo.carModel != null)
                        {
                            PushData.CarModelName = storedTask.CarInfo.carModel.carModelName;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(storedTask.CarInfo.carModelId))
                            {
                                Business.Master.CarModelLogic carModelLogic = new Business.Master.CarModelLogic();
                                CarModel carModel = carModelLogic.GetCarModelById(storedTask.CarInfo.carModelId);
                                PushData.CarModelName = carModel != null ? carModel.carModelName : "";
                            }
                        }
                    }
                    PushData.Type = PushType;
                    PushData.TotalAssign = TotalAssign;
                    // Without a stored task, the action id falls back to 0, the action name to an
                    // empty string and SchedulePlace to null.
                    PushData.TaskActionId = storedTask != null ? storedTask.taskActionId : 0;
                    string TaskActionName = storedTask != null && storedTask.taskAction != null ? storedTask.taskAction.taskActionName : "";
                    PushData.TaskActionName = TaskActionName;
                    PushData.SchedulePlace = storedTask != null ? storedTask.schedulePlance : null;
                    // The other sender gets the same Badge and TotalAssign values, so both paths
                    // show the same counts.
                    PushNotification pushNotification = new PushNotification();
                    pushNotification.Badge = Badge;
                    pushNotification.TotalAssign = TotalAssign;
                    // The flags are compared as case-sensitive strings: only the exact text
                    // "false" routes Android or iOS devices to PushNotification. For example,
                    // IsADFireBase "False" does not match, so an Android device goes through
                    // Push(PushData), which also receives any device of type None.
                    if(Configurator.IsADFireBase == "false" && DeviceType == EDevice.Android)
                        pushNotification.Push(PushData);
                    else if (Configurator.IsIOSFireBase == "false" && DeviceType == EDevice.IOS)
                        pushNotification.Push(PushData);
                    else
                        Push(PushData);
                }
            }
            catch (Exception e)
            {
                // Rethrows with the original stack trace, so lookup failures reach the caller;
                // failures inside the background sends are only logged.
                throw;
            }
        }

        /// <summary>
        /// Dispatches on device type onto the thread pool and returns at once, so the caller never
        /// sees the send outcome; DeviceType None matches neither branch and nothing is sent or
        /// logged.
        /// </summary>
        public void Push(PushModel PushData) {
            if (PushData.DeviceType == EDevice.Android)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    PushAndroid(PushData);
                });
            }
            else if (PushData.DeviceType == EDevice.IOS)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    PushIOS(PushData);
                });
            }
        }

        /// <summary>
        /// Sends one AutoAssign message to all devices of the given accounts in a single multicast
        /// request; the template is fixed to AutoAssign whatever the caller intends.
        /// </summary>
        public void PushAutoAssign(DataAccess.Entity.Task TaskData, List<Guid> AccIDs)
        {
            Business.Master.AccountProfileLogic acclogic = new Business.Master.AccountProfileLogic();
            try
            {
                List<Device> devices = acclogic.GetDevicesByAccIDs(AccIDs);
                // A null device list sends nothing; an empty list still builds and posts a request
                // whose token list is empty.
                if (devices != null)
                {
                    PushModel model = new PushModel();
                    model.AlertMessage = GetMessageByStatusId(EPushType.AutoAssign);
                    model.DeviceTokens = new List<string>();
                    // Only tokens are kept and device types are not checked, so Android and iOS
                    // devices share one payload with both data and notification blocks.
                    model.DeviceTokens = devices.Select((s) => s.token).ToList<string>();
                    model.TaskId = TaskData.taskId;
                    model.TaskTypeId = TaskData.taskTypeId;
                    // Car and action details are loaded the same way as in Push, but only once for
                    // the whole group.
                    DataAccess.Entity.Task storedTask = new Business.Master.TaskLogic().GetTaskById(TaskData.taskId);
                    if (storedTask != null && storedTask.CarInfo != null)
                    {
                        model.CarRegis = storedTask.CarInfo.carRegis;
                        model.CarRegisProvinceName = storedTask.CarInfo.carRegisProvince != null ? storedTask.CarInfo.carRegisProvince.provinceName : "";
                        model.CarBrandName = "";
                        model.CarModelName = "";
                        if (storedTask.CarInfo.carBrand != null)
                        {
                            model.CarBrandName = storedTask.CarInfo.carBrand.carBrandName;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(storedTask.CarInfo.carBrandId))
                            {
                                Business.Master.CarBrandLogic cblogic = new Business.Master.CarBrandLogic();
                                CarBrand cb = cblogic.GetCarBrandById(storedTask.CarInfo.carBrandId);
                                model.CarBrandName = cb != null ? cb.carBrandName : "";
                            }
                        }
                        if (storedTask.CarInfo.carModel != null)
                        {
                            model.CarModelName = storedTask.CarInfo.carModel.carModelName;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(storedTask.CarInfo.carModelId))
                            {
                                Business.Master.CarModelLogic carModelLogic = new Business.Master.CarModelLogic();
                                CarModel carModel = carModelLogic.GetCarModelById(storedTask.CarInfo.carModelId);
                                model.CarModelName = carModel != null ? carModel.carModelName : "";
                            }
                        }
                    }
                    model.TotalAssign = TotalAssign;
                    model.TaskActionId = storedTask != null ? storedTask.taskActionId : 0;
                    string TaskActionName = storedTask != null && storedTask.taskAction != null ? storedTask.taskAction.taskActionName : "";
                    model.TaskActionName = TaskActionName;
                    model.SchedulePlace = storedTask != null ? storedTask.schedulePlance : null;
                    // Type is fixed to AutoAssign, and every recipient receives it as tType.
                    model.Type = FCMNotification.EPushType.AutoAssign;
                    // The post runs on a background task, so this method returns before FCM
                    // answers, and send errors are only logged.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        PushMultipleDevices(model);
                    });
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Posts one multicast request through registration_ids. Unlike the single-device methods,
        /// it logs the raw response body instead of parsing the success and failure counts, and it
        /// logs exceptions instead of throwing them.
        /// </summary>
        private void PushMultipleDevices(PushModel PushData)
        {
            try
            {
                // The endpoint comes from Configurator, so all senders in this class target the
                // same configured FCM URL.
                WebRequest tRequest = WebRequest.Create(Configurator.FireBaseFcmPush);
                tRequest.Method = "post";
                tRequest.ContentType = "application/json";

                // Fills the template: with TaskTypeId "INS", CarRegis "AB 1" and brand "X", {0}
                // becomes "(Inspection)", {1} "AB 1" and {2} "X"; any other task type puts
                // "(Claim)" in {0}.
                string message = string.Format(PushData.AlertMessage, PushData.TaskTypeId == "INS" ? "(Inspection)" : "(Claim)", PushData.CarRegis, PushData.CarBrandName);
                string szJSON = "";
                int TaskAction_AutoAssign = 1001; //Auto Assign

                object data = null;
                string sound = "auto_assign_sound.wav";
                string category = "";
                // The loud sound and the category apply only when the task type is FRS, the action
                // id equals 1001 and the push type is AssignJob; everything else keeps the default
                // sound and an empty click_action.
                if (PushData.TaskTypeId == "FRS" && PushData.TaskActionId == TaskAction_AutoAssign && PushData.Type == EPushType.AssignJob)
                {
                    sound = "loud_alarm.caf";
                    category = "AUTO_ASSIGN_CATEGORY";
                }
                // The two payloads differ only in the badge key: with Badge 0 or less it is left
                // out of the notification block instead of being sent as zero.
                if (Badge > 0)
                {
                    data = new
                    {
                        registration_ids = PushData.DeviceTokens,
                        data = new
                        {
                            tType = (int)PushData.Type,
                            id = PushData.TaskId,
                            total = TotalAssign,
                            jobtype = PushData.TaskTypeId,
                            message = message
                        },
                        notification = new
                        {
                            body = message,
                            sound = sound,
                            badge = Badge,
                            click_action = category
                        },
                        priority = "high"
                    };
                }
                else {
                    data = new
                    {
                        registration_ids = PushData.DeviceTokens,
                        data = new
                        {
                            tType = (int)PushData.Type,
                            id = PushData.TaskId,
                            total = TotalAssign,
                            jobtype = PushData.TaskTypeId,
                            message = message
                        },
                        notification = new
                        {
                            body = message,
                            sound = sound,
                            click_action = category
                        },
                        priority = "high"
                    };
                }
                // The payload is encoded as UTF-8, and ContentLength is the byte count, not the
                // character count; that matters because each Thai character in the templates takes
                // three bytes.
                szJSON = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                Byte[] byteArray = Encoding.UTF8.GetBytes(szJSON);
                // Legacy FCM authentication: the server key goes in Authorization as key=..., and
                // the sender id goes in a Sender header.
                tRequest.Headers.Add(string.Format("Authorization: key={0}", ApplicationID));
                tRequest.Headers.Add(string.Format("Sender: id={0}", SenderId));
                tRequest.ContentLength = byteArray.Length;
                tRequest.ContentType = "application/json";
                // The body must be fully written before GetResponse, which sends the request and
                // blocks until FCM answers; an HTTP error status comes back as a WebException,
                // caught below.
                using (Stream dataStream = tRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    using (WebResponse tResponse = tRequest.GetResponse())
                    {
                        using (Stream dataStreamResponse = tResponse.GetResponseStream())
                        {
                            using (StreamReader tReader = new StreamReader(dataStreamResponse))
                            {
                                String sResponseFromServer = tReader.ReadToEnd();
                                NotificationSent("AutoAssign", sResponseFromServer);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the method returns normally, so the
                // background task ends without a fault.
                logger.Error("Method Push : " + e.Message);
            }
        }

        /// <summary>
        /// Sends to one iOS token with a notification block, so the system shows the alert and
        /// plays the sound; the data block gives the app the push type code, task id, total and job
        /// type.
        /// </summary>
        private void PushIOS(PushModel PushData)
        {
            try
            {
                WebRequest tRequest = WebRequest.Create(Configurator.FireBaseFcmPush);
                tRequest.Method = "post";
                tRequest.ContentType = "application/json";

                string message = string.Format(PushData.AlertMessage, PushData.TaskTypeId == "INS" ? "(Inspection)" : "(Claim)", PushData.CarRegis, PushData.CarBrandName);
                string szJSON = "";
                int TaskAction_AutoAssign = 1001; //Auto Assign
                object data = null;
                // The default sound is the class constant; the FRS case switches to loud_alarm.caf
                // with ASSIGN_CATEGORY, whereas the multicast path uses AUTO_ASSIGN_CATEGORY.
                string sound = Sound;
                string category = "";
                if (PushData.TaskTypeId == "FRS" && PushData.TaskActionId == TaskAction_AutoAssign && PushData.Type == EPushType.AssignJob)
                {
                    sound = "loud_alarm.caf";
                    category = "ASSIGN_CATEGORY";
                }
                // The same badge rule as the multicast path applies: the badge key is present only
                // when Badge is above 0.
                if (Badge > 0)
                {
                    data = new
                    {
                        to = PushData.DeviceToken,
                        data = new
                        {
                            tType = (int)PushData.Type,
                            id = PushData.TaskId,
                            total = TotalAssign,
                            jobtype = PushData.TaskTypeId
                        },
                        notification = new
                        {
                            body = message,
                            sound = sound,
                            badge = Badge,
                            click_action = category
                        },
                        priority = "high"
                    };
                }
                else {
                    data = new
                    {
                        to = PushData.DeviceToken,
                        data = new
                        {
                            tType = (int)PushData.Type,
                            id = PushData.TaskId,
                            total = TotalAssign,
                            jobtype = PushData.TaskTypeId
                        },
                        notification = new
                        {
                            body = message,
                            sound = sound,
                            click_action = category
                        },
                        priority = "high"
                    };
                }

                szJSON =Newtonsoft.Json.JsonConvert.SerializeObject(data);
                Byte[] byteArray = Encoding.UTF8.GetBytes(szJSON);
                tRequest.Headers.Add(string.Format("Authorization: key={0}", ApplicationID));
                tRequest.Headers.Add(string.Format("Sender: id={0}", SenderId));
                tRequest.ContentLength = byteArray.Length;
                tRequest.ContentType = "application/json";
                using (Stream dataStream = tRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    using (WebResponse tResponse = tRequest.GetResponse())
                    {
                        using (Stream dataStreamResponse = tResponse.GetResponseStream())
                        {
                            using (StreamReader tReader = new StreamReader(dataStreamResponse))
                            {
                                String sResponseFromServer = tReader.ReadToEnd();
                                // The legacy response gives success and failure counts plus one
                                // result per target; with a single to token the counts are 0 or 1,
                                // so results[0] is this device's entry.
                                FCMResponse response = JsonConvert.DeserializeObject<FCMResponse>(sResponseFromServer);
                                if (response.success == 1)
                                {
                                    NotificationSent("IOS", response.results[0].message_id);
                                }
                                else if (response.failure == 1)
                                {
                                    // On failure, the full request JSON is logged next to the FCM
                                    // error text so that the rejected payload can be examined.
                                    NotificationFailed("IOS", szJSON, response.results[0].error);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Method Push : " + e.Message);
            }
        }

        /// <summary>
        /// Sends a data-only message with no notification block, so the Android app receives every
        /// field and has to build the visible notification itself; the text travels as body and the
        /// push type as tSts, not tType.
        /// </summary>
        private void PushAndroid(PushModel PushData)
        {
            try
            {
                WebRequest tRequest = WebRequest.Create(Configurator.FireBaseFcmPush);
                tRequest.Method = "post";
                tRequest.ContentType = "application/json";

                string message = string.Format(PushData.AlertMessage, PushData.TaskTypeId == "INS" ? "(Inspection)" : "(Claim)", PushData.CarRegis, PushData.CarBrandName);
                string szJSON = "";
                // Action id, action name and schedule place are filled only for FRS tasks; other
                // task types send 0 and empty strings.
                int taskActionId = 0;
                string taskActionName = "";
                string SchedulePlace = "";
                if (PushData.TaskTypeId == "FRS")
                {
                    taskActionId = PushData.TaskActionId;
                    taskActionName = PushData.TaskActionName;
                    SchedulePlace = PushData.SchedulePlace;
                }

                // carModel joins brand and model with a space that is always present; brand "A"
                // with model "B" gives "A B". Here badge is sent even when it is zero, unlike the
                // iOS notification block.
                var data = new
                {
                    to = PushData.DeviceToken,
                    data = new
                    {
                        body = message,
                        badge = Badge,
                        tSts = (int)PushData.Type,
                        id = PushData.TaskId,
                        total = TotalAssign,
                        jobtype = PushData.TaskTypeId,
                        actionId = taskActionId,
                        actionName = taskActionName.CheckStringNulltoString(""),
                        sPlace = SchedulePlace.CheckStringNulltoString(""),
                        carModel = PushData.CarBrandName.CheckStringNulltoString("") + " " + PushData.CarModelName.CheckStringNulltoString(""),
                        cRegis = PushData.CarRegis.CheckStringNulltoString(""),
                        cRegisProvince = PushData.CarRegisProvinceName.CheckStringNulltoString("")
                    },
                    priority = "high"
                };

                // After serializing, the header, length and response handling are the same as in
                // PushIOS, with ANDROID as the label in the log lines.
                szJSON = JsonConvert.SerializeObject(data);
                Byte[] byteArray = Encoding.UTF8.GetBytes(szJSON);
                tRequest.Headers.Add(string.Format("Authorization: key={0}", ApplicationID));
                tRequest.Headers.Add(string.Format("Sender: id={0}", SenderId));
                tRequest.ContentLength = byteArray.Length;
                tRequest.ContentType = "application/json";
                using (Stream dataStream = tRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    using (WebResponse tResponse = tRequest.GetResponse())
                    {
                        using (Stream dataStreamResponse = tResponse.GetResponseStream())
                        {
                            using (StreamReader tReader = new StreamReader(dataStreamResponse))
                            {
                                String sResponseFromServer = tReader.ReadToEnd();
                                FCMResponse response = JsonConvert.DeserializeObject<FCMResponse>(sResponseFromServer);
                                if (response.success == 1)
                                {
                                    NotificationSent("ANDROID", response.results[0].message_id);
                                }
                                else if (response.failure == 1)
                                {
                                    NotificationFailed("ANDROID", szJSON, response.results[0].error);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Method Push : " + e.Message);
            }
        }

        /// <summary>
        /// Maps a push type to its format template; News, None and any other value return an empty
        /// string, which formats to an empty message.
        /// </summary>
        private string GetMessageByStatusId(EPushType PushType)
        {
            switch (PushType)
            {
                case EPushType.AssignJob: return PushMessage.AssignJob;
                case EPushType.ApproveImage: return PushMessage.ApproveImage;
                case EPushType.RejectImage: return PushMessage.RejectImage;
                case EPushType.CancelJob: return PushMessage.CancelJob;
                case EPushType.EditAppointment: return PushMessage.EditAppointment;
                case EPushType.ReAssignJob: return PushMessage.ReAssignJob;
                case EPushType.KeyFullReport: return PushMessage.KeyFullReport;
                case EPushType.NoteForSurveyor: return PushMessage.NoteForSurveyor;
                case EPushType.AutoAssign: return PushMessage.AutoAssign;
                default: return "";
            }
        }

        /// <summary>
        /// Translates to the push type enum of PushNotification; NoteForSurveyor, AutoAssign, News,
        /// None and any other value all fall back to AssignJob.
        /// </summary>
        private PushNotification.EPushType GetGCMPushTypeByStatusId(EPushType PushType)
        {
            switch (PushType)
            {
                case EPushType.AssignJob: return PushNotification.EPushType.AssignJob;
                case EPushType.ApproveImage: return PushNotification.EPushType.ApproveImage;
                case EPushType.RejectImage: return PushNotification.EPushType.RejectImage;
                case EPushType.CancelJob: return PushNotification.EPushType.CancelJob;
                case EPushType.EditAppointment: return PushNotification.EPushType.EditAppointment;
                case EPushType.ReAssignJob: return PushNotification.EPushType.ReAssignJob;
                case EPushType.KeyFullReport: return PushNotification.EPushType.KeyFullReport;
                default: return PushNotification.EPushType.AssignJob;
            }
        }

        /// <summary>
        /// Matches the stored text without regard to case: "ios" or "IOS" give IOS, "ad" or "AD"
        /// give Android, and anything else such as "web" gives None, which Push(PushModel) skips.
        /// </summary>
        private EDevice GetEDevice(string DeviceType)
        {
            string iosDeviceType = "ios";
            string androidDeviceType = "ad";
            if (DeviceType.ToLower() == iosDeviceType)
                return EDevice.IOS;
            else if (DeviceType.ToLower() == androidDeviceType)
                return EDevice.Android;
            else
                return EDevice.None;
        }

        /// <summary>
        /// Sends an announcement to a topic synchronously and reports the outcome in an
        /// FCMPushNotification; unlike the device methods, it blocks until FCM answers.
        /// </summary>
        public FCMPushNotification SendNotificationTopic(Announcement an, EPushType type, string device, bool multiGroup = false)
        {
            FCMPushNotification opn = new FCMPushNotification();
            string szJSON = "";
            try
            {

                // Badge is set to 1 on the instance itself, so any later device push through this
                // same object also carries a badge of 1.
                Badge = 1;
                opn.Successful = true;
                opn.Error = null;
                string FCMUrl = Configurator.FireBaseFcmPush;
                WebRequest tRequest = WebRequest.Create(FCMUrl);
                tRequest.Method = "POST";
                tRequest.Headers.Add(string.Format("Authorization: key={0}", ApplicationID));
                tRequest.Headers.Add(string.Format("Sender: id={0}", SenderId));
                tRequest.ContentType = "application/json";

                var data = new object();
                string topic = an.Topic;
                int annId = an.Id;
                string message = an.ShortDesc;
                string title = an.Title;

                
                // With multiGroup, Topic is used unchanged as the to target; otherwise it is
                // prefixed, so Topic "news" becomes "/topics/news".
                if (multiGroup)
                {
                    // Only the exact lower-case text "ios" adds a notification block with title,
                    // sound and badge; any other device value, including "IOS", sends a data-only
                    // message.
                    if (device == "ios")
                    {
                        data = new
                        {
                            to = topic,
                            data = new
                            {
                                id = annId,
                                badge = Badge,
                                body = message,
                                type = (int)type,
                                title = title
                            },
                            priority = "high",
                            notification = new {
                                title = title,
                                sound = Sound,
                                badge = Badge,
                                body = message
                            }
                        };
                    }
                    else
                    {
                        data = new
                        {
                            to = topic,
                            data = new
                            {
                                id = annId,
                                badge = Badge,
                                body = message,
                                type = (int)type,
                                title = title
                            },
                            priority = "high"
                        };
                    }
                }
                else {
                    if (device == "ios")
                    {
                        data = new
                        {
                            to = "/topics/" + topic,
                            data = new
                            {
                                id = annId,
                                badge = Badge,
                                body = message,
                                type = (int)type,
                                title = title
                            },
                            priority = "high",
                            notification = new
                            {
                                body = message,
                                title = title,
                                sound = Sound,
                                badge = Badge
                            }
                        };
                    }
                    else
                    {
                        data = new
                        {
                            to = "/topics/" + topic,
                            data = new
                            {
                                id = annId,
                                badge = Badge,
                                body = message,
                                type = (int)type,
                                title = title
                            },
                            priority = "high"
                        };
                    }
                }

                // This method serializes with JavaScriptSerializer, while the device methods use
                // Newtonsoft; both write the anonymous objects' property names as declared.
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                szJSON = serializer.Serialize(data);
                Byte[] byteArray = Encoding.UTF8.GetBytes(szJSON);
                tRequest.ContentLength = byteArray.Length;
                using (Stream dataStream = tRequest.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    using (WebResponse tResponse = tRequest.GetResponse())
                    {
                        using (Stream dataStreamResponse = tResponse.GetResponseStream())
                        {
                            using (StreamReader tReader = new StreamReader(dataStreamResponse))
                            {
                                String sResponseFromServer = tReader.ReadToEnd();
                                // A topic send answers with a top-level message_id, so the body is
                                // first read as an FCMResult, and a non-empty id is logged as
                                // sent.
                                FCMResult result = JsonConvert.DeserializeObject<FCMResult>(sResponseFromServer);
                                if (!string.IsNullOrEmpty(result.message_id))
                                {
                                    NotificationSent("Topics", result.message_id);
                                }

                                // The same body is read again as an FCMResponse to detect a
                                // failure count of 1 and log the first error next to the sent
                                // JSON.
                                FCMResponse response = JsonConvert.DeserializeObject<FCMResponse>(sResponseFromServer);
                                if (response.failure == 1)
                                {
                                    NotificationFailed("Topics", szJSON, response.results[0].error);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Successful turns false only here; if FCM answers but reports an error, the
                // returned object still says Successful and has no Error.
                logger.Error("Method Push : " + e.Message);
                opn.Successful = false;
                opn.Response = null;
                opn.Error = e;
            }
            return opn;
        }

        /// <summary>
        /// Both log helpers are static and use the shared logger; sender is a label such as IOS,
        /// ANDROID, AutoAssign or Topics.
        /// </summary>
        private static void NotificationSent(string sender, string notification)
        {
            logger.Info("Sent: " + sender + " -> " + notification);
        }

        /// <summary>
        /// Failure lines put the FCM error text before the request JSON that produced it.
        /// </summary>
        private static void NotificationFailed(string sender, string notification, string notificationFailureException)
        {
            logger.Error("Failure: " + sender + " -> " + notificationFailureException + " -> " + notification);
        }
    }

    /// <summary>
    /// Shape of the legacy FCM send response, filled by Newtonsoft from the JSON keys of the same
    /// names; results holds one FCMResult per target.
    /// </summary>
    public class FCMResponse
    {
        public long multicast_id { get; set; }
        public int success { get; set; }
        public int failure { get; set; }
        public int canonical_ids { get; set; }
        public List<FCMResult> results { get; set; }
    }

    /// <summary>
    /// Outcome for one target, with message_id on success and error text on failure;
    /// SendNotificationTopic also uses it alone to read a topic response.
    /// </summary>
    public class FCMResult
    {
        public string error { get; set; }
        public string message_id { get; set; }
    }

    /// <summary>
    /// Result returned by SendNotificationTopic; Successful and Error are set there, while Response
    /// is set only to null on failure and Id is not set.
    /// </summary>
    public class FCMPushNotification
    {
        public FCMPushNotification() { }
        public bool Successful { get; set; }
        public string Response { get; set; }
        public Exception Error { get; set; }
        public string Id { get; set; }
    }
    
}
