// Stand-in for the push services: FCM legacy send (setting _fireBaseFCMPush, FCMNotification) and the push web service (setting pushWSUrl, PushNotification); records every request.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MideFen.WebStandIns
{
    public class PushStandIn : StandInServer
    {
        public class RecordedRequest
        {
            public string Method { get; set; }
            public string Path { get; set; }
            public Dictionary<string, string> Headers { get; set; }
            public string Body { get; set; }
        }

        // on the host and port of setting pushWSUrl (the same as _fireBaseFCMPush's in the tests' settings)
        public static PushStandIn Shared { get; } = new PushStandIn();

        private readonly List<RecordedRequest> _requests = new List<RecordedRequest>();
        private long _nextMessageId = 1;

        public PushStandIn() : this(PrefixFromSetting("pushWSUrl", "http://127.0.0.1:18082/")) { }

        public PushStandIn(string prefix) : base(prefix) { }

        // path the FCM send is answered on; other paths (the push web service) get {"success":true}
        public string FcmPath { get; set; } = PathOf("_fireBaseFCMPush", "/fcm/send");

        private static string PathOf(string key, string fallback)
        {
            string url = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(url) ? fallback : new Uri(url).AbsolutePath;
        }

        // a copy of the requests received so far, oldest first
        public List<RecordedRequest> Requests
        {
            get { lock (_requests) return _requests.ToList(); }
        }

        public void Clear()
        {
            lock (_requests) _requests.Clear();
        }

        // The sends run on background tasks: waits until at least count requests are recorded (or the timeout passes) and returns them.
        public List<RecordedRequest> WaitForRequests(int count, TimeSpan timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                List<RecordedRequest> requests = Requests;
                if (requests.Count >= count || watch.Elapsed > timeout) return requests;
                Thread.Sleep(20);
            }
        }

        protected override void Handle(HttpListenerContext context, string body)
        {
            HttpListenerRequest request = context.Request;
            lock (_requests)
            {
                _requests.Add(new RecordedRequest
                {
                    Method = request.HttpMethod,
                    Path = request.Url.AbsolutePath,
                    Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase),
                    Body = body
                });
            }
            if (request.Url.AbsolutePath != FcmPath)
            {
                Reply(context, 200, "{\"success\":true}");
                return;
            }
            JObject json = JObject.Parse(body);
            string to = (string)json["to"];
            if (to != null && to.StartsWith("/topics/"))
            {
                // a topic send answers with one message_id
                Reply(context, 200, JsonConvert.SerializeObject(new { message_id = Interlocked.Increment(ref _nextMessageId) }));
                return;
            }
            int targets = json["registration_ids"] is JArray ids ? ids.Count : 1;
            Reply(context, 200, JsonConvert.SerializeObject(new
            {
                multicast_id = Interlocked.Increment(ref _nextMessageId),
                success = targets,
                failure = 0,
                canonical_ids = 0,
                results = Enumerable.Range(0, targets).Select(_ => new { message_id = "0:" + Interlocked.Increment(ref _nextMessageId) }).ToList()
            }));
        }
    }
}
