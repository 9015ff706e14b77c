/*
 * Builds the task/group tree's context menu afresh each time it opens, and runs the chosen action
 * against the tree. The constructor only stores the tree and renderer; Initialize must be called
 * to hook the Opening event, or no items are ever built. HandleOpening picks sections from the
 * type and read-only state of the first selected node, and asks the tree's GetEnableValue whether
 * each action is enabled. It stores every item it creates in a field, so HandleContextMenuClick
 * can find the action by comparing the sender against those fields. Entries collected from
 * template extensions for the property grid are mirrored as ToolStrip items whose clicks forward
 * to the original MenuItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;
using Bentley.UI;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;

namespace Bentley.MicroStation.Templates
    {
    /// <summary>
    /// Context menu for the task/group tree.
    /// </summary>
    public class TasksContextMenu : System.Windows.Forms.ContextMenuStrip
        {
        /// <summary>
        /// These hold the items built by the latest opening, and the click handler matches on
        /// object identity. A field for a section that was not built this time still holds an item
        /// from an earlier opening, but that item is no longer in Items.
        /// </summary>
        private ToolStripMenuItem   m_NewGroupMenuItem;
        private ToolStripMenuItem   m_CutMenuItem;
        private ToolStripMenuItem   m_ActivateMenuItem;
        private ToolStripMenuItem   m_CopyMenuItem;
        private ToolStripMenuItem   m_PasteMenuItem;
        private ToolStripMenuItem   m_PasteReferenceMenuItem;
        private ToolStripMenuItem   m_DeleteMenuItem;
        private ToolStripMenuItem   m_RenameMenuItem;
        private ToolStripMenuItem   m_UpMenuItem;
        private ToolStripMenuItem   m_DownMenuItem;
        private ToolStripMenuItem   m_ResetSortOrderMenuItem;
        private ToolStripMenuItem   m_AddSeparatorMenuItem;
        private ToolStripMenuItem   m_NavigateToToolMenuItem;

        /// <summary>
        /// Its SelectedNodes drive both which items are built and which nodes each action works on.
        /// </summary>
        private TasksTree           m_TasksTree;

        /// <summary>
        /// Initialize the TasksContextMenu.
        /// </summary>
        /// <param name="taskTree">The TaskTree for our window.</param>
        public TasksContextMenu(TasksTree taskTree)
            {
            m_TasksTree = taskTree;
            // Items are drawn with the shared Bentley renderer instead of the default ToolStrip
            // look.
            Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            }

        /// <summary>
        /// Initialize the context menu.
        /// </summary>
        ///------------------------------------------------------------------------------------------
        public void Initialize()
            {
            // The menu's only content comes from HandleOpening, so this subscription must be made
            // before the menu is first shown.
            Opening    += new System.ComponentModel.CancelEventHandler(HandleOpening);
            }

        /// <summary>
        /// Get the TaskTree associated with this context menu.
        /// </summary>
        public TasksTree ParentTree
            {
            get { return m_TasksTree; }
            }

        /// <summary>
        /// Recursively add the property grid's custom menu items to the context menu.
        /// </summary>
        /// <param name="toolStripItems">The ToolStrip context menu items.</param>
        /// <param name="menuItems">The PropertyGrid menu items.</param>
        public void AddPropertyGridMenuItems(ToolStripItemCollection toolStripItems, Menu.MenuItemCollection menuItems)
            {
            // Reused across loop passes and reset to null for each entry; the separator branch
            // continues without ever setting it.
            ToolStripMenuItem newMenuItem;
            foreach (MenuItem menuItem in menuItems)
                {
                newMenuItem = null;
                // Parent entries become drop-down items with no click handler, and their children
                // fill the drop-down through recursion. For example, a parent holding "A", "-",
                // "B" yields a drop-down with A, a separator, then B.
                if (menuItem.IsParent)
                    {
                    newMenuItem = new ToolStripMenuItem (menuItem.Text);
                    newMenuItem.Enabled = menuItem.Enabled;
                    AddPropertyGridMenuItems(newMenuItem.DropDownItems, menuItem.MenuItems);
                    toolStripItems.Add(newMenuItem);
                    }
                else if (menuItem.Text.Equals("-"))
                    {
                    toolStripItems.Add(new ToolStripSeparator());
                    continue;
                    }
                else
                    {
                    newMenuItem = new ToolStripMenuItem(menuItem.Text, null, HandleOldMenuItemClick);
                    // Tag keeps the original MenuItem, which HandleOldMenuItemClick reads to
                    // forward the click.
                    newMenuItem.Tag = menuItem;
                    newMenuItem.Enabled = menuItem.Enabled;
                    toolStripItems.Add(newMenuItem);
                    }
                }
            }
        #region Event Handlers

        /// <summary>
        /// Handle the context menu opening event. Build the context menu up appropriately.
        /// </summary>
        /// <param name="sender">The context menu that fired this event.</param>
        /// <param name="e">The context menu cancel event arguments.</param>
        ///--------------------------------------------------------------------------------------------
        private void HandleOpening(object sender, System.ComponentModel.CancelEventArgs e)
            {
            Size menuIconSize = new Size(16, 16);
            // The event starts out cancelled, so every early return below leaves the menu closed.
            // The final line of the method then re-evaluates this.
            e.Cancel = true;
            // Clear existing items
            this.Items.Clear();

            // Initialize menu
            bool showRuleEdit = false;
            bool showRuleTest = false;
            bool showClipboardItems = false;
            bool showNewItem = false;
            bool showSeparatorItem = false;
            bool showRefItems = false;
            bool showMoveItems = false;

            // With nothing selected there is nothing to act on, so the menu stays closed and
            // empty.
            if (0 == ParentTree.SelectedNodes.Count)
                return; // Not clicking on a node or not display-only

            // Only the first selected node decides which sections appear, even when several nodes
            // are selected.
            ToolBoxEntryNode toolBoxEntryNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
            if (null == toolBoxEntryNode)
                return; //Not clicking on a node or not display-only

            // Determine which sections of the menu should be displayed.
            if (ToolBoxEntryNodeType.TaskRootGroup == toolBoxEntryNode.NodeType)
                {
                showNewItem = true;
                showClipboardItems = true;
                }
            else if (ToolBoxEntryNodeType.None != toolBoxEntryNode.NodeType)
                {
                if (!toolBoxEntryNode.IsReadOnly)
                    {
                    showNewItem = true;
                    showSeparatorItem = true;
                    }
                if (ToolBoxEntryNodeType.TaskTool == toolBoxEntryNode.NodeType)
                    showRuleEdit = true;
                if (ToolBoxEntryNodeType.NamedToolRef == toolBoxEntryNode.NodeType)
                    showRuleTest = true;
                showRefItems = true;
                showMoveItems = true;
                showClipboardItems = true;
                }

            // Get enablement
            IList nodes = ParentTree.SelectedNodes;
            // Each check passes the selected nodes, a category ("TaskToolsTreeNodes" or empty) and
            // an action name to the tree. nodes and ParentTree.SelectedNodes are the same list.
            bool newGroupEnabled = ParentTree.GetEnableValue(nodes, "TaskToolsTreeNodes", "NewGroup");
            bool deleteEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Delete");
            bool cutEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Cut");
            bool copyEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Copy");
            bool pasteEnabled = ParentTree.GetEnableValue(nodes, "TaskToolsTreeNodes", "Paste");
            bool pasterefEnabled = ParentTree.GetEnableValue(nodes, "TaskToolsTreeNodes", "PasteRef");
            bool moveEnabled = ParentTree.GetEnableValue(nodes, "", "Move");
            bool renameEnabled = ParentTree.GetEnableValue(nodes, "", "Rename");
            bool enableNavigateTo = ParentTree.GetEnableValue(nodes, "", "NavigateTo");
            // Activate has no enablement check; it shows as enabled whenever its section is built.
            bool activateEnabled = true;

            // Display old PropertyGrid menus on the top.
            bool isGroupNode = deleteEnabled;
            Image iconImage = null;
            // Layout is suspended while items are added, and resumed once near the end of the
            // method.
            this.SuspendLayout();
            if (isGroupNode)
                {
                MenuItem oldMenu = new MenuItem();
                // The extension manager fills this throwaway MenuItem's children with entries for
                // "ToolBox_Editor" that target the tree's property grid. They are then converted
                // into ToolStrip items.
                TemplateExtensionManager.Instance.CollectMenuEntries(oldMenu.MenuItems, "ToolBox_Editor", ParentTree.PropertyGrid);
                if (oldMenu.MenuItems.Count > 0)
                    {
                    AddPropertyGridMenuItems (this.Items, oldMenu.MenuItems);
                    // A separator sets the mirrored entries apart from the standard items below
                    // them.
                    if (oldMenu.MenuItems.Count > 0)
                        this.Items.Add(new ToolStripSeparator());
                    }
                }

            // New group
            if (showNewItem)
                {
                // The icon style follows enablement, so a disabled item also shows its disabled
                // icon.
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWTASK, menuIconSize, (newGroupEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_NewGroupMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewTask"), iconImage, HandleContextMenuClick);
                m_NewGroupMenuItem.Enabled = newGroupEnabled;
                this.Items.Add(m_NewGroupMenuItem);
                }

            // Add tool separator
            if (showSeparatorItem)
                {
                // The separator item reuses the New Group enablement for both its icon and its
                // enabled state.
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWTOOLSEPARATOR, menuIconSize, (newGroupEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_AddSeparatorMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_AddNewToolSeparator"), iconImage, HandleContextMenuClick);
                m_AddSeparatorMenuItem.Enabled = newGroupEnabled;
                this.Items.Add(m_AddSeparatorMenuItem);
                }

            // Navigate to tool
            if (showRuleTest)
                {
                // Shown only for NamedToolRef nodes; its handler resolves the reference path and
                // selects the target in the customize dialog.
                string testText = TemplateManager.GetLocalizedString("MENU_NavigateToTool");
                m_NavigateToToolMenuItem = new ToolStripMenuItem(testText, null, HandleContextMenuClick);
                m_NavigateToToolMenuItem.Enabled = enableNavigateTo;
                this.Items.Add(m_NavigateToToolMenuItem);
                }

            // Activate tool
            if (showRuleEdit)
                {
                string activateText;
                // The label is chosen by node type; showRuleEdit is set only for TaskTool nodes.
                if (ToolBoxEntryNodeType.TaskTool == toolBoxEntryNode.NodeType)
                    activateText = TemplateManager.GetLocalizedString("MENU_ActivateTask");
                else
                    activateText = TemplateManager.GetLocalizedString("MENU_ActivateTool");
                m_ActivateMenuItem = new ToolStripMenuItem(activateText, null, HandleContextMenuClick);
                m_ActivateMenuItem.Enabled = activateEnabled;
                // Bold text marks Activate as the node's main action.
                m_ActivateMenuItem.Font = new Font(Font, FontStyle.Bold);
                this.Items.Add(m_ActivateMenuItem);
                }

            // Cut, copy, paste, reference
            if (showClipboardItems)
                {
                // The leading separator is added only when items already exist, so the menu never
                // starts with a separator.
                if (this.Items.Count > 0)
                    this.Items.Add(new ToolStripSeparator());
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.CUT, menuIconSize, (cutEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_CutMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Cut"), iconImage, HandleContextMenuClick);
                m_CutMenuItem.Enabled = cutEnabled;
                this.Items.Add(m_CutMenuItem);
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.COPY, menuIconSize, (copyEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_CopyMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Copy"), iconImage, HandleContextMenuClick);
                m_CopyMenuItem.Enabled = copyEnabled;
                this.Items.Add(m_CopyMenuItem);
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.PASTE, menuIconSize, (pasteEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_PasteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Paste"), iconImage, HandleContextMenuClick);
                m_PasteMenuItem.Enabled = pasteEnabled;
                this.Items.Add(m_PasteMenuItem);
                // Unlike Cut, Copy and Paste, Paste Reference is left out when not enabled instead
                // of being shown disabled.
                if (pasterefEnabled)
                    {
                    m_PasteReferenceMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_PasteTaskRef"), null, HandleContextMenuClick);
                    m_PasteReferenceMenuItem.Enabled = true;  // Always enabled if visible, check already done in enabled set
                    this.Items.Add(m_PasteReferenceMenuItem);
                    }
                }

            // Move up, move down
            if (showMoveItems)
                {
                // This separator is unconditional. showMoveItems is only set together with
                // showClipboardItems, so clipboard items always precede it.
                this.Items.Add(new ToolStripSeparator());
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.UPITEM, menuIconSize, (moveEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_UpMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString("MENU_Up"), iconImage, HandleContextMenuClick);
                m_UpMenuItem.Enabled = moveEnabled;
                this.Items.Add(m_UpMenuItem);

                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.DOWNITEM, menuIconSize, (moveEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_DownMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Down"), iconImage, HandleContextMenuClick);
                m_DownMenuItem.Enabled = moveEnabled;
                this.Items.Add(m_DownMenuItem);
                }

            // Reset sort order
            if (ToolBoxEntryNodeType.TaskRootGroup == toolBoxEntryNode.NodeType || ToolBoxEntryNodeType.TaskTool == toolBoxEntryNode.NodeType)
                {
                if (!toolBoxEntryNode.IsReadOnly)
                    {
                    m_ResetSortOrderMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_ResetSortOrder"), null, HandleContextMenuClick);
                    this.Items.Add(m_ResetSortOrderMenuItem);
                    }
                }

            // Delete and rename.
            if (showRefItems)
                {
                // Delete/Rename shares its flag with the move section, so this separator also
                // always follows other items.
                this.Items.Add(new ToolStripSeparator());
                iconImage = IconUtils.GetImageByNameAndSize(CustomizeIcons.DELETE, menuIconSize, (deleteEnabled) ? IconStyle.Standard : IconStyle.Disabled);
                m_DeleteMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Delete"), iconImage, HandleContextMenuClick);
                m_DeleteMenuItem.Enabled = deleteEnabled;
                this.Items.Add(m_DeleteMenuItem);

                m_RenameMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Rename"), null, HandleContextMenuClick);
                m_RenameMenuItem.Enabled = renameEnabled;
                this.Items.Add(m_RenameMenuItem);
                }
            this.ResumeLayout();
            // The cancel set at the start is replaced here, so the menu opens only if something
            // will be displayed. A None-type node with Delete disabled ends up here with nothing
            // to show.
            e.Cancel = this.DisplayedItems.Count == 0;
            }

        /// <summary>
        /// Handle the PropertyGrid context item click.
        /// </summary>
        /// <param name="sender">The menu item clicked.</param>
        /// <param name="e">The event arguments.</param>
        ///-----------------------------------------------------------------------------------------
        private void HandleOldMenuItemClick(Object sender, System.EventArgs e)
            {
            ToolStripMenuItem menuItem  = sender as ToolStripMenuItem;
            // Only leaf items mirrored from the property grid get this handler, and each has its
            // MenuItem in Tag. PerformClick raises that MenuItem's Click, so the extension's own
            // handler runs.
            if (null != menuItem.Tag)
                {
                MenuItem oldMenuItem = menuItem.Tag as MenuItem;
                oldMenuItem.PerformClick();
                }
            }

        /// <summary>
        /// Handle a context menu item click event.
        /// </summary>
        /// <param name="sender">The context menu item object that was clicked.</param>
        /// <param name="e">Even data.</param>
        ///--------------------------------------------------------------------------------------------
        private void HandleContextMenuClick(Object sender, System.EventArgs e)
            {
            // This is the start of the selected group if multiple children are selected
            TreeNode firstNode = ParentTree.SelectedNodes[0];
            // All actions work on the first selected node. Those that take the whole selection
            // (cut, copy, delete) read it from the tree themselves.
            if (null == firstNode)
                return;
            ToolBoxEntryNode toolBoxEntryNode = firstNode as ToolBoxEntryNode;
            if (null == toolBoxEntryNode)
                return;

            // Items are told apart by reference against the fields set in HandleOpening. The first
            // match runs and returns.
            if (sender == m_NewGroupMenuItem)
                {
                ParentTree.CreateNewTask();
                return;
                }

            if (sender == m_AddSeparatorMenuItem)
                {
                // Create an undoMark while we add the undo-able operations
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewToolSeparator"), false);
                // The undo mark is created before the tree change and cleared after it, bracketing
                // the operation under the localized undo label.
                CustomizeDialog.CreateNewToolSeparator(ParentTree.SelectedNodes[0] as ToolBoxEntryNode, TemplateExtensionManager.TaskDataTree, undoMark);
                undoMark.Clear();
                return;
                }

            if (sender == m_CutMenuItem)
                {
                // Create an undoMark while we add the undo-able operations
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutTask"), false);
                // Cut and copy share LoadSelectedIntoClipboard; the first argument is true for cut
                // and false for copy.
                if (ParentTree.SelectedNodes.Count >= 1)
                    {
                    ParentTree.LoadSelectedIntoClipboard(true, undoMark);
                    }
                undoMark.Clear();
                return;
                }
            
            if (sender == m_CopyMenuItem)
                {
                // Create an undoMark while we add the undo-able operations
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyTask"), false);
                if (ParentTree.SelectedNodes.Count >= 1)
                    {
                    ParentTree.LoadSelectedIntoClipboard(false, undoMark);
                    }
                undoMark.Clear();
                return;
                }
            
            if (sender == m_PasteMenuItem)
                {
                // Create an undoMark while we add the undo-able operations
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTask"), false);
                // Paste targets the first selected node with the LinkTo hint and an extra true
                // flag that the reference paste does not pass. Both use the same undo label.
                ParentTree.PasteFromClipboard(firstNode, undoMark, DropHints.LinkTo, true);
                undoMark.Clear();
                return;
                }

            if (sender == m_PasteReferenceMenuItem)
                {
                // Create an undoMark while we add the undo-able operations
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTask"), false);
                ParentTree.PasteRefFromClipboard(firstNode, undoMark, DropHints.LinkTo);
                undoMark.Clear();
                return;
                }

            if (sender == m_RenameMenuItem)
                {
                // Starts in-place label editing on the node; the rename itself is completed by the
                // tree.
                ParentTree.BeginNodeRename(firstNode);
                return;
                }

            if (sender == m_UpMenuItem)
                {
                // The boolean gives the direction: true moves the node up, false moves it down.
                ParentTree.MoveToolNode(toolBoxEntryNode, true);
                return;
                }

            if (sender == m_DownMenuItem)
                {
                ParentTree.MoveToolNode(toolBoxEntryNode, false);
                return;
                }

            if (sender == m_DeleteMenuItem)
                {
                // Passes null instead of the node list; the tree chooses the nodes to delete.
                ParentTree.DeleteToolContainerTreeNodes(null);
                return;
                }

            if (sender == m_ActivateMenuItem)
                {
                // Activation goes through the tree for the first selected node only.
                ParentTree.ActivateTool(toolBoxEntryNode);
                return;
                }

            if (sender == m_ResetSortOrderMenuItem)
                {
                // The undo mark brackets the sort reset but, unlike the clipboard actions, is not
                // passed to ResetSortOrder.
                UndoMark undoMark = new UndoMark (TemplateManager.GetLocalizedString("UNDO_SortNodes"), false);
                ParentTree.ResetSortOrder(toolBoxEntryNode);
                undoMark.Clear();
                return;
                }
                
            if (sender == m_NavigateToToolMenuItem)
                {
                // The type is rechecked because the handler reads NamedToolRef-specific data from
                // the node.
                if (ToolBoxEntryNodeType.NamedToolRef == toolBoxEntryNode.NodeType)
                    {
                    // The node's data holds an EC instance of the base UI class, and its
                    // "NamedToolRef.ToolPath" string names the referenced tool.
                    IECInstance referenceInstance = toolBoxEntryNode.DataTreeNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                    if (null != referenceInstance)
                        {
                        string namedReferenceKey = ECInstanceHelper.GetInstanceStringValue(referenceInstance, "NamedToolRef.ToolPath", null);
                        // A null or empty path leaves nothing to look up, so the click does
                        // nothing.
                        if (string.IsNullOrEmpty(namedReferenceKey))
                            return;
                        // Navigation works only when the tree is hosted in a CustomizeDialog;
                        // otherwise nothing happens.
                        CustomizeDialog parentForm = ParentTree.FindForm() as CustomizeDialog;
                        if (null != parentForm)
                            {
                            // The path is resolved in the toolbox data tree, and the dialog's tool
                            // editor is asked to select the node it finds.
                            ECXDataTreeNode referenceNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(namedReferenceKey, null);
                            parentForm.EditToolsUserControl.SelectNodeToEdit(referenceNode);
                            }
                        }
                    }
                return;
                }
            }
        #endregion Event Handlers
        }
    }
