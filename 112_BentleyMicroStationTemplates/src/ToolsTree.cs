/*
 * Shows the customize dialog's tool box tree and edits it. Load builds two root nodes from the
 * tool box data tree: user files, and application data files. Changing the selection passes the
 * selected nodes' data to a property grid, which is created on first use. Grid edits are written
 * back to the design file and may refresh the task tools. Rename, delete, cut, copy, paste,
 * reorder and drag and drop all change both the tree nodes and their data nodes. Moves of tool
 * data go through a ClipBoardNodeData tagged "ToolBoxTreeNodes" on the clipboard. Most changes are
 * grouped under an UndoMark that is cleared when the step ends.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.MicroStation;
using Bentley.MicroStation.Templates.Support;
using Bentley.UI.Controls.WinForms;
using Bentley.Internal.MicroStation;

namespace Bentley.MicroStation.Templates
{
    using Session = Bentley.Internal.MicroStation.Session;
	//====================================================================================
	//
	// ToolsTree Class for MicroStation CustomUI Configurator
	//
	//====================================================================================
    public class ToolsTree : MultiSelectTreeView, IPropertyGridParent
    {
		#region Private Members

        /// <summary>
        /// Set by CreateNewTool just before it starts the label edit on a new tool.
        /// HandleAfterLabelEdit reads it and resets it first, so a cancelled edit of a new tool
        /// still refreshes the task tools.
        /// </summary>
        private bool                m_newNodeAdded       			= false;
        /// <summary>
        /// Created on demand by RefreshPropertyGridDisplay and disposed by ClearPropertyGrid. Null
        /// means this tree has no grid in the properties panel yet.
        /// </summary>
        private TemplateDataGrid    m_PropertyGrid                = null;
        /// <summary>
        /// Added to the filter list of every grid built here, so all grids share the same read-only
        /// category rule.
        /// </summary>
        private CategoryPropertyFilter m_ToolCategoryFilter       = null;
        /// <summary>
        /// Supplied by Initialize. RefreshPropertyGridDisplay and LoadSelectedIntoClipboard call
        /// EnableTools on it, so it must be set before either runs.
        /// </summary>
        private ToolsToolBar        m_ToolBar                     = null;
        /// <summary>
        /// Host panel for the property grid. ClearPropertyGrid empties it entirely.
        /// </summary>
        private Panel               m_PropertiesPanel             = null;
        /// <summary>
        /// Undo mark opened by BeforeMultiInstanceChange and cleared by AfterMultiInstanceChange,
        /// so an edit of many instances in the grid becomes one undo step.
        /// </summary>
        private UndoMark            m_marker                      = null;

		#endregion
        #region Constructor
        /// <summary>
        /// Only sets display and behaviour options and builds the category filter. Images, event
        /// handlers, the toolbar and the context menu are attached later by Initialize, which must
        /// run before the tree is used.
        /// </summary>
        public ToolsTree(Panel propertiesPanel)
        {
            this.Name = "ToolBoxTree";
            this.AllowMultiSelect = true;
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.BaseShiftModifierNode = null;
            this.LabelEdit = true;
            this.SelectNodesMustHaveSameParent = true;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AllowDrop = true;
            this.DropTarget = null;
            this.AutoScroll = false;
            this.AllowKeyboardNodeSelection = true;           
            // Kept so the property grid can be docked into this panel, and removed from it, later.
            m_PropertiesPanel = propertiesPanel;
            m_ToolCategoryFilter = new CategoryPropertyFilter();
            m_ToolCategoryFilter.AddReadOnlyCategoryName("AppToolReference");   // mark properties for this category as readonly
        }
        #endregion
        #region Internal Properties

        internal ToolsToolBar ToolBar
        {
            get
            {
                return m_ToolBar;
            }
        }

        internal TemplateDataGrid PropertyGrid
        {
            get 
            { 
                return m_PropertyGrid; 
            }
        }

		#endregion
        #region Public Methods

        /// <summary>
        /// Does nothing when no grid exists, so it can be called repeatedly. After it runs, the
        /// next RefreshPropertyGridDisplay builds a fresh grid.
        /// </summary>
        public void ClearPropertyGrid()
        {
            if (m_PropertyGrid != null)
            {
                // Ensure that we aren't still processing ECInstanceChanged events.
                m_PropertyGrid.ClearECInstanceChangeProcessing();

                // remove the property grid
                m_PropertyGrid.Dispose();
                m_PropertyGrid = null;
                // Clear removes every control the panel holds, not only the grid added by this
                // class.
                m_PropertiesPanel.Controls.Clear();
            }
        }


        /// <summary>
        /// Empties the instance list of each editable selected data node, then rebuilds the grid
        /// display through RefreshPropertyGridDisplay. That call collects the selected nodes again
        /// and hands them to the grid. Read-only nodes keep their instance lists.
        /// </summary>
        public void SyncyPropertyGridData()
        {
            if (null != m_PropertyGrid && m_PropertyGrid.SelectedDataTreeNodes.Count > 0)
            {
                foreach (ECXDataTreeNode dataTreeNode in m_PropertyGrid.SelectedDataTreeNodes)
                {
                    // read-only instances in Tools Tree are for display purposes only, so don't update the data source object with their contents.
                    if (!dataTreeNode.IsReadOnly)
                    {
                        dataTreeNode.ECInstanceList.Clear();
                    }
                }
            }

            // Runs even when there is no grid or nothing is selected, so this also serves as a
            // plain refresh.
            RefreshPropertyGridDisplay();
        }

        #endregion
        #region Initialization methods

        /// <summary>
        /// Replaces the tree's ImageList with a new set of 24 by 24 images. Load calls it again
        /// after emptying the tree.
        /// </summary>
        internal void CreateAndInitializeImageList()
        {
            System.Drawing.Size buttonImageSize = new System.Drawing.Size(24, 24);
            this.ImageList = ToolBoxEntryNode.CreateAndInitializeImageList(buttonImageSize);
        }

        /// <summary>
        /// Order matters: the image list must exist before the default image index is looked up,
        /// and the toolbar is initialized before the context menu is created and initialized.
        /// Calling this twice would attach every event handler twice.
        /// </summary>
        internal void Initialize(ToolsToolBar toolbar)
        {
            // create and configure the relevant images for the tree
            CreateAndInitializeImageList();
            // IndexOfKey returns -1 when the key is absent, which would leave nodes without a
            // default image.
            int unknown = ImageList.Images.IndexOfKey(CustomizeIcons.UNKNOWN);
            // Nodes that set no image of their own use this index, both when selected and when
            // not.
            ImageIndex = unknown;
            SelectedImageIndex = unknown;

            // set tree display options
            SelectNodesMustHaveSameParent = true;

            // set up event handlers for the tree
            this.BeforeLabelEdit += new NodeLabelEditEventHandler(this.HandleBeforeLabelEdit);
            this.AfterLabelEdit += new NodeLabelEditEventHandler(this.HandleAfterLabelEdit);
            this.BeforeExpand += new TreeViewCancelEventHandler(this.HandleBeforeExpand);
            // Every selection change, including multi-select, rebuilds the property grid through
            // RefreshPropertyGridDisplay.
            this.MultiSelectChanged += new MultiSelectTreeViewEventHandler(this.HandleTreeNodeSelection);
            this.KeyDown += new KeyEventHandler(this.HandleKeyDown);
            this.ItemDrag += new ItemDragEventHandler(this.HandleItemDrag);
            this.DragOver += new DragEventHandler(this.HandleDragOver);
            this.DragDrop += new DragEventHandler(this.HandleDragDrop);
            this.DragLeave += new EventHandler(this.HandleDragLeave);

            // Create the toolbar and context menu for the tools customization tree.  Initialize
            // the toolbar and context menu objects.
            m_ToolBar = toolbar;
            m_ToolBar.Initialize();
            // The context menu receives this tree so its commands can act on the current
            // selection.
            ToolsContextMenu ctxMenu = new ToolsContextMenu(this);
            this.ContextMenuStrip = ctxMenu;
            ctxMenu.Initialize();
        }
        #endregion

        #region Common Event Handlers

        /// <summary>
        /// Allows in-place renaming only for editable leaf and container nodes. These are the same
        /// conditions that BeginToolRename and the "Rename" rule in GetEnableValue apply. Any other
        /// node type, a read-only node, or a node that is not a ToolBoxEntryNode cancels the edit
        /// before the edit box opens.
        /// </summary>
        private void HandleBeforeLabelEdit(System.Object sender, NodeLabelEditEventArgs e)
        {
            if (null == e.Node)
            {
                e.CancelEdit = true;
                return;
            }

            ToolBoxEntryNode tbNode = e.Node as ToolBoxEntryNode;
            if (null == tbNode || tbNode.IsReadOnly)
            {
                e.CancelEdit = true;
                return;
            }

        if ( (ToolBoxEntryNodeType.ToolBoxLeaf == tbNode.NodeType) || (ToolBoxEntryNodeType.ToolBoxContainer == tbNode.NodeType) )
            {
                // OK to edit the name.
                return;
            }

            // All other cases do not allow any edits.
            e.CancelEdit = true;
            return;
        }

        /// <summary>
        /// Validates the new label, renames the data node, writes it to the design file, and
        /// rewrites any stored references that use the old tool path. The reference rewrite covers
        /// up to three data trees. WinForms passes a null Label when the user leaves the edit
        /// without a change. An empty label, a non-editable node, an unchanged name, a duplicate
        /// sibling name or an invalid name each cancel the edit, which restores the old text.
        /// </summary>
        private void HandleAfterLabelEdit(System.Object sender, NodeLabelEditEventArgs e)
        {
            // The flag is captured and reset before any check, so every exit path leaves it false
            // for the next edit.
            bool modifyRscOrTaskId = m_newNodeAdded;
            ToolBoxEntryNode editedNode = null;
            m_newNodeAdded = false;
            if (null == e.Node || null == e.Label || e.Label.Length < 1)
            {
                e.CancelEdit = true;
            }
            else
            {
                editedNode = e.Node as ToolBoxEntryNode;
                if (null == editedNode || editedNode.IsReadOnly)
                {
                    e.CancelEdit = true;
                }
                else if (ToolBoxEntryNodeType.ToolBoxLeaf != editedNode.NodeType && ToolBoxEntryNodeType.ToolBoxContainer != editedNode.NodeType)
                {
                    e.CancelEdit = true;
                }
            }

            // On cancel, a node that was just created still needs the task tool list refreshed,
            // even though the name stays as it was.
            if (e.CancelEdit)
            {
                // removes editbox, reverts to original name
                if (modifyRscOrTaskId)
                {
                    // refresh the tool list in case of a change to the ToolBoxRscId or ToolBoxTaskId
                    TemplateExtensionManager.RefreshTaskTools();
                }

                return;
            }

            // Data tree node is null for root level items.  Since the name is less than 1, they can't get edited anyway.
            ECXDataTreeNode dataNode = editedNode.DataTreeNode;
            if (null != dataNode)
            {
                // String.Compare without options is case-sensitive, so changing only the letter
                // case (for example "line" to "Line") goes on to be saved as a rename.
                if (String.Compare(e.Label, dataNode.Name) == 0)
                {
                    e.CancelEdit = true;
                    return;
                }

                // Need to check the siblings for duplicate names.
                if (null != dataNode.Parent)
                {
                    // Only siblings under the same parent are checked, and the node itself is
                    // passed so it is not counted as its own duplicate. Reselecting the node keeps
                    // it highlighted after the warning message.
                    if (TemplateExtensionManager.NameAlreadyExist(e.Label, dataNode.Parent, dataNode))
                    {
                        string msg = String.Format(TemplateManager.GetLocalizedString("RenameWarning_DuplicateName"), e.Label);
                        Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage(msg, msg, false);
                        e.CancelEdit = true;

                        this.SelectNode(editedNode, false, false);
                        return;
                    }
                }

                if (!CustomizeDialog.ValidateName (e.Label))
                {
                    e.CancelEdit = true;
                    return;                    
                }

                // Groups the rename and every reference update into one undo step. The step is
                // cleared only after all the writes.
                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_RenameItem"), false);

                // The old path is read before the name changes, because references are matched by
                // path. The new path is read after the change.
                string oldToolPath = dataNode.FullPath;
                bool toolsChanged = false;                
                dataNode.Name = e.Label;
                dataNode.WriteToDesignFile(false);

                string newToolPath = dataNode.FullPath;

                // The same design file is looked up in the task, main task and menu data trees.
                // Each one that has nodes gets its references rewritten from the old path to the
                // new one.
                DgnFileEntry dgnFileEntry = TemplateExtensionManager.TaskDataTree.GetFileEntryByDgnFileP(dataNode.DgnFilePtr);
                if (null != dgnFileEntry && dgnFileEntry.GetNodeCount(false) > 0)
                {
                    if (TemplateManager.Instance.UpdateExistingToolPathReferences(oldToolPath, newToolPath, dgnFileEntry.Nodes, false))
                    {
                        toolsChanged = true;
                    }
                }

                dgnFileEntry = TemplateExtensionManager.MainTaskDataTree.GetFileEntryByDgnFileP(dataNode.DgnFilePtr);
                if (null != dgnFileEntry && dgnFileEntry.GetNodeCount(false) > 0)
                {
                    if (TemplateManager.Instance.UpdateExistingToolPathReferences(oldToolPath, newToolPath, dgnFileEntry.Nodes, false))
                    {
                        toolsChanged = true;
                    }
                }

                // Only the menu tree passes true to the update. When the update reports a change,
                // the menu is also refreshed.
                dgnFileEntry = TemplateExtensionManager.MenuDataTree.GetFileEntryByDgnFileP(dataNode.DgnFilePtr);
                if (null != dgnFileEntry && dgnFileEntry.GetNodeCount(false) > 0)
                {
                    if (TemplateManager.Instance.UpdateExistingToolPathReferences(oldToolPath, newToolPath, dgnFileEntry.Nodes, true))
                    {
                        toolsChanged = true;
                        TemplateExtensionManager.RefreshMicroStationMenu();
                    }
                }

                // Named tool labels are refreshed only when at least one reference changed.
                if (toolsChanged)
                {
                    TemplateManager.CustomizeDialog.RefreshNamedToolLabels();
                }

                
                // The task tools are refreshed after every rename that is saved, whether or not
                // any reference changed.
                TemplateExtensionManager.RefreshTaskTools();

                // Marking the undo step as modified before clearing it records the rename as an
                // undoable change.
                marker.Modified = true;
                marker.Clear();
            }
        }

        /// <summary>
        /// Loads the images for a container's child tools only when the container is expanded. The
        /// explicit cast requires every node in this tree to be a ToolBoxEntryNode.
        /// </summary>
        private void HandleBeforeExpand(System.Object sender, TreeViewCancelEventArgs e)
        {
            ToolBoxEntryNode parent = (ToolBoxEntryNode)e.Node;

            if (null == parent || parent.NodeType != ToolBoxEntryNodeType.ToolBoxContainer)
            {
                return;
            }

            MultiSelectTreeView tree = sender as MultiSelectTreeView;
            // BeginUpdate and EndUpdate hold off repainting until all the child images are loaded.
            tree.BeginUpdate();
            parent.LoadImagesForChildTools(tree);
            tree.EndUpdate();
        }

        private void HandleTreeNodeSelection(System.Object sender, MultiSelectTreeViewEventArgs eventArgsIn)
        {
            // refresh property grid for the selected node
            RefreshPropertyGridDisplay();
        }

        /// <summary>
        /// Handles Delete, Ctrl+X, Ctrl+C and Ctrl+V. Each of these keys is always marked handled
        /// and suppressed. The action runs only when at least one node is selected and
        /// GetEnableValue allows the command; otherwise the system beeps. Paste needs exactly one
        /// selected node and pastes into it as a copy. All other keys pass through untouched.
        /// </summary>
        internal void HandleKeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            MultiSelectTreeView treeView = sender as MultiSelectTreeView;
            if (null == treeView)
            {
                return;
            }

            // Check the main keystrokes for taking action.
            if (e.KeyCode == Keys.Delete)
            {
                // Stay here for all cases of this key, so the key event doesn't get propogated.
                e.Handled = true;
                e.SuppressKeyPress = true;
                // Delete asks for a prompt on multi-delete (true) and is not part of a drag
                // (false).
                if ((treeView.SelectedNodes.Count > 0) && GetEnableValue(this.SelectedNodes, "", "Delete"))
                {
                    DeleteSelectedTreeNodes(true, false, TemplateManager.GetLocalizedString("UNDO_DeleteToolNodes"));
                }
                else
                {
                    System.Console.Beep();
                }

                return;
            }

            if (e.KeyCode == Keys.X && e.Control)
            {
                // Stay here for all cases of this key, so the key event doesn't get propogated.
                e.Handled = true;
                e.SuppressKeyPress = true;

                if ((treeView.SelectedNodes.Count > 0) && GetEnableValue(this.SelectedNodes, "", "Cut"))
                {
                    // A cut copies the selection to the clipboard and then deletes it under its
                    // own undo mark.
                    LoadSelectedIntoClipboard(true);
                }
                else
                {
                    System.Console.Beep();
                }

                return;
            }

            if (e.KeyCode == Keys.C && e.Control)
            {
                // Stay here for all cases of this key, so the key event doesn't get propogated.
                e.Handled = true;
                e.SuppressKeyPress = true;

                if ((treeView.SelectedNodes.Count > 0) && GetEnableValue(this.SelectedNodes, "", "Copy"))
                {
                    LoadSelectedIntoClipboard(false);
                }
                else
                {
                    System.Console.Beep();
                }

                return;
            }

            if (e.KeyCode == Keys.V && e.Control)
            {
                // Stay here for all cases of this key, so the key event doesn't get propogated.
                e.Handled = true;
                e.SuppressKeyPress = true;

                if ((1 == treeView.SelectedNodes.Count) && GetEnableValue(this.SelectedNodes, "ToolBoxTreeNodes", "Paste"))
                {
                    // This caller owns the undo mark: PasteFromClipboard only marks it modified,
                    // so it must be cleared here afterwards.
                    UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTool"), false);
                    PasteFromClipboard(this.SelectedNodes[0], marker, DropHints.Into, true);
                    marker.Clear();
                }
                else
                {
                    System.Console.Beep();
                }

                return;
            }
        }

        /// <summary>
        /// Starts a drag only when UI customizations are loaded from the active file. The selection
        /// is copied to the clipboard first, and the ClipBoardNodeData read back from it becomes
        /// the drag payload. DragOver and DragDrop later check that payload. Auto-scroll is on only
        /// while DoDragDrop runs, because DoDragDrop blocks until the drop ends.
        /// </summary>
        private void HandleItemDrag(System.Object sender, ItemDragEventArgs e)
        {
            if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
            {
                return;
            }

            // stuff the selected tool(s) into the clipboard
            TreeNode node = e.Item as TreeNode;
            if (null == node)
            {
                return;
            }

            LoadSelectedIntoClipboard(false);

            // Clears any drop indicator left over from an earlier drag before the new drag starts.
            DropTarget = null;

            IDataObject data = Clipboard.GetDataObject();
            if (null == data)
            {
                return;
            }

            ClipBoardNodeData clipBoardData = data.GetData(typeof(ClipBoardNodeData)) as ClipBoardNodeData;
            if (null == clipBoardData)
            {
                return;
            }

            // this is a DoDragDrop with my own kind of data. I give a data object and an available set of drag/drop effects
            this.AutoScroll = true;
            DoDragDrop(clipBoardData, DragDropEffects.Copy | DragDropEffects.Move);   
            DropTarget = null;
            this.AutoScroll = false;
        }

        /// <summary>
        /// Decides the drop effect and the drop indicator while the mouse moves. The effect stays
        /// None, and the indicator is cleared, unless the clipboard holds tool box nodes and the
        /// node under the pointer is editable, is not the products node, and is not part of the
        /// dragged selection. Ctrl (KeyState bit 8) selects Copy when copying is allowed. Otherwise
        /// Move is offered, but only if every dragged tool is in the active file.
        /// </summary>
        private void HandleDragOver(System.Object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            // The clipboard is checked, not e.Data, because HandleItemDrag placed the same data
            // there before the drag started.
            IDataObject data = Clipboard.GetDataObject();
            if (null == data)
            {
                return;
            }

            ClipBoardNodeData clipBoardData = data.GetData(typeof(ClipBoardNodeData)) as ClipBoardNodeData;
            if (null == clipBoardData || !clipBoardData.DataDescription.Equals("ToolBoxTreeNodes"))
            {
                DropTarget = null;
                return;
            }

            // GetNodeAt needs client coordinates, so the screen point is converted first.
            Point pt = PointToClient(new Point(e.X, e.Y));    // e.X, e.Y are screen coordinates
            bool dataContainsLeafCategory = false;

            TreeNode targetTreeNode = GetNodeAt(pt);
            if (null == targetTreeNode)
            {
                DropTarget = null;
                return;
            }

            ToolBoxEntryNode targetNode = targetTreeNode as ToolBoxEntryNode;
            if (null == targetNode || 
                ToolBoxEntryNodeType.ToolBoxProducts == targetNode.NodeType ||
                targetNode.IsReadOnly)
            {
                DropTarget = null;
                return;
            }

            // A drop onto one of the dragged nodes is never allowed, so the effect stays None in
            // that case.
            if (!CustomizeDialog.TargetNodeIsInDragCollection(this.SelectedNodes, targetNode))
            {
                dataContainsLeafCategory = clipBoardData.ContainsLeafNodes;

                // Leaf data cannot be dropped onto a files node, so that case also keeps the
                // effect at None.
                if (!(ToolBoxEntryNodeType.ToolBoxFiles == targetNode.NodeType && dataContainsLeafCategory))
                {
                    if ((e.KeyState & 8) == 8 && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                    {
                        e.Effect = DragDropEffects.Copy;  // CTRL key was down at point of drop
                    }
                    else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        if (CustomizeDialog.AnyToolDragNodeNotInActiveFile(this.SelectedNodes))
                        {
                            e.Effect = DragDropEffects.None;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                }
            }

            // If we've set the effect, figure out where to draw the mouse indicator
            if (DragDropEffects.None != e.Effect)
            {
                // The pointer's height within the target row decides between before, after and
                // into. DropTarget stores both the target row and that choice for HandleDragDrop.
                double pos = GetPositionRelativeToNodeHeight(pt, targetTreeNode);
                DropHints hints = DetermineDropHints(targetTreeNode, targetNode.DataTreeNode, pos, dataContainsLeafCategory);
                DropNodeData dropNodeData = new DropNodeData(targetTreeNode, hints);
                DropTarget = dropNodeData;
                return;
            }

            DropTarget = null;
        }

        /// <summary>
        /// Reads the target and hint saved by the last DragOver, then clears the indicator. It
        /// checks the dropped data and the target again. On a Move, the editable selected nodes are
        /// deleted from the design file and the tree before the paste. This works because their
        /// data is still on the clipboard. Copy keeps the originals. The paste then inserts the
        /// clipboard data at the saved position.
        /// </summary>
        private void HandleDragDrop(System.Object sender, DragEventArgs e)
        {
            DropHints dropHints = DropTarget.Hints;
            TreeNode targetTreeNode = DropTarget.DropNode;
            DropTarget = null;            

            if (!e.Data.GetDataPresent(typeof(ClipBoardNodeData)))
            {
                return;
            }

            ClipBoardNodeData draggedData = e.Data.GetData(typeof(ClipBoardNodeData)) as ClipBoardNodeData;
            if (null == draggedData || !draggedData.DataDescription.Equals("ToolBoxTreeNodes"))
            {
                return;
            }

            ToolBoxEntryNode targetNode = targetTreeNode as ToolBoxEntryNode;
            if (null == targetNode || targetNode.IsReadOnly)
            {
                return;
            }

            // reject drop on a tool that is in the selection
            if (CustomizeDialog.TargetNodeIsInDragCollection(this.SelectedNodes, targetNode))
            {
                return;
            }

            // One undo mark covers both the deletion of the source nodes and the paste, so a move
            // undoes as a single step.
            UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_ToolDragAndDrop"), true);

            if (DragDropEffects.Move == e.Effect)
            {
                BeginUpdate();
                // Walks the selection from last to first, as DeleteSelectedTreeNodes does, and
                // skips read-only nodes.
                for (int c = this.SelectedNodes.Count - 1; c >= 0; c--)
                {
                    ToolBoxEntryNode selectedNode = this.SelectedNodes[c] as ToolBoxEntryNode;

                    if (null != selectedNode && !selectedNode.IsReadOnly)
                    {
                        selectedNode.DataTreeNode.DeleteFromDesignFile(true);
                        DeleteNode(selectedNode);
                    }
                }
                EndUpdate();
            }

            // Drag selected nodes from the tree to Customize Dialog.
            PasteFromClipboard(targetNode, marker, dropHints, (DragDropEffects.Copy == e.Effect));

            marker.Clear() ;
        }

        /// <summary>
        /// Removes the drop indicator when the pointer leaves the tree without dropping.
        /// </summary>
        private void HandleDragLeave(object sender, EventArgs e)
        {
            DropTarget = null;
        }
        #endregion

        #region Multi-Select Tree Configuration Methods

        /// <summary>
        /// Builds the list the property grid edits, with one data node per selected tree node.
        /// Selected nodes without data are skipped. When customizations do not come from the active
        /// file, or when a node is a single file entry, each instance of that node is set to
        /// read-only before it is added. Each instance is cast to ECInstance for this.
        /// </summary>
        private System.Collections.ArrayList CollectDataFromSelectedToolContainerTreeNodes()
        {
            ArrayList metaDataList = new ArrayList();
            foreach (object treeNode in this.SelectedNodes)
            {
                ECXDataTreeNode xmlInstances = null;
				ToolBoxEntryNode treeNodeItem = treeNode as ToolBoxEntryNode;
                xmlInstances = treeNodeItem.DataTreeNode;
                if (null == xmlInstances)
                {
                    continue;
                }

                // The read-only flag is set on the instances themselves, so it stays on them after
                // the grid is rebuilt.
                if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile || treeNodeItem.NodeType == ToolBoxEntryNodeType.ToolBoxFile)
                {
                    
                    // These items are implicitly read-only, because these instances aren't serialized like MicroStation items.
                    foreach (IECInstance ecInstance in xmlInstances.ECInstanceList)
                    {
                        ECInstance savedInstance = (ECInstance)ecInstance;
                        savedInstance.IsReadOnly = true;
                    }
                }
                
                metaDataList.Add(xmlInstances);
            }

            return metaDataList;
        }

        /// <summary>
        /// Does nothing while the tree is hidden. Otherwise it refreshes the toolbar state. If no
        /// grid exists yet, it clears the panel, creates a grid with the category filter and docks
        /// it. It then hands the current selection's data to the grid. An empty selection passes an
        /// empty list.
        /// </summary>
        private void RefreshPropertyGridDisplay()
        {
            if (this.Visible == false)
                return;

            ToolBar.EnableTools();

            if (m_PropertyGrid == null)
            {
                // wipe out the property grid contents
                EditToolsControl.ClearToolsTabPropertyGrid(m_PropertiesPanel);
            }

            ArrayList dataTreeNodes = CollectDataFromSelectedToolContainerTreeNodes();
            if (m_PropertyGrid == null)
            {
                // no existing data grid existed, so create a new one now; the selected 
                // element data we've collected is passed to it below.
                ECFilterList filterList = new ECFilterList();
                filterList.Add(m_ToolCategoryFilter);
                // Three grid events are attached here: value changes write to the design file, and
                // the before/after pair brackets multi-instance edits with an undo mark.
                m_PropertyGrid = new TemplateDataGrid(filterList, TemplateExtensionManager.MenuProviders, "ToolBox_Editor", "templateToolGridState", this, false);
                m_PropertyGrid.DataGridDataChanged += new TemplateDataGridDataChangedEventHandler(HandlePropertyGridValueChanged);
                m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler(BeforeMultiInstanceChange);
                m_PropertyGrid.AfterMultiInstanceChange += new AfterMultiInstanceChangeEventHandler(AfterMultiInstanceChange);
                m_PropertyGrid.Dock = DockStyle.Fill;
                m_PropertiesPanel.Controls.Add(m_PropertyGrid);
            }

            m_PropertyGrid.SetDataToEdit(dataTreeNodes);
        }

        /// <summary>
        /// Opens the undo mark that AfterMultiInstanceChange will clear, so all instance updates
        /// made by one grid edit undo together.
        /// </summary>
        private void BeforeMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
        {
            m_marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_ToolUpdate"), true);
        }

        /// <summary>
        /// Closes the undo step opened by BeforeMultiInstanceChange. It then decides, from the
        /// names of the changed properties, whether to refresh leaf icons, the task tools, or both.
        /// </summary>
        private void AfterMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
        {
            if (null != m_marker)
                m_marker.Clear();

            // Check for updating tree node icons and tool tips.
            bool updateToolBoxLinks = false;
            bool modifyRscIdOrTaskId = false;
            // Names are compared case-insensitively. NamedToolType, Icon and BitMapType set both
            // flags; ToolDisplay and BalloonText set only the task-tool flag. For example, a
            // change to BalloonText alone refreshes the task tools but not the icons. The loop
            // stops as soon as both flags are set.
            foreach (Bentley.ECObjects.Instance.IECPropertyValue propertyValue in args.PropertyDescriptor)
            {
                if (String.Compare(propertyValue.Property.Name, "NamedToolType", true) == 0 ||
                        String.Compare(propertyValue.Property.Name, "Icon", true) == 0 ||
                        String.Compare(propertyValue.Property.Name, "BitMapType", true) == 0)
                {
                    updateToolBoxLinks = true;
                }

                if (String.Compare(propertyValue.Property.Name, "NamedToolType", true) == 0 ||
                        String.Compare(propertyValue.Property.Name, "ToolDisplay", true) == 0 ||
                        String.Compare(propertyValue.Property.Name, "BalloonText", true) == 0 ||
                        String.Compare(propertyValue.Property.Name, "Icon", true) == 0 ||
                        String.Compare(propertyValue.Property.Name, "BitMapType", true) == 0)
                {
                    modifyRscIdOrTaskId = true;
                }

                if (updateToolBoxLinks)
                {
                    if (modifyRscIdOrTaskId)
                    {
                        break;
                    }
                }
            }

            // Only leaf nodes in the current selection get their image key reset; containers keep
            // their images.
            if (updateToolBoxLinks)
            {
                foreach (ToolBoxEntryNode node in this.SelectedNodes)
                {
                    if (node.NodeType == ToolBoxEntryNodeType.ToolBoxLeaf)
                    {
                        node.SetImageKey(ImageList, null);
                    }
                }
            }

            if (modifyRscIdOrTaskId)
            {
                TemplateExtensionManager.RefreshTaskTools();
            }
        }

        /// <summary>
        /// Writes the data node that owns the changed instance back to the design file. It returns
        /// early when there is no customize dialog or when the change cannot be traced to an
        /// ECXDataTreeNode.
        /// </summary>
        private void HandlePropertyGridValueChanged(object sender, ECPropertyValueChangedEventArgs args)
        {
            if (null == TemplateManager.CustomizeDialog)
            {
                return;
            }

            if (null == args || null == args.PropertyValue || null == args.PropertyValue.Instance)
            {
                return;
            }

            ECXDataTreeNode dataNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            if (null == dataNode)
            {
                return;
            }

            ECXDataTree dataTree = null;

            //Retrieve if the UI is currently allowing property grid refreshes
            bool isRefreshEnabled = m_PropertyGrid.AllowRefreshes;
            //Disable property grid refreshes
            m_PropertyGrid.AllowRefreshes = false;

            if (null == dataTree)
            {
                dataTree = dataNode.ParentTree;
            }

            dataNode.WriteToDesignFile(false);

            //Reset the AllowRefreshes flag to the value it had when we entered this method
            m_PropertyGrid.AllowRefreshes = isRefreshEnabled;

            return;
        }
        #endregion

        #region Custom Tool Tree Control Methods

        /// <summary>
        /// Decides whether a named command is enabled for the given nodes. Unknown command names,
        /// and selections that do not meet a rule, return false. Every rule except Cut, Copy and
        /// Delete needs exactly one node whose runtime type is exactly ToolBoxEntryNode; a subclass
        /// fails the GetType comparison.
        /// </summary>
        internal bool GetEnableValue(IList nodesToProcess, string clipBoardDataDescription, string toolTypeName)
        {
            // A new group can go under any editable node except the products root.
            if (toolTypeName.Equals("NewGroup"))
            {
                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if ((null != selectedNode) && (false == selectedNode.IsReadOnly) && 
                        (selectedNode.NodeType != ToolBoxEntryNodeType.ToolBoxProducts)) 
                        return true;
                }
            }
            else if (toolTypeName.Equals("NewItem"))
            {
                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if ((null != selectedNode) && (false == selectedNode.IsReadOnly) && 
                        (ToolBoxEntryNodeType.ToolBoxFile == selectedNode.NodeType || 
                        ToolBoxEntryNodeType.ToolBoxContainer == selectedNode.NodeType|| 
                        ToolBoxEntryNodeType.ToolBoxLibrary == selectedNode.NodeType|| 
                        ToolBoxEntryNodeType.ToolBoxFiles == selectedNode.NodeType|| 
                        ToolBoxEntryNodeType.ToolBoxLeaf == selectedNode.NodeType))
                        return true;
                }
            }
            else if (toolTypeName.Equals("NewSeparator"))
            {
                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if ((null != selectedNode) && (false == selectedNode.IsReadOnly) &&
                        (ToolBoxEntryNodeType.ToolBoxFile == selectedNode.NodeType || 
                        ToolBoxEntryNodeType.ToolBoxContainer == selectedNode.NodeType|| 
                        ToolBoxEntryNodeType.ToolBoxLibrary == selectedNode.NodeType|| 
                        ToolBoxEntryNodeType.ToolBoxLeaf == selectedNode.NodeType))
                        return true;
                }
            }
            else if (toolTypeName.Equals("Cut") ||
                     toolTypeName.Equals("Delete") ||
                     toolTypeName.Equals("Copy"))
            {
                // One files node, products node, or node whose data does not allow exports
                // disables all three commands. A read-only node disables only Cut and Delete. For
                // example, one editable leaf plus one read-only leaf gives Copy true, Cut false
                // and Delete false.
                if (nodesToProcess.Count > 0)
                {
                    bool deleteEnabled = true;
                    bool cutEnabled = true;
                    bool copyEnabled = true;
                    foreach (ToolBoxEntryNode selectedNode in nodesToProcess)
                    {
                        if (ToolBoxEntryNodeType.ToolBoxFiles == selectedNode.NodeType ||
                            selectedNode.NodeType == ToolBoxEntryNodeType.ToolBoxProducts ||
                            !selectedNode.DataTreeNode.AllowsExports)
                        {
                            deleteEnabled = false;
                            cutEnabled = false;
                            copyEnabled = false;
                            break;
                        }

                        if (selectedNode.IsReadOnly)
                        {
                            deleteEnabled = false;
                            cutEnabled = false;
                        }
                    }

                    if (toolTypeName.Equals("Cut"))
                    {
                        return cutEnabled;
                    }
                    else if (toolTypeName.Equals("Copy"))
                    {
                        return copyEnabled;
                    }
                    else if (toolTypeName.Equals("Delete"))
                    {
                        return deleteEnabled;
                    }
                }
            }
            else if (toolTypeName.Equals("Paste"))
            {
                // requirements:
                // node selection = 1, or more and all in same parent container group
                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if ((null != selectedNode) &&
                            (false == selectedNode.IsReadOnly) &&   // not from an application dynamic data source, or read-only file
                            (ToolBoxEntryNodeType.ToolBoxContainer == selectedNode.NodeType
                                || ToolBoxEntryNodeType.ToolBoxFiles == selectedNode.NodeType))
                    {
                        IDataObject data = Clipboard.GetDataObject();
                        if (null != data)
                        {
                            ClipBoardNodeData clipBoardData = data.GetData(typeof(ClipBoardNodeData)) as ClipBoardNodeData;
                            if (null != clipBoardData
                                && (clipBoardData.DataDescription.Equals("TaskToolsTreeNodes") || clipBoardData.DataDescription.Equals("ToolBoxTreeNodes"))
                                && (ToolBoxEntryNodeType.ToolBoxFiles != selectedNode.NodeType || !clipBoardData.ContainsLeafNodes))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if (toolTypeName.Equals("PasteRef"))
            {
                // requirements:
                // node selection = 1, or more and all in same parent container group


                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (selectedNode.IsReadOnly)
                    {
                        // can't paste into read-only containers.
                        return false;
                    }

                    return CustomizeDialog.ClipboardDataContainsAppToolRefs();
                }
            }
            else if (toolTypeName.Equals("Rename"))
            {
                // requirements:
                // node selection = 1
                // Any Tool or a Tool Box Container
                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if ((null != selectedNode) &&
                        (false == selectedNode.IsReadOnly) &&
                        (ToolBoxEntryNodeType.ToolBoxLeaf == selectedNode.NodeType
                            || ToolBoxEntryNodeType.ToolBoxContainer == selectedNode.NodeType))
                    {
                        return true;
                    }
                }
            }
            else if (toolTypeName.Equals("Move"))
            {
                // requirements:
                // node selection = 1
                // Any Tool or a Tool Box Container
                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (null != selectedNode && !selectedNode.IsReadOnly
                        && selectedNode.NodeType != ToolBoxEntryNodeType.ToolBoxFiles
                        && selectedNode.NodeType != ToolBoxEntryNodeType.ToolBoxProducts
                        && selectedNode.Parent != null
                        && selectedNode.Parent.GetNodeCount(false) > 1)
                    {
                        return true;
                    }
                }
            }
            else if (toolTypeName.Equals("NavigateTo"))
            {
                // requirements:
                // node selection = 1
                // Only Task Tools

                if ((1 == nodesToProcess.Count) && (nodesToProcess[0].GetType() == typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode selectedNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (null != selectedNode
                        && ToolBoxEntryNodeType.ToolBoxLibrary == selectedNode.NodeType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts an in-place rename only when HandleBeforeLabelEdit would allow it. BeginEdit
        /// raises BeforeLabelEdit, which checks again.
        /// </summary>
        internal void BeginToolRename(TreeNode node)
        {
            if (null == node)
            {
                return;
            }

            ToolBoxEntryNode renamableNode = node as ToolBoxEntryNode;
            if (null == renamableNode || renamableNode.IsReadOnly ||
                (ToolBoxEntryNodeType.ToolBoxContainer != renamableNode.NodeType && ToolBoxEntryNodeType.ToolBoxLeaf != renamableNode.NodeType))
            {
                return;
            }

            node.BeginEdit();
        }

        /// <summary>
        /// Deletes the selected editable nodes, except files nodes, from the design file and the
        /// tree under one undo mark. It then moves the selection, publishes the tool box list and
        /// refreshes the task tools. During a drag and drop, the selection and the grid are cleared
        /// instead. Otherwise the sibling just before the lowest deleted index is selected, or the
        /// parent when index 0 was deleted.
        /// </summary>
        internal void DeleteSelectedTreeNodes(bool promptWhenMultiDelete, bool dragAndDropActive, string undoMsg)
        {
            if (this.SelectedNodes.Count <= 0)
            {
                return;
            }

            // The parent and starting index are read before anything is deleted, because a removed
            // node no longer reports them. Since selected nodes must share a parent, the lowest
            // index refers to a single sibling list.
            TreeNode firstDeletedNode = this.SelectedNodes[0];
            TreeNode parentNode = firstDeletedNode.Parent;
            int deletedIndex = firstDeletedNode.Index;
            BeginUpdate();
            UndoMark marker = new UndoMark(undoMsg, true);
            for (int c = this.SelectedNodes.Count - 1; c >= 0; c--)
            {
                ToolBoxEntryNode node = this.SelectedNodes[c] as ToolBoxEntryNode;
                if (ToolBoxEntryNodeType.ToolBoxFiles != node.NodeType && !node.IsReadOnly)
                {
                    // Tracks the smallest index among the nodes actually deleted. For example,
                    // deleting children 2 and 4 selects child 1 afterwards.
                    if (deletedIndex > node.Index)
                    {
                        deletedIndex = node.Index;
                    }
                    node.DataTreeNode.DeleteFromDesignFile(true);
                    DeleteNode(node);
                }
            }
            marker.Clear();

            EndUpdate();

            if (dragAndDropActive)
            {
                this.SelectNode(null, false, false);
                if (null != m_PropertyGrid)
                {
                    m_PropertyGrid.SetDataToEdit(null);
                }
            }
            else
            {
                TreeNode selectionNode = parentNode;
                if (deletedIndex > 0)
                {
                    // When index 0 was deleted, the parent is selected instead.
                    selectionNode = parentNode.Nodes[ deletedIndex - 1];
                }

                selectionNode.EnsureVisible();
                this.SelectNode(selectionNode, false, false);
            }

            ToolBoxManager.PublishAvailableToolBoxList();
            TemplateExtensionManager.RefreshTaskTools();
        }

        /// <summary>
        /// Sorts the children of an editable files or container node by name and stores their new
        /// order. The order is saved as SortValue 1, 2, 3 and so on, written to the design file one
        /// node at a time. The tree's child nodes are then rebuilt from the sorted data. For
        /// example, children C, A, B become A=1, B=2, C=3. Other node types, and owners with fewer
        /// than two children, are left unchanged.
        /// </summary>
        internal void ResetSortOrder(ToolBoxEntryNode toolBoxNode)
        {
            if (null == toolBoxNode || toolBoxNode.IsReadOnly)
            {
                return;
            }

            IECXDataTreeNodeCollectionOwner dataOwner = null;
            if (toolBoxNode.NodeType == ToolBoxEntryNodeType.ToolBoxFiles)
            {
                dataOwner = toolBoxNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
            }
            else if (toolBoxNode.NodeType == ToolBoxEntryNodeType.ToolBoxContainer)
            {
                dataOwner = toolBoxNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
            }

            if (null == dataOwner)
            {
                return;
            }

            if (dataOwner.GetNodeCount(false) <= 1)
            {
                // Nothing to do when there are 0  or 1 nodes.  Sort methods don't work in that case.
                return;
            }

            ECXDataTreeNodeCollection dataNodes = dataOwner.Nodes;
            dataNodes.SortNodesByName();

            int i = 1;
            foreach(ECXDataTreeNode dataNode in dataNodes)
            {
                dataNode.SortValue = i;
                dataNode.WriteToDesignFile(false);
                i = i + 1;
            }

            // once the children have all been written, it is time to update the tree view display.
            BeginUpdate();
            ClearChildNodes(toolBoxNode);
            CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(toolBoxNode.Nodes, dataNodes, false, this);
            toolBoxNode.LoadChildrenOnExpand = true;
            if (toolBoxNode.IsExpanded)
            {
                toolBoxNode.LoadImagesForChildTools(this);
            }
            EndUpdate();

            TemplateExtensionManager.RefreshTaskTools();
        }

        /// <summary>
        /// Swaps a node with its previous or next sibling, both in the tree and in the stored sort
        /// order. Files and products nodes, the first node (when moving up) and the last node (when
        /// moving down) are left as they are. Afterwards the owning data collection is re-sorted,
        /// the node is reselected, and the task tools are refreshed.
        /// </summary>
        internal void MoveToolNode(ToolBoxEntryNode nodeToMove, bool moveUp, MultiSelectTreeView treeView)
        {
            if (null == nodeToMove)
            {
                return;
            }

            if (ToolBoxEntryNodeType.ToolBoxFiles == nodeToMove.NodeType || ToolBoxEntryNodeType.ToolBoxProducts == nodeToMove.NodeType)
            {
                // Nothing to do for root and file entry nodes
                return;
            }

            // Move the Data Node first, then swap the tree nodes
            ECXDataTreeNode xmlInstances = nodeToMove.DataTreeNode;
            TreeNode parentNode    = nodeToMove.Parent;
            int nodeIndex       = nodeToMove.Index;
            // The original sort value is saved before any change, so it can be given to the
            // neighbour in a swap.
            int savedSort       = xmlInstances.SortValue;
            // Moving up swaps sort values when this node's value is larger. For example, 5 and 3
            // become 3 and 5. When the values are equal or out of order, all siblings are
            // renumbered 1 to n in tree order.
            if (moveUp)
            {
                if (nodeIndex < 1)
                {
                    return;
                }

                // The selection is cleared before the node is removed and reinserted, and restored
                // at the end.
                treeView.SelectNode (null, false, false);

                ToolBoxEntryNode previousNode = nodeToMove.PrevNode as ToolBoxEntryNode;
                ECXDataTreeNode nextInstances = previousNode.DataTreeNode;
                treeView.DeleteNode(nodeToMove);
                parentNode.Nodes.Insert(nodeIndex - 1, nodeToMove);

                UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_MoveItemUp"), true) ;
                if (null != marker)
                {
                    // Tree view coult not have been updated if the Data Tree is larger, i.e., it has hidden tasks
                    if (xmlInstances.SortValue > nextInstances.SortValue)
                    {
                        xmlInstances.SortValue = nextInstances.SortValue;
                        xmlInstances.WriteToDesignFile (false);

                        nextInstances.SortValue = savedSort;
                        nextInstances.WriteToDesignFile(false);
                    }
                    else
                    {
                        // Re-sort all the nodes to be exactly in the same index order as the tree nodes
                        int i = 1;
                        foreach (ToolBoxEntryNode flatNode in parentNode.Nodes)
                        {
                            ECXDataTreeNode flatNodeData = flatNode.DataTreeNode;

                            if (null != flatNodeData)
                            {
                                flatNodeData.SortValue = i++ ;
                                flatNodeData.WriteToDesignFile (false) ;
                            }
                        }
                    }

                    marker.Clear() ;
                }
             }
            else
            {
                // Moving down stops at the last child. For example, with four children,
                // LastNode.Index is 3, so index 3 returns while index 2 moves to 3.
                if (nodeIndex > (parentNode.LastNode.Index - 1))
                {
                    return;
                }

                treeView.SelectNode (null, false, false);

                ToolBoxEntryNode nextNode = nodeToMove.NextNode as ToolBoxEntryNode;
                ECXDataTreeNode nextInstances = nextNode.DataTreeNode;
                treeView.DeleteNode(nodeToMove);
                parentNode.Nodes.Insert(nodeIndex + 1, nodeToMove);

                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_MoveItemDown"), true) ;
                if (null != marker)
                {
                    // Tree view coult not have been updated if the Data Tree is larger, i.e., it has hidden tasks
                    if (xmlInstances.SortValue < nextInstances.SortValue)
                    {
                        xmlInstances.SortValue = nextInstances.SortValue;
                        xmlInstances.WriteToDesignFile (false);

                        nextInstances.SortValue = savedSort;
                        nextInstances.WriteToDesignFile(false);
                    }
                    else
                    {
                        // Re-sort all the nodes to be exactly in the same index order as the tree nodes
                        int i = 1;
                        foreach (ToolBoxEntryNode flatNode in parentNode.Nodes)
                        {
                            ECXDataTreeNode flatNodeData = flatNode.DataTreeNode;

                            if (null != flatNodeData)
                            {
                                flatNodeData.SortValue = i++ ;
                                flatNodeData.WriteToDesignFile (false) ;
                            }
                        }
                    }

                    marker.Clear() ;
                }
            }

            // Re-sorts the data collection so its order matches the new sort values.
            IECXDataTreeNodeCollectionOwner ownerNode = xmlInstances.Parent;
            if (ownerNode.GetNodeCount(false) > 0)
            {
                ECXDataTreeNodeCollection dataNodes = ownerNode.Nodes;
                if (null != dataNodes)
                {
                    dataNodes.SortDataNodes();
                }
            }

            nodeToMove.EnsureVisible();
            treeView.SelectNode(nodeToMove, false, false);

            TemplateExtensionManager.RefreshTaskTools();
        }

    /// <summary>
    /// For each selected container that lives in a virtual file, has a base UI instance and has a
    /// nonzero ToolBoxRscId, queues a "FEATURETRACKING TOOLBOX &lt;id&gt;" key-in at the front of
    /// the input queue. It does nothing when nothing is selected or when the add-in named
    /// FEATURETRACKING is not loaded.
    /// </summary>
    private void ToolBox_featureTracking()
    {
        if (this.SelectedNodes.Count < 1)
            return;

        if (!AddIn.IsAddInLoaded ("FEATURETRACKING"))
            return;

        foreach (ToolBoxEntryNode treeNode in this.SelectedNodes)
        {
            if (ToolBoxEntryNodeType.ToolBoxContainer != treeNode.NodeType)
            {
                continue;
            }

            ECXDataTreeNode dataNode = treeNode.DataTreeNode;
            if (null == dataNode)
            {
                continue;
            }

            IECInstance baseInstance = dataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
            if ((null == baseInstance) || !dataNode.ParentDgnFile.IsVirtualFile)
            {
                continue;
            }

            int savedToolBoxRscId =  ECInstanceHelper.GetInstanceIntValue (baseInstance, "ToolContainer.ToolBoxRscId", 0);        
            if (0 != savedToolBoxRscId)
            {
                string keyin = "FEATURETRACKING TOOLBOX ";
                keyin += savedToolBoxRscId.ToString();

                Session.Instance.EnqueueKeyinFromExtended (keyin,
                    false,
                    Session.InputQueuePosition.InputQueueFront,
                    "FEATURETRACKING",
                    Session.InputSource.KeyinTree,
                    false,
                    false);
            }
        }
    }

    /// <summary>
    /// Copies the selection to the clipboard as a ClipBoardNodeData tagged "ToolBoxTreeNodes",
    /// recording the first node's design file as the source. When cutNodes is true, the nodes are
    /// deleted only after the data is on the clipboard, because the serializing step reads their
    /// data nodes. The toolbar state is then refreshed and the feature tracking key-ins are queued.
    /// </summary>
    internal void LoadSelectedIntoClipboard(bool cutNodes)
    {
        if (this.SelectedNodes.Count < 1)
        {
            return;
        }

        // Step 1: Create object to hold tool data.
        ClipBoardNodeData clipBoardData = new ClipBoardNodeData("ToolBoxTreeNodes");
        ToolBoxEntryNode nodeItem = this.SelectedNodes[0] as ToolBoxEntryNode;
        if (null != nodeItem && null != nodeItem.DataTreeNode)
        {
            clipBoardData.SourceDgnLib = nodeItem.DataTreeNode.DgnFileName;
        }

        // Step 2: Create an Xml string from the current node tree and save it as a tag with the tree.
        // Pass in a class description or call it a category for additional validation later
        // on when trying to extract tool tree data back from the clipboard
        clipBoardData.LoadFromECXDataNodeNodes(this.SelectedNodes);

        // Step 3: Save the Xml data and the tree on the Windows clipboard
        Clipboard.SetDataObject(clipBoardData, true);

        if (cutNodes)
        {
            // Cut never prompts and is not part of a drag, so afterwards the selection moves to a
            // neighbouring sibling.
            DeleteSelectedTreeNodes(false, false, TemplateManager.GetLocalizedString("UNDO_CutTool"));
        }

        ToolBar.EnableTools();

        ToolBox_featureTracking();
    }

    /// <summary>
    /// Pastes clipboard tool box data at the given node, placed according to dropHints. The tool
    /// box resource and task id elements are removed first. The caller owns the undo mark: this
    /// method only sets Modified on it. Other clipboard formats, or a target that is not a
    /// ToolBoxEntryNode, leave the tree unchanged.
    /// </summary>
    internal void PasteFromClipboard(TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints, bool copyIntoTree)
    {
        if (null == pasteLocationNode)
        {
            return;
        }

        IDataObject data = Clipboard.GetDataObject();
        if (null == data)
        {
            return;
        }

        ClipBoardNodeData clipBoardData = data.GetData(typeof(ClipBoardNodeData)) as ClipBoardNodeData;
        if (null == clipBoardData || !clipBoardData.DataDescription.Equals("ToolBoxTreeNodes"))
        {
            return;
        }

        //---------------------------------------------------------------------------
        // Custom tool creation could use existing RscId values:
        // 
        // If pasting in a container, clear RscId data from the tools.  Not nec if it is the same tool being pasted
        // into a different file.
        //
        // Defect: there could be an issue pasting a toolbox within a toolbox that is assigned a rscid value.
        // That value is not cleared when tools within this container (pottentially also a dependent toolbox) are pasted.
        // In that case, all items in the copied hierarchy should have their rscids cleared.  Clearing in the UI is still
        // only half the battle, though since this needs to be cleared in the clipboard xml; otherwise, the values are still
        // in the data when the paste function is called.  So as a workaround, it must be manually removed from the clipboard
        // data here after the paste operation has added it.
        // 
        Regex removeMultipleXmlTags = new Regex ("<ToolBoxRscId>.*</ToolBoxRscId>", RegexOptions.IgnoreCase) ;
        // Matching ignores case. Without RegexOptions.Singleline, '.' does not match a line break,
        // so each match stays within one line of the XML. The stripped XML is written back into
        // the clipboard object that the paste below reads.
        clipBoardData.XmlNodeData = removeMultipleXmlTags.Replace (clipBoardData.XmlNodeData, "") ;
        removeMultipleXmlTags = new Regex ("<ToolBoxTaskId>.*</ToolBoxTaskId>", RegexOptions.IgnoreCase) ;
        clipBoardData.XmlNodeData = removeMultipleXmlTags.Replace (clipBoardData.XmlNodeData, "") ;
        //---------------------------------------------------------------------------

        // Start an update for the tree changes
        BeginUpdate();

        int numContainers = 0;
        int numItems = 0;

        ToolBoxEntryNode targetNode = pasteLocationNode as ToolBoxEntryNode;
        if (null == targetNode)
        {
            // EndUpdate is called before this early return so the BeginUpdate above stays
            // balanced.
            EndUpdate();
            return;
        }

        IECXDataTreeNodeCollectionOwner dataOwner = targetNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;

        // Step 2:
        TreeNode selectionNode = CustomizeDialog.PasteToolClipboardData(pasteLocationNode, clipBoardData, dataOwner.ParentTree, dropHints,
                ref numContainers, ref numItems, copyIntoTree);

        marker.Modified = true;
        EndUpdate();

        // Select the changed nodes if data was loaded
        if (null != selectionNode)
        {
            selectionNode.Expand();
            CustomizeDialog.SelectPastedTreeNodes(selectionNode, numContainers, numItems);
        }

        TemplateExtensionManager.RefreshTaskTools();        
    }

    /// <summary>
    /// Disposes the property grid before removing the nodes.
    /// </summary>
    public void Empty()
    {
        ClearPropertyGrid();
        this.ClearNodes();
    }

    /// <summary>
    /// Returns the IsRscMod flag of the first leaf found in a depth-first walk. At each level, the
    /// first non-leaf node that has children decides the result. Later siblings are not checked,
    /// even if that subtree holds no leaf and returns false. Nodes without children are skipped.
    /// For example, [empty container, container(leaf A)] returns leaf A's flag.
    /// </summary>
    private bool FirstToolIsRscModTool (System.Windows.Forms.TreeNodeCollection nodes)
        {
        foreach (ToolBoxEntryNode node in nodes)
            {
            // Check for the first leaf node: break on it.
            if (node.NodeType == ToolBoxEntryNodeType.ToolBoxLeaf)
                {
                return node.IsRscMod;
                }

            // No toolbox in this container, continue looking another container with tools.
            if (node.GetNodeCount(false) > 0)
                {
                return FirstToolIsRscModTool (node.Nodes);
                }
            }

        return false;
        }

    /// <summary>
    /// Fills the tree from the tool box data tree inside one BeginUpdate/EndUpdate pair. It adds a
    /// user tools root, holding non-application files, and an application tools root, holding
    /// application data files. Each root gets one node per file shown in the customize dialog. With
    /// clearFirst false, existing nodes are kept and two more roots are added.
    /// </summary>
    public void Load(bool clearFirst)
        {
            BeginUpdate();

            ECXDataTree dataTree = TemplateExtensionManager.ToolBoxDataTree;

            if (clearFirst)
            {
                // Emptying also disposes the property grid. The image list is rebuilt before any
                // node needs an image.
                this.Empty();
                CreateAndInitializeImageList();
                // Remove __MicroStation__ in the dataTree FileList first
                DgnFileEntry msFile = dataTree.GetFileEntryByName("__MicroStation__");
                if (null != msFile)
                {
                    if (msFile.GetNodeCount(false) > 0)
                    {
                        msFile.Nodes.Clear();
                    }
                    dataTree.FileList.Remove(msFile);
                }
            }

            ToolBoxEntryNode userToolsNode = new ToolBoxEntryNode(TemplateManager.GetLocalizedString("LABEL_UserTools"));
            userToolsNode.ImageKey = CustomizeIcons.USERTOOLS;
            this.Nodes.Add(userToolsNode);

            foreach (DgnFileEntry fileEntry in dataTree.FileList)
            {
                if (fileEntry.DisplayInCustomizeDialog)
                {
                    // The active file appears under user tools only when customizations are loaded
                    // from it.
                    if (!fileEntry.IsActiveFile || TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
                    {
                        if (!fileEntry.IsApplicationData)
                        {
                            ToolBoxEntryNode fileEntryNode = new ToolBoxEntryNode(fileEntry);
                            fileEntryNode.ImageKey = fileEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;
                            if (fileEntry.GetNodeCount(false) > 0)
                            {
                                CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(fileEntryNode.Nodes, fileEntry.Nodes,
                                        false, this);
                            }
                            userToolsNode.Nodes.Add(fileEntryNode);
                        }
                    }
                }
            }

            ToolBoxEntryNode applicationToolsNode = new ToolBoxEntryNode(TemplateManager.GetLocalizedString("LABEL_ApplicationTools"));
            applicationToolsNode.ImageKey = CustomizeIcons.APPLICATIONTOOLS;
            this.Nodes.Add(applicationToolsNode);

            // When the "__MicroStation__" file is missing, the application tools are loaded into
            // it before the application files are listed.
            DgnFileEntry msVirtualFile = dataTree.GetFileEntryByName("__MicroStation__");
            if (null == msVirtualFile)
            {
                // Keep the tree view from failing if the virtual file was not instantiated at UX Extension Load time
                // because it was not in the MDLAPPS list.
                ToolBoxManager.LoadMdlApplicationToolsIntoVirtualDgnLib();
            }

            foreach (DgnFileEntry fileEntry in dataTree.FileList)
            {
                if (fileEntry.DisplayInCustomizeDialog && fileEntry.IsApplicationData)
                {
                    ToolBoxEntryNode fileEntryNode = new ToolBoxEntryNode(fileEntry);
                    fileEntryNode.ImageKey = fileEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;
                    if (fileEntry.GetNodeCount(false) > 0)
                    {
                        // Only the "__MicroStation__" file passes true to the loader. Only its
                        // top-level containers are then checked for a first tool that is an RscMod
                        // tool.
                        CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(fileEntryNode.Nodes, fileEntry.Nodes,
                                (fileEntry.FileName.Equals("__MicroStation__")), this);

                        if (fileEntry.FileName.Equals("__MicroStation__"))
                        {
                            // Tag the containers containing at least 1 RscModType tool
                            foreach (ToolBoxEntryNode node in fileEntryNode.Nodes)
                            {
                                // Look for a cmui with a rscmodtool, which must supersed the valid rscid;
                                // Note: only check for *containers*: 0-space leaves are only used for the Options menu, NOT for
                                // a toolbox, and this check could flag one of those child leaf nodes before the parent node,
                                // even though the leaf might be 2nd, 3rd, 4th (or other) in the toolbox...
                                if (node.GetNodeCount(false) >= 1 && FirstToolIsRscModTool (node.Nodes))
                                {
                                    // Flagged containers are shown in blue.
                                    node.IsRscMod = true;
                                    node.ForeColor = System.Drawing.Color.Blue;
                                }
                            }
                        }
                    }
                    applicationToolsNode.Nodes.Add(fileEntryNode);
                }
            }
            EndUpdate();
        }

/// <summary>
/// Opens or starts the tool a node stands for. A container in a virtual file with a nonzero
/// ToolBoxRscId is opened by queueing a "DIALOG TOOLBOX &lt;id&gt; &lt;taskId&gt;" key-in, followed
/// by a feature tracking key-in. Any other container is opened by its tool path. Leaf and library
/// nodes start the tool by path. Other node types do nothing.
/// </summary>
internal void ActivateTool(ToolBoxEntryNode toolBoxNode)
{
    if (ToolBoxEntryNodeType.ToolBoxContainer == toolBoxNode.NodeType)
    {
        ECXDataTreeNode dataNode = toolBoxNode.DataTreeNode;
        if (null != dataNode)
        {
            IECInstance baseInstance = dataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
            if ((null != baseInstance) && dataNode.ParentDgnFile.IsVirtualFile)
            {
                // A missing ToolBoxRscId reads as 0, which falls through to opening by tool path.
                // A missing task id becomes an empty string in the key-in.
                int savedToolBoxRscId =  ECInstanceHelper.GetInstanceIntValue (baseInstance, "ToolContainer.ToolBoxRscId", 0);        
                if (0 != savedToolBoxRscId)
                {
                    Session.Instance.EnqueueKeyinFrom(String.Format("DIALOG TOOLBOX {0} {1}", savedToolBoxRscId,
                            ECInstanceHelper.GetInstanceStringValue(baseInstance,
                            "ToolContainer.ToolBoxTaskId", string.Empty)),
                            Bentley.Internal.MicroStation.Session.InputSource.Application, false);

                    string keyin = "FEATURETRACKING TOOLBOX ";
                    keyin += savedToolBoxRscId.ToString();
                    Session.Instance.EnqueueKeyinFromExtended(keyin,
                            false,
                            Session.InputQueuePosition.InputQueueFront,
                            "FEATURETRACKING",
                            Session.InputSource.KeyinTree,
                            false,
                            false);

                    return;
                }
            }

            TemplateManager.Instance.ProcessOpenToolBoxCommand(ToolBoxManager.GetToolPathString(dataNode), false);
        }
    }
    else if (ToolBoxEntryNodeType.ToolBoxLeaf == toolBoxNode.NodeType
                || ToolBoxEntryNodeType.ToolBoxLibrary == toolBoxNode.NodeType)
    {
        ECXDataTreeNode dataNode = toolBoxNode.DataTreeNode;
        if (null != dataNode)
        {
            TemplateManager.Instance.ProcessActivateToolCommand(ToolBoxManager.GetToolPathString(dataNode));
        }
    }
}

        /// <summary>
        /// Maps the pointer's height within the target row to Before, After or Into; dropPositionIn
        /// is treated as a fraction of that height. A target that cannot have children splits at
        /// 0.5 between Before and After. A target without data gets Into. An expanded target also
        /// splits at 0.5. A collapsed target gets Before below 0.25, After above 0.75, and Into
        /// between them. For example, 0.8 on a collapsed container gives After, and 0.5 gives Into.
        /// </summary>
        private DropHints DetermineDropHints (TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
        {
            // incoming data is a leaf; or
            // target is leaf; so can only do before or after with 50% cutoff.
            if (null != targetDataNode && !targetDataNode.AllowChildren)
            {
                if (dropPositionIn < 0.50)
                {
                    return DropHints.Before;
                }

                return DropHints.After;
            }

            // The target can be a child.
            bool dropBeforeEnabled = true;
            bool dropAfterEnabled = true;

            if (null == targetDataNode)
            {
                // In this case, only the into feature is enabled
                return DropHints.Into;
            }

            // For a target directly under the design file, incoming leaf data turns off Before and
            // After, so a collapsed target always gets Into.
            if (targetDataNode.Parent == targetDataNode.ParentDgnFile)
            {
                // immediate children of the root can't have leaf data
                if (dataContainsLeaf)
                {
                    dropBeforeEnabled = false;
                    dropAfterEnabled = false;
                }
            }

            // Return one of the three actions, depending upon the current height position and the target item's state.
            if (targetTreeNode.IsExpanded)
            {
                if (dropBeforeEnabled && dropPositionIn < 0.5)
                {
                    return DropHints.Before;
                }

                 return DropHints.After;
            }

            if (dropBeforeEnabled && dropPositionIn < 0.25)
            {
                return DropHints.Before;
            }

            if (dropAfterEnabled && dropPositionIn > 0.75)
            {
                return DropHints.After;
            }

            return DropHints.Into;
        }

        /// <summary>
        /// Creates a tool with the next free default name, together with its tree node. When the
        /// current node is a files node, a new container named newContainerName is created first
        /// and used as the parent. In a files or container node, the tool goes last with sort value
        /// -1. After a leaf or other node, it takes the selected node's sort value plus one, and
        /// later siblings are renumbered after it. The new node is then selected and put into
        /// rename mode.
        /// </summary>
        internal void CreateNewTool(ToolBoxEntryNode currentTreeNode, string newContainerName,
                    ECXDataTree dataTree, UndoMark marker)
        {
            // Create the NEW tool container inside of every expanded file.  Don't do it
            // automatically for every file, because otherwise, there would be useless/
            // meaningless entries for every file.
            ToolBoxEntryNode startNode = currentTreeNode;
            if (ToolBoxEntryNodeType.ToolBoxFiles == startNode.NodeType)
            {
                startNode = CustomizeDialog.CreateNewToolContainer(currentTreeNode, false,
                        CustomizeIcons.TOOLBOX, newContainerName, dataTree, marker);
            }

            if (null == startNode)
            {
                return;
            }

            IECXDataTreeNodeCollectionOwner dataOwner = null;

            // Needed to put the new item after the currently selected node in the tree view,
            // just like the new item in the Source pane, which automatically gets selected,
            // so the name can be edited.  In that case, use the 'after' functionality of the
            // overriden ToolBoxData property.
            ToolBoxEntryNode parentTreeNode = startNode;
            int sortValue = 1;
            int insertIndex = 1;
            int toolcontrolNodes = 0;
            if (ToolBoxEntryNodeType.ToolBoxFiles == startNode.NodeType || ToolBoxEntryNodeType.ToolBoxContainer == startNode.NodeType)
            {
                parentTreeNode = startNode;
                dataOwner = startNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                // A container target appends: insertIndex equals the child count, which takes the
                // Add branch below.
                sortValue = -1;
                toolcontrolNodes = parentTreeNode.GetNodeCount(false);
                insertIndex = toolcontrolNodes; //  Insert new nodes before the KeyinTreeField items, if any
            }
            else if (startNode.NodeType != ToolBoxEntryNodeType.ToolBoxProducts)
            {
                parentTreeNode = startNode.Parent as ToolBoxEntryNode;
                dataOwner = parentTreeNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                toolcontrolNodes = parentTreeNode.GetNodeCount(false);
                // For example, after a node with sort value 3 at index 1 of four children, the new
                // tool gets 4, and the children at indices 2 and 3 get 5 and 6.
                sortValue = startNode.DataTreeNode.SortValue + 1;
                insertIndex = startNode.Index + 1;
                int newSortValue = sortValue + 1;

                // Only siblings with data are renumbered, and each one is written at once. The
                // caller's undo mark is flagged for every write.
                for (int childIndex = insertIndex; childIndex < toolcontrolNodes; childIndex++)
                {
                    ToolBoxEntryNode newNode = parentTreeNode.Nodes[childIndex] as ToolBoxEntryNode;
                    ECXDataTreeNode newData = newNode.DataTreeNode;
                    if (null != newData)
                    {
                        newData.SortValue = newSortValue;
                        newData.WriteToDesignFile(false);
                        marker.Modified = true;
                        newSortValue += 1;
                    }
                }
            }
            else
            {
                // No valid insert location available, so just return from this function without
                // writing any data to the DataTree or the tree nodes.
                return;
            }

            // Write out a new entry into the Data Tree for the current dataOwner instance.
            // The newNode is created in this file.
            if (null != parentTreeNode && null != dataOwner)
            {
                // The default name is made unique among dataOwner's existing children. Default
                // tool data is added before the first write.
                string newName = CustomizeDialog.GetNextAvailableName(TemplateManager.GetLocalizedString("LABEL_NewTool"), dataOwner);
                ECXDataTreeNode newDataNode = new ECXDataTreeNode(dataTree, newName, dataOwner, sortValue, false);
                TemplateExtensionManager.CreateDefaultToolData(newDataNode);
                
                newDataNode.WriteToDesignFile(false);
                marker.Modified = true;

                // This call must be made to change the sorted order the tree nodes as neeeded.
                CustomizeDialog.SortChildNodes(dataOwner);

                // Create the corr sponding new tree view node, so the user can rename them.
                // Start with a set of tree view updates
                MultiSelectTreeView customizeTreeView = parentTreeNode.TreeView as MultiSelectTreeView;
                customizeTreeView.BeginUpdate();

                ToolBoxEntryNode newTreeNode = new ToolBoxEntryNode(newDataNode);
                if (null == newTreeNode)
                {
                    return;
                }

                // Inserting at insertIndex keeps the tree in the same order as the data. When
                // there are no children, or the index is past the end, the node is added last.
                if (toolcontrolNodes > 0 && insertIndex < toolcontrolNodes)
                {
                    parentTreeNode.Nodes.Insert(insertIndex, newTreeNode);
                }
                else
                {
                    // there are no items in the datatree, so add this one or just add on the end.
                    parentTreeNode.Nodes.Add(newTreeNode);
                }

                // The parent is flagged to load its children on expand. Images load now only if it
                // is already expanded.
                parentTreeNode.LoadChildrenOnExpand = true;
                if (parentTreeNode.IsExpanded)
                {
                    parentTreeNode.LoadImagesForChildTools(this);
                }

                newTreeNode.EnsureVisible();

                // Complete the set of updates.  Then the view change events should be processed
                // when the EndUpdate is called.
                customizeTreeView.EndUpdate();

                customizeTreeView.SelectNode(newTreeNode, false, false);

                // Since we want to know about end labeling being completed on this node, set
                // this variable to true..
                m_newNodeAdded = true;
                // Rename starts after the node is selected and the flag is set, so
                // HandleAfterLabelEdit treats this edit as the naming of a new tool.
                BeginToolRename(newTreeNode);
            }

            return;
        }

        /// <summary>
        /// Walks the whole subtree and sets the text of each leaf and container node from its data
        /// node's Name. Labels then match the data after names change elsewhere. Other node types
        /// keep their text.
        /// </summary>
        public void RefreshTreeLabels(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                ToolBoxEntryNode tbNode = node as ToolBoxEntryNode;
                if (null != tbNode && (tbNode.NodeType == ToolBoxEntryNodeType.ToolBoxLeaf || tbNode.NodeType == ToolBoxEntryNodeType.ToolBoxContainer))
                {
                    node.Text = tbNode.DataTreeNode.Name;
                }

                // Keep going down until no more children nodes
                if (node.GetNodeCount(false) > 0)
                {
                    RefreshTreeLabels(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Depth-first search, parent before children, that compares data nodes by reference. It
        /// returns the first tree node that holds exactly this data node, or null.
        /// </summary>
        private TreeNode FindMatchingDataNode(TreeNode node, ECXDataTreeNode dataNode)
        {
            ToolBoxEntryNode toolbox = node as ToolBoxEntryNode;
            if (null != toolbox && toolbox.DataTreeNode == dataNode)
                return node;

            foreach (TreeNode childNode in node.Nodes)
            {
                TreeNode searchNode = FindMatchingDataNode(childNode, dataNode);
                if (null != searchNode)
                    return searchNode;
            }

            return null;
        }

        /// <summary>
        /// Finds the tree node that holds the given data node, scrolls it into view, focuses the
        /// tree and makes it the only selection. Returns false for a null data node, an empty tree
        /// or no match.
        /// </summary>
        internal bool SelectNodeInMultiSelectTreeView(ECXDataTreeNode dataNode)
        {
            if (null == dataNode || this.GetNodeCount(false) == 0)
            {
                return false;
            }

            TreeNode matchingNode = null;
            foreach (TreeNode firstNode in this.Nodes)
            {
                matchingNode = FindMatchingDataNode(firstNode, dataNode);
                if (null != matchingNode)
                {
                    break;
                }
            }

            if (null == matchingNode)
            {
                return false;
            }

            matchingNode.EnsureVisible();

            this.Select();      // MultiSelectTreeview doesn't have focus

            // This call from the Tab Page context menu command dispatcher is generated well
            // before the mouse right-click event from the multi-select tree view, so the
            // multi-select tree selection isn't sticking (even though it updates in synch
            // with the tab control code seeming to select the same node).
            if (this.SelectedNodes.Contains(matchingNode))
            {
                // A node that is already selected is deselected first, so that the following
                // SelectNode call sets it again.
                base.SelectNode(null, false, false);
            }

            base.SelectNode(matchingNode, false, false);
            return true;
        }
        #endregion
    }
}
