/*
 * Builds the right-click menu for an element template tree afresh each time it opens. The kind of
 * the first selected node decides which commands appear, and the tree's enable checks over the
 * whole selection decide which are enabled. HandleOpening fills Items and stores each command it
 * creates in a field. HandleContextMenuClick compares the clicked sender with those fields to pick
 * a tree operation, and most edits are bracketed by an undo mark. Extension entries supplied as
 * old-style MenuItem objects are mirrored as tool strip items that forward their clicks back to
 * the originals.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Bentley.UI;
using Bentley.UI.Drawing;
using Bentley.UI.Controls.WinForms;

using Bentley.Internal.MicroStation;
using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;

namespace Bentley.MicroStation.Templates
{
    /// <summary>
    /// Context menu whose contents exist only between openings; nothing is added to Items until the
    /// Opening handler runs.
    /// </summary>
    public class ElementTemplatesContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// Command fields are replaced on every opening and serve only as identities for the click
        /// dispatch, so they always refer to the items from the most recent build.
        /// </summary>
        private ToolStripMenuItem m_NewMenuItem;
        private ToolStripMenuItem m_NewGroupMenuItem;
        private ToolStripMenuItem m_CutMenuItem;
        private ToolStripMenuItem m_ActivateMenuItem;
        private ToolStripMenuItem m_CopyMenuItem;
        private ToolStripMenuItem m_PasteMenuItem;
        private ToolStripMenuItem m_DeleteMenuItem;
        private ToolStripMenuItem m_RenameMenuItem;
        private ToolStripMenuItem m_UpMenuItem;
        private ToolStripMenuItem m_DownMenuItem;
        private ToolStripMenuItem m_ResetSortOrderMenuItem;
        
        /// <summary>
        /// Source of the selection, the per-command enable checks, the property grid and every edit
        /// operation the menu triggers.
        /// </summary>
        private ElementTemplateTree m_templateTree;

        public ElementTemplatesContextMenu(ElementTemplateTree templateTree)
        {
            m_templateTree = templateTree;
            // All instances share one renderer object rather than each creating its own.
            this.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
        }

        /// <summary>
        /// Must be called before the menu is first shown, because the Opening handler is what
        /// builds the items; each call adds another subscription.
        /// </summary>
        public void Initialize()
        {
            this.Opening += new CancelEventHandler(HandleOpening);
        }

        /// <summary>
        /// Converts a MenuItem tree into tool strip items recursively: parents become submenus
        /// filled from their children, an item whose text is "-" becomes a separator, and every
        /// other item becomes a clickable entry. For example, [A with children (B, "-"), C] yields
        /// submenu A holding B and a separator, followed by C. Enabled is copied at every level.
        /// </summary>
        public void AddPropertyGridMenuItems(ToolStripItemCollection toolStripItems, Menu.MenuItemCollection menuItems)
        {
            ToolStripMenuItem actionMenu = null;
            foreach (MenuItem item in menuItems)
            {
                // Cleared on each pass so a separator iteration never reuses the previous item.
                actionMenu = null;
                if (item.IsParent)
                {
                    actionMenu = new ToolStripMenuItem(item.Text);
                    actionMenu.Enabled = item.Enabled;
                    // Children go into the new submenu's own collection, not into toolStripItems.
                    AddPropertyGridMenuItems(actionMenu.DropDownItems, item.MenuItems);
                    toolStripItems.Add(actionMenu);
                }
                else if (item.Text.Equals("-"))
                {
                    toolStripItems.Add(new ToolStripSeparator());
                }
                else
                {
                    // The click handler finds the source MenuItem through Tag, so Tag must be set
                    // on every leaf.
                    actionMenu = new ToolStripMenuItem(item.Text, null, new EventHandler(HandleOldMenuItemClick));
                    actionMenu.Tag = item;
                    toolStripItems.Add(actionMenu);
                    actionMenu.Enabled = item.Enabled;
                }
            }
        }

        private void HandleOpening(Object sender, CancelEventArgs e)
        {
            Size imageSize = new Size(16,16);
            // Cancel is set first so that every early return below leaves the menu hidden; the
            // last line recomputes it once items exist.
            e.Cancel = true;
            Items.Clear();

            bool showGroupCommands = false;
            bool showItemCommands = false;
            bool isFileWritable = false;
            // Defaults to true, so file nodes and nodes with any other tag still get the New Group
            // command.
            bool nodeIsInActiveFile = true;
            bool activateItemPresent = false;

            ECXDataTreeNode itemNode = null;
            DgnFileEntry dgnNode = null;

            // With no selection the menu is cancelled; otherwise only the first selected node
            // decides which commands appear.
            if (m_templateTree.SelectedNodes.Count < 1)
                return;

            TreeNode selectedNode = m_templateTree.SelectedNodes[0];
            
            if (selectedNode == null)
                return;

            // Paired with ResumeLayout at the end; both early returns happen before this call, so
            // the pair stays balanced.
            SuspendLayout();

            // Template nodes get group, item and clipboard commands. Activate is offered only for
            // nodes that cannot have children, and New Group is hidden when the node is outside
            // the active file.
            if (null != (itemNode = selectedNode.Tag as ECXDataTreeNode))
            {
                showGroupCommands = true;
                showItemCommands = true;
                isFileWritable = true;
                if (!itemNode.AllowChildren)
                    activateItemPresent = true;
                if (!itemNode.IsInActiveFile)
                    nodeIsInActiveFile = false;
            }
            else if ((dgnNode = selectedNode.Tag as DgnFileEntry) != null)
            {
                // File nodes get clipboard commands only when they belong to the active file;
                // group, move, delete and rename commands are never shown for them.
                if (dgnNode.IsInActiveFile)
                    isFileWritable = true;
            }

            // Visibility above depends on the first node, but every enable check below is
            // evaluated against the whole selection.
            var selection = m_templateTree.SelectedNodes;

            bool newGroupEnable = m_templateTree.GetEnableValue(selection, "NewGroup");

            bool newItemEnable = m_templateTree.GetEnableValue(selection, "NewItem");

            bool deleteEnable = m_templateTree.GetEnableValue(m_templateTree.SelectedNodes, "Delete");

            bool cutEnable = m_templateTree.GetEnableValue(m_templateTree.SelectedNodes, "Cut");

            bool copyEnable = m_templateTree.GetEnableValue(m_templateTree.SelectedNodes, "Copy");

            bool pasteEnable = m_templateTree.GetEnableValue(selection, "Paste");

            // One "Move" check governs both Up and Down.
            bool moveEnable = m_templateTree.GetEnableValue(selection, "Move");
            
            bool renameEnable = m_templateTree.GetEnableValue(selection, "Rename");

            bool activateEnable = m_templateTree.GetEnableValue(selection, "Activate");

            // The "AddProperty" check decides whether extension entries are placed at the top of
            // the menu.
            bool showPropertyGridCommands = m_templateTree.GetEnableValue(selection, "AddProperty");

            // root menu starts here
            Image menuImage;
            if (showPropertyGridCommands)
            {
                // A throwaway MenuItem provides a collection for the extension manager to fill;
                // its entries are then converted and followed by a separator.
                var tempMenuItem = new MenuItem();
                TemplateExtensionManager.Instance.CollectMenuEntries(tempMenuItem.MenuItems, "ElementParams_Editor", m_templateTree.PropertyGrid);
                AddPropertyGridMenuItems(this.Items, tempMenuItem.MenuItems);
                this.Items.Add(new ToolStripSeparator());
            }

            if (nodeIsInActiveFile)
            {
                // The icon style follows the enabled state, so a disabled command also shows a
                // disabled image.
                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWTEMPLATEGROUP, imageSize, newGroupEnable ? IconStyle.Default : IconStyle.Disabled);
                m_NewGroupMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewTemplateGroup"), menuImage, new EventHandler(HandleContextMenuClick));
                m_NewGroupMenuItem.Enabled = newGroupEnable;
                this.Items.Add(m_NewGroupMenuItem);
            }
            
            // New Template is added for every node kind, which guarantees the menu has at least
            // one item from here on.
            menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWTEMPLATE, imageSize, newItemEnable ? IconStyle.Default : IconStyle.Disabled);
            m_NewMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewTemplate"), menuImage, new EventHandler(HandleContextMenuClick));
            m_NewMenuItem.Enabled = newItemEnable;
            this.Items.Add(m_NewMenuItem);

            if (activateItemPresent)
            {
                m_ActivateMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Activate"), null, new EventHandler(HandleContextMenuClick));
                m_ActivateMenuItem.Enabled = activateEnable;
                // Bold marks Activate as the menu's default action.
                m_ActivateMenuItem.Font = new Font(this.Font, FontStyle.Bold);
                this.Items.Add(m_ActivateMenuItem);
            }
            
            if (isFileWritable)
            {
                // Guards against a leading separator, although New Template always precedes this
                // point.
                if (this.Items.Count > 0)
                    this.Items.Add(new ToolStripSeparator());
                
                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.CUT, imageSize, cutEnable ? IconStyle.Default : IconStyle.Disabled);
                m_CutMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Cut"), menuImage, new EventHandler(HandleContextMenuClick));
                m_CutMenuItem.Enabled = cutEnable;
                this.Items.Add(m_CutMenuItem);

                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.COPY, imageSize, copyEnable ? IconStyle.Default : IconStyle.Disabled);
                m_CopyMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Copy"), menuImage, new EventHandler(HandleContextMenuClick));
                m_CopyMenuItem.Enabled = copyEnable;
                this.Items.Add(m_CopyMenuItem);

                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.PASTE, imageSize, pasteEnable ? IconStyle.Default : IconStyle.Disabled);
                m_PasteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Paste"), menuImage, new EventHandler(HandleContextMenuClick));
                m_PasteMenuItem.Enabled = pasteEnable;
                this.Items.Add(m_PasteMenuItem);
            }
            
            if (showItemCommands)
            {
                // Always preceded by New Template, so this separator never leads the menu.
                this.Items.Add(new ToolStripSeparator());
                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.UPITEM, imageSize, moveEnable ? IconStyle.Default : IconStyle.Disabled);
                m_UpMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Up"), menuImage, new EventHandler(HandleContextMenuClick));
                m_UpMenuItem.Enabled = moveEnable;
                this.Items.Add(m_UpMenuItem);

                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.DOWNITEM, imageSize, moveEnable ? IconStyle.Default : IconStyle.Disabled);
                m_DownMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Down"), menuImage, new EventHandler(HandleContextMenuClick));
                m_DownMenuItem.Enabled = moveEnable;
                this.Items.Add(m_DownMenuItem);

            }

            // Reset Sort Order appears for writable file nodes or writable template nodes that
            // allow children, and it is always enabled because no enable check applies to it.
            if ((dgnNode != null && dgnNode.IsReadOnly == false) ||
                (itemNode != null && itemNode.IsReadOnly == false && itemNode.AllowChildren))
            {
                m_ResetSortOrderMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_ResetSortOrder"), null, new EventHandler(HandleContextMenuClick));
                this.Items.Add(m_ResetSortOrderMenuItem);
            }

            if (showGroupCommands)
            {
                this.Items.Add(new ToolStripSeparator());
                menuImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.DELETE, imageSize, deleteEnable ? IconStyle.Default : IconStyle.Disabled);
                m_DeleteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Delete"), menuImage, new EventHandler(HandleContextMenuClick));
                m_DeleteMenuItem.Enabled = deleteEnable;
                this.Items.Add(m_DeleteMenuItem);

                m_RenameMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Rename"), null, new EventHandler(HandleContextMenuClick));
                m_RenameMenuItem.Enabled = renameEnable;
                this.Items.Add(m_RenameMenuItem);
            }

            this.ResumeLayout();
            // Hides the menu if nothing ended up displayed.
            e.Cancel = (this.DisplayedItems.Count == 0);
        }

        /// <summary>
        /// Runs the original MenuItem's own click logic through PerformClick, using the reference
        /// stored in Tag when the item was built.
        /// </summary>
        private void HandleOldMenuItemClick(Object sender, EventArgs e)
        {
            ToolStripMenuItem sendingItem = sender as ToolStripMenuItem;
            if (sendingItem.Tag != null)
            {
                MenuItem propGridMenuItem = sendingItem.Tag as MenuItem;
                propGridMenuItem.PerformClick();
            }
        }

        /// <summary>
        /// Dispatches by comparing the sender with the items from the latest opening; each branch
        /// returns once handled.
        /// </summary>
        private void HandleContextMenuClick(Object sender, EventArgs e)
        {

            // Every command acts on the first selected node, except Delete, which passes null.
            TreeNode selectedNode = m_templateTree.SelectedNodes[0];
            if (selectedNode == null)
                return;

            if (sender == m_NewGroupMenuItem)
            {
                // Each undo mark is created with a localized label before the edit and cleared
                // after it, so the edit is bracketed under that label.
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_AddTemplateGroup"), false);
                // The mark is passed by reference, so the tree may replace it before Clear is
                // called.
                m_templateTree.CreateNewTemplateGroup(selectedNode, true, ref newMark);
                newMark.Clear();
                return;
            }

            if (sender == m_NewMenuItem)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_AddTemplate"), false);
                m_templateTree.CreateNewTemplate(selectedNode, ref newMark);
                newMark.Clear();
                return;
            }

            if (sender == m_CutMenuItem)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_CutTemplate"), false);
                // The boolean separates cut (true) from copy (false) within the same clipboard
                // call.
                m_templateTree.LoadSelectedIntoClipboard(true, newMark);
                newMark.Clear();
                return;
            }

            if (sender == m_CopyMenuItem)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyTemplate"), false);
                m_templateTree.LoadSelectedIntoClipboard(false, newMark);
                newMark.Clear();
                return;
            }

            if (sender == m_PasteMenuItem)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTemplate"), false);
                // Both move and copy hints are passed, so the paste is not limited to one mode.
                m_templateTree.PasteFromClipboard(selectedNode, newMark, DropHints.Move | DropHints.Copy);
                newMark.Clear();
                return;
            }

            if (sender == m_RenameMenuItem)
            {
                // Rename starts an in-place edit and creates no undo mark here.
                m_templateTree.BeginNodeRename(selectedNode);
                return;
            }

            if (sender == m_UpMenuItem)
            {
                // True moves the node up; the Down branch passes false.
                m_templateTree.MoveTemplateNode(selectedNode, true);
                return;
            }
            
            if (sender == m_DownMenuItem)
            {
                m_templateTree.MoveTemplateNode(selectedNode, false);
                return;
            }

            if (sender == m_DeleteMenuItem)
            {
                // Null is passed instead of selectedNode, so the node choice is left to the tree.
                m_templateTree.DeleteTemplateNodes(null);
                return;
            }

            if (sender == m_ActivateMenuItem)
            {
                // The leaf check is repeated at click time. This branch has no return, but the
                // reset comparison below cannot match the same sender.
                if (selectedNode.Tag is Support.ECXDataTreeNode)
                {
                    Support.ECXDataTreeNode currentNode = selectedNode.Tag as Support.ECXDataTreeNode;
                    if (!currentNode.AllowChildren)
                        TemplateManager.Instance.ActivateElementTemplate(currentNode, false, true);
                    
                }
            }
                        
            if (sender == m_ResetSortOrderMenuItem)
            {
                // The sort reset on the selected node is bracketed by its own undo mark, like the
                // other edits.
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_SortNodes"), false);
                m_templateTree.ResetSortOrder(selectedNode);
                newMark.Clear();
            }

        }

    }
}
