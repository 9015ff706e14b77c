using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Provides the specialized event arguments for events unique to MultiSelectTreeView.
    /// </summary>
    public class MultiSelectTreeViewEventArgs : EventArgs
        {
        /// <summary>
        /// The nodes being operated on.
        /// </summary>
        private SelectedTreeNodeCollection m_nodes;
        /// <summary>
        /// Null when the two-argument constructor was used.
        /// </summary>
        private Collection<TreeNode> m_selectedNodes;
        private TreeViewAction m_action;
        /// <summary>
        /// Starts false; handlers set it to true to stop the selection.
        /// </summary>
        private bool m_cancel; // whether the selecting of nodes is to be cancelled

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nodesIn">Collection of treenodes to be operared on</param>
        /// <param name="actionIn">Specifies the type of event</param>
        public MultiSelectTreeViewEventArgs(SelectedTreeNodeCollection nodesIn, TreeViewAction actionIn)
            {
            m_nodes = nodesIn;
            m_action = actionIn;
            m_cancel = false;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nodesIn">Collection of treenodes to be operared on</param>
        /// <param name="selectedNodes">The nodes after they were selected</param>
        /// <param name="actionIn">Specifies the type of event</param>
        public MultiSelectTreeViewEventArgs(SelectedTreeNodeCollection nodesIn, Collection<TreeNode> selectedNodes, TreeViewAction actionIn)
            : this(nodesIn, actionIn)
            { m_selectedNodes = selectedNodes; }

        /// <summary>
        /// Gets the event action type
        /// </summary>
        public TreeViewAction Action { get { return m_action; } }

        /// <summary>
        /// Gets the nodes
        /// </summary>
        public SelectedTreeNodeCollection Nodes { get { return m_nodes; } }

        /// <summary>
        /// Gets the nodes after they were selected.
        /// </summary>
        public Collection<TreeNode> SelectedNodes { get { return m_selectedNodes; } }

        /// <summary>
        /// Gets or sets a value whether the operation is to be cancelled
        /// </summary>
        public bool Cancel
            {
            get { return m_cancel; }
            set { m_cancel = value; }
            }
        }
    }
