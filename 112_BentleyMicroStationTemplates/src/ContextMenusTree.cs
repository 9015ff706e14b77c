/*
 * Shows the context-menu definitions stored as ECInstance data in the listed dgnlib files as an
 * editable multi-select tree, and writes each edit back to the design file. Load builds one root
 * per displayed file entry and mirrors its ECXDataTree nodes as MenuEntryNode items; leaf icons
 * are filled in later, when a branch is expanded. Selection changes feed a TemplateDataGrid in the
 * supplied panel, which is created on demand, and each grid edit is written back at once. Cut,
 * copy, paste and drag all pass through the system clipboard as ClipBoardNodeData: data described
 * as ToolBoxTreeNodes is first rewritten into context-menu XML, then imported into the target
 * collection with temporary sort offsets, renumbered and reloaded into the tree. Initialize must
 * run after the constructor, because it wires the event handlers and stores the toolbar that the
 * refresh and clipboard code call.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Internal.MicroStation;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using SWF = System.Windows.Forms;
using System.Xml;
using System.Resources;
using Bentley.MicroStation.Templates.Support;

namespace Bentley.MicroStation.Templates
    {
    /// <summary>
    /// Tree control for the context-menu tab; it implements IPropertyGridParent so it can pass
    /// itself to the TemplateDataGrid it creates.
    /// </summary>
    public class ContextMenusTree : Bentley.UI.Controls.WinForms.MultiSelectTreeView, IPropertyGridParent
        {
        /// <summary>
        /// Panel that hosts the property grid; ClearPropertyGrid empties its Controls and
        /// RefreshPropertyGridDisplay adds a new grid to it.
        /// </summary>
        private Panel               m_PropertiesPanel;
        /// <summary>
        /// Created on demand by RefreshPropertyGridDisplay and disposed and set to null by
        /// ClearPropertyGrid; null means no grid is shown, so each user checks it before use.
        /// </summary>
        private	TemplateDataGrid	m_PropertyGrid   = null;
        /// <summary>
        /// Presentation filter passed to each new grid; it is built once in the constructor so its
        /// read-only category setting survives when the grid is re-created.
        /// </summary>
        private CategoryPropertyFilter  m_PropertyGridFilter = null;
        /// <summary>
        /// Assigned only by Initialize; RefreshPropertyGridDisplay and LoadSelectedIntoClipboard
        /// call EnableTools on it, so Initialize must run before either of them.
        /// </summary>
        private ContextMenusToolBar     m_ToolBar = null;
        /// <summary>
        /// Undo mark opened in BeforeMultiInstanceChange and cleared in AfterMultiInstanceChange,
        /// so the writes of one multi-instance grid edit form a single undo step.
        /// </summary>
        private Bentley.Internal.MicroStation.UndoMark          m_marker;

        //===================================================================================
        //  ContextMenusTree() Constructor
        //  
        //  This class supports drag and drop of menu branches within the 
        //  ToolBoxContextMenus Tab and from the ToolFolders Tab into the 
        //  ToolBoxContextMenus Tab.  The menu data is stored in the dgnlib as
        //  ECInstance data.
        //===================================================================================
        public ContextMenusTree (Panel propertiesPanel)
            {
            // Sets up a multi-select tree that accepts drops and label editing. Drop feedback
            // starts with no target, and auto-scroll stays off except while HandleItemDrag runs a
            // drag. Event handlers, the image list and the toolbar are not wired here; Initialize
            // does that.
            Name = "ContextMenusTree";
            AllowMultiSelect = true;
            ForeColor = SystemColors.WindowText;
            this.BaseShiftModifierNode = null;
            this.ImageKey = CustomizeIcons.BLANK;
            this.SelectedImageKey = CustomizeIcons.BLANK;
            this.LabelEdit = true;
            // Selections are limited to siblings, so the cut, delete and move code can take
            // SelectedNodes[0].Parent as the parent of every selected node.
            this.SelectNodesMustHaveSameParent = true;
            this.Dock = DockStyle.Fill;
            this.AllowDrop = true;
            this.DropTarget = null;
            this.AutoScroll = false;
            this.AllowKeyboardNodeSelection = true;
            // The panel is only kept here; a grid is added to it the first time a selection is
            // shown while the tree is visible.
            m_PropertiesPanel = propertiesPanel;
            m_PropertyGridFilter = new CategoryPropertyFilter();
            // Prevent user modification of category item displayed in control.
            m_PropertyGridFilter.AddReadOnlyCategoryName("AppToolReference");
            }
        /// <summary>
        /// Returns null until Initialize has stored the toolbar.
        /// </summary>
        internal ContextMenusToolBar ToolBar
            {
            get { return m_ToolBar; }
            }
        /// <summary>
        /// Null whenever no grid is shown, for example before the first visible selection or after
        /// ClearPropertyGrid.
        /// </summary>
        internal TemplateDataGrid PropertyGrid
            {
            get { return m_PropertyGrid; }
            }
        //===================================================================================
        // ClearPropertyGrid() method.
        //===================================================================================
        public void ClearPropertyGrid ()
            {
            // Tears down in this order: stop the grid's instance change processing, dispose it,
            // drop the reference so the next RefreshPropertyGridDisplay builds a new one, then
            // remove it from the panel. With no grid nothing happens, and the panel is left as it
            // is.
            if (null != m_PropertyGrid)
                {
                m_PropertyGrid.ClearECInstanceChangeProcessing();
                m_PropertyGrid.Dispose();
                m_PropertyGrid = null;
                m_PropertiesPanel.Controls.Clear();
                }
            }
        //===================================================================================
        // SyncyPropertyGridData() method.
        //===================================================================================
        public void SyncyPropertyGridData ()
            {
            // For each editable data node the grid currently shows, the ECInstance list is
            // emptied; read-only nodes keep theirs. The grid is then rebuilt from the current
            // selection by RefreshPropertyGridDisplay, which runs even when there was no grid or
            // nothing was selected.
            if ((null != m_PropertyGrid) && (m_PropertyGrid.SelectedDataTreeNodes.Count > 0))
                {
                foreach (ECXDataTreeNode dataNode in m_PropertyGrid.SelectedDataTreeNodes)
                    {
                    if (false == dataNode.IsReadOnly)
                        {
                        dataNode.ECInstanceList.Clear();
                        }
                    }
                }
            this.RefreshPropertyGridDisplay();
            }

        //===================================================================================
        // CreateAndInitializeImageList() method.
        //===================================================================================
        internal void CreateAndInitializeImageList ()
            {
            // Icons are 16 by 16 pixels; the new list replaces any earlier one, and Load relies on
            // this when clearFirst is set.
            Size size       = new Size (16,16);
            ImageList       = MenuEntryNode.CreateAndInitializeImageList (size);
            } // CreateAndInitializeImageList()

        //===================================================================================
        // Initialize() method.
        //===================================================================================
        internal void Initialize (ContextMenusToolBar toolbar)
            {
            // Call once after construction: it builds the image list, subscribes the tree's edit,
            // expand, selection, key and drag events, stores and initializes the toolbar, and
            // attaches a context menu that is given this tree. A second call would subscribe each
            // handler a second time.
            CreateAndInitializeImageList ();
            SelectNodesMustHaveSameParent = true;
            this.BeforeLabelEdit    += new NodeLabelEditEventHandler        (HandleBeforeLabelEdit);
            this.AfterLabelEdit     += new NodeLabelEditEventHandler        (HandleAfterLabelEdit);
            this.BeforeExpand       += new TreeViewCancelEventHandler        (HandleBeforeExpand);
            this.MultiSelectChanged += new MultiSelectTreeViewEventHandler  (HandleTreeNodeSelection);
            this.KeyDown            += new KeyEventHandler                  (HandleKeyDown);
            this.DragOver           += new DragEventHandler                 (HandleDragOver);
            this.ItemDrag           += new ItemDragEventHandler             (HandleItemDrag);
            this.DragDrop           += new DragEventHandler                 (HandleDragDrop);
            this.DragLeave          += new EventHandler                     (HandleDragLeave);

            this.m_ToolBar = toolbar;
            this.m_ToolBar.Initialize();
            ContextMenusContextMenu contextMenuStrip = new ContextMenusContextMenu (this);
            this.ContextMenuStrip = contextMenuStrip;
            contextMenuStrip.Initialize ();
            } // Initialize ()
                
        //===================================================================================
        //  LoadDataForChildMenuTools() method.
        //===================================================================================
        internal static void LoadDataForChildMenuTools (MultiSelectTreeView treeView, MenuEntryNode menuNode)
            {
            // Resolves icons only for direct children still marked UNKNOWN, which is how
            // LoadMenuEntryNodeFromDataTree creates leaf nodes; containers already get their icon
            // when loaded. Deeper levels are handled when they are expanded. A null node or a node
            // without children does nothing. The method is static, so it works with any
            // MultiSelectTreeView whose ImageList holds the keys.
            if ((null == menuNode) || (menuNode.GetNodeCount (false) <= 0))
                return;

            // BeginUpdate and EndUpdate batch the icon changes into one repaint.
            treeView.BeginUpdate ();
            foreach (MenuEntryNode childNode in menuNode.Nodes)
                {
                if (childNode.ImageKey == CustomizeIcons.UNKNOWN)
                    {
                    childNode.SetImageKey (treeView.ImageList);
                    }
                }
            treeView.EndUpdate ();
            } // LoadDataForChildMenuTools()
    
        //===================================================================================
        // Event Handler for TreeView BeforeExpand event.
        //===================================================================================
        private void HandleBeforeExpand (object sender, TreeViewCancelEventArgs e)
            {
            // The cast is unchecked, so every node in this tree must be a MenuEntryNode. Icons are
            // resolved only when a branch is first shown, through LoadDataForChildMenuTools.
            MenuEntryNode treeNode = (MenuEntryNode) e.Node;
            if ((null == treeNode) || (treeNode.GetNodeCount(false) == 0))
                return;
            LoadDataForChildMenuTools (this, treeNode);
            } // HandleBeforeExpand()

        //===================================================================================
        // Event Handler for TreeView BeforeLabelEdit event.
        //===================================================================================
        private void HandleBeforeLabelEdit (object sender, NodeLabelEditEventArgs e)
            {
            // Only allow to rename node we created.
            if (null == e.Node)
                {
                e.CancelEdit = true;
                return;
                }
            // Renaming is allowed only for editable nodes of the five types DataFolder, DataItem,
            // DataSubMenu, DataCascadeItem and DataSubMenuRef. Roots, read-only nodes, application
            // or resource menus and anything that is not a MenuEntryNode have the edit cancelled
            // before the text box opens. HandleAfterLabelEdit applies the same checks again.
            MenuEntryNode selectedMenuEntry = e.Node as MenuEntryNode;
            if ((null == selectedMenuEntry) || (selectedMenuEntry.IsReadOnly) || 
                ((MenuEntryNodeType.DataFolder != selectedMenuEntry.NodeType) && 
                 (MenuEntryNodeType.DataItem != selectedMenuEntry.NodeType) && 
                 (MenuEntryNodeType.DataSubMenu != selectedMenuEntry.NodeType) && 
                 (MenuEntryNodeType.DataCascadeItem != selectedMenuEntry.NodeType) && 
                 (MenuEntryNodeType.DataSubMenuRef != selectedMenuEntry.NodeType)))
                {
                e.CancelEdit = true;
                }
            } // HandleBeforeLabelEdit()

        //===================================================================================
        // Event Handler for TreeView AfterLabelEdit event.
        //===================================================================================
        private void HandleAfterLabelEdit (object sender, NodeLabelEditEventArgs e)
            {
            MenuEntryNode		toolTreeNode		= null;
            
            // A null label means the user left the edit without a change, and an empty label is
            // refused; either way the edit is cancelled. Otherwise the node type and read-only
            // rules of HandleBeforeLabelEdit are applied again.
            if ((null == e.Node) || (e.Label == null) || (e.Label.Length < 1))
                {
                e.CancelEdit = true;
                }
            else
                {
                // Only allow to rename node we created.
                toolTreeNode = e.Node as MenuEntryNode;
                if ((null == toolTreeNode) || (toolTreeNode.IsReadOnly))
                    {
                    e.CancelEdit = true;
                    }
                else
                    {
                    if ((MenuEntryNodeType.DataFolder != toolTreeNode.NodeType)           && 
                        (MenuEntryNodeType.DataItem != toolTreeNode.NodeType)             &&
                        (MenuEntryNodeType.DataSubMenu != toolTreeNode.NodeType)          &&
                        (MenuEntryNodeType.DataCascadeItem != toolTreeNode.NodeType)      &&
                        (MenuEntryNodeType.DataSubMenuRef != toolTreeNode.NodeType))
                        {
                        e.CancelEdit = true;
                        }
                    }
                }

            // Once the edit is cancelled the tree keeps the old text and nothing is written.
            if (e.CancelEdit)
                return;
                
            // Duplicate check: only siblings of type DataAppMenu or NewMenuGroupRoot are compared,
            // ignoring case. Renaming to "File" next to an application menu called "file" is
            // refused with an info message and the edit is cancelled. Siblings of other types are
            // not compared here.
            if (toolTreeNode.Parent.GetNodeCount(false) > 0)
                {
                foreach (MenuEntryNode node in toolTreeNode.Parent.Nodes)
                    {
                    if ((node != toolTreeNode) && 
                        ((MenuEntryNodeType.DataAppMenu == node.NodeType) || 
                         (MenuEntryNodeType.NewMenuGroupRoot == node.NodeType)))
                        {
                        if (String.Compare (node.Text, e.Label, true) == 0)
                            {
                            string				strippedLabel;
                            
                            // The localized warning is a format string whose placeholder receives
                            // the refused label; the same text is used for both the brief and the
                            // detailed message.
                            strippedLabel = String.Format(TemplateManager.GetLocalizedString ("RenameWarning_DuplicateName"), e.Label);
                                        
                            Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage(strippedLabel,strippedLabel,false);
                            e.CancelEdit = true;
                            return;
                            }
                        }
                    }
                }

            // Only nodes backed by an ECXDataTreeNode are stored. CustomizeDialog.ValidateName can
            // still refuse the text, which cancels the edit so the tree keeps the old label.
            ECXDataTreeNode		dataNode = toolTreeNode.DataTreeNode;
            if (null != dataNode)
                {
                if (!CustomizeDialog.ValidateName (e.Label))
                    {
                    e.CancelEdit = true;
                    return;
                    }
                // The rename and the write to the design file are wrapped in one undo mark
                // labelled with the localized UNDO_RenameItem text; clearing the mark closes that
                // undo step.
                UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_RenameItem"), true);
                if (null != marker)
                    {
                    string oldFullPath = dataNode.FullPath;
                    dataNode.Name = e.Label;
                    dataNode.WriteToDesignFile (false);
                    string newFullPath = dataNode.FullPath;
                    marker.Clear ();
                    }
                }
            } // HandleAfterLabelEdit()

        //===================================================================================
        // Event Handler for MultiSelectTreeView MultiSelectChanged event.
        //===================================================================================
        private void HandleTreeNodeSelection (object sender, MultiSelectTreeViewEventArgs eventArgsIn)
            {
            // Each change of the multi-selection rebuilds the property grid contents and the
            // toolbar state.
            RefreshPropertyGridDisplay ();
            } // HandleTreeNodeSelection()

        //===================================================================================
        // Event Handler for TreeView KeyDown event.
        //===================================================================================
        private void HandleKeyDown (object sender, System.Windows.Forms.KeyEventArgs e)
            {
            // Handles Delete, Ctrl+X, Ctrl+C and Ctrl+V. Each one marks the key handled and
            // suppressed so the base tree does not act on it as well, asks GetEnableValue whether
            // the action is allowed for the selection, and beeps when nothing is selected or the
            // action is refused. Other keys pass through untouched.
            MultiSelectTreeView      treeView    = sender as MultiSelectTreeView;
            if (null == treeView)
                return;
 
			if (e.KeyCode == Keys.Delete)
				{
                e.Handled = true;
                e.SuppressKeyPress = true;

                    // if node selected and not the root node
                if (treeView.SelectedNodes.Count > 0)
                    {
                    // GetEnableValue refuses deletion when any selected node is a root, a
                    // read-only submenu or read-only. DeleteMenuTreeNodes(null) then works on the
                    // whole selection and opens its own undo mark.
                    if (GetEnableValue (SelectedNodes, "ContextMenuToolsTreeNodes", "Delete"))
                        {
                        DeleteMenuTreeNodes (null);
                        return;
                        }
                    }
                System.Console.Beep();
                return;
				}

			if ((e.KeyCode == Keys.X) && (e.Control))
				{
                e.Handled = true;
                e.SuppressKeyPress = true;

                    // if node selected and not the root node
                if (treeView.SelectedNodes.Count > 0)
                    {
                    if (GetEnableValue (SelectedNodes, "ContextMenuToolsTreeNodes", "Cut"))
                        {
                        // Cut puts the selection on the clipboard and then deletes the nodes. The
                        // mark is created with false, LoadSelectedIntoClipboard sets Modified for
                        // each deleted node, and Clear closes the step.
                        Bentley.Internal.MicroStation.UndoMark marker = new Bentley.Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString ("UNDO_CutMenu"), false);
                        LoadSelectedIntoClipboard (true, marker);
                        marker.Clear();
                        return;
                        }
                    }

                System.Console.Beep();
                return;
				}

			if ((e.KeyCode == Keys.C) && (e.Control))
				{
                e.Handled = true;
                e.SuppressKeyPress = true;

                    // if node selected and not the root node
                if (treeView.SelectedNodes.Count > 0)
                    {
                    if (GetEnableValue (SelectedNodes, "ContextMenuToolsTreeNodes", "Copy"))
                        {
                        // Copy only fills the clipboard, so no undo mark is needed and null is
                        // passed.
                        LoadSelectedIntoClipboard (false, null);
                        return;
                        }
                    }
                System.Console.Beep();
                return;
				}

			if ((e.KeyCode == Keys.V) && (e.Control))
				{
                e.Handled = true;
                e.SuppressKeyPress = true;

                    // if node selected and not the root node
                if (treeView.SelectedNodes.Count == 1)
                    {
                    if (GetEnableValue (SelectedNodes, "ContextMenuToolsTreeNodes", "Paste"))
                        {
                        Bentley.Internal.MicroStation.UndoMark marker = new Bentley.Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString ("UNDO_PasteMenu"), false);
                        PasteFromClipboard (SelectedNodes[0], marker, DropHints.Append, true);
                        marker.Clear();
                        return;
                        }
                    }
                    
                System.Console.Beep();
                return;
				}
            }                

		// ===================================================================
        // Event handler for the DragOver event.
        // ===================================================================
        private void HandleDragOver (object sender, DragEventArgs e)
            {
            // IF nothing to drop.
            e.Effect = DragDropEffects.None;
            // The dragged data is read from the system clipboard, not from e.Data, because
            // HandleItemDrag fills the clipboard before the drag starts. The effect starts as
            // None, and DropTarget is set to null on each rejection, which HandleDragDrop treats
            // as nothing to drop.
            IDataObject clipDataObj = Clipboard.GetDataObject ();
            if (clipDataObj == null)
                {
                DropTarget = null;
                return;
                }
            
            // Check data content description.
            ClipBoardNodeData cbData = (ClipBoardNodeData)clipDataObj.GetData (typeof (ClipBoardNodeData));
            // Only data described as ContextMenuToolsTreeNodes (from this tree) or
            // ToolBoxTreeNodes (from the tool tree) is accepted.
            if ((cbData == null) || 
                ((!cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes")) && (!cbData.DataDescription.Equals ("ToolBoxTreeNodes"))))
                {
                DropTarget = null;
                return;
                }
               // drop location and what item are we on?
            Point screenPoint = PointToClient (new Point (e.X, e.Y));
            bool  dataContainsLeaf = false;
            
            TreeNode dropOnNode = GetNodeAt (screenPoint);
            if (null == dropOnNode)
                {
                DropTarget = null;
                return;
                }
            MenuEntryNode targetMenuEntry = dropOnNode as MenuEntryNode;
            if (null == targetMenuEntry)
                {
                DropTarget = null;
                return;
                }
            // Application menus, their items and resource menus never accept drops.
            if ((MenuEntryNodeType.DataAppMenu == targetMenuEntry.NodeType)       ||
                (MenuEntryNodeType.DataAppMenuItem == targetMenuEntry.NodeType) ||
                (MenuEntryNodeType.DataRscMenu == targetMenuEntry.NodeType))
                {
                DropTarget = null;
                return;
                }
            // Cannot paste into "Locked by dependency" item.
            if ((MenuEntryNodeType.DataSubMenu == targetMenuEntry.NodeType) || 
                (MenuEntryNodeType.DataFolder == targetMenuEntry.NodeType) || 
                (MenuEntryNodeType.DataItem == targetMenuEntry.NodeType))
                {
                if ((null == targetMenuEntry.DataTreeNode) || (!targetMenuEntry.DataTreeNode.IsInActiveFile))
                    {
                    DropTarget = null;
                    return;
                    }
                }
                
            // Drags within this tree are rejected when the target is itself being dragged, and
            // leaf-only data is rejected over a DataReadOnlySubMenu. Holding Ctrl (KeyState bit 8)
            // with Copy allowed gives Copy; otherwise Move is chosen, but it falls to None if any
            // dragged node or any of its descendants is read-only.
            if (cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes"))
                {
                // If target is one of the nodes in the drage selected list - reject
                // this action.
                if (!CustomizeDialog.TargetNodeIsInDragCollection (SelectedNodes, targetMenuEntry) && 
                     (null != cbData) && cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes") && 
                    ((false == ClipboardContainsMenuItems (cbData)) || (targetMenuEntry.NodeType != MenuEntryNodeType.DataReadOnlySubMenu)))
                    {
                    // if you are trying to drop items into a menu - we might be dragging only items.
                    dataContainsLeaf = ClipboardContainsMenuItems (cbData);
                    if (((e.KeyState & 8) == 8) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                        {
                        e.Effect = DragDropEffects.Copy;
                        }
                    else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                        {
                        if (AnyMenuDragNodeNotInActiveFile(this.SelectedNodes))
                            e.Effect = DragDropEffects.None;
                        else
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                }
            else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                // Drags from the tool tree take their leaf flag from the clipboard data itself.
                // They are considered only when Copy is allowed: Ctrl gives Copy, otherwise Move.
                // For this source Move changes only how the data is converted, because
                // HandleDragDrop never deletes the source nodes.
                dataContainsLeaf = cbData.ContainsLeafNodes;
                // Holding Control key down means make a copy.
                if (((e.KeyState & 8) == 8) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                    {
                    e.Effect = DragDropEffects.Copy;
                    }
                else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                    e.Effect = DragDropEffects.Move;
                    }
                }
                
            // if either move or copy, continue to process.
            if (DragDropEffects.None != e.Effect)
                {
                // determine position in node that is being dropped over
                double          PositionRelativeToNodeHeight =
                    GetPositionRelativeToNodeHeight (screenPoint, dropOnNode);

                ECXDataTreeNode     targetDataNode = null;
                if (null != targetMenuEntry)
                    targetDataNode = targetMenuEntry.DataTreeNode;
                    
                DropHints	hint = DetermineDropHints (dropOnNode, targetDataNode, PositionRelativeToNodeHeight, dataContainsLeaf);
                DropNodeData dropNodeData = new DropNodeData (dropOnNode, hint);
                this.DropTarget = dropNodeData;
                }
            else
                {
                this.DropTarget = null;
                }
            } // HandleDragOver()

        //===================================================================================
		// Event handler for the ItemDrag event.
        //===================================================================================
        private void HandleItemDrag (object sender, ItemDragEventArgs e)
            {
            // A drag starts only when every selected node is editable. The clipboard is filled
            // first because ItemDrag carries just one item while the selection can hold several;
            // HandleDragOver and HandleDragDrop read the data from the clipboard, which replaces
            // what it held before.
            TreeNode	dragNode = e.Item as TreeNode;
            if (null == dragNode)
                return;

            // The cast assumes every selected node is a MenuEntryNode; a single read-only node in
            // the selection cancels the whole drag.
            foreach (MenuEntryNode node in SelectedNodes)
                {
                if (node.IsReadOnly)
                    return;
                }

	        // because multiselect is allowed, clipboard is not loaded by drag start
            LoadSelectedIntoClipboard (false, null);
            
            DropTarget = null;
            IDataObject  clipDataObj = Clipboard.GetDataObject ();
            if (clipDataObj == null)
                return;
        
            // Make sure this is a known serializable format!!
            ClipBoardNodeData cbData = (ClipBoardNodeData) clipDataObj.GetData (typeof (ClipBoardNodeData));
            if (null == cbData)
                return;
            // Auto-scroll is turned on only while DoDragDrop runs. DoDragDrop blocks until the
            // drop or the cancel, after which the drop target and auto-scroll are reset.
            AutoScroll = true;
            DoDragDrop (cbData, DragDropEffects.Copy| DragDropEffects.Move);
            DropTarget = null;
            AutoScroll = false;
            } // HandleItemDrag()

    
		// ===================================================================
        // Event handler for the DragDrop event.
        // ===================================================================
        private void HandleDragDrop (object sender, System.Windows.Forms.DragEventArgs e)
            {
            // DropTarget holds what the last HandleDragOver chose; it is read and then cleared
            // before any other work, so it is empty on every return path.
            if (null == DropTarget)
                return;
            
            DropHints       hints = DropTarget.Hints;
            TreeNode        dropParentNode = DropTarget.DropNode;
            DropTarget = null;

            if (!e.Data.GetDataPresent (typeof (ClipBoardNodeData)))
                return;
       
            ClipBoardNodeData  cbData = (ClipBoardNodeData) e.Data.GetData (typeof (ClipBoardNodeData));
            if ((null == cbData) || 
                ((!cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes")) && (!cbData.DataDescription.Equals ("ToolBoxTreeNodes"))))
                    {
                    return;
                    }

            MenuEntryNode               menu =  dropParentNode as MenuEntryNode;
            if (null == menu)
                return;

            // For drags within this tree the target must not be one of the dragged nodes. For
            // Move, the selected editable nodes are first deleted from the design file and from
            // the tree, from last to first so earlier indexes stay valid, and then the clipboard
            // copy is pasted at the target. Both steps share one undo mark.
            if (cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes"))
                {
                // If target is one of the nodes in the drage selected list - reject
                // this action.
                if (CustomizeDialog.TargetNodeIsInDragCollection (SelectedNodes, menu))
                    return;

                BeginUpdate();
                Bentley.Internal.MicroStation.UndoMark marker = new Bentley.Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString ("UNDO_MenuDragDrop"), true);
                if (e.Effect == DragDropEffects.Move)
                    {
                    for (int loop = this.SelectedNodes.Count - 1; loop >= 0; loop--)
                        {
                        MenuEntryNode	designNode = SelectedNodes[loop] as MenuEntryNode;
                        if ((null != designNode) && (false == designNode.IsReadOnly))
                            {
                            designNode.DataTreeNode.DeleteFromDesignFile (true);
                            // This should disable property grid display and clear out PropertyGrid member variable.
                            DeleteNode (designNode);
                            }
                        }
                    }
                EndUpdate();
                
                // Because the data was put on the clipboard when the drag started, deleting the
                // originals first does not lose it. A move pastes with copyIntoTree false and a
                // copy passes true.
                PasteFromClipboard (menu, marker, hints, !(e.Effect == DragDropEffects.Move));
                marker.Clear();
                
                return;
                }

            // Just add new menus/items from the other tab.
            UndoMark marker2 = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_MenuDragDrop"), false);
            if (e.Effect == DragDropEffects.Move)
                {
                PasteFromClipboard (menu, marker2, hints, false);
                }
            else
                {
                PasteFromClipboard (menu, marker2, hints, true);
                }
            marker2.Clear();
            } // HandleDragDrop()

        //===================================================================================
		// Event handler for the DragLeave event.
        //===================================================================================
        private void HandleDragLeave (object sender, EventArgs e)
            {
            // Clears the drop target when the cursor leaves, so HandleDragDrop finds nothing stale
            // to drop on.
            DropTarget = null;
            } // HandleDragLeave()

        //===================================================================================
        // CollectDataFromSelectedTreeNodes() method.
        //===================================================================================
        private ArrayList CollectDataFromSelectedTreeNodes ()
            {
            // Builds the list given to the property grid: for each selected node with an
            // ECXDataTreeNode, the source node returned by GetMenuDataNode. When the data node is
            // read-only, belongs to a group root type or has ElementID 0, every instance of the
            // source node is flagged IsReadOnly first. Nodes without data are skipped, so the list
            // can be shorter than the selection.
            ArrayList		returnArray = new ArrayList();
            foreach (MenuEntryNode treeNode in SelectedNodes)
                {
                ECXDataTreeNode	dataNode = (treeNode as MenuEntryNode).DataTreeNode;
                if (null != dataNode)
                    {
                    ECXDataTreeNode	srcDataNode = GetMenuDataNode (treeNode.DataTreeNode);
                    
                    if ((dataNode.IsReadOnly) || 
                        (MenuEntryNodeType.NewMenuGroupRoot == treeNode.NodeType) || 
                        (MenuEntryNodeType.NewMenuItemGroupRoot == treeNode.NodeType) || 
                        (0 == treeNode.DataTreeNode.ElementID))
                        {
                        foreach (IECInstance iInstance in srcDataNode.ECInstanceList)
                            {
                            ECInstance instance = iInstance as ECInstance;
                            instance.IsReadOnly = true;
                            }
                        }
                    returnArray.Add (srcDataNode);
                    }
                }
            return returnArray;
            } // CollectDataFromSelectedTreeNodes()

        //===================================================================================
        // RefreshPropertyGridDisplay() method.
        //===================================================================================
        private void RefreshPropertyGridDisplay ()
            {
            // Only do this if we are the active tab 
            if (!this.Visible)
                {
                return;
                }
                    
            // While visible, each call refreshes toolbar enablement before the grid work.
            ToolBar.EnableTools ();
            
            // When this tree has no grid yet, the panel is cleared through
            // EditToolsControl.ClearToolsTabPropertyGrid before a new grid is added to it.
            if (null == m_PropertyGrid)
                {
                EditToolsControl.ClearToolsTabPropertyGrid (m_PropertiesPanel);
                }
                
            ArrayList	menuDataToEdit = CollectDataFromSelectedTreeNodes ();
            // The grid is built once and then reused. It receives the category filter, the menu
            // providers, the "ToolBox_Editor" and "menuPropertyGridState" strings and this tree as
            // its IPropertyGridParent; its value-changed and multi-instance events are wired to
            // the handlers below, and it is docked to fill the panel.
            if (null == m_PropertyGrid)
                {
                ECFilterList filters = null;
                filters = new ECFilterList();
                filters.Add ((IECPresentationFilter)m_PropertyGridFilter);
                m_PropertyGrid = new TemplateDataGrid (filters, TemplateExtensionManager.MenuProviders, "ToolBox_Editor", "menuPropertyGridState", this, false);
                
                m_PropertyGrid.DataGridDataChanged += new TemplateDataGridDataChangedEventHandler (HandlePropertyGridValueChanged);
				m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler(BeforeMultiInstanceChange);
				m_PropertyGrid.AfterMultiInstanceChange += new AfterMultiInstanceChangeEventHandler(AfterMultiInstanceChange);
                m_PropertyGrid.Dock = DockStyle.Fill;
                m_PropertiesPanel.Controls.Add (m_PropertyGrid);
                }
                
            // Each refresh passes the data of the current selection, including an empty list when
            // nothing with data is selected.
            m_PropertyGrid.SetDataToEdit (menuDataToEdit);
            } // RefreshPropertyGridDisplay()
        
		//===================================================================================
		// BeforeMultiInstanceChange() method.
		//===================================================================================
		private void BeforeMultiInstanceChange (object sender, ECMultiInstanceChangeEventArgs args)
			{
			// Opens the undo mark that AfterMultiInstanceChange clears, so the per-instance writes
			// of one grid edit are grouped. A later call replaces the stored reference.
			m_marker = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_ToolUpdate"), true);
			} // BeforeMultiInstanceChange()

		//===================================================================================
		// AfterMultiInstanceChange() method.
		//===================================================================================
		private void AfterMultiInstanceChange (object sender, ECMultiInstanceChangeEventArgs args)
			{
   			// Closes the undo step, then re-derives each selected node's icon with SetImageKey so
   			// the icon follows the changed data.
   			if (null != m_marker)
				{
				m_marker.Clear ();
				}
                
            if (null != ImageList)
                {
                foreach (MenuEntryNode menuNode in SelectedNodes)
                    {
                    menuNode.SetImageKey (ImageList);
                    }
                }
			} // AfterMultiInstanceChange()

        //===================================================================================
        // HandlePropertyGridValueChanged() method.
        //===================================================================================
        private void HandlePropertyGridValueChanged (object sender, ECPropertyValueChangedEventArgs args)
            {
            // Ignored when no customize dialog exists. The data node is found through the changed
            // instance's ReferenceObject and written at once. Grid refreshes are switched off
            // during the write and the earlier AllowRefreshes value is restored afterwards, so the
            // write does not trigger grid refreshes.
            if (null == TemplateManager.CustomizeDialog)
                return;

            // Write the changed data node to the design file each time a property value changes.

            if ((null == args) || (null == args.PropertyValue) || (null == args.PropertyValue.Instance))
                return;
                
            ECXDataTreeNode         dataNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            if (null == dataNode)
                return;
                
            bool    allowRefreshes = m_PropertyGrid.AllowRefreshes;
            m_PropertyGrid.AllowRefreshes = false;
            dataNode.WriteToDesignFile (false);
            m_PropertyGrid.AllowRefreshes = allowRefreshes;
            } // HandlePropertyGridValueChanged()

        //===================================================================================
        // GetEnableValue() method.
        //===================================================================================
        internal bool GetEnableValue (IList nodesToProcess, string clipBoardDataDescription, string toolTypeName)
            {
            // Decides whether toolbar, menu and keyboard actions apply to nodesToProcess;
            // toolTypeName selects the rule, and clipBoardDataDescription is not read. NewGroup,
            // NewItem and Rename need exactly one node whose runtime type is exactly
            // MenuEntryNode, so a derived type fails, and that node must be editable. Names with
            // no rule return false.
            if (toolTypeName.Equals ("NewGroup"))
                {
                if ((nodesToProcess.Count == 1) && (nodesToProcess[0].GetType () == (typeof(MenuEntryNode))))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    
                    if ((null != selectedTreeNode) && (!selectedTreeNode.IsReadOnly))
                        return true;
                    }
                return false;
                }
            
            if (toolTypeName.Equals ("NewItem"))
                {
                if ((nodesToProcess.Count == 1) && (nodesToProcess[0].GetType () == (typeof(MenuEntryNode))))
                    {
                    MenuEntryNode	selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    
                    if ((null != selectedTreeNode) && (!selectedTreeNode.IsReadOnly))
                        return true;
                    }
                return false;
                }

            // Cut, Delete and Copy: a root or a DataReadOnlySubMenu anywhere in the selection
            // disables all three and stops the scan, while a read-only node disables only Cut and
            // Delete. Selecting one editable item and one read-only item therefore allows Copy
            // only. An empty list falls through to the final false.
            if (toolTypeName.Equals ("Cut") || (toolTypeName.Equals ("Delete")) || (toolTypeName.Equals ("Copy")))
                {
                if (nodesToProcess.Count > 0)
                    {
                    bool    enableValueDel = true;
                    bool    enableValueCut = true;
                    bool    enableValueCopy = true;
                    
                    foreach (MenuEntryNode	selectedTreeNode in nodesToProcess)
                        {
                        if (selectedTreeNode.NodeType == MenuEntryNodeType.DataRoot || (MenuEntryNodeType.DataReadOnlySubMenu == selectedTreeNode.NodeType))
                            {
                            enableValueCut = enableValueDel = enableValueCopy = false;
                            break;
                            }
                        
                        if (selectedTreeNode.IsReadOnly)
                            {
                            enableValueCut = false;
                            enableValueDel = false;
                            }
                        }
                        
                    if (toolTypeName.Equals ("Cut"))
                        return enableValueCut;
                    if (toolTypeName.Equals ("Copy"))
                        return enableValueCopy;
                    if (toolTypeName.Equals ("Delete"))
                        return enableValueDel;
                    }
                }
                
            // Paste: the single target must be editable, and clipboard data that is not
            // ClipBoardNodeData described as ContextMenuToolsTreeNodes or ToolBoxTreeNodes
            // disables it.
            if (toolTypeName.Equals ("Paste"))
                {
                if ((nodesToProcess.Count == 1) && (nodesToProcess[0].GetType () == (typeof(MenuEntryNode))))
                    {
                    MenuEntryNode	selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    
                    if (selectedTreeNode.IsReadOnly)
                        {
                        return false;
                        }
                        
                    IDataObject  clipDataObj    = Clipboard.GetDataObject ();
                    if (clipDataObj != null)
                        {
                        // Make sure this is a known serializable format!!
                        ClipBoardNodeData cbData = (ClipBoardNodeData)clipDataObj.GetData (typeof (ClipBoardNodeData));
                        if ((null == cbData) || ((!cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes") && 
                                                  (!cbData.DataDescription.Equals ("ToolBoxTreeNodes")))))
                            {
                            return false;
                            }
                        }
                    return true;
                    }
                }

            // PasteRef applies the same single editable target check, then takes its answer from
            // CustomizeDialog.ClipboardDataContainsAppToolRefs.
            if (toolTypeName.Equals ("PasteRef"))
                {
                if ((nodesToProcess.Count == 1) && (nodesToProcess[0].GetType () == (typeof(MenuEntryNode))))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (selectedTreeNode.IsReadOnly)
                        return false;
                    bool	dataAvailable = CustomizeDialog.ClipboardDataContainsAppToolRefs();
                    return dataAvailable;
                    }
                }

            if (toolTypeName.Equals ("Rename"))
                {
                if ((nodesToProcess.Count == 1) && (nodesToProcess[0].GetType () == (typeof(MenuEntryNode))))
                    {
                    MenuEntryNode	selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if ((null != selectedTreeNode) && (!selectedTreeNode.IsReadOnly))
                        return true;
                    return false;
                    }
                }

            // Move also excludes roots and DataReadOnlySubMenu nodes, the same types that
            // MoveMenuNode refuses to move.
            if (toolTypeName.Equals ("Move"))
                {
                if ((nodesToProcess.Count == 1) && (nodesToProcess[0].GetType () == (typeof(MenuEntryNode))))
                    {
                    MenuEntryNode	selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (null == selectedTreeNode)
                        return false;
                    if (selectedTreeNode.IsReadOnly)
                        return false;
                    if ((selectedTreeNode.NodeType != MenuEntryNodeType.DataRoot) && (MenuEntryNodeType.DataReadOnlySubMenu != selectedTreeNode.NodeType))
                        return true;
                    }
                }

            return false;
            } // GetEnableValue()
        
        //===================================================================================
        // GetMenuDataNode() method.
        //===================================================================================
        internal ECXDataTreeNode GetMenuDataNode (ECXDataTreeNode inputDataNode)
            {
            // Returns the ECXDataTreeNode stored in the node's Tag when the Tag's exact type is
            // ECXDataTreeNode, otherwise the node itself; a null input gives null.
            // CollectDataFromSelectedTreeNodes uses it so the grid edits the node that the Tag
            // points to.
            if (null == inputDataNode)
                return null;
                
            ECXDataTreeNode	xdNodeSrcData = ((null != inputDataNode.Tag) && 
                        (inputDataNode.Tag.GetType() == typeof (ECXDataTreeNode))) ? (ECXDataTreeNode)inputDataNode.Tag : inputDataNode;
            return xdNodeSrcData;
            } // GetMenuDataNode()

        //===================================================================================
        // LoadMenuEntryNodeFromDataTree() recursive method.
        //===================================================================================
        private void LoadMenuEntryNodeFromDataTree (TreeNodeCollection treeNodes, ECXDataTreeNodeCollection dataNodes)
            {
            // Mirrors dataNodes into treeNodes in the same order, depth first. Containers
            // (AllowChildren) get an icon from GetMenuContainerImageKey and their children are
            // loaded at once; leaves get the UNKNOWN key, which LoadDataForChildMenuTools later
            // replaces.
            if (dataNodes.Count < 1)
                return;

            MenuEntryNode	menuEntryNode;
            string			imageKey;
            
            foreach (ECXDataTreeNode dataNode in dataNodes)
                {
                menuEntryNode = null;
                if (dataNode.AllowChildren)
                    {
                    imageKey = MenuEntryNode.GetMenuContainerImageKey (dataNode, ImageList);
                    menuEntryNode = new MenuEntryNode (dataNode, imageKey, imageKey);
                    treeNodes.Add (menuEntryNode);
                    if (dataNode.GetNodeCount(false) > 0)
                        {
                        LoadMenuEntryNodeFromDataTree (menuEntryNode.Nodes, dataNode.Nodes);
                        }
                    }
                else
                    {
                    menuEntryNode = new MenuEntryNode (dataNode, CustomizeIcons.UNKNOWN, CustomizeIcons.UNKNOWN);
                    treeNodes.Add (menuEntryNode);
                    }
                }
            } // LoadMenuEntryNodeFromDataTree()
        
        //===================================================================================
        // Empty() method.
        //===================================================================================
        public void Empty ()
            {
            // Removes the grid first and then all tree nodes, so no grid is left showing data from
            // removed nodes.
            ClearPropertyGrid ();
            ClearNodes ();
            } // Empty()

        //===================================================================================
        // Load (bool) method.
        //===================================================================================
        public void Load (bool clearFirst)
            {
            // Initialize the Tree including building the list of XDataNodes that we will display
            BeginUpdate();

            // The whole rebuild runs between BeginUpdate and EndUpdate, so the tree repaints once
            // at the end.
            Bentley.MicroStation.Templates.Support.ECXDataTree ToolBoxContextMenusTree = Bentley.MicroStation.Templates.Support.TemplateExtensionManager.ContextMenuDataTree;

            // With clearFirst the image list is rebuilt and the tree emptied; without it, the new
            // roots are added after any roots already present.
            if (clearFirst)
                {
                CreateAndInitializeImageList();
                Empty ();              
                }
            
            // Files come from the two configuration variables named by the data tree,
            // DgnlibListVar entries first and then SystemDgnlibListVar entries, so their roots
            // appear in that order.
            FileNameList	filesWithSubMenus = new FileNameList ();       

            filesWithSubMenus.LoadUsingCfgVariable (ToolBoxContextMenusTree.DgnlibListVar, false);
            filesWithSubMenus.LoadUsingCfgVariable (ToolBoxContextMenusTree.SystemDgnlibListVar, false);

            foreach (FileName fileName in filesWithSubMenus)
                {
                // Only files that the data tree's file list knows and marks
                // DisplayInCustomizeDialog get a root; read-only files get the REFERENCEDGN icon
                // and the others DGNFILE. The root wraps the DgnFileEntry itself, and its children
                // are mirrored with LoadMenuEntryNodeFromDataTree.
                DgnFileEntry fileEntry = TemplateExtensionManager.ContextMenuDataTree.FileList.GetEntryByName (fileName.StoredName );
                if ( fileEntry != null && fileEntry.DisplayInCustomizeDialog)
                    {
                    string	imageKey = (fileEntry.IsReadOnly) ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;
                    
                    MenuEntryNode ToolBoxContextMenus = new MenuEntryNode (fileEntry, imageKey, imageKey);
                    if (fileEntry.GetNodeCount(false) > 0)
                        {
                        LoadMenuEntryNodeFromDataTree (ToolBoxContextMenus.Nodes, fileEntry.Nodes);
                        }
                    Nodes.Add (ToolBoxContextMenus);
                    }
                }
            EndUpdate ();
            }	// Load
        
        private void CreateDefaultMenuContextData (ECXDataTreeNode newMenuDataNode)
            {
            // Builds one instance of the base UI class from the schema that owns it, with UIType
            // "ContextContainer" and an empty ShowHideCriteria, and attaches it to the new data
            // node. Nothing is written here; the caller writes the node.
            IECSchema schema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass  uiClass = schema.GetClass(BaseUIExtender.BaseClassName);
            IECInstance instance = uiClass.CreateInstance();

            instance["UIType"].StringValue = "ContextContainer";
			instance["ContextContainer.ShowHideCriteria"].StringValue = string.Empty;
            
            newMenuDataNode.ECInstanceList.Add (instance);
            }
        
        private void CreateDefaultMenuData (ECXDataTreeNode newMenuDataNode)
            {
            // Same pattern for a menu: UIType "ContextMenu" with Priority 700, the priority that
            // ConvertToolNodeToMenuNode also gives converted tool containers.
            IECSchema schema  = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass  uiClass = schema.GetClass(BaseUIExtender.BaseClassName);
            IECInstance instance = uiClass.CreateInstance();

            instance["UIType"].StringValue = "ContextMenu";
            instance["ContextMenu.Priority"].IntValue = 700;
            
            newMenuDataNode.ECInstanceList.Add (instance);
            }
        
        private void CreateDefaultMenuItemData (ECXDataTreeNode newMenuDataNode)
            {
            // Menu item default: UIType "ContextMenuItem", Priority 700 and Type 3, with the
            // CmdMenuItem command string set to the literal text "null". Type 3 is the value
            // ConvertToolNodeToMenuNode also pairs with CmdMenuItem properties.
            IECSchema schema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass  uiClass = schema.GetClass(BaseUIExtender.BaseClassName);
            IECInstance instance = uiClass.CreateInstance();
            
            instance["UIType"].StringValue = "ContextMenuItem";

            instance["ContextMenuItem.Priority"].IntValue = 700;
            instance["ContextMenuItem.Type"].IntValue = 3;
            instance["ContextMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue = "null";
            
            newMenuDataNode.ECInstanceList.Add (instance);
            }
        //===================================================================================
        // BeginMenuNodeRename() method.
        //===================================================================================
        internal void BeginMenuNodeRename (TreeNode node)
            {
            // Opens in-place editing unless the node is null, not a MenuEntryNode, read-only or
            // labelled "-". HandleBeforeLabelEdit still checks the node type when the edit starts.
            if (null == node)
                return;
            MenuEntryNode toolNode =  node as MenuEntryNode;
            if ((null == toolNode) || toolNode.IsReadOnly || (toolNode.Text.Equals ("-")))
                return;
            node.BeginEdit();
            } // BeginMenuNodeRename()

        //===================================================================================
        // CreateNewContext() method.
        //===================================================================================
        internal MenuEntryNode CreateNewContext (MenuEntryNode selectedTreeNode, ref Bentley.Internal.MicroStation.UndoMark marker)
            {
            // Creates a context container under or beside the selected node, writes it and puts it
            // into rename mode. On a file root or a container it becomes the last child
            // (insertIndex is the child count and sortValue stays -1); on a leaf it goes right
            // after that leaf in the same parent. A read-only selection returns null with no
            // changes. The caller owns the undo mark and only sees Modified set on it.
            IECXDataTreeNodeCollectionOwner		parentDataNode = null;
            MenuEntryNode		parentMenuEntryNode = null;
            int					sortValue = -1;
            int					insertIndex = 1;
            ECXDataTreeNode		newMenuDataNode = null;
            
            if (selectedTreeNode.IsReadOnly)
                return null;
                
            // Create new tool node.
            if (MenuEntryNodeType.DataRoot == selectedTreeNode.NodeType)
                {
                parentMenuEntryNode = selectedTreeNode;
                insertIndex = parentMenuEntryNode.GetNodeCount (false);
                parentDataNode = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                parentMenuEntryNode = selectedTreeNode as MenuEntryNode;
                insertIndex = parentMenuEntryNode.GetNodeCount (false);
                parentDataNode = parentMenuEntryNode.DataTreeNode;
                }
            else
                {
                // Leaf case: a leaf at index 1 with SortValue 4 gives insertIndex 2 and a new sort
                // value of 5, while the siblings from index 2 on get 6, 7 and so on and are
                // written at once, so the new node sorts directly after the leaf. Each write marks
                // the undo mark modified.
                parentMenuEntryNode = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;
                sortValue = selectedTreeNode.DataTreeNode.SortValue + 1;

                parentDataNode = selectedTreeNode.DataTreeNode.Parent;
                int parentSortBase = sortValue + 1;
                for (int loop=insertIndex; loop<parentMenuEntryNode.GetNodeCount(false); loop++)
                    {
                    MenuEntryNode	siblingEntryNode = parentMenuEntryNode.Nodes[loop] as MenuEntryNode;
                    ECXDataTreeNode	dataNode =  siblingEntryNode.DataTreeNode;
                    if (null != dataNode)
                        {
                        dataNode.SortValue = parentSortBase++;
                        dataNode.WriteToDesignFile (false);
                        marker.Modified = true;
                        }
                    }
                }
            // The name is the localized LABEL_NewMenu text, made unique among parentDataNode's
            // children by GetNextAvailableName.
            string              newNodeName = CustomizeDialog.GetNextAvailableName (
                                                TemplateManager.GetLocalizedString ("LABEL_NewMenu"),
                                                parentDataNode);
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.ContextMenuDataTree,
                newNodeName, parentDataNode, sortValue, true);
            if (null == newMenuDataNode)
                return null;
            
            // The default instance is attached before the tree node is created and before the
            // write, so the stored node already carries it.
            CreateDefaultMenuContextData(newMenuDataNode);
            
            MenuEntryNode		treeNode = new MenuEntryNode (newMenuDataNode, CustomizeIcons.FOLDER, CustomizeIcons.FOLDER);
            parentMenuEntryNode.Nodes.Insert (insertIndex, treeNode);
            newMenuDataNode.WriteToDesignFile (false);
            marker.Modified = true;

            // Scrolling to the node, selecting it alone and starting a rename lets the user type
            // the real name; HandleAfterLabelEdit then stores it.
            treeNode.EnsureVisible ();
            SelectNode (treeNode, false, false);
            BeginMenuNodeRename (treeNode);
            return treeNode;
            } // CreateNewContext()

        //===================================================================================
        // CreateNewMenu() method.
        //===================================================================================
        internal MenuEntryNode CreateNewMenu (MenuEntryNode selectedTreeNode, ref Bentley.Internal.MicroStation.UndoMark marker)
            {
            // Same placement, sort and naming rules as CreateNewContext, but the new node gets the
            // default ContextMenu instance and the MENU icon.
            IECXDataTreeNodeCollectionOwner		parentDataNode = null;
            MenuEntryNode		parentMenuEntryNode = null;
            int					sortValue = -1;
            int					insertIndex = 1;
            ECXDataTreeNode		newMenuDataNode = null;
            
            if (selectedTreeNode.IsReadOnly)
                return null;
                
            // Create new tool node.
            if (MenuEntryNodeType.DataRoot == selectedTreeNode.NodeType)
                {
                parentMenuEntryNode = selectedTreeNode;
                insertIndex = parentMenuEntryNode.GetNodeCount (false);
                parentDataNode = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                parentMenuEntryNode = selectedTreeNode as MenuEntryNode;
                insertIndex = parentMenuEntryNode.GetNodeCount (false);
                parentDataNode = parentMenuEntryNode.DataTreeNode;
                }
            else
                {
                parentMenuEntryNode = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;
                // The leaf-case renumbering is the same as in CreateNewContext: the new node takes
                // the leaf's value plus one and the later siblings continue upward from there.
                sortValue = selectedTreeNode.DataTreeNode.SortValue + 1;

                parentDataNode = selectedTreeNode.DataTreeNode.Parent;
                int parentSortBase = sortValue + 1;
                
                for (int loop=insertIndex; loop<parentMenuEntryNode.GetNodeCount(false); loop++)
                    {
                    MenuEntryNode	siblingEntryNode = parentMenuEntryNode.Nodes[loop] as MenuEntryNode;
                    ECXDataTreeNode	dataNode =  siblingEntryNode.DataTreeNode;
                    if (null != dataNode)
                        {
                        dataNode.SortValue = parentSortBase++;
                        dataNode.WriteToDesignFile (false);
                        marker.Modified = true;
                        }
                    }
                }

            string              newNodeName = CustomizeDialog.GetNextAvailableName (
                                                TemplateManager.GetLocalizedString ("LABEL_NewMenu"),
                                                parentDataNode);
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.ContextMenuDataTree,
                                                newNodeName, parentDataNode, sortValue, true);
            if (null == newMenuDataNode)
                return null;
            
            CreateDefaultMenuData(newMenuDataNode);
            
            MenuEntryNode		treeNode = new MenuEntryNode (newMenuDataNode, CustomizeIcons.MENU, CustomizeIcons.MENU);
            parentMenuEntryNode.Nodes.Insert (insertIndex, treeNode);
            newMenuDataNode.WriteToDesignFile (false);
            marker.Modified = true;

            treeNode.EnsureVisible ();
            SelectNode (treeNode, false, false);
            BeginMenuNodeRename (treeNode);
            return treeNode;
            } // CreateNewMenu()

        //===================================================================================
        // CreateNewMenuItem() method.
        //===================================================================================
        internal MenuEntryNode CreateNewMenuItem (MenuEntryNode selectedTreeNode, ref Bentley.Internal.MicroStation.UndoMark marker)
            {
            // Same placement and sort rules once more; the new node is named from
            // LABEL_NewMenuItem, gets the default ContextMenuItem instance and the BLANK icon.
            string						itemName = "-";
            IECXDataTreeNodeCollectionOwner				parentDataNode = null;
            MenuEntryNode				parentMenuEntryNode = null;
            int							sortValue = -1;
            int							insertIndex = 1;
            ECXDataTreeNode				newMenuDataNode = null;
            
            if (selectedTreeNode.IsReadOnly)
                return null;
                
            // Create new tool node.
            if (MenuEntryNodeType.DataRoot == selectedTreeNode.NodeType)
                {
                parentMenuEntryNode = selectedTreeNode;
                insertIndex = parentMenuEntryNode.GetNodeCount (false);
                parentDataNode = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                parentMenuEntryNode = selectedTreeNode as MenuEntryNode;
                insertIndex = parentMenuEntryNode.GetNodeCount (false);
                parentDataNode = parentMenuEntryNode.DataTreeNode;
                }
            else
                {
                parentMenuEntryNode = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;
                sortValue = selectedTreeNode.DataTreeNode.SortValue + 1;

                parentDataNode = selectedTreeNode.DataTreeNode.Parent;
                int parentSortBase = sortValue + 1;
                
                for (int loop=insertIndex; loop<parentMenuEntryNode.GetNodeCount(false); loop++)
                    {
                    MenuEntryNode	siblingEntryNode = parentMenuEntryNode.Nodes[loop] as MenuEntryNode;
                    ECXDataTreeNode	dataNode =  siblingEntryNode.DataTreeNode;
                    if (null != dataNode)
                        {
                        dataNode.SortValue = parentSortBase++;
                        dataNode.WriteToDesignFile (false);
                        marker.Modified = true;
                        }
                    }
                }
                
            itemName = CustomizeDialog.GetNextAvailableName (
                                                TemplateManager.GetLocalizedString ("LABEL_NewMenuItem"),
                                                parentDataNode);
            // false makes the new node a leaf, so a later creation with it selected is inserted
            // beside it rather than under it.
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.ContextMenuDataTree,
                                                itemName, parentDataNode, sortValue, false);
            CreateDefaultMenuItemData(newMenuDataNode);
            
            MenuEntryNode		treeNode = new MenuEntryNode (newMenuDataNode, CustomizeIcons.BLANK, CustomizeIcons.BLANK);
            parentMenuEntryNode.Nodes.Insert (insertIndex, treeNode);
            newMenuDataNode.WriteToDesignFile (false);
            marker.Modified = true;

            treeNode.EnsureVisible ();
            SelectNode (treeNode, false, false);
            BeginMenuNodeRename (treeNode);
            return treeNode;
            } // CreateNewMenuItem()

        //===================================================================================
        // DeleteMenuTreeNodes() method.
        //===================================================================================
        internal void DeleteMenuTreeNodes (TreeNode selectedTreeNode)
            {
            // A null argument deletes the whole selection; a given node deletes only that node.
            IList			nodesToProcess = null;
            TreeNode        firstNodeAboveSelectedList = null;
            
            if (null != selectedTreeNode)
                {
                nodesToProcess = new ArrayList ();
                nodesToProcess.Add (selectedTreeNode);
                }
            else
                {
                nodesToProcess = new ArrayList (SelectedNodes);
                }

            if (nodesToProcess.Count > 0)
                {
                // Chooses where the selection goes afterwards: the sibling above the first listed
                // node, or its parent when there is no such sibling or that sibling is itself
                // selected. If the first listed node is the third child and the second child is
                // not selected, the second child is selected afterwards; deleting a first child
                // selects the parent.
                TreeNode    firstNodeInSelectedList = nodesToProcess[0] as TreeNode;
                firstNodeAboveSelectedList = firstNodeInSelectedList.PrevNode;
                if ((null == firstNodeAboveSelectedList) || SelectedNodes.Contains (firstNodeAboveSelectedList))
                    firstNodeAboveSelectedList = firstNodeInSelectedList.Parent;
                }
                    
            BeginUpdate();
            Bentley.Internal.MicroStation.UndoMark marker = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_DeleteToolNodes"), true);
            bool	itemsDeleted = false;
            // Walks the list backward, skipping roots and read-only nodes; each remaining node is
            // removed from the design file and then from the tree, all inside one undo mark.
            for (int loop = nodesToProcess.Count - 1; ((loop >= 0) && (nodesToProcess.Count > 0)); loop--)
                {
                MenuEntryNode selectedMenuEntry = nodesToProcess[loop] as MenuEntryNode;
                if ((null != selectedMenuEntry) && 
                    (MenuEntryNodeType.DataRoot != selectedMenuEntry.NodeType) && 
                    !selectedMenuEntry.IsReadOnly)
                    {
                    itemsDeleted = true;
                    selectedMenuEntry.DataTreeNode.DeleteFromDesignFile (true);
                    // This should disable property grid display and clear out PropertyGrid member variable.
                    DeleteNode (selectedMenuEntry);
                    }
                }
            marker.Clear();
            
            EndUpdate();

            // Focus and selection change only when at least one node was deleted.
            if (false == itemsDeleted)
                return;
            if (!Focused)
                Select ();
                
            SelectNode (firstNodeAboveSelectedList, false, false);
            } // DeleteMenuTreeNodes()
        
        //===================================================================================
        // MoveMenuNode() method.
        //===================================================================================
        internal void MoveMenuNode (MenuEntryNode nodeToMove, bool moveUp)
            {
            if (null == nodeToMove)
                return;
                
            // Moves a node one place among its siblings in the tree and brings the stored sort
            // values into line with the new order. Roots and read-only submenus never move.
            if ((MenuEntryNodeType.DataRoot == nodeToMove.NodeType)  || (MenuEntryNodeType.DataReadOnlySubMenu == nodeToMove.NodeType))
                return;
                
            ECXDataTreeNode         dataNode            = nodeToMove.DataTreeNode;
            TreeNode                nodeParent          = nodeToMove.Parent;
            int                     currentIndex        = nodeToMove.Index;
            int                     originalSortValue   = dataNode.SortValue;
            
            if (moveUp)
                {
                // Up: the first child cannot move. The selection is changed first, then the node
                // is taken out and reinserted one index higher up.
                if (currentIndex < 1)
                    return;
                SelectNode (null, false, false);
                MenuEntryNode nodeAbove = nodeToMove.PrevNode as MenuEntryNode;
                ECXDataTreeNode dataNodeAbove =  nodeAbove.DataTreeNode;
                
                DeleteNode (nodeToMove);
                nodeParent.Nodes.Insert (currentIndex-1, nodeToMove);
                
                UndoMark marker = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemUp"), true);
                if (null != marker)
                    {
                    // When the two sort values are in order they are swapped: above 3 and moving
                    // node 5 become 5 and 3. When they are not, for example both 4, all siblings
                    // are renumbered 1, 2, 3 and so on in their new tree order, which already
                    // includes the move. Every change is written inside the UNDO_MoveItemUp mark.
                    if (dataNode.SortValue > dataNodeAbove.SortValue)
                        {
                        dataNode.SortValue = dataNodeAbove.SortValue;
                        dataNode.WriteToDesignFile (false);
                        dataNodeAbove.SortValue = originalSortValue;
                        dataNodeAbove.WriteToDesignFile (false);
                        }
                    else
                        {
                        int sortBase = 1;
                        foreach (MenuEntryNode sibling in nodeParent.Nodes)
                            {
                            ECXDataTreeNode siblingDataNode =  sibling.DataTreeNode;
                            if (null != siblingDataNode)
                                {
                                siblingDataNode.SortValue = sortBase++;
                                siblingDataNode.WriteToDesignFile (false);
                                }
                            }
                        }
                    marker.Clear();
                    }
                }
            else
                {
                // Down: the last child cannot move; with three children at indexes 0 to 2, index 2
                // is refused because 2 > 2 - 1.
                if (currentIndex > (nodeParent.LastNode.Index - 1))
                    return;
                SelectNode (null, false, false);
                MenuEntryNode nodeBelow = nodeToMove.NextNode as MenuEntryNode;
                ECXDataTreeNode dataNodeBelow =  nodeBelow.DataTreeNode;
                
                DeleteNode (nodeToMove);
                nodeParent.Nodes.Insert (currentIndex+1, nodeToMove);
                
                UndoMark marker = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemDown"), true);
                if (null != marker)
                    {
                    // Mirror of the up case: the node takes the lower neighbour's larger value and
                    // the neighbour takes the original value, or else all siblings are renumbered
                    // from 1 in tree order.
                    if (dataNode.SortValue < dataNodeBelow.SortValue)
                        {
                        dataNode.SortValue = dataNodeBelow.SortValue;
                        dataNode.WriteToDesignFile (false);
                        dataNodeBelow.SortValue = originalSortValue;
                        dataNodeBelow.WriteToDesignFile (false);
                        }
                    else
                        {
                        int sortBase = 1;
                        foreach (MenuEntryNode sibling in nodeParent.Nodes)
                            {
                            ECXDataTreeNode siblingDataNode =  sibling.DataTreeNode;
                            if (null != siblingDataNode)
                                {
                                siblingDataNode.SortValue = sortBase++;
                                siblingDataNode.WriteToDesignFile (false);
                                }
                            }
                        }
                    marker.Clear();
                    }
                }
                
            // The parent's data collection is re-sorted by the new values so the data order
            // matches the tree; the moved node is then scrolled into view and selected alone.
            IECXDataTreeNodeCollectionOwner	parentDataNode = dataNode.Parent;
            if (parentDataNode.GetNodeCount(false) > 0)
                {
                ECXDataTreeNodeCollection	parentChildNodes = parentDataNode.Nodes;
                if (null != parentChildNodes)
                    parentChildNodes.SortDataNodes();
                }
            
            nodeToMove.EnsureVisible ();
            SelectNode (nodeToMove, false, false);
            } // MoveMenuNode()

        //===================================================================================
        // ClipboardContainsMenuItems() method.
        //===================================================================================
        bool ClipboardContainsMenuItems (ClipBoardNodeData cbData)
            {
            // Returns true when no top-level NodeData in the clipboard XML has allowChildren equal
            // to "true" in any case, that is, when only leaf items are present. A missing root
            // element gives false, and a root without NodeData gives true. Only direct children of
            // the root are read, and LoadXml throws on malformed text.
            XmlDocument     xmlDoc = new XmlDocument();
            xmlDoc.LoadXml (cbData.XmlNodeData);
            XmlNode     rootNode = xmlDoc.SelectSingleNode (cbData.DataDescription);
            if (rootNode == null)
                return false;

            XmlNodeList	nodeList = rootNode.SelectNodes ("NodeData");
            foreach (XmlNode nodeDataNode in nodeList)
                {
                XmlNode         allowChildNode = nodeDataNode.Attributes.GetNamedItem ("allowChildren");
                string          allowChildString = (null != allowChildNode) ? allowChildNode.InnerText : string.Empty;
                if (0 == String.Compare (allowChildString, "true", true))
                    {
                    return false;
                    }
                }
            return true;
            } // ClipboardContainsMenuItems

        //===================================================================================
        // ConvertToolNodeToMenuNode() method.
        //===================================================================================
        Bentley.MicroStation.Templates.Support.ReturnStatus ConvertToolNodeToMenuNode (XmlNode xmlNode, XmlTextWriter xwriter, IECSchema uiSchema, IECClass userInterfaceClass, 
                                bool copyToolsIntoMenuTools, XmlNamespaceManager nsmgr)
            {
            // Rewrites each NodeData child of xmlNode that carries a Ustn_CustomTool instance into
            // a context-menu NodeData on xwriter, keeping name and allowChildren but not path.
            // ToolContainer becomes ContextMenu, NamedTool and NamedToolRef become items with Type
            // 2 and a ToolPath, and ApplicationToolRef becomes an item whose form depends on
            // copyToolsIntoMenuTools. Other UI types, and NodeData without tool data, produce no
            // output.
            XmlNodeList     nodeDataNodeList = xmlNode.SelectNodes ("NodeData");
            foreach (XmlNode nodeDataNode in nodeDataNodeList)
                {
                XmlNode                 pathNode = nodeDataNode.Attributes.GetNamedItem ("path");
                XmlNode                 nameNode = nodeDataNode.Attributes.GetNamedItem ("name");
                XmlNode                 allowChildNode = nodeDataNode.Attributes.GetNamedItem ("allowChildren");
                
                string                  path = (null != pathNode) ? pathNode.InnerText : string.Empty;
                string                  name = (null != nameNode) ? nameNode.InnerText : string.Empty;
                string                  allowChildString = (null != allowChildNode) ? allowChildNode.InnerText : string.Empty;

                // Find the node with old Tool data instance.
                XmlNode toolDataNode = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                if (null != toolDataNode)
                    {
                    // Initialize the ECInstance from the XmlString
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader (uiSchema, toolDataNode.OuterXml);
                    IECInstance toolInstance = userInterfaceClass.CreateInstance ();
                    IECInstance newInstance = null;
                    
                    // The instance actually used is the one deserialized from the element's outer
                    // XML with the UI schema; its UIType picks the conversion below.
                    toolInstance = reader.Deserialize ();
                    string  uiType = toolInstance["UIType"].StringValue;
                    if (uiType.Equals ("ToolContainer"))
                        {
                        // Convert submenu tool container into context menu.
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenu";
                        newInstance["ContextMenu.Priority"].IntValue = 700;
                        }
                    else if (uiType.Equals ("NamedTool"))
                        {
                        // Convert command tool into a context menu item referencing the tool path.
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenuItem";
                        newInstance["ContextMenuItem.Priority"].IntValue = 700;
                        newInstance["ContextMenuItem.Type"].IntValue = 2;
                        // A NamedTool's tool path comes from the node's own path attribute, while
                        // a NamedToolRef copies the ToolPath stored in its instance.
                        newInstance["ContextMenuItem.ToolMenuItem.ToolPath"].StringValue = path;
                        }
                    else if (uiType.Equals ("NamedToolRef"))
                        {
                        // Convert tool reference into context menu item reference.
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenuItem";
                        newInstance["ContextMenuItem.Priority"].IntValue = 700;
                        newInstance["ContextMenuItem.Type"].IntValue = 2;
                        newInstance["ContextMenuItem.ToolMenuItem.ToolPath"].StringValue = toolInstance["NamedToolRef.ToolPath"].StringValue;
                        }
                    else if (uiType.Equals ("ApplicationToolRef"))
                        {
                        // Convert application tool reference into context menu item.
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenuItem";
                        newInstance["ContextMenuItem.Priority"].IntValue = 700;

                        // if we are pasting directly into menu structure - need to create a menu command processing item.
						if(copyToolsIntoMenuTools)
                            {
                            // Copy form: Type 3 with the tool's command string and its resource
                            // icon ID, type and owner. When the command string is empty, continue
                            // skips the whole node, so nothing is written for it. An empty
                            // IconOwner falls back to the Owner property.
                            newInstance["ContextMenuItem.Type"].IntValue = 3;

                            int iconId = ECInstanceHelper.GetInstanceIntValue (toolInstance, "ApplicationToolRef.RscIcon.IconID", 0);
                            int iconType = ECInstanceHelper.GetInstanceIntValue (toolInstance, "ApplicationToolRef.RscIcon.IconType", 0);
                            string iconOwner = ECInstanceHelper.GetInstanceStringValue (toolInstance, "ApplicationToolRef.RscIcon.IconOwner", string.Empty);
                        
                            string commandString = ECInstanceHelper.GetInstanceStringValue (toolInstance, "NamedTool.ProcessingData.CmdString", string.Empty);
                            if (0 == commandString.Length)
                                continue;
                                                            
                            if (0 == iconOwner.Length)
                                iconOwner = ECInstanceHelper.GetInstanceStringValue (toolInstance, "ApplicationToolRef.RscIcon.Owner", string.Empty);
                            
                            newInstance["ContextMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue = commandString;
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.NamedToolType"].StringValue = "RscIcon";
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconID"].IntValue = iconId;
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconType"].IntValue = iconType;
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconOwner"].StringValue = iconOwner;
                            }
                        else
                            {
                            // Reference form: Type 4, with RscType, Owner, RscId, ItemArg,
                            // IconType, IconID, IconOwner and CmdNum copied one for one from the
                            // tool instance.
                            newInstance["ContextMenuItem.Type"].IntValue = 4;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.RscType"].IntValue = toolInstance["ApplicationToolRef.RscIcon.RscType"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.Owner"].StringValue = toolInstance["ApplicationToolRef.RscIcon.Owner"].StringValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.RscId"].IntValue = toolInstance["ApplicationToolRef.RscIcon.RscId"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.ItemArg"].IntValue = toolInstance["ApplicationToolRef.RscIcon.ItemArg"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconType"].IntValue = toolInstance["ApplicationToolRef.RscIcon.IconType"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconID"].IntValue = toolInstance["ApplicationToolRef.RscIcon.IconID"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconOwner"].StringValue = toolInstance["ApplicationToolRef.RscIcon.IconOwner"].StringValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.CmdNum"].IntValue = toolInstance["ApplicationToolRef.RscIcon.CmdNum"].IntValue;
                            }
						}
                    
                    // Output shape: a NodeData with name and allowChildren attributes and an
                    // ECXAttrData element holding the serialized instance as raw XML. For a
                    // ToolContainer its converted children are written inside the same NodeData
                    // before it closes, so the hierarchy is kept.
                    if (null != newInstance)
                        {
                        xwriter.WriteStartElement ("NodeData");
                        xwriter.WriteAttributeString ("name", name);
                        xwriter.WriteAttributeString ("allowChildren", allowChildString);
                        ECInstanceXmlStringWriter	instanceSerializer = new ECInstanceXmlStringWriter ();
                        
                        xwriter.WriteStartElement ("ECXAttrData");
                        xwriter.WriteRaw (instanceSerializer.Serialize (newInstance));
                        xwriter.WriteEndElement();
                        
                        if (uiType.Equals ("ToolContainer"))
                            {
                            // Children tools are listed under the tool container node.
                            ConvertToolNodeToMenuNode (nodeDataNode, xwriter, uiSchema, userInterfaceClass, copyToolsIntoMenuTools, nsmgr);
                            }
                        xwriter.WriteEndElement();
                        } // if (newInstance != null)
                    } // if (toolDataNode != null)
                }
            // Returns SUCCESS in every case; skipped nodes do not change the result.
            return Bentley.MicroStation.Templates.Support.ReturnStatus.SUCCESS;
            } // ConvertToolNodeToMenuNode()

        //===================================================================================
        // ConvertClipboardDataFromToolsToMenus() method.
        //===================================================================================
        Bentley.MicroStation.Templates.Support.ReturnStatus ConvertClipboardDataFromToolsToMenus (bool copyToolsIntoMenuTools)
            {
            // Prepares the clipboard for a paste into this tree. Missing or unrecognised data
            // gives ERROR, which stops PasteFromClipboard, and data already described as
            // ContextMenuToolsTreeNodes passes unchanged. ToolBoxTreeNodes data is parsed,
            // converted by ConvertToolNodeToMenuNode under a new ContextMenuToolsTreeNodes root,
            // and put back on the clipboard, so later reads see the converted data.
            IDataObject clipDataObj = Clipboard.GetDataObject ();
            if (clipDataObj == null)
                {
                return Bentley.MicroStation.Templates.Support.ReturnStatus.ERROR;
                }
            
            // Load the xmlDoc from the clipboard
            ClipBoardNodeData cbData = (ClipBoardNodeData)clipDataObj.GetData (typeof (ClipBoardNodeData));
            if (cbData == null)            
                {
                return Bentley.MicroStation.Templates.Support.ReturnStatus.ERROR;
                }
                
            if (cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes"))
                {
                //  Data from the same tab - no conversion needed.
                return Bentley.MicroStation.Templates.Support.ReturnStatus.SUCCESS;
                }
            
            if (!cbData.DataDescription.Equals ("ToolBoxTreeNodes"))
                {
                return Bentley.MicroStation.Templates.Support.ReturnStatus.ERROR;
                }
                
            XmlDocument		inputXmlDoc = new XmlDocument();
            inputXmlDoc.LoadXml (cbData.XmlNodeData);
            
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(inputXmlDoc.NameTable);
            // The ustnCT prefix lets the XPath queries in ConvertToolNodeToMenuNode find elements
            // in the Ustn_CustomTool.01.00 namespace.
            nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

            XmlNode rootNode = inputXmlDoc.SelectSingleNode (cbData.DataDescription);
            if (rootNode == null)
                {
                return Bentley.MicroStation.Templates.Support.ReturnStatus.ERROR;
                }
                
            MemoryStream	output = new MemoryStream();
            // The writer streams UTF-16 text into memory without indentation; after Flush the
            // stream is rewound and read back as the new clipboard text.
            XmlTextWriter	xwriter = new XmlTextWriter (output, System.Text.Encoding.Unicode);
            if (null == xwriter)
                {
                return Bentley.MicroStation.Templates.Support.ReturnStatus.ERROR;
                }
                
            xwriter.Formatting		= Formatting.None;
            xwriter.WriteStartElement ("ContextMenuToolsTreeNodes");
            
            IECSchema schema  = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass uiClass = schema.GetClass(BaseUIExtender.BaseClassName);
            ConvertToolNodeToMenuNode (rootNode, xwriter, schema, uiClass, copyToolsIntoMenuTools, nsmgr);
            xwriter.WriteEndElement();
            xwriter.Flush();
            
            output.Seek (0, SeekOrigin.Begin);
            StreamReader ReadHere = new StreamReader (output);
            string CheckString = ReadHere.ReadToEnd ();
            
            // Empty output leaves the original clipboard data in place. Otherwise the replacement
            // keeps the source's ContainsLeafNodes flag, and passing true keeps the data on the
            // clipboard after the application exits.
            if (CheckString.Length > 0)
                {
                Clipboard.SetDataObject (new ClipBoardNodeData ("ContextMenuToolsTreeNodes" ,CheckString) { ContainsLeafNodes = cbData.ContainsLeafNodes }, true);
                }
            
            ReadHere.Close ();
            xwriter.Close ();
            return Bentley.MicroStation.Templates.Support.ReturnStatus.SUCCESS;
            }	// ConvertClipboardDataFromToolsToMenus
            
        //===================================================================================
        // AnyMenuDragNodeNotInActiveFile() method.
        //===================================================================================
        private bool AnyMenuDragNodeNotInActiveFile (ICollection dragCollection)
            {
            // Searches depth first over the given nodes and all their descendants and returns true
            // at the first node whose IsReadOnly is set. Each element must be a MenuEntryNode.
            foreach (MenuEntryNode childNode in dragCollection)
                {
                if (childNode.IsReadOnly)
                    return true;
                if (AnyMenuDragNodeNotInActiveFile (childNode.Nodes))
                    return true;
                }
            return false;
            } // AnyMenuDragNodeNotInActiveFile()
            
        //===================================================================================
        // DetermineDropHints() method.
        //
        //  This method encapsulates the logic for determining when a dropped treenode should
        //  be inserted before a target node, after a target node, or as a child of a target node.
        //  It uses the drop position within the node and the expansion state to make its
        //  determination.
        //===================================================================================
        private DropHints DetermineDropHints (TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
            {
            // Onto a leaf the position value alone decides: below 0.5 inserts before, anything
            // else after, so 0.3 gives InsertBefore and 0.6 InsertAfter.
            if ((null != targetDataNode) && (!targetDataNode.AllowChildren))
                {
                if (dropPositionIn < 0.5)
                    return DropHints.InsertBefore;
                return DropHints.InsertAfter;
                }
                
            bool    targetIsAllowableAfterNode = true;
            bool    targetIsAllowableBeforeNode = true;
                
            // A target without a data node always takes the drop as a child.
            if (null == targetDataNode)
                {
                return DropHints.Append;
                }

            // When the target's tree parent is a top-level node and its data parent is its dgnlib
            // file, the before and after tests below are turned off for leaf-only data. An
            // expanded container or a resource menu still returns InsertAfter; otherwise such data
            // can only become a child.
            if ((targetTreeNode.Parent.Parent == null) && (targetDataNode.Parent == targetDataNode.ParentDgnFile))
                {
                if (dataContainsLeaf)
                    {
                    targetIsAllowableAfterNode = false;
                    targetIsAllowableBeforeNode = false;
                    }
                }

            // For an expanded container with children, a value below 0.5 inserts before (when
            // allowed) and anything else gives InsertAfter, which PasteClipboardData turns into
            // placing the items first inside the expanded node.
            if (targetTreeNode.IsExpanded && targetTreeNode.GetNodeCount(false) > 0)
                {
                if (targetIsAllowableBeforeNode && (dropPositionIn < 0.5))
                    return DropHints.InsertBefore;
                return DropHints.InsertAfter;
                }
            if (targetDataNode.AllowChildren)
                {
                MenuEntryNode	targetMenuEntry = targetTreeNode as MenuEntryNode;
                if ((null != targetMenuEntry) && (MenuEntryNodeType.DataRscMenu == targetMenuEntry.NodeType))
                    {
                    return DropHints.InsertAfter;
                    }
                }
            
            // For a collapsed container, the top quarter inserts before, the bottom quarter after,
            // and the middle half appends as a child: 0.1 gives InsertBefore, 0.5 Append, 0.9
            // InsertAfter.
            if (targetIsAllowableBeforeNode && (dropPositionIn < 0.25))
                return DropHints.InsertBefore;
            if (targetIsAllowableAfterNode && (dropPositionIn > 0.75))
                return DropHints.InsertAfter;
                
            return DropHints.Append;
            } // DetermineDropHints ()
            
        //===================================================================================
        // LoadSelectedIntoClipboard() method.
        //===================================================================================
        internal void LoadSelectedIntoClipboard (bool cutNodes, UndoMark marker)
            {
            // Serializes the selected nodes under the ContextMenuToolsTreeNodes description and
            // puts them on the clipboard, kept after the application exits. With cutNodes, every
            // selected node with data is then deleted from the design file and the tree in reverse
            // order, and the marker, which must then be non-null, is flagged modified. Read-only
            // checks are left to callers such as GetEnableValue.
            if (SelectedNodes.Count < 1)
                return;
            
            // Store data to clipboard.
            ClipBoardNodeData	data = new ClipBoardNodeData ("ContextMenuToolsTreeNodes");
            data.LoadFromECXDataNodeNodes (SelectedNodes);
            
            Clipboard.SetDataObject (data, true);
            
			if (cutNodes)
                {
                // The parent is captured before deleting, so the selection can move to it once the
                // nodes are gone.
                TreeNode	parentNode = SelectedNodes[0].Parent;
                BeginUpdate();
                // The loop runs over a copy of the selection, so it does not depend on
                // SelectedNodes while nodes are being removed.
                IList nodesToProcess = new ArrayList (SelectedNodes);
                for (int loop = nodesToProcess.Count - 1; loop >= 0; loop--)
                    {
                    MenuEntryNode	toolTab = nodesToProcess[loop] as MenuEntryNode;
                    if (null != toolTab)
                        {
                        ECXDataTreeNode dataNode = toolTab.DataTreeNode;
                        if (null != dataNode)
                            {
                            dataNode.DeleteFromDesignFile (true);
                            DeleteNode (toolTab);
                            marker.Modified = true;
                            }
                        }
                    }
                EndUpdate();
                SelectNode (parentNode, false, false);
                }
            // The toolbar is refreshed whenever the selection was not empty, so Paste reflects the
            // new clipboard content.
            ToolBar.EnableTools();
            } // LoadSelectedIntoClipboard()
        
        //===================================================================================
        // RemoveExistingMenuModificationDataFromPasteData() method.
        //===================================================================================
        private void RemoveExistingMenuModificationDataFromPasteData (XmlNode nodeDataNode, XmlNamespaceManager nsmgr)
            {
            // Removes every ModificationData element found one level below this NodeData's
            // Ustn_CustomTool instance, in place in the XML document.
            XmlNodeList     modificationDataNodes = nodeDataNode.SelectNodes ("ECXAttrData/ustnCT:Ustn_CustomTool/*/ustnCT:ModificationData", nsmgr);
            foreach (XmlNode modDataNode in modificationDataNodes)
                {
                XmlNode modParentNode = modDataNode.ParentNode;
                if (null != modParentNode)
                    modParentNode.RemoveChild (modDataNode);
                }
            } // RemoveExistingMenuModificationDataFromPasteData()
        
        //===================================================================================
        // PreprocessAppMenuData() method.
        //===================================================================================
        private void PreprocessAppMenuData (IECXDataTreeNodeCollectionOwner baseLineCollection, XmlNode startNode, XmlNamespaceManager nsmgr, bool pastingIntoRootMenu)
            {
            if (null == startNode)
                return;

            // Rewrites pasted application and resource menu XML in place into context-menu form.
            // For each NodeData it removes ModificationData; AppMenuItem (only when not pasting
            // into the root menu) and RscMenuItem become ContextMenuItem when a ContextMenuItem
            // instance is present, with any AppMenuItem element removed. AppMenu (outside the root
            // menu) and RscMenu become ContextMenu with the AppMenu element removed, and their
            // children are processed again without a baseline collection.
            XmlNodeList     nodeDataNodeList = startNode.SelectNodes ("NodeData");
            foreach (XmlNode nodeDataNode in nodeDataNodeList)
                {
                RemoveExistingMenuModificationDataFromPasteData (nodeDataNode, nsmgr);
                XmlNode     uiTypeNode = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);
                if (null != uiTypeNode)
                    {
                    if (uiTypeNode.InnerText.Equals ("AppMenuItem") && !pastingIntoRootMenu)
                        {
                        XmlNode     append = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenuItem", nsmgr);
                        if (null != append)
                            {
                            uiTypeNode.InnerText = "ContextMenuItem";
                            // Remove unnecessary appmenu structure instances.
                            XmlNode     customNode1 = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != customNode1)
                                {
                                XmlNode     appMenuItemNode1 = customNode1.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
                                if (null != appMenuItemNode1)
                                    customNode1.RemoveChild (appMenuItemNode1);
                                }
                            }
                        }
                    else if (uiTypeNode.InnerText.Equals ("RscMenuItem"))
                        {
                        XmlNode     append = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenuItem", nsmgr);
                        if (null != append)
                            {
                            uiTypeNode.InnerText = "ContextMenuItem";
                            // Remove unnecessary appmenu structure instances.
                            XmlNode     customNode2 = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != customNode2)
                                {
                                XmlNode     appMenuItemNode2 = customNode2.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
                                if (null != appMenuItemNode2)
                                    customNode2.RemoveChild (appMenuItemNode2);
                                }
                            }
                        }
                    else if (uiTypeNode.InnerText.Equals ("AppMenu"))
                        {
                        if (!pastingIntoRootMenu)
                            {
                            XmlNode     append = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenu", nsmgr);
                            if (null != append)
                                {
                                uiTypeNode.InnerText = "ContextMenu";
                                // Remove unnecessary appmenu structure instances.
                                XmlNode     customNode3 = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                                if (null != customNode3)
                                    {
                                    XmlNode     appMenuNode3 = customNode3.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
                                    if (null != appMenuNode3)
                                        customNode3.RemoveChild (appMenuNode3);
                                    }
                                }
                            }
                        PreprocessAppMenuData (null, nodeDataNode, nsmgr, pastingIntoRootMenu);
                        }
                    else if (uiTypeNode.InnerText.Equals ("RscMenu"))
                        {
                        // if there is a baseline (root) to calculate a new name for this RscMenu - do it
                        if (null != baseLineCollection)
                            {
                            // With a baseline collection a RscMenu is first renamed to a name not
                            // yet used in that collection.
                            XmlNode     nameAttribute = nodeDataNode.Attributes.GetNamedItem ("name");
                            string      oldName = (null != nameAttribute) ? nameAttribute.InnerText : string.Empty;
                            nameAttribute.InnerText = Bentley.MicroStation.Templates.Support.TemplateExtensionManager.GetNextAvailableName (oldName, baseLineCollection);
                            }
                            
                        XmlNode     append = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenu", nsmgr);
                        if (null != append)
                            {
                            uiTypeNode.InnerText = "ContextMenu";
                            // Remove unnecessary appmenu structure instances.
                            XmlNode     customNode3 = nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != customNode3)
                                {
                                XmlNode     appMenuNode3 = customNode3.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
                                if (null != appMenuNode3)
                                    customNode3.RemoveChild (appMenuNode3);
                                }
                            }
                        PreprocessAppMenuData (null, nodeDataNode, nsmgr, pastingIntoRootMenu);
                        }
                    }
                }
            } // PreprocessAppMenuData()
        
        //===================================================================================
        // PasteClipboardData() method.
        //===================================================================================
        private TreeNode PasteClipboardData (TreeNode pasteLocationTreeNode, ClipBoardNodeData cbData, DropHints dropHints, ref int numPasted,
			ref int insertStartIndex)
            {
            // Chooses the data collection that receives the clipboard nodes and a base sort value,
            // moves existing sort values out of the way, imports the XML, renumbers everything
            // from 1 and rebuilds the affected tree branch. Returns the tree node whose children
            // were rebuilt, or null when nothing is done; numPasted counts the pasted nodes and
            // insertStartIndex is the first index they occupy.
            int				sortValueBase = 1;
            numPasted = 0;
			MenuEntryNode	targetMenuEntry = pasteLocationTreeNode as MenuEntryNode;
            TreeNode        newCurrentNode = pasteLocationTreeNode;
            ECXDataTree     rootDataTree = TemplateExtensionManager.ContextMenuDataTree;
            IECXDataTreeNodeCollectionOwner	targetCollection = null;
            
            // Exclude read only template file node.
            if ((null == targetMenuEntry) || (targetMenuEntry.IsReadOnly))
                return null;

            // File root target: imported nodes start at a base of 20000 so that they sort after
            // existing children with smaller values, and they are counted from the current child
            // count.
            if (MenuEntryNodeType.DataRoot == targetMenuEntry.NodeType)
                {
                // if target is a top level append, make it simple....
                targetCollection = targetMenuEntry.MenuData as IECXDataTreeNodeCollectionOwner;
                sortValueBase = 20000;
                insertStartIndex = targetMenuEntry.Nodes.Count;
				}
            else
                {
                // Prepare to receive the data from the clipboard.
                ECXDataTreeNode		targetDataNode = targetMenuEntry.DataTreeNode;
                if ((MenuEntryNodeType.DataSubMenu == targetMenuEntry.NodeType) || 
                    (MenuEntryNodeType.DataFolder == targetMenuEntry.NodeType))
                    {
					// Append into a submenu or folder uses the same 20000 base and places the
					// nodes after its current children.
					if (dropHints == DropHints.Append)
						{
						// Add the new branch as the last child of the target tab
						targetCollection = targetMenuEntry.MenuData as IECXDataTreeNodeCollectionOwner;
						sortValueBase = 20000;
						insertStartIndex = targetMenuEntry.Nodes.Count;
						}
					else if (dropHints == DropHints.InsertAfter)
                        {
                        // If the target node is expanded, make new paste the insert items as the first children of the node.
                        if (targetMenuEntry.IsExpanded)
                            {
                            // InsertAfter on an expanded container: its children are raised by
                            // 40000 and imported nodes start at 1, so they sort first inside it.
                            // Children 1 and 2 become 40001 and 40002, two pasted nodes take 1 and
                            // 2, and all four are later renumbered 1 to 4.
                            targetCollection = targetDataNode;
                            // bias the sort so they will show up first, then resort the owners children.
                            sortValueBase = 1;
                            insertStartIndex = 0;
                            if (targetCollection.GetNodeCount(false) > 0)
                                {
                                foreach (ECXDataTreeNode dataNode in targetCollection.Nodes)
                                    {
                                    dataNode.SortValue = dataNode.SortValue + 40000;
                                    }
                                }
                            }
                        else
                            {
                            // else increase sort order for target - this will be behind the new tool
                            int						targetSortValue = targetDataNode.SortValue;
                            newCurrentNode = targetMenuEntry.Parent;
                            sortValueBase = 1;
                            insertStartIndex = targetMenuEntry.Index + 1;
                            MenuEntryNode parentMenuEntryNode = newCurrentNode as MenuEntryNode;
                            if (null == parentMenuEntryNode)
                                return null;
                            targetCollection = parentMenuEntryNode.MenuData as IECXDataTreeNodeCollectionOwner;
                            if (null == targetCollection)
                                return null;
                            if (targetCollection.GetNodeCount(false) > 0)
                                {
                                foreach (ECXDataTreeNode dataNode in targetCollection.Nodes)
                                    {
                                    if (dataNode.SortValue > targetSortValue)
                                        dataNode.SortValue = dataNode.SortValue + 40000;
                                    else
                                        dataNode.SortValue = -40000 + dataNode.SortValue;
                                    }
                                }
                            }
                        }
                    else
                        {
                        // else increase sort order for target - this will be behind the new tool
                        int						targetSortValue = targetDataNode.SortValue;
                        newCurrentNode = targetMenuEntry.Parent;
                        sortValueBase = 1;
                        insertStartIndex = targetMenuEntry.Index;
                        MenuEntryNode parentMenuEntryNode = newCurrentNode as MenuEntryNode;
                        if (null == parentMenuEntryNode)
                            return null;
                        targetCollection = parentMenuEntryNode.MenuData as IECXDataTreeNodeCollectionOwner;
                        if (null == targetCollection)
                            return null;
                        if (targetCollection.GetNodeCount(false) > 0)
                            {
                            foreach (ECXDataTreeNode dataNode in targetCollection.Nodes)
                                {
                                if (dataNode.SortValue >= targetSortValue)
                                    dataNode.SortValue = dataNode.SortValue + 40000;
                                else
                                    dataNode.SortValue = -40000 + dataNode.SortValue;
                                }
                            }
                        }
                    }
                else
                    {
                    // else increase sort order for target - this will be behind the new tool
                    int						targetSortValue = targetDataNode.SortValue;
                    // Leaf targets always paste into the parent's collection at the leaf's index
                    // (InsertBefore) or the next index. InsertAfter shifts with >, so the leaf
                    // stays ahead of the pasted nodes; other hints use >=, which moves the leaf
                    // after them.
                    newCurrentNode = targetMenuEntry.Parent;
                    sortValueBase = 1;
                    if (dropHints == DropHints.InsertBefore)
                        insertStartIndex = targetMenuEntry.Index;
                    else
                        insertStartIndex = targetMenuEntry.Index + 1;
                    MenuEntryNode parentMenuEntryNode = newCurrentNode as MenuEntryNode;
                    if (null == parentMenuEntryNode)
                        return null;
                    targetCollection = parentMenuEntryNode.MenuData as IECXDataTreeNodeCollectionOwner;
                    if (null == targetCollection)
                        return null;
                    if (targetCollection.GetNodeCount(false) > 0)
                        {
                        foreach (ECXDataTreeNode dataNode in targetCollection.Nodes)
                            {
                            if (dropHints == DropHints.InsertAfter)
                                {
                                if (dataNode.SortValue > targetSortValue)
                                    dataNode.SortValue = dataNode.SortValue + 40000;
                                else
                                    dataNode.SortValue = -40000 + dataNode.SortValue;
                                }
                            else
                                {
                                if (dataNode.SortValue >= targetSortValue)
                                    dataNode.SortValue = dataNode.SortValue + 40000;
                                else
                                    dataNode.SortValue = -40000 + dataNode.SortValue;
                                }
                            }
                        }
                    }
                }
 
			// Load the xmlDoc from the clipboard - not dependend on whether target is insert/append child
			XmlDocument		xmlDoc = new XmlDocument();
			// The XML is loaded after the sort shifts; the ustnCT prefix is registered for the
			// namespace used in the data.
			xmlDoc.LoadXml (cbData.XmlNodeData);
            
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

			XmlNode rootNode = xmlDoc.SelectSingleNode (cbData.DataDescription, nsmgr);
			
			if (rootNode == null)
                {
				return null;
                }
                
			// Copy the tools from the clipboard into the target collection, then
			// resort and renumber the sort values of its children.
            
            rootDataTree.ProcessImportDataFromXmlNode (targetCollection, rootNode, true, sortValueBase);

            // Added to pasted children, resort after adding tree children.
            if ((null != targetCollection) || (targetCollection.GetNodeCount(false) > 0))
                {
                // Resort new nodes.
                targetCollection.Nodes.SortDataNodes();
                // Set proper sort values.
                int sortValue = 1;
                // After SortDataNodes every node gets 1, 2, 3 and so on in sorted order, and the
                // editable ones are written back. A node counts as pasted when its value before
                // renumbering is at least sortValueBase and below 40000, which leaves out shifted
                // siblings (negative or 40000 and above); with the 20000 base, existing nodes
                // below 20000 are left out too.
                foreach (ECXDataTreeNode dataNode in targetCollection.Nodes)
                    {
                    if ((dataNode.SortValue >= sortValueBase) && (dataNode.SortValue < 40000))
                        numPasted++;
                    dataNode.SortValue = sortValue++;
                    if (!dataNode.IsReadOnly)
                        {
                        dataNode.WriteToDesignFile (false);
                        }
                    }
                }
                
            // The branch is rebuilt from the data rather than patched: all children of
            // newCurrentNode are cleared and reloaded, then their leaf icons are resolved.
            MultiSelectTreeView	meTreeView = newCurrentNode.TreeView as MultiSelectTreeView;
            
            meTreeView.ClearChildNodes (newCurrentNode);
            if (targetCollection.GetNodeCount(false) > 0)
                {
                LoadMenuEntryNodeFromDataTree (newCurrentNode.Nodes, targetCollection.Nodes);
                LoadDataForChildMenuTools (meTreeView, newCurrentNode as MenuEntryNode);
                }
                
            return newCurrentNode;
            }	// PasteClipboardData
	
        //===================================================================================
        // PasteFromClipboard() method.
        //===================================================================================
		internal void PasteFromClipboard (TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints, bool copyIntoTree)
		    {
		    // Order matters: ConvertClipboardDataFromToolsToMenus may replace the clipboard
		    // contents, so the data object is read only afterwards, and only
		    // ContextMenuToolsTreeNodes data is pasted. copyIntoTree is passed on to the
		    // conversion.
		    if (null == pasteLocationNode)
		        return;
                
            if (ConvertClipboardDataFromToolsToMenus (copyIntoTree) != Bentley.MicroStation.Templates.Support.ReturnStatus.SUCCESS)
                return;

		    // Get the clipboard object
		    IDataObject	clipDataObj = Clipboard.GetDataObject();
		    if (null == clipDataObj)
                return;
                
			// Make sure this is a known serializable format!!
			ClipBoardNodeData cbData = (ClipBoardNodeData)clipDataObj.GetData (typeof (ClipBoardNodeData));
		    if ((null == cbData) || (!cbData.DataDescription.Equals ("ContextMenuToolsTreeNodes")))
                return;
                
        BeginUpdate();
        
        int				numPasted = 0;
        int				insertStartIndex = 0;
        TreeNode expandResult = PasteClipboardData (pasteLocationNode, cbData, dropHints, ref numPasted, ref insertStartIndex);

        // The marker is flagged modified whether or not anything was pasted; the caller clears it.
        marker.Modified = true;
        
        EndUpdate();
        
        // When something was pasted, the rebuilt branch's tree gets focus, the branch is expanded,
        // and the numPasted nodes starting at insertStartIndex are selected by
        // CustomizeDialog.SelectPastedTreeNodes.
        if (null != expandResult)
            {
            // Select recently pasted items.
            if (!expandResult.TreeView.Focused)
                expandResult.TreeView.Select ();
            expandResult.Expand ();
            CustomizeDialog.SelectPastedTreeNodes (expandResult, insertStartIndex, numPasted);
            }
        } // PasteFromClipboard()
        
        
        /// <summary>
        /// Depth-first search from node for the MenuEntryNode whose DataTreeNode is this same
        /// object by reference; returns null when none matches.
        /// </summary>
        private TreeNode FindMatchingDataNode (TreeNode node, ECXDataTreeNode dataNode)
            {
            MenuEntryNode	menuNode = node as MenuEntryNode;
            
            if ((null != menuNode) && (menuNode.DataTreeNode == dataNode))
                {
                return node;
                }
            
            foreach (TreeNode childNode in node.Nodes)
                {
                TreeNode result = FindMatchingDataNode (childNode, dataNode);
                if (null != result)
                    return result;
                }
            return null;
            }
            
            
        /// <summary>
        /// Finds the tree node for a data node across all roots, scrolls to it, focuses the tree
        /// and selects it alone; returns false when the data node is null, the tree is empty or no
        /// match exists.
        /// </summary>
        internal bool SelectNodeInMultiSelectTreeView (ECXDataTreeNode dataNode)
            {
            // Should not be able to get in this state - but if tree has no items, exit.
            if ((null == dataNode) || (GetNodeCount(false) == 0))
                return false;

            TreeNode            foundNode = null;
            
            foreach (TreeNode treeNode in Nodes)
                {
                foundNode = FindMatchingDataNode (treeNode, dataNode);
                if (null != foundNode)
                    break;
                }
            if (null == foundNode)
                return false;
                
            foundNode.EnsureVisible ();
            Select ();
        
            // When the node is already in the selection, SelectNode is first called with null and
            // then with the node.
            if (SelectedNodes.Contains (foundNode))
                SelectNode (null, false, false);
            SelectNode (foundNode, false, false);
            return true;
            } // SelectNodeInMultiSelectTreeView()
        } // ContextMenusTree
    } // Bentley.MicroStation.Templates
