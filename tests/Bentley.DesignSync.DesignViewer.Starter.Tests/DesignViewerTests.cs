using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Telerik.WinControls.UI;
using Xunit;

namespace Bentley.DesignSync.DesignViewer.Starter.Tests
{
    /// <summary>
    /// The viewer's window as Program.Main builds it, on a file-system repository of pumps with three revisions: 1.1
    /// (empty), 1.2 (pumps a-d) and 1.3 (a and b changed, e added, d deleted).
    /// </summary>
    public class DesignViewerTests : IDisposable
    {
        const string SchemaXml =
            "<ECSchema schemaName=\"Plant\" nameSpacePrefix=\"p\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
            "<ECClass typeName=\"Pump\" isDomainClass=\"True\">" +
            "<ECProperty propertyName=\"Tag\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"Flow\" typeName=\"double\" />" +
            "</ECClass>" +
            "</ECSchema>";

        readonly string root = Path.Combine(Path.GetTempPath(), "dv_" + Guid.NewGuid().ToString("N"));
        readonly DesignViewerForm form;
        readonly List<Action<Form>> dialogHandlers = new List<Action<Form>>();

        class Host : IHostAppDesignSyncConnection
        {
            public override string GetWorkingDirectory() => Path.GetTempPath();
            public override bool CreateTransactionLogEntries => true;
            public override bool MandateCommitMessages => false;
        }

        public DesignViewerTests()
        {
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            var settings = new DesignViewerApplicationSettings { ImageService = new DesignViewerImageService() };
            form = new DesignViewerForm(new HostManagerDSAuditTrail(new[] { "Plant" }), new HostManagerDSDifferencing(true, true, false, settings));
            form.Show();
            // Each dialog the viewer opens is handed to the next handler once it is up.
            Application.Idle += AnswerDialog;
        }

        public void Dispose()
        {
            Application.Idle -= AnswerDialog;
            form.Dispose();
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        void AnswerDialog(object sender, EventArgs e)
        {
            // Mono raises Idle on every thread that pumps messages, the wait form's too: dialogs are answered on the viewer's.
            if (form.InvokeRequired)
                return;
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible && f.Modal);
            if (dialog != null && dialogHandlers.Count > 0)
            {
                Action<Form> handler = dialogHandlers[0];
                dialogHandlers.RemoveAt(0);
                handler(dialog);
            }
        }

        static IECInstance Pump(IECClass pump, string id, double flow)
        {
            IECInstance p = pump.CreateInstance();
            p.InstanceId = id;
            p["Tag"].StringValue = "P-" + id;
            p["Flow"].DoubleValue = flow;
            return p;
        }

        /// <summary>Writes the repository's three revisions, as another program would have.</summary>
        void TwoVersions()
        {
            ECSession session = SessionManager.CreateSession();
            var connections = RepositoryConnectionServiceFactory.GetService();
            IECInstance properties = connections.GetCreationProperties(session, "Bentley.FsrECPlugin", null).Single().CreateInstance();
            properties["Location"].StringValue = root;
            connections.Create(session, "Bentley.FsrECPlugin", properties, null);
            File.WriteAllText(Path.Combine(root, "FSR", "Plant.01.00.ecschema.xml"), SchemaXml);
            DesignSyncConnection ds = DesignSyncConnectionServiceFactory.CreateInstance(new Host(), DesignSyncHelper.Open(session, "Bentley.FsrECPlugin", root, new ConnectionInfo(), true));
            ds.Initialize("created");
            IECClass pump = PersistenceServiceFactory.GetService().LocateSchema(ds.Connection, "Plant.01.00", SchemaMatchType.Exact)["Pump"];
            var first = new ChangeSet();
            foreach (var (id, flow) in new[] { ("a", 1.0), ("b", 2.0), ("c", 3.0), ("d", 4.0) })
                first.Add(Pump(pump, id, flow), ChangeSetElementState.New);
            ds.UpdateRepository(first, "first version", 0, null, null, null, null, null, false);
            var second = new ChangeSet(true);
            var stored = ds.QueryAll(new[] { "Plant" }, null).ToDictionary(p => p.InstanceId);
            second.Add(stored.Values, ChangeSetElementState.Existing);
            stored["a"]["Flow"].DoubleValue = 10;
            second.MarkModified(stored["a"]);
            stored["b"]["Flow"].DoubleValue = 20;
            second.MarkModified(stored["b"]);
            second.MarkDeleted(stored["d"]);
            second.Add(Pump(pump, "e", 5), ChangeSetElementState.New);
            ds.UpdateRepository(second, "second version", 0, null, null, null, null, null, false);
            SessionManager.CloseSession(session);
        }

        ListView Revisions => (ListView) form.AuditTrail.Controls.Find("csList", true).Single();

        string[] RevisionRows() => Revisions.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[2].Text).ToArray();

        void Select(params string[] revisions)
        {
            foreach (ListViewItem item in Revisions.Items)
                item.Selected = revisions.Contains(item.SubItems[0].Text);
        }

        void Click(string button) => ((Button) form.AuditTrail.Controls.Find(button, true).Single()).PerformClick();

        static RadGridView Grid(Form dialog, string name) => (RadGridView) dialog.Controls.Find(name, true).Single();

        static Dictionary<string, string> Rows(Form dialog) =>
            Grid(dialog, "ObjectsRadGrid").Rows.ToDictionary(r => (string) r.Cells["ObjectLabel"].Value, r => r.Cells["DifferencingStatus"].Value.ToString());

