/*
 * Shows the main task data tree as a multi-select tree view with two roots: user tasks, grouped by
 * design file, and application tasks. A property grid in a side panel follows the current
 * selection. Rename, delete, cut, copy, paste, paste as reference, drag and drop, move up or down,
 * and sort each change the data tree nodes and write them to the design file, usually inside an
 * UndoMark. They then rebuild the affected tree nodes and call
 * TemplateExtensionManager.RefreshTaskTools. The system clipboard carries ClipBoardNodeData XML
 * between these operations, and tool-box XML is rewritten into the main-task form before a paste.
 * After the constructor, Initialize must be called to wire the handlers, toolbar and context menu.
 */
using System;
using System.Collections;

using System.Windows.Forms;
using System.Xml;
using System.IO;

using System.Drawing;

using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.Application;

using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.ECObjects.UI;

using Bentley.UI.Controls.WinForms;

using Bentley.Internal.MicroStation;

namespace Bentley.MicroStation.Templates
{
    //------------------------------------------------------------------------------------------------------------
    // 
    //------------------------------------------------------------------------------------------------------------
    public class MainTasksTree : MultiSelectTreeView, IPropertyGridParent

    //------------------------------------------------------------------------------------------------------------
    {
        #region Main Tasks Tree Constructor

        /// <summary>
        /// Only sets view options and stores the panel that will host the property grid; event
        /// wiring, the image list and the toolbar come later from Initialize. Label editing and
        /// dropping are switched on here, but HandleBeforeLabelEdit and HandleDragOver then narrow
        /// which nodes accept them.
        /// </summary>
        public MainTasksTree(Panel propertiesPanel)
        {
            this.Name                       = "MainTasksTree";
            AllowMultiSelect                = true;
            this.ForeColor                  = System.Drawing.SystemColors.WindowText;
            BaseShiftModifierNode           = null;
            ImageKey                        = CustomizeIcons.UNKNOWN;
            LabelEdit                       = true;
            SelectNodesMustHaveSameParent   = true;

            this.Dock                       = System.Windows.Forms.DockStyle.Fill;
            this.AllowDrop                  = true;
            DropTarget                      = null;
            AutoScroll                      = false;
            AllowKeyboardNodeSelection      = true;
            m_PropertiesPanel               = propertiesPanel;
            m_ToolCategoryFilter            = new CategoryPropertyFilter();
            // Properties in the "AppToolReference" category are shown read-only in every property
            // grid this tree creates, because RefreshPropertyGridDisplay adds this filter to the
            // grid's presentation filters.
            m_ToolCategoryFilter.AddReadOnlyCategoryName("AppToolReference");

        }
        #endregion

        #region public Members and Properties
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal MainTasksToolBar ToolBar
        {
            // Null until Initialize runs; RefreshPropertyGridDisplay and LoadSelectedIntoClipboard
            // call EnableTools through it, so they rely on Initialize having been called.
            get { return m_ToolBar; }
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal TemplateDataGrid PropertyGrid
        {
            // Null before the first visible selection refresh and again after ClearPropertyGrid,
            // so callers must check for null.
            get { return m_PropertyGrid; }
        }
        //------------------------------------------------------------------------------------------------------------
        // Method to hide and clear the property grid
        //------------------------------------------------------------------------------------------------------------
        public void ClearPropertyGrid()
        {
            // Does nothing when no grid exists. Otherwise it stops the grid's instance-change
            // processing, disposes it and empties the host panel, so the next
            // RefreshPropertyGridDisplay builds a fresh grid.
            if (null != m_PropertyGrid)
            {
                // Change processing is cleared before Dispose so the grid stops handling instance
                // changes before it is torn down.
                m_PropertyGrid.ClearECInstanceChangeProcessing();
                m_PropertyGrid.Dispose();
                m_PropertyGrid = null;
                m_PropertiesPanel.Controls.Clear();
                return;
            }
        }
        //------------------------------------------------------------------------------------------------------------
        //  Method to sync data for the PropertyGrid.
        //------------------------------------------------------------------------------------------------------------
        public void SyncyPropertyGridData()
        {
            // For each selected data node that is not read-only, the cached ECInstanceList is
            // emptied; read-only nodes keep their lists. The display is refreshed even when there
            // is no grid or no selection, and that refresh creates the grid if it is missing.
            if (null != m_PropertyGrid && 0 < m_PropertyGrid.SelectedDataTreeNodes.Count)
            {
                foreach (ECXDataTreeNode dataTreeNode in m_PropertyGrid.SelectedDataTreeNodes)
                {
                    if (!dataTreeNode.IsReadOnly)
                    {
                        dataTreeNode.ECInstanceList.Clear();
                    }
                }
            }
            // Rebuilds the grid content from the current tree selection, which also re-enables the
            // toolbar tools.
            RefreshPropertyGridDisplay();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void CreateAndInitializeImageList()
        {
            // Icons are 24 by 24 pixels. Each call replaces the whole ImageList, so Load calls it
            // again after clearing so image keys resolve against a fresh list.
            Size imageSize = new Size(24, 24);
            ImageList = ToolBoxEntryNode.CreateAndInitializeImageList(imageSize);
        }
        #endregion

        #region Tree_View class members
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void Initialize(MainTasksToolBar toolbar)
        {
            // The image list is built before any nodes are added. Call this once: each call
            // subscribes every handler again, so a second call would make each event run twice.
            CreateAndInitializeImageList();

            SelectNodesMustHaveSameParent = true;

            // Only MainTask and NamedToolRef nodes can be renamed in place; the after-edit handler
            // checks the same rule again before writing.
            BeforeLabelEdit     += new NodeLabelEditEventHandler(HandleBeforeLabelEdit);
            AfterLabelEdit      += new NodeLabelEditEventHandler(HandleAfterLabelEdit);
            BeforeExpand        += new TreeViewCancelEventHandler(HandleBeforeExpand);

            MultiSelectChanged  += new Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventHandler(HandleTreeNodeSelection);
            KeyDown             += new KeyEventHandler(HandleKeyDown);

            ItemDrag            += new ItemDragEventHandler(HandleItemDrag);
            DragOver            += new DragEventHandler(HandleDragOver);
            DragDrop            += new DragEventHandler(HandleDragDrop);
            DragLeave           += new EventHandler(HandleDragLeave);

            m_ToolBar           = toolbar;

            // The toolbar reference is stored before its Initialize is called, and the context
            // menu is created with this tree and initialized after being attached as
            // ContextMenuStrip.
            m_ToolBar.Initialize();

            MainTasksContextMenu theContextMenu = new MainTasksContextMenu(this);
            this.ContextMenuStrip = theContextMenu;
            theContextMenu.Initialize();
        }
        //------------------------------------------------------------------------------------------------------------
        // We should only allow RenameTool events for singleton ToolBox nodes.
        //------------------------------------------------------------------------------------------------------------
        void HandleBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // An edit goes ahead only on a ToolBoxEntryNode that is not read-only. The same rule
            // is used by BeginNodeRename and by GetEnableValue for "Rename".
            if (null == e.Node)
            {
                e.CancelEdit = true;
                return;
            }

            ToolBoxEntryNode toolBoxEntryNode = e.Node as ToolBoxEntryNode;
            if (null == toolBoxEntryNode || toolBoxEntryNode.IsReadOnly)
            {
                e.CancelEdit = true;
                return;
            }
            // Only these two node types reach here without CancelEdit; every other type falls
            // through to the cancel at the end.
            if (ToolBoxEntryNodeType.MainTask == toolBoxEntryNode.NodeType || ToolBoxEntryNodeType.NamedToolRef == toolBoxEntryNode.NodeType)
            {
                return;
            }
            e.CancelEdit = true;
        }
        //------------------------------------------------------------------------------------------------------------
        // We should only allow RenameTool events for singleton ToolBox nodes.
        //------------------------------------------------------------------------------------------------------------
        void HandleAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The flag set by CreateNewTask is read and then reset first, so it applies only to
            // the first label edit that ends after the new task was made, whichever way that edit
            // ends.
            bool    newNodeAdded    = m_newNodeAdded;
            ToolBoxEntryNode toolBoxEntryNode = null;
            m_newNodeAdded          = false;

            // A null or empty label (the user cleared the text) or a null node cancels; after that
            // the node must be an editable MainTask or NamedToolRef, the same rule as before the
            // edit.
            if (null == e.Node ||
                null == e.Label ||
                e.Label.Length < 1)
            {
                e.CancelEdit = true;
            }
            else
            {
                toolBoxEntryNode = e.Node as ToolBoxEntryNode;
                if (null == toolBoxEntryNode || toolBoxEntryNode.IsReadOnly)
                {
                    e.CancelEdit = true;
                }
                else if (ToolBoxEntryNodeType.MainTask != toolBoxEntryNode.NodeType &&
                    ToolBoxEntryNodeType.NamedToolRef != toolBoxEntryNode.NodeType)
                {
                    e.CancelEdit = true;
                }
            }

            // When a freshly created task's first edit is cancelled, the task keeps its default
            // name, but the task tools are still refreshed so the new entry shows up elsewhere.
            if (e.CancelEdit)
            {
                if (newNodeAdded)
                {
                    TemplateExtensionManager.RefreshTaskTools();
                }
                return;
            }

            ECXDataTreeNode dataTreeNode = toolBoxEntryNode.DataTreeNode;
            if (null != dataTreeNode)
            {
                // string.Compare here is case-sensitive, so "Task" to "task" counts as a rename,
                // while an identical label is dropped without touching the design file.
                if (0 == string.Compare(e.Label, dataTreeNode.Name))
                {
                    e.CancelEdit = true;
                    return;
                }
                // The name is checked against the data node's siblings, excluding the node itself.
                // On a clash, a localized message is shown, the edit is cancelled and the node is
                // reselected.
                if (null != dataTreeNode.Parent &&
                    TemplateExtensionManager.NameAlreadyExist(e.Label, dataTreeNode.Parent, dataTreeNode))
                {
                    string message = string.Format(TemplateManager.GetLocalizedString("RenameWarning_DuplicateName"), e.Label);
                    MessageCenter.ShowInfoMessage(message, message, false);
                    e.CancelEdit = true;
                    SelectNode(toolBoxEntryNode, false, false);
                    return;
                }
                if (!CustomizeDialog.ValidateName(e.Label))
                {
                    e.CancelEdit = true;
                    return;
                }

                // The new name is set on the data node and written to the design file inside an
                // undo mark. The mark is flagged as modified and cleared once the task tools are
                // refreshed.
                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_RenameItem"), false);
                if (null != marker)
                {
                    dataTreeNode.Name   = e.Label;
                    dataTreeNode.WriteToDesignFile(false);

                    TemplateExtensionManager.RefreshTaskTools();
                    marker.Modified = true;
                    marker.Clear();
                }
            }
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        void HandleBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            ToolBoxEntryNode toolBoxEntryNode = (ToolBoxEntryNode)e.Node;
            // Only MainTask nodes load child tool images when they expand; root, file and other
            // nodes expand without extra work.
            if (null == toolBoxEntryNode || ToolBoxEntryNodeType.MainTask != toolBoxEntryNode.NodeType)
            {
                return;
            }

            MultiSelectTreeView treeView = sender as MultiSelectTreeView;

            // Updates are suspended while images are loaded so the view is not redrawn for each
            // child node.
            treeView.BeginUpdate();
            toolBoxEntryNode.LoadImagesForChildTools(treeView);
            treeView.EndUpdate();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        void HandleTreeNodeSelection(object sender, Bentley.UI.Controls.WinForms.MultiSelectTreeViewEventArgs eventArgsIn)
        {
            // Every selection change rebuilds the property grid from the new selection and
            // re-enables the toolbar tools.
            RefreshPropertyGridDisplay();
        }
        //------------------------------------------------------------------------------------------------------------
        // The Delete, Copy, Cut, and Paste keys are captured here so that they work properly when the tree has focus.
        //------------------------------------------------------------------------------------------------------------
        internal void HandleKeyDown(Object sender, KeyEventArgs e)
        {
            // Each shortcut marks the key as handled and suppresses it, so the base tree view
            // never sees it. When the selection is empty or GetEnableValue refuses the action, the
            // code beeps and does nothing else.
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if ((0 < SelectedNodes.Count) && (GetEnableValue(SelectedNodes, "", "Delete")))
                {
                    DeleteToolContainerTreeNodes(null);//null indicates selected nodes are being processed.
                }
                else
                {
                    Console.Beep();
                }
                return;
            }           
            else if ((e.KeyCode == Keys.X) && e.Control)
            {
                // Cut copies the selection to the clipboard and then deletes it, inside an undo
                // mark that LoadSelectedIntoClipboard flags as modified for each removed node.
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (0 < SelectedNodes.Count && GetEnableValue(SelectedNodes, "", "Cut"))
                {
                    UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutTask"), false);
                    LoadSelectedIntoClipboard(true, marker);  //true indicates cut operation
                    marker.Clear();
                }
                else
                {
                    Console.Beep();
                }
                return;
            }           
            else if ((e.KeyCode == Keys.C) && e.Control)
            {
                // Copy only places the selection on the clipboard; no undo mark is made because
                // nothing in the design file changes.
                e.Handled       = true;
                e.SuppressKeyPress = true;
                if (0 < SelectedNodes.Count && GetEnableValue(SelectedNodes, "", "Copy"))
                {
                    LoadSelectedIntoClipboard(false, null);
                    return;
                }
                Console.Beep();
                return;
            }           
            else if ((e.KeyCode == Keys.V) && e.Control)
            {
                e.Handled       = true;
                e.SuppressKeyPress = true;
                // Paste needs exactly one selected node, and GetEnableValue accepts only a
                // UserTasksFolder or MainTask target with suitable clipboard data.
                if ((1 == SelectedNodes.Count) && (GetEnableValue(SelectedNodes, "MainTaskToolsTreeNodes", "Paste")))
                {
                    UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTask"), false);
                    // Before|After is passed as the drop hint here, unlike the single hint that
                    // drag and drop works out from the pointer position.
                    PasteFromClipboard(SelectedNodes[0], marker, DropHints.Before | DropHints.After, true);
                    marker.Clear();
                    return;
                }
                Console.Beep();
            }
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void HandleItemDrag(Object sender, ItemDragEventArgs e)
        {
            // Dragging is allowed only when UI customizations are loaded from the active file;
            // otherwise no drag starts at all.
            if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
                return;

            TreeNode selectedTreeNode = e.Item as TreeNode;
            if (null == selectedTreeNode)
            {
                return;
            }
            // The selection is copied to the system clipboard first, so the drag carries the same
            // XML data a Ctrl+C would, and it is then read back from there.
            LoadSelectedIntoClipboard(false, null);

            DropTarget          = null;
            // If the clipboard holds no ClipBoardNodeData (for example when nothing was selected),
            // the drag is not started.
            IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == element)
            {
                return;
            }

            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
            if (null == cbData)
            {
                return;
            }

            AutoScroll = true;
            // In WinForms, DoDragDrop does not return until the drag ends. AutoScroll is on only
            // for that time, and DropTarget is cleared afterwards whether or not a drop took
            // place.
            DoDragDrop(cbData, DragDropEffects.Copy | DragDropEffects.Move);
            DropTarget = null;
            AutoScroll = false;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void HandleDragOver(Object sender, DragEventArgs e)
        {
            // Starts from no effect and fills in DropTarget only when a drop would be accepted, so
            // the highlight and HandleDragDrop always match the last accepted position.
            e.Effect            = DragDropEffects.None;
            // The payload is read from the system clipboard rather than from e.Data. This works
            // because a drag started here, or in the tool-box tree, copies its data to the
            // clipboard first.
            IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == element)
            {
                DropTarget = null;
                return;
            }
            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
            if (null == cbData ||
                (!cbData.DataDescription.Equals("MainTaskToolsTreeNodes") &&
                !cbData.DataDescription.Equals("ToolBoxTreeNodes")))
            {
                DropTarget = null;
                return;
            }

            // The drop must land on an editable ToolBoxEntryNode under the pointer; empty space, a
            // read-only node or a node of another type clears DropTarget.
            Point pt            = PointToClient(new Point(e.X, e.Y));
            TreeNode targetNode = GetNodeAt(pt);
            if (targetNode == null)
            {
                DropTarget = null;
                return;
            }
            ToolBoxEntryNode targetTreeNode = targetNode as ToolBoxEntryNode;
            if (null == targetTreeNode || targetTreeNode.IsReadOnly)
            {
                DropTarget = null;
                return;
            }
            // This starting value is replaced by DetermineDropHints once an effect other than None
            // is chosen.
            DropHints hints     = DropHints.Before | DropHints.After;
            // Data dragged inside this tree may not land on one of the dragged nodes, nor put leaf
            // tools straight into the user tasks folder.
            if (cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
            {
                if (!CustomizeDialog.TargetNodeIsInDragCollection(SelectedNodes, targetTreeNode))
                {
                    if (ToolBoxEntryNodeType.UserTasksFolder != targetTreeNode.NodeType || !cbData.ContainsLeafNodes)
                    {
                        // Bit 8 of DragEventArgs.KeyState is the Ctrl key: Ctrl gives a copy when
                        // the source allows it; otherwise a move is used when allowed.
                        if (((e.KeyState & 8) == 8) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                        {
                            // A move is refused if any dragged node is outside the active file, so
                            // such a drag can only be a Ctrl copy.
                            if (CustomizeDialog.AnyToolDragNodeNotInActiveFile(SelectedNodes))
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
                else
                {
                    e.Effect    = DragDropEffects.None;
                    DropTarget  = null;
                    return;
                }
            }
            else
            {
                // Data from the tool-box tree can only be copied here, never moved, and leaf tools
                // cannot go directly into the user tasks folder.
                if (ToolBoxEntryNodeType.UserTasksFolder == targetTreeNode.NodeType && cbData.ContainsLeafNodes)
                {
                    e.Effect   = DragDropEffects.None;
                    DropTarget = null;
                    return;
                }

                if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            
            // The hint comes from where the pointer sits vertically on the target node and from
            // whether the target can hold children. DropNodeData keeps the node and hint for
            // HandleDragDrop.
            if (DragDropEffects.None != e.Effect)
            {
                double position = GetPositionRelativeToNodeHeight(pt, targetNode);
                hints           = DetermineDropHints(targetNode, targetTreeNode.DataTreeNode, position, cbData.ContainsLeafNodes);
                DropNodeData dropNode = new DropNodeData(targetNode, hints);
                DropTarget      = dropNode;
                return;
            }
            DropTarget = null;
        }  
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void HandleDragDrop(Object sender, DragEventArgs e)
        {
            // The target and hint saved by the last HandleDragOver are read first, and DropTarget
            // is cleared right away so the drop highlight goes even when the drop is then refused.
            DropHints hints     = DropTarget.Hints;
            TreeNode dropNode   = DropTarget.DropNode;
            DropTarget          = null;

            // Unlike HandleDragOver, the drop reads its payload from the event's own data object.
            if (!e.Data.GetDataPresent(typeof(ClipBoardNodeData)))
            {
                return;
            }

            ClipBoardNodeData cbData    = (ClipBoardNodeData)e.Data.GetData(typeof(ClipBoardNodeData));
            if (null == cbData ||
                (!cbData.DataDescription.Equals("MainTaskToolsTreeNodes") &&
                !cbData.DataDescription.Equals("ToolBoxTreeNodes")))
            {
                return;
            }

            ToolBoxEntryNode targetTreeNode = dropNode as ToolBoxEntryNode;
            if(null == targetTreeNode || targetTreeNode.IsReadOnly)
            {
                DropTarget = null;
                return;
            }
     
            if (cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
            {
                if (CustomizeDialog.TargetNodeIsInDragCollection(SelectedNodes, targetTreeNode))
                {
                    return;
                }
                BeginUpdate();
                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_DragDropTaskNodes"), true);
                // For a move, the dragged nodes are removed from the design file and the tree,
                // last selected node first. The paste then rebuilds them at the target from the
                // XML that was copied to the clipboard when the drag began.
                if (e.Effect == DragDropEffects.Move)
                {
                    for (int i = SelectedNodes.Count -1; i >= 0; i--)
                    {
                        ToolBoxEntryNode toolBoxDragEntryNode = SelectedNodes[i] as ToolBoxEntryNode;
                        if (null != toolBoxDragEntryNode && !toolBoxDragEntryNode.IsReadOnly)
                        {
                            toolBoxDragEntryNode.DataTreeNode.DeleteFromDesignFile(true);
                            DeleteNode(toolBoxDragEntryNode);
                        }
                    }
                }
                EndUpdate();
                // The paste uses the undo mark made before the deletions, so a moved set of nodes
                // is one undoable step.
                PasteFromClipboard(targetTreeNode, marker, hints, true);
                marker.Clear();
                return;
            } 
            // Data dragged from the tool-box tree is always pasted as a copy under its own undo
            // mark, and nothing is deleted here.
            UndoMark externalMarker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_DragDropTaskNodes"), false);
            PasteFromClipboard(targetTreeNode, externalMarker, hints, true);
            externalMarker.Clear();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void HandleDragLeave(Object sender, EventArgs e)
        {
            // Leaving the control clears the pending drop, so a later drop without a new DragOver
            // position has no stale target.
            DropTarget = null;
        }
        #endregion

        #region internal methods

        private ArrayList CollectDataFromSelectedToolContainerTreeNodes()
        {
            // Returns the data nodes of the selected entries in selection order and skips entries
            // that have none. This method expects every selected node to be a ToolBoxEntryNode.
            ArrayList dataTreeList = new System.Collections.ArrayList();

            foreach(Object node in SelectedNodes)
            {
                ECXDataTreeNode dataTreeNode = null;
                ToolBoxEntryNode toolBoxEntryNode = node as ToolBoxEntryNode;

                dataTreeNode = toolBoxEntryNode.DataTreeNode;
                if(null != dataTreeNode)
                {
                    // When customizations do not come from the active file, or the entry is a
                    // UserMainTasksTreeNode, every EC instance of the node is marked read-only, so
                    // the grid shows it but cannot edit it.
                    if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile ||
                          (ToolBoxEntryNodeType.UserMainTasksTreeNode == toolBoxEntryNode.NodeType))
                    {
                        foreach (ECInstance ecInstance in dataTreeNode.ECInstanceList)
                        {
                            ecInstance.IsReadOnly = true;
                        }
                    }
                    dataTreeList.Add(dataTreeNode);
                }
            }
            return dataTreeList;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private void RefreshPropertyGridDisplay()
        {
            // A hidden tree skips the refresh entirely, toolbar enabling included, so the grid may
            // lag the selection until the next visible refresh.
            if (!Visible)
                return;
            ToolBar.EnableTools();
            if (null == m_PropertyGrid)
            {
                // Before a new grid is built, any grid left in the panel by the tools tab is
                // cleared away.
                EditToolsControl.ClearToolsTabPropertyGrid(m_PropertiesPanel);
            }
            ArrayList    dataTreeList = CollectDataFromSelectedToolContainerTreeNodes();
            
            // Create a new PropertyGrid.
            if (null == m_PropertyGrid)
            {
                // The grid is created only once and then reused. Its value-change and
                // multi-instance events feed back into this class, so edits made in the grid are
                // written to the design file.
                ECFilterList presentationFilters       = new ECFilterList();
                presentationFilters.Add(m_ToolCategoryFilter);
                m_PropertyGrid = new TemplateDataGrid(presentationFilters, TemplateExtensionManager.MenuProviders
                    , "ToolBox_Editor", "taskPropertyGridState", this, false);

                m_PropertyGrid.DataGridDataChanged      += new TemplateDataGridDataChangedEventHandler(HandlePropertyGridValueChanged);
                m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler(BeforeMultiInstanceChange);
                m_PropertyGrid.AfterMultiInstanceChange  += new AfterMultiInstanceChangeEventHandler(AfterMultiInstanceChange);
                
                m_PropertyGrid.Dock                     = DockStyle.Fill;
                m_PropertiesPanel.Controls.Add(m_PropertyGrid);
            }
            // Called on every refresh, including an empty selection, which gives the grid an empty
            // list.
            m_PropertyGrid.SetDataToEdit(dataTreeList);
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private void BeforeMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
        {
            // A multi-instance change is bracketed by this mark and the one cleared in
            // AfterMultiInstanceChange, so the whole change can be undone in one step.
            m_marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_ToolUpdate"), true);
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private void AfterMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
        {
            // The mark made by BeforeMultiInstanceChange is cleared here; if the before event did
            // not fire, no mark exists and this step is skipped.
            if (null != m_marker)
            {
                m_marker.Clear();
            }
            // Property names are compared without regard to case. Changing NamedToolType, Icon or
            // BitMapType makes the selected NamedToolRef nodes pick their image key again from the
            // tree's image list.
            bool imageChanged = false;
            foreach (IECPropertyValue pv in args.PropertyDescriptor)
            {
                if (0 == string.Compare(pv.Property.Name, "NamedToolType", true) ||
                    0 == string.Compare(pv.Property.Name, "Icon", true) ||
                    0 == string.Compare(pv.Property.Name, "BitMapType", true))
                {
                    imageChanged = true;
                    break;
                }
            }
            if (imageChanged)
            {
                // This loop expects every selected node to be a ToolBoxEntryNode, and only
                // NamedToolRef entries get a new image.
                foreach(ToolBoxEntryNode itemNode in SelectedNodes)
                {
                    if (ToolBoxEntryNodeType.NamedToolRef == itemNode.NodeType)
                    {
                        itemNode.SetImageKey(ImageList, null);
                    }
                }
            }
            TemplateExtensionManager.RefreshTaskTools();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private void HandlePropertyGridValueChanged(Object sender, ECPropertyValueChangedEventArgs args)
        {
            // Does nothing unless the customize dialog exists and the changed value belongs to an
            // instance whose ReferenceObject is a data tree node.
            if (null == TemplateManager.CustomizeDialog)
            {
                return;
            }
            if (null == args ||
                null == args.PropertyValue ||
                null == args.PropertyValue.Instance)
            {
                return;
            }
            ECXDataTreeNode dataTreeNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            
            if (null == dataTreeNode)
            {
                return;
            }

            ECXDataTree dataTree = null;

            // Grid refreshes are switched off while the node is written to the design file, and
            // the earlier setting is then put back, not simply turned on again.
            bool savedRefreshes = m_PropertyGrid.AllowRefreshes;
            m_PropertyGrid.AllowRefreshes = false;
                        
            if (null == dataTree)
            {
                dataTree = dataTreeNode.ParentTree;
            }
            dataTreeNode.WriteToDesignFile(false);
            m_PropertyGrid.AllowRefreshes = savedRefreshes;
        }
        #endregion
        
        #region public methods...

        public void Empty()
        {
            ClearPropertyGrid();
            ClearNodes();
        }
        //------------------------------------------------------------------------------------------------------------
        // Load this tree control
        //------------------------------------------------------------------------------------------------------------
        public void Load(bool clearFirst)
        {
            // Builds the whole tree inside one BeginUpdate/EndUpdate pair. With clearFirst false,
            // the two roots are added on top of whatever nodes are already there.
            BeginUpdate();
            ECXDataTree mainDataTree = TemplateExtensionManager.MainTaskDataTree;        
            // Clearing also disposes the property grid, and a fresh image list is made for the
            // nodes loaded next.
            if (clearFirst)
            {
                Empty();
                CreateAndInitializeImageList();
            }

            // Start with the user main tasks root folder.
            ToolBoxEntryNode userMainTasksNode = new ToolBoxEntryNode(TemplateManager.GetLocalizedString("LABEL_UserTasks"));
            userMainTasksNode.ImageKey = CustomizeIcons.USERTASKS;
            Nodes.Add(userMainTasksNode);

            string imageKey;
            // A file goes under the user tasks root when it is shown in the customize dialog and
            // is not application data. The active file is included only when customizations are
            // loaded from it.
            foreach (DgnFileEntry dgnFileEntry in mainDataTree.FileList)
            {
                if (dgnFileEntry.DisplayInCustomizeDialog)
                {
                    if (!dgnFileEntry.IsActiveFile || TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
                    {
                        if (dgnFileEntry.IsApplicationData)
                        {
                            continue;
                        }
                        // Read-only files get the reference file icon and writable files the
                        // ordinary file icon; the application loop below uses the same rule.
                        imageKey = dgnFileEntry.IsReadOnly? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;

                        ToolBoxEntryNode dgnFileNode = new ToolBoxEntryNode(dgnFileEntry);
                        dgnFileNode.ImageKey = imageKey;
                        // Child entries are loaded only for files that have data nodes, so an
                        // empty file appears as a node with no children.
                        if (0 < dgnFileEntry.GetNodeCount(false))
                        {
                            CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(dgnFileNode.Nodes, dgnFileEntry.Nodes, false, this);
                        }
                        userMainTasksNode.Nodes.Add(dgnFileNode);
                    }
                }
            }

            // Now do application data
            {
                // The application tasks root is always added, even if no file qualifies. Its loop
                // keeps only application-data files and does not apply the active-file rule.
                ToolBoxEntryNode appMainTasksNode = new ToolBoxEntryNode(TemplateManager.GetLocalizedString("LABEL_ApplicationTasks"));
                appMainTasksNode.ImageKey = CustomizeIcons.APPLICATIONTASKS;
                Nodes.Add(appMainTasksNode);

                foreach (DgnFileEntry dgnFileEntry in mainDataTree.FileList)
                {
                    if (dgnFileEntry.DisplayInCustomizeDialog)
                    {
                        // Non-application files are skipped here because the user tasks loop above
                        // has already placed them.
                        if (!dgnFileEntry.IsApplicationData)
                        {
                            continue;
                        }
                        imageKey = dgnFileEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;

                        ToolBoxEntryNode dgnFileNode = new ToolBoxEntryNode(dgnFileEntry);
                        dgnFileNode.ImageKey = imageKey;
                        if (0 < dgnFileEntry.GetNodeCount(false))
                        {
                            CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(dgnFileNode.Nodes, dgnFileEntry.Nodes, false, this);
                        }
                        appMainTasksNode.Nodes.Add(dgnFileNode);
                    }
                }
            }
            EndUpdate();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal bool ClipboardDataContainsOnlyMainTasks(ClipBoardNodeData cbData, string selectedNodePath)
        {
            // Decides whether the clipboard nodes may be pasted as references under the node at
            // selectedNodePath. Malformed XML or a missing root element gives false.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(cbData.XmlNodeData);
            }
            catch
            {
                return false;
            }

            XmlNode rootNode = xmlDoc.SelectSingleNode(cbData.DataDescription);
            if (null == rootNode)
            {
                return false;
            }

            XmlNodeList xmlNodeList = rootNode.SelectNodes("NodeData");

            IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass = uiSchema.GetClass(BaseUIExtender.BaseClassName);
            // A trailing backslash on both paths makes the prefix test match whole path parts. For
            // example, "A\B\" starts with "A\" but not with "A\Bx\".
            if (0 < selectedNodePath.Length)
            {
                selectedNodePath += @"\";
            }
            foreach (XmlNode xn in xmlNodeList)
            {
                XmlNode ecAttrNode = xn.SelectSingleNode("ECXAttrData");
                if (null != ecAttrNode)
                {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader(uiSchema, ecAttrNode.InnerXml);
                    IECInstance mainTaskInstance = userInterfaceClass.CreateInstance();
                    mainTaskInstance = reader.Deserialize();

                    string UIType = mainTaskInstance["UIType"].StringValue;
                    // For a container, a match means the selected node is the container itself or
                    // lies inside it. Then false is returned so a task cannot end up referencing
                    // itself or one of its ancestors.
                    if (UIType.Equals("ToolContainer"))
                    {
                        XmlNode pathNode    = xn.Attributes.GetNamedItem("path");
                        
                        string testPath = null != pathNode ? (pathNode.InnerText + @"\") : string.Empty;
                        if (!selectedNodePath.StartsWith(testPath, StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue; // the selected node is not inside this container.
                        }
                        return false;
                    }
                    else if (UIType.Equals("MainTaskRef"))
                    {
                        // A MainTaskRef is checked the same way, using the path of the task it
                        // refers to.
                        string mainTaskRef = mainTaskInstance["MainTaskRef.MainTaskPath"].StringValue + @"\";
                        if (!selectedNodePath.StartsWith(mainTaskRef, StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue; // the selected node is not inside the referenced task.
                        }
                        return false;
                    }
                    else
                    {
                        // Any other UI type (a tool or separator) makes the whole clipboard
                        // unsuitable for paste as reference.
                        return false;
                    }
                }
            }
            // True when every NodeData with EC data passed its check. An empty list, or entries
            // without ECXAttrData, also give true.
            return true;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal bool GetEnableValue(IList nodesToProcess, string clipBoardDataDescription, string toolTypeName)
        {
            // toolTypeName picks the command being checked. Most commands need exactly one
            // selected node whose type is exactly ToolBoxEntryNode; the GetType test rejects
            // derived classes. Any unknown command name returns false.
            if (0 == string.Compare(toolTypeName, "NewGroup"))
            {
                // A new group may be added under any editable entry except a NavLink.
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;

                    if ((null != itemNode) &&  (!itemNode.IsReadOnly) && (ToolBoxEntryNodeType.NavLink != itemNode.NodeType))
                    {
                        return true;
                    }
                }
                return false;
            }
            else if (0 == string.Compare(toolTypeName, "NewSeparator"))
            {
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;

                    // Separators are allowed next to tool references, tasks and the user main
                    // tasks node.
                    if ((null != itemNode) && 
                        !itemNode.IsReadOnly &&
                        ((ToolBoxEntryNodeType.NamedToolRef == itemNode.NodeType) ||
                        (ToolBoxEntryNodeType.ApplicationToolRef == itemNode.NodeType) ||
                        (ToolBoxEntryNodeType.MainTask == itemNode.NodeType) ||
                        (ToolBoxEntryNodeType.UserMainTasksTreeNode == itemNode.NodeType)))
                    {
                        return true;
                    }
                }
                return false;
            }
            else if (0 == string.Compare(toolTypeName, "Cut") ||
                  0 == string.Compare(toolTypeName, "Delete") ||
                  0 == string.Compare(toolTypeName, "Copy"))
            {
                // One node that is a NavLink, is the user tasks folder or does not allow exports
                // turns off all three commands. Read-only nodes still allow Copy but turn off Cut
                // and Delete. An empty list returns false.
                if (0 < nodesToProcess.Count)
                {
                    bool deleteEnabled = true;
                    bool cutEnabled    = true;
                    bool copyEnabled   = true;

                    foreach(ToolBoxEntryNode itemNode in nodesToProcess)
                    {
                        // This loop expects every node in the list to be a ToolBoxEntryNode with a
                        // non-null DataTreeNode.
                        if (ToolBoxEntryNodeType.NavLink == itemNode.NodeType ||
                            ToolBoxEntryNodeType.UserTasksFolder == itemNode.NodeType ||
                            !itemNode.DataTreeNode.AllowsExports)
                        {
                            deleteEnabled = false;
                            cutEnabled    = false;
                            copyEnabled   = false;
                            break;
                        }
                        // The loop keeps going after a read-only node, so a later node that cannot
                        // be exported still turns Copy off.
                        if (itemNode.IsReadOnly)
                        {
                            deleteEnabled = false;
                            cutEnabled    = false;
                        }
                    }
                    if (0 == string.Compare(toolTypeName, "Cut"))
                    {
                        return cutEnabled;
                    }
                    else if (0 == string.Compare(toolTypeName, "Copy"))
                    {
                        return copyEnabled;
                    }
                    else if (0 == string.Compare(toolTypeName, "Delete"))
                    {
                        return deleteEnabled;
                    }
                }
            }
            else if (0 == string.Compare(toolTypeName, "Paste"))
            {
                // Pasting needs an editable user tasks folder or MainTask as the single target.
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (null != itemNode &&
                        !itemNode.IsReadOnly &&
                        ((ToolBoxEntryNodeType.UserTasksFolder == itemNode.NodeType) || 
                        (ToolBoxEntryNodeType.MainTask == itemNode.NodeType)))
                    {
                        IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
                        if (null != element)
                        {
                            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
                            // Both clipboard formats are accepted. A user tasks folder also
                            // refuses data with leaf nodes, the same rule as HandleDragOver.
                            if((null != cbData) && (0 == string.Compare(cbData.DataDescription, "MainTaskToolsTreeNodes") ||
                              0 == string.Compare(cbData.DataDescription, "ToolBoxTreeNodes")) &&
                              ((ToolBoxEntryNodeType.UserTasksFolder != itemNode.NodeType) || !cbData.ContainsLeafNodes))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if (0 == string.Compare(toolTypeName, "PasteRef"))
            {
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (null != itemNode &&
                        !itemNode.IsReadOnly &&
                        ((ToolBoxEntryNodeType.UserTasksFolder == itemNode.NodeType) ||
                        (ToolBoxEntryNodeType.MainTask == itemNode.NodeType)))
                    {                  
                        IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
                        if (null != element)
                        {
                            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
                            // Paste as reference needs data copied from this tree. Whether it
                            // qualifies is then decided from the target's full data path by
                            // ClipboardDataContainsOnlyMainTasks.
                            if (null == cbData ||
                                !cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
                            {
                                return false;
                            }
                            // A target without a data node is checked with an empty path.
                            string selectedNodePath = (null == itemNode.DataTreeNode) ? string.Empty : itemNode.DataTreeNode.FullPath;
            
                            return ClipboardDataContainsOnlyMainTasks(cbData, selectedNodePath);
                        }
                    }
                }
            }
            else
            if (0 == string.Compare(toolTypeName, "Rename"))
            {
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (null != itemNode &&
                        !itemNode.IsReadOnly &&
                        ((ToolBoxEntryNodeType.NamedToolRef == itemNode.NodeType) ||
                        (ToolBoxEntryNodeType.MainTask == itemNode.NodeType))) 
                    {
                        return true;                        
                    }
                }
            }
            else if (0 == string.Compare(toolTypeName, "Move"))
            {
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;
                    // Moving up or down needs a sibling, so the parent must have more than one
                    // child; the user tasks folder and NavLink entries never move.
                    if (null != itemNode &&
                        !itemNode.IsReadOnly &&
                        ((ToolBoxEntryNodeType.UserTasksFolder != itemNode.NodeType) &&
                        (ToolBoxEntryNodeType.NavLink != itemNode.NodeType)) &&
                         (null != itemNode.Parent && itemNode.Parent.GetNodeCount(false) > 1))
                    {
                        return true;                        
                    }
                }
            }
            else if (0 == string.Compare(toolTypeName, "NavigateTo"))
            {
                // Navigation is offered only for an ApplicationToolRef, and unlike the other
                // commands it is allowed even on read-only nodes.
                if ((1 == nodesToProcess.Count) && nodesToProcess[0].GetType() == (typeof(ToolBoxEntryNode)))
                {
                    ToolBoxEntryNode itemNode = nodesToProcess[0] as ToolBoxEntryNode;
                    if (null != itemNode && ToolBoxEntryNodeType.ApplicationToolRef == itemNode.NodeType) 
                    {
                        return true;                        
                    }
                }
            }
            // Reached by commands whose checks failed and by unknown command names.
            return false;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void BeginNodeRename(TreeNode node)
        {
            // Starts editing only for an editable MainTask or NamedToolRef, the same rule that
            // HandleBeforeLabelEdit applies once the edit begins.
            if (null == node)
            {
                return;
            }
            
            ToolBoxEntryNode dataNode = node as ToolBoxEntryNode;
            if (null == dataNode || dataNode.IsReadOnly ||
                !(ToolBoxEntryNodeType.MainTask == dataNode.NodeType ||
                ToolBoxEntryNodeType.NamedToolRef == dataNode.NodeType))
            {
                return;
            }
            node.BeginEdit();
        } 
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void DeleteToolContainerTreeNodes(TreeNode selectedTreeNode)
        {
            // A null argument means the current selection. It is copied into a new list so
            // removing nodes does not change the list being walked.
            IList nodesToProcess = null;
            TreeNode nextSelectedNode = null;
            if (null != selectedTreeNode)
            {
                nodesToProcess = new ArrayList();
                nodesToProcess.Add(selectedTreeNode);
            }
            else
            {
                nodesToProcess = new ArrayList(SelectedNodes);
            }

            if (0 < nodesToProcess.Count)
            {
                // The next selection is the first node's previous sibling. If there is none, or it
                // is also selected and about to go, the parent is used instead.
                TreeNode firstNode = nodesToProcess[0] as TreeNode;
                nextSelectedNode = firstNode.PrevNode;
                if (null == nextSelectedNode || SelectedNodes.Contains(nextSelectedNode))
                {
                    nextSelectedNode = firstNode.Parent;
                }
            }
            
            BeginUpdate();
            UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_DeleteToolNodes"), true);
            bool treeModified = false;

            // Nodes are removed last first, all under one undo mark. The user tasks folder and
            // read-only entries are skipped without notice.
            for (int i = nodesToProcess.Count -1; i >= 0; i--)
            {
                ToolBoxEntryNode toolBoxEntryNode = nodesToProcess[i] as ToolBoxEntryNode;
                if (null != toolBoxEntryNode && ToolBoxEntryNodeType.UserTasksFolder != toolBoxEntryNode.NodeType && 
                    !toolBoxEntryNode.IsReadOnly)
                {
                    treeModified = true;
                    toolBoxEntryNode.DataTreeNode.DeleteFromDesignFile(true);
                    DeleteNode(toolBoxEntryNode);
                }
            }
            marker.Clear();
            EndUpdate();
            // Selection is restored and task tools refreshed only when a node was removed.
            if(!treeModified) return;

            // The tree takes focus back before the saved node is selected, so the selection shows
            // on the focused control.
            if (!Focused) Select();
            SelectNode(nextSelectedNode, false, false);
            TemplateExtensionManager.RefreshTaskTools();            
        }
        //------------------------------------------------------------------------------------------------------------
        //  
        //------------------------------------------------------------------------------------------------------------
        internal void ResetSortOrder(ToolBoxEntryNode toolBoxNode) 
        {
            // Sorts the children of an editable MainTask or user tasks folder by name and stores
            // the new order as sort values. Other node types and owners with fewer than two
            // children are left alone.
            if (null == toolBoxNode || toolBoxNode.IsReadOnly) 
            {
                return;
            }
            IECXDataTreeNodeCollectionOwner nodeOwner = null;

            if (toolBoxNode.NodeType == ToolBoxEntryNodeType.MainTask )
            {
                nodeOwner = toolBoxNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
            }
            else if (toolBoxNode.NodeType == ToolBoxEntryNodeType.UserTasksFolder)
            {
                nodeOwner = toolBoxNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
            }
            if (null == nodeOwner) 
            {
                return;
            }
            if (nodeOwner.GetNodeCount (false) <= 1 ) 
            {
                return;
            }
            ECXDataTreeNodeCollection dataNodes = nodeOwner.Nodes;
            // After the name sort, sort values are set to 1 to n in that order and each node is
            // written to the design file. For example, children "C", "A" and "B" become A=1, B=2
            // and C=3.
            dataNodes.SortNodesByName();
            int sortValue                       = 1;
   
            foreach (ECXDataTreeNode  item in dataNodes)
            {
                item.SortValue                  = sortValue;
                item.WriteToDesignFile(false);
                sortValue++;
            }
            // The child tree nodes are rebuilt from the sorted data. Images load at once only when
            // the node is expanded; otherwise they load when it is next expanded.
            BeginUpdate();
            ClearChildNodes(toolBoxNode);
            CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(toolBoxNode.Nodes, dataNodes, false, this);
            toolBoxNode.LoadChildrenOnExpand = true;
            if (toolBoxNode.IsExpanded) toolBoxNode.LoadImagesForChildTools(this);
            EndUpdate();
            TemplateExtensionManager.RefreshTaskTools();
        }
        //------------------------------------------------------------------------------------------------------------
        // Move a ToolBox entry node (including its children). the direction to move is given by the moveUp bool.
        //------------------------------------------------------------------------------------------------------------
        internal void MoveToolNode(ToolBoxEntryNode nodeToMove, bool moveUp)
        {
            // Swaps the node with its neighbour in both the tree and the stored sort values. The
            // user tasks folder and NavLink entries never move.
            if (null == nodeToMove)
            {
                return;
            }

            if ((ToolBoxEntryNodeType.UserTasksFolder == nodeToMove.NodeType) ||
                (ToolBoxEntryNodeType.NavLink == nodeToMove.NodeType))
            {
                return;
            }

            ECXDataTreeNode dataTreeNode    = nodeToMove.DataTreeNode;
            TreeNode parentTreeNode         = nodeToMove.Parent;
            // Index and sort value are taken before any change, because the tree node is taken out
            // and put back and the data node's value may be overwritten.
            int nodeIndex                   = nodeToMove.Index;
            int originalSortValue           = dataTreeNode.SortValue;

            // Moving tool node UP
            if (moveUp)
            {
                // If the selected node is not at the top of the list we must recalculate sort order
                if (nodeIndex < 1)
                {
                    // The node is not movable up any further.
                    return;
                }

                // remove and reinsert node
                SelectNode(null, false, false);
                // Nothing is selected while the node is taken out and put back one place higher.
                ToolBoxEntryNode previousNodeToMove = ((TreeNode)nodeToMove).PrevNode as ToolBoxEntryNode;
                ECXDataTreeNode previousDataTreeNode = previousNodeToMove.DataTreeNode;
                DeleteNode(nodeToMove);
                parentTreeNode.Nodes.Insert(nodeIndex - 1, nodeToMove);

                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_MoveItemUp"), true);
                if(null != marker)
                {
                    // When the sort values are already in order, the two nodes just swap values;
                    // for example, a node at 5 with its previous sibling at 3 ends at 3 and the
                    // sibling at 5. Equal or reversed values fall to the else branch.
                    if (dataTreeNode.SortValue > previousDataTreeNode.SortValue)
                    {
                        dataTreeNode.SortValue = previousDataTreeNode.SortValue;
                        dataTreeNode.WriteToDesignFile(false);
                        previousDataTreeNode.SortValue = originalSortValue;
                        previousDataTreeNode.WriteToDesignFile(false);
                    }
                    else
                    {
                        // All siblings are numbered again from 1 in their new tree order, which
                        // gives each a distinct sort value.
                        int sortValue = 1;
                        foreach (ToolBoxEntryNode itemNode in parentTreeNode.Nodes)
                        {
                            ECXDataTreeNode itemDataTreeNode = itemNode.DataTreeNode;
                            if (null != itemDataTreeNode)
                            {
                                itemDataTreeNode.SortValue = sortValue++;
                                itemDataTreeNode.WriteToDesignFile(false);
                            }
                        }
                    }
                    marker.Clear();
                }
            }
            // Moving tool node DOWN
            else
            {
                // If the selected node is not at the bottom of the list we must recalculate sort order
                if (nodeIndex > (parentTreeNode.LastNode.Index - 1))
                {
                    // The node is not movable down any further.
                    return;
                }

                // remove and reinsert node.
                SelectNode(null, false, false);
                // Moving down stops at the last child: with three children, the node at index 2
                // fails because 2 > 2 - 1. Otherwise the node goes one place lower and the same
                // swap-or-renumber rule follows.
                ToolBoxEntryNode nextNodeToMove = ((TreeNode)nodeToMove).NextNode as ToolBoxEntryNode;
                ECXDataTreeNode nextDataTreeNode = nextNodeToMove.DataTreeNode;
                DeleteNode(nodeToMove);
                parentTreeNode.Nodes.Insert(nodeIndex + 1, nodeToMove);
                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_MoveItemDown"), true);
                if (null != marker)
                {
                    if (dataTreeNode.SortValue < nextDataTreeNode.SortValue)
                    {
                        dataTreeNode.SortValue = nextDataTreeNode.SortValue;
                        dataTreeNode.WriteToDesignFile(false);
                        nextDataTreeNode.SortValue = originalSortValue;
                        nextDataTreeNode.WriteToDesignFile(false);
                    }
                    else
                    {
                        int sortValue = 1;
                        foreach (ToolBoxEntryNode itemNode in parentTreeNode.Nodes)
                        {
                            ECXDataTreeNode itemDataTreeNode = itemNode.DataTreeNode;
                            if (null != itemDataTreeNode)
                            {
                                itemDataTreeNode.SortValue = sortValue++;
                                itemDataTreeNode.WriteToDesignFile(false);
                            }
                        }
                    }
                    marker.Clear();
                }
            }

            // Once values are written, the parent's data collection is sorted again so its order
            // matches the tree.
            IECXDataTreeNodeCollectionOwner parentDataNode = dataTreeNode.Parent;

            if (0 < parentDataNode.GetNodeCount(false))
            {
                ECXDataTreeNodeCollection ecxDataTreeNodes = parentDataNode.Nodes;
                if (null != ecxDataTreeNodes)
                {
                    ecxDataTreeNodes.SortDataNodes();
                }
            }
            // The moved node is scrolled into view and selected, so the grid and toolbar follow
            // it.
            nodeToMove.EnsureVisible();
            SelectNode(nodeToMove, false, false);

            TemplateExtensionManager.RefreshTaskTools();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void LoadSelectedIntoClipboard(bool cutNodes, UndoMark marker)
        {
            // Does nothing with an empty selection. Otherwise the selection is serialized as
            // "MainTaskToolsTreeNodes" data, and with the copy flag true, Clipboard.SetDataObject
            // keeps it after the application exits.
            if (1 > SelectedNodes.Count)
            {
                return; 
            }

            ClipBoardNodeData cbData = new ClipBoardNodeData("MainTaskToolsTreeNodes");  
            cbData.LoadFromECXDataNodeNodes(SelectedNodes);
            System.Windows.Forms.Clipboard.SetDataObject(cbData, true);
            // For a cut, marker must not be null, because each deleted node flags it as modified.
            if (cutNodes)
            {
                BeginUpdate();
                // A copy of the selection is walked last first, and only entries with a data node
                // are removed.
                IList deleteTreeNodes = new ArrayList(SelectedNodes);

                for(int i = deleteTreeNodes.Count -1; i >= 0; i--) 
                {
                    ToolBoxEntryNode toolBoxNode = deleteTreeNodes[i] as ToolBoxEntryNode;
                    if (null != toolBoxNode)
                    {
                        ECXDataTreeNode dataTreeNode = toolBoxNode.DataTreeNode;
                        if (null != dataTreeNode)
                        {
                            dataTreeNode.DeleteFromDesignFile(true);
                            DeleteNode(toolBoxNode);
                            marker.Modified = true;
                        }
                    }
                }
                EndUpdate();
                TemplateExtensionManager.RefreshTaskTools();
            }
            ToolBar.EnableTools();
        }
        //------------------------------------------------------------------------------------------------------------
        // Activate the task/tool
        //------------------------------------------------------------------------------------------------------------
        internal void ActivateTool(ToolBoxEntryNode toolBoxNode)
        {
            // A MainTask opens its tool box by path, tool references run their tool by path, and
            // any other type does nothing. toolBoxNode must not be null.
            if (ToolBoxEntryNodeType.MainTask == toolBoxNode.NodeType)
            {
                ECXDataTreeNode dataTreeNode = toolBoxNode.DataTreeNode;

                if (null != dataTreeNode)
                {
                    TemplateManager.Instance.ProcessOpenToolBoxCommand(ToolBoxManager.GetToolPathString(dataTreeNode), false);
                }
            }
            else if(ToolBoxEntryNodeType.ApplicationToolRef == toolBoxNode.NodeType || 
                    ToolBoxEntryNodeType.NamedToolRef == toolBoxNode.NodeType)
            {
                 ECXDataTreeNode dataTreeNode = toolBoxNode.DataTreeNode;
                if (null != dataTreeNode)
                {
                    TemplateManager.Instance.ProcessActivateToolCommand(ToolBoxManager.GetToolPathString(dataTreeNode));
                }
            }
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private TreeNode PasteMainTaskRefClipboardData(TreeNode pasteLocationTreeNode, ClipBoardNodeData cbData, 
            Bentley.MicroStation.Templates.Support.ECXDataTree dataTree, 
            DropHints dropHints, ref int insertStartIndex, ref int numPasted)
        {
            // Pastes reference data next to or inside the target. It returns the tree node whose
            // children were rebuilt, or null when the target is read-only or has no usable parent
            // owner. The ref parameters receive the first tree index of the pasted range and how
            // many nodes were pasted.
            int sortStart       = 1;
            int treeNodeSortVal = 1;

            IECXDataTreeNodeCollectionOwner parentNodeCollOwner = null;
            numPasted                   = 0;

            ToolBoxEntryNode targetNode = pasteLocationTreeNode as ToolBoxEntryNode;
            if (null == targetNode || targetNode.IsReadOnly)
            {
                return null;
            }
            
            TreeNode parentTreeNode = pasteLocationTreeNode;
            
            // In the user tasks folder, and when appending to a MainTask, new nodes start from
            // sort value 20000 with no shifting. Existing children below 20000 are then left out
            // of the pasted count, and selection starts after the current last child.
            if (ToolBoxEntryNodeType.UserTasksFolder == targetNode.NodeType)
            {
                parentNodeCollOwner = targetNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                sortStart           = 20000;
                insertStartIndex    = (targetNode.Nodes.Count);
            }
            else
            {
                ECXDataTreeNode dataTreeNode = targetNode.DataTreeNode;
                
                // Appending tools
                if (ToolBoxEntryNodeType.MainTask == targetNode.NodeType)
                {
                    // Append
                    if (dropHints == DropHints.Append)
                    {
                        parentNodeCollOwner         = targetNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                        sortStart                   = 20000;
                        insertStartIndex            = (targetNode.Nodes.Count);
                    }
                    // Insert At Top /As Child
                    else if (dropHints == DropHints.After)
                    {
                        // If expanded then insert At Top
                        if (targetNode.IsExpanded)
                        {
                            // Inserting at the top of an expanded task adds 40000 to each existing
                            // child, which puts them after the pasted nodes, whose values start at
                            // 1.
                            parentNodeCollOwner     = dataTreeNode;
                            sortStart               = 1;
                            insertStartIndex        = 0;

                            if (0 < parentNodeCollOwner.GetNodeCount(false))
                            {
                                foreach(ECXDataTreeNode dataTreeNodeItr in parentNodeCollOwner.Nodes)
                                {
                                    dataTreeNodeItr.SortValue = dataTreeNodeItr.SortValue + 40000;
                                }
                            }
                        }
                        // Insert After
                        else
                        {
                            // Inserting after the target raises the siblings after it by 40000 and
                            // lowers the others, the target included, by 40000. For example,
                            // siblings 1, 2 and 3 with target 2 become -39999, -39998 and 40003.
                            treeNodeSortVal         = dataTreeNode.SortValue;
                            parentTreeNode          = targetNode.Parent;
                            sortStart               = 1;
                            insertStartIndex        = (targetNode.Index + 1);

                            ToolBoxEntryNode targetParentNode = parentTreeNode as ToolBoxEntryNode;
                            if (null == targetParentNode)
                            {
                                return null;
                            }
                            parentNodeCollOwner         = targetParentNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                            if (null == parentNodeCollOwner)
                            {
                                return null;
                            }
                            if (0 < parentNodeCollOwner.GetNodeCount(false))
                            {
                                foreach (ECXDataTreeNode dataTreeNodeItr in parentNodeCollOwner.Nodes)
                                {
                                    if (dataTreeNodeItr.SortValue > treeNodeSortVal)
                                    {
                                        dataTreeNodeItr.SortValue   = dataTreeNodeItr.SortValue + 40000;
                                    }
                                    else
                                    {
                                        dataTreeNodeItr.SortValue   = -40000 + dataTreeNodeItr.SortValue;
                                    }
                                }
                            }
                        }
                    }
                    // Insert Before
                    else
                    {
                        // Inserting before the target raises the target as well, using >=. For
                        // example, 1, 2 and 3 with target 2 become -39999, 40002 and 40003, so the
                        // pasted nodes come between the first sibling and the target.
                        treeNodeSortVal    = dataTreeNode.SortValue;
                        parentTreeNode     = targetNode.Parent;
                        sortStart          = 1;
                        insertStartIndex   = (targetNode.Index);

                        ToolBoxEntryNode targetParentNode = parentTreeNode as ToolBoxEntryNode;
                        if (null == targetParentNode)
                        {
                            return null;
                        }
                        parentNodeCollOwner     = targetParentNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                        if (null == parentNodeCollOwner)
                        {
                            return null;
                        }
                        if (0 < parentNodeCollOwner.GetNodeCount(false))
                        {
                            foreach (ECXDataTreeNode dataTreeNodeItr in parentNodeCollOwner.Nodes)
                            {
                                if (dataTreeNodeItr.SortValue >= treeNodeSortVal)
                                {
                                    dataTreeNodeItr.SortValue   = dataTreeNodeItr.SortValue + 40000;
                                }
                                else
                                {
                                    dataTreeNodeItr.SortValue   = -40000 + dataTreeNodeItr.SortValue;
                                }
                            }
                        }
                    }
                }
                // Selected node is a single main task tool ref.
                else
                {
                    // The target is a tool reference, so the paste goes into its parent at the
                    // target's index for Before, or one past it for any other hint, with the same
                    // shifts as for a task.
                    treeNodeSortVal         = dataTreeNode.SortValue;
                    parentTreeNode          = targetNode.Parent;
                    sortStart               = 1;
                    if (dropHints == DropHints.Before)
                    {
                        insertStartIndex    = (targetNode.Index);
                    }
                    else
                    {
                        insertStartIndex    = (targetNode.Index + 1);
                    }

                    ToolBoxEntryNode targetParentNode = parentTreeNode as ToolBoxEntryNode;
                    if (null == targetParentNode)
                    {
                        return null;
                    }
                    parentNodeCollOwner     = targetParentNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                    if (null == parentNodeCollOwner)
                    {
                        return null;
                    }
                    if (0 < parentNodeCollOwner.GetNodeCount(false))
                    {
                        foreach (ECXDataTreeNode dataTreeNodeItr in parentNodeCollOwner.Nodes)
                        {
                            // After uses > and Before uses >=, so for After the target stays ahead
                            // of the pasted nodes, and for Before it follows them.
                            if (dropHints == DropHints.After)
                            {
                                if (dataTreeNodeItr.SortValue > treeNodeSortVal)
                                {
                                    dataTreeNodeItr.SortValue = dataTreeNodeItr.SortValue + 40000;
                                }
                                else
                                {
                                    dataTreeNodeItr.SortValue = -40000 + dataTreeNodeItr.SortValue;
                                }
                            }
                            else
                            {
                                if (dataTreeNodeItr.SortValue >= treeNodeSortVal)
                                {
                                    dataTreeNodeItr.SortValue = dataTreeNodeItr.SortValue + 40000;
                                }
                                else
                                {
                                    dataTreeNodeItr.SortValue = -40000 + dataTreeNodeItr.SortValue;
                                }
                            }
                        }
                    }
                }
            }

            // The XML is parsed with no resolver, so no external resources are fetched; a parse
            // error is not caught here.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(cbData.XmlNodeData);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

            XmlNode rootNode = xmlDoc.SelectSingleNode(cbData.DataDescription, nsmgr);
            if (null == rootNode)
            {
                return null;
            }
            string fileName     = Path.GetFileNameWithoutExtension(parentNodeCollOwner.DgnFileName);
            // Imported nodes get sort values from sortStart, and the collection is then sorted so
            // shifted old siblings and new nodes fall into order.
            dataTree.ProcessImportDataFromXmlNode(parentNodeCollOwner, rootNode, true, sortStart);
            if (null != parentNodeCollOwner)
            {
                parentNodeCollOwner.Nodes.SortDataNodes();
            }
            // Nodes whose value is from sortStart up to 39999 are counted as pasted, and every
            // node is then numbered from 1 and written without committing. Old siblings moved past
            // those limits by the shifts are not counted, provided their values were between 1 and
            // 39999 before.
            int sortValue = 1;
            foreach (ECXDataTreeNode dataNode in parentNodeCollOwner.Nodes)
            {
                if ((dataNode.SortValue >= sortStart) &&  (dataNode.SortValue < 40000))
                {
                    numPasted++;
                }
                dataNode.SortValue = sortValue++;
                dataNode.WriteToDesignFile(false); // Don't commit as yet
            }

            // The parent's child tree nodes are rebuilt from the renumbered data, and the rebuilt
            // parent is returned for expanding and selection.
            MultiSelectTreeView treeView    = parentTreeNode.TreeView as MultiSelectTreeView;
            treeView.ClearChildNodes(parentTreeNode);
            if (0 < parentNodeCollOwner.GetNodeCount(false))
            {
                CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(parentTreeNode.Nodes, parentNodeCollOwner.Nodes, false, treeView);
            }
            // The rebuilt node is marked to load children on expand; when it is already expanded,
            // its tool images load at once.
            ToolBoxEntryNode loadedTreeNode  = parentTreeNode as ToolBoxEntryNode;
            loadedTreeNode.LoadChildrenOnExpand = true;
            if (loadedTreeNode.IsExpanded)
            {
                loadedTreeNode.LoadImagesForChildTools(this);
            }
            return parentTreeNode;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private ReturnStatus ConvertToolContainerNodeToTaskRefNode(XmlNode xmlNode, XmlTextWriter  xwriter, 
            IECSchema uiSchema, IECClass userInterfaceClass)
        {
            // Writes one reference NodeData for each top-level NodeData. It does not recurse into
            // children, and entries that are neither containers nor task references are dropped.
            XmlNodeList xmlNodeList = xmlNode.SelectNodes("NodeData");
            foreach (XmlNode xn in xmlNodeList)
            {
                XmlNode pathNode    = xn.Attributes.GetNamedItem("path");
                XmlNode nameNode    = xn.Attributes.GetNamedItem("name");
                string  path        = null != pathNode ? pathNode.InnerText : string.Empty;
                string  name        = null != nameNode ? nameNode.InnerText : string.Empty;

                XmlNode ecAttrNode = xn.SelectSingleNode("ECXAttrData");
                if (null != ecAttrNode)
                {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader(uiSchema, ecAttrNode.InnerXml);
                    IECInstance instance = userInterfaceClass.CreateInstance();
                    IECInstance taskInstance = null;
                    instance = reader.Deserialize();

                    string UIType = instance["UIType"].StringValue;
                    // A container becomes a MainTaskRef pointing at its own path, but only when
                    // that path is found in the main task data tree; otherwise nothing is written
                    // for it.
                    if (UIType.Equals("ToolContainer"))
                    {
                        ECXDataTreeNode mainTaskTreeNode = TemplateExtensionManager.MainTaskDataTree.FindNodeByPath(path, (DgnFileEntry)null);
                        if (null != mainTaskTreeNode)
                        {
                            taskInstance = userInterfaceClass.CreateInstance();
                            taskInstance["UIType"].StringValue = "MainTaskRef";
                            taskInstance["MainTaskRef.MainTaskPath"].StringValue = path;
                        }
                        
                    }
                    else if (UIType.Equals("MainTaskRef"))
                    {
                        // Existing task references are carried over as clones.
                        taskInstance = instance.Clone() as IECInstance;
                    }
                    if (null != taskInstance)
                    {                        
                        xwriter.WriteStartElement("NodeData");
                        xwriter.WriteAttributeString("name", name);
                        // Every reference is written with allowChildren "false", so pasted
                        // references cannot hold children.
                        xwriter.WriteAttributeString("allowChildren", "false");
                            
                        ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter();
                        xwriter.WriteStartElement("ECXAttrData");
                        xwriter.WriteRaw(writer.Serialize(taskInstance));
                        
                        xwriter.WriteEndElement(); // ecattr data...
                        xwriter.WriteEndElement(); //end data node...
                    }
                }
            }
            return ReturnStatus.SUCCESS;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private ReturnStatus ConvertClipboardDataToTaskRef()
        {
            // Replaces "MainTaskToolsTreeNodes" clipboard data with a reference-only version of
            // it. Data in any other format is left unchanged and counts as success, so the later
            // format check decides whether anything is pasted.
            IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == element)
            {
                return ReturnStatus.ERROR;
            }
            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
            if (null == cbData)
            {
                return ReturnStatus.ERROR;
            }
            // Only data copied from this tree can be turned into references.
            if (!cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
            {
                return ReturnStatus.SUCCESS;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(cbData.XmlNodeData);
            XmlNode rootNode = xmlDoc.SelectSingleNode(cbData.DataDescription);
            if (null == rootNode)
            {
                return ReturnStatus.ERROR;
            }

            // New XML is written into memory under a "MainTaskToolsTreeNodes" root, read back as a
            // string and put on the clipboard in place of the original.
            MemoryStream ms         = new MemoryStream();
            XmlTextWriter xwriter   = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            if (null == xwriter)
            {
                return ReturnStatus.ERROR;
            }
            xwriter.Formatting = Formatting.None;
            xwriter.WriteStartElement("MainTaskToolsTreeNodes");                           
            IECSchema uiSchema              = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass     = uiSchema.GetClass(BaseUIExtender.BaseClassName);
            ConvertToolContainerNodeToTaskRefNode(rootNode, xwriter, uiSchema, userInterfaceClass);
            xwriter.WriteEndElement(); //end the root element 
            xwriter.Flush();

            ms.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(ms);                             
            string resultData = sr.ReadToEnd();
            // An empty result leaves the old clipboard data in place; otherwise ContainsLeafNodes
            // is carried over so later drop and paste checks still see it.
            if (0 < resultData.Length)
            {
                ClipBoardNodeData newClipboardData = new ClipBoardNodeData("MainTaskToolsTreeNodes", resultData);
                newClipboardData.ContainsLeafNodes = cbData.ContainsLeafNodes;
                System.Windows.Forms.Clipboard.SetDataObject(newClipboardData, true);
            }
            sr.Close();
            xwriter.Close();
            return ReturnStatus.SUCCESS;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void PasteRefFromClipboard(TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints)
        {
            // The clipboard is rewritten to task references before it is read, so the paste always
            // works on the converted data. marker must not be null.
            if (null == pasteLocationNode)
            {
                return; 
            }
            // An error while converting, such as an empty clipboard, stops the paste.
            if (ConvertClipboardDataToTaskRef() != ReturnStatus.SUCCESS) 
            {
                return;
            }
            IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == element)
            {
                return; 
            }

            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
            if (null == cbData || !cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
            {
                return;
            }

            BeginUpdate();
            int insertStartIndex = 0;
            int numPasted = 0;
            // The paste goes into the main task data tree. Afterwards the parent is expanded and
            // the pasted range is selected, starting at insertStartIndex.
            TreeNode parentTreeNode = PasteMainTaskRefClipboardData(pasteLocationNode, cbData, TemplateExtensionManager.MainTaskDataTree, dropHints, ref insertStartIndex, ref numPasted);
            marker.Modified = true;
            EndUpdate();
            if (null != parentTreeNode)
            {
                parentTreeNode.Expand();
                CustomizeDialog.SelectPastedTreeNodes(parentTreeNode, insertStartIndex, numPasted);
            }
            TemplateExtensionManager.RefreshTaskTools();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        internal void PasteFromClipboard(TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints, bool copyIntoTree)
        {
            // Clipboard data from the tool-box tree is first rewritten into main-task form, so the
            // rest of the method only handles "MainTaskToolsTreeNodes" data. marker must not be
            // null.
            if (null == pasteLocationNode)
            {
                return;
            }
            // Clipboard data in neither known format is an error, and nothing is pasted.
            if (ConvertClipboardDataFromToolsToTasks() != ReturnStatus.SUCCESS)
            {
                return;
            }
            IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == element)
            {
                return;
            }

            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
            if (null == cbData || !cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
            {
                return;
            }

            BeginUpdate();
            int insertStartIndex    = 0;
            int numPasted           = 0;
            ToolBoxEntryNode targetNode = pasteLocationNode as ToolBoxEntryNode;
            if (null == targetNode)
            {
                EndUpdate();
                return;
            }
            // The data tree to paste into is the one that owns the target's data. This expects the
            // target's ToolBoxData to be an IECXDataTreeNodeCollectionOwner.
            IECXDataTreeNodeCollectionOwner dataNode = targetNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
            TreeNode parentTreeNode = CustomizeDialog.PasteToolClipboardData(pasteLocationNode, cbData, dataNode.ParentTree, dropHints, ref insertStartIndex, ref numPasted, copyIntoTree);
            marker.Modified = true;
            EndUpdate();
            if (null != parentTreeNode)
            {
                parentTreeNode.Expand();
                CustomizeDialog.SelectPastedTreeNodes(parentTreeNode, insertStartIndex, numPasted);
            }
            TemplateExtensionManager.RefreshTaskTools();
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private ReturnStatus ConvertToolNodeToTaskNode(XmlNode xmlNode, XmlTextWriter xwriter, 
            IECSchema uiSchema, IECClass userInterfaceClass, XmlNamespaceManager nsmgr)
        {
            // Rewrites tool-box NodeData elements into main-task form, recursing into containers.
            // The name and allowChildren attributes are kept, and unsupported entries are dropped.
            XmlNodeList xmlNodeList = xmlNode.SelectNodes("NodeData");
            foreach(XmlNode xn in xmlNodeList)
            {
                XmlNode pathNode    = xn.Attributes.GetNamedItem("path");
                XmlNode nameNode    = xn.Attributes.GetNamedItem("name");
                XmlNode allowNode   = xn.Attributes.GetNamedItem("allowChildren");
                string  path        = null != pathNode? pathNode.InnerText: string.Empty;
                string  name        = null != nameNode? nameNode.InnerText: string.Empty;
                string  allowStr    = null != allowNode ? allowNode.InnerText : string.Empty;

                // EC data is found through the "ustnCT" namespace prefix that the caller registers
                // in nsmgr, and the whole element, with its own tag, is given to the reader.
                XmlNode ecAttrNode  = xn.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                if (null != ecAttrNode)
                {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader(uiSchema, ecAttrNode.OuterXml);
                    IECInstance instance             = userInterfaceClass.CreateInstance();
                    IECInstance taskInstance         = null;
                    instance                         = reader.Deserialize();

                    string UIType = instance["UIType"].StringValue;
                    if (UIType.Equals("ToolContainer"))
                    {
                        taskInstance = userInterfaceClass.CreateInstance();
                        taskInstance["UIType"].StringValue = "ToolContainer";
                        // A container is rebuilt with just its dimension, which defaults to 0 when
                        // missing.
                        taskInstance["ToolContainer.Dimension"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ToolContainer.Dimension", 0);
                    }
                    else if (UIType.Equals("NamedTool"))
                    {
                        string toolType = instance["NamedTool.Icon.NamedToolType"].StringValue;
                        // A named tool with a "ModRscIcon" icon type is copied as is; any other
                        // named tool becomes a reference that uses the node's path attribute as
                        // its tool path.
                        if (toolType.Equals("ModRscIcon"))
                        {
                            taskInstance = instance.Clone() as IECInstance;
                        }
                        else
                        {
                            taskInstance = userInterfaceClass.CreateInstance();
                            taskInstance["UIType"].StringValue = "NamedToolRef";
                            taskInstance["NamedToolRef.ToolPath"].StringValue = path;
                        }
                    }
                    else if (UIType.Equals("NamedToolRef"))
                    {
                        // An existing named tool reference is rebuilt only when it has no
                        // ApplicationToolRef.RscIcon value; otherwise nothing is written for it.
                        IECPropertyValue rscIconPV = instance.GetPropertyValue("ApplicationToolRef.RscIcon");
                        if (null == rscIconPV || rscIconPV.IsNull)
                        {
                            taskInstance = userInterfaceClass.CreateInstance();
                            taskInstance["UIType"].StringValue = "NamedToolRef";
                            taskInstance["NamedToolRef.ToolPath"].StringValue = instance["NamedToolRef.ToolPath"].StringValue;
                        }
                    }
                    else if (UIType.Equals("ApplicationToolRef"))
                    {
                        // An application tool reference is rebuilt field by field. Each missing
                        // resource icon field is set to 0, or to an empty string for the owners.
                        taskInstance = userInterfaceClass.CreateInstance();
                        taskInstance["UIType"].StringValue  = "ApplicationToolRef";
                        taskInstance["ApplicationToolRef.RscIcon.RscType"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.RscType", 0);
                        taskInstance["ApplicationToolRef.RscIcon.Owner"].StringValue = ECInstanceHelper.GetInstanceStringValue(instance, "ApplicationToolRef.RscIcon.Owner", string.Empty);
                        taskInstance["ApplicationToolRef.RscIcon.RscId"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.RscId", 0);
                        taskInstance["ApplicationToolRef.RscIcon.ItemArg"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.ItemArg", 0);
                        taskInstance["ApplicationToolRef.RscIcon.IconType"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.IconType", 0);
                        taskInstance["ApplicationToolRef.RscIcon.IconID"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.IconID", 0);
                        taskInstance["ApplicationToolRef.RscIcon.IconOwner"].StringValue = ECInstanceHelper.GetInstanceStringValue(instance, "ApplicationToolRef.RscIcon.IconOwner", string.Empty);
                        taskInstance["ApplicationToolRef.RscIcon.CmdNum"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.CmdNum", 0);
                    }
                    else if (UIType.Equals("ToolSeparator"))
                    {
                        taskInstance = userInterfaceClass.CreateInstance();
                        taskInstance["UIType"].StringValue = "ToolSeparator";
                    }

                    // Entries of any other UI type leave taskInstance null, so they and their
                    // children are left out of the result.
                    if (null != taskInstance)
                    {
                        xwriter.WriteStartElement("NodeData");
                        xwriter.WriteAttributeString("name", name);
                        xwriter.WriteAttributeString("allowChildren", allowStr);

                        ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter();
                        xwriter.WriteStartElement("ECXAttrData");
                        xwriter.WriteRaw(writer.Serialize(taskInstance));
                        xwriter.WriteEndElement(); // ecattr data...

                        // Child entries of a container go inside its NodeData, after its own
                        // ECXAttrData.
                        if (UIType.Equals("ToolContainer"))
                        {
                            ConvertToolNodeToTaskNode(xn, xwriter, uiSchema, userInterfaceClass, nsmgr);
                        }
                        
                        xwriter.WriteEndElement(); //end data node...
                    }
                }
            }
            return ReturnStatus.SUCCESS;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private ReturnStatus ConvertClipboardDataFromToolsToTasks()
        {
            // Data that is already "MainTaskToolsTreeNodes" counts as success and is not changed.
            // "ToolBoxTreeNodes" data is converted and put back on the clipboard; any other
            // content is an error.
            IDataObject element = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == element)
            {
                return ReturnStatus.ERROR;
            }
            ClipBoardNodeData cbData = (ClipBoardNodeData)element.GetData(typeof(ClipBoardNodeData));
            if (null == cbData)
            {
                return ReturnStatus.ERROR;
            }
            if (cbData.DataDescription.Equals("MainTaskToolsTreeNodes"))
            {
                return ReturnStatus.SUCCESS;
            }
            if (!cbData.DataDescription.Equals("ToolBoxTreeNodes"))
            {
                return ReturnStatus.ERROR; 
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(cbData.XmlNodeData);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");
            XmlNode rootNode = xmlDoc.SelectSingleNode(cbData.DataDescription);
            if (null == rootNode)
            {
                return ReturnStatus.ERROR;
            }

            MemoryStream ms         = new MemoryStream();
            XmlTextWriter xwriter   = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            if (null == xwriter)
            {
                return ReturnStatus.ERROR;
            }
            xwriter.Formatting = Formatting.None;
            // The converted tree is written under a "MainTaskToolsTreeNodes" root, so after this
            // the clipboard reads like data copied from this tree.
            xwriter.WriteStartElement("MainTaskToolsTreeNodes");                           
            IECSchema uiSchema              = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass     = uiSchema.GetClass(BaseUIExtender.BaseClassName);
            ConvertToolNodeToTaskNode(rootNode, xwriter, uiSchema, userInterfaceClass, nsmgr);
            xwriter.WriteEndElement(); //end the root element 
            xwriter.Flush();

            ms.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(ms);                             
            string resultData = sr.ReadToEnd();
            // An empty result leaves the old clipboard data in place; otherwise ContainsLeafNodes
            // is carried over.
            if (0 < resultData.Length)
            {
                ClipBoardNodeData newClipboardData = new ClipBoardNodeData("MainTaskToolsTreeNodes", resultData);
                newClipboardData.ContainsLeafNodes = cbData.ContainsLeafNodes;
                System.Windows.Forms.Clipboard.SetDataObject(newClipboardData, true);
            }
            sr.Close();
            xwriter.Close();
            return ReturnStatus.SUCCESS;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        private DropHints DetermineDropHints(TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
        {
            // A target that cannot hold children gets only Before or After, split at 0.5: a
            // position of 0.3 gives Before and 0.6 gives After.
            if (null != targetDataNode && !targetDataNode.AllowChildren)
            {
                if (dropPositionIn < 0.50)
                {
                    return DropHints.Before;
                }
                return DropHints.After;
            }

            bool dropBeforePossible = true;
            bool dropAfterPossible = true;

            // A target with no data node, such as a root or file node, can only be appended to.
            if (null == targetDataNode)
            {
                return DropHints.Append;
            }
            else
            {
                // When the target's parent is its own file entry and the dragged data has leaf
                // nodes, Before and After are ruled out, so leaf tools are never placed at file
                // level.
                if (targetDataNode.Parent == targetDataNode.ParentDgnFile)
                {
                    if (dataContainsLeaf)
                    {
                        dropBeforePossible = false;
                        dropAfterPossible = false;
                    }
                }
            }
            // An expanded target with children splits at 0.5. It still returns After even when
            // After was ruled out, so 0.2 on such a node gives After if Before is ruled out.
            if (targetTreeNode.IsExpanded && 0 < targetTreeNode.GetNodeCount(false))
            {
                if (dropBeforePossible && dropPositionIn < 0.50)
                {
                    return DropHints.Before;
                }
                return DropHints.After;
            }

            // A collapsed target splits in three: below 0.25 gives Before, above 0.75 gives After,
            // and in between gives Append; for example, 0.5 gives Append. When Before and After
            // are ruled out, any position gives Append.
            if (dropBeforePossible && dropPositionIn < 0.25)
            {
                return DropHints.Before;
            }
            if (dropAfterPossible && (dropPositionIn > 0.75))
            {
                return DropHints.After;
            }
            return DropHints.Append;
        }
        #endregion

        #region CreateNewTask / SelectNodeInMultiSelectTreeView methods...
        internal void CreateNewTask()
        {
            // Works only with exactly one selected node, and the new task is created under the
            // main task data tree inside its own undo mark.
            if (1 != SelectedNodes.Count)
            {
                return;
            }

            ToolBoxEntryNode itemNode = SelectedNodes[0] as ToolBoxEntryNode;
            UndoMark marker     = new UndoMark(TemplateManager.GetLocalizedString("UNDO_AddTask"), false);
            CustomizeDialog.CreateNewToolContainer(itemNode, true, CustomizeIcons.TASK,
                TemplateManager.GetLocalizedString("LABEL_NewTask"), TemplateExtensionManager.MainTaskDataTree , marker);
            marker.Clear();
            // Set after the task exists so the next HandleAfterLabelEdit refreshes task tools even
            // if the user cancels the rename.
            m_newNodeAdded      = true;
        }
        //------------------------------------------------------------------------------------------------------------
        // 
        //------------------------------------------------------------------------------------------------------------
        public void RefreshTreeLabels(TreeNodeCollection nodes)
        {
            // Walks every level depth first and resets MainTask labels from their data node names;
            // other node types keep their text.
            foreach (TreeNode node in nodes) 
            {
                ToolBoxEntryNode itemNode = node as ToolBoxEntryNode;
                if (null != itemNode && ToolBoxEntryNodeType.MainTask == itemNode.NodeType)
                {
                    node.Text = itemNode.DataTreeNode.Name;
                }
                if (0 < node.GetNodeCount(false))
                    RefreshTreeLabels(node.Nodes);
            }
        }
        //------------------------------------------------------------------------------------------------------------
        // Recursively search the tree for the data node show for data changed events( from custom property grid).
        //------------------------------------------------------------------------------------------------------------
        private TreeNode FindMatchingDataNode(TreeNode node, ECXDataTreeNode dataNode)
        {
            // Depth-first, parent-before-children search that compares data nodes by reference and
            // returns the first tree node found, or null.
            ToolBoxEntryNode itemNode = node as ToolBoxEntryNode;

            if ((null != itemNode) && (itemNode.DataTreeNode == dataNode))
            {
                return node;
            }

            foreach (TreeNode itemTreeNode in node.Nodes)
            {
                TreeNode matchingNode = FindMatchingDataNode(itemTreeNode, dataNode);
                if (matchingNode != null)
                {
                    return matchingNode;
                }
            }
            return null;
        }
        //------------------------------------------------------------------------------------------------------------
        internal bool SelectNodeInMultiSelectTreeView(ECXDataTreeNode dataNode)
        {
            // Returns false when the tree is empty or no tree node holds dataNode. Otherwise the
            // match is scrolled into view, the tree takes focus and the match becomes the only
            // selection.
            if (null == dataNode || 0 == GetNodeCount(false))
            {
                return false;
            }

            TreeNode selectedNode = null;

            foreach (TreeNode node in Nodes)
            {
                selectedNode = FindMatchingDataNode(node, dataNode);
                if (null != selectedNode)
                {
                    break;
                }
            }

            if (null == selectedNode)
            {
                return false;
            }

            selectedNode.EnsureVisible();
            Select();

            // if it is the SelectedNode. just unselect it and select it again to make the MS-TS-TV fire events
            if (SelectedNodes.Contains(selectedNode))
            {
                SelectNode(null, false, false);
            }
            SelectNode(selectedNode, false, false);
            return true;
        }
        #endregion

        /// <summary>
        /// Stored by Initialize and used to re-enable tools after selection and clipboard changes.
        /// </summary>
        private MainTasksToolBar m_ToolBar;
        /// <summary>
        /// Set by CreateNewTask; HandleAfterLabelEdit reads it and resets it once.
        /// </summary>
        private bool m_newNodeAdded = false;
        /// <summary>
        /// Created lazily by RefreshPropertyGridDisplay and disposed and set to null by
        /// ClearPropertyGrid.
        /// </summary>
        private TemplateDataGrid m_PropertyGrid;
        /// <summary>
        /// Built once in the constructor and added to every grid this tree creates.
        /// </summary>
        private CategoryPropertyFilter m_ToolCategoryFilter = null;
        /// <summary>
        /// Panel that hosts the property grid; it is emptied when the grid is cleared.
        /// </summary>
        private Panel m_PropertiesPanel;
        /// <summary>
        /// Undo mark shared between BeforeMultiInstanceChange and AfterMultiInstanceChange, which
        /// clears it.
        /// </summary>
        UndoMark m_marker = null;
    }
}
