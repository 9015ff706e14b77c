/*
 * Builds temporary Open Packaging Convention files with core properties and, optionally, an
 * extended-properties part. It then checks that PackageSummaryInformation reads both kinds of
 * property, defaults the extended ones when the part is absent and throws on bad data.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using Bentley.General;
using Xunit;

namespace Bentley.General.Tests
{
    public class SummaryInformationTests
    {
        /// <summary>
        /// Relationship type that links the package to its extended-properties part; without it
        /// that part would not be found through the package relationships.
        /// </summary>
        const string ExtendedRelationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";

        /// <summary>
        /// A null body writes core properties only. Otherwise the body is wrapped in a Properties
        /// root in the extended-properties namespace. The caller deletes the returned file.
        /// </summary>
        static string MakePackage(string appXmlBody)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".docx");
            // FileMode.Create overwrites any existing file, and disposing the package writes it
            // out.
            using (Package package = Package.Open(path, FileMode.Create))
            {
                package.PackageProperties.Title = "Bridge report";
                package.PackageProperties.Creator = "J. Smith";
                package.PackageProperties.Created = new DateTime(2020, 5, 4, 0, 0, 0, DateTimeKind.Utc);
                if (appXmlBody != null)
                {
                    var uri = new Uri("/docProps/app.xml", UriKind.Relative);
                    PackagePart part = package.CreatePart(uri, "application/vnd.openxmlformats-officedocument.extended-properties+xml");
                    byte[] xml = Encoding.UTF8.GetBytes("<Properties xmlns=\"http://schemas.openxmlformats.org/officeDocument/2006/extended-properties\">" + appXmlBody + "</Properties>");
                    // The part stream is disposed before the package is closed.
                    using (Stream s = part.GetStream()) s.Write(xml, 0, xml.Length);
                    package.CreateRelationship(uri, TargetMode.Internal, ExtendedRelationship);
                }
            }
            return path;
        }

        [Fact]
        public void ReadsCoreAndExtendedDocProps()
        {
            // Maps Company, Pages to PageCount, TotalTime to EditTime (unsigned minutes value 45)
            // and Application to AppName.
            string path = MakePackage("<Company>Acme</Company><Pages>12</Pages><TotalTime>45</TotalTime><Application>Writer</Application>");
            try
            {
                var info = new PackageSummaryInformation(path);
                Assert.True(info.Initialized);
                Assert.Equal("Bridge report", info.Title);
                // Author is read from the core Creator property.
                Assert.Equal("J. Smith", info.Author);
                Assert.Equal(2020, info.Created.Year);
                Assert.Equal("Acme", info.Company);
                Assert.Equal("Writer", info.AppName);
                Assert.Equal(12, info.PageCount);
                Assert.Equal(45u, info.EditTime);
                // LastPrinted was never set, so it stays at DateTime.MinValue.
                Assert.Equal(DateTime.MinValue, info.LastPrinted);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void MissingExtendedPartLeavesDefaultsAndBadDataThrows()
        {
            string coreOnly = MakePackage(null);
            string badPages = MakePackage("<Pages>many</Pages>");
            try
            {
                var info = new PackageSummaryInformation(coreOnly);
                Assert.True(info.Initialized);
                Assert.Equal("Bridge report", info.Title);
                // Without the extended part, reading still succeeds: Company stays null and
                // PageCount stays 0.
                Assert.Null(info.Company);
                Assert.Equal(0, info.PageCount);
                // A non-numeric Pages value makes the constructor throw instead of falling back to
                // 0.
                Assert.Throws<FormatException>(() => new PackageSummaryInformation(badPages));
                // .NET throws FileNotFoundException here, Mono ArgumentException.
                Assert.ThrowsAny<Exception>(() => new PackageSummaryInformation(badPages + ".missing"));
            }
            finally { File.Delete(coreOnly); File.Delete(badPages); }
        }
    }
}
