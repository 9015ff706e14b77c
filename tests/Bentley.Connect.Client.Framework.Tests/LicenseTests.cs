using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Bentley.Connect.Client.Framework.Licensing;
using Bentley.Connect.Licensing;
using Xunit;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>
    /// Licences go through the licence server client, whose stand-in refuses: no licence and no usage session is
    /// ever granted, whatever the product, attributes or kind of licence.
    /// </summary>
    public class LicenseTests
    {
        [Fact]
        public void A_desktop_licence_is_refused_and_a_restart_of_it_fails()
        {
            var attributes = new ClientAttributeCollection { new ClientAttribute { Key = "Region", Value = "EU" } };
            using (var license = new BentleyLicense(1000, "F1", "1.0.0.0", "Viewer", true, attributes))
            {
                var messages = new List<string>();
                license.LogLicMessage += (s, e) => messages.Add(e.Message);

                license.StartLicense();

                Assert.True(license.IsDesktopLicenseStarted);
                Assert.Equal(Guid.Empty, license.UsageID);
                Assert.Contains(messages, m => m.StartsWith("SELECTServer name or site activation key missing for productId 1000"));
                Assert.Contains(messages, m => m.StartsWith("StartDesktopLicense[Viewer (1000)] = "));
                Assert.Contains("License restart failed", Assert.Throws<Exception>(() => license.RestartDesktopLicense()).Message);
            }
        }

        [Fact]
        public void A_server_licence_heartbeat_is_refused()
        {
            using (var license = new BentleyLicense(1001, "", "1.0.0.0", "Server", false))
            using (var heartbeat = new ManualResetEventSlim())
            {
                license.LogLicMessage += (s, e) => { if (e.Message.StartsWith("StartServerLicense[Server (1001)]")) heartbeat.Set(); };

                license.StartLicense();

                Assert.True(heartbeat.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(SelectServer.Client.LicenseStatus.Error, license.AddLicenseEntry());
                Assert.Equal(Guid.Empty, license.UsageID);
                license.StopLicense();
            }
        }

        [Fact]
        public void A_product_licence_of_the_framework_grants_no_usage_and_no_organization()
        {
            ILicense license = LicenseManager.CreateNewLicense(1002, "", "1.0.0.0", "Product",
                new List<LicenseAttribute> { new LicenseAttribute { Key = "Vendor", Value = "V" } });
            using (license)
            {
                license.StartLicense();

                Assert.True(license.IsDesktopLicenseStarted);
                Assert.Equal(Guid.Empty, license.StartAdditionalLicense(1003, "1.0.0.0"));
                Assert.Equal(0, license.Organization);
            }
        }
    }
}
