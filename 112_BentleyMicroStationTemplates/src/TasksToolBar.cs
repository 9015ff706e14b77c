using System;
using System.Windows.Forms;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.Templates.Support;
using Bentley.MicroStation.WinForms;
using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;

namespace Bentley.MicroStation.Templates
    {
    /// <summary>
    /// Represents the tool bar for the user interface elements used to edit Task containers and their tasks.
    /// </summary>
    public class TasksToolBar : ToolBoxToolStrip
        {
        TasksTree               m_parentTree; // The tree that this tool bar should interact with.

        #region Designer Elements

        private ToolStripButton ButtonAddTask;
        private ToolStripButton ButtonAddSeparator;
        private ToolStripButton ButtonDeleteTask;
        private ToolStripButton ButtonMoveUpTask;
        private ToolStripButton ButtonMoveDownTask;
        private ToolStripButton ButtonCutTask;
        private ToolStripButton ButtonCopyTask;
        private ToolStripButton ButtonPasteTask;
        #endregion Designer Elements

        #region Constructor, Initialization, and Disposal/Release Methods
        /// <summary>
        /// Construct a new TasksToolBar object.
        /// </summary>
        /// <param name="parentTree">The tree this bar is interacting with.</param>
        public TasksToolBar(TasksTree parentTree)
            {
            m_parentTree = parentTree;

            LoadButtons();
            }

        /// <summary>
        /// Gets the tree that the toolbar operations are associated with.
        /// </summary>
        public TasksTree ParentTree
            {
            get { return m_parentTree; }
            }

        /// <summary>
        /// Initializes this tool bar.
        /// </summary>
        ///-----------------------------------------------------------------------------------------
        public void Initialize()
            {
            ButtonAddTask.Click += new EventHandler(HandleButtonClick);
            ButtonAddSeparator.Click += new EventHandler(HandleButtonClick);
            ButtonCutTask.Click += new EventHandler(HandleButtonClick);
            ButtonCopyTask.Click += new EventHandler(HandleButtonClick);
            ButtonPasteTask.Click += new EventHandler(HandleButtonClick);
            ButtonMoveUpTask.Click += new EventHandler(HandleButtonClick);
            ButtonMoveDownTask.Click += new EventHandler(HandleButtonClick);
            ButtonDeleteTask.Click += new EventHandler(HandleButtonClick);
            }

        /// <summary>
        /// Add the tool bottons to this ToolStrip.
        /// </summary>
        ///-----------------------------------------------------------------------------------------
        public void LoadButtons()
            {
            // Create the buttons
            this.ButtonAddTask = CustomizeIcons.CreateToolStripButton("ButtonAddTask", CustomizeIcons.NEWTASK, TemplateManager.GetLocalizedString("LABEL_NewTask"));
            this.ButtonAddSeparator = CustomizeIcons.CreateToolStripButton("ButtonAddSeparator", CustomizeIcons.NEWTOOLSEPARATOR, TemplateManager.GetLocalizedString("LABEL_Separator"));
            this.ButtonCutTask = CustomizeIcons.CreateToolStripButton("ButtonCutTask", CustomizeIcons.CUT, TemplateManager.GetLocalizedString("LABEL_Cut"));
            this.ButtonCopyTask = CustomizeIcons.CreateToolStripButton("ButtonCopyTask", CustomizeIcons.COPY, TemplateManager.GetLocalizedString("LABEL_Copy"));
            this.ButtonPasteTask = CustomizeIcons.CreateToolStripButton("ButtonPasteTask", CustomizeIcons.PASTE, TemplateManager.GetLocalizedString("LABEL_Paste"));
            this.ButtonMoveUpTask = CustomizeIcons.CreateToolStripButton("ButtonMoveUpTask", CustomizeIcons.UPITEM, TemplateManager.GetLocalizedString("LABEL_Up"));
            this.ButtonMoveDownTask = CustomizeIcons.CreateToolStripButton("ButtonMoveDownTask", CustomizeIcons.DOWNITEM, TemplateManager.GetLocalizedString("LABEL_Down"));
            this.ButtonDeleteTask = CustomizeIcons.CreateToolStripButton("ButtonDeleteTask", CustomizeIcons.DELETE, TemplateManager.GetLocalizedString("LABEL_Delete"));

            // Start with all buttons disabled.
            DisableTools();

            // Add the buttons to the tool bar in the correct order.
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.ButtonAddTask,
                    this.ButtonAddSeparator,
                    new System.Windows.Forms.ToolStripSeparator(),
                    this.ButtonCutTask,
                    this.ButtonCopyTask,
                    this.ButtonPasteTask,
                    new System.Windows.Forms.ToolStripSeparator(),
                    this.ButtonMoveUpTask,
                    this.ButtonMoveDownTask,
                    new System.Windows.Forms.ToolStripSeparator(),
                    this.ButtonDeleteTask});
            }
        #endregion Constructor, Initialization, and Disposal/Release Methods
        #region Event Handlers
        /// <summary>
        /// Handle a click event on the tool buttons.
        /// </summary>
        /// <param name="sender">The button that was clicked.</param>
        /// <param name="e">Event data.</param>
        ///--------------------------------------------------------------------------------------------
        private void HandleButtonClick(System.Object sender, System.EventArgs e)
            {
            if (ButtonAddTask == sender) // New Task
                {
                this.ParentTree.CreateNewTask();
                return;
                }
            else if (ButtonAddSeparator == sender) // New Separator
                {
                if (this.ParentTree.SelectedNodes.Count != 1)
                    return;
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewToolSeparator"), false);
                CustomizeDialog.CreateNewToolSeparator(this.ParentTree.SelectedNodes[0] as ToolBoxEntryNode, TemplateExtensionManager.TaskDataTree, undoMark);
                undoMark.Clear();
                return;
                }
            else if (ButtonDeleteTask == sender) // Delete Task
                {
                if (this.ParentTree.SelectedNodes.Count < 1)
                    return;
                this.ParentTree.DeleteToolContainerTreeNodes(null);
                return;
                }
            else if (ButtonMoveUpTask == sender) // Move tool up.
                {
                if (this.ParentTree.SelectedNodes.Count != 1)
                    return;
                ToolBoxEntryNode selectedNode = this.ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                this.ParentTree.MoveToolNode(selectedNode, true);
                }
            else if (ButtonMoveDownTask == sender) // Move tool down.
                {
                if (this.ParentTree.SelectedNodes.Count != 1)
                    return;
                ToolBoxEntryNode selectedNode = this.ParentTree.SelectedNodes[0] as ToolBoxEntryNode;
                this.ParentTree.MoveToolNode(selectedNode, false);
                }
            else if (ButtonCutTask == sender) // Cut Task
                {
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutTask"), false);
                this.ParentTree.LoadSelectedIntoClipboard(true, undoMark);
                undoMark.Clear();
                }
            else if (ButtonCopyTask == sender) // Copy Task
                {
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyTask"), false);
                this.ParentTree.LoadSelectedIntoClipboard(false, undoMark);
                undoMark.Clear();
                }
            else if (ButtonPasteTask == sender) // Paste Task
                {
                UndoMark undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTask"), false);
                // Automatically rename the entry that we paste into.
                if (this.ParentTree.SelectedNodes.Count == 1)
                    this.ParentTree.PasteFromClipboard(this.ParentTree.SelectedNodes[0], undoMark, DropHints.LinkTo, true);
                undoMark.Clear();
                }
            }
        #endregion Event Handlers

        #region Private Methods
        /// <summary>
        /// Disables the edit buttons.
        /// </summary>
        ///------------------------------------------------------------------------------------------
        internal void DisableTools()
            {
            ButtonAddTask.Enabled = false;
            ButtonDeleteTask.Enabled = false;
            ButtonCutTask.Enabled = false;
            ButtonCopyTask.Enabled = false;
            ButtonPasteTask.Enabled = false;
            ButtonMoveUpTask.Enabled = false;
            ButtonMoveDownTask.Enabled = false;
            ButtonAddSeparator.Enabled = false;
            }

        /// <summary>
        /// Adjusts the tool buttons according to the current tree node selection.
        /// </summary>
        ///------------------------------------------------------------------------------------------
        internal void EnableTools()
            {
            // Change new button enabled based on current selection and type
            ButtonAddTask.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "NewGroup");
            // Change new separator button enabled based on current selection and type
            ButtonAddSeparator.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "NewSeparator");
            // Change delete button enabled based on current selection and type
            ButtonDeleteTask.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "Delete");
            // Change cut button enabled based on current selection and type
            ButtonCutTask.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "Cut");
            // Change copy button enabled based on current selection and type
            ButtonCopyTask.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "Copy");
            // Change paste button enabled based on current selection and type
            ButtonPasteTask.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "Paste");
            // Change up button enabled based on current selection and type
            ButtonMoveUpTask.Enabled = this.ParentTree.GetEnableValue(this.ParentTree.SelectedNodes, "TaskToolsTreeNodes", "Move");
            // Change down button enabled based on current selection and type
            ButtonMoveDownTask.Enabled = ButtonMoveUpTask.Enabled;
            }
        #endregion Private Methods
        }
    }
