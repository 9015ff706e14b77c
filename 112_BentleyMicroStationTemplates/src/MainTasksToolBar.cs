/*
 * Provides the button strip above the main tasks tree, with buttons for new task, new separator,
 * cut, copy, paste, move up, move down and delete, grouped by separators. The constructor creates
 * the buttons disabled. Initialize then attaches a single shared click handler. EnableTools sets
 * each button from the tree's GetEnableValue rules for the current selection, and DisableTools
 * turns them all off again. HandleButtonClick checks how many nodes are selected, where a command
 * needs that, before it calls the matching tree operation, wrapping the edits in undo marks.
 */
namespace Bentley.MicroStation.Templates
    {
    using System;
    using System.Windows.Forms;

    using Bentley.MicroStation;
    using Bentley.MicroStation.Templates.Support;
    using Bentley.UI.Controls.WinForms;

    public class MainTasksToolBar : ToolBoxToolStrip
        {
        /// <summary>
        /// The tree supplies the selection, the enable rules and all the operations the buttons
        /// run.
        /// </summary>
        private MainTasksTree   m_ParentTree;

        private ToolStripButton ButtonAddTask;
        private ToolStripButton ButtonAddSeparator;
        private ToolStripButton ButtonDeleteTask;

        private ToolStripButton ButtonMoveUpTask;
        private ToolStripButton ButtonMoveDownTask;

        private ToolStripButton ButtonCutTask;
        private ToolStripButton ButtonCopyTask;
        private ToolStripButton ButtonPasteTask;

        /// <summary>
        /// LoadButtons runs here, so the button fields exist before Initialize, DisableTools or
        /// EnableTools use them.
        /// </summary>
        public MainTasksToolBar (MainTasksTree parentTree)
            {
            m_ParentTree = parentTree;

            LoadButtons ();
            }

        public MainTasksTree ParentTree
            {
            get { return m_ParentTree; }
            }

        /// <summary>
        /// Must be called once after construction. Each call adds the handler again, so a second
        /// call would run every click twice.
        /// </summary>
        public void Initialize ()
            {
            ButtonAddTask.Click         += new EventHandler (HandleButtonClick);
            ButtonAddSeparator.Click    += new EventHandler (HandleButtonClick);

            ButtonCutTask.Click         += new EventHandler (HandleButtonClick);
            ButtonCopyTask.Click        += new EventHandler (HandleButtonClick);
            ButtonPasteTask.Click       += new EventHandler (HandleButtonClick);

            ButtonMoveUpTask.Click      += new EventHandler (HandleButtonClick);
            ButtonMoveDownTask.Click    += new EventHandler (HandleButtonClick);

            ButtonDeleteTask.Click      += new EventHandler (HandleButtonClick);
            }

        /// <summary>
        /// Creates each button with its name, icon and localized label, then appends the whole set
        /// to Items. It is meant to run once; calling it again appends a second set and moves the
        /// fields to the new buttons.
        /// </summary>
        public void LoadButtons ()
            {
            ButtonAddTask       = CustomizeIcons.CreateToolStripButton ("ButtonAddTask",        CustomizeIcons.NEWTASK,             TemplateManager.GetLocalizedString ("LABEL_NewTask"));
            ButtonAddSeparator  = CustomizeIcons.CreateToolStripButton ("ButtonAddSeparator",   CustomizeIcons.NEWTOOLSEPARATOR,    TemplateManager.GetLocalizedString ("LABEL_Separator"));

            ButtonCutTask       = CustomizeIcons.CreateToolStripButton ("ButtonCutTask",        CustomizeIcons.CUT,                 TemplateManager.GetLocalizedString ("LABEL_Cut"));
            ButtonCopyTask      = CustomizeIcons.CreateToolStripButton ("ButtonCopyTask",       CustomizeIcons.COPY,                TemplateManager.GetLocalizedString ("LABEL_Copy"));
            ButtonPasteTask     = CustomizeIcons.CreateToolStripButton ("ButtonPasteTask",      CustomizeIcons.PASTE,               TemplateManager.GetLocalizedString ("LABEL_Paste"));

            ButtonMoveUpTask    = CustomizeIcons.CreateToolStripButton ("ButtonMoveUpTask",     CustomizeIcons.UPITEM,              TemplateManager.GetLocalizedString ("LABEL_Up"));
            ButtonMoveDownTask  = CustomizeIcons.CreateToolStripButton ("ButtonMoveDownTask",   CustomizeIcons.DOWNITEM,            TemplateManager.GetLocalizedString ("LABEL_Down"));

            ButtonDeleteTask    = CustomizeIcons.CreateToolStripButton ("ButtonDeleteTask",     CustomizeIcons.DELETE,              TemplateManager.GetLocalizedString ("LABEL_Delete"));

            // The buttons start disabled and stay so until EnableTools is called for a selection.
            DisableTools ();

            this.Items.AddRange (
                new System.Windows.Forms.ToolStripItem[] 
                { 
                ButtonAddTask,
                ButtonAddSeparator,
                new System.Windows.Forms.ToolStripSeparator (),
                ButtonCutTask,
                ButtonCopyTask,
                ButtonPasteTask,
                new System.Windows.Forms.ToolStripSeparator (),
                ButtonMoveUpTask,
                ButtonMoveDownTask,
                new System.Windows.Forms.ToolStripSeparator (),
                ButtonDeleteTask,
                }
                );          
            }

        /// <summary>
        /// Identifies the button by reference and runs the matching tree operation.
        /// </summary>
        private void HandleButtonClick (object sender, EventArgs e)
            {
            if (ButtonAddTask == sender)
                {
                ParentTree.CreateNewTask ();
                }
            else if (ButtonAddSeparator == sender)
                {
                // A separator is placed at one position, so the command is ignored unless exactly
                // one node is selected.
                if (1 != ParentTree.SelectedNodes.Count)
                    {
                    return;
                    }

                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_NewToolSeparator"), false);

                // This logic will always add a separator at the current selected position
                ToolBoxEntryNode node = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                CustomizeDialog.CreateNewToolSeparator (node, TemplateExtensionManager.MainTaskDataTree, undomark);
                undomark.Clear ();
                }
            else if (ButtonDeleteTask == sender)
                {
                // Delete works on any non-empty selection; passing null leaves the tree to take
                // its current selection.
                if (ParentTree.SelectedNodes.Count < 1)
                    {
                    return;
                    }
                ParentTree.DeleteToolContainerTreeNodes (null);
                }
            else if (ButtonMoveUpTask == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    {
                    return;
                    }

                // Moving needs a single node; the boolean picks the direction, true for up and
                // false for down.
                ToolBoxEntryNode selNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                ParentTree.MoveToolNode (selNode, true);
                }
            else if (ButtonMoveDownTask == sender)
                {
                if (1 != ParentTree.SelectedNodes.Count)
                    {
                    return;
                    }

                ToolBoxEntryNode selNode = ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                ParentTree.MoveToolNode (selNode, false);
                }
            else if (ButtonCutTask == sender)
                {
                // Cut and copy do not check the selection here; the tree's clipboard loader
                // receives whatever is selected.
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_CutTask"), false);
                ParentTree.LoadSelectedIntoClipboard (true, undomark);
                undomark.Clear ();
                }
            else if (ButtonCopyTask == sender)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_CopyTask"), false);
                ParentTree.LoadSelectedIntoClipboard (false, undomark);
                undomark.Clear ();
                }
            else if (ButtonPasteTask == sender)
                {
                Bentley.Internal.MicroStation.UndoMark undomark = new Bentley.Internal.MicroStation.UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteTask"), false);
                // The undo mark is created and cleared even when paste is skipped because the
                // selection is not exactly one node.
                if (1 == ParentTree.SelectedNodes.Count)
                    ParentTree.PasteFromClipboard (ParentTree.SelectedNodes[0], undomark, DropHints.Auto, true);
                undomark.Clear ();
                }
            }
        /// <summary>
        /// Turns off every button, whatever the selection.
        /// </summary>
        internal void DisableTools ()
            {
            ButtonAddTask.Enabled = false;
            ButtonDeleteTask.Enabled = false;

            ButtonCutTask.Enabled = false;
            ButtonCopyTask.Enabled = false;
            ButtonPasteTask.Enabled = false;

            ButtonMoveUpTask.Enabled = false;
            ButtonMoveDownTask.Enabled = false;

            ButtonAddSeparator.Enabled = false;

            return;
            }
        /// <summary>
        /// Every button asks the tree with the "MainTaskToolsTreeNodes" category. The context menu
        /// passes an empty category for Delete, Cut, Copy and Move, so the two can disagree for the
        /// same selection.
        /// </summary>
        internal void EnableTools ()
            {
            System.Collections.IList selection = ParentTree.SelectedNodes;
            ButtonAddTask.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "NewGroup");
            ButtonAddSeparator.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "NewSeparator");
            ButtonDeleteTask.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes","Delete");
            
            ButtonCutTask.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "Cut");
            ButtonCopyTask.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "Copy");
            ButtonPasteTask.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "Paste");
            // allow move up & move down if move is enabled.
            ButtonMoveUpTask.Enabled = ParentTree.GetEnableValue (selection, "MainTaskToolsTreeNodes", "Move");
            ButtonMoveDownTask.Enabled = ButtonMoveUpTask.Enabled;

            return;
            }
        }
    }
