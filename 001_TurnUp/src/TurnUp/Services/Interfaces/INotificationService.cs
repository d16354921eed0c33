/*
 * Declares notification handling: initializing, sending with an optional company, category and
 * time, receiving, and a NotificationReceived event.
 */
using System;

namespace TurnUp.Services.Interfaces
{
    public interface INotificationService
    {
        event EventHandler NotificationReceived;

        void Initialize();

        void SendNotification(string title, string message,string companyId=null,string categoryId=null,DateTime? notifyTime=null);

        void ReceiveNotification(string title, string message);
    }
}
