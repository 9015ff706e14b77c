using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Connect.Client.CloudLib.Tests
{
    /// <summary>
    /// The user's projects and personal publishing against a local gateway.
    /// </summary>
    public class ProjectsAndPublishingTests
    {
        const string Repository = "/v2.5/Repositories/ConnectedContext/ConnectedContext/";

        static string Project(string id, string name) =>
            "{\"instanceId\":\"" + id + "\",\"properties\":{\"Name\":\"" + name + "\",\"Number\":\"N-" + id + "\",\"Industry\":\"2\",\"Type\":\"202\",\"Latitude\":\"51.5\",\"Status\":1}}";

        [Fact]
        public void The_project_list_marks_favourite_and_recent_projects()
        {
            using (var server = new LocalServer(r =>
                r.Path == Repository + "Project" ? (200, "{\"instances\":[" + Project("p1", "Bridge") + "," + Project("p2", "Tunnel") + "]}")
                : r.Path == Repository + "Project?isFavorite=true" ? (200, "{\"instances\":[" + Project("p2", "Tunnel") + "]}")
                : r.Path == Repository + "Project?isMRU=true" ? (200, "{\"instances\":[" + Project("p3", "Dam") + "]}")
                : (404, "{}")))
            using (IProjectSpaceConnector connector = new ConnectedContextConnector(server.Url, () => "saml", null))
            {
                var projects = connector.GetProjects().ToDictionary(p => p.Id);

                Assert.Equal(new[] { "p1", "p2", "p3" }, projects.Keys.OrderBy(k => k));
                Assert.Equal((false, true, true), (projects["p1"].IsFavorite, projects["p2"].IsFavorite, projects["p3"].IsMRU));
                Assert.Equal(("Roads and Highways", "Bridge", 51.5), (projects["p1"].Industry, projects["p1"].AssetType, projects["p1"].Latitude));
                Assert.Equal("Token saml", server.Requests[0].Headers["Authorization"]);
            }
        }

        [Fact]
        public void A_coordinate_written_with_a_decimal_comma_keeps_its_value()
        {
            using (var server = new LocalServer(r => (200, "{\"instances\":[{\"instanceId\":\"p1\",\"properties\":{\"Name\":\"Bridge\",\"Latitude\":\"51,5\",\"Longitude\":\"-0,1278\",\"Status\":1}}]}")))
            using (IProjectSpaceConnector connector = new ConnectedContextConnector(server.Url, () => "saml", null))
            {
                IWSGProjectInfo project = connector.GetProject("p1");
                Assert.Equal((51.5, -0.1278), (project.Latitude, project.Longitude));
            }
        }

        [Fact]
        public void A_registered_project_gets_the_services_id_and_an_unknown_one_cannot_be_removed()
        {
            using (var server = new LocalServer(r => r.Method == "POST"
                ? (201, "{\"changedInstance\":{\"change\":\"Created\",\"instanceAfterChange\":{\"instanceId\":\"new-project\"}}}")
                : (404, "{\"errorMessage\":\"no such project\"}")))
            using (IProjectSpaceConnector connector = new ConnectedContextConnector(server.Url, () => "saml", null))
            {
                Assert.Equal("new-project", connector.RegisterProject("N-9", "Harbour", "Dock 4", 0, 0, 3, 301));
                JObject body = JObject.Parse(Encoding.UTF8.GetString(server.Requests[0].Body));
                Assert.Equal(("Harbour", "3", "301"), ((string)body["instance"]["properties"]["Name"], (string)body["instance"]["properties"]["Industry"], (string)body["instance"]["properties"]["Type"]));

                Assert.Equal(404, Assert.Throws<WSGException>(() => connector.UnregisterProject("gone")).Code);
            }
        }

        [Fact]
        public void A_file_is_uploaded_then_published_and_the_user_told()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "sheet");
            LocalServer server = null;
            server = new LocalServer(r =>
                r.Path == "/api/v1/PublishedFiles/FileAccess" ? (200, "{\"Uri\":\"" + server.Url + "/account/published/b1\",\"AccessSignature\":\"?sig=2\",\"BlobId\":\"" + Guid.Empty.ToString().Replace('0', '1') + "\"}")
                : (201, "{}"));
            try
            {
                using (var told = new ManualResetEventSlim())
                {
                    string title = null;
                    Guid project = Guid.NewGuid();
                    using (IPersonalPublishingConnector connector = new PersonalPublishingConnector(server.Url, () => "saml", null))
                    {
                        connector.CloudNotificationEvent += (s, e) => { title = e.Title; told.Set(); };
                        connector.PublishFileAsync("sheet.pdf", file, "first issue", CreateFileFlags.OverwriteIfExists, project);
                        Assert.True(told.Wait(TimeSpan.FromSeconds(30)));
                    }

                    Assert.Equal("File published", title);
                    Assert.Equal(new[] { "POST /api/v1/PublishedFiles/FileAccess", "PUT /account/published/b1", "POST /api/v1/PublishedFiles?overwrite=true" },
                        server.Requests.Select(r => r.Method + " " + r.Path.Split('?')[0] + (r.Path.Contains("overwrite") ? "?overwrite=true" : "")));
                    Assert.Contains("sig=2", server.Requests[1].Path);
                    JObject published = JObject.Parse(Encoding.UTF8.GetString(server.Requests[2].Body));
                    Assert.Equal((project.ToString(), "first issue"), ((string)published["ProjectGuid"], (string)published["FileDescription"]));
                }
            }
            finally
            {
                server.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void A_publication_the_service_refuses_is_told_to_the_user()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var server = new LocalServer(r => (403, "{\"Collection\":{\"Error\":{\"Code\":\"NoAccess\",\"Message\":\"Publishing is not allowed in this project\"}}}")))
                using (IPersonalPublishingConnector connector = new PersonalPublishingConnector(server.Url, () => "saml", null))
                {
                    CloudNotificationEventArgs told = null;
                    connector.CloudNotificationEvent += (s, e) => told = e;

                    connector.PublishFileAsync("sheet.pdf", file, "", CreateFileFlags.None, Guid.NewGuid());

                    Assert.Equal("Publishing failed", told.Title);
                    Assert.Contains("not allowed in this project", told.Message);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
