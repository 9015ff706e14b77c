using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using Bentley.Tests;
using Bentley.Update.Data;
using Microsoft.Win32;
using Xunit;

namespace Bentley.Update.Client.Tests
{
    /// <summary>
    /// A session of the update client against a local server that plays the directory service
    /// (reached through the default proxy, as the client asks it over https) and the update
    /// service it names, which also serves the package. The installed product is a bundle
    /// registered in the (file-backed) registry, as an installer registers it.
    /// </summary>
    public class UpdateCheckTests : IDisposable
    {
        const string UpgradeCode = "{6A1C5D2E-3B4F-4A5B-8C9D-0E1F2A3B4C5D}";
        const string BundleKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{0F1E2D3C-4B5A-4978-8695-A4B3C2D1E0F9}";
        const string PackageBody = "the installer of version 2";

        private readonly X509Certificate2 m_certificate;
        private readonly LocalServer m_server;
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "update-client-" + Guid.NewGuid().ToString("N"));
        private string m_manifestHash = Hash(PackageBody);
        private bool m_updateServiceDown;
        private bool m_architectureGiven = true;

        public UpdateCheckTests()
        {
            using (Stream pfx = typeof(UpdateCheckTests).Assembly.GetManifestResourceStream("directory.pfx"))
            using (var bytes = new MemoryStream())
            {
                pfx.CopyTo(bytes);
                m_certificate = new X509Certificate2(bytes.ToArray(), "");
            }
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                cert != null && cert.GetCertHashString() == m_certificate.Thumbprint;
            m_server = new LocalServer(Serve, m_certificate);
            WebRequest.DefaultWebProxy = new WebProxy(m_server.Url);

            using (RegistryKey bundle = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(BundleKey))
            {
                bundle.SetValue("BundleUpgradeCode", new[] { UpgradeCode }, RegistryValueKind.MultiString);
                bundle.SetValue("BundleProviderKey", "{0F1E2D3C-4B5A-4978-8695-A4B3C2D1E0F9}");
                bundle.SetValue("BundleTag", "BentleyRegistration;LCID=1033");
                bundle.SetValue("DisplayName", "Example Product");
                bundle.SetValue("DisplayVersion", "1.0.0.0");
            }

            Directory.CreateDirectory(m_folder);
            Database.INSTANCE.Initialize(Path.Combine(m_folder, "update.db"));
        }

        static string Hash(string text)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        private Tuple<int, string> Serve(LocalServer.Request request)
        {
            string path = request.Path.StartsWith("http") ? new Uri(request.Path).PathAndQuery : request.Path;
            if (path.StartsWith("/WebService/GetUrl?url=AppUpdateServiceV1Url"))
                return Tuple.Create(200, "{\"result\":{\"url\":\"" + (m_updateServiceDown ? "http://127.0.0.1:9/updates" : m_server.Url + "/updates") + "\"}}");
            if (path == "/updates" && request.Method == "POST")
                return Tuple.Create(200, "{\"Status\":0,\"Updates\":[{\"PackageID\":42,\"PackageType\":\"Product\",\"Priority\":\"RECOMMENDED_UPDATE\","
                    + "\"DeliverableName\":\"Example Product 2\",\"UpgradeCode\":\"" + UpgradeCode.Trim('{', '}') + "\",\"VersionString\":\"2.0.0.0\","
                    + "\"Language\":1033," + (m_architectureGiven ? "\"PackageArchitecture\":\"X86\"," : "") + "\"ReleaseDate\":\"2026-01-02\",\"URI\":\"" + m_server.Url + "/packages/setup.exe\","
                    + "\"FileHash\":\"" + m_manifestHash + "\"}]}");
            if (path == "/packages/setup.exe")
                return Tuple.Create(200, PackageBody);
            return Tuple.Create(404, "");
        }

