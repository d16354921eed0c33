// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res, Android.OS and Android.Runtime: contexts, intents, bundles, resources, build info.
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidStandIn;

namespace Android.Content
{
    /// <summary>A context: the app's or an activity's access to system services and resources.</summary>
    public abstract class Context
    {
        Res.Resources resources;
        public virtual Res.Resources Resources => resources ?? (resources = new Res.Resources());
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        ClearTop = 0x4000000,
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    /// <summary>An intent: the activity class it starts, its action and its extras.</summary>
    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";

        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Type Component { get; set; }
        public ActivityFlags Flags { get; private set; }
        public OS.Bundle Extras { get; } = new OS.Bundle();

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, int value) { Extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, string value) { Extras.PutString(name, value); return this; }
        public bool HasExtra(string name) => Extras.ContainsKey(name);
        public int GetIntExtra(string name, int defaultValue) => Extras.Get(name) is int value ? value : defaultValue;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
    public class Configuration
    {
        public Java.Util.Locale Locale { get; set; }
        public void SetLocale(Java.Util.Locale locale) => Locale = locale;
    }

    public class Resources
    {
        public Configuration Configuration { get; } = new Configuration { Locale = Java.Util.Locale.Default };

        /// <summary>The id of a named resource of the app (its Resource class), or 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (defPackage != AndroidLauncher.Manifest.Package || AndroidLauncher.ResourceClass == null) return 0;
            var kind = AndroidLauncher.ResourceClass.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, defType, StringComparison.OrdinalIgnoreCase));
            var field = kind?.GetField(name);
            return field == null ? 0 : (int)field.GetValue(null);
        }
    }
}

namespace Android.OS
{
    /// <summary>A bundle of named values.</summary>
    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutInt(string key, int value) => values[key] = value;
        public void PutString(string key, string value) => values[key] = value;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;
    }

    public enum BuildVersionCodes { O = 26, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33 }

    public static class Build
    {
        /// <summary>The device is an Android 12L phone (API 32): notification channels, no run-time notification permission.</summary>
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.SV2;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>The resource ids are the constants compiled into the app's Resource class; nothing is left to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}
