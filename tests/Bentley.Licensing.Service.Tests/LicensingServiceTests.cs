using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.Service;
using Bentley.Licensing.Service.License;
using Microsoft.Win32;
using Xunit;

namespace Bentley.Licensing.Service.Tests
{
    /// <summary>
    /// The licensing service started by its own Program.Main and a client that joins it through the
    /// client API, both in an application domain whose configuration is this assembly's App.config
    /// (the service's net.tcp endpoint and the client's).
    /// </summary>
    public class LicensingSession : MarshalByRefObject
    {
        private const string InstallKey = @"SOFTWARE\Bentley\LicenseService\Install";
        private object m_previousLocation;

        public void Start()
        {
            // The client finds the service's program through its install location.
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousLocation = key.GetValue("Location");
                key.SetValue("Location", AppDomain.CurrentDomain.BaseDirectory);
            }
            typeof(LicenseService).Assembly.GetType("Bentley.Licensing.Service.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        public void Stop()
        {
            // What "Bentley.Licensing.Service.exe -shutdown" signals.
            EventWaitHandle.OpenExisting(SessionEventNames.Shutdown).Set();
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation == null)
                    key.DeleteValue("Location", false);
                else
                    key.SetValue("Location", m_previousLocation);
            }
        }

        public string Status(int productId)
        {
            using (var api = new ServiceClientAPI())
                return api.GetStatus(productId, "").ToString();
        }

        public string StartLicense(int productId)
        {
            using (var api = new ServiceClientAPI())
            {
                var status = api.StartLicense(IntPtr.Zero, new Product { Id = productId, FeatureString = "", Version = "1.0.0.0", Name = "" }, null, Guid.Empty);
                return status.Code + " " + status.UsageId;
            }
        }

    }

    public sealed class LicensingServiceFixture : IDisposable
    {
        public LicensingSession Session { get; private set; }

        public LicensingServiceFixture()
        {
            Assembly tests = typeof(LicensingSession).Assembly;
            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(tests.Location),
                ConfigurationFile = tests.Location + ".config"
            };
            AppDomain domain = AppDomain.CreateDomain("licensing", null, setup);
            Session = (LicensingSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(LicensingSession).FullName);
            Session.Start();
        }

        public void Dispose()
        {
            // The domain is left to the process's end, as unloading it while WCF threads wind down can abort under Mono.
            Session.Stop();
        }
    }

    public class LicensingServiceTests : IClassFixture<LicensingServiceFixture>
    {
        private readonly LicensingSession m_session;

        public LicensingServiceTests(LicensingServiceFixture fixture)
        {
            m_session = fixture.Session;
        }

        // Nobody is signed in and the entitlement service refuses, so the service refuses the start:
        // not entitled, no usage id.
        [Fact]
        public void StartLicenseIsRefusedEndToEnd()
        {
            Assert.Equal("NotEntitled " + Guid.Empty, m_session.StartLicense(1000));
        }

        // The same refusal for the product's status, asked with no version as the client API asks it,
        // for a product that no start has stored a status for, so the service works it out afresh.
        [Fact]
        public void ProductStatusIsNotEntitled()
        {
            Assert.Equal("NotEntitled", m_session.Status(987654));
        }
    }
}
