/*
 * Tests calls that the licensing client refuses before reaching any service. xUnit builds a new
 * instance for each test, so the constructor and Dispose run around every test. The constructor
 * saves and removes the install location under HKEY_LOCAL_MACHINE, leaving the service looking
 * uninstalled. Dispose writes the saved value back. Tests that need a location set it themselves.
 * The tests therefore change the machine registry and need rights to write there.
 */
using System;
using System.IO;
using Bentley.Licensing.Client.API.V1;
using Microsoft.Win32;
using Xunit;

namespace Bentley.Licensing.Client.API.Tests
{
    /// <summary>
    /// Calls that the client API refuses before any service is reached: the licensing service is
    /// not installed (no install location), its program is missing from the install location, or
    /// a parameter is invalid. The install location is the registry value the client reads.
    /// </summary>
    public class ServiceClientErrorTests : IDisposable
    {
        private const string InstallKey = @"SOFTWARE\Bentley\LicenseService\Install";
        /// <summary>
        /// The location value found before the test, or null when there was none.
        /// </summary>
        private readonly object m_previousLocation;

        public ServiceClientErrorTests()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousLocation = key.GetValue("Location");
                // Passing false keeps DeleteValue from throwing when the value is already absent.
                key.DeleteValue("Location", false);
            }
        }

        public void Dispose()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousLocation != null)
                    key.SetValue("Location", m_previousLocation);
            }
        }

        [Fact]
        public void ServiceNotInstalled()
        {
            using (var api = new ServiceClientAPI())
            {
                Assert.False(api.IsLicenseServiceInstalled());
                Assert.False(api.IsRunning());
                var e = Assert.Throws<LicenseAPIException>(() => api.GetStatus(1000, ""));
                // The error code is compared as an int against the enum member.
                Assert.Equal((int)ConnectAClientError.LICENSE_SERVICE_NOT_INSTALLED, e.GetErrorCode());
            }
        }

        [Fact]
        public void ServiceProgramMissingFromItsInstallLocation()
        {
            // The folder exists but holds no service program, so the client finds the install
            // location and then fails to find the program in it.
            string folder = Path.Combine(Path.GetTempPath(), "licensing-client-tests");
            Directory.CreateDirectory(folder);
            using (var key = Registry.LocalMachine.CreateSubKey(InstallKey))
                key.SetValue("Location", folder);

            using (var api = new ServiceClientAPI())
            {
                // This case gives a FileNotFoundException naming the missing executable rather
                // than a LicenseAPIException.
                var e = Assert.Throws<FileNotFoundException>(() => api.StartLicenseService());
                Assert.Contains("Bentley.Licensing.Service.exe was not found", e.Message);
            }
        }

        [Fact]
        public void StopServerLicenseWithoutUsageIdIsRefused()
        {
            using (var api = new ServiceClientAPI())
            {
                // An empty GUID as the usage id is rejected as a parameter failure.
                var e = Assert.Throws<LicenseAPIException>(() => api.StopServerLicense(Guid.Empty));
                Assert.Equal((int)ConnectAClientError.PARAMETER_FAILURE, e.GetErrorCode());
            }
        }
    }
}
