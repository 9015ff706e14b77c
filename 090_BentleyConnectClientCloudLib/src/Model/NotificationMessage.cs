using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.CloudLib.Model
{
    /// <summary>
    /// A message of the notification service as it sends it (dates and the read flag as texts).
    /// </summary>
    public class NotificationMessage : INotificationMessage
    {
        public string Id { get; set; }
        public string ApplicationId { get; set; }
        public string TopicId { get; set; }
        public string TopicName { get; set; }
        public string ShortMessage { get; set; }
        public string Url { get; set; }
        public string IsRead { get; set; }
        public string CreatedDate { get; set; }
        public string ReadDate { get; set; }
        public bool DesktopToast { get; set; }
    }
}
