using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.ECExchange.Tests
    {
    /// <summary>
    /// An exchange between two FSR repositories in temporary folders, driven by a definition file written through the
    /// definition manager and read back from it, as the program's exchange tools do.
    /// </summary>
    public class ExchangeTests : IDisposable
        {
        private const string PluginId = "Bentley.FsrECPlugin";
        private const string SchemaFullName = "ExTest.01.00";
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""ExTest"" nameSpacePrefix=""ex"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Name"" typeName=""string"" />
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
  <ECRelationshipClass typeName=""WidgetLinksWidget"" isDomainClass=""True"" strength=""referencing"" strengthDirection=""forward"">
    <Source cardinality=""(0,N)"" polymorphic=""True""><Class class=""Widget"" /></Source>
    <Target cardinality=""(0,N)"" polymorphic=""True""><Class class=""Widget"" /></Target>
  </ECRelationshipClass>
</ECSchema>";
        private readonly string m_root;
        private readonly string m_source;
        private readonly string m_target;
        private readonly string m_definitionFile;

        public ExchangeTests ()
            {
            m_root = Path.Combine (Path.GetTempPath (), "ecx_" + Guid.NewGuid ().ToString ("N"));
            m_source = Path.Combine (m_root, "source");
            m_target = Path.Combine (m_root, "target");
            m_definitionFile = Path.Combine (m_root, "exchange.xml");
            Directory.CreateDirectory (m_source);
            Directory.CreateDirectory (m_target);
            }

        public void Dispose ()
            {
            Directory.Delete (m_root, true);
            }

        private static RepositoryConnectionService Connections => RepositoryConnectionServiceFactory.GetService ();
        private static PersistenceService Persistence => PersistenceServiceFactory.GetService ();

        /// <summary>Creates an FSR repository with the test schema and opens it in a session of its own.</summary>
        private static RepositoryConnection CreateAndOpen (string location)
            {
            ECSession session = SessionManager.CreateSession ();
            IECInstance properties = Connections.GetCreationProperties (session, PluginId, null).Single ().CreateInstance ();
            properties["Location"].StringValue = location;
            Connections.Create (session, PluginId, properties, null);
            File.WriteAllText (Path.Combine (location, "FSR", SchemaFullName + ".ecschema.xml"), SchemaXml);
            return Connections.Open (session, PluginId, location, null, null);
            }

        private static ECQuery AllWidgets (RepositoryConnection connection)
            {
            ECQuery query = new ECQuery (Persistence.LocateSchema (connection, SchemaFullName, SchemaMatchType.Exact)["Widget"]);
            query.SelectClause.SelectAllProperties = true;
            return query;
            }

        /// <summary>Two widgets in the source, an empty target, and a definition file naming both and a query of all widgets.</summary>
        private void PrepareRepositoriesAndDefinition (bool enforceInsert)
            {
            RepositoryConnection source = CreateAndOpen (m_source);
            using (ChangeSet changeSet = new ChangeSet ())
                {
                foreach (int size in new[] { 10, 20 })
                    {
                    IECInstance widget = AllWidgets (source).SearchClasses[0].Class.CreateInstance ();
                    widget.InstanceId = "w" + size;
                    widget["Name"].StringValue = "widget " + size;
                    widget["Size"].IntValue = size;
                    changeSet.Add (widget, ChangeSetElementState.New);
                    }
                Persistence.CommitChangeSet (source, changeSet);
                }
            RepositoryConnection target = CreateAndOpen (m_target);
            ECQuery query = AllWidgets (source);
            Connections.Close (source, null);
            Connections.Close (target, null);

            Definition definition = new Definition ("CopyWidgets", SchemaFullName,
                new RepositoryConnectionInfo (new RepositoryIdentifier (PluginId, m_source, "source", null, null), null),
                new CreatableRepositoryConnectionInfo (new RepositoryIdentifier (PluginId, m_target, "target", null, null), null));
            definition.Options.EnforceInsert = enforceInsert;
            definition.Queries.Add (new Query ("Widgets", "all widgets", query));
            DefinitionManager.Instance.LoadDefinition (m_definitionFile);
            DefinitionManager.Instance.Add (definition);
            DefinitionManager.Instance.SaveChanges ();
            }

        private static Definition LoadDefinition (string file)
            {
            DefinitionManager.Instance.LoadDefinition (file);
            return DefinitionManager.Instance["CopyWidgets"];
            }

        [Fact]
        public void Run_CopiesTheQueriedInstancesFromSourceToTarget ()
            {
            PrepareRepositoriesAndDefinition (false);

            Engine engine = new Engine (LoadDefinition (m_definitionFile));
            Assert.True (engine.Initialize ());
            try
                {
                engine.Run ();
                }
            finally
                {
                engine.Uninitialize ();
                }

            RepositoryConnection target = Connections.Open (SessionManager.CreateSession (), PluginId, m_target, null, null);
            using (QueryResults results = Persistence.ExecuteQuery (target, AllWidgets (target), -1))
                Assert.Equal (new[] { "widget 10", "widget 20" }, results.ElementsInAllPages.Select (w => w["Name"].StringValue).OrderBy (n => n));
            }

        [Fact]
        public void QuerySourceRepository_StopsARecursiveQueryAtItsMaximumLevel ()
            {
            PrepareRepositoriesAndDefinition (false);
            // Two widgets that link to each other, and a query that follows the links recursively.
            RepositoryConnection source = Connections.Open (SessionManager.CreateSession (), PluginId, m_source, null, null);
            ECQuery query = AllWidgets (source);
            IECClass widget = query.SearchClasses[0].Class;
            IECRelationshipClass links = (IECRelationshipClass)widget.Schema["WidgetLinksWidget"];
            using (QueryResults results = Persistence.ExecuteQuery (source, query, -1))
            using (ChangeSet changeSet = new ChangeSet ())
                {
                IECInstance[] widgets = results.ElementsInAllPages.ToArray ();
                foreach (int i in new[] { 0, 1 })
                    {
                    IECRelationshipInstance link = (IECRelationshipInstance)links.CreateInstance ();
                    link.Source = widgets[i];
                    link.Target = widgets[1 - i];
                    changeSet.Add (link, ChangeSetElementState.New);
                    }
                Persistence.CommitChangeSet (source, changeSet);
                }
            query.SelectClause.SelectedRelatedInstances.Add (new RelatedInstanceSelectCriteria (new QueryRelatedClassSpecifier (links, RelatedInstanceDirection.Forward, widget), true));
            Connections.Close (source, null);
            Definition definition = LoadDefinition (m_definitionFile);
            Query linked = new Query ("Linked", "linked widgets", query);
            definition.Queries.Add (linked);
            linked.AddRelationship ("Linked", "WidgetLinksWidget", SchemaFullName, RelatedInstanceDirection.Forward, "Widget", 5);

            Engine engine = new Engine (definition);
            Assert.True (engine.Initialize ());
            try
                {
                Assert.Throws<RecursionLevelExceededException> (() => engine.QuerySourceRepository ("Linked"));
                }
            finally
                {
                engine.Uninitialize ();
                }
            }

        [Fact]
        public void Initialize_RunsAgainAfterUninitialize ()
            {
            PrepareRepositoriesAndDefinition (false);

            Engine engine = new Engine (LoadDefinition (m_definitionFile));
            Assert.True (engine.Initialize ());
            engine.Uninitialize ();
            Assert.True (engine.Initialize ());
            engine.Uninitialize ();
            }

        [Fact]
        public void LoadDefinition_KeepsTheDefinitionsAfterOneThatCannotBeRead ()
            {
            PrepareRepositoriesAndDefinition (false);
            // A definition without its options, stored before the good one.
            string text = File.ReadAllText (m_definitionFile);
            File.WriteAllText (m_definitionFile, text.Insert (text.IndexOf ("<Definition"), "<Definition name=\"Broken\"><Schema>ExTest.01.00</Schema><Queries /></Definition>"));

            Assert.Equal (SchemaFullName, LoadDefinition (m_definitionFile).SchemaName);
            }

        [Fact]
        public void Update_ToATakenNameKeepsTheStoredDefinition ()
            {
            PrepareRepositoriesAndDefinition (false);
            Definition definition = LoadDefinition (m_definitionFile);
            DefinitionManager.Instance.Add ((Definition)definition.Clone ("Other"));

            definition.Name = "Other";
            Assert.Throws<ECExchangeDefinitionAlreadyExistsException> (() => DefinitionManager.Instance.Update (definition));
            Assert.True (DefinitionManager.Instance.Contains ("CopyWidgets"));
            }

        [Fact]
        public void SchemaMappings_AllLoadBackFromTheMappingFile ()
            {
            SchemaMapManager mappings = new SchemaMapManager ();
            mappings.AddMapping ("Plant", "PlantA").AddMapClass ("Pump", "PumpA");
            mappings.AddMapping ("Plant", "PlantB");
            mappings.AddMapping ("Pipe", "PipeA");
            string file = Path.Combine (m_root, "mappings.xml");
            mappings.SaveMapping (file);

            SchemaMapManager loaded = new SchemaMapManager (file);
            Assert.Equal ("PumpA", loaded.GetMapping ("Plant", "PlantA").GetMappedClassName ("Pump"));
            Assert.NotNull (loaded.GetMapping ("Plant", "PlantB"));
            Assert.NotNull (loaded.GetMapping ("Pipe", "PipeA"));
            }

        [Fact]
        public void Initialize_RejectsADefinitionThatEnforcesInsert ()
            {
            PrepareRepositoriesAndDefinition (true);

            Engine engine = new Engine (LoadDefinition (m_definitionFile));
            ExchangeFailedException error = Assert.Throws<ExchangeFailedException> (() => engine.Initialize ());
            Assert.Equal ("Unsupported exchange option.", error.Message);
            }
        }
    }
