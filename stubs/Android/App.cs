// Stand-in for Android.App: the application and activity classes with their lifecycle, their attributes, notifications and dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidStandIn;
using DeviceStandIn;

namespace Android.App
{
    /// <summary>
    /// This stub takes no properties, unlike Xamarin.Android's attribute, which sets Label, Icon,
    /// Theme and others.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>The app's process-wide object: created first, told of every activity's lifecycle.</summary>
    public class Application : ContextWrapper
    {
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        /// <summary>The application's context.</summary>
        public static global::Android.Content.Context Context { get; internal set; }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            if (Context is Application application)
                foreach (var callback in application.callbacks.ToList()) call(callback);
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    /// <summary>A screen of the app; the launcher drives its lifecycle as Android does.</summary>
    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }
        /// <summary>
        /// SetTheme does nothing in this stub; on Android it sets the activity's theme.
        /// </summary>
        public virtual void SetTheme(int resId) { }

        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Application.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnRestart() { }
        protected virtual void OnResume() => Application.Dispatch(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Application.Dispatch(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application.Dispatch(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application.Dispatch(c => c.OnActivityDestroyed(this));
        protected virtual void OnNewIntent(Intent intent) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        /// <summary>Permissions the manifest asks for are granted (install-time grants on this API level).</summary>
        public Permission CheckSelfPermission(string permission)
            => AndroidLauncher.Manifest.Permissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>
        /// No prompt is shown in this stub: each result is the manifest check, posted to the main
        /// loop for OnRequestPermissionsResult. Android asks the user about dangerous permissions.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(CheckSelfPermission).ToArray();
            MainLoop.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification
    {
        public string ChannelId, Title, Text;
        public int SmallIcon, Priority;
        public bool AutoCancel;
        public PendingIntent ContentIntent;
    }

    /// <summary>The status bar's notifications: posted ones show on the device screen; the newest can be opened.</summary>
    public class NotificationManager
    {
        /// <summary>The device's notification service: its channels and shown notifications outlive an app's process, as on Android.</summary>
        internal static NotificationManager Instance { get; } = new NotificationManager();

        public static NotificationManager FromContext(global::Android.Content.Context context) => Instance;

        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly List<KeyValuePair<int, Notification>> active = new List<KeyValuePair<int, Notification>>();

        /// <summary>
        /// In this stub a channel whose id already exists is replaced outright; Android keeps the
        /// existing channel and updates only its name and description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) => channels[channel.Id] = channel;

        public void Notify(int id, Notification notification)
        {
            // From API 26 on, a notification without a created channel is not shown.
            if ((int)Build.VERSION.SdkInt >= 26 && (notification.ChannelId == null || !channels.ContainsKey(notification.ChannelId)))
            {
                Console.Error.WriteLine("NotificationService: no channel found for notification " + id);
                return;
            }
            Cancel(id);
            active.Add(new KeyValuePair<int, Notification>(id, notification));
            Screen.Notification(notification.Title, notification.Text);
        }

        public void Cancel(int id) => active.RemoveAll(entry => entry.Key == id);

        /// <summary>The user taps the newest notification: its content intent is sent.</summary>
        internal void OpenNewest()
        {
            if (active.Count == 0) throw new InvalidOperationException("no notification to open");
            var entry = active[active.Count - 1];
            if (entry.Value.AutoCancel) active.Remove(entry);
            entry.Value.ContentIntent?.Send();
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, Immutable = 0x4000000, UpdateCurrent = 0x8000000 }

    /// <summary>An intent to be sent later on the app's behalf.</summary>
    public class PendingIntent
    {
        readonly Intent intent;

        PendingIntent(Intent intent) { this.intent = intent; }

        /// <summary>
        /// This stub ignores requestCode and flags, and each call gives a separate PendingIntent.
        /// Android returns the existing one for an equal intent and request code, and with
        /// UpdateCurrent it replaces that one's extras.
        /// </summary>
        public static PendingIntent GetActivity(global::Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        public void Send() => AndroidLauncher.StartActivity(intent);
    }

    public class Dialog
    {
        /// <summary>
        /// Show and Dismiss do nothing in this stub; on Android they put the dialog on screen and
        /// take it down.
        /// </summary>
        public virtual void Show() { }
        public virtual void Dismiss() { }
    }

    public class AlertDialog : Dialog
    {
        protected readonly Dictionary<int, EventHandler<DialogClickEventArgs>> handlers = new Dictionary<int, EventHandler<DialogClickEventArgs>>();

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            handlers[whichButton] = handler;
        }

        /// <summary>The user presses one of the dialog's buttons; the dialog closes.</summary>
        public virtual void Press(int whichButton)
        {
            if (handlers.TryGetValue(whichButton, out var handler)) handler?.Invoke(this, new DialogClickEventArgs(whichButton));
            Dismiss();
        }
    }

    /// <summary>The date dialog: its own OK reports the date through the date-set callback unless a button handler replaced it.</summary>
    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(global::Android.Content.Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
        {
            this.callBack = callBack;
            DatePicker = new global::Android.Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public global::Android.Widget.DatePicker DatePicker { get; }

        public override void Press(int whichButton)
        {
            if (!handlers.ContainsKey(whichButton) && whichButton == (int)DialogButtonType.Positive)
                callBack?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            base.Press(whichButton);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}
