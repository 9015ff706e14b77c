/*
 * Provides a button strip for the same tree-editing actions as the context menu and runs them
 * against the owning ContextMenusTree. The constructor stores the tree and calls LoadButtons,
 * which creates nine buttons, disables them and lays them out in groups. Initialize must then be
 * called to attach HandleButtonClick to every button. EnableTools sets each button's state from
 * the tree's GetEnableValue for the current selection, and DisableTools turns them all off.
 * HandleButtonClick checks the selection count needed by each action, wraps creation and clipboard
 * edits in an UndoMark, and leaves the work to the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.UI;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;

using Bentley.MicroStation.Templates.Support;
using Bentley.Internal.MicroStation;
using Bentley;

namespace Bentley.MicroStation.Templates
{
    public class ContextMenusToolBar : ToolStrip
    {
        /// <summary>
        /// Supplies the selection and enable rules and performs every edit the buttons trigger.
        /// </summary>
        private ContextMenusTree m_ParentTree;
        private ToolStripButton ButtonAddContext;
        private ToolStripButton ButtonAddMenu;
        private ToolStripButton ButtonAddMenuItem;
        private ToolStripButton ButtonCutMenu;
        private ToolStripButton ButtonCopyMenu;
        private ToolStripButton ButtonPasteMenu;
        private ToolStripButton ButtonMoveUpMenu;
        private ToolStripButton ButtonMoveDownMenu;
        private ToolStripButton ButtonDeleteMenu;

        /// <summary>
        /// LoadButtons runs here, so the button fields already exist when Initialize attaches the
        /// handlers.
        /// </summary>
        public ContextMenusToolBar(ContextMenusTree parentTree)
        {
            Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;

            // The grip is hidden, so the strip cannot be dragged out of its host.
            GripStyle = ToolStripGripStyle.Hidden;
            m_ParentTree = parentTree;

            LoadButtons();
        }

        public ContextMenusTree ParentTree
        {
            get { return m_ParentTree; }
        }

        /// <summary>
        /// Every button shares one handler, which tells the buttons apart by comparing the sender's
        /// reference.
        /// </summary>
        public void Initialize()
        {
            ButtonAddContext.Click += new EventHandler(HandleButtonClick);
            ButtonAddMenu.Click += new EventHandler(HandleButtonClick);
            ButtonAddMenuItem.Click += new EventHandler(HandleButtonClick);
            ButtonCutMenu.Click += new EventHandler(HandleButtonClick);
            ButtonCopyMenu.Click += new EventHandler(HandleButtonClick);
            ButtonPasteMenu.Click += new EventHandler(HandleButtonClick);
            ButtonMoveUpMenu.Click += new EventHandler(HandleButtonClick);
            ButtonMoveDownMenu.Click += new EventHandler(HandleButtonClick);
            ButtonDeleteMenu.Click += new EventHandler(HandleButtonClick);

        }

        /// <summary>
        /// Creates each button from an icon name and a localized label. The first argument becomes
        /// the button's name, which keeps each one identifiable.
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

            // Buttons start disabled and stay that way until EnableTools is called for a
            // selection.
            DisableTools();
            // The layout groups the buttons as add, clipboard, move and delete, with separators
            // between the groups, in that order.
            Items.AddRange(new ToolStripItem[] { ButtonAddContext, ButtonAddMenu, ButtonAddMenuItem, 
                                                  new ToolStripSeparator(), ButtonCutMenu, ButtonCopyMenu, ButtonPasteMenu,
                                                  new ToolStripSeparator(), ButtonMoveUpMenu, ButtonMoveDownMenu, new ToolStripSeparator(), 
                                                  ButtonDeleteMenu});
        }

        private void HandleButtonClick(object sender, EventArgs e)
        {
            if (ButtonAddContext == sender)
            {
                // Creating a context, menu or menu item needs exactly one selected node, which
                // becomes the parent passed to the tree.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewContext"), false);
                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;
                ParentTree.CreateNewContext(parentNode,ref mark);
                mark.Clear();
            }
            else if (ButtonAddMenu == sender)
            {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenu"), false);
                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;
                ParentTree.CreateNewMenu(parentNode,ref mark);
                mark.Clear();

            }
            else if (ButtonAddMenuItem == sender)
            {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuItem"), false);
                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;
                ParentTree.CreateNewMenuItem(parentNode,ref mark);
                mark.Clear();
            }
            else if (ButtonDeleteMenu == sender)
            {
                // Delete accepts one or more selected nodes but passes null, so the tree
                // determines the targets itself.
                if (ParentTree.SelectedNodes.Count < 1)
                    return;

                ParentTree.DeleteMenuTreeNodes(null);
            }
            else if (ButtonMoveUpMenu == sender)
            {
                // Moving needs exactly one selected node; true moves it up and false moves it
                // down.
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;
                ParentTree.MoveMenuNode(parentNode, true);
            }
            else if (ButtonMoveDownMenu == sender)
            {
                if (ParentTree.SelectedNodes.Count != 1)
                    return;

                MenuEntryNode parentNode = ParentTree.SelectedNodes[0] as MenuEntryNode;
                ParentTree.MoveMenuNode(parentNode, false);
            }
            else if (ButtonCutMenu == sender)
            {
                // Cut and Copy here skip the selection count check that the context menu applies,
                // and leave the selection to LoadSelectedIntoClipboard; true means cut.
                UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);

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
                // Paste stops when the clipboard holds no data object, before the selection is
                // checked.
                IDataObject dObj = Clipboard.GetDataObject();

                if (null == dObj)
                    return;

                // Pasting needs exactly one selected node. The content goes beneath it as
                // children, and true requests a normal rather than a reference paste.
                if (ParentTree.SelectedNodes.Count == 1)
                {
                    UndoMark mark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);

                    ParentTree.PasteFromClipboard(ParentTree.SelectedNodes[0], mark, DropHints.Children, true);

                    mark.Clear();
                }
            }
        }

        internal void EnableTools()
        {
            // Every query here uses the "MenuToolsTreeNodes" context, whereas the context menu
            // passes an empty context or "ContextMenuToolsTreeNodes".
            ButtonAddMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewGroup");
            ButtonAddMenuItem.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewItem");
            ButtonDeleteMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Delete");
            ButtonCutMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Cut");
            ButtonCopyMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Copy");
            ButtonPasteMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Paste");
            ButtonMoveUpMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Move");
            // Down copies Up's state and Add Context copies Add Menu's, so each pair turns on and
            // off together without a separate query.
            ButtonMoveDownMenu.Enabled = ButtonMoveUpMenu.Enabled;
            ButtonAddContext.Enabled = ButtonAddMenu.Enabled;
        }

        /// <summary>
        /// Turns off all nine buttons, the state LoadButtons starts them in.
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