        public void Dispose()
        {
            UpdateClientModel.Model.CloseSession(true, true);
            WebRequest.DefaultWebProxy = null;
            ServicePointManager.ServerCertificateValidationCallback = null;
            m_server.Dispose();
            RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKeyTree(BundleKey, false);
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        /// <summary>Runs a check in a new session, signed in with a token, and returns what it found.</summary>
        private CheckCompleteArgs Check()
        {
            UpdateClientModel model = UpdateClientModel.Model;
            CheckCompleteArgs result = null;
            var done = new ManualResetEventSlim();
            EventHandler<CheckBeginArgs> signIn = (s, e) =>
            {
                var token = new XmlDocument();
                token.LoadXml("<Token>signed-in</Token>");
                e.SecurityToken = new GenericXmlSecurityToken(token.DocumentElement, null, DateTime.UtcNow, DateTime.UtcNow.AddHours(1), null, null, null);
            };
            EventHandler<CheckCompleteArgs> complete = (s, e) => { result = e; done.Set(); };
            model.CheckUpdateBegin += signIn;
            model.CheckUpdateComplete += complete;
            try
            {
                model.StartSession(Database.INSTANCE.Settings);
                model.CheckUpdates();
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
                return result;
            }
            finally
            {
                model.CheckUpdateBegin -= signIn;
                model.CheckUpdateComplete -= complete;
            }
        }

        /// <summary>Plans and downloads the found packages into the test folder; returns how each ended.</summary>
        private List<DownloadPackageCompleteArgs> Download(string packagePath = null)
        {
            UpdateClientModel model = UpdateClientModel.Model;
            var results = new List<DownloadPackageCompleteArgs>();
            var done = new ManualResetEventSlim();
            EventHandler<PlanBeginArgs> folder = (s, e) => { e.DownloadFolder = m_folder; e.UserDefinedDownloadFolder = true; };
            EventHandler<PlanBeginPackageArgs> path = (s, e) => { if (packagePath != null) e.FilePath = packagePath; };
            model.PlanUpdatePackageBegin += path;
            EventHandler<DownloadPackageCompleteArgs> package = (s, e) => { lock (results) results.Add(e); };
            EventHandler<DownloadCompleteArgs> complete = (s, e) => done.Set();
            model.PlanUpdateBegin += folder;
            model.DownloadPackageComplete += package;
            model.DownloadComplete += complete;
            try
            {
                model.Plan();
                model.Download();
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
                return results;
            }
            finally
            {
                model.PlanUpdateBegin -= folder;
                model.PlanUpdatePackageBegin -= path;
                model.DownloadPackageComplete -= package;
                model.DownloadComplete -= complete;
            }
        }

        [Fact]
        public void CheckFindsTheNewerVersionOfTheInstalledBundleAndDownloadsIt()
        {
            CheckCompleteArgs found = Check();

            Assert.Equal(HttpStatusCode.OK, found.StatusCode);
            CheckUpdatePackage update = Assert.Single(found.Updates);
            Assert.Equal("42", update.PackageId);
            Assert.Equal("2.0.0.0", update.Version);
            LocalServer.Request asked = m_server.Requests.Single(r => r.Method == "POST");
            Assert.Contains(UpgradeCode.Trim('{', '}'), asked.Body);
            Assert.Contains("\"Version\":\"1.0.0.0\"", asked.Body);
            Assert.True(DateTime.Now - Database.INSTANCE.Settings.LastCheckUpdateDate < TimeSpan.FromMinutes(5));

            DownloadPackageCompleteArgs downloaded = Assert.Single(Download());
            Assert.Equal(DownloadCompleteState.SUCCESS, downloaded.DownloadState);
            Assert.Equal(PackageBody, File.ReadAllText(downloaded.FilePath));
        }

        [Fact]
        public void DownloadWhoseHashDiffersFromTheManifestIsRefused()
        {
            m_manifestHash = Hash("another installer");
            Assert.Single(Check().Updates);

            List<DownloadPackageCompleteArgs> downloads = Download();

            // The session reports a failed download more than once; none succeeds.
            Assert.NotEmpty(downloads);
            Assert.All(downloads, d => Assert.Equal(DownloadCompleteState.FAILED, d.DownloadState));
            Assert.All(downloads, d => Assert.Equal(State.FAILED_DOWNLOAD, d.State));
            Assert.Contains(downloads, d => d.ErrorCode == 1306);
        }

        [Fact]
        public void CorruptCachedPackageIsDownloadedAgain()
        {
            string cached = Path.Combine(m_folder, "setup.exe");
            File.WriteAllText(cached, "a truncated installer");
            Assert.Single(Check().Updates);

            List<DownloadPackageCompleteArgs> downloads = Download(cached);

            Assert.Equal(DownloadCompleteState.SUCCESS, Assert.Single(downloads).DownloadState);
            Assert.Equal(PackageBody, File.ReadAllText(cached));
            Assert.Contains(m_server.Requests, r => r.Method == "GET" && r.Path.EndsWith("/packages/setup.exe"));
        }

        [Fact]
        public void ManifestEntryWithoutHashIsNotOffered()
        {
            m_manifestHash = "";
            CheckCompleteArgs found = Check();

            Assert.Equal(HttpStatusCode.OK, found.StatusCode);
            Assert.Empty(found.Updates);
            Assert.Empty(found.Products);
        }

        [Fact]
        public void ManifestEntryWithoutArchitectureIsStillOffered()
        {
            m_architectureGiven = false;

            CheckUpdatePackage update = Assert.Single(Check().Updates);
            Assert.Equal("42", update.PackageId);
        }

        [Fact]
        public void OfflineDirectoryServiceGivesNoUpdatesAndAsksNothingFurther()
        {
            m_server.Dispose();

            CheckCompleteArgs found = Check();

            Assert.Empty(found.Updates);
            Assert.Empty(found.Products);
            Assert.DoesNotContain(m_server.Requests, r => r.Method == "POST");
        }
    }
}
