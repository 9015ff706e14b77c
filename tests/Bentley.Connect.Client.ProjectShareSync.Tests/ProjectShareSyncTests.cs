using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Bentley.Connect.Client.CloudLib.Tests;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ProjectShareSync.Sync;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Connect.Client.ProjectShareSync.Tests
{
    /// <summary>
    /// The project share sync as the connection client service runs it (ProjectShareSyncManager.SyncCall), as the
    /// signed-in user, against the project share service on a local server: the user's sync projects and their
    /// sync folders become folders of the local share folder, registered in the local sync database.
    /// The share folder is "Share" in the user's home (Mono reads HOME once, at start): each test's project has a
    /// name of its own there, and its folder is removed afterwards.
    /// </summary>
    public class ProjectShareSyncTests : IDisposable
    {
        const string Repo = "/v2.4/Repositories/BentleyCONNECT.ProjectShareV2--";
        static readonly string Data = Path.Combine(Path.GetTempPath(), "projectshare-" + Guid.NewGuid().ToString("N"));
        readonly string projectId = Guid.NewGuid().ToString();
        readonly string name = "Bridge " + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly string access = Jwt(DateTime.UtcNow.AddHours(1), "access");
        readonly List<string> syncProjects = new List<string>();
        readonly LocalServer server;
        readonly HttpListener blobs = new HttpListener();
        readonly bool shareExisted = Directory.Exists(ShareFolder);
        const string Notes = "Deck level 12.5 m";

        static ProjectShareSyncTests()
        {
            Directory.CreateDirectory(Data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Data);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Data, true); } catch (IOException) { } };
        }

        public ProjectShareSyncTests()
        {
            server = new LocalServer(Answer);
            blobs.Prefixes.Add("http://127.0.0.1:" + LocalServer.FreePort() + "/");
            blobs.Start();
            Task.Run(ServeBlob);
            LocalServer.SetAppSetting("AgreementServiceUrl", server.Url);
            LocalServer.SetAppSetting("IMS.FederatedAuth.Url", server.Url + "/");
            LocalServer.SetAppSetting("UsageLoggingServices.ClientSettings.Url", server.Url + "/v1/ClientSettings");
            LocalServer.SetAppSetting("IMS.SearchService.URL", server.Url + "/");
            LocalServer.SetAppSetting("ProjectShare.Url", server.Url);
            Assert.Equal((int)LOGON_ERROR.SUCCESS, Manager.GetManager().Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id"), access, "refresh"), null, false));
        }

        public void Dispose()
        {
            Manager.GetManager().Logoff();
            server.Dispose();
            blobs.Close();
            if (Directory.Exists(Path.Combine(ShareFolder, name)))
                Directory.Delete(Path.Combine(ShareFolder, name), true);
            if (!shareExisted && Directory.Exists(ShareFolder) && !Directory.EnumerateFileSystemEntries(ShareFolder).Any())
                Directory.Delete(ShareFolder);
        }

        static string Jwt(DateTime validTo, string id)
        {
            var payload = new JObject { ["sub"] = "5d0b5a4e-7a4b-4a8e-9c39-1f0f2b7c2e11", ["email"] = "ann@example.com", ["jti"] = id, ["exp"] = new DateTimeOffset(validTo).ToUnixTimeSeconds() };
            return "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString())).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".";
        }

        static string Instances(params JObject[] instances)
        {
            return new JObject { ["instances"] = new JArray(instances) }.ToString();
        }

        /// <summary>The project share service and its blob store: one project whose sync folder "Docs" holds notes.txt.</summary>
        (int, string) Answer(Received r)
        {
            string path = Uri.UnescapeDataString(r.Path);
            if (path == "/rest/Agreements/1/Types/EULA/state") return (200, "{\"accepted\":true}");
            if (!path.StartsWith(Repo)) return (404, "{}");
            if (r.Headers["Authorization"] != "Bearer " + access) return (401, "{}");
            string stamp = "2026-01-01T00:00:00.0000000Z";
            if (path.StartsWith(Repo + "/ProjectShare/SyncFolder"))
                return (200, Instances(syncProjects.Select(p => new JObject { ["properties"] = new JObject { ["ProjectId"] = p } }).ToArray()));
            if (path == Repo + projectId + "/ProjectShare/Folder/" + projectId)
                return (200, Instances(new JObject { ["instanceId"] = projectId, ["className"] = "Folder", ["properties"] = new JObject { ["Name"] = name, ["Path"] = "", ["ModifiedTimeStamp"] = stamp } }));
            if (path.StartsWith(Repo + projectId + "/ProjectShare/User"))
                return (200, Instances(new JObject { ["relationshipInstances"] = new JArray(new JObject { ["relatedInstance"] = new JObject { ["instanceId"] = "docs", ["properties"] = new JObject { ["Path"] = projectId, ["Name"] = "Docs" } } }) }));
            if (path == Repo + projectId + "/ProjectShare/Folder/docs")
                return (200, Instances(new JObject { ["instanceId"] = "docs", ["className"] = "Folder", ["properties"] = new JObject { ["Name"] = "Docs", ["Path"] = projectId, ["ModifiedTimeStamp"] = stamp } }));
            if (path.StartsWith(Repo + projectId + "/ProjectShare/Item!poly"))
                return (200, Instances(new JObject
                {
                    ["instanceId"] = "notes", ["className"] = "File",
                    ["properties"] = new JObject
                    {
                        ["FileExists"] = true, ["Name"] = "notes.txt", ["Path"] = projectId + "/Docs", ["FolderId"] = "docs", ["ProjectId"] = projectId, ["Size"] = Notes.Length,
                        ["AccessUrl"] = blobs.Prefixes.Single().TrimEnd('/') + "/devstoreaccount1/share/notes?sv=2018-03-28&sr=b&sp=r&sig=test", ["DeltaAccessUrl"] = "", ["ModifiedTimeStamp"] = stamp, ["Locked"] = false
                    }
                }));
            return (404, "{}");
        }

        /// <summary>The blob store: every blob holds the notes (a block blob, as the storage client checks).</summary>
        async Task ServeBlob()
        {
            while (blobs.IsListening)
            {
                HttpListenerContext c;
                try { c = await blobs.GetContextAsync(); } catch { return; }
                byte[] bytes = Encoding.UTF8.GetBytes(Notes);
                c.Response.AddHeader("x-ms-blob-type", "BlockBlob");
                c.Response.AddHeader("ETag", "\"0x1\"");
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        }

        static string ShareFolder => ProjectShareSyncManager.GetPathOfShareFolder();

        static List<string> RegisteredProjects()
        {
            return new SyncProjectsDb(UserConfiguration.GetLocalDbPath()).GetSyncProjects().Select(p => p["projectid"] + "=" + p["projectname"]).ToList();
        }

        [Fact]
        public void A_sync_projects_folder_and_its_file_come_down_and_leave_when_the_project_does()
        {
            syncProjects.Add(projectId);
            ProjectShareSyncManager.GetProjectShareSyncManager().SyncCall(true);

            Assert.Equal(Notes, File.ReadAllText(Path.Combine(ShareFolder, name, "Docs", "notes.txt")));
            Assert.Contains(projectId + "=" + name, RegisteredProjects());

            syncProjects.Clear();
            ProjectShareSyncManager.GetProjectShareSyncManager().SyncCall(true);

            Assert.False(Directory.Exists(Path.Combine(ShareFolder, name)));
            Assert.DoesNotContain(projectId + "=" + name, RegisteredProjects());
        }

        [Fact]
        public void An_offline_service_changes_nothing_locally()
        {
            syncProjects.Add(projectId);
            ProjectShareSyncManager.GetProjectShareSyncManager().SyncCall(true);
            LocalServer.SetAppSetting("ProjectShare.Url", "http://127.0.0.1:" + LocalServer.FreePort());
            syncProjects.Clear();

            ProjectShareSyncManager.GetProjectShareSyncManager().SyncCall(true);

            Assert.True(Directory.Exists(Path.Combine(ShareFolder, name, "Docs")));
            Assert.Contains(projectId + "=" + name, RegisteredProjects());
        }

        [Fact]
        public void A_refused_token_syncs_no_project()
        {
            syncProjects.Add(projectId);
            Manager.GetManager().Logoff();
            Assert.Equal((int)LOGON_ERROR.SUCCESS, Manager.GetManager().Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id"), Jwt(DateTime.UtcNow.AddHours(1), "other"), "refresh"), null, false));

            ProjectShareSyncManager.GetProjectShareSyncManager().SyncCall(true);

            Assert.DoesNotContain(projectId + "=" + name, RegisteredProjects());
            Assert.Contains(server.Requests, q => q.Path.Contains("/ProjectShare/SyncFolder"));
        }
    }

    public class LocalDirectoryStateTests
    {
        [Fact]
        public void A_script_or_program_is_left_out_of_the_local_listing_whatever_the_case_of_its_extension()
        {
            string basePath = Path.Combine(Path.GetTempPath(), "share-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(basePath, "pid"));
            try
            {
                foreach (var file in new[] { "notes.txt", "setup.exe", "SETUP2.EXE", "run.Ps1" })
                    File.WriteAllText(Path.Combine(basePath, "pid", file), "x");
                var ignored = new List<string>();
                var state = new LocalDirectoryState(basePath, ignored.Add);

                state.GetAllLocalFilesAndFolders("pid");

                Assert.Equal(new[] { "pid\\notes.txt" }, state.Files);
                Assert.Equal(3, ignored.Count);
            }
            finally { Directory.Delete(basePath, true); }
        }
    }
}
