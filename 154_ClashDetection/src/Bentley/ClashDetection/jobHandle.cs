using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Wraps guts of "job" (really a run report).  Handles lazy loading of report if requested.
    /// </summary>
    internal sealed partial class JobReportWrapper
    {
        /// <summary>
        /// Job and report stay paired; a null report means it has not been loaded yet.
        /// </summary>
        private InterferenceJob m_Job;
        private InterferenceReport m_Report;

        //  The constructor is called when completing a copy/rename/save-as.  Everything here must correspond to the existing handle.
        internal JobReportWrapper(JobReportWrapper other)
        {
            InterferenceReport copiedReport = new InterferenceReport(other.GetReport());

            m_Report = copiedReport;
            m_Job = copiedReport.Job;
        }

        internal JobReportWrapper(InterferenceJob job, InterferenceReport report)
        {
            m_Job = job;
            m_Report = report;
        }

        internal InterferenceJob Job
        {
            get { return m_Job; }
            set { m_Job = value; }
        }

        internal string Name
        {
            get
            {
                return m_Job.Name;
            }
        }

        /// <summary>
        /// Says nothing about whether the report is valid, only whether it is in memory.
        /// </summary>
        internal bool IsReportLoaded()
        {
            return null != m_Report;
        }

        /// <summary>
        /// Returns the wrapped report, loading it from the library file first if necessary.
        /// </summary>
        internal InterferenceReport GetReport()
        {
            // Read once into a local so the null check and the return use the same value.
            InterferenceReport report = m_Report;
            if (null != report)
                return report;

            LoadReport();

            return m_Report;
        }

        /// <summary>
        /// This is used when copying and we detect a different file.
        /// </summary>
        internal void SetReport(InterferenceReport value)
        {
            m_Report = value;
        }
    }

    /// <summary>
    /// Handles requests on a job, decides if running a job requires copy from library to local environment,
    ///     unloading rulesets when switching runs, managing modified/original sets when dialog requests change etc.
    /// </summary>
    public sealed unsafe partial class JobHandle : IComparable<JobHandle>
    {
        /// <summary>
        /// GetWrapper tries these in order: dialog, then local, then library. The first non-null
        /// wrapper is the job that is shown and run.
        /// </summary>
        private JobReportWrapper m_DialogWrapper;        // A preview job or a local job that's been modified.
        private JobReportWrapper m_LocalWrapper;         // A local unmodified job, possibly the the original state of the unsaved preview job.
        private JobReportWrapper m_LibraryWrapper;       // The job originally loaded or with extra parameters for running. (for a local run job)
        //  We don't keep the original job (not report) around.  It could be fetched from the library on demand if we updated
        //  OriginalName to indicate which job to retrieve - don't want to eat the memory until it becomes a real requirement.
        private string m_OriginalName;

        /// <summary>
        /// Shared with every handle from the same storage file; it records which handle owns each
        /// job name.
        /// </summary>
        private StorageSynchronizer m_Synchronizer;      // Handles lock for modification status important to set for multiple runs of the same file

        //  This will get complicated if more jobs can go into the file.
        private InterferenceJobProperty m_JobModifications;     // Modified properties between m_DialogWrapper and m_LocalWrapper
        private InterferenceJobProperty m_LibraryDifferences;   // Difference between library job and (potentially modified) local job

        private InterferenceReportProperty m_ReportModifications;
        /// <summary>
        /// Accumulates across report edits until Save resets it, unlike m_ReportModifications,
        /// which is recomputed on each comparison.
        /// </summary>
        private InterferenceReportProperty m_PermanentReportModifications;
        private List<IECInstance> m_DialogInterferenceModifications;

        /// <summary>
        /// Update job data member, setting flag to trigger re-comparison from job window.
        /// </summary>
        private void UpdateJobComparisons(InterferenceJobProperty checkProps)
        {
            //  We have a string name in the comparison, which doesn't change on several operations, have to track modification ourselves
            bool fieldsChanged = false;
            //-------------------------------------------------------------------
            //  Compute modifications & deltas of local job from library job
            if (null != m_DialogWrapper && null != m_LocalWrapper)
            {
                InterferenceJobProperty newModifications = m_DialogWrapper.Job.ComputeDifferences(m_LocalWrapper.Job);

                // XOR picks out the bits that changed, and the mask keeps only those the caller
                // asked about.
                if (0 != ((m_JobModifications ^ newModifications) & checkProps))
                {
                    fieldsChanged = true;
                    m_JobModifications = newModifications;
                }
            }

            //-------------------------------------------------------------------
            if (IsLocal())
            {
                JobReportWrapper libraryWrapper = m_LibraryWrapper;
                if (null != libraryWrapper)
                {
                    // Compares the effective job, the dialog copy if there is one, against the
                    // library version.
                    InterferenceJobProperty newDifferences = GetJob().ComputeDifferences(libraryWrapper.Job);

                    if (0 != ((m_LibraryDifferences ^ newDifferences) & checkProps))
                    {
                        fieldsChanged = true;
                        m_LibraryDifferences = newDifferences;
                    }
                }
            }

            //-------------------------------------------------------------------
            if (fieldsChanged)
                RaiseStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Construct a job handle from saved (interferenceStorageFile) job.
        /// </summary>
        internal JobHandle(InterferenceJob job, StorageSynchronizer synchronizer)
        {
            m_DialogWrapper = null;
            m_OriginalName = job.Name;
            m_Synchronizer = synchronizer;

            JobReportWrapper wrapper = new JobReportWrapper(new InterferenceJob(job), null);

            //  If everything is in the old system, destination saved and source saved are the same.
            if (job.File == synchronizer.GetFile())
            {
                m_LocalWrapper = wrapper;
                m_LibraryWrapper = null;
                m_Synchronizer.SetOwner(wrapper.Name, this);
            }
            else
            {
                m_LocalWrapper = null;
                m_LibraryWrapper = wrapper;
            }

            // m_JobModifications, m_LibraryDifferences and m_ReportModifications keep their
            // default of zero.
            m_DialogInterferenceModifications = new List<IECInstance>();
            m_PermanentReportModifications = InterferenceReportProperty.None;
        }

        //=============================================================================================================
        //  Access to run information

        /// <summary>
        /// Returns the job previewed or run, if any.
        /// </summary>
        internal InterferenceJob GetJob()
        {
            JobReportWrapper wrapper = GetWrapper();
            if (null != wrapper)
                return wrapper.Job;

            return null;
        }

        /// <summary>
        /// Returns the job previewed or run, if any, loading the report if not already in memory.
        /// </summary>
        internal InterferenceReport GetReport()
        {
            JobReportWrapper wrapper = GetWrapper();
            if (null != wrapper)
                return wrapper.GetReport();

            return null;
        }

        internal bool HasValidReport()
        {
            JobReportWrapper wrapper = GetWrapper();
            if (null != wrapper)
                return wrapper.HasValidReport();

            return false;
        }

        internal bool IsReportLoaded()
        {
            JobReportWrapper wrapper = GetWrapper();
            if (null != wrapper)
                return wrapper.IsReportLoaded();

            return false;
        }

        /// <summary>
        /// Throws NullReferenceException if the handle holds no wrapper, unlike the null-checked
        /// getters above.
        /// </summary>
        internal void LoadReport()
        {
            GetWrapper().LoadReport();
        }

        /// <summary>
        /// Return local job structure or, if modifications exist, the wrapper with the desired parameters.
        /// </summary>
        internal JobReportWrapper GetWrapper()
        {
            JobReportWrapper previewWrapper = m_DialogWrapper;
            if (null != previewWrapper)
                return previewWrapper;

            JobReportWrapper localWrapper = m_LocalWrapper;
            if (null != localWrapper)
                return localWrapper;

            JobReportWrapper libraryWrapper = m_LibraryWrapper;
            if (null != libraryWrapper)
                return libraryWrapper;

            return null;
        }

        /// <summary>
        /// Report that a property has changed, from the job list.
        /// </summary>
        internal void NotifyJobPropertyChanged(InterferenceJobProperty e)
        {
            NotifyPropertyChanged();
            UpdateJobComparisons(e);
        }

        /// <summary>
        /// The first edit to an unmodified local job creates the dialog copy that will hold the
        /// edits. Library-only jobs are never promoted here.
        /// </summary>
        internal void NotifyPropertyChanged()
        {
            if (IsLocal() && null == m_DialogWrapper && null != m_LocalWrapper)
                PromoteToDialogWrapper();
        }

        internal void MarkReportPropertyChanged(InterferenceReportProperty props)
        {
            NotifyPropertyChanged();

            // These bits stay set until Save, even if a later comparison finds no difference.
            m_PermanentReportModifications |= props;
            UpdateReportComparisons(props);
        }

        /// <summary>
        /// Report that something external to the dialog has caused the report to be modified.
        /// </summary>
        internal void NotifyReportPropertyChanged(InterferenceReportProperty e)
        {
            NotifyPropertyChanged();
            UpdateReportComparisons(e);
        }

        /// <summary>
        /// The instance is recorded the first time it changes. On a later change it is dropped if
        /// every property is back to the base value, with null matching null and other values
        /// compared as strings.
        /// </summary>
        internal void UpdateECPropertyModifications(List<IECInstance> modList, IECInstance baseInstance, IECInstance modifiedInstance)
        {
            //  Trivial heuristic search to reduce the number of recorded changes.
            int pos = modList.IndexOf(modifiedInstance);

            // IndexOf relies on IECInstance equality to tell whether this instance was already
            // recorded.
            if (-1 == pos)
            {
                modList.Add(modifiedInstance);
            }
            else
            {
                bool canEliminate = true;
                foreach (IECProperty prop in modifiedInstance.ClassDefinition)
                {
                    //  Optional optimization: remove modifications that get changed back
                    //  to the base state.  This compares to the latest dialog state.
                    if (modifiedInstance[prop.Name].IsNull)
                    {
                        if (!baseInstance[prop.Name].IsNull)
                        {
                            canEliminate = false;
                            break;
                        }
                    }
                    else
                    {
                        if (baseInstance[prop.Name].IsNull ||
                            !modifiedInstance[prop.Name].StringValue.Equals(baseInstance[prop.Name].StringValue))
                        {
                            canEliminate = false;
                            break;
                        }
                    }
                }

                // Only an instance that was already recorded can be removed, so a first change is
                // always kept.
                if (canEliminate)
                    modList.RemoveAt(pos);
            }
        }

        /// <summary>
        /// Records the library job a local job corresponds to and computes the differences from it.
        /// </summary>
        internal void SetLibraryJob(InterferenceJob libraryJob)
        {
            //  Library job only really matters if the active job is local + different from the library
            if (IsLocal() && null == m_LibraryWrapper)
            {
                m_LibraryDifferences = GetJob().ComputeDifferences(libraryJob);
                m_LibraryWrapper = new JobReportWrapper(new InterferenceJob(libraryJob), null);

                RaiseStatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns a string for turning up in a tooltip
        /// </summary>
        internal string GetToolTipText()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(GetJob().Name);
            sb.Append(" - ");

            if (null == m_LibraryWrapper)
            {
                sb.Append(Utility.GetLocalizedString("Message_LocalJob"));
                return sb.ToString();
            }

            if (!IsLocal())
            {
                sb.Append(Utility.GetLocalizedString("Message_LibraryJob"));
            }
            else
            {
                sb.Append(Utility.GetLocalizedString("Message_LocalJob"));
                sb.Append(", ");

                if (IsDifferentFromLibrary())
                    sb.Append(Utility.GetLocalizedString("Message_DifferentFromLibrary"));
                else
                    sb.Append(Utility.GetLocalizedString("Message_MatchesLibrary"));
            }

            sb.Append(Environment.NewLine);
            // Adds the library file name; this runs only when a library wrapper exists.
            sb.Append(new string(m_LibraryWrapper.Job.File->GetFileName()));

            return sb.ToString();
        }

        /// <summary>
        /// Return true if preview run has unsaved modifications.
        /// </summary>
        internal bool HasUnsavedChanges()
        {
            if (null == m_DialogWrapper)
                return false;

            if (InterferenceJobProperty.None != m_JobModifications)
                return true;

            if (InterferenceReportProperty.None != m_ReportModifications)
                return true;

            if (m_Synchronizer.GetOwner(GetJob().Name) != this)
                return true;

            return false;
        }

        /// <summary>
        /// Return true if a selected run indicates the unmodified library is different from the local modified job.
        /// Typically true for all library jobs; false for local jobs.
        /// </summary>
        internal bool CanUpdate()
        {
            return IsDifferentFromLibrary();
        }

        /// <summary>
        /// Return true if the job can be saved to the storage file.
        /// </summary>
        internal bool CanSave()
        {
            MSDgnFile* storageDgnFile = m_Synchronizer.GetFile();

            //  Check file format is version 8 and not v7/v8.2D/v8.3D/etc - reject it if so.
            if (!IsFileFormatSupported(storageDgnFile))
                return false;

            if (storageDgnFile->IsReadOnly())
                return false;

            return IsLocal() && HasUnsavedChanges();
        }

        /// <summary>
        ///  True for local jobs copied/created since load.
        /// </summary>
        internal bool CanRename()
        {
            // Jobs linked to a library entry keep their name so they stay matched to it.
            return IsLocal() && null == m_LibraryWrapper;
        }

        /// <summary>
        ///  True if you can remove it from the library file.
        /// </summary>
        internal bool CanDelete()
        {
            return IsLocal();
        }

        /// <summary>
        /// Returns a new handle that's equivalent in most ways to the original, but isn't associated with
        /// whatever dialog list the original was in.
        /// </summary>
        internal JobHandle Copy(string copyName)
        {
            JobHandle newHandle = new JobHandle(copyName, m_Synchronizer);
            JobReportWrapper wrapper = new JobReportWrapper(GetWrapper());

            //  Associate the copy with the same dialog wrapper as the original handle.  The result of this
            //  is that the copy starts out needing a save to record the copy, but if both are saved they
            //  can run concurrently.  Since a copy can only be done when this dialog wrapper is the job
            //  currently loaded by the dialog list, this works OK.
            newHandle.m_DialogWrapper = wrapper;
            // The name is set after the copy, so the original job keeps its name.
            wrapper.Job.Name = copyName;
            newHandle.m_JobModifications = InterferenceJobProperty.All;
            newHandle.m_ReportModifications = InterferenceReportProperty.All;

            return newHandle;
        }

        /// <summary>
        /// Save job and report to Component DGN file. Called when SaveJob is invoked.
        /// </summary>
        internal void Save()
        {
            if (CanSave())
            {
                try
                {
                    WriteToFile();

                    // The flags are cleared only after a successful write.
                    m_JobModifications = InterferenceJobProperty.None;
                    m_ReportModifications = InterferenceReportProperty.None;
                    m_PermanentReportModifications = InterferenceReportProperty.None;

                    RaiseStatusChanged(this, EventArgs.Empty);
                }
                catch (OutOfMemoryException)
                {
                    Utility.ShowErrorMessage("Message_CannotSaveJob", "Message_SaveJobOutOfMemoryDetails", true);
                }
            }
        }

        /// <summary>
        /// Update the local job from the library job.  For now; it's everything all at once and you lose your
        /// selections/custom attributes, but does re-apply the job-defined attributes.
        /// </summary>
        internal void Update()
        {
            if (IsDifferentFromLibrary())
            {
                m_DialogWrapper = new JobReportWrapper(m_LibraryWrapper);
                UpdateJobComparisons(InterferenceJobProperty.All);
                UpdateReportComparisons(InterferenceReportProperty.All);
            }
        }

        internal event EventHandler StatusChanged;

        private void RaiseStatusChanged(object sender, EventArgs e)
        {
            EventHandler handler = StatusChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Set he report portion of this job
        /// </summary>
        internal void SetReport(InterferenceReport newReport)
        {
            if (null == m_DialogWrapper)
                PromoteToDialogWrapper();

            // The old report is read before SetReport replaces it, because the comparison needs
            // both.
            InterferenceReport report = m_DialogWrapper.GetReport();

            m_DialogInterferenceModifications = new List<IECInstance>(newReport.Interferences.GetECInstances());
            // Assigned rather than OR-ed, so any earlier permanent flags are dropped.
            m_PermanentReportModifications = InterferenceReportProperty.All;

            int i, limit = Math.Min(report.Interferences.Count, newReport.Interferences.Count);
            for (i = 0; i < limit; ++i)
                UpdateECPropertyModifications(m_DialogInterferenceModifications, report.Interferences[i].GetECInstance(), newReport.Interferences[i].GetECInstance());

            m_DialogWrapper.SetReport(newReport);

            NotifyReportPropertyChanged(InterferenceReportProperty.All);
        }

        /// <summary>
        /// Records a change made to a single interference instance of the previewed report.
        /// </summary>
        internal void NotifyReportECPropertyChanged(InterferenceReportProperty changedProperties, IECInstance modifiedInstance)
        {
            NotifyPropertyChanged();

            if (null != m_DialogWrapper && null != m_LocalWrapper)
            {
                InterferenceResult modifiedArea = modifiedInstance.ReferenceObject as InterferenceResult;
                if (null != modifiedArea)
                {
                    if (0 != (changedProperties & InterferenceReportProperty.Interferences))
                    {
                        InterferenceReport previewReport = m_DialogWrapper.GetReport();
                        InterferenceReport runReport = m_LocalWrapper.GetReport();

                        int index = previewReport.Interferences.IndexOf(modifiedArea);
                        // The instance is matched to the run report by index, so an index missing
                        // from either report is skipped.
                        if (-1 != index && runReport.Interferences.Count > index)
                        {
                            IECInstance baseInstance = runReport.Interferences[index].GetECInstance();
                            UpdateECPropertyModifications(m_DialogInterferenceModifications, baseInstance, modifiedInstance);
                        }
                    }

                    UpdateReportComparisons(changedProperties);
                }
            }
        }

        //=============================================================================================================
        // Convenience classification methods

        internal bool IsReadOnly()
        {
            return !IsLocal();
        }

        internal bool IsLibrary()
        {
            return null != m_LibraryWrapper;
        }

        /// <summary>
        /// A dialog copy or a local job makes the handle local; a library-only handle is read-only.
        /// </summary>
        internal bool IsLocal()
        {
            // Return the existence of the unmodified local job.
            return null != m_DialogWrapper || null != m_LocalWrapper;
        }

        internal bool IsDifferentFromLibrary()
        {
            return null != m_LibraryWrapper && InterferenceJobProperty.None != m_LibraryDifferences;
        }

        //=============================================================================================================

        /// <summary>
        /// Clear controls aside from job data - the localized string is used at the moment; this could instead mark the report
        /// as invalid and get another string from the Dialog.
        /// </summary>
        internal void ClearReport()
        {
            InterferenceJob job = GetJob();
            if (null != job)
            {
                if (null == m_DialogWrapper)
                {
                    InterferenceJob dialogJob = new InterferenceJob(job);
                    InterferenceReport criteria = new InterferenceReport(job);
                    m_DialogWrapper = new JobReportWrapper(dialogJob, criteria);
                }
                else
                    m_DialogWrapper.SetReport(new InterferenceReport(job));

                NotifyReportPropertyChanged(InterferenceReportProperty.All);
            }
        }

        /// <summary>
        /// Throws if either handle has no job.
        /// </summary>
        public int CompareTo(JobHandle other)
        {
            return string.Compare(GetJob().Name, other.GetJob().Name, StringComparison.CurrentCultureIgnoreCase);
        }
    }

    public class ClashTreeViewModeChangedEventArgs : EventArgs
    {
        private readonly ClashTreeViewMode m_mode;

        internal ClashTreeViewModeChangedEventArgs(ClashTreeViewMode mode)
        {
            m_mode = mode;
        }

        internal ClashTreeViewMode Mode
        {
            get
            {
                return m_mode;
            }
        }
    }

    public class ClashContextMenuRequestedEventArgs : CancelEventArgs
    {
        private readonly ContextMenuStrip m_clashContextMenu;

        internal ClashContextMenuRequestedEventArgs(ContextMenuStrip clashContextMenu)
        {
            m_clashContextMenu = clashContextMenu;
        }

        internal ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return m_clashContextMenu;
            }
        }
    }

    /// <summary>
    /// TreeNode to hold clash information
    /// </summary>
    public class ClashTreeNode : TreeNode
    {
        private readonly ClashTreeNodeType m_nodeType;
        private bool m_hasChildren;
        private LoadChildrenDelegate m_loadChildrenDelegate;
        private bool m_clearChildrenOnCollapse;
        private bool m_hasDummyChild;

        /// <summary>
        /// New node needs to record the type and whether there are children in case child nodes are added in the future
        /// </summary>
        internal ClashTreeNode(ClashTreeNodeType nodeType, LoadChildrenDelegate setupChildrenDelegate, bool clearChildrenOnCollapse)
        {
            m_nodeType = nodeType;
            m_hasChildren = false;
            m_loadChildrenDelegate = setupChildrenDelegate;
            m_clearChildrenOnCollapse = clearChildrenOnCollapse;
        }

        internal ClashTreeNode(ClashTreeNodeType nodeType)
        {
            m_nodeType = nodeType;
            m_hasChildren = false;
            m_loadChildrenDelegate = null;
            m_clearChildrenOnCollapse = false;
        }

        /// <summary>
        /// Records whether the node has children, adding a dummy child so the node can be expanded.
        /// </summary>
        internal void SetHasChildren(bool hasChildren)
        {
            m_hasChildren = hasChildren;
            if (hasChildren && Nodes.Count == 0)
            {
                SetupDummyChild();
                this.Collapse();
            }
        }

        // property to retrieve node type
        internal ClashTreeNodeType NodeType
        {
            get
            {
                return m_nodeType;
            }
        }

        // Update tree nodes before expanding.  To be used to implement dynamic (lazy) loading
        //
        // To implement: an empty node must exist to indicate the presence of children
        // Call SetupDummyChild() to add empty node
        internal void UpdateChildrenBeforeExpand()
        {
            // Real children are already present, so no reload is needed; a placeholder or an empty
            // list triggers a load.
            if (Nodes.Count > 0 && !m_hasDummyChild)
                return;

            LoadChildren();
        }

        // Update tree nodes after collapse.  To be used to implement dynamic (lazy) loading
        internal void UpdateChildrenAfterCollapse()
        {
            if (m_clearChildrenOnCollapse)
                UnloadChildren();
        }

        internal void UpdateChildren()
        {
            // An expanded node reloads at once. A collapsed one drops its children and gets a new
            // placeholder if it has children.
            if (IsExpanded)
            {
                LoadChildren();
                this.Expand();
            }
            else
            {
                UnloadChildren();
            }
        }

        /// <summary>
        /// Set dummy node so that expand and collapse indicators will be displayed on load.
        /// The dummy node indicates there are children. m_hasDummyChild allows the proper
        /// refresh of children to be done if there are actual children nodes.
        /// Should only be used to initiate the loading of children nodes.
        /// </summary>
        private void SetupDummyChild()
        {
            Nodes.Clear();
            TreeNode dummy = new TreeNode();
            dummy.Text = "DummyNode";
            Nodes.Add(dummy);
            // Lets UpdateChildrenBeforeExpand tell the placeholder apart from real children.
            m_hasDummyChild = true;
        }

        // Loads child nodes through the load delegate, replacing any existing child nodes.
        private void LoadChildren()
        {
            Nodes.Clear();
            if (null != m_loadChildrenDelegate)
                m_loadChildrenDelegate(this);
            // Cleared even when there is no delegate, so a placeholder node then expands to
            // nothing.
            m_hasDummyChild = false;
        }

        private void UnloadChildren()
        {
            //If there are no children or we are just showing the dummy then there
            //is no point in clearing, just wait until the load is called so that
            //the load happens only when the child nodes need to be loaded
            if (!m_hasChildren || !m_hasDummyChild)
            {
                Nodes.Clear();

                if (m_hasChildren)
                    SetupDummyChild();
            }
        }
    }
}
