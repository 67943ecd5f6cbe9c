// Client of the Google Maps web services (Distance Matrix and reverse Geocoding); base address from setting gmap_url, key from apiGoogleKey.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using MideFen.DataAccess.Object;
using Newtonsoft.Json.Linq;

namespace MideFen.Intergration
{
    /// <summary>
    /// Its methods are static; each public lookup makes exactly one blocking HTTP GET, and nothing
    /// is cached between calls.
    /// </summary>
    public class MapGoogleAPI
    {
        /// <summary>
        /// Coordinates stay strings and go into URLs exactly as written, joined as "lat,lng"; no
        /// parsing or range check happens here.
        /// </summary>
        public class LatLng
        {
            public string Lat { get; set; }
            public string Lng { get; set; }
        }

        public class DistanceRequest
        {
            public LatLng OriginLatLng { get; set; }
            public List<LatLng> DestinationLatLng { get; set; }
        }

        public class Distance
        {
            public int value { get; set; }   // metres
            public string text { get; set; }
            /// <summary>
            /// Per-element status from the service, which can differ from the response-level status
            /// that GetDistance checks.
            /// </summary>
            public string status { get; set; }
        }

        public class DistanceResponse
        {
            // null when the service gives no distances; otherwise one per destination, in request order
            public List<Distance> Distances { get; set; }
            /// <summary>
            /// Formatted address of the first destination only, set only when the response status
            /// is OK.
            /// </summary>
            public string DestinationAddress { get; set; }
            public string RequestURL { get; set; }
            /// <summary>
            /// Filled on failure too: it holds the raw JSON body, or the WebException message when
            /// the request failed.
            /// </summary>
            public string ResponseText { get; set; }
        }

        public class AmphurRequest
        {
            public string Lat { get; set; }
            public string Lng { get; set; }
        }

        public class AmphurResponse
        {
            public string AmphurName { get; set; }
            public string DistrictName { get; set; }
        }

        public class ProvinceRequest
        {
            public string Lat { get; set; }
            public string Lng { get; set; }
        }

        public class ProvinceResponse
        {
            public string ProvinceName { get; set; }
        }

        // Same distance matrix call with its own request/result types, used by the auto assign.
        public class GoogleAPIDistanceVersion2
        {
            public class pRequest
            {
                public class DistanceRequest
                {
                    public pRequestResult.LatLng OriginLatLng { get; set; }
                    public List<pRequestResult.LatLng> DestinationLatLng { get; set; }
                }
            }

            public class pRequestResult
            {
                public class LatLng
                {
                    public string Lat { get; set; }
                    public string Lng { get; set; }
                }

                public class Distance
                {
                    public int value { get; set; }
                }

                public class DistanceResponse
                {
                    public List<Distance> Distances { get; set; }
                }
            }

            /// <summary>
            /// Converts the request into the outer types, calls the outer GetDistance and copies
            /// back only value, so text and status are dropped and a destination without a route
            /// shows only as 0.
            /// </summary>
            public static pRequestResult.DistanceResponse GetDistance(pRequest.DistanceRequest request, string apiKey, string language)
            {
                DistanceResponse response = MapGoogleAPI.GetDistance(new DistanceRequest()
                {
                    OriginLatLng = new LatLng() { Lat = request.OriginLatLng.Lat, Lng = request.OriginLatLng.Lng },
                    DestinationLatLng = request.DestinationLatLng.Select(d => new LatLng() { Lat = d.Lat, Lng = d.Lng }).ToList()
                }, apiKey, language);
                return new pRequestResult.DistanceResponse()
                {
                    Distances = response.Distances == null ? null : response.Distances.Select(d => new pRequestResult.Distance() { value = d.value }).ToList()
                };
            }
        }

