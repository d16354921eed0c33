namespace TurnUp.Helpers
{
    /// <summary>
    /// Request and image settings: APIKey names an extra request header (none when empty), the
    /// image URLs prefix category and promotion image file names, and GoogleMapsApiKey is sent
    /// with every Places call.
    /// </summary>
    public static class GlobalSetting
    {
        public static string APIKey => "";

        public static string ImageURL => Settings.BaseEndPoint + "images/";

        public static string DashboardImageURL => Settings.BaseEndPoint + "images/";

        public static string GoogleMapsApiKey => "YOUR_GOOGLE_MAPS_API_KEY";
    }
}
