using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Bentley.Tests;
using Xunit;

namespace Bentley.AppInstall.App.Tests
{
    /// <summary>
    /// 042's install session in an application domain whose configuration is this assembly's App.config
    /// (the client endpoint of the install program's net.tcp service).
    /// </summary>
    public class SessionRunner : MarshalByRefObject
    {
        /// <summary>Queues the packages, starts the install program, installs each id; returns "id=error code" per completed install.</summary>
        public string[] Install(string[][] packages, string[] installs)
        {
            var session = new AppInstall();
            var completed = new List<string>();
            var done = new ManualResetEventSlim();
            // A failed install is reported twice: on its error and on its completion.
            session.InstallComplete += (s, e) => { lock (completed) completed.Add(e.PackageId + "=" + e.ErrorCode); if (e.PackageId == installs.Last()) done.Set(); };
            foreach (string[] package in packages)
                session.AddInstallPackage(package[0], package[1], "/quiet", "", null, null);
            int started = session.Start();
            if (started != 0)
                return new[] { "start=" + started + " " + session.ErrorMessage };
            foreach (string id in installs)
                session.Install(id);
            done.Wait(TimeSpan.FromMinutes(1));
            session.Close();
            return completed.ToArray();
        }
    }

    /// <summary>
    /// The install program (068) as 042's session starts it. The update service that gives each package's
    /// hash is a local server, reached through the proxy of http_proxy (the program asks it over https); the
    /// program's process trusts the server's certificate through a Mono trust store made for the test.
    /// </summary>
    public class InstallProgramTests : IDisposable
    {
        const string ProgramName = "Bentley.AppInstall.App";
        // The OpenSSL subject hash of the certificate: the file name under which Mono's TLS finds a trusted root.
        const string TrustedRootFile = "711acea2.0";

        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "app-install-" + Guid.NewGuid().ToString("N"));
        private readonly string m_requests = Path.Combine(Path.GetTempPath(), "WindowsInstaller.requests.log");
        private readonly string m_proxy = Environment.GetEnvironmentVariable("http_proxy");
        private readonly string m_config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly LocalServer m_server;

        public InstallProgramTests()
        {
            X509Certificate2 certificate;
            using (Stream pfx = typeof(InstallProgramTests).Assembly.GetManifestResourceStream("update-service.pfx"))
            using (var bytes = new MemoryStream())
            {
                pfx.CopyTo(bytes);
                certificate = new X509Certificate2(bytes.ToArray(), "");
            }
            string trust = Path.Combine(m_folder, ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trust);
            File.WriteAllText(Path.Combine(trust, TrustedRootFile), "-----BEGIN CERTIFICATE-----\n"
                + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
            m_server = new LocalServer(Serve, certificate);
            Environment.SetEnvironmentVariable("http_proxy", m_server.Url);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_folder);
            File.Delete(m_requests);
        }

        static string Hash(string text)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        // The update service's hash of package 42 is that of its file; of 43, that of another file.
        private Tuple<int, string> Serve(LocalServer.Request request)
        {
            if (request.Path.StartsWith("/AppUpdateServiceV1UpdateInfo/1?updateId="))
                return Tuple.Create(200, "{\"FileHash\":\"" + Hash(request.Path.EndsWith("=42") ? "patch 42" : "another patch") + "\"}");
            return Tuple.Create(404, "");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("http_proxy", m_proxy);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_config);
            m_server.Dispose();
            File.Delete(m_requests);
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        private static void WaitForProgramExit()
        {
            foreach (Process program in Process.GetProcesses().Where(p => DistributedProcessingController.ProcessNames.Of(p) == ProgramName))
                program.WaitForExit(30000);
        }

        private string Package(string name, string content)
        {
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void SessionInstallsThePackageWhoseHashMatchesAndRefusesTheOther()
        {
            string[][] packages = { new[] { "42", Package("update42.msp", "patch 42") }, new[] { "43", Package("update43.msp", "patch 43") } };
            Assembly tests = typeof(SessionRunner).Assembly;
            AppDomain domain = AppDomain.CreateDomain("install", null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(tests.Location),
                ConfigurationFile = tests.Location + ".config"
            });
            var runner = (SessionRunner)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(SessionRunner).FullName);

            string[] completed = runner.Install(packages, new[] { "42", "43", "99" });
            WaitForProgramExit();

            // 0: installed; 6: the file's hash is not the update service's; 1: no such package in the manifest.
            Assert.Equal(new[] { "42=0", "43=6", "43=6", "99=1" }, completed);
            string request = Assert.Single(File.ReadAllLines(m_requests));
            Assert.Contains("MsiApplyPatch", request);
            Assert.Contains("update42.msp\" MSIFASTINSTALL=7 REBOOT=ReallySuppress /quiet", request);
            Assert.Contains(m_server.Requests, r => r.Path.EndsWith("updateId=43"));
        }

        /// <summary>Runs the program on its own (no session); returns its exit code.</summary>
        private static int RunProgram(string arguments)
        {
            string program = Path.Combine(Path.GetDirectoryName(typeof(InstallProgramTests).Assembly.Location), ProgramName + ".exe");
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void ProgramRefusesMissingArgumentsAndAManifestThatIsNotTheSessionsOrNotAManifest()
        {
            string manifest = Package("session.bai", "<AppInstallManifest><Packages /></AppInstallManifest>");
            string notManifest = Package("other.bai", "not a manifest");

            Assert.Equal(87, RunProgram("pipe " + manifest));
            // 2: the manifest file is not there.
            Assert.Equal(2, RunProgram("pipe " + Path.Combine(m_folder, "missing.bai") + " " + Hash("missing")));
            Assert.Equal(13, RunProgram("pipe " + manifest + " " + Hash("another manifest")));
            // 276, of which a Linux exit status keeps the low byte.
            Assert.Equal(276 & 0xFF, RunProgram("pipe " + notManifest + " " + Hash("not a manifest")));
            // A refused manifest is kept; only a loaded one is deleted.
            Assert.True(File.Exists(manifest));
            Assert.True(File.Exists(notManifest));
        }
    }
}
