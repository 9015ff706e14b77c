/*
 * Builds the clash detection toolbar, the Job and Group menus and the clash tree's right-click
 * menus, and sends their clicks to the ClashTree. Most job and group commands get up to three
 * separate items (toolbar button, main-menu item, context item) that share one handler. That
 * handler calls the matching ClashTree method and then journals a key-in. The constructor creates
 * every item before placing any, and SetupTreeTools must run before any click or enable update,
 * because the handlers read m_clashTree. After that, tree events refill context menus, retitle the
 * delete button and recompute which items are enabled.
 */
using System;
using System.Windows.Forms;

namespace Bentley.ClashDetection
{
    public class ClashTools
    {
        private InterferenceManagerDialog m_parentDialog;
        /// <summary>
        /// Null until SetupTreeTools runs, yet every handler and enable check dereferences it, so
        /// any call made before then throws a NullReferenceException.
        /// </summary>
        private ClashTree m_clashTree;

        /// <summary>
        /// Toolbar buttons; the Enabling region copies each button's Enabled value to its menu and
        /// context twins, so the three stay in step.
        /// </summary>
        private System.Windows.Forms.ToolStripButton m_newJobButton;
        private System.Windows.Forms.ToolStripButton m_saveJobButton;
        private System.Windows.Forms.ToolStripButton m_duplicateJobButton;
        private System.Windows.Forms.ToolStripButton m_updateJobButton;
        private System.Windows.Forms.ToolStripButton m_newGroupButton;
        private System.Windows.Forms.ToolStripButton m_deleteSelectedButton;

        /// <summary>
        /// Main-menu items are separate objects from the context items below because a
        /// ToolStripItem can belong to only one owning strip at a time.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_newJobMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveJobMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_duplicateJobMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_updateJobMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_deleteJobMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_renameJobMenuItem;

        private System.Windows.Forms.ToolStripMenuItem m_newGroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_deleteGroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_renameGroupMenuItem;

        /// <summary>
        /// Context items are not fixed to one menu; each context-menu request moves them into the
        /// ContextMenuStrip the tree supplies.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_newJobContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_duplicateJobContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_renameJobContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveJobContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_deleteJobContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_updateJobContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_deleteReportContextMenuItem;

        private System.Windows.Forms.ToolStripMenuItem m_newGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_renameGroupContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_deleteGroupContextMenuItem;
        /// <summary>
        /// A second new-group item for the report menu, so the group and report menus each have an
        /// item of their own.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_newGroupReportContextMenuItem;

        /// <summary>
        /// Built once in the constructor and handed out by the read-only properties below; nothing
        /// here attaches them to a form.
        /// </summary>
        private Bentley.UI.Controls.WinForms.ToolBoxToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripMenuItem m_jobMenu;
        private System.Windows.Forms.ToolStripMenuItem m_groupMenu;

        /// <summary>
        /// The order matters: CreateToolBars and CreateMenus only add items that CreateItems
        /// assigns, so running them first would add null fields.
        /// </summary>
        internal ClashTools(InterferenceManagerDialog parentDialog)
        {
            m_parentDialog = parentDialog;
            CreateItems();
            CreateToolBars();
            CreateMenus();
        }

        /// <summary>
        /// Subscribes to five tree events; a second call would subscribe each handler again, so
        /// every event would then run its handler twice.
        /// </summary>
        internal void SetupTreeTools (ClashTree clashTree)
        {
            m_clashTree = clashTree;
            m_clashTree.JobContextMenuRequested += JobContextMenuRequested;
            m_clashTree.ReportContextMenuRequested += ReportContextMenuRequested;
            m_clashTree.GroupContextMenuRequested += GroupContextMenuRequested;
            m_clashTree.ClashTreeSelectionChanged += ClashTreeSelectionChanged;
            m_clashTree.ActiveJobStatusChanged += ActiveJobStatusChanged;
        }

        internal Bentley.UI.Controls.WinForms.ToolBoxToolStrip ToolStrip { get { return m_toolStrip; } }

        internal System.Windows.Forms.ToolStripMenuItem JobMenu { get { return m_jobMenu; } }

        internal System.Windows.Forms.ToolStripMenuItem GroupMenu { get { return m_groupMenu; } }

        /// <summary>
        /// The two methods set disjoint sets of items and neither reads the other's output, so
        /// their order has no effect on the result.
        /// </summary>
        internal void UpdateEnabledState()
        {
            EnableGroupItems();
            EnableJobItems();
        }

