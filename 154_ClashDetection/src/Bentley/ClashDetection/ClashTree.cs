/*
 * Shows clash-detection jobs as a tree with a single All Jobs root at Nodes[0]. Its children are
 * job nodes tagged with a JobHandle, each with at most one report node tagged with the same
 * handle, and below that group nodes tagged with InterferenceResultGroup that mirror the report
 * view's group hierarchy. Children are built on demand through the LoadJob, LoadReport and
 * LoadGroup delegates, and the Update*Node methods refresh text, icons, tooltips and child state.
 * Each selection change recomputes the active job and group, switches between job mode and report
 * mode, journals the activation and raises events for the owning dialog. Changes made elsewhere
 * come back through the job StatusChanged and group child and property events, and group nodes can
 * be dragged onto groups within the active report. Many members index Nodes[0], so the root node
 * must exist before jobs are created, looked up or saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Bentley.MstnPlatformNET;
using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation.WinForms.Controls;
using Bentley.ECObjects.Schema;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// ClashTreeView Tree View control with support for drag and drop of result groups
    /// </summary>
    public unsafe partial class ClashTree : MultiSelectTreeView
    {
        // Owner
        private StorageSynchronizer m_StorageSynchronizer = null;
        /// <summary>
        /// Last active job seen by OnMultiSelectChanged, compared by reference so ActiveJobChanged
        /// is raised and journaled only when the active handle really differs from the one before.
        /// </summary>
        private JobHandle m_previousHandle = null;
        /// <summary>
        /// Last active group seen by OnMultiSelectChanged; it is passed as the previous group in
        /// ActiveGroupChanged before being overwritten with the new one.
        /// </summary>
        private InterferenceResultGroup m_previousGroup = null;
        /// <summary>
        /// Current display mode; SetupReportMode and SetupJobMode compare against it so
        /// TreeViewModeChanged fires only on a transition, not on every selection inside the same
        /// mode.
        /// </summary>
        private ClashTreeViewMode m_mode = ClashTreeViewMode.None;
        /// <summary>
        /// Owning dialog, told about renames, library updates and out-of-memory failures during
        /// save or duplicate.
        /// </summary>
        private InterferenceManagerDialog m_parentDialog = null;
        private ClashTools m_clashTools = null;
        /// <summary>
        /// Node currently hilited as a drop target; OnDragOver skips re-evaluation while the
        /// pointer stays over it, and DehiliteDragTarget uses it to undo the hilite.
        /// </summary>
        private ClashTreeNode m_previousDropTargetNode = null;
        /// <summary>
        /// The group event delegates are built once in the constructor so SubscribeToGroupEvents
        /// can remove and then add the same instances, which keeps a group that is subscribed again
        /// from getting a second copy of each handler.
        /// </summary>
        private GroupEventHandler m_addedChildGroupsEventHandler;
        private GroupEventHandler m_removedChildGroupsEventHandler;
        private Bentley.ECObjects.Instance.ECPropertyValueChangedHandler m_groupPropertyValueChangedHandler;
        private ResultEventHandler m_addedChildResultsEventHandler;
        private ResultEventHandler m_removedChildResultsEventHandler;

        // Constants
        private const string ALLJOBS = "Clash";
        /// <summary>
        /// Each key names both the icon fetched in SetupImageList and the ImageList entry it is
        /// stored under, so node ImageKey values must use these exact constants.
        /// </summary>
        private const string JOB_LOCALONLY = "Library";
        private const string JOB_LIBRARYONLY = "LibraryAvailable";
        private const string JOB_LIBRAYDIFFERENT = "LibraryDifferent";
        private const string JOB_LIBRARYSAME = "LibraryMatch";
        private const string REPORT = "ClashReport";
        private const string GROUP_CLOSED = "FolderClosed";
        private const string GROUP_OPEN = "FolderOpen";

        #region Constructors

        /// <summary>
        /// Clash Tree constructor.
        /// </summary>
        /// <param name="parentDialog">Clash reference.</param>
        internal ClashTree (InterferenceManagerDialog parentDialog, ClashTools clashTools)
        {
            // Both references are kept for the life of the control: the dialog receives
            // notifications and the tools object handles the Delete key.
            m_parentDialog = parentDialog;
            m_clashTools = clashTools;
            // The flag turns true only after every setup step has run; if any step throws, the
            // finally block disposes the control before the exception propagates out of the
            // constructor.
            bool initializing = false;
            try
            {
                // Init VS properties
                this.AllowDrop = true;
                // Single selection only; GetActiveHandle and GetActiveGroup read SelectedNode
                // alone, so only one node decides the active job and group.
                this.AllowMultiSelect = false;
                this.AutoScroll = false;
                this.BaseShiftModifierNode = null;
                this.Dock = DockStyle.Fill;
                this.DropTarget = null;
                this.ForeColor = System.Drawing.SystemColors.WindowText;
                this.FullRowSelect = true;
                this.HotTracking = false;

                // ImageList (order is significant)
                SetupImageList();
                // Label editing is enabled for the whole tree, but OnBeforeLabelEdit cancels it
                // for the root, report nodes, the view root group and jobs that cannot be renamed.
                this.LabelEdit = true;
                this.Name = "ClashTreeView";
                this.SelectNodesMustHaveSameParent = true;
                this.ShowLines = false;
                this.ShowNodeToolTips = true;
                this.ShowRootLines = false;
                // Nodes are ordered by text; DeleteActiveJob and GroupPropertyValueChanged call
                // Sort again after removals and renames so order stays by name.
                this.Sorted = true;

                // Setup drag and drop
                this.AllowDrop = true;

                // Every JobHandle created by this tree shares this synchronizer; ReloadAllJobs
                // replaces it, so handles created after a reload get the new one.
                m_StorageSynchronizer = new StorageSynchronizer (ToolContext.Instance);

                // Added and removed events of each kind share one method; group changes end in a
                // refresh with children rebuilt, result changes in a refresh of the node alone.
                m_addedChildGroupsEventHandler = new GroupEventHandler (this.AddedOrRemovedChildGroups);
                m_removedChildGroupsEventHandler = new GroupEventHandler (this.AddedOrRemovedChildGroups);
                m_addedChildResultsEventHandler = new ResultEventHandler (this.AddedOrRemovedChildResults);
                m_removedChildResultsEventHandler = new ResultEventHandler (this.AddedOrRemovedChildResults);
                m_groupPropertyValueChangedHandler = new Bentley.ECObjects.Instance.ECPropertyValueChangedHandler (this.GroupPropertyValueChanged);

                initializing = true;
            }
            finally
            {
                // Runs when a setup step above threw, so the partly set up control is disposed
                // instead of being left to the caller.
                if (!initializing)
                    this.Dispose (true);
            }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Returns true if any job has unsaved changes.
        /// </summary>
        /// <returns>True if any job has unsaved changes.</returns>
        internal bool HasUnsavedJobs ()
        {
            // Guards the empty tree because GetJobNodes indexes Nodes[0]; with no root node the
            // answer is false.
            if (this.Nodes != null)
            {
                if (this.Nodes.Count != 0)
                {
                    foreach (ClashTreeNode node in GetJobNodes ())
                    {
                        // Every child of the root is a job node, so each Tag is a JobHandle; the
                        // first handle with unsaved changes ends the scan.
                        JobHandle job = (JobHandle)node.Tag;
                        if (job.HasUnsavedChanges ())
                            return true;
                    }
                }
            }
            return false;
        }


        #endregion

        #region Job Logic
        /// <summary>
        /// Save all jobs that have unsaved changes.
        /// </summary>
        internal void SaveAllJobs ()
        {
            // Unlike HasUnsavedJobs this does not check for an empty tree, so the root node must
            // exist; only handles reporting unsaved changes are saved.
            foreach (ClashTreeNode node in GetJobNodes ())
            {
                JobHandle handle = (JobHandle)node.Tag;
                if (handle.HasUnsavedChanges ())
                    handle.Save ();
            }
        }

        /// <summary>
        /// Unload all loaded jobs.
        /// </summary>
        internal void UnloadAllJobs ()
        {
            // With no root there is nothing to detach or clear.
            if (this.Nodes.Count != 0)
            {
                // Detaches JobStatusChanged from each handle before the nodes go away so handles
                // that outlive the tree stop calling back into it; a new delegate removes the old
                // one because delegates compare by target and method.
                foreach (ClashTreeNode node in this.Nodes [0].Nodes)
                    ((JobHandle)(node.Tag)).StatusChanged -= new EventHandler (this.JobStatusChanged);

                this.ClearNodes ();     // Removes the All Jobs node
            }
        }

        /// <summary>
        /// Reload all jobs.
        /// </summary>
        internal void ReloadAllJobs ()
        {
            // Order matters: old nodes and subscriptions are dropped first, then the new root is
            // added so Nodes[0] exists before LoadAllJobs fills it.
            UnloadAllJobs ();
            ClashTreeNode node = this.CreateRootNode ();
            this.Nodes.Add (node);
            // A fresh synchronizer is created before loading so every reloaded handle gets the new
            // instance.
            m_StorageSynchronizer = new StorageSynchronizer (ToolContext.Instance);
            LoadAllJobs (node);
        }

        /// <summary>
        /// Returns a job handle for the specified job, wrapping it if necessary.
        /// </summary>
        /// <param name="job">Job.</param>
        /// <returns>Job handle for the specified job.</returns>
        private JobHandle GetHandle (InterferenceJob job)
        {
            // Matches by name rather than by object, so the handle returned is the first job node
            // whose job has the same name.
            string name = job.Name;
            return GetHandle (name);
        }

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <returns></returns>
        internal JobHandle GetHandle (string name)
        {
            foreach (ClashTreeNode node in GetJobNodes ())
            {
                JobHandle handle = (JobHandle)node.Tag;
                // Plain string Equals is ordinal and case-sensitive, so "Job" and "job" do not
                // match; null comes back when no job node has the name.
                if (handle.GetJob ().Name.Equals (name))
                    return handle;
            }
            return null;
        }

        /// <summary>
        /// Creates and activates a new job.
        /// </summary>
        internal void NewJob ()
        {
            // The untitled name is created, activated and then opened for label editing so the
            // user can type a real name at once.
            String name = InterferenceJobManager.GetUntitledName ();
            this.NewJob (name);
            // Works because NewJob(name) has already selected the new node, making it the active
            // job.
            this.BeginEditActiveJobName ();
        }

        /// <summary>
        /// Create a new job with the specified name.
        /// </summary>
        /// <param name="name">Name.</param>
        internal void NewJob (String name)
        {
            // SetActiveJob below must look up this same numbered name, not the requested one, or
            // it would show the missing-job error.
            String numberedName = GetNumberedJobName (name);
            JobHandle job = new JobHandle (numberedName, m_StorageSynchronizer);
            // The new node goes under the All Jobs root; CreateJobNode also subscribes to the
            // handle's StatusChanged.
            this.Nodes [0].Nodes.Add (CreateJobNode (job));
            SetActiveJob (numberedName);
            // NewJobCreated is raised after the new node is already selected.
            if (null != NewJobCreated)
                NewJobCreated (this, EventArgs.Empty);
        }

        /// <summary>
        /// Rename the current job.
        /// </summary>
        /// <param name="newName">NewName.</param>
        internal void RenameActiveJob (String newName)
        {
            // Checks run in order: rename allowed, name valid, name not used by another job node;
            // the first that fails shows its error and nothing changes.
            JobHandle handle = this.GetActiveHandle ();
            if (null != handle)
            {
                if (!handle.CanRename())
                {
                    Utility.ShowErrorMessage ("Message_InvalidAction", "Message_CannotRenameJobErrorDetails", false, handle.GetJob ().Name);
                }
                else if (!InterferenceJobManager.IsValidName(newName))
                {
                    // The error detail shows the job's current name, not the rejected new name.
                    Utility.ShowErrorMessage ("Message_InvalidJobName", "Message_InvalidJobNameErrorDetails", false, handle.GetJob ().Name);
                }
                else if (null != GetJobNodeByName (newName))
                {
                    Utility.ShowErrorMessage ("Message_DuplicateJob", "Message_DuplicateJobErrorDetails", false, newName);
                }
                else
                {
                    // When the active handle is a library job, a separate node for the library
                    // version is added before the name changes, so that version stays listed under
                    // its own name.
                    this.ExposeOverriddenLibraryJob (handle);
                    handle.GetJob ().Name = newName;
                    // The node is found by handle reference, so it is found even though its text
                    // still shows the old name.
                    ClashTreeNode node = this.GetJobNodeByJob (handle);
                    // Refreshes text, icon, font and tooltip without rebuilding children; the node
                    // text is set from the new job name.
                    this.UpdateJobNode (node, false);
                    this.m_parentDialog.NotifyActiveJobPropertySet (InterferenceJobProperty.Name);
                }
            }
        }

        /// <summary>
        /// Makes the specified job active.
        /// </summary>
        /// <param name="name">Name.</param>
        internal void SetActiveJob (String name)
        {
            // Lookup is by exact, case-sensitive name among the root's job nodes.
            ClashTreeNode _node = GetJobNodeByName (name);
            if (null == _node)
            {
                // On a missing name the selection is cleared before the error is shown, leaving no
                // active job.
                this.SelectedNodes.Clear ();
                Utility.ShowErrorMessage ("Message_InvalidJob", "Message_MissingJobErrorDetails", false, name);
            }
            else
            {
                // Select it
                this.SelectedNode = _node;
            }
        }

        /// <summary>
        /// Deletes the active job.
        /// </summary>
        /// <param name="confirmDelete">If true, confirm the delete with the user before deleting.</param>
        /// <returns>True if the active job was deleted.</returns>
        internal bool DeleteActiveJob (bool confirmDelete)
        {
            // Without a selected job, report or group node there is no active job and nothing is
            // deleted.
            JobHandle activeHandle = GetActiveHandle ();
            if (null == activeHandle)
                return false;

            // Only jobs with a local copy may be deleted; library-only jobs show an error and
            // return false.
            if (!activeHandle.IsLocal ())
            {
                Utility.ShowErrorMessage ("Message_InvalidAction", "Message_CannotDeleteJobErrorDetails", false, activeHandle.GetJob ().Name);
                return false;
            }

            // Any answer other than Yes leaves the job untouched and returns false.
            if (confirmDelete)
            {
                String message = String.Format (Utility.GetLocalizedString ("Message_DeleteJobConfirmation"), activeHandle.GetJob ().Name);
                String caption = Utility.GetLocalizedString ("Title_DeleteJobConfirmation");
                DialogResult dialogResult = MessageBox.Show (message, caption,
                                                             MessageBoxButtons.YesNo, MessageBoxIcon.None);
                if (DialogResult.Yes != dialogResult)
                    return false;
            }

            // Adds a node for the library version first, so a library job that had a local copy
            // stays listed after the local copy is deleted.
            ExposeOverriddenLibraryJob (activeHandle);
            // Detached before Delete so status changes raised during deletion do not reach a node
            // about to be removed.
            activeHandle.StatusChanged -= new EventHandler(JobStatusChanged);
            activeHandle.Delete ();
            ClashTreeNode jobNode = GetJobNodeByJob (activeHandle);
            // This is the live child collection of the root, so reading Count after DeleteNode
            // sees the removal and any library node added above.
            TreeNodeCollection jobNodes = GetJobNodes ();
            this.DeleteNode (jobNode);
            this.Sort ();

            // After Sort the first remaining job node is the alphabetically first one and becomes
            // the new selection; with none left the All Jobs root is selected.
            if (jobNodes.Count > 0)
            {
                TreeNode node = jobNodes [0];
                if (null != node)
                    this.SelectedNode = node;
            }
            else
            {
                this.SelectedNode = this.Nodes [0];            // Select the top level node
            }
            return true;
        }

        /// <summary>
        /// Removes all results of the active job's report.
        /// </summary>
        /// <param name="confirmDelete">If true, confirm the removal with the user first.</param>
        /// <returns>True if the results were removed.</returns>
        internal bool DeleteActiveReport (bool confirmDelete)
        {
            // With no active job there is nothing to clear and false is returned.
            JobHandle activeHandle = GetActiveHandle ();
            if (null == activeHandle)
                return false;

            // When confirmation is requested, declining leaves the results and returns false.
            if (confirmDelete && !ResultsContentControl.UserConfirmRemoveAllResults (activeHandle.GetJob ().Name))
                return false;

            // The static RemoveAllResults does the removal; true is returned once it is called.
            InterferenceManagerDialog.RemoveAllResults ();
            return true;
        }

        /// <summary>
        /// Save the active job to file.
        /// </summary>
        internal void SaveActiveJob ()
        {
            JobHandle handle = GetActiveHandle ();

            if (null != handle)
            {
                // Jobs that cannot be saved show an error instead of saving.
                if (!handle.CanSave ())
                {
                    Utility.ShowErrorMessage ("Message_InvalidAction", "Message_CannotSaveErrorDetails", false, handle.GetJob ().Name);
                }
                else
                {
                    // Only InsufficientMemoryException is caught, and it is handed to the dialog's
                    // AbortOnOutOfMemory; any other exception propagates to the caller.
                    try
                    {
                        handle.Save();
                    }
                    catch (System.InsufficientMemoryException)
                    {
                        this.m_parentDialog.AbortOnOutOfMemory ();
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate the active job.
        /// </summary>
        internal void DuplicateActiveJob ()
        {
            JobHandle activeHandle = GetActiveHandle ();
            if (null != activeHandle)
            {
                // The copy gets a numbered name based on the active job's name so it does not
                // clash with existing job names.
                String newJobName = this.GetNumberedJobName (activeHandle.GetJob ().Name);
                JobHandle newHandle;
                // If Copy or adding the node runs out of memory, the dialog aborts and the early
                // return skips activation, so the previous job stays active.
                try
                {
                    newHandle = activeHandle.Copy (newJobName);
                    this.Nodes [0].Nodes.Add (this.CreateJobNode (newHandle));
                }
                catch (System.InsufficientMemoryException)
                {
                    this.m_parentDialog.AbortOnOutOfMemory ();
                    return;
                }
                // The duplicate becomes the active job by its numbered name.
                this.SetActiveJob (newJobName);
            }
        }

        /// <summary>
        /// Update the active job with the updated version in the library.
        /// </summary>
        internal void UpdateActiveJobFromLibrary ()
        {
            JobHandle activeHandle = this.GetActiveHandle ();
            if (null != activeHandle)
            {
                // Only a job whose local copy differs from the library can be updated; otherwise
                // an error is shown.
                if (!activeHandle.IsDifferentFromLibrary())
                {
                    Utility.ShowErrorMessage ("Message_InvalidAction", "Message_CannotUpdateErrorDetails", false, activeHandle.GetJob ().Name);
                }
                else
                {
                    activeHandle.Update ();
                    // All is passed because an update from the library may change any property of
                    // the job.
                    this.m_parentDialog.NotifyActiveJobPropertySet (InterferenceJobProperty.All);
                }
            }
        }
        #endregion

        #region '  Events  '
        /// <summary>
        /// ActiveJobChanged is always followed by ActiveJobStatusChanged, since OnActiveJobChanged
        /// raises both.
        /// </summary>
        internal event System.EventHandler ActiveJobChanged;
        internal event System.EventHandler ActiveJobStatusChanged;
        internal event ActiveGroupChangedEventHandler ActiveGroupChanged;
        internal event ClashTreeViewModeChangedEventHandler TreeViewModeChanged;
        internal event System.EventHandler NewJobCreated;

        /// <summary>
        /// Raised from each node's ContextMenuStrip Opening; a listener sets Cancel on the args to
        /// keep the menu from opening.
        /// </summary>
        internal event ClashContextMenuRequestedEventHandler JobContextMenuRequested;
        internal event ClashContextMenuRequestedEventHandler ReportContextMenuRequested;
        internal event ClashContextMenuRequestedEventHandler GroupContextMenuRequested;

        /// <summary>
        /// Raised on every selection change, even when neither the active job nor the active group
        /// changed.
        /// </summary>
        internal event System.EventHandler ClashTreeSelectionChanged;
        #endregion

        #region '  Properties  '

        /// <summary>
        /// Returns the handle of the active job.
        /// </summary>
        /// <returns></returns>
        internal JobHandle GetActiveHandle ()
        {
            // With nothing selected there is no active job.
            if (null == this.SelectedNode)
                return null;

            // Every node in this tree is a ClashTreeNode, so the cast holds for any selection.
            ClashTreeNode selectedNode = (ClashTreeNode)this.SelectedNode;
            JobHandle activeHandle = null;
            switch (selectedNode.NodeType)
            {
                case ClashTreeNodeType.Job:
                    // Job and report nodes both carry the JobHandle in Tag; the All Jobs root
                    // matches no case and yields null.
                    activeHandle = (JobHandle)(selectedNode.Tag);
                    break;
                case ClashTreeNodeType.Report:
                    activeHandle = (JobHandle)(selectedNode.Tag);
                    break;
                case ClashTreeNodeType.Group:
                    {
                        InterferenceResultGroup group = (InterferenceResultGroup)(selectedNode.Tag);
                        // For a group the job is reached through its view, report and job, then
                        // mapped to a handle by job name through GetHandle.
                        activeHandle = this.GetHandle (group.View.Report.Job);
                        break;
                    }
            }
            return activeHandle;
        }

        /// <summary>
        /// Returns the active group.
        /// </summary>
        /// <returns></returns>
        internal InterferenceResultGroup GetActiveGroup ()
        {
            if (null == this.SelectedNode)
                return null;

            // Job nodes and the All Jobs root yield null, so a group is active only when a report
            // or group node is selected.
            InterferenceResultGroup activeGroup = null;
            ClashTreeNode selectedNode = (ClashTreeNode)this.SelectedNode;
            switch (selectedNode.NodeType)
            {
                case ClashTreeNodeType.Report:
                    {
                        JobHandle handle = (JobHandle)(selectedNode.Tag);
                        InterferenceReport report = handle.GetReport ();
                        // A report node maps to its view root group, and only when the report is
                        // loaded and valid.
                        if ((null != report) && report.IsValid)
                            activeGroup = report.View.Root;
                        break;
                    }

                case ClashTreeNodeType.Group:
                    activeGroup = (InterferenceResultGroup)(selectedNode.Tag);
                    break;

                case ClashTreeNodeType.Job:
                default:
                    break;
            }
            return activeGroup;
        }

        /// <summary>
        /// Gets or sets the selected clash node.
        /// </summary>
        /// <value>The selected clash node.</value>
        internal ClashTreeNode SelectedClashNode
        {
            get
            {
                // Cast is safe because every node added to this tree is a ClashTreeNode.
                return (ClashTreeNode)this.SelectedNode;
            }
            set
            {
                this.SelectedNode = value;
            }
        }
        #endregion
        #region '  Logic  '

        /// <summary>
        /// Notifies the control that the active job's results have changed and update the tree accordingly.
        /// Note that this will locate and update only one job (the active job).
        /// </summary>
        internal void NotifyActiveJobResultsChanged ()
        {
            // Only the active job is refreshed; other jobs whose results changed are not touched
            // by this call.
            JobHandle activeHandle = this.GetActiveHandle ();
            if (null != activeHandle)
            {
                ClashTreeNode jobNode = this.GetJobNodeByJob (activeHandle);
                // With children updated, the job node expands when it has a valid report and
                // rebuilds its report child.
                this.UpdateJobNode (jobNode, true);
                if (jobNode.Nodes.Count > 0)
                {
                    // The report node is always the first and only child of a job node; refreshing
                    // it with children also loads the report when needed.
                    ClashTreeNode reportNode = (ClashTreeNode)jobNode.Nodes [0];
                    this.UpdateReportNode (reportNode, true);
                }
                else
                {
                    // With no report node the job itself is selected, so the view falls back to
                    // job mode.
                    SelectedClashNode = jobNode;
                }
            }
        }

        /// <summary>
        /// Begins editing the name of the current job.         
        /// </summary>
        internal void BeginEditActiveJobName ()
        {
            JobHandle activeHandle = this.GetActiveHandle ();
            // Only renameable jobs enter edit mode; OnBeforeLabelEdit applies the same CanRename
            // test to edits started by the user.
            if ((null != activeHandle) && activeHandle.CanRename())
            {
                ClashTreeNode jobNode = this.GetJobNodeByJob (activeHandle);
                if (null != jobNode)
                    jobNode.BeginEdit ();
            }
        }

        /// <summary>
        /// Selects the active job's report node, which switches the tree into report mode;
        /// GetActiveReportNode expands the job node as a side effect.
        /// </summary>
        internal void ActivateReportMode ()
        {
            ClashTreeNode reportNode = GetActiveReportNode ();
            if (null != reportNode)
            {
                // The selection is set only when it differs, avoiding a redundant selection
                // change.
                if (this.SelectedClashNode != reportNode)
                {
                    this.SelectedClashNode = reportNode;
                }
            }
        }

        /// <summary>
        /// Selects the active job's node, which switches the tree into job mode; nothing changes
        /// when it is already selected.
        /// </summary>
        internal void ActivateJobMode ()
        {
            ClashTreeNode jobNode = GetActiveJobNode ();
            if (null != jobNode)
            {
                if (this.SelectedClashNode != jobNode)
                {
                    this.SelectedClashNode = jobNode;
                }
            }
        }

        /// <summary>
        /// Deletes the active group.
        /// </summary>
        /// <returns>True if the group successfully deleted.</returns>
        internal bool DeleteActiveGroup ()
        {
            InterferenceResultGroup activeGroup = this.GetActiveGroup ();
            // The view root stands for the report itself and cannot be deleted; neither can
            // anything when no group is active.
            if ((null != activeGroup) && !activeGroup.IsViewRoot ())
            {
                ClashTreeNode groupNode;
                ClashTreeNode parentNode;
                // The node and its parent node are located before the group is removed from the
                // model, since GetGroupNode climbs through group.Parent.
                if (!GetGroupNode (activeGroup, out groupNode, out parentNode))
                    return false;

                activeGroup.Parent.RemoveChildGroup (activeGroup);
                this.DeleteNode (groupNode);
                // The parent becomes the selection; for a top-level group that parent is the
                // report node, which is refreshed through UpdateReportNode instead of
                // UpdateGroupNode.
                this.SelectedNode = parentNode;
                if (parentNode.NodeType == ClashTreeNodeType.Group)
                    this.UpdateGroupNode (parentNode, true);
                else if (parentNode.NodeType == ClashTreeNodeType.Report)
                    this.UpdateReportNode (parentNode, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new group in the active group.
        /// </summary>
        internal void NewGroup ()
        {
            // The new group is created inside the active group, which is the view root when a
            // report node is selected.
            InterferenceResultGroup parentGroup = this.GetActiveGroup ();
            if (null != parentGroup)
            {
                InterferenceResultGroup newGroup = parentGroup.CreateChildGroup ();
                // Named with a default name that is unique among the parent's child groups.
                newGroup.SetName (InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup (parentGroup));

                ClashTreeNode newGroupNode;
                // Label editing starts only if a node for the new group already exists under its
                // parent node; if none is found the group is still created but not opened for
                // editing.
                if (GetGroupNode (newGroup, out newGroupNode))
                    newGroupNode.BeginEdit ();
            }
        }

        /// <summary>
        /// Rename an existing group.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <param name="newName">New name.</param>
        internal void RenameGroup (InterferenceResultGroup group, string newName)
        {
            ClashTreeNode groupNode;
            ClashTreeNode parentGroupNode;
            // Both start null so the out arguments are defined on every path.
            groupNode = parentGroupNode = null;

            // The view root cannot be renamed, and a null group is ignored.
            if ((null != group) && !group.IsViewRoot ())
            {
                if (!InterferenceJobManager.IsValidName(newName))
                {
                    Utility.ShowErrorMessage ("Message_InvalidGroupName", "Message_InvalidGroupNameErrorDetails", false, group.GetName ());
                }
                else if (GetGroupNode (group, out groupNode, out parentGroupNode))
                {
                    // Duplicates are checked among the sibling nodes under the parent node, which
                    // include the group itself, so renaming a group to its current name also shows
                    // the duplicate error.
                    if (null != this.GetChildGroupNodeByName (parentGroupNode, newName))
                    {
                        Utility.ShowErrorMessage ("Message_DuplicateGroup", "Message_DuplicateGroupErrorDetails", false, newName);
                    }
                    else
                    {
                        // The model name changes first, then the node text is refreshed from it
                        // without rebuilding children.
                        group.SetName (newName);
                        UpdateGroupNode (groupNode, false);
                    }
                }
            }
        }

        /// <summary>
        /// Begins editing the name of the active group.
        /// </summary>
        internal void BeginEditActiveGroupName ()
        {
            InterferenceResultGroup activeGroup = this.GetActiveGroup ();
            // Only real child groups can be edited; the view root is skipped, matching
            // OnBeforeLabelEdit.
            if (null != activeGroup && !activeGroup.IsViewRoot ())
            {
                ClashTreeNode groupNode;
                if (GetGroupNode (activeGroup, out groupNode))
                    groupNode.BeginEdit ();
            }
        }

        /// <summary>
        /// Activates a child group of the active group.
        /// </summary>
        /// <param name="group">Child group to activate.</param>
        /// <returns>True if found and activated, False otherwise.</returns>
        internal bool ActivateChildGroup (InterferenceResultGroup group)
        {
            InterferenceResultGroup activeGroup = this.GetActiveGroup ();
            // Activating the group that is already active counts as success with no change.
            if (group == activeGroup)
                return true;    // Unchanged

            // Only a direct child of the active group can be activated this way; deeper
            // descendants return false.
            if (group.Parent != activeGroup)
                return false;

            // The selected node is the active group's node here, and expanding it first creates
            // its child group nodes so the search below can find the target.
            ClashTreeNode activeGroupNode = (ClashTreeNode)this.SelectedNode;
            if (!activeGroupNode.IsExpanded)
                activeGroupNode.Expand ();

            foreach (TreeNode node in activeGroupNode.Nodes)
            {
                // Tags are compared by reference, so the match is the exact group object.
                if ((InterferenceResultGroup)node.Tag == group)
                {
                    this.SelectedNode = node;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Activates the parent group of the active group.
        /// </summary>
        /// <param name="parentGroup">Parent group of the active group.</param>
        /// <returns>True if the parent group is active, False otherwise.</returns>
        internal bool ActivateParentGroup (InterferenceResultGroup parentGroup)
        {
            InterferenceResultGroup activeGroup = this.GetActiveGroup ();
            // Already active means nothing to do, and true is returned.
            if (parentGroup == activeGroup)
                return true;

            // Only the direct parent of the active group is accepted.
            if (activeGroup.Parent != parentGroup)
                return false;

            ClashTreeNode parentNode = null;
            // The parent's node is found by walking up from the view root; for the view root
            // itself that is the active report node.
            if (!GetGroupNode (parentGroup, out parentNode))
                return false;

            this.SelectedNode = parentNode;
            return true;

        }
        #endregion

        #region '  Event Handling  '
        /// <summary>
        /// Before a node expands, ex post facto update any child reports and group names.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnBeforeExpand (TreeViewCancelEventArgs args)
        {
            // Children are refreshed before the base expansion so the node opens with current
            // content rather than a stale list.
            ClashTreeNode node = args.Node as ClashTreeNode;
            if (null != node)
            {
                node.UpdateChildrenBeforeExpand ();
            }
            base.OnBeforeExpand (args);
        }

        /// <summary>
        /// After a node collapses, update it.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnAfterCollapse (TreeViewEventArgs args)
        {
            // The base collapse runs first, then the node updates its children for the collapsed
            // state.
            base.OnAfterCollapse (args);

            ClashTreeNode node = args.Node as ClashTreeNode;
            if (null != node)
            {
                node.UpdateChildrenAfterCollapse ();
            }
        }

        /// <summary>
        /// Cancels label editing for nodes that cannot be renamed.
        /// </summary>
        /// <param name="e">Label edit event arguments.</param>
        protected override void OnBeforeLabelEdit (NodeLabelEditEventArgs e)
        {
            ClashTreeNode node = e.Node as ClashTreeNode;
            if (null != node)
            {
                // Decides per node type whether a label edit may start: jobs by CanRename, groups
                // unless they are the view root, every other node type never.
                switch (node.NodeType)
                {
                    case ClashTreeNodeType.Job:
                        {
                            JobHandle handle = (JobHandle)node.Tag;
                            e.CancelEdit = !handle.CanRename();
                            break;
                        }
                    case ClashTreeNodeType.Group:
                        {
                            InterferenceResultGroup group = (InterferenceResultGroup)node.Tag;
                            e.CancelEdit = group.IsViewRoot ();
                            break;
                        }
                    default:
                        {
                            e.CancelEdit = true;
                            break;
                        }
                }
                base.OnBeforeLabelEdit (e);
            }
        }

        protected override void OnMultiSelectChanged (MultiSelectTreeViewEventArgs e)
        {
            // Repaints first so hilite changes from the previous selection are drawn before the
            // handlers below run.
            this.Refresh ();

            JobHandle handle = GetActiveHandle ();
            // Reference compare; selecting another node of the same job (its report or a group)
            // does not count as a job change.
            if (handle != m_previousHandle)
            {
                m_previousHandle = handle;

                // Journal start job
                if (null != handle)
                    Utility.JournalKeyin (String.Format ("CLASHDETECTION JOB ACTIVATE \"{0}\"", handle.GetJob ().Name));

                // Raises ActiveJobChanged and then ActiveJobStatusChanged.
                this.OnActiveJobChanged ();
            }

            // The previous group is captured now because m_previousGroup is overwritten below,
            // before ActiveGroupChanged is raised with both values.
            InterferenceResultGroup prevGroup = m_previousGroup;
            ClashTreeNode node = this.SelectedClashNode;
            if (null != node)
            {
                // Report and group selections switch to report mode, job selections to job mode;
                // the All Jobs root matches neither, so the mode stays as it was.
                switch (node.NodeType)
                {
                    case ClashTreeNodeType.Report:
                    case ClashTreeNodeType.Group:
                        this.SetupReportMode ();
                        break;
                    case ClashTreeNodeType.Job:
                        this.SetupJobMode ();
                        break;
                }
            }

            // Currently, if none of the selected nodes are groups or reports, then the group is null, and we
            // don't do anything.  Which is fine, since we don't change mode or anything.
            InterferenceResultGroup group = this.GetActiveGroup ();
            // Reference compare; for example, moving from a report node to its view root's child
            // group changes the active group from the view root to that child.
            if (group != m_previousGroup)
            {
                m_previousGroup = group;

                // Journal group activation
                if (null != group)
                    Utility.JournalKeyin(String.Format ("CLASHDETECTION GROUP ACTIVATE \"{0}\"", group.GetName ()));

                this.OnActiveGroupChanged (prevGroup, group);
            }
            // Listeners hear about every selection change, not only job or group changes.
            if (null != ClashTreeSelectionChanged)
                ClashTreeSelectionChanged (this, EventArgs.Empty);

            // The base handler runs last, after the active state and mode are already updated.
            base.OnMultiSelectChanged (e);
        }

        protected override void OnKeyDown (KeyEventArgs e)
        {
            // The base key handling runs first; Delete then goes to the tools object, which acts
            // on the current selection.
            base.OnKeyDown (e);

            if (Keys.Delete == e.KeyCode)
                m_clashTools.DeleteSelected (null, EventArgs.Empty);
        }

        protected override void OnItemDrag (ItemDragEventArgs e)
        {
            ClashTreeNode clickedNode = e.Item as ClashTreeNode;
            // Only group nodes can be dragged, and only when nested groups are enabled in the
            // configuration.
            if (clickedNode.NodeType == ClashTreeNodeType.Group && ConfigHelper.EnableNestedGroups)
            {
                InterferenceResultGroup group = (InterferenceResultGroup)clickedNode.Tag;
                if (group != null)
                {
                    InterferenceResultGroup rootGroup = GetActiveRootGroup ();
                    if (rootGroup != null)
                    {
                        // The dragged group must be the active root group or one of its
                        // descendants, which keeps drags inside the report of the current
                        // selection.
                        if (group == rootGroup || rootGroup.IsAncestorOf (group))
                        {
                            ClashSelectionSet dragSource = new ClashSelectionSet (group);
                            // DoDragDrop does not return until the drag ends, so the drop-target
                            // state is reset only after the drop or cancel has been handled.
                            this.DoDragDrop (dragSource, DragDropEffects.Move);
                            m_previousDropTargetNode = null;
                        }
                    }
                }
            }
        }

        protected override void OnDragEnter (DragEventArgs e)
        {
            // Entry accepts whatever the source allows; the real filtering per node happens in
            // OnDragOver.
            e.Effect = e.AllowedEffect;
        }

        protected override void OnDragOver (DragEventArgs e)
        {
            Point point = new Point (e.X, e.Y);
            // Drag coordinates arrive in screen space and are mapped to client space before
            // hit-testing nodes.
            Point clientPoint = this.PointToClient (point);
            ClashTreeNode targetNode = this.GetNodeAt (clientPoint) as ClashTreeNode;
            // Over empty space nothing can be dropped and any previous hilite is removed.
            if (targetNode == null)
            {
                e.Effect = DragDropEffects.None;
                DehiliteDragTarget ();
            }
            else if (m_previousDropTargetNode != targetNode)
            {
                // Evaluation runs only when the pointer moves onto a different node; the old
                // hilite is cleared first.
                DehiliteDragTarget ();

                // Job nodes and the All Jobs root give no group and reject the drop; report nodes
                // give their view root.
                InterferenceResultGroup dropTargetGroup = GetGroupFromNode (targetNode);
                if (null == dropTargetGroup)
                    e.Effect = DragDropEffects.None;
                else
                {
                    // Validate drop target group is current root or a descendant
                    InterferenceResultGroup rootGroup = GetActiveRootGroup ();
                    // When no group is active, rootGroup is null and nothing can be dropped.
                    if (null == rootGroup || (dropTargetGroup != rootGroup && !rootGroup.IsAncestorOf (dropTargetGroup)))
                    {
                        e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        e.Effect = e.AllowedEffect;
                        // Valid targets are hilited and remembered so later DragOver events over
                        // the same node are skipped.
                        HiliteDragTarget (targetNode);
                    }
                }
            }
        }

        protected override void OnDragDrop (DragEventArgs e)
        {
            Point point = new Point (e.X, e.Y);
            Point clientPoint = this.PointToClient (point);
            // The node under the pointer at drop time is resolved again instead of trusting the
            // last hilited node.
            ClashTreeNode targetNode = this.GetNodeAt (clientPoint) as ClashTreeNode;
            if (null == targetNode)
                DehiliteDragTarget ();
            else
            {
                InterferenceResultGroup dropTargetGroup = GetGroupFromNode (targetNode);
                if (null == dropTargetGroup)
                    DehiliteDragTarget ();
                else
                {
                    // Only ClashSelectionSet data is accepted; any other data type yields null and
                    // nothing is added.
                    ClashSelectionSet dropSource = e.Data.GetData (typeof (ClashSelectionSet)) as ClashSelectionSet;
                    if (null != dropSource)
                        dropSource.AddToGroup (dropTargetGroup);
                    // Each path through the drop clears the hilite so no node stays marked.
                    DehiliteDragTarget ();
                }
            }
        }

        protected override void OnGiveFeedback (GiveFeedbackEventArgs e)
        {
            // Lose the drag and drop cursor and any flicker on the treeview.

            if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                Cursor c = this.Cursor;
                Cursor.Current = Cursors.Arrow;
            }
            else
            {
                Cursor c = this.Cursor;
                Cursor.Current = Cursors.No;
            }

        }
        
        protected override void OnQueryContinueDrag (QueryContinueDragEventArgs e)
        {
            // Note, you must dehilite on drop when we set the action
            // to Cancel because it doesn't generate a drop
            // event so we need to clean up the feedback.
            Form dragParentForm = this.FindForm ();
            System.Drawing.Point cursorPoint = Cursor.Position;
            Point cursorPointRelativeToParent = dragParentForm.PointToClient (cursorPoint);
            // The client point is checked against the form's full Size; for example, with a form
            // 800 wide, a cursor at client X 805 cancels the drag.
            if (cursorPointRelativeToParent.X < 0
                || cursorPointRelativeToParent.X > dragParentForm.Size.Width
                || cursorPointRelativeToParent.Y < 0
                || cursorPointRelativeToParent.Y > dragParentForm.Size.Height)
            {
                // A cancel raises no DragDrop, so the hilite must be removed here.
                e.Action = DragAction.Cancel;
                DehiliteDragTarget ();
            }
        }

        protected override void OnDragLeave (System.EventArgs e)
        {
            // Leaving the control clears the hilite so no node stays marked after the pointer
            // exits.
            DehiliteDragTarget ();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // Returns the base parameters unchanged.
                return base.CreateParams;
            }
        }
        #endregion
        #region '  Private Methods  '

        /// <summary>
        /// Must run before any node is created, since node ImageKey values refer to keys added
        /// here.
        /// </summary>
        private void SetupImageList()
        {
            System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
            // Icons are loaded at the platform's preferred size with 32-bit color so the images
            // keep their transparency.
            System.Drawing.Size iconSize = Utility.GetPreferredIconSize();
            imageList.ImageSize = iconSize;
            imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;

            imageList.Images.Add (ALLJOBS, MSWinFormUtilities.GetMSIconFromNameAsBitmap (ALLJOBS, iconSize));
            imageList.Images.Add (JOB_LOCALONLY, MSWinFormUtilities.GetMSIconFromNameAsBitmap (JOB_LOCALONLY, iconSize));
            imageList.Images.Add (JOB_LIBRARYONLY, MSWinFormUtilities.GetMSIconFromNameAsBitmap (JOB_LIBRARYONLY, iconSize));
            imageList.Images.Add (JOB_LIBRAYDIFFERENT, MSWinFormUtilities.GetMSIconFromNameAsBitmap (JOB_LIBRAYDIFFERENT, iconSize));
            imageList.Images.Add (JOB_LIBRARYSAME, MSWinFormUtilities.GetMSIconFromNameAsBitmap (JOB_LIBRARYSAME, iconSize));
            imageList.Images.Add (REPORT, MSWinFormUtilities.GetMSIconFromNameAsBitmap (REPORT, iconSize));
            imageList.Images.Add (GROUP_CLOSED, MSWinFormUtilities.GetMSIconFromNameAsBitmap (GROUP_CLOSED, iconSize));
            imageList.Images.Add (GROUP_OPEN, MSWinFormUtilities.GetMSIconFromNameAsBitmap (GROUP_OPEN, iconSize));

            // The list is assigned to the tree; the order of the Add calls decides image indexes,
            // though nodes refer to images by key.
            this.ImageList = imageList;
        }

        private TreeNodeCollection GetJobNodes ()
        {
            // Requires the All Jobs root at index 0; on an empty tree the indexer throws.
            return this.Nodes [0].Nodes;        // The All Jobs node
        }
        
        /// <summary>
        /// The sender is the JobHandle that raised StatusChanged; its node is found by reference
        /// among the job nodes.
        /// </summary>
        private void JobStatusChanged (System.Object senderJobHandle, System.EventArgs args)
        {
            foreach (TreeNode node in this.GetJobNodes ())
            {
                if (node.Tag != senderJobHandle)
                    continue;

                // Found that it applies to this node
                ClashTreeNode jobNode = (ClashTreeNode)node;
                bool updateChildren = false;
                // Only the job node's own text, colour, icon and font are refreshed; its children
                // are not rebuilt for a status change.
                this.UpdateJobNode (jobNode, updateChildren);

                // The active-status event fires only when the changed job is the active one.
                if (this.GetActiveHandle () == (JobHandle)senderJobHandle)
                    this.OnActiveJobStatusChanged ();

                // Each handle has one node, so the scan stops at the first match.
                break;
            }
        }

        private void OnActiveJobChanged ()
        {
            // Listeners get the job change first and then a status change, so status displays
            // refresh for the newly active job.
            if (null != ActiveJobChanged)
                ActiveJobChanged (this, System.EventArgs.Empty);
            this.OnActiveJobStatusChanged ();
        }

        private void OnActiveJobStatusChanged ()
        {
            if (null != ActiveJobStatusChanged)
                ActiveJobStatusChanged (this, System.EventArgs.Empty);
        }
        private void OnActiveGroupChanged (InterferenceResultGroup previousGroup, InterferenceResultGroup activatedGroup)
        {
            // Listeners receive both the previous and the newly active group.
            if (null != ActiveGroupChanged)
                ActiveGroupChanged (this, new ActiveGroupChangedEventArgs (previousGroup, activatedGroup));
        }

        private void MarkReportViewChanged ()
        {
            // The flag goes on the active job, not on the job of the group that raised the event.
            JobHandle activeHandle = this.GetActiveHandle ();
            if (null != activeHandle)
                activeHandle.MarkReportPropertyChanged (InterferenceReportProperty.ResultViews);
        }

        private void LoadJob (ClashTreeNode parentJobNode)
        {
            // A job node gets a report child only when its job has a valid report; that report
            // node is then the node's only child, at index 0.
            JobHandle jobHandle = (JobHandle)parentJobNode.Tag;
            if (null != jobHandle)
            {
                if (jobHandle.HasValidReport ())
                {
                    ClashTreeNode node = this.CreateReportNode (jobHandle);
                    parentJobNode.Nodes.Add (node);
                }
            }
        }
 
        private void LoadReport (ClashTreeNode parentReportNode)
        {
            JobHandle jobHandle = (JobHandle)parentReportNode.Tag;
            // A report that is not loaded or not valid gives the report node no children.
            InterferenceReport report = jobHandle.GetReport ();
            if ((null != report) && report.IsValid)
            {
                InterferenceResultGroup rootGroup = report.View.Root;

                // Only the view root's direct child groups are added; deeper levels come from
                // LoadGroup when those nodes expand.
                foreach (InterferenceResultGroup group in rootGroup.GetChildGroups ())
                {
                    parentReportNode.Nodes.Add (this.CreateGroupNode (group));
                }
            }
        }
 
        private void LoadGroup (ClashTreeNode parentGroupNode)
        {
            InterferenceResultGroup parentGroup = (InterferenceResultGroup)parentGroupNode.Tag;
            if (null != parentGroup)
            {
                // One node per direct child group; CreateGroupNode also subscribes to each child's
                // events.
                foreach (InterferenceResultGroup group in parentGroup.GetChildGroups ())
                {
                    parentGroupNode.Nodes.Add (this.CreateGroupNode (group));
                }
            }
        }

        private ClashTreeNode CreateRootNode ()
        {
            // The All Jobs root has no loader, and all job nodes are added under it.
            ClashTreeNode node = new ClashTreeNode (ClashTreeNodeType.AllJobs);
            node.ForeColor = System.Drawing.SystemColors.WindowText;
            node.BackColor = System.Drawing.SystemColors.Window;
            node.Text = Utility.GetLocalizedString ("Label_AllJobs");
            node.ImageKey = ALLJOBS;
            node.SelectedImageKey = ALLJOBS;
            return node;
        }

        private ClashTreeNode CreateJobNode (JobHandle job)
        {
            // The job node loads its report child through LoadJob on demand.
            ClashTreeNode node = new ClashTreeNode (ClashTreeNodeType.Job, new LoadChildrenDelegate (this.LoadJob), true);
            node.BackColor = System.Drawing.SystemColors.Window;
            node.Tag = job;
            EventHandler statusChangedHandler = new EventHandler (JobStatusChanged);
            // Subscribes to the handle's status changes; UnloadAllJobs and DeleteActiveJob remove
            // this subscription.
            job.StatusChanged += statusChangedHandler;
            // Each node gets its own empty strip; its Opening handler passes the selected node's
            // strip to JobContextMenuRequested listeners.
            node.ContextMenuStrip = new ContextMenuStrip ();
            node.ContextMenuStrip.Opening += new CancelEventHandler (JobContextMenuOpening);
            // Text, icon, font and child flag are set before the node is returned, so it appears
            // complete when added.
            UpdateJobNode (node, false);
            return node;
        }

        private void UpdateJobNode (ClashTreeNode node, bool updateChildren)
        {
            JobHandle job = (JobHandle)node.Tag;
            node.ToolTipText = job.GetToolTipText ();

            // Special case!  Bad things can happen if we try to colorize the job we're editing (we can
            // trigger expiration of the value the edit box is using and then the label edit update causes
            // an exception that is not recoverable.  (Ref.: TR# 300354)  The temporary fix is to dehilite
            // the node when we're updating the probable label edit job.  Since everything will come into
            // focus at the OnMultiSelectChanged that should cause the trigger, we shouldn't loose the hiliting.
            if (this.SelectedClashNode == node)
                this.DehiliteNode (node);

            // Unsaved changes are shown in blue; otherwise the tree's own text colour is used.
            if (job.HasUnsavedChanges ())
                node.ForeColor = System.Drawing.Color.Blue;
            else
                node.ForeColor = this.ForeColor;

            if (this.SelectedClashNode == node)
                this.HiliteNode (node);

            // Icon choice: no local copy gives the library-only icon; local without a library
            // version gives the local-only icon; both present compares them, for example a local
            // copy edited after loading shows the library-different icon.
            if (!job.IsLocal())
                node.ImageKey = JOB_LIBRARYONLY;
            else if (!job.IsLibrary())
                node.ImageKey = JOB_LOCALONLY;
            else
                node.ImageKey = (job.IsDifferentFromLibrary()?JOB_LIBRAYDIFFERENT:JOB_LIBRARYSAME);

            node.SelectedImageKey = node.ImageKey;
            // Jobs with a local copy are drawn bold, library-only jobs in the normal font.
            node.NodeFont = (job.IsLocal())
                ? new Font (this.Font, FontStyle.Bold)
                : this.Font;
            // The expand marker follows HasValidReport, the same test LoadJob uses to add the
            // report node.
            bool foundOne = job.HasValidReport();
            node.SetHasChildren (foundOne);

            if (updateChildren)
            {
                // Drawing is suspended while the node expands and rebuilds its children, and
                // resumed by the matching EndUpdate.
                this.BeginUpdate ();

                if (foundOne)
                    node.Expand ();
                node.UpdateChildren ();

                this.EndUpdate ();
            }
            // Each update scrolls the node into view, expanding its ancestors if needed.
            node.EnsureVisible ();

            // The text is set last, from the job's current name.
            node.Text = job.GetJob ().Name;
        }

        private ClashTreeNode CreateReportNode (JobHandle job)
        {
            // The report node holds the same JobHandle as its job node; its label is fixed and the
            // tooltip says the report is not loaded until UpdateReportNode replaces it.
            ClashTreeNode node = new ClashTreeNode (ClashTreeNodeType.Report, new LoadChildrenDelegate (this.LoadReport), true);
            node.Text = Utility.GetLocalizedString ("Text_ReportNodeLabel");
            node.ToolTipText = Utility.GetLocalizedString ("ReportNotLoaded_ToolTip");
            node.ForeColor = System.Drawing.SystemColors.WindowText;
            node.BackColor = System.Drawing.SystemColors.Window;
            node.ImageKey = REPORT;
            node.SelectedImageKey = REPORT;
            node.Tag = job;
            node.ContextMenuStrip = new ContextMenuStrip ();
            node.ContextMenuStrip.Opening += new CancelEventHandler (ReportContextMenuOpening);
            node.EnsureVisible ();
            return node;
        }

        private void UpdateReportNode (ClashTreeNode node, bool updateChildren)
        {
            JobHandle job = (JobHandle)node.Tag;
            // A valid report is loaded the first time its node is refreshed, and loading forces a
            // child rebuild even when the caller asked for none.
            if (!job.IsReportLoaded() && job.HasValidReport())
            {
                job.LoadReport ();
                updateChildren = true;
            }
            if (updateChildren)
            {
                InterferenceReport report = job.GetReport ();
                bool foundOne = false;
                if (null != report && report.IsValid)
                {
                    InterferenceResultGroup rootGroup = report.View.Root;
                    // The node gets an expand marker only when the view root has at least one
                    // child group.
                    foundOne = (rootGroup.GetChildGroups ().Count > 0);
                }
                node.ToolTipText = report.GetToolTipText ();
                node.SetHasChildren (foundOne);

                this.BeginUpdate ();

                if (foundOne)
                    node.Expand ();
                node.UpdateChildren ();

                this.EndUpdate ();

                // Subscribing to the view root lets added or removed top-level groups reach
                // AddedOrRemovedChildren, which maps the root to the active report node.
                SubscribeToGroupEvents (report.View.Root);
            }
            // Each refresh scrolls the report node into view.
            node.EnsureVisible ();
        }

        private ClashTreeNode CreateGroupNode (InterferenceResultGroup group)
        {
            // The label set here is replaced by the group's name in UpdateGroupNode before the
            // node is returned.
            ClashTreeNode node = new ClashTreeNode (ClashTreeNodeType.Group, new LoadChildrenDelegate (this.LoadGroup), true);
            node.Text = Utility.GetLocalizedString ("Text_ReportNodeLabel");
            node.ForeColor = System.Drawing.SystemColors.WindowText;
            node.BackColor = System.Drawing.SystemColors.Window;
            node.Tag = group;
            node.ContextMenuStrip = new ContextMenuStrip ();
            node.ContextMenuStrip.Opening += new CancelEventHandler (GroupContextMenuOpening);
            // Each group is subscribed when its node is created; SubscribeToGroupEvents keeps a
            // group that is subscribed again from getting duplicate handlers.
            SubscribeToGroupEvents (group);
            UpdateGroupNode (node, false);
            return node;
        }

        private void UpdateGroupNode (ClashTreeNode node, bool updateChildren)
        {
            InterferenceResultGroup group = (InterferenceResultGroup)node.Tag;
            // Text and tooltip come from the group, so renames show up on the next refresh.
            node.Text = group.GetName ();
            node.ToolTipText = group.GetToolTipText ();
            node.ImageKey = GROUP_CLOSED;
            node.SelectedImageKey = node.ImageKey;
            // The expand marker shows only when the group has child groups; results do not make it
            // expandable.
            node.SetHasChildren ((group.GetChildGroups().Count > 0) ? true : false);

            if (updateChildren)
            {
                this.BeginUpdate ();
                // Child nodes are rebuilt with drawing suspended between BeginUpdate and
                // EndUpdate.
                node.UpdateChildren ();
                this.EndUpdate ();
            }
            node.EnsureVisible ();
        }

        /// <summary>
        /// Expose the overridden library job.
        /// </summary>
        /// <param name="handle"></param>
        private void ExposeOverriddenLibraryJob (JobHandle handle)
        {
            // Only library jobs have a library version to expose; for others nothing happens.
            if (handle.IsLibrary())
            {
                InterferenceJob libraryJob = handle.GetLibraryJob ();
                if (null != libraryJob)
                {
                    // The library job gets its own handle with the shared synchronizer and a new
                    // node under the root; CreateJobNode subscribes it to status changes.
                    JobHandle libraryJobHandle = new JobHandle (libraryJob, m_StorageSynchronizer);
                    this.Nodes [0].Nodes.Add (this.CreateJobNode (libraryJobHandle));
                }
                System.IDisposable disposable = libraryJob as System.IDisposable;
                if (disposable != null)
                    disposable.Dispose ();
            }
        }

        /// <summary>
        /// Extract the name and number given a filename that presumably was generated by GetNumberedJobName.
        /// </summary>
        /// <param name="numberOut">Extracted number or 0 if none.</param>
        /// <param name="in">Probable numbered name.</param>
        /// <returns>Extracted name.</returns>
        private string ExtractNameAndNumber (out int numberOut, String @in)
        {
            // The number is 0 whenever the input does not end in a number in parentheses.
            numberOut = 0;
            // Matches text, whitespace, then digits in parentheses at the end; "Job 1 (12)" gives
            // name "Job 1" and number 12, while "Job(2)" needs the whitespace and does not match.
            // With two spaces before the parenthesis the greedy name keeps one of them.
            Match match = Regex.Match (@in, "(?<name>.+)\\s+\\((?<number>\\d+)\\)$");
            if (!match.Success)
                return @in;

            // The digits are parsed as int, so a digit run beyond int range makes int.Parse throw
            // OverflowException.
            numberOut = int.Parse (match.Groups ["number"].Value);
            return match.Groups ["name"].Value;
        }

        /// <summary>
        /// Gets the job node for this job.
        /// </summary>
        /// <param name="job">Job handle.</param>
        /// <returns>node for this job or null if not found.</returns>
        private ClashTreeNode GetJobNodeByJob (JobHandle job)
        {
            foreach (TreeNode node in this.Nodes [0].Nodes)
            {
                // Compared by reference, so only the node holding this exact handle matches; null
                // is returned when none does.
                if ((JobHandle)node.Tag == job)
                    return (ClashTreeNode)node;
            }
            return null;
        }

        /// <summary>
        /// Gets the job node for the given name.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <returns>node for this job or null if not found.</returns>
        private ClashTreeNode GetJobNodeByName (String name)
        {
            foreach (TreeNode node in this.Nodes [0].Nodes)
            {
                JobHandle handle = (JobHandle)node.Tag;
                // Exact, case-sensitive comparison; RenameActiveJob and SetActiveJob rely on it,
                // so names that differ only in case count as different jobs.
                if (handle.GetJob ().Name.Equals (name))
                    return (ClashTreeNode)node;
            }
            return null;
        }

        /// <summary>
        /// Returns the active job node or null if none.
        /// </summary>
        /// <returns>Active job node or null if none.</returns>
        private ClashTreeNode GetActiveJobNode ()
        {
            JobHandle activeJobHandle = this.GetActiveHandle ();
            if (null == activeJobHandle)
                return null;
            
            // Maps the active handle back to its node by reference.
            return this.GetJobNodeByJob (activeJobHandle);
        }

        /// <summary>
        /// Returns the report node of the active job or null if none.
        /// </summary>
        /// <returns>Active report node or null if none.</returns>
        private ClashTreeNode GetActiveReportNode ()
        {
            ClashTreeNode activeJobNode = this.GetActiveJobNode ();
            if (null == activeJobNode)
                return null;

            // Expanding the job node makes its lazily loaded report child exist; callers therefore
            // see the job node expanded as a side effect.
            if (!activeJobNode.IsExpanded)
                activeJobNode.Expand ();

            // A job without a valid report has no report node, and null is returned.
            if (activeJobNode.Nodes.Count == 0)
                return null;

            // The report node is always the job node's first and only child.
            return (ClashTreeNode)activeJobNode.Nodes [0];
        }

        /// <summary>
        /// Setup report mode.
        /// </summary>
        private void SetupReportMode ()
        {
            ClashTreeNode activeReportNode = this.GetActiveReportNode ();
            ClashTreeNode rootNode = (ClashTreeNode)this.Nodes [0];
            // The root and every job node are expanded so each job's report node is loaded and
            // visible.
            if (!rootNode.IsExpanded)
                rootNode.Expand ();
            foreach (TreeNode node in rootNode.Nodes)
            {
                if (!node.IsExpanded)
                    node.Expand ();
                if (node.Nodes.Count > 0)
                {
                    ClashTreeNode reportNode = (ClashTreeNode)node.Nodes [0];
                    // Only the active report stays open; every other report node is collapsed.
                    if (activeReportNode == reportNode)
                    {
                        // Expand selected node
                        if (!reportNode.IsExpanded)
                        {
                            bool updateChildren = true;
                            // The active report is refreshed with children, which loads it if
                            // needed, and ExpandAll then opens every group level beneath it.
                            this.UpdateReportNode (reportNode, true);
                            reportNode.ExpandAll ();
                        }
                    }
                    else
                    {
                        reportNode.Collapse ();
                    }
                }
            }
            // TreeViewModeChanged fires only when entering report mode from another mode.
            if (m_mode != ClashTreeViewMode.ReportMode && null != TreeViewModeChanged)
                TreeViewModeChanged (this, new ClashTreeViewModeChangedEventArgs (ClashTreeViewMode.ReportMode));
            m_mode = ClashTreeViewMode.ReportMode;
        }

        /// <summary>
        /// Setup job mode.
        /// </summary>
        private void SetupJobMode ()
        {
            // Like report mode, every job node is expanded, but the active report node is left in
            // whatever state it has.
            ClashTreeNode activeReportNode = this.GetActiveReportNode ();
            TreeNode rootNode = this.Nodes [0];
            if (!rootNode.IsExpanded)
                rootNode.Expand ();
            foreach (TreeNode node in rootNode.Nodes)
            {
                if (!node.IsExpanded)
                    node.Expand ();
                if (node.Nodes.Count > 0)
                {
                    TreeNode reportNode = node.Nodes [0];
                    // Report nodes other than the active job's are collapsed, leaving only
                    // job-level rows open.
                    if (activeReportNode != reportNode)
                    {
                        reportNode.Collapse ();
                    }
                }
            }
            // TreeViewModeChanged fires only when entering job mode from another mode.
            if (m_mode != ClashTreeViewMode.JobMode && null != TreeViewModeChanged)
                TreeViewModeChanged (this, new ClashTreeViewModeChangedEventArgs (ClashTreeViewMode.JobMode));
            m_mode = ClashTreeViewMode.JobMode;
        }

        /// <summary>
        /// A job's context menu is about to open.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="args">Open event args.</param>
        private void JobContextMenuOpening (object sender, CancelEventArgs args)
        {
            // The strip passed to listeners is the selected node's, not the sender; the listener's
            // Cancel is copied back so it can stop the menu from opening.
            ClashContextMenuRequestedEventArgs menuRequestedArgs = new ClashContextMenuRequestedEventArgs (this.SelectedNode.ContextMenuStrip);
            if (null != JobContextMenuRequested)
                JobContextMenuRequested (this, menuRequestedArgs);
            args.Cancel = menuRequestedArgs.Cancel;
        }

        /// <summary>
        /// A report's context menu is about to open.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="args">Open event args.</param>
        private void ReportContextMenuOpening (object sender, CancelEventArgs args)
        {
            // Same pattern as the job menu, raised through ReportContextMenuRequested.
            ClashContextMenuRequestedEventArgs menuRequestedArgs = new ClashContextMenuRequestedEventArgs (this.SelectedNode.ContextMenuStrip);
            if (null != ReportContextMenuRequested)
                ReportContextMenuRequested (this, menuRequestedArgs);
            args.Cancel = menuRequestedArgs.Cancel;
        }

        /// <summary>
        /// A group's context menu is about to open.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="args">Open event args.</param>
        private void GroupContextMenuOpening (object sender, CancelEventArgs args)
        {
            // Same pattern as the job menu, raised through GroupContextMenuRequested.
            ClashContextMenuRequestedEventArgs menuRequestedArgs = new ClashContextMenuRequestedEventArgs (this.SelectedNode.ContextMenuStrip);
            if (null != GroupContextMenuRequested)
                GroupContextMenuRequested (this, menuRequestedArgs);
            args.Cancel = menuRequestedArgs.Cancel;
        }

        /// <summary>
        /// Child groups added or removed.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <param name="args">Arguments.</param>
        private void AddedOrRemovedChildGroups (object group, GroupEventArgs args)
        {
            // Child group changes alter the node hierarchy, so the node is refreshed with its
            // children rebuilt.
            AddedOrRemovedChildren (group, true);
        }

        /// <summary>
        /// Child results added or removed.
        /// </summary>
        /// <param name="group">Group.</param>
        /// <param name="args">Arguments.</param>
        private void AddedOrRemovedChildResults (object group, ResultEventArgs args)
        {
            // Results do not add or remove group nodes, so only the group's own node is refreshed.
            AddedOrRemovedChildren (group, false);
        }

        /// <summary>
        /// Child results or child groups added or removed.
        /// </summary>
        /// <param name="sender">Group.</param>
        /// <param name="updateChildren">True to update children.</param>
        private void AddedOrRemovedChildren (object sender, bool updateChildren)
        {
            ClashTreeNode groupNode;
            // The sender is the group that raised the event; when it is the view root,
            // GetGroupNode resolves it to the active report node.
            InterferenceResultGroup group = (InterferenceResultGroup)sender;
            if (GetGroupNode (group, out groupNode))
            {
                // Report nodes go through UpdateReportNode, which also loads the report if it is
                // valid but not yet loaded.
                if (groupNode.NodeType == ClashTreeNodeType.Group)
                    UpdateGroupNode (groupNode, updateChildren);
                else if (groupNode.NodeType == ClashTreeNodeType.Report)
                    UpdateReportNode (groupNode, updateChildren);
                // The changed node is expanded so its new content is visible, and the report view
                // is marked changed on the active job.
                if (!groupNode.IsExpanded)
                    groupNode.Expand ();
                MarkReportViewChanged ();
            }
        }

        /// <summary>
        /// Group property value changed.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void GroupPropertyValueChanged (object sender, Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs args)
        {
            string propName = args.PropertyValue.Property.Name;
            // Only Name changes touch the tree: the node text is refreshed and the tree re-sorted
            // so the group moves to its new place by name.
            if (String.Compare (propName, "Name", StringComparison.CurrentCulture) == 0)
            {
                // The sender is the EC instance, and its ReferenceObject is the
                // InterferenceResultGroup whose property changed.
                InterferenceResultGroup group = (InterferenceResultGroup)((Bentley.ECObjects.Instance.IECInstance)sender).ReferenceObject;
                ClashTreeNode groupNode;
                if (GetGroupNode (group, out groupNode))
                    UpdateGroupNode (groupNode, false);
                this.Sort ();
            }
            // Every group property change marks the active job's report views changed, not only
            // name changes.
            MarkReportViewChanged ();
        }
        
        private void SubscribeToGroupEvents (InterferenceResultGroup group)
        {
            // Removing before adding leaves one subscription per event even when the same group is
            // subscribed again, as happens when its node is rebuilt.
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
        }   // SubscribeToGroupEvents

        private bool GetGroupNode (InterferenceResultGroup group, out ClashTreeNode groupNode)
        {
            // Convenience overload for callers that do not need the parent node.
            ClashTreeNode parentGroupNode = null;
            return GetGroupNode (group, out groupNode, out parentGroupNode);
        }
        
        private bool GetGroupNode (InterferenceResultGroup group, out ClashTreeNode groupNode, out ClashTreeNode parentGroupNode)
        {
            // The view root has no node of its own; it maps to the active report node, whichever
            // report the group belongs to.
            if (group.IsViewRoot ())
            {
                groupNode = GetActiveReportNode ();
                parentGroupNode = null;
                return true;
            }

            // Recurses up the Parent chain; for a group C under B under the view root, the report
            // node is found first, then B among its children, then C among B's.
            InterferenceResultGroup parent = (group.Parent);
            if (!GetGroupNode (parent, out parentGroupNode))
            {
                groupNode = null;
                return false;
            }

            // Only nodes already created under the parent node are searched, so a group whose
            // siblings have not been loaded yet is not found.
            foreach (TreeNode node in parentGroupNode.Nodes)
            {
                if ((InterferenceResultGroup)node.Tag == group)
                {
                    groupNode = (ClashTreeNode)node;
                    return true;
                }
            }

            groupNode = null;
            // On failure both outputs are null, even when the parent node itself was found.
            parentGroupNode = null;
            return false;
        }   // GetGroupNode

        /// <summary>
        /// Gets the child group node by name.
        /// </summary>
        /// <param name="parentNode">Parent node.</param>
        /// <param name="name">Name.</param>
        /// <returns></returns>
        private ClashTreeNode GetChildGroupNodeByName (ClashTreeNode parentNode, string name)
        {
            foreach (TreeNode node in parentNode.Nodes)
            {
                // Every child of a report or group node is a group node, so the cast holds; the
                // comparison is exact and case-sensitive.
                if (((InterferenceResultGroup)node.Tag).GetName ().Equals (name))
                    return (ClashTreeNode)node;
            }
            return null;
        }   // GetChildGroupNodeByName

        /// <summary>
        /// Highlight drag target.
        /// </summary>
        /// <param name="targetNode">Target node.</param>
        private void HiliteDragTarget (ClashTreeNode targetNode)
        {
            // The node is remembered so DehiliteDragTarget can undo this hilite and OnDragOver can
            // skip repeat work.
            this.HiliteNode (targetNode);
            m_previousDropTargetNode = targetNode;
        }   // HiliteDragTarget

        /// <summary>
        /// Dehilite drag target.
        /// </summary>
        private void DehiliteDragTarget ()
        {
            ClashTreeNode clearingNode = m_previousDropTargetNode;
            if (null != clearingNode)
            {
                ClashTreeNode currentSelectedNode = this.SelectedClashNode;
                // The selected node keeps its hilite, since that hilite marks the selection, not
                // the drop target.
                if (clearingNode != currentSelectedNode)
                    this.DehiliteNode (clearingNode);
            }
            // Cleared in every case so the next DragOver re-evaluates whatever node is under the
            // pointer.
            m_previousDropTargetNode = null;
        }   // DehiliteDragTarget

        /// <summary>
        /// Return the root group of the active group.
        /// </summary>
        /// <returns>The root group of the active group or null if none active.</returns>
        private InterferenceResultGroup GetActiveRootGroup ()
        {
            InterferenceResultGroup activeGroup = this.GetActiveGroup ();
            if (null == activeGroup)
                return null;
            // The root of the active group's hierarchy; drags and drops are only allowed within
            // it.
            return activeGroup.GetRootGroup ();
        }   // GetActiveRootGroup

        /// <summary>
        /// What group does the targetNode represent for our purposes?
        /// </summary>
        /// <param name="targetNode">Target node.</param>
        /// <returns>A group or null if it doesn't contain one.</returns>
        private InterferenceResultGroup GetGroupFromNode (ClashTreeNode targetNode)
        {
            InterferenceResultGroup targetGroup = null;
            // Group nodes give their own group; report nodes give their view root; job nodes and
            // the All Jobs root give null.
            if (targetNode.NodeType == ClashTreeNodeType.Group)
            {
                targetGroup = (InterferenceResultGroup)targetNode.Tag;
            }
            else if (targetNode.NodeType == ClashTreeNodeType.Report)
            {
                // For a report node the target is its view root; a report not loaded gives none.
                InterferenceReport report = ((JobHandle)targetNode.Tag).GetReport ();
                // A report node whose report is not loaded gives no target group.
                if (null != report)
                    targetGroup = report.View.Root;
            }
            return targetGroup;
        }   // GetGroupFromNode
        #endregion
    }
}
