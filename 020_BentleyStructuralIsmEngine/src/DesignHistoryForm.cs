/*
 * Shows the revision history of one repository file in a dialog and runs history operations on it.
 * Construction and every operation end in RebuildAll. RebuildAll runs a history task, copies its
 * parallel arrays into revision records, refills the list newest-first and recomputes which
 * buttons are enabled from the selection. Handlers read the selection through
 * NewestRevisionSelected and OldestRevisionSelected, which rely on that newest-first order, then
 * run a task inside a wait form. Historical content is written to temporary DGN or TXR files,
 * which the calling handler deletes in its finally block, and ChangedLatestVersion records whether
 * a recover, undo-to or update-with completed.
 */
namespace Bentley.Structural.Ism.Engine
{
    #region Using Directives

    using Bentley.DesignSync.Support;
    using Bentley.Structural.Ism.ApiImp;
    using Bentley.Structural.Ism.DgnRepository;
    using Bentley.Structural.Ism.Engine.Tasks;
    using Bentley.Structural.Ism.SynchronizerSupport;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    #endregion Using Directives

    public class DesignHistoryForm : Form
    {
        #region Private Types

        /// <summary>
        /// One history entry. Each list row keeps its instance in Tag, so handlers and
        /// IsLatestRevision get back the very object built in RebuildData.
        /// </summary>
        private class DesignHistoryRevision
        {
            public String Author { get; set; }

            public String Description { get; set; }

            public Int32 MajorVersion { get; set; }

            public Int32 MinorVersion { get; set; }

            /// <summary>
            /// Copied from the task's path after it runs, so every entry holds the same value;
            /// later tasks read the path from here rather than from m_repositoryPath.
            /// </summary>
            public String RepositoryPath { get; set; }
        }

        #endregion Private Types

        #region Public Properties

        /// <summary>
        /// Becomes true after a recover, undo-to or update-with task returns without throwing.
        /// Nothing in the form sets it back to false, so it reports whether any such change
        /// happened while the form was open.
        /// </summary>
        public Boolean ChangedLatestVersion
        {
            get
            {
                return m_changedLatestVersion;
            }
        }

        #endregion Public Properties

        #region Construction - Fields

        /// <summary>
        /// Used for the history query and the display name, and as the file opened directly when
        /// the latest revision is viewed.
        /// </summary>
        private readonly String m_repositoryPath;
        private Boolean m_changedLatestVersion;
        /// <summary>
        /// Kept oldest-first, in the order the history task returns entries; RebuildData replaces
        /// it with a new list on each rebuild.
        /// </summary>
        private List<DesignHistoryRevision> m_designHistoryRevisions;
        /// <summary>
        /// Used here only as the source of the application icon for this form and for the commit
        /// message dialogs.
        /// </summary>
        private readonly IsmHostDifferencingControl m_hostDifferencingControl;

        #endregion Construction - Fields

        #region Construction - Lifetime

        /// <summary>
        /// The title needs m_repositoryPath, which is assigned first. InitializeComponent must run
        /// before RebuildAll, because RebuildAll fills m_revisionListView and toggles buttons that
        /// InitializeComponent creates.
        /// </summary>
        public DesignHistoryForm (String repositoryPath)
        {
            m_repositoryPath = repositoryPath;
            m_hostDifferencingControl = new IsmHostDifferencingControl();

            InitializeComponent();

            Text = GetWindowDisplayTitle();
            Icon = (Icon) m_hostDifferencingControl.Settings.ImageService.ApplicationIcon;

            IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.DesignHistory);
            RebuildAll();
        }

        #endregion Construction - Lifetime

        #region Private Methods

        /// <summary>
        /// Order matters: the list is refilled from the data just read, and clearing the rows drops
        /// any selection, so button states must be computed last.
        /// </summary>
        private void RebuildAll()
        {
            RebuildData();
            RebuildRevisionList();
            UpdateButtons();
        }

