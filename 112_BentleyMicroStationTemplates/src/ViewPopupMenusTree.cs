/*
 * Edits popup-menu customizations as a multi-select tree backed by data-tree nodes stored in
 * design files, and shows the selected nodes in a property grid created inside a host panel. Load
 * builds one top node per listed design file and fills menus recursively. Selection changes feed
 * the selected data nodes to the grid, and grid edits are written back to the design file. Cut,
 * copy and drag serialize the selection to the clipboard as XML tagged
 * "ViewPopupMenuToolsTreeNodes". Paste and drop first turn toolbox data into menu data, shift
 * sibling sort values, import the XML and rebuild the parent's children. Initialize must run after
 * construction, because ToolBar stays null until then.
 */
namespace Bentley.MicroStation.Templates
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using System.Xml;
    using System.IO;
    using System.Drawing;
    using System.Collections.Generic;

    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.UI;
    using Bentley.ECObjects.XML;
    using Bentley.Internal.MicroStation;
    using Bentley.MicroStation.Templates.Support;
    using Bentley.UI.Controls.WinForms;

    /// <summary>
    /// A tree of menu entries that also serves as the IPropertyGridParent for the grid it creates,
    /// passing itself to the TemplateDataGrid constructor in RefreshPropertyGridDisplay.
    /// </summary>
    public class ViewPopupMenusTree : MultiSelectTreeView, IPropertyGridParent
        {
        /// <summary>
        /// Host panel passed to the constructor; the property grid is added to its Controls, and
        /// ClearPropertyGrid empties all of its Controls.
        /// </summary>
        private Panel m_PropertiesPanel;
        /// <summary>
        /// Created lazily on the first visible refresh and disposed and set to null by
        /// ClearPropertyGrid; null means no grid currently exists and the next refresh builds a new
        /// one.
        /// </summary>
        private TemplateDataGrid m_PropertyGrid;
        /// <summary>
        /// A single filter instance, built once in the constructor and placed into the filter list
        /// of every grid this tree creates.
        /// </summary>
        private CategoryPropertyFilter m_PropertyGridFilter;
        /// <summary>
        /// Set only by Initialize; RefreshPropertyGridDisplay and LoadSelectedIntoClipboard call
        /// EnableTools on it without a null check, so Initialize must run before either.
        /// </summary>
        private ViewPopupMenusToolBar m_ToolBar = null;
        /// <summary>
        /// Undo mark opened by BeforeMultiInstanceChange and cleared by AfterMultiInstanceChange,
        /// bracketing one multi-instance edit made through the grid; it is replaced, not reset, on
        /// each new edit.
        /// </summary>
        private UndoMark m_marker = null;

        #region Constructor/Destructor/Accessors

        /// <summary>
        /// Only sets display and behaviour flags and the grid filter; no event handlers are
        /// attached here, which is left to Initialize.
        /// </summary>
        public ViewPopupMenusTree (Panel propertiesPanel)
            {
            this.Name = "ViewPopupMenusTree";

            this.AllowMultiSelect = true;
            this.ForeColor = SystemColors.WindowText;
            // No anchor node for shift-range selection exists until the user clicks one.
            this.BaseShiftModifierNode = null;

            this.ImageKey = CustomizeIcons.BLANK;
            this.SelectedImageKey = CustomizeIcons.BLANK;
            this.LabelEdit = true;

            // Selections must share a parent, which LoadSelectedIntoClipboard relies on when it
            // reselects the parent of the first selected node after a cut.
            this.SelectNodesMustHaveSameParent = true;

            this.Dock = DockStyle.Fill;

            this.AllowDrop = true;
            // DropTarget holds the pending drop node and hint; null means no valid drop is
            // pending, and HandleDragDrop does nothing in that state.
            this.DropTarget = null;
            // Auto-scroll is switched on only for the duration of a drag started in
            // HandleItemDrag.
            this.AutoScroll = false;

            this.AllowKeyboardNodeSelection = true;

            // Kept for the lifetime of the tree; every grid created later is docked into this
            // panel.
            m_PropertiesPanel = propertiesPanel;

            m_PropertyGridFilter = new CategoryPropertyFilter ();
            // Properties in this category are displayed read-only in each grid created by
            // RefreshPropertyGridDisplay.
            m_PropertyGridFilter.AddReadOnlyCategoryName ("AppToolReference");
            }

        internal ViewPopupMenusToolBar ToolBar
            {
            get
                {
                return this.m_ToolBar;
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

        #region Methods

        /// <summary>
        /// Tears down the grid in a fixed order: stop its instance change processing, dispose it,
        /// forget it, then empty the host panel. Does nothing when no grid exists, and the panel is
        /// cleared of all controls, not only the grid.
        /// </summary>
        public void ClearPropertyGrid ()
            {
            if (null != m_PropertyGrid)
                {
                m_PropertyGrid.ClearECInstanceChangeProcessing ();
                m_PropertyGrid.Dispose ();
                m_PropertyGrid = null;
                m_PropertiesPanel.Controls.Clear ();
                }
            }

        /// <summary>
        /// Empties the cached instance lists of every editable node shown in the grid, leaving
        /// read-only nodes untouched, then hands the current selection to the grid again. With no
        /// grid, or a grid showing no nodes, only the refresh runs.
        /// </summary>
        public void SyncyPropertyGridData ()
            {
            // nuke existing data for each tree node.
            if ((null != m_PropertyGrid) && (m_PropertyGrid.SelectedDataTreeNodes.Count > 0))
                {
                foreach (ECXDataTreeNode treeNodeData in m_PropertyGrid.SelectedDataTreeNodes)
                    {
                    if (! treeNodeData.IsReadOnly)
                        {
                        treeNodeData.ECInstanceList.Clear ();
                        }
                    }
                }

            // refresh property grid display now.
            RefreshPropertyGridDisplay ();
            }

        /// <summary>
        /// Replaces the tree's image list with a new 16 by 16 list built by MenuEntryNode; Load
        /// calls this again after Empty so icon keys resolve against a fresh list.
        /// </summary>
        internal void CreateAndInitializeImageList ()
            {
            Size imageSize = new Size (16, 16);
            this.ImageList = MenuEntryNode.CreateAndInitializeImageList (imageSize);
            }

        /// <summary>
        /// Attaches the tree's label-edit, expand, selection, key and drag-drop handlers, stores
        /// and initializes the toolbar, then creates the context menu. Each call attaches the
        /// handlers again, so a second call makes every event run its handler twice.
        /// </summary>
        internal void Initialize (ViewPopupMenusToolBar toolbar)
            {
            // create image list for display icons.
            this.CreateAndInitializeImageList ();

            // create tree events
            this.SelectNodesMustHaveSameParent = true;
            this.BeforeLabelEdit += new NodeLabelEditEventHandler (HandleBeforeLabelEdit);
            this.AfterLabelEdit += new NodeLabelEditEventHandler (HandleAfterLabelEdit);
            this.BeforeExpand += new TreeViewCancelEventHandler (HandleBeforeExpand);
            this.MultiSelectChanged += new MultiSelectTreeViewEventHandler (HandleTreeNodeSelection);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler (HandleKeyDown);
            this.DragOver += new DragEventHandler (HandleDragOver);
            this.ItemDrag += new ItemDragEventHandler (HandleItemDrag);
            this.DragDrop += new DragEventHandler (HandleDragDrop);
            this.DragLeave += new EventHandler (HandleDragLeave);

            // initialize tool bar
            this.m_ToolBar = toolbar;
            this.m_ToolBar.Initialize ();

            // create/configure new context menu
            ViewPopupMenusContextMenu contextMenu = new ViewPopupMenusContextMenu (this);
            // The menu is attached to the tree before its own Initialize runs, so it starts out as
            // the tree's active context menu.
            this.ContextMenuStrip = contextMenu;
            contextMenu.Initialize ();
            }

        /// <summary>
        /// Resolves icons lazily: leaf menu items are created by LoadMenuEntryNodeFromDataTree with
        /// the UNKNOWN image key, and this replaces that key for the direct children of menuNode
        /// using the tree's image list. Grandchildren keep UNKNOWN until their own parent is
        /// expanded. It is static so paste code can pass whichever tree owns the node.
        /// </summary>
        internal static void LoadDataForChildMenuTools (MultiSelectTreeView treeView, MenuEntryNode menuNode)
            {
            if (null == menuNode)
                {
                return;
                }
            // A node without children needs no work, and returning here also avoids a needless
            // BeginUpdate and EndUpdate pair.
            if (menuNode.GetNodeCount (false) < 1)  // no children.
                {
                return;
                }

            // Repainting is suspended while keys change so a large menu redraws once at EndUpdate.
            treeView.BeginUpdate ();

            foreach (MenuEntryNode node in menuNode.Nodes)
                {
                // Only placeholder keys are replaced; children whose key was already resolved or
                // assigned as a container icon are left as they are.
                if (String.Equals (node.ImageKey, CustomizeIcons.UNKNOWN))
                    {
                    node.SetImageKey (treeView.ImageList);
                    }
                }

            treeView.EndUpdate ();
            }

        /// <summary>
        /// Runs just before a node opens so its children show real icons when they first become
        /// visible; non-menu nodes and childless nodes are skipped.
        /// </summary>
        private void HandleBeforeExpand (object sender, TreeViewCancelEventArgs eventArgs)
            {
            MenuEntryNode treeNode = eventArgs.Node as MenuEntryNode;

            if ((null == treeNode) || (treeNode.GetNodeCount (false) == 0))
                return;

            LoadDataForChildMenuTools (this, treeNode);
            }

        /// <summary>
        /// Permits in-place renaming only for editable nodes of five types: NamedTool, PopupMenu,
        /// NamedToolRef, ApplicationToolRef and ApplicationTool. A null node, a non-menu node, a
        /// read-only node or any other type cancels the edit before the text box opens.
        /// </summary>
        private void HandleBeforeLabelEdit (object sender, NodeLabelEditEventArgs eventArgs)
            {
            if (null == eventArgs.Node)
                {
                eventArgs.CancelEdit = true;
                return;
                }

            MenuEntryNode nodeAtMouseClick = eventArgs.Node as MenuEntryNode;
            if ((nodeAtMouseClick == null) ||
                nodeAtMouseClick.IsReadOnly ||
                ((MenuEntryNodeType.NamedTool != nodeAtMouseClick.NodeType) &&
                 (MenuEntryNodeType.PopupMenu != nodeAtMouseClick.NodeType) &&
                 (MenuEntryNodeType.NamedToolRef != nodeAtMouseClick.NodeType) &&
                 (MenuEntryNodeType.ApplicationToolRef != nodeAtMouseClick.NodeType) &&
                 (MenuEntryNodeType.ApplicationTool != nodeAtMouseClick.NodeType)))
                {
                eventArgs.CancelEdit = true;
                }
            }

        /// <summary>
        /// Accepts a finished rename only after repeating the type and read-only checks, refusing a
        /// duplicate of certain sibling names and validating the text. Accepted names are written
        /// to the backing data node under an undo mark; a rename of a node with no data node is
        /// left in the tree only.
        /// </summary>
        private void HandleAfterLabelEdit (object sender, NodeLabelEditEventArgs eventArgs)
            {
            MenuEntryNode treeNodeToEdit = null;

            // WinForms passes a null Label when the user leaves the edit without changing the
            // text; an empty string is refused as well, so both cancel.
            if ((null == eventArgs.Node) || (null == eventArgs.Label) || (eventArgs.Label.Length < 1))
                {
                eventArgs.CancelEdit = true;
                }
            else
                {
                // can't rename anything that doesn't support names.
                treeNodeToEdit = eventArgs.Node as MenuEntryNode;
                if (((null == treeNodeToEdit) || treeNodeToEdit.IsReadOnly))
                    {
                    eventArgs.CancelEdit = true;
                    }
                else if ((MenuEntryNodeType.ApplicationTool != treeNodeToEdit.NodeType) &&
                        (MenuEntryNodeType.NamedTool != treeNodeToEdit.NodeType) &&
                        (MenuEntryNodeType.NamedToolRef != treeNodeToEdit.NodeType) &&
                        (MenuEntryNodeType.PopupMenu != treeNodeToEdit.NodeType) &&
                        (MenuEntryNodeType.ApplicationToolRef != treeNodeToEdit.NodeType))
                    {
                    eventArgs.CancelEdit = true;
                    }
                }

            // Past this point treeNodeToEdit is a non-null, editable menu node of an allowed type.
            if (eventArgs.CancelEdit)
                {
                return;
                }

            // make sure name doesn't match sibling name
            if (treeNodeToEdit.Parent.GetNodeCount (false) > 0)
                {
                foreach (MenuEntryNode node in treeNodeToEdit.Parent.Nodes)
                    {
                    if (node != treeNodeToEdit)
                        {
                        if ((MenuEntryNodeType.AppMenuItem == node.NodeType) ||
                            (MenuEntryNodeType.AppMenu == node.NodeType))
                            {
                            if (0 == String.Compare (node.Text, eventArgs.Label, true))
                                {
                                String nameMessage = String.Format (TemplateManager.GetLocalizedString ("RenameWarning_DuplicateName"), eventArgs.Label);
                                Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage (nameMessage, nameMessage, false);
                                eventArgs.CancelEdit = true;
                                return;
                                }
                            }
                        }
                    }
                }

            // make sure name is valid
            ECXDataTreeNode dataNode = treeNodeToEdit.DataTreeNode;
            if (null != dataNode)
                {
                // An invalid name cancels the edit, so the tree label reverts to the old text.
                if (! CustomizeDialog.ValidateName (eventArgs.Label))
                    {
                    eventArgs.CancelEdit = true;
                    return;
                    }

                // process name change - create our own undo marker
                UndoMark editMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_RenameItem"), true);
                if (null != editMarker)
                    {
                    dataNode.Name = eventArgs.Label;
                    dataNode.WriteToDesignFile (false);

                    editMarker.Clear ();
                    }
                }
            }

        /// <summary>
        /// Every selection change, including a selection becoming empty, refreshes the property
        /// grid with the new selection.
        /// </summary>
        private void HandleTreeNodeSelection (object sender, MultiSelectTreeViewEventArgs eventArgsIn)
            {
            RefreshPropertyGridDisplay ();
            }

        /// <summary>
        /// Handles Delete, Ctrl+X, Ctrl+C and Ctrl+V. Each key is marked handled and its key press
        /// suppressed so the tree's default handling does not also act on it, and the system beep
        /// sounds when GetEnableValue reports the action unavailable. The Control property is true
        /// whenever Ctrl is held, so for example Ctrl+Shift+C also copies.
        /// </summary>
        private void HandleKeyDown (object sender, KeyEventArgs eventArgs)
            {
            MultiSelectTreeView treeview = sender as MultiSelectTreeView;
            if (null == treeview)
                {
                return;
                }

            // Other keys fall through untouched and keep the tree's normal behaviour.
            if (eventArgs.KeyCode == Keys.Delete)
                {
                eventArgs.Handled = true;
                eventArgs.SuppressKeyPress = true;

                if ((treeview.SelectedNodes.Count > 0) && this.GetEnableValue (this.SelectedNodes, "ViewPopupMenuToolsTreeNodes", "Delete"))  // NOTRANS
                    {
                    // A null argument makes DeleteMenuTreeNodes delete the whole current
                    // selection.
                    DeleteMenuTreeNodes (null);
                    }
                else
                    {
                    System.Console.Beep ();
                    }
                }
            else if ((eventArgs.KeyCode == Keys.X) && (eventArgs.Control))
                {
                eventArgs.Handled = true;
                eventArgs.SuppressKeyPress = true;

                if ((treeview.SelectedNodes.Count > 0) && this.GetEnableValue (this.SelectedNodes, "ViewPopupMenuToolsTreeNodes", "Cut"))  // NOTRANS
                    {
                    // Cut needs an undo mark because LoadSelectedIntoClipboard deletes the nodes
                    // from the design file and sets the mark's Modified flag.
                    UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);
                    LoadSelectedIntoClipboard (true, undoMarker);
                    undoMarker.Clear ();
                    }
                else
                    {
                    System.Console.Beep ();
                    }
                }
            else if ((eventArgs.KeyCode == Keys.C) && (eventArgs.Control))
                {
                eventArgs.Handled = true;
                eventArgs.SuppressKeyPress = true;

                if ((treeview.SelectedNodes.Count > 0) && this.GetEnableValue (this.SelectedNodes, "ViewPopupMenuToolsTreeNodes", "Copy"))  // NOTRANS
                    {
                    // Copy changes no design data, so no undo mark is created;
                    // LoadSelectedIntoClipboard uses the marker only when cutting, so null is
                    // acceptable here.
                    LoadSelectedIntoClipboard (false, null);
                    }
                else
                    {
                    System.Console.Beep ();
                    }
                }
            else if ((eventArgs.KeyCode == Keys.V) && (eventArgs.Control))
                {
                eventArgs.Handled = true;
                eventArgs.SuppressKeyPress = true;

                // Paste needs exactly one selected node, which becomes the paste location.
                if ((treeview.SelectedNodes.Count == 1) && this.GetEnableValue (this.SelectedNodes, "ViewPopupMenuToolsTreeNodes", "Paste"))  // NOTRANS
                    {
                    UndoMark undoMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);
                    // Pasted entries go in as children of the selected node, and passing true
                    // makes toolbox application tool references arrive as copied commands rather
                    // than references.
                    PasteFromClipboard (this.SelectedNodes[0], undoMarker, DropHints.InsertAsChild, true);
                    undoMarker.Clear ();
                    }
                else
                    {
                    System.Console.Beep ();
                    }
                }
            }

        /// <summary>
        /// Decides the drop effect and the pending DropTarget on each mouse move over the tree. It
        /// reads the system clipboard instead of eventArgs.Data; HandleItemDrag puts the dragged
        /// nodes on the clipboard before starting the drag, so for drags begun in this tree both
        /// hold the same data. Any rejected case leaves the effect None and DropTarget null.
        /// </summary>
        private void HandleDragOver (object sender, DragEventArgs eventArgs)
            {
            // Starting from None means every early return below refuses the drop.
            eventArgs.Effect = DragDropEffects.None;  // assume no drop allowed unless one of the cases below match

            // see what type of data is set for clipboard
            IDataObject data = Clipboard.GetDataObject ();
            if (null == data)
                {
                this.DropTarget = null;
                return;
                }

            // A clipboard holding no node data yields null here and the drop is refused.
            ClipBoardNodeData cbData = (ClipBoardNodeData)data.GetData (typeof (ClipBoardNodeData));

            // are we dragging tools from the tool box, or into it from another location?
            if ((null == cbData) || (! (cbData.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes") || cbData.DataDescription.Equals ("ToolBoxTreeNodes"))))
                {
                this.DropTarget = null;
                return;
                }

            // get the target node
            Point mousePoint = new Point (eventArgs.X, eventArgs.Y);
            // DragEventArgs X and Y are screen coordinates, so they are converted before
            // hit-testing the tree.
            mousePoint = this.PointToClient (mousePoint);
            bool containsLeafNodes = false;

            TreeNode targetTreeNode = this.GetNodeAt (mousePoint);
            if (null == targetTreeNode)
                {
                this.DropTarget = null;
                return;
                }

            // disable drops onto application and resource menu items and into the volatile cache
            MenuEntryNode targetMenuNode = targetTreeNode as MenuEntryNode;
            if (null == targetMenuNode)
                {
                this.DropTarget = null;
                return;
                }
            // AppMenuItem, RscMenuItem and Volatile targets never accept drops.
            if ((targetMenuNode.NodeType == MenuEntryNodeType.AppMenuItem) ||
                (targetMenuNode.NodeType == MenuEntryNodeType.RscMenuItem) ||
                (targetMenuNode.NodeType == MenuEntryNodeType.Volatile))
                {
                this.DropTarget = null;
                return;
                }

            // disable drops into read-only files
            if (MenuEntryNodeType.NamedTool == targetMenuNode.NodeType ||
                MenuEntryNodeType.PopupMenu == targetMenuNode.NodeType ||
                MenuEntryNodeType.NamedToolRef == targetMenuNode.NodeType)
                {
                // For these container types the backing data must exist and lie in the active
                // file; other target types are not checked here.
                if (null == targetMenuNode.DataTreeNode || ! targetMenuNode.DataTreeNode.IsInActiveFile)
                    {
                    this.DropTarget = null;
                    return;
                    }
                }

            // set the drop effect that will be allowed at this drop target if
            // it appears to be a valid drop target node type.
            if (cbData.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes"))
                {
                // When CustomizeDialog reports the target among the dragged nodes, no effect is
                // set and the drop is refused.
                if (! CustomizeDialog.TargetNodeIsInDragCollection (this.SelectedNodes, targetMenuNode))
                    {
                    // go ahead and perform the same operation that would happen in 'HandleDragDrop' in order
                    // to determine if the drop effect should be Move or Copy
                    if ((null != cbData) && (cbData.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes")))
                        {
                        // Example: dragging only leaf items over a Volatiles node leaves the
                        // effect None, while dragging any container onto it is allowed.
                        if (! ClipboardContainsMenuItems (cbData) || (targetMenuNode.NodeType != MenuEntryNodeType.Volatiles))  // cannot drop only menu items onto volatiles nodes.
                            {
                            // Whether the data holds only leaf items is passed to
                            // DetermineDropHints, which uses it to block above and below drops in
                            // a root menu.
                            containsLeafNodes = ClipboardContainsMenuItems (cbData);

                            // Bit 8 of KeyState is the Ctrl key in WinForms drag events; Copy is
                            // chosen only if the source also allows it.
                            if ((8 == (eventArgs.KeyState & 8)) && (0 != (eventArgs.AllowedEffect & DragDropEffects.Copy)))  // ctrl key depressed == copy
                                {
                                eventArgs.Effect = DragDropEffects.Copy;
                                }
                            else if (0 != (eventArgs.AllowedEffect & DragDropEffects.Move))
                                {
                                // A move deletes its sources, so any read-only node in the
                                // selection or beneath it refuses the move; holding Ctrl to copy
                                // is still allowed.
                                if (this.AnyMenuDragNodeNotInActiveFile (this.SelectedNodes))
                                    {
                                    eventArgs.Effect = DragDropEffects.None;
                                    }
                                else
                                    {
                                    eventArgs.Effect = DragDropEffects.Move;
                                    }
                                }
                            }
                        }
                    }
                }
            else 
                {
                // drops from the toolbox require copy to be allowed
                if (0 != (eventArgs.AllowedEffect & DragDropEffects.Copy))
                    {
                    // Toolbox data carries its own leaf flag, so no XML parsing is needed here.
                    containsLeafNodes = cbData.ContainsLeafNodes;

                    if ((8 == (eventArgs.KeyState & 8)) && (0 != (eventArgs.AllowedEffect & DragDropEffects.Copy)))  // ctrl key depressed == copy
                        {
                        eventArgs.Effect = DragDropEffects.Copy;
                        }
                    else if (0 != (eventArgs.AllowedEffect & DragDropEffects.Move))
                        {
                        eventArgs.Effect = DragDropEffects.Move;
                        }
                    }
                }

            // If an allowable drop effect was determined, determine where in the target node
            // rectangle the mouse lies, and set the drop node and drag under tree node state variablse
            // appropriately.
            if (DragDropEffects.None != eventArgs.Effect)
                {
                // determine the relative position of the mouse in the target node.
                double targetPosition = this.GetPositionRelativeToNodeHeight (mousePoint, targetTreeNode);

                // determine whether the drag position is "Under" the target node or is an "append/child drop" and set the
                // appropriate TreeNode member and drawInNodeBounds.
                DropHints dropHints = DetermineDropHints (targetTreeNode, targetMenuNode.DataTreeNode, targetPosition, containsLeafNodes);
                // The node and hint saved here are what HandleDragDrop acts on, so the last
                // drag-over before the drop decides where data goes.
                DropNodeData dropTarget = new DropNodeData (targetTreeNode, dropHints);
                this.DropTarget = dropTarget;
                }
            else
                {
                this.DropTarget = null;
                }
            }

        /// <summary>
        /// Begins a drag of the current selection, but only when customizations are loaded from the
        /// active file and no selected node is a Volatile node. The selection is copied to the
        /// clipboard and read back, and the drag runs with Copy and Move allowed. DoDragDrop blocks
        /// until the drop or cancel, after which the pending target and auto-scroll are reset.
        /// </summary>
        private void HandleItemDrag (object sender, ItemDragEventArgs e)
            {
            if (! TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
                {
                return;
                }
            // get the dragged treenode
            System.Windows.Forms.TreeNode treeNode = e.Item as System.Windows.Forms.TreeNode;
            if (null == treeNode)
                {
                return;
                }

            // Refuse to start a menu node drag if any selected node is a volatile node.
            foreach (MenuEntryNode menunode in this.SelectedNodes)
                {
                if (MenuEntryNodeType.Volatile == menunode.NodeType)
                    {
                    return;
                    }
                }

            // Starting a drag replaces whatever the user had on the clipboard with the selected
            // nodes.
            this.LoadSelectedIntoClipboard (false, null);
            this.DropTarget = null;

            IDataObject clipboardContents = Clipboard.GetDataObject ();
            if (null == clipboardContents)
                {
                return;
                }

            ClipBoardNodeData cbData = (ClipBoardNodeData)clipboardContents.GetData (typeof (ClipBoardNodeData));
            if (null == cbData)
                {
                return;
                }

            this.AutoScroll = true;
            // DragOver and DragDrop on this tree run during this call, so the clean-up below
            // happens only after the drop has been processed.
            this.DoDragDrop (cbData, DragDropEffects.Copy | DragDropEffects.Move);
            this.DropTarget = null;
            this.AutoScroll = false;
            }

        /// <summary>
        /// Performs the drop at the target saved by the last HandleDragOver. Data from this tree is
        /// pasted after removing the sources when moving; toolbox data is only pasted. Both paths
        /// paste through PasteFromClipboard under an undo mark.
        /// </summary>
        private void HandleDragDrop (object sender, DragEventArgs eventArgs)
            {
            if (null == this.DropTarget)
                return;

            DropHints dropHints = this.DropTarget.Hints;
            TreeNode dropNode = this.DropTarget.DropNode;
            // Cleared before any check so a failed drop cannot leave a stale target for a later
            // one.
            this.DropTarget = null;

            // get the clipboard data
            if (! eventArgs.Data.GetDataPresent (typeof (ClipBoardNodeData)))
                return;

            ClipBoardNodeData cbDataArg = (ClipBoardNodeData) eventArgs.Data.GetData (typeof (ClipBoardNodeData));
            if ((null == cbDataArg) || (! (cbDataArg.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes") || cbDataArg.DataDescription.Equals ("ToolBoxTreeNodes"))))
                return;

            MenuEntryNode dropMenuNode = dropNode as MenuEntryNode;
            if (null == dropMenuNode)
                return;

            // if dragging menu tree items within the menu tree, handle removal after dropping into new location
            if (cbDataArg.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes"))
                {
                // disallow move & copy if the target is a child of one of the drag nodes
                if (CustomizeDialog.TargetNodeIsInDragCollection (this.SelectedNodes, dropMenuNode))
                    {
                    return;
                    }

                if ((null != cbDataArg) && (cbDataArg.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes")))
                    {
                    BeginUpdate ();

                    // One mark spans both the removal of the sources and the paste, so the move
                    // forms a single change.
                    UndoMark pasteMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_MenuDragDrop"), true);
                    if (eventArgs.Effect == DragDropEffects.Move)
                        {
                        // remove old nodes... make sure loop iterates in decreasing order as nodes get deleted.
                        for (int i = this.SelectedNodes.Count - 1; i >= 0; i--)
                            {
                            MenuEntryNode node = this.SelectedNodes[i] as MenuEntryNode;
                            if ((null != node) && (! node.IsReadOnly))
                                {
                                node.DataTreeNode.DeleteFromDesignFile (true);
                                DeleteNode (node);
                                }
                            }
                        }

                    EndUpdate ();

                    // paste into new locations
                    PasteFromClipboard (dropMenuNode, pasteMarker, dropHints, (eventArgs.Effect != DragDropEffects.Move));
                    pasteMarker.Clear ();
                    }
                }
            else
                {
                // Toolbox drops never delete from the toolbox. A Move pastes with false, so
                // application tool references become reference items; a Copy pastes with true, so
                // they become copied command items.
                UndoMark pasteMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_MenuDragDrop"), false);
                if (eventArgs.Effect == DragDropEffects.Move)
                    {
                    PasteFromClipboard (dropMenuNode, pasteMarker, dropHints, false);
                    }
                else
                    {
                    PasteFromClipboard (dropMenuNode, pasteMarker, dropHints, true);
                    }
                pasteMarker.Clear ();
                }
            }

        /// <summary>
        /// Leaving the tree discards the pending target so the drop highlight and a later drop do
        /// not use it.
        /// </summary>
        private void HandleDragLeave (Object sender, EventArgs eventArgs)
            {
            this.DropTarget = null;
            }
        #endregion

        #region Control Supporting Methods

        /// <summary>
        /// Builds the list handed to the property grid from the selected nodes, swapping each
        /// wrapper for its underlying tool data node. Selected nodes with no data node are left
        /// out, so the list can be shorter than the selection. Instances are marked read-only in
        /// place when customizations are not loaded from the active file, for AppMenu and RscMenu
        /// nodes, and for data with an ElementID of 0.
        /// </summary>
        private ArrayList CollectDataFromSelectedTreeNodes ()
            {
            ArrayList treeNodeDataList = new ArrayList ();

            foreach (MenuEntryNode node in this.SelectedNodes)
                {
                // make sure node is associated with underlying data
                ECXDataTreeNode dataNode = node.DataTreeNode;
                if (null != dataNode)
                    {
                    // get underlying true data node
                    ECXDataTreeNode menuDataNode = GetMenuDataNode (node.DataTreeNode);

                    // application and resource menus, elements that are not stored yet and all elements when
                    // customizations are not loaded from the active file are readonly.
                    if (! TemplateExtensionManager.LoadUICustomizationsFromActiveFile ||
                        (MenuEntryNodeType.AppMenu == node.NodeType) || (MenuEntryNodeType.RscMenu == node.NodeType) ||
                        (node.DataTreeNode.ElementID == 0))
                        {
                        // The read-only flag is set on the instances themselves, so it stays on
                        // them after this method returns.
                        foreach (IECInstance instance in menuDataNode.ECInstanceList)
                            {
                            ECInstance ecInstance = (ECInstance)instance;
                            ecInstance.IsReadOnly = true;
                            }
                        }
                    treeNodeDataList.Add (menuDataNode);
                    }
                }
            return treeNodeDataList;
            }

        /// <summary>
        /// Shows the current selection in the property grid, creating the grid and its event
        /// subscriptions the first time; later calls reuse the grid and only replace the data.
        /// Hidden trees skip the work entirely, and an empty selection is passed as an empty list.
        /// </summary>
        private void RefreshPropertyGridDisplay ()
            {
            if (! this.Visible)
                return;

            // always enable tools
            this.ToolBar.EnableTools ();

            // clear the tools property grid as well
            if (null == m_PropertyGrid)
                {
                // The tools tab grid in the shared panel is cleared only when this tree has no
                // grid yet, just before its own grid is added to the same panel.
                EditToolsControl.ClearToolsTabPropertyGrid (m_PropertiesPanel);
                }


            ArrayList nodesSelected = this.CollectDataFromSelectedTreeNodes ();

            if (null == m_PropertyGrid)
                {
                // create property grid control, set source data
                ECFilterList filters = null;

                filters = new ECFilterList ();
                filters.Add (m_PropertyGridFilter);

                // Each new grid receives the shared read-only filter and this tree as its parent;
                // three change events are subscribed right after.
                m_PropertyGrid = new TemplateDataGrid (filters, TemplateExtensionManager.MenuProviders, "ToolBox_Editor", "menuPropertyGridState", this, false);  // NOTRANS
                m_PropertyGrid.DataGridDataChanged += new TemplateDataGridDataChangedEventHandler (this.HandlePropertyGridValueChanged);
                m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler (BeforeMultiInstanceChange);
                m_PropertyGrid.AfterMultiInstanceChange += new AfterMultiInstanceChangeEventHandler (AfterMultiInstanceChange);
                m_PropertyGrid.Dock = DockStyle.Fill;

                // add control to panel
                m_PropertiesPanel.Controls.Add (m_PropertyGrid);
                }

            // display the data to edit.
            m_PropertyGrid.SetDataToEdit (nodesSelected);
            }

        /// <summary>
        /// Opens the undo mark that AfterMultiInstanceChange clears, so each grouped edit from the
        /// grid sits between the two events.
        /// </summary>
        private void BeforeMultiInstanceChange (Object sender, ECMultiInstanceChangeEventArgs args)
            {
            m_marker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_ToolUpdate"), true);
            }

        /// <summary>
        /// Clears the undo mark opened before the edit, then recomputes the icon key of each
        /// selected node from its edited data; icons are skipped when no image list exists.
        /// </summary>
        private void AfterMultiInstanceChange (Object sender, ECMultiInstanceChangeEventArgs args)
            {
            if (m_marker != null)
                {
                m_marker.Clear ();
                }
            
            if (this.ImageList != null)
                {
                foreach (MenuEntryNode treenode in this.SelectedNodes)
                    {
                    treenode.SetImageKey (this.ImageList);
                    }
                }
            }

        /// <summary>
        /// Writes the data node owning the changed instance back to the design file. Nothing
        /// happens when the customize dialog is closed, the event data is incomplete, or the
        /// instance's reference object is not a data tree node.
        /// </summary>
        private void HandlePropertyGridValueChanged (Object sender, ECPropertyValueChangedEventArgs args)
            {
            // check preconditions
            if (null == TemplateManager.CustomizeDialog)
                { return; }

            // get to the instance the customize tree node is stored as
            if ((null == args) || (null == args.PropertyValue) || (null == args.PropertyValue.Instance))
                return;

            // get data node storing instance
            ECXDataTreeNode dataNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            if (null == dataNode)
                return;

            // disable further processing while writing the data back to the design file
            bool enableRefresh = m_PropertyGrid.AllowRefreshes;
            // Grid refreshes are switched off during the write and then restored to their earlier
            // value rather than forced on, so a caller that had them off keeps them off.
            m_PropertyGrid.AllowRefreshes = false;
            dataNode.WriteToDesignFile (false);
            m_PropertyGrid.AllowRefreshes = enableRefresh;
            }

        /// <summary>
        /// Reports whether a toolbar or menu command is available for the given nodes; an
        /// unrecognised command name returns false. Cut, Copy and Delete are all refused if a Root
        /// or Volatiles node is in the list, and a read-only node refuses Cut and Delete but still
        /// allows Copy. Example: two selected siblings, one read-only, give Copy true and Cut
        /// false.
        /// </summary>
        internal Boolean GetEnableValue (IList nodesToProcess, String clipBoardDataDescription, String toolTypeName)
            {
            if (toolTypeName.Equals ("NewGroup"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    // The exact type comparison means an object of a class derived from
                    // MenuEntryNode does not qualify.
                    if (typeof (MenuEntryNode) == nodesToProcess[0].GetType ())
                        {
                        MenuEntryNode node = nodesToProcess[0] as MenuEntryNode;
                        if (! node.IsReadOnly)
                            {
                            return true;
                            }
                        }
                    }
                }
            else if (toolTypeName.Equals ("NewItem"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    if (typeof (MenuEntryNode) == nodesToProcess[0].GetType ())
                        {
                        MenuEntryNode node = nodesToProcess[0] as MenuEntryNode;
                        if (! node.IsReadOnly)
                            {
                            return true;
                            }
                        }
                    }
                }
            else if (toolTypeName.Equals ("Cut") || toolTypeName.Equals ("Delete") || toolTypeName.Equals ("Copy"))
                {
                if (0 < nodesToProcess.Count)
                    {
                    Boolean checkForDelete = true;
                    Boolean checkForCut = true;
                    Boolean checkForCopy = true;

                    // Each listed item must be a MenuEntryNode, because the foreach cast throws
                    // for any other type.
                    foreach (MenuEntryNode node in nodesToProcess)
                        {
                        // One Root or Volatiles node disables all three commands and ends the
                        // scan.
                        if ((MenuEntryNodeType.Root == node.NodeType) || (MenuEntryNodeType.Volatiles == node.NodeType))
                            {
                            // The root of the tree and the Volatiles nodes cannot be removed.
                            checkForDelete = false;
                            checkForCut = false;
                            checkForCopy = false;
                            break;
                            }
                        if (node.IsReadOnly)
                            {
                            checkForCut = false;
                            checkForDelete = false;
                            }
                        }
                    if (0 == String.Compare (toolTypeName, "Cut"))
                        {
                        return checkForCut;
                        }
                    else if (0 == String.Compare (toolTypeName, "Copy"))
                        {
                        return checkForCopy;
                        }
                    else if (0 == String.Compare (toolTypeName, "Delete"))
                        {
                        return checkForDelete;
                        }
                    }
                }
            else if (toolTypeName.Equals ("Paste"))
                {
                // Can paste if just one item selected and it is not read-only
                // and the clipboard contains data from the menu tool tree or the toolbox
                if (1 == nodesToProcess.Count)
                    {
                    if (typeof (MenuEntryNode) == nodesToProcess[0].GetType ())
                        {
                        MenuEntryNode node = nodesToProcess[0] as MenuEntryNode;
                        if (node.IsReadOnly)
                            return false;

                        // verify that the clipboard contains the proper data
                        IDataObject data = Clipboard.GetDataObject ();

                        // With no clipboard data object at all, the check is skipped and Paste is
                        // reported enabled; PasteFromClipboard then returns without pasting.
                        if (null != data)
                            {
                            ClipBoardNodeData cbData = (ClipBoardNodeData)data.GetData (typeof (ClipBoardNodeData));
                            // Clipboard data from this tree or from the toolbox is accepted; any
                            // other description disables Paste.
                            if ((null == cbData) || (! (cbData.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes") || cbData.DataDescription.Equals("ToolBoxTreeNodes"))))
                                {
                                return false;
                                }
                            }

                        return true;
                        }
                    }
                }
            else if (toolTypeName.Equals ("PasteRef"))
                {
                if (1 == nodesToProcess.Count)
                    {
                    if (typeof (MenuEntryNode) == nodesToProcess[0].GetType ())
                        {
                        MenuEntryNode node = nodesToProcess[0] as MenuEntryNode;
                        if (node.IsReadOnly)
                            {
                            return false;
                            }
                        // Availability depends only on whether the clipboard holds application
                        // tool references, as reported by CustomizeDialog.
                        return CustomizeDialog.ClipboardDataContainsAppToolRefs();
                        }
                    }
                }
            else if (toolTypeName.Equals ("Rename"))
                {
                // can only rename one node at a time, and only if it is not read-only.
                if ((1 == nodesToProcess.Count) && (typeof (MenuEntryNode) == nodesToProcess[0].GetType ()))
                    {
                    MenuEntryNode node = nodesToProcess[0] as MenuEntryNode;
                    if (! node.IsReadOnly)
                        {
                        return true;
                        }
                    else
                        {
                        return false;
                        }
                    }
                }
            else if (toolTypeName.Equals ("Move"))
                {
                // can only move one node at a time, and only if it is not read-only
                // and not a root or volatiles node.
                if ((1 == nodesToProcess.Count) && (typeof (MenuEntryNode) == nodesToProcess[0].GetType ()))
                    {
                    MenuEntryNode node = nodesToProcess[0] as MenuEntryNode;
                    if (node.IsReadOnly)
                        {
                        return false;
                        }
                    // Root and Volatiles nodes have fixed positions, matching the refusal in
                    // MoveMenuNode.
                    if ((node.NodeType != MenuEntryNodeType.Root) &&
                        (node.NodeType != MenuEntryNodeType.Volatiles))
                        {
                        return true;
                        }
                    }
                }
            // Reached for unknown commands and for every case above whose conditions were not met,
            // such as a multi-node selection for NewItem.
            return false;
            }


        /// <summary>
        /// To get tool properties, get the tool node stored in the menu items, not the
        /// menu item node itself.
        /// </summary>
        internal ECXDataTreeNode GetMenuDataNode (ECXDataTreeNode inputDataNode)
            {
            // A null input returns null, and the Tag is used only when its runtime type is exactly
            // ECXDataTreeNode, not a derived class.
            if (null == inputDataNode)
                {
                return null;
                }
            ECXDataTreeNode retVal = null;
            // possible this is a tool wrapper.

            retVal = ((inputDataNode.Tag != null) && (inputDataNode.Tag.GetType () == typeof (ECXDataTreeNode))) ?
                (ECXDataTreeNode)inputDataNode.Tag : inputDataNode;

            return retVal;
            }

        /// <summary>
        /// Loads the tree with data from the data tree. Each recursive call to load adds the
        /// data in a branch to the applicable directory in the tree.
        /// </summary>
        /// <param name="treeNodes">The root node or some lesser subnode to which nodes will be added.</param>
        /// <param name="dataNodes">List of data nodes to load.</param>
        private void LoadMenuEntryNodeFromDataTree (TreeNodeCollection treeNodes, ECXDataTreeNodeCollection dataNodes)
            {
            // An empty collection returns at once, which also ends the recursion at leaves.
            if (dataNodes.Count < 1)
                {
                return;
                    }
            foreach (ECXDataTreeNode dataNode in dataNodes)
                {
                MenuEntryNode newTreeNode = null;

                // Containers get their icon now and are filled depth-first; leaf items get the
                // UNKNOWN key, which LoadDataForChildMenuTools replaces when their parent expands.
                // Collection order is kept in the tree.
                if (dataNode.AllowChildren)
                    {
                    // allow children attribute = menu container.
                    string imageKey = MenuEntryNode.GetMenuContainerImageKey (dataNode, this.ImageList);
                    newTreeNode = new MenuEntryNode (dataNode, imageKey, imageKey);
                    treeNodes.Add (newTreeNode);

                    // load children via recursion
                    if (dataNode.GetNodeCount (false) > 0)
                        {
                        LoadMenuEntryNodeFromDataTree (newTreeNode.Nodes, dataNode.Nodes);
                        }
                    }
                else
                    {
                    // allow children = false, menu item node.
                    newTreeNode = new MenuEntryNode (dataNode, CustomizeIcons.UNKNOWN, CustomizeIcons.UNKNOWN);
                    treeNodes.Add (newTreeNode);
                    }
                }
            }

        /// <summary>
        /// The grid is released before the nodes are removed, so the grid is gone before the nodes
        /// whose data it displayed.
        /// </summary>
        public void Empty ()
            {
            this.ClearPropertyGrid ();

            // clear nodes
            this.ClearNodes ();
            }

        /// <summary>
        /// Fills the tree with one top node per design file taken from two configuration variables,
        /// the dgnlib list first and then the system list, so that order sets the order of the file
        /// nodes. Files without an entry in the data tree's file list or not flagged for the
        /// customize dialog are skipped. Without clearFirst, new nodes are appended after the
        /// existing ones.
        /// </summary>
        public void Load (bool clearFirst)
            {
            this.BeginUpdate ();

            ECXDataTree treeNodeDataTree = TemplateExtensionManager.ViewPopupMenuDataTree;
            if (clearFirst)
                {
                this.Empty ();
                // Empty drops the tree's nodes, and a fresh default image list is built so later
                // icon keys resolve against it.
                this.CreateAndInitializeImageList ();   // cleared empty, reinitialize to default.
                }

            FileNameList designFilesInAttachmentOrder = new FileNameList ();
            designFilesInAttachmentOrder.LoadUsingCfgVariable (treeNodeDataTree.DgnlibListVar, false);
            designFilesInAttachmentOrder.LoadUsingCfgVariable (treeNodeDataTree.SystemDgnlibListVar, false);

            // add a tree node for each design file shown in the customize dialog
            foreach (FileName filename in designFilesInAttachmentOrder)
                {
                DgnFileEntry dgnFileEntry = TemplateExtensionManager.ViewPopupMenuDataTree.FileList.GetEntryByName (filename.StoredName);
                if ((null != dgnFileEntry) && dgnFileEntry.DisplayInCustomizeDialog)
                    {
                    // Read-only files get the reference icon and writable files the design file
                    // icon.
                    string imageKey = dgnFileEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;
                    MenuEntryNode dgnFileTreeViewNode = new MenuEntryNode (dgnFileEntry, imageKey, imageKey);

                    if (dgnFileEntry.GetNodeCount (false) > 0)
                        {
                        this.LoadMenuEntryNodeFromDataTree (dgnFileTreeViewNode.Nodes, dgnFileEntry.Nodes);
                        }

                    // Each file node is fully populated before being added, and BeginUpdate keeps
                    // the tree from redrawing until EndUpdate.
                    this.Nodes.Add (dgnFileTreeViewNode);
                    }
                }

            this.EndUpdate ();
            }

        /// <summary>
        /// Adds to a new container's data one instance of the base UI class, marked as a
        /// ContextContainer with an empty show and hide criteria.
        /// </summary>
        private void CreateDefaultMenuContextData (ECXDataTreeNode newMenuDataNode)
            {
            IECSchema ustnSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass customToolClass = ustnSchema.GetClass (BaseUIExtender.BaseClassName);
            IECInstance toolInstance = customToolClass.CreateInstance ();

            toolInstance["UIType"].StringValue = "ContextContainer";
            toolInstance["ContextContainer.ShowHideCriteria"].StringValue = String.Empty;

            newMenuDataNode.ECInstanceList.Add (toolInstance);
            }

        /// <summary>
        /// Adds to a new menu's data one instance of the base UI class, marked as a ContextMenu
        /// with priority 700.
        /// </summary>
        private void CreateDefaultMenuData (ECXDataTreeNode newMenuDataNode)
            {
            IECSchema ustnSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass customToolClass = ustnSchema.GetClass (BaseUIExtender.BaseClassName);
            IECInstance toolInstance = customToolClass.CreateInstance ();

            toolInstance["UIType"].StringValue = "ContextMenu";
            toolInstance["ContextMenu.Priority"].IntValue = 700;

            newMenuDataNode.ECInstanceList.Add (toolInstance);
            }

        /// <summary>
        /// Adds to a new menu item's data one instance of the base UI class, a ContextMenuItem with
        /// priority 700, type 3 and the literal command string "null".
        /// </summary>
        private void CreateDefaultMenuItemData (ECXDataTreeNode newMenuDataNode)
            {
            IECSchema ustnSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass customToolClass = ustnSchema.GetClass (BaseUIExtender.BaseClassName);
            IECInstance toolInstance = customToolClass.CreateInstance ();

            toolInstance["UIType"].StringValue = "ContextMenuItem";
            toolInstance["ContextMenuItem.Priority"].IntValue = 700;
            toolInstance["ContextMenuItem.Type"].IntValue = 3;
            toolInstance["ContextMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue = "null";

            newMenuDataNode.ECInstanceList.Add (toolInstance);
            }

        /// <summary>
        /// Starts in-place renaming unless the node is null, not a menu entry, read-only, or a
        /// separator labelled "-"; BeforeLabelEdit then applies its own type checks.
        /// </summary>
        internal void BeginMenuNodeRename (TreeNode node)
            {
            if (null == node)
                {
                return;
                }

            MenuEntryNode meNode = node as MenuEntryNode;

            if ((null == meNode) || meNode.IsReadOnly || meNode.Text.Equals ("-"))
                {
                return;
                }
            node.BeginEdit ();
            }

        /// <summary>
        /// Adds a new context container near the selected node and returns it, or null for a
        /// read-only selection. A Root or container selection appends the new node as its last
        /// child; a leaf selection inserts it right after the leaf with the next sort value and
        /// renumbers the later siblings. The new node is written, selected, and put into rename
        /// mode.
        /// </summary>
        internal MenuEntryNode CreateNewContext (MenuEntryNode selectedTreeNode, ref UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner newNodeOwner = null;
            MenuEntryNode newTreeNodeParent = null;
            int newSortValue = -1;
            // The starting index is overwritten in every branch below.
            int insertIndex = 1;
            ECXDataTreeNode newMenuDataNode = null;

            // prohibited in read-only nodes
            if (selectedTreeNode.IsReadOnly)
                {
                return null;
                }

            // fix up node collection
            if (MenuEntryNodeType.Root == selectedTreeNode.NodeType)
                {
                newTreeNodeParent = selectedTreeNode;
                insertIndex = newTreeNodeParent.GetNodeCount (false);
                newNodeOwner = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                newTreeNodeParent = selectedTreeNode;
                insertIndex = newTreeNodeParent.GetNodeCount (false);
                newNodeOwner = newTreeNodeParent.DataTreeNode;
                }
            else
                {
                // Example: a leaf at index 2 with sort value 5, followed by two siblings, gives
                // the new node index 3 and sort value 6, and the two siblings get 7 and 8.
                newTreeNodeParent = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;

                newSortValue = selectedTreeNode.DataTreeNode.SortValue + 1;
                newNodeOwner = selectedTreeNode.DataTreeNode.Parent;

                // adjust sort value of each node following newly inserted node.
                int postInsertSortValue = newSortValue + 1;
                // The loop runs before the insert, so indices from insertIndex onward still refer
                // to the siblings that follow the selected leaf.
                for (int i = insertIndex; i < newTreeNodeParent.GetNodeCount (false); i++)  // still does not have new node added.
                    {
                    MenuEntryNode tempTreeViewNode = newTreeNodeParent.Nodes[i] as MenuEntryNode;
                    ECXDataTreeNode dataNode = tempTreeViewNode.DataTreeNode;

                    if (null != dataNode)
                        {
                        dataNode.SortValue = postInsertSortValue++;
                        dataNode.WriteToDesignFile (false);
                        // The mark is flagged for each rewritten sibling so the caller's undo step
                        // records the renumbering.
                        marker.Modified = true;
                        }
                    }
                }

            // Create new Menu data
            string nextName = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString("LABEL_NewMenu"), newNodeOwner);  // NOTRANS
            // The name is chosen to be unique among the owner's children, and the trailing
            // argument here differs from the one CreateNewMenuItem passes.
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.ViewPopupMenuDataTree, nextName, newNodeOwner, newSortValue, true);
            if (null == newMenuDataNode)
                {
                return null;
                }
            // Default data for a context container.
            this.CreateDefaultMenuContextData (newMenuDataNode);
            // add a node.
            MenuEntryNode newContextNode = new MenuEntryNode (newMenuDataNode, CustomizeIcons.FOLDER, CustomizeIcons.FOLDER);
            // The tree node is inserted at the index computed above, matching the sort position
            // given to the data node.
            newTreeNodeParent.Nodes.Insert (insertIndex, newContextNode);

            // write new metadata to design file.
            newMenuDataNode.WriteToDesignFile (false);
            marker.Modified = true;
            newContextNode.EnsureVisible ();
            SelectNode (newContextNode, false, false);
            // The new node is renamed straight away, and BeginMenuNodeRename and BeforeLabelEdit
            // decide whether editing opens.
            BeginMenuNodeRename (newContextNode);

            return newContextNode;
            }

        /// <summary>
        /// Adds a new context menu with the same placement, renumbering and rename steps as
        /// CreateNewContext, differing only in the default data and the menu icon; returns null for
        /// a read-only selection.
        /// </summary>
        internal MenuEntryNode CreateNewMenu (MenuEntryNode selectedTreeNode, ref UndoMark marker)
            {
            IECXDataTreeNodeCollectionOwner newNodeOwner = null;
            MenuEntryNode newTreeNodeParent = null;
            int newSortValue = -1;
            int insertIndex = 1;
            ECXDataTreeNode newMenuDataNode = null;

            // prohibited in read-only nodes
            if (selectedTreeNode.IsReadOnly)
                {
                return null;
                }

            // fix up node collection
            if (MenuEntryNodeType.Root == selectedTreeNode.NodeType)
                {
                newTreeNodeParent = selectedTreeNode;
                insertIndex = newTreeNodeParent.GetNodeCount (false);
                newNodeOwner = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                newTreeNodeParent = selectedTreeNode;
                insertIndex = newTreeNodeParent.GetNodeCount (false);
                newNodeOwner = newTreeNodeParent.DataTreeNode;
                }
            else
                {
                // For a leaf selection the new menu goes right after it, shifting the sort values
                // of all later siblings up by one position.
                newTreeNodeParent = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;

                newSortValue = selectedTreeNode.DataTreeNode.SortValue + 1;
                newNodeOwner = selectedTreeNode.DataTreeNode.Parent;

                // adjust sort value of each node following newly inserted node.
                int postInsertSortValue = newSortValue + 1;
                // The bound is the child count before insertion, so each later sibling is
                // renumbered exactly once.
                for (int i = insertIndex; i < newTreeNodeParent.GetNodeCount (false); i++)  // still does not have new node added.
                    {
                    MenuEntryNode tempTreeViewNode = newTreeNodeParent.Nodes[i] as MenuEntryNode;
                    ECXDataTreeNode dataNode = tempTreeViewNode.DataTreeNode;

                    if (null != dataNode)
                        {
                        dataNode.SortValue = postInsertSortValue++;
                        dataNode.WriteToDesignFile (false);
                        marker.Modified = true;
                        }
                    }
                }

            // Create new Menu data
            string nextName = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString("LABEL_NewMenu"), newNodeOwner);  // NOTRANS
            newMenuDataNode = new ECXDataTreeNode (TemplateExtensionManager.ViewPopupMenuDataTree, nextName, newNodeOwner, newSortValue, true);
            if (null == newMenuDataNode)
                {
                return null;
                }
            // Default data for a context menu.
            this.CreateDefaultMenuData (newMenuDataNode);
            // add a node.
            MenuEntryNode newMenuNode = new MenuEntryNode (newMenuDataNode, CustomizeIcons.MENU, CustomizeIcons.MENU);
            newTreeNodeParent.Nodes.Insert (insertIndex, newMenuNode);

            // write new metadata to design file.
            newMenuDataNode.WriteToDesignFile (false);
            marker.Modified = true;
            newMenuNode.EnsureVisible ();
            SelectNode (newMenuNode, false, false);
            BeginMenuNodeRename (newMenuNode);

            return newMenuNode;
            }

        /// <summary>
        /// Adds a new leaf menu item using the same placement and renumbering rules as
        /// CreateNewContext, with the BLANK icon and default command data; returns null for a
        /// read-only selection.
        /// </summary>
        internal MenuEntryNode CreateNewMenuItem (MenuEntryNode selectedTreeNode, ref UndoMark marker)
            {
            #region Determine insert location
            // The "-" start value is always replaced by the generated name below, so the new item
            // can be renamed.
            string nextName = "-";
            IECXDataTreeNodeCollectionOwner newNodeOwner = null;
            MenuEntryNode newTreeNodeParent = null;
            int newSortValue = -1;
            int insertIndex = 1;
            ECXDataTreeNode newMenuItemDataNode = null;

            // prohibited in read-only nodes
            if (selectedTreeNode.IsReadOnly)
                {
                return null;
                }

            // fix up node collection
            if (MenuEntryNodeType.Root == selectedTreeNode.NodeType)
                {
                newTreeNodeParent = selectedTreeNode;
                insertIndex = newTreeNodeParent.GetNodeCount (false);
                newNodeOwner = selectedTreeNode.MenuData as DgnFileEntry;
                }
            else if (selectedTreeNode.DataTreeNode.AllowChildren)
                {
                newTreeNodeParent = selectedTreeNode;
                insertIndex = newTreeNodeParent.GetNodeCount (false);
                newNodeOwner = newTreeNodeParent.DataTreeNode;
                }
            else
                {
                // A leaf selection makes the new item its next sibling within the same parent.
                newTreeNodeParent = selectedTreeNode.Parent as MenuEntryNode;
                insertIndex = selectedTreeNode.Index + 1;

                newSortValue = selectedTreeNode.DataTreeNode.SortValue + 1;
                newNodeOwner = selectedTreeNode.DataTreeNode.Parent;

                // adjust sort value of each node following newly inserted node.
                int postInsertSortValue = newSortValue + 1;
                for (int i = insertIndex; i < newTreeNodeParent.GetNodeCount (false); i++)  // still does not have new node added.
                    {
                    MenuEntryNode tempTreeViewNode = newTreeNodeParent.Nodes[i] as MenuEntryNode;
                    ECXDataTreeNode dataNode = tempTreeViewNode.DataTreeNode;

                    if (null != dataNode)
                        {
                        dataNode.SortValue = postInsertSortValue++;
                        dataNode.WriteToDesignFile (false);
                        marker.Modified = true;
                        }
                    }
                }
            #endregion

            nextName = CustomizeDialog.GetNextAvailableName (TemplateManager.GetLocalizedString("LABEL_NewMenuItem"), newNodeOwner);  // NOTRANS
            // Unlike the container and menu factories, the null check on the created data node is
            // not repeated here.
            newMenuItemDataNode = new ECXDataTreeNode (TemplateExtensionManager.ViewPopupMenuDataTree, nextName, newNodeOwner, newSortValue, false);

            // Add default data for menu item
            this.CreateDefaultMenuItemData (newMenuItemDataNode);

            // add a node.
            MenuEntryNode newMenuItemNode = new MenuEntryNode (newMenuItemDataNode, CustomizeIcons.BLANK, CustomizeIcons.BLANK);
            // The item is inserted at the computed index before its data is written to the design
            // file.
            newTreeNodeParent.Nodes.Insert (insertIndex, newMenuItemNode);

            // write new metadata to design file.
            newMenuItemDataNode.WriteToDesignFile (false);
            marker.Modified = true;
            newMenuItemNode.EnsureVisible ();
            SelectNode (newMenuItemNode, false, false);
            BeginMenuNodeRename (newMenuItemNode);

            return newMenuItemNode;
            }

        /// <summary>
        /// Deletes all the selected target nodes.
        /// </summary>
        internal void DeleteMenuTreeNodes (TreeNode selectedTreeNode)
            {
            IList nodesToBeDeleted = null;
            TreeNode nodeAfterDeleted = null;

            if (null != selectedTreeNode)
                {
                nodesToBeDeleted = new ArrayList ();
                nodesToBeDeleted.Add (selectedTreeNode);
                }
            else
                {
                nodesToBeDeleted = new ArrayList (this.SelectedNodes);
                }

            // pick a node to select after deleting this node... try to pick previous sibling, but if it is also
            // to be deleted, pick the parent node.
            if (nodesToBeDeleted.Count > 0)
                {
                // Example: siblings A, B and C with B and C to be deleted; B's previous node A is
                // not selected, so A is selected afterwards. If A were also selected, their parent
                // would be chosen.
                TreeNode nodeToDelete = nodesToBeDeleted[0] as TreeNode;
                nodeAfterDeleted = nodeToDelete.PrevNode;
                // The check looks at the current selection even when a single node was passed in.
                if ((null == nodeAfterDeleted) || this.SelectedNodes.Contains (nodeAfterDeleted))
                    {
                    nodeAfterDeleted = nodeToDelete.Parent;
                    }
                }

            // delete nodes in reverse order

            this.BeginUpdate ();

            UndoMark deleteMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_DeleteToolNodes"), true);

            bool deletedSomeNodes = false;
            // Deleting from the end backwards keeps earlier sibling positions valid while nodes
            // are removed.
            for (int i = nodesToBeDeleted.Count - 1; i >= 0; i--)
                {
                MenuEntryNode node = nodesToBeDeleted[i] as MenuEntryNode;

                if ((null != node) &&
                    (node.NodeType != MenuEntryNodeType.Root) &&
                    (! node.IsReadOnly))
                    {
                    deletedSomeNodes = true;
                    // The data leaves the design file before its tree node is removed.
                    node.DataTreeNode.DeleteFromDesignFile (true);
                    DeleteNode (node);
                    }
                }
            deleteMarker.Clear ();

            this.EndUpdate ();

            if (! deletedSomeNodes)
                return;

            // The tree takes focus before the replacement node is selected.
            if (! this.Focused)
                {
                Select ();
                }

            SelectNode (nodeAfterDeleted, false, false);
            }

        /// <summary>
        /// Moves the target node up or down one position among its siblings.
        /// </summary>
        internal void MoveMenuNode (MenuEntryNode nodeToMove, Boolean moveUp)
            {
            // get Parent of node to move
            if (null == nodeToMove)
                {
                return;
                }
            if ((MenuEntryNodeType.Root == nodeToMove.NodeType) ||
                (MenuEntryNodeType.Volatiles == nodeToMove.NodeType))
                {
                return;
                }

            ECXDataTreeNode dataNodeToMove = nodeToMove.DataTreeNode;

            // Get parent..
            TreeNode parentNode = nodeToMove.Parent;

            // There are a couple of special cases...
            int indexOfNodeToMove = nodeToMove.Index;

            // Captured before any change because the swapped sibling receives this value.
            int originalSortValue = dataNodeToMove.SortValue;

            if (moveUp)
                {
                // 1. can't move up if index = 0.
                if (indexOfNodeToMove < 1)
                    {
                    return;
                    }

                // clear the selection
                this.SelectNode (null, false, false);
                MenuEntryNode nodeToSwapWith = nodeToMove.PrevNode as MenuEntryNode;
                ECXDataTreeNode dataNodeToSwapWith = nodeToSwapWith.DataTreeNode;

                // Only the tree node is repositioned here; its data stays in the design file and
                // is renumbered below.
                this.DeleteNode (nodeToMove);
                parentNode.Nodes.Insert (indexOfNodeToMove - 1, nodeToMove);

                UndoMark upMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_MoveItemUp"), true);
                if (null != upMarker)
                    {
                    // node has been swapped with another.. if sort order is currently correct, then just
                    // swap sort order member and write back out to dgn files.
                    if (dataNodeToMove.SortValue > dataNodeToSwapWith.SortValue)
                        {
                        dataNodeToMove.SortValue = dataNodeToSwapWith.SortValue;
                        dataNodeToMove.WriteToDesignFile (false);

                        dataNodeToSwapWith.SortValue = originalSortValue;
                        dataNodeToSwapWith.WriteToDesignFile (false);
                        }
                    else  // need to recommit all data nodes sort values.
                        {
                        Int32 sortValue = 1;
                        foreach (MenuEntryNode node in parentNode.Nodes)
                            {
                            ECXDataTreeNode dataNode = node.DataTreeNode;

                            if (null != dataNode)
                                {
                                dataNode.SortValue = sortValue++;
                                dataNode.WriteToDesignFile (false);
                                }
                            }
                        }
                    upMarker.Clear ();
                    }
                }
            else  // move down.
                {
                // 2. can't move down if index = last index in tree.
                if (indexOfNodeToMove > parentNode.LastNode.Index - 1)
                    {
                    return;
                    }

                // clear the selection
                this.SelectNode (null, false, false);
                MenuEntryNode nodeToSwapWith = nodeToMove.NextNode as MenuEntryNode;
                ECXDataTreeNode dataNodeToSwapWith = nodeToSwapWith.DataTreeNode;

                this.DeleteNode (nodeToMove);
                parentNode.Nodes.Insert (indexOfNodeToMove + 1, nodeToMove);

                UndoMark downMarker = new UndoMark (TemplateManager.GetLocalizedString("UNDO_MoveItemDown"), true);
                if (null != downMarker)
                    {
                    // node has been swapped with another.. if sort order is currently correct, then just
                    // swap sort order member and write back out to dgn files.
                    if (dataNodeToMove.SortValue < dataNodeToSwapWith.SortValue)
                        {
                        // Example: moving B (sort 2) below C (sort 3) gives B 3 and C 2.
                        dataNodeToMove.SortValue = dataNodeToSwapWith.SortValue;
                        dataNodeToMove.WriteToDesignFile (false);

                        dataNodeToSwapWith.SortValue = originalSortValue;
                        dataNodeToSwapWith.WriteToDesignFile (false);
                        }
                    else  // need to recommit all data nodes sort values.
                        {
                        Int32 sortValue = 1;
                        foreach (MenuEntryNode node in parentNode.Nodes)
                            {
                            ECXDataTreeNode dataNode = node.DataTreeNode;

                            if (null != dataNode)
                                {
                                dataNode.SortValue = sortValue++;
                                dataNode.WriteToDesignFile (false);
                                }
                            }
                        }
                    downMarker.Clear ();
                    }
                }

            IECXDataTreeNodeCollectionOwner nodeOwner = dataNodeToMove.Parent;
            ECXDataTreeNodeCollection childList;
            // The owner's child collection is resorted so its order matches the new sort values,
            // skipped when the owner has no children.
            if (nodeOwner.GetNodeCount (false) > 0)
                {
                childList = nodeOwner.Nodes;
                if (null != childList)
                    {
                    childList.SortDataNodes ();
                    }
                }

            // reselect node so target will be updated.
            nodeToMove.EnsureVisible ();
            // The moved node is selected again so the toolbar and grid update for it.
            SelectNode (nodeToMove, false, false);
            }

        /// <summary>
        /// Returns true when no top-level NodeData entry in the clipboard XML has allowChildren
        /// equal to "true", ignoring case; a missing root element returns false. Only direct
        /// NodeData children of the root are checked, and data with no NodeData entries at all
        /// counts as menu items only.
        /// </summary>
        private Boolean ClipboardContainsMenuItems (ClipBoardNodeData cbData)
            {
            XmlDocument generator = new XmlDocument ();
            // With no resolver set, the parser does not fetch external resources such as DTDs
            // referenced by the clipboard text.
            generator.XmlResolver = null;
            generator.LoadXml (cbData.XmlNodeData);
            XmlNode rootNode = generator.SelectSingleNode (cbData.DataDescription);
            if (null == rootNode)
                {
                return false;
                }
            XmlNodeList nodelist = rootNode.SelectNodes ("NodeData");
            foreach (XmlNode node in nodelist)
                {
                XmlNode attribute = node.Attributes.GetNamedItem ("allowChildren");
                String allowChildren = (null != attribute) ? attribute.InnerText : String.Empty;
                if (0 == String.Compare (allowChildren, "true", true))
                    {
                    return false;
                    }
                }
            return true;
            }

        /// <summary>
        /// Converts each NodeData under xmlNode from toolbox form to menu form and writes it to
        /// xwriter. ToolContainer becomes a ContextMenu whose children are converted recursively
        /// inside it, NamedTool and NamedToolRef become items of type 2 with a tool path, and
        /// ApplicationToolRef becomes a copied command item of type 3 or a reference item of type
        /// 4. Other UI types, and nodes with no tool instance, are left out, and the result is
        /// always success.
        /// </summary>
        private ReturnStatus ConvertToolNodeToMenuNode (XmlNode xmlNode, XmlTextWriter xwriter, IECSchema uiSchema, IECClass userInterfaceClass, Boolean copyToolsIntoMenuTools, XmlNamespaceManager nsmgr)
            {
            XmlNodeList nodelist = xmlNode.SelectNodes ("NodeData");
            foreach (XmlNode node in nodelist)
                {
                XmlNode pathAttribute = node.Attributes.GetNamedItem ("path");
                XmlNode nameAttribute = node.Attributes.GetNamedItem ("name");
                XmlNode allowChildrenAttribute = node.Attributes.GetNamedItem ("allowChildren");
                // The path attribute is read here but written back only as a tool path for
                // NamedTool nodes; the output NodeData keeps only name and allowChildren.
                String toolPath = (null != pathAttribute) ? pathAttribute.InnerText : String.Empty;
                String nodeName = (null != nameAttribute) ? nameAttribute.InnerText : String.Empty;
                String allowChildren = (null != allowChildrenAttribute) ? allowChildrenAttribute.InnerText : String.Empty;

                // get data...
                XmlNode instanceNode = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                if (null != instanceNode)
                    {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader (uiSchema, instanceNode.OuterXml);
                    IECInstance instance = userInterfaceClass.CreateInstance ();
                    IECInstance newInstance = null;
                    instance = reader.Deserialize ();

                    String actionString = instance["UIType"].StringValue;
                    if (actionString.Equals ("ToolContainer"))
                        {
                        // convert to a context menu tool.
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenu";
                        newInstance["ContextMenu.Priority"].IntValue = 700;
                        }
                    else if (actionString.Equals ("NamedTool"))
                        {
                        // convert to a named tool
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenuItem";
                        newInstance["ContextMenuItem.Priority"].IntValue = 700;
                        newInstance["ContextMenuItem.Type"].IntValue = 2;
                        // For a plain named tool the path comes from the NodeData attribute, while
                        // a NamedToolRef takes it from the instance below.
                        newInstance["ContextMenuItem.ToolMenuItem.ToolPath"].StringValue = toolPath;
                        }
                    else if (actionString.Equals ("NamedToolRef"))
                        {
                        // convert to a named tool reference
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenuItem";
                        newInstance["ContextMenuItem.Priority"].IntValue = 700;
                        newInstance["ContextMenuItem.Type"].IntValue = 2;
                        newInstance["ContextMenuItem.ToolMenuItem.ToolPath"].StringValue = instance["NamedToolRef.ToolPath"].StringValue;
                        }
                    else if (actionString.Equals ("ApplicationToolRef"))
                        {
                        // convert to editable tool or reference app tool, depending on value of bool.
                        newInstance = userInterfaceClass.CreateInstance ();
                        newInstance["UIType"].StringValue = "ContextMenuItem";
                        newInstance["ContextMenuItem.Priority"].IntValue = 700;

                        // copyToolsIntoMenuTools chooses between copying the tool's command and
                        // icon into the item and keeping a reference to the application tool's
                        // resource.
                        if (copyToolsIntoMenuTools)
                            {
                            // copy direct
                            newInstance["ContextMenuItem.Type"].IntValue = 3;
                            Int32 iconID = ECInstanceHelper.GetInstanceIntValue (instance, "ApplicationToolRef.RscIcon.IconID", 0);
                            Int32 iconType = ECInstanceHelper.GetInstanceIntValue (instance, "ApplicationToolRef.RscIcon.IconType", 0);
                            String iconOwner = ECInstanceHelper.GetInstanceStringValue (instance, "ApplicationToolRef.RscIcon.IconOwner", String.Empty);
                            String cmdString = ECInstanceHelper.GetInstanceStringValue (instance, "NamedTool.ProcessingData.CmdString", String.Empty);
                            // In copy mode a tool with an empty command string produces no output
                            // node at all.
                            if (cmdString.Length <= 0)
                                {
                                // no command string - invalid tool - so skip converting.
                                continue;
                                }
                            // If the icon owner is empty, the resource's general owner is used
                            // instead.
                            if (0 == iconOwner.Length)
                                {
                                iconOwner = ECInstanceHelper.GetInstanceStringValue (instance, "ApplicationToolRef.RscIcon.Owner", String.Empty);
                                }
                            newInstance["ContextMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue = cmdString;
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.NamedToolType"].StringValue = "RscIcon";
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconID"].IntValue = iconID;
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconType"].IntValue = iconType;
                            newInstance["ContextMenuItem.CmdMenuItem.Icon.RscIcon.IconOwner"].StringValue = iconOwner;
                            }
                        else
                            {
                            // create a reference
                            newInstance["ContextMenuItem.Type"].IntValue = 4;
                            // Reference mode copies the resource fields one by one, prefixing each
                            // with the item path, and does not look at the command string.
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.RscType"].IntValue = instance["ApplicationToolRef.RscIcon.RscType"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.Owner"].StringValue = instance["ApplicationToolRef.RscIcon.Owner"].StringValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.RscId"].IntValue = instance["ApplicationToolRef.RscIcon.RscId"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.ItemArg"].IntValue = instance["ApplicationToolRef.RscIcon.ItemArg"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconType"].IntValue = instance["ApplicationToolRef.RscIcon.IconType"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconID"].IntValue = instance["ApplicationToolRef.RscIcon.IconID"].IntValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.IconOwner"].StringValue = instance["ApplicationToolRef.RscIcon.IconOwner"].StringValue;
                            newInstance["ContextMenuItem.ApplicationToolRef.RscIcon.CmdNum"].IntValue = instance["ApplicationToolRef.RscIcon.CmdNum"].IntValue;
                            }
                        }

                    if (null != newInstance)
                        {
                        xwriter.WriteStartElement ("NodeData");
                        xwriter.WriteAttributeString ("name", nodeName);
                        xwriter.WriteAttributeString ("allowChildren", allowChildren);

                        ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter ();
                        xwriter.WriteStartElement ("ECXAttrData");
                        // The serialized instance is written raw so its XML nests unchanged inside
                        // ECXAttrData.
                        xwriter.WriteRaw (writer.Serialize (newInstance));
                        xwriter.WriteEndElement ();

                        // handle sub nodes
                        if (actionString.Equals ("ToolContainer"))
                            {
                            ConvertToolNodeToMenuNode (node, xwriter, uiSchema, userInterfaceClass, copyToolsIntoMenuTools, nsmgr);
                            }

                        xwriter.WriteEndElement ();
                        }
                    }
                }

            return ReturnStatus.RETURN_STATUS_SUCCESS;
            }

        /// <summary>
        /// Reads clipboard data - if it contains the tools tree info, it is translated into
        /// menu tools data and placed back on the clipboard.
        /// </summary>
        private ReturnStatus ConvertClipboardDataFromToolsToMenus (Boolean copyToolsIntoMenuTools)
            {
            // get clipboard data.
            IDataObject data = Clipboard.GetDataObject ();
            if (null == data)
                {
                return ReturnStatus.RETURN_STATUS_ERROR;
                }

            ClipBoardNodeData clipBoardData = (ClipBoardNodeData)data.GetData (typeof (ClipBoardNodeData));
            if (null == clipBoardData)
                {
                return ReturnStatus.RETURN_STATUS_ERROR;  // no node data present
                }

            if (clipBoardData.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes"))
                {
                return ReturnStatus.RETURN_STATUS_SUCCESS; // already menu data; nothing to convert
                }

            if (! clipBoardData.DataDescription.Equals ("ToolBoxTreeNodes"))
                {
                return ReturnStatus.RETURN_STATUS_ERROR;
                }

            XmlDocument generator = new XmlDocument ();
            generator.XmlResolver = null;
            generator.LoadXml (clipBoardData.XmlNodeData);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager (generator.NameTable);
            // This namespace prefix is what the XPath lookups in ConvertToolNodeToMenuNode use.
            nsmgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");

            XmlNode rootNode = generator.SelectSingleNode (clipBoardData.DataDescription);
            if (null == rootNode)
                {
                return ReturnStatus.RETURN_STATUS_ERROR;
                }

            // create new memory stream, load the new node data into it, then import it and set the clipboard with it.
            MemoryStream memoryStream = new MemoryStream ();

            // The writer encodes UTF-16, and the StreamReader below detects that from the byte
            // order mark the writer emits.
            XmlTextWriter xwriter = new XmlTextWriter (memoryStream, System.Text.Encoding.Unicode);
            if (null == xwriter)
                {
                return ReturnStatus.RETURN_STATUS_ERROR;
                }
            xwriter.Formatting = Formatting.None;

            // The root element is named for menu data so PasteClipboardData finds it by the new
            // description.
            xwriter.WriteStartElement ("ViewPopupMenuToolsTreeNodes");

            IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
            IECClass userInterfaceClass = uiSchema.GetClass (BaseUIExtender.BaseClassName);

            ConvertToolNodeToMenuNode (rootNode, xwriter, uiSchema, userInterfaceClass, copyToolsIntoMenuTools, nsmgr);

            xwriter.WriteEndElement ();
            xwriter.Flush();

            // The stream is rewound after Flush so the reader starts at the beginning of the
            // written XML.
            memoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader (memoryStream);
            string converteddata = reader.ReadToEnd ();

            // The root element is always written, so even when no node converts the text is
            // non-empty and replaces the clipboard.
            if (converteddata.Length > 0)
                {
                ClipBoardNodeData newClipBoardData = new ClipBoardNodeData ("ViewPopupMenuToolsTreeNodes", converteddata);
                newClipBoardData.ContainsLeafNodes = clipBoardData.ContainsLeafNodes;
                // Passing true asks Windows Forms to keep the data on the clipboard after the
                // application exits.
                Clipboard.SetDataObject (newClipBoardData, true);
                }

            reader.Close ();
            xwriter.Close ();

            return ReturnStatus.RETURN_STATUS_SUCCESS;
            }

        /// <summary>
        /// Walks the given nodes and all their descendants depth-first and returns true at the
        /// first read-only node found.
        /// </summary>
        private Boolean AnyMenuDragNodeNotInActiveFile (ICollection dragCollection)
            {
            foreach (MenuEntryNode node in dragCollection)
                {
                if (node.IsReadOnly)
                    {
                    return true;
                    }
                // check all child nodes too
                if (AnyMenuDragNodeNotInActiveFile (node.Nodes))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Picks where a drop lands from the pointer position inside the target row, given as a
        /// fraction of its height. Leaf targets split at half into above or below. Container
        /// targets use quarters: top quarter above, bottom quarter below, middle as child. Expanded
        /// containers with children, volatile containers and leaf-only data in a root menu change
        /// this. Example: a collapsed container at 0.1 gives above, at 0.5 gives child, at 0.9
        /// gives below.
        /// </summary>
        private DropHints DetermineDropHints (TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, Boolean dataContainsLeaf)
            {
            if ((null != targetDataNode) && (false == targetDataNode.AllowChildren))  // not a container, so always allow insert above, below.
                {
                if (dropPositionIn < 0.5)
                    {
                    return DropHints.InsertAbove;
                    }
                return DropHints.InsertBelow;
                }

            // always allow inserts above and below nodes.  Determine where meterface nodes (containers) are
            // allowed dynamically, based on where the dragged items lie.
            bool allowAbove = true;
            bool allowBelow = true;

            // A target with no data node can only receive children.
            if (null == targetDataNode)
                {
                return DropHints.InsertAsChild;
                }

            // if in root menu, do not allow inserts above or below
            if ((targetTreeNode.Parent.Parent == null) && (targetDataNode.Parent == targetDataNode.ParentDgnFile))
                {
                if (dataContainsLeaf)
                    {
                    allowAbove = false;
                    allowBelow = false;
                    }
                }

            // if target node is expanded and has list, never insert as child
            if (targetTreeNode.IsExpanded && (null != targetTreeNode.FirstNode))
                {
                if (allowAbove && (dropPositionIn < 0.5))
                    {
                    return DropHints.InsertAbove;
                    }
                return DropHints.InsertBelow;
                }

            if (targetDataNode.AllowChildren)
                {
                // allow insert only below volatile containers.
                MenuEntryNode menuNode = targetTreeNode as MenuEntryNode;
                // A Volatile container accepts items only below itself, never above or inside.
                if ((null != menuNode) && (MenuEntryNodeType.Volatile == menuNode.NodeType))
                    {
                    return DropHints.InsertBelow;
                    }
                }

            if (allowAbove && (dropPositionIn < 0.25))
                {
                return DropHints.InsertAbove;
                }
            else if (allowBelow && (dropPositionIn > 0.75))
                {
                return DropHints.InsertBelow;
                }

            return DropHints.InsertAsChild;
            }

        /// <summary>
        /// Loads the treenodes into the clipboard, same arrangement as if saving.
        /// </summary>
        /// <param name="cutNodes">Under undo marker, removes the selected node(s).</param>
        internal void LoadSelectedIntoClipboard (bool cutNodes, UndoMark marker)
            {
            if (this.SelectedNodes.Count < 1)
                {
                return;
                }
            ClipBoardNodeData transferData = new ClipBoardNodeData ("ViewPopupMenuToolsTreeNodes");
            transferData.LoadFromECXDataNodeNodes (this.SelectedNodes);
            // Passing true keeps the serialized nodes on the clipboard after the application
            // exits.
            Clipboard.SetDataObject (transferData, true);

            if (cutNodes)
                {
                // The parent is read before deleting, because the deleted nodes no longer have one
                // afterwards.
                TreeNode selectNode = this.SelectedNodes[0].Parent;

                // delete the nodes from design file, then treeview
                this.BeginUpdate ();

                // A copy of the selection is walked so deletions do not change the list being
                // iterated.
                IList tempDeleteList = new ArrayList (this.SelectedNodes);
                for (int i = tempDeleteList.Count - 1; i >= 0; i--)
                    {
                    MenuEntryNode node = tempDeleteList[i] as MenuEntryNode;

                    if (null != node)
                        {
                        ECXDataTreeNode menuNode = node.DataTreeNode;
                        if (null != menuNode)
                            {
                            menuNode.DeleteFromDesignFile (true);
                            this.DeleteNode (node);
                            marker.Modified = true;
                            }
                        }
                    }

                this.EndUpdate ();
                this.SelectNode (selectNode, false, false);
                }

            this.ToolBar.EnableTools ();
            }

        /// <summary>
        /// Removes every ModificationData element found one level below the tool instance of this
        /// NodeData; nested NodeData children are not visited.
        /// </summary>
        private void RemoveExistingMenuModificationDataFromPasteData (XmlNode nodeDataNode, XmlNamespaceManager nsmgr)
            {
            // remove all ModificationData nodes from the xml data.
            XmlNodeList modificationDataNodes = nodeDataNode.SelectNodes ("ECXAttrData/ustnCT:Ustn_CustomTool/*/ustnCT:ModificationData", nsmgr);
            foreach (XmlNode modificationDataNode in modificationDataNodes)
                {
                XmlNode parentNode = modificationDataNode.ParentNode;
                if (null != parentNode)
                    {
                    parentNode.RemoveChild (modificationDataNode);
                    }
                }
            }

        /// <summary>
        /// Rewrites pasted XML in place so application and resource menu entries become context
        /// menu entries. AppMenuItem and AppMenu are converted only when not pasting into a root
        /// menu; RscMenuItem and RscMenu are always converted, and an RscMenu is renamed to avoid
        /// clashing with baseLineCollection. AppMenu and RscMenu children are processed recursively
        /// with no baseline, so only top-level names are made unique.
        /// </summary>
        private void PreprocessAppMenuData (IECXDataTreeNodeCollectionOwner baseLineCollection, XmlNode startNode, XmlNamespaceManager nsmgr, Boolean pastingIntoRootMenu)
            {
            if (null == startNode)
                {
                return;
                }
            XmlNodeList nodelist = startNode.SelectNodes ("NodeData");
            foreach (XmlNode node in nodelist)
                {
                // remove any ModificationData when parsing data to load into menu tools.
                this.RemoveExistingMenuModificationDataFromPasteData (node, nsmgr);

                // process AppMenuItem data.
                XmlNode uiTypeNode = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);
                if (null != uiTypeNode)
                    {
                    // convert AppMenuItems nodes to...
                    if (uiTypeNode.InnerText.Equals ("AppMenuItem"))
                        {
                        if (! pastingIntoRootMenu)
                            {
                            // if AppMenuItem contains a ContextMenuItem node, convert it to a ContextMenuItem node.
                            XmlNode contextMenuItemNode = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenuItem", nsmgr);
                            if (null != contextMenuItemNode)
                                {
                                uiTypeNode.InnerText = "ContextMenuItem";
                                XmlNode eca = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                                if (null != eca)
                                    {
                                    XmlNode appMenuItemChild = eca.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
                                    if (null != appMenuItemChild)
                                        {
                                        eca.RemoveChild (appMenuItemChild);
                                        }
                                    }
                                }
                            }
                        }
                    else if (uiTypeNode.InnerText.Equals ("RscMenuItem"))
                        {
                        // convert to a non referenced ContextMenuItem.
                        XmlNode contextMenuItemNode = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenuItem", nsmgr);
                        if (null != contextMenuItemNode)
                            {
                            uiTypeNode.InnerText = "ContextMenuItem";
                            XmlNode eca = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != eca)
                                {
                                XmlNode appMenuItemChild = eca.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
                                if (null != appMenuItemChild)
                                    {
                                    eca.RemoveChild (appMenuItemChild);
                                    }
                                }
                            }
                        }
                    else if (uiTypeNode.InnerText.Equals ("AppMenu"))
                        {
                        if (! pastingIntoRootMenu)
                            {
                            XmlNode contextMenuNode = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenu", nsmgr);
                            if (null != contextMenuNode)
                                {
                                uiTypeNode.InnerText = "ContextMenu";
                                XmlNode eca = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                                if (null != eca)
                                    {
                                    XmlNode appMenuItemChild = eca.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
                                    if (null != appMenuItemChild)
                                        {
                                        eca.RemoveChild (appMenuItemChild);
                                        }
                                    }
                                }
                            }
                        // Recursion runs whether or not this node was converted, so children of a
                        // menu in a root paste are still processed.
                        this.PreprocessAppMenuData (null, node, nsmgr, pastingIntoRootMenu);
                        }
                    else if (uiTypeNode.InnerText.Equals ("RscMenu"))
                        {
                        // Renaming happens only when a baseline is given, which the recursive
                        // calls never provide.
                        if (null != baseLineCollection)
                            {
                            XmlNode nameAttributeNode = node.Attributes.GetNamedItem ("name");
                            String originalMenuName = (null != nameAttributeNode) ? nameAttributeNode.InnerText : String.Empty;
                            nameAttributeNode.InnerText = TemplateExtensionManager.GetNextAvailableName (originalMenuName, baseLineCollection);
                            }

                        XmlNode contextMenuNode = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:ContextMenu", nsmgr);
                        if (null != contextMenuNode)
                            {
                            uiTypeNode.InnerText = "ContextMenu";
                            XmlNode eca = node.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
                            if (null != eca)
                                {
                                XmlNode appMenuItemChild = eca.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
                                if (null != appMenuItemChild)
                                    {
                                    eca.RemoveChild (appMenuItemChild);
                                    }
                                }
                            }
                        this.PreprocessAppMenuData (null, node, nsmgr, pastingIntoRootMenu);
                        }
                    }
                }
            }

        /// <summary>
        /// Pastes clipboard XML at a location and returns the tree node whose children were
        /// rebuilt, or null on failure. Sibling sort values are bracketed first: siblings before
        /// the insert point get minus 40000, those after get plus 40000, and the import starts at
        /// newIdBase. After import everything is sorted, pasted nodes are counted as those with
        /// sort values from newIdBase up to 40000, and all are renumbered from 1. The parent's tree
        /// children are then rebuilt.
        /// </summary>
        private TreeNode PasteClipboardData (TreeNode pasteLocationTreeNode, ClipBoardNodeData cbData, DropHints dropHints, ref int numPasted, ref int insertStartIndex)
            {
            int newIdBase = 1;
            int newSortValue = 1;
            // numPasted and insertStartIndex are reported back through ref for selecting the
            // pasted range afterwards.
            numPasted = 0;

            // undo marker is created & committed elsewhere... keep scope of the work to a minimum.
            MenuEntryNode destinationTreeNode = pasteLocationTreeNode as MenuEntryNode;
            TreeNode newTreeNodeParent = pasteLocationTreeNode;
            ECXDataTree treeNodeDataTree = TemplateExtensionManager.ViewPopupMenuDataTree;
            IECXDataTreeNodeCollectionOwner newNodeOwner = null;

            if ((null == destinationTreeNode) || destinationTreeNode.IsReadOnly)
                {
                return null;
                }

            // Under a root the existing children keep their small values and the import starts at
            // 20000, so pasted nodes sort after them and are appended; numPasted then counts only
            // values from 20000 to 39999.
            if (destinationTreeNode.NodeType == MenuEntryNodeType.Root)  // paste as child of root, append .
                {
                newNodeOwner = destinationTreeNode.MenuData as IECXDataTreeNodeCollectionOwner;
                newIdBase = 20000;
                insertStartIndex = destinationTreeNode.Nodes.Count;
                }
            else
                {
                ECXDataTreeNode destinationDataNode = destinationTreeNode.DataTreeNode;

                if ((destinationTreeNode.NodeType == MenuEntryNodeType.PopupMenu) || (destinationTreeNode.NodeType == MenuEntryNodeType.NamedTool))
                    {
                    if (dropHints == DropHints.InsertAsChild)
                        {
                        newNodeOwner = destinationTreeNode.MenuData as IECXDataTreeNodeCollectionOwner;
                        newIdBase = 20000;
                        insertStartIndex = destinationTreeNode.Nodes.Count;
                        }
                    else if (dropHints == DropHints.InsertBelow)
                        {
                        // An expanded container sorts every existing child 40000 higher and
                        // imports from 1, so the pasted nodes become its first children at index
                        // 0.
                        if (destinationTreeNode.IsExpanded)
                            {
                            newNodeOwner = destinationDataNode;
                            newIdBase = 1;
                            insertStartIndex = 0;

                            if (newNodeOwner.GetNodeCount (false) > 0)
                                {
                                foreach (ECXDataTreeNode node in newNodeOwner.Nodes)
                                    {
                                    node.SortValue += 40000;
                                    }
                                }
                            }
                        else
                            {
                            // A collapsed container pastes as its next sibling, using the parent's
                            // data collection as owner.
                            newSortValue = destinationDataNode.SortValue;
                            newTreeNodeParent = destinationTreeNode.Parent;
                            newIdBase = 1;
                            insertStartIndex = destinationTreeNode.Index + 1;

                            MenuEntryNode parentTreeViewNode = newTreeNodeParent as MenuEntryNode;
                            if (null == parentTreeViewNode)
                                {
                                return null;
                                }
                            newNodeOwner = parentTreeViewNode.MenuData as IECXDataTreeNodeCollectionOwner;
                            if (null == newNodeOwner)
                                {
                                return null;
                                }
                            if (newNodeOwner.GetNodeCount (false) > 0)
                                {
                                foreach (ECXDataTreeNode node in newNodeOwner.Nodes)
                                    {
                                    // Example: siblings A=1, B=2, C=3, pasting below B: A becomes
                                    // -39999, B -39998 and C 40003, so imports numbered from 1
                                    // sort between B and C.
                                    if (node.SortValue > newSortValue)
                                        {
                                        node.SortValue += 40000;
                                        }
                                    else
                                        {
                                        node.SortValue = -40000 + node.SortValue;
                                        }
                                    }
                                }
                            }
                        }
                    else // Insert Above.
                        {
                        // Insert-above uses >= so the target itself moves after the pasted nodes.
                        newSortValue = destinationDataNode.SortValue;
                        newTreeNodeParent = destinationTreeNode.Parent;
                        newIdBase = 1;
                        insertStartIndex = destinationTreeNode.Index;

                        MenuEntryNode parentTreeViewNode = newTreeNodeParent as MenuEntryNode;
                        if (null == parentTreeViewNode)
                            {
                            return null;
                            }
                        newNodeOwner = parentTreeViewNode.MenuData as IECXDataTreeNodeCollectionOwner;
                        if (null == newNodeOwner)
                            {
                            return null;
                            }
                        if (newNodeOwner.GetNodeCount (false) > 0)
                            {
                            foreach (ECXDataTreeNode node in newNodeOwner.Nodes)
                                {
                                if (node.SortValue >= newSortValue)
                                    {
                                    node.SortValue += 40000;
                                    }
                                else
                                    {
                                    node.SortValue = -40000 + node.SortValue;
                                    }
                                }
                            }
                        }
                    }
                else
                    {
                    // A leaf target always pastes beside itself in its parent, before it for
                    // InsertAbove and after it otherwise.
                    newSortValue = destinationDataNode.SortValue;
                    newTreeNodeParent = destinationTreeNode.Parent;
                    newIdBase = 1;
                    if (dropHints == DropHints.InsertAbove)
                        {
                        insertStartIndex = destinationTreeNode.Index;
                        }
                    else
                        {
                        insertStartIndex = destinationTreeNode.Index + 1;
                        }

                    MenuEntryNode parentTreeViewNode = newTreeNodeParent as MenuEntryNode;
                    if (null == parentTreeViewNode)
                        {
                        return null;
                        }
                    newNodeOwner = parentTreeViewNode.MenuData as IECXDataTreeNodeCollectionOwner;
                    if (null == newNodeOwner)
                        {
                        return null;
                        }
                    if (newNodeOwner.GetNodeCount (false) > 0)
                        {
                        foreach (ECXDataTreeNode node in newNodeOwner.Nodes)
                            {
                            if (dropHints == DropHints.InsertBelow)
                                {
                                if (node.SortValue > newSortValue)
                                    {
                                    node.SortValue += 40000;
                                    }
                                else
                                    {
                                    node.SortValue = -40000 + node.SortValue;
                                    }
                                }
                            else
                                {
                                if (node.SortValue >= newSortValue)
                                    {
                                    node.SortValue += 40000;
                                    }
                                else
                                    {
                                    node.SortValue = -40000 + node.SortValue;
                                    }
                                }
                            }
                        }
                    }
                }

            // parse XML into data.
            // load vector with XMLNodes from clipboard
            XmlDocument generator = new XmlDocument ();
            generator.XmlResolver = null;
            generator.LoadXml (cbData.XmlNodeData);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager (generator.NameTable);
            nsmgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");

            XmlNode basenode = generator.SelectSingleNode (cbData.DataDescription, nsmgr);
            if (null == basenode)
                {
                return null;
            }

            // Import Tree View Nodes.
            treeNodeDataTree.ProcessImportDataFromXmlNode (newNodeOwner, basenode, true, newIdBase);

            if ((null != newNodeOwner) && (newNodeOwner.GetNodeCount (false) > 0))
                {
                // Sort data nodes and write back to design file
                newNodeOwner.Nodes.SortDataNodes ();

                int index = 1;
                foreach (ECXDataTreeNode node in newNodeOwner.Nodes)
                    {
                    // Only values inside this window belong to the pasted set, since existing
                    // siblings were pushed below 0 or to 40000 and above, or kept their small
                    // values under a root.
                    if ((node.SortValue >= newIdBase) && (node.SortValue < 40000))// pasting set ending at 40,000
                        {
                        numPasted++;
                        }

                    // Renumbering from 1 in sorted order removes the plus and minus 40000 offsets;
                    // for example -39999, -39998, 1, 2, 40003 become 1 to 5.
                    node.SortValue = index++;
                    // Read-only nodes receive the new number in memory but are not written.
                    if (! node.IsReadOnly)
                        {
                        node.WriteToDesignFile (false);
                        }
                    }
                }

            // reload the parent tree node with the new data.
            MultiSelectTreeView mstv = newTreeNodeParent.TreeView as MultiSelectTreeView;
            // All existing child tree nodes of the parent are replaced, so references to the old
            // child nodes, such as a prior selection, no longer point into the tree.
            mstv.ClearChildNodes (newTreeNodeParent);

            if (newNodeOwner.GetNodeCount (false) > 0)
                {
                LoadMenuEntryNodeFromDataTree (newTreeNodeParent.Nodes, newNodeOwner.Nodes);
                if (0 != newNodeOwner.GetNodeCount (false))
                    {
                    // Leaf icons of the rebuilt children are resolved at once instead of waiting
                    // for an expand.
                    LoadDataForChildMenuTools (mstv, newTreeNodeParent as MenuEntryNode);
                    }
                }

            return newTreeNodeParent;
            }

        /// <summary>
        /// Pastes clipboard nodes at a location under the caller's undo mark. Toolbox data is
        /// converted to menu data first, rewriting the clipboard; copyIntoTree decides whether
        /// application tool references become copies or references. After pasting, the parent is
        /// expanded and the pasted range selected. The marker is flagged modified even when the
        /// paste itself returns null.
        /// </summary>
        internal void PasteFromClipboard (TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints, bool copyIntoTree)
            {
            // check paste location node.
            if (null == pasteLocationNode)
                {
                return;
                }

            // A conversion error, such as a clipboard without node data, ends the paste before
            // anything changes.
            ReturnStatus convert = this.ConvertClipboardDataFromToolsToMenus (copyIntoTree);
            if (ReturnStatus.RETURN_STATUS_SUCCESS != convert)
                {
                return;
                }

            // read in clipboard data
            IDataObject data = Clipboard.GetDataObject ();
            if (null == data)
                {
                return;
                }

            ClipBoardNodeData cbData = (ClipBoardNodeData)data.GetData (typeof (ClipBoardNodeData));
            if (null == cbData)
                {
                return;
                }

            if (! cbData.DataDescription.Equals ("ViewPopupMenuToolsTreeNodes"))
                {
                return;
                }

            // load nodes into tree
            this.BeginUpdate ();
            int numPasted = 0;
            int insertStartIndex = 0;
            TreeNode selectedTreeNode = this.PasteClipboardData (pasteLocationNode, cbData, dropHints, ref numPasted, ref insertStartIndex);

            // The mark is flagged whenever the paste was attempted, because the sibling sort
            // values may already have been changed.
            marker.Modified = true;
            this.EndUpdate ();

            // select new nodes in the tree.  Paste places nodes sequentially after
            // the first visible child of the selected (active) node.
            if (null != selectedTreeNode)
                {
                if (! selectedTreeNode.TreeView.Focused)
                    {
                    selectedTreeNode.TreeView.Select ();
                    }
                selectedTreeNode.Expand ();
                // insertStartIndex and numPasted from PasteClipboardData give the start and length
                // of the range selected.
                CustomizeDialog.SelectPastedTreeNodes (selectedTreeNode, insertStartIndex, numPasted);
                }
            }

        /// <summary>
        /// Locates a tree node starting at node with a data node target that matches the supplied data node.
        /// </summary>
        private TreeNode FindMatchingDataNode (TreeNode node, ECXDataTreeNode dataNode)
            {
            MenuEntryNode menuNode = node as MenuEntryNode;
            if ((null != menuNode) &&
                (menuNode.DataTreeNode == dataNode))
                {
                return node;
                }

            foreach (TreeNode childNode in node.Nodes)
                {
                TreeNode retVal = FindMatchingDataNode (childNode, dataNode);
                if (null != retVal)
                    {
                    return retVal;
                    }
                }

            return null;
            }

        /// <summary>
        /// Finds and selects the tree node backed by dataNode, searching each top-level node in
        /// turn; returns false for a null data node, an empty tree or no match. The node is
        /// scrolled into view and the tree focused before selecting.
        /// </summary>
        internal Boolean SelectNodeInMultiSelectTreeView (ECXDataTreeNode dataNode)
            {
            if ((null == dataNode) || (0 == this.GetNodeCount (false)))
                {
                return false;
                }

            TreeNode nodeToSelect = null;

            // search for a matching data node from selected node to child nodes.
            foreach (TreeNode node in this.Nodes)
                {
                nodeToSelect = FindMatchingDataNode (node, dataNode);
                if (null != nodeToSelect)
                    {
                    break;
                    }
                }

            if (null == nodeToSelect)
                {
                return false;
                }

            // WinForms EnsureVisible expands collapsed ancestors as well as scrolling.
            nodeToSelect.EnsureVisible ();
            this.Select ();
            // An already selected node is deselected first, so SelectNode always acts on an
            // unselected node.
            if (this.SelectedNodes.Contains (nodeToSelect))
                {
                this.SelectNode (null, false, false);
                }
            this.SelectNode (nodeToSelect, false, false);

            return true;
            }

        #endregion
        }
    }
