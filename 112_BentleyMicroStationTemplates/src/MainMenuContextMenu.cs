/*
 * Rebuilds the right-click menu for a tree of menu entries each time it opens, then passes clicks
 * on its items back to the tree. HandleOpening clears every item and recreates them from the first
 * selected node, asking the tree's GetEnableValue for each command's enabled state. It stores each
 * created item in a field so that HandleContextMenuClick can tell which item was clicked by
 * comparing references. Entries supplied by extensions arrive as old-style MenuItem objects;
 * AddPropertyGridMenuItems converts them, and HandleOldMenuItemClick forwards their clicks back to
 * the originals. Initialize must be called after construction, otherwise the Opening handler is
 * never attached and nothing here fills the menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;
using Bentley.Internal.MicroStation;

namespace Bentley.MicroStation.Templates
{
    // The main menu context menu
    public class MainMenuContextMenu : ContextMenuStrip
    {
        // Instance data.
        ToolStripMenuItem m_NewMenuItem;
        /// <summary>
        /// Each item field is reassigned on every opening, and the click handler compares the
        /// sender against these references, so an item left over from an earlier opening no longer
        /// matches any branch.
        /// </summary>
        ToolStripMenuItem m_NewGroupMenuItem;
        ToolStripMenuItem m_CutMenuItem;
        ToolStripMenuItem m_CopyMenuItem;
        ToolStripMenuItem m_PasteMenuItem;
        ToolStripMenuItem m_DeleteMenuItem;
        ToolStripMenuItem m_RenameMenuItem;
        ToolStripMenuItem m_UpMenuItem;
        ToolStripMenuItem m_DownMenuItem;
        ToolStripMenuItem m_AddSeparatorMenuItem;
        /// <summary>
        /// The tree that supplies the selection and the enable rules, and that carries out every
        /// edit this menu offers.
        /// </summary>
        MainMenuTree   m_ParentTree;
        //----------------------------------------------------------------------
        //  Initialization.
        //----------------------------------------------------------------------
        public MainMenuContextMenu( MainMenuTree parentTree )
        {
            this.m_ParentTree = parentTree;
            // The shared renderer instance is assigned rather than a new renderer being created
            // for each menu.
            this.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
        }
        //----------------------------------------------------------------------
        //  Initialization.
        //----------------------------------------------------------------------
        public void Initialize()
        {
            // We handle Opening so we can dynamically update the menu.
            this.Opening += this.HandleOpening;
        }
        //----------------------------------------------------------------------
        // The tree whose menu entries this context menu works on.
        //----------------------------------------------------------------------
        public MainMenuTree ParentTree { get { return this.m_ParentTree; } }
         /// <summary>
        /// Method that can add MenuItems from the PropertyGrid's Editor 
        /// menu to the context menu.
        /// </summary>
        /// <param name="toolStripItems">The toolStripCollection</param>
        public void AddPropertyGridMenuItems(ToolStripItemCollection toolStripItems,
            Menu.MenuItemCollection menuItems)
        {
            ToolStripMenuItem toolStripItem;

            // The old-style collection is walked in order, so the converted items keep their
            // original order and nesting.
            foreach (System.Windows.Forms.MenuItem item in menuItems)
            {
                toolStripItem = null;

                // A parent item becomes a submenu whose children are converted recursively into
                // its DropDownItems; it gets no click handler and no Tag, so clicking the parent
                // itself does nothing.
                if (item.IsParent)
                {
                    toolStripItem = new ToolStripMenuItem( item.Text );
                    toolStripItem.Enabled = item.Enabled;
                    this.AddPropertyGridMenuItems(toolStripItem.DropDownItems, item.MenuItems);
                    toolStripItems.Add( toolStripItem );
                }
                else if (item.Text.Equals("-"))
                {
                    // An item whose text is exactly "-" becomes a separator, following the
                    // WinForms MenuItem convention for separator entries.
                    toolStripItems.Add( new ToolStripSeparator() );
                }
                else
                {
                    // A leaf keeps the original MenuItem in Tag so that HandleOldMenuItemClick can
                    // forward the click to it; its enabled state is copied once here and is not
                    // kept in sync afterwards.
                    toolStripItem = new ToolStripMenuItem(item.Text, null,
                        this.HandleOldMenuItemClick);
                    toolStripItem.Tag = item;
                    toolStripItem.Enabled = item.Enabled;


                    toolStripItems.Add( toolStripItem );
                }
            }
        }
        //----------------------------------------------------------------------
        //  We handle the Opening event to dynamically create the context 
        //  menu on the fly.
        //----------------------------------------------------------------------
        private void HandleOpening( object sender, CancelEventArgs e )
        {
            Image          smallIcon = null;
            Size           iconSize = new Size( 16, 16 );
            bool           addNewGroup = false;
            bool           addDelete = false;
            bool           addUpDown = false;
            bool           addClipboard = false;
            // Cancel starts out true so that every early return below suppresses the menu; it is
            // set again only at the very end.
            e.Cancel = true;
            // Items are cleared before the selection checks, so an opening with no usable
            // selection never shows stale items from a previous opening.
            this.Items.Clear();


            // Only the first selected node decides which groups appear, even when several nodes
            // are selected; the enable checks below still receive the whole selection.
            if ( this.ParentTree.SelectedNodes.Count < 1 ) 
                return;
            MenuEntryNode parentNode = this.ParentTree.SelectedNodes[0] as MenuEntryNode;
            if ( parentNode == null )
                return;
            
            // Keyin nodes get the creation and clipboard groups but no move or delete group. For a
            // Keyin node the menu is New Menu, New Menu Item, New Separator, a separator, Cut,
            // Copy, Paste; any other node also gets a separator, Up and Down, then another
            // separator, Delete and Rename.
            if ( parentNode.NodeType == MenuEntryNodeType.Keyin )
            {
                addNewGroup = true;
                addClipboard = true;
            }
            else
            {
                addNewGroup = true;
                addDelete = true;
                addUpDown = true;
                addClipboard = true;
            }

            IList selectedNodes = this.ParentTree.SelectedNodes;
            // Each command's enabled state comes from the tree; Paste is queried with the
            // "MenuToolsTreeNodes" context and the others with an empty context string.
            bool groupItemEnabled = ParentTree.GetEnableValue(selectedNodes, "", "NewGroup");
            bool addItemEnabled = ParentTree.GetEnableValue(selectedNodes, "", "NewItem");
            bool delItemEnabled = ParentTree.GetEnableValue( ParentTree.SelectedNodes, "", "Delete");
            bool cutItemEnabled = ParentTree.GetEnableValue( ParentTree.SelectedNodes, "", "Cut");
            bool copyItemEnabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "", "Copy");
            bool pasteItemEnabled = ParentTree.GetEnableValue(selectedNodes, "MenuToolsTreeNodes", "Paste");
            bool upDownItemEnabled = ParentTree.GetEnableValue(selectedNodes, "", "Move");
            bool renameItemEnabled = ParentTree.GetEnableValue(selectedNodes, "", "Rename");

            // Layout is suspended while items are added and resumed once before the final
            // visibility check.
            this.SuspendLayout();
            
            //Migrating Customizations
            //start
            if (delItemEnabled)
            {
                // A throwaway MenuItem serves only as a container for its MenuItems collection,
                // which the extension manager fills with entries registered under "ToolBox_Editor"
                // for the tree's property grid.
                System.Windows.Forms.MenuItem menuItems = new System.Windows.Forms.MenuItem();
                TemplateExtensionManager.Instance.CollectMenuEntries(menuItems.MenuItems,
                                                    "ToolBox_Editor", this.ParentTree.PropertyGrid);
                
                // Extension entries are added only when Delete is enabled, and they come first in
                // the menu.
                AddPropertyGridMenuItems(this.Items, menuItems.MenuItems);

                // A separator follows the extension entries only if at least one was collected.
                if (menuItems.MenuItems.Count > 0)
                    this.Items.Add(new ToolStripSeparator());
            }
            //end

            if( addNewGroup )
            {
                // The icon style follows the enabled state, so a disabled command shows the
                // disabled form of its image.
                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.NEWMENU, iconSize,
                    groupItemEnabled ? IconStyle.Small : IconStyle.Disabled );
                
                m_NewGroupMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewMenu"), smallIcon, HandleContextMenuClick);
                m_NewGroupMenuItem.Enabled = groupItemEnabled;
                this.Items.Add( m_NewGroupMenuItem ); 
            }
            
            smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.NEWMENUITEM, iconSize,
                addItemEnabled ? IconStyle.Small : IconStyle.Disabled );

            // New Menu Item is added for every node type, outside any flag check.
            m_NewMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_NewMenuItem" ), smallIcon, HandleContextMenuClick );
            m_NewMenuItem.Enabled = addItemEnabled;
            this.Items.Add( m_NewMenuItem );

            smallIcon = IconUtils.GetImageByNameAndSize(CustomizeIcons.NEWSEPARATOR, iconSize,
                cutItemEnabled ? IconStyle.Small : IconStyle.Disabled);

            m_AddSeparatorMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_NewMenuSeparator"), smallIcon, HandleContextMenuClick);
            m_AddSeparatorMenuItem.Enabled = addItemEnabled;
            this.Items.Add(m_AddSeparatorMenuItem);

            if( addClipboard )
            {
                // New Menu Item was always added above, so Count is at least one here and this
                // separator is always added.
                if( this.Items.Count > 0 ) 
                    this.Items.Add( new ToolStripSeparator() );

                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.CUT, iconSize,
                    cutItemEnabled ? IconStyle.Small : IconStyle.Disabled );

                m_CutMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_Cut" ), smallIcon, HandleContextMenuClick );
                m_CutMenuItem.Enabled = cutItemEnabled;
                this.Items.Add( m_CutMenuItem );

                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.COPY, iconSize,
                    copyItemEnabled ? IconStyle.Small : IconStyle.Disabled );

                m_CopyMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_Copy" ), smallIcon, HandleContextMenuClick );
                m_CopyMenuItem.Enabled = copyItemEnabled;
                this.Items.Add( m_CopyMenuItem );

                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.PASTE, iconSize,
                    pasteItemEnabled ? IconStyle.Small : IconStyle.Disabled );

                m_PasteMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_Paste" ), smallIcon, HandleContextMenuClick );
                m_PasteMenuItem.Enabled = pasteItemEnabled;
                this.Items.Add( m_PasteMenuItem );
            }

            if( addUpDown )
            {
                // Separators are added unconditionally at the start of the move and delete groups,
                // placing each group on its own below the clipboard commands.
                this.Items.Add( new ToolStripSeparator() );
                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.UPITEM, iconSize,
                    upDownItemEnabled ? IconStyle.Small : IconStyle.Disabled );

                m_UpMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_Up" ), smallIcon, HandleContextMenuClick );
                m_UpMenuItem.Enabled = upDownItemEnabled;
                this.Items.Add( m_UpMenuItem );

                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.DOWNITEM, iconSize,
                    upDownItemEnabled ? IconStyle.Small : IconStyle.Disabled );

                m_DownMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_Down" ), smallIcon, HandleContextMenuClick );
                m_DownMenuItem.Enabled = upDownItemEnabled;
                this.Items.Add( m_DownMenuItem );
            }

            if (addDelete)
            {
                this.Items.Add(new ToolStripSeparator());

                smallIcon = IconUtils.GetImageByNameAndSize( CustomizeIcons.DELETE, iconSize,
                    delItemEnabled ? IconStyle.Small : IconStyle.Disabled );

                m_DeleteMenuItem = new ToolStripMenuItem( TemplateManager.GetLocalizedString( "MENU_Delete" ), smallIcon, HandleContextMenuClick );
                m_DeleteMenuItem.Enabled = delItemEnabled;
                this.Items.Add( m_DeleteMenuItem );

                // no image for smallIcon yet
                m_RenameMenuItem = new ToolStripMenuItem(TemplateManager.GetLocalizedString("MENU_Rename"), null, HandleContextMenuClick);
                // Rename is part of the delete group, so Keyin nodes never get it.
                m_RenameMenuItem.Enabled = renameItemEnabled;
                this.Items.Add(m_RenameMenuItem);
            }
            
            // After layout resumes, Cancel is set from DisplayedItems rather than from Items.
            this.ResumeLayout();

            // Only display if we have an item to show.
            e.Cancel = ( this.DisplayedItems.Count == 0 );
 
        }
        /// <summary>
        /// Forwards a click on a converted leaf to the original MenuItem stored in its Tag, whose
        /// own Click handlers then run through PerformClick.
        /// </summary>
        private void HandleOldMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item.Tag != null)
            {
                System.Windows.Forms.MenuItem propertyGridItem = item.Tag as System.Windows.Forms.MenuItem;
                propertyGridItem.PerformClick();
            }
        }
        //----------------------------------------------------------------------
        //  Runs the action of the clicked context menu item.
        //----------------------------------------------------------------------
        private void HandleContextMenuClick( object sender, EventArgs e )
        {
            // The action applies to the first selected node; the null checks return silently for a
            // missing entry or a node that is not a MenuEntryNode.
            TreeNode node = this.ParentTree.SelectedNodes[0];
            if ( node == null ) return;
            MenuEntryNode parentNode = node as MenuEntryNode;
            if ( parentNode == null ) return;

            // Senders are matched by reference against the items built by the latest opening, and
            // each branch returns, so at most one action runs per click.
            if (sender == m_NewGroupMenuItem)
            {
                // Creation and clipboard commands wrap the change in an UndoMark named with a
                // localized undo label and clear it after the tree call returns; this mark is
                // passed by ref, so the tree may replace it before Clear runs.
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_NewMenu" ), false);
                this.ParentTree.CreateNewMenu( parentNode, TemplateManager.GetLocalizedString( "LABEL_NewMenu" ), ref undoMark );
                undoMark.Clear();
                return;
            }
            
            if( sender == m_NewMenuItem )
            {
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_NewMenuItem" ), false);
                this.ParentTree.CreateNewMenuItem( parentNode, TemplateManager.GetLocalizedString( "LABEL_NewMenuItem" ), ref undoMark, false );
                undoMark.Clear();
                return;
            }

            if (sender == m_AddSeparatorMenuItem)
            {
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuSeparator"), false);
                // A separator is created as a menu item labelled "-" with the final flag set to
                // true.
                this.ParentTree.CreateNewMenuItem(parentNode, "-", ref undoMark, true);
                undoMark.Clear();
                return;
            }

            if( sender == m_CutMenuItem )
            {
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_CutMenu" ), false);
                // Cut and copy pass true and false to LoadSelectedIntoClipboard, which takes no
                // node argument, unlike the creation commands.
                if ( this.ParentTree.SelectedNodes.Count >= 1 )
                    this.ParentTree.LoadSelectedIntoClipboard( true, undoMark );
                undoMark.Clear();
                return;
            }
            
            if( sender == m_CopyMenuItem )
            {
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_CopyMenu" ), false);
                if ( this.ParentTree.SelectedNodes.Count >= 1 )
                    this.ParentTree.LoadSelectedIntoClipboard( false, undoMark );
                undoMark.Clear();
                return;
            }

            if( sender == m_PasteMenuItem )
            {
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_PasteMenu" ), false);
                // Paste targets the first selected node and combines the Link and Copy drop hints.
                this.ParentTree.PasteFromClipboard( node, undoMark, DropHints.Link | DropHints.Copy);
                undoMark.Clear();
                return;
            }

            if (sender == m_RenameMenuItem)
            {
                // Rename, move and delete run without an UndoMark being created here.
                this.ParentTree.BeginMenuNodeRename(node);
                return;
            }

            if( sender == m_UpMenuItem )
            {
                this.ParentTree.MoveMenuNode( parentNode, true );
                return;
            }
            
            if( sender == m_DownMenuItem )
            {
                this.ParentTree.MoveMenuNode( parentNode, false );
                return;
            }
            
            if( sender == m_DeleteMenuItem )
            {
                // Delete passes null rather than a node, unlike the move commands, which pass
                // parentNode.
                this.ParentTree.DeleteMenuTreeNodes(null);
                return;
            }
        }
    }
}
