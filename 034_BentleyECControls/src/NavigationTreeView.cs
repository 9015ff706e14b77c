/*
 * Provides the tree controls that sit behind the INavigationTreeView interface, in a
 * single-selection form built on the WinForms TreeView and a multi-selection form built on
 * MultiSelectTreeView, plus helper types used with them. The single-select view walks the visible
 * tree itself: GetNextNode builds the ancestor list with GetPath and hands it to
 * GetNextNodeInPath, which advances through expanded nodes in display order, while GetPreviousNode
 * goes the other way. Both views record selection changes and raise AfterSelect with a null node
 * when the selection is cleared. Most interface members are explicit forwarders to the inherited
 * control members. TreeNodeTag pairs a repository connection with a navigation node, MenuItemEx
 * keeps a menu item in step with an AUICommandItem through its Updated event, and
 * SelectCancelEventArgs carries either one selected node or a list of them.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.EC.Controls;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECObjects;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence;
using Bentley.UI.Controls.WinForms;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using TreeNode = System.Windows.Forms.TreeNode;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// The TreeNodeTag class is used to hold a connection & navigation entity
    /// </summary>
    internal class TreeNodeTag
    {
        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Construct a new TreeNodeTag object and define its connection & navigation entity
        /// </summary>
        /// <param name="connection">EC repository connection</param>
        /// <param name="node">Navigation entity (aka target node)</param>
        ///--------------------------------------------------------------------------------------
        public TreeNodeTag(RepositoryConnection connection, NavNode node)
        {
            // Both arguments are required, and each check throws whatever exception
            // ThrowingPolicy.Apply returns. Because both checks run before any field is set, a
            // constructed tag always holds a non-null connection and a non-null node.
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (null == node)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            // These two fields are assigned only here and neither property has a setter, so a tag
            // keeps the same connection and node for its whole lifetime.
            m_connection = connection;
            m_navNode = node;
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The RepositoryConnection property gets the EC repository connection
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public RepositoryConnection RepositoryConnection
        {
            get
            {
                return m_connection;
            }
        }



        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The NavNode property gets the target navigation entity node
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public NavNode NavNode
        {
            get
            {
                return m_navNode;
            }
        }

        #region Private Members

        // Object variables
        private RepositoryConnection m_connection;
        /// <summary>
        /// Paired with m_connection. Together they identify which repository the node came from,
        /// and neither is ever null after construction.
        /// </summary>
        private NavNode m_navNode;

        #endregion
    }

    /// <summary>
    /// The NavigationTreeView class is a derived TreeView which implements the
    /// INavigationTreeView interface in single-selection mode.
    /// </summary>
    internal class NavigationTreeView : System.Windows.Forms.TreeView, INavigationTreeView
    {
        #region Public Event and Control Vars

        /// <summary>
        /// C# lets only the declaring class invoke these events. In this class that happens only
        /// inside the protected OnMultiSelectChanging, OnMultiSelectChanged and OnMultiSelectAdd
        /// methods below, so anything that wants them raised has to go through those methods or an
        /// override.
        /// </summary>
        public event MultiSelectTreeViewEventHandler MultiSelectChanging;
        public event MultiSelectTreeViewEventHandler MultiSelectChanged;
        public event MultiSelectTreeViewEventHandler MultiSelectAdd;

        #endregion

        #region Constructors

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Default constructor builds a new NavigationTreeView
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public NavigationTreeView() : base() { }

        #endregion

        #region Public Properties

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The SelectedNodes property is not supported in single-selection mode; both the
        /// getter and the setter throw an exception.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public SelectedTreeNodeCollection SelectedNodes
        {
            get
            {
                // Both accessors throw, so code that can hold either tree view has to know it has
                // the multi-select kind before it reads or writes this property. The multi-select
                // view returns its real collection here instead.
                throw new ProgrammerException(LocalizedStrings.NavigationControl_SelectedNodesError_SingleSelect);
            }
            set
            {
                throw new ProgrammerException(LocalizedStrings.NavigationControl_SelectedNodesError_SingleSelect);
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The LastSelectedNode property gets/sets the last selected node (SelectedNode) in cases
        /// where the client needs it for dumb UI decision making
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public TreeNode LastSelectedNode
        {
            // Holds the node that was selected before the most recent UnSelectNode or SelectNode
            // call, not the current one. Selection made by mouse or keyboard in the base TreeView
            // does not go through those methods, so it leaves this value unchanged unless a client
            // sets it here.
            get
            {
                return m_lastSelectedTreeNode;
            }
            set
            {
                m_lastSelectedTreeNode = value;
            }
        }


        #endregion

        #region Public Methods

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The GetNextNodeInPath method returns the next node in the tree given a node in the
        /// current branch
        /// </summary>
        ///
        /// <param name="parentPathIn">the parent path</param>
        /// <param name="treeNodeIn">the node in the path that we need the successor for</param>
        ///--------------------------------------------------------------------------------------
        private TreeNode GetNextNodeInPath(ArrayList parentPathIn, TreeNode treeNodeIn)
        {
            // Advances one step in a pre-order walk over the visible nodes. parentPathIn must hold
            // the ancestors of treeNodeIn, root first, and is changed in place so that it still
            // holds the ancestors of the returned node. This lets a caller keep stepping without
            // rebuilding the path each time.
            TreeNode nodeLocal;

            // If this node has children, move to the first child...
            if (treeNodeIn.IsExpanded)
            {
                // The walk descends only into expanded nodes, so children hidden under a collapsed
                // node are skipped and the order matches what is drawn on screen. Before the first
                // child is returned, treeNodeIn is pushed onto the path because it becomes that
                // child's parent.
                nodeLocal = treeNodeIn.FirstNode;
                if (null != nodeLocal)
                {
                    parentPathIn.Add(treeNodeIn);
                    return (nodeLocal);
                }
            }

            // If no children or children are collapsed, move to the next peer if any...
            nodeLocal = treeNodeIn.NextNode;
            // A next sibling shares treeNodeIn's parent, so the path is already correct and is
            // left untouched.
            if (null != nodeLocal)
            {
                return (nodeLocal);
            }

            // If the node is a child, move up parent to the child's level...
            if (null == parentPathIn)
            {
                // Without an ancestor list there is nothing to climb, so the walk ends here and
                // returns null.
                return (null);
            }
            // Each pass pops the nearest ancestor and returns that ancestor's next sibling if it
            // has one. For example, with path [A, B] and C the last child of B, where B is the
            // last child of A and A has a sibling D: B is popped and has no next sibling, then A
            // is popped and D is returned with the path now empty. If no ancestor has a sibling,
            // the path runs out and the method returns null.
            for (int parentPathLength = parentPathIn.Count; ; parentPathLength = parentPathIn.Count)
            {
                // local parent
                TreeNode tnParent = (parentPathLength > 0) ? (TreeNode)parentPathIn[parentPathIn.Count - 1] : null;
                // An empty path means the walk has climbed past the top-level nodes, so there is
                // no next node.
                if (null == tnParent)
                {
                    return (null);
                }
                // The ancestor is popped before its sibling is checked because that sibling shares
                // the ancestor's parent. The remaining path is therefore exactly the sibling's
                // ancestors, which is what the caller needs.
                parentPathIn.RemoveAt(parentPathIn.Count - 1);

                TreeNode nextNodeLocal = tnParent.NextNode;
                if (null != nextNodeLocal)
                {
                    return (nextNodeLocal);
                }
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The GetPath method returns a hierarchical path of parent nodes going up to the root
        /// node starting with the provided node
        /// </summary>
        ///
        /// <param name="treeNodeIn">the node to build a path of parents for</param>
        ///--------------------------------------------------------------------------------------
        private ArrayList GetPath(TreeNode treeNodeIn)
        {
            if (null == treeNodeIn)
            {
                // A null node yields null rather than an empty list.
                return (null);
            }

            // The node goes in first, and each ancestor is then inserted at index 0. For node C
            // under B under top-level A, the list grows [C], [B, C], [A, B, C], so it ends root
            // first and finishes with the node itself.
            ArrayList pathToFill = new ArrayList();
            pathToFill.Add(treeNodeIn);
            for (TreeNode parentNode = treeNodeIn.Parent; null != parentNode; parentNode = parentNode.Parent)
            {
                pathToFill.Insert(0, parentNode);
            }

            return (pathToFill);
        }
        // Event Handlers...
        #region Multi-Select Event Handlers

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The OnMultiSelectChanging method defines the behavior to raise the MultiSelectChanging event
        /// </summary>
        ///--------------------------------------------------------------------------------------
        protected virtual void OnMultiSelectChanging(MultiSelectTreeViewEventArgs eventArgsIn)
        {
            // call base class indirect binding
            if (null != MultiSelectChanging)
            {
                // An event with no subscribers is null, and invoking it would throw a
                // NullReferenceException. The test skips the raise in that case.
                // OnMultiSelectChanged and OnMultiSelectAdd below follow the same pattern.
                MultiSelectChanging(this, eventArgsIn);
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The OnMultiSelectChanged method defines the behavior to raise the MultiSelectChanged event
        /// </summary>
        ///--------------------------------------------------------------------------------------
        protected virtual void OnMultiSelectChanged(MultiSelectTreeViewEventArgs eventArgsIn)
        {
            // call base class indirect binding
            if (null != MultiSelectChanged)
            {
                MultiSelectChanged(this, eventArgsIn);
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The OnMultiSelectAdd method defines the behavior to raise the MultiSelectAdd event
        /// </summary>
        ///--------------------------------------------------------------------------------------
        protected virtual void OnMultiSelectAdd(MultiSelectTreeViewEventArgs eventArgsIn)
        {
            // call base class indirect binding
            if (null != MultiSelectAdd)
            {
                MultiSelectAdd(this, eventArgsIn);
            }
        }

        #endregion

        // non-Event Handlers...

        #region Dumb UI Methods

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The UnSelectNode method performs several actions to mimic the behavior of the
        /// legacy method.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public void UnSelectNode()
        {
            // clear the selection
            m_lastSelectedTreeNode = SelectedNode;
            // The current node is saved into m_lastSelectedTreeNode before the selection is
            // cleared, so LastSelectedNode still reports what was selected. Assigning null leaves
            // the TreeView with no selected node. AfterSelect is then raised by hand with a null
            // Node and TreeViewAction.Unknown, which is how handlers can tell a clear from a real
            // selection.
            SelectedNode = null;

            // raise the after select event
            // Client should perform deselection logic in the AfterSelect handler
            OnAfterSelect(new TreeViewEventArgs(null, TreeViewAction.Unknown));
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The SelectNode method handles the limitations of allowing a single node to
        /// be set as the selected node in events were multi-select operators were used
        /// to perform certain actions.  For example, when the ctrl-right clicking a node,
        /// multi-select implementations will not allow the node to become the SelectedNode
        /// for further operations such as where-used queries.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public void SelectNode(TreeNode nodeToSelect, bool controlModifierOnIn, bool shiftModifierOnIn)
        {
            // allow the set node externally
            m_lastSelectedTreeNode = SelectedNode;
            // The control and shift flags are accepted only so the signature matches the
            // multi-select view; a single-select view always replaces its one selection. Assigning
            // SelectedNode goes through the normal TreeView setter, so its BeforeSelect and
            // AfterSelect handling applies, after the previous node has been saved for
            // LastSelectedNode.
            SelectedNode = nodeToSelect;
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Deletes the node from the subtree and detaches it from the tree
        /// </summary>
        /// <param name="node">The node</param>
        ///--------------------------------------------------------------------------------------
        public void DeleteNode(TreeNode node)
        {
            if (null != node)
            {
                // TreeNode.Remove detaches the node together with its whole subtree from whatever
                // collection holds it. A null node is ignored.
                node.Remove();
            }
        }


        #endregion

        #region INavigationTreeView Implementation

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The GetNextNode method returns the next node in the treeview based based upon its
        /// expanded state.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public TreeNode GetNextNode(TreeNode treeNodeIn)
        {
            if (null == treeNodeIn)
            {
                // A null argument means start from the top, so the first top-level node is
                // returned. This needs at least one top-level node, because indexing an empty node
                // collection throws ArgumentOutOfRangeException.
                return Nodes[0];
            }

            ArrayList parentPath = GetPath(treeNodeIn);
            // GetPath ends with the node itself. Removing that last entry leaves only its
            // ancestors, which is the form GetNextNodeInPath expects. For a top-level node this
            // leaves an empty list, not null, so the climbing loop ends at once when the node has
            // no following sibling.
            parentPath.RemoveAt(parentPath.Count - 1);
            return GetNextNodeInPath(parentPath, treeNodeIn);
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The GetPreviousNode method returns the previous node in the treeview.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public TreeNode GetPreviousNode(TreeNode treeNodeIn)
        {
            if (null == treeNodeIn)
            {
                // Unlike GetNextNode, a null argument does not mean the top of the tree here; it
                // simply yields null.
                return (null);
            }
            TreeNode prevNode = treeNodeIn.PrevNode;
            if (null != prevNode)
            {
                // The previous visible node is the deepest last descendant of the previous
                // sibling. For example, if sibling B is expanded and its last child B2 is expanded
                // with a collapsed last child B2b, the loop moves B, B2, B2b and returns B2b. An
                // expanded node with no children stops the descent at that node.
                for (; prevNode.IsExpanded; prevNode = prevNode.LastNode)
                {
                    if (null == prevNode.LastNode)
                    {
                        break;
                    }
                }

                return (prevNode);
            }

            // A first child has no previous sibling, so its parent is the node shown just above
            // it. For the first top-level node, Parent is null, so null is returned at the top of
            // the tree.
            return (treeNodeIn.Parent);
        }

        /// <summary>
        /// This method removes all child nodes
        /// </summary>
        /// <param name="parentNode"></param>
        public void ClearChildNodes(TreeNode parentNode)
        {
            if (null != parentNode)
            {
                // BeginUpdate and EndUpdate stop the control from repainting while the children
                // are removed, so it redraws once instead of flickering. A null parent is ignored
                // and no update pair is started.
                BeginUpdate();
                parentNode.Nodes.Clear();
                EndUpdate();
            }
        }

        #endregion

        #endregion

        #region Private Members

        /// <summary>
        /// Written only by UnSelectNode, SelectNode and the LastSelectedNode setter, and read back
        /// through LastSelectedNode.
        /// </summary>
        private System.Windows.Forms.TreeNode m_lastSelectedTreeNode;

        #endregion

        #region INavigationTreeView Members

        /// <summary>
        /// The explicit interface members from here down forward to the inherited control member of
        /// the same name. Inside an explicit implementation, this.AccessibleDescription resolves to
        /// the public class member, not back to the interface member, so these accessors do not
        /// recurse. They can only be reached through an INavigationTreeView reference.
        /// </summary>
        string INavigationTreeView.AccessibleDescription
        {
            get
            {
                return this.AccessibleDescription;
            }
            set
            {
                this.AccessibleDescription = value;
            }
        }

        string INavigationTreeView.AccessibleName
        {
            get
            {
                return this.AccessibleName;
            }
            set
            {
                this.AccessibleName = value;
            }
        }

        string INavigationTreeView.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        bool INavigationTreeView.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool INavigationTreeView.ShowNodeToolTips
        {
            get
            {
                return this.ShowNodeToolTips;
            }
            set
            {
                this.ShowNodeToolTips = value;
            }
        }

        int INavigationTreeView.ImageIndex
        {
            get
            {
                return this.ImageIndex;
            }
            set
            {
                this.ImageIndex = value;
            }
        }

        ImeMode INavigationTreeView.ImeMode
        {
            get
            {
                return this.ImeMode;
            }
            set
            {
                this.ImeMode = value;
            }
        }

        int INavigationTreeView.Indent
        {
            get
            {
                return this.Indent;
            }
            set
            {
                this.Indent = value;
            }
        }

        int INavigationTreeView.ItemHeight
        {
            get
            {
                return this.ItemHeight;
            }
            set
            {
                this.ItemHeight = value;
            }
        }

        Point INavigationTreeView.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }

        int INavigationTreeView.SelectedImageIndex
        {
            get
            {
                return this.SelectedImageIndex;
            }
            set
            {
                this.SelectedImageIndex = value;
            }
        }

        Size INavigationTreeView.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        int INavigationTreeView.TabIndex
        {
            get
            {
                return this.TabIndex;
            }
            set
            {
                this.TabIndex = value;
            }
        }

        bool INavigationTreeView.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        ImageList INavigationTreeView.ImageList
        {
            get
            {
                return this.ImageList;
            }
            set
            {
                this.ImageList = value;
            }
        }

        bool INavigationTreeView.HideSelection
        {
            get
            {
                return this.HideSelection;
            }
            set
            {
                this.HideSelection = value;
            }
        }

        /// <summary>
        /// Only a getter is exposed through the interface, but the returned collection is the
        /// control's live collection, so callers can still add and remove nodes through it.
        /// </summary>
        TreeNodeCollection INavigationTreeView.Nodes
        {
            get
            {
                return this.Nodes;
            }
        }

        /// <summary>
        /// Reads and writes the TreeView's own selection directly. Unlike SelectNode and
        /// UnSelectNode, this does not update LastSelectedNode.
        /// </summary>
        TreeNode INavigationTreeView.SelectedNode
        {
            get
            {
                return this.SelectedNode;
            }
            set
            {
                this.SelectedNode = value;
            }
        }

        bool INavigationTreeView.CheckBoxes
        {
            get
            {
                return this.CheckBoxes;
            }
            set
            {
                this.CheckBoxes = value;
            }
        }

        /// <summary>
        /// The coordinates are in the control's client space; the TreeView returns null when no
        /// node lies at that point.
        /// </summary>
        TreeNode INavigationTreeView.GetNodeAt(int x, int y)
        {
            return this.GetNodeAt(x, y);
        }

        TreeNode INavigationTreeView.GetNodeAt(Point pointIn)
        {
            return this.GetNodeAt(pointIn);
        }

        /// <summary>
        /// Each BeginUpdate needs a matching EndUpdate before the control repaints again, so
        /// interface callers must keep the two calls paired, as ClearChildNodes does.
        /// </summary>
        void INavigationTreeView.BeginUpdate()
        {
            this.BeginUpdate();
        }

        void INavigationTreeView.EndUpdate()
        {
            this.EndUpdate();
        }

        /// <summary>
        /// The event accessors from here down attach and detach handlers directly on the inherited
        /// TreeView events, so handlers receive this control as the sender and fire whenever the
        /// base control raises the event.
        /// </summary>
        event TreeViewEventHandler INavigationTreeView.AfterCollapse
        {
            add
            {
                this.AfterCollapse += value;
            }
            remove
            {
                this.AfterCollapse -= value;
            }
        }

        event TreeViewCancelEventHandler INavigationTreeView.BeforeExpand
        {
            add
            {
                this.BeforeExpand += value;
            }
            remove
            {
                this.BeforeExpand -= value;
            }
        }

        event MouseEventHandler INavigationTreeView.MouseDown
        {
            add
            {
                this.MouseDown += value;
            }
            remove
            {
                this.MouseDown -= value;
            }
        }

        event ItemDragEventHandler INavigationTreeView.ItemDrag
        {
            add
            {
                this.ItemDrag += value;
            }
            remove
            {
                this.ItemDrag -= value;
            }
        }

        event DragEventHandler INavigationTreeView.DragEnter
        {
            add
            {
                this.DragEnter += value;
            }
            remove
            {
                this.DragEnter -= value;
            }
        }

        event EventHandler INavigationTreeView.DragLeave
        {
            add
            {
                this.DragLeave += value;
            }
            remove
            {
                this.DragLeave -= value;
            }
        }

        event DragEventHandler INavigationTreeView.DragOver
        {
            add
            {
                this.DragOver += value;
            }
            remove
            {
                this.DragOver -= value;
            }
        }

        event DragEventHandler INavigationTreeView.DragDrop
        {
            add
            {
                this.DragDrop += value;
            }
            remove
            {
                this.DragDrop -= value;
            }
        }

        event QueryContinueDragEventHandler INavigationTreeView.QueryContinueDrag
        {
            add
            {
                this.QueryContinueDrag += value;
            }
            remove
            {
                this.QueryContinueDrag -= value;
            }
        }

        event GiveFeedbackEventHandler INavigationTreeView.GiveFeedback
        {
            add
            {
                this.GiveFeedback += value;
            }
            remove
            {
                this.GiveFeedback -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterExpand
        {
            add
            {
                this.AfterExpand += value;
            }
            remove
            {
                this.AfterExpand -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterSelect
        {
            add
            {
                this.AfterSelect += value;
            }
            remove
            {
                this.AfterSelect -= value;
            }
        }

        event TreeViewCancelEventHandler INavigationTreeView.BeforeSelect
        {
            add
            {
                this.BeforeSelect += value;
            }
            remove
            {
                this.BeforeSelect -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterCheck
        {
            add
            {
                this.AfterCheck += value;
            }
            remove
            {
                this.AfterCheck -= value;
            }
        }


        event EventHandler INavigationTreeView.DoubleClick
        {
            add
            {
                this.DoubleClick+= value;
            }
            remove
            {
                this.DoubleClick-= value;
            }
        }

        #endregion
    }

    /// <summary>
    /// The MultiSelectNavigationTreeView class rigs the MultiSelectTreeView class so that
    /// it may respond to the EC navigation view client's calls
    /// </summary>
    internal class MultiSelectNavigationTreeView : Bentley.UI.Controls.WinForms.MultiSelectTreeView, INavigationTreeView
    {
        #region Constructors

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The constructor initializes the EC multi-selection tree view by setting the
        /// multi-select flag
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public MultiSelectNavigationTreeView() : base()
        {
            // Multi-select is switched on during construction, so the control is in multi-select
            // mode before any client code sees it.
            this.AllowMultiSelect = true;
        }

        #endregion

        #region Public Properties

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The CreateParams property clears the TVS_NOTOOLTIPS (0x80) style on this control
        /// </summary>
        ///--------------------------------------------------------------------------------------
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams createParams = base.CreateParams;
                // Style is a bit mask. ANDing it with the complement clears only that one bit and
                // keeps every other style bit the base computed; for example, a style of 0x80 |
                // 0x01 becomes 0x01. A style that never had the bit set passes through unchanged.
                createParams.Style &= ~0x80;
                return (createParams);
            }
        }
        #endregion

        #region Public Methods

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The UnSelectNode method performs several actions to mimic the behavior of the
        /// legacy tree view method.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public void UnSelectNode()
        {
            // clear the selection
            this.SelectNode(null, false, false);
            // The steps run in order: the selection is first cleared through the base SelectNode
            // with a null node, then the selected-nodes collection is emptied if one exists, and
            // only then is AfterSelect raised with a null Node. Handlers that run on that event
            // therefore see an empty selection.
            if (null != this.SelectedNodes)
            {
                this.SelectedNodes.Clear();
            }
            // raise the after select event
            // Client should perform deselection logic in the AfterSelect handler
            this.OnAfterSelect(new TreeViewEventArgs(null, TreeViewAction.Unknown));
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The SelectedNode property implements multi-select behavior for the legacy
        /// tree view.  The property setter acts as a 'select one node' method while
        /// the return value acts as a global helper function to return the currently
        /// selected tree node.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public new TreeNode SelectedNode
        {
            // The current node is taken to be the last entry in SelectedNodes. For example, with
            // [A, C, B] selected it returns B, and with an empty collection it returns null.
            // Because this property is declared with new, code that holds the control as a
            // MultiSelectTreeView or TreeView uses the base property instead.
            get
            {
                TreeNode treeNode = null;
                if (this.SelectedNodes.Count > 0)
                {
                    treeNode = this.SelectedNodes[this.SelectedNodes.Count - 1];
                }
                return (treeNode);
            }
            set
            {
                // check if clear
                if (null == value)
                {
                    // Assigning null clears the whole multi-selection through UnSelectNode, which
                    // also raises AfterSelect with a null node. Simply clearing the base property
                    // would not do either of those things.
                    this.UnSelectNode();
                }
                else
                {
                    // A non-null node is handed to the base setter, which decides how it affects
                    // the existing selection.
                    base.SelectedNode = value;
                }
            }
        }

        #endregion

        #region INavigationTreeView Helper Members

        /// <summary>
        /// These forwarders use base. rather than this. so they reach the inherited
        /// MultiSelectTreeView members directly, bypassing members this class redeclares with new.
        /// </summary>
        string INavigationTreeView.AccessibleDescription
        {
            get
            {
                return base.AccessibleDescription;
            }
            set
            {
                base.AccessibleDescription = value;
            }
        }

        string INavigationTreeView.AccessibleName
        {
            get
            {
                return base.AccessibleName;
            }
            set
            {
                base.AccessibleName = value;
            }
        }

        string INavigationTreeView.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool INavigationTreeView.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        bool INavigationTreeView.ShowNodeToolTips
        {
            get
            {
                return base.ShowNodeToolTips;
            }
            set
            {
                base.ShowNodeToolTips = value;
            }
        }

        int INavigationTreeView.ImageIndex
        {
            get
            {
                return base.ImageIndex;
            }
            set
            {
                base.ImageIndex = value;
            }
        }

        ImeMode INavigationTreeView.ImeMode
        {
            get
            {
                return base.ImeMode;
            }
            set
            {
                base.ImeMode = value;
            }
        }

        int INavigationTreeView.Indent
        {
            get
            {
                return base.Indent;
            }
            set
            {
                base.Indent = value;
            }
        }

        int INavigationTreeView.ItemHeight
        {
            get
            {
                return base.ItemHeight;
            }
            set
            {
                base.ItemHeight = value;
            }
        }

        Point INavigationTreeView.Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }

        int INavigationTreeView.SelectedImageIndex
        {
            get
            {
                return base.SelectedImageIndex;
            }
            set
            {
                base.SelectedImageIndex = value;
            }
        }

        Size INavigationTreeView.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        int INavigationTreeView.TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        bool INavigationTreeView.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        ImageList INavigationTreeView.ImageList
        {
            get
            {
                return base.ImageList;
            }
            set
            {
                base.ImageList = value;
            }
        }

        bool INavigationTreeView.HideSelection
        {
            get
            {
                return base.HideSelection;
            }
            set
            {
                base.HideSelection = value;
            }
        }

        TreeNodeCollection INavigationTreeView.Nodes
        {
            get
            {
                return base.Nodes;
            }
        }

        /// <summary>
        /// Unlike the single-select view, which throws from SelectedNodes, this returns the base
        /// control's live collection of selected nodes.
        /// </summary>
        SelectedTreeNodeCollection INavigationTreeView.SelectedNodes
        {
            get
            {
                return base.SelectedNodes;
            }
        }

        bool INavigationTreeView.CheckBoxes
        {
            get
            {
                return base.CheckBoxes;
            }
            set
            {
                base.CheckBoxes = value;
            }
        }

        TreeNode INavigationTreeView.LastSelectedNode
        {
            get
            {
                // The value is kept by the base MultiSelectTreeView; this class keeps no field of
                // its own for it.
                return base.LastSelectedNode;    
            }
            set
            {
                base.LastSelectedNode = value;
            }
        }

        TreeNode INavigationTreeView.GetNodeAt(int x, int y)
        {
            return base.GetNodeAt(x, y);
        }

        TreeNode INavigationTreeView.GetNodeAt(Point pointIn)
        {
            return base.GetNodeAt(pointIn);
        }

        void INavigationTreeView.BeginUpdate()
        {
            base.BeginUpdate();
        }

        void INavigationTreeView.EndUpdate()
        {
            base.EndUpdate();
        }

        void INavigationTreeView.SelectNode(TreeNode node, bool ctrl, bool shift)
        {
            // The control and shift flags are passed on to the base, whereas the single-select
            // view ignores them.
            base.SelectNode(node, ctrl, shift);
        }

        void INavigationTreeView.DeleteNode(TreeNode node)
        {
            base.DeleteNode(node);
        }

        TreeNode INavigationTreeView.GetNextNode(TreeNode node)
        {
            // Next and previous navigation here come from the base control's own methods, not from
            // the expanded-node walk in NavigationTreeView.
            return base.GetNextNode(node);
        }

        TreeNode INavigationTreeView.GetPreviousNode(TreeNode node)
        {
            return base.GetPreviousNode(node);
        }

        void INavigationTreeView.ClearChildNodes(TreeNode parentNode)
        {
            base.ClearChildNodes(parentNode);
        }

        event MultiSelectTreeViewEventHandler INavigationTreeView.MultiSelectChanging
        {
            add
            {
                // The three multi-select interface events bind straight to the base control's
                // events of the same names, so they fire whenever the base raises them.
                base.MultiSelectChanging += value;
            }
            remove
            {
                base.MultiSelectChanging -= value;
            }
        }

        event MultiSelectTreeViewEventHandler INavigationTreeView.MultiSelectChanged
        {
            add
            {
                base.MultiSelectChanged += value;
            }
            remove
            {
                base.MultiSelectChanged -= value;
            }
        }

        event MultiSelectTreeViewEventHandler INavigationTreeView.MultiSelectAdd
        {
            add
            {
                base.MultiSelectAdd += value;
            }
            remove
            {
                base.MultiSelectAdd -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterCollapse
        {
            add
            {
                // The remaining interface events attach to the inherited events through this, in
                // the same way as the single-select view, so the sender is again this control.
                this.AfterCollapse += value;
            }
            remove
            {
                this.AfterCollapse -= value;
            }
        }

        event TreeViewCancelEventHandler INavigationTreeView.BeforeExpand
        {
            add
            {
                this.BeforeExpand += value;
            }
            remove
            {
                this.BeforeExpand -= value;
            }
        }

        event MouseEventHandler INavigationTreeView.MouseDown
        {
            add
            {
                this.MouseDown += value;
            }
            remove
            {
                this.MouseDown -= value;
            }
        }

        event ItemDragEventHandler INavigationTreeView.ItemDrag
        {
            add
            {
                this.ItemDrag += value;
            }
            remove
            {
                this.ItemDrag -= value;
            }
        }

        event DragEventHandler INavigationTreeView.DragEnter
        {
            add
            {
                this.DragEnter += value;
            }
            remove
            {
                this.DragEnter -= value;
            }
        }

        event EventHandler INavigationTreeView.DragLeave
        {
            add
            {
                this.DragLeave += value;
            }
            remove
            {
                this.DragLeave -= value;
            }
        }

        event DragEventHandler INavigationTreeView.DragOver
        {
            add
            {
                this.DragOver += value;
            }
            remove
            {
                this.DragOver -= value;
            }
        }

        event DragEventHandler INavigationTreeView.DragDrop
        {
            add
            {
                this.DragDrop += value;
            }
            remove
            {
                this.DragDrop -= value;
            }
        }

        event QueryContinueDragEventHandler INavigationTreeView.QueryContinueDrag
        {
            add
            {
                this.QueryContinueDrag += value;
            }
            remove
            {
                this.QueryContinueDrag -= value;
            }
        }

        event GiveFeedbackEventHandler INavigationTreeView.GiveFeedback
        {
            add
            {
                this.GiveFeedback += value;
            }
            remove
            {
                this.GiveFeedback -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterExpand
        {
            add
            {
                this.AfterExpand += value;
            }
            remove
            {
                this.AfterExpand -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterSelect
        {
            add
            {
                this.AfterSelect += value;
            }
            remove
            {
                this.AfterSelect -= value;
            }
        }

        event TreeViewCancelEventHandler INavigationTreeView.BeforeSelect
        {
            add
            {
                this.BeforeSelect += value;
            }
            remove
            {
                this.BeforeSelect -= value;
            }
        }

        event TreeViewEventHandler INavigationTreeView.AfterCheck
        {
            add
            {
                this.AfterCheck += value;
            }
            remove
            {
                this.AfterCheck -= value;
            }
        }

        event EventHandler INavigationTreeView.DoubleClick
        {
            add
            {
                this.DoubleClick += value;
            }
            remove
            {
                this.DoubleClick -= value;
            }
        }

        #endregion
    }

    ///--------------------------------------------------------------------------------------
    /// <summary>
    /// The MenuItemEx class is a dynamic implementation of the WinForms MenuItem class.  It
    /// listens for updates to its bound AUICommandItem instance and calls its Update()
    /// </summary>
    ///--------------------------------------------------------------------------------------
    public class MenuItemEx : System.Windows.Forms.MenuItem
    {
        #region Constructors

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The constructor constructs a new MenuItemEx based on the passed AUICommandItem
        /// instance.  It is a hard error to pass in a null AUICommandItem instance.
        /// </summary>
        ///
        /// <param name="commandItem">the subscriber command state</param>
        ///--------------------------------------------------------------------------------------
        public MenuItemEx(Bentley.EC.AbstractUI.AUICommandItem commandItem) : base()
        {
            // A null command item is rejected before any subscription or update, so a newly
            // constructed menu item is always bound to a command item.
            if (null == commandItem)
                throw new NullReferenceException();

            // persist item
            this.m_commandItem = commandItem;

            // create/assign event handler instance
            this.m_handler = new Bentley.EC.AbstractUI.AUICommandItem.UpdatedEventHandler(OnUpdated);
            // The delegate is kept in m_handler and reused for every later subscribe and
            // unsubscribe in the CommandItem setter. The Update call that follows copies the
            // item's current state into the menu item before it is ever shown.
            this.m_commandItem.Updated += this.m_handler;

            // update
            this.Update();
        }

        #endregion

        #region Public Properties

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The CommandItem property dynamically behaves to re-bind the AUICommandItem instance
        /// that drives this MenuItemEx (if many exist in the same context)
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public Bentley.EC.AbstractUI.AUICommandItem CommandItem
        {
            get
            {
                return this.m_commandItem;
            }
            set
            {
                // Assigning the item that is already bound does nothing, which keeps the handler
                // from being attached twice. Otherwise the old item's subscription is removed
                // before the swap, so the old item no longer drives this menu entry. Null is
                // accepted; it only detaches the old item and leaves the entry showing its last
                // state.
                if (this.m_commandItem!=value)
                {
                    if (null != this.m_commandItem)
                        this.m_commandItem.Updated -= this.m_handler;
                    this.m_commandItem = value;
                    if (null != this.m_commandItem)
                        this.m_commandItem.Updated += this.m_handler;
                    // Update reads m_commandItem without a null check, so it runs only when an
                    // item is bound.
                    if (null != this.m_commandItem)
                        this.Update();
                }
            }
        }

        #endregion

        #region Public Methods

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The Update method is called to force a method entry to retrieve state information
        /// from the subscriber to rebind/handle.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public void Update()
        {
            // Enabled, Text, Visible and Checked are copied straight from the command item on
            // every update, so the menu entry reflects the item's latest state rather than keeping
            // any changes made to the menu item itself.
            this.Enabled = this.m_commandItem.Enabled;
            this.Text = this.m_commandItem.Label;
            this.Visible = this.m_commandItem.Visible;
            this.Checked = this.m_commandItem.Checked;

            // This check runs after Label has been copied, so for a separator the label is
            // overwritten and LocalizedStrings.Dash becomes the text, whatever the label says.
            if (this.m_commandItem.IsSeparator)
                this.Text = LocalizedStrings.Dash;
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// The OnUpdated method binds to our subscriber in the constructor and is the
        /// entry point for updates to the UI.
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public void OnUpdated(Bentley.EC.AbstractUI.AUICommandItem item)
        {
            // The item argument is ignored; state is always re-read from the bound m_commandItem.
            this.Update();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// The bound command item that supplies this entry's state. It is null only after a client
        /// assigns null through CommandItem.
        /// </summary>
        private Bentley.EC.AbstractUI.AUICommandItem m_commandItem;
        /// <summary>
        /// Created once in the constructor and shared by every Updated subscription, so detaching
        /// in the CommandItem setter removes the same delegate that was attached.
        /// </summary>
        private Bentley.EC.AbstractUI.AUICommandItem.UpdatedEventHandler m_handler;

        #endregion
    }

    /// <summary>
    /// Extends <see cref="System.ComponentModel.CancelEventArgs"/> to include the navigation node
    /// being selected.
    /// </summary>
    public class SelectCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Constructs a new SelectCancelEventArgs
        /// </summary>
        /// <param name="node">Navigation entity being selected</param>
        /// <param name="cancel">Value indicating if the selection should be canceled</param>
        /// <param name="actionIn">Action that raised the selection</param>
        ///--------------------------------------------------------------------------------------
        public SelectCancelEventArgs(NavNode node, bool cancel, TreeViewAction actionIn)
            : base(cancel)
        {
                // The single-node form leaves NavNodes null and IsMultiSelect false, so handlers
                // should read NavNode in this case.
                m_selectedNavNode = node;
                m_action = actionIn;
        } 
        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Constructs a new SelectCancelEventArgs
        /// </summary>
        /// <param name="selectedNodes"> List of Navigation entities being selected</param>
        /// <param name="cancel">Value indicating if the selection should be canceled</param>
        /// <param name="actionIn">Action that raised the selection</param>
        ///--------------------------------------------------------------------------------------
        public SelectCancelEventArgs(IList<NavNode> selectedNodes, bool cancel, TreeViewAction actionIn)
            : base(cancel)
        {
                // The list form sets IsMultiSelect and leaves NavNode null. The list reference is
                // stored as given, so later changes the caller makes to that list show up through
                // NavNodes.
                m_isMultiSelect = true;
                m_selectedNavNodes = selectedNodes;
                m_action = actionIn;
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the action that raised the Select event
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public TreeViewAction Action
        {
            get
            {
                return m_action;
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the NavigationEntity object being selected (in single select mode)
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public NavNode NavNode
        {
            get
            {
                return m_selectedNavNode;
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the List of NavigationEntity objects being selected (in multiple-selection mode)
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public IList<NavNode> NavNodes
        {
            get
            {
                return m_selectedNavNodes;
            }
        }

        ///--------------------------------------------------------------------------------------
        /// <summary>
        /// Gets a value indicating if multiple-selection mode is active
        /// </summary>
        ///--------------------------------------------------------------------------------------
        public bool IsMultiSelect
        {
            get
            {
                // Tells a handler which property carries the selection: true means NavNodes holds
                // the list and NavNode is null, false means NavNode holds the node and NavNodes is
                // null.
                return m_isMultiSelect;
            }
        }

        /// <summary>
        /// Set only by the single-node constructor.
        /// </summary>
        private NavNode m_selectedNavNode;
        /// <summary>
        /// Set only by the list constructor.
        /// </summary>
        private IList<NavNode> m_selectedNavNodes;
        /// <summary>
        /// Set by both constructors.
        /// </summary>
        private TreeViewAction m_action;
        /// <summary>
        /// Set to true only by the list constructor and false otherwise.
        /// </summary>
        private bool m_isMultiSelect;
    }
}
