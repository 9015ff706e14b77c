using System;
using System.IO;
using System.Reflection;
using Bentley.Structural.PropertyCatalog.ServerData;
using Xunit;

namespace Bentley.Structural.PropertyCatalog.ServerData.Tests
{
    // The catalogue's database manager on a catalogue written here, loaded as the server contract
    // loads it. The manager is a singleton that keeps the first configuration it reads, so each
    // case makes its own through the private constructor and leaves the shared one alone.
    public class CatalogManagerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "spc" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        private string WriteCatalogue()
        {
            Write(dir, "CatalogConfig.xml", "<SCORECONFIGURATIONS><SCORECONFIG version=\"1.0\"><SHAPES>Shapes.xml</SHAPES>"
                + "<SECTIONTEMPLATES>SectionTemplates.xml</SECTIONTEMPLATES><DECKSHAPES>DeckMasters.xml</DECKSHAPES>"
                + "<JOISTSHAPES>JoistMasters.xml</JOISTSHAPES></SCORECONFIG><SCORECONFIG version=\"10.0\" /></SCORECONFIGURATIONS>");
            string data = Path.Combine(dir, "1.0");
            Write(data, "Shapes.xml", "<Shapes><Shape ID=\"Box\" /><Shape ID=\"Tube\" Published=\"true\" /></Shapes>");
            Write(data, "DeckMasters.xml", "<Masters><MetalDeckMasterTemplate ID=\"Deck\" Published=\"true\" />"
                + "<MetalDeckMasterTemplate ID=\"WideDeck\" Parent=\"Deck\" Published=\"true\" /></Masters>");
            Write(data, "JoistMasters.xml", "<Masters><JoistMasterTemplate ID=\"K\" Published=\"true\" />"
                + "<JoistMasterTemplate ID=\"KCS\" Parent=\"K\" Published=\"true\" /></Masters>");
            // The index names Old.xml, whose template was renamed inside the file.
            Write(data, "SectionTemplates.xml", "<SectionTemplates><SectionTemplate ID=\"Old\"><Definition>Old.xml</Definition></SectionTemplate>"
                + "<SectionTemplate ID=\"Tee\"><Definition>Tee.xml</Definition></SectionTemplate></SectionTemplates>");
            Write(Path.Combine(data, "Transkit", "en-US"), "SectionTemplates.xml",
                "<SectionTemplates><SectionTemplate ID=\"Old\" name=\"Old tees\">Tees</SectionTemplate></SectionTemplates>");
            Write(Path.Combine(data, "SectionTemplates"), "Old.xml", "<SectionTemplate ID=\"Renamed\" />");
            Write(Path.Combine(data, "SectionTemplates"), "Tee.xml", "<SectionTemplate ID=\"Tee\" />");
            return Path.Combine(dir, "CatalogConfig.xml");
        }

        private static void Write(string dir, string name, string xml)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), xml);
        }

        private static SCDBManagerSingleton Manager(string configFile)
        {
            SCDBManagerSingleton manager = (SCDBManagerSingleton)Activator.CreateInstance(typeof(SCDBManagerSingleton), true);
            manager.SetConfigFile(configFile);
            return manager;
        }

        private SpcServerContractInfo Load(ref string version)
        {
            SCDBManagerSingleton manager = Manager(WriteCatalogue());
            Assert.True(manager.IsProperlyConfigured());
            SpcServerContractInfo c = new SpcServerContractInfo();
            typeof(SpcServerContractInfo).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, null);
            string culture = "en-US";
            manager.GetScoreDatabase(ref version, ref culture, ref c.UnitSystems, ref c.LocalConventions, ref c.TablePropertyTypes,
                ref c.MaterialTemplates, ref c.MaterialTypes, ref c.Shapes, ref c.SectionTemplates, ref c.SectionTypes,
                ref c.MetalDeckMasterCollection, ref c.MetalDeckTemplates, ref c.MetalDeckTypes,
                ref c.JoistMasterCollection, ref c.JoistTemplates, ref c.JoistTypes, ref c.AntennaTemplates, ref c.AntennaTypes,
                ref c.PipeSupportMasters, ref c.PipeSupportTemplates, ref c.PipeSupportTypes);
            return c;
        }

        [Fact]
        public void AVersionIsMatchedByWholeNumbers()
        {
            string version = "1";
            Load(ref version);
            Assert.Equal("1.0", version);
        }

        [Fact]
        public void AMissingConfigurationIsNotConfigured()
        {
            Assert.False(Manager(Path.Combine(dir, "CatalogConfig.xml")).IsProperlyConfigured());
        }

        [Fact]
        public void AShapeWithoutAPublishedFlagLoadsUnpublished()
        {
            string version = "1.0";
            SpcServerContractInfo catalogue = Load(ref version);
            Assert.Equal(2, catalogue.Shapes.Count);
            Assert.False(catalogue.Shapes["Box"].IsPublished);
        }

        [Fact]
        public void AMasterTemplateWithAParentLoads()
        {
            string version = "1.0";
            SpcServerContractInfo catalogue = Load(ref version);
            Assert.True(catalogue.MetalDeckMasterCollection.ContainsKey("WideDeck"));
            Assert.True(catalogue.JoistMasterCollection.ContainsKey("KCS"));
        }

        [Fact]
        public void ASectionTemplateRenamedInItsDefinitionDoesNotStopTheLoad()
        {
            string version = "1.0";
            SpcServerContractInfo catalogue = Load(ref version);
            Assert.True(catalogue.SectionTemplates.ContainsKey("Tee"));
            Assert.False(catalogue.SectionTemplates.ContainsKey("Old"));
        }

        [Fact]
        public void SavingAnExistingSectionTemplateRewritesItsDefinition()
        {
            string configFile = WriteCatalogue();
            SCDBManagerSingleton manager = Manager(configFile);
            Assert.True(manager.IsProperlyConfigured());
            SCSSectionTemplate tee = new SCSSectionTemplate("Tee", SCSSectionCategory.SolidSection);
            tee.DefinitionFile = "Tee.xml";
            SCSProperty depth = new SCSProperty("d");
            depth.SetAttribute(SCSProperty.DBLinkAttribute, "");
            tee.Properties.Add(depth.ID, depth);

            Assert.NotEqual("", manager.SaveSectionTemplate("1.0", tee));
            string templates = Path.Combine(dir, "1.0", "SectionTemplates");
            Assert.Contains("\"d\"", File.ReadAllText(Path.Combine(templates, "Tee.xml")));
            Assert.True(File.Exists(Path.Combine(templates, "Transkit", "en-US", "Tee.xml")));
        }
    }
}
