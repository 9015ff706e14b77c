using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Xunit;

// The tests share one WinForms thread state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bentley.UI.Tests
{
    public class ComboBoxTreeTests
    {
        // Root > Parts > Bolts in a combo that shows paths with "/" and without the root. The tree view is
        // given a window, as the drop-down gives it, so picking a node raises its selection events.
        static ComboBoxTree MakeCombo(out TreeView tree)
        {
            tree = new TreeView();
            var combo = new ComboBoxTree(tree) { PathDelimiter = "/", ShowMinimalPath = false, IgnoreRootInPath = true };
            tree.Nodes.Add("Root").Nodes.Add("Parts").Nodes.Add("Bolts");
            tree.CreateControl();
            return combo;
        }

        [Fact]
        public void PickingANodeShowsItsPathWithoutTheRoot()
        {
            TreeView tree;
            ComboBoxTree combo = MakeCombo(out tree);
            int selects = 0;
            combo.TreeNodeSelect += delegate { selects++; };

            tree.SelectedNode = combo.FindNodeByPath("Root/Parts/Bolts");

            Assert.Equal("Parts/Bolts", combo.Text);
            Assert.Equal("Bolts", combo.SelectedNode.Text);
            Assert.Equal(1, selects);
        }

        [Fact]
        public void LeafOnlyComboIgnoresBranchesAndUnknownPathsLeaveTheSelection()
        {
            TreeView tree;
            ComboBoxTree combo = MakeCombo(out tree);
            combo.SelectLeafNodesOnly = true;
            int selects = 0;
            combo.TreeNodeSelect += delegate { selects++; };

            tree.SelectedNode = combo.FindNodeByPath("Root/Parts");
            Assert.Equal(0, selects);
            Assert.Equal("", combo.Text);

            combo.Text = "Root/Parts/Bolts";
            combo.Text = "Root/Nuts";
            Assert.Null(combo.FindNodeByPath("Root/Nuts"));
            Assert.Equal("Bolts", combo.SelectedNode.Text);
            Assert.Equal("Root/Parts/Bolts", combo.Text);
        }

        [Fact]
        public void ClearingTheSelectionEmptiesTheText()
        {
            TreeView tree;
            ComboBoxTree combo = MakeCombo(out tree);
            combo.SelectedNode = combo.FindNodeByPath("Root/Parts/Bolts");

            combo.SelectedNode = null;
            Assert.Null(combo.SelectedNode);
            Assert.Equal("", combo.Text);

            combo.ShowMinimalPath = true;
            combo.SelectedNode = combo.FindNodeByPath("Root/Parts");
            Assert.Equal("Parts", combo.Text);
            combo.SelectedNode = null;
            Assert.Equal("", combo.Text);
        }
    }
}
