// Stand-in for Xamarin.iOS UserNotifications: the app's local notifications, shown on the device screen when their trigger fires.
using System;
using DeviceStandIn;
using Foundation;

namespace UserNotifications
{
    [Flags]
    public enum UNAuthorizationOptions { Badge = 1, Sound = 2, Alert = 4 }

    public class UNNotificationContent
    {
        public string Title { get; protected set; }
        public string Body { get; protected set; }
    }

    public class UNMutableNotificationContent : UNNotificationContent
    {
        public new string Title { get => base.Title; set => base.Title = value; }
        public new string Body { get => base.Body; set => base.Body = value; }
    }

    public abstract class UNNotificationTrigger
    {
    }

    /// <summary>Fires once the interval (in seconds, above zero) has passed.</summary>
    public class UNTimeIntervalNotificationTrigger : UNNotificationTrigger
    {
        UNTimeIntervalNotificationTrigger(double timeInterval) { TimeInterval = timeInterval; }

        public double TimeInterval { get; }

        public static UNTimeIntervalNotificationTrigger CreateTrigger(double timeInterval, bool repeats)
        {
            if (timeInterval <= 0) throw new ArgumentOutOfRangeException(nameof(timeInterval), "time interval must be greater than 0");
            return new UNTimeIntervalNotificationTrigger(timeInterval);
        }
    }

    public class UNNotificationRequest
    {
        UNNotificationRequest() { }

        public string Identifier { get; private set; }
        public UNNotificationContent Content { get; private set; }
        public UNNotificationTrigger Trigger { get; private set; }

        public static UNNotificationRequest FromIdentifier(string identifier, UNNotificationContent content, UNNotificationTrigger trigger)
            => new UNNotificationRequest { Identifier = identifier, Content = content, Trigger = trigger };
    }

    /// <summary>The device's notification centre: once the user allowed alerts, a request shows when its trigger fires.</summary>
    public class UNUserNotificationCenter
    {
        public static UNUserNotificationCenter Current { get; } = new UNUserNotificationCenter();

        bool alertsAllowed;

        /// <summary>The user allows what the app asks for (the device answers the permission prompt with Allow).</summary>
        public void RequestAuthorization(UNAuthorizationOptions options, Action<bool, NSError> completionHandler)
        {
            alertsAllowed = options.HasFlag(UNAuthorizationOptions.Alert);
            MainLoop.Post(() => completionHandler(true, null));
        }

        public void AddNotificationRequest(UNNotificationRequest request, Action<NSError> completionHandler)
        {
            var seconds = (request.Trigger as UNTimeIntervalNotificationTrigger)?.TimeInterval ?? 0;
            MainLoop.StartTimer(TimeSpan.FromSeconds(seconds), () =>
            {
                if (alertsAllowed) Screen.Notification(request.Content.Title, request.Content.Body);
                return false;
            });
            MainLoop.Post(() => completionHandler?.Invoke(null));
        }
    }
}
