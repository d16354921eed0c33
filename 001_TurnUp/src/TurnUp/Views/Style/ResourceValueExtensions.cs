using Xamarin.Forms;

namespace TurnUp.Views
{
    internal static class ResourceValueExtensions
    {
        /// <summary>
        /// Font resources are OnPlatform&lt;string&gt; objects; code that casts a looked-up resource to string needs the
        /// value for the running platform, which XAML gets through the implicit conversion.
        /// </summary>
        internal static object PlatformValue(this object value)
        {
            return value is OnPlatform<string> onPlatform ? (string)onPlatform : value;
        }
    }
}
