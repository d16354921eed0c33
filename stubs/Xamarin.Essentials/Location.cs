// Stand-in for Xamarin.Essentials Connectivity, Geolocation and Geocoding: the device's network, its set location and the nearest known town.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    /// <summary>
    /// NetworkAccess is fixed here whatever the network, where the library reports the device's
    /// current access.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>The device's network reaches the app's servers (TURNUP_API_BASE, TURNUP_PLACES_BASE).</summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The device's location (TURNUP_LOCATION, else Ghent).</summary>
        public static Task<Location> GetLocationAsync() => Task.FromResult(new Location(Screen.Latitude, Screen.Longitude));
    }

    public class Placemark
    {
        public string CountryName { get; set; }
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
    }

    public static class Geocoding
    {
        // A few towns of the app's three countries (+32, +31, +33): name, province/region, country, position.
        static readonly (string Locality, string AdminArea, string CountryName, double Latitude, double Longitude)[] towns =
        {
            ("Gent", "Oost-Vlaanderen", "Belgium", 51.0543, 3.7174),
            ("Brussel", "Brussel", "Belgium", 50.8467, 4.3525),
            ("Antwerpen", "Antwerpen", "Belgium", 51.2194, 4.4025),
            ("Brugge", "West-Vlaanderen", "Belgium", 51.2093, 3.2247),
            ("Leuven", "Vlaams-Brabant", "Belgium", 50.8798, 4.7005),
            ("Liège", "Liège", "Belgium", 50.6326, 5.5797),
            ("Amsterdam", "Noord-Holland", "Netherlands", 52.3728, 4.8936),
            ("Rotterdam", "Zuid-Holland", "Netherlands", 51.9225, 4.4792),
            ("Paris", "Île-de-France", "France", 48.8566, 2.3522),
            ("Lille", "Hauts-de-France", "France", 50.6292, 3.0573),
        };

        /// <summary>One placemark: the town nearest to the position.</summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            // Picks the nearest of the fixed towns however far away the position is, so every
            // position gets one placemark. The library asks the platform's geocoder, which may
            // give several or none.
            var town = towns.OrderBy(t => Distance(latitude, longitude, t.Latitude, t.Longitude)).First();
            IEnumerable<Placemark> placemarks = new[]
            {
                new Placemark
                {
                    // Only country, region and town are filled, and the street fields stay null,
                    // where a geocoder result may fill them.
                    CountryName = town.CountryName,
                    AdminArea = town.AdminArea,
                    Locality = town.Locality,
                }
            };
            return Task.FromResult(placemarks);
        }

        // Great-circle distance in km.
        static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) +
                    Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lon2 - lon1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }
    }
}
