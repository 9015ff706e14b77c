/*
 * Builds a minimal plug-in whose repository, navigation, content and view providers all report one
 * plug-in id, so the presentation layer can run without a real data source. Opening a connection
 * records it in a shared static list. Closing removes it from that list, and the open-connection
 * queries filter the list by session and location. Navigation and content answer only for
 * connections whose identifier carries that id. They return two root folders, three child nodes
 * under "Folder1", and five "Item" instances of a class built once when the type initializes. The
 * view id comes from the first selected node's label, or "Root" when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Plugin.Tests
{
    // A small plug-in of the tests: a repository of two folders, the first holding three items, and five
    // "Item" instances as content. Its providers carry [ECExtension] and are found by the extension directory.
    static class TestPlugin
    {
        /// <summary>
        /// GetIdentifier stamps this id into every repository identifier, and Owns compares against
        /// it. A connection opened through TestRepositoryProvider therefore passes Owns, while
        /// connections of other plug-ins are refused.
        /// </summary>
        public const string Id = "Bentley.EC.Presentation.Tests";
        /// <summary>
        /// Holds each connection from Open until Close. The list is static, so a connection that is
        /// never closed stays listed for later callers in the same process.
        /// </summary>
        public static readonly List<RepositoryConnection> Open = new List<RepositoryConnection> ();
        /// <summary>
        /// Made once at type initialization. Every instance that GetContents creates shares this
        /// class definition.
        /// </summary>
        public static readonly IECClass ItemClass = MakeItemClass ();

        static IECClass MakeItemClass ()
        {
            // The class is added to this schema before it is returned, so it already belongs to a
            // schema when instances are created from it.
            IECSchema schema = new ECSchema ("PresTest", 1, 0, "pt");
            IECClass item = new ECClass ("Item");
            item.Add (new ECProperty ("Name", ECObjects.ECObjects.StringType));
            schema.AddClass (item);
            return item;
        }

        /// <summary>
        /// Plain string equality on the plug-in id; the location and the other identifier fields
        /// are not considered.
        /// </summary>
        public static bool Owns (RepositoryConnection connection) => connection.RepositoryIdentifier.ECPluginID == Id;

        /// <summary>
        /// Each node is of class "Folder" in schema "PresTest", and its label equals its id.
        /// GetChildren and the view provider match on that label. HasChildren is only reported and
        /// is never checked against what GetChildren returns.
        /// </summary>
        public static NavNode Node (RepositoryConnection connection, string id, bool hasChildren) =>
            new NavNode ("EC", "PresTest", "Folder", id) { Label = id, Connection = connection, HasChildren = hasChildren };
    }

    [ECExtension]
    public class TestRepositoryProvider : RepositoryConnectionProvider
    {
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session) => new ECPluginIdentifier (TestPlugin.Id, "Presentation tests");
        public override RepositoryConnection Open (ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
        {
            // The identifier comes from GetIdentifier, so its plug-in id is TestPlugin.Id and Owns
            // accepts the connection.
            RepositoryConnection connection = new RepositoryConnection (session, GetIdentifier (session, location, extendedParameters), connectionInfo, location);
            TestPlugin.Open.Add (connection);
            return connection;
        }
        /// <summary>
        /// List.Remove returns false and changes nothing for a connection that is not listed, so a
        /// second Close is harmless.
        /// </summary>
        public override void Close (RepositoryConnection connection, IExtendedParameters extendedParameters) => TestPlugin.Open.Remove (connection);
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, IExtendedParameters extendedParameters) =>
            TestPlugin.Open.Where (c => c.Session == session).ToList ();
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters) =>
            TestPlugin.Open.Where (c => c.Session == session && c.RepositoryIdentifier.Location == repository.Location).ToList ();
        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters) => new List<RepositoryIdentifier> ();
        /// <summary>
        /// The location fills both the location and the second slot of the identifier; the last two
        /// slots stay null.
        /// </summary>
        public override RepositoryIdentifier GetIdentifier (ECSession session, string location, IExtendedParameters extendedParameters) =>
            new RepositoryIdentifier (TestPlugin.Id, location, location, null, null);
        public override ConnectionFormatInfo GetConnectionFormat (ECSession session, bool includeValues, IExtendedParameters extendedParameters) => new ConnectionFormatInfo ();
        /// <summary>
        /// Reports Open whatever the connection's history, even after Close.
        /// </summary>
        public override ConnectionState GetState (RepositoryConnection connection, IExtendedParameters extendedParameters) => ConnectionState.Open;
    }

    [ECExtension]
    public class TestNavigationProvider : NavigationProvider
    {
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session) => new ECPluginIdentifier (TestPlugin.Id, "Presentation tests");
        public override PageableContainer<NavNode> GetRootNodes (RepositoryConnection connection, IExtendedParameters extendedParameters) =>
            TestPlugin.Owns (connection) ? new PageableContainer<NavNode> (connection, TestPlugin.Node (connection, "Folder1", true), TestPlugin.Node (connection, "Folder2", false)) : null;
        public override PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters) =>
            TestPlugin.Owns (connection) && ecNavNode.Label == "Folder1"
                ? new PageableContainer<NavNode> (connection, Enumerable.Range (1, 3).Select (i => TestPlugin.Node (connection, "Item" + i, false)).ToArray ())
                : null;
        /// <summary>
        /// Parent, key and moniker lookups are not supported here and always return null.
        /// </summary>
        public override NavNode GetParent (RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters) => null;
        public override NavNode GetNodeFromKey (RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters) => null;
        public override NavNode GetNodeByMoniker (RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters) => null;
        public override string GetMonikerByNode (RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters) => null;
    }

    [ECExtension]
    public class TestContentProvider : ContentProvider
    {
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session) => new ECPluginIdentifier (TestPlugin.Id, "Presentation tests");
        public override int GetContents (RepositoryConnection connection, IList<ContentProviderPageableContainer> containers, ContentGroup contentGroup,
            IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters)
        {
            // A foreign connection gets 0 and no container is added to the caller's list.
            if (!TestPlugin.Owns (connection))
                return 0;
            List<object> items = new List<object> ();
            // Each call builds five new instances: ids "item1" to "item5" and names "Item 1" to
            // "Item 5".
            for (int i = 1; i <= 5; i++)
            {
                IECInstance instance = TestPlugin.ItemClass.CreateInstance ();
                instance.InstanceId = "item" + i;
                instance["Name"].StringValue = "Item " + i;
                items.Add (instance);
            }
            // The container is told the total count of 5 and the caller's page size, and it reads
            // the items through a forward cursor over the list.
            containers.Add (new ContentProviderPageableContainer (contentGroup, connection, items.Count, pageSize, new ForwardCursorDataSupplier<object> (items)));
            return items.Count;
        }
    }
}

namespace Bentley.EC.Plugin.Tests
{
    [ECExtension]
    public class TestViewProvider : ViewProvider
    {
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session) => new ECPluginIdentifier (TestPlugin.Id, "Presentation tests");
        public override void GetView (RepositoryConnection connection, ECView ecView, IAUISelectionControl selectionControl, string[] requiredFields,
            string preferredDisplayType, IExtendedParameters extendedParameters)
        {
            // The cast gives null when nothing is selected or when the first item is not a
            // NavNode. Both cases produce the id "PresTest:Root". Selecting Folder1 gives
            // "PresTest:Folder1".
            NavNode node = AUISelectionControlAdapter.GetFirstSelectedDisplayItem (selectionControl) as NavNode;
            ecView.Id = "PresTest:" + (node == null ? "Root" : node.Label);
            // A new list holding the single group "Items" replaces whatever groups the view held
            // before.
            ecView.ContentGroups = new List<ContentGroup> { new ContentGroup { Name = "Items" } };
        }
    }
}
