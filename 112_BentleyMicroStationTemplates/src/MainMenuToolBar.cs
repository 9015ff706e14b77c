/*
 * Provides a tool strip of buttons for editing the menu-entry tree: adding menus, items and
 * separators, clipboard actions, reordering and deletion. The constructor creates the buttons
 * through LoadButtons and leaves them all disabled. Initialize must then be called to attach
 * HandleButtonClick to each button. EnableTools refreshes the enabled states from the tree's
 * GetEnableValue rules, and DisableTools turns every button off again. HandleButtonClick
 * identifies the pressed button by reference and passes the action on to the tree, in most cases
 * only when exactly one node is selected.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;
using Bentley.Internal.MicroStation;


namespace Bentley.MicroStation.Templates
{
    // The main menu tool bar
    public class MainMenuToolBar : ToolBoxToolStrip
    {
       //----------------------------------------------------------------------
        // Instance data.
        MainMenuTree m_ParentTree;
        
        /// <summary>
        /// Each button is created once in LoadButtons and kept for the toolbar's lifetime, so
        /// HandleButtonClick can identify the sender by reference.
        /// </summary>
        ToolStripButton ButtonAddMenu;
        ToolStripButton ButtonAddMenuItem;
        ToolStripButton ButtonAddMenuSeparator;
        ToolStripButton ButtonCutMenu;
        ToolStripButton ButtonCopyMenu;
        ToolStripButton ButtonPasteMenu;
        ToolStripButton ButtonMoveUpMenu;
        ToolStripButton ButtonMoveDownMenu;
        ToolStripButton ButtonDeleteMenu;
       
        //----------------------------------------------------------------------
        //  Initialization.
        //----------------------------------------------------------------------
        public MainMenuToolBar( MainMenuTree parentTree )
        {
            this.m_ParentTree = parentTree;
            // After construction the buttons exist and are disabled, but clicks do nothing until
            // Initialize attaches the handlers.
            this.LoadButtons();
        }
        //----------------------------------------------------------------------
        // The tree whose menu entries this tool bar works on.
        //----------------------------------------------------------------------
        public MainMenuTree ParentTree { get { return this.m_ParentTree; } }
       
        /// <summary>
        /// Every button shares one handler; each call adds another subscription, so a second call
        /// would make every click run its action twice.
        /// </summary>
        public void Initialize()
        {
            ButtonAddMenu.Click += new EventHandler(this.HandleButtonClick);
            ButtonAddMenuItem.Click += new EventHandler(this.HandleButtonClick);
            ButtonAddMenuSeparator.Click += new EventHandler(this.HandleButtonClick);
            ButtonCutMenu.Click += new EventHandler(this.HandleButtonClick);
            ButtonCopyMenu.Click += new EventHandler(this.HandleButtonClick);
            ButtonPasteMenu.Click += new EventHandler(this.HandleButtonClick);
            ButtonMoveUpMenu.Click += new EventHandler(this.HandleButtonClick);
            ButtonMoveDownMenu.Click += new EventHandler(this.HandleButtonClick);
            ButtonDeleteMenu.Click += new EventHandler(this.HandleButtonClick);
        }
        
        public void LoadButtons()
        {
            // Each button gets an identifying string, a CustomizeIcons image key and localized
            // label text.
            ButtonAddMenu = CustomizeIcons.CreateToolStripButton("ButtonAddMenu",
                CustomizeIcons.NEWMENU, TemplateManager.GetLocalizedString("LABEL_NewMenu"));

            ButtonAddMenuItem = CustomizeIcons.CreateToolStripButton("ButtonAddMenuItem",
                CustomizeIcons.NEWMENUITEM, TemplateManager.GetLocalizedString("LABEL_NewMenuItem"));

            ButtonAddMenuSeparator = CustomizeIcons.CreateToolStripButton("ButtonAddMenuSeparator",
                CustomizeIcons.NEWSEPARATOR, TemplateManager.GetLocalizedString("LABEL_NewMenuSeparator"));

            ButtonCutMenu = CustomizeIcons.CreateToolStripButton("ButtonCutMenu",
                CustomizeIcons.CUT, TemplateManager.GetLocalizedString("LABEL_Cut"));

            ButtonCopyMenu = CustomizeIcons.CreateToolStripButton("ButtonCopyMenu",
                CustomizeIcons.COPY, TemplateManager.GetLocalizedString("LABEL_Copy"));

            ButtonPasteMenu = CustomizeIcons.CreateToolStripButton("ButtonPasteMenu",
                CustomizeIcons.PASTE, TemplateManager.GetLocalizedString("LABEL_Paste"));

            ButtonMoveUpMenu = CustomizeIcons.CreateToolStripButton("ButtonMoveUpMenu",
                CustomizeIcons.UPITEM, TemplateManager.GetLocalizedString("LABEL_Up"));

            ButtonMoveDownMenu = CustomizeIcons.CreateToolStripButton("ButtonMoveDownMenu",
                CustomizeIcons.DOWNITEM, TemplateManager.GetLocalizedString("LABEL_Down"));

            ButtonDeleteMenu = CustomizeIcons.CreateToolStripButton("ButtonDeleteMenu",
                CustomizeIcons.DELETE, TemplateManager.GetLocalizedString("LABEL_Delete"));
            
            // Buttons are disabled before they are added, so the strip starts unusable until
            // EnableTools runs.
            this.DisableTools();
            
            // Separators split the strip into creation, clipboard, move and delete groups, in that
            // order.
            this.Items.AddRange(new ToolStripItem[] {
                ButtonAddMenu,
                ButtonAddMenuItem,
                ButtonAddMenuSeparator,
                new ToolStripSeparator(),
                ButtonCutMenu,
                ButtonCopyMenu,
                ButtonPasteMenu,
                new ToolStripSeparator(),
                ButtonMoveUpMenu,
                ButtonMoveDownMenu,
                new ToolStripSeparator(),
                ButtonDeleteMenu});
        }

        private void HandleButtonClick(object sender, EventArgs e)
        {
            // The creation and move commands require exactly one selected node; with none or
            // several selected, the click is ignored.
            if (this.ButtonAddMenu == sender)
            {
                if (this.ParentTree.SelectedNodes.Count != 1)
                    return;
                
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_NewMenu" ), false);
                // If the selected node is not a MenuEntryNode, the cast yields null and null is
                // passed on to the tree.
                MenuEntryNode node = this.ParentTree.SelectedNodes[0] as MenuEntryNode;
                this.ParentTree.CreateNewMenu(node, TemplateManager.GetLocalizedString( "LABEL_NewMenu" ), ref undoMark);
                undoMark.Clear();
                
                return;
            }

            if (this.ButtonAddMenuItem == sender)
            {
                if (this.ParentTree.SelectedNodes.Count != 1)
                    return;
                
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_NewMenuItem" ), false);
                MenuEntryNode node = this.ParentTree.SelectedNodes[0] as MenuEntryNode;
                this.ParentTree.CreateNewMenuItem(node, TemplateManager.GetLocalizedString( "LABEL_NewMenuItem" ), ref undoMark, false);
                undoMark.Clear();
                
                return;
            }

            if (this.ButtonAddMenuSeparator == sender)
            {
                if (this.ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuSeparator"), false);
                MenuEntryNode node = this.ParentTree.SelectedNodes[0] as MenuEntryNode;
                // A separator is created as a menu item labelled "-" with the final flag set to
                // true, as in the context menu.
                this.ParentTree.CreateNewMenuItem(node, "-", ref undoMark, true);
                undoMark.Clear();

                return;
            }


            if( this.ButtonDeleteMenu == sender )
            {
                // Delete accepts any non-empty selection and passes null rather than a specific
                // node.
                if ( this.ParentTree.SelectedNodes.Count < 1 )
                    return;
                
                this.ParentTree.DeleteMenuTreeNodes(null);

                return;
            }

            if( this.ButtonMoveUpMenu == sender )
            {
                if ( this.ParentTree.SelectedNodes.Count != 1 )
                    return;
                
                MenuEntryNode node = this.ParentTree.SelectedNodes[0] as MenuEntryNode;
                // True moves the node up and false moves it down, the same flag the context menu
                // passes.
                this.ParentTree.MoveMenuNode( node, true );

                return;
            }

            if( this.ButtonMoveDownMenu == sender )
            {
                if ( this.ParentTree.SelectedNodes.Count != 1 )
                    return;
                
                MenuEntryNode node = this.ParentTree.SelectedNodes[0] as MenuEntryNode;
                this.ParentTree.MoveMenuNode( node, false );

                return;
            }

            if( this.ButtonCutMenu == sender )
            {
                // Cut and copy run without any check on the selection count, unlike every other
                // button.
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_CutMenu" ), false);
                this.ParentTree.LoadSelectedIntoClipboard( true, undoMark );
                undoMark.Clear();

                return;
            }

            if( this.ButtonCopyMenu == sender )
            {
                UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_CopyMenu" ), false);
                this.ParentTree.LoadSelectedIntoClipboard( false, undoMark );
                undoMark.Clear();

                return;
            }

            if( this.ButtonPasteMenu == sender )
            {
                // Paste stops if the clipboard holds no data object, then requires exactly one
                // selected node, which receives both the Link and Copy hints.
                IDataObject currentClipboardData = Clipboard.GetDataObject();
                if (currentClipboardData == null)
                    return;

                if( this.ParentTree.SelectedNodes.Count == 1 )
                {
                    UndoMark undoMark = new UndoMark( TemplateManager.GetLocalizedString( "UNDO_PasteMenu" ), false);
                    this.ParentTree.PasteFromClipboard(
                        this.ParentTree.SelectedNodes[0], undoMark, DropHints.Link | DropHints.Copy);
                    undoMark.Clear();
                }
           }
        }
        internal void EnableTools()
        {
            // Every state is read from the tree with the "MenuToolsTreeNodes" context and the
            // current selection.
            this.ButtonAddMenu.Enabled = 
                this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewGroup");
            this.ButtonAddMenuItem.Enabled =
                this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewItem");
            // The separator button copies New Menu Item's state instead of querying the tree for
            // its own.
            this.ButtonAddMenuSeparator.Enabled = ButtonAddMenuItem.Enabled;
            this.ButtonDeleteMenu.Enabled = 
                this.ParentTree.GetEnableValue( this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Delete");
            this.ButtonCutMenu.Enabled = 
                this.ParentTree.GetEnableValue( this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Cut");
            this.ButtonCopyMenu.Enabled = 
                this.ParentTree.GetEnableValue( this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Copy");
            this.ButtonPasteMenu.Enabled = 
                this.ParentTree.GetEnableValue( this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Paste");
            this.ButtonMoveUpMenu.Enabled =
                this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Move");
            // Move Down copies Move Up's state, since both rely on the single "Move" rule.
            this.ButtonMoveDownMenu.Enabled = this.ButtonMoveUpMenu.Enabled;

        }

        /// <summary>
        /// Turns off all nine buttons without consulting the tree or the selection.
        /// </summary>
        internal void DisableTools()
        {
            this.ButtonAddMenu.Enabled = false;
            this.ButtonAddMenuItem.Enabled = false;
            this.ButtonAddMenuSeparator.Enabled = false;
            this.ButtonCutMenu.Enabled = false;
            this.ButtonCopyMenu.Enabled = false;
            this.ButtonPasteMenu.Enabled = false;
            this.ButtonMoveUpMenu.Enabled = false;
            this.ButtonMoveDownMenu.Enabled = false;
            this.ButtonDeleteMenu.Enabled = false;
        }
    }
}
