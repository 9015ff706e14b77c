/*
 * Builds the right-click menu for a tree of toolbox entries, rebuilding every item each time the
 * menu opens from the type of the first selected node and from the enable flags the tree reports
 * for the whole selection. Extension-supplied legacy MenuItems are converted into ToolStrip items
 * that forward their clicks to the originals. All other items share one click handler that tells
 * them apart by comparing the sender with the item fields and then calls the tree or
 * CustomizeDialog, wrapping most edits in an undo mark. Initialize must be called after
 * construction, or the Opening handler is never attached and the menu is never rebuilt.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BDrawing = Bentley.UI.Drawing;
using BWinforms = Bentley.MicroStation.WinForms;
using BInternalMS = Bentley.Internal.MicroStation;
using BMSSupport = Bentley.MicroStation.Templates.Support;
using BUI = Bentley.UI;
using BUIWinForms = Bentley.UI.Controls.WinForms;

namespace Bentley.MicroStation.Templates
    {
    /// <summary>
    /// Context menu for tools tree on CustomizeDialog
    /// </summary>
    public class ToolsContextMenu : ContextMenuStrip
        {
        /// <summary>
        /// Each field holds the item built for its section during the most recent opening. A field
        /// is reassigned only when its section is built, so HandleContextMenuClick identifies the
        /// clicked action by reference equality against these fields.
        /// </summary>
        ToolStripMenuItem                   m_NewMenuItem;
        ToolStripMenuItem                   m_NewGroupMenuItem;
        ToolStripMenuItem                   m_CutMenuItem;
        ToolStripMenuItem                   m_ActivateMenuItem;
        ToolStripMenuItem                   m_CopyMenuItem;
        ToolStripMenuItem                   m_PastedRefMenuItem;
        ToolStripMenuItem                   m_PasteMenuItem;
        ToolStripMenuItem                   m_DeleteMenuItem;
        ToolStripMenuItem                   m_RenameMenuItem;
        ToolStripMenuItem                   m_UpMenuItem;
        ToolStripMenuItem                   m_DownMenuItem;
        ToolStripMenuItem                   m_ResetSortOrderMenuItem;
        ToolStripMenuItem                   m_AddSeparatorMenuItem;
        /// <summary>
        /// The tree whose selection decides what the menu shows and which receives most of the
        /// actions.
        /// </summary>
        ToolsTree                           m_ParentTree;


        /// <summary>
        /// Constructor
        /// </summary>
        public ToolsContextMenu(ToolsTree ParentTree)
            {
            // Stored for every later build and click; the menu does no work of its own without
            // this tree.
            m_ParentTree = ParentTree;

            // Uses the shared renderer instance rather than creating one per menu.
            Renderer = BDrawing.BentleyToolStripProfessionalRenderer.SharedInstance;
            }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
            {
            // use Opening instead of Popup
            Opening += new CancelEventHandler (HandleOpening);
            }


        /// <summary>
        /// Accessor for ParentTree
        /// </summary>
        public ToolsTree ParentTree { get { return m_ParentTree; }}

        /// <summary>
        /// Add menu items to context menu, this function handles MenuItems from the property grid
        /// </summary>
        public void AddPropertyGridMenuItems (ToolStripItemCollection toolStripItems, System.Windows.Forms.Menu.MenuItemCollection menuItems)
            {
            // Converts a legacy MenuItem collection into ToolStrip items and appends them to the
            // target collection. Parent items become drop-downs filled by a recursive call on
            // their children, a "-" caption becomes a separator, and every other item becomes a
            // clickable entry. An empty collection adds nothing.
            ToolStripMenuItem toolStripMenuItem;
            foreach (System.Windows.Forms.MenuItem menuItem in menuItems)
                {
                toolStripMenuItem = null;
                // IsParent is tested first, so a parent whose caption is "-" still becomes a
                // submenu rather than a separator. Parent entries get no click handler; only their
                // leaves act.
                if (menuItem.IsParent)
                    {
                    toolStripMenuItem = new ToolStripMenuItem(menuItem.Text);
                    toolStripMenuItem.Enabled = menuItem.Enabled;
                    AddPropertyGridMenuItems(toolStripMenuItem.DropDownItems, menuItem.MenuItems);
                    toolStripItems.Add (toolStripMenuItem);
                    }
                else if (menuItem.Text.Equals("-"))
                    {
                    // Legacy menus mark separators by the caption "-", so this text gets a real
                    // ToolStripSeparator instead of a clickable item.
                    toolStripItems.Add (new ToolStripSeparator());
                    }
                else
                    {
                    toolStripMenuItem = new ToolStripMenuItem(menuItem.Text, null,new EventHandler (HandleOldMenuItemClick));
                    // The original MenuItem is kept in Tag so HandleOldMenuItemClick can run its
                    // click handler later.
                    toolStripMenuItem.Tag = menuItem;
                    toolStripMenuItem.Enabled = menuItem.Enabled;
                    toolStripItems.Add (toolStripMenuItem);
                    }

                }

            }

        /// <summary>
        /// Rebuilds the menu on every opening. The menu starts out cancelled and cleared. Sections
        /// are then chosen by the node type of the first selected node, and each item is enabled by
        /// a per-action query to the tree. Finally the menu is cancelled again only if nothing
        /// ended up displayed.
        /// </summary>
        void HandleOpening(object sender, CancelEventArgs e)
            {
            // Every icon is requested at 16x16 in either normal or disabled style.
            Size imageSize = new Size (16,16);

            // don't show the menu if none of the items are displayed
            e.Cancel = true;

            // clear the context menu items so we can add the ones that we want based on the
            // contents of the selected items
            Items.Clear ();
            // make sure we have only selected tree node
            if (m_ParentTree.SelectedNodes.Count < 1) return;

            // Only the first selected node decides which sections appear, while the enable queries
            // below receive the whole selection.
            TreeNode selectedNode = m_ParentTree.SelectedNodes[0];  // return the first node
            if (null == selectedNode) return;

            BMSSupport.ToolBoxEntryNode toolBoxEntryNode = selectedNode as BMSSupport.ToolBoxEntryNode;
            // For a node that is not a ToolBoxEntryNode, the menu stays empty and cancelled, so
            // nothing is shown.
            if (null == toolBoxEntryNode) return;

            object dataTreeNode = toolBoxEntryNode.DataTreeNode;
            bool addDeleteMenuItems = false;  // true to add the Delete and Rename items
            bool addMoveMenuItems = false;  // true to add the Move up and Move down items
            bool addCutCopyMenuItems = false;  // true to add the Cut, Copy, and Paste items
            bool addNewTools = false; // true to add the New ToolBox item
            bool addNewToolMenuItem = false; // true to add the New Tool item
            bool addActivateTool = false;
            // Sections by node type: a Tool gets New ToolBox, New Tool and Cut/Copy/Paste. A
            // Separator gets none of these flagged sections. Any other type gets all of them plus
            // Move and Delete/Rename, and a ToolBox also gets Activate.
            if (BMSSupport.ToolBoxEntryNodeType.Tool == toolBoxEntryNode.NodeType)
                {
                addNewTools = true;
                addNewToolMenuItem = true;
                addCutCopyMenuItems = true;
                }
            else if (BMSSupport.ToolBoxEntryNodeType.Separator == toolBoxEntryNode.NodeType)
                {
                addCutCopyMenuItems = false;
                addNewTools = false;
                }
            else
                {
                if (BMSSupport.ToolBoxEntryNodeType.ToolBox == toolBoxEntryNode.NodeType)
                    {
                    addActivateTool = true;
                    }

                addNewTools = true;
                addNewToolMenuItem = true;
                addDeleteMenuItems = true;
                addMoveMenuItems = true;
                addCutCopyMenuItems = true;
                }

            // Check selection and set button enabling:
            IList selectedNodes = m_ParentTree.SelectedNodes;
            // Each action's enabled state comes from the tree, which is given the selection, a
            // category string and an action name.
            bool newGroupEnabled = m_ParentTree.GetEnableValue(selectedNodes, "ToolBoxTreeNodes", "NewGroup");
            bool newItemEnabled = m_ParentTree.GetEnableValue(selectedNodes, "", "NewItem");
            bool deleteEnabled = m_ParentTree.GetEnableValue(m_ParentTree.SelectedNodes, "", "Delete");
            bool cutEnabled = m_ParentTree.GetEnableValue(m_ParentTree.SelectedNodes, "", "Cut");
            bool copyEnabled = m_ParentTree.GetEnableValue(m_ParentTree.SelectedNodes, "", "Copy");
            bool pasteEnabled = m_ParentTree.GetEnableValue(selectedNodes, "ToolBoxTreeNodes", "Paste");
            bool pasteRefEnabled = m_ParentTree.GetEnableValue(m_ParentTree.SelectedNodes, "", "PasteRef");
            bool moveItemEnabled = m_ParentTree.GetEnableValue(selectedNodes, "", "Move");
            bool renameEnabled = m_ParentTree.GetEnableValue(selectedNodes, "", "Rename");
            // Activate is not queried; whenever it is shown it is enabled.
            bool activateEnabled = true;
            // The New Separator item appears exactly when the Cut/Copy section does. Its icon
            // style follows cutEnabled, but its Enabled state follows newSeparatorEnabled.
            bool newToolSeparatorEnabled = addCutCopyMenuItems;
            bool newSeparatorEnabled = m_ParentTree.GetEnableValue(selectedNodes, "ToolBoxTreeNodes", "NewSeparator");

            // Is there an editor entry to be converted to a ToolStripMenuItem?
            bool isItemDeletable = deleteEnabled;

            Image sizedItemImage;

            // Layout is suspended while many items are added and resumed once the list is
            // complete.
            SuspendLayout ();

            // Editor entries from the extension manager are collected only when Delete is enabled.
            // They are gathered into a throwaway parent MenuItem under the "ToolBox_Editor" key
            // for the tree's property grid, converted, and placed first, with a separator after
            // them if any were collected.
            if (isItemDeletable)
                {
                System.Windows.Forms.MenuItem toolBoxEntryMenuItem = new System.Windows.Forms.MenuItem();
                BMSSupport.TemplateExtensionManager.Instance.CollectMenuEntries (toolBoxEntryMenuItem.MenuItems, "ToolBox_Editor", m_ParentTree.PropertyGrid);
                AddPropertyGridMenuItems (Items, toolBoxEntryMenuItem.MenuItems);
                if (toolBoxEntryMenuItem.MenuItems.Count > 0)
                    Items.Add (new ToolStripSeparator ());
                }

            if (addNewTools)
                {
                // The icon style is matched to the enabled flag, so a disabled item also shows a
                // greyed icon.
                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.NEWTOOLBOX, imageSize, newGroupEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_NewGroupMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewToolBox"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_NewGroupMenuItem.Enabled = newGroupEnabled;
                Items.Add (m_NewGroupMenuItem);
                }

            if (addNewToolMenuItem)
                {
                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.NEWTOOL, imageSize, newItemEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_NewMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_NewTool"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_NewMenuItem.Enabled = newItemEnabled;
                Items.Add (m_NewMenuItem);
                }

            if (newToolSeparatorEnabled)
                {
                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.NEWTOOLSEPARATOR, imageSize, cutEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_AddSeparatorMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_AddNewToolSeparator"), sizedItemImage, new EventHandler (HandleContextMenuClick));
                m_AddSeparatorMenuItem.Enabled = newSeparatorEnabled;
                Items.Add (m_AddSeparatorMenuItem);
                }

            // This section is reached only for ToolBox nodes.
            if (addActivateTool)
                {
                string menuItemText;
                if (BMSSupport.ToolBoxEntryNodeType.ToolBox == toolBoxEntryNode.NodeType)
                    menuItemText = TemplateManager.GetLocalizedString("MENU_ActivateToolBox");
                else
                    menuItemText = TemplateManager.GetLocalizedString("MENU_ActivateTool");
                m_ActivateMenuItem = new ToolStripMenuItem (menuItemText, null, new EventHandler (HandleContextMenuClick));
                m_ActivateMenuItem.Enabled = activateEnabled;
                // The bold font derives from the menu's own font and sets Activate apart from the
                // other entries.
                m_ActivateMenuItem.Font = new Font (Font, FontStyle.Bold);
                Items.Add (m_ActivateMenuItem);
                }

            if (addCutCopyMenuItems)
                {
                // The separator is added only when something precedes it, so the menu never starts
                // with a separator.
                if (Items.Count > 0) Items.Add (new ToolStripSeparator ());

                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.CUT, imageSize, cutEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_CutMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Cut"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_CutMenuItem.Enabled = cutEnabled;
                Items.Add (m_CutMenuItem);

                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.COPY, imageSize, copyEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_CopyMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Copy"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_CopyMenuItem.Enabled = copyEnabled;
                Items.Add (m_CopyMenuItem);

                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.PASTE, imageSize, pasteEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_PasteMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Paste"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_PasteMenuItem.Enabled = pasteEnabled;
                Items.Add (m_PasteMenuItem);

                // Unlike the other items, which appear disabled when not allowed, Paste Reference
                // is left out entirely unless the tree enables it.
                if (pasteRefEnabled)
                    {
                    m_PastedRefMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_PasteRef"), null, new EventHandler(HandleContextMenuClick));
                    m_PastedRefMenuItem.Enabled = pasteRefEnabled;
                    Items.Add (m_PastedRefMenuItem);
                    }
                }

            // The unconditional separator is safe here because the Move section is only built
            // together with the Cut/Copy section, so items always precede it.
            if (addMoveMenuItems)
                {
                // Move
                Items.Add (new ToolStripSeparator ());

                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.UPITEM, imageSize, moveItemEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_UpMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Up"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_UpMenuItem.Enabled = moveItemEnabled;
                Items.Add (m_UpMenuItem);

                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.DOWNITEM, imageSize, moveItemEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_DownMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Down"), sizedItemImage, new EventHandler(HandleContextMenuClick));
                m_DownMenuItem.Enabled = moveItemEnabled;
                Items.Add (m_DownMenuItem);
                }

            // Always a separator before Sort, never after
            if (((BMSSupport.ToolBoxEntryNodeType.ToolBox == toolBoxEntryNode.NodeType) || (BMSSupport.ToolBoxEntryNodeType.Tool == toolBoxEntryNode.NodeType)))
                {
                // Reset Sort Order is offered only for editable ToolBox or Tool nodes and has no
                // enable query; when shown, it is always enabled.
                if (!toolBoxEntryNode.IsReadOnly)
                    {
                    Items.Add (new ToolStripSeparator ());
                    m_ResetSortOrderMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_ResetSortOrder"), null, new EventHandler(HandleContextMenuClick));
                    Items.Add (m_ResetSortOrderMenuItem);
                    }
                }

            // Delete and Rename are built only for node types other than Tool and Separator, each
            // enabled by its own query.
            if (addDeleteMenuItems)
                {
                // Delete and Rename
                Items.Add (new ToolStripSeparator ());

                sizedItemImage = BMSSupport.IconUtils.GetImageByNameAndSize (BMSSupport.CustomizeIcons.DELETE, imageSize, deleteEnabled ? BWinforms.IconStyle.Normal : BWinforms.IconStyle.Disabled);
                m_DeleteMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Delete"), sizedItemImage, new EventHandler (HandleContextMenuClick));
                m_DeleteMenuItem.Enabled = deleteEnabled;
                Items.Add (m_DeleteMenuItem);

                m_RenameMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Rename"), null, new EventHandler (HandleContextMenuClick));
                m_RenameMenuItem.Enabled = renameEnabled;
                Items.Add (m_RenameMenuItem);
                }

            ResumeLayout ();

            // For example, for a Separator node with Delete disabled, no section adds anything,
            // nothing is displayed, and the opening stays cancelled.
            e.Cancel = 0 == DisplayedItems.Count;


            }
        /// <summary>
        /// Handle click of context menu item generated by CollectMenuEntries
        /// </summary>
        /// <param name="sender">Passed into click function</param>
        /// <param name="e">Passed into click function</param>
        void HandleOldMenuItemClick (object sender, EventArgs e)
            {
            // Running PerformClick on the stored MenuItem fires the click handlers that the
            // extension attached to it, so converted items behave like the originals.
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (null != toolStripMenuItem.Tag)
                {
                System.Windows.Forms.MenuItem menuItem = toolStripMenuItem.Tag as System.Windows.Forms.MenuItem;
                menuItem.PerformClick();
                }
            }

        /// <summary>
        /// Dispatches a click from any built item. It re-reads the first selected node as the
        /// target and compares the sender with each item field in turn. Each comparison runs at
        /// most one action.
        /// </summary>
        void HandleContextMenuClick(object sender, EventArgs e)
            {
            // The target is taken again at click time from the first selected node, as in
            // HandleOpening.
            TreeNode selectedNode = m_ParentTree.SelectedNodes[0];  // return the first node
            if (null == selectedNode)
                return;

            BMSSupport.ToolBoxEntryNode toolBoxEntryNode = selectedNode as BMSSupport.ToolBoxEntryNode;
            if (null == toolBoxEntryNode) return;

            // New ToolBox
            if (sender == m_NewGroupMenuItem)
                {
                // The undo mark is created with a localized label before the operation, passed
                // into it, and cleared once the call returns.
                BInternalMS.UndoMark undoMark = new BInternalMS.UndoMark (TemplateManager.GetLocalizedString("UNDO_AddToolbox"), false);
                CustomizeDialog.CreateNewToolContainer (toolBoxEntryNode, true, BMSSupport.CustomizeIcons.TOOLBOX, TemplateManager.GetLocalizedString("LABEL_NewToolBox"),
                                                        BMSSupport.TemplateExtensionManager.ToolBoxDataTree, undoMark);
                undoMark.Clear();
                }
            // New Tool
            else if (sender == m_NewMenuItem)
                {
                BInternalMS.UndoMark undoMark = new BInternalMS.UndoMark (TemplateManager.GetLocalizedString("UNDO_AddTool"), false);
                m_ParentTree.CreateNewTool(toolBoxEntryNode, TemplateManager.GetLocalizedString("LABEL_NewToolBox"), BMSSupport.TemplateExtensionManager.ToolBoxDataTree, undoMark);
                undoMark.Clear();
                }
            // New Separator: only for a single selected node
            else if (sender == m_AddSeparatorMenuItem)
                {
                // Adding a separator needs exactly one selected node; with zero or several nodes
                // selected, the click does nothing.
                if (m_ParentTree.SelectedNodes.Count != 1)
                    return;
                BInternalMS.UndoMark undoMark = new BInternalMS.UndoMark (TemplateManager.GetLocalizedString("UNDO_AddTool"), false);
                CustomizeDialog.CreateNewToolSeparator (toolBoxEntryNode, BMSSupport.TemplateExtensionManager.ToolBoxDataTree, undoMark);
                undoMark.Clear();
                }
            // Cut/Copy
            else if (sender == m_CutMenuItem)
                {
                // The flag distinguishes Cut (true) from Copy (false); both load the current
                // selection into the clipboard.
                m_ParentTree.LoadSelectedIntoClipboard (true);
                }
            else if (sender == m_CopyMenuItem)
                {
                m_ParentTree.LoadSelectedIntoClipboard (false);
                }
            // Paste
            else if (sender == m_PasteMenuItem)
                {
                BInternalMS.UndoMark undoMark = new BInternalMS.UndoMark (TemplateManager.GetLocalizedString("UNDO_PasteTool"), false);
                // The last argument chooses between pasting a new node (true here) and pasting a
                // reference to the existing node (false in the Paste Reference branch).
                m_ParentTree.PasteFromClipboard(selectedNode, undoMark, BUIWinForms.DropHints.DROP_COPY, true); // new Node
                undoMark.Clear();
                }
            else if (sender == m_PastedRefMenuItem)
                {
                BInternalMS.UndoMark undoMark = new BInternalMS.UndoMark (TemplateManager.GetLocalizedString("UNDO_PasteTool"), false);
                m_ParentTree.PasteFromClipboard(selectedNode, undoMark, BUIWinForms.DropHints.DROP_COPY, false); // reference to node
                undoMark.Clear();
                }
            // Rename
            else if (sender == m_RenameMenuItem)
                {
                // Rename starts in-place editing on the first selected node only.
                ParentTree.BeginToolRename (selectedNode);
                }
            // Move Up
            else if (sender == m_UpMenuItem)
                {
                // The same call handles both directions; its boolean selects up (true) or down
                // (false), and the tree is passed in as well.
                ParentTree.MoveToolNode(toolBoxEntryNode, true /* MoveUp */, ParentTree);
                }
            // Move Down
            else if (sender == m_DownMenuItem)
                {
                ParentTree.MoveToolNode(toolBoxEntryNode, false /* MoveDown */, ParentTree);
                }
            // Delete
            else if (sender == m_DeleteMenuItem)
                {
                // Delete acts on the whole selection with a prompt and passes only the undo label,
                // not a mark created here.
                ParentTree.DeleteSelectedTreeNodes(true /* prompt */, false, TemplateManager.GetLocalizedString("UNDO_DeleteToolNodes"));
                }
            // Activate
            else if (sender == m_ActivateMenuItem)
                {
                // Activate runs without an undo mark, unlike the editing actions.
                ParentTree.ActivateTool(toolBoxEntryNode);
                }
            // Reset Sort Order
            else if (sender == m_ResetSortOrderMenuItem)
                {
                BInternalMS.UndoMark undoMark = new BInternalMS.UndoMark (TemplateManager.GetLocalizedString("UNDO_SortNodes"), false);
                // The sort order is reset from the first selected node, inside its own undo mark.
                ParentTree.ResetSortOrder(toolBoxEntryNode);
                undoMark.Clear();
                }
            }
        }   // ToolContextMenu
    }   // namespace
