// Stand-in for Xamarin.Forms.GoogleMaps.Geocoder: addresses to positions through the Google Places service the device reaches (TURNUP_PLACES_BASE).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Looks up an address with HTTP calls to the Places autocomplete endpoint and then one details
    /// call per prediction; the library's Geocoder asks the platform's native geocoder instead.
    /// </summary>
    public class Geocoder
    {
        /// <summary>The positions of the places the address finds: Places autocomplete, then each prediction's details.</summary>
        public async Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
            var positions = new List<Position>();
            using (var client = new HttpClient())
            {
                var found = JObject.Parse(await client.GetStringAsync(PlacesBase() +
                    "maps/api/place/autocomplete/json?input=" + Uri.EscapeDataString(address ?? "")));
                foreach (var prediction in found["predictions"] ?? new JArray())
                {
                    var details = JObject.Parse(await client.GetStringAsync(PlacesBase() +
                        "maps/api/place/details/json?place_id=" + Uri.EscapeDataString((string)prediction["place_id"])));
                    var location = details["result"]?["geometry"]?["location"];
                    if (location != null)
                        positions.Add(new Position((double)location["lat"], (double)location["lng"]));
                }
            }
            return positions;
        }

        static string PlacesBase()
        {
            var value = Environment.GetEnvironmentVariable("TURNUP_PLACES_BASE");
            return string.IsNullOrEmpty(value) ? "https://maps.googleapis.com/" : value.TrimEnd('/') + "/";
        }
    }
}
