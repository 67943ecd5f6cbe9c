// Stand-in web server base (for the Google Maps, push and SEIC stand-ins): an HttpListener on 127.0.0.1 serving requests on a background thread.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MideFen.WebStandIns
{
    public abstract class StandInServer
    {
        private readonly object _gate = new object();
        private HttpListener _listener;

        // prefix like "http://127.0.0.1:18081/"
        public string Prefix { get; }

        protected StandInServer(string prefix)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
        }

        // "scheme://host:port/" of the URL in the given appSettings key, or the fallback when the key is missing
        protected static string PrefixFromSetting(string key, string fallback)
        {
            string url = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(url) ? fallback : new Uri(url).GetLeftPart(UriPartial.Authority) + "/";
        }

        // Idempotent: a second call on a started server does nothing.
        public void Start()
        {
            lock (_gate)
            {
                if (_listener != null) return;
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(Prefix);
                listener.Start();
                _listener = listener;
                new Thread(() => Serve(listener)) { IsBackground = true, Name = GetType().Name }.Start();
            }
        }

        public void Stop()
        {
            lock (_gate)
            {
                if (_listener == null) return;
                _listener.Close();
                _listener = null;
            }
        }

        private void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }   // closed by Stop()
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Handle(context, body);
            }
            catch (Exception ex)
            {
                try { Reply(context, 500, ex.Message); } catch (Exception) { }
            }
        }

        // Answers one request; body is the request body read as UTF-8.
        protected abstract void Handle(HttpListenerContext context, string body);

        protected static void Reply(HttpListenerContext context, int status, string json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
