/*
 * Registered with DependencyService. Creating the service asks the user to allow alerts, badges
 * and sounds, and the answer is ignored. SendNotification schedules a one-off time-interval
 * notification under a new numeric identifier. ReceiveNotification only raises
 * NotificationReceived.
 */
using System;
using TurnUp.Services.Interfaces;
using UserNotifications;
using Xamarin.Forms;

[assembly: Dependency(typeof(TurnUp.iOS.Notifications.NotificationService))]
namespace TurnUp.iOS.Notifications
{
    /// <summary>
    /// Local notifications through the notification centre, after asking the user to allow alerts.
    /// </summary>
    public class NotificationService : INotificationService
    {
        int messageId = 0;

        public event EventHandler NotificationReceived;

        public NotificationService()
        {
            Initialize();
        }

        public void Initialize()
        {
            UNUserNotificationCenter.Current.RequestAuthorization(UNAuthorizationOptions.Alert | UNAuthorizationOptions.Badge | UNAuthorizationOptions.Sound, (approved, error) => { });
        }

        public void SendNotification(string title, string message, string companyId = null, string categoryId = null, DateTime? notifyTime = null)
        {
            var content = new UNMutableNotificationContent { Title = title, Body = message };
            // The trigger needs an interval above zero: a notification due now fires after a quarter second.
            var seconds = notifyTime == null ? 0 : (notifyTime.Value - DateTime.Now).TotalSeconds;
            // For example, a notifyTime 10 seconds ahead gives a 10 s trigger, while a past time
            // gives a negative count that is raised to 0.25.
            var trigger = UNTimeIntervalNotificationTrigger.CreateTrigger(Math.Max(seconds, 0.25), false);
            // The counter starts at zero in each instance; adding a request whose identifier is
            // still pending replaces that pending request.
            var request = UNNotificationRequest.FromIdentifier((messageId++).ToString(), content, trigger);
            UNUserNotificationCenter.Current.AddNotificationRequest(request, error =>
            {
                // A failure is only written to standard error, and the caller gets no result
                // either way.
                if (error != null) Console.Error.WriteLine("NotificationService: " + error.Message);
            });
        }

        public void ReceiveNotification(string title, string message)
        {
            NotificationReceived?.Invoke(this, EventArgs.Empty);
        }
    }
}
