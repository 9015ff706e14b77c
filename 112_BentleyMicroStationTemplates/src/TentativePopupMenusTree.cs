/*
 * Presents the design file's tentative popup menu data as an editable multi-select tree, with a
 * property grid for the data behind the selected nodes. Load walks the dgnlib lists named by two
 * configuration variables and builds one root node per displayed file, with menu containers and
 * items beneath it; item icons are resolved later, when their parent expands. Rename, create,
 * delete, move, cut, copy, paste and drag-drop all change the design file through ECXDataTreeNode
 * writes and deletes, bracketed by UndoMark objects. Clipboard and drag data travel as XML in
 * ClipBoardNodeData; toolbox data is rewritten into menu form before any paste. Sort values are
 * shifted by large offsets around the paste point, then renumbered from 1 once the imported nodes
 * are merged in.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using Bentley.Internal.MicroStation.Elements;
using Bentley.MicroStation;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.Templates.Support;

namespace Bentley.MicroStation.Templates
{
    /// <summary>
    /// TentativePopupMenus
    /// </summary>
    public class TentativePopupMenusTree : MultiSelectTreeView, IPropertyGridParent
    {
        /// <summary>
        /// Panel that hosts the property grid; the grid is added to its Controls when created and
        /// the panel's Controls are cleared when the grid is disposed.
        /// </summary>
        private Panel m_PropertiesPanel;
        /// <summary>
        /// Created lazily by RefreshPropertyGridDisplay and set back to null by ClearPropertyGrid,
        /// so every use elsewhere is guarded by a null check or follows a refresh.
        /// </summary>
        private TemplateDataGrid m_PropertyGrid;
        /// <summary>
        /// Filter handed to every property grid this tree creates; it is configured once in the
        /// constructor and reused when the grid is recreated.
        /// </summary>
        private CategoryPropertyFilter m_PropertyGridFilter;
        /// <summary>
        /// Assigned only in Initialize, so ToolBar is null until then and any visible refresh
        /// before Initialize would fail at ToolBar.EnableTools.
        /// </summary>
        private TentativePopupMenusToolBar m_ToolBar;
        /// <summary>
        /// Undo mark shared between BeforeMultiInstanceChange, which creates it, and
        /// AfterMultiInstanceChange, which clears it, so one multi-instance grid edit is undone as
        /// a single step.
        /// </summary>
        private UndoMark m_marker;

        /// <summary>
        /// TentativePopupMenusTree constructor.
        /// </summary>
        /// <param name="propertiesPanel"></param>
        public TentativePopupMenusTree(Panel propertiesPanel)
            : base()
        {
            // Setup is split: the constructor only sets display and behaviour flags and stores the
            // panel, while event wiring, the image list, the toolbar and the context menu wait for
            // Initialize.
            this.Name = "TentativePopupMenusTree";
            this.AllowMultiSelect = true;
            this.ForeColor = SystemColors.WindowText;
            this.BaseShiftModifierNode = null;
            this.ImageKey = CustomizeIcons.BLANK;
            this.SelectedImageKey = CustomizeIcons.BLANK;
            this.LabelEdit = true;
            this.SelectNodesMustHaveSameParent = true;
            this.Dock = DockStyle.Fill;
            // Drag-drop is enabled here, but the handlers that decide what may be dropped are only
            // attached in Initialize.
            this.AllowDrop = true;
            this.DropTarget = null;
            this.AutoScroll = false;

            m_PropertiesPanel = propertiesPanel;
            m_PropertyGridFilter = new CategoryPropertyFilter();
            // Properties in the AppToolReference category are shown in the grid but cannot be
            // edited through it.
            m_PropertyGridFilter.AddReadOnlyCategoryName("AppToolReference");
            }

        /// <summary>
        /// Gives the toolbar and context menu access to the toolbar set in Initialize; returns null
        /// before that call.
        /// </summary>
        internal TentativePopupMenusToolBar ToolBar
            {
            get
                {
                return m_ToolBar;
                }
            }

        /// <summary>
        /// Exposes the current grid, which is null whenever no grid has been built since the last
        /// ClearPropertyGrid.
        /// </summary>
        internal TemplateDataGrid PropertyGrid
            {
            get
                {
                return m_PropertyGrid;
                }
            }

        /// <summary>
        /// ClearPropertyGrid
        ///     [public method]
        ///
        /// </summary>
        public void ClearPropertyGrid()
            {
            // Detaches the grid's instance-change processing before disposing it, then empties the
            // host panel so the next RefreshPropertyGridDisplay starts from a fresh grid.
            if (null != m_PropertyGrid)
                {
                m_PropertyGrid.ClearECInstanceChangeProcessing();
                m_PropertyGrid.Dispose();
                m_PropertyGrid = null;
                m_PropertiesPanel.Controls.Clear();
                }
            }

        /// <summary>
        /// Empties the instance lists of the writable data nodes now being edited, then refreshes
        /// so the grid is given the selection's data nodes again; read-only nodes keep their lists.
        /// </summary>
        public void SyncyPropertyGridData()
            {
            // With no grid or an empty grid selection nothing is cleared, but the refresh below
            // still runs.
            if (null != m_PropertyGrid && m_PropertyGrid.SelectedDataTreeNodes.Count > 0)
                {
                foreach (ECXDataTreeNode node in m_PropertyGrid.SelectedDataTreeNodes)
                    {
                    if (!node.IsReadOnly)
                        {
                        node.ECInstanceList.Clear();
                        }
                    }
                }
            RefreshPropertyGridDisplay();
            }

        /// <summary>
        /// Rebuilds the 16 by 16 image list from MenuEntryNode, discarding any earlier one; Load
        /// calls this again after Empty when reloading from scratch.
        /// </summary>
        internal void CreateAndInitializeImageList()
            {
            Size iconSize = new Size (16, 16);
            this.ImageList = MenuEntryNode.CreateAndInitializeImageList(iconSize);
            }

        /// <summary>
        /// Initialize
        ///     Called once only when the Tentative Popup Menus dialog is created
        /// </summary>
        internal void Initialize (TentativePopupMenusToolBar toolbar)
            {
            // Each call to Initialize attaches another full set of event handlers, so it must run
            // only once per tree or every event would be handled twice.
            CreateAndInitializeImageList();

            this.SelectNodesMustHaveSameParent = true;

            //  Register for events
            this.BeforeLabelEdit += new NodeLabelEditEventHandler (HandleBeforeLabelEdit);
            // Rename is policed twice: BeforeLabelEdit stops edits on the wrong node types, and
            // AfterLabelEdit validates the typed text and writes it to the design file.
            this.AfterLabelEdit += new NodeLabelEditEventHandler (HandleAfterLabelEdit);
            this.BeforeExpand += new TreeViewCancelEventHandler (HandleBeforeExpand);
            this.MultiSelectChanged += new MultiSelectTreeViewEventHandler (HandleTreeNodeSelection);
            this.KeyDown += new KeyEventHandler (HandleKeyDown);
            this.DragOver += new DragEventHandler (HandleDragOver);
            this.ItemDrag += new ItemDragEventHandler (HandleItemDrag);
            this.DragDrop += new DragEventHandler (HandleDragDrop);
            this.DragLeave += new EventHandler (HandleDragLeave);

            // The toolbar is stored before its own Initialize runs, and RefreshPropertyGridDisplay
            // relies on it being set from here on.
            m_ToolBar = toolbar;
            m_ToolBar.Initialize();

            //  Create the context menu for the files tree view and set it up to use the selected node
            TentativePopupMenusContextMenu contextMenusContextMenu = new TentativePopupMenusContextMenu(this);
            // The context menu is handed this tree so its commands can act on the current
            // selection.
            this.ContextMenuStrip = contextMenusContextMenu;
            contextMenusContextMenu.Initialize();
            }

        /// <summary>
        /// Resolves icons only for direct children of the given node whose image key is still
        /// CustomizeIcons.UNKNOWN, the key LoadMenuEntryNodeFromDataTree gives every leaf item, so
        /// icon lookup happens on expansion rather than during Load.
        /// </summary>
        internal static void LoadDataForChildMenuTools (MultiSelectTreeView treeView, MenuEntryNode menuNode)
            {
            // A null node or a node without children needs no work; BeginUpdate is not reached, so
            // no EndUpdate is owed.
            if (null == menuNode || menuNode.GetNodeCount (false) <= 0)
                {
                return;
                }

            treeView.BeginUpdate();
            foreach (MenuEntryNode childNode in menuNode.Nodes)
                {
                // Containers already carry a real key from load time, so only leaf items still
                // marked UNKNOWN are resolved, and each is resolved once because SetImageKey
                // replaces the UNKNOWN key.
                if (string.Equals (childNode.ImageKey, CustomizeIcons.UNKNOWN))
                    {
                    childNode.SetImageKey (treeView.ImageList);
                    }
                }
            treeView.EndUpdate();
            }

        /// <summary>
        /// HandleBeforeExpand
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleBeforeExpand (object sender, TreeViewCancelEventArgs e)
            {
            // Expanding a node triggers icon resolution for its direct children only; deeper
            // levels are resolved when they expand in turn.
            MenuEntryNode menuNode = (MenuEntryNode)e.Node;

            if (null == menuNode || menuNode.GetNodeCount (false) == 0)
                {
                return;
                }

            LoadDataForChildMenuTools (this, menuNode);
            }

        /// <summary>
        /// HandleBeforeLabelEdit
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleBeforeLabelEdit (object sender, NodeLabelEditEventArgs e)
            {
            // Label editing is cancelled for a missing node, a non-menu node, a read-only node, or
            // any type other than ContextContainer, ContextMenu, ContextMenuItem, CmdMenuItem and
            // ToolMenuItem.
            if (null == e.Node)
                {
                e.CancelEdit = true;
                return;
                }

            MenuEntryNode node = e.Node as MenuEntryNode;

            if (null == node || node.IsReadOnly)
                {
                e.CancelEdit = true;
                }
            else if ((MenuEntryNodeType.ContextContainer != node.NodeType) &&
                     (MenuEntryNodeType.ContextMenu != node.NodeType) &&
                     (MenuEntryNodeType.ContextMenuItem != node.NodeType) &&
                     (MenuEntryNodeType.CmdMenuItem != node.NodeType) &&
                     (MenuEntryNodeType.ToolMenuItem != node.NodeType))
                {
                e.CancelEdit = true;
                }
            }

        /// <summary>
        /// HandleAfterLabelEdit
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleAfterLabelEdit (object sender, NodeLabelEditEventArgs e)
            {
            //  Ignore if edit cancelled or no change made

            MenuEntryNode menuEntryNode = null;

            // A null label is what the tree reports when the user makes no change, and an empty
            // label is rejected too, so both cancel without touching the data.
            if ((null == e.Node) || (null == e.Label) || (1 > e.Label.Length))
                {
                e.CancelEdit = true;
                }
            else
                {
                menuEntryNode = e.Node as MenuEntryNode;
                if (null == menuEntryNode || menuEntryNode.IsReadOnly)
                    {
                    e.CancelEdit = true;
                    }
                else if ((MenuEntryNodeType.ContextMenu != menuEntryNode.NodeType) &&
                         (MenuEntryNodeType.ContextMenuItem != menuEntryNode.NodeType) &&
                         (MenuEntryNodeType.ContextContainer != menuEntryNode.NodeType) &&
                         (MenuEntryNodeType.CmdMenuItem != menuEntryNode.NodeType) &&
                         (MenuEntryNodeType.ToolMenuItem != menuEntryNode.NodeType))
                    {
                    e.CancelEdit = true;
                    }
                }

            if (e.CancelEdit)
                {
                return;
                }

            // Only siblings of type AppMenuItem or AppMenu are compared, case-insensitively, so
            // renaming to "tools" next to an AppMenu named "Tools" shows the localized duplicate
            // warning and cancels.
            if (menuEntryNode.Parent.GetNodeCount (false) > 0)
                {
                foreach (MenuEntryNode childNode in menuEntryNode.Parent.Nodes)
                    {
                    if ((childNode != menuEntryNode) &&
                        ((MenuEntryNodeType.AppMenuItem == childNode.NodeType) || (MenuEntryNodeType.AppMenu == childNode.NodeType)))
                        {
                        if (String.Compare (childNode.Text, e.Label, true) == 0)
                            {
                            string msg = string.Format (TemplateManager.GetLocalizedString("RenameWarning_DuplicateName"), e.Label);
                            Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage (msg, msg, false);
                            e.CancelEdit = true;
                            return;
                            }
                        }
                    }
                }

            //  We are ok here - so lets update the data
            ECXDataTreeNode ecxDataTreeNode = menuEntryNode.DataTreeNode;

            //  First make sure it was not a file entry node that was edited
            if (null != ecxDataTreeNode)
                {
                //  for now, we do not allow creation of invalid instance names...
                if (!CustomizeDialog.ValidateName (e.Label))
                    {
                    e.CancelEdit = true;

                    return;
                    }

                // Setting Name and writing it inside one undo mark makes the rename a single
                // undoable step; the mark is cleared once the write completes.
                UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_RenameItem"));
                if (null != undoMarker)
                    {
                    //  Set the new name
                    string oldName = ecxDataTreeNode.FullPath;
                    ecxDataTreeNode.Name = e.Label;
                    ecxDataTreeNode.WriteToDesignFile();
                    string newName = ecxDataTreeNode.FullPath;

                    undoMarker.Clear();
                    }
                }
            }

        /// <summary>
        /// HandleTreeNodeSelection.  Called when node selection change has completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgsIn"></param>
        private void HandleTreeNodeSelection (object sender, MultiSelectTreeViewEventArgs eventArgsIn)
            {
            RefreshPropertyGridDisplay();
            }
        /// <summary>
        /// HandleKeyDown
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Every shortcut below marks the key handled and suppresses the key press, and beeps
            // instead of acting when GetEnableValue rejects the current selection.
            MultiSelectTreeView menusView = sender as MultiSelectTreeView;
            if (null == menusView)
            {
                return;
            }

            // Delete acts on the whole selection, which DeleteMenuTreeNodes takes when given null,
            // and File or read-only nodes in it are skipped there.
            if (e.KeyCode == Keys.Delete)
            {
                // Process Delete key.
                e.Handled = true;
                e.SuppressKeyPress = true;
                if ((0 != menusView.SelectedNodes.Count) && GetEnableValue(SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Delete"))
                {
                    DeleteMenuTreeNodes(null);
                }
                else
                {
                    Console.Beep();
                }

                return;
            }

            if (e.KeyCode == Keys.X && e.Control)
            {
                // Process Ctrl-X key.
                e.Handled = true;
                e.SuppressKeyPress = true;
                if ((0 != menusView.SelectedNodes.Count) && GetEnableValue(SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Cut"))
                {
                    // Cut copies the selection to the clipboard, then deletes it from the tree and
                    // design file; LoadSelectedIntoClipboard sets Modified on this mark for each
                    // node it deletes.
                    UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_CutMenu"), false);
                    LoadSelectedIntoClipboard (true, undoMarker);
                    undoMarker.Clear();
                }
                else
                {
                    Console.Beep();
                }

                return;
            }

            if (e.KeyCode == Keys.C && e.Control)
            {
                // Process Ctrl-C key.
                e.Handled = true;
                e.SuppressKeyPress = true;
                if ((0 != menusView.SelectedNodes.Count) && GetEnableValue(SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Copy"))
                {
                    // Copy only fills the clipboard, so it needs no undo mark and passes null.
                    LoadSelectedIntoClipboard (false, null);
                }
                else
                {
                    Console.Beep();
                }
            return;
            }

            if (e.KeyCode == Keys.V && e.Control)
                {
                // Process Ctrl-V key.
                e.Handled = true;
                e.SuppressKeyPress = true;
                // Paste needs exactly one selected node and always pastes into it with
                // DropHints.In; the final true makes toolbox application tool references become
                // command items during conversion.
                if ((1 == menusView.SelectedNodes.Count) && GetEnableValue(SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Paste"))
                    {
                    UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteMenu"), false);
                    PasteFromClipboard (SelectedNodes[0], undoMarker, DropHints.In, true);
                    undoMarker.Clear();
                    }
                else
                    {
                    Console.Beep();
                    }

                return;
                }
            }

        /// <summary>
        /// HandleDragOver
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleDragOver (object sender, DragEventArgs e)
            {
            // The effect starts at None and each early exit also clears DropTarget, so a rejected
            // position never keeps the drop indicator of a previous position.
            e.Effect = DragDropEffects.None;

            // Determine whether the clipboard holds data.
            // If not, don't allow drop.
            IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == iData)
                {
                DropTarget = null;
                return;
                }

            //  Only support drag-drop of data we placed into the clipboard...
            ClipBoardNodeData cbData = (ClipBoardNodeData)iData.GetData (typeof (ClipBoardNodeData));
            // Drag data is read from the clipboard, not from e.Data; HandleItemDrag puts the
            // selection there before DoDragDrop, so only menu-tree or toolbox data placed on the
            // clipboard is accepted.
            if (null == cbData || ((false == cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes")) && (false == cbData.DataDescription.Equals ("ToolBoxTreeNodes"))))
                {
                DropTarget = null;
                return;
                }

            // The drag position comes in screen coordinates and must be made client-relative
            // before hit testing and before measuring the position inside the node.
            Point pointInClientCoords = PointToClient (new Point(e.X,e.Y));
            bool dataContainsLeafNodes = false;

            TreeNode targetTreeNode = GetNodeAt (pointInClientCoords);
            if (null == targetTreeNode)
                {
                DropTarget = null;
                return;
                }

            //  Make sure that the target is a valid drop target.
            MenuEntryNode menuNode = targetTreeNode as MenuEntryNode;
            if (null == menuNode)
                {
                DropTarget = null;
                return;
                }

            //  Item and resource type targets cannot be dropped on
            if (MenuEntryNodeType.AppMenuItem == menuNode.NodeType ||
                MenuEntryNodeType.RscMenuItem == menuNode.NodeType ||
                MenuEntryNodeType.RscType == menuNode.NodeType)
                {
                DropTarget = null;
                return;
                }

            // Context containers, menus and items accept drops only when their data node exists
            // and belongs to the active file.
            if ((menuNode.NodeType == MenuEntryNodeType.ContextContainer) || (menuNode.NodeType == MenuEntryNodeType.ContextMenu) || (menuNode.NodeType == MenuEntryNodeType.ContextMenuItem))
                {
                if ((null == menuNode.DataTreeNode) || ((false == menuNode.DataTreeNode.IsInActiveFile)))
                    {
                    DropTarget = null;
                    return;
                    }
                }

            // For menu-tree data, the target may not be one of the dragged nodes, and data made
            // only of leaf items may not be dropped on a Root node.
            if (cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes"))
                {
                //  A menu tree node cannot be dragged into itself...
                if ((false == CustomizeDialog.TargetNodeIsInDragCollection (SelectedNodes, menuNode)) && null != cbData && cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes"))
                    {
                    //  We want to make sure that leaf nodes are not dropped at the root level - they must be in a menu container...
                    if (!ClipboardContainsMenuItems (cbData) || (menuNode.NodeType != MenuEntryNodeType.Root))
                        {
                        // Remembered so DetermineDropHints can keep leaf items from landing beside
                        // top-level containers.
                        dataContainsLeafNodes = ClipboardContainsMenuItems (cbData);

                        // Bit 8 of KeyState is the Ctrl key; with Ctrl held and Copy allowed the
                        // drop copies, otherwise it moves when Move is allowed.
                        if (0 != (e.KeyState & (4 + 4)) && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                            {
                            // KeyState 8 = CTL pressed
                            // Copy drag/drop
                            e.Effect = DragDropEffects.Copy;
                            }
                        else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                            {
                            // Move drag/drop
                            //  Make sure that drag data contains nothing from the Application level
                            if (AnyMenuDragNodeNotInActiveFile (SelectedNodes))
                                {
                                // A move deletes the dragged nodes, so it is refused when any
                                // dragged node or any descendant is read-only.
                                e.Effect = DragDropEffects.None;
                                }
                            else
                                {
                                e.Effect = DragDropEffects.Move;
                                }
                            }
                        }
                    }
                }
            else
                {
                // Toolbox data is accepted only when the source allows Copy; within that, Ctrl
                // picks Copy, otherwise Move is used when allowed, and leaf content comes from the
                // ContainsLeafNodes flag rather than by parsing XML.
                if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                    dataContainsLeafNodes = cbData.ContainsLeafNodes;

                    if ((0 != (e.KeyState & (4 + 4))) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                        {
                        // CTL pressed
                        // Copy drag/drop
                        e.Effect = DragDropEffects.Copy;
                        }
                    else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                        {
                        // Move drag/drop
                        e.Effect = DragDropEffects.Move;
                        }
                    }
                }

            // An accepted drag records the target node and where to drop (above, below or in) in
            // DropTarget, which HandleDragDrop reads back when the drop happens.
            if (e.Effect != DragDropEffects.None)
                {
                //  determine the drop hints
                double posRelativeToNodeHeight = GetPositionRelativeToNodeHeight (pointInClientCoords, targetTreeNode);
                // The position is passed as a fraction of the node's height; DetermineDropHints
                // compares it against 0.25, 0.5 and 0.75.
                DropHints dropType = DetermineDropHints (targetTreeNode, menuNode.DataTreeNode, posRelativeToNodeHeight, dataContainsLeafNodes);
                DropNodeData node = new DropNodeData (targetTreeNode, dropType);
                DropTarget = node;
                }
            else
                {
                DropTarget = null;
                }
            }

        /// <summary>
        /// HandleItemDrag
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleItemDrag(object sender, ItemDragEventArgs e)
            {
            // Dragging starts only when UI customizations are loaded from the active file;
            // otherwise the tree cannot be a drag source.
            if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
                {
                return;
                }

            TreeNode treeNode = e.Item as TreeNode;
            if (null == treeNode)
                {
                return;
                }

            //  Do not allow drag of RscType nodes
            foreach (MenuEntryNode menuEntryNode in SelectedNodes)
                {
                // One RscType node in the selection cancels the whole drag.
                if (MenuEntryNodeType.RscType == menuEntryNode.NodeType)
                    {
                    return;
                    }
                }

            // Load the selection into the clipboard
            LoadSelectedIntoClipboard (false, null);
            // The selection is copied to the clipboard first because HandleDragOver and
            // HandleDragDrop read the clipboard, and the same object is then passed to DoDragDrop.
            DropTarget = null;

            // Prepare DragDrop for start.
            IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == iData)
                {
                return;
                }

            // Read back from the clipboard so the object being dragged is the one that was just
            // stored there.
            ClipBoardNodeData cbData = (ClipBoardNodeData)iData.GetData(typeof(ClipBoardNodeData));
            if (null == cbData)
                {
                return;
                }

            // Set mode to scrolling mode
            AutoScroll = true;

            // Start DragDrop.
            DoDragDrop(cbData, DragDropEffects.Copy | DragDropEffects.Move);

            // End DragDrop.
            DropTarget = null;

            // Set mode to non-scrolling mode
            AutoScroll = false;
            }

        /// <summary>
        /// HandleDragDrop
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleDragDrop (object sender, DragEventArgs e)
            {
            // Without a DropTarget from the last DragOver the position was rejected, so the drop
            // does nothing.
            if (null == DropTarget)
                {
                return;
                }

            //  We must save these before clearing the Drop target node.
            DropHints dropHints = this.DropTarget.Hints;
            TreeNode  dropNode  = this.DropTarget.DropNode;

            // Hints and node were copied above because clearing DropTarget here discards them.
            DropTarget = null;

            if (!e.Data.GetDataPresent(typeof(ClipBoardNodeData)))
                {
                return;
                }

            ClipBoardNodeData cbData = (ClipBoardNodeData)e.Data.GetData(typeof(ClipBoardNodeData));
            if (null == cbData || ((false == cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes")) &&
                                   (false == cbData.DataDescription.Equals ("ToolBoxTreeNodes"))))
                {
                return;
                }

            MenuEntryNode dropMenuNode = dropNode as MenuEntryNode;
            if (null == dropMenuNode)
                {
                return;
                }

            // Menu-tree data is moved or copied within the tree; toolbox data is only converted
            // and pasted.
            if (cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes"))
                {
                //  Short-circuit if user is trying to drag one or more nodes below themselves.
                if (CustomizeDialog.TargetNodeIsInDragCollection (SelectedNodes, dropMenuNode))
                    {
                    return;
                    }

                BeginUpdate();

                // One undo mark covers both deleting the moved nodes and pasting them, so undo
                // reverts the move as a whole.
                UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MenuDragDrop"), true);

                int index;
                //  When moving, the dragged nodes are removed before the paste.
                if (DragDropEffects.Move == e.Effect)
                    {
                    //  Walk backwards in the collection since we want to maintain relative position
                    for (index = SelectedNodes.Count - 1; index >= 0; index--)
                        {
                        // Walking backwards keeps the lower indices valid while nodes are removed;
                        // read-only nodes are left in place.
                        MenuEntryNode dragNode = SelectedNodes[index] as MenuEntryNode;
                        if (null != dragNode && !dragNode.IsReadOnly)
                            {
                            dragNode.DataTreeNode.DeleteFromDesignFile (true);
                            DeleteNode (dragNode);
                            }
                        }
                    }

                EndUpdate();

                // The last argument only affects toolbox data, because
                // ConvertClipboardDataFromToolsToMenus returns at once for menu-tree data; the
                // pasted content is the clipboard XML captured before the deletions.
                PasteFromClipboard (dropNode, undoMarker, dropHints, !(DragDropEffects.Move == e.Effect));

                undoMarker.Clear();
                }
            else
                {
                // For toolbox data a Move drop passes false, so application tool references become
                // references, and a Copy drop passes true, so they become command items.
                UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MenuDragDrop"), false);
                if (DragDropEffects.Move == e.Effect)
                    {
                    PasteFromClipboard (dropMenuNode, undoMarker, dropHints, false);
                    }
                else
                    {
                    PasteFromClipboard (dropMenuNode, undoMarker, dropHints, true);
                    }

                undoMarker.Clear();
                }
            }

        /// <summary>
        /// HandleDragLeave
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleDragLeave (object sender, EventArgs e)
            {
            DropTarget = null;
            }

        /// <summary>
        /// CollectDataFromSelectedTreeNodes.
        /// </summary>
        /// <returns></returns>
        private ArrayList CollectDataFromSelectedTreeNodes()
            {
            // Gathers the data nodes the property grid will edit, one per selected node that has a
            // data tree node; nodes without one add nothing.
            ArrayList dataList = new ArrayList();

            foreach (MenuEntryNode node in SelectedNodes)
                {
                //  Because root nodes and file nodes are single-instance ECClasses, setting their ECInstanceList
                // to the collection used in the PropertyGrid has the effect of setting ECXDataTreeNode.Tag to
                // the ECXDataTreeNode - this is bad, so we protect against it here...
                ECXDataTreeNode dataNode = node.DataTreeNode;
                if (null != dataNode)
                    {
                    ECXDataTreeNode menuDataNode = GetMenuDataNode (node.DataTreeNode);

                    // Instances are set read-only when customizations are not loaded from the
                    // active file, when the node is an AppMenu or RscMenu, or when its data node
                    // has ElementID 0; the flag is set on the instances themselves and stays after
                    // the selection changes.
                    if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile ||
                        (MenuEntryNodeType.AppMenu == node.NodeType) || (MenuEntryNodeType.RscMenu == node.NodeType) ||
                        (0 == node.DataTreeNode.ElementID))
                        {
                        foreach (IECInstance ecInstance in menuDataNode.ECInstanceList)
                            {
                            ECInstance inst = (ECInstance)ecInstance;
                            if (null != inst)
                                {
                                inst.IsReadOnly = true;
                                }
                            }
                        }

                    // The resolved menu data node is added rather than the node's own data tree
                    // node, so the grid edits whatever GetMenuDataNode picked.
                    dataList.Add (menuDataNode);
                    }
                }

            return dataList;
            }

        /// <summary>
        /// RefreshPropertyGridDisplay.
        ///
        /// </summary>
        private void RefreshPropertyGridDisplay()
            {
            // A hidden tree skips the refresh entirely, including the toolbar update, and the next
            // selection change after it is shown brings both up to date.
            if (!Visible)
                {
                return;
                }

            // Enable / Disable ToolBar buttions according to the selected element types
            ToolBar.EnableTools();

            // Before the first grid is created, the shared tools-tab grid is cleared out of the
            // panel so the two never show at once.
            if (null == m_PropertyGrid)
                {
                EditToolsControl.ClearToolsTabPropertyGrid (m_PropertiesPanel);
                }

            ArrayList menuDataNodes = CollectDataFromSelectedTreeNodes();

            // If the grid isn't allocated, allocate it and populate it, otherwise...
            // Clear the current data and put in the new data, and ECClass if necessary
            if (null == m_PropertyGrid)
                {
                ECFilterList filters = null;
                filters = new ECFilterList();
                filters.Add (m_PropertyGridFilter);

                // The grid is created once and reused: it gets the category filter, the menu
                // providers, two name strings and this tree as its parent, and its change events
                // feed the writes and undo marks below.
                m_PropertyGrid = new TemplateDataGrid (filters, TemplateExtensionManager.MenuProviders, "ToolBox_Editor", "menuPropertyGridState", this);
                m_PropertyGrid.DataGridDataChanged += new TemplateDataGridDataChangedEventHandler (HandlePropertyGridValueChanged);
                m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler (BeforeMultiInstanceChange);
                m_PropertyGrid.AfterMultiInstanceChange += new AfterMultiInstanceChangeEventHandler (AfterMultiInstanceChange);
                m_PropertyGrid.Dock = DockStyle.Fill;

                m_PropertiesPanel.Controls.Add (m_PropertyGrid);
                }

            // Called on every refresh, whether the grid was just built or reused, so the grid
            // always shows the current selection.
            m_PropertyGrid.SetDataToEdit (menuDataNodes);
            }
        /// <summary>
        /// Opens an undo mark before a change that spans several instances;
        /// AfterMultiInstanceChange clears it.
        /// </summary>
        void BeforeMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
            {
            m_marker = new UndoMark(TemplateManager.GetLocalizedString ("UNDO_ToolUpdate"));
            }

        /// <summary>
        /// Clears the open mark, then refreshes the icons of all selected nodes, since the edited
        /// properties may change which image applies.
        /// </summary>
        void AfterMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
            {
            if (null != m_marker)
                {
                m_marker.Clear();
                }

            if (null != ImageList)
                {
                foreach (MenuEntryNode rootNode in SelectedNodes)
                    {
                    rootNode.SetImageKey (ImageList);
                    }
                }
            }

        /// <summary>
        /// HandlePropertyGridValueChanged
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void HandlePropertyGridValueChanged(object sender, ECPropertyValueChangedEventArgs args)
            {
            //  Silently ignore if the customize dialog is not available
            if (null == TemplateManager.CustomizeDialog)
                {
                return;
                }

            if ((null == args) || (null == args.PropertyValue) || (null == args.PropertyValue.Instance))
                {
                return;
                }

            ECXDataTreeNode treeNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            if (null == treeNode)
                {
                return;
                }

            // Refreshes are suspended while the value is written and then set back to their
            // earlier state, not forced on, so nested suspensions stay intact.
            bool allowRefreshes = m_PropertyGrid.AllowRefreshes;
            m_PropertyGrid.AllowRefreshes = false;

            //  Write out the changed value
            treeNode.WriteToDesignFile();

            m_PropertyGrid.AllowRefreshes = allowRefreshes;
            }

        /// <summary>
        /// GetEnableValue.  Used to determine whether or not this tool type can be enabled based on whether a valid node is selected in the tree.
        /// </summary>
        /// <returns></returns>
        internal bool GetEnableValue (IList nodesToProcess, string clipBoardDataDescription, string toolTypeName)
            {
            //  We will use both the node types and the number of nodes selected to determine the state of the NewGroup button.
            if (toolTypeName.Equals ("NewGroup"))
                {
                // NewGroup and NewItem need exactly one selected node whose runtime type is
                // exactly MenuEntryNode, not a subclass, and which is writable.
                if (nodesToProcess.Count == 1 && (nodesToProcess[0].GetType() == typeof (MenuEntryNode)))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (!selectedTreeNode.IsReadOnly)
                        return true;
                    }

                return false;
                }

            if (toolTypeName.Equals ("NewItem"))
                {
                if (nodesToProcess.Count == 1 && (nodesToProcess[0].GetType() == typeof (MenuEntryNode)))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (!selectedTreeNode.IsReadOnly)
                        return true;
                    }

                return false;
                }

            // Any Root or File node disables Cut, Delete and Copy together and stops the scan; a
            // read-only node disables only Cut and Delete, so read-only items can still be copied.
            if (toolTypeName.Equals ("Cut") || toolTypeName.Equals ("Delete") || toolTypeName.Equals ("Copy"))
                {
                // Enable Cut and Delete buttons only when no selected node is a root or file node
                // and those nodes aren't read only.
                if (nodesToProcess.Count > 0)
                    {
                    bool enableDelete = true;
                    bool enableCut = true;
                    bool enableCopy = true;
                    foreach (MenuEntryNode node in nodesToProcess)
                        {
                        // With an empty list this block is skipped and the method reaches the
                        // final return false.
                        if ((node.NodeType == MenuEntryNodeType.Root) || (MenuEntryNodeType.File == node.NodeType))
                            {
                            // All items must be of the correct class.
                            enableCut = false;
                            enableDelete = false;
                            enableCopy = false;
                            break;
                            }
                        else if (node.IsReadOnly)
                            {
                            // All items must be writeable.
                            enableCut = false;
                            enableDelete = false;
                            }
                        }

                    if (toolTypeName.Equals ("Cut"))
                        {
                        return enableCut;
                        }
                    else if (toolTypeName.Equals ("Copy"))
                        {
                        return enableCopy;
                        }
                    else if (toolTypeName.Equals ("Delete"))
                        {
                        return enableDelete;
                        }
                    }
                }

            // Enable Paste button only when a single writeable node is selected
            // and the clipboard data contains menu or toolbox data.
            if (toolTypeName.Equals ("Paste"))
                {
                // Paste needs one writable MenuEntryNode; a clipboard data object without
                // ClipBoardNodeData, or with data of another description, disables it.
                if (nodesToProcess.Count == 1 && (nodesToProcess[0].GetType() == typeof(MenuEntryNode)))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (selectedTreeNode.IsReadOnly)
                        {
                        return false;
                        }

                    IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
                    if (null != iData)
                        {
                        ClipBoardNodeData cbData = (ClipBoardNodeData)iData.GetData(typeof(ClipBoardNodeData));
                        if ((null == cbData) || (!cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes") &&
                                                 !cbData.DataDescription.Equals ("ToolBoxTreeNodes")))
                            {
                            return false;
                            }
                        }

                    return true;
                    }
                }

            // Enable PasteRef button only when a single writeable node is selected and
            // the clipboard data contains tool reference data.
            if (toolTypeName.Equals ("PasteRef"))
                {
                // PasteRef uses the same single-writable-node rule, then asks CustomizeDialog
                // whether the clipboard holds application tool references.
                if (nodesToProcess.Count == 1 && (nodesToProcess[0].GetType() == typeof(MenuEntryNode)))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (selectedTreeNode.IsReadOnly)
                        {
                        return false;
                        }

                    return CustomizeDialog.ClipboardDataContainsAppToolRefs();
                    }
                }

            // Enable Rename only when a single writeable node is selected.
            if (toolTypeName.Equals ("Rename"))
                {
                if (nodesToProcess.Count == 1 && (nodesToProcess[0].GetType() == typeof(MenuEntryNode)))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (!selectedTreeNode.IsReadOnly)
                        {
                        return true;
                        }

                    return false;
                    }
                }

            //  We will use both the node types and the number of nodes selected to determine the state of the Tools buttons.
            if (toolTypeName.Equals ("Move"))
                {
                // Move is allowed for one writable node that is neither Root nor File;
                // MoveMenuNode rejects the same two types.
                if (nodesToProcess.Count == 1 && (nodesToProcess[0].GetType() == typeof(MenuEntryNode)))
                    {
                    MenuEntryNode selectedTreeNode = nodesToProcess[0] as MenuEntryNode;
                    if (selectedTreeNode.IsReadOnly)
                        {
                        return false;
                        }

                    if ((selectedTreeNode.NodeType != MenuEntryNodeType.Root) && (selectedTreeNode.NodeType != MenuEntryNodeType.File))
                        {
                        return true;
                        }
                    }
                }

            // Every tool name not handled above, and every handled case that fails its tests, ends
            // here as disabled.
            return false;
            }

        //  Returns the ECXDataTreeNode associated with the provided menu node.  If there is
        // an associated menu data node, we return that, otherwise we just return the pay-load.
        internal ECXDataTreeNode GetMenuDataNode (ECXDataTreeNode inputDataNode)
            {
            if (null == inputDataNode)
                {
                return null;
                }

            // The Tag is used only when its runtime type is exactly ECXDataTreeNode, so a Tag of
            // any other type, or a subclass, leaves the input node as the result.
            ECXDataTreeNode menuDataNode = ((null != inputDataNode.Tag) && (inputDataNode.Tag.GetType() == typeof (ECXDataTreeNode)))
                                            ? (ECXDataTreeNode)inputDataNode.Tag : inputDataNode;

            return menuDataNode;
            }

        /// <summary>
        /// Builds MenuEntryNodes for the data nodes in the same order, recursing into containers;
        /// containers get their image key now, and leaves get CustomizeIcons.UNKNOWN for
        /// LoadDataForChildMenuTools to resolve when their parent expands.
        /// </summary>
        private void LoadMenuEntryNodeFromDataTree(TreeNodeCollection treeNodes, ECXDataTreeNodeCollection dataNodes)
            {
            if (dataNodes.Count < 1)
                {
                return;
                }

            foreach (ECXDataTreeNode treeNode in dataNodes)
                {
                MenuEntryNode newNode = null;

                // Whether a node can have children decides both its icon and whether its data
                // children are loaded under it; a leaf's data children are never shown.
                if (treeNode.AllowChildren)
                    {
                    string nodeImageKey = MenuEntryNode.GetMenuContainerImageKey (treeNode, ImageList);
                    newNode = new MenuEntryNode(treeNode, nodeImageKey, nodeImageKey);
                    treeNodes.Add(newNode);
                    if (treeNode.GetNodeCount (false) > 0)
                        {
                        LoadMenuEntryNodeFromDataTree (newNode.Nodes, treeNode.Nodes);
                        }
                    }
                else
                    {
                    newNode = new MenuEntryNode(treeNode, CustomizeIcons.UNKNOWN, CustomizeIcons.UNKNOWN);
                    treeNodes.Add(newNode);
                    }
                }
            }

        /// <summary>
        /// Disposing the grid before clearing the nodes keeps it from holding data nodes that are
        /// no longer in the tree.
        /// </summary>
        public void Empty()
            {
            ClearPropertyGrid();
            ClearNodes();
            }

        /// <summary>
        /// Rebuilds the tree from TentativePopupMenuDataTree inside one BeginUpdate and EndUpdate
        /// pair; with clearFirst false the new file nodes are added after any existing ones.
        /// </summary>
        public void Load(bool clearFirst)
            {
            BeginUpdate();

            ECXDataTree dataTree = TemplateExtensionManager.TentativePopupMenuDataTree;

            if (clearFirst)
                {
                Empty();
                CreateAndInitializeImageList();
                }

            //  For each dgnLibName, we want path to .dgnLib file
            FileNameList dgnLibNameList = new FileNameList();
            // Names from the user list come first and the system list is appended, so the file
            // nodes appear in that order.
            dgnLibNameList.LoadUsingCfgVariable (dataTree.DgnlibListVar, false);

            dgnLibNameList.LoadUsingCfgVariable (dataTree.SystemDgnlibListVar, false);

            foreach (FileName dgnLibName in dgnLibNameList)
                {
                // Names with no entry in the data tree's file list, and entries not marked for
                // display in the customize dialog, are skipped.
                DgnFileEntry fileEntry = dataTree.FileList.GetEntryByName (dgnLibName.StoredName);
                if (null != fileEntry)
                    {
                    if (fileEntry.DisplayInCustomizeDialog)
                        {
                        // Read-only files get the reference icon and writable ones the design-file
                        // icon.
                        string fileIconName = fileEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;

                        MenuEntryNode dgnMenuEntryNode = new MenuEntryNode(fileEntry, fileIconName, fileIconName);

                        if (fileEntry.GetNodeCount (false) > 0)
                            {
                            LoadMenuEntryNodeFromDataTree (dgnMenuEntryNode.Nodes, fileEntry.Nodes);
                            }

                        this.Nodes.Add (dgnMenuEntryNode);
                        }
                    }
                }

            EndUpdate();
            }

        /// <summary>
        /// Gives a new context container its single default instance of the base UI class, with
        /// UIType ContextContainer and an empty ShowHideCriteria.
        /// </summary>
        private void CreateDefaultMenuContextData (ECXDataTreeNode newMenuDataNode)
            {
            IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass = uiSchema.GetClass (BaseUIExtender.BaseClassName);
            IECInstance newECInstance = userInterfaceClass.CreateInstance();

            // UIType decides which class-specific properties apply, which is why it is set before
            // the ContextContainer property.
            newECInstance["UIType"].StringValue = "ContextContainer";
            newECInstance["ContextContainer.ShowHideCriteria"].StringValue = string.Empty;

            // Add the newly created ECInstance to the newly created data tree node...
            newMenuDataNode.ECInstanceList.Add (newECInstance);
            }

        /// <summary>
        /// Gives a new menu its default instance with UIType ContextMenu and Priority 700.
        /// </summary>
        private void CreateDefaultMenuData (ECXDataTreeNode newMenuDataNode)
            {
            IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass = uiSchema.GetClass (BaseUIExtender.BaseClassName);
            IECInstance newECInstance = userInterfaceClass.CreateInstance();

            // Tell the instance to be part of the ContextMenu class...
            newECInstance["UIType"].StringValue = "ContextMenu";
            newECInstance["ContextMenu.Priority"].IntValue = 700;

            // Add the newly created ECInstance to the newly created data tree node...
            newMenuDataNode.ECInstanceList.Add (newECInstance);
            }

        /// <summary>
        /// Gives a new menu item its default instance with UIType ContextMenuItem, Priority 700 and
        /// Type 3.
        /// </summary>
        private void CreateDefaultMenuItemData (ECXDataTreeNode newMenuDataNode)
            {
            IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass = uiSchema.GetClass (BaseUIExtender.BaseClassName);
            IECInstance newECInstance = userInterfaceClass.CreateInstance();

            newECInstance["UIType"].StringValue = "ContextMenuItem";
            newECInstance["ContextMenuItem.Priority"].IntValue = 700;
            newECInstance["ContextMenuItem.Type"].IntValue = 3;
            //  Set the CmdString to something that won't do any harm in case the tool isn't properly configured...
            newECInstance["ContextMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue = "null";

            // Add the newly created ECInstance to the newly created data tree node...
            newMenuDataNode.ECInstanceList.Add (newECInstance);
            }

        /// <summary>
        /// Starts an in-place rename unless the node is null, not a MenuEntryNode, read-only, or
        /// labelled "-".
        /// </summary>
        internal void BeginMenuNodeRename (TreeNode node)
            {
            if (null == node)
                {
                return;
                }

            MenuEntryNode menuNode = node as MenuEntryNode;
            if ((null == menuNode) || (menuNode.IsReadOnly) || (node.Text.Equals ("-")))
                {
                return;
                }

            node.BeginEdit();
            }


        /// <summary>
        /// Creates a context container under or after the selected node, writes it to the design
        /// file and starts renaming it; returns null without change for a read-only selection.
        /// </summary>
        internal MenuEntryNode CreateNewContext (MenuEntryNode selectedTreeNode, ref UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner parentCollectionOwner = null;
            MenuEntryNode insertionParent = null;
            int sortValue = -1;
            int insertIndex = 1;
            ECXDataTreeNode newMenuDataNode = null;

            // The caller's undo mark gets Modified set for every write below, so each write is
            // part of the same undo step.
            if (selectedTreeNode.IsReadOnly)
                {
                return null;
                }

            // A File node or a container receives the new node appended after its children with
            // sort value -1; a leaf receives it as its next sibling.
            if (MenuEntryNodeType.File == selectedTreeNode.NodeType)
                {
                // insert into Root
                insertionParent = selectedTreeNode;
                insertIndex = insertionParent.GetNodeCount (false);
                parentCollectionOwner = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                // insert into container
                insertionParent = selectedTreeNode;
                insertIndex = insertionParent.GetNodeCount (false);
                parentCollectionOwner = insertionParent.DataTreeNode;
                }
            else
                {
                // insert after this node
                insertionParent = selectedTreeNode.Parent as MenuEntryNode;
                // Example: the selected leaf sits at index 2 with sort value 4, so the new node
                // goes to index 3 with sort value 5 and the following siblings are renumbered 6, 7
                // and so on and written back.
                insertIndex = selectedTreeNode.Index + 1;

                // copy selected sort value
                sortValue = selectedTreeNode.DataTreeNode.SortValue + 1;
                parentCollectionOwner = selectedTreeNode.DataTreeNode.Parent;

                // move rest of nodes down
                int nextSortValue = sortValue + 1;
                // Siblings without a data tree node keep their sort values but are still stepped
                // over.
                for (int index = insertIndex; index < insertionParent.GetNodeCount (false); index++)
                    {
                    MenuEntryNode childNode = insertionParent.Nodes[index] as MenuEntryNode;
                    ECXDataTreeNode nextNode = childNode.DataTreeNode;

                    if (nextNode != null)
                        {
                        nextNode.SortValue = nextSortValue++;
                        nextNode.WriteToDesignFile();
                        marker.Modified = true;
                        }
                    }
                }
            //  Assign a name to the new node
            string menuName = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString ("LABEL_NewMenu"), parentCollectionOwner);

            // Create a new ECXDataTreeNode
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.TentativePopupMenuDataTree, menuName, parentCollectionOwner, sortValue, true);
            if (null == newMenuDataNode)
                {
                return null;
                }

            //  Create default instances for the menu node
            CreateDefaultMenuContextData (newMenuDataNode);

            string nodeImageKey = CustomizeIcons.FOLDER;

            // A fresh context container always starts with the folder icon.
            MenuEntryNode newMenuNode = new MenuEntryNode(newMenuDataNode, nodeImageKey, nodeImageKey);

            // The tree node is inserted before the data is written, so the tree already shows the
            // node when the write happens.
            insertionParent.Nodes.Insert (insertIndex, newMenuNode);

            //  Write it out and enable edit of the name.
            newMenuDataNode.WriteToDesignFile();
            marker.Modified = true;

            newMenuNode.EnsureVisible();
            // Selecting the new node alone, then opening its label editor, lets the user replace
            // the generated name at once.
            SelectNode (newMenuNode, false, false);
            //  Start name edit
            BeginMenuNodeRename (newMenuNode);

            return newMenuNode;
            }

        /// <summary>
        /// Follows the same placement, renumbering and naming steps as CreateNewContext, but gives
        /// the node ContextMenu default data and the menu icon.
        /// </summary>
        internal MenuEntryNode CreateNewMenu (MenuEntryNode selectedTreeNode, ref UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner parentCollectionOwner = null;
            MenuEntryNode insertionParent = null;
            int sortValue = -1;
            int insertIndex = 1;
            ECXDataTreeNode newMenuDataNode = null;

            if (selectedTreeNode.IsReadOnly)
                {
                return null;
                }

            if (MenuEntryNodeType.File == selectedTreeNode.NodeType)
                {
                // insert into Root
                insertionParent = selectedTreeNode;
                insertIndex = insertionParent.GetNodeCount (false);
                parentCollectionOwner = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                // insert into container
                insertionParent = selectedTreeNode;
                insertIndex = insertionParent.GetNodeCount (false);
                parentCollectionOwner = insertionParent.DataTreeNode;
                }
            else
                {
                // insert after this node
                insertionParent = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;

                // copy selected sort value
                sortValue = selectedTreeNode.DataTreeNode.SortValue + 1;
                parentCollectionOwner = selectedTreeNode.DataTreeNode.Parent;

                // move rest of nodes down
                int nextSortValue = sortValue + 1;
                for (int index = insertIndex; index < insertionParent.GetNodeCount (false); index++)
                    {
                    MenuEntryNode childNode = insertionParent.Nodes[index] as MenuEntryNode;
                    ECXDataTreeNode nextNode = childNode.DataTreeNode;

                    if (nextNode != null)
                        {
                        nextNode.SortValue = nextSortValue++;
                        nextNode.WriteToDesignFile();
                        marker.Modified = true;
                        }
                    }
                }
            //  Assign a name to the new node
            string menuName = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString ("LABEL_NewMenu"), parentCollectionOwner);

            // Create a new ECXDataTreeNode
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.TentativePopupMenuDataTree, menuName, parentCollectionOwner, sortValue, true);
            if (null == newMenuDataNode)
                {
                return null;
                }

            //  Create default instances for the menu node
            CreateDefaultMenuData (newMenuDataNode);

            // Only this icon and the default data separate a new menu from a new context
            // container.
            string nodeImageKey = CustomizeIcons.MENU;
            MenuEntryNode newMenuNode = new MenuEntryNode(newMenuDataNode, nodeImageKey, nodeImageKey);

            insertionParent.Nodes.Insert (insertIndex, newMenuNode);

            //  Write it out and enable edit of the name.
            newMenuDataNode.WriteToDesignFile();
            marker.Modified = true;

            newMenuNode.EnsureVisible();
            SelectNode (newMenuNode, false, false);
            //  Start name edit
            BeginMenuNodeRename (newMenuNode);

            return newMenuNode;
            }

        /// <summary>
        /// Places an item the same way as the container methods, but builds its data node with
        /// false as the last argument and gives it ContextMenuItem default data and a blank icon.
        /// </summary>
        internal MenuEntryNode CreateNewMenuItem (MenuEntryNode selectedTreeNode, ref UndoMark marker)
            {
            string menuItemName = "-";
            IECXDataTreeNodeCollectionOwner parentCollectionOwner = null;
            MenuEntryNode insertionParent = null;
            int sortValue = -1;
            int insertIndex = 1;
            ECXDataTreeNode newMenuDataNode = null;

            if (selectedTreeNode.IsReadOnly)
                {
                return null;
                }

            if (MenuEntryNodeType.File == selectedTreeNode.NodeType)
                {
                // insert into Root
                insertionParent = selectedTreeNode;
                insertIndex = insertionParent.GetNodeCount (false);
                parentCollectionOwner = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                // insert into container
                insertionParent = selectedTreeNode;
                insertIndex = insertionParent.GetNodeCount (false);
                parentCollectionOwner = insertionParent.DataTreeNode;
                }
            else
                {
                // insert after this node
                insertionParent = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;

                // copy selected sort value
                sortValue = selectedTreeNode.DataTreeNode.SortValue + 1;
                parentCollectionOwner = selectedTreeNode.DataTreeNode.Parent;

                // move rest of nodes down
                int nextSortValue = sortValue + 1;
                for (int index = insertIndex; index < insertionParent.GetNodeCount (false); index++)
                    {
                    MenuEntryNode childNode = insertionParent.Nodes[index] as MenuEntryNode;
                    ECXDataTreeNode nextNode = childNode.DataTreeNode;

                    if (nextNode != null)
                        {
                        nextNode.SortValue = nextSortValue++;
                        nextNode.WriteToDesignFile();
                        marker.Modified = true;
                        }
                    }
                }
            //  Assign a name to the new node
            menuItemName = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString ("LABEL_NewMenuItem"), parentCollectionOwner);

            // Create a new ECXDataTreeNode
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.TentativePopupMenuDataTree, menuItemName, parentCollectionOwner, sortValue, false);

            // Unlike the container methods, the new data node is used here without a null check.
            CreateDefaultMenuItemData (newMenuDataNode);

            string nodeImageKey = CustomizeIcons.BLANK;
            MenuEntryNode newMenuItemNode = new MenuEntryNode(newMenuDataNode, nodeImageKey, nodeImageKey);

            insertionParent.Nodes.Insert (insertIndex, newMenuItemNode);

            //  Write it out and enable edit of the name.
            newMenuDataNode.WriteToDesignFile();
            marker.Modified = true;

            newMenuItemNode.EnsureVisible();
            SelectNode (newMenuItemNode, false, false);
            //  Start name edit
            BeginMenuNodeRename (newMenuItemNode);

            return newMenuItemNode;
            }

        /// <summary>
        /// Deletes the given node, or a copy of the whole selection when given null, from both the
        /// design file and the tree inside one undo mark, then selects a nearby node.
        /// </summary>
        internal void DeleteMenuTreeNodes (TreeNode selectedTreeNode)
            {
            IList nodesToDelete = null;
            TreeNode selectionTreeNode = null;

            if (null != selectedTreeNode)
                {
                // The selection is copied into a new list so that deleting nodes cannot change the
                // list being walked.
                nodesToDelete = new ArrayList();
                nodesToDelete.Add (selectedTreeNode);
                }
            else
                {
                nodesToDelete = new ArrayList (SelectedNodes);
                }

            if (0 < nodesToDelete.Count)
                {
                // The next selection is the first node's previous sibling, or its parent when
                // there is no previous sibling or that sibling is selected and about to be
                // deleted.
                TreeNode firstNode = nodesToDelete[0] as TreeNode;
                selectionTreeNode = firstNode.PrevNode;
                if (null == selectionTreeNode || (SelectedNodes.Contains (selectionTreeNode)))
                    {
                    selectionTreeNode = firstNode.Parent;
                    }
                }

            BeginUpdate();

            UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_DeleteToolNodes"));

            bool undoMarkerMods = false;
            // Walking backwards keeps sibling indices valid; File nodes and read-only nodes are
            // skipped.
            for (int index = nodesToDelete.Count - 1; index >= 0; index--)
                {
                MenuEntryNode deleteNode = nodesToDelete[index] as MenuEntryNode;
                if ((null != deleteNode) && (MenuEntryNodeType.File != deleteNode.NodeType) && (false == deleteNode.IsReadOnly))
                    {
                    undoMarkerMods = true;
                    deleteNode.DataTreeNode.DeleteFromDesignFile (true);
                    DeleteNode (deleteNode);
                    }
                }

            undoMarker.Clear();

            EndUpdate();

            // When nothing was deleted the selection and focus are left as they were.
            if (!undoMarkerMods)
                {
                return;
                }


            if (!this.Focused)
                {
                Select();
                }
            SelectNode (selectionTreeNode, false, false);
            }

        /// <summary>
        /// Swaps a node with its previous or next sibling in the tree and in sort order, writes the
        /// changed sort values, and re-sorts the parent's data collection.
        /// </summary>
        internal void MoveMenuNode (MenuEntryNode nodeToMove, bool moveUp)
            {
            if (null == nodeToMove)
                {
                return;
                }

            if ((MenuEntryNodeType.File == nodeToMove.NodeType) || (nodeToMove.NodeType == MenuEntryNodeType.Root))
                {
                // Trying to move an inappropriate node
                return;
                }

            // Moving a node possibly also moves other nodes if the sort order
            // numbers are wrong, either because they're duplicates or don't
            // start at 1, for instance
            ECXDataTreeNode nodeToBeMovedData = nodeToMove.DataTreeNode;
            TreeNode parentNode = nodeToMove.Parent;

            // Index and sort value are captured before the node is detached, because both are
            // needed after it moves.
            int nodeToBeMovedIndex = nodeToMove.Index;
            int nodeToBeMovedSortValue = nodeToBeMovedData.SortValue;

            if (moveUp)
                {
                // If moving up and we're at the top, do nothing
                if (nodeToBeMovedIndex < 1)
                    {
                    // A node already first among its siblings cannot move up.
                    return;
                    }

                // The selection is cleared before the node is detached so no selected node leaves
                // the tree.
                SelectNode (null, false, false);

                MenuEntryNode siblingNode = nodeToMove.PrevNode as MenuEntryNode;

                ECXDataTreeNode treeNodeToMove = siblingNode.DataTreeNode;

                DeleteNode (nodeToMove);
                parentNode.Nodes.Insert(nodeToBeMovedIndex - 1, nodeToMove);

                UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemUp"));
                if (null != undoMarker)
                    {
                    // Example: B has 2 and C has 3; moving C up swaps them to C 2 and B 3. If C's
                    // value is not greater, for instance both are 2, every sibling is renumbered
                    // 1, 2, 3 in the new tree order instead.
                    if (nodeToBeMovedData.SortValue > treeNodeToMove.SortValue)
                        {
                        nodeToBeMovedData.SortValue = treeNodeToMove.SortValue;
                        nodeToBeMovedData.WriteToDesignFile();

                        treeNodeToMove.SortValue = nodeToBeMovedSortValue;
                        treeNodeToMove.WriteToDesignFile();
                        }
                    else
                        {
                        int sortValue = 1;

                        foreach (MenuEntryNode childNode in parentNode.Nodes)
                            {
                            ECXDataTreeNode childData = childNode.DataTreeNode;
                            if (null != childData)
                                {
                                childData.SortValue = sortValue++;
                                childData.WriteToDesignFile();
                                }
                            }
                        }

                    undoMarker.Clear();
                    }

                }
            else
                {
                // If moving down and we're at the bottom, do nothing
                if (nodeToBeMovedIndex > parentNode.LastNode.Index - 1)
                    {
                    return;
                    }

                // Reached only when the node is not the last sibling; the downward move mirrors
                // the upward one, swapping values when the node's value is lower and renumbering
                // from 1 otherwise.
                SelectNode (null, false, false);

                MenuEntryNode siblingNode = nodeToMove.NextNode as MenuEntryNode;

                ECXDataTreeNode treeNodeToMove = siblingNode.DataTreeNode;

                DeleteNode (nodeToMove);
                parentNode.Nodes.Insert(nodeToBeMovedIndex + 1, nodeToMove);

                UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemDown"));
                if (null != undoMarker)
                    {
                    if (nodeToBeMovedData.SortValue < treeNodeToMove.SortValue)
                        {
                        nodeToBeMovedData.SortValue = treeNodeToMove.SortValue;
                        nodeToBeMovedData.WriteToDesignFile();

                        treeNodeToMove.SortValue = nodeToBeMovedSortValue;
                        treeNodeToMove.WriteToDesignFile();
                        }
                    else
                        {
                        // Make sure the sort values are 1 more than the index, starting at 1
                        int sortValue = 1;

                        foreach (MenuEntryNode childNode in parentNode.Nodes)
                            {
                            ECXDataTreeNode childData = childNode.DataTreeNode;
                            if (null != childData)
                                {
                                childData.SortValue = sortValue++;
                                childData.WriteToDesignFile();
                                }
                            }
                        }

                    undoMarker.Clear();
                    }
                }

            //  If the number of children is 0 this call will do nothing so we don't save it.
            IECXDataTreeNodeCollectionOwner parentDataTree = nodeToBeMovedData.Parent;
            // The data collection is re-sorted so its order matches the new sort values, and the
            // tree order set above.
            if (parentDataTree.GetNodeCount (false) > 0)
                {
                ECXDataTreeNodeCollection sortedNodeList = parentDataTree.Nodes;
                if (null != sortedNodeList)
                    {
                    sortedNodeList.SortDataNodes();
                    }
                }

            nodeToMove.EnsureVisible();
            SelectNode (nodeToMove, false, false);
            }

        /// <summary>
        /// Returns true when no NodeData directly under the clipboard's root element has
        /// allowChildren equal to "true", ignoring case, that is, when the data holds only leaf
        /// items; it also returns true when there is no NodeData at all.
        /// </summary>
        private bool ClipboardContainsMenuItems (ClipBoardNodeData cbData)
            {
            XmlDocument docContent = new XmlDocument();
            // With no resolver the parser fetches no external DTDs or entities while loading
            // clipboard XML.
            docContent.XmlResolver = null;
            docContent.LoadXml(cbData.XmlNodeData);

            //  Get the first node
            XmlNode firstNode = docContent.SelectSingleNode (cbData.DataDescription);
            if (null == firstNode)
                {
                return false;
                }

            // Only the top level is checked, so a container's contents never affect the result.
            XmlNodeList xmlNodes = firstNode.SelectNodes ("NodeData");

            //  Walk the list of ECXDataTreeNodes
            foreach (XmlNode xmlNode in xmlNodes)
                {
                XmlNode allowChildrenNode = xmlNode.Attributes.GetNamedItem("allowChildren");
                string allowChildrenValue = (null != allowChildrenNode) ? allowChildrenNode.InnerText : string.Empty;
                if (0 == (string.Compare (allowChildrenValue, "true", true)))
                    {
                    return false;
                    }
                }

            return true;
            }

        /// <summary>
        /// Converts individual data nodes that may represent tools (from either the UserInterface or ToolSettings schema) to clipboard data that
        /// represents equivalent ECXDataTreeNodes in the UserInterface schema.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="xmlWriter"></param>
        /// <param name="uiSchema"></param>
        /// <param name="userInterfaceClass"></param>
        /// <param name="copyToolsIntoMenuTools"></param>
        /// <returns></returns>
        private ReturnStatus ConvertToolNodeToMenuNode (XmlNode xmlNode, XmlTextWriter xmlWriter, IECSchema uiSchema, IECClass userInterfaceClass,
                                                        bool copyToolsIntoMenuTools, System.Xml.XmlNamespaceManager nsmgr)
            {
            // Rewrites one level of toolbox NodeData as menu NodeData on xmlWriter, recursing into
            // tool containers; nodes without a Ustn_CustomTool instance, and nodes whose UIType
            // has no mapping, are dropped along with their children.
            XmlNodeList xmlNodes = xmlNode.SelectNodes ("NodeData");

            //  Walk the list of ECXDataTreeNodes
            foreach (XmlNode currNode in xmlNodes)
                {
                XmlNode pathNode = currNode.Attributes.GetNamedItem("path");
                XmlNode nameNode = currNode.Attributes.GetNamedItem("name");
                XmlNode allowChildrenNode = currNode.Attributes.GetNamedItem("allowChildren");

                string pathValue = (null != pathNode) ? pathNode.InnerText : string.Empty;
                string nameValue = (null != nameNode) ? nameNode.InnerText : string.Empty;
                string allowChildrenValue = (null != allowChildrenNode) ? allowChildrenNode.InnerText : string.Empty;

                // The instance sits under ECXAttrData and is found through the ustnCT prefix that
                // the caller binds in nsmgr.
                XmlNode toolInstance = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);

                if (null != toolInstance)
                    {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader(uiSchema, toolInstance.OuterXml);
                    IECInstance pasteECInstance = userInterfaceClass.CreateInstance();
                    IECInstance copyECInstance = null;

                    //  Deserialize our data from the clipboard
                    pasteECInstance = reader.Deserialize();

                    //  Now create a new instance based on the contents of the paste data
                    string uiType = pasteECInstance["UIType"].StringValue;
                    // ToolContainer becomes ContextMenu, and NamedTool and NamedToolRef become
                    // ContextMenuItem with Type 2; NamedTool takes its tool path from the node's
                    // path attribute and NamedToolRef from its own ToolPath property.
                    if (uiType.Equals ("ToolContainer"))
                        {
                        copyECInstance = userInterfaceClass.CreateInstance();
                        copyECInstance["UIType"].StringValue = "ContextMenu";
                        copyECInstance["ContextMenu.Priority"].IntValue = 700;
                        }
                    else if (uiType.Equals ("NamedTool"))
                        {
                        copyECInstance = userInterfaceClass.CreateInstance();
                        copyECInstance["UIType"].StringValue = "ContextMenuItem";
                        copyECInstance["ContextMenuItem.Priority"].IntValue = 700;
                        copyECInstance["ContextMenuItem.Type"].IntValue = 2;
                        copyECInstance["ContextMenuItem.ToolMenuItem.ToolPath"].StringValue = pathValue;
                        }
                    else if (uiType.Equals ("NamedToolRef"))
                        {
                        copyECInstance = userInterfaceClass.CreateInstance();
                        copyECInstance["UIType"].StringValue = "ContextMenuItem";
                        copyECInstance["ContextMenuItem.Priority"].IntValue = 700;
                        copyECInstance["ContextMenuItem.Type"].IntValue = 2;
                        copyECInstance["ContextMenuItem.ToolMenuItem.ToolPath"].StringValue = pasteECInstance["NamedToolRef.ToolPath"].StringValue;
                        }
                    else if (uiType.Equals ("ApplicationToolRef"))
                        {
                        // An application tool reference becomes a menu item in one of two forms:
                        // with copyToolsIntoMenuTools true it is rebuilt from its command string
                        // and icon, otherwise its resource icon fields are copied into a reference
                        // of Type 4.
                        copyECInstance = userInterfaceClass.CreateInstance();
                        copyECInstance["UIType"].StringValue = "ContextMenuItem";
                        copyECInstance["ContextMenuItem.Priority"].IntValue = 700;

                        if (copyToolsIntoMenuTools)
                            {
                            //  Treat the tool as a CmdMenuItem...
                            copyECInstance["ContextMenuItem.Type"].IntValue = 3;

                            int iconId = ECInstanceHelper.GetInstanceIntValue (pasteECInstance, "ApplicationToolRef.RscIcon.IconID", 0);
                            int iconType = ECInstanceHelper.GetInstanceIntValue (pasteECInstance, "ApplicationToolRef.RscIcon.IconType", 0);
                            string iconOwner = ECInstanceHelper.GetInstanceStringValue (pasteECInstance, "ApplicationToolRef.RscIcon.IconOwner", string.Empty);

                            string cmdString = ECInstanceHelper.GetInstanceStringValue (pasteECInstance, "NamedTool.ProcessingData.CmdString", string.Empty);
                            // Without a command string the tool is skipped entirely and nothing is
                            // written for it.
                            if (cmdString.Length <= 0)
                                {
                                continue;
                                }

                            // When IconOwner is empty the RscIcon Owner value is used instead.
                            if (iconOwner.Length == 0)
                                {
                                iconOwner = ECInstanceHelper.GetInstanceStringValue (pasteECInstance, "ApplicationToolRef.RscIcon.Owner", string.Empty);
                                }

                            copyECInstance["ContextMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue = cmdString;

                            copyECInstance["ContextMenuItem.CmdMenuItem.Icon.NamedToolType"].StringValue = "RscIcon";
                            copyECInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconID"].IntValue = iconId;
                            copyECInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconType"].IntValue = iconType;
                            copyECInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconOwner"].StringValue = iconOwner;
                            }
                        else
                            {
                            copyECInstance["ContextMenuItem.Type"].IntValue = 4;

                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.RscType"].IntValue = pasteECInstance["ApplicationToolRef.RscIcon.RscType"].IntValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.Owner"].StringValue = pasteECInstance["ApplicationToolRef.RscIcon.Owner"].StringValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.RscId"].IntValue = pasteECInstance["ApplicationToolRef.RscIcon.RscId"].IntValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.ItemArg"].IntValue = pasteECInstance["ApplicationToolRef.RscIcon.ItemArg"].IntValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconType"].IntValue = pasteECInstance["ApplicationToolRef.RscIcon.IconType"].IntValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconID"].IntValue = pasteECInstance["ApplicationToolRef.RscIcon.IconID"].IntValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconOwner"].StringValue = pasteECInstance["ApplicationToolRef.RscIcon.IconOwner"].StringValue;
                            copyECInstance["ContextMenuItem.ApplicationToolRef.RscIcon.CmdNum"].IntValue = pasteECInstance["ApplicationToolRef.RscIcon.CmdNum"].IntValue;
                            }
                        }

                    // The output NodeData carries only the name and allowChildren attributes,
                    // followed by the serialized new instance.
                    if (null != copyECInstance)
                        {
                        // Node data.
                        xmlWriter.WriteStartElement("NodeData");
                        xmlWriter.WriteAttributeString("name",          nameValue);
                        xmlWriter.WriteAttributeString("allowChildren", allowChildrenValue);

                        ECInstanceXmlStringWriter writer = new Bentley.ECObjects.XML.ECInstanceXmlStringWriter();
                        xmlWriter.WriteStartElement("ECXAttrData");
                        xmlWriter.WriteRaw (writer.Serialize (copyECInstance));
                        xmlWriter.WriteEndElement();// ECXAttrData.

                        // Only containers recurse, and their converted children are written inside
                        // the parent's NodeData element before it closes.
                        if (uiType.Equals ("ToolContainer"))
                            {
                            ConvertToolNodeToMenuNode (currNode, xmlWriter, uiSchema, userInterfaceClass, copyToolsIntoMenuTools, nsmgr);
                            }

                        xmlWriter.WriteEndElement();// NodeData.
                        }
                    }
                }

            // Reports success whatever was skipped; dropped nodes do not change the status.
            return ReturnStatus.SUCCESS;
            }

        /// <summary>
        /// Replaces toolbox data on the clipboard with the same content converted to menu form;
        /// menu data is left alone and reports success, and anything else reports an error.
        /// </summary>
        private ReturnStatus ConvertClipboardDataFromToolsToMenus (bool copyToolsIntoMenuTools)
            {
            IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == iData)
                {
                return ReturnStatus.ERROR;
                }

            ClipBoardNodeData cbData = (ClipBoardNodeData)iData.GetData(typeof(ClipBoardNodeData));
            if (null == cbData)
                {
                return ReturnStatus.ERROR;
                }

            //  If this is already menu node data, we have nothing to do...
            if (cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes"))
                {
                // Menu-tree data needs no conversion, which is why a paste of the tree's own nodes
                // ignores the copy flag.
                return ReturnStatus.SUCCESS;
                }

            //  Otherwise, it better be a ToolBox data description...
            else if (false == cbData.DataDescription.Equals ("ToolBoxTreeNodes"))
                {
                return ReturnStatus.ERROR;
                }

            // External resolution is disabled here too before the clipboard XML is parsed.
            XmlDocument docContent = new XmlDocument();
            docContent.XmlResolver = null;
            docContent.LoadXml(cbData.XmlNodeData);

            System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager (docContent.NameTable);

            // The ustnCT prefix is bound here so the XPath queries in ConvertToolNodeToMenuNode
            // can reach the Ustn_CustomTool elements.
            nsmgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");

            //  Get the first node
            XmlNode firstNode = docContent.SelectSingleNode (cbData.DataDescription, nsmgr);
            if (null == firstNode)
                {
                return ReturnStatus.ERROR;
                }

            //  Convert the data from Clipboard format to MemoryStream Xml format
            MemoryStream newContentStream = new MemoryStream();
            // Writes without indentation into a memory stream so the result can be read back as
            // one string.
            XmlTextWriter xmlWriter = new XmlTextWriter (newContentStream, Encoding.Unicode);
            if (null == xmlWriter)
                {
                return ReturnStatus.ERROR;
                }
            xmlWriter.Formatting = Formatting.None;

            // The new root element carries the menu description so the root lookup on the
            // converted data finds it.
            xmlWriter.WriteStartElement("TentativePopupMenuToolsTreeNodes");

            IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass = uiSchema.GetClass (BaseUIExtender.BaseClassName);

            //  This functionality will walk the data and create menu type nodes...
            ConvertToolNodeToMenuNode (firstNode, xmlWriter, uiSchema, userInterfaceClass, copyToolsIntoMenuTools, nsmgr);

            xmlWriter.WriteEndElement();// TentativePopupMenuToolsTreeNodes.

            xmlWriter.Flush();

            // The stream is rewound after flushing so the reader starts at the first byte written.
            newContentStream.Seek(0, SeekOrigin.Begin);
            StreamReader contentReader = new StreamReader(newContentStream);
            string newContents = contentReader.ReadToEnd();

            if (newContents.Length > 0)
                {
                // The ContainsLeafNodes flag is carried over from the original data; if conversion
                // produced an empty string, the toolbox data stays on the clipboard.
                System.Windows.Forms.Clipboard.SetDataObject (new ClipBoardNodeData ("TentativePopupMenuToolsTreeNodes", newContents) {ContainsLeafNodes = cbData.ContainsLeafNodes}, true);
                }

            contentReader.Close();
            xmlWriter.Close();

            return ReturnStatus.SUCCESS;
            }

        /// <summary>
        /// Returns true as soon as any node in the collection, or any descendant at any depth, is
        /// read-only; an empty collection gives false.
        /// </summary>
        private bool AnyMenuDragNodeNotInActiveFile (ICollection dragCollection)
            {
            foreach(MenuEntryNode node in dragCollection)
                {
                if (node.IsReadOnly)
                    {
                    return true;
                    }
                else if (AnyMenuDragNodeNotInActiveFile (node.Nodes))
                    {
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Chooses Above, Below or In from where the pointer sits within the target node's height,
        /// with 0 at its top and 1 at its bottom.
        /// </summary>
        private DropHints DetermineDropHints (TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
            {
            // A leaf cannot hold children, so it is split at the middle: 0.3 gives Above and 0.6
            // gives Below.
            if (null != targetDataNode && !targetDataNode.AllowChildren)
                {
                if (dropPositionIn < 0.5)
                    {
                    return DropHints.Above;
                    }
                else
                    {
                    return DropHints.Below;
                    }
                }

            bool aboveAllowed = true;
            bool belowAllowed = true;

            // A target with no data node, such as a file node, only accepts drops into itself.
            if (null == targetDataNode)
                {
                return DropHints.In;
                }

            // For a node directly under a file root whose data parent is the file itself, leaf
            // data may not go above or below it, so leaf items end up inside a container.
            if ((null == targetTreeNode.Parent.Parent) &&
                (targetDataNode.Parent == targetDataNode.ParentDgnFile))
                {
                //  If this data contains a leaf node we want to drop it only inside a menu container...
                if (dataContainsLeaf)
                    {
                    aboveAllowed = belowAllowed = false;
                    }
                }

            // expanded container with children -- drop above or below
            if (targetTreeNode.IsExpanded && (targetTreeNode.GetNodeCount (false) > 0))
                {
                // An expanded container with children is split at the middle; when above is not
                // allowed the result is Below.
                if (aboveAllowed && dropPositionIn < 0.5)
                    {
                    return DropHints.Above;
                    }
                else
                    {
                    return DropHints.Below;
                    }
                }

            if (targetDataNode.AllowChildren)
                {
                //  Resource type containers only accept drops below them...
                MenuEntryNode targetMenuNode = targetTreeNode as MenuEntryNode;
                // Resource type containers always give Below.
                if (null != targetMenuNode && MenuEntryNodeType.RscType == targetMenuNode.NodeType)
                    {
                    return DropHints.Below;
                    }
                }

            // Other targets split into quarters: under 0.25 gives Above and over 0.75 gives Below
            // when allowed, and the rest gives In; for leaf data beside a top-level container, 0.8
            // also gives In.
            if (aboveAllowed && dropPositionIn < 0.25)
                {
                return DropHints.Above;
                }
            else if (belowAllowed && dropPositionIn > 0.75)
                {
                return DropHints.Below;
                }
            else
                {
                return DropHints.In;
                }
            }

        /// <summary>
        /// Copies the selected nodes onto the clipboard as menu-tree data and, when cutNodes is
        /// true, then deletes them, so cutting requires a non-null marker.
        /// </summary>
        internal void LoadSelectedIntoClipboard(bool cutNodes, UndoMark marker)
            {
            // Get a list of the selected nodes to copy
            if (1 > SelectedNodes.Count)
                {
                return;
                }

            // Load a list of shallow copies of the nodes onto the clipboard
            ClipBoardNodeData cbData = new ClipBoardNodeData ("TentativePopupMenuToolsTreeNodes");

            // The selected nodes are written as XML into the clipboard object.
            cbData.LoadFromECXDataNodeNodes (SelectedNodes);

            // The true argument keeps the data on the clipboard after the application exits.
            System.Windows.Forms.Clipboard.SetDataObject (cbData, true);

            // The parent of the first selected node is remembered so it can be selected once its
            // children are gone.
            if (cutNodes)
                {
                //  Remember this node so we can select it after deleting the selected menu nodes.
                TreeNode selectionTreeNode = SelectedNodes[0].Parent;

                BeginUpdate();

                //  We want to delete the nodes from the tree and from the dataTree
                IList nodesToDelete = new ArrayList(SelectedNodes);

                //  Walk backwards since we want to maintain our relative position
                for (int index = nodesToDelete.Count - 1; index >= 0; index--)
                    {
                    MenuEntryNode deleteNode = nodesToDelete[index] as MenuEntryNode;
                    if (null != deleteNode)
                        {
                        ECXDataTreeNode treeNode = deleteNode.DataTreeNode;
                        if (null != treeNode)
                            {
                            // Unlike DeleteMenuTreeNodes, this deletes every selected node that
                            // has a data node without checking read-only; the Cut shortcut reaches
                            // here only after GetEnableValue has ruled read-only nodes out.
                            treeNode.DeleteFromDesignFile(true);
                            DeleteNode (deleteNode);
                            marker.Modified = true;
                            }
                        }
                    }

                EndUpdate();

                // Selecting the remembered parent gives the property grid and toolbar a node that
                // still exists.
                SelectNode (selectionTreeNode, false, false);
                }

            // Refresh the Cut, Copy and Paste buttons
            ToolBar.EnableTools();
            }

        // Remove any existing data that defines menu modifications from the custom menu tools tree
        private void RemoveExistingMenuModificationDataFromPasteData (XmlNode nodeDataNode, System.Xml.XmlNamespaceManager nsmgr)
            {
            // Matches ModificationData elements under any child of the Ustn_CustomTool instance in
            // one NodeData and detaches each from its parent.
            XmlNodeList modNodes = nodeDataNode.SelectNodes ("ECXAttrData/ustnCT:Ustn_CustomTool/*/ustnCT:ModificationData", nsmgr);

            foreach (XmlNode modNode in modNodes)
                {
                XmlNode parentNode = modNode.ParentNode;

                if (null != parentNode)
                    {
                    parentNode.RemoveChild (modNode);
                    }
                }
            }

        /// <summary>
        /// Rewrites pasted NodeData for this tree: modification data is removed, AppMenuItem and
        /// RscMenuItem become ContextMenuItem, AppMenu becomes ContextMenu, and RscMenu is renamed
        /// and becomes ContextMenu, recursing into menus.
        /// </summary>
        private void PreprocessAppMenuData (IECXDataTreeNodeCollectionOwner baseLineCollection, XmlNode startNode, System.Xml.XmlNamespaceManager nsmgr, bool pastingIntoRootMenu)
            {
            if (null == startNode)
                {
                return;
                }

            // Only direct NodeData children are walked here; deeper levels are reached through the
            // recursive calls for menus.
            XmlNodeList pasteData = startNode.SelectNodes ("NodeData");

            //  Walk the list of ECXDataTreeNodes
            foreach (XmlNode currNode in pasteData)
                {
                //  This there any data that would modify an AppMenu node...  We do not want to copy that data...
                RemoveExistingMenuModificationDataFromPasteData (currNode, nsmgr);

                XmlNode uiTypeNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);
                if (null != uiTypeNode)
                    {
                    //  Convert AppMenuItem and RscMenuItem nodes to ContextMenuItem nodes
                    if (uiTypeNode.InnerText.Equals ("AppMenuItem") && (!pastingIntoRootMenu))
                        {
                        // An item is converted only when its instance already holds a
                        // ContextMenuItem element; otherwise its UIType is left unchanged.
                        XmlNode cmItemNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenuItem", nsmgr);
                        if (null != cmItemNode)
                            {
                            uiTypeNode.InnerText = "ContextMenuItem";

                            XmlNode customToolNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != customToolNode)
                                {
                                XmlNode appMenuItemNode = customToolNode.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
                                if (null != appMenuItemNode)
                                    {
                                    customToolNode.RemoveChild (appMenuItemNode);
                                    }
                                }
                            }
                        }
                    else if (uiTypeNode.InnerText.Equals ("RscMenuItem"))
                        {
                        // RscMenuItem is converted the same way whether or not the paste goes into
                        // the root menu.
                        XmlNode cmItemNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenuItem", nsmgr);
                        if (null != cmItemNode)
                            {
                            uiTypeNode.InnerText = "ContextMenuItem";

                            XmlNode customToolNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != customToolNode)
                                {
                                XmlNode appMenuItemNode = customToolNode.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
                                if (null != appMenuItemNode)
                                    {
                                    customToolNode.RemoveChild (appMenuItemNode);
                                    }
                                }
                            }
                        }
                    else if (uiTypeNode.InnerText.Equals ("AppMenu"))
                        {
                        // When pasting into the root menu an AppMenu keeps its type, but its
                        // children are still processed.
                        if (!pastingIntoRootMenu)
                            {
                            XmlNode cmNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenu", nsmgr);
                            if (null != cmNode)
                                {
                                uiTypeNode.InnerText = "ContextMenu";

                                XmlNode customToolNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                                if (null != customToolNode)
                                    {
                                    XmlNode appMenuNode = customToolNode.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
                                    if (null != appMenuNode)
                                        {
                                        customToolNode.RemoveChild (appMenuNode);
                                        }
                                    }
                                }
                            }

                        // Recursion passes a null collection, so unique renaming applies only to
                        // RscMenu nodes at the first level.
                        PreprocessAppMenuData (null, currNode, nsmgr, pastingIntoRootMenu);
                        }

                    else if (uiTypeNode.InnerText.Equals ("RscMenu"))
                        {
                        // The name attribute is replaced by the next name free in the baseline
                        // collection, so a pasted resource menu does not clash with an existing
                        // sibling.
                        if (null != baseLineCollection)
                            {
                            XmlNode nameNode = currNode.Attributes.GetNamedItem("name");
                            string sourceName = (null != nameNode) ? nameNode.InnerText : string.Empty;
                            nameNode.InnerText = TemplateExtensionManager.GetNextAvailableName (sourceName, baseLineCollection);
                            }

                        // As with AppMenu, the type changes only when the instance holds a
                        // ContextMenu element, and any ustnCT:AppMenu child is removed.
                        XmlNode cmNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenu", nsmgr);
                        if (null != cmNode)
                            {
                            uiTypeNode.InnerText = "ContextMenu";

                            XmlNode customToolNode = currNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != customToolNode)
                                {
                                XmlNode appMenuNode = customToolNode.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
                                if (null != appMenuNode)
                                    {
                                    customToolNode.RemoveChild (appMenuNode);
                                    }
                                }
                            }

                        PreprocessAppMenuData (null, currNode, nsmgr, pastingIntoRootMenu);
                        }
                    }
                }
            }

        /// <summary>
        /// Merges the clipboard's menu nodes into the right data collection, renumbers all its
        /// nodes from 1, reloads that parent's tree children and returns the parent; numPasted and
        /// insertStartIndex tell the caller which new children to select.
        /// </summary>
        private TreeNode PasteClipboardData (TreeNode pasteLocationTreeNode, ClipBoardNodeData cbData, DropHints dropHints, ref int numPasted, ref int insertStartIndex)
        {
            // The pasted nodes start at this value, while existing children are pushed to about
            // +40000 or -40000, so after sorting the pasted nodes fall between the two groups.
            int nextSortValueToUse = 1;
            int basedOnSortValue = 1;
            numPasted = 0;

            MenuEntryNode pasteLocationMenuNode = pasteLocationTreeNode as MenuEntryNode;
            TreeNode newParentTreeNode = pasteLocationTreeNode;

            ECXDataTree dataTree = TemplateExtensionManager.TentativePopupMenuDataTree;

            IECXDataTreeNodeCollectionOwner parentCollection = null;
            if ((null == pasteLocationMenuNode) || (pasteLocationMenuNode.IsReadOnly))
            {
                // We're not supposed to paste here
                return null;
            }

            // Pasting into a file node appends: existing children keep their values, pasted nodes
            // start at 20000, and selection starts after the current last child.
            if (MenuEntryNodeType.File == pasteLocationMenuNode.NodeType)
            {
                // Temporary to put sort values in between.
                parentCollection = pasteLocationMenuNode.MenuData as IECXDataTreeNodeCollectionOwner;
                // Works as long as existing sort values stay below 20000, so pasted nodes sort
                // after them and below the 40000 bound used when counting.
                nextSortValueToUse = 20000;
                insertStartIndex = pasteLocationMenuNode.Nodes.Count;
            }
            else
            {
                ECXDataTreeNode pasteLocationMenuData = pasteLocationMenuNode.DataTreeNode;
                if (MenuEntryNodeType.ContextMenu == pasteLocationMenuNode.NodeType || MenuEntryNodeType.ContextContainer == pasteLocationMenuNode.NodeType)
                {
                    // Into a context menu or container, data is appended in the same way as into a
                    // file node.
                    if (DropHints.In == dropHints)
                    {
                        //  Paste into the container itself...
                        parentCollection = pasteLocationMenuNode.MenuData as IECXDataTreeNodeCollectionOwner;
                        nextSortValueToUse = 20000;
                        insertStartIndex = pasteLocationMenuNode.Nodes.Count;
                    }
                    else if (dropHints == DropHints.Below)
                    {
                        // Below an expanded container means first inside it: every existing child
                        // gets +40000 and the pasted nodes from 1 sort ahead of them, at index 0.
                        if (pasteLocationMenuNode.IsExpanded)
                        {
                            parentCollection = pasteLocationMenuData;
                            nextSortValueToUse = 1;
                            insertStartIndex = 0;
                            //  Walk the table def data nodes starting at insertion index
                            if (0 < parentCollection.GetNodeCount (false))
                            {
                                foreach (ECXDataTreeNode childTreeNode in parentCollection.Nodes)
                                {
                                    // These offsets exist only in memory until the renumbering
                                    // pass writes the final values.
                                    childTreeNode.SortValue = childTreeNode.SortValue + 40000;
                                }
                            }
                        }
                        else
                        {
                            // Below a collapsed container means after it among its siblings, so
                            // the parent's children are split around the container's own sort
                            // value.
                            basedOnSortValue = pasteLocationMenuData.SortValue;

                            newParentTreeNode = pasteLocationTreeNode.Parent;
                            nextSortValueToUse = 1;
                            insertStartIndex = pasteLocationTreeNode.Index + 1;

                            MenuEntryNode newParentMenuEntryNode = newParentTreeNode as MenuEntryNode;
                            if (null == newParentMenuEntryNode)
                            {
                                return null;
                            }
                            parentCollection = newParentMenuEntryNode.MenuData as IECXDataTreeNodeCollectionOwner;
                            if (null == parentCollection)
                            {
                                return null;
                            }

                            //  Walk the table def data nodes starting at insertion index
                            if (0 < parentCollection.GetNodeCount (false))
                            {
                                foreach (ECXDataTreeNode childTreeNode in parentCollection.Nodes)
                                {
                                    // Example: siblings 1, 2, 3 and a paste below the node with 2
                                    // give -39999, -39998 and 40003, so nodes imported from 1 sort
                                    // between 2 and 3.
                                    if (childTreeNode.SortValue > basedOnSortValue)
                                    {
                                        childTreeNode.SortValue = childTreeNode.SortValue + 40000;
                                    }
                                    else
                                    {
                                        childTreeNode.SortValue = -40000 + childTreeNode.SortValue;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The remaining hint on a container is treated as a paste above it among
                        // its siblings, at its current index.
                        basedOnSortValue = pasteLocationMenuData.SortValue;

                        newParentTreeNode = pasteLocationTreeNode.Parent;
                        nextSortValueToUse = 1;
                        // The container itself has a value equal to basedOnSortValue, so the test
                        // below sends it and later siblings up by 40000 and after the pasted
                        // nodes.
                        insertStartIndex = pasteLocationTreeNode.Index;

                        MenuEntryNode newParentMenuEntryNode = newParentTreeNode as MenuEntryNode;
                        if (null == newParentMenuEntryNode)
                        {
                            return null;
                        }
                        parentCollection = newParentMenuEntryNode.MenuData as IECXDataTreeNodeCollectionOwner;
                        if (null == parentCollection)
                        {
                            return null;
                        }

                        // Walk the table def data nodes starting at insertion index
                        if (0 < parentCollection.GetNodeCount (false))
                        {
                            // Example: siblings 1, 2, 3 and a paste above 2 give -39999, 40002 and
                            // 40003, so the pasted nodes sort between the first and second.
                            foreach (ECXDataTreeNode childTreeNode in parentCollection.Nodes)
                            {
                                // Nodes greater than and equal to sort value are after the paste point, so move them down by 40000
                                if (childTreeNode.SortValue >= basedOnSortValue)
                                {
                                    childTreeNode.SortValue = childTreeNode.SortValue + 40000;
                                }
                                // Nodes less than the sort value are before the paste point, so send them upward
                                else
                                {
                                    childTreeNode.SortValue = -40000 + childTreeNode.SortValue;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other target is a leaf, and the paste goes among its siblings: at its
                    // index for Above, after it for Below or In.
                    basedOnSortValue = pasteLocationMenuData.SortValue;

                    newParentTreeNode = pasteLocationTreeNode.Parent;
                    nextSortValueToUse = 1;

                    // Only Above pastes before the target; every other hint pastes after it.
                    if (dropHints == DropHints.Above)
                        {
                        insertStartIndex = pasteLocationTreeNode.Index;
                        }
                    else
                        {
                        insertStartIndex = pasteLocationTreeNode.Index+1;
                        }

                    MenuEntryNode newParentMenuEntryNode = newParentTreeNode as MenuEntryNode;
                    if (null == newParentMenuEntryNode)
                    {
                        return null;
                    }
                    parentCollection = newParentMenuEntryNode.MenuData as IECXDataTreeNodeCollectionOwner;
                    if (null == parentCollection)
                    {
                        return null;
                    }

                    // Walk the table def data nodes starting at insertion index
                    if (0 < parentCollection.GetNodeCount (false))
                    {
                        // Below uses a strict comparison so the target stays in front of the
                        // pasted nodes, while Above also sends the target itself after them.
                        foreach (ECXDataTreeNode childTreeNode in parentCollection.Nodes)
                        {
                            // Nodes greater than sort value are after the paste point, so move them down by 40000
                            if (dropHints == DropHints.Below)
                            {
                                if (childTreeNode.SortValue > basedOnSortValue)
                                {
                                    childTreeNode.SortValue = childTreeNode.SortValue + 40000;
                                }
                                // Nodes less than the sort value are before the paste point, so move them upward
                                else
                                {
                                    childTreeNode.SortValue = -40000 + childTreeNode.SortValue;
                                }
                            }
                            // Nodes greater than and equal to sort value are after the paste point, so move them down by 40000
                            else
                            {
                                if (childTreeNode.SortValue >= basedOnSortValue)
                                {
                                    childTreeNode.SortValue = childTreeNode.SortValue + 40000;
                                }
                                // Nodes less than the sort value are before the paste point, so send them upward
                                else
                                {
                                    childTreeNode.SortValue = -40000 + childTreeNode.SortValue;
                                }
                            }
                        }
                    }
                }
            }

            // External resolution is disabled before the clipboard XML is parsed.
            XmlDocument docContent = new XmlDocument();
            docContent.XmlResolver = null;
            docContent.LoadXml(cbData.XmlNodeData);

            System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager (docContent.NameTable);

            nsmgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");

            // Get the first node
            XmlNode firstNode = docContent.SelectSingleNode(cbData.DataDescription, nsmgr);
            if (null == firstNode)
            {
                return null;
            }

            // Create a list of cloned and sort-value-updated data for paste
            dataTree.ProcessImportDataFromXmlNode (parentCollection, firstNode, true, nextSortValueToUse);

            // After import the collection is sorted so its order is the final order, then every
            // node, pasted or not, is renumbered 1, 2, 3 in that order.
            if ((null != parentCollection) && (0 < parentCollection.GetNodeCount (false)))
                {
                parentCollection.Nodes.SortDataNodes();
                //  Walk the list of ECXDataTreeNodes in parentCollection and fill in new sort values if our paste occurred between two sort values
                int nSort = 1;
                foreach (ECXDataTreeNode currNode in parentCollection.Nodes)
                    {
                    // Run the sort value through to reorder
                    if (currNode.SortValue >= nextSortValueToUse && currNode.SortValue < 40000)
                        {
                        // A node counts as pasted when its value lies between nextSortValueToUse
                        // and 40000 before renumbering; the shifted existing nodes are at least
                        // 40000 or negative.
                        numPasted++;
                        }

                    // Renumbering removes the temporary offsets, so the ±40000 and 20000 values
                    // never remain in the data.
                    currNode.SortValue = nSort++;

                    // Read-only nodes are renumbered in memory only; only writable ones are
                    // written to the design file.
                    if (!currNode.IsReadOnly)
                        {
                        currNode.WriteToDesignFile();
                        }
                    }
                }

            // The parent's tree children are rebuilt from scratch rather than inserted one by one,
            // so tree order matches the sorted data collection.
            MultiSelectTreeView multiSelectTreeView = newParentTreeNode.TreeView as MultiSelectTreeView;

            // Remove existing child nodes
            multiSelectTreeView.ClearChildNodes (newParentTreeNode);

            // Load in the new ones
            if (0 < parentCollection.GetNodeCount (false))
            {
                // Freshly loaded leaves carry the UNKNOWN key, so their icons are resolved at once
                // for the visible parent.
                LoadMenuEntryNodeFromDataTree (newParentTreeNode.Nodes, parentCollection.Nodes);

                LoadDataForChildMenuTools (multiSelectTreeView, newParentTreeNode as MenuEntryNode);
            }

            return newParentTreeNode;
        }

        /// <summary>
        /// PasteFromClipboard
        ///
        /// </summary>
        internal void PasteFromClipboard (TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints, bool copyIntoTree)
            {
            // Converts toolbox clipboard data to menu form if needed, then merges the clipboard
            // menu data at the target and selects what was pasted.
            if (null == pasteLocationNode)
                {
                //  Shouldn't happen.  At this point we should have verified a valid paste target...
                return;
                }

            // copyIntoTree only matters here, when toolbox application tool references are turned
            // into menu items.
            if (ReturnStatus.SUCCESS != ConvertClipboardDataFromToolsToMenus (copyIntoTree))
                {
                return;
                }

            IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
            if (null == iData)
                {
                return;
                }

            // The clipboard is read again because conversion may have replaced its contents.
            ClipBoardNodeData cbData = (ClipBoardNodeData)iData.GetData(typeof(ClipBoardNodeData));
            if (null == cbData || (!cbData.DataDescription.Equals ("TentativePopupMenuToolsTreeNodes")))
                {
                return;
                }

            BeginUpdate();

            int numPasted = 0;
            int insertStartIndex = 0;
            // The result is null when the target is read-only, its parent cannot take children, or
            // the XML has no root matching its description; then nothing is expanded or selected.
            TreeNode newParentTreeNode = PasteClipboardData (pasteLocationNode, cbData, dropHints, ref numPasted, ref insertStartIndex);

            // The mark is flagged even when nothing was pasted, so the caller's Clear records the
            // step.
            marker.Modified = true;

            EndUpdate();

            if (null != newParentTreeNode)
                {
                if (false == newParentTreeNode.TreeView.Focused)
                {
                    newParentTreeNode.TreeView.Select();
                }

                newParentTreeNode.Expand();
                // The pasted run starts at insertStartIndex under the returned parent and covers
                // numPasted children.
                CustomizeDialog.SelectPastedTreeNodes (newParentTreeNode, insertStartIndex, numPasted);
                }
            }

        /// <summary>
        /// FindMatchingDataNode
        ///
        /// </summary>
        /// <param name="node"></param>
        /// <param name="dataNode"></param>
        /// <returns></returns>
        private TreeNode FindMatchingDataNode (TreeNode node, ECXDataTreeNode dataNode)
            {
            // Matches by reference, so only the tree node wrapping this exact data node object
            // counts, never one with equal content.
            MenuEntryNode megMenuNode = node as MenuEntryNode;
            if ((null != megMenuNode) && (object)megMenuNode.DataTreeNode == (object)dataNode)
                {
                return node;
                }

            // Depth-first, in child order, so the first match found is returned.
            foreach (TreeNode childNode in node.Nodes)
                {
                TreeNode returnNode = FindMatchingDataNode (childNode, dataNode);
                if (null != returnNode)
                    {
                    return returnNode;
                    }
                }

            return null;
            }

        /// <summary>
        /// SelectNodeInMultiSelectTreeView
        ///
        /// </summary>
        /// <returns></returns>
        internal bool SelectNodeInMultiSelectTreeView(ECXDataTreeNode dataNode)
            {
            // Finds the tree node wrapping the given data node, scrolls it into view, focuses the
            // tree and makes it the only selection; returns false for null data, an empty tree, or
            // no match.
            if (null == dataNode || 0 == GetNodeCount (false))
                {
                return false;
                }

            TreeNode foundNode = null;
            // Root nodes are searched in order and the search stops at the first hit.
            foreach (TreeNode rootNode in Nodes)
                {
                foundNode = FindMatchingDataNode (rootNode, dataNode);
                if (null != foundNode)
                    {
                    break;
                    }
                }

            if (null == foundNode)
                {
                return false;
                }

            foundNode.EnsureVisible();
            Select();
            // An already selected node is first deselected by clearing the whole selection, and
            // then selected on its own.
            if (SelectedNodes.Contains (foundNode))
                {
                SelectNode (null, false, false);
                }

            SelectNode (foundNode, false, false);

            return true;
            }
        }
    }
