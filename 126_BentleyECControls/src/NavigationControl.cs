using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.UI;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Menu;
using Bentley.UI.StatusBars;

namespace Bentley.EC.Controls
    {
    /// <remarks>You can initialize the <see cref="NavigationControl"/> by calling 
    /// either the <see cref="SetRootNode(RepositoryConnection,NavNode)"/> or the
    /// <see cref="SetRootNode(RepositoryConnection)"/> method.</remarks>
    public class NavigationControl : System.Windows.Forms.UserControl, IEventHookHandler, IAUISelectionControl
        {
        #region private Data

        EventHandler<CancelEventArgs> SelectChangingDelegate;
        EventHandler<CancelEventArgs> SelectChangedDelegate;

        INavigationTreeView m_navTreeView;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        private Dictionary<NavNode, TreeNode> m_treeNodes = new Dictionary<NavNode, TreeNode>();
        private bool m_fireEvent = true;
        private IExtendedParameters m_extendedParameters;
        private int m_pagesize = -1;
        private object m_eventHub;
        /// <summary>
        /// The NavNode for the TreeView's root node 
        /// </summary>
        private NavNode m_rootNode = null;
        private RepositoryConnection m_rootNodeConnection= null;
        private ECSession m_session = null;
        private string[] m_applTypes = new string[] {RepositoryEvent.APPLICATION, AUIEvent.APPLICATION};
        private NavigationService m_navigationService = NavigationServiceFactory.GetService();

        private RepositoryConnection m_dragConnection = null;
        private bool m_hideRootNodes = false;
        private RepositoryConnection m_lastUsedConnection = null;
        private Dictionary<string, PageableContainer<NavNode>> m_navNodes = new Dictionary<string, PageableContainer<NavNode>>();
        private Boolean m_activateOnDoubleClick = false;

        private bool m_repopulateTreeNodes = true;

        private bool m_multiSelect = false;
        private bool m_suppressRefreshCalls = false;
        private bool m_selectIsInProgress = false;
        private bool m_reselectNodesAfterRefresh = false;
        private bool m_scrollToNodeOnlyIfSelected = false;

        static private ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.EC.Controls");

        bool m_dragNDropTargetEventsEnabled = true;
        bool m_allowDrag = true;

        bool m_suppressImageListUpdate = false;
        string m_imageListChangeId;

        Dictionary<RepositoryConnection, List<NavNode>> m_searchNodes = new Dictionary<RepositoryConnection, List<NavNode>>();

        public const string NavigationControlId = "NavigationControlIdentificator";
        public const string DragAndDropArgsSenderKey = "Sender";
        public const string DragAndDropArgsNavigationControlKey = "NavigationControl";
        public const string DragAndDropArgsRepositoryConnectionKey = "RepositoryConnection";
        public const string DragAndDropArgsNavNodeAtPointKey = "NavNodeAtPointKey";
        #endregion private Data

        // #### - - - constructors

        /// <summary>
        /// Creates a new NavigationControl
        /// </summary>
        public NavigationControl() : this(-1, false, null)
            {
            }

        /// <summary>
        /// Creates a new NavigationControl
        /// </summary>
        public NavigationControl(int pagesize) : this(pagesize, false, null)
            {
            }

        /// <summary>
        /// Creates a new NavigationControl
        /// </summary>
        public NavigationControl(int pagesize, IExtendedParameters extendedParameters) : this(pagesize, false, extendedParameters)
            {
            }

        /// <summary>
        /// Creates a new NavigationControl
        /// </summary>
        public NavigationControl(int pagesize, bool multiSelect) : this(pagesize, multiSelect, null)
            {
            }

        /// <summary>
        /// Creates a new NavigationControl
        /// </summary>
        public NavigationControl(int pagesize, bool multiSelect, IExtendedParameters extendedParameters)
            {
            m_pagesize = pagesize;

            m_multiSelect = multiSelect;

            // A null parameter set is replaced so that ExtendedParameters and the event and
            // command code always have one.
            if (null == extendedParameters)
                extendedParameters = Bentley.Collections.ExtendedParameters.Create();
            m_extendedParameters = extendedParameters;

            // InitializeComponent reads AllowMultiSelect, so m_multiSelect must be set before this
            // call to pick the right tree view type.
            InitializeComponent();

            // The tree view holds a copy of the image list. UpdateImageList disposes that copy
            // when it is replaced.
            m_navTreeView.ImageList = ImageServiceImageList.GetCopyOfSmallImageList();
                    
            // Registering makes EventCallback receive repository and AUI events. Dispose
            // unregisters it.
            EventHookManager.RegisterEventHook(this);
            this.m_navTreeView.HideSelection = false;
            this.ShowToolTips = false;
            }

        internal INavigationTreeView NavigationTreeView
            {
            get
                {
                return m_navTreeView;
                }
            }

        /// <summary>
        /// Gets or sets the session used by the NavigationControl
        /// </summary>
        public ECSession Session
            {
            get
                {
                // A session is created on first access when none was set.
                if (null == m_session)
                    m_session = SessionManager.CreateSession();
                return m_session;
                }
            set
                {
                m_session = value;
                // Assigning a session rebuilds the tree with it.
                this.Refresh();
                }
            }

        #region Obsolete
        /// <summary>
        /// Gets or sets if the child nodes are repopulated when a node is collapsed.
        /// </summary>
        [Obsolete("Deprecated: Use RepopulateTreeNodes property instead.", false)]
        public bool ClearChildNodesOnCollapse
            {
            get
                {
                return this.RepopulateTreeNodes;
                }
            set
                {
                this.RepopulateTreeNodes = value;
                }
            }
        #endregion // Obsolete

        public RepositoryConnection GetConnection(TreeNode treeNode)
            {
            if (treeNode == null)
                return null;
            TreeNodeTag tag = treeNode.Tag as TreeNodeTag;
            if (tag != null)
                return tag.RepositoryConnection;
            else return null;
            }

        public NavNode GetNavNodeFromTreeNode(TreeNode treeNode)
            {
            if (treeNode == null || !(treeNode.Tag is TreeNodeTag))
                return null;
            return ((TreeNodeTag)treeNode.Tag).NavNode;
            }

        #region Public Properties
        /// <summary>
        /// Gets/sets the event hub that takes care of coordinating events between different controls.
        /// When events should be forwarded or listened to this control, an event hub must be set.
        /// This control triggers event of the <see cref="KeySelectedEvent"/> type when the user 
        /// clicks a node and events of the <see cref="KeyActivatedEvent"/> when the user double clicks.
        /// This control also listens to the <see cref="KeySelectedEvent"/> and activates the node represented
        /// by the sender of the event.
        /// </summary>
        public object EventHub
            {
            get
                {
                return m_eventHub;
                }
            set
                {
                m_eventHub = value;
                }
            }

        /// <summary>
        /// Get/Sets the ExtendedParameters
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                if (null == m_extendedParameters)
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                return m_extendedParameters;
                }
            }

        /// <summary>
        /// Enables/disables the dragging of items 
        /// </summary>
        public bool AllowDrag 
            {
            get
                {
                return m_allowDrag;
                }
            set
                {
                m_allowDrag = value;
                }
            }

        /// <summary>
        /// Gets or sets the value determining if a KeyActivatedEvent is triggered when the user double clicks the node
        /// </summary>
        public Boolean ActivateOnDoubleClick
            {
            get
                {
                return m_activateOnDoubleClick;
                }
            set
                {
                m_activateOnDoubleClick = value;
                }
            }

        /// <summary>
        /// Gets or sets if the NavigationControl should display tool tips for the NavNodes
        /// </summary>
        public Boolean ShowToolTips
            {
            get
                {
                return m_navTreeView.ShowNodeToolTips;
                }
            set
                {
                m_navTreeView.ShowNodeToolTips = value;
                }
            }

        /// <summary>
        /// This property determines if the currently selected nodes will be reselected after a call to Refresh(bool keepExpandedNodes) has completed.
        /// This property does not apply to any of the Refresh() overloads that have no parameters.
        /// </summary>
        public bool ReselectNodesAfterRefresh
            {
            get
                {
                return m_reselectNodesAfterRefresh;
                }
            set
                {
                m_reselectNodesAfterRefresh = value;
                }
            }
        #endregion // Public Properties

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing)
            {
            if (disposing)
                {
                // The hook is unregistered first, so no event can reach a control that is being
                // torn down.
                EventHookManager.UnregisterEventHook(this);
                if (components != null)
                    components.Dispose();
                
                foreach (PageableContainer<NavNode> container in m_navNodes.Values)
                    container.Dispose ();

                m_navNodes.Clear ();
                m_treeNodes.Clear ();
                m_searchNodes.Clear();

                m_navTreeView.Dispose();
                }
            base.Dispose( disposing );
            }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NavigationControl));
            if (AllowMultiSelect)
                m_navTreeView = new MultiSelectNavigationTreeView();
            else
                m_navTreeView = new NavigationTreeView();
            this.SuspendLayout();        
            // 
            // navTreeView
            // 
            m_navTreeView.AccessibleDescription = resources.GetString("m_navTreeView.AccessibleDescription");
            m_navTreeView.AccessibleName = resources.GetString("m_navTreeView.AccessibleName");
            m_navTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_navTreeView.Anchor")));
            m_navTreeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_navTreeView.BackgroundImage")));
            m_navTreeView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_navTreeView.Dock")));
            m_navTreeView.Enabled = ((bool)(resources.GetObject("m_navTreeView.Enabled")));
            m_navTreeView.Font = ((System.Drawing.Font)(resources.GetObject("m_navTreeView.Font")));
            m_navTreeView.ImageIndex = ((int)(resources.GetObject("m_navTreeView.ImageIndex")));
            m_navTreeView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_navTreeView.ImeMode")));
            m_navTreeView.Indent = ((int)(resources.GetObject("m_navTreeView.Indent")));
            m_navTreeView.ItemHeight = ((int)(resources.GetObject("m_navTreeView.ItemHeight")));
            m_navTreeView.Location = ((System.Drawing.Point)(resources.GetObject("m_navTreeView.Location")));
            m_navTreeView.Name = "m_navTreeView";
            m_navTreeView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_navTreeView.RightToLeft")));
            m_navTreeView.SelectedImageIndex = ((int)(resources.GetObject("m_navTreeView.SelectedImageIndex")));
            m_navTreeView.Size = ((System.Drawing.Size)(resources.GetObject("m_navTreeView.Size")));
            m_navTreeView.TabIndex = ((int)(resources.GetObject("m_navTreeView.TabIndex")));
            m_navTreeView.Text = resources.GetString("m_navTreeView.Text");
            m_navTreeView.Visible = ((bool)(resources.GetObject("m_navTreeView.Visible")));

            this.m_navTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.navTree_AfterCollapse);
            this.m_navTreeView.BeforeExpand += new TreeViewCancelEventHandler(this.navTree_BeforeExpand);
            this.m_navTreeView.MouseDown += new MouseEventHandler(this.m_navTreeView_MouseDown);

            this.m_navTreeView.AllowDrop = true;
            this.m_navTreeView.ItemDrag += new ItemDragEventHandler(this.m_navTreeView_ItemDrag);
            this.m_navTreeView.DragEnter += new DragEventHandler(this.m_navTreeView_DragEnter);
            this.m_navTreeView.DragLeave += new System.EventHandler(this.m_navTreeView_DragLeave);
            this.m_navTreeView.DragOver += new DragEventHandler(this.m_navTreeView_DragOver);
            this.m_navTreeView.DragDrop += new DragEventHandler(this.m_navTreeView_DragDrop);
            this.m_navTreeView.QueryContinueDrag += new QueryContinueDragEventHandler(this.m_navTreeView_QueryContinueDrag);
            this.m_navTreeView.GiveFeedback += new GiveFeedbackEventHandler(this.m_navTreeView_GiveFeedback);
            this.m_navTreeView.AfterExpand += new TreeViewEventHandler(this.m_navTreeView_AfterExpand);
            if (AllowMultiSelect)
                {
                this.m_navTreeView.MultiSelectChanged += new MultiSelectTreeViewEventHandler(this.navTree_AfterMultiSelect);
                this.m_navTreeView.MultiSelectChanging += new MultiSelectTreeViewEventHandler(this.m_navTreeView_MultiSelectChanging);
                }
            else
                {
                this.m_navTreeView.BeforeSelect += new TreeViewCancelEventHandler(this.navTree_BeforeSelect);
                this.m_navTreeView.AfterSelect += new TreeViewEventHandler(this.navTree_AfterSelect);
                }
            this.m_navTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_navTreeView_AfterCheck);
            this.m_navTreeView.DoubleClick += new System.EventHandler(this.m_navTreeView_DoubleClick);

            //
            // NavigationControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add((System.Windows.Forms.Control)m_navTreeView);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "NavigationControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

            this.ResumeLayout(false);
            }
        #endregion // Component Designer generated code
        
        /// <summary>
        /// Expands the NavNode to its parents in the tree view.
        /// </summary>
        /// <param name="connection"> The RepositoryConnection that the <see cref="NavNode"/> is connected to.</param>
        public void ExpandTo(RepositoryConnection connection, NavNode navNode)
            {
            // The node is scrolled into view unless scrolling is limited to selected nodes.
            FindTreeNode(connection, navNode, true, !m_scrollToNodeOnlyIfSelected);
            }

        /// <summary>
        /// Expands the NavNode. 
        /// </summary>
        /// <param name="connection"> The RepositoryConnection that the <see cref="NavNode"/> is connected to.</param>
        /// <param name="navNode">The NavNode to expand.</param>
        public void Expand(RepositoryConnection connection, NavNode navNode)
            {
            TreeNode treeNode = FindTreeNode(connection, navNode, true, !m_scrollToNodeOnlyIfSelected);
            ExpandOrDeleteTreeNode(treeNode, true);
            }

        /// <summary>
        /// Collapses the NavNode. 
        /// </summary>
        /// <param name="connection"> The RepositoryConnection that the <see cref="NavNode"/> is connected to.</param>
        /// <param name="navNode">The NavNode to collapse.</param>
        public void Collapse(RepositoryConnection connection, NavNode navNode)
            {
            if (null == navNode)
                throw new System.ArgumentNullException("navNode");
            TreeNode treeNode = FindTreeNode(connection, navNode, false, false);
            if (treeNode != null)
                {
                treeNode.Collapse();
                }
            }

        /// <summary>
        /// Updates the node-data only, any child nodes are left intact.
        /// </summary>
        public void UpdateNode(RepositoryConnection connection, NavNode navNode, bool updateChildNodes, bool keepExpandedNodes)
            {
            if (null == navNode)
                throw new System.ArgumentNullException("navNode");
            TreeNode treeNode = FindTreeNode(connection, navNode, /*expandNodes*/false, /*ensureVisible*/false);
            if (null == treeNode)
                return;
            NavNode originalNode = navNode;
            TreeNodeTag tag = treeNode.Tag as TreeNodeTag;
            if ((null != tag) && (null != tag.NavNode))
                originalNode = tag.NavNode;
            UpdateTreeNode(treeNode, connection, originalNode, navNode);
            if (updateChildNodes)
                this.UpdateChildNodes(treeNode, keepExpandedNodes);
            }
        public void UpdateNode(RepositoryConnection connection, NavNode navNode, bool updateChildNodes, bool keepExpandedNodes, bool repopulateChildNodes)
            {
            // BeginUpdate and EndUpdate wrap both the clearing and the update, so the tree does
            // not repaint between them.
            this.m_navTreeView.BeginUpdate();
            if (repopulateChildNodes)
                {
                TreeNode treeNode = FindTreeNode(connection, navNode, /*expandNodes*/false, /*ensureVisible*/false);
                if (null != treeNode)
                    {
                    // Map references are cleared before the children are removed, so m_treeNodes
                    // and m_navNodes keep no removed nodes.
                    ClearReferencesToDecendentNodes(treeNode);
                    this.m_navTreeView.ClearChildNodes(treeNode);
                    }
                }
            UpdateNode(connection, navNode, updateChildNodes, keepExpandedNodes);
            this.m_navTreeView.EndUpdate();
            }

        public void ReplaceNode(RepositoryConnection connection, NavNode nodeToReplace, NavNode nodeToReplaceWith, bool updateChildNodes, bool keepExpandedNodes)
            {
            if (null == nodeToReplace)
                throw new System.ArgumentNullException("nodeToReplace");
            if (null == nodeToReplaceWith)
                throw new System.ArgumentNullException("nodeToReplaceWith");

            TreeNode treeNode = FindTreeNode(nodeToReplace);
            if (null == treeNode)
                return;

            UpdateTreeNode(treeNode, connection, nodeToReplace, nodeToReplaceWith);
            if (updateChildNodes)
                this.UpdateChildNodes(treeNode, keepExpandedNodes);
            }
        private void UpdateTreeNode(TreeNode treeNode, RepositoryConnection connection, NavNode originalNode, NavNode navNode)
            {
            if (null == treeNode)
                throw new System.ArgumentNullException("treeNode");
            if (null == navNode)
                throw new System.ArgumentNullException("navNode");

            // If the node being updated is selected, then change the selected to false just for the time
            // of the UI update.  This way, we prevent the selected event to be fired again.  The node
            // is returned to selected just in the end of this operation.
            //
            // Notice that we could do something smarter here to keep the node as selected but when UpdateTreeNode is
            // called it will change Text, Nodes.Tags, etc, a NodeAfterSelect event can be fired and we don't want    
            // this behavior right now.
            bool treeNodeWasSelected = false;
            // Only a multi-select view keeps a SelectedNodes set that needs this temporary
            // removal.
            MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
            if ((null != multiSelectTreeView) && (multiSelectTreeView.SelectedNodes.Contains(treeNode)))
                {
                // Remove the node from the select nodes to unselect it.
                multiSelectTreeView.SelectedNodes.Remove(treeNode);
                treeNodeWasSelected = true;
                }

            // Disable the tree view redrawing for this code to make sure that we do not have flickering.
            m_navTreeView.BeginUpdate();

            try
                {
                if (treeNode.Text != navNode.Label)
                    treeNode.Text = navNode.Label;

                // set the current image of the treenode according to the set ImageID, etc.
                int n = ImageServiceImageList.GetImageIndex(GetConnection(treeNode), treeNode.IsExpanded ?
                    navNode.ExpandedImageID : navNode.CollapsedImageID);
                if (treeNode.ImageIndex != n)
                    {
                    treeNode.ImageIndex = n;
                    treeNode.SelectedImageIndex = treeNode.ImageIndex;
                    }

                // Set the node tooltip, foreground and background color
                this.SetDisplaySettingsFromNavNode(navNode, treeNode);
    
                // replace tag with new connection 
                treeNode.Tag = new TreeNodeTag(connection, navNode);
                                        
                // If there are any child nodes for this node, add an empty dummy node
                // so that the "expand"TreeView handle appears.
                if (navNode.HasChildren && (treeNode.Nodes.Count == 0))
                    treeNode.Nodes.Add("");

                UpdateImageList();

                // Set the optional overlay image
                ApplyOverlayImage(treeNode.Tag as TreeNodeTag, treeNode, m_navTreeView.ImageList);

                //update dictionary if node has been replaced
                if (m_treeNodes[originalNode] != null)
                    {
                    m_treeNodes.Remove(originalNode);
                    m_treeNodes.Add(navNode, treeNode);
                    }

                // Finally, if the treeNode was selected when we entered this method, select it again.
                if (treeNodeWasSelected)
                    multiSelectTreeView.SelectedNodes.Add(treeNode);
                }
            finally
                {
                // Resume the tree view update (In case of an exception, this should always be called).
                m_navTreeView.EndUpdate();
                }
            }

        private void UpdateImageList()
            {
            if (m_suppressImageListUpdate)
                {
                return;
                }

            // Rebuilding happens only when the shared image list has changed since the last copy.
            // The change id stored here records which version this control holds.
            if (m_imageListChangeId == ImageServiceImageList.ImageListChangeId)
                {
                return;
                }

            m_imageListChangeId = ImageServiceImageList.ImageListChangeId;

            ImageList oldImageList = m_navTreeView.ImageList;

            // The tree view gets its own copy. It is this control's to dispose once it is
            // replaced.
            m_navTreeView.ImageList = ImageServiceImageList.GetCopyOfSmallImageList();

            oldImageList.Dispose();
            }

        private void SetDisplaySettingsFromNavNode(NavNode navNode, TreeNode treeNode)
            {
            // Colors are reset first so that a node updated to have no custom color does not keep
            // the old one.
            treeNode.BackColor = Color.Empty;
            treeNode.ForeColor = Color.Empty;

            Color foregroundColor = AUIFontColor.GetForegroundColor(navNode);
            if (Color.Empty != foregroundColor)
                treeNode.ForeColor = foregroundColor;

            Color backgroundColor = AUIFontColor.GetBackgroundColor(navNode);
            if (Color.Empty != backgroundColor)
                treeNode.BackColor = backgroundColor;

            FontStyle fontStyle = AUIFontColor.GetFontStyle(navNode);
            // A new font is created only when the style actually differs from the node's font, or
            // from the tree font if the node has none.
            if (null != treeNode.NodeFont)
                {
                if (fontStyle != GetFontStyleFromFont(treeNode.NodeFont))
                    {
                    Font oldFont = treeNode.NodeFont;
                    treeNode.NodeFont = new Font(oldFont, fontStyle);
                    oldFont.Dispose();
                    }
                }
            else
                {
                if (fontStyle != GetFontStyleFromFont(m_navTreeView.Font))
                    {
                    treeNode.NodeFont = new Font(m_navTreeView.Font, fontStyle);
                    }
                }
            }

        /// <summary>
        /// The four flags are collected into one FontStyle, starting from Regular, so two fonts can
        /// be compared by style alone.
        /// </summary>
        private static FontStyle GetFontStyleFromFont(Font font)
            {
            FontStyle fontStyle = FontStyle.Regular;
            if (font.Bold)
                fontStyle = fontStyle | FontStyle.Bold;
            if (font.Italic)
                fontStyle = fontStyle | FontStyle.Italic;
            if (font.Underline)
                fontStyle = fontStyle | FontStyle.Underline;
            if (font.Strikeout)
                fontStyle = fontStyle | FontStyle.Strikeout;

            return fontStyle;
            }

        private static void ApplyOverlayImage (TreeNodeTag treeNodeTag, TreeNode treeNode, ImageList imageList)
            {
            int overlayImageIndex = ImageServiceImageList.GetOverlaySlot(treeNodeTag.RepositoryConnection, treeNodeTag.NavNode, imageList);
            // Overlay slots at or below zero mean no overlay, so nothing is set for them.
            if (overlayImageIndex > 0)
                Bentley.UI.Controls.WinForms.NativeMethods.TreeView_SetOverlay(treeNode.TreeView.Handle,
                    treeNode.Handle, overlayImageIndex);
            }

        /// <summary>
        /// A null node means the whole tree. A collapsed node has nothing loaded to update.
        /// </summary>
        private void UpdateChildNodes(TreeNode treeNode, bool keepExpandedNodes)
            {
            TreeNodeCollection nodes;
            if (null == treeNode)
                nodes = m_navTreeView.Nodes;
            else if (treeNode.IsExpanded)
                nodes = treeNode.Nodes;
            else
                return;

            TreeNodeTag[] expandedNodes = new TreeNodeTag[0];
            if (keepExpandedNodes)
                {
                // Expanded tags are collected before the collapse or refresh discards them. They
                // are re-expanded in depth-first order, so parents open before their children are
                // searched.
                expandedNodes = this.GetExpandedNodes(nodes);
                }

            // collapse and expand the node to repopulate its subnodes.
            if (null != treeNode)
                {
                // Collapsing and expanding again reloads children through the expand handler.
                treeNode.Collapse();
                ExpandOrDeleteTreeNode(treeNode, true);
                }
            else
                {
                this.Refresh();
                }

            foreach (TreeNodeTag tag in expandedNodes)
                {
                TreeNode toExpand = FindTreeNode(tag.RepositoryConnection, tag.NavNode, true, false);
                ExpandOrDeleteTreeNode(toExpand, true);
                }
            }

        /// <summary>
        /// Descendants are visited only below expanded nodes that have a tag. Children of a
        /// collapsed node are not recorded.
        /// </summary>
        private TreeNodeTag[] GetExpandedNodes(TreeNodeCollection nodes)
            {
            System.Collections.ArrayList expandedNodes = new System.Collections.ArrayList();
            foreach (TreeNode node in nodes)
                {
                if (node.IsExpanded)
                    {
                    TreeNodeTag nodeTag = node.Tag as TreeNodeTag;
                    if (nodeTag != null)
                        {
                        expandedNodes.Add(nodeTag);
                        expandedNodes.AddRange(this.GetExpandedNodes(node.Nodes));
                        }
                    }
                }
            return (TreeNodeTag[])expandedNodes.ToArray(typeof(TreeNodeTag));
            }

        private TreeNodeTag[] SelectedTreeNodeTags
            {
            get
                {
                List<TreeNodeTag> selectedTreeNodeTags = new List<TreeNodeTag>();

                if (this.m_multiSelect)
                    {
                    foreach (TreeNode treeNode in this.m_navTreeView.SelectedNodes)
                        selectedTreeNodeTags.Add(treeNode.Tag as TreeNodeTag);
                    }
                else
                    {
                    if (null != this.m_navTreeView.SelectedNode &&
                        this.m_navTreeView.SelectedNode.Tag is TreeNodeTag)
                        selectedTreeNodeTags.Add(this.m_navTreeView.SelectedNode.Tag as TreeNodeTag);
                    }

                return selectedTreeNodeTags.ToArray();
                }
            set
                {
                if (null == value)
                    {
                    this.SelectNode(null, null);
                    return;
                    }

                List<KeyValuePair<RepositoryConnection, AUIDisplayItem>> selectedKeys = new List<KeyValuePair<RepositoryConnection, AUIDisplayItem>>();
                foreach (TreeNodeTag treeNodeTag in value)
                    selectedKeys.Add(new KeyValuePair<RepositoryConnection, AUIDisplayItem>(treeNodeTag.RepositoryConnection, (AUIDisplayItem)treeNodeTag.NavNode));
                this.SelectNodes(selectedKeys);
                }
            }
        
        /// <summary>
        /// Gets/sets if the "--- down level nodes ---" should be shown in the tree
        /// </summary>
        public bool ShowNonContainerNodes
            {
            get
                {
                return PresentationOptions.ShowNonContainerNodes(this.ExtendedParameters);
                }
            set
                {
                PresentationOptions.SetShowNonContainerNodes(this.ExtendedParameters, value);
                }
            }

        /// <summary>
        /// Get the NavNode representing the tree view item that is currently selected.
        /// </summary>
        public NavNode SelectedNode
            {
            get
                {
                if (null == m_navTreeView.SelectedNode ||
                    !(m_navTreeView.SelectedNode.Tag is TreeNodeTag))
                    return null;

                return ((TreeNodeTag)(m_navTreeView.SelectedNode.Tag)).NavNode;
                }
            }

        /// <summary>
        /// Get the RepositoryConnection representing the tree view item that is currently selected.
        /// </summary>
        public RepositoryConnection SelectedNodeRepositoryConnection
            {
            get
                {
                if (null == m_navTreeView.SelectedNode)
                    return null;

                return GetConnection(m_navTreeView.SelectedNode);
                }
            }

        /// <summary>
        /// Sets a specific NavNode to selected. When handling the <see cref="SelectChanging"/> event and you
        /// want to set the the selected node to another node, you will need to call BeginInvoke on the control and 
        /// perform the select operation there. Otherwise the .NET framework will revert your "selection" once your 
        /// event handler method returns. 
        /// </summary>
        /// <param name="connection">The RepositoryConnection that the <see cref="NavNode"/> 
        /// is connected to.</param>
        /// <param name="node">The NavNode to select</param>
        /// <seealso cref="SelectChanging"/>
        public void SelectNode(RepositoryConnection connection, NavNode node)
            {
            this.SelectNodes(connection, new NavNode[] { node });
            }

        /// <summary>
        /// Sets a specific list of nodes to selected. When handling the <see cref="SelectChanging"/> event and you
        /// want to set the the selected node to another node, you will need to call BeginInvoke on the control and 
        /// perform the select operation there. Otherwise the .NET framework will revert your "selection" once your 
        /// event handler method returns. 
        /// </summary>
        /// <param name="connection">The RepositoryConnection that the <see cref="NavNode"/> 
        /// is connected to.</param>
        /// <param name="nodes">The list of NavNodes to select</param>
        /// <seealso cref="SelectChanging"/>
        public void SelectNodes(RepositoryConnection connection, IEnumerable<AUIDisplayItem> nodes)
            {
            List<KeyValuePair<RepositoryConnection, AUIDisplayItem>> selectionToSet = new List<KeyValuePair<RepositoryConnection, AUIDisplayItem>>();
            if (null != nodes)
                {
                foreach (AUIDisplayItem node in nodes)
                    selectionToSet.Add(new KeyValuePair<RepositoryConnection, AUIDisplayItem>(connection, node));
                }
            else
                {
                // A null collection becomes one entry with a null node. SelectNodes then skips
                // that entry unless the connection is null too.
                selectionToSet.Add(new KeyValuePair<RepositoryConnection, AUIDisplayItem>(connection, (AUIDisplayItem)null));
                }
            this.SelectNodes(selectionToSet);
            }

        private void SelectNodes(IEnumerable<KeyValuePair<RepositoryConnection, AUIDisplayItem>> selection)
            {
            if (null == selection)
                {
                // A null selection clears the selection without raising events.
                m_navTreeView.UnSelectNode();
                return;
                }

            TreeNode toSelect = null;
            List<TreeNodeTag> selectedNodes = new List<TreeNodeTag>();
            
            foreach (KeyValuePair<RepositoryConnection, AUIDisplayItem> keyPair in selection) 
                {
                // A pair with both parts null means "select nothing" and ends the loop.
                if ((null == keyPair.Key) && (null == keyPair.Value) )
                    {
                    m_navTreeView.UnSelectNode();
                    break;
                    }

                if (null != keyPair.Key && null != keyPair.Value)
                    {
                    toSelect = this.FindTreeNode(keyPair.Key, (NavNode)keyPair.Value, true, true);
                    if (toSelect != null)
                        {
                        if (this.AllowMultiSelect)
                            {
                            // The existing multi-selection is replaced on the first node found. It
                            // is not cleared up front, so a selection where no node is found
                            // leaves it unchanged.
                            if (0 == selectedNodes.Count)
                                m_navTreeView.SelectedNodes.Clear();
                            m_navTreeView.SelectedNodes.Add(toSelect);
                            selectedNodes.Add((TreeNodeTag)toSelect.Tag);
                            }
                        else
                            {
                            // Single-select takes the first node found and ignores the rest.
                            m_navTreeView.SelectedNode = toSelect;
                            break;
                            }
                        }
                    }
                }

            // compensate for bug in 'EnsureVisible' option in .net framework by sending message to the base tree-control
            if (null != toSelect)
                User32.SendMessage(toSelect.TreeView.Handle, 0x0114 /* WM_HSCROLL */, 6 /* SB_LEFT */, 0);

            // Multi-select raises its event here, because adding to SelectedNodes in code is not
            // taken as a user change.
            if (this.AllowMultiSelect)
                this.FireMultiSelectedEvent(selectedNodes.ToArray());
            }

        /// <summary>
        /// Gets the RootNode of the tree
        /// </summary>
        public NavNode RootNode
            {
            get { return m_rootNode; }
            }

        /// <summary>
        /// Gets the RootNodeConnection of the tree
        /// </summary>
        public RepositoryConnection RootNodeConnection
            {
            get { return m_rootNodeConnection; }
            }

        /// <summary>
        /// Sets the root node to its default, in which case the assigned NavigationFilteringProvider can take effect
        /// </summary>
        /// <param name="connection">The RepositoryConnection that the <see cref="NavNode"/>
        /// is connected to.</param>
        public void SetRootNode(RepositoryConnection connection)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            NavNode node = m_navigationService.GetRepositoryConnectionNode(connection);

            SetRootNode(connection, node);
            }

        /// <summary>
        /// Sets the NavNode that is the root of the tree, this will cause the tree to refresh.
        /// When setting the root node to a NavNode other than the default RepositoryConnection
        /// NavNode the consumer is responsible for calling Refresh() after changing the RepositoryConnection
        /// filters. To see the initial Presentation filters applied it is recommended that you 
        /// set the RootNode after the RepositoryConneciton filters have been set.
        /// </summary>
        /// <param name="connection">The RepositoryConnection that the <see cref="NavNode"/>
        /// is connected to.</param>
        /// <param name="node">The NavNode that is the tree root</param>
        public void SetRootNode(RepositoryConnection connection, NavNode node)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (null == node)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            // The root is bound to the connection both ways, through the repository binding and
            // through Connection, before the tree is rebuilt from it.
            m_rootNode = node;
            m_rootNodeConnection = connection;
            RepositoryBacked.SetIn(m_rootNode, connection);
            m_rootNode.Connection = connection;

            this.Refresh();
            // The new root is selected after the refresh, because the refresh cleared the
            // selection.
            SelectNode(connection, node);
            }

        /// <summary>
        /// Clears the set RootNode and RootNodeConnection
        /// </summary>
        public void ClearRootNode()
            {
            m_rootNodeConnection = null;
            m_rootNode = null;
            Refresh();
            }

        /// <summary>
        /// Determines if the selected item will still be highlighted when the TreeView control loses the focus.
        /// Set the property to false to hide the selected item.
        /// </summary>
        public bool HideSelection
            {
            get { return m_navTreeView.HideSelection; }
            set { m_navTreeView.HideSelection = value; }
            }

        /// <summary>
        /// Gets or sets the MultiSelect behavior of this <see cref="NavigationControl">NavigationControl</see>.
        /// </summary>
        public bool AllowMultiSelect
            {
            get { return m_multiSelect; }
            set
                {
                // Multi-select can only be toggled if the multi-select view was created in the
                // constructor. Changing the value on a single-select view is reported as an error.
                if (m_navTreeView is MultiSelectNavigationTreeView)
                    {
                    m_multiSelect = value;
                    ((MultiSelectNavigationTreeView)m_navTreeView).AllowMultiSelect = value;
                    }
                else if (value != m_multiSelect)
                    ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException(LocalizedStrings.NavigationControl_AllowMultiSelectError_SingleSelect));
                }
            }

        /// <summary>
        /// Determines if checkboxes are shown in the tree.
        /// </summary>
        public bool ShowCheckBoxesInTree
            {
            get
                {
                return m_navTreeView.CheckBoxes;
                }
            set
                {
                m_navTreeView.CheckBoxes = value;
                }
            }

        /// <summary>
        /// Gets a value indicating if any node in the tree is checked.
        /// </summary>
        public bool AnyNodesChecked
            {
            get
                {
                if (!m_navTreeView.CheckBoxes)
                    return false;
                return areAnySubNodesChecked(m_navTreeView.Nodes);
                }
            }

        private bool areAnySubNodesChecked(TreeNodeCollection nodes)
            {
            foreach (TreeNode childNode in nodes )
                {
                if (childNode.Checked)
                    return true;
                if (areAnySubNodesChecked(childNode.Nodes))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Clears and reloads all the root nodes.
        /// </summary>
        public override void Refresh()
            {
            // SuppressRefreshCalls makes every parameterless refresh a no-op. This includes the
            // ones triggered by Session, HideRootNodes and root-node changes.
            if (SuppressRefreshCalls)
                return;

            // This is recorded before the selection is cleared. After clearing, the count is zero,
            // and listeners would otherwise never hear that the selection was emptied.
            bool multiSelectedEventRequired = false;
            if (this.AllowMultiSelect && 0 < m_navTreeView.SelectedNodes.Count)
                multiSelectedEventRequired = true;

            m_navTreeView.UnSelectNode();

            // Paging containers refer to nodes that are about to be discarded, so they are
            // disposed before the maps and nodes are cleared.
            foreach (PageableContainer<NavNode> container in m_navNodes.Values)
                container.Dispose ();

            m_navNodes.Clear ();
            m_treeNodes.Clear ();
            m_navTreeView.Nodes.Clear();

            // GetRootNodes runs before m_searchNodes is cleared, so hidden-root mode still reads
            // the stored search nodes. Creating the tree nodes then registers those search nodes
            // again.
            using (PageableContainer<NavNode> rootNodes = this.GetRootNodes())
                {
                m_searchNodes.Clear();
                PopulateTreeNodes(rootNodes.Connection, m_navTreeView.Nodes, rootNodes.ElementsInAllPages.GetEnumerator());
                }
            base.Refresh();
                
            if (multiSelectedEventRequired)
                this.FireMultiSelectedEvent(null);
            }

        /// <summary>
        /// Gets or sets a flag indicating if calls to Refresh() are executed or not.
        /// </summary>
        public bool SuppressRefreshCalls
            {
            get
                {
                return m_suppressRefreshCalls;
                }
            set
                {
                m_suppressRefreshCalls = value;
                }
            }

        /// <summary>
        /// Gets or sets a value indicating if the root nodes is visible.  If set to true, 
        /// the children nodes of the root will be visible, otherwise, the root nodes will
        /// be displayed.
        /// </summary>
        public bool HideRootNodes
            {
            get
                {
                return m_hideRootNodes;
                }
            set
                {
                if (m_hideRootNodes == value)
                    {
                    return;
                    }

                m_hideRootNodes = value;

                Refresh();
                }
            }

        public Color TreeNodeHighlightBackColor
            {
            get
                {
                MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
                if (null != multiSelectTreeView)
                    {
                    return multiSelectTreeView.TreeNodeHighlightBackColor;
                    }
                return Color.Empty;
                }
            set
                {
                MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
                if ((null != multiSelectTreeView) && (value != multiSelectTreeView.TreeNodeHighlightBackColor))
                    {
                    multiSelectTreeView.TreeNodeHighlightBackColor = value;
                    }
                }
            }

        public Color TreeNodeHighlightForeColor
            {
            get
                {
                MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
                if (null != multiSelectTreeView)
                    {
                    return multiSelectTreeView.TreeNodeHighlightForeColor;
                    }
                return Color.Empty;
                }
            set
                {
                MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
                if ((null != multiSelectTreeView) && (value != multiSelectTreeView.TreeNodeHighlightForeColor))
                    {
                    multiSelectTreeView.TreeNodeHighlightForeColor = value;
                    }
                }
            }
        
        /// <summary>
        /// Gets or sets a value that determines if pressing an alphanumeric key can select a tree node.
        /// </summary>
        public bool AllowKeyboardNodeSelection
            {
            get
                {
                MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
                return (null != multiSelectTreeView) && multiSelectTreeView.AllowKeyboardNodeSelection;
                }
            set
                {
                MultiSelectTreeView multiSelectTreeView = this.NavigationTreeView as MultiSelectTreeView;
                if (null != multiSelectTreeView)
                    multiSelectTreeView.AllowKeyboardNodeSelection = value;
                }
            }

        /// <summary>
        /// Gets/sets if the NavNode in WinForms component should be scrolled to automatically when this property is true or only when manual expanding occurs (false)
        /// </summary>
        public bool ScrollToNodeOnlyIfSelected
            {
            get
                {
                return m_scrollToNodeOnlyIfSelected;
                }
            set
                {
                m_scrollToNodeOnlyIfSelected = value;
                }
            }

        #region Methods

        /// <summary>
        /// Gets the root-nodes
        /// </summary>
        /// <returns></returns>
        private PageableContainer<NavNode> GetRootNodes()
            {
            List<NavNode> rootNodes;
            if (null == this.RootNode)
                {
                //Note: Getting the PageableContainer and turning it into List is actually redundant right now
                //but it is done to preserve the integrity of the code and to maintain the containment of data
                using (PageableContainer<NavNode> nodes = m_navigationService.GetRootNodes(Session, m_pagesize, ExtendedParameters))
                    {
                    rootNodes = new List<NavNode>();
                    rootNodes.AddRange(nodes.ElementsInAllPages);
                    }
                }
            else
                {
                rootNodes = new List<NavNode>(1);
                rootNodes.Add(this.RootNode);
                }

            // When roots are hidden, the first level shown is each root's children plus that
            // connection's search nodes. Each child is bound to the root's connection.
            if (this.HideRootNodes)
                {
                List<NavNode> childrenNodes = new List<NavNode>();

                foreach (NavNode node in rootNodes)
                    {
                    RepositoryConnection connection = RepositoryBacked.GetFrom(node).RepositoryConnection;
                    if (null == connection)
                        throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));

                    // add child-nodes
                    using (PageableContainer<NavNode> children = m_navigationService.GetChildren(connection, node, m_pagesize, ExtendedParameters))
                        foreach (NavNode child in children.ElementsInAllPages)
                            {
                            RepositoryBacked.SetIn(child, connection);
                            childrenNodes.Add(child);
                            }

                    // include search results in child nodes
                    List<NavNode> searchNodesForConnection = null;
                    if (m_searchNodes.TryGetValue(connection, out searchNodesForConnection))
                        {
                        List<SearchNavNode> searchNodesForConnectionAsTyped = new List<SearchNavNode>();
                        foreach (NavNode navNode in searchNodesForConnection)
                            searchNodesForConnectionAsTyped.Add(navNode as SearchNavNode);

                        // Handlers of the pre-add event may replace or filter the search-node
                        // list. Only what the event returns is shown and kept.
                        SearchNavNodesPreAddEvent preAddEvent = new SearchNavNodesPreAddEvent(connection, searchNodesForConnectionAsTyped, ExtendedParameters);
                        preAddEvent.Trigger(false, EventHookManager.TriggerEventFlags.None);

                        // The stored list is emptied and refilled from the event result, so it
                        // matches the nodes that are shown.
                        searchNodesForConnection.Clear(); // we did pass on all reference to NavNodes it may contain to preAddEvent.SearchNodes

                        foreach (SearchNavNode searchNode in preAddEvent.SearchNodes)
                            {
                            RepositoryBacked.SetIn(searchNode, connection);
                            childrenNodes.Add(searchNode);
                            searchNodesForConnection.Add(searchNode); // this is safe now, because we did pass on all reference to NavNodes it may contain to preAddEvent.SearchNodes
                            }
                        }
                    }
                rootNodes = childrenNodes;
                }

            // The list is wrapped back into a pageable container so that Refresh disposes it
            // uniformly in its using block.
            return new PageableContainer<NavNode>(Session, rootNodes.Count, m_pagesize, new ForwardCursorDataSupplier<NavNode>(rootNodes));
            }

        /// <summary>
        /// Gets the navigation node at the specified location.
        /// </summary>
        /// <param name="location">The location to test, in client coordinates.</param>
        /// <returns>The NavNode at the point specified by <paramref name="location"/>, 
        /// or null if there is no item in the TreeView at the location.</returns>
        public NavNode GetNodeAt(System.Drawing.Point location)
            {
            TreeNode treeNode = m_navTreeView.GetNodeAt(location);
            if (null != treeNode &&
                treeNode.Tag is TreeNodeTag)
                {
                return ((TreeNodeTag)treeNode.Tag).NavNode;
                }

            return null;
            }

        /// <summary>
        /// Refreshes, but keeps the transparency of expanded tree-nodes
        /// </summary>
        /// <param name="keepExpandedNodes">True if tree-nodes that are expanded before refresh should also be expanded after refresh</param>
        public void Refresh(bool keepExpandedNodes)
            {
            // Image-list updates are batched while the tree is rebuilt. The finally block resets
            // the flag and runs a single update, even if rebuilding throws.
            if (keepExpandedNodes)
                {
                try
                    {
                    // While we are updating the tree we don't want to update the image list (this can be very expensive and 
                    // should only be done after updating all the tree-nodes)
                    m_suppressImageListUpdate = true;

                    TreeNodeTag[] selectedTreeNodes = null;
                    // The selection is captured before the rebuild because rebuilding clears it.
                    // Tags are reapplied afterwards by connection and node.
                    if (this.ReselectNodesAfterRefresh)                    
                        selectedTreeNodes = this.SelectedTreeNodeTags;

                    m_navTreeView.BeginUpdate();

                    UpdateChildNodes(null, true);

                    if (this.ReselectNodesAfterRefresh)
                        this.SelectedTreeNodeTags = selectedTreeNodes;

                    m_navTreeView.EndUpdate();
                    base.Refresh();
                    }
                finally
                    {
                    m_suppressImageListUpdate = false;

                    // Once we are done updating just call the update and everything should be fine :)
                    UpdateImageList();
                    }
                }
            else
                {
                Refresh();
                }
            }

        private bool CompareNodes(RepositoryConnection connection, NavNode first, NavNode second)
            {
            return this.GetNodeKey(connection, first) == this.GetNodeKey(connection, second);
            }

        private string GetNodeKey(RepositoryConnection connection, NavNode navNode)
            {
            NavNode parentNavNode = m_navigationService.GetParent(connection, navNode, ExtendedParameters);
            return GetNodeKey(parentNavNode, navNode);
            }

        /// <summary>
        /// The key is the parent's type system, class name and instance id followed by the node's
        /// own. For example, parent "EC"+"Folder"+"7" and node "EC"+"Doc"+"12" give
        /// "ECFolder7ECDoc12". A root node with no parent contributes only its own part.
        /// </summary>
        private string GetNodeKey(NavNode parentNode, NavNode node)
            {
            string key = String.Empty;
            if (null != parentNode)
                key += parentNode.Key.TypeSystem + parentNode.Key.ClassName + parentNode.Key.InstanceId;

            key += node.Key.TypeSystem + node.Key.ClassName + node.Key.InstanceId;

            return key;
            }

        /// <summary>
        /// The walk goes up through GetParent until it returns null. Stack.CopyTo writes the top of
        /// the stack first, so the array runs from the root down. For C with parent B and
        /// grandparent A, it is [A, B, C].
        /// </summary>
        private NavNode[] GetNodePath(RepositoryConnection connection, NavNode node)
            {
            Stack path = new Stack();

            NavNode currentNode = node;
            path.Push(node);
            do 
                {
                currentNode = m_navigationService.GetParent(connection, currentNode, ExtendedParameters);
                if (null != currentNode)
                    path.Push(currentNode);
                } while (null != currentNode);

            NavNode[] returnPath = new NavNode[path.Count];
            path.CopyTo(returnPath, 0);

            return returnPath;
            }

        /// <summary>
        /// The path is matched level by level from the root collection. Intermediate matches may be
        /// expanded so that their children exist to search. If no node matches at some level, the
        /// loop moves on to the next path element in the same collection.
        /// </summary>
        private TreeNode FindTreeNode(RepositoryConnection connection, NavNode navNode, bool expandNodes, bool makeVisible)
            {
            NavNode[] path = null;
            if (null != navNode)
                path = this.GetNodePath(connection, navNode);
            if (null == path)
                return null;

            TreeNodeCollection currentTreeNodeCollection = m_navTreeView.Nodes;
            int currentPathIndex = -1;
            foreach (NavNode currentPathItem in path)
                {
                currentPathIndex++;
                foreach (TreeNode node in currentTreeNodeCollection)
                    {
                    TreeNodeTag tag = node.Tag as TreeNodeTag;
                    if ( tag == null )
                        continue;
                    NavNode tagNavNode = tag.NavNode;
                    // if the found node doesn't point to a navNode, it can be ignored (it may be a placeholder for child nodes)
                    if (null == tagNavNode)
                        continue;

                    // Nodes are matched by key string rather than by reference, because the
                    // NavNode passed in is often a different instance from the one stored in the
                    // tag.
                    if (!CompareNodes(connection, tagNavNode, currentPathItem))
                        continue;
                    // The same key can appear under several connections, so the connection must
                    // match too.
                    if (tag.RepositoryConnection != connection)
                        continue;

                    // found the node corresponding to this path element
                    if (currentPathIndex < path.Length - 1)
                        {
                        // match is found
                        if (expandNodes)
                            ExpandOrDeleteTreeNode(node, true);

                        // decent into this element and continue
                        currentTreeNodeCollection = node.Nodes;
                        break;
                        }
                    else
                        {
                        // match is fully found!!!!
                        if (makeVisible)
                            node.EnsureVisible();

                        return node;
                        }
                    }
                }
            return null; // not found
            }     

        /// <summary>
        /// This is a lookup in m_treeNodes, so it finds only nodes that have been created and not
        /// cleared. Collapsed-and-cleared descendants are not found here.
        /// </summary>
        private TreeNode FindTreeNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            TreeNode toReturn = null;
            m_treeNodes.TryGetValue(node, out toReturn);

            return toReturn;
            }

        /// <summary>
        /// Children are cleared before the node itself, so every descendant leaves m_treeNodes and
        /// the selection. The return value is true if any node removed from the selection was among
        /// them, so the caller can send one multi-select event at the end.
        /// </summary>
        private bool ClearBackReferenceOfTreeNodeAndDecendents(TreeNode treeNode)
            {
            if (treeNode == null)
                return false;
            
            bool returnValue = false;

            // First call this function for all the child nodes.  This is necessary because we don't want back references 
            // for deleted nodes at all.
            foreach (TreeNode childNode in treeNode.Nodes)
                {
                returnValue |= this.ClearBackReferenceOfTreeNodeAndDecendents(childNode);
                }

            // If we have a back reference to this node, remove it.  In this case, for multiselect we need to fire the 
            // multiselected event after all the children nodes are removed and only if we weren't selected, otherwise we 
            // would trigger a select even while removing a child that wasn't intented at all.
            if (this.m_multiSelect)
                {
                if (m_navTreeView.SelectedNodes.Contains(treeNode))
                    {
                    returnValue = true;
                    m_navTreeView.SelectedNodes.Remove(treeNode);
                    }
                }
            else
                {
                if (treeNode == m_navTreeView.SelectedNode)
                    {
                    returnValue = true;
                    m_navTreeView.SelectNode(null, false, false);
                    }
                }

            NavNode navNode = GetNavNodeFromTreeNode(treeNode);
            if (navNode != null)
                m_treeNodes.Remove(navNode);

            return returnValue;
            }

        // populate the navigation tree with nodes, assumes that the enumeration will provide
        // NavNode objects
        private void PopulateTreeNodes(RepositoryConnection connection, TreeNodeCollection collection, IEnumerator enumerator)
            {
            //disable the tree view redrawing for this code to make sure that we do not have flickering
            m_navTreeView.BeginUpdate();

            while (enumerator.MoveNext())
                {
                NavNode currentNavNode = enumerator.Current as NavNode;

                TreeNode node = CreateTreeNodeFromNavNode(connection, currentNavNode, true);
                collection.Add(node);
                }

            UpdateImageList();
                        
            //resume the tree view update
            m_navTreeView.EndUpdate();
            }

        private int GetIndexOfSearchNode(RepositoryConnection repositoryConnection, SearchNavNode searchNode)
            {
            if (null == repositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            if (null == searchNode)
                throw ThrowingPolicy.Apply(new ArgumentNullException("searchNode"));
            
            List<NavNode> searchNodesForConnection = null;
            if (!m_searchNodes.TryGetValue(repositoryConnection, out searchNodesForConnection))
                return -1;
            return searchNodesForConnection.IndexOf((NavNode)searchNode);

            }

        /// <summary>
        /// Gets the search nodes for a specific RepositoryConnection.
        /// </summary>
        /// <param name="repositoryConnection">The RepositoryConnection to which the specified search nodes were connected to.</param>
        /// <returns>An ICollection with NavNodes or null if the connection was not found</returns>
        public ICollection<NavNode> GetSearchNodesForConnection(RepositoryConnection repositoryConnection)
            {
            if (null == repositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            List<NavNode> searchNodes = null;
            m_searchNodes.TryGetValue(repositoryConnection, out searchNodes);

            return searchNodes;
            }
            
        /// <summary>
        /// Adds a search node for a specific RepositoryConnection.
        /// </summary>
        /// <param name="repositoryConnection">The RepositoryConnection to which these search nodes should be connected to.</param>
        /// <param name="searchNodes">The collection of NavNodes to add.</param>
        /// <param name="deleteExistingSearchNodesForConnection">True if the old set of search nodes should be deleted first.</param>
        /// <param name="refresh">True if the tree should be refreshed after the search nodes are added.</param>
        /// <param name="keepExpandedNodesOnRefresh">This parameter is only relevant if the value of parameter "refresh" is true. True if expanded nodes will be expanded again after the tree refresh occurs. False if the tree will be refreshed completely and no node will be expanded.</param>
        public void AddSearchNodesForConnection(RepositoryConnection repositoryConnection,
                                                ICollection<NavNode> searchNodes,
                                                bool deleteExistingSearchNodesForConnection,
                                                bool refresh,
                                                bool keepExpandedNodesOnRefresh)
            {
            if (null == repositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            if (null == searchNodes)
                throw ThrowingPolicy.Apply(new ArgumentNullException("searchNodes"));

            List<NavNode> searchNodesForConnection = null;
            if (!m_searchNodes.TryGetValue(repositoryConnection, out searchNodesForConnection))
                {
                searchNodesForConnection = new List<NavNode>();
                m_searchNodes[repositoryConnection] = searchNodesForConnection;
                }
            else if (deleteExistingSearchNodesForConnection)
                {
                searchNodesForConnection.Clear();
                }
            searchNodesForConnection.AddRange(searchNodes);

            if (refresh)
                this.Refresh(keepExpandedNodesOnRefresh);
            }

        /// <summary>
        /// Removes all search nodes for a specific RepositoryConnection. 
        /// </summary>
        /// <param name="repositoryConnection">The RepositoryConnection to which the specified search nodes were connected to.</param>
        /// <param name="refresh">True if the tree should be refreshed after the search nodes are removed.</param>
        /// <param name="keepExpandedNodesOnRefresh">This parameter is only relevant if the value of parameter "refresh" is true. True if expanded nodes will be expanded again after the tree refresh occurs. False if the tree will be refreshed completely and no node will be expanded.</param>
        /// <returns>true if search nodes of the specified connection were removed, false if the connection was not found.</returns>
        public bool RemoveSearchNodesForConnection(RepositoryConnection repositoryConnection, bool refresh, bool keepExpandedNodesOnRefresh)
            {
            if (null == repositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            if (m_searchNodes.ContainsKey(repositoryConnection))
                {
                m_searchNodes.Remove(repositoryConnection);

                if (refresh)
                    this.Refresh(keepExpandedNodesOnRefresh);
                return true;
                }

            return false;
            }
            
        /// <summary>
        /// Replaces old references to a specified RepositoryConnection in search nodes with a new specified RepositoryConnection reference.
        /// This method should be used if a RepositoryConnection instance has been reestablished because of the timeout of old session.
        /// </summary>
        /// <param name="oldRepositoryConnection">The old RepositoryConnection to which the specified search nodes were connected to.</param>
        /// <param name="newRepositoryConnection">The new RepositoryConnection object to which the specified search nodes were connected to.</param>
        /// <returns>true if the old RepositoryConnection instance reference was found, otherwise false</returns>
        public bool ResetConnectionForSearchNodes(RepositoryConnection oldRepositoryConnection, RepositoryConnection newRepositoryConnection)
            {
            if (null == oldRepositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("oldRepositoryConnection"));
            if (null == newRepositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newRepositoryConnection"));

            if (oldRepositoryConnection == newRepositoryConnection)
                return false;
                
            List<NavNode> searchNodes = null;
            if (m_searchNodes.TryGetValue(oldRepositoryConnection, out searchNodes))
                {
                m_searchNodes.Remove(oldRepositoryConnection);
                m_searchNodes[newRepositoryConnection] = searchNodes;
                foreach (NavNode searchNode in searchNodes)
                    RepositoryBacked.SetIn(searchNode, newRepositoryConnection);
                
                return true;
                }
            return false;
            }

        /// <summary>
        /// Clear the old subtree of the passed in node and create the new one.
        /// MUST clear all node reference in NavNodeTag, otherwise accessing
        /// such node is undefined.
        /// </summary>
        /// <param name="node">The NavNode to find in the tree</param>
        public void Remove(NavNode node)
            {
            if (null == node)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            TreeNode treeNode = FindTreeNode(node);
            if (treeNode != null)
                {
                // A search node is dropped from its connection's list too, so a later refresh does
                // not bring it back.
                RemoveSearchNode(node);
                // The multi-select event fires only when a selected node was among those removed,
                // and only after all of them are gone.
                if (ClearBackReferenceOfTreeNodeAndDecendents(treeNode))
                    this.FireMultiSelectedEvent(this.SelectedTreeNodeTags);
                ExpandOrDeleteTreeNode(treeNode, false);
                }
            }

        /// <summary>
        /// Gets the very first node visible in the the TreeView control.
        /// You can use this node to iterate through all the visible nodes
        /// </summary>
        /// <returns>The very first node visible in the TreeView control</returns>
        public NavNode GetFirstNode()
            {
            TreeNode node = null;
            // Returns null when the tree has no nodes.
            if (m_navTreeView.Nodes == null || m_navTreeView.Nodes.Count <= 0)
                {
                node = null;
                }
            else
                {
                //by passing null as a parameter, we get 
                //the next node of the invisible root node
                //that is a root node.
                node = m_navTreeView.GetNextNode(null);
                }

            if (node != null)
                return GetNavNodeFromTreeNode(node);

            return null;
            }

        /// <summary>
        /// Gets the visible node immediately after the specified node. 
        /// This can be used to iterate through all the visible nodes one at a time.
        /// </summary>
        /// <param name="node">The NavNode from which the following node is obtained</param>
        /// <returns>The tree view node immediately following the node</returns>
        public NavNode GetNextNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            TreeNode startTreeNode = FindTreeNode(node);
            if (startTreeNode != null)
                {
                TreeNode nextTreeNode = m_navTreeView.GetNextNode(startTreeNode);
                return GetNavNodeFromTreeNode(nextTreeNode);
                }

            return null;
            }

        /// <summary>
        /// Gets the visible node immediately above the specified node. 
        /// This can be used to iterate through the nodes other than forward.
        /// </summary>
        /// <param name="node">The NavNode from which the previous node is obtained</param>
        /// <returns>The tree node immediately before the node</returns>
        public NavNode GetPreviousNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            TreeNode startTreeNode = FindTreeNode(node);
            if (startTreeNode != null)
                {
                TreeNode previousTreeNode = m_navTreeView.GetPreviousNode(startTreeNode);
                return GetNavNodeFromTreeNode(previousTreeNode);
                }

            return null;
            }

        /// <summary>
        /// Gets the first child tree node in the TreeView control 
        /// </summary>
        /// <param name="node">The NavNode from which the first child is obtained</param>
        /// <returns>The first child tree node in the TreeView control</returns>
        public NavNode GetFirstChildNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            TreeNode startTreeNode = FindTreeNode(node);
            if (startTreeNode != null)
                {
                TreeNode firstChildTreeNode = startTreeNode.FirstNode;
                return GetNavNodeFromTreeNode(firstChildTreeNode);
                }

            return null;
            }

        /// <summary>
        /// Gets the parent node visible in the TreeView control
        /// </summary>
        /// <param name="node">The NavNode from which the parent is obtained</param>
        /// <returns>The parent tree node of this node</returns>
        public NavNode GetParentNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            TreeNode startTreeNode = FindTreeNode(node);
            if (startTreeNode != null)
                {
                TreeNode parentTreeNode = startTreeNode.Parent;
                return GetNavNodeFromTreeNode(parentTreeNode);
                }

            return null;
            }
        #endregion

        private const int SB_HORZ = 0;
        private const int SB_VERT = 1;

        /// <summary>
        /// Vertical and horizontal position of the navigation tree picture.
        /// </summary>
        private Point GetTreeViewScrollPosition()
            {
            Control control = this.m_navTreeView as Control;

            return new Point(NativeMethods.GetScrollPos(control.Handle, SB_HORZ), NativeMethods.GetScrollPos(control.Handle, SB_VERT));
            }

        /// <summary>
        /// Vertical and horizontal position of the navigation tree picture.
        /// </summary>
        private void SetTreeViewScrollPosition(Point scrollPosition)
            {
            Control control = this.m_navTreeView as Control;

            NativeMethods.SetScrollPos(control.Handle, SB_HORZ, scrollPosition.X, true);
            NativeMethods.SetScrollPos(control.Handle, SB_VERT, scrollPosition.Y, true);
            }


        /// <summary>
        /// WM_SETREDRAW with 0 stops painting and 1 resumes it. Painting is off while the scroll
        /// position is put back.
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;
        /// <summary>
        /// Expands or deletes a tree node 
        /// IMPORTANT NOTE:
        /// In this function it is important to define the right order:
        /// expand/delte and set scroll position. Looks like Expand/Delete has internal code about the Scroll position.
        /// If you try to set ScrollPosition before expanding/deleting it doesn't work.
        /// </summary>
        /// <param name="treeNode">Tree node to expand/delete</param>
        /// <param name="expand">true - expand node; false - delete node</param>
        private void ExpandOrDeleteTreeNode(TreeNode treeNode, bool expand)
            {
            if (treeNode == null)
                return;

            if (expand && treeNode.IsExpanded)
                return;

            Control control = this.m_navTreeView as Control;
            
            // If we are configured to scroll to a node on selection only, just expand the node, otherwise, scroll to the node.
            // Scroll to node only if selected does not work when we are multiselect.
            bool scrollToNode = !m_scrollToNodeOnlyIfSelected || treeNode.IsSelected;
            Point scrollPosition = Point.Empty;

            try
                {
                if (!scrollToNode)
                    {
                    // The command SendMessage(m_navTreeView, WM_SETREDRAW, 0, 0) disables repainting of the window.
                    // The returned old scroll position is the original scroll position, we need it to restore the original scroll position 
                    // because we do not want to scroll to the node when it is expanded
                    scrollPosition = this.GetTreeViewScrollPosition();
                    // The position is read before redraw is turned off and restored after the
                    // expand or delete. Setting it any earlier has no effect.
                    User32.SendMessage(control.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                    }

                if (expand)
                    treeNode.Expand();
                else
                    m_navTreeView.DeleteNode(treeNode);

                // Return scroll position to original include HORIZONTAL and VERTICAL
                if(!scrollToNode)
                    this.SetTreeViewScrollPosition(scrollPosition);
                }
            finally
                {
                // Re-enable redrawing after the node was expanded or deleted without scrolling to it.
                // Param 1 the TRUE value means you want the windows will be repainted.
                if (!scrollToNode)
                    {
                    // Redraw is turned back on in finally, so an exception cannot leave the tree
                    // unpainted. The invalidate and update then repaint at once.
                    User32.SendMessage(control.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                    control.Invalidate(true);
                    control.Update();
                    }
                }
            }

        /// <summary>
        /// The connection is taken from the node's repository binding first, then from its
        /// Connection property, then from the caller. With none of them, the node cannot be shown.
        /// </summary>
        private TreeNode CreateTreeNodeFromNavNode(RepositoryConnection connection, NavNode navNode, bool handleSearchNode)
            {
            if (null == navNode)
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));

            RepositoryConnection repositoryConnection = null;
            if (RepositoryBacked.IsContainedIn(navNode))
                repositoryConnection = RepositoryBacked.GetFrom(navNode).RepositoryConnection;
            else if (null != navNode.Connection)
                repositoryConnection = navNode.Connection;
            if (null == repositoryConnection)
                repositoryConnection = connection;
            if (null == repositoryConnection)
                throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));

            TreeNode node = new TreeNode(navNode.Label);
            node.ToolTipText = navNode.Description;
            node.ImageIndex = ImageServiceImageList.GetImageIndex(repositoryConnection, navNode.CollapsedImageID);
            node.SelectedImageIndex = node.ImageIndex;
            node.Tag = new TreeNodeTag(repositoryConnection, navNode);

            this.SetDisplaySettingsFromNavNode(navNode, node);

            // Adding a NavNode that is already mapped throws. Each NavNode instance may back only
            // one tree node.
            m_treeNodes.Add(navNode, node);
                                    
            // If there are any child nodes for this node, add an empty dummy node
            // so that the "expand" TreeView handle appears.
            if (true == navNode.HasChildren)
                {
                TreeNode childNode = new TreeNode();
                node.Nodes.Add(childNode);
                }

            // handle search nodes
            if (handleSearchNode && (navNode is SearchNavNode))
                this.AddSearchNode(repositoryConnection, navNode, -1);

            // call below is necessary, since the navNode might not have been created using CreateNodeFromECInstance (e.g.: SchemaBasedPresentationRuleProvider::OnProcessExploreEvent with MenuOption::NewClass)
            if (!RepositoryBacked.IsContainedIn(navNode))
                RepositoryBacked.SetIn(navNode, repositoryConnection);

            return node;
            }

        private void AddSearchNode(RepositoryConnection connection, NavNode navNode, int index)
            {
            if (navNode is SearchNavNode)
                {
                List<NavNode> searchNodesForConnection = null;
                if (!m_searchNodes.TryGetValue(connection, out searchNodesForConnection))
                    {
                    searchNodesForConnection = new List<NavNode>();
                    m_searchNodes[connection] = searchNodesForConnection;
                    }

                // An index inside the list inserts at that position. Anything else, including -1
                // or Count, appends. For example, with 3 entries, index 1 inserts second and index
                // 3 appends.
                if ((0 <= index) && (index < searchNodesForConnection.Count))
                    {
                    searchNodesForConnection.Insert(index, navNode);
                    return;
                    }

                searchNodesForConnection.Add(navNode);
                }
            }

        private void RemoveSearchNode(NavNode navNode)
            {
            if (navNode is SearchNavNode)
                {
                if (!RepositoryBacked.IsContainedIn(navNode))
                    return;
                RepositoryConnection connection = RepositoryBacked.GetFrom(navNode).RepositoryConnection;
                if (null == connection)
                    throw ThrowingPolicy.Apply(new ProgrammerException("SearchNavNodes cannot exist outside the scope of a RepositoryConnection."));

                List<NavNode> searchNodesForConnection = null;
                if (m_searchNodes.TryGetValue(connection, out searchNodesForConnection))
                    searchNodesForConnection.Remove(navNode);
                }
            }
      
        /// <summary>
        /// Mark node which has children, but the childrent havent been loaded yet.
        /// This method will add a dummy node to navNode that have more than bulkLoadCount
        /// descendants.
        /// </summary>
        /// <param name="navNode">NavNode whose descendants are divided into bundles
        /// whose size is bounded by bulkLoadCount</param>
        public void MarkNodeAsHasChildren(NavNode navNode)
            {
            if (navNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));

            TreeNode startTreeNode = FindTreeNode(navNode);
            if (startTreeNode == null)
                return;

            // do not mark if already marked 
            if (startTreeNode.Nodes.Count > 0)
                return;

            // make dummy node with promt more
            TreeNode dummy = new TreeNode();
            dummy.Text = LocalizedStrings.MoreNode;

            Bentley.EC.Presentation.Navigation.NavNode dummyNavNode = new Bentley.EC.Presentation.Navigation.NavNode(DragAndDropArgsNavigationControlKey, "MoreNode", "MoreNode");
            dummy.Tag = new TreeNodeTag(GetConnection(startTreeNode), dummyNavNode);

            // The placeholder copies the parent's images. Inserting it at position 0 and
            // collapsing leaves the node showing an expand handle.
            dummy.ImageIndex = startTreeNode.ImageIndex;
            dummy.SelectedImageIndex = startTreeNode.SelectedImageIndex;

            startTreeNode.Nodes.Insert(0, dummy);
            startTreeNode.Collapse();
            }

        /// <summary>
        /// Gets a number of direct children of the NavNode in tree.
        /// </summary>
        /// <param name="navNode">Parent NavNode</param>
        /// <returns>Count of the subnodes in the node</returns>
        public int GetCountOfChildrenNodes (NavNode navNode)
            {
            if (navNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));

            TreeNode startTreeNode = FindTreeNode(navNode);
            if (startTreeNode != null)
                return startTreeNode.Nodes.Count;
            else
                return 0;
            }

        /// <summary>
        /// Inserts new root node into the beginning of the existing collection of root nodes. 
        /// </summary>
        /// <param name="newNavNode">Nav node that should be inserted.</param>
        /// <param name="insertAsFirst">if set to <c>true</c>, insert as the first node otherwise insert as the last node of the root nodes</param>
        /// <param name="connection">The RepositoryConnection of the newNavNode.</param>
        /// <returns>Returns the node that was added.</returns>
        public NavNode InsertRootNode(NavNode newNavNode, RepositoryConnection connection, bool insertAsFirst)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            TreeNode node = CreateTreeNodeFromNavNode(connection, newNavNode, true);

            TreeNodeCollection nodeColl = m_navTreeView.Nodes;

            // Inserting at Count appends to the end.
            int treePosition = insertAsFirst ? 0 : nodeColl.Count;

            m_navTreeView.BeginUpdate();
            nodeColl.Insert(treePosition, node);
            m_navTreeView.EndUpdate();

            return newNavNode;
            }

        /// <summary>
        /// Inserts a new Node as child to an existing parent Node
        /// </summary>
        /// <param name="parentNavNode">The node in the tree that should be the parent of this node</param>
        /// <param name="newNavNode">The nav node to insert into the parent node</param>
        /// <param name="insertAsFirst">if set to <c>true</c>, insert as the first node otherwise insert as the last node of the children</param>
        /// <returns>Returns the node that was added.</returns>
        public NavNode InsertChildNode(NavNode parentNavNode, NavNode newNavNode, bool insertAsFirst)
            {
            if (parentNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("parentNavNode"));
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            TreeNode startTreeNode = FindTreeNode(parentNavNode);
            if (startTreeNode == null)
                return null;

            TreeNode node = CreateTreeNodeFromNavNode(GetConnection(startTreeNode), newNavNode, true);

            TreeNodeCollection nodeColl = startTreeNode.Nodes;

            int treePosition = insertAsFirst ? 0 : nodeColl.Count;

            m_navTreeView.BeginUpdate();
            nodeColl.Insert(treePosition, node);
            m_navTreeView.EndUpdate();

            return newNavNode;
            }

        private NavNode InsertNode(NavNode node, NavNode newNavNode, bool after)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            m_navTreeView.BeginUpdate();

            TreeNode treeNode = this.FindTreeNode(node);
            RepositoryConnection repositoryConnection = this.GetConnection(treeNode);

            TreeNode newTreeNode = null;
            SearchNavNode searchNode = node as SearchNavNode;
            if (null == searchNode)
                {
                newTreeNode = this.CreateTreeNodeFromNavNode(repositoryConnection, newNavNode, true);
                }
            else
                {
                newTreeNode = this.CreateTreeNodeFromNavNode(repositoryConnection, newNavNode, false);
                if (null == repositoryConnection)
                    {
                    if (RepositoryBacked.IsContainedIn(newNavNode))
                        repositoryConnection = RepositoryBacked.GetFrom(newNavNode).RepositoryConnection;
                    else
                        throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));
                    }
                // A missing anchor gives -1, which appends. Inserting after an anchor at 2 puts
                // the new node at 3, keeping the search list in the same order as the tree.
                int indexOfSearchNode = GetIndexOfSearchNode(repositoryConnection, searchNode);
                this.AddSearchNode(repositoryConnection, newNavNode, after ? indexOfSearchNode+1 : indexOfSearchNode);
                }

            TreeNodeCollection nodeColl;
            if (treeNode == null)
                nodeColl = m_navTreeView.Nodes;
            else if (treeNode.Parent == null)
                nodeColl = m_navTreeView.Nodes;
            else
                nodeColl = treeNode.Parent.Nodes;

            // Without an anchor tree node, the new node goes first among the roots.
            int index = 0;
            if (null != treeNode)
                index = after ? treeNode.Index + 1 : treeNode.Index;

            nodeColl.Insert(index, newTreeNode);

            UpdateImageList();

            m_navTreeView.EndUpdate();

            return newNavNode;
            }

        /// <summary>
        /// Inserts a new Node directly behind an existing Node
        /// </summary>
        /// <param name="node">The existing node</param>
        /// <param name="newNavNode">The new node to insert directly after the existing Node</param>
        public NavNode InsertAfterNode(NavNode node, NavNode newNavNode)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            return InsertNode ( node, newNavNode, true);
            }

        /// <summary>
        /// Inserts a Node directly before an existing Node
        /// </summary>
        /// <param name="node">The existing node</param>
        /// <param name="newNavNode">The new node to insert directly behind the existing Node</param>
        public NavNode InsertBeforeNode(NavNode node, NavNode newNavNode)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            return InsertNode(node, newNavNode, false);
            }

        private void navTree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
            {
            // display a "wait-cursor"
            Cursor waitCursor = System.Windows.Forms.Cursor.Current;
            // populate the children of this node
            PageableContainer<NavNode> children = null;
            try
                {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                RepositoryConnection connection = GetConnection(e.Node);
                string imageID = null;
                TreeNodeTag nodeTag = e.Node.Tag as TreeNodeTag;
                if (null == nodeTag)
                    return;
                imageID = nodeTag.NavNode.ExpandedImageID;
                e.Node.ImageIndex = ImageServiceImageList.GetImageIndex(connection, imageID);
                e.Node.SelectedImageIndex = e.Node.ImageIndex;

                // PopulateTreeNodes is only called if the node is being updated
                if (this.NodeNeedsUpdating(e.Node))
                    {
                    NavNode node = nodeTag.NavNode;
                    RepositoryConnection nodeConnection = nodeTag.RepositoryConnection;
                    TreeNodeCollection parentNode;

                    // A node whose key instance id is "MoreNode" is the paging placeholder.
                    // Expanding it must not query its own children. Instead it advances the
                    // parent's stored container to the next page and appends those nodes beside
                    // the placeholder, under the parent.
                    if (node.Key.InstanceId != "MoreNode")
                        {
                        children = m_navigationService.GetChildren(connection, node, m_pagesize, ExtendedParameters);
                        m_navTreeView.ClearChildNodes(e.Node);
                        parentNode = e.Node.Nodes;
                        }
                    else
                        {
                        TreeNodeTag parentTag = e.Node.Parent.Tag as TreeNodeTag;
                        if (null == parentTag)
                            return;
                        node = parentTag.NavNode;
                        nodeConnection = parentTag.RepositoryConnection;
                        // This container was stored under the parent's key when the previous page
                        // was shown. It stays there, undisposed, until the parent collapses.
                        children = m_navNodes[GetNodeKey(nodeConnection, node)];
                        children.NextPage();
                        parentNode = e.Node.Parent.Nodes;
                        }
                    PopulateTreeNodes(connection, parentNode, children.ElementsInCurrentPage.GetEnumerator());

                    // update dummynode
                    if (children.CurrentPage < children.PageCount - 1)
                        {
                        TreeNode dummyNodeForPaging = new TreeNode();
                        dummyNodeForPaging.Text = LocalizedStrings.MoreNode;
                        Bentley.EC.Presentation.Navigation.NavNode dummyNavNode = new Bentley.EC.Presentation.Navigation.NavNode(DragAndDropArgsNavigationControlKey, "MoreNode", "MoreNode");
                        dummyNodeForPaging.Tag = new TreeNodeTag(connection, dummyNavNode);
                        dummyNodeForPaging.ImageIndex = ImageServiceImageList.GetImageIndex(connection, "FolderClosed");
                        // If no "FolderClosed" image is registered, the placeholder borrows the
                        // collapsed image of the last element on the page. That element is at
                        // index PageSize - 1.
                        if (dummyNodeForPaging.ImageIndex == -1)
                            dummyNodeForPaging.ImageIndex = ImageServiceImageList.GetImageIndex(connection,children[children.PageSize - 1].CollapsedImageID);
                        dummyNodeForPaging.SelectedImageIndex = dummyNodeForPaging.ImageIndex;
                        // The placeholder gets a child so it shows an expand handle. Expanding it
                        // is what loads the next page.
                        TreeNode processingNode = new TreeNode();
                        processingNode.Text = LocalizedStrings.Processing;
                        dummyNodeForPaging.Nodes.Add(processingNode);
                        // This keeps ownership of the container after this handler returns.
                        // Collapse, or clearing a parent's descendants, disposes it and removes
                        // the entry.
                        m_navNodes[GetNodeKey(nodeConnection, node)] = children;
                        parentNode.Add(dummyNodeForPaging);
                        }
                    else
                        {
                        children.Dispose();
                        }
                    }
                }
            catch (Exception e2)
                {
                if (e2 is OutOfMemoryException)
                    {
                    string childrenString = children == null ? "NavigationProvider can't return children nodes. Most likely exception occured in NavigationProvider." :
                        children.Count + " children nodes were returned from NavigationProvider. Most likely exception occured while we were creating TreeNodes for coresponding NavNodes.";
                    string messageForLog = "OutOfMemory exception occured while expanding node in NavigationControl:  " + childrenString;
                    s_log.error(messageForLog);
                    }

                HandlingPolicy.Apply(e2);
                RightToLeftAwareMessageBox.Show(e2.Message, LocalizedStrings.ErrorBoxTitle);
                // Cancelling leaves the node collapsed after a failed load, so the user can try
                // again.
                e.Cancel = true;
                }
            finally
                {
                // return to old cursor
                System.Windows.Forms.Cursor.Current = waitCursor;
                }
            }

        private void m_navTreeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
            {
            TreeNodeTag treeNodeTag = e.Node.Tag as TreeNodeTag;
            if ( treeNodeTag == null )
                return;
            Bentley.EC.Presentation.Navigation.NavNode tempMessageNode = treeNodeTag.NavNode;
            if (tempMessageNode == null)
                return;
            
            // Once the next page has been appended, the placeholder has done its job. The last
            // sibling is scrolled into view and the placeholder is removed.
            if (tempMessageNode.Key.InstanceId == "MoreNode"
                && tempMessageNode.Key.ClassName == "MoreNode")
                {
                e.Node.Parent.Nodes[e.Node.Parent.Nodes.Count - 1].EnsureVisible();
            
                // update dummynode
                e.Node.Parent.Nodes.Remove(e.Node);
                } 
    
                // Overlay images are set through a native call on each node handle. They are
                // reapplied across every visible node after any expansion.
                TreeNode node = m_navTreeView.GetNextNode(null);
                while (null != node)
                {
                    ApplyOverlayImage(node.Tag as TreeNodeTag, node, m_navTreeView.ImageList);
                    node = m_navTreeView.GetNextNode(node);
                }
            }

        private void navTree_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
            {
            TreeNodeTag tag = e.Node.Tag as TreeNodeTag;
            if (tag == null || tag.NavNode == null)
                return;

            string key = GetNodeKey(tag.RepositoryConnection, tag.NavNode);
            PageableContainer<NavNode> children;
            if (m_navNodes.TryGetValue(key, out children))
                children.Dispose ();

            m_navNodes.Remove(key);

            // The container kept for paging is disposed on collapse. Expanding again starts from
            // the first page.
            e.Node.ImageIndex = ImageServiceImageList.GetImageIndex(tag.RepositoryConnection, tag.NavNode.CollapsedImageID);
            e.Node.SelectedImageIndex = e.Node.ImageIndex;
            // With repopulation on, the children are thrown away on collapse and replaced by a
            // single placeholder, so the next expand reloads them.
            if (m_repopulateTreeNodes)
                {
                ClearChildNodes(e.Node);
                }
            }

        private void ClearChildNodes(TreeNode node)
            {
            if (null == node)
                {
                return;
                }

            TreeNodeTag tag = node.Tag as TreeNodeTag;
            if (null == tag || null == tag.NavNode)
                {
                return;
                }
                
            this.ClearReferencesToDecendentNodes(node);
            m_navTreeView.ClearChildNodes(node);

            // The placeholder text is not empty. So when repopulation is off, NodeNeedsUpdating
            // does not treat this node as unloaded.
            TreeNode dummyNode = new TreeNode();
            dummyNode.Text = LocalizedStrings.MoreNode;
            Bentley.EC.Presentation.Navigation.NavNode dummyNavNode = new Bentley.EC.Presentation.Navigation.NavNode(DragAndDropArgsNavigationControlKey, "MoreNode", "MoreNode");
            dummyNode.Tag = new TreeNodeTag(tag.RepositoryConnection, dummyNavNode);
            dummyNode.ImageIndex = node.ImageIndex;
            dummyNode.SelectedImageIndex = node.SelectedImageIndex;
            node.Nodes.Add(dummyNode);
            }

        /// <summary>
        /// Map entries and paging containers for every descendant are dropped depth-first, and
        /// their tags are nulled. After the nodes are removed, neither map refers to them.
        /// </summary>
        private void ClearReferencesToDecendentNodes (TreeNode node)
            {
            if (null == node)
                return;
            TreeNodeTag tag = node.Tag as TreeNodeTag;
            if (null == tag || null == tag.NavNode)
                return;

            foreach (TreeNode childNode in node.Nodes)
                {
                ClearReferencesToDecendentNodes(childNode);
                TreeNodeTag childTag = childNode.Tag as TreeNodeTag;
                if (null != childTag && null != childTag.NavNode)
                    {
                    m_treeNodes.Remove(childTag.NavNode);
                    // The key is built from the tag's parent and child, the same form as the key
                    // built through GetParent when the container was stored.
                    string key = GetNodeKey(tag.NavNode, childTag.NavNode);
                    PageableContainer<NavNode> children;
                    if (m_navNodes.TryGetValue(key, out children))
                        children.Dispose();
                    m_navNodes.Remove(key);
                    childNode.Tag = null;
                    }
                }
            }

        private void navTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
            {
            if (null == e.Node)
                return;

            if (false == this.AllowMultiSelect)
                {
                if (!(e.Node.Tag is TreeNodeTag))
                    return;
                NavNode tempNode = ((TreeNodeTag)e.Node.Tag).NavNode;

                if ((SelectChangedDelegate != null))
                    {
                    CancelEventArgs eventArgs = new SelectCancelEventArgs(tempNode, false, e.Action);
                    SelectChangedDelegate.Invoke(sender, eventArgs);
            
                    if (eventArgs.Cancel)
                        return;
                    }
                }

            // m_fireEvent works as a reentrancy guard. Events triggered below can lead back into
            // selection code, and those nested passes must not raise events again.
            if (m_fireEvent)
                {
                m_fireEvent = false;
                m_selectIsInProgress = true;

                try
                    {
                    if (!(e.Node.Tag is TreeNodeTag))
                        return;

                    NavNode tempNode = ((TreeNodeTag)e.Node.Tag).NavNode;

                    KeySelectedEvent eventObj = new KeySelectedEvent(this.Session, this, this.EventHub, GetConnection(e.Node), tempNode.Key, tempNode);
                    this.CopyParametersToECEvent(eventObj, m_extendedParameters);
                    eventObj.Trigger(false, EventHookManager.TriggerEventFlags.None);

                    // When activation is not tied to double-click, a single selection also
                    // activates.
                    if (!(m_activateOnDoubleClick))
                        {
                        KeyActivatedEvent eventObj2 = new KeyActivatedEvent(Session, this, EventHub, GetConnection(e.Node), tempNode.Key, tempNode);
                        eventObj2.Trigger(false, EventHookManager.TriggerEventFlags.None);
                        }

                    if (!AllowMultiSelect)
                        {
                        KeyMultiSelectedEvent eventObj3 = new KeyMultiSelectedEvent(this.Session, this, this.EventHub, GetConnection(e.Node), this);
                        eventObj3.Trigger(false, EventHookManager.TriggerEventFlags.None);
                        }
                    }
                finally
                    {
                    m_fireEvent = true;
                    m_selectIsInProgress = false;
                    }
                }
            }

        private void navTree_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
            {
            if (false == this.AllowMultiSelect)
                {
                if (SelectChangingDelegate != null)
                    {
                    NavNode node = null;
                    TreeNodeTag tag = null;

                    if ((null != e.Node) && (null != e.Node.Tag))
                        {
                        if (null != (tag = e.Node.Tag as TreeNodeTag))
                            node = tag.NavNode;
                        }

                    CancelEventArgs eventArgs = new SelectCancelEventArgs(
                        node,
                        e.Cancel,
                        e.Action);

                    SelectChangingDelegate.Invoke(sender, eventArgs);

                    e.Cancel = eventArgs.Cancel;

                    if (e.Cancel)
                        {
                        return;
                        }
                    }
                }

            // Selection changes are refused while events are being fired or while a hub event is
            // being handled. This keeps programmatic selection from interrupting an event cycle.
            if (false == m_fireEvent)
                {
                e.Cancel = true;
                }
            }

        private void navTree_AfterMultiSelect(object sender, Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventArgs eventArgs)
            {
            if (null == eventArgs.Nodes)
                return;

            if (this.SelectChangedDelegate != null)
                {
                IList<NavNode> selectedNavNodes = new List<NavNode>();
                if (null != eventArgs.SelectedNodes)
                    {
                    foreach (TreeNode eventNode in eventArgs.SelectedNodes)
                        {
                        TreeNodeTag tag = eventNode.Tag as TreeNodeTag;
                        if (tag != null && tag.NavNode != null)
                            selectedNavNodes.Add (tag.NavNode);
                        }
                    }
                SelectCancelEventArgs mutliSelectEventArgs = new SelectCancelEventArgs(selectedNavNodes, false, eventArgs.Action);
                SelectChangedDelegate.Invoke(sender, mutliSelectEventArgs);
                // A changed-handler can still set Cancel, and that value is passed back to the
                // tree view.
                eventArgs.Cancel = mutliSelectEventArgs.Cancel;
                }

            if (m_fireEvent)
                {
                m_fireEvent = false;
                m_selectIsInProgress = true;

                try
                    {
                    // Key selected and activated events fire only when exactly one node changed.
                    // The multi-selected event always fires.
                    if (1 == eventArgs.Nodes.Count)
                        {
                        TreeNodeTag tag = null;
                        if (null != m_navTreeView.LastSelectedNode)
                            tag = (TreeNodeTag)m_navTreeView.LastSelectedNode.Tag;

                        if (tag == null)
                            return;

                        NavNode tempNode = tag.NavNode;

                        KeySelectedEvent eventObj = new KeySelectedEvent(this.Session, this, this.EventHub, tag.RepositoryConnection, tempNode.Key, tempNode);
                        eventObj.Trigger(false, EventHookManager.TriggerEventFlags.None);

                        if (!(m_activateOnDoubleClick))
                            {
                            KeyActivatedEvent eventObj2 = new KeyActivatedEvent(Session, this, this.EventHub, tag.RepositoryConnection, tempNode.Key, tempNode);
                            eventObj2.Trigger(false, EventHookManager.TriggerEventFlags.None);
                            }
                        }
                    FireMultiSelectedEvent(this.SelectedTreeNodeTags);
                    }
                finally
                    {
                    m_fireEvent = true;
                    m_selectIsInProgress = false;
                    }
                }
            }

        private void m_navTreeView_DoubleClick(object sender, System.EventArgs e)
            {
            TreeNode selectedNode = (sender as INavigationTreeView).SelectedNode;

            if (null == selectedNode)
                return;

            if (m_fireEvent)
                {
                m_fireEvent = false;
                m_selectIsInProgress = true;

                try
                    {
                    if (!(selectedNode.Tag is TreeNodeTag))
                        return;

                    if (false == m_activateOnDoubleClick)
                        return;

                    NavNode tempNode = ((TreeNodeTag)selectedNode.Tag).NavNode;

                    KeyActivatedEvent eventObj = new KeyActivatedEvent(Session, this, this.EventHub, GetConnection(selectedNode), tempNode.Key, tempNode);
                    eventObj.Trigger(false, Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags.None);
                    }
                finally
                    {
                    m_fireEvent = true;
                    m_selectIsInProgress = false;
                    }
                }
            }

        /// <summary>
        /// A null or empty array reuses the connection from the last non-empty selection. This lets
        /// a cleared selection still be announced on that connection.
        /// </summary>
        private void FireMultiSelectedEvent(TreeNodeTag[] treeNodeTags)
            {
            List<AUIDisplayItem> selectedNodes = new List<AUIDisplayItem>();
            RepositoryConnection connection = null;
            if (null != treeNodeTags && 0 < treeNodeTags.Length)
                {
                foreach (TreeNodeTag treeNodeTag in treeNodeTags)
                    {
                    selectedNodes.Add((AUIDisplayItem)treeNodeTag.NavNode);
                    // Every selected tag must share one connection. A mixed selection throws
                    // rather than raising an event for only part of it.
                    if (null == connection)
                        connection = treeNodeTag.RepositoryConnection;
                    else if (connection != treeNodeTag.RepositoryConnection)
                        throw ThrowingPolicy.Apply(new ProgrammerException("All selected items should have the same RepositoryConnection! Multiple connections are not supported."));
                    }
                m_lastUsedConnection = connection;
                }
            else
                {
                connection = m_lastUsedConnection;
                }

            if (null == connection)
                return;
            RepositoryConnectionService connectionService = RepositoryConnectionServiceFactory.GetService();
            ConnectionState state = connectionService.GetState(connection, null);
            // No event is raised when the connection is not established. For example, a cleared
            // selection after disconnect stays silent.
            if (state != ConnectionState.Established)
                return;

            KeyMultiSelectedEvent mEvent = new KeyMultiSelectedEvent(this.Session, this, this.EventHub, connection, this);
            mEvent.Trigger(false, EventHookManager.TriggerEventFlags.None);
            }

        /// <summary>
        /// The control's parameters are added only under keys the event does not already carry.
        /// Data already set on the event wins.
        /// </summary>
        private void CopyParametersToECEvent(KeySelectedEvent keyEvent, IExtendedParameters extendedParameters)
            {
            IAddAndSetNamedValues<object> eventValueSetter = keyEvent.ExtendedDataValueSetter;
            IReadAndRemoveNamedValues<object> nodeData = keyEvent.ExtendedData;
            bool eventHasData = false;

            if (0 != nodeData.Count)
                eventHasData = true;

            foreach (KeyValuePair<string, object> item in extendedParameters)
                if ((false == eventHasData) || (false == nodeData.ContainsKey(item.Key)))
                    eventValueSetter.Add(item);
            }

        // Update the checked-state of hte navnode corresponding to this TreeNode
        private void m_navTreeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
            {
            if (null == e.Node)
                {
                return;
                }

            if (!(e.Node.Tag is TreeNodeTag))
                return;
            NavNode tempNode = ((TreeNodeTag)e.Node.Tag).NavNode;

            if (this.m_fireEvent)
                {
                this.m_fireEvent = false;
                try
                    {
                    KeyCheckedEvent eventObj = new KeyCheckedEvent(this.Session, this, this.EventHub, GetConnection(e.Node), tempNode.Key, tempNode);
                    eventObj.Trigger(false, Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags.None);
                    }
                finally
                    {
                    m_fireEvent = true;
                    }
                }
            }
    
        private void m_navTreeView_MultiSelectChanging(object sender, MultiSelectTreeViewEventArgs eventArgs)
            {
            if (null != SelectChangingDelegate)
                {
                IList<NavNode> selectedNavNodes = new List<NavNode>();
                if (null != eventArgs.SelectedNodes)
                    {
                    foreach (TreeNode treeNode in eventArgs.SelectedNodes)
                        {
                        TreeNodeTag tag = treeNode.Tag as TreeNodeTag;
                        if ((null != tag) && (null != tag.NavNode))
                            selectedNavNodes.Add(tag.NavNode);
                        }
                    }
                SelectCancelEventArgs multiSelectEventArgs = new SelectCancelEventArgs(
                    selectedNavNodes,
                    false,
                    eventArgs.Action);

                // The handler may change eventArgs.SelectedNodes, so Cancel is copied back
                // afterwards rather than decided beforehand.
                SelectChangingDelegate.Invoke(sender, multiSelectEventArgs); // this may change contents of eventArgs.SelectedNodes
                eventArgs.Cancel = multiSelectEventArgs.Cancel;
                }
            }

        #region IEventHookHandler implementation
        /// <summary>
        /// Gets the names of the application for which this control is registered a hook handler.
        /// </summary>
        public string[] ApplicationTypes
            {
            get
                {
                return this.m_applTypes;
                }
            }

        /// <summary>
        /// Called by the EventHookManager when an event of an interesting type occurs.
        /// </summary>
        /// <param name="application">Application type.</param>
        /// <param name="hookCode">Event code index.</param>
        /// <param name="args">Event arguments.</param>
        /// <param name="returnCode">A code that should be returned by the sender's Trigger method.</param>
        /// <returns>True if the event was handled, false otherwise</returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            // m_fireEvent is cleared while an external event is handled, so any selection this
            // causes does not raise KeySelected or KeyActivated events back to the hub. The
            // earlier value is restored even on early returns.
            bool oldValue = m_fireEvent;
            m_fireEvent = false;
            try
                {
                if (application == RepositoryEvent.APPLICATION)
                    {
                    // Hook codes 2 and 4 are taken here as connection added or removed. Every
                    // configured filter in the extended parameters must accept the connection
                    // before a refresh happens.
                    if ((2 == hookCode) || (4 == hookCode))
                        // connection added or removed
                        // Since in this case the sender is always the current repository connection, we use the filter from the Extendable parameter.
                        // Should a filter exist there, any sender that does not pass that filter will not have a true value returned.
                        // Only senders that do pass this filter, will be also tested with the presentation filter and refresh will
                        // take place if this presentation filter test was positive.
                        {
                        RepositoryConnectionEvent rcEvent = (RepositoryConnectionEvent)args;
                        RepositoryConnectionFilter filter = null;

                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out filter);

                        if (null != filter && false == filter.IsVisible(rcEvent.RepositoryConnection))
                            return false;

                        ProviderFilter provider;

                        NamedValueAccessor<ProviderFilter, ProviderFilter>.TryGetFrom(m_extendedParameters, out provider);

                        if ((null != provider) && (false == provider.IsVisible(rcEvent.RepositoryConnection.RepositoryIdentifier.ECPluginID)))
                            return false;

                        RepositoryLocationFilter location;

                        NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.TryGetFrom(m_extendedParameters, out location);

                        if ((null != location) && (false == location.IsVisible(rcEvent.RepositoryConnection.RepositoryIdentifier.Location)))
                            return false;

                        // Only events from this control's own session rebuild the tree.
                        if (rcEvent.Session == this.Session)
                            {
                            Refresh(); // requery the tree-nodes from the repository
                            return true;
                            }
                        }
                    }
                else if (application == AUIEvent.APPLICATION && hookCode == (int)KeyEventCode.Activated)
                    {
                    AUIEvent auiEvent = (AUIEvent)args;

                    // Check if the event was triggered for our session
                    if (auiEvent.Session != this.m_session)
                        {
                        return false;
                        }

                    // Check again, this time compare two event hubs to see if they belong to each other.
                    if ((null == m_eventHub) || (auiEvent.EventHub != m_eventHub))
                        return false;

                    // An activation that this control raised itself, or one that arrives while a
                    // select is running, must not be turned into a selection again. Without this
                    // check, events would loop.
                    if ((m_selectIsInProgress == true) || (auiEvent.Source == this))
                        return false;

                    KeyActivatedEvent eventForSelection = (KeyActivatedEvent)auiEvent;

                    ECTypedKey typedKey = eventForSelection.TypedKey;
                    NavNode myNode = eventForSelection.DisplayItem as NavNode;
                    // The event may carry only a key. In that case the node is resolved through
                    // the navigation service before selecting.
                    if (null == myNode)
                        myNode = m_navigationService.GetNodeFromKey(auiEvent.RepositoryConnection, typedKey);

                    SelectNode(auiEvent.RepositoryConnection, myNode);
                    return true;
                    }
                }
            finally
                {
                m_fireEvent = oldValue;
                }

            return false;
            }
        #endregion // IEventHookHandler implementation

        #region IAUISelectionControl Members
        /// <summary>
        /// Selects a MetaInstance in this NavigationControl.
        /// </summary>
        /// <param name="instances"> The IECInstance to select in this control.</param>
        public void SelectIECInstances(IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances)
            {
            }

        /// <summary>
        /// Gets the TypedKeys of the selected items.
        /// </summary>
        public IEnumerable<AUIDisplayItem> SelectedDisplayItems
            {
            get
                {
                TreeNodeTag[] tags = this.SelectedTreeNodeTags;
                List<AUIDisplayItem> toReturn = new List<AUIDisplayItem>();
                foreach (TreeNodeTag tag in tags)
                    toReturn.Add(tag.NavNode);
                return toReturn;
                }
            }

        /// <summary>
        /// Gets the number of the selected items.
        /// </summary>
        public int SelectedDisplayItemsCount
            {
            get
                {
                return this.SelectedTreeNodeTags.Length;
                }
            }
        #endregion // IAUISelectionControl Members

        //
        // Right-click->context menu code
        //

        private void m_navTreeView_MouseDown(object sender, MouseEventArgs e)
            {
            // Any earlier menu is removed on every press, so a click on empty space shows no menu
            // for an old node.
            this.m_navTreeView.ContextMenuStrip = null;

            if (e.Button == MouseButtons.Right)
                {
                TreeNode treeNodeAtPoint = null;
                if (m_navTreeView is MultiSelectTreeView)
                    {
                    // In a multi-select view the menu follows the current selection rather than
                    // the node under the pointer.
                    treeNodeAtPoint = m_navTreeView.SelectedNode;
                    }
                else
                    {
                    treeNodeAtPoint = m_navTreeView.GetNodeAt(e.X, e.Y);
                    }

                if (null != treeNodeAtPoint)
                    {
                    if (!(m_navTreeView is MultiSelectTreeView))
                        {
                        m_navTreeView.SelectedNode = treeNodeAtPoint;
                        }

                    if (treeNodeAtPoint.Tag is TreeNodeTag)
                        {
                        Bentley.EC.Presentation.Navigation.NavNode navNode = ((TreeNodeTag)(treeNodeAtPoint.Tag)).NavNode;
                        m_navTreeView.ContextMenuStrip = this.CreateMenuStripByNode(navNode);
                        }
                    }
                }
            }

        private void m_navTreeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
            {
            if(false == AllowDrag)
                return;
            
            Hashtable eventInfo = new Hashtable(1);
            Hashtable dragAndDropArgs = new Hashtable(1);

            // Set the drag node and initiate the DragDrop
            if (e.Button == MouseButtons.Left)
                {
                IDataObject dataObject = null;
                TreeNode draggedNode = (System.Windows.Forms.TreeNode)e.Item;
                if (null != draggedNode)
                    {
                    //Clicking on node select it first.
                    m_navTreeView.SelectedNode = draggedNode;

                    if (draggedNode.Tag is TreeNodeTag)
                        {
                        m_dragConnection = GetConnection(draggedNode);
                        dragAndDropArgs.Add(DragAndDropArgsRepositoryConnectionKey, m_dragConnection);
                        Bentley.EC.Presentation.Navigation.NavNode triggerNavNode = ((TreeNodeTag)(draggedNode.Tag)).NavNode;
                        eventInfo.Add("DragNode", triggerNavNode);
                        AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
                        dataObject = dragNDropExecutor.ExecuteCommand(Session, eventInfo, dragAndDropArgs);

                        // If when creating the IDataObject it becomes null, we try to set the dataobject from the node itself.  This allows us
                        // to get a fall-back for that.
                        if (null == dataObject)
                            {
                            // When the executor returns no data, the dragged NavNode itself
                            // becomes the drag data.
                            dataObject = new DataObject(triggerNavNode);
                            }
                        }
                    }
                
                if (dataObject != null)
                    {
                    this.DoDragDrop(dataObject, (DragDropEffects.Copy | DragDropEffects.Move));
                    }
                }
            }

        private Hashtable GetHashtableForDragEvent(object sender, System.Windows.Forms.DragEventArgs eventArgs)
            {
            Hashtable dragAndDropArgs = new Hashtable();
            dragAndDropArgs.Add(NavigationControlId, NavigationControlId);
            dragAndDropArgs.Add(DragAndDropArgsSenderKey, sender);
            dragAndDropArgs.Add(DragAndDropArgsNavigationControlKey, this);
            dragAndDropArgs.Add(DragAndDropArgsRepositoryConnectionKey, GetConnection(m_navTreeView.SelectedNode));

            Bentley.EC.Presentation.Navigation.NavNode navNodeAtPointLocation = null;
            if (null != eventArgs)
                {
                // Drag coordinates are in screen space and are converted to client space before
                // hit testing.
                navNodeAtPointLocation = GetNodeAt(PointToClient(new Point(eventArgs.X, eventArgs.Y)));
                }
            dragAndDropArgs.Add(DragAndDropArgsNavNodeAtPointKey, navNodeAtPointLocation);
            return dragAndDropArgs;
            }

        private void m_navTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
            {
            if (false == m_dragNDropTargetEventsEnabled)
                return;

            Hashtable dragAndDropArgs = this.GetHashtableForDragEvent(sender, e);

            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragDrop(Session, dragAndDropArgs, e);
            }

        private void m_navTreeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
            {
            if (false == m_dragNDropTargetEventsEnabled)
                return;

            Hashtable dragAndDropArgs = this.GetHashtableForDragEvent(sender, e);

            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragEnter(Session, dragAndDropArgs, e);
            }

        private void m_navTreeView_DragLeave(object sender, System.EventArgs e)
            {
            if (false == m_dragNDropTargetEventsEnabled)
                return;

            Hashtable dragAndDropArgs = this.GetHashtableForDragEvent(sender, null);

            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragLeave(Session, dragAndDropArgs, e);
            }

        private void m_navTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
            {
            if (false == m_dragNDropTargetEventsEnabled)
                return;

            Hashtable dragAndDropArgs = this.GetHashtableForDragEvent(sender, e);

            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragOver(Session, dragAndDropArgs, e);
            }

        private void m_navTreeView_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
            {
            Hashtable dragAndDropArgs = this.GetHashtableForDragEvent(sender, null);

            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.GiveFeedback(Session, dragAndDropArgs, e);
            }

        private void m_navTreeView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
            {
            Hashtable dragAndDropArgs = this.GetHashtableForDragEvent(sender, null);

            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.QueryContinueDrag(Session, dragAndDropArgs, e);
            }
        #region Drag & Drop object supported

        /// <summary>
        /// Gets or sets if the target events for drag&amp;drop are fired or not. No drag and drop events will go to the drop target if this is set to false. Default is true.
        /// </summary>
        public bool DragNDropTargetEventsEnabled
            {
            get
                {
                return m_dragNDropTargetEventsEnabled;
                }
            set
                {
                m_dragNDropTargetEventsEnabled = value;
                }
            }

        #endregion

        /// <summary>
        /// Event handler for the ECMenu that is applied to the tree view control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
        private void menuItem_Click(object sender, System.EventArgs e)
            {
            RepositoryConnection connection = SelectedNodeRepositoryConnection;

            AUICommandItem commandItem = null;
            ContextMenuItem item = sender as ContextMenuItem;
            if (null != item)
                {
                commandItem = item.CommandItem;
                }
            else
                {
                MenuItemEx menuItemEx = sender as MenuItemEx;

                if (null != menuItemEx)
                    {
                    commandItem = menuItemEx.CommandItem;
                    }
                else
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Sender is of invalid type"));
                    }
                }

            AUICommandExecutor commandExecutor = AUICommandExecutor.GetInstance();

            IExtendedParameters eParams = null;
            if (null != commandItem.CommandArgs)
                eParams = Bentley.Collections.ExtendedParameters.Create(commandItem.CommandArgs);

            if (null != eParams)
                {
                // assign/replace the "SelectionControlKey" data to this control
                if (eParams.ContainsKey("SelectionControlKey"))
                    eParams.Remove("SelectionControlKey");
                eParams.Add("SelectionControlKey", this);
                }

            // add all extendedparameters of this NavigationControl to the list of parameters passed onto the command
            // they will not overwrite any of the parameters passed in with the AUICommandItem itself, since we are testing for existance first
            if ((null != ExtendedParameters) && (0 < ExtendedParameters.Count))
                {
                if (null == eParams)
                    eParams = Bentley.Collections.ExtendedParameters.Create();
                // Control parameters never override the command's own arguments.
                foreach (KeyValuePair<string, object> item2 in ExtendedParameters)
                    if (!eParams.ContainsKey(item2.Key))
                        eParams.Add(item2);
                }

            commandExecutor.ExecuteCommand(connection, commandItem.CommandId, eParams);
            }

        /// <summary>
        /// Creates the menustrip based on the commads from the command manager 
        /// for the given NavNode
        /// </summary>
        /// <param name="navNode">NavNode to get commands for</param>
        /// <returns>MenuStrip</returns>
        private ContextMenuStrip CreateMenuStripByNode(Bentley.EC.Presentation.Navigation.NavNode navNode)
            {
            // get commands for node
            AUICommandManager commandManager = AUICommandManager.GetInstance();
            AUICommandItemList commands = null;

            // With one item selected, commands are looked up for that node. Otherwise they are
            // looked up for the control as a whole.
            if (1 == SelectedDisplayItemsCount)
                {
                if (!ExtendedParameters.ContainsKey("SelectionControlKey"))
                    ExtendedParameters.Add("SelectionControlKey", this);

                commands = commandManager.GetCommandItems(Session, navNode, ExtendedParameters);
                }
            else
                {
                commands = commandManager.GetCommandItems(Session, this, m_extendedParameters);
                }

            if (null == commands)
                {
                return null;
                }

            // create ecMenu
            return ECMenuHelper.CreateContextMenuStrip(commands, new System.EventHandler(menuItem_Click));
            }

        /// <summary>
        /// Gets the list of all ECPresentation.Navigation.NavNode for every node in the Tree where the .Checked-property is true. Does not work if ShowCheckBoxesInTree is not true.
        /// </summary>
        /// <returns>The list of all checked ECPresentation.Navigation.NavNode</returns>
        public IList<Bentley.EC.Presentation.Navigation.NavNode> GetAllCheckedNavNodes()
            {
            if (!m_navTreeView.CheckBoxes)
                return null;
            return getAllCheckedSubNavNodes(m_navTreeView.Nodes);
            }

        private IList<Bentley.EC.Presentation.Navigation.NavNode> getAllCheckedSubNavNodes(TreeNodeCollection nodes)
            {
            List<Bentley.EC.Presentation.Navigation.NavNode> navNodes = new List<Bentley.EC.Presentation.Navigation.NavNode>();
            foreach (TreeNode node in nodes)
                {
                // Nodes are cast without checking, so every checked node is expected to carry a
                // TreeNodeTag.
                if (node.Checked)
                    navNodes.Add(((TreeNodeTag)node.Tag).NavNode);
                navNodes.AddRange(getAllCheckedSubNavNodes(node.Nodes));
                }
            return navNodes;
            }

        /// <summary>
        /// This property determines if the tree nodes should be removed when a node is collapsed.
        /// If this property is set to true (default) a Refresh() request must also repopulate the tree to get the
        /// initial set of tree nodes back into the tree. When this is set to false the tree
        /// will keep its established reference to the tree nodes. This can be useful in situations where the
        /// repopulating fo the tree nodes is expensive but we need to keep the tree deeply expanded.
        /// Setting this property to false should always occur after a refresh once everything got intitialized.
        /// </summary>
        public bool RepopulateTreeNodes
            {
            get
                {
                return m_repopulateTreeNodes;
                }
            set
                {
                m_repopulateTreeNodes = value;
                }
            }

        /// <summary>
        /// Forcefully populate the immediate children tree nodes of this TreeNode.
        /// </summary>
        /// <param name="treeNode">Any TreeNode in the tree.</param>
        public void PopulateChildTreeNodes(TreeNode treeNode)
            {
            if (NodeNeedsUpdating(treeNode))
                {
                Cursor waitCursor = System.Windows.Forms.Cursor.Current;
                try
                    {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    RepositoryConnection connection = GetConnection(treeNode);

                    TreeNodeTag nodeTag = treeNode.Tag as TreeNodeTag;
                    if (null == nodeTag)
                        return;

                    NavNode node = GetNavNodeFromTreeNode(treeNode);

                    TreeNodeCollection parentNode;
    
                    // All pages are loaded at once here, so no paging placeholder is added. The
                    // container is disposed once populated.
                    PageableContainer<NavNode> children = m_navigationService.GetChildren(connection, node, m_pagesize, ExtendedParameters);

                    treeNode.Nodes.Clear();
                    parentNode = treeNode.Nodes;
                    PopulateTreeNodes(connection, parentNode, children.ElementsInAllPages.GetEnumerator());
                    children.Dispose();
                    }
                finally
                    {
                    // return to old cursor
                    System.Windows.Forms.Cursor.Current = waitCursor;
                    }
                }
            }

        /// <summary>
        /// Checks to see if populating tree nodes should occur.
        /// </summary>
        /// <param name="treeNode">The tree node to consider for updating.</param>
        /// <returns>True if the tree node children should be populated; otherwise, false.</returns>
        private bool NodeNeedsUpdating(TreeNode treeNode)
            {
            // With repopulation enabled, children are always reloaded. Otherwise they load only
            // when the sole child is the empty-text placeholder added for nodes with children,
            // meaning real children were never loaded.
            return (m_repopulateTreeNodes ||
                    treeNode.Nodes.Count == 1 && treeNode.Nodes[0].Text == String.Empty);
            }

        /// <summary>
        /// An event that client applications can use to be notified before the tree
        /// view selection changes.
        /// </summary>
        public event EventHandler<CancelEventArgs> SelectChanging
            {
            // Synchronized accessors serialize subscription changes on this instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
                {
                SelectChangingDelegate += value;
                }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
                {
                SelectChangingDelegate -= value;
                }
            }

        /// <summary>
        /// An event that client applications can use to be notified when the tree
        /// selection has changed.
        /// </summary>
        public event EventHandler<CancelEventArgs> SelectChanged
            {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
                {
                SelectChangedDelegate += value;
                }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
                {
                SelectChangedDelegate -= value;
                }
            }
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
            {
            // The Apps key attaches a menu for the selected node and marks the key handled only if
            // a menu was built.
            if (Keys.Apps == keyData)
                {
                if (null != this.SelectedNode)
                    {
                    ContextMenuStrip contextMenu = this.CreateMenuStripByNode(this.SelectedNode);
                    if (null != contextMenu)
                        {
                        m_navTreeView.SelectedNode.ContextMenuStrip = contextMenu;
                        return true;
                        }
                    }
                return false;
                }
            if(Keys.F5 == keyData)
            {
                   // F5 refreshes while keeping expanded nodes open.
                   this.Refresh (true);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
