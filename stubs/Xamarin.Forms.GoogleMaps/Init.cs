// Stand-in for Xamarin.FormsGoogleMaps.Init and the Xamarin.Forms.GoogleMaps.Android namespace the Android head imports.
namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static void Init(object activity, object bundle)
        {
        }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    internal static class NamespaceMarker
    {
    }
}
