using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Bentley.Structural.PropertyCatalog.ServerData;
using Xunit;

namespace Bentley.Structural.PropertyCatalog.ServerData.Tests
{
    // The server contract over the shipped catalogue (CatalogData beside the assemblies), as the
    // catalogue service hosts it: its database manager loads the configuration, the XML catalogue
    // and the SQL CE driver on the catalogue file.
    public class CatalogServerTests
    {
        private static SpcServerContract Connect()
        {
            SpcServerContract server = new SpcServerContract();
            Assert.True(server.Initialize("1.0", "en-US"));
            return server;
        }

        [Fact]
        public void ListsTheSectionTypesByTemplate()
        {
            SpcServerContract server = Connect();

            Assert.Equal(new[] { "WideFlange:W", "WideFlange:S" }, server.GetSectionTypeNames());
            SCSSectionType w = server.GetSectionType("W");
            Assert.Equal("W shapes", w.DisplayName);
            Assert.Contains("tw", w.Template.Properties.Keys);
        }

        [Fact]
        public void ReadsASectionAndAMaterial()
        {
            SpcServerContract server = Connect();

            SCSQueryResult section = server.QuerySingleSection("S,W", "W12X26");
            Assert.True(section.Successful);
            Assert.Equal("W", section.TypeID);
            DataRow row = section.Table.Rows[0];
            Assert.Equal(12.2, (double)row["d"], 6);
            Assert.Equal(6.49, (double)row["bf"], 6);
            Assert.False((bool)row["Obsolete"]);

            SCSQueryResult material = server.QueryMaterial("ASTM", "", "Name = 'A992'", "", false);
            Assert.True(material.Successful);
            Assert.Equal(1, material.DataCount);
            Assert.Equal(50.0, (double)material.Table.Rows[0]["Fy"], 6);
        }

        [Fact]
        public void AnUnknownSectionIsNotFound()
        {
            SpcServerContract server = Connect();

            SCSQueryResult result = server.QuerySingleSection("W,S", "W99X1");
            Assert.False(result.Successful);
            Assert.Null(result.Table);
            Assert.Throws<KeyNotFoundException>(() => server.QuerySingleSection("HP", "HP10X42"));
        }

        [Fact]
        public void AQueryFiltersEveryTypeItSpansAndSorts()
        {
            SpcServerContract server = Connect();

            SCSQueryResult shallow = server.QuerySection("W,S", "", "d < 9", "", false);
            Assert.True(shallow.Successful);
            Assert.Equal(new[] { "S8X23" }, Designations(shallow));

            SCSQueryResult sorted = server.QuerySection("W", "", "", "d desc", false);
            Assert.True(sorted.Successful);
            Assert.Equal(new[] { "W14X22", "W12X26", "W10X49" }, Designations(sorted));
        }

        [Fact]
        public void AClientFileLikeTheServerFileIsUpToDate()
        {
            SpcServerContract server = Connect();
            string file = SCDBManagerSingleton.Instance.GetDataDir("1.0") + "Shapes.xml";
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(file))
            {
                string hash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
                Assert.True(server.CheckFileMD5("%DataDir%Shapes.xml", hash));
            }
        }

        [Fact]
        public void ALockedPropertyReadFromTheWireKeepsItsValue()
        {
            SCSProperty property = new SCSProperty("d");
            property.SValue = "12.2";
            property.Lock();
            Assert.Equal("12.2", RoundTrip(property).SValue);
        }

        [Fact]
        public void ATemplateReadFromTheWireKeepsItsIgnoredStockProperties()
        {
            // The service reads a template that a client sends (UpdateSCSTemplates) with the data
            // contract serializer, which runs no constructor or field initializer.
            SCSSectionTemplate section = new SCSSectionTemplate();
            section.IgnoreStockProperty.Add("J");
            Assert.Equal(new[] { "J" }, RoundTrip(section).IgnoreStockProperty);

            CMSSPipeSupportTemplate pipeSupport = new CMSSPipeSupportTemplate();
            pipeSupport.IgnoreStockProperty.Add("J");
            Assert.Equal(new[] { "J" }, RoundTrip(pipeSupport).IgnoreStockProperty);
        }

        private static string[] Designations(SCSQueryResult result)
        {
            return result.Table.Rows.Cast<DataRow>().Select(r => (string)r["Designation"]).ToArray();
        }

        private static T RoundTrip<T>(T template)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, template);
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }
}
