using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.ECSchema.ECPlugin.Tests
    {
    /// <summary>
    /// The schema browser as the program reaches it: found by the EC system beside the FSR plug-in, asked by the
    /// navigation and image services about an FSR repository holding a schema written here.
    /// </summary>
    public class SchemaBrowserTests : IDisposable
        {
        private const string FsrPluginId = "Bentley.FsrECPlugin";
        private const string SchemaFullName = "Shop.01.00";
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""Shop"" nameSpacePrefix=""sh"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
  <ECClass typeName=""Gadget"" displayLabel=""Fancy Gadget"" isDomainClass=""True"">
    <BaseClass>Widget</BaseClass>
  </ECClass>
</ECSchema>";
        private readonly string m_root = Path.Combine (Path.GetTempPath (), "sb_" + Guid.NewGuid ().ToString ("N"));
        private readonly ECSession m_session = SessionManager.CreateSession ();
        private readonly RepositoryConnection m_connection;
        private readonly NavigationService m_navigation = NavigationServiceFactory.GetService ();

        public SchemaBrowserTests ()
            {
            RepositoryConnectionService connections = RepositoryConnectionServiceFactory.GetService ();
            IECInstance properties = connections.GetCreationProperties (m_session, FsrPluginId, null).Single ().CreateInstance ();
            properties["Location"].StringValue = m_root;
            connections.Create (m_session, FsrPluginId, properties, null);
            File.WriteAllText (Path.Combine (m_root, "FSR", SchemaFullName + ".ecschema.xml"), SchemaXml);
            m_connection = connections.Open (m_session, FsrPluginId, m_root, null, null);
            }

        public void Dispose ()
            {
            SessionManager.CloseSession (m_session);
            Directory.Delete (m_root, true);
            }

        private List<NavNode> Children (NavNode node) => m_navigation.GetChildren (m_connection, node, -1).ElementsInAllPages.ToList ();

        private NavNode Repository () => m_navigation.GetRootNodes (m_session, -1, null).Single (n => n.Connection == m_connection);

        private static NavNode ByLabel (IEnumerable<NavNode> nodes, string label) => nodes.Single (n => n.Label == label);

        [Fact]
        public void SchemaBrowser_ListsTheRepositorySchemaItsClassCategoriesClassesAndProperties ()
            {
            NavNode browserRoot = ByLabel (Children (Repository ()), "ECSchemas");
            NavNode schema = ByLabel (Children (browserRoot), SchemaFullName);
            List<NavNode> categories = Children (schema);
            Assert.Equal (new[] { "Custom Attribute Classes", "Domain Classes", "Relationship Classes", "Structs" }, categories.Select (n => n.Label).OrderBy (l => l));

            // Classes are listed under their label; a class lists its properties and its subclasses.
            List<NavNode> classes = Children (ByLabel (categories, "Domain Classes"));
            Assert.Equal (new[] { "Fancy Gadget", "Widget" }, classes.Select (n => n.Label));
            Assert.Equal (SchemaFullName + ":Widget", classes[1].Key.InstanceId);
            List<NavNode> widgetChildren = Children (classes[1]);
            Assert.Equal (new[] { "Fancy Gadget", "Size" }, widgetChildren.Select (n => n.Label));
            Assert.False (ByLabel (widgetChildren, "Size").HasChildren);

            // A property's parent is its class, found again from the key the browser stored.
            Assert.Equal ("Widget", m_navigation.GetParent (m_connection, ByLabel (widgetChildren, "Size"), null).Label);
            }

        [Fact]
        public void ViewAndContentOfTheBrowserRoot_ListTheRepositorySchemasInADataset ()
            {
            NavNode browserRoot = ByLabel (Children (Repository ()), "ECSchemas");
            AUISelectionControlAdapter selection = new AUISelectionControlAdapter (new[] { browserRoot });
            ContentGroup group = ViewServiceFactory.GetService ().GetView (m_connection, selection, null, null, null).ContentGroups.Single ();

            DataTable schemas = ContentServiceFactory.GetService ().GetContents (m_connection, group, selection, -1).GetAllAsDataSet ().Tables["Schema Data"];
            DataRow shop = schemas.Rows.Cast<DataRow> ().Single (r => (string) r["Schema Name"] == SchemaFullName);
            Assert.Equal (new object[] { "sh", "1", "0" }, new[] { shop["Namespace Prefix"], shop["Version Major"], shop["Version Minor"] });
            }

        [Fact]
        public void AClassCategory_HasItsSchemaAsParent_AndAViewWithoutContent ()
            {
            NavNode browserRoot = ByLabel (Children (Repository ()), "ECSchemas");
            NavNode category = ByLabel (Children (ByLabel (Children (browserRoot), SchemaFullName)), "Domain Classes");

            NavNode schema = m_navigation.GetParent (m_connection, category, null);
            Assert.Equal (SchemaFullName, schema.Label);
            Assert.Equal ("ECSchemas", m_navigation.GetParent (m_connection, schema, null).Label);

            ECView view = ViewServiceFactory.GetService ().GetView (m_connection, new AUISelectionControlAdapter (new[] { category }), null, null, null);
            Assert.Empty (view.ContentGroups);
            }

        [Fact]
        public void SchemaBrowserIcons_AreItsEmbeddedImages_AndAnUnknownIconHasNone ()
            {
            NavNode browserRoot = ByLabel (Children (Repository ()), "ECSchemas");
            ImageService images = ImageServiceFactory.GetService ();
            ECImage icon = images.GetImage (m_connection, new ImageKey (browserRoot.CollapsedImageID));
            Assert.Equal (new Size (16, 16), icon.Image.Size);
            Assert.Null (images.GetImage (m_connection, new ImageKey ("schemabrowsericon", "nosuch.gif")).Image);
            }
        }
    }
