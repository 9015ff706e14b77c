using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.FsrECPlugin.Tests
    {
    /// <summary>
    /// A folder with an FSR subfolder as the program reaches it: the plug-in found by the EC system, the repository opened
    /// by the repository connection service, instances written, read and deleted by the persistence service.
    /// </summary>
    public class FsrRepositoryTests : IDisposable
        {
        private const string PluginId = "Bentley.FsrECPlugin";
        private const string SchemaFullName = "FsrTest.01.00";
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""FsrTest"" nameSpacePrefix=""ft"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Name"" typeName=""string"" />
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
</ECSchema>";
        private readonly string m_root;
        private readonly List<ECSession> m_sessions = new List<ECSession> ();

        public FsrRepositoryTests ()
            {
            m_root = Path.Combine (Path.GetTempPath (), "fsr_" + Guid.NewGuid ().ToString ("N"));
            Directory.CreateDirectory (m_root);
            }

        public void Dispose ()
            {
            m_sessions.ForEach (SessionManager.CloseSession);
            Directory.Delete (m_root, true);
            }

        private static RepositoryConnectionService Connections => RepositoryConnectionServiceFactory.GetService ();
        private static PersistenceService Persistence => PersistenceServiceFactory.GetService ();

        private ECSession NewSession ()
            {
            ECSession session = SessionManager.CreateSession ();
            m_sessions.Add (session);
            return session;
            }

        /// <summary>Creates the repository through the service, puts the test schema in its FSR folder and opens it.</summary>
        private RepositoryConnection CreateAndOpen ()
            {
            ECSession session = NewSession ();
            IECClass creationClass = Connections.GetCreationProperties (session, PluginId, null).Single ();
            IECInstance properties = creationClass.CreateInstance ();
            properties["Location"].StringValue = m_root;
            Connections.Create (session, PluginId, properties, null);
            File.WriteAllText (Path.Combine (m_root, "FSR", SchemaFullName + ".ecschema.xml"), SchemaXml);
            return Connections.Open (session, PluginId, m_root, null, null);
            }

        private static IECClass Widget (RepositoryConnection connection)
            {
            return Persistence.LocateSchema (connection, SchemaFullName, SchemaMatchType.Exact)["Widget"];
            }

        private static IECInstance[] Insert (RepositoryConnection connection, params int[] sizes)
            {
            IECInstance[] widgets = sizes.Select (size =>
                {
                IECInstance widget = Widget (connection).CreateInstance ();
                widget.InstanceId = "w" + size;
                widget["Name"].StringValue = "widget " + size;
                widget["Size"].IntValue = size;
                return widget;
                }).ToArray ();
            using (ChangeSet changeSet = new ChangeSet ())
                {
                changeSet.Add (widgets, ChangeSetElementState.New);
                Persistence.CommitChangeSet (connection, changeSet);
                }
            return widgets;
            }

        private static ECQuery WidgetQuery (RepositoryConnection connection, RelationalOperator op, string property, object value)
            {
            IECClass widget = Widget (connection);
            ECQuery query = new ECQuery (widget);
            query.SelectClause.SelectAllProperties = true;
            query.WhereClause.Add (new PropertyExpression (op, widget[property], value));
            return query;
            }

        private static List<IECInstance> Query (RepositoryConnection connection, ECQuery query)
            {
            using (QueryResults results = Persistence.ExecuteQuery (connection, query, -1))
                return results.ElementsInAllPages.ToList ();
            }

        [Fact]
        public void InsertedInstances_AreKeptInTheRepositoryFilesAndFoundByCriterionAndPage ()
            {
            Insert (CreateAndOpen (), 10, 20);
            Assert.True (File.Exists (Path.Combine (m_root, "FSR", SchemaFullName, "Widget.xml")));

            // A new session opens the repository afresh, so the instances are read back from its files.
            RepositoryConnection connection = Connections.Open (NewSession (), PluginId, m_root, null, null);
            Assert.Equal (new[] { "w20" }, Query (connection, WidgetQuery (connection, RelationalOperator.GT, "Size", 15)).Select (w => w.InstanceId));

            using (QueryResults results = Persistence.ExecuteQuery (connection, WidgetQuery (connection, RelationalOperator.LIKE, "Name", "widget*"), 1))
                {
                Assert.Equal (2, results.Count);
                Assert.Equal (2, results.PageCount);
                Assert.Equal ("widget 10", results.ElementsInCurrentPage.Single ()["Name"].StringValue);
                results.NextPage ();
                Assert.Equal (20, results.ElementsInCurrentPage.Single ()["Size"].IntValue);
                }
            }

        /// <summary>Listens to the changed events of one connection, as a program's plug-in does.</summary>
        private class ChangedEventListener : IEventHookHandler
            {
            private readonly RepositoryConnection m_connection;
            public readonly List<InstanceChangedEventArguments> Events = new List<InstanceChangedEventArguments> ();
            public ChangedEventListener (RepositoryConnection connection) { m_connection = connection; }
            public string[] ApplicationTypes => new[] { InstanceChangedEvent.ApplicationKey };
            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                InstanceChangedEvent changed = args as InstanceChangedEvent;
                if (null != changed && changed.Arguments.Connection == m_connection)
                    Events.Add (changed.Arguments);
                return false;
                }
            }

        [Fact]
        public void UpdatingAnInstance_RaisesTheChangedEventWithTheChangedValue ()
            {
            RepositoryConnection connection = CreateAndOpen ();
            IECInstance widget = Insert (connection, 10).Single ();
            InstanceChangeEventOptions.GetInstanceChangeEventOptions (connection).SetInstanceChangeEventOptionsById ("test", new InstanceChangeEventOptionsValues { ListenToInstanceChangeEvents = true });
            ChangedEventListener listener = new ChangedEventListener (connection);
            EventHookManager.RegisterEventHook (listener);
            try
                {
                using (ChangeSet changeSet = new ChangeSet ())
                    {
                    changeSet.Add (widget, ChangeSetElementState.Existing);
                    widget["Size"].IntValue = 99;
                    changeSet.MarkModified (widget);
                    Persistence.CommitChangeSet (connection, changeSet);
                    }
                }
            finally
                {
                EventHookManager.UnregisterEventHook (listener);
                }

            InstanceChangeRecord record = listener.Events.Single ().InstanceChangeRecords.Single ();
            Assert.Equal (ChangeSetElementState.Modified, record.InstanceChangeType);
            Assert.Equal ("w10", record.InstanceIdBeforeChange);
            PropertyValueDifference difference = record.PropertyValueDifferences.Single ();
            Assert.Equal (new[] { "Size", "10", "99" }, new[] { difference.AccessString, difference.Before, difference.After });
            Assert.Equal (99, Query (connection, WidgetQuery (connection, RelationalOperator.EQ, "Name", "widget 10")).Single ()["Size"].IntValue);
            }

        [Fact]
        public void DeletedInstance_IsGoneFromTheRepository ()
            {
            RepositoryConnection connection = CreateAndOpen ();
            IECInstance[] widgets = Insert (connection, 10, 20);
            using (ChangeSet changeSet = new ChangeSet ())
                {
                changeSet.Add (widgets[0], ChangeSetElementState.Deleted);
                Persistence.CommitChangeSet (connection, changeSet);
                }
            Assert.Equal (new[] { "w20" }, Query (connection, WidgetQuery (connection, RelationalOperator.GT, "Size", 0)).Select (w => w.InstanceId));
            }

        [Fact]
        public void AWidgetFileThatCannotBeRead_IsNotOverwrittenByALaterInsert ()
            {
            RepositoryConnection connection = CreateAndOpen ();
            Insert (connection, 10, 20, 30);
            // The second widget's stored body is damaged; the first and third stay readable.
            string file = Path.Combine (m_root, "FSR", SchemaFullName, "Widget.xml");
            string[] parts = File.ReadAllText (file).Split (new[] { "</ECInstanceGraph>" }, StringSplitOptions.None);
            parts[1] = parts[1].Substring (0, parts[1].LastIndexOf ('>') + 1) + "AAAA";
            string damaged = string.Join ("</ECInstanceGraph>", parts);
            File.WriteAllText (file, damaged);

            connection = Connections.Open (NewSession (), PluginId, m_root, null, null);
            Assert.ThrowsAny<Exception> (() => Query (connection, WidgetQuery (connection, RelationalOperator.GT, "Size", 0)));
            Assert.ThrowsAny<Exception> (() => Insert (connection, 40));
            Assert.Equal (damaged, File.ReadAllText (file));
            }

        [Fact]
        public void AQueryByPermanentMonikers_GivesOnlyTheStoredWidgetsItNames ()
            {
            RepositoryConnection connection = CreateAndOpen ();
            Insert (connection, 10, 20);
            ECQuery query = new ECQuery (new SearchClass (Widget (connection), true));
            query.SelectClause.SelectAllProperties = true;
            // Permanent monikers of a stored widget, of a widget never stored and of an instance of another class.
            query.WhereClause.Add (new MonikerExpression (new[] { "FsrTest|Widget|w10", "FsrTest|Widget|w99", "Other|Gadget|g1" }.Select (m => "fsr:" + m_root + "|" + m).ToArray ()));
            Assert.Equal (new[] { "w10" }, Query (connection, query).Select (w => w.InstanceId));
            }

        [Fact]
        public void FoldersThatAreNoRepository_AreRefused ()
            {
            string missing = Path.Combine (m_root, "missing");
            LocationNotFoundException e = Assert.Throws<LocationNotFoundException> (() => Connections.Open (NewSession (), PluginId, missing, null, null));
            Assert.Equal ("The path '" + missing + "' does not exist.", e.Message);
            // An existing folder without an FSR folder (in none of its parents either) is not a repository.
            e = Assert.Throws<LocationNotFoundException> (() => Connections.Open (NewSession (), PluginId, m_root, null, null));
            Assert.Contains ("is not a File System Repository", e.Message);
            }

        [Fact]
        public void ClassesOfASchemaTheRepositoryLacks_AreNeitherFoundNorStored ()
            {
            RepositoryConnection connection = CreateAndOpen ();
            ECSchema other = new ECSchema ("Other", 1, 0, "o");
            ECClass gadget = new ECClass ("Gadget");
            other.AddClass (gadget);

            Assert.Empty (Query (connection, new ECQuery (gadget)));
            using (ChangeSet changeSet = new ChangeSet ())
                {
                changeSet.Add (gadget.CreateInstance (), ChangeSetElementState.New);
                Exception e = Assert.Throws<BatchExecutionTerminatedException> (() => Persistence.CommitChangeSet (connection, changeSet));
                Assert.IsType<SchemaNotSupportedException> (e.InnerException);
                }
            }

        [Fact]
        public void NavigationInTheRepository_GivesAFoldersFilesAndTheRepositoryAsItsParent ()
            {
            RepositoryConnection connection = CreateAndOpen ();
            string docs = Path.Combine (m_root, "Docs");
            Directory.CreateDirectory (docs);
            File.WriteAllText (Path.Combine (docs, "a.txt"), "x");
            NavigationService navigation = NavigationServiceFactory.GetService ();

            NavNode folder = navigation.GetNodeByMoniker (connection, docs, null);
            Assert.Equal ("Docs", folder.Label);
            var withFiles = Bentley.Collections.ExtendedParameters.Create ();
            withFiles["NonContainerNodesExclude"] = true;
            NavNode file = navigation.GetChildren (connection, folder, -1, withFiles).ElementsInAllPages.Single ();
            Assert.Equal (Path.Combine (docs, "a.txt"), file.Key.InstanceId);
            // A top folder's parent is the repository's own node, labelled with the repository folder's name.
            Assert.Equal (Path.GetFileName (m_root), navigation.GetParent (connection, folder, null).Label);
            }
        }
    }
