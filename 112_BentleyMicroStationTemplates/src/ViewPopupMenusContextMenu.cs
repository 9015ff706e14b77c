/*
 * Rebuilds a context menu for a tree of view popup menu entries every time it is about to open,
 * then routes clicks back to that tree. Initialize hooks the Opening event. HandleOpening clears
 * the old items and looks at the first selected node. It asks the parent tree for an enable state
 * per command, then adds extension-supplied entries, converted by AddPropertyGridMenuItems,
 * followed by the built-in commands. The built-in items are kept in fields so that
 * HandleContextMenuClick can pick the tree operation by comparing the clicked sender against them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;

using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;

using Menu = System.Windows.Forms.Menu;
using MenuItem = System.Windows.Forms.MenuItem;
using TreeView = System.Windows.Forms.TreeView;

namespace Bentley.MicroStation.Templates
    {
    /// <summary>
    /// A ContextMenuStrip whose items are not fixed; they are regenerated from the current
    /// selection on every opening.
    /// </summary>
    public class ViewPopupMenusContextMenu : ContextMenuStrip
        {
        /// <summary>
        /// The tree supplies the selection, the per-command enable states, the property grid and
        /// every edit operation this menu triggers.
        /// </summary>
        public ViewPopupMenusContextMenu(ViewPopupMenusTree parentTree)
            {
            m_ParentTree = parentTree;

            // Uses the shared Bentley renderer so the strip is drawn in the same style as other
            // Bentley tool strips.
            this.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            }

        /// <summary>
        /// Must be called once after construction, because items are only created inside
        /// HandleOpening; without this subscription no items are ever added.
        /// </summary>
        public void Initialize ()
            {
            this.Opening += new CancelEventHandler(HandleOpening);
            }

        public ViewPopupMenusTree ParentTree
            {
            get { return m_ParentTree; }
            }

        /// <summary>
        /// Converts a classic MenuItem collection into ToolStrip items, recursing into submenus.
        /// For example, a parent "A" with children "B", "-" and "C" becomes a ToolStripMenuItem "A"
        /// whose drop-down holds B, a separator and C. Enabled is copied at conversion time and is
        /// not kept in sync afterwards.
        /// </summary>
        public void AddPropertyGridMenuItems (ToolStripItemCollection toolStripItems, Menu.MenuItemCollection menuItems)
            {
            foreach (MenuItem menuItem in menuItems)
                {
                ToolStripMenuItem toolStripItem = null;

                if (menuItem.IsParent)
                    {
                    // This is a parent menu. The easiest way to handle this is to call AddPropertyGridMenuItems
                    // recursively for this menu's subtree.
                    toolStripItem = new ToolStripMenuItem(menuItem.Text);
                    // The submenu keeps its parent's enabled state, and its children are converted
                    // into its own DropDownItems rather than into the top-level collection.
                    toolStripItem.Enabled = menuItem.Enabled;
                    AddPropertyGridMenuItems(toolStripItem.DropDownItems, menuItem.MenuItems);
                    toolStripItems.Add(toolStripItem);
                    }
                else if (menuItem.Text.Equals("-"))
                    {
                    // This is a menu separator
                    toolStripItems.Add(new ToolStripSeparator());
                    }
                else
                    {
                    // This is a regular menu item.
                    toolStripItem = new ToolStripMenuItem(menuItem.Text, null, new EventHandler(HandleOldMenuItemClick));
                    toolStripItem.Tag = menuItem; // Remember the original menu item to forward the click to it.
                    toolStripItem.Enabled = menuItem.Enabled;
                    toolStripItems.Add(toolStripItem);
                    }
                }
            }

        /// <summary>
        /// Cancel is set first and only cleared at the very end if something is displayed, so every
        /// early return leaves the menu hidden.
        /// </summary>
        private void HandleOpening (object sender, CancelEventArgs e)
            {
            Size iconSize = new System.Drawing.Size (16, 16);

            e.Cancel = true; // we will show later if needed
            Items.Clear(); // this will destroy old (sub) menu items, if any (new menu items for selection can be different from the previous ones)

            bool isContextIncluded = false;
            bool isDeleteIncluded = false;
            bool isMoveIncluded = false;
            bool isCopyCutIncluded = false;
     
            // An empty selection, or a first node that is not a MenuEntryNode, returns with Cancel
            // still true and no items.
            if (ParentTree.SelectedNodes.Count < 1)
                return;

            MenuEntryNode entryNode = ParentTree.SelectedNodes[0] as MenuEntryNode;
            if (null == entryNode)
                return;

            // Group nodes get only the copy/cut/paste block and the delete/rename block. Other
            // entries also get the new menu/context pair and the up/down block. The "new menu
            // item" entry is added for both kinds.
            if (entryNode.NodeType == MenuEntryNodeType.Group)
                {
                isDeleteIncluded = true;
                isCopyCutIncluded = true;
                }
            else
                {
                isDeleteIncluded = true;
                isContextIncluded = true;
                isMoveIncluded = true;
                isCopyCutIncluded = true;
                }

            System.Collections.IList selectedTreeNodes = ParentTree.SelectedNodes;
            ParentTree.GetEnableValue (selectedTreeNodes, "", "NewGroup");

            bool enableNewGroup =    ParentTree.GetEnableValue (selectedTreeNodes, "", "NewGroup");
            bool enableNewItem =     ParentTree.GetEnableValue (selectedTreeNodes, "", "NewItem");
            bool enableDelete =      ParentTree.GetEnableValue (ParentTree.SelectedNodes, "", "Delete");
            bool enableCut =         ParentTree.GetEnableValue (ParentTree.SelectedNodes, "", "Cut");
            bool enableCopy =        ParentTree.GetEnableValue (ParentTree.SelectedNodes, "", "Copy");
            // Only Paste and PasteRef pass a category string; the other enable queries pass an
            // empty one.
            bool enablePaste =       ParentTree.GetEnableValue (selectedTreeNodes, "ViewPopupMenuToolsTreeNodes", "Paste");
            bool enablePasteRef =    ParentTree.GetEnableValue (selectedTreeNodes, "ViewPopupMenuToolsTreeNodes", "PasteRef");
            bool enableMove =        ParentTree.GetEnableValue (selectedTreeNodes, "", "Move");
            bool enableRename =      ParentTree.GetEnableValue (selectedTreeNodes, "", "Rename");

            Image iconImage = null;

            // Batches the many Items.Add calls into one layout pass, ended by ResumeLayout below.
            this.SuspendLayout();

            // now add the menu items and icons to the context menu list
            if (isDeleteIncluded && enableDelete)
                {
                // insert all the PropertyPane context menu add-ins
                MenuItem dummyMenu = new MenuItem();
                // Extension entries registered for "ToolBox_Editor" are collected into a throwaway
                // MenuItem's collection, bound to the tree's property grid, converted and placed
                // at the top. A separator follows only if at least one entry was collected.
                TemplateExtensionManager.Instance.CollectMenuEntries (dummyMenu.MenuItems, "ToolBox_Editor", ParentTree.PropertyGrid);
                AddPropertyGridMenuItems (this.Items, dummyMenu.MenuItems);
                if (dummyMenu.MenuItems.Count > 0)
                    this.Items.Add (new ToolStripSeparator());
                }

            if (isContextIncluded)
                {
                // Both the new menu and new context items use enableNewGroup, for the icon style
                // as well as for Enabled.
                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.NEWMENU, iconSize, enableNewGroup ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_NewGroupMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_NewMenu"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_NewGroupMenuItem.Enabled = enableNewGroup;
                this.Items.Add(m_NewGroupMenuItem);

                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.NEWCONTEXT, iconSize, enableNewGroup ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_NewContextMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_NewContext"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_NewContextMenuItem.Enabled = enableNewGroup;
                this.Items.Add(m_NewContextMenuItem);
                }

            // Always added, so by the copy/cut block Items.Count is at least one and its leading
            // separator is always inserted.
            iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.NEWMENUITEM, iconSize, enableNewItem ? IconStyle.Normal : IconStyle.DisabledFlat);
            m_NewMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_NewMenuItem"), iconImage, new EventHandler (HandleContextMenuClick));
            // Set the enable state
            m_NewMenuItem.Enabled = enableNewItem;
            this.Items.Add (m_NewMenuItem);

            if (isCopyCutIncluded)
                {
                // Items.Count cannot be zero here, because the new menu item was added
                // unconditionally just above.
                if (this.Items.Count > 0)
                    this.Items.Add (new ToolStripSeparator());

                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.CUT, iconSize, enableCut ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_CutMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Cut"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_CutMenuItem.Enabled = enableCut;
                this.Items.Add(m_CutMenuItem);

                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.COPY, iconSize, enableCopy ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_CopyMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Copy"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_CopyMenuItem.Enabled = enableCopy;
                this.Items.Add(m_CopyMenuItem);

                // A disabled command still appears, with its icon drawn in the DisabledFlat style
                // instead of Normal.
                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.PASTE, iconSize, enablePaste ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_PasteMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Paste"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_PasteMenuItem.Enabled = enablePaste;
                this.Items.Add(m_PasteMenuItem);
                // and paste reference only if there is the paste menu item...
                if (enablePasteRef)
                    {
                    // no icon for paste reference
                    m_PasteReferenceMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_PasteRef"), null, new EventHandler (HandleContextMenuClick));
                    // Menu pasting is always allowed
                    m_PasteReferenceMenuItem.Enabled = true;
                    // Paste reference appears only when enablePasteRef is true, and when it
                    // appears it is always enabled, independent of enablePaste.
                    this.Items.Add(m_PasteReferenceMenuItem);
                    }
                }

            if (isMoveIncluded)
                {
                // Unlike the copy/cut block, this separator is added unconditionally, since
                // earlier items always exist when this block runs.
                this.Items.Add (new ToolStripSeparator());

                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.UPITEM, iconSize, enableMove ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_UpMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Up"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_UpMenuItem.Enabled = enableMove;
                this.Items.Add(m_UpMenuItem);

                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.DOWNITEM, iconSize, enableMove ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_DownMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Down"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_DownMenuItem.Enabled = enableMove;
                this.Items.Add(m_DownMenuItem);
                }

            if (isDeleteIncluded)
                {
                this.Items.Add (new ToolStripSeparator());

                iconImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.DELETE, iconSize, enableDelete ? IconStyle.Normal : IconStyle.DisabledFlat);
                m_DeleteMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Delete"), iconImage, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_DeleteMenuItem.Enabled = enableDelete;
                this.Items.Add (m_DeleteMenuItem);

                // Rename has no icon and lives in the delete block, but its enabled state comes
                // from its own query.
                m_RenameMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Rename"), null, new EventHandler (HandleContextMenuClick));
                // Set the enable state
                m_RenameMenuItem.Enabled = enableRename;
                this.Items.Add(m_RenameMenuItem);
                }

            this.ResumeLayout();

            // If nothing ended up displayed, Cancel stays true and the empty strip is not shown.
            e.Cancel = (DisplayedItems.Count == 0); // if there is no menu, there is no reason to display this (empty) menu
            }

        /// <summary>
        /// Handles only leaf items made by AddPropertyGridMenuItems. It forwards the click to the
        /// original MenuItem stored in Tag through PerformClick, so that item's own Click handler
        /// runs.
        /// </summary>
        private void HandleOldMenuItemClick (object sender, EventArgs e)
            {
            ToolStripMenuItem clickedToolMenuItem = sender as ToolStripMenuItem;
            if (clickedToolMenuItem.Tag != null)
                {
                MenuItem clickedMenuItem = clickedToolMenuItem.Tag as MenuItem;
                clickedMenuItem.PerformClick();
                }
            }

        /// <summary>
        /// Acts on the first selected node. The sender is matched by reference against the fields
        /// set by the most recent HandleOpening.
        /// </summary>
        private void HandleContextMenuClick(object sender, EventArgs e)
            {
            System.Windows.Forms.TreeNode selectedNode = ParentTree.SelectedNodes[0];
            if (selectedNode == null)
                return;

            MenuEntryNode menuEntryNode = selectedNode as MenuEntryNode;
            if (null == menuEntryNode)
                return;

            // Call the appropriate context menu handler.
            if (sender == m_NewContextMenuItem)
                {
                // Creation commands need exactly one selected node; with a multi-selection they
                // return silently.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                // Each create, cut/copy and paste command builds an UndoMark labelled with a
                // localized string and passes it to the tree operation. It calls Clear on the mark
                // once that operation returns.
                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_NewContext"), false);
                ParentTree.CreateNewContext (menuEntryNode, ref undoMark);
                undoMark.Clear();
                }
            else if (sender == m_NewGroupMenuItem)
                {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_NewMenu"), false);
                ParentTree.CreateNewMenu (menuEntryNode, ref undoMark);
                undoMark.Clear();
                }
            else if (sender == m_NewMenuItem)
                {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_NewMenuItem"), false);
                ParentTree.CreateNewMenuItem (menuEntryNode, ref undoMark);
                undoMark.Clear();
                }
            else if (sender == m_CutMenuItem)
                {
                // The UndoMark is created even if no nodes are selected; the flag passed to
                // LoadSelectedIntoClipboard is true for cut and false for copy.
                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);
                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard (true, undoMark);
                undoMark.Clear();
                }
            else if (sender == m_CopyMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_CopyMenu"), false);
                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard (false, undoMark);
                undoMark.Clear();
                }
            else if (sender == m_PasteMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);
                // Pastes relative to the selected node with DropHints.Menu|DropHints.Before.
                // replaceFlag true distinguishes a plain paste from the paste reference branch
                // below, which passes false.
                ParentTree.PasteFromClipboard (selectedNode, undoMark, DropHints.Menu|DropHints.Before, /*replaceFlag*/ true);
                undoMark.Clear();
                }
            else if (sender == m_PasteReferenceMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undoMark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);
                ParentTree.PasteFromClipboard (selectedNode, undoMark, DropHints.Menu|DropHints.Before, /*replaceFlag*/ false);
                undoMark.Clear();
                }
            else if (sender == m_RenameMenuItem)
                {
                // Rename, up/down and delete call the tree directly without building an UndoMark
                // here.
                ParentTree.BeginMenuNodeRename (selectedNode);
                }

            else if (sender == m_UpMenuItem)
                {
                // The boolean selects the direction: true moves the node up, false moves it down.
                ParentTree.MoveMenuNode (menuEntryNode, true);  // true = up
                }
            else if (sender == m_DownMenuItem)
                {
                ParentTree.MoveMenuNode (menuEntryNode, false); // false = down
                }

            else if (sender == m_DeleteMenuItem)
                {
                ParentTree.DeleteMenuTreeNodes (null); // use selected treeNodes
                }
            }

        /// <summary>
        /// Set once by the constructor and read through ParentTree.
        /// </summary>
        private ViewPopupMenusTree m_ParentTree;

        /// <summary>
        /// These fields are reassigned only when their block is built during an opening. A field
        /// whose block was skipped keeps the item from an earlier build, which Items.Clear has
        /// already removed from the strip.
        /// </summary>
        private ToolStripMenuItem m_NewContextMenuItem;
        private ToolStripMenuItem m_NewMenuItem;
        private ToolStripMenuItem m_NewGroupMenuItem;
        private ToolStripMenuItem m_CutMenuItem;
        private ToolStripMenuItem m_CopyMenuItem;
        private ToolStripMenuItem m_PasteMenuItem;
        private ToolStripMenuItem m_PasteReferenceMenuItem;
        private ToolStripMenuItem m_DeleteMenuItem;
        private ToolStripMenuItem m_RenameMenuItem;
        private ToolStripMenuItem m_UpMenuItem;
        private ToolStripMenuItem m_DownMenuItem;
        }
    }
