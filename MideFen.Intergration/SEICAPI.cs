// Client of the SEIC task service. Base address: setting telnefenAPI (Configurator.SEICAPI); every request
// carries the secret key in header "SecretKey". REST/JSON shape:
//   GET  {SEICAPI}/taskintegrate/tasks?{filters}    -> TaskAssignmentResponse { total_record, Tasks: [TaskAssignment] }
//   GET  {SEICAPI}/taskintegrate/tasks/{id}         -> TaskAssignment (404 when unknown)
//   POST {SEICAPI}/taskintegrate/tasks/{id}/status  <- { "taskId": local task id, "status": new status }, id = the SEIC task reference
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using MideFen.DataAccess.Object;
using MideFen.Intergration.APIResponse;
using Newtonsoft.Json;

namespace MideFen.Intergration
{
    public class SEICAPI
    {
        public TaskAssignmentResponse GetTaskAssigning(Dictionary<string, string> filters, string secretKey)
        {
            string query = filters == null ? "" : string.Join("&", filters.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value)));
            using (WebClient client = NewClient(secretKey))
            {
                return JsonConvert.DeserializeObject<TaskAssignmentResponse>(client.DownloadString(TasksURL + "?" + query));
            }
        }

        // null when the service does not know the task
        public TaskAssignment GetTaskAssigningByID(string telnefenTaskId, string secretKey)
        {
            using (WebClient client = NewClient(secretKey))
            {
                try
                {
                    return JsonConvert.DeserializeObject<TaskAssignment>(client.DownloadString(TasksURL + "/" + HttpUtility.UrlPathEncode(telnefenTaskId)));
                }
                catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
            }
        }

        public void UpdateTaskAssignmentStatus(string taskId, string telnefenTaskRef, string toStatus, string secretKey)
        {
            using (WebClient client = NewClient(secretKey))
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(TasksURL + "/" + HttpUtility.UrlPathEncode(telnefenTaskRef) + "/status", "POST",
                    JsonConvert.SerializeObject(new { taskId = taskId, status = toStatus }));
            }
        }

        private static string TasksURL
        {
            get { return Configurator.SEICAPI.TrimEnd('/') + "/taskintegrate/tasks"; }
        }

        private static WebClient NewClient(string secretKey)
        {
            WebClient client = new WebClient() { Encoding = Encoding.UTF8 };
            client.Headers["SecretKey"] = secretKey;
            return client;
        }
    }
}
