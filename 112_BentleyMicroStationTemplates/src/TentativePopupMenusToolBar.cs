/*
 * Builds a nine-button toolbar for editing a popup menu tree and routes each button to an
 * operation on that tree. The constructor creates the buttons through LoadButtons, which gives
 * each one an icon and a localized label and leaves them all disabled. Initialize must be called
 * afterwards to attach the shared click handler; until then clicking does nothing.
 * HandleButtonClick works out which button was pressed and calls the matching method on
 * ParentTree, mostly inside an UndoMark that is cleared once the call returns. EnableTools and
 * DisableTools set which buttons can be used, based on the tree's current selection.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Bentley.MicroStation.Templates.Support;

using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation.WinForms;

using Bentley.Internal.MicroStation;
using Bentley.UI.Drawing;

namespace Bentley.MicroStation.Templates
    {
    public class TentativePopupMenusToolBar : ToolStrip
        {
        /// <summary>
        /// The tree this toolbar acts on; every command and every enable check reads its
        /// SelectedNodes.
        /// </summary>
        TentativePopupMenusTree m_ParentTree = null;

        public TentativePopupMenusToolBar(TentativePopupMenusTree parentTree)
            {
            // Uses the shared renderer instance, so every toolbar of this kind draws with the same
            // renderer object.
            Renderer = Bentley.UI.Drawing.BentleyToolStripProfessionalRenderer.SharedInstance;
            GripStyle = ToolStripGripStyle.Hidden;
            m_ParentTree = parentTree;

            // Runs in the constructor so that all button fields exist before Initialize,
            // EnableTools or DisableTools touch them.
            LoadButtons();
            }

        ToolStripButton ButtonAddContext;
        ToolStripButton ButtonAddMenu;
        ToolStripButton ButtonAddMenuItem;
        ToolStripButton ButtonCutMenu;
        ToolStripButton ButtonCopyMenu;
        ToolStripButton ButtonPasteMenu;
        ToolStripButton ButtonMoveUpMenu;
        ToolStripButton ButtonMoveDownMenu;
        ToolStripButton ButtonDeleteMenu;

        public TentativePopupMenusTree ParentTree
            {
            get
                {
                return m_ParentTree;
                }
            }

        /// <summary>
        /// Attaches the same handler to all nine buttons, which then has to tell them apart by
        /// sender. Each call adds one more subscription.
        /// </summary>
        public void Initialize()
            {
            ButtonAddContext.Click += new System.EventHandler(this.HandleButtonClick);
            ButtonAddMenu.Click    += new System.EventHandler(this.HandleButtonClick);
            ButtonAddMenuItem.Click += new System.EventHandler(this.HandleButtonClick);
            ButtonCutMenu.Click    += new System.EventHandler(this.HandleButtonClick);
            ButtonCopyMenu.Click   += new System.EventHandler(this.HandleButtonClick);
            ButtonPasteMenu.Click  += new System.EventHandler(this.HandleButtonClick);
            ButtonMoveUpMenu.Click += new System.EventHandler(this.HandleButtonClick);
            ButtonMoveDownMenu.Click += new System.EventHandler(this.HandleButtonClick);
            ButtonDeleteMenu.Click += new System.EventHandler(this.HandleButtonClick);
            }
        

        /// <summary>
        /// Creates the buttons and adds them in the order create, clipboard, move and delete, with
        /// a separator between groups.
        /// </summary>
        public void LoadButtons()
            {
            ButtonAddContext = CustomizeIcons.CreateToolStripButton("ButtonAddContext", CustomizeIcons.NEWCONTEXT, TemplateManager.GetLocalizedString("LABEL_NewContext"));
            ButtonAddMenu = CustomizeIcons.CreateToolStripButton("ButtonAddMenu", CustomizeIcons.NEWMENU, TemplateManager.GetLocalizedString("LABEL_NewMenu"));
            ButtonAddMenuItem = CustomizeIcons.CreateToolStripButton("ButtonAddMenuItem", CustomizeIcons.NEWMENUITEM, TemplateManager.GetLocalizedString("LABEL_NewMenuItem"));
            ButtonCutMenu = CustomizeIcons.CreateToolStripButton("ButtonCutMenu", CustomizeIcons.CUT, TemplateManager.GetLocalizedString("LABEL_Cut"));
            ButtonCopyMenu = CustomizeIcons.CreateToolStripButton("ButtonCopyMenu", CustomizeIcons.COPY, TemplateManager.GetLocalizedString("LABEL_Copy"));
            ButtonPasteMenu = CustomizeIcons.CreateToolStripButton("ButtonPasteMenu", CustomizeIcons.PASTE, TemplateManager.GetLocalizedString("LABEL_Paste"));
            ButtonMoveUpMenu = CustomizeIcons.CreateToolStripButton("ButtonMoveUpMenu", CustomizeIcons.UPITEM, TemplateManager.GetLocalizedString("LABEL_Up"));
            ButtonMoveDownMenu = CustomizeIcons.CreateToolStripButton("ButtonMoveDownMenu", CustomizeIcons.DOWNITEM, TemplateManager.GetLocalizedString("LABEL_Down"));
            ButtonDeleteMenu = CustomizeIcons.CreateToolStripButton("ButtonDeleteMenu", CustomizeIcons.DELETE, TemplateManager.GetLocalizedString("LABEL_Delete"));

            // Disables the buttons before they are shown, so none can be used until EnableTools
            // runs for a selection.
            DisableTools();

            Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                              this.ButtonAddContext,
                                              this.ButtonAddMenu,
                                              this.ButtonAddMenuItem,
                                              new System.Windows.Forms.ToolStripSeparator(),
                                              this.ButtonCutMenu,
                                              this.ButtonCopyMenu,
                                              this.ButtonPasteMenu,
                                              new System.Windows.Forms.ToolStripSeparator(),
                                              this.ButtonMoveUpMenu,
                                              this.ButtonMoveDownMenu,
                                              new System.Windows.Forms.ToolStripSeparator(),
                                              this.ButtonDeleteMenu});
            }

        /// <summary>
        /// Picks the command by comparing sender by reference with each button field. A sender that
        /// matches no field falls through every branch and does nothing.
        /// </summary>
        private void HandleButtonClick(object sender, System.EventArgs e)
            {
              if( ButtonAddContext == sender )
            {
                // Adding a context needs exactly one selected node to act as the parent; with none
                // or several selected, the click is ignored.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                // The mark is passed by ref, so CreateNewContext may replace it. Clear is then
                // called on whichever mark the variable holds afterwards.
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewContext"), false);

                // If the selected node is not a MenuEntryNode, the as cast yields null and that
                // null is passed on to the tree unchecked.
                MenuEntryNode tparentnode = ParentTree.SelectedNodes[0] as MenuEntryNode;

                ParentTree.CreateNewContext(tparentnode, ref mark);
                mark.Clear();
            }
             else if( ButtonAddMenu == sender )
            {
                // New menus follow the same single-selection rule as new contexts.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenu"), false);

                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;

                ParentTree.CreateNewMenu(parentNode, ref mark);
                mark.Clear();
            }
             else if( ButtonAddMenuItem == sender )
            {
                // New menu items also need exactly one selected node.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuItem"), false);

                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;

                ParentTree.CreateNewMenuItem(parentNode, ref mark);
                mark.Clear();
             }
              else if( ButtonDeleteMenu == sender )
            {

                // Delete accepts one or more selected nodes. Unlike the add, clipboard and paste
                // branches, it creates no UndoMark here.
                if (ParentTree.SelectedNodes.Count < 1)
                    return;

                ParentTree.DeleteMenuTreeNodes(null);
             }
              else if( ButtonMoveUpMenu == sender )
            {

                // Moving needs exactly one selected node.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;

                // true moves the node up; the Move Down branch below passes false.
                ParentTree.MoveMenuNode(node, true);
             }
            else if( ButtonMoveDownMenu == sender )
                {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;
                ParentTree.MoveMenuNode(node, false);
                }
            else if ( ButtonCutMenu == sender)
                {
                // Cut and copy do not check the selection count here; the tree's
                // LoadSelectedIntoClipboard decides what to copy. The mark is passed by value, not
                // by ref.
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);

                // true marks a cut; the copy branch passes false with otherwise the same call.
                ParentTree.LoadSelectedIntoClipboard(true, mark);
                mark.Clear();
                }
            else if (ButtonCopyMenu == sender)
                {
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyMenu"), false);

                ParentTree.LoadSelectedIntoClipboard(false, mark);
                mark.Clear();
                }
            else if (ButtonPasteMenu == sender)
                {
                // Checks the clipboard first, so an empty clipboard ends the paste before the
                // selection is looked at.
                System.Windows.Forms.IDataObject iData = System.Windows.Forms.Clipboard.GetDataObject();
                if (iData == null)
                    return;

                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);

                // Pastes relative to the single selected node using DropHints.AfterTarget, passing
                // true as the last argument.
                ParentTree.PasteFromClipboard(ParentTree.SelectedNodes[0], mark, DropHints.AfterTarget, true);
                mark.Clear();
                }
            }

        /// <summary>
        /// Asks the tree about each command under the MenuToolsTreeNodes group. Three buttons share
        /// an answer: Move Down copies Move Up's "Move" result, and New Context copies New Menu's
        /// "NewGroup" result. For example, if "NewGroup" is false for the selection, both New Menu
        /// and New Context end up disabled.
        /// </summary>
        internal void EnableTools()
            {
            ButtonAddMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewGroup");
            ButtonAddMenuItem.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewItem");

            ButtonDeleteMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Delete");
            ButtonCutMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Cut");
            ButtonCopyMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Copy");
            ButtonPasteMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Paste");
            ButtonMoveUpMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Move");
            ButtonMoveDownMenu.Enabled = ButtonMoveUpMenu.Enabled;
            ButtonAddContext.Enabled = ButtonAddMenu.Enabled;
            }

        /// <summary>
        /// Turns off all nine buttons no matter what is selected. LoadButtons calls it so the
        /// toolbar starts with no button usable.
        /// </summary>
        internal void DisableTools()
            {
            ButtonAddContext.Enabled = false;
            ButtonAddMenu.Enabled = false;
            ButtonAddMenuItem.Enabled = false;
            ButtonCutMenu.Enabled = false;
            ButtonCopyMenu.Enabled = false;
            ButtonPasteMenu.Enabled = false;
            ButtonMoveUpMenu.Enabled = false;
            ButtonMoveDownMenu.Enabled = false;
            ButtonDeleteMenu.Enabled = false;
            }
        }
    }
