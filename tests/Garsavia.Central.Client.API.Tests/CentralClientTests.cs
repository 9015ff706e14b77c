using System;
using System.IO;
using System.Linq;
using Garsavia.Central.Client.API.DataContracts;
using LocalHttp;
using Xunit;

namespace Garsavia.Central.Client.API.Tests
{
    public class CentralClientTests
    {
        [Fact]
        public void ProjectsAreListedThroughTheApiLinksWithTheTokenAndUserAgent()
        {
            using (var server = new LocalServer(r =>
                r.Path == "/tenant/api/v1" ? LocalServer.Json("{\"api\":{\"projects\":{\"href\":\"/projects\"},\"project_stages\":{\"href\":\"/stages\"}}}") :
                r.Path == "/tenant/projects" ? LocalServer.Json("{\"projects\":{\"projects\":[{\"id\":4,\"name\":\"Bridge\"}],\"register_field\":{\"href\":\"/projects/register\"}}}") :
                LocalServer.Json("{}", 404)))
            using (var client = CentralClientFactory.CreateClient(server.Url, "tenant", "tok123", "probe/1.0"))
            {
                var projects = client.GetProjects(client.GetApi().Result).Result;

                Assert.Equal("Bridge", projects.projects.Single().name);
                Assert.Equal("/projects/register", projects.register_field.href);
                Assert.All(server.Requests, r => Assert.Equal("Bearer tok123", r.Headers["Authorization"]));
                Assert.All(server.Requests, r => Assert.Equal("probe/1.0", r.Headers["User-Agent"]));
            }
        }

        [Fact]
        public void LicenceLimitsAreReadInBothResponseStylesAndRefusedWhenTheServerIsOffline()
        {
            var answer = "{\"licence_within_limits\":false}";
            using (var server = new LocalServer(r => LocalServer.Json(answer)))
            using (var client = CentralClientFactory.CreateClient(server.Url, "tok"))
            {
                Assert.False(client.GetMyLicenseWithinLimits().Result);
                Assert.Null(client.GetLastError());
                answer = "true";
                Assert.True(client.GetMyLicenseWithinLimits().Result);
                Assert.Equal("/central/my/licence_within_limits", server.Requests[0].Path);
            }
            using (var offline = CentralClientFactory.CreateClient("http://127.0.0.1:" + LocalServer.FreePort(), "tok"))
            {
                Assert.False(offline.GetMyLicenseWithinLimits().Result);
                Assert.True(offline.GetLastError().FromException);
            }
        }

        [Fact]
        public void AnHtmlErrorPageGivesItsTitleAsTheErrorMessage()
        {
            using (var server = new LocalServer(r => (502, "text/html", System.Text.Encoding.UTF8.GetBytes("<html><title>Gateway down</title></html>"))))
            using (var client = CentralClientFactory.CreateClient(server.Url, "tok"))
            {
                Assert.Null(client.GetMyRoles().Result);
                var error = client.GetLastError();
                Assert.Equal(System.Net.HttpStatusCode.BadGateway, error.HttpStatusCode);
                Assert.Equal("Gateway down", error.GetErrorMessage());
            }
        }

        [Fact]
        public void AProjectDataFileDownloadsWithProgress()
        {
            var data = Enumerable.Range(0, 50000).Select(i => (byte)i).ToArray();
            using (var server = new LocalServer(r => r.Path == "/central/files/project-data-files/7" ? (200, "application/binary", data) : LocalServer.Json("{}", 404)))
            using (var client = CentralClientFactory.CreateClient(server.Url, "tok"))
            {
                var progress = new CentralFileProgressHandler();
                var result = client.DownloadProjectDataFile(7, new FileInfo("model.dat"), progress).Result;

                Assert.True(FileTransferStatus.OK == result.Item1, client.GetLastError()?.ErrorResponse);
                Assert.Equal(data, result.Item3);
                Assert.Equal(data.Length, progress.CurrentProgress);
            }
        }

        static LocalServer ItemServer(Guid uuid, int uploadStatus, string self = "/versions/9")
        {
            LocalServer server = null;
            server = new LocalServer(r =>
                r.Method == "POST" && r.Path == "/central/items/1/versions"
                    ? LocalServer.Json("{\"uuid\":\"" + uuid + "\",\"links_self\":{\"href\":\"" + self + "\"},\"links_upload\":{\"href\":\"" + server.Url + "/blob/9\"},\"links_uploaded\":{\"href\":\"/versions/9/uploaded\"}}")
                    : r.Path == "/blob/9" ? LocalServer.Json("{}", uploadStatus) : LocalServer.Json("{}"));
            return server;
        }

        static Guid UploadVersion(LocalServer server, string content)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, content);
            try
            {
                using (var client = CentralClientFactory.CreateClient(server.Url, "tok", useNewResponseMessage: true))
                {
                    var item = new CentralItem { links_versions = new CentralLink { href = "/items/1/versions" } };
                    return client.UploadNewItemVersion(item, file, new CentralFileProgressHandler()).Result;
                }
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ANewItemVersionIsCreatedUploadedAndConfirmed()
        {
            var uuid = Guid.NewGuid();
            using (var server = ItemServer(uuid, 200))
            {
                Assert.Equal(uuid, UploadVersion(server, "drawing"));
                Assert.Equal(new[] { "POST /central/items/1/versions", "PUT /blob/9", "POST /central/versions/9/uploaded" }, server.Requests.Select(r => r.Method + " " + r.Path));
                Assert.Equal("drawing", server.Requests[1].Text);
                Assert.Null(server.Requests[1].Headers["Authorization"]);
            }
        }

        [Fact]
        public void AFailedUploadDeletesTheNewVersion()
        {
            using (var server = ItemServer(Guid.NewGuid(), 500))
            {
                Assert.Equal(Guid.Empty, UploadVersion(server, "drawing"));
                Assert.Equal("DELETE /central/versions/9", server.Requests.Last().Method + " " + server.Requests.Last().Path);
            }
        }

        [Fact]
        public void AFailedUploadWhoseVersionCannotBeDeletedStillGivesNoVersion()
        {
            using (var server = ItemServer(Guid.NewGuid(), 500, "http://127.0.0.1:" + LocalServer.FreePort() + "/versions/9"))
            {
                Assert.Equal(Guid.Empty, UploadVersion(server, "drawing"));
            }
        }
    }
}
