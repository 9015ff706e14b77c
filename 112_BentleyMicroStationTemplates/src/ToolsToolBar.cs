/*
 * Provides the toolbar above a ToolsTree that creates tool boxes, tools and separators, and cuts,
 * copies, pastes, moves or deletes tree nodes. The constructor builds every button in a disabled
 * state. Initialize must be called separately to hook the clicks, and all of them route to one
 * handler that tells the buttons apart by sender reference. EnableTools asks the parent tree, per
 * action, whether the current selection allows it, and DisableTools switches everything off. The
 * create and paste actions each wrap their edit in an UndoMark labelled with a localized string
 * and call Clear once the edit returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.Internal.MicroStation;
using Bentley.UI.Controls.WinForms;

using Bentley.MicroStation.Templates.Support;

namespace Bentley.MicroStation.Templates
    {
    public class ToolsToolBar : ToolBoxToolStrip
        {
        #region Fields

        /// <summary>
        /// The tree this toolbar edits, fixed in the constructor and exposed read-only through
        /// ParentTree.
        /// </summary>
        ToolsTree m_parentTree;

        ToolStripButton NewToolboxButton;
        ToolStripButton NewToolButton;
        ToolStripButton NewToolSeparatorButton;
        ToolStripButton CutButton;
        ToolStripButton CopyButton;
        ToolStripButton PasteButton;
        ToolStripButton MoveUpButton;
        ToolStripButton MoveDownButton;
        ToolStripButton DeleteButton;
        #endregion

        #region Properties

        public ToolsTree ParentTree
            {
            get { return m_parentTree; }
            }
        #endregion

        #region Constructors
        /// <summary>
        /// The buttons exist and are disabled after construction, but they do nothing until
        /// Initialize wires their Click events.
        /// </summary>
        public ToolsToolBar (ToolsTree parentTree)
            {
            m_parentTree = parentTree;
            LoadButtons();
            }
        #endregion

        #region Methods
        /// <summary>
        /// All nine buttons share HandleButtonClick, which branches on which field the sender is.
        /// Each call here adds one more subscription per button.
        /// </summary>
        public void Initialize()
            {
            // wire up the click handlers
            NewToolboxButton.Click += new System.EventHandler (HandleButtonClick);
            NewToolButton.Click += new System.EventHandler (HandleButtonClick);
            NewToolSeparatorButton.Click += new System.EventHandler (HandleButtonClick);

            CutButton.Click += new System.EventHandler (HandleButtonClick);
            CopyButton.Click += new System.EventHandler (HandleButtonClick);
            PasteButton.Click += new System.EventHandler (HandleButtonClick);

            MoveUpButton.Click += new System.EventHandler (HandleButtonClick);
            MoveDownButton.Click += new System.EventHandler (HandleButtonClick);

            DeleteButton.Click += new System.EventHandler (HandleButtonClick);
            }

        /// <summary>
        /// DisableTools runs before the buttons are shown, so the toolbar never appears with
        /// actions enabled for a selection it has not yet checked. The separators split the buttons
        /// into create, clipboard, move and delete groups.
        /// </summary>
        public void LoadButtons()
            {
            NewToolboxButton = CustomizeIcons.CreateToolStripButton ("NewToolboxButton", CustomizeIcons.NEWTOOLBOX, TemplateManager.GetLocalizedString ("LABEL_NewToolBox"));
            NewToolButton = CustomizeIcons.CreateToolStripButton ("NewToolButton", CustomizeIcons.NEWTOOL, TemplateManager.GetLocalizedString ("LABEL_NewTool"));
            NewToolSeparatorButton = CustomizeIcons.CreateToolStripButton ("NewToolSeparatorButton", CustomizeIcons.NEWTOOLSEPARATOR, TemplateManager.GetLocalizedString ("LABEL_Separator"));

            CutButton = CustomizeIcons.CreateToolStripButton ("CutButton", CustomizeIcons.CUT, TemplateManager.GetLocalizedString ("LABEL_Cut"));
            CopyButton = CustomizeIcons.CreateToolStripButton ("CopyButton", CustomizeIcons.COPY, TemplateManager.GetLocalizedString ("LABEL_Copy"));
            PasteButton = CustomizeIcons.CreateToolStripButton ("PasteButton", CustomizeIcons.PASTE, TemplateManager.GetLocalizedString ("LABEL_Paste"));

            MoveUpButton = CustomizeIcons.CreateToolStripButton ("MoveUpButton", CustomizeIcons.UPITEM, TemplateManager.GetLocalizedString ("LABEL_Up"));
            MoveDownButton = CustomizeIcons.CreateToolStripButton ("MoveDownButton", CustomizeIcons.DOWNITEM, TemplateManager.GetLocalizedString ("LABEL_Down"));

            DeleteButton = CustomizeIcons.CreateToolStripButton ("DeleteButton", CustomizeIcons.DELETE, TemplateManager.GetLocalizedString ("LABEL_Delete"));

            DisableTools();

            Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
                NewToolboxButton,
                NewToolButton,
                NewToolSeparatorButton,
                new System.Windows.Forms.ToolStripSeparator(),
                CutButton,
                CopyButton,
                PasteButton,
                new System.Windows.Forms.ToolStripSeparator(),
                MoveUpButton,
                MoveDownButton,
                new System.Windows.Forms.ToolStripSeparator(),
                DeleteButton});
            }

        /// <summary>
        /// Most branches act only when exactly one node is selected and return silently otherwise.
        /// Delete and cut/copy hand the whole selection to the tree, and paste creates its undo
        /// mark before checking the count.
        /// </summary>
        void HandleButtonClick (object sender, System.EventArgs e)
            {
            if (NewToolboxButton == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    return;

                // GetType is compared for exact equality, so a new tool box goes only under a node
                // whose runtime type is ToolBoxEntryNode itself, not a subclass of it.
                if (ParentTree.SelectedNodes[0].GetType() != typeof (ToolBoxEntryNode))
                    return;

                // The creation call receives this mark with its localized label, and Clear runs
                // after the call returns.
                UndoMark UndoAction = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_AddToolBox"), false);

                ToolBoxEntryNode parentNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                CustomizeDialog.CreateNewToolContainer (parentNode, true, CustomizeIcons.TOOLBOX, TemplateManager.GetLocalizedString ("LABEL_NewToolBox"), TemplateExtensionManager.ToolBoxDataTree, UndoAction);

                UndoAction.Clear();
                }
            else if (NewToolButton == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    return;

                UndoMark UndoAction = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_AddTool"), false);

                ToolBoxEntryNode parentNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                ParentTree.CreateNewTool (parentNode, TemplateManager.GetLocalizedString ("LABEL_NewToolBox"), TemplateExtensionManager.ToolBoxDataTree, UndoAction);

                UndoAction.Clear();
                }
            else if (NewToolSeparatorButton == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    return;

                UndoMark UndoAction = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_AddTool"), false);

                ToolBoxEntryNode parentNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                // The separator is created under the selected node through the same data tree and
                // undo pattern as the tool box branch.
                CustomizeDialog.CreateNewToolSeparator (parentNode, TemplateExtensionManager.ToolBoxDataTree, UndoAction);

                UndoAction.Clear();
                }
            else if (DeleteButton == sender)
                {
                // Deletion needs no count check because the tree works on the whole selection and
                // takes its own undo label.
                ParentTree.DeleteSelectedTreeNodes (true, false, TemplateManager.GetLocalizedString ("UNDO_DeleteToolNodes"));
                }
            else if (MoveUpButton == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    return;

                ToolBoxEntryNode parentNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                // The boolean picks the direction, true here for up and false in the Move Down
                // branch; the tree is also passed as the last argument.
                ParentTree.MoveToolNode (parentNode, true, ParentTree);
                }
            else if (MoveDownButton == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    return;

                ToolBoxEntryNode parentNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                ParentTree.MoveToolNode (parentNode, false, ParentTree);
                }
            else if (CutButton == sender)
                ParentTree.LoadSelectedIntoClipboard (true);
            else if (CopyButton == sender)
                ParentTree.LoadSelectedIntoClipboard (false);
            else if (PasteButton == sender)
                {
                // The mark is created and cleared even when the selection is not exactly one node,
                // in which case nothing is pasted. The pasted content is inserted as a sibling of
                // the selected node.
                UndoMark UndoAction = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteTool"), false);

                // dont worry about 0 or > 1
                if (1 == ParentTree.SelectedNodes.Count)
                    ParentTree.PasteFromClipboard (ParentTree.SelectedNodes[0], UndoAction, DropHints.InsertAsSibling, true);

                UndoAction.Clear();
                }
            }

        /// <summary>
        /// Each button's state comes from the tree's GetEnableValue for the current selection and
        /// an action key. Move Down has no key of its own and copies Move Up, so both are enabled
        /// or disabled together.
        /// </summary>
        internal void EnableTools()
            {
            NewToolboxButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "NewGroup");
            NewToolButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "NewItem");

            DeleteButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "Delete");
            CutButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "Cut");
            CopyButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "Copy");
            PasteButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "Paste");

            MoveUpButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "Move");
            NewToolSeparatorButton.Enabled = ParentTree.GetEnableValue (ParentTree.SelectedNodes, "ParentTreeNodes", "NewSeparator");
            MoveDownButton.Enabled = MoveUpButton.Enabled;
            }

        /// <summary>
        /// Turns off all nine buttons. LoadButtons calls it before the buttons are added to the
        /// toolbar.
        /// </summary>
        internal void DisableTools()
            {
            NewToolboxButton.Enabled = false;
            NewToolButton.Enabled = false;
            NewToolSeparatorButton.Enabled = false;
            CutButton.Enabled = false;
            CopyButton.Enabled = false;
            PasteButton.Enabled = false;
            MoveUpButton.Enabled = false;
            MoveDownButton.Enabled = false;
            DeleteButton.Enabled = false;
            }
        #endregion
        }
    }
