// Stand-in for Microsoft.AppCenter (AppCenter, Analytics, Crashes): the calls are written to the device log (standard error).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The app secret is ignored in this stub, unlike App Center, whose Start uses it to
        /// connect the SDK to the app's account on the service.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Log.Write("AppCenter.Start " + string.Join(", ", services.Select(s => s.Name)));
        }
    }

    static class Log
    {
        public static void Write(string line) => Console.Error.WriteLine("[appcenter] " + line.Replace('\n', ' ').Replace('\r', ' '));

        // Like App Center, a property value is kept to its first 125 characters.
        public static string Text(IDictionary<string, string> properties) =>
            properties == null ? "" : " " + string.Join(" ", properties.Select(p => p.Key + "=" + Cut(p.Value)));

        static string Cut(string value) => value != null && value.Length > 125 ? value.Substring(0, 125) : value;
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Log.Write("event " + name + Log.Text(properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Log.Write("error " + exception.GetType().Name + ": " + exception.Message + Log.Text(properties));
        }
    }
}
