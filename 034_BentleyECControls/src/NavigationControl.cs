using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using ResXResourceManager = System.Resources.ResourceManager;
using Point = System.Drawing.Point;

using Bentley.UI.Controls.WinForms;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Controls;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.Image;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A user control that represents a navigation in the repositories.
    /// </summary>
    public class NavigationControl : Bentley.UI.Vendor.Wpf.App.WpfHostUserControl, IEventHookHandler, IDelayedEventHookHandler, IAUISelectionControl
    {
        public const string NavigationControlId = "NavigationControlIdentificator";
        public const string DragAndDropArgsSenderKey = "Sender";
        public const string DragAndDropArgsNavigationControlKey = "NavigationControl";
        public const string DragAndDropArgsRepositoryConnectionKey = "RepositoryConnection";
        public const string DragAndDropArgsNavNodeAtPointKey = "NavNodeAtPointKey";
        /// <summary>
        /// The constant value of SB_HORZ flag.
        /// </summary>
        private const int SB_HORZ = 0;
        /// <summary>
        /// The constant value of SB_VERT flag.
        /// </summary>
        private const int SB_VERT = 1;
        /// <summary>
        /// The constant value of WM_HSCROLL message.
        /// </summary>
        private const int WM_HSCROLL = 0x0114;
        /// <summary>
        /// The constant value of SB_LEFT scroll request.
        /// </summary>
        private const int SB_LEFT = 6;

        private Dictionary<NavNode, TreeNode> m_treeNodes = new Dictionary<NavNode, TreeNode>();
        private Dictionary<string, PageableContainer<NavNode>> m_navNodes = new Dictionary<string, PageableContainer<NavNode>>();
        private bool m_fireEvent = true;
        private int m_pagesize = -1;
        private string[] m_applTypes = new string[] { RepositoryEvent.APPLICATION, SearchResultsEvent.APPLICATION };
        private ICollection<string> m_delayedApplTypes = new List<string> { MultiSelectedEvent.APPLICATION };
        private NavigationService m_navigationService = NavigationServiceFactory.GetService();
        /// <summary>
        /// Backs the <see cref="RepopulateTreeNodes"/> property.
        /// </summary>
        private bool m_repopulateTreeNodes = true;
        /// <summary>
        /// Backs the <see cref="DragNDropTargetEventsEnabled"/> property.
        /// </summary>
        private bool m_dragNDropTargetEventsEnabled = true;
        private bool m_allowDrag = true;
        private Dictionary<RepositoryConnection, List<NavNode>> m_searchNodes = new Dictionary<RepositoryConnection, List<NavNode>>();
        private ICollection<TreeNode> m_highlightedNodesCollection = new List<TreeNode>();
        private string m_id = Guid.NewGuid().ToString();
        private bool m_handleSearchNode = true;

        private INavigationTreeView m_navTreeView;

        /// <summary>
        /// The container for NavigationControl.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Creates ContextMenu.
        /// </summary>
        /// <param name="navNode"></param>
        private System.Windows.Forms.ContextMenuStrip CreateMenuStripByNode(NavNode navNode)
        {

            AUICommandManager commandManager = AUICommandManager.GetInstance();
            AUICommandItemList commandItems = null;

            // With one item selected the menu is built for that node, with this control added
            // under SelectionControlKey; otherwise for the whole selection.
            if (SelectedDisplayItemsCount == 1)
            {
                if (!ExtendedParameters.ContainsKey("SelectionControlKey"))
                {
                    ExtendedParameters.Add("SelectionControlKey", this);
                }
                commandItems = commandManager.GetCommandItems(Session, navNode, ExtendedParameters);
            }
            else
            {
                commandItems = commandManager.GetCommandItems(Session, this, m_extendedParameters);
            }

            if (commandItems == null)
                return null;

            return ECMenuHelper.CreateContextMenuStrip(commandItems,
                new EventHandler(menuItem_Click));
        }

        /// <summary>
        /// Creates a new NavigationControl.
        /// </summary>
        public NavigationControl()
            : this(-1, false)
        {
        }

        /// <summary>
        /// Creates a new NavigationControl.
        /// </summary>
        /// <param name="pagesize">Specifies the page size to be used when retrieving nodes from a navigation service.</param>
        public NavigationControl(int pagesize)
            : this(pagesize, false)
        {
        }

        /// <summary>
        /// Creates a new NavigationControl.
        /// </summary>
        /// <param name="pagesize">Specifies the page size to be used when retrieving nodes from a navigation service.</param>
        /// <param name="extendedParameters">Specifies the extended data that will be passed to the Navigation Provider.</param>
        public NavigationControl(int pagesize, IExtendedParameters extendedParameters)
            : this(pagesize, false, extendedParameters)
        {
        }

        /// <summary>
        /// Creates a new NavigationControl.
        /// </summary>
        /// <param name="pagesize">Specifies the page size to be used when retrieving nodes from a navigation service.</param>
        /// <param name="multiSelect">If true, the navigation control will allow multi select.</param>
        public NavigationControl(int pagesize, bool multiSelect)
            : this(pagesize, multiSelect, null)
        {
        }

        /// <summary>
        /// Creates a new NavigationControl.
        /// </summary>
        /// <param name="pagesize">Specifies the page size to be used when retrieving nodes from a navigation service.</param>
        /// <param name="multiSelect">If true, the navigation control will allow multi select.</param>
        /// <param name="extendedParameters"></param>
        public NavigationControl(int pagesize, bool multiSelect, Bentley.Collections.IExtendedParameters extendedParameters)
            : base()
        {
            m_pagesize = pagesize;
            m_multiSelect = multiSelect;
            if (null == extendedParameters)
                extendedParameters = Bentley.Collections.ExtendedParameters.Create();
            m_extendedParameters = extendedParameters;

            // The id marks search results aimed at this control; EventCallback ignores results
            // that carry another id.
            m_extendedParameters[NavigationControlId] = m_id;

            InitializeComponent();

            m_navTreeView.ImageList = ImageServiceImageList.GetCopyOfSmallImageList();

            // Hooks registered here are removed in Dispose; without that the hook manager would
            // keep calling a disposed control.
            EventHookManager.RegisterEventHook(this);
            EventHookManager.RegisterDelayedEventHook(this);

            // Selection stays visible without focus, so other views can show their synced
            // selection here.
            m_navTreeView.HideSelection = false;
            ShowToolTips = false;

            // Called in every constructor, so it must allow repeated calls.
            NavigatorExtensions.Register();
        }

        /// <summary>
        /// Gets the internal NavigationTreeView control that is the heart and soul behind the NavigationControl.
        /// </summary>
        internal INavigationTreeView NavigationTreeView
        {
            get
            {
                return m_navTreeView;
            }
        }

        ECSession m_session;

        /// <summary>
        /// Gets or sets the ECSession.
        /// </summary>
        public ECSession Session
        {
            get
            {
                if (m_session == null)
                {
                    m_session = SessionManager.CreateSession();
                }
                return m_session;
            }
            set
            {
                m_session = value;

                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the display label of this control. This string can be set with any desired value
        /// by the client application.
        /// </summary>
        public string DisplayLabel
        {
            get;
            set;
        }
        ///<summary>
        ///<para>Gets or sets whether child nodes should be cleared when a parent node is collapsed.</para>
        ///<para>Setting this to false will preserve the nodes in their last expanded state. </para>
        ///</summary>
        ///<remarks>This property has been renamed to <see cref="RepopulateTreeNodes"/></remarks>
        [Obsolete("Deprecated: Use RepopulateTreeNodes property instead.", false)]
        public bool ClearChildNodesOnCollapse
        {
            get { return RepopulateTreeNodes; }
            set { RepopulateTreeNodes = value; }
        }

        /// <summary>
        /// Gets the repository connection for the given tree node.
        /// </summary>
        /// <param name="treeNode">The tree node from which to get the repository connection.</param>
        /// <returns>The repository connection for the given treenode.</returns>
        public RepositoryConnection GetConnection(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return null;
            }

            TreeNodeTag tag = treeNode.Tag as TreeNodeTag;
            if (tag != null)
            {
                return tag.RepositoryConnection;
            }

            return null;
        }

        /// <summary>
        /// Gets the NavNode that is associated with the given tree node.
        /// </summary>
        /// <param name="treeNode">The tree node from which to get the NavNode.</param>
        /// <returns>The navnode for the given tree node.</returns>
        public NavNode GetNavNodeFromTreeNode(TreeNode treeNode)
        {
            if (treeNode == null || !(treeNode.Tag is TreeNodeTag))
            {
                return null;
            }

            return ((TreeNodeTag)treeNode.Tag).NavNode;
        }

        /// <summary>
        /// Gets or sets the event hub of the NavigationControl.
        /// </summary>
        public object EventHub
        {
            get
            {
                return this.m_eventHub;
            }
            set
            {
                this.m_eventHub = value;
            }
        }

        /// <summary>
        /// Gets the extended data that will be passed to the navigation service(s) when refreshing the hierarchy.
        /// </summary>
        public IExtendedParameters ExtendedParameters
        {
            get
            {
                if (null == this.m_extendedParameters)
                    this.m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                return m_extendedParameters;
            }
        }

        public bool AllowDrag
        {
            get { return m_allowDrag; }
            set { m_allowDrag = value; }
        }

        /// <summary>
        /// Gets or sets whether the node is activated on a double click. Set this to false (default) if you 
        /// don't want repositories to activate anything when the user double-clicks a node in the navigation control.
        /// </summary>
        public bool ActivateOnDoubleClick
        {
            get
            {
                return this.m_activateOnDoubleClick;
            }
            set
            {
                this.m_activateOnDoubleClick = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the control should show tool tips for nodes.
        /// </summary>
        public bool ShowToolTips
        {
            get { return m_navTreeView.ShowNodeToolTips; }
            set { m_navTreeView.ShowNodeToolTips = value; }
        }

        /// <summary>
        /// Gets or sets whether the last selected nodes should automatically be selected after the tree has been refreshed.
        /// </summary>
        public bool ReselectNodesAfterRefresh
        {
            get { return m_reselectNodesAfterRefresh; }
            set { m_reselectNodesAfterRefresh = value; }
        }

        /// <summary>
        /// Releases the resources used by the NavigationControl.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventHookManager.UnregisterEventHook(this);
                EventHookManager.UnregisterDelayedEventHook(this);

                if (null != components)
                {
                    components.Dispose();
                }

                foreach (PageableContainer<NavNode> value in m_navNodes.Values)
                {
                    value.Dispose();
                }
                m_navNodes.Clear();
                m_treeNodes.Clear();
                m_searchNodes.Clear();
                m_navTreeView.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Performs the InitializeComponent work.
        /// </summary>
        private void InitializeComponent()
        {
            ResXResourceManager resources = new ResXResourceManager(typeof(NavigationControl));
            if (AllowMultiSelect)
            {
                // Initiate tree view with multi select feature.
                m_navTreeView = new MultiSelectNavigationTreeView();
            }
            else
            {
                m_navTreeView = new NavigationTreeView();
            }
            this.SuspendLayout();
            // 
            // m_navTreeView
            // 
            m_navTreeView.AccessibleDescription = resources.GetString("m_navTreeView.AccessibleDescription");
            m_navTreeView.AccessibleName = resources.GetString("m_navTreeView.AccessibleName");
            m_navTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_navTreeView.Anchor")));
            m_navTreeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_navTreeView.BackgroundImage")));
            m_navTreeView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_navTreeView.Dock")));
            m_navTreeView.Enabled = ((bool)(resources.GetObject("m_navTreeView.Enabled")));
            m_navTreeView.Font = ControlDefaults.Font;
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
            m_navTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.navTree_AfterCollapse);
            m_navTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.navTree_BeforeExpand);
            m_navTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_navTreeView_MouseDown);
            // drag and drop events
            m_navTreeView.AllowDrop = true;
            m_navTreeView.ItemDrag += new ItemDragEventHandler(m_navTreeView_ItemDrag);
            m_navTreeView.DragEnter += new DragEventHandler(m_navTreeView_DragEnter);
            m_navTreeView.DragLeave += new EventHandler(m_navTreeView_DragLeave);
            m_navTreeView.DragOver += new DragEventHandler(m_navTreeView_DragOver);
            m_navTreeView.DragDrop += new DragEventHandler(m_navTreeView_DragDrop);
            m_navTreeView.QueryContinueDrag += new QueryContinueDragEventHandler(m_navTreeView_QueryContinueDrag);
            m_navTreeView.GiveFeedback += new GiveFeedbackEventHandler(m_navTreeView_GiveFeedback);
            m_navTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.m_navTreeView_AfterExpand);

            if (AllowMultiSelect)
            {
                m_navTreeView.MultiSelectChanged += new MultiSelectTreeViewEventHandler(navTree_AfterMultiSelect);
                m_navTreeView.MultiSelectChanging += new MultiSelectTreeViewEventHandler(m_navTreeView_MultiSelectChanging);
            }
            else
            {
                m_navTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.navTree_BeforeSelect);
                m_navTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.navTree_AfterSelect);
            }
            m_navTreeView.AfterCheck += new TreeViewEventHandler(m_navTreeView_AfterCheck);
            m_navTreeView.DoubleClick += new System.EventHandler(this.m_navTreeView_DoubleClick);
            // 
            // NavigationControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            base.Controls.Add((Control)m_navTreeView);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ControlDefaults.Font;
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = DragAndDropArgsNavigationControlKey;
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }

        #region Expand
        /// <summary>
        /// Ensures that the node is visible. Does NOT expand if not already expanded!!!!!!!!
        /// </summary>
        /// <param name="connection">The repository connection which contains the nav nodes.</param>
        /// <param name="navNode">The node that should be expanded to visible.</param>
        public void ExpandTo(RepositoryConnection connection, NavNode navNode)
        {
            FindTreeNode(connection, navNode, true, !m_scrollToNodeOnlyIfSelected);
        }

        /// <summary>
        /// Expands a node, and optionally forces its child nodes to be added.
        /// </summary>
        /// <param name="connection">The repository connection which contains the nav nodes.</param>
        /// <param name="navNode">The node to expand.</param>
        public void Expand(RepositoryConnection connection, NavNode navNode)
        {
            TreeNode expandNode = FindTreeNode(connection, navNode, true, !m_scrollToNodeOnlyIfSelected);
            ExpandOrDeleteTreeNode(expandNode, true);
        }
        #endregion

        #region Collapse
        /// <summary>
        /// Collapses the node.
        /// </summary>
        /// <param name="connection">The repository connection which contains the nav nodes.</param>
        /// <param name="navNode">The nav node.</param>
        public void Collapse(RepositoryConnection connection, NavNode navNode)
        {
            if (navNode == null)
            {
                throw new ArgumentNullException("navNode");
            }

            TreeNode collapseNode = FindTreeNode(connection, navNode, false, false);
            if (collapseNode != null)
            {
                collapseNode.Collapse();
            }
        }
        #endregion

        /// <summary>
        /// Updates the name and child nodes.
        /// </summary>
        /// <param name="connection">The repository connection which contains the nav nodes.</param>
        /// <param name="navNode">The node to update.</param>
        /// <param name="updateChildNodes">Specify if the child nodes should also be updated.</param>
        /// <param name="keepExpandedNodes">Specifies if the expanded nodes state should be kept when updating the child nodes.</param>
        public void UpdateNode(RepositoryConnection connection, NavNode navNode, bool updateChildNodes, bool keepExpandedNodes)
        {
            if (navNode == null)
            {
                throw new ArgumentNullException("navNode");
            }

            TreeNode treeNodeToUpdate = FindTreeNode(connection, navNode, false, false);
            if (treeNodeToUpdate == null)
            {
                return;
            }

            NavNode oldNavNode = navNode;
            TreeNodeTag tnTag = treeNodeToUpdate.Tag as TreeNodeTag;
            if (tnTag != null && tnTag.NavNode != null)
            {
                oldNavNode = tnTag.NavNode;
            }
            UpdateTreeNode(treeNodeToUpdate, connection, oldNavNode, navNode);

            if (updateChildNodes)
                UpdateChildNodes(treeNodeToUpdate, keepExpandedNodes);
        }

        /// <summary>
        /// Updates the name and child nodes.
        /// </summary>
        /// <param name="connection">The repository connection which contains the nav nodes.</param>
        /// <param name="navNode">The node to update.</param>
        /// <param name="updateChildNodes">Specify if the child nodes should also be updated.</param>
        /// <param name="keepExpandedNodes">Specifies if the expanded nodes state should be kept when updating the child nodes.</param>
        public void UpdateNode(RepositoryConnection connection, NavNode navNode, bool updateChildNodes, bool keepExpandedNodes, bool repopulateChildNodes)
        {
            m_navTreeView.BeginUpdate();
            if (repopulateChildNodes)
            {
                TreeNode treeNodeToUpdate = FindTreeNode(connection, navNode, false, false);
                if (treeNodeToUpdate != null)
                {
                    ClearReferencesToDecendentNodes(treeNodeToUpdate);
                    m_navTreeView.ClearChildNodes(treeNodeToUpdate);
                }
            }
            UpdateNode(connection, navNode, updateChildNodes, keepExpandedNodes);
            m_navTreeView.EndUpdate();
        }

        /// <summary>
        /// Replaces the node (treeNodeToReplace and childNodes) with new one (treeNodeToReplace)
        /// </summary>
        /// <param name="connection">The repository connection which contains the nav nodes.</param>
        /// <param name="nodeToReplace">The node to find and replace.</param>
        /// <param name="nodeToReplaceWith">The node with with we will replace with.</param>
        /// <param name="updateChildNodes">Specify if the child nodes should also be replaced.</param>
        /// <param name="keepExpandedNodes">Specifies if the expanded nodes state should be kept when replacing the child nodes.</param>
        public void ReplaceNode(RepositoryConnection connection, NavNode nodeToReplace, NavNode nodeToReplaceWith, bool updateChildNodes, bool keepExpandedNodes)
        {
            if (nodeToReplace == null)
            {
                throw new ArgumentNullException("nodeToReplace");
            }

            if (nodeToReplaceWith == null)
            {
                throw new ArgumentNullException("nodeToReplaceWith");
            }

            TreeNode treeNodeToUpdate = FindTreeNode(nodeToReplace);
            if (treeNodeToUpdate == null)
            {
                return;
            }
            UpdateTreeNode(treeNodeToUpdate, connection, nodeToReplace, nodeToReplaceWith);

            if (updateChildNodes)
                UpdateChildNodes(treeNodeToUpdate, keepExpandedNodes);
        }

        /// <summary>
        /// Updates TreeNode. This method will repopulate entire TreeNode with new values
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="connection"></param>
        /// <param name="navNode"></param>
        private void UpdateTreeNode(TreeNode treeNode, RepositoryConnection connection, NavNode originalNode, NavNode navNode)
        {
            if (treeNode == null)
            {
                throw new ArgumentNullException("treeNode");
            }
            if (navNode == null)
            {
                throw new ArgumentNullException("navNode");
            }

            // Check to see if the tree node is selected currently.
            bool backupSelectNode = false;
            MultiSelectTreeView selectTreeView = m_navTreeView as MultiSelectTreeView;
            if (selectTreeView != null && selectTreeView.SelectedNodes.Contains(treeNode))
            {
                // Backup the node's selected state, and remove it from the selection.
                selectTreeView.SelectedNodes.Remove(treeNode);
                backupSelectNode = true;
            }

            m_navTreeView.BeginUpdate();
            try
            {
                if (treeNode.Text != navNode.Label)
                {
                    treeNode.Text = navNode.Label;
                }
                // The image follows the node's current expanded state, not always the collapsed
                // one.
                int imageIndex = ImageServiceImageList.GetImageIndex(GetConnection(treeNode), treeNode.IsExpanded ? navNode.ExpandedImageID : navNode.CollapsedImageID);
                if (treeNode.ImageIndex != imageIndex)
                {
                    treeNode.ImageIndex = imageIndex;
                    treeNode.SelectedImageIndex = treeNode.ImageIndex;
                }
                SetDisplaySettingsFromNavNode(navNode, treeNode);
                treeNode.Tag = new TreeNodeTag(connection, navNode);
                if (navNode.HasChildren && treeNode.Nodes.Count == 0)
                {
                    // A blank child gives a node that has children an expand box.
                    treeNode.Nodes.Add("");
                }
                UpdateImageList();
                ApplyOverlayImage(treeNode.Tag as TreeNodeTag, treeNode, m_navTreeView.ImageList);

                // The indexer throws KeyNotFoundException if originalNode was never registered.
                if (m_treeNodes[originalNode] != null)
                {
                    m_treeNodes.Remove(originalNode);
                    m_treeNodes.Add(navNode, treeNode);
                }
                if (backupSelectNode)
                {
                    // We are using select flag to restore the node's selection.
                    selectTreeView.SelectedNodes.Add(treeNode);
                }

            }
            finally
            {
                m_navTreeView.EndUpdate();
            }
        }

        private void UpdateImageList() // TreeView seems to need this as it won't refresh images otherwise
        {
            if (m_suppressImageListUpdate)
                return;

            // The image list is copied again only when the image service reports a new change id.
            if (m_imageListChangeId == ImageServiceImageList.ImageListChangeId)
                return;

            m_imageListChangeId = ImageServiceImageList.ImageListChangeId;

            ImageList previousImageList = m_navTreeView.ImageList;
            m_navTreeView.ImageList = ImageServiceImageList.GetCopyOfSmallImageList();
            // The list is replaced before the old one is disposed, since the tree still uses it
            // until then.
            previousImageList.Dispose();
        }

        private void SetDisplaySettingsFromNavNode(NavNode navNode, TreeNode treeNode)
        {
            treeNode.BackColor = Color.Empty;
            treeNode.ForeColor = Color.Empty;

            Color foreColor = AUIFontColor.GetForegroundColor(navNode);
            if (Color.Empty != foreColor)
            {
                treeNode.ForeColor = foreColor;
            }
            Color backColor = AUIFontColor.GetBackgroundColor(navNode);
            if (Color.Empty != backColor)
            {
                treeNode.BackColor = backColor;
            }
            FontStyle fontStyle = AUIFontColor.GetFontStyle(navNode);
            if (treeNode.NodeFont != null)
            {
                if (fontStyle != NavigationControl.GetFontStyleFromFont(treeNode.NodeFont))
                {
                    // The new Font is built from the old one, which is disposed once replaced.
                    Font oldFont = treeNode.NodeFont;
                    treeNode.NodeFont = new Font(oldFont, fontStyle);
                    oldFont.Dispose();
                }
            }
            else
            {
                if (fontStyle != NavigationControl.GetFontStyleFromFont(m_navTreeView.Font))
                {
                    treeNode.NodeFont = new Font(m_navTreeView.Font, fontStyle);
                }
            }
        }

        private static FontStyle GetFontStyleFromFont(Font font)
        {
            FontStyle retVal = FontStyle.Regular;
            if (font.Bold)
            {
                retVal |= FontStyle.Bold;
            }
            if (font.Italic)
            {
                retVal |= FontStyle.Italic;
            }
            if (font.Underline)
            {
                retVal |= FontStyle.Underline;
            }
            if (font.Strikeout)
            {
                retVal |= FontStyle.Strikeout;
            }
            return retVal;
        }

        private static void ApplyOverlayImage(TreeNodeTag treeNodeTag, TreeNode treeNode, ImageList imageList)
        {
            int overlaySlot = ImageServiceImageList.GetOverlaySlot(treeNodeTag.RepositoryConnection, treeNodeTag.NavNode, imageList);
            // Slot 0 means no overlay, so nothing is set.
            if (overlaySlot > 0)
            {
                Bentley.UI.Controls.WinForms.NativeMethods.TreeView_SetOverlay(treeNode.TreeView.Handle, treeNode.Handle, overlaySlot);
            }
        }

        private void UpdateChildNodes(TreeNode treeNode, bool keepExpandedNodes)
        {
            TreeNodeCollection children;
            if (treeNode == null)
            {
                children = this.m_navTreeView.Nodes;
            }
            else if (treeNode.IsExpanded)
            {
                children = treeNode.Nodes;
            }
            else
            {
                return;
            }
            TreeNodeTag[] expandedNodes = new TreeNodeTag[0];

            if (keepExpandedNodes)
            {
                expandedNodes = GetExpandedNodes(children);
            }

            if (treeNode != null)
            {
                // Collapsing then expanding reloads children from the service; the saved expanded
                // nodes are then opened again by path.
                treeNode.Collapse();
                ExpandOrDeleteTreeNode(treeNode, true);
            }
            else
            {
                Refresh();
            }

            foreach (TreeNodeTag tag in expandedNodes)
            {
                TreeNode expandNode = FindTreeNode(tag.RepositoryConnection, tag.NavNode, true, false);
                ExpandOrDeleteTreeNode(expandNode, true);
            }
        }

        private TreeNodeTag[] GetExpandedNodes(TreeNodeCollection nodes)
        {
            ArrayList retVal = new ArrayList();
            foreach (TreeNode node in nodes)
            {
                if (node.IsExpanded)
                {
                    TreeNodeTag tag = node.Tag as TreeNodeTag;
                    if (tag != null)
                    {
                        retVal.Add(tag);
                        retVal.AddRange(GetExpandedNodes(node.Nodes));
                    }
                }
            }
            return (TreeNodeTag[])retVal.ToArray(typeof(TreeNodeTag));
        }

        /// <summary>
        /// Gets or sets the selected tree node tags. This will return an ienumerable collection
        /// of the currently selected tag nodes.
        /// </summary>
        private TreeNodeTag[] SelectedTreeNodeTags
        {
            get
            {
                List<TreeNodeTag> tags = new List<TreeNodeTag>();
                if (m_multiSelect)
                {
                    foreach (TreeNode node in m_navTreeView.SelectedNodes)
                    {
                        tags.Add(node.Tag as TreeNodeTag);
                    }
                }
                else if (m_navTreeView.SelectedNode != null)
                {
                    if (m_navTreeView.SelectedNode.Tag is TreeNodeTag)
                    {
                        tags.Add(m_navTreeView.SelectedNode.Tag as TreeNodeTag);
                    }
                }
                return tags.ToArray();
            }
            set
            {
                if (value == null)
                {
                    SelectNode(null, null);
                }
                else
                {
                    List<KeyValuePair<RepositoryConnection, AUIDisplayItem>> nodes = new List<KeyValuePair<RepositoryConnection, AUIDisplayItem>>();
                    foreach (TreeNodeTag tag in value)
                    {
                        nodes.Add(new KeyValuePair<RepositoryConnection, AUIDisplayItem>(tag.RepositoryConnection, tag.NavNode));
                    }

                    SelectNodes(nodes);
                }
            }
        }

        private EventSourceCollection m_eventSourceCollection;

        internal EventSourceCollection EventSourceCollection
        {
            get
            {
                if (m_eventSourceCollection == null)
                {
                    m_eventSourceCollection = new EventSourceCollection();
                }
                return m_eventSourceCollection;
            }
        }

        /// <summary>
        /// Gets or sets whether the control will show non container nodes or not.
        /// </summary>
        public bool ShowNonContainerNodes
        {
            get
            {
                return PresentationOptions.ShowNonContainerNodes(ExtendedParameters);
            }
            set
            {
                PresentationOptions.SetShowNonContainerNodes(ExtendedParameters, value);
            }
        }

        /// <summary>
        /// Returns the following collection of selected nodes
        /// A. For non multi-select treeview : AUI Node
        /// B. For a multi-select treeview : First selected AUI Node
        /// C. If no node selected: null. 
        /// </summary>
        public NavNode SelectedNode
        {
            get
            {
                if (m_navTreeView.SelectedNode == null)
                    return null;

                if (!(m_navTreeView.SelectedNode.Tag is TreeNodeTag))
                    return null;

                NavNode navNode = ((TreeNodeTag)m_navTreeView.SelectedNode.Tag).NavNode;
                return navNode;
            }
        }

        /// <summary>
        /// Returns The repository connection of selected nodes
        /// A. For non multi-select treeview : AUI Node
        /// B. For a multi-select treeview : First selected AUI Node
        /// C. If no node selected: null. 
        /// </summary>
        public RepositoryConnection SelectedNodeRepositoryConnection
        {
            get
            {
                if (m_navTreeView.SelectedNode == null)
                    return null;


                return GetConnection(m_navTreeView.SelectedNode);
            }
        }

        /// <summary>
        /// Selects the given node in the navigation control.
        /// </summary>
        /// <param name="connection">The connection which contains the node.</param>
        /// <param name="node">The node that should be selected.</param>
        public void SelectNode(RepositoryConnection connection, NavNode node)
        {
            SelectNodes(connection, new NavNode[] { node });
        }

        /// <summary>
        /// Selects the given nodes in the navigation control.
        /// </summary>
        /// <param name="connection">The connection that contains the nodes.</param>
        /// <param name="nodes">The nodes in which to select. If the connection is null OR 
        /// the node is null, the node will be unselected</param>
        public void SelectNodes(RepositoryConnection connection, IEnumerable<AUIDisplayItem> nodes)
        {
            List<KeyValuePair<RepositoryConnection, AUIDisplayItem>> selectedNodes = new List<KeyValuePair<RepositoryConnection, AUIDisplayItem>>();

            if (nodes != null)
            {
                foreach (AUIDisplayItem node in nodes)
                {
                    selectedNodes.Add(new KeyValuePair<RepositoryConnection, AUIDisplayItem>(connection, node));
                }
            }
            else
            {
                selectedNodes.Add(new KeyValuePair<RepositoryConnection, AUIDisplayItem>(connection, null));
            }

            SelectNodes(selectedNodes);
        }

        /// <summary>
        /// Selects the nodes according to the selection passed in.
        /// </summary>
        /// <param name="selection"></param>
        private void SelectNodes(IEnumerable<KeyValuePair<RepositoryConnection, AUIDisplayItem>> selection)
        {
            if (selection == null)
                m_navTreeView.UnSelectNode();
            else
            {
                TreeNode lastNode = null;
                List<TreeNodeTag> tagNodes = new List<TreeNodeTag>();
                foreach (KeyValuePair<RepositoryConnection, AUIDisplayItem> elem in selection)
                {
                    // A null connection with a null node clears the selection and stops there.
                    if (((null == elem.Key) && (null == elem.Value)))
                    {
                        m_navTreeView.UnSelectNode();
                        break;
                    }
                    else if (elem.Key != null && elem.Value != null)
                    {
                        lastNode = FindTreeNode(elem.Key, (NavNode)elem.Value, true, true);
                        if (null != lastNode)
                        {
                            if (AllowMultiSelect)
                            {
                                m_navTreeView.SelectedNodes.Add(lastNode);
                                tagNodes.Add((TreeNodeTag)lastNode.Tag);
                            }
                            else
                            {
                                m_navTreeView.SelectedNode = lastNode;
                                // Single select keeps only the first node found.
                                break;
                            }
                        }
                    }
                }

                // Remove it from selected nodes.
                if (AllowMultiSelect && tagNodes.Count == 0)
                    m_navTreeView.SelectedNodes.Clear();

                // Scroll the tree to the left edge.
                if (null != lastNode)
                {
                    // Scrolls the tree back to its left edge, since EnsureVisible may have moved
                    // it sideways.
                    User32.SendMessage(lastNode.TreeView.Handle, WM_HSCROLL, SB_LEFT, 0);
                }

                if (m_fireEvent)
                {
                    FireMultiSelectedEvent(tagNodes.ToArray());
                }
            }
        }

        public void UpdateTreeSelection(IAUISelectionControl selectionControl, bool updateSelection, bool updateSubSelection)
        {
            if (selectionControl == null)
            {
                return;
            }
            // A sub-selection provider never takes selection or highlight from another view.
            if (updateSelection && !IsSubSelectionProvider)
            {
                ClearHighlightedNodes();
                SelectEqualNodes(m_treeNodes.Values, selectionControl.SelectedDisplayItems, true);
            }
            if (updateSubSelection && !IsSubSelectionProvider)
            {
                HighlightEqualNodes(m_treeNodes.Values, selectionControl.SelectedDisplayItems, true);
            }
        }

        private void SelectEqualNodes(IEnumerable<TreeNode> candidateNodes, IEnumerable<AUIDisplayItem> selectedItems, bool clearCurrentSelection)
        {
            if (clearCurrentSelection)
            {
                if (AllowMultiSelect)
                {
                    m_navTreeView.SelectedNodes.Clear();
                }
                else
                {
                    m_navTreeView.SelectedNode = null;
                }
            }

            if (candidateNodes == null || selectedItems == null)
            {
                return;
            }

            IList<AUIDisplayItem> equivilentNodes = FindEquivalentItems(candidateNodes, selectedItems);
            if (equivilentNodes == null)
            {
                return;
            }

            TreeNode lastNode = null;
            foreach (AUIDisplayItem displayItem in equivilentNodes)
            {
                TreeNode newNode = FindTreeNode(displayItem as NavNode);
                if (newNode != null)
                {
                    lastNode = newNode;
                    if (AllowMultiSelect)
                    {
                        m_navTreeView.SelectedNodes.Add(newNode);
                    }
                    else
                    {
                        m_navTreeView.SelectedNode = newNode;
                    }
                }
            }
            if (lastNode != null)
            {
                User32.SendMessage(lastNode.TreeView.Handle, WM_HSCROLL, SB_LEFT, 0);
            }
        }

        private void HighlightEqualNodes(IEnumerable<TreeNode> candidateNodes, IEnumerable<AUIDisplayItem> selectedItems, bool clearCurrentHighlighted)
        {
            if (clearCurrentHighlighted)
            {
                ClearHighlightedNodes();
            }
            if (candidateNodes == null || selectedItems == null)
            {
                return;
            }
            try
            {
                m_navTreeView.BeginUpdate();
                IList<AUIDisplayItem> equivalentNodes = FindEquivalentItems(candidateNodes, selectedItems);
                if (equivalentNodes == null)
                {
                    return;
                }
                foreach (AUIDisplayItem displayItem in equivalentNodes)
                {
                    TreeNode newNode = FindTreeNode(displayItem as NavNode);
                    if (newNode != null)
                    {
                        m_highlightedNodesCollection.Add(newNode);
                        if (newNode.NodeFont != null)
                        {
                            newNode.NodeFont = new Font(newNode.NodeFont, FontStyle.Bold);
                        }
                        else
                        {
                            newNode.NodeFont = new Font(m_navTreeView.Font, FontStyle.Bold);
                        }
                    }
                }
            }
            finally
            {
                m_navTreeView.EndUpdate();
            }
        }

        private IList<AUIDisplayItem> FindEquivalentItems(IEnumerable<TreeNode> candidateNodes, IEnumerable<AUIDisplayItem> targetItems)
        {
            if (candidateNodes == null || targetItems == null)
            {
                return null;
            }
            // The connection of the first candidate is used for all of them; with no candidates
            // the result is null.
            RepositoryConnection connection = GetConnection(candidateNodes.FirstOrDefault());
            if (connection == null)
            {
                return null;
            }
            ICollection<AUIDisplayItem> displayItemCandidates = new List<AUIDisplayItem>();
            foreach (TreeNode candidate in candidateNodes)
            {
                NavNode node = GetNavNodeFromTreeNode(candidate);
                if (node != null)
                {
                    displayItemCandidates.Add(node);
                }
            }
            return FindEquivalentItems(connection, displayItemCandidates, targetItems);
        }

        public IList<AUIDisplayItem> FindEquivalentItems(RepositoryConnection connection, IEnumerable<AUIDisplayItem> candidateItems, IEnumerable<AUIDisplayItem> targetItems)
        {
            if (connection == null || candidateItems == null || targetItems == null)
            {
                return null;
            }
            // Create event and trigger it
            MapSelectedDisplayItemsEvent mapDisplayItemsEvent = new MapSelectedDisplayItemsEvent(Session, this, EventHub, connection, candidateItems, targetItems);
            mapDisplayItemsEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));

            // Convert map to list of items in the order selected by the candidate
            return mapDisplayItemsEvent.MappedItems.Values.ToList();
        }

        private void ClearHighlightedNodes()
        {
            try
            {
                m_navTreeView.BeginUpdate();
                foreach (TreeNode node in m_highlightedNodesCollection)
                {
                    if (node.NodeFont != null)
                    {
                        // Every highlighted node gets an explicit regular font, even if it had
                        // none before the highlight.
                        node.NodeFont = new Font(node.NodeFont, FontStyle.Regular);
                    }
                    else
                    {
                        node.NodeFont = new Font(m_navTreeView.Font, FontStyle.Regular);
                    }
                }
                m_highlightedNodesCollection.Clear();
            }
            finally
            {
                m_navTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// The current root <see cref="NavNode"/>.
        /// </summary>
        public NavNode RootNode
        {
            get { return m_rootNode; }
        }

        /// <summary>
        /// The root <see cref="NavNode"/>'s source <see cref="RepositoryConnection"/>.
        /// </summary>
        public RepositoryConnection RootNodeConnection
        {
            get { return m_rootNodeConnection; }
        }

        /// <summary>
        /// Sets the root node to connection node of the given connection. It uses NavigationService object to get the connection node.
        /// </summary>
        /// <param name="connection">The connection to set as root node. Can not be null.</param>
        public void SetRootNode(RepositoryConnection connection)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            NavNode node = m_navigationService.GetRepositoryConnectionNode(connection);

            SetRootNode(connection, node);
        }

        /// <summary>
        /// Sets the root node to the given node and sets the connection relating to this node.
        /// </summary>
        /// <param name="connection">The connection to which the node belongs. Can not be null.</param>
        /// <param name="node">The node to set as root. Can not be null.</param>
        public void SetRootNode(RepositoryConnection connection, NavNode node)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            if (node == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));
            }

            m_rootNode = node;
            m_rootNodeConnection = connection;
            m_rootNode.Connection = connection;
            Refresh();

            SelectNode(connection, node);
        }

        /// <summary>
        /// Sets the root node to the connection nodes and updates the tree.
        /// </summary>
        public void ClearRootNode()
        {
            m_rootNodeConnection = null;
            m_rootNode = null;
            Refresh();
        }

        /// <summary>
        /// Gets or sets whether the selection of the tree should be hidden when the control loses focus.
        /// </summary>
        public bool HideSelection
        {
            get { return m_navTreeView.HideSelection; }
            set { m_navTreeView.HideSelection = value; }
        }

        /// <summary>
        /// Gets or sets whether the navigation control allows multiple node selection.
        /// </summary>
        public bool AllowMultiSelect
        {
            get { return m_multiSelect; }
            set
            {
                // Multi select can be switched only on a multi-select tree view; the tree type is
                // fixed at construction.
                if (m_navTreeView is MultiSelectNavigationTreeView)
                {
                    m_multiSelect = value;

                    ((MultiSelectNavigationTreeView)m_navTreeView).AllowMultiSelect = value;
                }
                else
                {
                    if (value != m_multiSelect)
                        ThrowingPolicy.Apply(new ProgrammerException(LocalizedStrings.NavigationControl_AllowMultiSelectError_SingleSelect));
                }
            }
        }

        private IExtendedParameters m_extendedParameters;
        private NavNode m_rootNode;
        private RepositoryConnection m_rootNodeConnection;
        private object m_eventHub;
        private RepositoryConnection m_dragConnection;
        private bool m_activateOnDoubleClick;
        private bool m_multiSelect;
        private bool m_selectIsInProgress;
        private bool m_reselectNodesAfterRefresh;

        // The remaining fields are grouped by theme

        #region Settings
        private EventHandler<System.ComponentModel.CancelEventArgs> SelectChanging_d;
        private EventHandler<System.ComponentModel.CancelEventArgs> SelectChanged_d;
        #endregion

        #region SubSelection
        /// <summary>
        /// Gets or sets whether it is a sub selection provider.
        /// </summary>
        public bool IsSubSelectionProvider { get; set; }

        #endregion

        #region Selection

        /// <summary>
        /// Gets or sets whether the controls selection should automatically synchronized with the current selection.
        /// </summary>
        public bool SynchronizeSelection { get; set; }

        #endregion

        #region Refresh and Clear Calls

        bool m_suppressImageListUpdate = false;

        private string m_imageListChangeId;

        #endregion

        #region Advanced Features

        /// <summary>
        /// Gets or sets whether the NavigationControl should automatically handle search results or not. Setting this to true will remove the SearchResultsEvent.
        /// </summary>
        public bool HandleSearchNode
        {
            get { return m_handleSearchNode; }
            set { m_handleSearchNode = value; }
        }

        #endregion

        #region CheckBoxes

        /// <summary>
        /// Gets or sets whether nodes have check boxes.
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
        /// recurses through nodes to find out if any are checked
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private bool areAnySubNodesChecked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    return true;
                }
                if (areAnySubNodesChecked(node.Nodes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets whether any nodes in the tree are checked
        /// </summary>
        public bool AnyNodesChecked
        {
            get
            {
                if (!m_navTreeView.CheckBoxes)
                { return false; }
                return areAnySubNodesChecked(m_navTreeView.Nodes);
            }
        }

        #endregion

        #region BeginUpdate/EndUpdate Methods

        /// <summary>
        /// Refreshes the navigation control, first clears all the nodes in the control.
        /// </summary>
        public override void Refresh()
        {
            // With refresh calls suppressed the whole rebuild is skipped, including the clearing
            // of the node caches.
            if (m_suppressRefreshCalls)
                return;

            m_navTreeView.UnSelectNode();

            // Pagers are disposed before the maps are cleared, since the rebuild drops every tree
            // node they feed.
            foreach (PageableContainer<NavNode> value in m_navNodes.Values)
            {
                value.Dispose();
            }
            m_navNodes.Clear();
            m_treeNodes.Clear();
            m_navTreeView.Nodes.Clear();
            using (PageableContainer<NavNode> rootNodes = GetRootNodes())
            {
                // Reset search node positions each time require a refresh of the navigation tree. 
                m_searchNodes.Clear();
                // m_searchNodes is cleared first because creating the tree nodes adds each
                // SearchNavNode back in display order.
                PopulateTreeNodes(rootNodes.Connection, m_navTreeView.Nodes, rootNodes.ElementsInAllPages.GetEnumerator());
            }
            base.Refresh();
        }

        #endregion

        #region Suppress Refresh Calls

        private bool m_suppressRefreshCalls;
        /// <summary>
        /// Gets or sets whether the Refresh method calls are suppressed. This should be used when very simple
        /// modifications are being done and a refresh call is NOT expected to have a performance effect. Turn
        /// this back to false when the effects of the call require a new refresh. NOTE: Refresh calls can be 
        /// very costly.
        /// </summary>
        public bool SuppressRefreshCalls
        {
            get { return m_suppressRefreshCalls; }
            set { m_suppressRefreshCalls = value; }
        }

        #endregion

        #region Suppress Event Calls

        /// <summary>
        /// Gets or sets whether the events fired by the navigation control will be suppressed. Turn this to false
        /// when events are supposed to be fired.
        /// </summary>
        public bool SuppressEventsFire
        {
            get { return !m_fireEvent; }
            set { m_fireEvent = !value; }
        }

        #endregion

        #region Hide Root Node

        /// <summary>
        /// Gets or sets whether the root nodes are hidden or not. If false root nodes are displayed.
        /// If true, repository connections are skipped and chidren of repository connections are displayed in the
        /// navigation control.
        /// </summary>
        public bool HideRootNodes
        {
            get { return m_hideRootNodes; }
            set
            {
                if (m_hideRootNodes != value)
                {
                    m_hideRootNodes = value;

                    Refresh();
                }
            }
        }

        /// <summary>
        /// Back up field for the HideRootNode property.
        /// </summary>
        private bool m_hideRootNodes = false;

        /// <summary>
        /// Back up field for the ScrollToNodeOnlyIfSelected property.
        /// </summary>
        private bool m_scrollToNodeOnlyIfSelected = false;
        /// <summary>
        /// back up field for last used repository connection. If null it will show nothing!
        /// </summary>
        private RepositoryConnection m_lastUsedConnection;

        #endregion

        #region Highlight Selected Nodes COLOR

        public Color TreeNodeHighlightBackColor
        {
            get
            {
                if (m_navTreeView is Bentley.UI.Controls.WinForms.MultiSelectTreeView)
                {
                    Bentley.UI.Controls.WinForms.MultiSelectTreeView multiselectTreeView = m_navTreeView as Bentley.UI.Controls.WinForms.MultiSelectTreeView;
                    return multiselectTreeView.TreeNodeHighlightBackColor;
                }
                return System.Drawing.Color.Empty;
            }
            set
            {
                if (m_navTreeView is Bentley.UI.Controls.WinForms.MultiSelectTreeView)
                {
                    Bentley.UI.Controls.WinForms.MultiSelectTreeView multiselectTreeView = m_navTreeView as Bentley.UI.Controls.WinForms.MultiSelectTreeView;
                    if (value != multiselectTreeView.TreeNodeHighlightBackColor)
                        multiselectTreeView.TreeNodeHighlightBackColor = value;
                }
            }
        }

        public Color TreeNodeHighlightForeColor
        {
            get
            {
                if (m_navTreeView is Bentley.UI.Controls.WinForms.MultiSelectTreeView)
                {
                    Bentley.UI.Controls.WinForms.MultiSelectTreeView multiselectTreeView = m_navTreeView as Bentley.UI.Controls.WinForms.MultiSelectTreeView;
                    return multiselectTreeView.TreeNodeHighlightForeColor;
                }
                return System.Drawing.Color.Empty;
            }
            set
            {
                if (m_navTreeView is Bentley.UI.Controls.WinForms.MultiSelectTreeView)
                {
                    Bentley.UI.Controls.WinForms.MultiSelectTreeView multiselectTreeView = m_navTreeView as Bentley.UI.Controls.WinForms.MultiSelectTreeView;
                    if (value != multiselectTreeView.TreeNodeHighlightForeColor)
                        multiselectTreeView.TreeNodeHighlightForeColor = value;
                }
            }
        }

        #endregion

        #region Control Behavior Properties

        public bool AllowKeyboardNodeSelection
        {
            get
            {
                Bentley.UI.Controls.WinForms.MultiSelectTreeView multiselectTreeView = m_navTreeView as Bentley.UI.Controls.WinForms.MultiSelectTreeView;
                return (multiselectTreeView != null && multiselectTreeView.AllowKeyboardNodeSelection);
            }
            set
            {
                Bentley.UI.Controls.WinForms.MultiSelectTreeView multiselectTreeView = m_navTreeView as Bentley.UI.Controls.WinForms.MultiSelectTreeView;
                if (multiselectTreeView != null)
                {
                    multiselectTreeView.AllowKeyboardNodeSelection = value;
                }
            }
        }

        /// <summary>
        /// If true, ensureVisible method won't take effect unless the node is selected
        /// </summary>
        public bool ScrollToNodeOnlyIfSelected
        {
            get { return m_scrollToNodeOnlyIfSelected; }
            set { m_scrollToNodeOnlyIfSelected = value; }
        }
        #endregion

        #region Populate methods

        private PageableContainer<NavNode> GetRootNodes()
        {
            List<NavNode> containerNodes;
            if (RootNode == null)
            {
                using (PageableContainer<NavNode> containerResults = m_navigationService.GetRootNodes(Session, m_pagesize, ExtendedParameters))
                {
                    containerNodes = new List<NavNode>();
                    containerNodes.AddRange(containerResults.ElementsInAllPages);
                }
            }
            else
            {
                containerNodes = new List<NavNode>(1);
                containerNodes.Add(RootNode);
            }

            if (HideRootNodes)
            {
                // If we are hiding root nodes, then we want to display the children of the root nodes.
                List<NavNode> values = new List<NavNode>();
                foreach (NavNode node in containerNodes)
                {
                    RepositoryConnection repositoryConnection = node.Connection;
                    if (repositoryConnection == null)
                    {
                        throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));
                    }
                    // With root nodes hidden, each root's children and its search nodes are shown
                    // at the top level.
                    using (PageableContainer<NavNode> children = m_navigationService.GetChildren(repositoryConnection, node, m_pagesize, ExtendedParameters))
                    {
                        foreach (NavNode n in children.ElementsInAllPages)
                        {
                            //Obtain the repository connection from which the node is being updated. 
                            n.Connection = repositoryConnection;
                            values.Add(n);
                        }
                    }
                    // Search node also needs to display even there is no root node.
                    List<NavNode> searchNodes = null;
                    if (m_searchNodes.TryGetValue(repositoryConnection, out searchNodes))
                    {
                        List<SearchNavNode> searchNavNodes = new List<SearchNavNode>();
                        foreach (NavNode desc in searchNodes)
                        {
                            searchNavNodes.Add(desc as SearchNavNode);
                        }
                        SearchNavNodesPreAddEvent searchPreAddEvent = new SearchNavNodesPreAddEvent(repositoryConnection, searchNavNodes, ExtendedParameters);
                        searchPreAddEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                        // The stored search list is rebuilt from the event's result, so handlers
                        // of the pre-add event can reorder or drop search nodes.
                        searchNodes.Clear();
                        foreach (SearchNavNode value in searchPreAddEvent.SearchNodes)
                        {
                            value.Connection = repositoryConnection;
                            values.Add(value);
                            searchNodes.Add(value);
                        }
                    }
                }
                containerNodes = values;
            }
            // Already fetched nodes are wrapped in a new container so that Refresh can dispose it
            // as it does any pager.
            return new PageableContainer<NavNode>(Session, containerNodes.Count, m_pagesize, new ForwardCursorDataSupplier<NavNode>(containerNodes));
        }
        #endregion

        #region TreeNode/NavNode Methods

        /// <summary>
        /// Gets the NavNode at the given location.
        /// </summary>
        /// <param name="location">The point in which to check.</param>
        /// <returns>The NavNode if one can be found at the given location, otherwise null.</returns>
        public NavNode GetNodeAt(Point location)
        {
            TreeNode node = m_navTreeView.GetNodeAt(location);

            if (node != null && node.Tag is TreeNodeTag)
            {
                return ((TreeNodeTag)node.Tag).NavNode;
            }
            return null;
        }

        /// <summary>
        /// Refreshes the tree and optionally updates all the nodes in the tree.
        /// </summary>
        /// <param name="keepExpandedNodes">If true, expanded nodes are maintained, otherwise
        /// all nodes are collapsed.</param>
        public void Refresh(bool keepExpandedNodes)
        {
            if (keepExpandedNodes)
            {
                try
                {
                    // Image list swaps are held back until the end, so the rebuild does not swap
                    // lists many times; finally restores the flag and applies one update.
                    m_suppressImageListUpdate = true;

                    // Keep selected nodes and make them selected after refresh
                    TreeNodeTag[] selectedNodes = null;
                    if (ReselectNodesAfterRefresh)
                    {
                        selectedNodes = SelectedTreeNodeTags; //get selected nodes
                    }

                    m_navTreeView.BeginUpdate();
                    UpdateChildNodes(null, true);

                    // Keep selected nodes and make them selected after refresh
                    if (ReselectNodesAfterRefresh)
                    {
                        // The old tags are selected again by matching connection and node path,
                        // since the tree nodes themselves were all rebuilt.
                        SelectedTreeNodeTags = selectedNodes; //set selected nodes
                    }

                    m_navTreeView.EndUpdate();
                    base.Refresh();
                }
                finally
                {
                    m_suppressImageListUpdate = false;
                    UpdateImageList();
                }
            }
            else
                Refresh();
        }

        /// <summary>
        /// Compares two nodes by their keys.
        /// </summary>
        /// <param name="connection">Repository connection which contains the nav nodes.</param>
        /// <param name="first">The first nav node.</param>
        /// <param name="second">The second nav node.</param>
        /// <returns>True if the keys of both nodes are equal.</returns>
        private bool CompareNodes(RepositoryConnection connection, NavNode first, NavNode second)
        {
            return GetNodeKey(connection, first) == GetNodeKey(connection, second);
        }

        /// <summary>
        /// Gets the Key of the node and all its parent nodes.
        /// </summary>
        /// <param name="connection">Repository connection which contains the nav node.</param>
        /// <param name="navNode">The nav node.</param>
        /// <returns>The Key of the node and its parent nodes.</returns>
        private string GetNodeKey(RepositoryConnection connection, NavNode navNode)
        {
            // The key joins the parent's identity to the node's, so the same instance under two
            // parents gives two keys.
            return GetNodeKey(m_navigationService.GetParent(connection, navNode, ExtendedParameters), navNode);
        }

        /// <summary>
        /// Gets the Key of the node and all its parent nodes.
        /// </summary>
        /// <param name="parentNode">The parent NavNode.</param>
        /// <param name="node">The NavNode for which to get a key for.</param>
        /// <returns>The key for the node and its parent nodes.</returns>
        private string GetNodeKey(NavNode parentNode, NavNode node)
        {
            string key = string.Empty;
            if (parentNode != null)
            {
                // Parts are joined with no separator; for example type "EC", class "A", id "1"
                // gives "ECA1".
                key += parentNode.Key.TypeSystem + parentNode.Key.ClassName + parentNode.Key.InstanceId;
            }
            key += node.Key.TypeSystem + node.Key.ClassName + node.Key.InstanceId;
            return key;
        }

        /// <summary>
        /// Gets the NavNode paths from the top to the bottom of the navigation tree for the given <see cref="NavNode"/>.
        /// </summary>
        /// <param name="connection">Repository connection which contains the nav node.</param>
        /// <param name="node">The node for which to gather all nav nodes in its path.</param>
        /// <returns>An ordered list of NavNodes that are parent nodes of the given node.</returns>
        private NavNode[] GetNodePath(RepositoryConnection connection, NavNode node)
        {
            Stack nodePathStack = new Stack();
            NavNode path = node;
            nodePathStack.Push(node);
            do
            {
                // A search node is a root of this tree (InsertNode puts it beside the repository
                // nodes), so its path ends there.
                path = path is SearchNavNode ? null : m_navigationService.GetParent(connection, path, ExtendedParameters);
                if (path != null)
                {
                    nodePathStack.Push(path);
                }
            } while (path != null);

            // Stack.CopyTo copies from the top down, so the array runs from the root to the given
            // node.
            NavNode[] retVal = new NavNode[nodePathStack.Count];
            nodePathStack.CopyTo(retVal, 0);

            return retVal;
        }

        /// <summary>
        /// Finds the TreeNode associated with the given NavNode.
        /// </summary>
        /// <param name="connection">Repository connection which contains the nav node.</param>
        /// <param name="navNode">The nav node.</param>
        /// <param name="expandNodes">If true, then all NavNodes are expanded to their child nodes if they exist.</param>
        /// <param name="makeVisible">If true, the last node found will be brought into visibility in the tree</param>
        /// <returns>The TreeNode that was found.</returns>
        private TreeNode FindTreeNode(RepositoryConnection connection, NavNode navNode, bool expandNodes, bool makeVisible)
        {
            NavNode[] navNodePaths = null;
            if (navNode != null)
            {
                navNodePaths = GetNodePath(connection, navNode);
            }
            if (navNodePaths == null)
            {
                return null;
            }
            TreeNodeCollection children = m_navTreeView.Nodes;
            int index = -1;
            foreach (NavNode path in navNodePaths)
            {
                index++;
                foreach (TreeNode node in children)
                {
                    TreeNodeTag tag = node.Tag as TreeNodeTag;
                    if (tag != null)
                    {
                        NavNode pathNode = tag.NavNode;
                        if (pathNode != null)
                        {
                            // Each path level is matched by key and connection, and the search
                            // goes one level down when it matches, expanding it first if asked.
                            if (CompareNodes(connection, pathNode, path)
                                && tag.RepositoryConnection == connection)
                            {
                                // Only the last entry of the path is the node looked for; earlier
                                // entries are its ancestors.
                                if (index < navNodePaths.Length - 1)
                                {
                                    // If the node is not the top node of the found node, than it must be expanded
                                    // to keep looking down the path of nav nodes.
                                    if (expandNodes)
                                    {
                                        ExpandOrDeleteTreeNode(node, true);
                                    }
                                    children = node.Nodes;
                                    break;
                                }
                                else
                                {
                                    if (makeVisible)
                                    {
                                        node.EnsureVisible();
                                    }
                                    return node;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the TreeNode associated with the given NavNode.
        /// Returns null if the node parameter is null. 
        /// </summary>
        /// <param name="navNode">The nav node.</param>
        /// <returns>The TreeNode that was found.</returns>
        private TreeNode FindTreeNode(NavNode node)
        {
            if(node == null ){
                return null;
            }
            TreeNode treeNode = null;
            // A node is found here only if its TreeNode was created and not yet cleared; nodes
            // never loaded into the tree give null.
            m_treeNodes.TryGetValue(node, out treeNode);
            return treeNode;
        }

        /// <summary>
        /// Removes the given tree node and its descendents from the selection and from the node lookup.
        /// </summary>
        /// <param name="treeNode"></param>
        /// <returns>True if the selection was changed, false otherwise.</returns>
        private bool ClearBackReferenceOfTreeNodeAndDecendents(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return false;
            }
            bool selectionCleared = false;
            // Children are cleared before the node itself, and a change of selection anywhere
            // below is reported up.
            foreach (TreeNode node in treeNode.Nodes)
            {
                selectionCleared |= ClearBackReferenceOfTreeNodeAndDecendents(node);
            }

            if (m_multiSelect)
            {
                if (m_navTreeView.SelectedNodes.Contains(treeNode))
                {
                    selectionCleared = true;
                    m_navTreeView.SelectedNodes.Remove(treeNode);
                }
            }
            else if (treeNode == m_navTreeView.SelectedNode)
            {
                selectionCleared = true;
                m_navTreeView.SelectNode(null, false, false);
            }

            NavNode navNode = GetNavNodeFromTreeNode(treeNode);
            if (navNode != null)
            {
                m_treeNodes.Remove(navNode);
            }
            return selectionCleared;
        }

        /// <summary>
        /// Populates the tree nodes that were given by the enumerator.
        /// </summary>
        /// <param name="connection">A connection associated with the forNode.</param>
        /// <param name="collection">The collection of the tree nodes.</param>
        /// <param name="enumerator">The enumerator that enumerates the NavNodes that are reponsible for populating the TreeNodes.</param>
        private void PopulateTreeNodes(RepositoryConnection connection, TreeNodeCollection collection, IEnumerator enumerator)
        {
            m_navTreeView.BeginUpdate();
            while (enumerator.MoveNext())
            {
                NavNode navNode = enumerator.Current as NavNode;
                TreeNode node = CreateTreeNodeFromNavNode(connection, navNode, this.HandleSearchNode);
                collection.Add(node);
            }

            UpdateImageList();
            m_navTreeView.EndUpdate();
        }

        /// <summary>
        /// Gets the index of the node in the collection of nodes for the associated <see cref="RepositoryConnection"/>.
        /// </summary>
        /// <param name="repositoryConnection">The <see cref="RepositoryConnection"/> to find the index for the node.
        /// The <see cref="RepositoryConnection"/> may not be null.</param>
        /// <param name="searchNode">The node to find the index for in the <see cref="RepositoryConnection"/>.
        /// The node may not be null.</param>
        /// <returns>The index of the node in the collection. If the node is not found or is not part of the given
        /// <see cref="RepositoryConnection"/>, then it returns -1.</returns>
        private int GetIndexOfSearchNode(RepositoryConnection repositoryConnection, SearchNavNode searchNode)
        {
            if (repositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            }
            if (searchNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("searchNode"));
            }

            List<NavNode> value = null;
            if (!m_searchNodes.TryGetValue(repositoryConnection, out value))
            {
                return -1;
            }

            return value.IndexOf(searchNode);
        }

        /// <summary>
        /// Gets the SearchNode associated with the given <see cref="RepositoryConnection"/>.
        /// </summary>
        /// <param name="repositoryConnection">The <see cref="RepositoryConnection"/> to find the search nodes
        /// for. May not be null.</param>
        /// <returns></returns>
        public ICollection<NavNode> GetSearchNodesForConnection(RepositoryConnection repositoryConnection)
        {
            if (repositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            }
            List<NavNode> retVal = null;
            m_searchNodes.TryGetValue(repositoryConnection, out retVal);
            return retVal;
        }

        /// <summary>
        /// Adds search nodes to the given <see cref="RepositoryConnection"/>.
        /// </summary>
        /// <param name="repositoryConnection">The <see cref="RepositoryConnection"/>
        /// to add the search nodes to. May not be null.</param>
        /// <param name="searchNodes">The list of Search nodes to add to the repository.
        /// May not be null.</param>
        /// <param name="deleteExistingSearchNodesForConnection">Tells the method whether to clear the current 
        /// collection of search nodes before adding the in the given search nodes parameter.</param>
        /// <param name="refresh">Refreshes the tree after the method is done if true. Setting this to 
        /// true also does the work of updating the current tree.</param>
        public void AddSearchNodesForConnection(RepositoryConnection repositoryConnection, ICollection<NavNode> searchNodes, bool deleteExistingSearchNodesForConnection, bool refresh, bool keepExpandedNodesOnRefresh)
        {
            if (repositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            }
            if (searchNodes == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("searchNodes"));
            }
            List<NavNode> currentConnectionSearchNodes = null;

            if (!m_searchNodes.TryGetValue(repositoryConnection, out currentConnectionSearchNodes))
            {
                currentConnectionSearchNodes = new List<NavNode>();
                m_searchNodes[repositoryConnection] = currentConnectionSearchNodes;
            }
            else if (deleteExistingSearchNodesForConnection)
            {
                currentConnectionSearchNodes.Clear();
            }
            currentConnectionSearchNodes.AddRange(searchNodes);

            if (refresh)
            {
                Refresh(keepExpandedNodesOnRefresh);
            }
        }

        /// <summary>
        /// Removes search nodes from the given connection.
        /// </summary>
        /// <param name="repositoryConnection">The connection to remove search nodes for. May not be null.</param>
        /// <param name="refresh">Refreshes the tree after the method is done if true. Setting this to 
        /// true also does the work of updating the current tree.</param>
        /// <returns>True if search nodes were removed, false otherwise.</returns>
        public bool RemoveSearchNodesForConnection(RepositoryConnection repositoryConnection, bool refresh, bool keepExpandedNodesOnRefresh)
        {
            if (repositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            }

            if (m_searchNodes.ContainsKey(repositoryConnection))
            {
                m_searchNodes.Remove(repositoryConnection);

                if (refresh)
                {
                    Refresh(keepExpandedNodesOnRefresh);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes the repository connection associated with the current search nodes. 
        /// This does not apply to the current <see cref="NavNode"/>.
        /// </summary>
        /// <param name="oldRepositoryConnection">The <see cref="RepositoryConnection"/> to which the current
        /// set of search nodes belongs to.</param>
        /// <param name="newRepositoryConnection">The new <see cref="RepositoryConnection"/> with which to 
        /// associate the current list of search nodes.</param>
        /// <returns>Returns true if the repository connection was changed for the current search nodes.</returns>
        public bool ResetConnectionForSearchNodes(RepositoryConnection oldRepositoryConnection, RepositoryConnection newRepositoryConnection)
        {
            if (oldRepositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("oldRepositoryConnection"));
            }
            if (newRepositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newRepositoryConnection"));
            }
            if (oldRepositoryConnection == newRepositoryConnection)
            {
                return false;
            }
            List<NavNode> currentCollectionOfSearchNodes = null;
            if (m_searchNodes.TryGetValue(oldRepositoryConnection, out currentCollectionOfSearchNodes))
            {
                m_searchNodes.Remove(oldRepositoryConnection);
                m_searchNodes[newRepositoryConnection] = currentCollectionOfSearchNodes;

                foreach (NavNode navNode in currentCollectionOfSearchNodes)
                {
                    navNode.Connection = newRepositoryConnection;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the given nav node from the tree if it exists.
        /// </summary>
        /// <param name="navNode">The nav node to remove.</param>
        public void Remove(NavNode node)
        {
            if (node == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));
            }

            TreeNode treeNode = FindTreeNode(node);
            if (treeNode != null)
            {
                RemoveSearchNode(node);
                if (ClearBackReferenceOfTreeNodeAndDecendents(treeNode))
                {
                    FireMultiSelectedEvent(this.SelectedTreeNodeTags);
                }
                ExpandOrDeleteTreeNode(treeNode, false);
            }
        }

        /// <summary>
        /// Gets the first NavNode in the tree in terms of the order in which it is displayed
        /// in the tree.
        /// </summary>
        /// <returns>Returns null if no node exists in the tree.</returns>
        public NavNode GetFirstNode()
        {
            TreeNode tn = null;
            if ((m_navTreeView.Nodes == null) || (m_navTreeView.Nodes.Count <= 0))
            {
                tn = null;
            }
            else
            {
                tn = m_navTreeView.GetNextNode(null);
            }

            if (tn != null)
            {
                return GetNavNodeFromTreeNode(tn);
            }
            return null;
        }

        /// <summary>
        /// Gets the next NavNode in the tree in terms of the order in which it is displayed in the tree.
        /// </summary>
        /// <param name="navNode">The nav node.</param>
        /// <returns>The next NavNode, or null if non found.</returns>
        public NavNode GetNextNode(NavNode node)
        {
            if (node == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));
            }

            TreeNode treeNode = FindTreeNode(node);
            if (treeNode != null)
            {
                TreeNode nextTreeNode = m_navTreeView.GetNextNode(treeNode);
                return GetNavNodeFromTreeNode(nextTreeNode);
            }
            return null;
        }

        /// <summary>
        /// Gets the previous NavNode in the tree in terms of the order in which it is displayed in the tree.
        /// </summary>
        /// <param name="navNode">The nav node.</param>
        /// <returns>The next NavNode, or null if non found.</returns>
        public NavNode GetPreviousNode(NavNode node)
        {
            if (node == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));
            }

            TreeNode treeNode = FindTreeNode(node);
            if (treeNode != null)
            {
                TreeNode prevTreeNode = m_navTreeView.GetPreviousNode(treeNode);
                return GetNavNodeFromTreeNode(prevTreeNode);
            }
            return null;
        }

        /// <summary>
        /// Gets the first child NavNode for the given NavNode.
        /// </summary>
        /// <param name="node">The NavNode for which to get the first child.</param>
        /// <returns>The first NavNode child, otherwise null if one cannot be found.</returns>
        public NavNode GetFirstChildNode(NavNode node)
        {
            if (node == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));
            }

            TreeNode treeNode = FindTreeNode(node);
            if (treeNode != null)
            {
                TreeNode childTreeNode = treeNode.FirstNode;
                return GetNavNodeFromTreeNode(childTreeNode);
            }
            return null;
        }

        /// <summary>
        /// Gets the parent NavNode for the given NavNode.
        /// </summary>
        /// <param name="navNode">The NavNode for which to get the parent NavNode.</param>
        /// <returns>The NavNode that was found, otherwise null.</returns>
        public NavNode GetParentNode(NavNode node)
        {
            if (node == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));
            }

            TreeNode treeNode = FindTreeNode(node);
            if (treeNode != null)
            {
                TreeNode parentTreeNode = treeNode.Parent;
                return GetNavNodeFromTreeNode(parentTreeNode);
            }
            return null;
        }
        #endregion

        #region TreeNodeExpand/Delete Helper Methods

        /// <summary>
        /// Gets the current scroll position for the tree view.
        /// </summary>
        /// <returns>The point where the current scroll position is.</returns>
        private Point GetTreeViewScrollPosition()
        {
            Control treeView = m_navTreeView as Control;
            return new Point(NativeMethods.GetScrollPos(treeView.Handle, SB_HORZ), NativeMethods.GetScrollPos(treeView.Handle, SB_VERT));
        }

        /// <summary>
        /// Sets the scroll position for the tree view. Please call a view refresh soon after setting the scroll position.
        /// This will just perform calculations and not bring it into view.
        /// </summary>
        /// <param name="scrollPosition">The new scroll position to set for the tree view.</param>
        private void SetTreeViewScrollPosition(Point scrollPosition)
        {
            Control treeView = m_navTreeView as Control;
            NativeMethods.SetScrollPos(treeView.Handle, SB_HORZ, scrollPosition.X, true);
            NativeMethods.SetScrollPos(treeView.Handle, SB_VERT, scrollPosition.Y, true);
        }

        /// <summary>
        /// The constant value of WM_SETREDRAW flag.
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// If expanding, performs an expand or refresh to the treenodes. (This is done via the ExpandTo method and
        /// sometimes, the Expand method.) If deleting, deletes the nodes. This will also handle when not to add the
        /// children to the node. This will be so in the case where the treenode is not visible (within the user's
        /// view panel.)
        /// </summary>
        /// <param name="treeNode">The treeNode to add children to or delete all children from.</param>
        /// <param name="expand">If true, expands the treenode; otherwise, deletes the treenode.</param>
        private void ExpandOrDeleteTreeNode(TreeNode treeNode, bool expand)
        {
            if (treeNode == null)
                return;
            //already expanded
            if (expand && treeNode.IsExpanded)
                return;
            Control treeView = m_navTreeView as Control;
            //Rollback expand will cause ugly refresh. 
            bool expandProcessed = !m_scrollToNodeOnlyIfSelected || treeNode.IsSelected;
            Point scrollPosition = Point.Empty;
            try
            {
                if (!expandProcessed)
                {
                    scrollPosition = this.GetTreeViewScrollPosition();
                    User32.SendMessage(treeView.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                }

                if (expand)
                {
                    treeNode.Expand();
                }
                else
                {
                    m_navTreeView.DeleteNode(treeNode);
                }

                if (!expandProcessed)
                {
                    this.SetTreeViewScrollPosition(scrollPosition);
                }
            }
            finally
            {
                if (!expandProcessed)
                {
                    //Use end redraw message to redraw.
                    User32.SendMessage(treeView.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                    treeView.Invalidate(true);
                    treeView.Update();
                }
            }
        }

        /// <summary>
        /// Creates a TreeNode from the given NavNode. Also optionally creates the child TreeNodes if there are any child NavNodes.
        /// </summary>
        /// <param name="connection">A connection associated with the navNode.</param>
        /// <param name="navNode">The NavNode from which the TreeNode will be created.</param>
        /// <returns>The new TreeNode.</returns>
        private TreeNode CreateTreeNodeFromNavNode(RepositoryConnection connection, NavNode navNode, bool handleSearchNode)
        {
            if (navNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));
            }

            RepositoryConnection repositoryConnection = navNode.Connection;
            if (repositoryConnection == null)
            {
                repositoryConnection = connection;
            }
            if (repositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));
            }
            TreeNode treeNode = new TreeNode(navNode.Label);
            treeNode.ToolTipText = navNode.Description;
            treeNode.ImageIndex = ImageServiceImageList.GetImageIndex(repositoryConnection, navNode.CollapsedImageID);
            
            treeNode.SelectedImageIndex = treeNode.ImageIndex;
            treeNode.Tag = new TreeNodeTag(repositoryConnection, navNode);
            SetDisplaySettingsFromNavNode(navNode, treeNode);
            // Adding throws if this NavNode already has a TreeNode; callers must clear old entries
            // first.
            m_treeNodes.Add(navNode, treeNode);
            if (navNode.HasChildren)
            {
                // An empty child gives the node an expand box; NodeNeedsUpdating knows this
                // placeholder by its empty text.
                TreeNode childNode = new TreeNode();
                treeNode.Nodes.Add(childNode);
            }
            if (handleSearchNode && navNode is SearchNavNode)
            {
                AddSearchNode(repositoryConnection, navNode, -1);
            }
            navNode.Connection = repositoryConnection;

            return treeNode;
        }

        /// <summary>
        /// Keeps track of all search nodes by storing them in order at the Connection key.
        /// </summary>
        /// <param name="connection">The connection related to the search node.</param>
        /// <param name="navNode">The search node to store.</param>
        /// <param name="index">The index in which to add the search node into the 
        /// collection if it already exists. If it does not already exist then the node is
        /// added at the index position in the collection. If the index is -1, then the 
        /// search node is added to the end of the collection.</param>
        private void AddSearchNode(RepositoryConnection connection, NavNode navNode, int index)
        {
            if (navNode is SearchNavNode)
            {
                List<NavNode> value = null;
                if (!m_searchNodes.TryGetValue(connection, out value))
                {
                    value = new List<NavNode>();
                    m_searchNodes[connection] = value;
                }
                // An index out of range, including -1, appends the node.
                if (0 <= index && index < value.Count)
                {
                    value.Insert(index, navNode);
                }
                else
                {
                    value.Add(navNode);
                }
            }
        }

        /// <summary>
        /// Removes the search node.
        /// </summary>
        /// <param name="navNode">The nav node.</param>
        private void RemoveSearchNode(NavNode navNode)
        {
            if (navNode is SearchNavNode)
            {
                RepositoryConnection connection = navNode.Connection;
                if (connection == null)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("SearchNavNodes cannot exist outside the scope of a RepositoryConnection."));
                }
                List<NavNode> value = null;
                if (m_searchNodes.TryGetValue(connection, out value))
                {
                    value.Remove(navNode);
                }
            }
        }

        /// <summary>
        /// Updates a leaf node to have a child node so that if the node needs to be expanded, we know that the node has child nodes.
        /// </summary>
        /// <param name="parentNavNode">The nav node for which to check if it has children.</param>
        public void MarkNodeAsHasChildren(NavNode navNode)
        {
            if (navNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));
            }

            TreeNode treeNode = FindTreeNode(navNode);
            if (treeNode == null || treeNode.Nodes.Count > 0)
            {
                return;
            }

            // Add a leaf node as a child to this leaf node.
            TreeNode childNode = new TreeNode();
            childNode.Text = LocalizedStrings.MoreNode;
            NavNode moreNavNode = new NavNode(NavigationControl.DragAndDropArgsNavigationControlKey, "MoreNode", "MoreNode");
            childNode.Tag = new TreeNodeTag(GetConnection(treeNode), moreNavNode);
            childNode.ImageIndex = treeNode.ImageIndex;
            childNode.SelectedImageIndex = treeNode.SelectedImageIndex;

            // The MoreNode is inserted first and the node collapsed, so expanding it next goes
            // through the MoreNode path.
            treeNode.Nodes.Insert(0, childNode);
            treeNode.Collapse();

        }

        /// <summary>
        /// Gets the number of child nodes for the given node.
        /// </summary>
        /// <param name="navNode">The NavNode for which to get the count of children nodes for.</param>
        /// <returns>The number of children nodes.</returns>
        public int GetCountOfChildrenNodes(NavNode navNode)
        {
            if (navNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));
            }

            TreeNode treeNode = FindTreeNode(navNode);
            if (treeNode != null)
            {
                return treeNode.Nodes.Count;
            }

            return 0;
        }
        #endregion
        #region Node Inserting Methods

        /// <summary>
        /// Inserts a single root node into the tree at the given connection. If the connection cannot be found
        /// or does not exist, a new NavNode will be created at that it will be associated with a new tree node.
        /// </summary>
        /// <param name="newNavNode">The nav node to insert.</param>
        /// <param name="connection">The connection from which to insert the node.</param>
        /// <param name="insertAsFirst">If true, inserts the node as the first node in the connection collection.</param>
        /// <returns>The NavNode that was inserted. This node should be used for all further references since it is the node
        /// that is included in the TreeNode.</returns>
        public NavNode InsertRootNode(NavNode newNavNode, RepositoryConnection connection, bool insertAsFirst)
        {
            if (newNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            }
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            TreeNode treeNode = CreateTreeNodeFromNavNode(connection, newNavNode, true);
            TreeNodeCollection children = m_navTreeView.Nodes;
            int index = insertAsFirst ? 0 : children.Count;
            m_navTreeView.BeginUpdate();
            children.Insert(index, treeNode);
            m_navTreeView.EndUpdate();
            return newNavNode;
        }

        /// <summary>
        /// Inserts a child node into an existing parent node.
        /// </summary>
        /// <param name="parentNavNode">The nav node in which to insert the given node into.</param>
        /// <param name="newNavNode">The nav node to insert into the given parent.</param>
        /// <param name="insertAsFirst">If true, inserts the node as the first node in the parent's collection.</param>
        /// <returns></returns>
        public NavNode InsertChildNode(NavNode parentNavNode, NavNode newNavNode, bool insertAsFirst)
        {
            if (parentNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("parentNavNode"));
            }
            if (newNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            }

            TreeNode treeNode = FindTreeNode(parentNavNode);
            if (treeNode == null)
            {
                return null;
            }

            TreeNode newTreeNode = CreateTreeNodeFromNavNode(GetConnection(treeNode), newNavNode, true);
            TreeNodeCollection childTreeNodes = treeNode.Nodes;
            int index = insertAsFirst ? 0 : childTreeNodes.Count;
            m_navTreeView.BeginUpdate();
            childTreeNodes.Insert(index, newTreeNode);
            m_navTreeView.EndUpdate();
            return newNavNode;
        }

        /// <summary>
        /// Inserts a node after or before another node.
        /// </summary>
        /// <param name="navNode">The NavNode in which to position the inserting of newNavNode.</param>
        /// <param name="newNavNode">The NavNode to insert into the navNode.</param>
        /// <param name="after">If true, inserts after the given navNode, if false, inserts the node
        /// before the given navNode.</param>
        /// <returns>The new node inserted, or null if the node could not be inserted because the node parameter was null
        /// and the repository connection could not be found.</returns>
        private NavNode InsertNode(NavNode node, NavNode newNavNode, bool after)
        {
            if (newNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            }

            m_navTreeView.BeginUpdate();

            // Do operations.
            TreeNode treeNode = FindTreeNode(node);

            RepositoryConnection connection = GetConnection(treeNode);
            TreeNode newTreeNode = null;
            SearchNavNode searchNode = node as SearchNavNode;
            if (searchNode == null)
            {
                newTreeNode = CreateTreeNodeFromNavNode(connection, newNavNode, true);
            }
            else
            {
                newTreeNode = CreateTreeNodeFromNavNode(connection, newNavNode, false);
                if (connection == null)
                {
                    connection = newNavNode.Connection;
                    if (connection == null)
                    {
                        throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));
                    }
                }
                int searchIndex = GetIndexOfSearchNode(connection, searchNode);
                AddSearchNode(connection, newNavNode, after ? searchIndex + 1 : searchIndex);
            }

            TreeNodeCollection treeNodeCollection;
            if (treeNode == null)
            {
                // This means that the node is a root repository connection node.
                treeNodeCollection = m_navTreeView.Nodes;
            }
            else if (treeNode.Parent == null)
            {
                // This means that the node is a root NavNode.
                treeNodeCollection = m_navTreeView.Nodes;
            }
            else
            {
                treeNodeCollection = treeNode.Parent.Nodes;
            }
            // With no anchor node, a search node goes last among the roots and other nodes go
            // first.
            int index = newNavNode is SearchNavNode ? treeNodeCollection.Count : 0;
            if (treeNode != null)
            {
                // A found anchor decides the place: right after it, or in its place so that it
                // moves down.
                index = after ? treeNode.Index + 1 : treeNode.Index;
            }
            treeNodeCollection.Insert(index, newTreeNode);
            UpdateImageList();
            m_navTreeView.EndUpdate();
            return newNavNode;
        }

        /// <summary>
        /// Inserts a single node after another node.
        /// </summary>
        /// <param name="navNode">The NavNode in which to position the inserting of newTreeNode.</param>
        /// <param name="newTreeNode">The TreeNode to insert after the navNode.</param>
        /// <returns>The new navnode inserted.</returns>
        public NavNode InsertAfterNode(NavNode node, NavNode newNavNode)
        {
            if (newNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            }
            return InsertNode(node, newNavNode, true);
        }

        /// <summary>
        /// Inserts a node before another node.
        /// </summary>
        /// <param name="navNode">The NavNode in which to position the inserting of newTreeNode.</param>
        /// <param name="newTreeNode">The TreeNode to insert before the navNode.</param>
        /// <returns>The NavNode that was inserted.</returns>
        public NavNode InsertBeforeNode(NavNode node, NavNode newNavNode)
        {
            if (newNavNode == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            }
            return InsertNode(node, newNavNode, false);
        }
        #endregion

        #region Node Events

        /// <summary>
        /// Handler for the event before the expansion of the node.
        /// </summary>
        /// <param name="sender">Event handler.</param>
        /// <param name="args">Event arguments.</param>
        private void navTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor savedCursor = Cursor.Current;
            PageableContainer<NavNode> childNavNodes = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                RepositoryConnection connection = GetConnection(e.Node);
                string expandedImageId = null;
                TreeNodeTag tag = e.Node.Tag as TreeNodeTag;
                if (tag == null)
                {
                    return;
                }
                expandedImageId = tag.NavNode.ExpandedImageID;

                e.Node.ImageIndex = ImageServiceImageList.GetImageIndex(connection, expandedImageId);
                e.Node.SelectedImageIndex = e.Node.ImageIndex;

                if (NodeNeedsUpdating(e.Node))
                {
                    NavNode navNode = tag.NavNode;
                    RepositoryConnection rc = tag.RepositoryConnection;
                    TreeNodeCollection childrenCollection;
                    // A MoreNode placeholder pages its parent's container instead of fetching
                    // children anew: the next page is pulled from m_navNodes and appended to the
                    // parent's collection, not under the placeholder.
                    if (((NavNode)navNode).Key.InstanceId != "MoreNode")
                    {
                        // Get the paged nodes first!
                        childNavNodes = m_navigationService.GetChildren(connection, navNode, m_pagesize, ExtendedParameters);

                        // Clear existing children, if it hasn't been cleared yet.
                        m_navTreeView.ClearChildNodes(e.Node);
                        childrenCollection = e.Node.Nodes;
                    }
                    else
                    {
                        // Get the paged nodes first!
                        tag = e.Node.Parent.Tag as TreeNodeTag;
                        if (tag == null)
                        {
                            return;
                        }
                        navNode = tag.NavNode;
                        rc = tag.RepositoryConnection;
                        // The container was stored under the parent's key when the placeholder was
                        // created; if it was disposed and removed on collapse, this lookup throws
                        // and the expand is cancelled by the catch below.
                        childNavNodes = m_navNodes[GetNodeKey(rc, navNode)];
                        childNavNodes.NextPage();
                        childrenCollection = e.Node.Parent.Nodes;
                    }

                    // Populate the given treeview node with nodes accodingly.
                    PopulateTreeNodes(connection, childrenCollection, childNavNodes.ElementsInCurrentPage.GetEnumerator());

                    // If we have not reached the maximum amount of paged elements, add a more node - otherwise dispose
                    // of the node.
                    if (childNavNodes.CurrentPage < (childNavNodes.PageCount - 1))
                    {
                        TreeNode childNode = new TreeNode();
                        childNode.Text = LocalizedStrings.MoreNode;
                        NavNode moreNavNode = new NavNode(NavigationControl.DragAndDropArgsNavigationControlKey, "MoreNode", "MoreNode");
                        childNode.Tag = new TreeNodeTag(connection, moreNavNode);
                        childNode.ImageIndex = ImageServiceImageList.GetImageIndex(connection, "FolderClosed");
                        if (childNode.ImageIndex == -1)
                        {
                            // Falls back to the icon of the last element of the page when no
                            // FolderClosed image exists; PageSize - 1 assumes a full page, which
                            // holds for every page but the last.
                            childNode.ImageIndex = ImageServiceImageList.GetImageIndex(connection, childNavNodes[childNavNodes.PageSize - 1].CollapsedImageID);
                        }
                        childNode.SelectedImageIndex = childNode.ImageIndex;

                        // Add a special node label to let the user know that the node is being populated.
                        // This node will be replaced with real nodes when the current method completes.
                        TreeNode processing = new TreeNode();
                        processing.Text = LocalizedStrings.Processing;
                        // The Processing child gives the MoreNode an expand box, so clicking it
                        // raises BeforeExpand and pulls the next page.
                        childNode.Nodes.Add(processing);

                        // Keep reference of the child nodes somewhere in the treeview class here
                        m_navNodes[GetNodeKey(rc, navNode)] = childNavNodes;

                        childrenCollection.Add(childNode);
                    }
                    else
                    {
                        // The last page has been shown, so the container is no longer needed.
                        childNavNodes.Dispose();
                    }
                }
            }
            catch (Exception e2)
            {
                if (e2 is OutOfMemoryException)
                {
                    string diagInfo =
                        (null == childNavNodes)
                        ? "NavigationProvider can't return children nodes. Most likely exception occured in NavigationProvider."
                        : childNavNodes.Count + " children nodes were returned from NavigationProvider. Most likely exception occured while we were creating TreeNodes for coresponding NavNodes.";

                    s_log.error("OutOfMemory exception occured while expanding node in NavigationControl:  " + diagInfo);
                }
                
                HandlingPolicy.Apply(e2);

                RightToLeftAwareMessageBox.Show(e2.Message, LocalizedStrings.ErrorBoxTitle);
                // Cancelling keeps the node collapsed after a failed load, so the tree does not
                // show a half-filled level.
                e.Cancel = true;
            }
            finally
            {
                Cursor.Current = savedCursor;
            }
        }

        /// <summary>
        /// Handler for repaint event.
        /// </summary>
        /// <param name="sender">Event handler.</param>
        /// <param name="e">Event arguments.</param>
        private void m_navTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (!(e.Node.Tag is TreeNodeTag))
            {
                return;
            }

            NavNode navNode = ((TreeNodeTag)e.Node.Tag).NavNode;

            if (navNode == null)
                return;
            // After a MoreNode is expanded its page is already added to the parent, so the
            // placeholder is removed and the view scrolls to the new last node.
            if (((NavNode)navNode).Key.InstanceId == "MoreNode" &&
                ((NavNode)navNode).Key.ClassName == "MoreNode")
            {
                TreeNode moreNode = e.Node.Parent.Nodes[e.Node.Parent.Nodes.Count - 1];
                moreNode.EnsureVisible(); // Now scroll the acutal "More" node into view.
                e.Node.Parent.Nodes.Remove(e.Node);
            }

            // Overlays are applied again over the whole tree, since the newly added nodes have no
            // overlay yet.
            TreeNode tn = m_navTreeView.GetNextNode(null);
            while (tn != null)
            {
                ApplyOverlayImage(tn.Tag as TreeNodeTag, tn, m_navTreeView.ImageList);
                tn = m_navTreeView.GetNextNode(tn);
            }

            SelectionInfo selectionEvent = SelectionManager.Instance().GetSelection(EventHub);
            // Selection events are suppressed while matching nodes are selected, so syncing with
            // another view does not send a new selection back out.
            bool currentFireEvent = m_fireEvent;
            try
            {
                m_fireEvent = false;
                if (SynchronizeSelection && selectionEvent != null && selectionEvent.SelectionControl != null && !IsSubSelectionProvider)
                {
                    SelectEqualNodes(e.Node.Nodes.OfType<TreeNode>(), selectionEvent.SelectionControl.SelectedDisplayItems, false);
                }
            }
            finally
            {
                m_fireEvent = currentFireEvent;
            }

            selectionEvent = SelectionManager.Instance().GetSubSelection(EventHub);
            if (SynchronizeSelection && selectionEvent != null && selectionEvent.SelectionControl != null && !IsSubSelectionProvider)
            {
                HighlightEqualNodes(e.Node.Nodes.OfType<TreeNode>(), selectionEvent.SelectionControl.SelectedDisplayItems, false);
            }
        }

        /// <summary>
        /// Handler for the after collapse event.
        /// </summary>
        /// <param name="sender">Event handler.</param>
        /// <param name="e">Event arguments.</param>
        private void navTree_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            TreeNodeTag tag = e.Node.Tag as TreeNodeTag;

            if (tag == null || tag.NavNode == null)
            {
                return;
            }

            string key = GetNodeKey(tag.RepositoryConnection, tag.NavNode);
            PageableContainer<NavNode> childElements;
            if (m_navNodes.TryGetValue(key, out childElements))
            {
                childElements.Dispose();
            }
            m_navNodes.Remove(key);

            e.Node.ImageIndex = ImageServiceImageList.GetImageIndex(tag.RepositoryConnection, tag.NavNode.CollapsedImageID);
            e.Node.SelectedImageIndex = e.Node.ImageIndex;

            // With repopulation on, the children are dropped and a placeholder is put back, so the
            // next expand fetches fresh children from the service.
            if (m_repopulateTreeNodes)
            {
                ClearChildNodes(e.Node);
            }
        }

        /// <summary>
        /// Clears all the child nodes for the given node and its child nodes.
        /// </summary>
        /// <param name="nodesToClear">The node for which to clear the child nodes for</param>
        private void ClearChildNodes(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            TreeNodeTag tag = node.Tag as TreeNodeTag;
            if (tag == null || tag.NavNode == null)
            {
                return;
            }
            ClearReferencesToDecendentNodes(node);

            m_navTreeView.ClearChildNodes(node);

            // Add a leaf node as a child to this node.
            TreeNode childNode = new TreeNode();
            childNode.Text = LocalizedStrings.MoreNode;

            NavNode moreNavNode = new NavNode(DragAndDropArgsNavigationControlKey, "MoreNode", "MoreNode");

            childNode.Tag = new TreeNodeTag(tag.RepositoryConnection, moreNavNode);

            childNode.ImageIndex = node.ImageIndex;
            childNode.SelectedImageIndex = node.SelectedImageIndex;

            node.Nodes.Add(childNode);
        }

        /// <summary>
        /// Recurses down the tree to remove references in all the dictionaries that we track.
        /// </summary>
        /// <param name="node">The node from which to recurse the tree. The node passed into this method
        /// will also have its backreferences removed in the tree.</param>
        private void ClearReferencesToDecendentNodes(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            TreeNodeTag tag = node.Tag as TreeNodeTag;
            if (tag == null || tag.NavNode == null)
            {
                return;
            }

            foreach (TreeNode tn in node.Nodes)
            {
                ClearReferencesToDecendentNodes(tn);
                TreeNodeTag descendentTag = tn.Tag as TreeNodeTag;
                if (descendentTag != null && descendentTag.NavNode != null)
                {
                    m_treeNodes.Remove(descendentTag.NavNode);

                    // The key is built from this node and its child, matching GetNodeKey(parent,
                    // node), the key under which the child's pager was stored.
                    string key = GetNodeKey(tag.NavNode, descendentTag.NavNode);
                    PageableContainer<NavNode> childElements;
                    if (m_navNodes.TryGetValue(key, out childElements))
                    {
                        childElements.Dispose();
                    }
                    m_navNodes.Remove(key);
                    // Clearing the tag makes the detached node invisible to every lookup that
                    // checks for a TreeNodeTag.
                    tn.Tag = null;
                }
            }
        }
        /// <summary>
        /// Handler for the after selection event.
        /// </summary>
        /// <param name="sender">Event handler.</param>
        /// <param name="args">Event arguments.</param>
        private void navTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
                return;

            if (!AllowMultiSelect)
            {
                // fire select changed event
                if (!(e.Node.Tag is TreeNodeTag))
                {
                    return;
                }

                NavNode navNode = ((TreeNodeTag)e.Node.Tag).NavNode;
                if (SelectChanged_d != null)
                {
                    System.ComponentModel.CancelEventArgs newArgs = new SelectCancelEventArgs(navNode, false, e.Action);
                    SelectChanged_d(sender, newArgs);
                    if (newArgs.Cancel)
                        return;
                }
            }

            // m_fireEvent goes false and m_selectIsInProgress goes true so that events raised by
            // these triggers are not handled here again; both are restored in finally.
            if (m_fireEvent)
            {
                m_fireEvent = false;
                m_selectIsInProgress = true;
                try
                {
                    if (!(e.Node.Tag is TreeNodeTag))
                    {
                        return;
                    }
                    NavNode navNode = ((TreeNodeTag)e.Node.Tag).NavNode;

                    KeySelectedEvent keyEvent = new KeySelectedEvent(Session, this, EventHub, GetConnection(e.Node), navNode.Key, navNode);
                    CopyParametersToECEvent(keyEvent, m_extendedParameters);
                    keyEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));

                    // When activation happens on double click, the multi-select event is sent from
                    // the DoubleClick handler instead.
                    if (!m_activateOnDoubleClick)
                    {
                        KeyMultiSelectedEvent keyMultiEvent = new KeyMultiSelectedEvent(Session, this, EventHub, GetConnection(e.Node), this, IsSubSelectionProvider, ExtendedParameters);
                        keyMultiEvent.DisplayLabel = DisplayLabel;
                        keyMultiEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                    }
                }
                finally
                {
                    m_fireEvent = true;
                    m_selectIsInProgress = false;
                }
            }
        }

        /// <summary>
        /// Intercept any selection before SelectedNode change...
        /// Use the before select event to do a "select changing" allowing for a control by the client application
        /// to determine whether this node and its children should be selected or not.
        /// </summary>
        /// <param name="sender">Event handler.</param>
        /// <param name="args">Event arguments.</param>
        private void navTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (!AllowMultiSelect)
            {
                if (SelectChanging_d != null)
                {
                    TreeNodeTag nodeTagData = null;
                    NavNode navNode = null;
                    if (e.Node != null && e.Node.Tag != null)
                    {
                        if ((nodeTagData = e.Node.Tag as TreeNodeTag) != null)
                            navNode = nodeTagData.NavNode;
                    }

                    System.ComponentModel.CancelEventArgs newArgs = new SelectCancelEventArgs(navNode, e.Cancel, e.Action);
                    SelectChanging_d(sender, newArgs);
                    e.Cancel = newArgs.Cancel;
                    if (e.Cancel)
                        return;
                }
            }

            // A selection change asked for while this control is already raising its own selection
            // events is refused, so the events cannot recurse.
            if (m_selectIsInProgress)
                e.Cancel = true;
        }

        private void navTree_AfterMultiSelect(object sender, Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventArgs eventArgs)
        {
            if (eventArgs.Nodes == null)
            {
                return;
            }
            if (SelectChanged_d != null)
            {
                IList<NavNode> newNodes = new List<NavNode>();
                if (eventArgs.SelectedNodes != null)
                {
                    foreach (TreeNode node in eventArgs.SelectedNodes)
                    {
                        TreeNodeTag nodeTagData = node.Tag as TreeNodeTag;
                        if (nodeTagData != null && nodeTagData.NavNode != null)
                        {
                            newNodes.Add(nodeTagData.NavNode);
                        }
                    }
                }

                SelectCancelEventArgs newArgs = new SelectCancelEventArgs(newNodes, false, eventArgs.Action);
                SelectChanged_d(sender, newArgs);
                eventArgs.Cancel = newArgs.Cancel;
            }

            bool added;
            IList<AUIDisplayItem> nodesToSelect;
            if (m_fireEvent)
            {
                m_fireEvent = false;
                m_selectIsInProgress = true;
                try
                {
                    if (eventArgs.Nodes.Count == 1)
                    {
                        // Fire the single node selected event for single node selection.
                        TreeNode treeNode = m_navTreeView.LastSelectedNode;
                        TreeNodeTag treeNodeTag = null;
                        if (null != treeNode)
                        {
                            treeNodeTag = (TreeNodeTag)treeNode.Tag;
                        }
                        if (null != treeNodeTag)
                        {
                            NavNode navNode = (NavNode)treeNodeTag.NavNode;
                            KeySelectedEvent keyEvent = new KeySelectedEvent(Session, this, EventHub, treeNodeTag.RepositoryConnection, navNode.Key, (NavNode)navNode);
                            keyEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                        }
                    }

                    if (SynchronizeSelection && AllowMultiSelect && eventArgs.SelectedNodes != null && eventArgs.SelectedNodes.Count > 0)
                    {
                        // Select/Deselect provided nodes in the inactive Nav Control.
                        IList<AUIDisplayItem> newNodes = new List<AUIDisplayItem>();
                        foreach (TreeNode node in eventArgs.SelectedNodes)
                        {
                            newNodes.Add(GetNavNodeFromTreeNode(node));
                        }

                        // Whether the first changed node is in Nodes tells add from remove;
                        // equivalents are looked up among all nodes when adding and among the
                        // selected nodes when removing.
                        added = eventArgs.Nodes.Contains(eventArgs.SelectedNodes[0]);
                        nodesToSelect = added ? FindEquivalentItems(m_treeNodes.Values, newNodes) : FindEquivalentItems(m_navTreeView.SelectedNodes.OfType<TreeNode>(), newNodes);
                        if (nodesToSelect != null)
                        {
                            foreach (AUIDisplayItem displayItem in nodesToSelect)
                            {
                                TreeNode newNode = FindTreeNode(displayItem as NavNode);
                                if (newNode != null)
                                {
                                    if (!added)
                                    {
                                        m_navTreeView.SelectedNodes.Remove(newNode);
                                    }
                                    else if (!m_navTreeView.SelectedNodes.Contains(newNode))
                                    {
                                        m_navTreeView.SelectedNodes.Add(newNode);
                                    }
                                }
                            }
                        }
                    }
                    // Finally, always fire the multi-selected event with the new multi-select list (not the existing one, the newly requested one)
                    FireMultiSelectedEvent(SelectedTreeNodeTags);
                }
                finally
                {
                    m_fireEvent = true;
                    m_selectIsInProgress = false;
                }
            }            
        }

        /// <summary>
        /// On Enter / Double-click, if this tree is activate on double click (normal nav control), then fire
        /// a multi-selected event for this node. Other than that if this tree is active on a single click,
        /// then ignore this event (it will be caught by the select path).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_DoubleClick(object sender, EventArgs e)
        {
            TreeNode node = ((INavigationTreeView)sender).SelectedNode;

            if (null != node)
            {
                if (m_fireEvent)
                {
                    m_fireEvent = false;
                    m_selectIsInProgress = true;
                    try
                    {
                        if (!(node.Tag is TreeNodeTag))
                        {
                            return; // Just return. SelectNode will catch this node eventually.
                        }

                        if (!m_activateOnDoubleClick)
                        {
                            return; // Do not fire the multi-select event for this tree ever. SelectedNode will catch this node eventually.
                        }

                        NavNode navNode = ((TreeNodeTag)node.Tag).NavNode;
                        KeyMultiSelectedEvent keyEvent = new KeyMultiSelectedEvent(Session, this, EventHub, GetConnection(node), new AUISelectionControlAdapter(new AUIDisplayItem[] { navNode }), IsSubSelectionProvider, ExtendedParameters);
                        keyEvent.DisplayLabel = DisplayLabel;
                        keyEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                    }
                    finally
                    {
                        m_fireEvent = true;
                        m_selectIsInProgress = false;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Fires the multiselected event.
        /// </summary>
        /// <param name="treeNodeTag">A list of AUIDisplayItems for which to fire the multi selected event.</param>
        private void FireMultiSelectedEvent(TreeNodeTag[] treeNodeTags)
        {
            ICollection<AUIDisplayItem> nodes = new List<AUIDisplayItem>();
            RepositoryConnection repositoryConnection = null;

            // When nothing is selected the last connection is reused, so an empty selection is
            // still announced for that connection.
            if (treeNodeTags != null && treeNodeTags.Length > 0)
            {
                foreach (TreeNodeTag tag in treeNodeTags)
                {
                    nodes.Add(tag.NavNode);
                    if (repositoryConnection == null)
                    {
                        repositoryConnection = tag.RepositoryConnection;
                    }
                    else if (repositoryConnection != tag.RepositoryConnection)
                    {
                        // All tags must share one connection; a mixed selection raises this
                        // exception instead of an event.
                        throw ThrowingPolicy.Apply(new ProgrammerException("All selected items should have the same RepositoryConnection! Multiple connections are not supported."));
                    }
                }
                m_lastUsedConnection = repositoryConnection;
            }
            else
            {
                repositoryConnection = m_lastUsedConnection;
            }

            if (repositoryConnection == null)
                return;

            RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            // The event is raised only while the connection is up.
            Bentley.ECSystem.Repository.ConnectionState state = repositoryConnectionService.GetState(repositoryConnection, null);

            // Fire the selection event with the connection information if possible.
            if (state == Bentley.ECSystem.Repository.ConnectionState.Open)
            {
                KeyMultiSelectedEvent multieSelEvent = new KeyMultiSelectedEvent(Session, this, EventHub, repositoryConnection, this, IsSubSelectionProvider, ExtendedParameters);
                multieSelEvent.DisplayLabel = DisplayLabel;
                multieSelEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
            }
        }

        /// <summary>
        /// Copies all extended data values from one ExtendedParameters to an ECEvent's ExtendedDataValueSetter.
        /// If there ECEvent has extended data set, it does not replace it.
        /// </summary>
        /// <param name="keyEvent"></param>
        /// <param name="extendedParameters"></param>
        private void CopyParametersToECEvent(KeySelectedEvent keyEvent, IExtendedParameters extendedParameters)
        {
            IAddAndSetNamedValues<object> eventValueSetter = keyEvent.ExtendedDataValueSetter;
            IReadAndRemoveNamedValues<object> eventValues = keyEvent.ExtendedData;
            bool hasEventValues = false;
            if (eventValues.Count != 0)
                hasEventValues = true;

            foreach (KeyValuePair<string, object> parameter in extendedParameters)
            {
                // Values that the event already carries win over the control's own parameters of
                // the same name.
                if ((!hasEventValues) || (!eventValues.ContainsKey(parameter.Key)))
                    eventValueSetter.Add(parameter.Key, parameter.Value);
            }
        }

        /// <summary>
        /// Handler for the check of a node in the tree.
        /// </summary>
        /// <param name="sender">Event handler.</param>
        /// <param name="args">Event arguments.</param>
        private void m_navTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
                return;

            if (!(e.Node.Tag is TreeNodeTag))
            {
                return;
            }

            NavNode navNode = ((TreeNodeTag)e.Node.Tag).NavNode;
            if (m_fireEvent)
            {
                m_fireEvent = false;
                try
                {
                    KeyCheckedEvent keyEvent = new KeyCheckedEvent(Session, this, EventHub, GetConnection(e.Node), navNode.Key, navNode);
                    keyEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                }
                finally
                {
                    m_fireEvent = true;
                }
            }
        }

        private void m_navTreeView_MultiSelectChanging(Object sender, Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventArgs eventArgs)
        {
            if (SelectChanging_d != null)
            {
                IList<NavNode> newNodes = new List<NavNode>();

                if (eventArgs.SelectedNodes != null)
                {
                    foreach (TreeNode node in eventArgs.SelectedNodes)
                    {
                        if (node.Tag is TreeNodeTag)
                        {
                            TreeNodeTag tnt = node.Tag as TreeNodeTag;

                            if (null != tnt.NavNode)
                                newNodes.Add(tnt.NavNode);

                        }
                    }
                }

                SelectCancelEventArgs newArgs = new SelectCancelEventArgs(newNodes, false, eventArgs.Action);
                SelectChanging_d(sender, newArgs);
                eventArgs.Cancel = newArgs.Cancel;
            }
        }

        #region IEventHookHandler Implementation

        /// <summary>
        /// Gets the application type on which to handle a delayed callback. 
        /// </summary>
        public string[] ApplicationTypes
        {
            get
            {
                return m_applTypes;
            }
        }

        /// <summary>
        /// Event call back. If the event source is not the current registered event source handler, then this method returns.
        /// Otherwise, the events are processed accordingly.
        /// This method handles Repository events and Search events.
        /// </summary>
        /// <param name="application">Registered application name. currently it must be repository.</param>
        /// <param name="hookCode">hook code should be published event code.</param>
        /// <param name="args">Event arguments.</param>
        /// <param name="returnCode">not used.</param>
        /// <returns>If this event is handled, return true. Otherwise return false.</returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            // Suppress our events while looking for the few cases we are interested in
            bool m_currentFireEvent = m_fireEvent;
            // Events are suppressed while the callback works and the previous state comes back in
            // finally, so Refresh and selection in here do not send events out.
            m_fireEvent = false;

            try
            {
                if (!this.EventSourceCollection.CanHandleEvent(args as AUIEvent))
                {
                    return false;
                }

                // Handler for repository connection events. For example: attach or detach.
                if (application == RepositoryEvent.APPLICATION)
                {
                    // If one of the events raised is a close or open connection, we need to refresh the navigation tree
                    //so that the repository connection event is handled appropriately according to the filter.
                    if (hookCode == 2 || hookCode == 4)
                    {
                        RepositoryConnectionEvent eventArgs = args as RepositoryConnectionEvent;

                        if (eventArgs.RepositoryConnection == null)
                        {
                            return false;
                        }

                        // Only refresh the control if the connection/provider/location were filtered into this control.
                        RepositoryConnectionFilter repositoryFilter = null;
                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out repositoryFilter);
                        if (repositoryFilter != null && !repositoryFilter.IsVisible(eventArgs.RepositoryConnection))
                        {
                            return false;
                        }

                        ProviderFilter providerFilter = null;
                        NamedValueAccessor<ProviderFilter, ProviderFilter>.TryGetFrom(m_extendedParameters, out providerFilter);
                        if (providerFilter != null && !providerFilter.IsVisible(eventArgs.RepositoryConnection.RepositoryIdentifier.ECPluginID))
                        {
                            return false;
                        }

                        RepositoryLocationFilter locationFilter = null;
                        NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.TryGetFrom(m_extendedParameters, out locationFilter);
                        if (locationFilter != null && !locationFilter.IsVisible(eventArgs.RepositoryConnection.RepositoryIdentifier.Location))
                        {
                            return false;
                        }

                        // Only connection events from this control's own session trigger a
                        // refresh.
                        if (eventArgs.Session == Session)
                        {
                            Refresh();
                            return true;
                        }
                    }
                }
                // Handler for repository connection events. For example: add search nodes, delete search nodes.
                else if (application == SearchResultsEvent.APPLICATION)
                {
                    SearchResultsEvent resultsEvent = args as SearchResultsEvent;

                    string navID = null;
                    if (HandleSearchNode)
                    {
                        // If the NavigationControlID is not null and does not match this control's ID,
                        // then we return that the event was not handled.
                        if (resultsEvent != null && resultsEvent.ExtendedParameters != null
                            && resultsEvent.ExtendedParameters[NavigationControlId] != null
                            && resultsEvent.ExtendedParameters.TryGetValueAs<string>(NavigationControlId, out navID)
                            && m_id != navID)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    if (hookCode == 0)
                    {
                        AddSearchResultsEvent eventArgs = args as AddSearchResultsEvent;

                        RepositoryConnectionFilter repositoryFilter = null;
                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out repositoryFilter);
                        if (repositoryFilter != null)
                        {
                            if (!repositoryFilter.IsVisible(eventArgs.RepositoryConnection))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Without a repository filter, add-search events are not handled at
                            // all.
                            return false;
                        }

                        SearchNavNode searchNode = NavigationControl.CreateSearchNavNode(eventArgs.Queries, null, eventArgs.SourceId);

                        if (searchNode != null)
                        {
                            //Need to ensure that the connection is specified; otherwise, the node insertion below
                            //will fail.
                            searchNode.Connection = eventArgs.RepositoryConnection;

                            InsertNode(null, searchNode, true);
                            if (eventArgs.SelectNode)
                            {
                                if (AllowMultiSelect)
                                {
                                    this.m_navTreeView.SelectedNodes.Clear();
                                }

                                // Events are turned on only around this SelectNode, so selecting
                                // the new search node announces itself, then they are turned off
                                // again for the rest of the callback.
                                m_fireEvent = true;
                                SelectNode(eventArgs.RepositoryConnection, searchNode);
                                m_fireEvent = false;
                            }
                            if (eventArgs.ExpandNode)
                            {
                                Expand(eventArgs.RepositoryConnection, searchNode);
                            }
                            return true;
                        }
                    }
                    else if (hookCode == 2)
                    {
                        UpdateSearchResultsEvent eventArgs = args as UpdateSearchResultsEvent;

                        List<NavNode> searchNodes;
                        if (eventArgs != null && m_searchNodes.TryGetValue(eventArgs.RepositoryConnection, out searchNodes))
                        {
                            foreach (NavNode searchNodeNav in searchNodes)
                            {
                                SearchNavNode searchNode = searchNodeNav as SearchNavNode;
                                if (searchNode != null
                                    && searchNode.Key.InstanceId == eventArgs.SearchId
                                    && searchNode.SourceId == eventArgs.SourceId)
                                {
                                    SearchNavNode updateNode = NavigationControl.CreateSearchNavNode(eventArgs.Queries, eventArgs.SearchId, eventArgs.SourceId);
                                    // The updated node goes in right after the old one before the
                                    // old one is removed, so it takes the same place in the tree
                                    // and the search list.
                                    InsertNode(searchNode, updateNode, true);
                                    Remove(searchNode);
                                    SelectNode(eventArgs.RepositoryConnection, updateNode);
                                    // Returns at once because Remove changed the list being
                                    // iterated.
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                m_fireEvent = m_currentFireEvent;
            }

            return false;
        }

        #endregion

        #region IDelayedHookHandler Implementation

        /// <summary>
        /// Gets the application types for which to receive delayed event hook callback.
        /// </summary>
        public ICollection<string> DelayedApplicationTypes
        {
            get
            {
                return m_delayedApplTypes;
            }
        }

        /// <summary>
        /// Gets delayed event hook callback from event publisher. Then performs the delayed work when the
        /// event publisher has completed it's transaction.
        /// </summary>
        /// <param name="application">Application type.</param>
        /// <param name="hookCode">The hookcode.</param>
        /// <param name="args">Event arguments.</param>
        /// <returns>True if the event has been handled, false otherwise.</returns>
        public bool DelayedEventCallback(string application, int hookCode, object args)
        {
            bool currentFireEvent = m_fireEvent;
            m_fireEvent = false;

            try
            {
                if (application == MultiSelectedEvent.APPLICATION && hookCode == 2)
                {
                    KeyMultiSelectedEvent keyMultiSelectedEvent = args as KeyMultiSelectedEvent;
                    if (keyMultiSelectedEvent.Session != m_session)
                    {
                        return false;
                    }

                    if (m_eventHub == null || keyMultiSelectedEvent.EventHub != m_eventHub)
                    {
                        return false;
                    }

                    //if multi-select event is fired at select time AND by the control itself, ignore it.
                    if (m_selectIsInProgress || keyMultiSelectedEvent.Source == this)
                    {
                        this.ClearHighlightedNodes();
                        return false;
                    }
                    else if (SynchronizeSelection)
                    {
                        UpdateTreeSelection(keyMultiSelectedEvent.SelectionControl, !keyMultiSelectedEvent.IsSubSelection, keyMultiSelectedEvent.IsSubSelection);
                    }

                    return true;
                }
            }
            finally
            {
                m_fireEvent = currentFireEvent;
            }
            return false;
        }
        #endregion

        #region ImageService is just code for the time being

        /// <summary>
        /// Creates a <see cref="SearchNavNode"/> from the given query.
        /// </summary>
        /// <param name="queries">A list of <see cref="ECQuery"/>s. Each query will become a child of this node.</param>
        /// <param name="nodeId">The nodeId of the new search node. (It will become the key Instance Id)</param>
        /// <param name="sourceId">The sorceId of the new search node.</param>
        /// <returns>The SearchNavNode created.</returns>
        internal static SearchNavNode CreateSearchNavNode(IList<ECQuery> queries, string nodeId, string sourceId)
        {
            string imageId = new ImageKey(ImageKey.CreateSearchResultsImageMoniker()).ToString();

            string displayLabel = GetDisplayLabelForSearchNode(queries, -1);

            // Without a nodeId a new Guid becomes the key, so each new search node is distinct;
            // updates pass the old id to keep it.
            SearchNavNode searchNode = new SearchNavNode("StandardDisplayItemTypes", nodeId != null ? nodeId : Guid.NewGuid().ToString());
            searchNode.Label = displayLabel;
            searchNode.HasChildren = true;
            searchNode.CollapsedImageID = imageId;
            searchNode.ExpandedImageID = imageId;
            searchNode.SourceId = sourceId;

            NamedValueAccessor<StandardDisplayItemType, string>.SetIn(searchNode.ExtendedDataValueSetter, "ECSearchRoot_Item");

            foreach (ECQuery ecQuery in queries)
            {
                searchNode.Queries.Add(ecQuery);
            }
            return searchNode;
        }

        /// <summary>
        /// Gets the display label for a new search node when given a specific set of queries.
        /// </summary>
        /// <param name="queries">A list of ECQuerys to use when creating the display label.
        /// The first query searches on the display label and returns the string representation
        /// of that query. Otherwise if there were no substring queries, the queries in the list
        /// must be class searches, in which case the string will return a list of the display labels
        /// for the search nodes.</param>
        /// <param name="resultsCount">The number of results found by the search query.</param>
        /// <param name="includeCount">If true, the count is appended to search's display label. Otherwise not.</param>
        /// <returns>Returns the string representation of the first query in the queries list or if
        /// no substring queries were not found, then the string returned a list of display labels
        /// for all the classes searched.</returns>
        public static string GetDisplayLabelForSearchNode(IList<ECQuery> queries, int resultsCount, bool includeCount)
        {
            if (queries == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("queries"));
            }

            string format = LocalizedStrings.SearchResultsNodeLabel;
            string leadIn = string.Empty;

            // Track duplication of classes. If duplicate classname is found, we don't add it to the list (but we do add multiple search nodes with multiple queries)
            ICollection<IECClass> uniqueClasses = new List<IECClass>();

            foreach (ECQuery query in queries)
            {
                // The first query with a substring prefilter decides the label at once, for
                // example "pump" followed by the results label and " (12)".
                if (query.SubstringPropertyValuePreFilter != null && query.SubstringPropertyValuePreFilter.Length > 0)
                {
                    leadIn = string.Format(CultureInfo.InvariantCulture, "\"{0}\" {1}", query.SubstringPropertyValuePreFilter, format);
                    if (includeCount)
                    {
                        // A negative count is unknown and is shown as "(?)".
                        if (resultsCount < 0)
                        {
                            leadIn += " (?)";
                        }
                        else
                        {
                            leadIn += " (" + resultsCount.ToString(CultureInfo.CurrentCulture) + ")";
                        }
                    }
                    // Leave now as we have found that someone is searching on the display label!
                    return leadIn;
                }
                else
                {
                    foreach (SearchClass searchClass in query.SearchClasses)
                    {
                        // Each class label is added only once, so two queries on one class give
                        // one entry in the list.
                        if (!uniqueClasses.Contains(searchClass.Class))
                        {
                            if (leadIn.Length != 0)
                            {
                                leadIn += ", ";
                            }

                            // Prevent the class from being dupliated if we find the same thing.
                            leadIn += searchClass.Class.DisplayLabel;
                            uniqueClasses.Add(searchClass.Class);
                        }
                    }
                }
            }
            leadIn = leadIn + " " + format;
            // With no classes the label is the plain format string, without the space that would
            // otherwise lead it.
            if (uniqueClasses.Count == 0)
            {
                leadIn = format;
            }
            if (includeCount)
            {
                if (resultsCount < 0)
                {
                    leadIn += " (?)";
                }
                else
                {
                    leadIn += " (" + resultsCount.ToString(CultureInfo.CurrentCulture) + ")";
                }
            }
            return leadIn;
        }

        /// <summary>
        /// Gets the display label for a new search node when given a specific set of queries.
        /// </summary>
        /// <param name="queries">A list of ECQuerys to use when creating the display label.
        /// The first query searches on the display label and returns the string representation
        /// of that query. Otherwise if there were no substring queries, the queries in the list
        /// must be class searches, in which case the string will return a list of the display labels
        /// for the search nodes.</param>
        /// <param name="resultsCount">The number of results found by the search query.</param>
        /// <returns>Returns the string representation of the first query in the queries list or if
        /// no substring queries were not found, then the string returned a list of display labels
        /// for all the classes searched.</returns>
        public static string GetDisplayLabelForSearchNode(IList<ECQuery> queries, int resultsCount)
        {
            return GetDisplayLabelForSearchNode(queries, resultsCount, true);
        }

        #endregion

        #region IAUISelectionControl Members and Drag & Drop operation

        public void SelectIECInstances(IEnumerable<IECInstance> instances)
        {

        }

        /// <summary>
        /// Gets the currently selected AUIDisplayItem
        /// </summary>
        public IEnumerable<AUIDisplayItem> SelectedDisplayItems
        {
            get
            {
                TreeNodeTag[] nodeTags = SelectedTreeNodeTags;
                List<AUIDisplayItem> navNodes = new List<AUIDisplayItem>();
                foreach (TreeNodeTag tag in nodeTags)
                {
                    navNodes.Add(tag.NavNode);
                }
                return navNodes;
            }
        }

        public int SelectedDisplayItemsCount
        {
            get { return SelectedTreeNodeTags.Length; }
        }

        private void m_navTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu is cleared on every click, so an old menu never shows for another node.
            m_navTreeView.ContextMenuStrip = null;
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = null;
                if (m_navTreeView is Bentley.UI.Controls.WinForms.MultiSelectTreeView)
                {
                    // On a multi-select tree the menu uses the current selection and a right click
                    // does not change it.
                    node = m_navTreeView.SelectedNode;
                }
                else
                {
                    node = m_navTreeView.GetNodeAt(e.X, e.Y);
                }
                if (node != null)
                {
                    if (!(m_navTreeView is Bentley.UI.Controls.WinForms.MultiSelectTreeView))
                    {
                        m_navTreeView.SelectedNode = node;
                    }
                    if (node.Tag is TreeNodeTag)
                    {
                        NavNode navNode = ((TreeNodeTag)node.Tag).NavNode;
                        m_navTreeView.ContextMenuStrip = CreateMenuStripByNode(navNode);
                    }
                }
            }
        }

        /// <summary>
        /// Performs the Drag click operation and start Drag operation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (!AllowDrag)
                return;

            Hashtable selectedIds = new Hashtable(1);
            Hashtable extendParas = new Hashtable(1);//extendParas

            if (e.Button == MouseButtons.Left)
            {
                IDataObject dragData = null;
                TreeNode node = (TreeNode)e.Item;
                if (null != node)
                {
                    m_navTreeView.SelectedNode = node;
                    if (node.Tag is TreeNodeTag)
                    {
                        // Keep the source connection of the dragged node
                        m_dragConnection = GetConnection(node);
                        extendParas.Add(DragAndDropArgsRepositoryConnectionKey, m_dragConnection);

                        // Put navigation control with node into dictionary
                        NavNode navNode = ((TreeNodeTag)node.Tag).NavNode;
                        selectedIds.Add("DragNode", navNode);
                        // Set drag data
                        AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
                        dragData = dragNDropExecutor.ExecuteCommand(this.Session, selectedIds, extendParas);
                        // If return data convert to DataObject
                        if (dragData == null)
                        {
                            // Without data from the executor the dragged NavNode itself becomes
                            // the data.
                            dragData = new DataObject(navNode);
                        }
                    }
                }

                if (null != dragData)
                {
                    // start dragging
                    DoDragDrop(dragData, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                }
            }
        }

        private Hashtable GetHashtableForDragEvent(object sender, DragEventArgs eventArgs)
        {
            Hashtable selectedIds = new Hashtable();
            selectedIds.Add(NavigationControlId, NavigationControlId);
            selectedIds.Add(DragAndDropArgsSenderKey, sender);
            selectedIds.Add(DragAndDropArgsNavigationControlKey, this);
            selectedIds.Add(DragAndDropArgsRepositoryConnectionKey, GetConnection(this.m_navTreeView.SelectedNode));

            NavNode nodeAtPoint = null;
            if (null != eventArgs)
            {
                nodeAtPoint = this.GetNodeAt(PointToClient(new Point(eventArgs.X, eventArgs.Y)));
            }
            selectedIds.Add(DragAndDropArgsNavNodeAtPointKey, nodeAtPoint);
            return selectedIds;
        }

        /// <summary>
        /// The final release operation is performed by the DD event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!this.m_dragNDropTargetEventsEnabled)
            {
                return;
            }
            Hashtable selectedIds = GetHashtableForDragEvent(sender, e);
            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragDrop(this.Session, selectedIds, e);
        }

        /// <summary>
        /// The object enters the node bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!this.m_dragNDropTargetEventsEnabled)
            {
                return;
            }
            Hashtable selectedIds = GetHashtableForDragEvent(sender, e);
            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragEnter(this.Session, selectedIds, e);
        }

        /// <summary>
        /// The object leaves the node bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_DragLeave(object sender, System.EventArgs e)
        {
            if (!this.m_dragNDropTargetEventsEnabled)
            {
                return;
            }
            Hashtable selectedIds = GetHashtableForDragEvent(sender, null);
            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragLeave(this.Session, selectedIds, e);
        }

        /// <summary>
        /// Passes the drag over operation on to the drag and drop executor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!this.m_dragNDropTargetEventsEnabled)
            {
                return;
            }
            Hashtable selectedIds = GetHashtableForDragEvent(sender, e);
            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.DragOver(this.Session, selectedIds, e);
        }

        /// <summary>
        /// Updates the control cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
        {
            Hashtable selectedIds = GetHashtableForDragEvent(sender, null);
            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.GiveFeedback(this.Session, selectedIds, e);
        }

        /// <summary>
        /// Performs the cursor Leave, Enter and Esc keyboard operations during the drag operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_navTreeView_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
            Hashtable selectedIds = GetHashtableForDragEvent(sender, null);
            AUIDragNDropExecutor dragNDropExecutor = AUIDragNDropExecutor.GetInstance();
            dragNDropExecutor.QueryContinueDrag(this.Session, selectedIds, e);
        }

        /// <summary>
        /// Gets or sets whether the control will respond to drag and drop target events (for example Enter, Leave, DragOver and DragDrop).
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

        private void menuItem_Click(object sender, EventArgs e)
        {
            RepositoryConnection connection = this.SelectedNodeRepositoryConnection;

            AUICommandItem commandItem = null;
            ContextMenuItem menuItem = sender as ContextMenuItem;
            if (menuItem != null)
            {
                commandItem = menuItem.CommandItem;
            }
            else
            {
                MenuItemEx menuItem2 = sender as MenuItemEx;
                if (menuItem2 != null)
                {
                    commandItem = menuItem2.CommandItem;
                }
                else
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Sender is of invalid type"));
                }
            }

            AUICommandExecutor commandExecutor = AUICommandExecutor.GetInstance();
            IExtendedParameters parameters = null;
            if (commandItem.CommandArgs != null)
            {
                parameters = Bentley.Collections.ExtendedParameters.Create(commandItem.CommandArgs);
            }
            if (parameters != null)
            {
                if (parameters.ContainsKey("SelectionControlKey"))
                {
                    parameters.Remove("SelectionControlKey");
                }
                // SelectionControlKey always points at this control, replacing any value from the
                // command args.
                parameters.Add("SelectionControlKey", this);
            }
            if ((ExtendedParameters != null) && (ExtendedParameters.Count > 0))
            {
                if (parameters == null)
                {
                    parameters = Bentley.Collections.ExtendedParameters.Create();
                }
                foreach (KeyValuePair<string, object> parameter in ExtendedParameters)
                {
                    if (!parameters.ContainsKey(parameter.Key))
                    {
                        parameters.Add(parameter.Key, parameter.Value);
                    }
                }
            }

            commandExecutor.ExecuteCommand(connection, commandItem.CommandId, parameters);
        }

        /// <summary>
        /// Returns an ienumerable collection of <see cref="NavNode"/>s that have a check state of true.
        /// </summary>
        public IList<NavNode> GetAllCheckedNavNodes()
        {
            if (!m_navTreeView.CheckBoxes)
            {
                return null;
            }
            return getAllCheckedSubNavNodes(m_navTreeView.Nodes);
        }

        private IList<NavNode> getAllCheckedSubNavNodes(TreeNodeCollection nodes)
        {
            List<NavNode> getCheckedNodesList = new List<NavNode>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    // Assumes every checked node carries a TreeNodeTag.
                    getCheckedNodesList.Add(((TreeNodeTag)node.Tag).NavNode);
                }
                getCheckedNodesList.AddRange(getAllCheckedSubNavNodes(node.Nodes));
            }
            return getCheckedNodesList;
        }

        /// <summary>
        /// Gets or sets whether nodes should be repopulated with children nodes when
        /// new elements are requested from the navigation service. Repopulating nodes is the default setting
        /// and in some cases, this will also save on memory since only visible nodes that need to be displayed
        /// are provided with child nodes.
        /// This also has the benefit of updating the repository connections in the tree when switching
        /// the repository connections.
        /// </summary>
        /// <remarks>
        /// Performance | Memory Requirements
        /// Repopulate  | Faster
        /// Retain      | More Memory
        /// </remarks>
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
        /// Workaround method pending control enhancement - populates the child tree nodes.
        /// </summary>
        /// <param name="treeNode"></param>
        public void PopulateChildTreeNodes(TreeNode treeNode)
        {
            if (NodeNeedsUpdating(treeNode))
            {
                Cursor savedCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    RepositoryConnection conn = GetConnection(treeNode);
                    TreeNodeTag tag = treeNode.Tag as TreeNodeTag;
                    if (tag == null)
                    {
                        return;
                    }
                    NavNode parentNavNode = this.GetNavNodeFromTreeNode(treeNode);

                    // Get the paged nodes first!
                    PageableContainer<NavNode> empty = m_navigationService.GetChildren(conn, parentNavNode, m_pagesize, ExtendedParameters);

                    // Populate the given treeview node with nodes accodingly.
                    treeNode.Nodes.Clear();
                    PopulateTreeNodes(conn, treeNode.Nodes, empty.ElementsInAllPages.GetEnumerator());
                    // Not disposed if population throws.
                    empty.Dispose();
                }
                finally
                {
                    Cursor.Current = savedCursor;
                }
            }
        }

        /// <summary>
        /// Determines whether to populate node when the node is expended. Return true if nodes needs to repopuate or
        /// there's empty node need to populate.
        /// </summary>
        /// <param name="treeNode">Node to checked.</param>
        /// <returns>True if the node needs to populate, false otherwise.</returns>
        private bool NodeNeedsUpdating(TreeNode treeNode)
        {
            // Children are loaded again on each expand when repopulation is on; otherwise only a
            // single blank placeholder calls for loading.
            return (m_repopulateTreeNodes || (treeNode.Nodes.Count == 1 && treeNode.Nodes[0].Text == string.Empty));
        }


        /// <summary>
        /// Occurs when selection is changed, but the selection can be cancelled before it really happends, thereby stoping the change.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.CancelEventArgs> SelectChanging
        {
            add
            {
                EventHandler<System.ComponentModel.CancelEventArgs> previousHandler;
                EventHandler<System.ComponentModel.CancelEventArgs> currentHandler = SelectChanging_d;
                do
                {
                    previousHandler = currentHandler;
                    EventHandler<System.ComponentModel.CancelEventArgs> newHandler = (EventHandler<System.ComponentModel.CancelEventArgs>)Delegate.Combine(previousHandler, value);
                    // Handlers are added by compare-and-swap, so two threads adding at once do not
                    // lose a handler.
                    currentHandler = Interlocked.CompareExchange(ref SelectChanging_d, newHandler, previousHandler);
                } while (currentHandler != previousHandler);

        }
            remove
            {
                EventHandler<System.ComponentModel.CancelEventArgs> previousHandler;
                EventHandler<System.ComponentModel.CancelEventArgs> currentHandler = SelectChanging_d;
                do
                {
                    previousHandler = currentHandler;
                    EventHandler<System.ComponentModel.CancelEventArgs> newHandler = (EventHandler<System.ComponentModel.CancelEventArgs>)Delegate.Remove(previousHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref SelectChanging_d, newHandler, previousHandler);
                } while (currentHandler != previousHandler);
            }
        }

        /// <summary>
        /// Occurs when selection is changed, but the selection can be cancelled in the event handler.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.CancelEventArgs> SelectChanged
        {
            add
            {
                EventHandler<System.ComponentModel.CancelEventArgs> previousHandler;
                EventHandler<System.ComponentModel.CancelEventArgs> currentHandler = SelectChanged_d;
                do
                {
                    previousHandler = currentHandler;
                    EventHandler<System.ComponentModel.CancelEventArgs> newHandler = (EventHandler<System.ComponentModel.CancelEventArgs>)Delegate.Combine(previousHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref SelectChanged_d, newHandler, previousHandler);
                } while (currentHandler != previousHandler);

        }
            remove
            {
                EventHandler<System.ComponentModel.CancelEventArgs> previousHandler;
                EventHandler<System.ComponentModel.CancelEventArgs> currentHandler = SelectChanged_d;
                do
                {
                    previousHandler = currentHandler;
                    EventHandler<System.ComponentModel.CancelEventArgs> newHandler = (EventHandler<System.ComponentModel.CancelEventArgs>)Delegate.Remove(previousHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref SelectChanged_d, newHandler, previousHandler);
                } while (currentHandler != previousHandler);
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Keys.Apps == keyData)
            {
                if (SelectedNode != null)
                {
                    ContextMenuStrip contextMenu = CreateMenuStripByNode(SelectedNode);
                    if (contextMenu != null)
                    {
                        // The menu is attached to the selected node and shown by the tree for the
                        // Apps key.
                        m_navTreeView.SelectedNode.ContextMenuStrip = contextMenu;
                        return true;
                    }
                }
                return false;
            }
            else if (Keys.F5 == keyData)
            {
                // F5 refreshes and keeps expanded nodes open.
                Refresh(true);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static Bentley.Logging.ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.EC.Controls");
    }
}
