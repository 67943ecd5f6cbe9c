/*
 * Records login and access events as LoginLog rows, each stamped with the current time, the
 * caller's IP address and the browser type from the current HTTP request. saveLogAccess gets the
 * IP from GetIp and the browser from GetBrowser before it opens a transaction, so it needs an
 * active HttpContext. When the insert fails, the transaction is rolled back and the exception is
 * rethrown to the caller instead of being returned in the result.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using log4net;
using System;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Configuration;

namespace MideFen.Business.Master
{
    public class LoginLogLogic
    {
        private MyContext _context = null;
        public LoginLogLogic() 
        {
            _context = new MyContext();
        }

        public LoginLogLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Result is set to true only after the row is saved and the transaction commits. Errors
        /// reach the caller as exceptions.
        /// </summary>
        public BaseResult<bool> saveLogAccess(string acc_id, string acc_type, string acc_status)
        {
            BaseResult<bool> result = new BaseResult<bool>();

            LoginLog log = new LoginLog();
            // Read before the transaction starts. Both helpers depend on HttpContext.Current.
            string ip = GetIp();
            System.Web.HttpBrowserCapabilities bc = GetBrowser();
            string browser = bc.Type;

            // The transaction wraps the insert, so a failed SaveChanges is rolled back before the
            // exception leaves this method.
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {

                try
                {
                    Repository<LoginLog> repos = new Repository<LoginLog>(_context);

                    var nonPositiveIdLogs = repos.GetQuery().Where(t => t.id <= 0);
                    var nonPositiveIdLogList = nonPositiveIdLogs.ToList();
                    if (nonPositiveIdLogList.Count >= 0) 
                    {
                        log.LogDate = DateTime.Now;
                        // acc_id must not be null here, because ToString is called on it.
                        log.user_id = acc_id.ToString();
                    log.ip_address = ip;
                    log.web_browser = browser;
                    log.access_type = acc_type;
                    log.access_status = acc_status;

                        repos.Add(log);
                        repos.SaveChanges();
                    }
                   
                    result.Result = true;

                    dbContextTransaction.Commit();
                }
                catch (Exception ex)
                {
                    dbContextTransaction.Rollback();

                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// Prefers the HTTP_X_FORWARDED_FOR server variable, taken as one whole string, and falls
        /// back to the request's UserHostAddress. If neither has a value, the result is an empty
        /// string.
        /// </summary>
        public string GetIp()
        {
            HttpContext context = System.Web.HttpContext.Current;
            string ipAddress = string.Empty;
            if (context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
                ipAddress = context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
            else if (!string.IsNullOrWhiteSpace(context.Request.UserHostAddress))
                ipAddress = context.Request.UserHostAddress;

            // Maps the IPv6 loopback to its IPv4 form, so local requests are logged as 127.0.0.1.
            if (ipAddress == "::1")
            {
                ipAddress = "127.0.0.1";
            }

            return ipAddress;
        }

        public static string GetUserAgent()
        {
            return System.Web.HttpContext.Current.Request.UserAgent;
        }

        /// <summary>
        /// Builds browser capabilities from the user agent alone. The agent string goes under the
        /// empty key of a case-insensitive table, which BrowserCapabilitiesFactory matches against,
        /// and both configure calls receive an empty header collection.
        /// </summary>
        public static HttpBrowserCapabilities GetBrowser()
        {
            HttpBrowserCapabilities bc = new HttpBrowserCapabilities();
            System.Collections.Hashtable values = new System.Collections.Hashtable(180, StringComparer.OrdinalIgnoreCase);
            values[String.Empty] = GetUserAgent();
            bc.Capabilities = values;
            System.Web.Configuration.BrowserCapabilitiesFactory capabilitiesFactory = new System.Web.Configuration.BrowserCapabilitiesFactory();
            System.Collections.Specialized.NameValueCollection headers = new System.Collections.Specialized.NameValueCollection();
            capabilitiesFactory.ConfigureBrowserCapabilities(headers, bc);
            capabilitiesFactory.ConfigureCustomCapabilities(headers, bc);

            return bc;
        }
        private static readonly ILog logger = LogManager.GetLogger(typeof(LoginLogLogic));
    }
}
