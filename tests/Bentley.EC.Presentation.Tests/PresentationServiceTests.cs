using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Bentley.EC.Plugin.Tests;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.EC.Presentation.Tests
{
    public class PresentationServiceTests : IDisposable
    {
        readonly ECSession m_session;
        readonly RepositoryConnection m_connection;

        static PresentationServiceTests ()
        {
            ExtensionDirectory.Initialize ();
            ExtensionDirectory.LoadExtension (typeof (TestNavigationProvider).Assembly.Location);
        }

        public PresentationServiceTests ()
        {
            m_session = SessionManager.CreateSession ();
            m_connection = RepositoryConnectionServiceFactory.GetService ().Open (m_session, TestPlugin.Id, "RepoA", null, null);
        }

        public void Dispose ()
        {
            RepositoryConnectionServiceFactory.GetService ().Close (m_connection, null);
            SessionManager.CloseSession (m_session);
        }

        [Fact]
        public void NavigationServiceGivesRepositoryRootThenProviderRootAndChildNodes ()
        {
            NavigationService service = NavigationServiceFactory.GetService ();

            NavNode repositoryNode = service.GetRootNodes (m_session, 10, null).Single ();
            Assert.Equal ("RepoA", repositoryNode.Label);
            Assert.Same (m_connection, repositoryNode.Connection);

            List<NavNode> roots = service.GetChildren (m_connection, repositoryNode, 10).ToList ();
            Assert.Equal (new[] { "Folder1", "Folder2" }, roots.Select (n => n.Label));

            NavigationResults children = service.GetChildren (m_connection, roots[0], 2);
            Assert.Equal (3, children.Count);
            Assert.Equal (new[] { "Item1", "Item2", "Item3" }, children.ElementsInAllPages.Select (n => n.Label));
            Assert.Equal (0, service.GetChildren (m_connection, roots[1], 10).Count);
        }

        [Fact]
        public void NavigationProviderVetoedByPreGetChildrenHookIsSkipped ()
        {
            Veto veto = new Veto ();
            EventHookManager.RegisterEventHook (veto);
            try
            {
                Assert.Equal (0, NavigationServiceFactory.GetService ().GetChildren (m_connection, null, 10).Count);
            }
            finally
            {
                EventHookManager.UnregisterEventHook (veto);
            }
            Assert.Equal (2, NavigationServiceFactory.GetService ().GetChildren (m_connection, null, 10).Count);
        }

        [Fact]
        public void ContentServiceGivesDatasetPageByPage ()
        {
            ContentGroup group = new ContentGroup { Name = "Items", FieldDisplayInfos = new List<FieldDisplayInfo> { new FieldDisplayInfo ("Name", "Name", true, true, "Name", null, typeof (string)) } };
            ContentServicePageableContainer content = ContentServiceFactory.GetService ().GetContents (m_connection, group, null, 2);

            Assert.Equal (5, content.Count);
            Assert.Equal (3, content.PageCount);
            Assert.Equal (new object[] { "Item 1", "Item 2" }, Rows (content.GetPageAsDataSet ()));
            content.NextPage ();
            Assert.Equal (new object[] { "Item 3", "Item 4" }, Rows (content.GetPageAsDataSet ()));
            content.LastPage ();
            Assert.Equal (new object[] { "Item 5" }, Rows (content.GetPageAsDataSet ()));
            Assert.Equal (5, Rows (content.GetAllAsDataSet ()).Length);
        }

        [Fact]
        public void ContentContainerReportsAChangeOnceHoweverOftenAnElementIsRead ()
        {
            IECInstance item = TestPlugin.ItemClass.CreateInstance ();
            ECInstanceList list = new ECInstanceList { item };
            ContentServicePageableContainer content = new ContentServicePageableContainer (m_connection, 1, 10, new object[] { list }, new ContentGroup { Name = "Items" });
            int modified = 0;
            content.ContainerModified += (container, value) => modified++;
            content.GetElementAsECInstanceList (0);
            content.GetElementAsECInstanceList (0);
            item["Name"].StringValue = "Renamed";
            Assert.Equal (1, modified);
        }

        static object[] Rows (DataSet dataSet) => dataSet.Tables[0].Rows.Cast<DataRow> ().Select (r => r["Name"]).ToArray ();

        [Fact]
        public void ViewServiceAsksProvidersForTheSelectedNodeUnlessTheyLackAskedDisplayType ()
        {
            ViewService service = ViewServiceFactory.GetService ();
            NavNode folder = TestPlugin.Node (m_connection, "Folder1", true);
            ECView view = service.GetView (m_connection, new AUISelectionControlAdapter (new[] { folder }), null, null, null);
            Assert.Equal ("PresTest:Folder1", view.Id);
            Assert.Equal ("Items", view.ContentGroups.Single ().Name);
            // The test provider does not declare SupportsPreferredDisplayType, so a specific display type leaves it out.
            Assert.Null (service.GetView (m_connection, null, null, "Grid", null).ContentGroups);
        }

        [Fact]
        public void ImageServiceFallsBackToDefaultClassImageOfAskedSize ()
        {
            ImageService service = ImageServiceFactory.GetService ();
            Assert.Equal (new Size (16, 16), service.GetImage (m_connection, new ImageKey ("ImageService://DefaultClassImage", new Size (16, 16))).Image.Size);
            Assert.Equal (new Size (32, 32), service.GetImage (m_connection, new ImageKey ("ImageService://DefaultClassImage", new Size (32, 32))).Image.Size);
            Assert.Null (service.GetImage (m_connection, new ImageKey ("ImageService://NoSuchImage", new Size (16, 16))));
            Assert.Null (((ImageServiceInProcess) service).GetKeyFromClass (m_connection, "NoSuchSchema", "Item", new Size (16, 16), null));
        }

        [Fact]
        public void ServicesRejectInvalidSessionAndMissingArguments ()
        {
            ECSession closed = SessionManager.CreateSession ();
            SessionManager.CloseSession (closed);
            Assert.Throws<InvalidSessionException> (() => NavigationServiceFactory.GetService ().GetRootNodes (closed, 10, null));
            Assert.Throws<ArgumentNullException> (() => NavigationServiceFactory.GetService ().GetChildren (null, null, 10));
            Assert.Throws<ArgumentNullException> (() => ContentServiceFactory.GetService ().GetContents (m_connection, null, null, 2));
        }

        class Veto : IEventHookHandler
        {
            public string[] ApplicationTypes => new[] { NavigationEvent.APPLICATION };

            public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
                if (hookCode != NavProviderPreGetChildrenEvent.EVENTCODE)
                    return false;
                returnCode = 0;
                return true;
            }
        }
    }
}