        [Fact]
        public void TheDifferencesOfTwoRevisionsAreListed()
        {
            TwoVersions();
            form.OpenRepository(root);
            Assert.Equal(new[] { "1.3 second version", "1.2 first version", "1.1 created" }, RevisionRows());

            Dictionary<string, string> shown = null;
            dialogHandlers.Add(dialog => { shown = Rows(dialog); dialog.Close(); });
            Select("1.2", "1.3");
            Click("btnDiff");

            Assert.Equal(new Dictionary<string, string> { ["a"] = "Modified", ["b"] = "Modified", ["e"] = "Added", ["d"] = "Deleted" }, shown);
        }

        [Fact]
        public void ARevisionIsViewedAsTheChangesItMade()
        {
            TwoVersions();
            form.OpenRepository(root);

            Dictionary<string, string> shown = null;
            dialogHandlers.Add(dialog => { shown = Rows(dialog); dialog.Close(); });
            Select("1.3");
            Click("btnView");

            Assert.Equal(new Dictionary<string, string> { ["a"] = "Modified", ["b"] = "Modified", ["e"] = "Added", ["d"] = "Deleted" }, shown);
        }

        [Fact]
        public void UpdatingWithAnOlderRevisionWritesTheAcceptedChangeOnly()
        {
            TwoVersions();
            DesignSyncConnection ds = form.OpenRepository(root);
            dialogHandlers.Add(dialog =>
            {
                // Against the tip, revision 1.2 brings d back, a and b to their old flow, and takes e away.
                Assert.Equal(new Dictionary<string, string> { ["a"] = "Modified", ["b"] = "Modified", ["d"] = "Added", ["e"] = "Deleted" }, Rows(dialog));
                var grid = Grid(dialog, "ObjectsRadGrid");
                var strip = (ToolStrip) dialog.Controls.Find("AcceptedStateToolStrip2", true).Single();
                foreach (var (button, ids) in new[] { ("toolStripAccept", new[] { "d" }), ("toolStripReject", new[] { "a", "b", "e" }) })
                {
                    foreach (var row in grid.Rows)
                        row.Cells["ObjectSelectedDisplay"].Value = ids.Contains((string) row.Cells["ObjectLabel"].Value);
                    strip.Items[button].PerformClick();
                }
                ((Button) dialog.Controls.Find("AcceptedButton", true).Single()).PerformClick();
            });
            dialogHandlers.Add(dialog =>
            {
                var commit = (CommitMessage) dialog;
                commit.CommitMessageText = "d is back";
                commit.DialogResult = DialogResult.OK;
            });
            Select("1.2");
            Click("btnUpdateWith");

            Assert.Equal("1.4 d is back", RevisionRows()[0]);
            // The pump brought back is added anew, under a new id.
            Assert.Equal(new Dictionary<string, double> { ["P-a"] = 10, ["P-b"] = 20, ["P-c"] = 3, ["P-d"] = 4, ["P-e"] = 5 },
                         ds.QueryAll(new[] { "Plant" }, null).ToDictionary(p => p["Tag"].StringValue, p => p["Flow"].DoubleValue));
        }

        [Fact]
        public void UndoingToARevisionBringsBackItsPumps()
        {
            TwoVersions();
            DesignSyncConnection ds = form.OpenRepository(root);
            dialogHandlers.Add(confirm => confirm.DialogResult = DialogResult.Yes);
            Select("1.2");
            Click("btnUndoTo");

            Assert.Equal(new Dictionary<string, double> { ["a"] = 1, ["b"] = 2, ["c"] = 3, ["d"] = 4 },
                         ds.QueryAll(new[] { "Plant" }, null).ToDictionary(p => p.InstanceId, p => p["Flow"].DoubleValue));
            Assert.Equal(new[] { "1.4 first version", "1.1 created" }, RevisionRows());
        }

        [Fact]
        public void ARevisionNotCommittedLeavesTheRepositoryAsItWas()
        {
            TwoVersions();
            DesignSyncConnection ds = form.OpenRepository(root);
            dialogHandlers.Add(dialog => ((Button) dialog.Controls.Find("RejectButton", true).Single()).PerformClick());
            Select("1.2");
            Click("btnUpdateWith");

            Assert.Equal("1.3 second version", RevisionRows()[0]);
            Assert.Equal(new[] { "a", "b", "c", "e" }, ds.QueryAll(new[] { "Plant" }, null).Select(p => p.InstanceId).OrderBy(i => i).ToArray());
        }

        [Fact]
        public void AMissingOrUnreadableRepositoryIsRefusedWithItsMessage()
        {
            var missing = Assert.ThrowsAny<Exception>(() => form.OpenRepository(root));
            Assert.Equal("The path '" + root + "' does not exist.", missing.Message);

            Directory.CreateDirectory(root);
            var unreadable = Assert.ThrowsAny<Exception>(() => form.OpenRepository(root));
            Assert.Equal("The folder '" + root + "' is not a File System Repository: it has no FSR folder.", unreadable.Message);
            Assert.Null(form.AuditTrail);
        }

        [Fact]
        public void TheNavigatorShowsNoPaneItHasNotCreated()
        {
            using (var navigator = new DgnDifferencingNavigatorControl())
            {
                var error = Assert.Throws<InvalidOperationException>(() => navigator.VisibleDifferencingControl = true);
                Assert.Equal("DifferencingControl object is null", error.Message);
                Assert.False(navigator.VisibleDifferencingControl);
            }
        }

        [Fact]
        public void AComparisonWithoutADifferencingHostIsRefused()
        {
            TwoVersions();
            DesignSyncConnection ds = form.OpenRepository(root);
            var error = Assert.Throws<ArgumentNullException>(() => new HostManagerDSAuditTrail(new[] { "Plant" }).GetSourceObjectSet("1.3", "1.2", ds, null));
            Assert.Equal("hostAppDifferencingControl", error.ParamName);
        }
    }
}
