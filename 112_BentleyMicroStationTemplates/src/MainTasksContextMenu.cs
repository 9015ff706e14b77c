/*
 * Builds the right-click menu for the main tasks tree from scratch each time it opens, then
 * carries out whichever command is clicked by calling back into the owning MainTasksTree.
 * HandleOpening reads the first selected node's type and read-only state to decide which groups of
 * commands to add. It asks the tree, via GetEnableValue, whether each command is enabled, and
 * draws each icon normal or grayed to match. Extension menu entries are converted into tool strip
 * items and routed back to their original MenuItem. HandleContextMenuClick finds the clicked
 * command by comparing the sender with the item fields that the latest open stored, and wraps most
 * edits in an undo mark.
 */
namespace Bentley.MicroStation.Templates
    {
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    using Bentley.MicroStation;
    using Bentley.MicroStation.WinForms;
    using Bentley.ECObjects.Instance;
    using Bentley.MicroStation.Templates.Support;
    using Bentley.UI.Controls.WinForms;
    using Bentley.UI.Drawing;

    /// <summary>
    /// Initialize must be called after construction; until then the Opening handler is not attached
    /// and the menu is never filled.
    /// </summary>
    public class MainTasksContextMenu : ContextMenuStrip
        {
        /// <summary>
        /// Each field is replaced with a new item whenever the menu opens and HandleOpening creates
        /// that command. A field not recreated for the current selection keeps its item from an
        /// earlier open, so matching the sender by reference in HandleContextMenuClick only hits
        /// the items that are on screen now.
        /// </summary>
        private ToolStripMenuItem   m_NewGroupMenuItem;
        private ToolStripMenuItem   m_CutMenuItem;
        private ToolStripMenuItem   m_ActivateMenuItem;
        private ToolStripMenuItem   m_CopyMenuItem;
        private ToolStripMenuItem   m_PasteMenuItem;
        private ToolStripMenuItem   m_DeleteMenuItem;
        private ToolStripMenuItem   m_RenameMenuItem;
        private ToolStripMenuItem   m_UpMenuItem;
        private ToolStripMenuItem   m_DownMenuItem;
        private ToolStripMenuItem   m_ResetSortOrderMenuItem;
        private ToolStripMenuItem   m_AddSeparatorMenuItem;
        private ToolStripMenuItem   m_NavigateToToolMenuItem;
        private ToolStripMenuItem   m_PasteReferenceMenuItem;

        /// <summary>
        /// The tree supplies the selection, the enable rules, the property grid and every edit
        /// operation that the commands trigger.
        /// </summary>
        private MainTasksTree       m_MainTasksTree;

        public MainTasksContextMenu (MainTasksTree taskTree)
            {
            m_MainTasksTree = taskTree;
            // All menus share one renderer instance, so menu drawing matches the other tool strips
            // that use it.
            this.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            }

        public void Initialize ()
            {
            this.Opening += new System.ComponentModel.CancelEventHandler (HandleOpening);
            }

        public MainTasksTree ParentTree
            {
            get { return m_MainTasksTree; }
            }
        /// <summary>
        /// Copies a legacy MenuItem tree into tool strip items, calling itself on each submenu so
        /// any nesting depth is kept. A parent becomes a drop-down that carries only its text and
        /// Enabled state. An item whose text is exactly "-" becomes a separator. Any other leaf
        /// keeps its source MenuItem in Tag, so its click can be replayed on that MenuItem.
        /// </summary>
        public void AddPropertyGridMenuItems (ToolStripItemCollection toolStripItems, Menu.MenuItemCollection menuItems)
            {
            ToolStripMenuItem item;
            foreach (System.Windows.Forms.MenuItem menuItem in menuItems)
                {
                item = null;

                if (menuItem.IsParent)
                    {
                    item = new ToolStripMenuItem (menuItem.Text);
                    item.Enabled = menuItem.Enabled;
                    // The children are added to the new item's own DropDownItems, not to the
                    // top-level collection, which keeps the submenu structure.
                    AddPropertyGridMenuItems (item.DropDownItems, menuItem.MenuItems);

                    toolStripItems.Add (item);
                    continue;
                    }

                if (menuItem.Text.Equals ("-"))
                    {
                    toolStripItems.Add (new ToolStripSeparator());
                    continue;
                    }
                
                if (null == item)
                    {
                    // Clicks go through HandleOldMenuItemClick and not through
                    // HandleContextMenuClick, because these items are not among the known command
                    // fields.
                    item = new ToolStripMenuItem (menuItem.Text, null, new System.EventHandler(HandleOldMenuItemClick));
                    item.Tag = menuItem;
                    item.Enabled = menuItem.Enabled;
                    toolStripItems.Add (item);
                    }
                }
            }
        /// <summary>
        /// Rebuilds the whole item list each time the menu opens, so commands always match the
        /// current selection. Only the first selected node decides which groups appear. For
        /// example, a writable ToolTask node gives: New task, Add separator, Activate task in bold,
        /// separator, Cut, Copy, Paste, separator, Up, Down, Reset sort order, separator, Delete,
        /// Rename. A Folder node gets New task, the clipboard group, and Reset sort order only when
        /// it is writable.
        /// </summary>
        private void HandleOpening (object sender, System.ComponentModel.CancelEventArgs e)
            {
            Size menuImageSize = new Size (16, 16);
            // Cancel is set first so that each early return below suppresses the menu instead of
            // showing an empty or stale one.
            e.Cancel = true;

            this.Items.Clear ();

            bool doAllNodeTypes = false;
            bool doFolderFileProjNode = false;
            bool doGroup = false;
            bool doNewGroup = false;
            bool doToolTask = false;
            bool doNamedToolRef = false;
            bool doAddSeparator = false;

            // With no selection there is no node to act on.
            if (1 > ParentTree.SelectedNodes.Count)
                return;

            ToolBoxEntryNode selectedNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
            if (null == selectedNode)
                return;

            ECXDataTreeNode instance = selectedNode.DataTreeNode;

            // For the tasks that are common to multiple cases
            if (ToolBoxEntryNodeType.Folder == selectedNode.NodeType)
                {
                doNewGroup = true;          // adding a new group
                doGroup = true;             // cut/copy/paste
                }
            else if (ToolBoxEntryNodeType.ToolNotLoaded != selectedNode.NodeType)
                {
                // Every type other than Folder and ToolNotLoaded lands here. A read-only node
                // still gets the clipboard, move, delete and rename groups, but it loses New task
                // and Add separator.
                if (!selectedNode.IsReadOnly)
                    {
                    doNewGroup = true;
                    doAddSeparator = true;
                    }
                if (ToolBoxEntryNodeType.ToolTask == selectedNode.NodeType)
                    {
                    doToolTask = true;
                    }
                if (ToolBoxEntryNodeType.NamedToolRef == selectedNode.NodeType)
                    {
                    doNamedToolRef = true;
                    }

                // A ToolNotLoaded node sets none of these flags, so at most it shows extension
                // entries.
                doAllNodeTypes = true;
                doFolderFileProjNode = true;
                doGroup = true;
                }

            // Each flag comes from the tree's own rules for this selection. The second argument is
            // the category name the tree is given; several commands pass an empty one.
            System.Collections.IList selection = ParentTree.SelectedNodes;
            bool canCreateNewGroup      = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "NewGroup");
            bool canDelete              = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "", "Delete");
            bool canCut                 = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "", "Cut");
            bool canCopy                = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "", "Copy");
            bool canPaste               = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "Paste");
            bool canMove                = ParentTree.GetEnableValue (selection, "", "Move");
            bool canRename              = ParentTree.GetEnableValue (selection, "", "Rename");
            bool canNavigateToTool      = ParentTree.GetEnableValue (selection, "", "NavigateTo");
            bool canPasteRef            = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "PasteRef");
            // Activate is never grayed out; it only appears for ToolTask nodes.
            bool canActivateTool        = true;

            bool hasDeletePropertiesMethods = canDelete;
            Image otherMenuImage = null;

            this.SuspendLayout ();

            // Extension entries are collected only when delete is allowed for the selection. They
            // go at the top, followed by a separator.
            if (hasDeletePropertiesMethods)
                {
                MenuItem menu = new MenuItem ();
                // The extensions fill a temporary MenuItem's collection under the "ToolBox_Editor"
                // key, and they get the tree's property grid as context.
                TemplateExtensionManager.Instance.CollectMenuEntries(menu.MenuItems, "ToolBox_Editor", ParentTree.PropertyGrid);

                if (0 < menu.MenuItems.Count)
                    {
                    AddPropertyGridMenuItems (this.Items, menu.MenuItems);

                    if (menu.MenuItems.Count > 0)
                        this.Items.Add (new ToolStripSeparator ());
                    }
                }

            if (doNewGroup)
                {
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.NEWTASK, menuImageSize, canCreateNewGroup ? IconStyle.Normal : IconStyle.GrayedOut);
                
                m_NewGroupMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_NewTask"), otherMenuImage, new System.EventHandler (HandleContextMenuClick));
                m_NewGroupMenuItem.Enabled = canCreateNewGroup;
                this.Items.Add (m_NewGroupMenuItem);
                }

            if (doAddSeparator)
                {
                // Add separator reuses the New group permission for both its icon style and its
                // Enabled state.
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.NEWTOOLSEPARATOR, menuImageSize, canCreateNewGroup ? IconStyle.Normal : IconStyle.GrayedOut);

                m_AddSeparatorMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_AddNewToolSeparator"), otherMenuImage, new System.EventHandler(HandleContextMenuClick));
                m_AddSeparatorMenuItem.Enabled = canCreateNewGroup;
                this.Items.Add (m_AddSeparatorMenuItem);
                }

            if (doNamedToolRef)
                {
                string label = TemplateManager.GetLocalizedString ("MENU_NavigateToTool");
                m_NavigateToToolMenuItem = new ToolStripMenuItem (label, null, new System.EventHandler(HandleContextMenuClick));
                m_NavigateToToolMenuItem.Enabled = canNavigateToTool;
                this.Items.Add (m_NavigateToToolMenuItem);
                }

            // Only ToolTask nodes set doToolTask, so the label used here is always the task
            // wording.
            if (doToolTask)
                {
                string label;
                if (ToolBoxEntryNodeType.ToolTask == selectedNode.NodeType)
                    label = TemplateManager.GetLocalizedString ("MENU_ActivateTask");
                else
                    label = TemplateManager.GetLocalizedString ("MENU_ActivateTool");

                m_ActivateMenuItem = new ToolStripMenuItem (label, null, new System.EventHandler(HandleContextMenuClick));
                m_ActivateMenuItem.Enabled = canActivateTool;
                // The bold font is made from the menu's own current Font. This marks Activate as
                // the default action.
                m_ActivateMenuItem.Font = new Font (Font, System.Drawing.FontStyle.Bold);
                this.Items.Add (m_ActivateMenuItem);
                }

            if (doGroup)
                {
                // A separator is added only when items already sit above, so the menu never starts
                // with one.
                if (0 < this.Items.Count)
                    this.Items.Add (new ToolStripSeparator ());

                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.CUT, menuImageSize, canCut ? IconStyle.Normal : IconStyle.GrayedOut);

                m_CutMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_Cut"), otherMenuImage, new System.EventHandler(HandleContextMenuClick));
                m_CutMenuItem.Enabled = canCut;
                this.Items.Add (m_CutMenuItem);
                
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.COPY, menuImageSize, canCopy ? IconStyle.Normal : IconStyle.GrayedOut);
                m_CopyMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_Copy"), otherMenuImage, new System.EventHandler(HandleContextMenuClick));
                m_CopyMenuItem.Enabled = canCopy;
                this.Items.Add (m_CopyMenuItem);
                
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.PASTE, menuImageSize, canPaste ? IconStyle.Normal : IconStyle.GrayedOut);

                m_PasteMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_Paste"), otherMenuImage, new System.EventHandler(HandleContextMenuClick));
                m_PasteMenuItem.Enabled = canPaste;
                this.Items.Add (m_PasteMenuItem);
                // Paste reference is added only when it is allowed, and it is then always enabled,
                // unlike the other clipboard items, which appear grayed out.
                if (canPasteRef)
                    {
                    m_PasteReferenceMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_PasteMainTaskRef"), null, new System.EventHandler(HandleContextMenuClick));
                    m_PasteReferenceMenuItem.Enabled = true;
                    this.Items.Add (m_PasteReferenceMenuItem);
                    }
                }

            if (doFolderFileProjNode)
                {
                this.Items.Add (new ToolStripSeparator ());
                
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.UPITEM, menuImageSize, canMove ? IconStyle.Normal : IconStyle.GrayedOut);

                m_UpMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString( "MENU_Up"), otherMenuImage, new EventHandler(HandleContextMenuClick));
                m_UpMenuItem.Enabled = canMove;
                this.Items.Add (m_UpMenuItem);
                
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.DOWNITEM, menuImageSize, canMove ? IconStyle.Normal : IconStyle.GrayedOut);

                m_DownMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_Down"), otherMenuImage, new EventHandler(HandleContextMenuClick));
                m_DownMenuItem.Enabled = canMove;
                this.Items.Add (m_DownMenuItem);
                }

            // Reset sort order is shown only for writable Folder or ToolTask nodes, whatever the
            // other flags are.
            if ((ToolBoxEntryNodeType.Folder == selectedNode.NodeType || ToolBoxEntryNodeType.ToolTask == selectedNode.NodeType)
                &&  !selectedNode.IsReadOnly)
                {
                m_ResetSortOrderMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_ResetSortOrder"), null, new EventHandler(HandleContextMenuClick));
                this.Items.Add (m_ResetSortOrderMenuItem);
                }

            if (doAllNodeTypes)
                {
                this.Items.Add (new ToolStripSeparator ());
                
                otherMenuImage = IconUtils.GetImageByNameAndSize (CustomizeIcons.DELETE, menuImageSize, canDelete ? IconStyle.Normal : IconStyle.GrayedOut);

                m_DeleteMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_Delete"), otherMenuImage, new EventHandler(HandleContextMenuClick));
                m_DeleteMenuItem.Enabled = canDelete;
                this.Items.Add (m_DeleteMenuItem);
                
                m_RenameMenuItem = new ToolStripMenuItem (TemplateManager.GetLocalizedString ("MENU_Rename"), null, new EventHandler(HandleContextMenuClick));
                m_RenameMenuItem.Enabled = canRename;
                this.Items.Add (m_RenameMenuItem);
                }

            this.ResumeLayout ();
            // After layout resumes, the menu opens only if at least one item is displayed.
            e.Cancel = this.DisplayedItems.Count == 0;
            }
        /// <summary>
        /// Replays a converted extension item's click on the MenuItem stored in its Tag, so the
        /// extension's own handler runs.
        /// </summary>
        private void HandleOldMenuItemClick(object sender, System.EventArgs e)
            {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (null != item.Tag)
                {
                MenuItem menuItem = item.Tag as MenuItem;
                menuItem.PerformClick ();
                }
            }
        /// <summary>
        /// Dispatches a click from any command item built by HandleOpening. It always acts on the
        /// first selected node, which must be a ToolBoxEntryNode, or nothing happens.
        /// </summary>
        private void HandleContextMenuClick (object sender, System.EventArgs e)
            {
            TreeNode selNode = ParentTree.SelectedNodes[0];
            if (null == selNode)
                {
                return;
                }

            ToolBoxEntryNode tobo = selNode as ToolBoxEntryNode;
            if (null == tobo)
                {
                return;
                }

            if (sender == m_NewGroupMenuItem)
                {
                ParentTree.CreateNewTask ();
                }
            else if (sender == m_AddSeparatorMenuItem)
                {
                // Each undoable edit creates an UndoMark with a localized label before the tree
                // operation, passes it in, and then clears it after the call returns.
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_NewToolSeparator"), false);
                CustomizeDialog.CreateNewToolSeparator (tobo, TemplateExtensionManager.MainTaskDataTree, undomark);
                undomark.Clear ();
                }
            else if (sender == m_CutMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_CutTask"), false);

                // Cut and copy hand the whole selection to the tree's clipboard loader; the
                // boolean selects cut (true) or copy (false).
                if (0 < ParentTree.SelectedNodes.Count)
                    ParentTree.LoadSelectedIntoClipboard (true, undomark);
                undomark.Clear ();
                }
            else if (sender == m_CopyMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_CopyTask"), false);
                if (0 < ParentTree.SelectedNodes.Count)
                    ParentTree.LoadSelectedIntoClipboard (false, undomark);
                undomark.Clear ();
                }
            else if (sender == m_PasteMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteTask"), false);
                // Paste targets the clicked node, and the tree picks the drop position
                // (DropHints.Auto).
                ParentTree.PasteFromClipboard (selNode, undomark, DropHints.Auto, true);
                undomark.Clear ();
                }
            else if (sender == m_PasteReferenceMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteTask"), false);
                ParentTree.PasteRefFromClipboard (selNode, undomark, DropHints.Auto);
                undomark.Clear ();
                }
            else if (sender == m_RenameMenuItem)
                {
                ParentTree.BeginNodeRename (selNode);
                }
            else if (sender == m_UpMenuItem)
                {
                // The boolean picks the direction: true moves the node up, false moves it down.
                ParentTree.MoveToolNode (tobo, true); 
                }
            else if (sender == m_DownMenuItem)
                {
                ParentTree.MoveToolNode (tobo, false);
                }
            else if (sender == m_DeleteMenuItem)
                {
                // Delete passes null and leaves the tree to work from its current selection.
                ParentTree.DeleteToolContainerTreeNodes (null);
                }
            else if (sender == m_ActivateMenuItem)
                {
                ParentTree.ActivateTool (tobo);
                }
            else if (sender == m_ResetSortOrderMenuItem)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new
                Bentley.Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString ("UNDO_SortNodes"), false);
                ParentTree.ResetSortOrder (tobo);
                undomark.Clear ();
                }
            else if (sender == m_NavigateToToolMenuItem && ToolBoxEntryNodeType.NamedToolRef == tobo.NodeType)
                {
                // Navigation reads the "NamedToolRef.ToolPath" string from the node's EC instance
                // of the base UI class. It stops quietly if there is no instance or the path is
                // empty.
                IECInstance namedTool = tobo.DataTreeNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
                if (null == namedTool)
                    return;

                string qualifiedToolName = ECInstanceHelper.GetInstanceStringValue (namedTool, "NamedToolRef.ToolPath", null);
                if (string.IsNullOrEmpty (qualifiedToolName))
                    return;

                // The jump works only when the tree is hosted in a CustomizeDialog. The path is
                // resolved in the toolbox data tree, and that node is selected in the dialog's
                // edit-tools control.
                CustomizeDialog dialog = ParentTree.FindForm () as CustomizeDialog;
                if (null != dialog)
                    dialog.EditToolsUserControl.SelectNodeToEdit (TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(qualifiedToolName, null));
                }
            }
        }
    }
