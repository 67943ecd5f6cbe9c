// Stand-in for the SEIC task service SEICAPI and the full report's transfer check call (setting telnefenAPI): tasks kept in memory, status updates recorded, header SecretKey checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MideFen.DataAccess.Object;
using MideFen.Intergration.APIResponse;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MideFen.WebStandIns
{
    public class SEICStandIn : StandInServer
    {
        public class StatusUpdate
        {
            public string TaskRef { get; set; }   // the SEIC task id in the address
            public string TaskId { get; set; }    // the local task id in the body
            public string Status { get; set; }
        }

        // on the host and port of setting telnefenAPI
        public static SEICStandIn Shared { get; } = new SEICStandIn();

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, DateParseHandling = DateParseHandling.None };
        private readonly List<string> _tasks = new List<string>();   // the tasks as JSON, in the order added
        private readonly List<StatusUpdate> _updates = new List<StatusUpdate>();

        public SEICStandIn() : this(PrefixFromSetting("telnefenAPI", "http://127.0.0.1:18083/")) { }

        public SEICStandIn(string prefix) : base(prefix) { }

        // Serves the task (kept as JSON, so later changes to the object are not seen); its taskId is its id on the service.
        public void AddTask(TaskAssignment task)
        {
            lock (_tasks) _tasks.Add(JsonConvert.SerializeObject(task, JsonSettings));
        }

        public void ClearTasks()
        {
            lock (_tasks) _tasks.Clear();
        }

        // a copy of the status updates received so far, oldest first
        public List<StatusUpdate> StatusUpdates
        {
            get { lock (_updates) return _updates.ToList(); }
        }

        public void ClearStatusUpdates()
        {
            lock (_updates) _updates.Clear();
        }

        private List<JObject> Tasks()
        {
            lock (_tasks) return _tasks.Select(t => JsonConvert.DeserializeObject<JObject>(t, JsonSettings)).ToList();
        }

        protected override void Handle(HttpListenerContext context, string body)
        {
            string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            // taskintegrate/checktaskfortransfer/{id}, sent without the key: a BaseResult<bool>, true when the task is held
            if (parts.Length == 3 && parts[0] == "taskintegrate" && parts[1] == "checktaskfortransfer" && context.Request.HttpMethod == "GET")
            {
                bool held = Tasks().Any(t => (string)t["taskId"] == parts[2]);
                Reply(context, 200, JsonConvert.SerializeObject(new BaseResult<bool> { Result = held }));
                return;
            }
            if (context.Request.Headers["SecretKey"] != Configurator.TELNEFENSecretKey)
            {
                Reply(context, 401, "{\"message\":\"invalid secret key\"}");
                return;
            }
            // taskintegrate/tasks[/{id}[/status]]
            if (parts.Length < 2 || parts[0] != "taskintegrate" || parts[1] != "tasks" || parts.Length > 4 || (parts.Length == 4 && parts[3] != "status"))
            {
                Reply(context, 404, "{}");
                return;
            }
            string method = context.Request.HttpMethod;
            if (parts.Length == 2 && method == "GET")
            {
                // filters: equality on the task's plain fields of the same name; other keys are ignored
                var query = context.Request.QueryString;
                List<JObject> tasks = Tasks().Where(t => query.AllKeys.Where(k => k != null).All(k =>
                {
                    JProperty field = t.Property(k, StringComparison.OrdinalIgnoreCase);
                    return field == null || !(field.Value is JValue) || string.Equals(ValueText(field.Value), query[k], StringComparison.OrdinalIgnoreCase);
                })).ToList();
                Reply(context, 200, new JObject { ["total_record"] = tasks.Count, ["Tasks"] = new JArray(tasks) }.ToString(Formatting.None));
                return;
            }
            JObject task = Tasks().FirstOrDefault(t => (string)t["taskId"] == parts[2]);
            if (parts.Length == 3 && method == "GET")
            {
                Reply(context, task == null ? 404 : 200, task == null ? "{}" : task.ToString(Formatting.None));
            }
            else if (parts.Length == 4 && method == "POST")
            {
                if (task == null)
                {
                    Reply(context, 404, "{}");
                    return;
                }
                JObject update = JObject.Parse(body);
                lock (_updates) _updates.Add(new StatusUpdate { TaskRef = parts[2], TaskId = (string)update["taskId"], Status = (string)update["status"] });
                Reply(context, 200, "{\"success\":true}");
            }
            else
            {
                Reply(context, 405, "{}");
            }
        }

        // a field's value as a query string would give it (dates as written in the JSON)
        private static string ValueText(JToken value)
        {
            object v = ((JValue)value).Value;
            return v == null ? "" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
