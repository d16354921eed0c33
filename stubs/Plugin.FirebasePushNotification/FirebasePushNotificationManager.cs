// Stand-in for Plugin.FirebasePushNotification's CrossFirebasePushNotification, IFirebasePushNotification and FirebasePushNotificationManager: the device's token and its pushes.
using System;
using System.Collections.Generic;
using System.IO;
using DeviceStandIn;

namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        void RegisterForPushNotifications();

        void UnregisterForPushNotifications();
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current => FirebasePushNotificationManager.Instance;
    }

    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        internal static readonly FirebasePushNotificationManager Instance = new FirebasePushNotificationManager();

        EventHandler<FirebasePushNotificationTokenEventArgs> tokenRefresh;
        string undeliveredToken;

        // Android notification channel settings (the head sets them before Initialize).
        public static string DefaultNotificationChannelId { get; set; }
        public static string DefaultNotificationChannelName { get; set; }
        public static object DefaultNotificationChannelImportance { get; set; }

        // The device keeps its token in its data folder, so the same device keeps its token.
        static string TokenFile => Path.Combine(Screen.DataFolder, "firebase-token");

        /// <summary>
        /// Starts push on the device: the device's pushes ("push KEY=VALUE;...") become data messages,
        /// and the device's token is announced once through OnTokenRefresh (to its first listener).
        /// </summary>
        public static void Initialize(object context, bool resetToken, bool createDefaultNotificationChannel, bool autoRegistration)
        {
            // The app's process starts here: nothing listens yet.
            Instance.tokenRefresh = null;
            Instance.OnNotificationReceived = null;
            Instance.undeliveredToken = null;
            Screen.Commands["push"] = rest => Instance.Receive(ParseData(rest));
            if (resetToken)
                Instance.UnregisterForPushNotifications();
            if (autoRegistration)
                Instance.RegisterForPushNotifications();
        }

        /// <summary>iOS: starts push from FinishedLaunching with its launch options (no notification channels there).</summary>
        public static void Initialize(object options, bool autoRegistration = true)
            => Initialize(options, false, false, autoRegistration);

        public static void ProcessIntent(object activity, object intent, bool enableDelayedResponse)
        {
        }

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh
        {
            add
            {
                tokenRefresh += value;
                // A token made before anyone listened reaches the first listener.
                var token = undeliveredToken;
                undeliveredToken = null;
                if (token != null)
                    value(this, new FirebasePushNotificationTokenEventArgs(token));
            }
            remove
            {
                tokenRefresh -= value;
            }
        }

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        /// <summary>Takes the device's token (made the first time) and announces it.</summary>
        public void RegisterForPushNotifications()
        {
            if (!File.Exists(TokenFile))
                File.WriteAllText(TokenFile, Guid.NewGuid().ToString("N"));
            var token = File.ReadAllText(TokenFile).Trim();
            var handler = tokenRefresh;
            if (handler == null)
                undeliveredToken = token;
            else
                handler(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        /// <summary>Drops the device's token; the next registration makes a new one.</summary>
        public void UnregisterForPushNotifications()
        {
            File.Delete(TokenFile);
            undeliveredToken = null;
        }

        void Receive(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }

        // "KEY=VALUE;KEY=VALUE" to the message's data (string values).
        static IDictionary<string, object> ParseData(string text)
        {
            var data = new Dictionary<string, object>();
            foreach (var pair in (text ?? "").Split(';'))
            {
                var equals = pair.IndexOf('=');
                if (equals > 0)
                    data[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1);
            }
            return data;
        }
    }
}
