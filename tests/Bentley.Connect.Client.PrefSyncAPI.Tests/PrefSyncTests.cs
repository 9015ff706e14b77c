using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Bentley.Connect.Client.CloudLib.Tests;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Connect.Client.PrefSyncAPI.Tests
{
    /// <summary>
    /// The vessel-design plug-in (002), loaded by the sync API's plug-in manager from its add-in folder, pushes a
    /// project's preference file to the sync data service and its blob store (a local server) and pulls it back,
    /// as the signed-in user of the client framework; the local state lives in a temporary data folder.
    /// </summary>
    public class PrefSyncTests : IDisposable
    {
        const string ProductId = "2251", Version = "10.3";
        static readonly string Data = Path.Combine(Path.GetTempPath(), "prefsync-" + Guid.NewGuid().ToString("N"));
        static readonly string RegistryKeyName = @"Software\Bentley Engineering\AutoPIPE_Vessel_" + Guid.NewGuid().ToString("N");
        readonly string projectId = Guid.NewGuid().ToString();
        readonly SyncServer server = new SyncServer();
        readonly string access = Jwt(DateTime.UtcNow.AddHours(1), "access");
        readonly string live = Path.Combine(Data, "live-" + Guid.NewGuid().ToString("N"));

        static PrefSyncTests()
        {
            Directory.CreateDirectory(Data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Data);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Data, true); } catch (IOException) { } };
        }

        public PrefSyncTests()
        {
            // The product's installed version, where the plug-in looks for it.
            Registry.CurrentUser.CreateSubKey(RegistryKeyName + @"\Common").SetValue("Version", "10.3.0.45");
            server.AcceptedToken = access;
            LocalServer.SetAppSetting("AgreementServiceUrl", server.Url);
            LocalServer.SetAppSetting("IMS.FederatedAuth.Url", server.Url + "/");
            LocalServer.SetAppSetting("UsageLoggingServices.ClientSettings.Url", server.Url + "/v1/ClientSettings");
            LocalServer.SetAppSetting("IMS.SearchService.URL", server.Url + "/");
            LocalServer.SetAppSetting("SyncDataService", server.Url);
            Assert.Equal((int)LOGON_ERROR.SUCCESS, Manager.GetManager().Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id"), access, "refresh"), null, false));
        }

        public void Dispose()
        {
            Manager.GetManager().Logoff();
            Registry.CurrentUser.DeleteSubKeyTree(RegistryKeyName, false);
            using (RegistryKey vendor = Registry.CurrentUser.OpenSubKey(@"Software\Bentley Engineering"))
                if (vendor != null && vendor.SubKeyCount == 0 && vendor.ValueCount == 0) Registry.CurrentUser.DeleteSubKey(@"Software\Bentley Engineering");
            server.Dispose();
        }

        /// <summary>An unsigned JSON web token of the user, valid until the given time.</summary>
        static string Jwt(DateTime validTo, string id)
        {
            var payload = new JObject { ["sub"] = "5d0b5a4e-7a4b-4a8e-9c39-1f0f2b7c2e11", ["email"] = "ann@example.com", ["jti"] = id, ["exp"] = new DateTimeOffset(validTo).ToUnixTimeSeconds() };
            return "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString())).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".";
        }

        string PrefFile(string text)
        {
            string file = Path.Combine(Data, "prefs-" + Guid.NewGuid().ToString("N") + ".zip");
            File.WriteAllText(file, text);
            return file;
        }

        Interface.IRoamingProfilePlugin Plugin(SyncAPI syncAPI)
        {
            Assert.True(syncAPI.CreatePrefApp(ProductId, Version, projectId));
            Directory.CreateDirectory(live);
            Assert.True(syncAPI.UpdateLocalFolderPath(live, ProductId, Version, projectId));
            return syncAPI.GetPlugin(ProductId, Version);
        }

        [Fact]
        public void The_loaded_plugin_pushes_a_preference_file_and_pulls_it_back()
        {
            var syncAPI = new SyncAPI();
            var plugin = Plugin(syncAPI);
            Assert.Equal("AutoPipeVesselPlugin.AutoPipeVesselPlugin", plugin.GetType().FullName);

            Assert.True(plugin.Push(projectId, new List<string> { PrefFile("units=SI") }));

            JObject pref = server.Prefs.Values.Single();
            Assert.Equal(new[] { "ProjectPref", projectId, ProductId, Version }, new[] { "class", "ProjectId", "ProductId", "ProductVersion" }.Select(k => (string)pref[k]));
            Assert.Equal("units=SI", Encoding.UTF8.GetString(server.Blobs.Values.Single()));
            Assert.Equal("/", (string)server.Files.Values.Single()["FilePath"]);
            Assert.Equal(ProductStatus.UPTODATE, syncAPI.GetStatus(ProductId, Version, projectId));

            // Another machine of the same user pulls the file into its cache.
            server.Blobs[server.Blobs.Keys.Single()] = Encoding.UTF8.GetBytes("units=US");
            Assert.True(plugin.Pull(projectId));
            string cached = Directory.GetFiles(Path.Combine(SyncAPI.GetTempFolderPath(ProductId, Version), projectId)).Single();
            Assert.Equal("units=US", File.ReadAllText(cached));
            Assert.Equal(ProductStatus.REFRESHNEEDED, syncAPI.GetStatus(ProductId, Version, projectId));
        }

        [Fact]
        public void An_offline_service_fails_the_push_with_a_sync_error()
        {
            LocalServer.SetAppSetting("SyncDataService", "http://127.0.0.1:" + LocalServer.FreePort());
            var syncAPI = new SyncAPI();
            var plugin = Plugin(syncAPI);

            Assert.False(plugin.Push(projectId, new List<string> { PrefFile("units=SI") }));
            Assert.Equal(ProductStatus.SYNCERROR, syncAPI.GetStatus(ProductId, Version, projectId));
        }

        [Fact]
        public void A_refused_token_fails_the_pull_and_stores_nothing()
        {
            server.AcceptedToken = "another";
            var syncAPI = new SyncAPI();
            var plugin = Plugin(syncAPI);

            Assert.False(plugin.Pull(projectId));
            Assert.Equal(ProductStatus.SYNCERROR, syncAPI.GetStatus(ProductId, Version, projectId));
            Assert.Empty(server.Prefs);
        }

        [Fact]
        public void A_corrupt_cached_archive_leaves_the_preference_folder_as_it_was()
        {
            var syncAPI = new SyncAPI();
            var plugin = Plugin(syncAPI);
            File.WriteAllText(Path.Combine(live, "units.cfg"), "SI");
            string cache = Path.Combine(SyncAPI.GetTempFolderPath(ProductId, Version), projectId);
            Directory.CreateDirectory(cache);
            File.WriteAllText(Path.Combine(cache, "prefs.zip"), "not a zip archive");

            Assert.False(plugin.RefreshPrefsFromCache(projectId));
            Assert.Equal(ProductStatus.SYNCERROR, syncAPI.GetStatus(ProductId, Version, projectId));
            Assert.Equal(new[] { "units.cfg" }, Directory.GetFiles(live).Select(Path.GetFileName));
        }
    }

    public class CacheCopyTests
    {
        [Fact]
        public void A_cached_blob_is_copied_into_its_nested_folders()
        {
            string root = Path.Combine(Path.GetTempPath(), "prefsync-copy-" + Guid.NewGuid().ToString("N"));
            string cache = Directory.CreateDirectory(Path.Combine(root, "cache", "a", "bb", "c")).Parent.Parent.Parent.FullName;
            File.WriteAllText(Path.Combine(cache, "a", "bb", "c", "units.cfg"), "SI");
            string live = Directory.CreateDirectory(Path.Combine(root, "live")).FullName;
            try
            {
                Assert.True(Utilities.CopyBlobToRootFolder(live, cache, "/a/bb/c/units.cfg"));
                Assert.Equal("SI", File.ReadAllText(Path.Combine(live, "a", "bb", "c", "units.cfg")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
