using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// The user's notifications: "{service}/api/v2/notifications?applicationVersion=…" lists them (a JSON array of
    /// messages), a POST of their ids to "{service}/api/v2/notifications/read" marks them read, and new ones arrive
    /// while listening on the notification hub ("NotificationHub" at the hub address, method "newNotification").
    /// </summary>
    public class NotificationsServiceConnector : CloudServiceConnector
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(NotificationsServiceConnector));
        private readonly string m_hubUrl;
        private readonly string m_applicationVersion;
        private readonly ManualResetEventSlim m_stop = new ManualResetEventSlim();

        public NotificationsServiceConnector(string notificationServiceUrl, string hubUrl, RequestTokenDelegate tokenRequestFunction, string applicationVersion)
            : base(notificationServiceUrl, tokenRequestFunction, null)
        {
            m_hubUrl = hubUrl;
            m_applicationVersion = applicationVersion;
        }

        public event EventHandler<INotificationMessage> NewNotificationReceived;

        public List<INotificationMessage> GetNotifications20()
        {
            string url = string.Format("{0}/api/v2/notifications?applicationVersion={1}", BaseURL, Uri.EscapeDataString(m_applicationVersion ?? string.Empty));
            var messages = JsonConvert.DeserializeObject<List<NotificationMessage>>(GetJson(url));
            return (messages ?? new List<NotificationMessage>()).ToList<INotificationMessage>();
        }

        public void MarkRead20(string[] messageIds)
        {
            PostJson(BaseURL + "/api/v2/notifications/read", messageIds);
        }

        /// <summary>
        /// Listens on the notification hub until StopListeningForNewNotifications, raising NewNotificationReceived for
        /// each new message. A hub that can't be reached throws.
        /// </summary>
        public void ListenForNewNotifications()
        {
            using (var connection = new HubConnection(m_hubUrl))
            {
                string token = RequestTokenFunction?.Invoke();
                if (!string.IsNullOrEmpty(token))
                    connection.Headers.Add("Authorization", TokenAuthenticationScheme + " " + token);
                var hub = connection.CreateHubProxy("NotificationHub");
                hub.On<NotificationMessage>("newNotification", message => NewNotificationReceived?.Invoke(this, message));
                connection.Start().Wait();
                s_logger.DebugFormat("Listening for notifications on {0}", m_hubUrl);
                m_stop.Wait();
                connection.Stop();
            }
        }

        public void StopListeningForNewNotifications()
        {
            m_stop.Set();
        }
    }
}