        /// <summary>
        /// Routes the toolbar delete button to the delete for the selected node's type, passing a
        /// null sender; with no selection, or any other node type, nothing happens.
        /// </summary>
        internal void DeleteSelected(object e, System.EventArgs s)
        {
            ClashTreeNode selectedNode = m_clashTree.SelectedClashNode;
            if (null != selectedNode)
            {
                switch (selectedNode.NodeType)
                {
                    case ClashTreeNodeType.Job:
                        DeleteActiveJob(null, System.EventArgs.Empty);
                        break;

                    case ClashTreeNodeType.Report:
                        DeleteActiveReport(null, System.EventArgs.Empty);
                        break;

                    case ClashTreeNodeType.Group:
                        DeleteActiveGroup(null, System.EventArgs.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Static gate used by EnableJobItems: returns false when BaseCriteriaCache.ExcludeModel is
        /// true for Module1.fw(), or when the job manager reports Incompatible; any other
        /// compatibility value enables the job tools.
        /// </summary>
        internal static bool ShouldEnable()
        {
            if (BaseCriteriaCache.ExcludeModel(global::Module1.fw()))
                return false;

            return VersionCompatibility.Incompatible != InterferenceJobManager.GetCompatibility();
        }

        #region Creation

        /// <summary>
        /// Each command's items share one localized text key and one icon name, and all are wired
        /// to the same handler, so the button and the menu paths behave the same. The
        /// delete-selected button is the only item without menu twins.
        /// </summary>
        private void CreateItems()
        {
            //New Job
            m_newJobButton = Utility.CreateToolStripButton("ToolStrip_NewJob", "New", NewJob);
            m_newJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_New", "New", NewJob);
            m_newJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_New", "New", NewJob);

            //Save
            m_saveJobButton = Utility.CreateToolStripButton("ToolStrip_SaveJob", "Save", SaveActiveJob);
            m_saveJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Save", "Save", SaveActiveJob);
            m_saveJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Save", "Save", SaveActiveJob);

            //Duplicate Job
            m_duplicateJobButton = Utility.CreateToolStripButton("ToolStrip_DuplicateJob", "ClipboardCopy", DuplicateActiveJob);
            m_duplicateJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Duplicate", "ClipboardCopy", DuplicateActiveJob);
            m_duplicateJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Duplicate", "ClipboardCopy", DuplicateActiveJob);

            //Update From Library
            m_updateJobButton = Utility.CreateToolStripButton("ToolStrip_UpdateJob", "UpdateFromLibrary", UpdateActiveJobFromLibrary);
            m_updateJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Update", "UpdateFromLibrary", UpdateActiveJobFromLibrary);
            m_updateJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Update", "UpdateFromLibrary", UpdateActiveJobFromLibrary);

            //Delete & rename
            m_deleteJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Delete", "Delete", DeleteActiveJob);
            m_deleteJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Delete", "Delete", DeleteActiveJob);
            // Rename items get a null icon name and exist only as menu items, with no toolbar
            // button.
            m_renameJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Rename", null, BeginEditActiveJobName);
            m_renameJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Rename", null, BeginEditActiveJobName);


            //Delete Report
            m_deleteReportContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_ClearAll", "Delete", DeleteActiveReport);
            m_deleteReportContextMenuItem.ToolTipText = Utility.GetLocalizedString("ClearAllResults_ToolTip_NoJobName");


            //New Group
            m_newGroupButton = Utility.CreateToolStripButton("ToolStrip_NewGroup", "NewFolder", NewGroup);
            m_newGroupMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_New", "NewFolder", NewGroup);
            m_newGroupContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_New", "NewFolder", NewGroup);
            // Same text, icon and handler as the group context item, but used in the report menu.
            m_newGroupReportContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_New", "NewFolder", NewGroup);

            //Delete & rename
            m_deleteGroupMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Delete", "Delete", DeleteActiveGroup);
            m_deleteGroupContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Delete", "Delete", DeleteActiveGroup);
            m_renameGroupMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Rename", null, BeginEditActiveGroupName);
            m_renameGroupContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Rename", null, BeginEditActiveGroupName);

            //Delete Selected
            m_deleteSelectedButton = Utility.CreateToolStripButton("ToolStrip_DeleteSelectedItem", "Delete", DeleteSelected);
        }

        /// <summary>
        /// Layout is suspended while the buttons and separators are added, so the strip lays itself
        /// out once at ResumeLayout and not after every Add.
        /// </summary>
        private void CreateToolBars()
        {
            Bentley.UI.Controls.WinForms.ToolBoxToolStrip tbTS = new Bentley.UI.Controls.WinForms.ToolBoxToolStrip();
            m_toolStrip = tbTS;
            m_toolStrip.SuspendLayout();
            m_toolStrip.Dock = DockStyle.Top;

            // The icon size comes from Utility and is used as the strip's image scaling size.
            System.Drawing.Size imageSize = Utility.GetPreferredIconSize();
            m_toolStrip.ImageScalingSize = imageSize;

            m_toolStrip.Items.Add(m_newJobButton);
            m_toolStrip.Items.Add(m_saveJobButton);
            m_toolStrip.Items.Add(m_duplicateJobButton);
            // Separators split the strip into four clusters: job create/save/copy, update from
            // library, new group, and delete selected.
            m_toolStrip.Items.Add(new ToolStripSeparator());
            m_toolStrip.Items.Add(m_updateJobButton);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            m_toolStrip.Items.Add(m_newGroupButton);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            m_toolStrip.Items.Add(m_deleteSelectedButton);

            m_toolStrip.ResumeLayout();
        }

        /// <summary>
        /// Builds two top-level menu items with their drop-downs; attaching them to a menu bar is
        /// left to whoever reads JobMenu and GroupMenu.
        /// </summary>
        private void CreateMenus()
        {
            m_jobMenu = new ToolStripMenuItem();
            m_jobMenu.Text = Utility.GetLocalizedString("MenuStrip_Job");
            m_jobMenu.DropDownItems.Add(m_newJobMenuItem);
            m_jobMenu.DropDownItems.Add(new ToolStripSeparator());
            m_jobMenu.DropDownItems.Add(m_saveJobMenuItem);
            m_jobMenu.DropDownItems.Add(m_duplicateJobMenuItem);
            m_jobMenu.DropDownItems.Add(m_renameJobMenuItem);
            m_jobMenu.DropDownItems.Add(new ToolStripSeparator());
            m_jobMenu.DropDownItems.Add(m_deleteJobMenuItem);
            m_jobMenu.DropDownItems.Add(m_updateJobMenuItem);


            m_groupMenu = new ToolStripMenuItem();
            m_groupMenu.Text = Utility.GetLocalizedString("MenuStrip_Group");
            m_groupMenu.DropDownItems.Add(m_newGroupMenuItem);
            m_groupMenu.DropDownItems.Add(m_renameGroupMenuItem);
            m_groupMenu.DropDownItems.Add(new ToolStripSeparator());
            m_groupMenu.DropDownItems.Add(m_deleteGroupMenuItem);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Each action handler does the tree operation first and then journals its key-in; the
        /// journal call runs even if the tree method made no change.
        /// </summary>
        private void NewJob(object e, System.EventArgs s)
        {
            m_clashTree.NewJob();
            Utility.JournalKeyin("CLASHDETECTION JOB NEW");
        }

        private void SaveActiveJob(object e, System.EventArgs s)
        {
            m_clashTree.SaveActiveJob();
            Utility.JournalKeyin("CLASHDETECTION JOB SAVE");
        }

        private void DuplicateActiveJob(object e, System.EventArgs s)
        {
            m_clashTree.DuplicateActiveJob();
            Utility.JournalKeyin("CLASHDETECTION JOB COPY");
        }
        
        /// <summary>
        /// Enabled only when the active job differs from its library copy; see EnableJobItems.
        /// </summary>
        private void UpdateActiveJobFromLibrary(object e, System.EventArgs s)
        {
            m_clashTree.UpdateActiveJobFromLibrary();
            Utility.JournalKeyin("CLASHDETECTION JOB UPDATE");
        }

        private void NewGroup(object e, System.EventArgs s)
        {
            m_clashTree.NewGroup();
            Utility.JournalKeyin("CLASHDETECTION GROUP NEW");
        }

        #endregion

        #region Enabling

        /// <summary>
        /// Sets new-group, delete-group and rename-group items from the active group found by the
        /// tree.
        /// </summary>
        private void EnableGroupItems()
        {
            InterferenceResultGroup group = m_clashTree.GetActiveGroup();
            bool hasSelectedGroup = (null != group);
            // The null check keeps IsViewRoot from being called with no group selected; that case
            // counts as not at root.
            bool isAtRootGroup = (null != group) ? group.IsViewRoot() : false;

            // With nested groups enabled, any selected group allows a new group; otherwise only
            // the view root does. Example: nested groups off and a non-root group selected gives
            // true && false, so the new-group items are disabled.
            m_newGroupButton.Enabled = ConfigHelper.EnableNestedGroups ? hasSelectedGroup : (hasSelectedGroup && isAtRootGroup);
            m_newGroupMenuItem.Enabled = m_newGroupButton.Enabled;
            m_newGroupContextMenuItem.Enabled = m_newGroupButton.Enabled;
            m_newGroupReportContextMenuItem.Enabled = m_newGroupButton.Enabled;

            // The view root can never be deleted or renamed. Only a selected non-root group
            // enables delete and rename; a root selection and an empty selection both disable
            // them.
            if (hasSelectedGroup && isAtRootGroup)
            {
                m_deleteGroupMenuItem.Enabled = false;
                m_deleteGroupContextMenuItem.Enabled = false;

                m_renameGroupMenuItem.Enabled = false;
                m_renameGroupContextMenuItem.Enabled = false;
            }
            else if (hasSelectedGroup && !isAtRootGroup)
            {
                m_deleteGroupMenuItem.Enabled = true;
                m_deleteGroupContextMenuItem.Enabled = m_deleteGroupMenuItem.Enabled;

                m_renameGroupMenuItem.Enabled = true;
                m_renameGroupContextMenuItem.Enabled = m_renameGroupMenuItem.Enabled;
            }
            else
            {
                m_deleteGroupMenuItem.Enabled = false;
                m_deleteGroupContextMenuItem.Enabled = false;

                m_renameGroupMenuItem.Enabled = false;
                m_renameGroupContextMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Sets every job item from the active job handle and the ShouldEnable gate, then copies
        /// each button's result to its menu and context twins.
        /// </summary>
        private void EnableJobItems()
        {
            JobHandle activeHandle = m_clashTree.GetActiveHandle();
            bool hasActiveHandle = (null != activeHandle);

            // One false result here disables every job command, including New, whatever the
            // selection.
            bool toolBoxBasedOk = ClashTools.ShouldEnable();

            m_newJobButton.Enabled = toolBoxBasedOk;
            m_newJobMenuItem.Enabled = m_newJobButton.Enabled;
            m_newJobContextMenuItem.Enabled = m_newJobButton.Enabled;

            // The && chain stops at hasActiveHandle, so CanSave, IsDifferentFromLibrary, IsLocal
            // and CanRename are only called on a handle that is not null.
            m_saveJobButton.Enabled = (toolBoxBasedOk && hasActiveHandle && activeHandle.CanSave());
            m_saveJobMenuItem.Enabled = m_saveJobButton.Enabled;
            m_saveJobContextMenuItem.Enabled = m_saveJobButton.Enabled;

            m_duplicateJobButton.Enabled = (toolBoxBasedOk && hasActiveHandle);
            m_duplicateJobMenuItem.Enabled = m_duplicateJobButton.Enabled;
            m_duplicateJobContextMenuItem.Enabled = m_duplicateJobButton.Enabled;

            m_updateJobButton.Enabled = (toolBoxBasedOk && hasActiveHandle && activeHandle.IsDifferentFromLibrary());
            m_updateJobMenuItem.Enabled = m_updateJobButton.Enabled;
            m_updateJobContextMenuItem.Enabled = m_updateJobButton.Enabled;

            m_deleteJobMenuItem.Enabled = (toolBoxBasedOk && hasActiveHandle && activeHandle.IsLocal());
            m_deleteJobContextMenuItem.Enabled = m_deleteJobMenuItem.Enabled;

            // The delete-selected button follows the job delete rule only while a job node is
            // selected; for reports and groups its state is left as ClashTreeSelectionChanged set
            // it.
            ClashTreeNode selectedNode = m_clashTree.SelectedClashNode;
            if ((null != selectedNode) && (ClashTreeNodeType.Job == selectedNode.NodeType))
            {
                m_deleteSelectedButton.Enabled = m_deleteJobMenuItem.Enabled;
            }

            // Rename depends on CanRename alone, not on IsLocal, so a job can be renameable even
            // when it can't be deleted.
            m_renameJobMenuItem.Enabled = (toolBoxBasedOk && hasActiveHandle && activeHandle.CanRename());
            m_renameJobContextMenuItem.Enabled = m_renameJobMenuItem.Enabled;
        }

        /// <summary>
        /// The tree supplies the strip on each request; clearing it first stops items left from a
        /// report or group menu from piling up, and adding each item moves it from wherever it sat
        /// before.
        /// </summary>
        private void JobContextMenuRequested(object sender, ClashContextMenuRequestedEventArgs args)
        {
            ContextMenuStrip cms = args.ContextMenuStrip;
            cms.SuspendLayout();
            cms.Items.Clear();

            cms.Items.Add(m_newJobContextMenuItem);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(m_duplicateJobContextMenuItem);
            cms.Items.Add(m_renameJobContextMenuItem);
            cms.Items.Add(m_saveJobContextMenuItem);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(m_deleteJobContextMenuItem);
            cms.Items.Add(m_updateJobContextMenuItem);

            cms.ResumeLayout();
        }

        /// <summary>
        /// A report menu offers only new group and clear results; their enabled state comes from
        /// the latest enable pass, not from this handler.
        /// </summary>
        private void ReportContextMenuRequested(object sender, ClashContextMenuRequestedEventArgs args)
        {
            ContextMenuStrip cms = args.ContextMenuStrip;
            cms.SuspendLayout();
            cms.Items.Clear();

            cms.Items.Add(m_newGroupReportContextMenuItem);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(m_deleteReportContextMenuItem);

            cms.ResumeLayout();
        }
        
        /// <summary>
        /// Same clear-and-refill pattern as the job menu, with the group items; rename and delete
        /// stay disabled for the view root.
        /// </summary>
        private void GroupContextMenuRequested(object sender, ClashContextMenuRequestedEventArgs args)
        {
            ContextMenuStrip cms = args.ContextMenuStrip;
            cms.SuspendLayout();
            cms.Items.Clear();

            cms.Items.Add(m_newGroupContextMenuItem);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(m_renameGroupContextMenuItem);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(m_deleteGroupContextMenuItem);

            cms.ResumeLayout();
        }

        #endregion

        #region Private Handlers

        /// <summary>
        /// Rename handlers only start in-place editing in the tree and journal nothing, unlike the
        /// other commands.
        /// </summary>
        private void BeginEditActiveJobName(object e, System.EventArgs s)
        {
            m_clashTree.BeginEditActiveJobName();
        }

        private void BeginEditActiveGroupName(object e, System.EventArgs s)
        {
            m_clashTree.BeginEditActiveGroupName();
        }

        /// <summary>
        /// Passes true to the tree's delete; DeleteSelected reaches this same path with a null
        /// sender.
        /// </summary>
        private void DeleteActiveJob(object e, System.EventArgs s)
        {
            m_clashTree.DeleteActiveJob(true);
            Utility.JournalKeyin("CLASHDETECTION JOB DELETE");
        }

        private void DeleteActiveGroup(object e, System.EventArgs s)
        {
            m_clashTree.DeleteActiveGroup();
            Utility.JournalKeyin("CLASHDETECTION GROUP DELETE");
        }

        /// <summary>
        /// Clears the active report through the tree and journals the result-clear key-in.
        /// </summary>
        private void DeleteActiveReport(object e, System.EventArgs s)
        {
            m_clashTree.DeleteActiveReport(true);
            Utility.JournalKeyin("CLASHDETECTION CLASHRESULT CLEAR");
        }

        /// <summary>
        /// Retitles the delete-selected button for the new selection and resets its tooltip with
        /// the same text, except for reports, which use a separate tooltip key.
        /// </summary>
        private void ClashTreeSelectionChanged(object e, System.EventArgs s)
        {
            ClashTreeNode selectedNode = m_clashTree.SelectedClashNode;
            if (null == selectedNode)
            {
                m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                m_deleteSelectedButton.Enabled = false;
            }
            else
            {
                switch (selectedNode.NodeType)
                {
                    // The Job case changes only text and tooltip; Enabled is set by EnableJobItems
                    // from the job delete rule.
                    case ClashTreeNodeType.Job:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteJob");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteJob");
                        break;

                    // Report and group deletes are enabled for any such node; for a root group,
                    // deletion through this button is left to the tree's DeleteActiveGroup.
                    case ClashTreeNodeType.Report:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_ClearAllResults");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ClearAllResults_ToolTip_NoJobName");
                        m_deleteSelectedButton.Enabled = true;
                        break;

                    case ClashTreeNodeType.Group:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteGroup");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteGroup");
                        m_deleteSelectedButton.Enabled = true;
                        break;

                    // Unknown node types fall back to the generic label and a disabled button, the
                    // same as no selection.
                    default:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                        m_deleteSelectedButton.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// A job status change recomputes both group and job states, not only the job items.
        /// </summary>
        private void ActiveJobStatusChanged(object e, System.EventArgs s)
        {
            UpdateEnabledState();
        }
        #endregion
    }
}