        // apiKey "" means the configured key
        public static DistanceResponse GetDistance(DistanceRequest request, string apiKey, string language)
        {
            DistanceResponse response = new DistanceResponse();
            // One origin and all destinations go in one request: origin 13.7,100.5 with
            // destinations 13.8,100.6 and 13.9,100.7 sends destinations "13.8,100.6|13.9,100.7",
            // each part URL-encoded.
            response.RequestURL = BaseURL + "/maps/api/distancematrix/json?origins=" + HttpUtility.UrlEncode(request.OriginLatLng.Lat + "," + request.OriginLatLng.Lng)
                + "&destinations=" + HttpUtility.UrlEncode(string.Join("|", request.DestinationLatLng.Select(d => d.Lat + "," + d.Lng)))
                + "&key=" + HttpUtility.UrlEncode(string.IsNullOrEmpty(apiKey) ? Configurator.ApiGoogleKey : apiKey)
                + "&language=" + HttpUtility.UrlEncode(language);
            // Only a WebException, such as a failed connection or an HTTP error status, ends the
            // call early; a body that is not JSON still throws from JObject.Parse below.
            try
            {
                response.ResponseText = Get(response.RequestURL);
            }
            catch (WebException ex)
            {
                // no distance data: Distances stays null, the error text goes to the log
                response.ResponseText = ex.Message;
                return response;
            }

            JObject json = JObject.Parse(response.ResponseText);
            // Any other status, such as REQUEST_DENIED, leaves Distances and DestinationAddress
            // null while ResponseText keeps the body.
            if ((string)json["status"] == "OK")
            {
                response.DestinationAddress = (string)json["destination_addresses"][0];
                // an element without a route (e.g. status ZERO_RESULTS) has no distance and keeps 0
                response.Distances = json["rows"][0]["elements"].Select(e => new Distance()
                {
                    status = (string)e["status"],
                    text = (string)e["distance"]?["text"],
                    value = (int?)e["distance"]?["value"] ?? 0
                }).ToList();
            }
            return response;
        }

        public static ProvinceResponse GetProvince(ProvinceRequest request)
        {
            JObject json = Geocode(request.Lat, request.Lng);
            // administrative_area_level_1 is the province-level component in Google's address
            // types; the name is null when no result has one.
            return new ProvinceResponse() { ProvinceName = FindName(json, "administrative_area_level_1") };
        }

        // Bangkok gives its khet as sublocality_level_1 and its khwaeng as sublocality_level_2;
        // elsewhere the amphoe is administrative_area_level_2 and the tambon a locality.
        public static AmphurResponse GetAmphur(AmphurRequest request)
        {
            JObject json = Geocode(request.Lat, request.Lng);
            return new AmphurResponse()
            {
                AmphurName = FindName(json, "sublocality_level_1", "administrative_area_level_2"),
                DistrictName = FindName(json, "sublocality_level_2", "locality")
            };
        }

        public static AmphurResponse GetAmphurByAdministrativeAreaLevel2(AmphurRequest request)
        {
            JObject json = Geocode(request.Lat, request.Lng);
            return new AmphurResponse()
            {
                AmphurName = FindName(json, "administrative_area_level_2"),
                DistrictName = FindName(json, "sublocality_level_2", "locality")
            };
        }

        // gmap_url is the base address (e.g. https://maps.googleapis.com); Configurator.GmapURL
        // appends "&language=th" to it, which is cut off here.
        private static string BaseURL
        {
            get
            {
                string url = Configurator.GmapURL;
                return url.Substring(0, url.Length - "&language=th".Length).TrimEnd('/');
            }
        }

        // Thai names, as the province and amphur tables hold them
        private static JObject Geocode(string lat, string lng)
        {
            // Always uses the configured key, unlike GetDistance, and any WebException or parse
            // error reaches the caller.
            return JObject.Parse(Get(BaseURL + "/maps/api/geocode/json?latlng=" + HttpUtility.UrlEncode(lat + "," + lng)
                + "&key=" + HttpUtility.UrlEncode(Configurator.ApiGoogleKey) + "&language=th"));
        }

        // long_name of the first address component of the first type found; results come most precise first
        private static string FindName(JObject json, params string[] types)
        {
            // Types are the outer loop, so the order of types outranks result precision: a later
            // type is tried only after every result lacks the earlier one.
            foreach (string type in types)
            {
                foreach (JToken result in json["results"])
                {
                    JToken component = result["address_components"].FirstOrDefault(c => c["types"].Any(t => (string)t == type));
                    if (component != null)
                    {
                        return (string)component["long_name"];
                    }
                }
            }
            // Also the answer for an empty results list, as when the service finds nothing at the
            // point.
            return null;
        }

        private static string Get(string url)
        {
            // UTF-8 decoding keeps Thai names intact; DownloadString throws WebException on
            // connection failures and non-success HTTP statuses.
            using (WebClient client = new WebClient() { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url);
            }
        }
    }
}
