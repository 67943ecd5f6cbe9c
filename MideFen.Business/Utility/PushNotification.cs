using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using MideFen.DataAccess.Object;

namespace MideFen.Business.Utility
{
    /// <summary>
    /// Legacy (non-Firebase) push: posts the notification as JSON to the push service at
    /// Configurator.PushWSUrl, which delivers it to the device.
    /// </summary>
    public class PushNotification
    {
        /// <summary>
        /// Same numbers as FCMNotification.EPushType, so the apps read one tType on both routes.
        /// </summary>
        public enum EPushType
        {
            AssignJob = 1001,
            ApproveImage = 1002,
            RejectImage = 1003,
            EditAppointment = 1004,
            ReAssignJob = 1005,
            CancelJob = 1006,
            KeyFullReport = 1007
        }

        static readonly log4net.ILog logger = log4net.LogManager.GetLogger("LogPushNotify");
        public int Badge { get; set; }
        public int TotalAssign { get; set; }

        /// <summary>
        /// Sends one notice to data.DeviceToken. Failures are logged, not thrown.
        /// </summary>
        public void Push(FCMNotification.PushModel data)
        {
            string szJSON = "";
            try
            {
                // Same slots as the FCM path: {0} task kind, {1} registration, {2} brand name.
                string message = string.Format(data.AlertMessage, data.TaskTypeId == "INS" ? "(Inspection)" : "(Claim)", data.CarRegis, data.CarBrandName);
                szJSON = JsonConvert.SerializeObject(new
                {
                    token = data.DeviceToken,
                    device = data.DeviceType == FCMNotification.EDevice.IOS ? "ios" : "android",
                    production = Configurator.IsPushProduction,
                    application = data.Application,
                    message = message,
                    badge = Badge,
                    tType = (int)data.Type,
                    id = data.TaskId,
                    total = TotalAssign,
                    jobtype = data.TaskTypeId
                });
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string response = client.UploadString(Configurator.PushWSUrl, "POST", szJSON);
                    logger.Info("Sent: " + data.DeviceType + " -> " + response);
                }
            }
            catch (Exception e)
            {
                logger.Error("Failure: " + data.DeviceType + " -> " + e.Message + " -> " + szJSON);
            }
        }
    }
}
