// Stand-in for Xamarin.FormsGoogleMaps.Init and the Xamarin.Forms.GoogleMaps.Android namespace the Android head imports.
namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        /// <summary>The activity and saved state the head initialised the maps with.</summary>
        internal static object Activity { get; private set; }
        internal static object Bundle { get; private set; }

        public static void Init(object activity, object bundle)
        {
            Activity = activity;
            Bundle = bundle;
        }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    internal static class NamespaceMarker
    {
    }
}
