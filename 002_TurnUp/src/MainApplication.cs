/*
 * Sets up application-wide state for the Android process: activity tracking, Firebase push
 * notification channels and a handler for incoming push messages. The class registers itself for
 * activity lifecycle callbacks, so the current-activity plugin is updated whenever an activity is
 * created, started or resumed. Each received push is turned into a local notification through
 * NotificationService. One notification key also sends a Reload_Slots message to the shared app.
 */
using System;

using Android.App;
using Android.Runtime;
using Plugin.CurrentActivity;
using Plugin.FirebasePushNotification;
using System.Linq;
using TurnUp.Droid.Notifications;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace TurnUp
{
    [MetaData("com.google.android.maps.v2.API_KEY", Value = "YOUR_GOOGLE_MAPS_API_KEY")]
    [Application]
    public class MainApplication : Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }
        public override void OnCreate()
        {
            base.OnCreate();
            CrossCurrentActivity.Current.Init(this);
            // Registers this object for the lifecycle callbacks below; OnTerminate removes the
            // registration.
            RegisterActivityLifecycleCallbacks(this);

            // Notification channels exist only from API 26, so the channel defaults are set only
            // on those versions.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O) //Android 26 required notification channel
            {
                //Set the default notification channel for your app when running Android Oreo
                FirebasePushNotificationManager.DefaultNotificationChannelId = "TurnUpAndroid";

                //Change the default notification channel name of your app
                FirebasePushNotificationManager.DefaultNotificationChannelName = "General";

                //Change the default notification channel importance of your app when showing a notification
                FirebasePushNotificationManager.DefaultNotificationChannelImportance = NotificationImportance.Max;
            }

            FirebasePushNotificationManager.Initialize(this, false, true, true);

            //Handle notification when app is closed here
            CrossFirebasePushNotification.Current.OnNotificationReceived += NotificationReceived;
        }

        private void NotificationReceived(object source, FirebasePushNotificationDataEventArgs e)
        {
            try
            {
                // When a key is missing, FirstOrDefault on the pairs yields a default pair with a
                // null Value, so an absent title, body or id becomes an empty string.
                var body = e.Data.Where(x => x.Key == "body").FirstOrDefault();
                var title = e.Data.Where(x => x.Key == "title").FirstOrDefault();
                string strTitle = title.Value == null ? "" : (string)title.Value;
                string strBody = body.Value == null ? "" : (string)body.Value;

                KeyValuePair<string, object> companyIdEntry = e.Data.Where(item => item.Key == "companyId").FirstOrDefault();
                KeyValuePair<string, object> categoryIdEntry = e.Data.Where(item => item.Key == "categoryId").FirstOrDefault();

                // The casts throw if a value is not a string; the catch below reports this through
                // App Center instead of letting it escape the handler.
                string companyId = companyIdEntry.Value == null ? "" : (string)companyIdEntry.Value;
                string categoryId = categoryIdEntry.Value == null ? "" : (string)categoryIdEntry.Value;

                // Without a NotificationService instance, the handler returns before both the
                // local notification and the Reload_Slots check.
                if (TurnUp.Droid.Notifications.NotificationService.Instance == null)
                    return;

                TurnUp.Droid.Notifications.NotificationService.Instance.SendNotification(strTitle, strBody, companyId, categoryId);

                foreach (var data in e.Data)
                {
                    // Only the value open_last_minute_slot_created_customer triggers Reload_Slots,
                    // which is sent with this application object as the sender.
                    if (data.Key == "Notification_Key")
                    {
                        var name = (string)data.Value;
                        if (name == "open_last_minute_slot_created_customer")
                            Xamarin.Forms.MessagingCenter.Send<object>(this, "Reload_Slots");
                    }
                }
            }
            catch (Exception ex)
            {
                // The report carries the exception message plus the device name, model and OS
                // version as properties.
                var key_values = new Dictionary<string, string>();
                key_values.Add("Message", ex.Message);
                key_values.Add("Device info", DeviceInfo.Name + " " + DeviceInfo.Model + " " + DeviceInfo.VersionString);
                Crashes.TrackError(ex, key_values);
            }
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }
        /// <summary>
        /// Created, started and resumed activities become the plugin's current activity; the other
        /// callbacks leave it unchanged.
        /// </summary>
        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;

        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;

        }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;

        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }


}
