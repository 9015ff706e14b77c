using System;
using System.Linq;
using System.Text;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Cloud.Interface;
using Xunit;

namespace Bentley.Connect.Client.CloudLib.Tests
{
    /// <summary>
    /// The user's notifications and published files from a local service.
    /// </summary>
    public class NotificationTests
    {
        [Fact]
        public void Notifications_are_listed_and_marked_read()
        {
            using (var server = new LocalServer(r => r.Method == "GET"
                ? (200, "[{\"Id\":\"n1\",\"ShortMessage\":\"Project shared with you\",\"IsRead\":\"false\",\"TopicName\":\"Projects\",\"DesktopToast\":true,\"CreatedDate\":\"2026-03-02T10:00:00Z\"}]")
                : (204, "")))
            using (var connector = new NotificationsServiceConnector(server.Url, server.Url + "/hub", () => "saml", "10.2"))
            {
                INotificationMessage message = connector.GetNotifications20().Single();
                connector.MarkRead20(new[] { "n1" });

                Assert.Equal(("n1", "Project shared with you", "false", true), (message.Id, message.ShortMessage, message.IsRead, message.DesktopToast));
                Assert.Equal("/api/v2/notifications?applicationVersion=10.2", server.Requests[0].Path);
                Assert.Equal("[\"n1\"]", Encoding.UTF8.GetString(server.Requests[1].Body));
            }
        }

        [Fact]
        public void Listening_on_an_offline_hub_fails_at_once()
        {
            string offline = "http://127.0.0.1:" + LocalServer.FreePort();
            using (var connector = new NotificationsServiceConnector(offline, offline + "/hub", () => "saml", "10.2"))
            {
                bool received = false;
                connector.NewNotificationReceived += (s, n) => received = true;

                Assert.ThrowsAny<Exception>(() => connector.ListenForNewNotifications());
                Assert.False(received);
            }
        }

        [Fact]
        public void Published_files_are_listed_from_their_name_value_pairs()
        {
            using (var server = new LocalServer(r => (200, "{\"Collection\":{\"Items\":[{\"Href\":\"x\",\"Data\":[{\"Name\":\"Id\",\"Value\":\"f9\"},{\"Name\":\"Name\",\"Value\":\"sheet.pdf\"},"
                + "{\"Name\":\"Size\",\"Value\":\"2048\"},{\"Name\":\"DateLastModified\",\"Value\":\"2026-03-02T10:00:00Z\"}]}]}}")))
            using (var connector = new PersonalPublishingConnector(server.Url, () => "saml", null))
            {
                var file = connector.GetPublishedFiles().Single();

                Assert.Equal(("f9", "sheet.pdf", 2048L), (file.Id, file.Name, file.Size));
                Assert.Equal(new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc), file.DateLastModified.ToUniversalTime());
                Assert.Equal("/api/v1/PublishedFiles", server.Requests.Single().Path);
            }
        }
    }
}
