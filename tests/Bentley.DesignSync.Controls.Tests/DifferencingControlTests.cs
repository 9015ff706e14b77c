using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Telerik.WinControls.UI;
using Xunit;

namespace Bentley.DesignSync.Controls.Tests
{
    /// <summary>
    /// The differencing control in a window, showing two versions of a small pump list: in the new one (the source)
    /// pumps a and b have another flow, e is added and d is deleted; c is the same.
    /// </summary>
    public class DifferencingControlTests : IDisposable
    {
        const string SchemaXml =
            "<ECSchema schemaName=\"Plant\" nameSpacePrefix=\"p\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
            "  <ECClass typeName=\"Pump\" isDomainClass=\"True\">" +
            "    <ECProperty propertyName=\"Tag\" typeName=\"string\" />" +
            "    <ECProperty propertyName=\"Flow\" typeName=\"double\" />" +
            "  </ECClass>" +
            "  <ECRelationshipClass typeName=\"PumpFeedsPump\" isDomainClass=\"True\" strength=\"referencing\">" +
            "    <ECProperty propertyName=\"Rate\" typeName=\"double\" />" +
            "    <Source cardinality=\"(0,N)\" polymorphic=\"True\"><Class class=\"Pump\" /></Source>" +
            "    <Target cardinality=\"(0,N)\" polymorphic=\"True\"><Class class=\"Pump\" /></Target>" +
            "  </ECRelationshipClass>" +
            "</ECSchema>";

        readonly IECClass pump;
        readonly Form form = new Form();
        readonly DifferencingControl2 control = new DifferencingControl2(true) { Dock = DockStyle.Fill };

        class Host : IHostAppDifferencingControl
        {
            public bool AlwaysReject, Undecide = true;
            public DifferencingControlDisplayOptions Options;
            public override DifferencingControlDisplayOptions GetDisplayOptions() => Options;
            public override IApplicationSettings<string, object> Settings => null;
            public override bool AlwaysRejectOptionEnabled() => AlwaysReject;
            public override bool UndecideOptionEnabled() => Undecide;
        }

        public DifferencingControlTests()
        {
            ECObjects.ECObjects.Initialize();
            pump = new ECSchemaXmlStringReader(SchemaXml).Deserialize()["Pump"];
            form.Controls.Add(control);
        }

        /// <summary>The control shows the comparison once its window is shown, as a host's dialog does.</summary>
        void Show(ISourceObjectSet set, Host host = null, DifferencingControlDisplayMode mode = DifferencingControlDisplayMode.Default)
        {
            control.InitializeControl(host ?? new Host(), set, mode);
            form.Show();
            Application.DoEvents();
        }

        public void Dispose() => form.Dispose();

        IECInstance Pump(string id, double flow)
        {
            IECInstance instance = pump.CreateInstance();
            instance.InstanceId = id;
            instance["Tag"].StringValue = "P-" + id;
            instance["Flow"].DoubleValue = flow;
            return instance;
        }

        ISourceObjectSet Compare()
        {
            var oldVersion = new[] { Pump("a", 1), Pump("b", 2), Pump("c", 3), Pump("d", 4) };
            var newVersion = new[] { Pump("a", 10), Pump("b", 20), Pump("c", 3), Pump("e", 5) };
            return DifferencingSourceServiceFactory.CreateInstance(new ObjectSetComparer(new HashedObjectSet(null, true, false, newVersion, false),
                                                                                         new HashedObjectSet(null, true, false, oldVersion, false)), null);
        }

        RadGridView Grid => (RadGridView) control.Controls.Find("ObjectsRadGrid", true).Single();

        /// <summary>The rows of the objects grid, by the label the host gives each pump, with their change text.</summary>
        Dictionary<string, string> Rows() =>
            Grid.Rows.ToDictionary(r => (string) r.Cells["ObjectLabel"].Value, r => r.Cells["DifferencingStatus"].Value + "/" + r.Cells["AcceptedState"].Value);

        /// <summary>Ticks the rows of the given pumps only and clicks a button of the accepted-state tool strip.</summary>
        void Decide(string button, params string[] ids)
        {
            foreach (var row in Grid.Rows)
                row.Cells["ObjectSelectedDisplay"].Value = ids.Contains((string) row.Cells["ObjectLabel"].Value);
            ((ToolStrip) control.Controls.Find("AcceptedStateToolStrip2", true).Single()).Items[button].PerformClick();
        }

        string StatusBar() => string.Join(", ", ((StatusStrip) control.Controls.Find("StatusStrip", true).Single()).Items.Cast<ToolStripItem>().Select(i => i.Text).Where(t => t != ""));

        [Fact]
        public void TheControlListsTheFourDifferences()
        {
            Show(Compare());

            Assert.Equal(new Dictionary<string, string> { ["a"] = "Modified/Undecided", ["b"] = "Modified/Undecided", ["e"] = "Added/Undecided", ["d"] = "Deleted/Undecided" }, Rows());
            Assert.Equal("Modified 2, Added 1, Deleted 1, Unchanged 1", StatusBar());
            // The list takes the most of the control's height; the buttons' row lies below it, inside the control.
            Control close = control.Controls.Find("RejectButton", true).Single();
            Assert.True(Grid.Height > control.Height / 2, "list height " + Grid.Height);
            Assert.InRange(control.PointToClient(close.PointToScreen(new System.Drawing.Point(0, close.Height))).Y, control.PointToClient(Grid.PointToScreen(new System.Drawing.Point(0, Grid.Height))).Y + close.Height, control.Height);

            // The properties tab shows the changed property of the pump selected in the objects grid, new value first.
            Grid.CurrentRow = Grid.Rows.Single(r => (string) r.Cells["ObjectLabel"].Value == "a");
            var property = ((RadGridView) control.Controls.Find("PropertiesRadGrid", true).Single()).Rows.Single();
            Assert.Equal(new object[] { "Flow", "10", "1", "Modified" }, new[] { "PropertyName", "PropertyNewValue", "PropertyOldValue", "PropertyChangeType" }.Select(c => property.Cells[c].Value?.ToString()));
        }

