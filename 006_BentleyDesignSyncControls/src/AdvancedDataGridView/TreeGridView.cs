using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    /// <summary>
    /// A grid whose rows are nodes of a tree: a child node is shown under its parent, its label indented by its level.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        public TreeGridView()
        {
            Nodes = new TreeGridNodeCollection(this, null);
            AllowUserToAddRows = false;
        }

        public TreeGridNodeCollection Nodes { get; private set; }
    }

    /// <summary>A row of a TreeGridView with its child nodes.</summary>
    public class TreeGridNode : DataGridViewRow
    {
        internal TreeGridNode(TreeGridView grid, TreeGridNode parent)
        {
            Parent = parent;
            Level = parent == null ? 0 : parent.Level + 1;
            Nodes = new TreeGridNodeCollection(grid, this);
        }

        public TreeGridNode Parent { get; private set; }
        public int Level { get; private set; }
        public TreeGridNodeCollection Nodes { get; private set; }

        internal int LastRowIndex { get { return Nodes.Count == 0 ? Index : Nodes[Nodes.Count - 1].LastRowIndex; } }
    }

    public class TreeGridNodeCollection : Collection<TreeGridNode>
    {
        private readonly TreeGridView m_grid;
        private readonly TreeGridNode m_owner;

        internal TreeGridNodeCollection(TreeGridView grid, TreeGridNode owner)
        {
            m_grid = grid;
            m_owner = owner;
        }

        /// <summary>Adds a node showing the label in its first cell, after the last row of its parent's subtree.</summary>
        public TreeGridNode Add(string label)
        {
            TreeGridNode node = new TreeGridNode(m_grid, m_owner);
            node.CreateCells(m_grid);
            node.Cells[0].Value = new string(' ', 4 * node.Level) + label;
            int at = m_owner == null ? m_grid.Rows.Count : m_owner.LastRowIndex + 1;
            base.InsertItem(Count, node);
            m_grid.Rows.Insert(at, node);
            return node;
        }
    }

    /// <summary>The cell of a TreeGridColumn.</summary>
    public class TreeGridCell : DataGridViewTextBoxCell
    {
    }
}
