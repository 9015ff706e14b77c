using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Bentley.AppInstall.Helper;
using Xunit;

namespace Bentley.AppInstall.Tests
{
    public class InstallSessionTests
    {
        /// <summary>
        /// The session writes the queued packages to a manifest for the install program; without
        /// that program beside the library, Start reports 2 and starts nothing.
        /// </summary>
        [Fact]
        public void StartWritesTheManifestAndReportsAMissingInstallProgram()
        {
            var session = new AppInstall();
            var messages = new List<string>();
            session.InstallAppMessage += (s, e) => messages.Add(e.Message);
            Assert.True(session.AddInstallPackage("42", "/downloads/setup.exe", "/quiet", "hash42", "/logs/setup.log", "/log"));

            Assert.Equal(2, session.Start());

            Assert.False(session.IsInstallAppRunning);
            string created = messages.Single(m => m.Contains("Successfully created manifest file"));
            string manifestPath = created.Substring(created.IndexOf('/'));
            AppInstallManifest manifest;
            using (var reader = new StreamReader(manifestPath))
                manifest = (AppInstallManifest)new XmlSerializer(typeof(AppInstallManifest)).Deserialize(reader);
            File.Delete(manifestPath);
            AppInstallManifestPackage package = Assert.Single(manifest.Packages);
            Assert.Equal("42", package.Id);
            Assert.Equal("/downloads/setup.exe", package.FilePath);
            Assert.Equal("/quiet", package.CommandLineArguments);
            Assert.Equal("hash42", package.FileHash);
        }
    }
}