        /// <summary>
        /// The list is replaced before the task runs. If the task throws, the error is shown and
        /// the list stays empty or holds the entries added before the failure, and the rows are
        /// rebuilt from that rather than from stale data.
        /// </summary>
        private void RebuildData()
        {
            try
            {
                using (SynchronizerWaitForm waitForm = new SynchronizerWaitForm("Updating"))
                {
                    m_designHistoryRevisions = new List<DesignHistoryRevision>();

                    GetDesignHistory Task = new GetDesignHistory();

                    Task.DgnRepositoryPath = m_repositoryPath;
                    Task.Execute(true);

                    // Descriptions sets the count, and Authors, MajorRevisions and MinorRevisions
                    // are read with the same index, so all four are treated as parallel arrays at
                    // least that long.
                    Int32 revisionCount = Task.Descriptions.Length;
                    for (Int32 index = 0; index < revisionCount; ++index)
                    {
                        DesignHistoryRevision itemToAdd =
                            new DesignHistoryRevision
                                {
                                    Author = Task.Authors[index],
                                    Description = Task.Descriptions[index],
                                    MajorVersion = Task.MajorRevisions[index],
                                    MinorVersion = Task.MinorRevisions[index],
                                    RepositoryPath = Task.DgnRepositoryPath
                                };

                        m_designHistoryRevisions.Add(itemToAdd);
                    }
                }
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Walks the data backwards so row 0 is the last entry the task returned; entries A, B, C
        /// appear as rows C, B, A. UpdateButtons, the two selection helpers and IsLatestRevision
        /// all depend on row 0 being the newest.
        /// </summary>
        private void RebuildRevisionList()
        {
            m_revisionListView.Items.Clear();

            Int32 revisionCount = m_designHistoryRevisions.Count;
            for (Int32 index = revisionCount - 1; index >= 0; --index)
            {
                DesignHistoryRevision revision = m_designHistoryRevisions[index];

                // Same format as CreateRevisionTag; major 3 and minor 2 give "3.2".
                String revisionText = String.Format("{0}.{1}", revision.MajorVersion, revision.MinorVersion);
                String authorText = revision.Author;
                String summaryText = revision.Description;

                String[] literals = new String[] { revisionText, authorText, summaryText };

                ListViewItem newItem = new ListViewItem(literals);
                newItem.Tag = revision;

                m_revisionListView.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Takes the selected indices as ascending, so the first is the lowest row (newest) and the
        /// last is the highest row (oldest).
        /// </summary>
        private void UpdateButtons()
        {
            ListView.SelectedIndexCollection indexCollection = m_revisionListView.SelectedIndices;
            Int32 selectedCount = indexCollection.Count;

            Int32 lowestSelectedIndex = -1;
            Int32 highestSelectedIndex = -1;
            Boolean contiguousSelection = false;

            if (0 != selectedCount)
            {
                lowestSelectedIndex = indexCollection[0];
                highestSelectedIndex = indexCollection[selectedCount - 1];
                // The selection is contiguous when its span equals its count. Rows 2, 3, 4 give 4
                // - 2 + 1 = 3, which equals 3; rows 1 and 3 give 3, which is not 2.
                contiguousSelection = ((highestSelectedIndex - lowestSelectedIndex + 1) == selectedCount);
            }

            // Diff needs exactly two rows, adjacent or not.
            m_diffButton.Enabled = (2 == selectedCount);
            // Merge needs at least two rows with no gap; a single row always disables it.
            m_mergeButton.Enabled = ((selectedCount > 1) ? contiguousSelection : false);
            // Row 0 is the latest revision, so recover, undo-to and update-with need one selected
            // row other than row 0.
            m_recoverButton.Enabled = ((1 == selectedCount) && (0 != lowestSelectedIndex));
            m_undoToButton.Enabled = ((1 == selectedCount) && (0 != lowestSelectedIndex));
            m_updateWithButton.Enabled = ((1 == selectedCount) && (0 != lowestSelectedIndex));
            // View accepts any single row, the latest included.
            m_viewButton.Enabled = (1 == selectedCount);
        }

        private void ViewButton_Click (Object sender, EventArgs e)
        {
            ViewSelectedRevision();
        }

        /// <summary>
        /// Recovers the single selected revision as a new latest version, after the user confirms
        /// the commit message.
        /// </summary>
        private void RecoverButton_Click (Object sender, EventArgs e)
        {
            try
            {
                // Recover to the selected version (as the latest version)
                DesignHistoryRevision revision = OldestRevisionSelected();

                String revisionTag = CreateRevisionTag(revision);
                String commitMessage = String.Format("Recovery of {0}", revisionTag);

                CommitMessage form = new CommitMessage();
                form.Icon = (Icon) m_hostDifferencingControl.Settings.ImageService.ApplicationIcon;
                form.CommitMessageText = commitMessage;
                // The new version is always recorded as a major change; the user may edit only the
                // message text.
                form.IsMajorChangeEnabled = false;
                form.IsMajorChange = true;
                // Cancelling returns early, yet the finally block still rebuilds, and
                // ChangedLatestVersion is left unchanged.
                if (DialogResult.OK != form.ShowDialog())
                {
                    return;
                }

                commitMessage = form.CommitMessageText;

                using (SynchronizerWaitForm waitForm = new SynchronizerWaitForm("Recover Revision"))
                {
                    RecoverDesignHistoryRevision Task = new RecoverDesignHistoryRevision();

                    Task.DgnRepositoryPath = revision.RepositoryPath;
                    Task.MajorVersion = revision.MajorVersion;
                    Task.MinorVersion = revision.MinorVersion;
                    Task.Description = commitMessage;
                    Task.Execute(true);
                }

                // Reached only when the task returns; an exception skips this assignment.
                m_changedLatestVersion = true;
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
            finally
            {
                // Runs after success, failure or cancel, so the list always reflects the
                // repository after whatever happened.
                RebuildAll();
            }
        }

        /// <summary>
        /// Unlike recover, no commit message dialog is shown: the revision is read inside the wait
        /// form and the task runs at once.
        /// </summary>
        private void UndoToButton_Click (Object sender, EventArgs e)
        {
            try
            {
                using (new SynchronizerWaitForm("Undo to Revision"))
                {
                    // Undo to the selected version (as the latest version)
                    DesignHistoryRevision revision = NewestRevisionSelected();

                    UndoDesignHistoryRevisionsBackTo Task = new UndoDesignHistoryRevisionsBackTo();

                    Task.DgnRepositoryPath = revision.RepositoryPath;
                    Task.MajorVersion = revision.MajorVersion;
                    Task.MinorVersion = revision.MinorVersion;
                    Task.Execute(true);
                }

                m_changedLatestVersion = true;
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
            finally
            {
                RebuildAll();
            }
        }

        private void DiffButton_Click (Object sender, EventArgs e)
        {
            // Declared null outside the try block so the finally block removes whichever temporary
            // files were produced before any failure.
            String baseTxrPath = null;
            String revisedTxrPath = null;

            try
            {
                // Differences of the selected versions - from the earlier version to the later version

                DesignHistoryRevision oldestRevision = OldestRevisionSelected();
                // With two rows selected, the upper row is newer and the lower row older, so the
                // comparison runs from the older base to the newer revision.
                DesignHistoryRevision newestRevision = NewestRevisionSelected();

                // The wait form covers only the two exports and closes before the comparison task
                // opens its own window.
                using (new SynchronizerWaitForm("View Differences"))
                {
                    baseTxrPath = GetRepositoryRevisionTxr(oldestRevision);
                    revisedTxrPath = GetRepositoryRevisionTxr(newestRevision);
                }

                String oldRevisionTag = CreateRevisionTag(oldestRevision);
                String newRevisionTag = CreateRevisionTag(newestRevision);

                String caption = String.Format("Comparison of {0}, {1} to {2}", GetRepositoryDisplayName(), oldRevisionTag, newRevisionTag);

                CompareTxrsWithUi Task = new CompareTxrsWithUi();

                Task.BaseTxrPath = baseTxrPath;
                Task.RevisedTxrPath = revisedTxrPath;
                Task.Caption = caption;
                Task.Execute(true);
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
            finally
            {
                // The exported files are removed once the comparison task returns or after an
                // error.
                IsmUtilities.RemoveFileIfExists(baseTxrPath);
                IsmUtilities.RemoveFileIfExists(revisedTxrPath);
            }
        }

        /// <summary>
        /// The range runs from the lowest to the highest selected row; UpdateButtons allows this
        /// only for a gap-free block of two or more rows.
        /// </summary>
        private void MergeButton_Click (Object sender, EventArgs e)
        {
            try
            {
                // Merge the selected versions as a new version from: the later selected version to the earlier selected version
                DesignHistoryRevision oldestRevision = OldestRevisionSelected();
                DesignHistoryRevision newestRevision = NewestRevisionSelected();

                String oldRevisionTag = CreateRevisionTag(oldestRevision);
                String newRevisionTag = CreateRevisionTag(newestRevision);
                String commitMessage = String.Format("Merge of {0} through {1}", oldRevisionTag, newRevisionTag);

                CommitMessage form = new CommitMessage();
                form.Icon = (Icon) m_hostDifferencingControl.Settings.ImageService.ApplicationIcon;
                form.CommitMessageText = commitMessage;
                // The merged version is always recorded as a minor change, and the dialog does not
                // let the user alter that.
                form.IsMajorChangeEnabled = false;
                form.IsMajorChange = false;
                if (DialogResult.OK != form.ShowDialog())
                {
                    return;
                }

                commitMessage = form.CommitMessageText;

                using (SynchronizerWaitForm waitForm = new SynchronizerWaitForm("Merging Revisions"))
                {
                    MergeDesignHistoryRevisions Task = new MergeDesignHistoryRevisions();

                    // The start is the older bound and the end the newer one, both taken from the
                    // selection's extremes.
                    Task.DgnRepositoryPath = oldestRevision.RepositoryPath;
                    Task.StartMajorVersion = oldestRevision.MajorVersion;
                    Task.StartMinorVersion = oldestRevision.MinorVersion;
                    Task.EndMajorVersion = newestRevision.MajorVersion;
                    Task.EndMinorVersion = newestRevision.MinorVersion;
                    Task.Description = commitMessage;
                    Task.Execute(true);
                }
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
            finally
            {
                // The list is rebuilt even when the commit dialog was cancelled.
                RebuildAll();
            }
        }

        /// <summary>
        /// Exports the selected revision as a TXR file, then passes it to a task that updates the
        /// repository from it.
        /// </summary>
        private void UpdateWithButton_Click (Object sender, EventArgs e)
        {
            String txrPath = null;

            try
            {
                // Update the current version with the selected version - the current version becomes a copy of the selected version.

                DesignHistoryRevision revision;
                using (new SynchronizerWaitForm("Update with Revision"))
                {
                    // Only one row can be selected here, so the oldest and newest selected rows
                    // are the same revision.
                    revision = OldestRevisionSelected();
                    txrPath = GetRepositoryRevisionTxr(revision);
                }

                // Runs after the wait form has closed, because this task presents its own UI.
                UpdateRepositoryWithUi Task = new UpdateRepositoryWithUi();

                Task.DgnRepositoryPath = revision.RepositoryPath;
                Task.AppTxrPath = txrPath;
                Task.Execute(true);

                m_changedLatestVersion = true;
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
            finally
            {
                // The temporary TXR is deleted before the rebuild, on every path through the
                // method.
                IsmUtilities.RemoveFileIfExists(txrPath);
                RebuildAll();
            }
        }

        private void RevisionListView_SelectionChanged (Object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// A double-click can arrive with no row or several rows selected; ViewSelectedRevision
        /// returns for none and shows the newest when several are selected.
        /// </summary>
        private void RevisionListView_DoubleClick (Object sender, EventArgs e)
        {
            ViewSelectedRevision();
        }

        /// <summary>
        /// Returns the raw path when it is not a ProjectWise document or when its properties cannot
        /// be read; otherwise it formats the document name with a resource string. The
        /// isProjectWise and isConnect flags are not read.
        /// </summary>
        private String GetRepositoryDisplayName()
        {
            Boolean isProjectWise;
            Boolean isConnect;
            if (!IsmPwIntegration.Instance.IsProjectWiseDocument(m_repositoryPath, out isProjectWise, out isConnect))
            {
                return m_repositoryPath;
            }

            String name;
            String projectWiseDocumentVersion;
            if (!IsmPwIntegration.Instance.GetDocumentProperties(m_repositoryPath, out name, out projectWiseDocumentVersion))
            {
                return m_repositoryPath;
            }

            // Display the ProjectWise document name (e.g., MyFile.dgn).
            String displayName = String.Format(Resources.ProjectWiseDocumentTitile, name);

            return displayName;
        }

        private String GetWindowDisplayTitle()
        {
            return String.Format("{0} - {1}", GetRepositoryDisplayName(), Resources.FormTitle_DesignHistory);
        }

        /// <summary>
        /// The latest revision is opened straight from the repository path. Older ones are rebuilt
        /// in a temporary DGN, which is deleted after the display task returns.
        /// </summary>
        private void ViewSelectedRevision()
        {
            DesignHistoryRevision selected = NewestRevisionSelected();
            // Null when nothing is selected, for example after a double-click on empty space.
            if (null == selected)
            {
                return;
            }

            String historyRevisionDgn = null;

            try
            {
                String revisionTag = CreateRevisionTag(selected);
                String caption = String.Format("View of {0}, {1}", GetRepositoryDisplayName(), revisionTag);

                String dgnPath = m_repositoryPath;
                if (!IsLatestRevision(selected))
                {
                    using (new SynchronizerWaitForm("View Historical Revision"))
                    {
                        historyRevisionDgn = GetRepositoryRevisionDgn(selected);
                    }
                    dgnPath = historyRevisionDgn;
                }

                DisplayDgn Task = new DisplayDgn();

                Task.Caption = caption;
                Task.DgnPath = dgnPath;
                Task.Execute(true);
            }
            catch (System.Exception exception)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(exception);
            }
            finally
            {
                // historyRevisionDgn stays null when the latest revision is viewed, so the
                // repository file itself is never passed here.
                IsmUtilities.RemoveFileIfExists(historyRevisionDgn);
            }
        }

        /// <summary>
        /// Returns the tag of the first selected index, the topmost and therefore newest row given
        /// the newest-first order, or null with no selection.
        /// </summary>
        private DesignHistoryRevision NewestRevisionSelected()
        {
            ListView.SelectedIndexCollection indexCollection = m_revisionListView.SelectedIndices;
            Int32 selectedCount = indexCollection.Count;
            if (0 == selectedCount)
            {
                return null;
            }

            Int32 newestIndex = indexCollection[0];
            Object itemTag = m_revisionListView.Items[newestIndex].Tag;
            return (DesignHistoryRevision) itemTag;
        }

        /// <summary>
        /// Returns the tag of the last selected index, the lowest and therefore oldest row, or null
        /// when nothing is selected. The handlers that call it depend on UpdateButtons enabling
        /// them only when a row is selected.
        /// </summary>
        private DesignHistoryRevision OldestRevisionSelected()
        {
            ListView.SelectedIndexCollection indexCollection = m_revisionListView.SelectedIndices;
            Int32 selectedCount = indexCollection.Count;
            if (0 == selectedCount)
            {
                return null;
            }

            Int32 oldestIndex = indexCollection[selectedCount - 1];
            Object itemTag = m_revisionListView.Items[oldestIndex].Tag;
            return (DesignHistoryRevision) itemTag;
        }

        /// <summary>
        /// Compares by reference with the tag of row 0, which works because each tag is the object
        /// built in RebuildData; an empty list gives false.
        /// </summary>
        private Boolean IsLatestRevision (DesignHistoryRevision revision)
        {
            if (0 == m_revisionListView.Items.Count)
            {
                return false;
            }

            ListViewItem firstItem = m_revisionListView.Items[0];
            DesignHistoryRevision firstRevision = (DesignHistoryRevision) firstItem.Tag;

            return (ReferenceEquals(revision, firstRevision));
        }

        /// <summary>
        /// Major 3 and minor 2 give "3.2", used in captions and commit messages.
        /// </summary>
        private String CreateRevisionTag (DesignHistoryRevision revision)
        {
            return String.Format("{0}.{1}", revision.MajorVersion, revision.MinorVersion);
        }

        /// <summary>
        /// Copies the repository to a random temporary path and rolls the copy back to the
        /// revision, so the repository itself is not changed. On failure the copy is deleted before
        /// rethrowing; on success the caller owns the file and must delete it.
        /// </summary>
        private String GetRepositoryRevisionDgn (DesignHistoryRevision revision)
        {
            String tempDgnPath = IsmUtilities.GenerateRandomTempDgnPath();
            try
            {
                IsmUtilities.CopyFileEnsureWritable(revision.RepositoryPath, tempDgnPath);
                IsmDgnRepositoryHistory.RecoverRevision(tempDgnPath, revision.MajorVersion, revision.MinorVersion, String.Empty);
            }
            catch
            {
                IsmUtilities.RemoveFileIfExists(tempDgnPath);
                throw;
            }

            return tempDgnPath;
        }

        /// <summary>
        /// Returns the path the task produced; each caller deletes that file in its finally block.
        /// </summary>
        private String GetRepositoryRevisionTxr (DesignHistoryRevision revision)
        {
            ReadFilteredRepository Task = new ReadFilteredRepository();

            Task.DgnRepositoryPath = revision.RepositoryPath;
            Task.MajorVersion = revision.MajorVersion;
            Task.MinorVersion = revision.MinorVersion;

            Task.Execute(true);

            return Task.TargetFilteredTxrPath;
        }

        #endregion Private Methods

        #region Private Methods - Framework

        /// <summary>
        /// Disposes the designer container when one exists, then lets Form release its controls.
        /// </summary>
        protected override void Dispose (Boolean disposing)
        {
            if (disposing && null != components)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout, with texts and positions taken from resources. The list view
        /// goes in the first splitter panel and the buttons and labels in the second, fixed-size
        /// panel. Click handlers are wired here, and the close button closes the form through its
        /// Cancel dialog result without needing a handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignHistoryForm));
            this.m_revisionListView = new System.Windows.Forms.ListView();
            this.Revision = new System.Windows.Forms.ColumnHeader();
            this.Author = new System.Windows.Forms.ColumnHeader();
            this.Description = new System.Windows.Forms.ColumnHeader();
            this.m_viewButton = new System.Windows.Forms.Button();
            this.m_recoverButton = new System.Windows.Forms.Button();
            this.m_undoToButton = new System.Windows.Forms.Button();
            this.m_diffButton = new System.Windows.Forms.Button();
            this.m_mergeButton = new System.Windows.Forms.Button();
            this.m_updateWithButton = new System.Windows.Forms.Button();
            this.m_closeButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_splitter = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitter)).BeginInit();
            this.m_splitter.Panel1.SuspendLayout();
            this.m_splitter.Panel2.SuspendLayout();
            this.m_splitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_revisionListView
            // 
            this.m_revisionListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Revision,
            this.Author,
            this.Description});
            resources.ApplyResources(this.m_revisionListView, "m_revisionListView");
            this.m_revisionListView.FullRowSelect = true;
            this.m_revisionListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_revisionListView.HideSelection = false;
            this.m_revisionListView.Name = "m_revisionListView";
            this.m_revisionListView.UseCompatibleStateImageBehavior = false;
            this.m_revisionListView.View = System.Windows.Forms.View.Details;
            this.m_revisionListView.SelectedIndexChanged += new System.EventHandler(this.RevisionListView_SelectionChanged);
            this.m_revisionListView.DoubleClick += new System.EventHandler(this.RevisionListView_DoubleClick);
            // 
            // Revision
            // 
            resources.ApplyResources(this.Revision, "Revision");
            // 
            // Author
            // 
            resources.ApplyResources(this.Author, "Author");
            // 
            // Description
            // 
            resources.ApplyResources(this.Description, "Description");
            // 
            // m_viewButton
            // 
            resources.ApplyResources(this.m_viewButton, "m_viewButton");
            this.m_viewButton.Name = "m_viewButton";
            this.m_viewButton.UseVisualStyleBackColor = true;
            this.m_viewButton.Click += new System.EventHandler(this.ViewButton_Click);
            // 
            // m_recoverButton
            // 
            resources.ApplyResources(this.m_recoverButton, "m_recoverButton");
            this.m_recoverButton.Name = "m_recoverButton";
            this.m_recoverButton.UseVisualStyleBackColor = true;
            this.m_recoverButton.Click += new System.EventHandler(this.RecoverButton_Click);
            // 
            // m_undoToButton
            // 
            resources.ApplyResources(this.m_undoToButton, "m_undoToButton");
            this.m_undoToButton.Name = "m_undoToButton";
            this.m_undoToButton.UseVisualStyleBackColor = true;
            this.m_undoToButton.Click += new System.EventHandler(this.UndoToButton_Click);
            // 
            // m_diffButton
            // 
            resources.ApplyResources(this.m_diffButton, "m_diffButton");
            this.m_diffButton.Name = "m_diffButton";
            this.m_diffButton.UseVisualStyleBackColor = true;
            this.m_diffButton.Click += new System.EventHandler(this.DiffButton_Click);
            // 
            // m_mergeButton
            // 
            resources.ApplyResources(this.m_mergeButton, "m_mergeButton");
            this.m_mergeButton.Name = "m_mergeButton";
            this.m_mergeButton.UseVisualStyleBackColor = true;
            this.m_mergeButton.Click += new System.EventHandler(this.MergeButton_Click);
            // 
            // m_updateWithButton
            // 
            resources.ApplyResources(this.m_updateWithButton, "m_updateWithButton");
            this.m_updateWithButton.Name = "m_updateWithButton";
            this.m_updateWithButton.UseVisualStyleBackColor = true;
            this.m_updateWithButton.Click += new System.EventHandler(this.UpdateWithButton_Click);
            // 
            // m_closeButton
            // 
            this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_closeButton, "m_closeButton");
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_splitter
            // 
            resources.ApplyResources(this.m_splitter, "m_splitter");
            this.m_splitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.m_splitter.Name = "m_splitter";
            this.m_splitter.Panel1.Controls.Add(this.m_revisionListView);
            this.m_splitter.Panel2.Controls.Add(this.m_viewButton);
            this.m_splitter.Panel2.Controls.Add(this.label6);
            this.m_splitter.Panel2.Controls.Add(this.m_recoverButton);
            this.m_splitter.Panel2.Controls.Add(this.m_closeButton);
            this.m_splitter.Panel2.Controls.Add(this.label5);
            this.m_splitter.Panel2.Controls.Add(this.m_updateWithButton);
            this.m_splitter.Panel2.Controls.Add(this.m_undoToButton);
            this.m_splitter.Panel2.Controls.Add(this.label4);
            this.m_splitter.Panel2.Controls.Add(this.m_diffButton);
            this.m_splitter.Panel2.Controls.Add(this.label3);
            this.m_splitter.Panel2.Controls.Add(this.m_mergeButton);
            this.m_splitter.Panel2.Controls.Add(this.label2);
            this.m_splitter.Panel2.Controls.Add(this.label1);
            // 
            // DesignHistoryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitter);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DesignHistoryForm";
            this.m_splitter.Panel1.ResumeLayout(false);
            this.m_splitter.Panel2.ResumeLayout(false);
            this.m_splitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitter)).EndInit();
            this.m_splitter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// One row per revision with revision, author and description columns, newest first; each
        /// row's Tag holds its DesignHistoryRevision.
        /// </summary>
        private System.Windows.Forms.ListView m_revisionListView;
        private System.Windows.Forms.ColumnHeader Revision;
        private System.Windows.Forms.ColumnHeader Author;
        private System.Windows.Forms.ColumnHeader Description;
        private System.Windows.Forms.Button m_viewButton;
        private System.Windows.Forms.Button m_recoverButton;
        private System.Windows.Forms.Button m_undoToButton;
        private System.Windows.Forms.Button m_diffButton;
        private System.Windows.Forms.Button m_mergeButton;
        private System.Windows.Forms.Button m_updateWithButton;
        private System.Windows.Forms.Button m_closeButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.SplitContainer m_splitter;

        /// <summary>
        /// Not assigned in InitializeComponent, so the null check in Dispose decides whether it is
        /// disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion Private Methods - Framework
    }
}
