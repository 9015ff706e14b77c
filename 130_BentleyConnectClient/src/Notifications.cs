// Written from their callers (NotificationService, NotificationServiceExtensions, NotificationsViewModel,
// MainPageHeaderViewModel, the view models that take the service): a notification of the user, its topic, and
// the service that lists them and tells when the list changes.
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client
{
    public interface INotificationCategory
    {
        int Id { get; }
        string DisplayString { get; }
    }

    public interface INotification
    {
        Guid Id { get; }
        bool IsRead { get; set; }
        string ShortMessage { get; }
        object Image { get; }
        string Url { get; }
        int ApplicationId { get; }
        bool DesktopToast { get; }
        INotificationCategory Category { get; }
        DateTime CreatedDate { get; }
        DateTime ReadDate { get; }
    }

    public interface INotificationService
    {
        IEnumerable<INotification> GetNotifications();
        event EventHandler<EventArgs> NotificationListUpdated;
    }

    public class NotificationCategory : INotificationCategory
    {
        public int Id { get; set; }
        public string DisplayString { get; set; }
    }

    public class NotificationItem : INotification
    {
        public Guid Id { get; set; }
        public bool IsRead { get; set; }
        public string ShortMessage { get; set; }
        public object Image { get; set; }
        public string Url { get; set; }
        public int ApplicationId { get; set; }
        public bool DesktopToast { get; set; }
        public INotificationCategory Category { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReadDate { get; set; }
    }
}
