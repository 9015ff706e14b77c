/*
 * Builds the right-click menu for a tree of tentative popup menu entries. Its items are rebuilt
 * from scratch each time the menu is about to open, and every click is routed back to the owning
 * TentativePopupMenusTree. HandleOpening decides which commands apply from the type of the first
 * selected node and asks the tree whether each one is enabled. It also puts any extension entries
 * gathered for the property grid first; AddPropertyGridMenuItems converts those from legacy
 * MenuItem objects. The item fields are replaced on every opening, and HandleContextMenuClick
 * identifies the command by comparing the sender against them by reference. Initialize must be
 * called before any items are built.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.Collections;

using System.Windows.Forms;
using System.Drawing;

using Bentley.UI.Drawing;
using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation.Templates.Support;


using Bentley.MicroStation.WinForms;
using Bentley.Internal.MicroStation;

namespace Bentley.MicroStation.Templates
    {
    public class TentativePopupMenusContextMenu : ContextMenuStrip
        {
        /// <summary>
        /// These hold the items built during the most recent opening and are reassigned every time
        /// HandleOpening runs, so the reference comparisons in HandleContextMenuClick match items
        /// on the menu currently shown. An item whose block was skipped keeps whatever instance an
        /// earlier opening assigned, or null.
        /// </summary>
        ToolStripMenuItem m_NewContextMenuItem = null;
        ToolStripMenuItem m_NewMenuItem = null;
        ToolStripMenuItem m_NewGroupMenuItem = null;
        ToolStripMenuItem m_CutMenuItem = null;
        ToolStripMenuItem m_CopyMenuItem = null;
        ToolStripMenuItem m_PasteMenuItem = null;
        ToolStripMenuItem m_PasteReferenceMenuItem = null;
        ToolStripMenuItem m_DeleteMenuItem = null;
        ToolStripMenuItem m_RenameMenuItem = null;
        ToolStripMenuItem m_UpMenuItem = null;
        ToolStripMenuItem m_DownMenuItem = null;

        /// <summary>
        /// Tree whose selection drives the menu and which carries out every command; set once in
        /// the constructor and never replaced.
        /// </summary>
        TentativePopupMenusTree m_ParentTree = null;

        public TentativePopupMenusContextMenu(TentativePopupMenusTree parentTree)
            {
            m_ParentTree = parentTree;

            // Same shared renderer instance that the toolbar assigns.
            Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            }

        public void Initialize()
            {
            // The menu's content comes only from HandleOpening, so without this subscription the
            // strip has no items.
            Opening += this.HandleOpening;
            }

        public TentativePopupMenusTree ParentTree
            {
            get
                {
                return m_ParentTree;
                }
            }

        /// <summary>
        /// Recursively copies a legacy MenuItem tree into ToolStrip items, appending to
        /// toolStripItems in the same order. A parent becomes a drop-down with no click handler,
        /// and the recursive call fills its children. An entry whose text is exactly "-" becomes a
        /// separator. Any other entry becomes a clickable item that keeps the source MenuItem in
        /// Tag, so HandleOldMenuItemClick can forward the click. Only text and Enabled are copied.
        /// </summary>
        public void AddPropertyGridMenuItems( ToolStripItemCollection toolStripItems, Menu.MenuItemCollection menuItems)
            {
            foreach (MenuItem menuItem in menuItems)
                {
                ToolStripMenuItem temp = null;

                // IsParent is tested before the separator text, so a parent whose text is "-"
                // still becomes a submenu.
                if (menuItem.IsParent)
                    {
                    temp = new ToolStripMenuItem(menuItem.Text);
                    temp.Enabled = menuItem.Enabled;

                    // Children go into the new item's own DropDownItems before the item itself is
                    // attached to toolStripItems.
                    AddPropertyGridMenuItems(temp.DropDownItems, menuItem.MenuItems);

                    toolStripItems.Add(temp);
                    }
                else if (menuItem.Text.Equals("-"))
                    {
                    toolStripItems.Add(new ToolStripSeparator());
                    }
                else
                    {
                    temp = new ToolStripMenuItem(menuItem.Text, null, new System.EventHandler(this.HandleOldMenuItemClick));
                    temp.Tag = menuItem;
                    temp.Enabled = menuItem.Enabled;

                    toolStripItems.Add(temp);
                    }
                }
            }

        /// <summary>
        /// Rebuilds the menu for the current selection. e.Cancel starts as true, so every early
        /// return keeps the menu from showing; only the last line can let it open.
        /// </summary>
        private void HandleOpening(object sender, System.ComponentModel.CancelEventArgs e)
            {
            Size size = new Size(16, 16);

            e.Cancel = true;

            // Items from the previous opening are discarded here; the item fields still point at
            // them until they are reassigned below.
            Items.Clear();

            bool newFolder = false;
            bool delete = false;
            bool move = false;
            bool clipboard = false;
            
            // With an empty selection the menu stays closed.
            if (ParentTree.SelectedNodes.Count < 1)
                {
                Debug.WriteLine("    No Item Selected...");
                return;
                }

            // do we have a folder?

            MenuEntryNode selectedNode = ParentTree.SelectedNodes[0] as MenuEntryNode;

            // Only the first selected node decides the layout. If it is not a MenuEntryNode, the
            // menu stays closed even when other selected nodes are MenuEntryNodes.
            if (selectedNode == null)
                {
                Debug.WriteLine("    Opening folder node.");
                return;
                }

            Debug.WriteLine("    Opening " + selectedNode.NodeType + " node menu.");

            // An Item node gets only the creation and clipboard commands; any other node type also
            // gets move, delete and rename. For example, right-clicking an Item leaves Up, Down,
            // Delete and Rename off the menu entirely rather than showing them disabled.
            if (selectedNode.NodeType == MenuEntryNodeType.Item)
                {
                newFolder = true;
                clipboard = true;
                }
            else
                {
                newFolder = true;
                delete = true;
                move = true;
                clipboard = true;
                }

            IList selectedNodes = ParentTree.SelectedNodes as IList;

            ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "NewGroup");

            // Each flag comes from the tree under the TentativePopupMenuToolsTreeNodes key plus a
            // command name. These flags set each item's Enabled state and icon style, while the
            // booleans above decide whether an item is present at all.
            bool enableNewFolder = ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "NewGroup");
            bool enableNewItem = ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "NewItem");
            bool enableDelete = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Delete");
            bool enableCut = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Cut");
            bool enableCopy = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "TentativePopupMenuToolsTreeNodes", "Copy");
            bool enablePaste = ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "Paste");
            bool enablePasteReference = ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "PasteRef");
            bool enableMove = ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "Move");
            bool enableRename = ParentTree.GetEnableValue(selectedNodes, "TentativePopupMenuToolsTreeNodes", "Rename");
            
            Image image = null;

            // Layout is suspended while items are added and resumed once at the end.
            SuspendLayout();

            // Extension entries are gathered only when deletion is allowed. They go at the top of
            // the menu, followed by a separator only if at least one entry came back.
            if(enableDelete)
                { 
                // get property grid menu items
                MenuItem oldMenuItem = new MenuItem();

                // TemplateExtensionManager fills the children of a throwaway MenuItem for the
                // "ToolBox_Editor" key, given the tree's property grid; those children are then
                // converted.
                TemplateExtensionManager.Instance.CollectMenuEntries(oldMenuItem.MenuItems, "ToolBox_Editor", ParentTree.PropertyGrid);

                AddPropertyGridMenuItems(Items, oldMenuItem.MenuItems);

                if(oldMenuItem.MenuItems.Count > 0)
                    Items.Add(new ToolStripSeparator());
                }

            if (newFolder)
                {
                // A disabled command still shows its icon, drawn in the Dialog_Dark style instead
                // of Dialog; every icon is requested at 16 by 16.
                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWMENU, size, (enableNewFolder) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_NewGroupMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewMenu"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_NewGroupMenuItem.Enabled = enableNewFolder;
                Items.Add(m_NewGroupMenuItem);

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWCONTEXT, size, (enableNewFolder) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                // New Context shares the NewGroup flag with New Menu, so both are enabled or
                // disabled together.
                m_NewContextMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewContext"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_NewContextMenuItem.Enabled = enableNewFolder;
                Items.Add(m_NewContextMenuItem);
                }

            // The new item entry is added for every node that gets this far, whatever its type.
            image = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWMENUITEM, size, (enableNewItem) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
            m_NewMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewMenuItem"), image, new System.EventHandler(this.HandleContextMenuClick));
            m_NewMenuItem.Enabled = enableNewItem;
            Items.Add(m_NewMenuItem);

            if (clipboard)
                {
                // Adds a separator only when something already precedes the clipboard group.
                if (this.Items.Count > 0)
                    Items.Add(new ToolStripSeparator());

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.CUT, size, (enableCut) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_CutMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Cut"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_CutMenuItem.Enabled = enableCut;
                Items.Add(m_CutMenuItem);

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.COPY, size, (enableCopy) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_CopyMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Copy"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_CopyMenuItem.Enabled = enableCopy;
                Items.Add(m_CopyMenuItem);

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.PASTE, size, (enablePaste) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_PasteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Paste"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_PasteMenuItem.Enabled = enablePaste;
                Items.Add(m_PasteMenuItem);

                // allow users to paste menus in reference mode
                if (enablePasteReference)
                    {
                    // Unlike the other commands, Paste Reference is left off rather than disabled
                    // when its flag is false, and it has no icon.
                    m_PasteReferenceMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_PasteRef"), null, new System.EventHandler(this.HandleContextMenuClick));
                    m_PasteReferenceMenuItem.Enabled = enablePasteReference;
                    Items.Add(m_PasteReferenceMenuItem);
                    }

                }

            if (move)
                {
                // The move group starts with an unconditional separator because the new item entry
                // always precedes it.
                Items.Add(new ToolStripSeparator());

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.UPITEM, size, (enableMove) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_UpMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Up"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_UpMenuItem.Enabled = enableMove;
                Items.Add(m_UpMenuItem);

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.DOWNITEM, size, (enableMove) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_DownMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Down"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_DownMenuItem.Enabled = enableMove;
                Items.Add(m_DownMenuItem);
                }

            if (delete)
                {
                Items.Add(new ToolStripSeparator());

                image = IconUtils.GetImageByNameAndSize(CustomizeIcons.DELETE, size, (enableDelete) ? IconStyle.Dialog : IconStyle.Dialog_Dark);
                m_DeleteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Delete"), image, new System.EventHandler(this.HandleContextMenuClick));
                m_DeleteMenuItem.Enabled = enableDelete;
                Items.Add(m_DeleteMenuItem);

                // Rename sits in the delete block, so it appears only for non-Item nodes; its own
                // flag sets Enabled, and it has no icon.
                m_RenameMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Rename"), null, new System.EventHandler(this.HandleContextMenuClick));
                m_RenameMenuItem.Enabled = enableRename;
                Items.Add(m_RenameMenuItem);
                }

            ResumeLayout();

            // The menu opens only if at least one item is displayed; otherwise the cancellation
            // set at the start stays in effect.
            e.Cancel = (DisplayedItems.Count == 0);
            }

        /// <summary>
        /// Forwards a click on a converted entry to the legacy MenuItem kept in Tag. PerformClick
        /// raises that item's Click event, so the extension's own handler does the work.
        /// </summary>
        private void HandleOldMenuItemClick(object sender, System.EventArgs e)
            {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

            if(menuItem.Tag != null)
                {
                MenuItem oldMenuItem = menuItem.Tag as MenuItem;
                oldMenuItem.PerformClick();
                }
            }

        /// <summary>
        /// Runs the command whose item raised the click against the first selected node. It does
        /// nothing if that node is not a MenuEntryNode, and the three creation commands also
        /// require exactly one selected node.
        /// </summary>
        private void HandleContextMenuClick(object sender, System.EventArgs e)
            {
            TreeNode node = ParentTree.SelectedNodes[0];

            Debug.WriteLine("Context menu handler started");

            if (node == null)
                return;

            MenuEntryNode folder = node as MenuEntryNode;

            if (folder == null)
                return;

            if (sender == m_NewContextMenuItem)
                {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;
                // Each undoable command creates an UndoMark with a localized label and hands it to
                // the tree. Passed by ref, it may be replaced by the tree, and Clear then runs on
                // whichever instance the variable holds.
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewContext"), false);
                ParentTree.CreateNewContext(folder, ref mark);
                mark.Clear();
                }
            else if (sender == m_NewGroupMenuItem)
                {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenu"), false);
                ParentTree.CreateNewMenu(folder, ref mark);
                mark.Clear();

                Debug.WriteLine("    Context menu: Creating new menu group.");
                }
            else if (sender == m_NewMenuItem)
                {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuItem"), false);
                ParentTree.CreateNewMenuItem(folder, ref mark);
                mark.Clear();

                Debug.WriteLine("    Context menu: Creating new menu item.");
                }
            else if (sender == m_CutMenuItem)
                {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);

                // Cut and copy act on the whole selection; true requests a cut and false a copy.
                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard(true, mark);

                mark.Clear();

                Debug.WriteLine("    Context menu: Cutting node(s) to clipboard.");
                }
            else if (sender == m_CopyMenuItem)
                {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyMenu"), false);
                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard(false, mark);

                mark.Clear();

                Debug.WriteLine("    Context menu: Copying node(s) to clipboard.");
                }
            else if (sender == m_PasteMenuItem)
                {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);
                // Pastes after the clicked node. The final true separates a normal paste from the
                // reference paste below, which passes false.
                ParentTree.PasteFromClipboard(node, mark, DropHints.AfterTarget, true);

                mark.Clear();

                Debug.WriteLine("    Context menu: Pasting node(s) to clipboard.");
                }
            else if (sender == m_PasteReferenceMenuItem)
                {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);
                ParentTree.PasteFromClipboard(node, mark, DropHints.AfterTarget, false);

                mark.Clear();

                Debug.WriteLine("    Context menu: Pasting node(s) to clipboard for reference.");
                }
            else if (sender == m_RenameMenuItem)
                {
                // Rename, move and delete create no UndoMark in this handler.
                ParentTree.BeginMenuNodeRename(node);
                }
            else if (sender == m_UpMenuItem)
                {
                // The Up item passes true and the Down item passes false.
                ParentTree.MoveMenuNode(folder, true);
                }
            else if (sender == m_DownMenuItem)
                {
                ParentTree.MoveMenuNode(folder, false);
                }
            else if (sender == m_DeleteMenuItem)
                {
                // Delete passes null instead of a node, unlike every other branch.
                ParentTree.DeleteMenuTreeNodes(null);
                }
            }
        }
    }
