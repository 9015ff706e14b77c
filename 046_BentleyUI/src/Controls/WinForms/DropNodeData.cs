using System;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Represents a drop target node, its drop hint and how to draw the highlight (hilite) for it.
    /// For a hint above or below the node a line is drawn between the neighbouring nodes; for a 
    /// hint into the node its colors are swapped, and the previous colors are restored when 
    /// the node is dehilited.
    /// </summary>
    public class DropNodeData
        {
        private TreeNode m_treeNode;
        private DropHints m_dropHints;
        private MultiSelectTreeView m_treeView;

        private Color m_oldForeColor;
        private Color m_oldBackColor;

        /// <summary>
        /// Constructor
        /// </summary>
        public DropNodeData(TreeNode treeNodeIn, DropHints dropHintsIn)
            {
            m_treeNode = treeNodeIn;
            m_dropHints = dropHintsIn;

            // A node outside a MultiSelectTreeView leaves m_treeView null, and Draw then does
            // nothing.
            if (m_treeNode != null)
                m_treeView = m_treeNode.TreeView as MultiSelectTreeView;
            }

        /// <summary>
        /// Returns the drop target node.
        /// </summary>
        public TreeNode DropNode { get { return m_treeNode; } }

        /// <summary>
        /// Returns the current drop hint
        /// </summary>
        public DropHints Hints { get { return m_dropHints; } }

        /// <summary>
        /// Above and Below draw a line between this node and its neighbour; un-highlighting clears
        /// that line. Into swaps colours and restores them later.
        /// </summary>
        private void Draw(bool hiliteIn)
            {
            if (m_treeNode == null || m_treeView == null)
                return;

            switch (m_dropHints)
                {
                case DropHints.Above:
                    if (hiliteIn)
                        {
                        TreeNode prevNode = m_treeView.GetPreviousNode(m_treeNode);
                        m_treeView.SetDrawLineInbetween(prevNode, m_treeNode);
                        }
                    else
                        {
                        m_treeView.SetDrawLineInbetween(null, null);
                        }

                    break;

                case DropHints.Below:
                    if (hiliteIn)
                        {
                        TreeNode nextNode = m_treeView.GetNextNode(m_treeNode);
                        m_treeView.SetDrawLineInbetween(m_treeNode, nextNode);
                        }
                    else
                        {
                        m_treeView.SetDrawLineInbetween(null, null);
                        }

                    break;

                case DropHints.Into:
                    if (hiliteIn)
                        {
                        // This is true after a Hilite with no Dehilite in between; returning here
                        // stops the saved colours being overwritten with the highlight colours.
                        if (m_oldBackColor == m_treeNode.ForeColor && SystemColors.GrayText == m_treeNode.BackColor)
                            break;

                        m_oldForeColor = m_treeNode.ForeColor;
                        m_oldBackColor = m_treeNode.BackColor;
                        // The old background becomes the text colour, drawn over a grey
                        // background.
                        m_treeNode.ForeColor = m_treeNode.BackColor;
                        m_treeNode.BackColor = SystemColors.GrayText;
                        }
                    else
                        {
                        // The colours saved by the last Hilite are restored. Before any Hilite
                        // they are default Color values.
                        m_treeNode.ForeColor = m_oldForeColor;
                        m_treeNode.BackColor = m_oldBackColor;
                        m_treeView.Invalidate();
                        }

                    break;
                }
            }
        /// <summary>
        /// Hilite node
        /// </summary>
        public void Hilite()
            {
            Draw(true);
            }

        /// <summary>
        /// Dehilite node
        /// </summary>
        public void Dehilite()
            {
            Draw(false);
            }

        /// <summary>
        /// Determines whether the specified Object is the same as the current instance.
        /// </summary>
        public override bool Equals(object valueIn)
            {
            DropNodeData ddnd = valueIn as DropNodeData;
            if (ddnd == null)
                return false;
            // Equal when both the node and the hint match; the tree view and saved colours are
            // ignored.
            return ddnd.m_treeNode == m_treeNode && ddnd.m_dropHints == m_dropHints;
            }

        public override int GetHashCode()
            {
            // This hash is per instance, so two equal objects can give different hashes; hashed
            // collections will not find them as equal.
            return base.GetHashCode();
            }
        }
    }
