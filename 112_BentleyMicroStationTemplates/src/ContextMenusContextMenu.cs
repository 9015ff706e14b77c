/*
 * Builds a right-click menu for a tree of menu entries each time it opens, and turns each click
 * into an edit on the owning ContextMenusTree. The constructor only stores the tree; Initialize
 * must then be called to hook the Opening event, because HandleOpening alone fills the menu.
 * HandleOpening clears every item, asks the tree's GetEnableValue which actions apply to the
 * current selection, and builds fresh items into the fields. HandleContextMenuClick later matches
 * the clicked sender against those same fields. Legacy MenuItem entries collected for the property
 * grid are wrapped by AddPropertyGridMenuItems, and their clicks go back to the original items.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Bentley.Internal.MicroStation;
using Bentley.UI;

using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;
using Bentley.MicroStation.WinForms;
using Bentley.MicroStation.Templates.Support;

namespace Bentley.MicroStation.Templates
{
    public class ContextMenusContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// HandleOpening assigns a new item to each of these fields when it creates that item, and
        /// HandleContextMenuClick picks the action by comparing the sender's reference against
        /// them.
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
        /// <summary>
        /// Supplies the selection, the enable rules and the property grid, and carries out every
        /// edit the menu triggers.
        /// </summary>
        private ContextMenusTree m_ParentTree;

        public ContextMenusContextMenu(ContextMenusTree parentTree)
        {
            m_ParentTree = parentTree;
            // Every instance uses the one shared renderer, so this menu is drawn in the same style
            // as the other Bentley tool strips.
            this.Renderer = Bentley.UI.Drawing.BentleyToolStripProfessionalRenderer.SharedInstance;
        }

        /// <summary>
        /// Until this runs the menu has no Opening handler, so nothing fills it and it opens empty.
        /// </summary>
        public void Initialize()
        {
            this.Opening += new System.ComponentModel.CancelEventHandler(HandleOpening);
        }

        public ContextMenusTree ParentTree
        {
            get { return m_ParentTree; }
        }

        /// <summary>
        /// Copies a legacy MenuItem tree into tool strip items, recursing into submenus; for
        /// example, a parent "Tools" with children "A", "-", "B" becomes a drop-down holding A, a
        /// separator and B.
        /// </summary>
        public void AddPropertyGridMenuItems(ToolStripItemCollection toolStripItems, System.Windows.Forms.Menu.MenuItemCollection menuItems)
        {
            ToolStripMenuItem toolItem;

            foreach (System.Windows.Forms.MenuItem mItem in menuItems)
            {
                toolItem = null;

                // A parent gets no click handler; its children are converted by the recursive call
                // into its own DropDownItems.
                if (mItem.IsParent)
                {
                    toolItem = new ToolStripMenuItem(mItem.Text);
                    toolItem.Enabled = mItem.Enabled;

                    AddPropertyGridMenuItems(toolItem.DropDownItems, mItem.MenuItems);
                    toolStripItems.Add(toolItem);
                }
                else if (mItem.Text.Equals("-"))
                {
                    // A MenuItem whose text is a single hyphen marks a separator.
                    toolStripItems.Add(new ToolStripSeparator());
                }
                else
                {
                    toolItem = new ToolStripMenuItem(mItem.Text, null, new EventHandler(HandleOldMenuItemClick));
                    // The Tag keeps the source MenuItem so that HandleOldMenuItemClick can call
                    // PerformClick on it.
                    toolItem.Tag = mItem;
                    toolItem.Enabled = mItem.Enabled;
                    toolStripItems.Add(toolItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole menu for the current selection just before it shows, and cancels the
        /// opening when there is nothing to show.
        /// </summary>
        private void HandleOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Drawing.Size iconSize = new Size(16, 16);
            // Opening is cancelled first, so each early return below keeps the menu closed.
            e.Cancel = true;

            // Items from the previous opening are discarded and every entry is built again.
            this.Items.Clear();

            bool showFullMenu = false;
            bool showPartialMenu = false;
            bool showCutCopyPaste = false;
            bool showAdd = false;

            // Only the first selected node decides which groups appear, but the enable queries
            // below receive the whole selection.
            if (ParentTree.SelectedNodes.Count < 1)
                return;

            MenuEntryNode selectedNode = ParentTree.SelectedNodes[0] as MenuEntryNode;

            if (null == selectedNode)
                return;

            // A node of type MenuToolsTreeNodes gets only the add and clipboard groups; Up, Down,
            // Delete and Rename are left out for it.
            if (selectedNode.NodeType == MenuEntryNodeType.MenuToolsTreeNodes)
            {
                showCutCopyPaste = true;
                showAdd = true;
            }
            else
            {
                showCutCopyPaste = true;
                showFullMenu = true;
                showPartialMenu = true;
                showAdd = true;
            }

            IList selNodes = ParentTree.SelectedNodes;
            // Each query passes the full selection, a context string and an action name; only
            // Paste and PasteRef are asked with the "ContextMenuToolsTreeNodes" context.
            bool newGrpEnable = ParentTree.GetEnableValue(selNodes, "", "NewGroup");
            bool newItemEnable = ParentTree.GetEnableValue(selNodes, "", "NewGroup");
            bool newItemEnable1 = ParentTree.GetEnableValue(selNodes, "", "NewItem");
            bool deleteEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Delete");
            bool cutEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Cut");
            bool copyEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Copy");
            bool pasteEnabled = ParentTree.GetEnableValue(selNodes, "ContextMenuToolsTreeNodes", "Paste");
            bool pasteRefEnabled = ParentTree.GetEnableValue(selNodes, "ContextMenuToolsTreeNodes", "PasteRef");
            bool moveEnable = ParentTree.GetEnableValue(selNodes, "", "Move");
            bool renameEnable = ParentTree.GetEnableValue(selNodes, "", "Rename");

            Image menuIconImage = null;

            this.SuspendLayout();
            // Property grid entries from extensions appear at the top only when Delete is allowed.
            // They are gathered under the key "ToolBox_Editor" into a temporary MenuItem, which
            // serves only as a container.
            if (deleteEnabled)
            {
                System.Windows.Forms.MenuItem PgEditorPropGridMenuItems = new System.Windows.Forms.MenuItem();
                TemplateExtensionManager.Instance.CollectMenuEntries(PgEditorPropGridMenuItems.MenuItems, "ToolBox_Editor", ParentTree.PropertyGrid);
                AddPropertyGridMenuItems(Items, PgEditorPropGridMenuItems.MenuItems);
                // A separator follows the extension entries only when at least one entry was
                // collected.
                if (PgEditorPropGridMenuItems.MenuItems.Count > 0)
                    Items.Add(new ToolStripSeparator());
            }
            if (showAdd)
            {
                // Each icon's style comes from the same flag as the item's Enabled state, so the
                // icon looks disabled exactly when the item is disabled.
                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.NEWMENU,
                        iconSize,
                        newGrpEnable ? IconStyle.Normal : IconStyle.DisabledComog);
                m_NewGroupMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewMenu"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_NewGroupMenuItem.Enabled = newGrpEnable;
                Items.Add(m_NewGroupMenuItem);


                // New Context uses the NewGroup result, so it is enabled exactly when New Menu is.
                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.NEWCONTEXT,
                        iconSize,
                        newGrpEnable ? IconStyle.Normal : IconStyle.DisabledComog);
                m_NewContextMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewContext"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_NewContextMenuItem.Enabled = newGrpEnable;
                Items.Add(m_NewContextMenuItem);
            }

            // New Menu Item is added for every node type, outside the showAdd group.
            menuIconImage = IconUtils.GetImageByNameAndSize(
                CustomizeIcons.NEWMENUITEM,
                    iconSize,
                    newItemEnable1 ? IconStyle.Normal : IconStyle.DisabledComog);
            m_NewMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewMenuItem"), menuIconImage, new EventHandler(HandleContextMenuClick));
            m_NewMenuItem.Enabled = newItemEnable1;
            Items.Add(m_NewMenuItem);

            if (showCutCopyPaste)
            {
                // The separator is added only when items come before it, so the menu never starts
                // with a separator.
                if (Items.Count > 0)
                {
                    Items.Add(new ToolStripSeparator());
                }

                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.CUT,
                        iconSize,
                        cutEnabled ? IconStyle.Normal : IconStyle.DisabledComog);
                m_CutMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Cut"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_CutMenuItem.Enabled = cutEnabled;
                Items.Add(m_CutMenuItem);

                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.COPY,
                        iconSize,
                        copyEnabled ? IconStyle.Normal : IconStyle.DisabledComog);
                m_CopyMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Copy"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_CopyMenuItem.Enabled = copyEnabled;
                Items.Add(m_CopyMenuItem);

                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.PASTE,
                        iconSize,
                        pasteEnabled ? IconStyle.Normal : IconStyle.DisabledComog);
                m_PasteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Paste"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_PasteMenuItem.Enabled = pasteEnabled;

                Items.Add(m_PasteMenuItem);

                // Paste Reference is created only when it is allowed and has no icon, so it never
                // appears in a disabled state.
                if (pasteRefEnabled)
                {
                    m_PasteReferenceMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_PasteRef"), null, new EventHandler(HandleContextMenuClick));
                    m_PasteReferenceMenuItem.Enabled = true;
                    Items.Add(m_PasteReferenceMenuItem);
                }
            }

            if (showPartialMenu)
            {
                Items.Add(new ToolStripSeparator());

                // Up and Down share the single Move result, so they are enabled or disabled
                // together.
                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.UPITEM,
                        iconSize,
                        moveEnable ? IconStyle.Normal : IconStyle.DisabledComog);
                m_UpMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Up"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_UpMenuItem.Enabled = moveEnable;
                Items.Add(m_UpMenuItem);

                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.DOWNITEM,
                        iconSize,
                        moveEnable ? IconStyle.Normal : IconStyle.DisabledComog);
                m_DownMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Down"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_DownMenuItem.Enabled = moveEnable;
                Items.Add(m_DownMenuItem);
            }
            if (showFullMenu)
            {
                Items.Add(new ToolStripSeparator());

                menuIconImage = IconUtils.GetImageByNameAndSize(
                    CustomizeIcons.DELETE,
                        iconSize,
                        deleteEnabled ? IconStyle.Normal : IconStyle.DisabledComog);
                m_DeleteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Delete"), menuIconImage, new EventHandler(HandleContextMenuClick));
                m_DeleteMenuItem.Enabled = deleteEnabled;
                Items.Add(m_DeleteMenuItem);

                // Rename has no icon and, unlike Delete, takes its state from its own Rename
                // query.
                m_RenameMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Rename"), null, new EventHandler(HandleContextMenuClick));
                m_RenameMenuItem.Enabled = renameEnable;
                Items.Add(m_RenameMenuItem);
            }
            this.ResumeLayout();
            // The menu stays closed when the rebuild produced no displayed items.
            e.Cancel = (DisplayedItems.Count == 0);

        }

        /// <summary>
        /// Forwards a click on a wrapped property grid entry to the MenuItem stored in its Tag.
        /// </summary>
        private void HandleOldMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem toolItem = sender as ToolStripMenuItem;

            if (toolItem.Tag != null)
            {
                System.Windows.Forms.MenuItem oldMenuitem = toolItem.Tag as System.Windows.Forms.MenuItem;
                oldMenuitem.PerformClick();
            }
        }

        private void HandleContextMenuClick(object sender, EventArgs e)
        {
            // The first selected node is the target of every single-node action below.
            TreeNode selNode = ParentTree.SelectedNodes[0];

            if (null == selNode)
                return;

            MenuEntryNode menuNode = selNode as MenuEntryNode;
            if (null == menuNode)
                return;

            if (sender == m_NewContextMenuItem)
            {
                // The three "new" actions run only when exactly one node is selected; with several
                // selected the click does nothing.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                // The undo mark carries a localized label. It is passed by reference to the tree
                // for the creation and is cleared once the call returns.
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewContext"), false);
                ParentTree.CreateNewContext(menuNode,ref mark);
                mark.Clear();

            }
            else if (sender == m_NewGroupMenuItem)
            {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenu"), false);
                ParentTree.CreateNewMenu(menuNode,ref mark);
                mark.Clear();
            }
            else if (sender == m_NewMenuItem)
            {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuItem"), false);
                ParentTree.CreateNewMenuItem(menuNode,ref mark);
                mark.Clear();
            }
            else if (sender == m_CutMenuItem)
            {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);

                // The first argument selects the operation: true for Cut here, false for Copy
                // below.
                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard(true, mark);

                mark.Clear();
            }
            else if (sender == m_CopyMenuItem)
            {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyMenu"), false);

                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard(false, mark);

                mark.Clear();
            }
            else if (sender == m_PasteMenuItem)
            {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);

                // DropHints.Children pastes beneath the selected node. The last argument is true
                // for a normal paste and false for Paste Reference below.
                ParentTree.PasteFromClipboard(selNode, mark, DropHints.Children, true);

                mark.Clear();
            }
            else if (sender == m_PasteReferenceMenuItem)
            {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);

                ParentTree.PasteFromClipboard(selNode, mark, DropHints.Children, false);

                mark.Clear();
            }
            else if (sender == m_RenameMenuItem)
            {
                ParentTree.BeginMenuNodeRename(selNode);
            }
            else if (sender == m_UpMenuItem)
            {
                ParentTree.MoveMenuNode(menuNode, true);
            }
            else if (sender == m_DownMenuItem)
            {
                ParentTree.MoveMenuNode(menuNode, false);
            }
            else if (sender == m_DeleteMenuItem)
            {
                // Delete passes null rather than a node list, so the tree decides which nodes are
                // removed.
                ParentTree.DeleteMenuTreeNodes(null);
            }
        }
    }
}
