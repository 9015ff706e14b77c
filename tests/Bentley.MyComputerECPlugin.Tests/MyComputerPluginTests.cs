using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.MyComputerECPlugin.Tests
    {
    /// <summary>
    /// The file system as the program reaches it: the MyComputer plug-in found by the EC system, its connection got from
    /// the repository connection service, queries run by the persistence service and nodes served by the navigation service.
    /// </summary>
    public class MyComputerPluginTests : IDisposable
        {
        private const string PluginId = "Bentley.MyComputerECPlugin";
        private const string SchemaName = "Bentley_MyComputer.01.00";
        private readonly string m_root;
        private readonly ECSession m_session;
        private readonly RepositoryConnection m_connection;

        public MyComputerPluginTests ()
            {
            // root/Sub and root/notes.txt (5 bytes)
            m_root = Path.Combine (Path.GetTempPath (), "mycomp_" + Guid.NewGuid ().ToString ("N"));
            Directory.CreateDirectory (Path.Combine (m_root, "Sub"));
            File.WriteAllText (Path.Combine (m_root, "notes.txt"), "hello");

            m_session = SessionManager.CreateSession ();
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();
            RepositoryIdentifier repository = service.GetIdentifier (m_session, PluginId, m_root, null);
            m_connection = service.GetOpenConnections (m_session, repository, null).Single ();
            }

        public void Dispose ()
            {
            SessionManager.CloseSession (m_session);
            Directory.Delete (m_root, true);
            }

        private static PersistenceService Persistence => PersistenceServiceFactory.GetService ();

        private List<IECInstance> Query (ECQuery query)
            {
            using (QueryResults results = Persistence.ExecuteQuery (m_connection, query, -1))
                return results.ElementsInAllPages.Cast<IECInstance> ().ToList ();
            }

        private ECQuery ChildrenQuery (IECSchema schema, string className, string parentRelationship)
            {
            ECQuery query = QueryHelper.CreateQuery (schema, className);
            query.SelectClause.SelectAllProperties = true;
            RelatedCriterion related = new RelatedCriterion (new QueryRelatedClassSpecifier (schema, null, parentRelationship, RelatedInstanceDirection.Forward, "Directory"), new WhereCriteria ());
            related.RelatedWhereCriteria.Add (new ECInstanceIdExpression (m_root));
            query.WhereClause.Add (related);
            return query;
            }

        [Fact]
        public void QueryFolderTree_GivesFoldersAndFilesWithTheirProperties ()
            {
            IECSchema schema = Persistence.LocateSchema (m_connection, SchemaName, SchemaMatchType.Exact);

            ECQuery rootQuery = QueryHelper.CreateQuery (schema, "Directory");
            rootQuery.WhereClause.Add (new ECInstanceIdExpression (m_root));
            IECInstance root = Query (rootQuery).Single ();
            Assert.Equal (m_root, root.InstanceId);
            Assert.Equal (Path.GetFileName (m_root), root["Name"].StringValue);
            Assert.Equal ("File Folder", root["Type"].StringValue);
            Assert.False ((bool) root["IsDrive"].NativeValue);
            Assert.Equal (1, root["HasSubFolders"].IntValue);

            IECInstance folder = Query (ChildrenQuery (schema, "Directory", "DirectoryParent")).Single ();
            Assert.Equal ("Sub", folder["Name"].StringValue);
            Assert.Equal (0, folder["HasSubFolders"].IntValue);

            IECInstance file = Query (ChildrenQuery (schema, "Document", "DocumentParent")).Single ();
            Assert.Equal (Path.Combine (m_root, "notes.txt"), file.InstanceId);
            Assert.Equal ("TXT File", file["Type"].StringValue);
            Assert.Equal (5L, (long) file["Size"].NativeValue);
            // Each child carries its link to the folder that holds it.
            IECRelationshipInstance parentLink = file.GetRelationshipInstances ().Cast<IECRelationshipInstance> ().Single ();
            Assert.Equal (m_root, parentLink.Target.InstanceId);
            }

        [Fact]
        public void MonikerQueryOfAFolderAndAFileInIt_GivesEachItsOwnClassAndParent ()
            {
            string sub = Path.Combine (m_root, "Sub");
            string inner = Path.Combine (sub, "inner.txt");
            File.WriteAllText (inner, "x");

            List<IECInstance> found = Query (new ECQuery (new MonikerExpression (new[] { sub, inner })));
            Assert.Equal (new[] { "Directory", "Document" }, found.Select (i => i.ClassDefinition.Name).ToArray ());
            Assert.Equal (new[] { m_root, sub }, found.Select (i => i.GetRelationshipInstances ().Cast<IECRelationshipInstance> ().Single ().Target.InstanceId).ToArray ());
            }

        [Fact]
        public void NavigationChildrenOfAFolder_AreItsSubfoldersAndFiles ()
            {
            NavigationService navigation = NavigationServiceFactory.GetService ();
            NavNode rootNode = navigation.GetNodeByMoniker (m_connection, m_root, null);
            Assert.True (rootNode.HasChildren);

            // Without "NonContainerNodesExclude" only the folders are children; with it the files come too.
            NavigationResults folders = navigation.GetChildren (m_connection, rootNode, -1, null);
            Assert.Equal (new[] { "Sub" }, folders.ElementsInAllPages.Select (n => n.Label).ToArray ());

            var withFiles = Bentley.Collections.ExtendedParameters.Create ();
            withFiles["NonContainerNodesExclude"] = true;
            NavNode[] children = navigation.GetChildren (m_connection, rootNode, -1, withFiles).ElementsInAllPages.ToArray ();
            Assert.Equal (new[] { "Sub", "notes.txt" }, children.Select (n => n.Label).ToArray ());
            Assert.True (children[1].IsFileBacked);

            NavNode parent = navigation.GetParent (m_connection, children[1], null);
            Assert.Equal (m_root, parent.Key.InstanceId);
            }

        [Fact]
        public void ContentOfAFolderView_ListsItsChildrenAsRows ()
            {
            NavNode rootNode = NavigationServiceFactory.GetService ().GetNodeByMoniker (m_connection, m_root, null);
            IAUISelectionControl selection = new AUISelectionControlAdapter (new AUIDisplayItem[] { rootNode });

            ECView view = ViewServiceFactory.GetService ().GetView (m_connection, selection, null, null, null);
            ContentGroup folderList = view.ContentGroups.Single (g => g.Name == "Bentley.MyComputerECPlugin://Folder");

            using (ContentServicePageableContainer content = ContentServiceFactory.GetService ().GetContents (m_connection, folderList, selection, -1))
                {
                DataTable rows = content.GetAllAsDataSet ().Tables["Bentley.MyComputerECPlugin://Folder_TABLE"];
                Assert.Equal (new[] { "Sub", "notes.txt" }, rows.Rows.Cast<DataRow> ().Select (r => (string) r["Name"]).ToArray ());
                // A folder row shows no size; a file row shows its length.
                Assert.Equal (DBNull.Value, rows.Rows[0]["Size"]);
                Assert.Equal (5L, Convert.ToInt64 (rows.Rows[1]["Size"]));
                }
            }

        [Fact]
        public void FolderThatDoesNotExist_IsNoRepositoryAndQueriesEmpty ()
            {
            string missing = Path.Combine (m_root, "missing");
            Assert.Null (RepositoryConnectionServiceFactory.GetService ().GetIdentifier (m_session, PluginId, missing, null));

            IECSchema schema = Persistence.LocateSchema (m_connection, SchemaName, SchemaMatchType.Exact);
            ECQuery query = QueryHelper.CreateQuery (schema, "Directory");
            query.WhereClause.Add (new ECInstanceIdExpression (missing));
            Assert.Empty (Query (query));
            Assert.Null (NavigationServiceFactory.GetService ().GetNodeByMoniker (m_connection, missing, null));
            }
        }
    }
