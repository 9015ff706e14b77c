using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using Bentley.Update.Client;
using Microsoft.Win32;
using Xunit;
using DirectoryServer = Bentley.Tests.LocalServer;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>
    /// Update checks through the client: the installed product (a bundle in the registry) is offered the update
    /// that the update service lists. A local server plays the directory service (reached through the default
    /// proxy, as the client asks it over https) and the update service it names.
    /// </summary>
    public class UpdateCheckTests : IDisposable
    {
        private const string UpgradeCode = "{7B2D6E3F-4C5A-4B6C-9D0E-1F2A3B4C5D6E}";
        private const string BundleKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{1F2E3D4C-5B6A-4089-97A6-B5C4D3E2F1A0}";

        private readonly X509Certificate2 m_certificate;
        private readonly DirectoryServer m_server;

        public UpdateCheckTests()
        {
            DataFolder.Use();
            using (Stream pfx = typeof(UpdateCheckTests).Assembly.GetManifestResourceStream("directory.pfx"))
            using (var bytes = new MemoryStream())
            {
                pfx.CopyTo(bytes);
                m_certificate = new X509Certificate2(bytes.ToArray(), "");
            }
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                cert != null && cert.GetCertHashString() == m_certificate.Thumbprint;
            m_server = new DirectoryServer(Serve, m_certificate);
            WebRequest.DefaultWebProxy = new WebProxy(m_server.Url);
            using (RegistryKey bundle = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(BundleKey))
            {
                bundle.SetValue("BundleUpgradeCode", new[] { UpgradeCode }, RegistryValueKind.MultiString);
                bundle.SetValue("BundleProviderKey", "{1F2E3D4C-5B6A-4089-97A6-B5C4D3E2F1A0}");
                bundle.SetValue("BundleTag", "BentleyRegistration;LCID=1033");
                bundle.SetValue("DisplayName", "Example Viewer");
                bundle.SetValue("DisplayVersion", "1.0.0.0");
            }
        }

        public void Dispose()
        {
            UpdateClientModel.Model.CloseSession(true, true);
            WebRequest.DefaultWebProxy = null;
            ServicePointManager.ServerCertificateValidationCallback = null;
            m_server.Dispose();
            RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKeyTree(BundleKey, false);
        }

        private Tuple<int, string> Serve(DirectoryServer.Request request)
        {
            string path = request.Path.StartsWith("http") ? new Uri(request.Path).PathAndQuery : request.Path;
            if (path.StartsWith("/WebService/GetUrl?url=AppUpdateServiceV1Url"))
                return Tuple.Create(200, "{\"result\":{\"url\":\"" + m_server.Url + "/updates\"}}");
            if (path == "/updates" && request.Method == "POST")
                return Tuple.Create(200, "{\"Status\":0,\"Updates\":[{\"PackageID\":77,\"PackageType\":\"Product\",\"Priority\":\"RECOMMENDED_UPDATE\","
                    + "\"DeliverableName\":\"Example Viewer 2\",\"UpgradeCode\":\"" + UpgradeCode.Trim('{', '}') + "\",\"VersionString\":\"2.0.0.0\","
                    + "\"Language\":1033,\"PackageArchitecture\":\"X86\",\"ReleaseDate\":\"2026-01-02\",\"URI\":\"" + m_server.Url + "/setup.exe\","
                    + "\"FileHash\":\"AAAA\"}]}");
            return Tuple.Create(404, "");
        }

        [Fact]
        public void A_check_finds_the_update_and_keeps_the_state_the_user_already_reached()
        {
            Manager manager = Manager.GetManager();
            Bentley.Update.Data.Database.INSTANCE.Settings.GetPackageSetting("77").State = (int)State.DOWNLOADED;
            CheckCompleteArgs result = null;
            var done = new ManualResetEventSlim();
            EventHandler<CheckBeginArgs> signedIn = (s, e) =>
            {
                var token = new XmlDocument();
                token.LoadXml("<Token>signed-in</Token>");
                e.SecurityToken = new GenericXmlSecurityToken(token.DocumentElement, null, DateTime.UtcNow, DateTime.UtcNow.AddHours(1), null, null, null);
            };
            EventHandler<CheckCompleteArgs> complete = (s, e) => { result = e; done.Set(); };
            UpdateClientModel.Model.CheckUpdateBegin += signedIn;
            UpdateClientModel.Model.CheckUpdateComplete += complete;
            try
            {
                Assert.True(manager.CheckUpdates(UpgradeCode, false, 0));

                Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
                CheckUpdatePackage update = result.Updates.Concat(result.Products).Single();
                Assert.Equal("2.0.0.0", update.Version);
                Assert.Equal(State.DOWNLOADED, update.State);
            }
            finally
            {
                UpdateClientModel.Model.CheckUpdateBegin -= signedIn;
                UpdateClientModel.Model.CheckUpdateComplete -= complete;
            }
        }
    }
}
