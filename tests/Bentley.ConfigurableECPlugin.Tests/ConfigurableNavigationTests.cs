using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.ConfigurableECPlugin.Tests
    {
    /// <summary>
    /// The configurable plug-in as the program reaches it: found by the EC system beside the FSR plug-in, asked by the
    /// navigation service for the tree of an FSR repository, configured by the options class that the navigation
    /// service offers for the repository.
    /// </summary>
    public class ConfigurableNavigationTests : IDisposable
        {
        private const string FsrPluginId = "Bentley.FsrECPlugin";
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""Shop"" nameSpacePrefix=""sh"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Name"" typeName=""string"" />
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
  <ECClass typeName=""Gadget"" isDomainClass=""True"">
    <ECProperty propertyName=""Name"" typeName=""string"" />
  </ECClass>
</ECSchema>";
        private readonly string m_root = Path.Combine (Path.GetTempPath (), "cnp_" + Guid.NewGuid ().ToString ("N"));
        private readonly ECSession m_session = SessionManager.CreateSession ();
        private readonly RepositoryConnection m_connection;
        private readonly NavigationService m_navigation = NavigationServiceFactory.GetService ();

        public ConfigurableNavigationTests ()
            {
            RepositoryConnectionService connections = RepositoryConnectionServiceFactory.GetService ();
            IECInstance properties = connections.GetCreationProperties (m_session, FsrPluginId, null).Single ().CreateInstance ();
            properties["Location"].StringValue = m_root;
            connections.Create (m_session, FsrPluginId, properties, null);
            File.WriteAllText (Path.Combine (m_root, "FSR", "Shop.01.00.ecschema.xml"), SchemaXml);
            m_connection = connections.Open (m_session, FsrPluginId, m_root, null, null);
            IECClass widget = PersistenceServiceFactory.GetService ().LocateSchema (m_connection, "Shop.01.00", SchemaMatchType.Exact)["Widget"];
            using (ChangeSet changeSet = new ChangeSet ())
                {
                foreach (int size in new[] { 20, 10 })
                    {
                    IECInstance instance = widget.CreateInstance ();
                    instance.InstanceId = "w" + size;
                    instance["Name"].StringValue = "widget " + size;
                    instance["Size"].IntValue = size;
                    changeSet.Add (instance, ChangeSetElementState.New);
                    }
                PersistenceServiceFactory.GetService ().CommitChangeSet (m_connection, changeSet);
                }
            }

        public void Dispose ()
            {
            SessionManager.CloseSession (m_session);
            Directory.Delete (m_root, true);
            }

        private IExtendedParameters Config (int schemaShowing, int classShowing, int classFiltering)
            {
            IECInstance options = m_navigation.GetTreePresentationOptionsInfo (m_connection).Single (c => c.Name == "ConfigurableNavigationProviderOptions").CreateInstance ();
            options["SchemaShowing"].IntValue = schemaShowing;
            options["ClassShowing"].IntValue = classShowing;
            options["ClassFiltering"].IntValue = classFiltering;
            IExtendedParameters parameters = ExtendedParameters.Create ();
            parameters[options.ClassDefinition.Name] = options;
            return parameters;
            }

        /// <summary>The nodes the configurable plug-in gives under the node (the other plug-ins' nodes left aside).</summary>
        private List<NavNode> Children (NavNode node, IExtendedParameters config)
            {
            return m_navigation.GetChildren (m_connection, node, -1, config).ElementsInAllPages.Where (n => n.Key.TypeSystem == "StandardDisplayItemTypes").ToList ();
            }

        private NavNode Repository () => m_navigation.GetRootNodes (m_session, -1, null).Single (n => n.Connection == m_connection);

        private static string[] Labels (IEnumerable<NavNode> nodes) => nodes.Select (n => n.Label).ToArray ();

        [Fact]
        public void ConfigShowingSchemasAndAllClasses_GroupsClassesUnderTheirSchema_WithInstancesInNaturalOrder ()
            {
            IExtendedParameters config = Config (2 /*show schemas*/, 3 /*flat classes*/, 2 /*all classes*/);
            NavNode schema = Children (Repository (), config).Single ();
            Assert.Equal ("Shop", schema.Label);
            List<NavNode> classes = Children (schema, config);
            Assert.Equal (new[] { "Gadget", "Widget" }, Labels (classes));
            // Inserted as w20 then w10, listed by label.
            Assert.Equal (new[] { "widget 10", "widget 20" }, Labels (Children (classes[1], config)));
            Assert.Empty (Children (classes[0], config));
            }

        [Fact]
        public void DefaultConfig_ListsOnlyClassesWithInstances_AndHiddenClassesPutInstancesAtTheTop ()
            {
            Assert.Equal (new[] { "Widget" }, Labels (Children (Repository (), ExtendedParameters.Create ())));
            Assert.Equal (new[] { "widget 10", "widget 20" }, Labels (Children (Repository (), Config (1 /*hide schemas*/, 1 /*hide classes*/, 1))));
            }

        [Fact]
        public void MonikerOfAnInstanceNotStored_GivesNoNode ()
            {
            NavNode widget = Children (Repository (), Config (1 /*hide schemas*/, 1 /*hide classes*/, 1)).First ();
            string moniker = m_navigation.GetMonikerByNode (m_connection, widget);
            Assert.Equal ("w10", m_navigation.GetNodeByMoniker (m_connection, moniker).Key.InstanceId);
            Assert.Null (m_navigation.GetNodeByMoniker (m_connection, moniker.Replace ("InstanceId=w10;", "InstanceId=w30;")));
            }

        [Fact]
        public void LocateWithNothingSelected_IsNotHandled ()
            {
            IExtendedParameters parameters = ExtendedParameters.Create ();
            parameters["DisplayItemsKey"] = new List<Bentley.EC.AbstractUI.AUIDisplayItem> ();
            Assert.False (new CommandExecutor ().ExecuteCommand (m_connection, "Locate", parameters));
            }
        }
    }