        [Fact]
        public void AModifiedRelationshipShowsItsSourceAndItsTarget()
        {
            // Pump a feeds pump b in both versions, at another rate in the new one.
            IECInstance[] Version(double rate)
            {
                IECInstance a = Pump("a", 1), b = Pump("b", 2);
                var feeds = (IECRelationshipInstance) pump.Schema["PumpFeedsPump"].CreateInstance();
                feeds.InstanceId = "r";
                feeds.Source = a;
                feeds.Target = b;
                feeds["Rate"].DoubleValue = rate;
                return new[] { a, b, feeds };
            }
            Show(DifferencingSourceServiceFactory.CreateInstance(new ObjectSetComparer(new HashedObjectSet(null, true, false, Version(20), false),
                                                                                       new HashedObjectSet(null, true, false, Version(10), false)), null));

            Grid.CurrentRow = Grid.Rows.Single(r => r.Cells["DifferencingStatus"].Value.ToString() == "Modified");
            var ends = ((RadGridView) control.Controls.Find("PropertiesRadGrid", true).Single()).Rows.Where(r => new[] { "Source", "Target" }.Contains(r.Cells["PropertyName"].Value));
            Assert.Equal(new[] { "Source a a", "Target b b" }, ends.Select(r => r.Cells["PropertyName"].Value + " " + r.Cells["PropertyNewValue"].Value + " " + r.Cells["PropertyOldValue"].Value));
        }

        [Fact]
        public void AcceptedChangesGoToTheHostRejectedOnesDoNot()
        {
            ChangeSet accepted = null;
            control.AcceptButtonClicked += (changes, cancel) => accepted = changes;
            Show(Compare());

            Decide("toolStripAccept", "a", "e");
            Decide("toolStripReject", "b", "d");
            Assert.Equal(new Dictionary<string, string> { ["a"] = "Modified/Accepted", ["b"] = "Modified/Rejected", ["e"] = "Added/Accepted", ["d"] = "Deleted/Rejected" }, Rows());
            ((Button) control.Controls.Find("AcceptedButton", true).Single()).PerformClick();

            Assert.Equal(2, accepted.Count);
            IECInstance modified = accepted.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements).Single();
            Assert.Equal(10.0, modified["Flow"].DoubleValue);
            IECInstance added = accepted.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements).Single();
            Assert.Equal("P-e", added["Tag"].StringValue);
        }
    
        [Fact]
        public void AHostWithoutTheUndecidedStateStartsEveryChangeAccepted()
        {
            Show(Compare(), new Host { Undecide = false });

            Assert.All(Rows().Values, row => Assert.EndsWith("/Accepted", row));
        }

        [Fact]
        public void AnAlwaysRejectOptionTheComparisonLacksIsRefusedWhereChangesAreDecided()
        {
            var error = Assert.Throws<InvalidOperationException>(() => control.InitializeControl(new Host { AlwaysReject = true }, Compare(), DifferencingControlDisplayMode.Default));
            Assert.Equal("The 'AlwaysRejected' option has an invalid configuration.", error.Message);

            // A review only shows the changes, so there the mismatch does not matter.
            Show(Compare(), new Host { AlwaysReject = true }, DifferencingControlDisplayMode.Review);
            Assert.Equal(4, Rows().Count);
        }

        [Fact]
        public void AHostThatCancelsTheUpdateLeavesItToBeDoneAgain()
        {
            control.AcceptButtonClicked += (changes, cancel) => cancel.Cancel = true;
            Show(Compare());
            Decide("toolStripAccept", "a", "b", "d", "e");
            var update = (Button) control.Controls.Find("AcceptedButton", true).Single();

            update.PerformClick();

            Assert.True(update.Enabled);
        }

        [Fact]
        public void PropertiesOfOneStandardCategoryAreGroupedUnderIt()
        {
            ECObjects.UI.ECPropertyPane.SetCategory(pump["Tag"], ECObjects.UI.ECPropertyPane.PropertyCategory.General);
            ECObjects.UI.ECPropertyPane.SetCategory(pump["Flow"], ECObjects.UI.ECPropertyPane.PropertyCategory.General);
            Show(Compare(), new Host { Options = DifferencingControlDisplayOptions.SortByECCategory });

            // The added pump shows both its properties.
            Grid.CurrentRow = Grid.Rows.Single(r => (string) r.Cells["ObjectLabel"].Value == "e");

            var properties = ((RadGridView) control.Controls.Find("PropertiesRadGrid", true).Single()).Rows;
            Assert.Equal(new[] { "Flow General", "Tag General" }, properties.Select(r => r.Cells["PropertyName"].Value + " " + r.Cells["CategoryName"].Value).OrderBy(t => t));
        }
    }
}
