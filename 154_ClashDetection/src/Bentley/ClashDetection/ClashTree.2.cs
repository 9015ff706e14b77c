/*
 * Shows clash detection jobs as a tree: one root node for all jobs, one node per job, at most one
 * report node under each job, and nested group nodes below each report. Job and report nodes carry
 * their JobHandle in Tag, and group nodes carry their InterferenceResultGroup, so every lookup
 * walks the root's children and compares Tags or job names. Child nodes are built lazily by the
 * LoadJob, LoadReport and LoadGroup callbacks that each ClashTreeNode receives when it is created.
 * A selection change sets the active job and group, writes journal keyins, switches between job
 * mode and report mode and raises the tree's events. Model events on groups and job status changes
 * come back in through handlers that refresh the matching nodes, and group nodes can be dragged
 * onto other groups of the active root group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Bentley.ClashDetection;
using Bentley.ClashDetection.DetectionEngine;
using Bentley.ClashDetection.ElementSetCreator;
using Bentley.ClashDetection.Review;
using Bentley.ClashDetection.Utility;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

using Bentley.MicroStation.WinForms.Controls;
using Bentley.UI.Controls.WinForms;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// UI component for managing storage for clash detection. UI tree hosting all jobs, each of which has report.
    /// </summary>    
    public partial class ClashTree : MultiSelectTreeView
    {
        /// <summary>
        /// Builds the control and its event handler delegates but adds no nodes; the root node is
        /// added by ReloadAllJobs, and methods that read Nodes[0] need it to be there first.
        /// </summary>
        internal ClashTree(InterferenceManagerDialog parentDialog, ClashTools clashTools)
        {
            // The mode starts as None, so the first SetupJobMode or SetupReportMode always raises
            // TreeViewModeChanged.
            m_mode = ClashTreeViewMode.None;

            m_parentDialog = parentDialog;
            m_clashTools = clashTools;

            // Stays false until every setup step has finished, so the finally block can tell a
            // partly built control from a finished one.
            bool successful = false;

            try
            {
                AllowDrop = true;

                // TreeView properties
                AllowMultiSelect = false;
                AutoScroll = false;
                BaseShiftModifierNode = null;
                Dock = DockStyle.Fill;
                DropTarget = null;
                ForeColor = SystemColors.WindowText;
                FullRowSelect = true;
                // Hot tracking stays off here; the label editing used by job and group renames
                // depends on it.
                HotTracking = false; // use technique for hot tracking that preserves label editing
                SetupImageList();
                LabelEdit = true;
                Name = "ClashTreeView";
                // With single selection only, this has no practical effect on what can be
                // selected.
                SelectNodesMustHaveSameParent = true;
                ShowLines = false;
                ShowNodeToolTips = true;
                ShowRootLines = false;
                // Sorted keeps sibling nodes alphabetical by Text, so node order follows names
                // rather than insertion order; DeleteActiveJob and GroupPropertyValueChanged
                // depend on this.
                Sorted = true;

                AllowDrop = true;

                // All job handles created by this tree share this synchronizer for the job file
                // library path.
                m_StorageSynchronizer = new StorageSynchronizer(Module1.GetJobFileLibraryPath());

                // Instantiate event handlers
                m_addedChildGroupsEventHandler = new GroupEventHandler(AddedOrRemovedChildGroups);
                m_removedChildGroupsEventHandler = new GroupEventHandler(AddedOrRemovedChildGroups);
                m_addedChildResultsEventHandler = new ResultEventHandler(AddedOrRemovedChildResults);
                m_removedChildResultsEventHandler = new ResultEventHandler(AddedOrRemovedChildResults);
                m_groupPropertyValueChangedHandler = new ECPropertyValueChangedHandler(GroupPropertyValueChanged);

                successful = true;
            }
            finally
            {
                // Runs only when setup threw, releasing the half-built control before the
                // exception reaches the caller.
                if (!successful)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// The I1 marshalling makes the bool a single byte for callers across the interop boundary;
        /// the same attribute appears on the other bool members below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        internal bool HasUnsavedJobs()
        {
            // Checked first because GetJobNodes reads Nodes[0] and would throw before the root
            // node exists.
            if (null == Nodes || 0 == Nodes.Count)
            {
                return false;
            }

            // Stops at the first job with unsaved changes; with no job nodes the result is false.
            foreach (TreeNode node in GetJobNodes())
            {
                if (((JobHandle)node.Tag).HasUnsavedChanges())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Saves only jobs with unsaved changes. A failing Save stops the loop and leaves the later
        /// jobs unsaved.
        /// </summary>
        internal void SaveAllJobs()
        {
            foreach (TreeNode node in GetJobNodes())
            {
                JobHandle handle = (JobHandle)node.Tag;
                if (handle.HasUnsavedChanges())
                {
                    handle.Save();
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree: the old jobs are unloaded, a fresh root is added, and a new
        /// synchronizer is created before LoadAllJobs fills the root.
        /// </summary>
        internal void ReloadAllJobs()
        {
            UnloadAllJobs();

            // The root has to be in Nodes before LoadAllJobs runs, since job lookups and
            // GetJobNodes all go through Nodes[0].
            ClashTreeNode rootNode = CreateRootNode();
            Nodes.Add(rootNode);

            m_StorageSynchronizer = new StorageSynchronizer(Module1.GetJobFileLibraryPath());
            LoadAllJobs(rootNode);
        }

        /// <summary>
        /// Finds the handle by job name, so a job whose name is not on any node yields null.
        /// </summary>
        private JobHandle GetHandle(InterferenceJob job)
        {
            string jobName = job.Name;
            return GetHandle(jobName);
        }

        /// <summary>
        /// Linear search of the job nodes using case-sensitive ordinal String.Equals. It returns
        /// the first match and null when no job has the name.
        /// </summary>
        internal JobHandle GetHandle(string name)
        {
            foreach (TreeNode node in GetJobNodes())
            {
                JobHandle handle = (JobHandle)node.Tag;
                InterferenceJob job = handle.GetJob();

                if (job.Name.Equals(name))
                {
                    return handle;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates an untitled job, which NewJob(string) also selects, then starts label editing on
        /// it so the user can type a name at once.
        /// </summary>
        internal void NewJob()
        {
            string jobName = InterferenceJobManager.GetUntitledName();
            NewJob(jobName);
            BeginEditActiveJobName();
        }

        /// <summary>
        /// GetNumberedJobName turns the requested name into one not yet used in the tree. The node
        /// is selected before NewJobCreated is raised, so handlers already see the new job as
        /// active.
        /// </summary>
        internal void NewJob(string name)
        {
            string uniqueName = GetNumberedJobName(name);

            JobHandle handle = new JobHandle(uniqueName, m_StorageSynchronizer);
            Nodes[0].Nodes.Add(CreateJobNode(handle));
            SetActiveJob(uniqueName);

            raise_NewJobCreated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Checks are made in order: the handle must allow renaming, the name must be valid, then
        /// no job may already have it. Renaming to the job's own current name fails the duplicate
        /// check, because the job's own node matches.
        /// </summary>
        internal void RenameActiveJob(string newName)
        {
            JobHandle handle = GetActiveHandle();
            if (null != handle)
            {
                if (!handle.CanRename())
                {
                    // The first two errors report the job's current name, the duplicate error
                    // reports the requested name.
                    Utility.ShowErrorMessage("Message_InvalidAction", "Message_CannotRenameJobErrorDetails", false, handle.GetJob().Name);
                }
                else if (!InterferenceJobManager.IsValidName(newName))
                {
                    Utility.ShowErrorMessage("Message_InvalidJobName", "Message_InvalidJobNameErrorDetails", false, handle.GetJob().Name);
                }
                else if (null != GetJobNodeByName(newName))
                {
                    Utility.ShowErrorMessage("Message_DuplicateJob", "Message_DuplicateJobErrorDetails", false, newName);
                }
                else
                {
                    // CR 174534  Job rename not treated as editing the job
                    // Pop up a read-only library version of the job we are about to rename
                    ExposeOverriddenLibraryJob(handle);

                    // Set new name on active job handle
                    handle.GetJob().Name = newName;

                    // Update UI
                    ClashTreeNode node = GetJobNodeByJob(handle);
                    // Passing false refreshes text, icon, font and colour without rebuilding the
                    // job's children.
                    UpdateJobNode(node, false);

                    // Tells the parent dialog that only the Name property changed.
                    m_parentDialog.NotifyActiveJobPropertySet(InterferenceJobProperty.Name);
                }

            }
        }

        /// <summary>
        /// A name with no node clears the selection and shows an error instead of throwing.
        /// </summary>
        internal void SetActiveJob(string name)
        {
            ClashTreeNode node = GetJobNodeByName(name);
            if (null == node)
            {
                SelectedNodes.Clear();
                Utility.ShowErrorMessage("Message_InvalidJob", "Message_MissingJobErrorDetails", false, name);
                return;
            }
            // Setting SelectedNode goes through the selection handling in OnMultiSelectChanged,
            // where the active job events are raised.
            SelectedNode = node;
        }

        /// <summary>
        /// Returns false when no job is active, the job is library-only, or the user declines the
        /// confirmation; true after the node has been removed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        internal bool DeleteActiveJob(bool confirmDelete)
        {
            // Verify the active job can be deleted
            JobHandle activeJobHandle = GetActiveHandle();
            if (null == activeJobHandle)
            {
                return false;
            }

            // Library jobs are read-only and cannot be deleted
            if (!activeJobHandle.IsLocal())
            {
                // Library-only jobs are reported by their current name and left untouched.
                Utility.ShowErrorMessage("Message_InvalidAction", "Message_CannotDeleteJobErrorDetails", false, activeJobHandle.GetJob().Name);
                return false;
            }

            if (confirmDelete)
            {
                // The localized confirmation text is a format string whose {0} is replaced by the
                // job name.
                string message = string.Format(Utility.GetLocalizedString("Message_DeleteJobConfirmation"), activeJobHandle.GetJob().Name);
                string title = Utility.GetLocalizedString("Title_DeleteJobConfirmation");
                if (DialogResult.Yes != MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.None))
                {
                    return false;
                }
            }

            // Called before Delete so that, for a job backed by the library, its read-only library
            // copy gets its own node and stays in the tree.
            ExposeOverriddenLibraryJob(activeJobHandle);

            activeJobHandle.StatusChanged -= JobStatusChanged; // "delete" status kills the other event handler and we have no other notion of deletion

            // The handle is still the Tag of its node after Delete, so the reference lookup on the
            // next line still finds the node.
            activeJobHandle.Delete();
            ClashTreeNode jobNode = GetJobNodeByJob(activeJobHandle);

            // TreeNode.Nodes returns the root's live child collection, so after DeleteNode this
            // holds the jobs that remain, not a snapshot from before the delete.
            TreeNodeCollection nodesBeforeDelete = GetJobNodes();
            DeleteNode(jobNode);

            // Renders us vulnerbale to the sorting. Not a problem unless we are sorting based on a property that can be changed after creation.
            Sort();

            // A non-zero count means jobs remain, possibly including a library copy exposed above,
            // and the alphabetically first one is selected.
            if (nodesBeforeDelete.Count > 0)
            {
                // The sorting makes it tough to know what "next node" should be based on what we had before the deletion
                // so the next node is just the first node.
                TreeNode nextNode = nodesBeforeDelete[0];
                if (null != nextNode)
                {
                    SelectedNode = nextNode;
                }
            }
            else
            {
                // If we deleted the last job, we need to select AllJobs node so the active job and all the other UI states are
                // in a consistent state with the fact that there is no active job.
                SelectedNode = Nodes[0];
            }

            return true;
        }

        /// <summary>
        /// Jobs that cannot be saved only get an error message. Out-of-memory during Save is handed
        /// to the parent dialog; other exceptions from Save reach the caller.
        /// </summary>
        internal void SaveActiveJob()
        {
            JobHandle activeJob = GetActiveHandle();
            if (null != activeJob)
            {
                if (!activeJob.CanSave())
                {
                    Utility.ShowErrorMessage("Message_InvalidAction", "Message_CannotSaveErrorDetails", false, activeJob.GetJob().Name);
                }
                else
                {
                    try
                    {
                        activeJob.Save();
                    }
                    catch (System.InsufficientMemoryException)
                    {
                        // Out-of-memory handling is left to the dialog, which owns the wider user
                        // interface state.
                        m_parentDialog.AbortOnOutOfMemory();
                    }
                }
            }
        }

        /// <summary>
        /// Updating is refused with an error unless the local job differs from its library version.
        /// </summary>
        internal void UpdateActiveJobFromLibrary()
        {
            JobHandle activeJob = GetActiveHandle();
            if (null != activeJob)
            {
                if (!activeJob.IsDifferentFromLibrary())
                {
                    Utility.ShowErrorMessage("Message_InvalidAction", "Message_CannotUpdateErrorDetails", false, activeJob.GetJob().Name);
                }
                else
                {
                    activeJob.Update();
                    // AllProperties is sent because an update from the library can change any job
                    // property.
                    m_parentDialog.NotifyActiveJobPropertySet(InterferenceJobProperty.AllProperties);
                }
            }
        }

        /// <summary>
        /// Raised by OnActiveJobChanged whenever the active job handle changes, including a change
        /// to none.
        /// </summary>
        internal event EventHandler ActiveJobChanged;
        /// <summary>
        /// Each raise_ helper calls its event only when a handler is attached, passing the sender
        /// and arguments through unchanged.
        /// </summary>
        protected void raise_ActiveJobChanged(object value0, EventArgs value1)
        {
            if (null != ActiveJobChanged)
                ActiveJobChanged(value0, value1);
        }

        /// <summary>
        /// Raised after every active job change and also when the active job's own status changes.
        /// </summary>
        internal event EventHandler ActiveJobStatusChanged;
        protected void raise_ActiveJobStatusChanged(object value0, EventArgs value1)
        {
            if (null != ActiveJobStatusChanged)
                ActiveJobStatusChanged(value0, value1);
        }

        /// <summary>
        /// The arguments carry both the group that was active before and the new one.
        /// </summary>
        internal event ActiveGroupChangedEventHandler ActiveGroupChanged;
        protected void raise_ActiveGroupChanged(object value0, ActiveGroupChangedEventArgs value1)
        {
            if (null != ActiveGroupChanged)
                ActiveGroupChanged(value0, value1);
        }

        /// <summary>
        /// Raised only when the mode differs from m_mode.
        /// </summary>
        internal event ClashTreeViewModeChangedEventHandler TreeViewModeChanged;
        protected void raise_TreeViewModeChanged(object value0, ClashTreeViewModeChangedEventArgs value1)
        {
            if (null != TreeViewModeChanged)
                TreeViewModeChanged(value0, value1);
        }

        internal event EventHandler NewJobCreated;
        protected void raise_NewJobCreated(object value0, EventArgs value1)
        {
            if (null != NewJobCreated)
                NewJobCreated(value0, value1);
        }

        /// <summary>
        /// The three context menu events let subscribers fill or cancel the menu of the node type
        /// being opened.
        /// </summary>
        internal event ClashContextMenuRequestedEventHandler JobContextMenuRequested;
        protected void raise_JobContextMenuRequested(object value0, ClashContextMenuRequestedEventArgs value1)
        {
            if (null != JobContextMenuRequested)
                JobContextMenuRequested(value0, value1);
        }

        internal event ClashContextMenuRequestedEventHandler ReportContextMenuRequested;
        protected void raise_ReportContextMenuRequested(object value0, ClashContextMenuRequestedEventArgs value1)
        {
            if (null != ReportContextMenuRequested)
                ReportContextMenuRequested(value0, value1);
        }

        internal event ClashContextMenuRequestedEventHandler GroupContextMenuRequested;
        protected void raise_GroupContextMenuRequested(object value0, ClashContextMenuRequestedEventArgs value1)
        {
            if (null != GroupContextMenuRequested)
                GroupContextMenuRequested(value0, value1);
        }

        /// <summary>
        /// Raised at the end of every selection change, after job, mode and group handling are
        /// done.
        /// </summary>
        internal event EventHandler ClashTreeSelectionChanged;
        protected void raise_ClashTreeSelectionChanged(object value0, EventArgs value1)
        {
            if (null != ClashTreeSelectionChanged)
                ClashTreeSelectionChanged(value0, value1);
        }

        /// <summary>
        /// Job and report nodes both carry their JobHandle in Tag. A group node is mapped back
        /// through its report's job and then by job name. The root node and an empty selection give
        /// null.
        /// </summary>
        internal JobHandle GetActiveHandle()
        {
            JobHandle activeHandle = null;
            if (null == SelectedNode)
            {
                return null;
            }

            // The cast expects every node to be a ClashTreeNode, which holds for all nodes this
            // class creates.
            ClashTreeNode activeNode = (ClashTreeNode)SelectedNode;

            switch (activeNode.NodeType)
            {
                case ClashTreeNodeType.Job:
                    {
                        activeHandle = (JobHandle)activeNode.Tag;
                        break;
                    }
                case ClashTreeNodeType.Report:
                    {
                        activeHandle = (JobHandle)activeNode.Tag;
                        break;
                    }
                case ClashTreeNodeType.Group:
                    {
                        InterferenceResultGroup group = (InterferenceResultGroup)activeNode.Tag;
                        // Goes through GetHandle(InterferenceJob), which matches by job name.
                        activeHandle = GetHandle(group.View.Report.Job);
                        break;
                    }
            }

            return activeHandle;
        }

        /// <summary>
        /// A report node gives its view root only when the report is loaded and valid, a group node
        /// gives its own group, and job or root nodes give null.
        /// </summary>
        internal InterferenceResultGroup GetActiveGroup()
        {
            if (null == SelectedNode)
            {
                return null;
            }

            InterferenceResultGroup activeGroup = null;
            ClashTreeNode activeNode = (ClashTreeNode)SelectedNode;
            switch (activeNode.NodeType)
            {
                case ClashTreeNodeType.Report:
                    {
                        InterferenceReport report = ((JobHandle)activeNode.Tag).GetReport();
                        if (null != report && report.IsValid)
                        {
                            activeGroup = report.View.Root;
                        }
                        break;
                    }
                case ClashTreeNodeType.Group:
                    {
                        activeGroup = (InterferenceResultGroup)activeNode.Tag;
                        break;
                    }
            }

            return activeGroup;
        }

        /// <summary>
        /// Rebuilds the active job node and then its report node with children, so new or changed
        /// results show up. A job without a report node is selected instead, which sends the
        /// selection through the job mode logic.
        /// </summary>
        internal void NotifyActiveJobResultsChanged()
        {
            JobHandle handle = GetActiveHandle();
            if (null != handle)
            {
                ClashTreeNode jobNode = GetJobNodeByJob(handle);
                // With true, this expands the job node when it has a report and reloads its
                // children, so a newly created report node exists before the next check.
                UpdateJobNode(jobNode, true);

                // Update the report & group nodes
                if (jobNode.Nodes.Count > 0)
                {
                    // A job node has only its report node as a child, so index 0 is the report.
                    ClashTreeNode reportNode = (ClashTreeNode)jobNode.Nodes[0];
                    UpdateReportNode(reportNode, true);
                }
                else
                {
                    this.SelectedClashNode = jobNode;
                }
            }
        }

        /// <summary>
        /// Does nothing when no job is active, the job cannot be renamed, or its node is not found.
        /// </summary>
        internal void BeginEditActiveJobName()
        {
            JobHandle handle = GetActiveHandle();
            if (null != handle && handle.CanRename())
            {
                ClashTreeNode jobNode = GetJobNodeByJob(handle);
                if (null != jobNode)
                {
                    jobNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Selects the active job's report node only when it is not already selected, so no extra
        /// selection change is triggered. GetActiveReportNode expands the job node as a side
        /// effect.
        /// </summary>
        internal void ActivateReportMode()
        {
            ClashTreeNode reportNode = GetActiveReportNode();
            if (null != reportNode && this.SelectedClashNode != reportNode)
            {
                this.SelectedClashNode = reportNode;
            }
        }


        /// <summary>
        /// Selects the active job's node only when it differs from the current selection.
        /// </summary>
        internal void ActivateJobMode()
        {
            ClashTreeNode jobNode = GetActiveJobNode();
            if (null != jobNode && this.SelectedClashNode != jobNode)
            {
                this.SelectedClashNode = jobNode;
            }
        }

        /// <summary>
        /// The view root cannot be deleted. The model group is removed first, then its node, and
        /// the parent node (a group or the report node) becomes the selection and is rebuilt with
        /// its children.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        internal bool DeleteActiveGroup()
        {
            InterferenceResultGroup activeGroup = GetActiveGroup();
            if (null == activeGroup || activeGroup.IsViewRoot())
            {
                return false;
            }

            ClashTreeNode activeGroupNode = null;
            ClashTreeNode selectionGroupNode = null;
            // The parent node comes back through the second ref argument; for a top-level group it
            // is the active report node.
            if (!GetGroupNode(activeGroup, ref activeGroupNode, ref selectionGroupNode))
            {
                return false;
            }

            activeGroup.Parent.RemoveChildGroup(activeGroup);

            DeleteNode(activeGroupNode);
            SelectedNode = selectionGroupNode;
            if (selectionGroupNode.NodeType == ClashTreeNodeType.Group)
            {
                UpdateGroupNode((ClashTreeNode)selectionGroupNode, true);
            }
            else if (selectionGroupNode.NodeType == ClashTreeNodeType.Report)
            {
                UpdateReportNode((ClashTreeNode)selectionGroupNode, true);
            }

            return true;
        }

        /// <summary>
        /// Creates a child of the active group under a unique default name. Label editing starts
        /// only if the new group's node is found under its parent's node; otherwise the group still
        /// exists but no edit begins.
        /// </summary>
        internal void NewGroup()
        {
            InterferenceResultGroup activeGroup = GetActiveGroup();
            if (null != activeGroup)
            {
                InterferenceResultGroup newGroup = activeGroup.CreateChildGroup();
                newGroup.SetName(InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup(activeGroup));

                ClashTreeNode newGroupNode = null;

                if (GetGroupNode(newGroup, ref newGroupNode))
                {
                    newGroupNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Returns false for null or view root groups, invalid names, groups whose node cannot be
        /// found, and names already used by a sibling. The sibling check includes the group itself,
        /// so renaming to its current name counts as a duplicate.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        internal bool RenameGroup(InterferenceResultGroup group, string newName)
        {
            if (null != group && !group.IsViewRoot())
            {
                if (!InterferenceJobManager.IsValidName(newName))
                {
                    Utility.ShowErrorMessage("Message_InvalidGroupName", "Message_InvalidGroupNameErrorDetails", false, group.GetName());
                    return false;
                }

                ClashTreeNode groupNode = null;
                ClashTreeNode parentGroupNode = null;

                if (!GetGroupNode(group, ref groupNode, ref parentGroupNode))
                {
                    return false;
                }

                ClashTreeNode duplicateNode = GetChildGroupNodeByName(parentGroupNode, newName);
                if (null != duplicateNode)
                {
                    Utility.ShowErrorMessage("Message_DuplicateGroup", "Message_DuplicateGroupErrorDetails", false, newName);
                    return false;
                }

                group.SetName(newName);
                // Only the node's own text and tooltip change here; its children are left alone.
                UpdateGroupNode((ClashTreeNode)groupNode, false);

                return true;
            }

            return false;
        }

        internal void BeginEditActiveGroupName()
        {
            InterferenceResultGroup group = GetActiveGroup();
            if (null != group && !group.IsViewRoot())
            {
                ClashTreeNode groupNode = null;

                if (GetGroupNode(group, ref groupNode))
                {
                    groupNode.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Typed view of SelectedNode; reading it throws if a node that is not a ClashTreeNode is
        /// selected.
        /// </summary>
        internal ClashTreeNode SelectedClashNode
        {
            get
            {
                return (ClashTreeNode)SelectedNode;
            }
            set
            {
                SelectedNode = (TreeNode)value;
            }
        }

        /// <summary>
        /// True when the group is already active or its node is found among the selected node's
        /// children. False when the group's parent is not the active group, or its node is not
        /// found.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        internal bool ActivateChildGroup(InterferenceResultGroup group)
        {
            // First, verify the input group is child group of the active group
            InterferenceResultGroup activeGroup = GetActiveGroup();

            // Activate CELL_FOR_CELL?
            if (group == activeGroup)
            {
                return true;
            }

            // Only a direct child of the active group can be activated. A grandchild, for example,
            // returns false.
            if (group.Parent != activeGroup)
            {
                return false;
            }

            // Locate the node for the child group and set it as the selection
            ClashTreeNode activeGroupNode = (ClashTreeNode)SelectedNode;

            // CR 183036 - Expand the active group before finding child group so you actually find the child group.
            if (!activeGroupNode.IsExpanded)
            {
                // Expanding runs the lazy loader, without which the child nodes searched below may
                // not exist yet.
                activeGroupNode.Expand();
            }

            foreach (TreeNode childNode in activeGroupNode.Nodes)
            {
                if ((InterferenceResultGroup)childNode.Tag == group)
                {
                    SelectedNode = childNode;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the selection up exactly one level. If the parent is the view root, GetGroupNode
        /// maps it to the active report node, which becomes selected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        internal bool ActivateParentGroup(InterferenceResultGroup parentGroup)
        {
            // First, verify the input parentGroup is really the parent group of the active group
            InterferenceResultGroup activeGroup = GetActiveGroup();

            // Activate CELL_FOR_CELL?
            if (parentGroup == activeGroup)
            {
                return true;
            }

            // Activate UP A LEVEL?
            if (activeGroup.Parent != parentGroup)
            {
                return false;
            }

            // Locate the node for the child group and set it as the selection
            ClashTreeNode parentGroupNode = null;

            if (!GetGroupNode(parentGroup, ref parentGroupNode))
            {
                return false;
            }

            SelectedNode = parentGroupNode;

            return true;
        }

        /// <summary>
        /// Child nodes are loaded before the base raises BeforeExpand, so handlers of that event
        /// already see them.
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs args)
        {
            ClashTreeNode clashNode = args.Node as ClashTreeNode;
            if (null != clashNode)
            {
                clashNode.UpdateChildrenBeforeExpand();
            }
            
            base.OnBeforeExpand(args);
        }

        /// <summary>
        /// The base runs first here, then the node may update its children now that it is
        /// collapsed.
        /// </summary>
        protected override void OnAfterCollapse(TreeViewEventArgs args)
        {
            base.OnAfterCollapse(args);

            ClashTreeNode clashNode = args.Node as ClashTreeNode;
            if (null != clashNode)
            {
                clashNode.UpdateChildrenAfterCollapse();
            }
        }

        /// <summary>
        /// Jobs can be renamed in place only when their handle allows it, and groups only when they
        /// are not the view root. Report and root nodes are never editable. Nodes that are not
        /// ClashTreeNode skip the base call, so no BeforeLabelEdit event is raised for them.
        /// </summary>
        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            ClashTreeNode node = e.Node as ClashTreeNode;
            if (null != node)
            {
                switch (node.NodeType)
                {
                    case ClashTreeNodeType.Job:
                        {
                            e.CancelEdit = !((JobHandle)node.Tag).CanRename();
                            break;
                        }
                    case ClashTreeNodeType.Group:
                        {
                            InterferenceResultGroup group = (InterferenceResultGroup)node.Tag;
                            e.CancelEdit = group.IsViewRoot();
                            break;
                        }
                    default:
                        {
                            e.CancelEdit = true;
                            break;
                        }
                }

                base.OnBeforeLabelEdit(e);
            }
        }

        /// <summary>
        /// Order matters: the active job is compared and its events raised first, then the tree is
        /// laid out for job or report mode, then the active group is compared, and the general
        /// selection event comes last.
        /// </summary>
        protected override void OnMultiSelectChanged(MultiSelectTreeViewEventArgs e)
        {
            Refresh();

            JobHandle newHandle = GetActiveHandle();
            if (newHandle != m_previousHandle)
            {
                // Remembering the handle means ActiveJobChanged is raised only when the job really
                // changes, not on each click inside the same job.
                m_previousHandle = newHandle;

                if (null != newHandle)
                {
                    // Records the activation as a key-in; for a job named Pipes the text is
                    // CLASHDETECTION JOB ACTIVATE "Pipes".
                    Utility.JournalKeyin(string.Format("CLASHDETECTION JOB ACTIVATE \"{0}\"", newHandle.GetJob().Name));
                }

                OnActiveJobChanged();
            }


            // Captured before the mode setup, which can load a report and add nodes, so the event
            // reports the group that was active when the selection changed.
            InterferenceResultGroup previousGroup = m_previousGroup;

            ClashTreeNode selectedClashNode = this.SelectedClashNode;
            if (null != selectedClashNode)
            {
                ClashTreeNodeType nodeType = selectedClashNode.NodeType;
                // Selecting the root node changes neither mode.
                switch (nodeType)
                {
                    case ClashTreeNodeType.Report:
                    case ClashTreeNodeType.Group:
                        SetupReportMode();
                        break;

                    case ClashTreeNodeType.Job:
                        SetupJobMode();
                        break;
                }
            }

            // When a report node is selected this is the report's view root, so moving between a
            // report and one of its groups is a group change.
            InterferenceResultGroup newGroup = GetActiveGroup();
            if (newGroup != m_previousGroup)
            {
                m_previousGroup = newGroup;

                if (null != newGroup)
                {
                    Utility.JournalKeyin(string.Format("CLASHDETECTION GROUP ACTIVATE \"{0}\"", newGroup.GetName()));
                }
                OnActiveGroupChanged(previousGroup, newGroup);
            }

            raise_ClashTreeSelectionChanged(this, EventArgs.Empty);

            base.OnMultiSelectChanged(e);
        }

        /// <summary>
        /// The base handles the key first; Delete then goes to the clash tools' delete command with
        /// a null sender.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (Keys.Delete == e.KeyCode)
            {
                m_clashTools.DeleteSelected(null, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Only group nodes can be dragged, only when nested groups are enabled, and only if the
        /// group is the active root group or one of its descendants. The dragged data is a
        /// ClashSelectionSet built from the group.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            ClashTreeNode moveNode = e.Item as ClashTreeNode;

            // Drag-drop of nodes is only supported on groups, and restricted to within nested group mode
            if ( (ClashTreeNodeType.Group == moveNode.NodeType) && ConfigHelper.EnableNestedGroups )
            {
                // Verify the group is within the root group
                InterferenceResultGroup moveGroup = (InterferenceResultGroup)moveNode.Tag;
                if (null != moveGroup)
                {
                    InterferenceResultGroup rootGroup = GetActiveRootGroup();
                    if ( (null != rootGroup) && ((moveGroup == rootGroup) || rootGroup.IsAncestorOf(moveGroup)) )
                    {
                        // Do the drag-n-drop
                        ClashSelectionSet groupSelSet = new ClashSelectionSet(moveGroup);
                        // DoDragDrop returns only when the drag ends, so the drop target is
                        // cleared after the whole operation, whether it was dropped or cancelled.
                        DoDragDrop(groupSelSet, DragDropEffects.Move);

                        m_previousDropTargetNode = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Allows the drag here; each node under the pointer is then checked in OnDragOver.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }
        
        /// <summary>
        /// The node is checked only when it differs from the highlighted target. Rejected nodes
        /// clear m_previousDropTargetNode, so they are checked again on every move, while an
        /// accepted node is checked once and stays highlighted.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            Point pt_abs = new Point(e.X, e.Y);
            // Drag event coordinates are in screen space, and GetNodeAt needs client coordinates.
            Point pt_rel = PointToClient(pt_abs);           
            ClashTreeNode targetNode = GetNodeAt(pt_rel) as ClashTreeNode;
            if (null == targetNode)
            {
                // Not a valid node
                e.Effect = DragDropEffects.None;
                DehiliteDragTarget();
            }
            else if (m_previousDropTargetNode != targetNode)
            {
                // Process the drag-over
                DehiliteDragTarget();

                // Is the target a group?
                InterferenceResultGroup targetGroup = GetGroupFromNode(targetNode);
                if (null == targetGroup)
                {
                    // Not a group
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    // Is the target group the root? Only allowed for tool mode that included the root group
                    InterferenceResultGroup rootGroup = GetActiveRootGroup();
                    // rootGroup may be null when there is no active root, for example when the
                    // selection changed or the drag came from another window.
                    if ( (null == rootGroup) || ((targetGroup != rootGroup) && !rootGroup.IsAncestorOf(targetGroup)) )
                    {
                        e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        // The valid target is highlighted and recorded, so later moves over the
                        // same node skip the checks.
                        e.Effect = e.AllowedEffect;
                        HiliteDragTarget(targetNode);
                    }
                }
            }
        }
        
        /// <summary>
        /// A drop is delivered only when the last OnDragOver left a non-None effect, so the target
        /// was already accepted there. Only data that holds a ClashSelectionSet is added; other
        /// drag data is ignored.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            Point pt_abs = new Point(e.X, e.Y);
            Point pt_rel = PointToClient(pt_abs);
            ClashTreeNode targetNode = GetNodeAt(pt_rel) as ClashTreeNode;

            // Is the drop target still not a valid node?
            if (null == targetNode)
            {
                DehiliteDragTarget();
            }
            else // OnDragOver did the checking on type
            {
                InterferenceResultGroup targetGroup = GetGroupFromNode(targetNode);

                if (null == targetGroup)
                {
                    DehiliteDragTarget();
                }
                else
                {
                    // Add the selection set to the target group
                    ClashSelectionSet groupSelSet = e.Data.GetData(typeof(ClashSelectionSet)) as ClashSelectionSet;
                    if (null != groupSelSet)
                    {
                        // Adding the set to the target group changes the model; the tree refreshes
                        // through the group events this class subscribes to.
                        groupSelSet.AddToGroup(targetGroup);
                    }

                    DehiliteDragTarget();
                }
            }
        }
        
        /// <summary>
        /// Shows an arrow while a move is allowed and the No cursor otherwise.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                Cursor.Current = Cursors.Arrow;
            }
            else
            {
                Cursor.Current = Cursors.No;
            }
        }

        /// <summary>
        /// Cancels the drag once the mouse leaves the bounds of the form that holds the tree. For
        /// example, a point 5 pixels left of the form's client area has X of -5 and cancels.
        /// </summary>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            Form parentForm = FindForm();
            
            Point pt_absScreen = Control.MousePosition;
            Point pt_relForm = parentForm.PointToClient(pt_absScreen);

            if ( (pt_relForm.X < 0) || (pt_relForm.X > parentForm.Size.Width) || (pt_relForm.Y < 0) || (pt_relForm.Y > parentForm.Size.Height) )
            {
                e.Action = DragAction.Cancel;
                DehiliteDragTarget();
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            DehiliteDragTarget();
        }

        /// <summary>
        /// Returns the base class parameters unchanged, so the window is created exactly as in the
        /// base class.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                return base.CreateParams;
            }
        }

        /// <summary>
        /// Each image is stored under the same key that its icon is loaded by, and the ImageKey
        /// values set on nodes below must be one of these keys. Images are 32-bit and sized to the
        /// preferred icon size.
        /// </summary>
        private void SetupImageList()
        {
            ImageList imageList = new ImageList();
            Size iconSize = Utility.GetPreferredIconSize();
            imageList.ImageSize = iconSize;
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.Images.Add(ALLJOBS, MSWinFormUtilities.GetMSIconFromNameAsBitmap(ALLJOBS, iconSize));
            imageList.Images.Add(JOB_LOCALONLY, MSWinFormUtilities.GetMSIconFromNameAsBitmap(JOB_LOCALONLY, iconSize));
            imageList.Images.Add(JOB_LIBRARYONLY, MSWinFormUtilities.GetMSIconFromNameAsBitmap(JOB_LIBRARYONLY, iconSize));
            imageList.Images.Add(JOB_LIBRAYDIFFERENT, MSWinFormUtilities.GetMSIconFromNameAsBitmap(JOB_LIBRAYDIFFERENT, iconSize));
            imageList.Images.Add(JOB_LIBRARYSAME, MSWinFormUtilities.GetMSIconFromNameAsBitmap(JOB_LIBRARYSAME, iconSize));
            imageList.Images.Add(REPORT, MSWinFormUtilities.GetMSIconFromNameAsBitmap(REPORT, iconSize));
            imageList.Images.Add(GROUP_CLOSED, MSWinFormUtilities.GetMSIconFromNameAsBitmap(GROUP_CLOSED, iconSize));
            imageList.Images.Add(GROUP_OPEN, MSWinFormUtilities.GetMSIconFromNameAsBitmap(GROUP_OPEN, iconSize));

            ImageList = imageList;
        }

        /// <summary>
        /// Precondition: the root node exists. With an empty Nodes, the index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private TreeNodeCollection GetJobNodes()
        {
            TreeNode rootNode = Nodes[0];
            return rootNode.Nodes;
        }

        /// <summary>
        /// The sender is the JobHandle whose status changed; it is matched to a node by reference
        /// and only that first matching node is refreshed, without touching its children.
        /// </summary>
        private void JobStatusChanged(Object senderJobHandle, EventArgs unnamed)
        {
            TreeNodeCollection nodeCollection = GetJobNodes();
            foreach (TreeNode node in nodeCollection)
            {
                if (node.Tag != senderJobHandle)
                {
                    continue;
                }

                ClashTreeNode jobNode = node as ClashTreeNode;

                bool updateChildren = false;
                UpdateJobNode(jobNode, updateChildren);

                // ActiveJobStatusChanged is raised only when the changed job is the active one.
                if (GetActiveHandle() == (JobHandle)senderJobHandle)
                {
                    OnActiveJobStatusChanged();
                }

                break;// for
            }
        }

        /// <summary>
        /// A change of active job also counts as a status change, so subscribers of the status
        /// event update as well.
        /// </summary>
        private void OnActiveJobChanged()
        {
            raise_ActiveJobChanged(this, EventArgs.Empty);
            OnActiveJobStatusChanged();
        }

        private void OnActiveJobStatusChanged()
        {
            raise_ActiveJobStatusChanged(this, EventArgs.Empty);
        }

        private void OnActiveGroupChanged(InterferenceResultGroup previousGroup, InterferenceResultGroup activatedGroup)
        {
            raise_ActiveGroupChanged(this, new ActiveGroupChangedEventArgs(previousGroup, activatedGroup));
        }

        /// <summary>
        /// Flags the report view of the active job as changed; with no active job nothing is
        /// flagged.
        /// </summary>
        private void MarkReportViewChanged()
        {
            JobHandle jobHandle = GetActiveHandle();
            if (null != jobHandle)
            {
                jobHandle.MarkReportPropertyChanged(InterferenceReportProperty.ReportView);
            }
        }

        /// <summary>
        /// Lazy loader for job nodes. A report node is added only when the job has a valid report,
        /// so a job node ends up with no children or exactly one.
        /// </summary>
        private void LoadJob(ClashTreeNode parentJobNode)
        {
            JobHandle handle = (JobHandle)parentJobNode.Tag;

            if (null != handle)
            {
                // CR 177708  Performance.  Jobs which contain no results don't need a report node loaded into the tree view
                if (handle.HasValidReport())
                {
                    ClashTreeNode node = CreateReportNode(handle);
                    parentJobNode.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Lazy loader for report nodes. It adds one node per top-level group under the view root,
        /// and nothing when the report is not loaded or not valid.
        /// </summary>
        private void LoadReport(ClashTreeNode parentReportNode)
        {
            JobHandle jobHandle = (JobHandle)parentReportNode.Tag;
            InterferenceReport report = jobHandle.GetReport();
            if (null != report && report.IsValid)
            {
                IEnumerator groupIter = report.View.Root.GetChildGroups().GetEnumerator();
                while (groupIter.MoveNext())
                {
                    InterferenceResultGroup group = (InterferenceResultGroup)groupIter.Current;
                    parentReportNode.Nodes.Add(CreateGroupNode(group));
                }
            }
        }

        /// <summary>
        /// Adds only the direct child groups; deeper levels load when those nodes are expanded in
        /// turn.
        /// </summary>
        private void LoadGroup(ClashTreeNode parentGroupNode)
        {
            InterferenceResultGroup parentGroup = (InterferenceResultGroup)parentGroupNode.Tag;
            if (null != parentGroup)
            {
                IEnumerator groupIter = parentGroup.GetChildGroups().GetEnumerator();
                while (groupIter.MoveNext())
                {
                    InterferenceResultGroup group = (InterferenceResultGroup)groupIter.Current;
                    parentGroupNode.Nodes.Add(CreateGroupNode(group));
                }
            }
        }

        /// <summary>
        /// The root has no load callback; its job children are added directly by the code that
        /// creates jobs.
        /// </summary>
        private ClashTreeNode CreateRootNode()
        {
            ClashTreeNode root = new ClashTreeNode(ClashTreeNodeType.AllJobs);
            root.ForeColor = SystemColors.WindowText;
            root.BackColor = SystemColors.Window;
            root.Text = Utility.GetLocalizedString("Label_AllJobs");
            root.ImageKey = ALLJOBS;
            root.SelectedImageKey = ALLJOBS;

            return root;
        }

        /// <summary>
        /// The handle gets its status handler and the node gets its own context menu before
        /// UpdateJobNode sets text, icon and font from the handle.
        /// </summary>
        private ClashTreeNode CreateJobNode(JobHandle job)
        {
            ClashTreeNode jobNode = new ClashTreeNode(ClashTreeNodeType.Job, new LoadChildrenDelegate(LoadJob), true);
            jobNode.BackColor = SystemColors.Window;

            jobNode.Tag = job;
            EventHandler statusChangedHandler = new EventHandler(JobStatusChanged);
            // This subscription is what lets status changes of the job update its node;
            // DeleteActiveJob removes it before deleting the job.
            job.StatusChanged += statusChangedHandler;

            jobNode.ContextMenuStrip = new ContextMenuStrip();
            // The menu starts empty; its Opening event asks subscribers of JobContextMenuRequested
            // to fill it.
            jobNode.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(JobContextMenuOpening);

            UpdateJobNode(jobNode, false);

            return jobNode;
        }

        /// <summary>
        /// Brings a job node in line with its handle. With updateChildren, it also expands the node
        /// when a report exists and reloads its children while drawing is suspended.
        /// </summary>
        private void UpdateJobNode(ClashTreeNode node, [MarshalAs(UnmanagedType.I1)] bool updateChildren)
        {
            JobHandle jobHandle = (JobHandle)node.Tag;
            node.ToolTipText = jobHandle.GetToolTipText();

            // CR 179605 - Force a full redraw of the treeview to avoid trailing old labels
            if (SelectedClashNode == node)
            {
                DehiliteNode(node);
            }

            if (jobHandle.HasUnsavedChanges())
            {
                node.ForeColor = Color.Blue;
            }
            else
            {
                node.ForeColor = this.ForeColor;
            }

            if (SelectedClashNode == node)
            {
                // Causes full redraw of node label to avoid trailing text from previous draw
                HiliteNode(node);
            }

            // Icon choice: not local gives JOB_LIBRARYONLY; local but not in the library gives
            // JOB_LOCALONLY; in both places gives JOB_LIBRAYDIFFERENT or JOB_LIBRARYSAME,
            // depending on whether the two copies differ.
            if (!jobHandle.IsLocal())
            {
                node.ImageKey = JOB_LIBRARYONLY;
            }
            else if (!jobHandle.IsLibrary())
            {
                node.ImageKey = JOB_LOCALONLY;
            }
            else
            {
                string imageKey;
                if (jobHandle.IsDifferentFromLibrary())
                {
                    imageKey = JOB_LIBRAYDIFFERENT;
                }
                else
                {
                    imageKey = JOB_LIBRARYSAME;
                }

                node.ImageKey = imageKey;
            }

            node.SelectedImageKey = node.ImageKey;

            Font newFont;
            // Local jobs are shown in bold, library-only jobs in the tree's normal font.
            if (jobHandle.IsLocal())
            {
                newFont = new Font(Font, FontStyle.Bold);
            }
            else
            {
                newFont = Font;
            }
            node.NodeFont = newFont;

            bool hasReport = jobHandle.HasValidReport();
            // Shows the expand marker only when a report exists, which matches what LoadJob would
            // add.
            node.SetHasChildren(hasReport);

            if (updateChildren)
            {
                // BeginUpdate and EndUpdate stop redrawing while the children are rebuilt,
                // avoiding flicker.
                BeginUpdate();
                if (hasReport)
                {
                    node.Expand();
                }
                node.UpdateChildren();
                EndUpdate();
            }

            // EnsureVisible expands collapsed ancestors and scrolls the node into view.
            node.EnsureVisible();

            node.Text = jobHandle.GetJob().Name;
        }

        /// <summary>
        /// Report nodes carry the JobHandle, not the report, so the report is read through the
        /// handle whenever it is needed.
        /// </summary>
        private ClashTreeNode CreateReportNode(JobHandle job)
        {
            ClashTreeNode node = new ClashTreeNode(ClashTreeNodeType.Report, new LoadChildrenDelegate(LoadReport), true);
            node.Text = Utility.GetLocalizedString("Text_ReportNodeLabel");
            // The tooltip says the report is not loaded until UpdateReportNode loads the report
            // and replaces it.
            node.ToolTipText = Utility.GetLocalizedString("ReportNotLoaded_ToolTip");
            node.ForeColor = SystemColors.WindowText;
            node.BackColor = SystemColors.Window;
            node.ImageKey = REPORT;
            node.SelectedImageKey = REPORT;
            node.Tag = job;
            node.ContextMenuStrip = new ContextMenuStrip();
            node.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ReportContextMenuOpening);

            node.EnsureVisible();

            return node;
        }

        /// <summary>
        /// Loads the report on first use when the job has a valid one. Children are rebuilt when
        /// requested or when the report has just been loaded.
        /// </summary>
        private void UpdateReportNode(ClashTreeNode node, [MarshalAs(UnmanagedType.I1)] bool updateChildren)
        {
            JobHandle jobHandle = (JobHandle)node.Tag;

            bool reportHasBeenLoaded = false;
            if (!jobHandle.IsReportLoaded() && jobHandle.HasValidReport())
            {
                jobHandle.LoadReport();
                reportHasBeenLoaded = true;
            }

            if (updateChildren || reportHasBeenLoaded)
            {
                InterferenceReport report = jobHandle.GetReport();

                bool hasResults = false;
                if (null != report && report.IsValid)
                {
                    // The report has results when its view root has at least one child group.
                    hasResults = 0 < report.View.Root.GetChildGroups().Count;
                }

                node.ToolTipText = report.GetToolTipText();
                node.SetHasChildren(hasResults);

                BeginUpdate();
                if (hasResults)
                {
                    node.Expand();
                }
                node.UpdateChildren();
                EndUpdate();

                // Subscribing to the view root routes changes to top-level groups back to this
                // node, because GetGroupNode maps the view root to the active report node.
                SubscribeToGroupEvents(report.View.Root);
            }

            node.EnsureVisible();
        }

        /// <summary>
        /// The label set here is replaced with the group name by UpdateGroupNode before the node is
        /// returned. Subscribing here means each group shown in the tree reports its own changes.
        /// </summary>
        private ClashTreeNode CreateGroupNode(InterferenceResultGroup group)
        {
            ClashTreeNode node = new ClashTreeNode(ClashTreeNodeType.Group, new LoadChildrenDelegate(LoadGroup), true);
            node.Text = Utility.GetLocalizedString("Text_ReportNodeLabel");
            node.ForeColor = SystemColors.WindowText;
            node.BackColor = SystemColors.Window;
            node.Tag = group;
            node.ContextMenuStrip = new ContextMenuStrip();
            node.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(GroupContextMenuOpening);

            SubscribeToGroupEvents(group);

            UpdateGroupNode(node, false);

            return node;
        }

        /// <summary>
        /// Only child groups count as children; results inside a group never create nodes.
        /// </summary>
        private void UpdateGroupNode(ClashTreeNode node, [MarshalAs(UnmanagedType.I1)] bool updateChildren)
        {
            InterferenceResultGroup group = (InterferenceResultGroup)node.Tag;
            node.Text = group.GetName();
            node.ToolTipText = group.GetToolTipText();
            // Every group node gets the closed folder icon, whether it is expanded or not.
            node.ImageKey = GROUP_CLOSED;
            node.SelectedImageKey = node.ImageKey;

            bool hasChildGroups = 0 < group.GetChildGroups().Count;
            node.SetHasChildren(hasChildGroups);

            if (updateChildren)
            {
                BeginUpdate();
                node.UpdateChildren();
                EndUpdate();
            }

            node.EnsureVisible();
        }

        /// <summary>
        /// When the job also exists in the library, a separate node for the library copy is added
        /// so it stays visible next to the changed local job.
        /// </summary>
        private void ExposeOverriddenLibraryJob(JobHandle handle)
        {
            // When jobs are modified (saved or renamed), the library version of the job is exposed (readonly)
            if (handle.IsLibrary())
            {
                // The library copy is looked up by the job's current name, which is why
                // RenameActiveJob calls this before setting the new name.
                InterferenceJob libJob = InterferenceJobManager.GetJobFromLibrary(handle.GetJob().Name);
                if (null != libJob)
                {
                    JobHandle libJobHandle = new JobHandle(libJob, m_StorageSynchronizer);
                    Nodes[0].Nodes.Add(CreateJobNode(libJobHandle));

                    // After its node is created, the library job object is disposed if it
                    // implements IDisposable.
                    IDisposable disposableJob = libJob as IDisposable;
                    if (null != disposableJob)
                    {
                        disposableJob.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Splits a name that ends in a number in parentheses. For "Job (3)" it returns "Job" and
        /// writes 3; for "Job" it returns the input unchanged and writes 0. The pointer must be
        /// valid for writing.
        /// </summary>
        private unsafe string ExtractNameAndNumber(int* numberOut, string input)
        {
            *numberOut = 0;
            // The name is everything before the whitespace that comes before the final
            // parenthesised digits.
            Match nameNumberMatch = Regex.Match(input, @"(?<name>.+)\s+\((?<number>\d+)\)$");
            if (!nameNumberMatch.Success)
            {
                return input;
            }

            *numberOut = int.Parse(nameNumberMatch.Groups["number"].Value);
            return nameNumberMatch.Groups["name"].Value;
        }

        /// <summary>
        /// Matches by handle reference and returns null when no node holds the handle.
        /// </summary>
        private ClashTreeNode GetJobNodeByJob(JobHandle job)
        {
            IEnumerator childIter = Nodes[0].Nodes.GetEnumerator();
            while (childIter.MoveNext())
            {
                TreeNode child = (TreeNode)childIter.Current;
                if ((JobHandle)child.Tag == job)
                {
                    return (ClashTreeNode)child;
                }
            }

            return null;
        }

        /// <summary>
        /// Case-sensitive exact match returning the first node. When an exposed library copy shares
        /// a name with the local job, the one first in sorted order is returned.
        /// </summary>
        private ClashTreeNode GetJobNodeByName(string name)
        {
            IEnumerator childIter = Nodes[0].Nodes.GetEnumerator();
            while (childIter.MoveNext())
            {
                TreeNode child = (TreeNode)childIter.Current;
                if (((JobHandle)child.Tag).GetJob().Name.Equals(name))
                {
                    return (ClashTreeNode)child;
                }
            }

            return null;
        }

        /// <summary>
        /// Null when nothing job-related is selected.
        /// </summary>
        private ClashTreeNode GetActiveJobNode()
        {
            JobHandle activeJob = GetActiveHandle();
            if (null == activeJob)
            {
                return null;
            }

            return GetJobNodeByJob(activeJob);
        }

        /// <summary>
        /// Expands the active job node so its lazily loaded report node exists. It returns null
        /// when there is no active job or the job has no report.
        /// </summary>
        private ClashTreeNode GetActiveReportNode()
        {
            ClashTreeNode jobNode = GetActiveJobNode();
            if (null == jobNode)
            {
                return null;
            }

            if (!jobNode.IsExpanded)
            {
                jobNode.Expand();
            }
            
            // CR 177708 Performance. Jobs which contain no results don't need a report node loaded into the tree.
            if (jobNode.Nodes.Count == 0)
            {
                return null;
            }

            return (ClashTreeNode)jobNode.Nodes[0];
        }

        /// <summary>
        /// Expands the root and every job, then fully expands the active report and collapses every
        /// other report. The active report is rebuilt and expanded only if it was collapsed, so
        /// reselecting inside an open report keeps its state.
        /// </summary>
        private void SetupReportMode()
        {
            ClashTreeNode activeReportNode = GetActiveReportNode();

            ClashTreeNode rootNode = (ClashTreeNode)Nodes[0];
            if (!rootNode.IsExpanded)
            {
                rootNode.Expand();
            }

            IEnumerator jobIter = rootNode.Nodes.GetEnumerator();
            while (jobIter.MoveNext())
            {
                TreeNode jobNode = (TreeNode)jobIter.Current;
                if (!jobNode.IsExpanded)
                {
                    jobNode.Expand();
                }

                if (0 < jobNode.Nodes.Count)
                {
                    ClashTreeNode reportNode = (ClashTreeNode)jobNode.Nodes[0];
                    if (reportNode == activeReportNode)
                    {
                        if (!reportNode.IsExpanded)
                        {
                            UpdateReportNode(reportNode, true);
                            // ExpandAll opens every level below the report, which loads each group
                            // subtree through its lazy loader.
                            reportNode.ExpandAll();
                        }
                    }
                    else
                    {
                        reportNode.Collapse();
                    }
                }
            }

            // The event is raised only on a real switch; m_mode is then stored either way.
            if (m_mode != ClashTreeViewMode.ReportMode)
            {
                raise_TreeViewModeChanged(this, new ClashTreeViewModeChangedEventArgs(ClashTreeViewMode.ReportMode));
            }

            m_mode = ClashTreeViewMode.ReportMode;
        }

        /// <summary>
        /// Like report mode, but the active report keeps whatever expanded state it has while every
        /// other report node is collapsed.
        /// </summary>
        private void SetupJobMode()
        {
            TreeNode activeReportNode = GetActiveReportNode();

            TreeNode rootNode = Nodes[0];
            if (!rootNode.IsExpanded)
            {
                rootNode.Expand();
            }

            IEnumerator jobIter = rootNode.Nodes.GetEnumerator();
            while (jobIter.MoveNext())
            {
                TreeNode jobNode = (TreeNode)jobIter.Current;
                if (!jobNode.IsExpanded)
                {
                    jobNode.Expand();
                }

                if (0 < jobNode.Nodes.Count)
                {
                    TreeNode reportNode = jobNode.Nodes[0];
                    if (reportNode != activeReportNode)
                    {
                        reportNode.Collapse();
                    }
                }
            }

            if (m_mode != ClashTreeViewMode.JobMode)
            {
                raise_TreeViewModeChanged(this, new ClashTreeViewModeChangedEventArgs(ClashTreeViewMode.JobMode));
            }

            m_mode = ClashTreeViewMode.JobMode;
        }

        /// <summary>
        /// The menu passed on is the selected node's. A subscriber can fill it or set Cancel, and
        /// Cancel is copied back so the menu can be stopped from opening.
        /// </summary>
        private void JobContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs args)
        {
            ClashContextMenuRequestedEventArgs requestedArgs = new ClashContextMenuRequestedEventArgs(SelectedNode.ContextMenuStrip);
            raise_JobContextMenuRequested(this, requestedArgs);
            args.Cancel = requestedArgs.Cancel;
        }

        private void ReportContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs args)
        {
            ClashContextMenuRequestedEventArgs requestedArgs = new ClashContextMenuRequestedEventArgs(SelectedNode.ContextMenuStrip);
            raise_ReportContextMenuRequested(this, requestedArgs);
            args.Cancel = requestedArgs.Cancel;
        }

        private void GroupContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs args)
        {
            ClashContextMenuRequestedEventArgs requestedArgs = new ClashContextMenuRequestedEventArgs(SelectedNode.ContextMenuStrip);
            raise_GroupContextMenuRequested(this, requestedArgs);
            args.Cancel = requestedArgs.Cancel;
        }

        /// <summary>
        /// Changes to child groups rebuild the parent's child nodes; changes to results only
        /// refresh the node itself, since results have no nodes.
        /// </summary>
        private void AddedOrRemovedChildGroups(object sender, GroupEventArgs args)
        {
            AddedOrRemovedChildren(sender, true);
        }

        private void AddedOrRemovedChildResults(object sender, ResultEventArgs args)
        {
            AddedOrRemovedChildren(sender, false);
        }

        /// <summary>
        /// The sender is the group whose children changed. When its node is not found, nothing
        /// happens and the report view is not marked as changed.
        /// </summary>
        private void AddedOrRemovedChildren(object sender, [MarshalAs(UnmanagedType.I1)]bool updateChildren)
        {
            ClashTreeNode parentGroupNode = null;

            InterferenceResultGroup modifiedParentGroup = (InterferenceResultGroup)sender;
            if (GetGroupNode(modifiedParentGroup, ref parentGroupNode))
            {
                if (parentGroupNode.NodeType == ClashTreeNodeType.Group)
                {
                    UpdateGroupNode(parentGroupNode, updateChildren);
                }
                else if (parentGroupNode.NodeType == ClashTreeNodeType.Report)
                {
                    UpdateReportNode(parentGroupNode, updateChildren);
                }

                // The parent is expanded so the change is visible to the user.
                if (!parentGroupNode.IsExpanded)
                {
                    parentGroupNode.Expand();
                }

                MarkReportViewChanged();
            }
        }

        /// <summary>
        /// Only a change of the Name property is checked for duplicates among siblings. Any other
        /// property change, and an accepted rename, marks the report view as changed.
        /// </summary>
        private void GroupPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
        {
            ClashTreeNode modifiedGroupNode = null;
            ClashTreeNode parentGroupNode = null;

            string propertyName = args.PropertyValue.Property.Name;
            if (0 == string.Compare(propertyName, "Name"))
            {
                // The sender is the EC instance of the group; its ReferenceObject is the group
                // itself.
                InterferenceResultGroup modifiedGroup = (InterferenceResultGroup)((IECInstance)sender).ReferenceObject;

                // At this point, changes to input objects are already applied so we need to get the tree nodes also - use the
                // modified group.
                if (!GetGroupNode(modifiedGroup, ref modifiedGroupNode, ref parentGroupNode))
                {
                    return;
                }

                // Verify the new name isn't same as an existing group in the same tree level
                string newGroupName = modifiedGroup.GetName();
                // The node's Text still holds the old name at this point, which is what the revert
                // below restores. For example, with siblings "A" and "B", renaming B to "A" shows
                // an error and sets B's name back to "B".
                IEnumerator childGroupIter = parentGroupNode.Nodes.GetEnumerator();
                while (childGroupIter.MoveNext())
                {
                    ClashTreeNode childNode = (ClashTreeNode)((TreeNode)childGroupIter.Current);
                    InterferenceResultGroup childGroup = (InterferenceResultGroup)childNode.Tag;
                    if (childGroup.GetName().Equals(newGroupName))
                    {
                        if (childGroup != modifiedGroup)
                        {
                            Utility.ShowErrorMessage("Message_DuplicateGroup", "Message_DuplicateGroupErrorDetails", false, newGroupName);

                            // Set the name back to start (by firing this event again)
                            if (newGroupName != modifiedGroupNode.Text)
                            {
                                modifiedGroup.SetName(modifiedGroupNode.Text);
                            }

                            return;
                        }
                    }
                }

                UpdateGroupNode(modifiedGroupNode, false);
                // Sorting again keeps siblings in alphabetical order after the new name is shown.
                Sort();
            }

            MarkReportViewChanged();
        }

        /// <summary>
        /// Removing before adding leaves exactly one subscription per handler, even though
        /// UpdateReportNode and CreateGroupNode call this again for the same group. This works only
        /// because the same delegate instances from the fields are used each time.
        /// </summary>
        private void SubscribeToGroupEvents(InterferenceResultGroup group)
        {
            group.AddedChildGroups -= m_addedChildGroupsEventHandler;
            group.AddedChildGroups += m_addedChildGroupsEventHandler;

            group.RemovedChildGroups -= m_removedChildGroupsEventHandler;
            group.RemovedChildGroups += m_removedChildGroupsEventHandler;

            group.AddedChildResults -= m_addedChildResultsEventHandler;
            group.AddedChildResults += m_addedChildResultsEventHandler;

            group.RemovedChildResults -= m_removedChildResultsEventHandler;
            group.RemovedChildResults += m_removedChildResultsEventHandler;

            group.PropertyValueChanged -= m_groupPropertyValueChangedHandler;
            group.PropertyValueChanged += m_groupPropertyValueChangedHandler;
        }

        /// <summary>
        /// Same lookup without returning the parent node.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool GetGroupNode(InterferenceResultGroup group, ref ClashTreeNode groupNode)
        {
            ClashTreeNode parentNode = null;
            return GetGroupNode(group, ref groupNode, ref parentNode);
        }

        /// <summary>
        /// Walks up through the group's parents until it reaches the view root, which maps to the
        /// active report node, then searches each level's loaded children by Tag. For C under B
        /// under top-level A, it resolves the report node, then A, B and C in turn.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool GetGroupNode(InterferenceResultGroup group, ref ClashTreeNode groupNode, ref ClashTreeNode parentGroupNode)
        {
            // CR 184458
            if (group.IsViewRoot())
            {
                // Actually, the view root doesn't have a set of nodes in the tree view - it's the rep/grp node pair that represents that view root
                groupNode = GetActiveReportNode();
                parentGroupNode = null;
                return true;
            }

            // The parent's own parent node is not needed at this level, so the two-argument
            // overload is used.
            InterferenceResultGroup parentGroup = group.Parent;
            if (!GetGroupNode(parentGroup, ref parentGroupNode))
            {
                return false;
            }

            IEnumerator childGroupIter = parentGroupNode.Nodes.GetEnumerator();
            while (childGroupIter.MoveNext())
            {
                TreeNode childNode = (TreeNode)childGroupIter.Current;
                if ((InterferenceResultGroup)childNode.Tag == group)
                {
                    groupNode = (ClashTreeNode)childNode;
                    return true;
                }
            }

            // A group outside the active report, or one under a node whose children were never
            // loaded, is not found; both outputs are then null.
            groupNode = null;
            parentGroupNode = null;
            return false;
        }

        /// <summary>
        /// Case-sensitive exact match among the direct children; returns the first match or null.
        /// </summary>
        private ClashTreeNode GetChildGroupNodeByName(ClashTreeNode parentNode, string name)
        {
            IEnumerator childGroupIter = parentNode.Nodes.GetEnumerator();
            while (childGroupIter.MoveNext())
            {
                TreeNode childNode = (TreeNode)childGroupIter.Current;
                InterferenceResultGroup childGroup = (InterferenceResultGroup)childNode.Tag;
                if (childGroup.GetName().Equals(name))
                {
                    return (ClashTreeNode)childNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Recording the node lets DehiliteDragTarget clear the highlight later and lets OnDragOver
        /// skip checking a node it has already accepted.
        /// </summary>
        private void HiliteDragTarget(ClashTreeNode targetNode)
        {
            HiliteNode(targetNode);
            m_previousDropTargetNode = targetNode;
        }

        /// <summary>
        /// The selected node keeps its highlight, so only a drop target that is not the selection
        /// is unhighlighted.
        /// </summary>
        private void DehiliteDragTarget()
        {
            if (null != m_previousDropTargetNode)
            {
                ClashTreeNode previousDropTargetNode = m_previousDropTargetNode;
                if (previousDropTargetNode != SelectedClashNode)
                {
                    DehiliteNode(previousDropTargetNode);
                }
            }

            m_previousDropTargetNode = null;
        }

        /// <summary>
        /// The root of the active group's tree; drag and drop stays inside it. Null when no group
        /// is active.
        /// </summary>
        private InterferenceResultGroup GetActiveRootGroup()
        {
            InterferenceResultGroup activeGroup = GetActiveGroup();
            if (null == activeGroup)
            {
                return null;
            }

            return activeGroup.GetRootGroup();
        }

        /// <summary>
        /// Group nodes give their group, report nodes give their view root, and job or root nodes
        /// give null.
        /// </summary>
        private InterferenceResultGroup GetGroupFromNode(ClashTreeNode targetNode)
        {
            InterferenceResultGroup targetGroup = null;
            if (ClashTreeNodeType.Group == targetNode.NodeType)
            {
                targetGroup = (InterferenceResultGroup)targetNode.Tag;
            }
            else if (ClashTreeNodeType.Report == targetNode.NodeType)
            {
                // A report node maps to its view root. A report that is not loaded yields null.
                InterferenceReport report = ((JobHandle)targetNode.Tag).GetReport();
                if (null != report)
                {
                    targetGroup = report.View.Root;
                }
            }

            return targetGroup;
        }

        /// <summary>
        /// Shared by every job handle the tree creates; ReloadAllJobs replaces it.
        /// </summary>
        StorageSynchronizer m_StorageSynchronizer;

        /// <summary>
        /// The last job and group seen by OnMultiSelectChanged, used to raise change events only
        /// when the value really changes.
        /// </summary>
        JobHandle m_previousHandle;
        InterferenceResultGroup m_previousGroup;

        const string ALLJOBS = "Clash"; // Alias for icon name
        const string JOB_LOCALONLY = "Library"; // Alias for icon name
        const string JOB_LIBRARYONLY = "LibraryAvailable"; // Alias for icon name
        const string JOB_LIBRAYDIFFERENT = "LibraryDifferent"; // Alias for icon name
        const string JOB_LIBRARYSAME = "LibraryMatch"; // Alias for icon name
        const string REPORT = "ClashReport"; // Alias for icon name
        const string GROUP_CLOSED = "FolderClosed"; // Alias for icon name
        const string GROUP_OPEN = "FolderOpen"; // Alias for icon name

        /// <summary>
        /// The last mode set up, so TreeViewModeChanged is raised only on a switch.
        /// </summary>
        ClashTreeViewMode m_mode;
        ClashTools m_clashTools;

        /// <summary>
        /// The node highlighted as drop target during a drag; null when none is.
        /// </summary>
        ClashTreeNode m_previousDropTargetNode;

        /// <summary>
        /// Receives property change notices and handles out-of-memory failures for the tree.
        /// </summary>
        InterferenceManagerDialog m_parentDialog;

        /// <summary>
        /// Created once in the constructor and reused so SubscribeToGroupEvents can unsubscribe the
        /// same instances.
        /// </summary>
        private GroupEventHandler m_addedChildGroupsEventHandler;
        private GroupEventHandler m_removedChildGroupsEventHandler;
        private ECPropertyValueChangedHandler m_groupPropertyValueChangedHandler;

        private ResultEventHandler m_addedChildResultsEventHandler;
        private ResultEventHandler m_removedChildResultsEventHandler;
    };
}
