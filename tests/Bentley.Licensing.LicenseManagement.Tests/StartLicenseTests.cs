/*
 * Starts a licence through a StartLicenseHandler built from the engine's container, with nobody
 * signed in, and checks that the start is refused.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Autofac;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceInterface.V1;
using Xunit;
using Version = Bentley.Cloud.ThickClient.Version;

namespace Bentley.Licensing.LicenseManagement.Tests
{
    public class StartLicenseTests
    {
        // Nobody is signed in and the entitlement service can't grant anything, so starting a
        // licence for a product is refused: not entitled, and no usage is started.
        [Fact]
        public async Task StartLicenseIsRefusedWithoutEntitlement()
        {
            var manager = LicenseManager.GetManager();
            var services = manager.ServiceContainer;
            // The handler is built by hand from services resolved out of the manager's container,
            // so the test uses the same database, authentication and providers as the engine.
            var handler = new StartLicenseHandler(manager, services.Resolve<IDbManager>(), services.Resolve<IAuthentication>(),
                services.Resolve<IAccessKeyProvider>(), services.Resolve<IMachineConfigResolver>(), services.Resolve<IBuddiProvider>(),
                services.Resolve<IPolicyProvider>(), services.Resolve<ICloudTokenHandler>());
            // The process record describes the test's own process, with a fresh session id.
            var process = new ProcessRecord
            {
                ProcessId = Process.GetCurrentProcess().Id,
                MachineName = HostInfo.GetMachineName(),
                MachineSID = HostInfo.GetMachineSID(),
                Username = HostInfo.GetUserName(),
                UserSID = HostInfo.GetUserSID(),
                SessionId = Guid.NewGuid()
            };

            var response = await handler.StartLicense(IntPtr.Zero, new Product { Id = 1000, FeatureString = "", Version = new Version("1.0.0.0") },
                null, Guid.Empty, process, ProductType.Desktop);

            // The status code is compared as an int against NotEntitled, and the empty usage id
            // shows that no usage was started.
            Assert.Equal((int)LicenseStatus.NotEntitled, response.Status.Code);
            Assert.Equal(Guid.Empty, response.UsageId);
        }
    }
}
