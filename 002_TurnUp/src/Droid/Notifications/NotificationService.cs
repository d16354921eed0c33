/*
 * Shows local notifications on Android. The constructor publishes the instance in Instance and
 * creates the channel once. SendNotification shows a notification at once, or waits with
 * Task.Delay until notifyTime. Show builds an intent for MainActivity that clears activities above
 * it and reuses a running top instance, wraps it in a PendingIntent with its own request code, and
 * posts it under a new id.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;

namespace TurnUp.Droid.Notifications
{
    /// <summary>
    /// Local notifications on one channel; tapping one opens MainActivity with the message's companyId and
    /// categoryId as int extras (an id that is not a number is left out).
    /// </summary>
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Every notification names this channel. On API 26 and up, a notification whose channel
        /// was never created is not shown, so CreateNotificationChannel has to run before Show.
        /// </summary>
        const string channelId = "TurnUpAndroid";
        const string channelName = "General";

        bool channelInitialized = false;
        int messageId = 0;
        int pendingIntentId = 0;
        NotificationManager manager;

        public event EventHandler NotificationReceived;

        /// <summary>
        /// Set when DependencyService creates the service, so MainApplication can show pushes through it.
        /// </summary>
        public static NotificationService Instance { get; private set; }

        public NotificationService()
        {
            Instance = this;
            Initialize();
        }

        public void Initialize()
        {
            if (!channelInitialized)
            {
                CreateNotificationChannel();
            }
        }

        public void SendNotification(string title, string message, string companyId = null, string categoryId = null, DateTime? notifyTime = null)
        {
            if (notifyTime != null)
            {
                var delay = notifyTime.Value - DateTime.Now;
                // A past or present notifyTime gives a zero delay; for example, 5 s ago shows at
                // once. The continuation runs on a pool thread, so Show is sent to the main
                // thread.
                Task.Delay(delay > TimeSpan.Zero ? delay : TimeSpan.Zero)
                    .ContinueWith(t => Device.BeginInvokeOnMainThread(() => Show(title, message, companyId, categoryId)));
                return;
            }
            Show(title, message, companyId, categoryId);
        }

        public void ReceiveNotification(string title, string message)
        {
            NotificationReceived?.Invoke(this, EventArgs.Empty);
        }

        void Show(string title, string message, string companyId, string categoryId)
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // TryParse fails on null, empty or non-numeric ids: "12" becomes the int extra 12,
            // while "abc" adds no extra.
            if (int.TryParse(companyId, out int company))
                intent.PutExtra("companyId", company);
            if (int.TryParse(categoryId, out int category))
                intent.PutExtra("categoryId", category);

            // A new request code on each call keeps each PendingIntent distinct. Android matches
            // PendingIntents by intent and request code, ignoring extras, so with a shared code
            // UpdateCurrent would give older notifications the newest ids.
            PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId++, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var builder = new NotificationCompat.Builder(Android.App.Application.Context, channelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Resource.Mipmap.icon2)
                .SetAutoCancel(true)
                .SetPriority(NotificationCompat.PriorityHigh);

            // Reusing an id replaces that notification, so the counter keeps each one separate.
            manager.Notify(messageId++, builder.Build());
        }

        void CreateNotificationChannel()
        {
            manager = NotificationManager.FromContext(Android.App.Application.Context);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(channelId, channelName, NotificationImportance.High);
                manager.CreateNotificationChannel(channel);
            }

            channelInitialized = true;
        }
    }
}
