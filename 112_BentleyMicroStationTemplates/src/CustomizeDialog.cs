/*
 * Hosts a two-tab editor, one tab for tool and task trees and one for icons, under a menu bar, and
 * routes data-tree edit requests from TemplateExtensionManager to the tools control. The
 * constructor registers the dialog in TemplateExtensionManager.ECXDataTreeEditDialogs and restores
 * the last tab from ApplicationState, DialogClosing removes it again, and the destroy handler
 * clears TemplateManager.CustomizeDialog. The static helpers edit tool box trees: they insert
 * separators and containers by renumbering the sort values of later siblings and writing each node
 * to the design file. They paste clipboard XML by rewriting its icon references, importing it
 * between shifted sort-value bands, renumbering every node from 1, and rebuilding the visible
 * children from the data.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.MicroStation;
using Bentley.MicroStation.Templates;
using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;
using Bentley.ResourceManagement;
using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Threading;
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Interop;
using MSWinForms = Bentley.MicroStation.WinForms;
namespace Bentley.MicroStation.Templates
    {
        using Session = Bentley.Internal.MicroStation.Session;
    /// <summary>
    /// CustomizeDialog.cs: Customize dialog
    /// </summary>
    public class CustomizeDialog : Bentley.MicroStation.WinForms.Adapter,  IECXDataTreeEditDialogs
        {
        #region Windows Form Designer generated code
        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TabPage     ToolsTabPage;
        private System.Windows.Forms.TabPage     IconsTabPage;
        private System.Windows.Forms.Panel TabControlPanel;
        /// <summary>
        /// Besides being docked at the top, this menu is also assigned as the form's MainMenuStrip
        /// in InitializeComponent.
        /// </summary>
        private CustomizeMenu MainMenuBar;

        /// <summary>
        /// Builds the control hierarchy: the dialog holds the panel and menu, the panel holds the
        /// tab control, and each tab page holds one editor filled to its size. Layout is suspended
        /// on every container before setup and resumed afterwards, so the docking is computed once.
        /// The icon editor is built with the template manager add-in, and the menu loads its items
        /// here, before the constructor loads its DgnLib items.
        /// </summary>
        private void InitializeComponent()
            {
            TabControlPanel = new System.Windows.Forms.Panel();
            TabControl = new System.Windows.Forms.TabControl();
            ToolsTabPage = new System.Windows.Forms.TabPage();
            IconsTabPage = new System.Windows.Forms.TabPage();
            MainMenuBar = new Bentley.MicroStation.Templates.CustomizeMenu();
            EditToolsUserControl = new Bentley.MicroStation.Templates.EditToolsControl();
            IconEditorUserControl = new Bentley.MicroStation.Templates.Support.IconEditorControl(TemplateManagerApp.TemplateManagerAddIn);
            IconsTabPage.SuspendLayout();
            ToolsTabPage.SuspendLayout();
            MainMenuBar.SuspendLayout();
            EditToolsUserControl.SuspendLayout();
            this.IconEditorUserControl.SuspendLayout();
            TabControlPanel.SuspendLayout();
            TabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabControlPanel
            // 
            TabControlPanel.Controls.Add(TabControl);
            TabControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            TabControlPanel.Location = new System.Drawing.Point(0, 0);
            TabControlPanel.Name = "TabControlPanel";
            TabControlPanel.Size = new System.Drawing.Size(696, 481);
            TabControlPanel.TabIndex = 1;
            // 
            // TabControl
            // 
            TabControl.Controls.Add(this.ToolsTabPage);
            TabControl.Controls.Add(this.IconsTabPage);
            TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            TabControl.Location = new System.Drawing.Point(0, 0);
            TabControl.Name = "TabControl";
            TabControl.SelectedIndex = 0;
            TabControl.Size = new System.Drawing.Size(696, 481);
            TabControl.TabIndex = 1;
            // 
            // ToolsTabPage
            // 
            this.ToolsTabPage.Controls.Add(this.EditToolsUserControl);
            this.ToolsTabPage.Location = new System.Drawing.Point(4, 22);
            this.ToolsTabPage.Name = "ToolsTabPage";
            this.ToolsTabPage.Size = new System.Drawing.Size(706, 455);
            this.ToolsTabPage.TabIndex = 0;
            this.ToolsTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            //  EditToolsUserControl
            //
            this.EditToolsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditToolsUserControl.Location = new System.Drawing.Point(0, 0);
            this.EditToolsUserControl.Name = "EditToolsUserControl";
            this.EditToolsUserControl.Size = new System.Drawing.Size(690, 470);
            this.EditToolsUserControl.TabIndex = 0;
            // 
            // IconsTabPage
            // 
            this.IconsTabPage.Controls.Add(this.IconEditorUserControl);
            this.IconsTabPage.Location = new System.Drawing.Point(4, 22);
            this.IconsTabPage.Name = "IconsTabPage";
            this.IconsTabPage.Size = new System.Drawing.Size(706, 455);
            this.IconsTabPage.TabIndex = 1;
            this.IconsTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // IconEditorUserControl
            // 
            this.IconEditorUserControl.Location = new System.Drawing.Point(0, 0);
            this.IconEditorUserControl.Name = "IconEditorUserControl";
            this.IconEditorUserControl.Size = new System.Drawing.Size(690, 470);
            this.IconEditorUserControl.TabIndex = 1;
            this.IconEditorUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // MainMenuBar
            // 
            MainMenuBar.BackColor = System.Drawing.SystemColors.MenuBar;
            MainMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            MainMenuBar.Location = new System.Drawing.Point(0, 0);
            MainMenuBar.Name = "MainMenuBar";
            MainMenuBar.Size = new System.Drawing.Size(604, 24);
            MainMenuBar.TabIndex = 0;
            MainMenuBar.Load();
            // 
            // CustomizeDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(696, 481);
            this.Controls.Add(TabControlPanel);
            this.Controls.Add(this.MainMenuBar);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.MainMenuStrip = this.MainMenuBar;
            this.ToolsTabPage.ResumeLayout(false);
            this.ToolsTabPage.PerformLayout();
            this.IconsTabPage.ResumeLayout(false);
            this.IconsTabPage.PerformLayout();
            MainMenuBar.ResumeLayout(false);
            this.IconEditorUserControl.ResumeLayout(false);
            EditToolsUserControl.ResumeLayout(false);
            TabControlPanel.ResumeLayout(false);
            TabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            }
        #endregion
        /// <summary>
        /// The tools editor that receives almost every forwarded data-tree call; the icon editor
        /// below only gets list loading and clearing.
        /// </summary>
        internal EditToolsControl EditToolsUserControl;
        internal Bentley.MicroStation.Templates.Support.IconEditorControl IconEditorUserControl;

        /// <summary>
        /// Must run after InitializeComponent, because it writes into the tab pages created there;
        /// each text comes from TemplateExtensionManager's localized strings.
        /// </summary>
        private void SetLocalizedLabels()
            {
            this.Text                  = GetString("TITLE_Customize");
            this.ToolsTabPage.Text     = GetString("TAB_Tools");
            this.IconsTabPage.Text     = GetString("TAB_Icons");
            }

        public void DesignFileOpened()
            {
            // Reloads the DgnLib-defined menu items for the newly opened file, then queues the
            // "CUSTOMIZE DIALOG" key-in as if it came from a menu, so the dialog is brought back
            // through normal command processing.
            MainMenuBar.LoadDgnLibMenuItems(false, true);
            Bentley.Internal.MicroStation.Session.Instance.EnqueueKeyinFrom("CUSTOMIZE DIALOG", Session.InputSource.FromMenu, false);
            }
        
        public void DesignFileClosing()
            {
            // Hides the dialog, empties the icon list and stops property-grid change processing on
            // all five edited trees, but leaves the dialog registered in ECXDataTreeEditDialogs,
            // unlike DialogClosing.
            Hide();
            IconEditorUserControl.ClearListView();
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.ToolBoxDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.TaskDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.MainTaskDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.MenuDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.ContextMenuDataTree);
            }
        
        public void DialogClosing()
            {
            // Runs from the form's Closing event; change processing is cleared on the same five
            // trees as in DesignFileClosing before the dialog takes itself out of the edit-dialog
            // list, so no further tree notifications reach it.
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.ToolBoxDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.TaskDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.MainTaskDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.MenuDataTree);
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(TemplateExtensionManager.ContextMenuDataTree);
            TemplateExtensionManager.ECXDataTreeEditDialogs.Remove(this);
            }
        
        // IECXDataTreeEditDialogs
        public void ClearPropertyGridInstanceChangeProcessing(ECXDataTree dataTree)
            {
            // Implements the edit-dialog contract by forwarding to the tools control, which owns
            // the property grids.
            EditToolsUserControl.ClearPropertyGridInstanceChangeProcessing(dataTree);
            }
        
        // IECXDataTreeEditDialogs
        public void EnablePropertyGridInstanceChangeProcessing(ECXDataTree dataTree, bool enable, IECPropertyValue changedProperty)
            {
            // Forwarded unchanged; the tools control decides what turning processing on or off
            // means for the given tree and changed property.
            EditToolsUserControl.EnablePropertyGridInstanceChangeProcessing(dataTree, enable, changedProperty);
            }

        // IECXDataTreeEditDialogs
        public void RefreshTreeData(ECXDataTree dataTree)
            {
            // Forwarded to the tools control, which redraws the given tree from its data.
            EditToolsUserControl.RefreshTreeData(dataTree);
            }

        // IECXDataTreeEditDialogs
        public void RefreshNamedToolLabels()
            {
            // Forwarded to the tools control; the icon tab takes no part in label refreshes.
            EditToolsUserControl.RefreshNamedToolLabels();
            }

        // IECXDataTreeEditDialogs
        public void SelectNodeToEdit(ECXDataTreeNode dataNode)
            {
            // A null node is ignored. A node is handled only when its parent tree is one of the
            // five trees the tools tab edits; nodes from any other tree are dropped silently.
            if (null == dataNode)
                return;

            ECXDataTree parentDataTree = dataNode.ParentTree;

            if  ((parentDataTree == TemplateExtensionManager.ToolBoxDataTree)
                || (parentDataTree == TemplateExtensionManager.TaskDataTree)
                || (parentDataTree == TemplateExtensionManager.MainTaskDataTree)
                || (parentDataTree == TemplateExtensionManager.MenuDataTree)
                || (parentDataTree == TemplateExtensionManager.ContextMenuDataTree))
                {
                // Switches to the Tools tab first, so the selection is made in a visible control;
                // this also fires the tab-change handler, which stores the new index in
                // ApplicationState.
                if (ToolsTabPage != TabControl.SelectedTab)
                    {
                    TabControl.SelectedTab = ToolsTabPage;
                    }

                EditToolsUserControl.SelectNodeToEdit(dataNode);
                }
            }
        
        
        // IECXDataTreeEditDialogs
        public void RefreshPropertyGridData(ECXDataTree dataTree)
            {
            // Forwarded to the tools control so the property grid shows current values for that
            // tree.
            EditToolsUserControl.RefreshPropertyGridData(dataTree);
            }
        
        private string GetString(string key)
            {
            // All labels in this dialog resolve through this one lookup in
            // TemplateExtensionManager.
            return TemplateExtensionManager.GetLocalizedString(key);
            }
        
        /// <summary>   
        /// Constructs the CustomizeDialog object and initializes it. 
        /// </summary>
        public CustomizeDialog()
            {
            // Double buffering is enabled before any child control exists, cutting flicker when
            // the tabs redraw.
            SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeComponent();
            this.MaximizeBox = false;

            SetLocalizedLabels();

            // Restores the tab chosen in an earlier session; the SelectedIndexChanged handler is
            // attached only afterwards, so this assignment does not run it.
            TabControl.SelectedIndex = TemplateExtensionManager.ApplicationState.TabIndex;

            // Because the handler did not run above, the icon list is loaded here when the
            // restored tab is Icons; otherwise it waits until that tab is first chosen.
            if (TabControl.TabPages.IndexOf(this.IconsTabPage) == TabControl.SelectedIndex)
                {
                IconEditorUserControl.LoadListView();
                }

            // Closing leads to DialogClosing, which deregisters the dialog; destroying the handle
            // clears the manager's reference to this form.
            this.Closing           += new CancelEventHandler(HandleDialogClosing);
            this.HandleDestroyed   += new EventHandler(HandleDialogDestroyed);

            TabControl.SelectedIndexChanged += new EventHandler(HandleTabControlIndexChanged);

            // Attaches the form as a top-level window whose lifetime is matched to the template
            // manager add-in.
            AttachAsTopLevelForm((IMatchLifetime)TemplateManagerApp.TemplateManagerAddIn, true, "Customize-Tools and Task");

            // The help namespace and help tag are taken from expanded configuration variables, so
            // the help target can be changed in configuration.
            SetHelpInfo(MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), MdlConfigVar.GetExpandedConfigVar("_USTN_HELPTAG_CUSTOMIZE"));
            // From here on TemplateExtensionManager can reach this dialog through its edit-dialog
            // list; DialogClosing removes it.
            TemplateExtensionManager.ECXDataTreeEditDialogs.Add(this);
            MainMenuBar.LoadDgnLibMenuItems(false, true);
            }
        
        void HandleTabControlIndexChanged(object sender, EventArgs e)
            {
            // Any sender other than a TabControl is ignored.
            TabControl tc = sender as TabControl;

            if (null == tc)
                return;

            // Saves the index in shared application state, which is where the constructor reads
            // the starting tab from.
            TemplateExtensionManager.ApplicationState.TabIndex = tc.SelectedIndex;

            // The icon list loads every time the Icons tab becomes selected, so it is refilled
            // after DesignFileClosing has cleared it.
            if (this.IconsTabPage == tc.SelectedTab)
                {
                IconEditorUserControl.LoadListView();
                }
            }
        
        void HandleDialogClosing(Object sender, CancelEventArgs e)
            {
            DialogClosing();
            }

        void HandleDialogDestroyed(Object sender, EventArgs e)
            {
            // Drops the manager's reference once the window handle is gone, so it never points at
            // a destroyed form.
            TemplateManager.CustomizeDialog = null;
            }
        
        /// <summary>
        /// Sorts the data nodes, not the TreeView nodes, by their sort values; returns at once when
        /// the owner has no direct children.
        /// </summary>
        internal static void SortChildNodes(IECXDataTreeNodeCollectionOwner parent)
            {
            if (parent.GetNodeCount(false) == 0)
                return;

            ECXDataTreeNodeCollection children = parent.Nodes;

            if (children != null)
                {
                children.SortDataNodes();
                }
            }
            
        /// <summary>
        /// Delegates to TemplateExtensionManager with its flag set to true; the rules for a valid
        /// name are defined there.
        /// </summary>
        internal static bool ValidateName(string name)
            {
            return TemplateExtensionManager.ValidateNodeName(name, true);
            }
            
        /// <summary>
        /// Depth-first search: true when the target is one of the dragged nodes or lies anywhere
        /// beneath one of them; an empty collection gives false.
        /// </summary>
        internal static bool TargetNodeIsInDragCollection(ICollection dragCollection, TreeNode target)
            {
            foreach (TreeNode node in dragCollection)
                {
                if (node.Equals(target))
                    return true;
                
                if (TargetNodeIsInDragCollection(node.Nodes, target))
                    return true;
                }
            
            return false;
            }

        /// <summary>
        /// Every element is cast to ToolBoxEntryNode, so the collection must hold only that type.
        /// Returns true as soon as any dragged node, or any of its descendants at any depth, is
        /// read-only.
        /// </summary>
        internal static  bool AnyToolDragNodeNotInActiveFile(ICollection dragCollection)
            {
            foreach (ToolBoxEntryNode node in dragCollection)
                {
                if (node.IsReadOnly)
                    return true;
                else if (AnyToolDragNodeNotInActiveFile(node.Nodes))
                    return true;
                }

            return false;
            }

        internal static string GetNextAvailableName(string baseName, IECXDataTreeNodeCollectionOwner nodeCollectionOwner)
            {
            // Delegates to TemplateExtensionManager, which checks the names already used under the
            // given owner.
            return TemplateExtensionManager.GetNextAvailableName(baseName, nodeCollectionOwner);
            }

        /// <summary>
        /// Inserts a separator next to the selected tool or, for an expanded container, inside it.
        /// Nothing happens for a folder or the root. Every renumbered sibling and the new node are
        /// written to the design file, and the undo marker is flagged as modified.
        /// </summary>
        internal static void CreateNewToolSeparator(ToolBoxEntryNode currentTreeNode, ECXDataTree dataTree, UndoMark marker)
            {
            ToolBoxEntryNode selectedTreeNode      = currentTreeNode;

            if (ToolBoxEntryNodeType.Folder == selectedTreeNode.NodeType)
                return;

            IECXDataTreeNodeCollectionOwner targetDataOwner = null;
            ToolBoxEntryNode                targetTreeNode  = selectedTreeNode;
            int                             insertIndex     = 1;
            int                             nodeSortValue   = 1;
            int                             nodeCount       = 0;

            if (ToolBoxEntryNodeType.Folder == selectedTreeNode.NodeType)
                return;

            // Only non-root nodes reach the insertion code; a root selection falls to the final
            // else and returns.
            if (selectedTreeNode.NodeType != ToolBoxEntryNodeType.Root)
                {
                targetTreeNode = (selectedTreeNode.Parent) as ToolBoxEntryNode;

                // When the selected node is an expanded container, or its parent is a folder, the
                // selected node itself becomes the target: the separator is appended, and the
                // child count is used as its sort value.
                if  (   ((ToolBoxEntryNodeType.ToolContainer == selectedTreeNode.NodeType) && (selectedTreeNode.IsExpanded))
                    ||  (ToolBoxEntryNodeType.Folder == targetTreeNode.NodeType)
                    )
                    {
                    targetTreeNode  = selectedTreeNode;
                    targetDataOwner = targetTreeNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                    nodeCount       = targetTreeNode.GetNodeCount(false);
                    insertIndex     = -1;
                    nodeSortValue   = nodeCount;
                    }
                else
                    {
                    // Otherwise the separator goes right after the selected node in its parent.
                    // Example: the selected node has sort value 5 at index 2 and siblings at
                    // indexes 3 and 4 with values 6 and 7; the separator gets 6 and the siblings
                    // become 7 and 8.
                    targetTreeNode      = (selectedTreeNode.Parent) as ToolBoxEntryNode;
                    targetDataOwner     = targetTreeNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                    nodeCount           = targetTreeNode.GetNodeCount(false);
                    nodeSortValue       = selectedTreeNode.DataTreeNode.SortValue + 1;
                    insertIndex         = selectedTreeNode.Index + 1;
                    int currSortValue   = nodeSortValue + 1;

                    // Renumbers each later sibling upward from the separator's value plus one, so
                    // no two siblings share a sort value, and saves each one at once.
                    for (int i = insertIndex; i < nodeCount; ++i)
                        {
                        ToolBoxEntryNode node = (ToolBoxEntryNode) targetTreeNode.Nodes[i];
                        ECXDataTreeNode dataNode = node.DataTreeNode;

                        if (null != dataNode)
                            {
                            dataNode.SortValue = currSortValue++;
                            dataNode.WriteToDesignFile(false);
                            marker.Modified = true;
                            }
                        }
                    }
                }
            else
                return;

            // No separator is made when the target has no data owner, for example when its
            // ToolBoxData is not a node collection owner.
            if ((null != targetTreeNode) && (null != targetDataOwner))
                {
                // The label comes from the localized "LABEL_NewSeparator" string, and the default
                // separator data is filled in before the first write.
                ECXDataTreeNode newData = new ECXDataTreeNode(dataTree, TemplateManager.GetLocalizedString("LABEL_NewSeparator"), targetDataOwner, nodeSortValue, false);
                TemplateExtensionManager.CreateDefaultToolSeparatorData(newData);
                newData.WriteToDesignFile(false);
                marker.Modified = true;
                
                MultiSelectTreeView msTreeView = targetTreeNode.TreeView as MultiSelectTreeView;
                msTreeView.BeginUpdate();
                ToolBoxEntryNode newTreeNode = new ToolBoxEntryNode(newData);
                
                if (null == newTreeNode)
                    return;

                // Inserts at the computed index only when it falls inside the existing children;
                // an index of -1, or one equal to the count because the selected node was last,
                // appends instead.
                if (nodeCount > 0 && insertIndex >= 0 && insertIndex < nodeCount)
                    {// insert the new node after the selected node.
                    targetTreeNode.Nodes.Insert(insertIndex, newTreeNode);
                    }
                else
                    {// append the new node at the end.
                    targetTreeNode.Nodes.Add(newTreeNode);
                    }

                // The new node is scrolled into view before EndUpdate; then the data children are
                // re-sorted and the task tools refreshed so other views show the separator.
                newTreeNode.EnsureVisible();
                msTreeView.EndUpdate();
                SortChildNodes(targetDataOwner);
                TemplateExtensionManager.RefreshTaskTools();
                }
            }

        /// <summary>
        /// Creates a container with a unique name, either as the last child of a selected folder or
        /// container, or just after a selected tool in its parent. Returns null for the root or
        /// when no data owner is found. With makeVisible set, the new node is selected and put into
        /// label edit for immediate renaming.
        /// </summary>
        internal static ToolBoxEntryNode CreateNewToolContainer(ToolBoxEntryNode selectedTreeNode, bool makeVisible, string containerImageKey, string newContainerName, ECXDataTree dataTree, UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner targetDataOwner = null;
            ToolBoxEntryNode                targetTreeNode  = selectedTreeNode;
            int                             nodeSortValue   = 1;
            int                             insertIndex     = 1;

            // Inside a folder or container the new data gets sort value -1 and the tree index
            // equals the current child count, so the tree node is added after all existing
            // children.
            if ((ToolBoxEntryNodeType.Folder == selectedTreeNode.NodeType) || (ToolBoxEntryNodeType.ToolContainer == selectedTreeNode.NodeType))
                {
                targetTreeNode  = selectedTreeNode;
                targetDataOwner = selectedTreeNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                nodeSortValue   = -1;
                insertIndex     = targetTreeNode.GetNodeCount(false);
                }
            else if (selectedTreeNode.NodeType != ToolBoxEntryNodeType.Root)
                {
                targetTreeNode      = (selectedTreeNode.Parent) as ToolBoxEntryNode;
                targetDataOwner     = targetTreeNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                // After a plain tool, the same scheme as for separators applies: the new container
                // takes the selected value plus one and later siblings move up, each saved to the
                // design file.
                nodeSortValue       = selectedTreeNode.DataTreeNode.SortValue + 1;
                insertIndex         = selectedTreeNode.Index + 1;
                int currSortValue   = nodeSortValue + 1;

                for (int i = insertIndex; i < targetTreeNode.GetNodeCount(false); ++i)
                    {
                    ToolBoxEntryNode node = targetTreeNode.Nodes[i] as ToolBoxEntryNode;
                    ECXDataTreeNode dataNode = node.DataTreeNode;

                    if (null != dataNode)
                        {
                        dataNode.SortValue = currSortValue++;
                        dataNode.WriteToDesignFile(false);
                        marker.Modified = true;
                        }
                    }
                }
            else
                return null;

            if ((null != targetTreeNode) && (null != targetDataOwner))
                {
                // The requested name is made unique among the owner's children, and default tool
                // data is filled in before the node is wrapped for the tree.
                ECXDataTreeNode newData = new ECXDataTreeNode(dataTree, GetNextAvailableName(newContainerName, targetDataOwner), targetDataOwner, nodeSortValue, true);
                TemplateExtensionManager.CreateDefaultToolData(newData);
                ToolBoxEntryNode newTrashBin = new ToolBoxEntryNode(newData);
                newTrashBin.ImageKey         = containerImageKey;

                if (null != newTrashBin)
                    {
                    // The data is written and sorted before the tree node is inserted; the tree
                    // position comes from the index computed earlier, not from the sort.
                    newData.WriteToDesignFile(false);
                    marker.Modified = true;
                    SortChildNodes(targetDataOwner);

                    if (targetTreeNode.GetNodeCount(false) > 0)
                        targetTreeNode.Nodes.Insert(insertIndex, newTrashBin);
                    else
                        targetTreeNode.Nodes.Add(newTrashBin);

                    // Scrolls to the node, gives the tree focus, makes the node the only selection
                    // and starts label editing.
                    if (makeVisible)
                        {
                        newTrashBin.EnsureVisible();
                        MultiSelectTreeView msTreeView = newTrashBin.TreeView as MultiSelectTreeView;

                        if (null != msTreeView)
                            {
                            msTreeView.Select();
                            msTreeView.SelectNode(newTrashBin, false, false);
                            }

                        newTrashBin.BeginEdit();
                        }
                    return newTrashBin;
                    }
                }

            return null;
            }
            
        internal static bool ClipboardDataContainsAppToolRefs()
            {
            // Only clipboard data of the ClipBoardNodeData type whose description is
            // "ToolBoxTreeNodes" is inspected; anything else, including an empty clipboard, gives
            // false.
            IDataObject cbData = Clipboard.GetDataObject();

            if (null != cbData)
                {
                ClipBoardNodeData cbNodeData = (ClipBoardNodeData) cbData.GetData(typeof(ClipBoardNodeData));

                if (   (null == cbNodeData)
                    || (!cbNodeData.DataDescription.Equals("ToolBoxTreeNodes"))
                   )
                    {
                    return false;
                    }

                XmlDocument XmlDoc = new XmlDocument();
                // With no resolver, loading the XML does not fetch external entities or DTDs.
                XmlDoc.XmlResolver = null;
                XmlDoc.LoadXml(cbNodeData.XmlNodeData);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(XmlDoc.NameTable);
                nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

                // The element named by the data description is the root of the copied nodes; if it
                // is absent the answer is false.
                XmlNode rootXmlNode = XmlDoc.SelectSingleNode(cbNodeData.DataDescription, nsmgr);

                if (null == rootXmlNode)
                    return false;

                // The XPath starts with "//", so it searches the whole document for UIType
                // elements whose text is exactly "ApplicationToolRef"; one match is enough to
                // return true.
                XmlNodeList appToolRefUINodes = rootXmlNode.SelectNodes("//NodeData/ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType[.=\"ApplicationToolRef\"]", nsmgr);

                if (appToolRefUINodes.Count > 0)
                    {
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Builds a tree node for each data node and recurses into data nodes that allow children
        /// and have some, so the tree mirrors the data at every depth. When isMicroStationTool is
        /// set, each created node, nested ones included, gets the tree's font in italics.
        /// </summary>
        internal static void LoadToolBoxEntryNodeFromDataTree(TreeNodeCollection treeNodes, ECXDataTreeNodeCollection dataNodes, bool isMicroStationTool, MultiSelectTreeView msTreeView)
            {
            foreach (ECXDataTreeNode data in dataNodes)
                {
                ToolBoxEntryNode toolBoxEntryNode = null;

                if (data.AllowChildren)
                    {
                    toolBoxEntryNode = new ToolBoxEntryNode(data);
                    treeNodes.Add(toolBoxEntryNode);
                    if (data.GetNodeCount(false) > 0)
                        LoadToolBoxEntryNodeFromDataTree(toolBoxEntryNode.Nodes, data.Nodes, isMicroStationTool, msTreeView);
                    }
                else
                    {
                    toolBoxEntryNode = new ToolBoxEntryNode(data);
                    treeNodes.Add(toolBoxEntryNode);
                    }

                if (isMicroStationTool)
                    toolBoxEntryNode.NodeFont = new System.Drawing.Font(msTreeView.Font, FontStyle.Italic);
                }
            }
            
        /// <summary>
        /// Pastes clipboard XML relative to a target node. Existing siblings get sort values
        /// shifted by plus or minus 40000 around the paste point, and the XML is imported with an
        /// interval of 1 or 20000. Nodes whose value lands from the interval up to 39999 are
        /// counted as pasted. Then all nodes are renumbered from 1 and saved, and the visible
        /// children are rebuilt. insertStartIndex and numPasted are set to match the hilightIndex
        /// and numToHilight parameters of SelectPastedTreeNodes.
        /// </summary>
        internal static TreeNode PasteToolClipboardData(TreeNode pasteLocationTreeNode, ClipBoardNodeData cbData, ECXDataTree dataTree, DropHints dropHints, ref int insertStartIndex, ref int numPasted, bool copyIntoTree)
            {
            int sortValueInterval = 1;
            int baseSortValue     = 1;
            numPasted             = 0;
            ToolBoxEntryNode pasteLocationToolBoxEntryNode   = pasteLocationTreeNode as ToolBoxEntryNode;
            TreeNode parentTreeNode = pasteLocationTreeNode;
            IECXDataTreeNodeCollectionOwner collectionOwner = null;

            // Nothing is pasted onto a node that is not a tool box entry or is read-only.
            if ((null == pasteLocationToolBoxEntryNode) || (true == pasteLocationToolBoxEntryNode.IsReadOnly))
                return null;
            
            // Onto a folder, the paste goes inside with interval 20000 and starts after the
            // existing children; existing values are not shifted, so children already below 20000
            // are not counted as pasted.
            if  (pasteLocationToolBoxEntryNode.NodeType == ToolBoxEntryNodeType.Folder)
                {
                collectionOwner               = pasteLocationToolBoxEntryNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                sortValueInterval  = 20000;
                insertStartIndex              = pasteLocationToolBoxEntryNode.Nodes.Count;
                }
            else
                {
                ECXDataTreeNode dataTreeNode  = pasteLocationToolBoxEntryNode.DataTreeNode;

                if (pasteLocationToolBoxEntryNode.NodeType == ToolBoxEntryNodeType.ToolContainer)
                    {
                    // Inside a container the rules match the folder case: interval 20000, starting
                    // after the current children.
                    if (dropHints == DropHints.Inside)
                        {
                        collectionOwner               = pasteLocationToolBoxEntryNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                        sortValueInterval  = 20000;
                        insertStartIndex              = pasteLocationToolBoxEntryNode.Nodes.Count;
                        }
                    else if (dropHints == DropHints.After)
                        {
                        // After an expanded container, the paste becomes its first children: every
                        // existing child moves up by 40000, and the container's data node itself
                        // is the owner.
                        if (pasteLocationToolBoxEntryNode.IsExpanded)
                            {
                            collectionOwner   = dataTreeNode;
                            sortValueInterval      = 1;
                            insertStartIndex      = 0;

                            if (collectionOwner.GetNodeCount(false) > 0)
                                {
                                foreach (ECXDataTreeNode dataNode in collectionOwner.Nodes)
                                    dataNode.SortValue = dataNode.SortValue + 40000;
                                }
                            }
                        else
                            {
                            // After a collapsed container, the paste goes into the parent after
                            // it. Example: siblings 1, 2, 3 with base 2 become -39999, -39998 and
                            // 40003; two pasted nodes between them are then renumbered 3 and 4,
                            // and the last sibling becomes 5.
                            baseSortValue         = dataTreeNode.SortValue;
                            parentTreeNode        = pasteLocationToolBoxEntryNode.Parent;
                            sortValueInterval      = 1;
                            insertStartIndex      = pasteLocationToolBoxEntryNode.Index + 1;
                            ToolBoxEntryNode toolBoxEntryNode = parentTreeNode  as ToolBoxEntryNode;

                            if (null == toolBoxEntryNode)
                                return null;

                            collectionOwner       = toolBoxEntryNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;

                            if (null == collectionOwner)
                                return null;

                            if (collectionOwner.GetNodeCount(false) > 0)
                                {
                                foreach (ECXDataTreeNode dataNode in collectionOwner.Nodes)
                                    {
                                    if (dataNode.SortValue > baseSortValue)
                                        dataNode.SortValue       = dataNode.SortValue + 40000;
                                    else
                                        dataNode.SortValue       = dataNode.SortValue + -40000;
                                    }
                                }
                            }
                        }
                    else
                        {
                        // Before a container, the base node itself counts as following (>=), so it
                        // moves up along with the later siblings and the paste starts at its
                        // index.
                        baseSortValue         = dataTreeNode.SortValue;
                        parentTreeNode        = pasteLocationToolBoxEntryNode.Parent;
                        sortValueInterval        = 1;
                        insertStartIndex        = pasteLocationToolBoxEntryNode.Index;
                        ToolBoxEntryNode toolBoxEntryNode = parentTreeNode as ToolBoxEntryNode;

                        if (null == toolBoxEntryNode)
                            return null;

                        collectionOwner       = toolBoxEntryNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;

                        if (null == collectionOwner)
                            return null;

                        if (collectionOwner.GetNodeCount(false) > 0)
                            {
                            foreach (ECXDataTreeNode dataNode in collectionOwner.Nodes)
                                {
                                if (dataNode.SortValue >= baseSortValue)
                                    dataNode.SortValue       = dataNode.SortValue + 40000;
                                else
                                    dataNode.SortValue       = dataNode.SortValue + -40000;
                                }
                            }
                        }
                    }
                else
                    {
                    // For a plain tool the paste goes into its parent, at its index for Before and
                    // after it otherwise; only After keeps the base node in the lower band.
                    baseSortValue         = dataTreeNode.SortValue;
                    parentTreeNode        = pasteLocationToolBoxEntryNode.Parent;
                    sortValueInterval  = 1;

                    if (dropHints == DropHints.Before)
                        {
                        insertStartIndex = pasteLocationToolBoxEntryNode.Index;
                        }
                    else
                        {
                        insertStartIndex = pasteLocationToolBoxEntryNode.Index + 1;
                        }

                    ToolBoxEntryNode toolBoxEntryNode = parentTreeNode as ToolBoxEntryNode;

                    if (null == toolBoxEntryNode)
                        return null;

                    collectionOwner              = toolBoxEntryNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;

                    if (null == collectionOwner)
                        return null;

                    if (collectionOwner.GetNodeCount(false) > 0)
                        {
                        foreach (ECXDataTreeNode dataNode in collectionOwner.Nodes)
                            {
                            if  (dropHints == DropHints.After)
                                {
                                if (dataNode.SortValue > baseSortValue)
                                    dataNode.SortValue       = dataNode.SortValue + 40000;
                                else
                                    dataNode.SortValue       = dataNode.SortValue + -40000;
                                }
                            else
                                {
                                if (dataNode.SortValue >= baseSortValue)
                                    dataNode.SortValue       = dataNode.SortValue + 40000;
                                else
                                    dataNode.SortValue       = dataNode.SortValue + -40000;
                                }
                            }
                        }
                    }
                }


            // The clipboard XML is parsed without an external resolver, and the element named by
            // its description must exist or nothing is pasted.
            XmlDocument XmlDoc1 = new XmlDocument();
            XmlDoc1.XmlResolver = null;
            XmlDoc1.LoadXml(cbData.XmlNodeData);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(XmlDoc1.NameTable);
            nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

            XmlNode cbXmlNode = XmlDoc1.SelectSingleNode(cbData.DataDescription, nsmgr);

            if (null == cbXmlNode)
                return null;

            // The target file's name without its extension becomes the prefix for bitmap names
            // created while converting resource and application icons.
            string curFileName = System.IO.Path.GetFileNameWithoutExtension(collectionOwner.DgnFileName);

            // Preprocessing depends on the source and target trees: tool box to tool box runs all
            // three passes, task to task converts resource icons only, tool box into the menu tree
            // is refused, and other pairs import without preprocessing.
            if (   (collectionOwner.ParentTree == TemplateExtensionManager.ToolBoxDataTree)
                && (dataTree           == TemplateExtensionManager.ToolBoxDataTree)
               )
                {
                PreprocessNamedTools(cbXmlNode, nsmgr, cbData.SourceDgnLib);
                PreprocessRscModDefinedTools(cbXmlNode, nsmgr, curFileName);
                PreprocessApplicationTools(cbXmlNode, nsmgr, curFileName, copyIntoTree);
                }
            else if ((collectionOwner.ParentTree == TemplateExtensionManager.TaskDataTree) && (dataTree == TemplateExtensionManager.TaskDataTree))
                {
                PreprocessRscModDefinedTools(cbXmlNode, nsmgr, curFileName);
                }
            else if ((collectionOwner.ParentTree == TemplateExtensionManager.ToolBoxDataTree) && (dataTree == TemplateExtensionManager.MenuDataTree))
                {
                return null;
                }

            // Imports the prepared XML under the owner with the chosen interval; the shifted sort
            // values keep the imported nodes between the two existing bands.
            dataTree.ProcessImportDataFromXmlNode(collectionOwner, cbXmlNode, true, sortValueInterval);

            if (null != collectionOwner)
                collectionOwner.Nodes.SortDataNodes();

            int tmpSortValue = 1;

            // Counts nodes whose value lies from the interval up to 39999, then gives all nodes
            // consecutive values from 1 and saves each one; the plus or minus 40000 shifts are in
            // memory only until this loop writes them.
            foreach (ECXDataTreeNode dataNode in collectionOwner.Nodes)
                {
                if (dataNode.SortValue >= sortValueInterval && dataNode.SortValue < 40000)
                    numPasted++;

                dataNode.SortValue = tmpSortValue++;
                dataNode.WriteToDesignFile(false);
                }

            // The visible children are cleared and recreated from the renumbered data, so tree
            // order always matches data order after a paste.
            MultiSelectTreeView msTreeView = parentTreeNode.TreeView as MultiSelectTreeView;
            msTreeView.BeginUpdate();
            msTreeView.ClearChildNodes(parentTreeNode);

            if (collectionOwner.GetNodeCount(false) > 0)
                {
                LoadToolBoxEntryNodeFromDataTree(parentTreeNode.Nodes, collectionOwner.Nodes, false, (MultiSelectTreeView) msTreeView);
                }

            // since nodes are being replaced, we need the load the images for the new nodes
            ToolBoxEntryNode pasteParentNode = parentTreeNode as ToolBoxEntryNode;
            // Marks the parent to load children on expand, and loads child images now when it is
            // already expanded.
            pasteParentNode.LoadChildrenOnExpand = true;

            if (parentTreeNode.IsExpanded)
                pasteParentNode.LoadImagesForChildTools(msTreeView);

            msTreeView.EndUpdate();
            return parentTreeNode;
            }
            
        /// <summary>
        /// Selects numToHilight children of the parent starting at hilightIndex and returns the
        /// last one selected. The range is clamped to the child count: index 3 with count 5 on a
        /// parent with 6 children selects indexes 3, 4 and 5. A null parent, a zero count or an
        /// index outside the children returns null.
        /// </summary>
        internal static TreeNode SelectPastedTreeNodes(TreeNode parentTreeNode, int hilightIndex, int numToHilight)
            {
            int lastNode    = hilightIndex + numToHilight;
            int nodeCount   = (null == parentTreeNode) ? 0 : parentTreeNode.Nodes.Count;

            if (lastNode > nodeCount)
                lastNode    = nodeCount;

            if ((null == parentTreeNode) || 0 == numToHilight || hilightIndex < 0 || hilightIndex > parentTreeNode.Nodes.Count - 1)
                {
                return null;
                }

            MultiSelectTreeView msTreeView  = parentTreeNode.TreeView as MultiSelectTreeView;
            TreeNode            currentNode = null;
            bool                multiselect = false;

            // The first selection replaces the current one and every later one adds to it; the
            // last node is then scrolled into view.
            for (int i = hilightIndex; i < lastNode; ++i)
                {
                currentNode = parentTreeNode.Nodes[i];

                if (null != currentNode)
                    {
                    msTreeView.SelectNode(currentNode, multiselect, false);
                    multiselect = true;
                    }
                }
            
            if (null != currentNode)
                currentNode.EnsureVisible();

            return currentNode;
            }
            
        /// <summary>
        /// Follows a backslash-separated path of exact, case-sensitive node texts from the given
        /// collection. The path is split into at most 20 parts, the last holding any remainder. A
        /// segment with no match leaves the level unchanged, so the next segment is looked up among
        /// the same nodes. A match on a leaf ends the descent, and any further segment returns
        /// null. The result is the node matched by the last segment, or null.
        /// </summary>
        internal static TreeNode FindNodeByPath(string path, TreeNodeCollection nodeCollection)
            {
            if (null == path || 0 == path.Length)
                return null;

            char[] pathSeparator    = new char[] {'\\'};
            string[] pathItem       = path.Split(pathSeparator, 20);

            if (0 == nodeCollection.Count)
                return null;
            
            TreeNode           currenentNode = null;

            foreach (string item in pathItem)
                {
                currenentNode = null;

                if (null == nodeCollection)
                    return null;

                foreach (TreeNode node in nodeCollection)
                    {
                    if (node.Text.Equals(item))
                        {
                        currenentNode   = node;
                        break;
                        }
                    }

                if (null != currenentNode)
                    {
                    if (currenentNode.GetNodeCount(false) > 0)
                        {
                        nodeCollection  = currenentNode.Nodes;
                        }
                    else
                        {
                        nodeCollection  = null;
                        }
                    }
                }

            if (null != currenentNode)
                {
                return currenentNode;
                }

            return null;
            }

        /// <summary>
        /// Recurses through NodeData elements and their container children; for each NamedTool
        /// whose icon type is BitMapIcon, imports the named bitmap from the source DgnLib when both
        /// names are non-empty. The XML itself is not changed.
        /// </summary>
        private static void PreprocessNamedTools(XmlNode startNode, XmlNamespaceManager nsmgr, string sorceDgnlibName)
            {
            if (null == startNode)
                return;

            XmlNodeList childNodes = startNode.SelectNodes("NodeData");

            foreach (XmlNode node in childNodes)
                {
                XmlNode UITypeNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);

                if (null != UITypeNode)
                    {
                    if (UITypeNode.InnerText.Equals("ToolContainer"))
                        PreprocessNamedTools(node, nsmgr, sorceDgnlibName);

                    if (UITypeNode.InnerText.Equals("NamedTool"))
                        {
                        XmlNode namedToolNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:NamedTool", nsmgr);

                        if (null != namedToolNode)
                            {
                            XmlNode namedToolTypeNode = namedToolNode.SelectSingleNode("ustnCT:Icon/ustnCT:NamedToolType", nsmgr);

                            if (null != namedToolTypeNode && namedToolTypeNode.InnerText.Equals("BitMapIcon"))
                                {
                                //ImportBitmapIcon
                                XmlNode bitMapNameNode = namedToolNode.SelectSingleNode("ustnCT:Icon/ustnCT:BitMapIcon/ustnCT:BitMapName", nsmgr);

                                if (null != bitMapNameNode)
                                    {
                                    string bitMapName = bitMapNameNode.InnerText;
                                    
                                    if  (bitMapName.Length > 0 && sorceDgnlibName.Length > 0)
                                        {
                                        ToolBoxManager.ImportIconFromDgnlib(bitMapName, sorceDgnlibName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Converts resource-based named tool icons into bitmap icons. Within one sibling level,
        /// duplicate names are renamed, so a second and third "Line" become "Line(1)" and
        /// "Line(2)"; each recursive call uses its own table. The owner defaults to "USTN", and
        /// IconOwner takes precedence over Owner. The icon ID comes from IconID, then RscId, else
        /// 0. The bitmap name is the node name, a dash and the RscId text.
        /// </summary>
        private static void PreprocessRscModDefinedTools(XmlNode startNode, XmlNamespaceManager nsmgr, string dgnFileName)
            {
            if (null == startNode)
                return;

            Hashtable modRscDefinedNameHash = new Hashtable();
            XmlNodeList childNodes = startNode.SelectNodes("NodeData");

            foreach (XmlNode node in childNodes)
                {
                XmlNode UITypeNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);

                if (null != UITypeNode)
                    {
                    if (UITypeNode.InnerText.Equals("ToolContainer"))
                        PreprocessRscModDefinedTools(node, nsmgr, dgnFileName);

                    if (UITypeNode.InnerText.Equals("NamedTool"))
                        {
                        //NamedTool
                        XmlNode namedToolNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:NamedTool", nsmgr);

                        if (null != namedToolNode)
                            {
                            XmlNode namedToolTypeNode = namedToolNode.SelectSingleNode("ustnCT:Icon/ustnCT:NamedToolType", nsmgr);

                            if (null != namedToolTypeNode && namedToolTypeNode.InnerText.Equals("ModRscIcon"))
                                {
                                //ImportModRscIcon
                                XmlNode nameAttributes = node.SelectSingleNode("@name", nsmgr);

                                if (null != nameAttributes)
                                    {
                                    string nodeName = nameAttributes.InnerText;

                                    // The table keeps the original name as its key and stores the
                                    // last suffix used; the first occurrence keeps its name and
                                    // stores 0.
                                    if (modRscDefinedNameHash.ContainsKey(nodeName))
                                        {
                                        int count = (int) modRscDefinedNameHash[nodeName];
                                        count++;
                                        modRscDefinedNameHash[nodeName] = count;
                                        nodeName = string.Format("{0}({1})", nameAttributes.InnerText, count.ToString());
                                        nameAttributes.InnerText = nodeName;
                                        }
                                    else
                                        {
                                        int count = 0;
                                        modRscDefinedNameHash.Add(nodeName, count);
                                        }
                                
                                    XmlNode RscIconNode = namedToolTypeNode.ParentNode;

                                    if (null != RscIconNode)
                                        {
                                        XmlNode modRsc = RscIconNode.SelectSingleNode("ustnCT:RscIcon", nsmgr);

                                        if (null != modRsc)
                                            {
                                            XmlNode rscOwnerNode = modRsc.SelectSingleNode("ustnCT:Owner", nsmgr);
                                            XmlNode rscTypeNode = modRsc.SelectSingleNode("ustnCT:RscType", nsmgr);
                                            XmlNode rscIdNode = modRsc.SelectSingleNode("ustnCT:RscId", nsmgr);
                                            XmlNode iconTypeNode = modRsc.SelectSingleNode("ustnCT:IconType", nsmgr);
                                            XmlNode iconIdNode = modRsc.SelectSingleNode("ustnCT:IconID", nsmgr);
                                            XmlNode iconOwner = modRsc.SelectSingleNode("ustnCT:IconOwner", nsmgr);

                                            string rscOwner = "USTN";

                                            if (null != iconOwner && iconOwner.InnerText.Length > 0)
                                                rscOwner = iconOwner.InnerText;
                                            else if (null != rscOwnerNode && rscOwnerNode.InnerText.Length > 0)
                                                rscOwner = rscOwnerNode.InnerText;

                                            int iconID = 0;

                                            if (null != iconIdNode && iconIdNode.InnerText.Length > 0)
                                                iconID = int.Parse(iconIdNode.InnerXml);
                                            else if (null != rscIdNode && rscIdNode.InnerText.Length > 0)
                                                iconID = int.Parse(rscIdNode.InnerText);
                                                    
                                            // This name is used both for the imported icon and as
                                            // the BitMapName written into the XML.
                                            string modRscDefinedName = string.Format("{0}-{1}", nodeName, rscIdNode.InnerText);

                                            // Only when the import returns 0 is the XML rewritten:
                                            // the RscIcon element is removed, the type becomes
                                            // BitMapIcon, and any older BitMapIcon is replaced, so
                                            // exactly one remains. Any other result leaves the
                                            // resource icon as it was.
                                            if (ToolBoxManager.ImportIconFromMdlResources(iconID, rscOwner, modRscDefinedName) == 0)
                                                {
                                                RscIconNode.RemoveChild(modRsc);
                                                namedToolTypeNode.InnerText = "BitMapIcon";

                                                XmlNode existingBitMapNode = RscIconNode.SelectSingleNode("ustnCT:BitMapIcon", nsmgr);

                                                int bitMapType = 1464427374;

                                                if (null != existingBitMapNode)
                                                    {
                                                    RscIconNode.RemoveChild(existingBitMapNode);
                                                    }

                                                // Writes the new BitMapIcon element as UTF-16 into a
                                                // memory stream, in the Ustn_CustomTool namespace
                                                // with unprefixed children, then reads the text back
                                                // and parses it into a fragment owned by the
                                                // clipboard document, so it can be appended there.
                                                XmlDocumentFragment xFrag = RscIconNode.OwnerDocument.CreateDocumentFragment();
                                                MemoryStream stream = new MemoryStream();
                                                XmlTextWriter xmlwriter = new XmlTextWriter(stream, Encoding.Unicode);
                                                xmlwriter.Formatting = Formatting.None;

                                                xmlwriter.WriteStartElement("BitMapIcon", "Ustn_CustomTool.01.00");
                                                xmlwriter.WriteStartElement("BitMapType");
                                                xmlwriter.WriteString(bitMapType.ToString());
                                                xmlwriter.WriteEndElement();
                                                xmlwriter.WriteStartElement("BitMapName");
                                                xmlwriter.WriteString(modRscDefinedName);
                                                xmlwriter.WriteEndElement();
                                                xmlwriter.WriteEndElement();

                                                xmlwriter.Flush();
                                                stream.Seek(0, SeekOrigin.Begin);
                                                StreamReader streamReader = new StreamReader(stream);
                                                xFrag.InnerXml = streamReader.ReadToEnd();
                                                xmlwriter.Close();
                                                RscIconNode.AppendChild(xFrag);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Handles ApplicationToolRef nodes at every container depth. With copyIntoTree set, a
        /// reference that has a non-empty command string and name is turned into a NamedTool: its
        /// resource icon is imported as a bitmap named after the file and node, the RscIcon is
        /// removed, and the NamedTool's Icon is replaced by a BitMapIcon entry. Without
        /// copyIntoTree, the NamedTool element is removed and the reference is kept.
        /// </summary>
        private static void PreprocessApplicationTools(XmlNode startNode, XmlNamespaceManager nsmgr, string dgnFileName, bool copyIntoTree)
            {
            if (null == startNode)
                return;

            XmlNodeList childNodes = startNode.SelectNodes("NodeData");

            foreach (XmlNode node in childNodes)
                {
                XmlNode UITypeNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);

                if (null != UITypeNode)
                    {
                    if (UITypeNode.InnerText.Equals("ToolContainer"))
                        PreprocessApplicationTools(node, nsmgr, dgnFileName, copyIntoTree);

                    if (UITypeNode.InnerText.Equals("ApplicationToolRef"))
                        {
                        if (copyIntoTree)
                            {
                            //NamedTool_Cmd
                            XmlNode namedToolNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:NamedTool", nsmgr);

                            if (null != namedToolNode)
                                {
                                XmlNode cmdString = namedToolNode.SelectSingleNode("ustnCT:ProcessingData/ustnCT:CmdString", nsmgr);

                                if (null != cmdString && cmdString.InnerText.Length != 0)
                                    {
                                    XmlNode nameAttribute = node.SelectSingleNode("@name", nsmgr);

                                    if (null != nameAttribute && nameAttribute.InnerText.Length != 0)
                                        {
                                        //ApplicationToolRef
                                        string bitMapName = string.Format("{0}-{1}", dgnFileName, nameAttribute.InnerText);
                                        XmlNode appToolRef = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ApplicationToolRef", nsmgr);

                                        if (null != appToolRef)
                                            {
                                            XmlNode rscIconNode = appToolRef.SelectSingleNode("ustnCT:RscIcon", nsmgr);

                                            if (null != rscIconNode)
                                                {
                                                XmlNode rscOwnerNode = rscIconNode.SelectSingleNode("ustnCT:Owner", nsmgr);
                                                XmlNode rscTypeNode = rscIconNode.SelectSingleNode("ustnCT:RscType", nsmgr);
                                                XmlNode rscIdNode = rscIconNode.SelectSingleNode("ustnCT:RscId", nsmgr);
                                                XmlNode iconTypeNode = rscIconNode.SelectSingleNode("ustnCT:IconType", nsmgr);
                                                XmlNode iconIdNode = rscIconNode.SelectSingleNode("ustnCT:IconID", nsmgr);
                                                XmlNode iconOwner = rscIconNode.SelectSingleNode("ustnCT:IconOwner", nsmgr);

                                                string rscOwner = "USTN";

                                                if (null != iconOwner && iconOwner.InnerText.Length > 0)
                                                    rscOwner = iconOwner.InnerText;
                                                else if (null != rscOwnerNode && rscOwnerNode.InnerText.Length > 0)
                                                    rscOwner = rscOwnerNode.InnerText;

                                                int iconID = 0;

                                                if (null != iconIdNode && iconIdNode.InnerText.Length > 0)
                                                    iconID = int.Parse(iconIdNode.InnerXml);
                                                else if (null != rscIdNode && rscIdNode.InnerText.Length > 0)
                                                    iconID = int.Parse(rscIdNode.InnerText);

                                                // A failed import only shows an error message; the
                                                // conversion to a named tool below still takes
                                                // place.
                                                if (ToolBoxManager.ImportIconFromMdlResources(iconID, rscOwner, bitMapName) != 0)
                                                    {
                                                    string msg = string.Format(TemplateManager.GetLocalizedString("Unable_To_Import_Icon"), bitMapName);
                                                    Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage(msg, msg, false);
                                                    }

                                                appToolRef.RemoveChild(rscIconNode);
                                                UITypeNode.InnerText = "NamedTool";
                                                int bitMapType = 1464427374;

                                                // The whole Icon element of the NamedTool is
                                                // replaced, unlike the resource pass, which replaces
                                                // only the BitMapIcon inside it.
                                                XmlNode existingBitMapNode = namedToolNode.SelectSingleNode("ustnCT:Icon", nsmgr);

                                                if (null != existingBitMapNode)
                                                    {
                                                    namedToolNode.RemoveChild(existingBitMapNode);
                                                    }

                                                // Builds an Icon element that holds NamedToolType
                                                // set to BitMapIcon and a BitMapIcon child, writing
                                                // it through a memory stream into a fragment owned
                                                // by the same document.
                                                XmlDocumentFragment xFrag = namedToolNode.OwnerDocument.CreateDocumentFragment();
                                                MemoryStream stream = new MemoryStream();
                                                XmlTextWriter xmlwriter = new XmlTextWriter(stream, Encoding.Unicode);
                                                xmlwriter.Formatting = Formatting.None;

                                                xmlwriter.WriteStartElement("Icon", "Ustn_CustomTool.01.00");
                                                xmlwriter.WriteStartElement("NamedToolType");
                                                xmlwriter.WriteString("BitMapIcon");
                                                xmlwriter.WriteEndElement();

                                                xmlwriter.WriteStartElement("BitMapIcon");
                                                xmlwriter.WriteStartElement("BitMapType");
                                                xmlwriter.WriteString(bitMapType.ToString());
                                                xmlwriter.WriteEndElement();
                                                xmlwriter.WriteStartElement("BitMapName");
                                                xmlwriter.WriteString(bitMapName);
                                                xmlwriter.WriteEndElement();
                                                xmlwriter.WriteEndElement();

                                                xmlwriter.WriteEndElement();
                                                xmlwriter.Flush();
                                                stream.Seek(0, SeekOrigin.Begin);
                                                StreamReader streamReader = new StreamReader(stream);
                                                xFrag.InnerXml = streamReader.ReadToEnd();
                                                xmlwriter.Close();
                                                namedToolNode.AppendChild(xFrag);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        else
                            {
                            // A reference that is kept as a reference loses its embedded NamedTool
                            // data, so only the application tool reference itself is imported.
                            XmlNode customToolNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);

                            if (null != customToolNode)
                                {
                                XmlNode namedToolNode = customToolNode.SelectSingleNode("ustnCT:NamedTool", nsmgr);

                                if (null != namedToolNode)
                                    {
                                    customToolNode.RemoveChild(namedToolNode);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
