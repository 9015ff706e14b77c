using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.UI.Controls.WinForms;
using Xunit;

namespace Bentley.EC.Controls.Tests
    {
    /// <summary>
    /// The EC browser form over an FSR repository, as the program builds it: without WPF (Mono) its tree shows the
    /// repository in the WinForms navigation control; a content control on the browser's event hub lists the content of
    /// the node selected in that tree; a search published for the repository becomes a selected node of the tree.
    /// </summary>
    public class ECBrowserTests : IDisposable
        {
        private const string FsrPluginId = "Bentley.FsrECPlugin";
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""Shop"" nameSpacePrefix=""sh"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Name"" typeName=""string"" />
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
</ECSchema>";
        private readonly string m_root = Path.Combine (Path.GetTempPath (), "ecb_" + Guid.NewGuid ().ToString ("N"));
        private readonly ECSession m_session = SessionManager.CreateSession ();
        private readonly RepositoryConnection m_connection;
        private readonly IECClass m_widget;
        private readonly TreeDefinition m_treeDefinition;
        private readonly ECBrowser m_browser;
        private readonly NavigationControl m_tree;
        private readonly ContentControl m_content;

        public ECBrowserTests ()
            {
            RepositoryConnectionService connections = RepositoryConnectionServiceFactory.GetService ();
            IECInstance properties = connections.GetCreationProperties (m_session, FsrPluginId, null).Single ().CreateInstance ();
            properties["Location"].StringValue = m_root;
            connections.Create (m_session, FsrPluginId, properties, null);
            File.WriteAllText (Path.Combine (m_root, "FSR", "Shop.01.00.ecschema.xml"), SchemaXml);
            m_connection = connections.Open (m_session, FsrPluginId, m_root, null, null);
            m_widget = PersistenceServiceFactory.GetService ().LocateSchema (m_connection, "Shop.01.00", SchemaMatchType.Exact)["Widget"];
            using (ChangeSet changeSet = new ChangeSet ())
                {
                foreach (int size in new[] { 10, 20 })
                    {
                    IECInstance widget = m_widget.CreateInstance ();
                    widget.InstanceId = "w" + size;
                    widget["Name"].StringValue = "widget " + size;
                    widget["Size"].IntValue = size;
                    changeSet.Add (widget, ChangeSetElementState.New);
                    }
                PersistenceServiceFactory.GetService ().CommitChangeSet (m_connection, changeSet);
                }

            // The browser shows one tree of this repository. Its search bar stays off: the bar's watermark box needs
            // Windows' user32.
            m_treeDefinition = new CustomTreeDefinition ("Shop", m_connection, ExtendedParameters.Create ()) { IsSearchSupported = false };
            m_browser = new ECBrowser (m_session, new[] { m_treeDefinition }, ExtendedParameters.Create ());
            m_content = new ContentControl { Dock = DockStyle.Right, Session = m_session, EventHub = m_browser.ECBControl.EventHub, UpdateContentControlAutomatically = true };
            m_browser.Controls.Add (m_content);
            m_browser.Show ();
            Pump ();
            m_tree = m_treeDefinition.NavigationTreeControl;
            }

        public void Dispose ()
            {
            m_browser.Dispose ();
            SessionManager.CloseSession (m_session);
            Directory.Delete (m_root, true);
            }

        private static void Pump ()
            {
            for (int i = 0; i < 25; i++)
                {
                Application.DoEvents ();
                System.Threading.Thread.Sleep (20);
                }
            }

        private void PublishSearch (RepositoryConnection connection)
            {
            ECQuery query = new ECQuery (m_widget);
            query.SelectClause.SelectAllProperties = true;
            new AddSearchResultsEvent (connection, "test", null, new List<ECQuery> { query }, true, false, null).Trigger (false);
            Pump ();
            }

        /// <summary>The nodes under the given node, or the top nodes of the tree for null.</summary>
        private List<NavNode> Children (NavNode parent)
            {
            List<NavNode> nodes = new List<NavNode> ();
            for (NavNode node = null == parent ? m_tree.GetFirstNode () : m_tree.GetFirstChildNode (parent); null != node; node = m_tree.GetNextNode (node))
                if (m_tree.GetParentNode (node) == parent)
                    nodes.Add (node);
            return nodes;
            }

        private static IEnumerable<Control> All (Control control) => new[] { control }.Concat (control.Controls.Cast<Control> ().SelectMany (All));

        [Fact]
        public void TheBrowserShowsTheRepositorysFolders_AndSelectingOneListsItsContent ()
            {
            Assert.Same (m_treeDefinition, m_browser.ECBControl.Controller.ActiveTreeDefinition);
            Assert.True (m_tree.Visible);
            NavNode fsr = Children (null).First ();
            Assert.Equal (new[] { "FSR", "ECSchemas" }, Children (null).Select (node => node.Label));
            m_tree.Expand (m_connection, fsr);
            NavNode shop = Children (fsr).Single ();
            Assert.Equal ("Shop.01.00", shop.Label);

            m_tree.SelectNode (m_connection, shop);
            Pump ();

            // The folder holds the repository's file of widgets.
            ListView grid = All (m_content).OfType<ListViewEx> ().Single ();
            Assert.Equal ("Name", grid.Columns[0].Text);
            Assert.Equal (new[] { "Widget.xml" }, Enumerable.Range (0, grid.Items.Count).Select (i => grid.Items[i].Text));
            }

        [Fact]
        public void SearchResults_BecomeASelectedTreeNodeForTheRepository_AndNoneForAnotherRepository ()
            {
            PublishSearch (m_connection);
            SearchNavNode search = Children (null).OfType<SearchNavNode> ().Single ();
            Assert.Equal ("Widget Search Results (?)", search.Label);
            Assert.Same (search, m_tree.SelectedNode);

            // The same folder opened in another session is another connection, which the tree does not show.
            ECSession session = SessionManager.CreateSession ();
            try
                {
                PublishSearch (RepositoryConnectionServiceFactory.GetService ().Open (session, FsrPluginId, m_root, null, null));
                Assert.Single (Children (null).OfType<SearchNavNode> ());
                }
            finally
                {
                SessionManager.CloseSession (session);
                }
            }
        }

    /// <summary>The fields of the open-repository dialog, one label and field a row.</summary>
    public class AuthenticationControlTests
        {
        [Fact]
        public void RemovingAFieldWithoutAName_RemovesItsRowOnly ()
            {
            using (AuthenticationControl fields = new AuthenticationControl ())
                {
                TextBox user = new TextBox { Name = "User" };
                // A field that a repository's plug-in draws itself need not be named.
                Control custom = new UserControl ();
                fields.AddField ("User", user, true);
                fields.AddField ("Options", custom, false);

                fields.RemoveField (custom);
                Assert.Equal (2, fields.Count);
                Assert.Same (user, fields["User"]);
                Assert.Equal ("User", fields.GetLabel (user).Text);
                }
            }
        }
    }
