// Stand-in for the Google Maps web services MapGoogleAPI calls: Distance Matrix (great-circle distances) and reverse Geocoding (nearest place added by the test).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace MideFen.WebStandIns
{
    public class GoogleMapsStandIn : StandInServer
    {
        private class Place
        {
            public double Lat, Lng;
            public string Province, Amphur, District;
        }

        // on the host and port of setting gmap_url
        public static GoogleMapsStandIn Shared { get; } = new GoogleMapsStandIn();

        private readonly List<Place> _places = new List<Place>();

        public GoogleMapsStandIn() : this(PrefixFromSetting("gmap_url", "http://127.0.0.1:18081/")) { }

        public GoogleMapsStandIn(string prefix) : base(prefix) { }

        // A place the geocoder answers for the nearest point asked: province is administrative_area_level_1,
        // amphur administrative_area_level_2, district locality (the names as the master tables hold them).
        public void AddPlace(double lat, double lng, string province, string amphur, string district)
        {
            lock (_places) _places.Add(new Place { Lat = lat, Lng = lng, Province = province, Amphur = amphur, District = district });
        }

        public void ClearPlaces()
        {
            lock (_places) _places.Clear();
        }

        // great-circle distance in metres
        public static double Haversine(double lat1, double lng1, double lat2, double lng2)
        {
            const double R = 6371000;
            double dLat = (lat2 - lat1) * Math.PI / 180, dLng = (lng2 - lng1) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * R * Math.Asin(Math.Sqrt(a));
        }

        protected override void Handle(HttpListenerContext context, string body)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            if (path == "/maps/api/distancematrix/json")
                Reply(context, 200, DistanceMatrix(context.Request.QueryString["origins"], context.Request.QueryString["destinations"]));
            else if (path == "/maps/api/geocode/json")
                Reply(context, 200, Geocode(context.Request.QueryString["latlng"]));
            else
                Reply(context, 404, "{}");
        }

        private static bool TryParse(string latlng, out double lat, out double lng)
        {
            lat = lng = 0;
            string[] parts = (latlng ?? "").Split(',');
            return parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lng);
        }

        private static string DistanceMatrix(string origins, string destinations)
        {
            if (string.IsNullOrEmpty(origins) || string.IsNullOrEmpty(destinations))
                return JsonConvert.SerializeObject(new { status = "INVALID_REQUEST", rows = new object[0] });
            string[] from = origins.Split('|'), to = destinations.Split('|');
            var rows = from.Select(o => new
            {
                elements = to.Select(d =>
                {
                    double lat1, lng1, lat2, lng2;
                    // Each element carries only distance and status, with no duration as the
                    // Distance Matrix service gives. The stub reads no query parameters besides
                    // origins and destinations, so key, mode and units have no effect here.
                    if (!TryParse(o, out lat1, out lng1) || !TryParse(d, out lat2, out lng2))
                        return (object)new { status = "NOT_FOUND" };
                    int metres = (int)Math.Round(Haversine(lat1, lng1, lat2, lng2));
                    string text = metres < 1000 ? metres + " m" : (metres / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + " km";
                    return new { distance = new { text = text, value = metres }, status = "OK" };
                }).ToList()
            }).ToList();
            return JsonConvert.SerializeObject(new { destination_addresses = to, origin_addresses = from, rows = rows, status = "OK" });
        }

        private string Geocode(string latlng)
        {
            double lat, lng;
            if (!TryParse(latlng, out lat, out lng))
                return JsonConvert.SerializeObject(new { results = new object[0], status = "INVALID_REQUEST" });
            Place place;
            // The stub answers from the single nearest added place, however far away it is, where
            // the Geocoding service can return several results. With no place added, the answer is
            // ZERO_RESULTS.
            lock (_places) place = _places.OrderBy(p => Haversine(lat, lng, p.Lat, p.Lng)).FirstOrDefault();
            if (place == null)
                return JsonConvert.SerializeObject(new { results = new object[0], status = "ZERO_RESULTS" });
            var components = new List<object>();
            if (place.District != null) components.Add(new { long_name = place.District, short_name = place.District, types = new[] { "locality", "political" } });
            if (place.Amphur != null) components.Add(new { long_name = place.Amphur, short_name = place.Amphur, types = new[] { "administrative_area_level_2", "political" } });
            if (place.Province != null) components.Add(new { long_name = place.Province, short_name = place.Province, types = new[] { "administrative_area_level_1", "political" } });
            components.Add(new { long_name = "ประเทศไทย", short_name = "TH", types = new[] { "country", "political" } });
            // The result has no place_id and no geometry.location_type, both of which the
            // Geocoding service includes.
            var result = new
            {
                address_components = components,
                formatted_address = string.Join(" ", new[] { place.District, place.Amphur, place.Province }.Where(n => n != null)),
                geometry = new { location = new { lat = place.Lat, lng = place.Lng } },
                types = new[] { "political" }
            };
            return JsonConvert.SerializeObject(new { results = new[] { result }, status = "OK" });
        }
    }
}
