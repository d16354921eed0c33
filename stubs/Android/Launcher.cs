// Stand-in for Android's app launch: reads the app's manifest, creates its Application, starts its launcher activity and delivers intents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using DeviceStandIn;

namespace AndroidStandIn
{
    /// <summary>What the head's AndroidManifest.xml says: package, version and the permissions it asks for.</summary>
    public sealed class Manifest
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public string Package = "";
        public string VersionName = "1.0";
        public List<string> Permissions = new List<string>();

        /// <summary>Reads the manifest the head embeds as the resource "AndroidManifest.xml".</summary>
        public static Manifest Load(Assembly head)
        {
            var manifest = new Manifest();
            using (var stream = head.GetManifestResourceStream("AndroidManifest.xml"))
            {
                if (stream == null) return manifest;
                var root = XDocument.Load(stream).Root;
                manifest.Package = (string)root.Attribute("package") ?? "";
                manifest.VersionName = (string)root.Attribute(android + "versionName") ?? manifest.VersionName;
                manifest.Permissions = root.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name")).Where(n => n != null).ToList();
            }
            return manifest;
        }
    }

    public static class AndroidLauncher
    {
        static readonly List<Activity> activities = new List<Activity>();

        public static Manifest Manifest { get; private set; } = new Manifest();

        /// <summary>The head's Resource class (ids by kind), for Resources.GetIdentifier.</summary>
        public static Type ResourceClass { get; private set; }

        /// <summary>Starts the app as tapping its icon does: a fresh process, its [Application] class created and OnCreate, then the launcher activity created, started and resumed.</summary>
        public static Activity Launch(Assembly head)
        {
            MainLoop.Restart();
            activities.Clear();
            Manifest = Manifest.Load(head);
            Screen.AppVersion = Manifest.VersionName;
            var types = head.GetTypes();
            ResourceClass = types.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
            Screen.Commands["open-notification"] = _ => NotificationManager.Instance.OpenNewest();
            Screen.Commands["resume"] = _ => Resume();

            var applicationType = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute)) && typeof(Application).IsAssignableFrom(t));
            var application = applicationType == null ? new Application()
                : (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Application.Context = application;
            application.OnCreate();

            var launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("the manifest has no launcher activity (MainLauncher = true)");
            var intent = new Intent(Intent.ActionMain);
            intent.Component = launcher;
            return StartActivity(intent);
        }

        /// <summary>Launches the head's app and runs the device on standard input and output until quit; then the activity stops.</summary>
        public static void Run(Assembly head)
        {
            Launch(head);
            Screen.Run(Console.In, Console.Out);
            foreach (var activity in Enumerable.Reverse(activities).ToList())
            {
                activity.PerformPause();
                activity.PerformStop();
            }
        }

        /// <summary>The user leaves the app (home) and comes back to it: the activity in front is paused and stopped, then restarted, started and resumed.</summary>
        static void Resume()
        {
            var top = activities.LastOrDefault() ?? throw new InvalidOperationException("the app has no activity");
            top.PerformPause();
            top.PerformStop();
            top.PerformRestart();
            top.PerformStart();
            top.PerformResume();
        }

        /// <summary>Delivers an intent: a single-top activity already in front gets it through OnNewIntent, otherwise a new activity starts.</summary>
        internal static Activity StartActivity(Intent intent)
        {
            var top = activities.LastOrDefault();
            var singleTop = intent.Component?.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop
                || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            if (top != null && top.GetType() == intent.Component && singleTop)
            {
                top.PerformPause();
                top.PerformNewIntent(intent);
                top.PerformResume();
                return top;
            }
            top?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activities.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            top?.PerformStop();
            return activity;
        }
    }
}
