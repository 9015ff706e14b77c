using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Connect.Client.CloudLib.Tests
{
    /// <summary>
    /// The project share through a local gateway that keeps its folders and files in memory.
    /// </summary>
    public class ProjectShareTests
    {
        const string Project = "6f1c2a4e-0000-4000-8000-000000000001";

        static ProjectShareConnector Connector(LocalServer server) =>
            new ProjectShareConnector(server.Url, () => "jwt-2", new ClientUserAgent("Client", "1.0")) { TokenAuthenticationScheme = "Bearer" };

        [Fact]
        public void A_folders_content_is_listed()
        {
            string repository = "/v2.5/Repositories/ProjectShare--" + Project + "/ProjectShare";
            using (var server = new LocalServer(r =>
                r.Path == repository + "/Folder/root/FolderHasContent/Folder"
                    ? (200, "{\"instances\":[{\"instanceId\":\"f1\",\"className\":\"Folder\",\"properties\":{\"FolderName\":\"Drawings\",\"Path\":\"/Drawings\",\"RootFolder\":false},"
                          + "\"relationshipInstances\":[{\"className\":\"FolderHasContent\",\"relatedInstance\":{\"instanceId\":\"root\"}}]}]}")
                : r.Path == repository + "/Folder/root/FolderHasContent/File"
                    ? (200, "{\"instances\":[{\"instanceId\":\"d1\",\"className\":\"File\",\"properties\":{\"FileName\":\"plan.dgn\",\"Size\":\"42\",\"Locked\":true,"
                          + "\"CustomProperties\":[{\"Name\":\"Stage\",\"Value\":\"Design\"}]}}]}")
                    : (404, "{}")))
            using (var connector = Connector(server))
            {
                IProjectShareFolderInfo folder = connector.GetFolders("root", Project).Single();
                IProjectShareFileInfo file = connector.GetFiles("root", Project).Single();

                Assert.Equal(("f1", "Drawings", "/Drawings", "root"), (folder.InstanceId, folder.Name, folder.Path, folder.ParentRelationshipId));
                Assert.Equal(("d1", "plan.dgn", "42", true), (file.InstanceId, file.FileName, file.Size, file.Locked));
                Assert.Equal("Design", file.CustomProperties.Single(p => p.Name == "Stage").Value);
                Assert.All(server.Requests, r => Assert.Equal("Bearer jwt-2", r.Headers["Authorization"]));
                Assert.Equal("Client/1.0", server.Requests[0].Headers["User-Agent"]);
            }
        }

        [Fact]
        public void A_new_file_is_created_in_its_folder_and_uploaded_to_its_blob()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "model");
            LocalServer server = null;
            server = new LocalServer(r => r.Method == "POST"
                ? (201, "{\"changedInstance\":{\"change\":\"Created\",\"instanceAfterChange\":{\"instanceId\":\"new-file\",\"className\":\"File\",\"properties\":{\"AccessUrl\":\""
                    + server.Url + "/account/share/new-file?sig=1\"}}}}")
                : (201, ""));
            try
            {
                using (var connector = Connector(server))
                {
                    string created = null;
                    connector.FileCreateComplete += (s, e) => created = e.Data;

                    string id = connector.CreateShareFile("bridge.dgn", Project, file, "folder-7",
                        new List<ICustomProperty> { new Model.CustomProperty { Name = "Stage", Value = "Review" } });

                    Assert.Equal(("new-file", "new-file"), (id, created));
                    JObject body = JObject.Parse(Encoding.UTF8.GetString(server.Requests[0].Body));
                    Assert.Equal("bridge.dgn", (string)body["instance"]["properties"]["FileName"]);
                    Assert.Equal("5", (string)body["instance"]["properties"]["Size"]);
                    Assert.Equal("Review", (string)body["instance"]["properties"]["CustomProperties"][0]["Value"]);
                    Assert.Equal("folder-7", (string)body["instance"]["relationshipInstances"][0]["relatedInstance"]["instanceId"]);
                    Received upload = server.Requests.Single(r => r.Method == "PUT");
                    Assert.Equal("model", Encoding.UTF8.GetString(upload.Body));
                }
            }
            finally
            {
                server.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void A_background_upload_is_tracked_until_it_is_complete()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "model");
            LocalServer server = null;
            server = new LocalServer(r => r.Method == "POST"
                ? (201, "{\"changedInstance\":{\"instanceAfterChange\":{\"instanceId\":\"bg-file\",\"properties\":{\"AccessUrl\":\"" + server.Url + "/account/share/bg-file?sig=1\"}}}}")
                : (201, ""));
            try
            {
                using (var connector = Connector(server))
                using (var done = new System.Threading.ManualResetEventSlim())
                {
                    connector.FileCreateComplete += (s, e) => done.Set();

                    Guid operation = connector.CreateShareFileAsync("bg.dgn", Project, file, "folder-7", null);

                    Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                    AsyncOperationInfo info = AsyncOperationTracker.GetOperationInfo(operation);
                    Assert.Equal((AsyncOperationType.FileTransfer_ProjectShare, AsyncOperationStatus.Complete, "bg-file"), (info.Type, info.Status, info.OperationData));
                    Assert.Null(AsyncOperationTracker.GetOperationInfo(Guid.NewGuid()));
                }
            }
            finally
            {
                server.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void A_refused_change_reports_false_and_an_offline_service_throws_on_listing()
        {
            using (var server = new LocalServer(r => (403, "{\"errorMessage\":\"not allowed\"}")))
            using (var connector = Connector(server))
            {
                Assert.False(connector.MoveShareFolder("f1", Project, "f2"));
                var move = JObject.Parse(Encoding.UTF8.GetString(server.Requests.Single().Body));
                Assert.Equal("f2", (string)move["requestOptions"]["CustomOptions"]["ParentFolderId"]);
                Assert.Equal(403, Assert.Throws<WSGException>(() => connector.GetFolders("root", Project)).Code);
            }

            string offline = "http://127.0.0.1:" + LocalServer.FreePort();
            using (var connector = new ProjectShareConnector(offline, () => "jwt", null))
            {
                Assert.Throws<AggregateException>(() => connector.GetFolders("root", Project));
                Assert.False(connector.IsProjectShareEnabledForProject(Project));
            }
        }
    }
}
