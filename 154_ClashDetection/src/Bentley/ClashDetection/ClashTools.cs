#region Directives

using System;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;

using Bentley.Interop.MicroStationDGN;

using Bentley.Windowing;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;

#endregion

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Class to create toolbar and menu items for clash tools
    /// </summary>
    public class ClashTools
    {
        #region Private Members
        InterferenceManagerDialog m_parentDialog;
        ClashTree m_clashTree;

        //toolbar items
        ToolStripButton m_newJobButton;
        ToolStripButton m_saveJobButton;
        ToolStripButton m_duplicateJobButton;
        ToolStripButton m_updateJobButton;

        ToolStripButton m_newGroupButton;

        ToolStripButton m_deleteSelectedButton;

        //menu items
        ToolStripMenuItem m_newJobMenuItem;
        ToolStripMenuItem m_saveJobMenuItem;
        ToolStripMenuItem m_duplicateJobMenuItem;
        ToolStripMenuItem m_updateJobMenuItem;
        ToolStripMenuItem m_deleteJobMenuItem;
        ToolStripMenuItem m_renameJobMenuItem;

        ToolStripMenuItem m_newGroupMenuItem;
        ToolStripMenuItem m_deleteGroupMenuItem;
        ToolStripMenuItem m_renameGroupMenuItem;


        //context menu items
        ToolStripMenuItem m_newJobContextMenuItem;
        ToolStripMenuItem m_duplicateJobContextMenuItem;
        ToolStripMenuItem m_renameJobContextMenuItem;
        ToolStripMenuItem m_saveJobContextMenuItem;
        ToolStripMenuItem m_deleteJobContextMenuItem;
        ToolStripMenuItem m_updateJobContextMenuItem;


        ToolStripMenuItem m_deleteReportContextMenuItem;

        ToolStripMenuItem m_newGroupContextMenuItem;
        ToolStripMenuItem m_renameGroupContextMenuItem;
        ToolStripMenuItem m_deleteGroupContextMenuItem;
        ToolStripMenuItem m_newGroupReportContextMenuItem;


        ToolBoxToolStrip m_toolStrip;
        //menus that hang off the main application menu
        ToolStripMenuItem m_jobMenu;
        ToolStripMenuItem m_groupMenu;
        #endregion

        #region Internal Members
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentDialog">InterferenceManagerDialog</param>
        internal ClashTools(InterferenceManagerDialog parentDialog)
        {
            m_parentDialog = parentDialog;

            // Items must exist before the toolbars and menus that hold them are built. Enabled
            // states stay at their defaults until UpdateEnabledState runs.
            CreateItems();
            CreateToolBars();
            CreateMenus();
        }

        /// <summary>
        /// Finish setting up functionality
        /// </summary>
        /// <param name="clashTree">ClashTree control</param>
        internal void SetupTreeTools(ClashTree clashTree)
        {
            // Every callback and Enable method dereferences m_clashTree, so this must run before
            // the first UpdateEnabledState call or user click.
            m_clashTree = clashTree;

            // Subscriptions are added on each call. Calling this twice with the same tree would
            // run every handler twice per event.
            m_clashTree.JobContextMenuRequested += new ClashContextMenuRequestedEventHandler(JobContextMenuRequested);
            m_clashTree.ReportContextMenuRequested += new ClashContextMenuRequestedEventHandler(ReportContextMenuRequested);
            m_clashTree.GroupContextMenuRequested += new ClashContextMenuRequestedEventHandler(GroupContextMenuRequested);

            m_clashTree.ClashTreeSelectionChanged += new EventHandler(ClashTreeSelectionChanged);
            m_clashTree.ActiveJobStatusChanged += new EventHandler(ActiveJobStatusChanged);
        }

        /// <summary>
        /// Get the toolstrip for the application
        /// </summary>
        internal ToolBoxToolStrip ToolStrip
        {
            get { return m_toolStrip; }
        }
        /// <summary>
        /// Get the top-level Job menu
        /// </summary>
        internal ToolStripMenuItem JobMenu
        {
            get { return m_jobMenu; }
        }

        /// <summary>
        /// Get the top-level group menu
        /// </summary>
        internal ToolStripMenuItem GroupMenu
        {
            get { return m_groupMenu; }
        }

        /// <summary>
        /// Update which toolstrip and menu items are enabled
        /// Call this whenever the state of items may have changed
        /// e.g. a job was saved
        /// </summary>
        internal void UpdateEnabledState()
        {
            // Job items are updated last. EnableJobItems may overwrite the delete-selected
            // button's Enabled state when a job node is selected.
            EnableGroupItems();
            EnableJobItems();
        }

        /// <summary>
        /// Delete whatever item is currently selected
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        internal void DeleteSelected(object e, EventArgs t)
        {
            // When nothing is selected, nothing is deleted. A node type not listed below is also
            // ignored.
            ClashTreeNode selectedNode = m_clashTree.SelectedClashNode;
            if (null != selectedNode)
            {
                switch (selectedNode.NodeType)
                {
                    case ClashTreeNodeType.Job:
                        // The individual delete handlers ignore their sender and args, so null and
                        // Empty are passed here.
                        DeleteActiveJob(null, EventArgs.Empty);
                        break;
                    case ClashTreeNodeType.Report:
                        DeleteActiveReport(null, EventArgs.Empty);
                        break;
                    case ClashTreeNodeType.Group:
                        DeleteActiveGroup(null, EventArgs.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Tells whether items that represent model-specific functionality should be enabled
        /// for the active model
        /// </summary>
        internal static unsafe bool ShouldEnable()
        {
            // Model-specific items are disabled for a model the criteria cache excludes. They are
            // also disabled when the job data reports a Newer compatibility, so jobs written by a
            // newer format are not edited here.
            if (BaseCriteriaCache.ExcludeModel(Module1.fo()))
                return false;

            if (VersionCompatibility.SoftwareFeaturesMissing == InterferenceJobManager.GetCompatibility())
                return false;

            return true;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Helper method to create the menu and toolbar items
        /// </summary>
        private void CreateItems()
        {
            EventHandler newJobCallback = new EventHandler(NewJob);

            m_newJobButton = Utility.CreateToolStripButton("ToolStrip_NewJob", "New", newJobCallback);
            m_newJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_New", "New", newJobCallback);
            // Each toolbar, menu and context menu gets its own item instance even when they share
            // a callback. A WinForms ToolStripItem can belong to only one ToolStrip's Items
            // collection at a time, and adding it to a second one removes it from the first.
            m_newJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_New", "New", newJobCallback);
            
            EventHandler saveJobCallback = new EventHandler(SaveActiveJob);

            m_saveJobButton = Utility.CreateToolStripButton("ToolStrip_SaveJob", "Save", saveJobCallback);
            m_saveJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Save", "Save", saveJobCallback);
            m_saveJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Save", "Save", saveJobCallback);
            
            EventHandler duplicateJobCallback = new EventHandler(DuplicateActiveJob);

            m_duplicateJobButton = Utility.CreateToolStripButton("ToolStrip_DuplicateJob", "ClipboardCopy", duplicateJobCallback);
            m_duplicateJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Duplicate", "ClipboardCopy", duplicateJobCallback);
            m_duplicateJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Duplicate", "ClipboardCopy", duplicateJobCallback);

            EventHandler updateJobCallback = new EventHandler(UpdateActiveJobFromLibrary);

            m_updateJobButton = Utility.CreateToolStripButton("ToolStrip_UpdateJob", "UpdateFromLibrary", updateJobCallback);
            m_updateJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Update", "UpdateFromLibrary", updateJobCallback);
            m_updateJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Update", "UpdateFromLibrary", updateJobCallback);

            EventHandler deleteJobCallback = new EventHandler(DeleteActiveJob);
            m_deleteJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Delete", "Delete", deleteJobCallback);
            m_deleteJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Delete", "Delete", deleteJobCallback);
            
            EventHandler renameJobCallback = new EventHandler(BeginEditActiveJobName);
            m_renameJobMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Rename", null, renameJobCallback);
            m_renameJobContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Rename", null, renameJobCallback);

            EventHandler deleteReportCallback = new EventHandler(DeleteActiveReport);
            m_deleteReportContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_ClearAll", "Delete", deleteReportCallback);
            
            // The context item is given the same tooltip text the delete-selected button shows for
            // a report node.
            m_deleteReportContextMenuItem.ToolTipText = Utility.GetLocalizedString("ClearAllResults_ToolTip_NoJobName");


            EventHandler newGroupCallback = new EventHandler(NewGroup);

            m_newGroupButton = Utility.CreateToolStripButton("ToolStrip_NewGroup", "NewFolder", newGroupCallback);
            m_newGroupMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_New", "NewFolder", newGroupCallback);
            m_newGroupContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_New", "NewFolder", newGroupCallback);
            // The report context menu gets a fourth new-group item so it does not take the group
            // context menu's instance away from that menu. Its Enabled state is kept in step with
            // the others in EnableGroupItems.
            m_newGroupReportContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_New", "NewFolder", newGroupCallback);
            
            EventHandler deleteGroupCallback = new EventHandler(DeleteActiveGroup);
            m_deleteGroupMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Delete", "Delete", deleteGroupCallback);
            m_deleteGroupContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Delete", "Delete", deleteGroupCallback);
            
            EventHandler renameGroupCallback = new EventHandler(BeginEditActiveGroupName);
            m_renameGroupMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Rename", null, renameGroupCallback);
            m_renameGroupContextMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Group_Rename", null, renameGroupCallback);

            EventHandler deleteSelectedCallback = new EventHandler(DeleteSelected);

            m_deleteSelectedButton = Utility.CreateToolStripButton("ToolStrip_DeleteSelectedItem", "Delete", deleteSelectedCallback);
        }


        /// <summary>
        /// Helper method to create all of the toolstrips
        /// </summary>
        private void CreateToolBars()
        {
            m_toolStrip = new ToolBoxToolStrip();
            // Layout is suspended while items are added, and resumed once they are all in place.
            m_toolStrip.SuspendLayout();
            m_toolStrip.Dock = DockStyle.Top;
            // The icon size is applied before items are added, so button images scale to the
            // preferred size.
            Size imageSize = Utility.GetPreferredIconSize();
            m_toolStrip.ImageScalingSize = imageSize;

            //Create job strip
            m_toolStrip.Items.Add(m_newJobButton);
            m_toolStrip.Items.Add(m_saveJobButton);
            m_toolStrip.Items.Add(m_duplicateJobButton);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            m_toolStrip.Items.Add(m_updateJobButton);
            m_toolStrip.Items.Add(new ToolStripSeparator());
            
            //create group strip
            m_toolStrip.Items.Add(m_newGroupButton);
            m_toolStrip.Items.Add(new ToolStripSeparator());

            //Create delete-selected strip
            m_toolStrip.Items.Add(m_deleteSelectedButton);
            
            m_toolStrip.ResumeLayout();
        }

        /// <summary>
        /// Helper method to create all of the menus
        /// </summary>
        private void CreateMenus()
        {
            //Create main menu items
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

        /// <summary>
        /// Create a new job
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void NewJob(object e, EventArgs t)
        {
            // The tree performs the action. The journaled key-in then records the equivalent
            // command.
            m_clashTree.NewJob();
            
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION JOB NEW");
        }

        /// <summary>
        /// Save the active job
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void SaveActiveJob(object e, EventArgs t)
        {
            m_clashTree.SaveActiveJob();
            
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION JOB SAVE");
        }

        /// <summary>
        /// Duplicate the active job
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void DuplicateActiveJob(object e, EventArgs t)
        {
            m_clashTree.DuplicateActiveJob();
            
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION JOB COPY");
        }

        /// <summary>
        /// Update the active job from the library
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void UpdateActiveJobFromLibrary(object e, EventArgs t)
        {
            m_clashTree.UpdateActiveJobFromLibrary();
            
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION JOB UPDATE");
        }


        /// <summary>
        /// Add a new group to the current job
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void NewGroup(object e, EventArgs t)
        {
            m_clashTree.NewGroup();

            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION GROUP NEW");
        }

        /// <summary>
        /// Call this to enable or disable items with respect to the specificState of the currently selected Group 
        /// </summary>        
        private void EnableGroupItems()
        {
            InterferenceResultGroup group = m_clashTree.GetActiveGroup();

            bool groupIsSelected = (null != group);
            bool groupIsRoot = (null != group) && group.IsViewRoot();

            // With nested groups, any selected group can take a child. Otherwise only the view
            // root can, which keeps groups one level deep.
            if (ConfigHelper.EnableNestedGroups)
                m_newGroupButton.Enabled = groupIsSelected;
            else
                m_newGroupButton.Enabled = (groupIsSelected && groupIsRoot);

            // The menu and both context items copy the button's state, so the rule above is the
            // single source for all four new-group items.
            m_newGroupMenuItem.Enabled = m_newGroupButton.Enabled;
            m_newGroupContextMenuItem.Enabled = m_newGroupButton.Enabled;
            m_newGroupReportContextMenuItem.Enabled = m_newGroupButton.Enabled;

            // The view root can never be deleted or renamed, and nothing can be deleted or renamed
            // when no group is active.
            m_deleteGroupMenuItem.Enabled = (groupIsSelected && !groupIsRoot);
            m_deleteGroupContextMenuItem.Enabled = m_deleteGroupMenuItem.Enabled;

            m_renameGroupMenuItem.Enabled = (groupIsSelected && !groupIsRoot);
            m_renameGroupContextMenuItem.Enabled = m_renameGroupMenuItem.Enabled;
        }


        /// <summary>
        /// Call this to enable or disable items with respect to the specificState of the currently selected Job 
        /// </summary>        
        private void EnableJobItems()
        {
            JobHandle jobHandle = m_clashTree.GetActiveHandle();
            bool jobIsActive = (null != jobHandle);

            // ShouldEnable is evaluated once, and every job item below is gated on it. New-job
            // therefore depends only on the model, not on a selection.
            bool enable = ShouldEnable();
            //update the things that are always enabled
            m_newJobButton.Enabled = enable;
            m_newJobMenuItem.Enabled = m_newJobButton.Enabled;
            m_newJobContextMenuItem.Enabled = m_newJobButton.Enabled;
            //update things based on active job
            m_saveJobButton.Enabled = (enable && jobIsActive) && jobHandle.CanSave();
            m_saveJobMenuItem.Enabled = m_saveJobButton.Enabled;
            m_saveJobContextMenuItem.Enabled = m_saveJobButton.Enabled;

            m_duplicateJobButton.Enabled = (enable && jobIsActive);
            m_duplicateJobMenuItem.Enabled = m_duplicateJobButton.Enabled;
            m_duplicateJobContextMenuItem.Enabled = m_duplicateJobButton.Enabled;

            // Update-from-library is offered only when the active job differs from its library
            // copy.
            m_updateJobButton.Enabled = (enable && jobIsActive) && jobHandle.IsDifferentFromLibrary();
            m_updateJobMenuItem.Enabled = m_updateJobButton.Enabled;
            m_updateJobContextMenuItem.Enabled = m_updateJobButton.Enabled;

            // Delete is offered only for local jobs.
            m_deleteJobMenuItem.Enabled = (enable && jobIsActive) && jobHandle.IsLocal();
            m_deleteJobContextMenuItem.Enabled = m_deleteJobMenuItem.Enabled;

            // The delete-selected button follows the job delete rule only while a job node is
            // selected. For report, group or no selection it keeps the state
            // ClashTreeSelectionChanged gave it, so this method does not reset it.
            ClashTreeNode node = m_clashTree.SelectedClashNode;
            if ((null != node) && (ClashTreeNodeType.Job == node.NodeType))
                m_deleteSelectedButton.Enabled = m_deleteJobMenuItem.Enabled;

            m_renameJobMenuItem.Enabled = (enable && jobIsActive) && jobHandle.CanRename();
            m_renameJobContextMenuItem.Enabled = m_renameJobMenuItem.Enabled;
        }

        /// <summary>
        /// Before the context menu for a job is displayed add items to it
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="args">Args containing context menu</param>
        private void JobContextMenuRequested(object sender, ClashContextMenuRequestedEventArgs args)
        {
            ContextMenuStrip menu = args.ContextMenuStrip;
            // Layout is suspended while items are removed and re-added, so the menu lays out once
            // at ResumeLayout.
            menu.SuspendLayout();
            //clear the items that will be added again
            menu.Items.Clear();

            //for job menu:
            //new, separator, duplicate, rename, save, separator, delete, update
            menu.Items.Add(m_newJobContextMenuItem);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(m_duplicateJobContextMenuItem);
            menu.Items.Add(m_renameJobContextMenuItem);
            menu.Items.Add(m_saveJobContextMenuItem);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(m_deleteJobContextMenuItem);
            menu.Items.Add(m_updateJobContextMenuItem);
            menu.ResumeLayout();
        }

        /// <summary>
        /// Before the context menu for a report is displayed add items to it
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="args">Args containing context menu</param>
        private void ReportContextMenuRequested(object sender, ClashContextMenuRequestedEventArgs args)
        {
            ContextMenuStrip menu = args.ContextMenuStrip;
            menu.SuspendLayout();
            //clear the items that will be added again
            menu.Items.Clear();

            //for report menu:
            // ::new, separator, delete::
            menu.Items.Add(m_newGroupReportContextMenuItem);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(m_deleteReportContextMenuItem);
            menu.ResumeLayout();
        }

        /// <summary>
        /// Before the context menu for a group is displayed add items to it
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="args">Args containing context menu</param>
        private void GroupContextMenuRequested(object sender, ClashContextMenuRequestedEventArgs args)
        {
            ContextMenuStrip menu = args.ContextMenuStrip;
            menu.SuspendLayout();
            //clear the items that will be added again
            menu.Items.Clear();

            //for group menu:
            //new, -, rename, -, delete
            menu.Items.Add(m_newGroupContextMenuItem);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(m_renameGroupContextMenuItem);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(m_deleteGroupContextMenuItem);
            menu.ResumeLayout();
        }

        /// <summary>
        /// Set the clashtree into edit-name mode
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void BeginEditActiveJobName(object e, EventArgs t)
        {
            m_clashTree.BeginEditActiveJobName();
        }

        /// <summary>
        /// Set the clashtree into edit-name mode
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void BeginEditActiveGroupName(object e, EventArgs t)
        {
            m_clashTree.BeginEditActiveGroupName();
        }

        /// <summary>
        /// Delete the active job
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void DeleteActiveJob(object e, EventArgs t)
        {
            // The same true argument is passed whether the delete comes from a menu or from
            // DeleteSelected.
            m_clashTree.DeleteActiveJob(true);
            
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION JOB DELETE");
        }

        /// <summary>
        /// Delete the active group
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void DeleteActiveGroup(object e, EventArgs t)
        {
            m_clashTree.DeleteActiveGroup();
            
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION GROUP DELETE");
        }

        /// <summary>
        /// Delete the active report
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void DeleteActiveReport(object e, EventArgs t)
        {
            // The same true argument is passed whether the clear comes from the context menu or
            // from DeleteSelected.
            m_clashTree.DeleteActiveReport(true);
            // for tutorial purposes.
            Utility.JournalKeyin(@"CLASHDETECTION CLASHRESULT CLEAR");
        }


        /// <summary>
        /// Notification that selected node in clash tree has changed
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void ClashTreeSelectionChanged(object e, EventArgs t)
        {
            // Each branch sets both text and tooltip, so the button never keeps a label from the
            // previous selection.
            ClashTreeNode node = m_clashTree.SelectedClashNode;
            if (null == node)
            {
                m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                m_deleteSelectedButton.Enabled = false;
            }
            else
            {
                switch (node.NodeType)
                {
                    case ClashTreeNodeType.Job:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteJob");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteJob");
                        // enable/disable depends on what's in ActiveJobStatusChanged
                        break;
                    case ClashTreeNodeType.Report:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_ClearAllResults");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ClearAllResults_ToolTip_NoJobName");
                        // Clearing results and deleting a group are always enabled when such a
                        // node is selected. Only jobs use the finer rules in EnableJobItems.
                        m_deleteSelectedButton.Enabled = true;
                        break;
                    case ClashTreeNodeType.Group:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteGroup");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteGroup");
                        m_deleteSelectedButton.Enabled = true;
                        break;
                    default:
                        m_deleteSelectedButton.Text = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                        m_deleteSelectedButton.ToolTipText = Utility.GetLocalizedString("ToolStrip_DeleteSelectedItem");
                        m_deleteSelectedButton.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Notification that active job status changed in clash tree
        /// </summary>
        /// <param name="e">Event Sender</param>
        /// <param name="t">Event Arguments</param>
        private void ActiveJobStatusChanged(object e, EventArgs t)
        {
            // Every job status change recomputes all group and job items, not just the job ones.
            UpdateEnabledState();
        }

        #endregion
    }
}
