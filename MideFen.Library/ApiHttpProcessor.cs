using System.Net;
using System.Net.Http;

namespace MideFen.Library
{
    public class ApiResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public string ResponseContent { get; set; }
    }

    /// <summary>
    /// Small HTTP client. Urls are taken as given when the base url is empty, otherwise appended
    /// to it as a path.
    /// </summary>
    public class ApiHttpProcessor
    {
        private static readonly HttpClient _client = new HttpClient();
        private readonly string _baseUrl;

        public ApiHttpProcessor(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        /// <summary>
        /// Any status is returned with its body; only a failed connection throws.
        /// </summary>
        public ApiResponse ExecuteGET(string url)
        {
            string fullUrl = string.IsNullOrEmpty(_baseUrl) ? url : ApiUrlHelper.AppendUrlAsPath(_baseUrl, url);
            using (HttpResponseMessage response = _client.GetAsync(fullUrl).Result)
            {
                return new ApiResponse
                {
                    StatusCode = response.StatusCode,
                    ResponseContent = response.Content.ReadAsStringAsync().Result
                };
            }
        }
    }

    public static class ApiUrlHelper
    {
        /// <summary>
        /// Joins with exactly one "/": ("http://h/api/", "/x") gives "http://h/api/x".
        /// </summary>
        public static string AppendUrlAsPath(string baseUrl, string path)
        {
            return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
        }
    }
}
