using System;

namespace TurnUp
{
    /// <summary>
    /// Where the app's backend and Google Places are: the environment's TURNUP_API_BASE and
    /// TURNUP_PLACES_BASE, else the production hosts. Every service URL starts with
    /// BaseEndPoint + ApiEndpoint.
    /// </summary>
    public static class Settings
    {
        public static string BaseEndPoint => Base("TURNUP_API_BASE", "https://api.bookingapp.example/");

        public static string ApiEndpoint => "api/";

        public static string GooglePlacesEndPoint => Base("TURNUP_PLACES_BASE", "https://maps.googleapis.com/");

        static string Base(string variable, string production)
        {
            var value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? production : value.TrimEnd('/') + "/";
        }
    }
}
