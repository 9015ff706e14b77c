/*
 * Shows a repository's transaction log as a sortable list of revisions and lets the user view,
 * compare, merge, update from, recover or roll back to selected revisions. Initialize must run
 * first: it builds the child controls, stores the host audit-trail and differencing services and
 * the repository connection, and sets up column sorting. DisplayChangeSetInfo fills the rows from
 * log instances, and each row is tagged with its instance id. The selection handler turns buttons
 * on or off from the selection count, the row positions and the connection's policy. Button
 * handlers pass the selected tags to the connection or to the differencing dialog, and after a
 * successful repository change they reload the list through UpateList.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Operations;
using Bentley.Collections;

using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Controls;

using Bentley.DesignSync;



using Bentley.DesignSync.Differencing;

namespace Bentley.DesignSync.DesignViewer
{
    /// <summary>
    /// Summary description for AuditTrailControl.
    /// </summary>
    public class AuditTrailControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ListView csList;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Button btnDiff;
        private System.Windows.Forms.Button btnRecover;
        private System.Windows.Forms.Button btnUpdateWith;
        private System.Windows.Forms.Button btnUndoTo;
        private System.Windows.Forms.Label labelView;
        private System.Windows.Forms.Label labelDiff;
        private System.Windows.Forms.Label labelRecover;
        private System.Windows.Forms.Label labelUpdateWith;
        private System.Windows.Forms.Label labelUndoTo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnMerge;
        private System.Windows.Forms.Label labelMerge;
        /// <summary>
        /// Host service that formats revision dates, builds source object sets for differencing and
        /// asks the user for commit comments.
        /// </summary>
        private IHostAppAuditTrail m_hostApplicationAuditTrail;

        /// <summary>
        /// Shared dialog object that each view, diff and update action initializes again before
        /// showing it.
        /// </summary>
        private IDifferencingDialog m_differencingDialog;
        private IHostAppDifferencingControl m_hostApplicationDiffControl;
        /// <summary>
        /// Repository connection that supplies the log, the policy flags, revision snapshots and
        /// the write operations used by the buttons.
        /// </summary>
        private DesignSyncConnection m_designSyncConnection;
        /// <summary>
        /// Comparer attached to the list in Initialize; the column-click handler sets its
        /// SortColumn and Order before each sort.
        /// </summary>
        private ListViewColumnSorter m_lvwColumnSorter;
        /// <summary>
        /// Revision number strings in the order the log instances were loaded, which does not
        /// change when the list is sorted. Its last entry marks the row for which Update, Recover
        /// and Undo stay disabled.
        /// </summary>
        private ArrayList m_revisionsIndex; 

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the child controls by calling InitializeComponent, so it must run once before the
        /// control is used; every handler relies on the fields stored here.
        /// </summary>
        public void Initialize(IHostAppAuditTrail hostApplicationAuditTrail, IHostAppDifferencingControl hostApplicationDiffControl, IDifferencingDialog differencingDialog,DesignSyncConnection designSyncConnection)
        {
            InitializeComponent();
            m_revisionsIndex = new ArrayList();
            // These header objects only carry the localized captions; the caption text is used as
            // both the key and the text of each added column.
            ColumnHeader revisionHeader = new ColumnHeader();
            ColumnHeader authorHeader = new ColumnHeader();
            ColumnHeader descrptionHeader = new ColumnHeader();
            ColumnHeader dateHeader = new ColumnHeader();

            revisionHeader.Text = AVStrings.REVISION_STRING;
            authorHeader.Text = AVStrings.AUTHOR_STRING;
            descrptionHeader.Text = AVStrings.DESCRIPTION_STRING;
            dateHeader.Text = AVStrings.DATETIME_STRING;
            btnClose.Text = AVStrings.CLOSE_STRING;
            btnView.Text = AVStrings.VIEW_STRING;
            btnUpdateWith.Text = AVStrings.UPDATEWITH_STRING;
            btnUndoTo.Text = AVStrings.UNDOTO_STRING;
            btnRecover.Text = AVStrings.RECOVER_STRING;
            btnDiff.Text = AVStrings.DIFF_STRING;
            btnMerge.Text = AVStrings.MERGE_STRING;
            labelDiff.Text = AVStrings.LABELDIFF_STRING;
            labelView.Text = AVStrings.VIEW_STRING;
            labelUpdateWith.Text = AVStrings.LABELUPDATEWITH_STRING;
            labelUndoTo.Text = AVStrings.LABELUNDOTO_STRING;
            labelRecover.Text = AVStrings.LABELRECOVER_STRING;
            labelMerge.Text = AVStrings.MERGE_LABEL_STRING;

            // Columns are added in the same order as the sub-item strings built in
            // DisplayChangeSetInfo: revision, author, description, date.
            csList.Columns.Add(revisionHeader.Text, revisionHeader.Text);
            csList.Columns.Add(authorHeader.Text, authorHeader.Text);
            csList.Columns.Add(descrptionHeader.Text, descrptionHeader.Text);
            csList.Columns.Add(dateHeader.Text, dateHeader.Text);
            csList.View = View.Details;
            csList.FullRowSelect = true;


            m_hostApplicationAuditTrail = hostApplicationAuditTrail;
            m_differencingDialog = differencingDialog;
            m_hostApplicationDiffControl = hostApplicationDiffControl;
            m_designSyncConnection = designSyncConnection;

            btnDiff.Enabled = false;

            // The sorter must be attached before any rows arrive so that the list stays sorted as
            // rows are added.
            m_lvwColumnSorter = new ListViewColumnSorter();
            this.csList.ListViewItemSorter = m_lvwColumnSorter;
            // Runs the column-click handler for column 0 so the sorter is set to sort on the
            // revision column. Whether the result is ascending or descending depends on the
            // sorter's starting SortColumn.
            ColumnClickEventArgs e = new ColumnClickEventArgs(0);

            csList_ColumnClick(this, e);

            // Nothing is selected yet, so every action button starts disabled until the selection
            // handler enables some of them.
            btnUpdateWith.Enabled = false;
            btnRecover.Enabled = false;
            btnDiff.Enabled = false;
            btnMerge.Enabled = false;
            btnUndoTo.Enabled = false;
            btnView.Enabled = false;
        }

        /// <summary>
        /// Appends one row per log instance without clearing the list's existing rows; callers that
        /// reload, such as UpateList, clear the rows first. A null list returns at once and leaves
        /// the revision index untouched.
        /// </summary>
        public void DisplayChangeSetInfo(IList<IECInstance> transactionLogInstances)
        {
            if (null == transactionLogInstances)
                return;

            // The index is rebuilt to match this batch so that its last entry is the last instance
            // of this call.
            m_revisionsIndex.Clear();
            foreach (IECInstance instance in transactionLogInstances)
            {
                string dateTime = "";
                // A null or non-DateTime value leaves the date cell as an empty string; otherwise
                // the host formats the date.
                if (!instance["DateTime"].IsNull)
                {
                    if (instance["DateTime"].NativeValue is DateTime)
                    {
                        DateTime datetimeValue = (DateTime)instance["DateTime"].NativeValue;
                        dateTime = m_hostApplicationAuditTrail.GetRevisionDateTime(datetimeValue);
                    }
                }
                ListViewItem item = csList.Items.Add(new ListViewItem(new string[] { instance["RevisionNumber"].StringValue, instance["UserName"].StringValue, instance["Description"].StringValue, dateTime }));
                m_revisionsIndex.Add(instance["RevisionNumber"].StringValue);
                // The tag holds the instance id, which the view, diff, merge, update, recover and
                // undo handlers pass on as the revision identifier.
                item.Tag = (string)instance.InstanceId;
            }
        }

        /// <summary>
        /// Sizes the four columns in two passes: first to fit their contents, then to fit their
        /// headers, keeping the wider of the two widths.
        /// </summary>
        public void RefreshControl()
        {
            this.csList.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.csList.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.csList.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.csList.Columns[3].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            for (int i = 0; i < 4; i++)
            {
                // For example, content width 150 and header width 60 gives 150 again, while
                // content width 80 and header width 120 keeps 120.
                int colWidth = this.csList.Columns[i].Width;
                this.csList.Columns[i].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                if (colWidth > this.csList.Columns[i].Width)
                    this.csList.Columns[i].Width = colWidth;
            }
        }

        /// <summary>
        /// Reloads every log instance from the connection. Clearing the items also clears the
        /// selection, so all action buttons are disabled to match.
        /// </summary>
        private void UpateList()
        {
            csList.Items.Clear();
            m_revisionsIndex.Clear();
            DisplayChangeSetInfo(m_designSyncConnection.GetAllTransactionLogInstances());
            csList.Refresh();
            btnDiff.Enabled = false;
            btnMerge.Enabled = false;
            btnRecover.Enabled = false;
            btnUndoTo.Enabled = false;
            btnUpdateWith.Enabled = false;
            btnView.Enabled = false;
        }

        private void AuditTrailControl_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Compares two revisions in Review mode: opens each revision as its own connection, has
        /// the host build the set of source objects for the pair, and then shows the dialog. The
        /// first argument is treated as the newer revision.
        /// </summary>
        private void ViewDifferences(string newrevision, string oldrevision)
        {
            DifferencingControlDisplayMode displayMode = DifferencingControlDisplayMode.Review;

            DesignSyncConnection newConnection = m_designSyncConnection.GetRevision(newrevision);
            DesignSyncConnection oldConnection = m_designSyncConnection.GetRevision(oldrevision);

            // Get source object set
            ISourceObjectSet sourceObjects = m_hostApplicationAuditTrail.GetSourceObjectSet(
                                            newrevision,
                                            oldrevision,
                                            m_designSyncConnection,
                                            m_hostApplicationDiffControl);

            m_differencingDialog.Initialize(m_hostApplicationDiffControl, newConnection, oldConnection, sourceObjects, displayMode, false);
            // The wait form is closed before the dialog opens, so the progress window does not
            // stay on screen behind it.
            WaitForm.CloseForm();
            m_differencingDialog.ShowDifferencingDialog();
        }


        /// <summary>
        /// Shows one revision in Review mode. The policy flag chooses how: the revision's
        /// transaction change set, or a snapshot of the revision with host source objects. A null
        /// tag or an empty selection shows an error message instead.
        /// </summary>
        private void ViewTransaction(string tag)
        {
            DifferencingControlDisplayMode displayMode = DifferencingControlDisplayMode.Review;


            if (tag != null && csList.SelectedItems.Count > 0)
            {
                WaitForm.ShowForm("Please Wait...", AVStrings.EXTRACT_TRANSACTION_DATA_STRING);

                // Without revision-data support, the dialog works on the raw change set of that
                // transaction rather than on a revision snapshot.
                if (!m_designSyncConnection.GetPolicy().SupportsViewRevisionData.Supported)
                {
                    // The using block disposes the change set once ShowDifferencingDialog returns.
                    using (ChangeSet input = m_designSyncConnection.GetTransactionChangeSet(tag))
                    {
                        //Remove if reject always exists
                        {
                            foreach (IECInstance instance in input.GetEnumerable(ChangeSetEnumeratorFlags.None))
                            {
                                // Instances of the class RejectAlwaysChangeStatus are taken out of
                                // the change set so they do not appear in the review.
                                if (((IECNamedValueContainer)instance).ClassDefinition.Name == "RejectAlwaysChangeStatus")
                                {
                                    input.Remove(instance);
                                }
                            }
                        }

                        m_differencingDialog.Initialize(m_hostApplicationDiffControl, input, displayMode);
                        WaitForm.CloseForm();
                        m_differencingDialog.ShowDifferencingDialog();
                    }
                }
                else
                {
                    DesignSyncConnection input = m_designSyncConnection.GetRevision(tag);
                    WaitForm.ShowForm("Please Wait...", AVStrings.EXTRACT_TRANSACTION_DATA_STRING);

                    // The same tag is passed as both the new and the old revision because only one
                    // revision is being viewed.
                    ISourceObjectSet sourceObjects = m_hostApplicationAuditTrail.GetSourceObjectSet(
                                                    tag,
                                                    tag,
                                                    m_designSyncConnection,
                                                    m_hostApplicationDiffControl);

                    m_differencingDialog.Initialize(m_hostApplicationDiffControl, input, sourceObjects, displayMode, false);
                    WaitForm.CloseForm();
                    m_differencingDialog.ShowDifferencingDialog();
                }
            }
            else
                MessageBox.Show(AVStrings.NOTRANSSELECTED_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }


        private void csList_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a row gives the same view as the View button, for the first selected
            // row.
            ViewTransaction(csList.SelectedItems[0].Tag as string);
        }

        /// <summary>
        /// Clicking the current sort column flips the order, with None treated like Ascending;
        /// clicking another column sorts it ascending. The list is sorted again in both cases.
        /// </summary>
        private void csList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == m_lvwColumnSorter.SortColumn)
            {
                if (m_lvwColumnSorter.Order == SortOrder.Ascending || m_lvwColumnSorter.Order == SortOrder.None)
                {
                    m_lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    m_lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                m_lvwColumnSorter.SortColumn = e.Column;
                m_lvwColumnSorter.Order = SortOrder.Ascending;
            }
            this.csList.Sort();
        }

        /// <summary>
        /// Sets the action buttons from the current selection. Each rule below can overwrite an
        /// earlier one, so their order matters.
        /// </summary>
        private void csList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (csList.SelectedItems.Count == 1)
            {
                // When the single selected item is at display index 0, only View is enabled and
                // the method returns early, so the other buttons keep whatever state they had
                // before.
                if (csList.SelectedIndices[0] == 0)
                {
                    btnView.Enabled = true;
                    return;
                }
            }

            // View and Undo need exactly one selected row.
            if (csList.SelectedItems.Count == 1)
            {
                btnView.Enabled = true;
                btnUndoTo.Enabled = true;
            }
            else
            {
                btnView.Enabled = false;
                btnUndoTo.Enabled = false;
            }

            // Update and Recover need exactly one selected row and a policy that allows the
            // operation; otherwise they are disabled.
            if (!m_designSyncConnection.GetPolicy().SupportsRevisionUpdate.Supported)
                btnUpdateWith.Enabled = false;
            else 
            {
                if (csList.SelectedItems.Count == 1)
                    btnUpdateWith.Enabled = true;
                else
                    btnUpdateWith.Enabled = false;
            }

            if (!m_designSyncConnection.GetPolicy().SupportsRevisionRecover.Supported)
                btnRecover.Enabled = false;
            else 
            {
                if (csList.SelectedItems.Count == 1)
                    btnRecover.Enabled = true;
                else
                    btnRecover.Enabled = false;
            }

            // Without differencing support the method returns here, so Diff and Merge keep their
            // previous state and the last-revision check below is skipped.
            if (!m_designSyncConnection.GetPolicy().SupportsRevisionDifferencing.Supported)
                return;

            // Diff needs exactly two selected rows.
            if (csList.SelectedItems.Count == 2)
            {
                btnDiff.Enabled = true;
            }
            else
            {
                btnDiff.Enabled = false;
            }

            // Merge needs at least two rows that sit next to each other in display order: the span
            // of the selected indices must equal the count minus one.
            if (csList.SelectedItems.Count > 1)
            {
                int min = csList.SelectedIndices[0];
                int max = csList.SelectedIndices[0];

                foreach (int selectedIndex in csList.SelectedIndices)
                {
                    if (selectedIndex < min) min = selectedIndex;
                    if (selectedIndex > max) max = selectedIndex;
                }

                // For example, indices 2, 3 and 4 give 4 - 2 = 2 = 3 - 1, so Merge is enabled;
                // indices 2 and 4 give 2, not 1, so it is disabled.
                if (max - min == csList.SelectedItems.Count - 1)
                    btnMerge.Enabled = true;
                else
                    btnMerge.Enabled = false;
            }
            else
                btnMerge.Enabled = false;

            // If the single selected row has the same revision number as the last loaded instance,
            // Update, Recover and Undo are turned off again.
            if (csList.SelectedItems.Count == 1)
            {
                if (csList.SelectedItems[0].SubItems[0].Text == m_revisionsIndex[m_revisionsIndex.Count - 1] as string)
                {
                    btnUpdateWith.Enabled = false;
                    btnRecover.Enabled = false;
                    btnUndoTo.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Works only with exactly one selected row. It opens the dialog in Default mode to compare
        /// that revision with "HEAD", then writes the change set the user accepts back to the
        /// repository. The final true argument of Initialize is passed only on this path.
        /// </summary>
        private void OnUpdateWith(object sender, System.EventArgs e)
        {
            if (csList.SelectedItems.Count==0 || csList.SelectedItems.Count>1)
                return;

            string tag = csList.SelectedItems[0].Tag as string;
            DifferencingControlDisplayMode displayMode = DifferencingControlDisplayMode.Default;
            WaitForm.ShowForm("Please Wait...", AVStrings.EXTRACT_TRANSACTION_DATA_STRING);
            // The host builds the source objects from the selected revision's tag up to "HEAD".
            ISourceObjectSet sourceObjects = m_hostApplicationAuditTrail.GetSourceObjectSet(tag, "HEAD", m_designSyncConnection, m_hostApplicationDiffControl);
                m_differencingDialog.Initialize(m_hostApplicationDiffControl, m_designSyncConnection, sourceObjects, displayMode, true);
            WaitForm.CloseForm();
                m_differencingDialog.ShowDifferencingDialog();

            try
            {
                // If user cancels - output will be null
                ChangeSet input = m_differencingDialog.GetChangeSet();
                {
                    if (null != input)
                    {
                        using (input)
                        {
                            string comments = "";
                            bool ignoreCertifiedState = false;
                            // The host can edit the comment and the certified-state flag through
                            // the ref arguments; if it returns false, nothing is written.
                            if (m_hostApplicationAuditTrail.GetCommitInformation(ref comments, ref ignoreCertifiedState, m_hostApplicationDiffControl.Settings, true))
                            {

                                // Only the comment and the certified-state flag are supplied;
                                // every optional write argument is left at 0 or null.
                                m_designSyncConnection.UpdateRepository(input,
                                                                        comments,
                                                                        0, // WriteFlags
                                                                        null, // revertOperations
                                                                        null, // updateOptions
                                                                        null, // transactionController
                                                                        null, // options
                                                                        null, // TransformHandler
                                                                        ignoreCertifiedState);

                                // After the write succeeds, the list is reloaded so the new
                                // transaction shows up and the buttons are reset.
                                UpateList();
                            }
                        }
            }
                }
            }
            catch (ReadOnlyException)
            {
                // A read-only repository is reported to the user; any other exception is rethrown
                // unchanged.
                System.Windows.Forms.MessageBox.Show(AVStrings.READONLY_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK,
                                                                                MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reverts the repository to the first selected row's revision after the user answers Yes
        /// to the warning, then reloads the list. Choosing No does nothing.
        /// </summary>
        private void btnUndoTo_Click(object sender, System.EventArgs e)
        {
            if (csList.SelectedItems.Count > 0)
            {
                DialogResult result = MessageBox.Show(AVStrings.UNDOTOCONFIRM_STRING, AVStrings.WARNING_STRING, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        string tag = csList.SelectedItems[0].Tag as string;
                        m_designSyncConnection.RevertToRevisionNumber(tag);
                        UpateList();
                    }
                    catch (ReadOnlyException)
                    {
                        System.Windows.Forms.MessageBox.Show(AVStrings.READONLY_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK,
                                                                                        MessageBoxIcon.Error);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            else
                MessageBox.Show(AVStrings.NOTRANSSELECTED_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Opens the first selected revision, or shows an error message when nothing is selected.
        /// </summary>
        private void btnView_Click(object sender, System.EventArgs e)
        {
            if (csList.SelectedItems.Count > 0)
                ViewTransaction(csList.SelectedItems[0].Tag as string);
            else
                MessageBox.Show(AVStrings.NOTRANSSELECTED_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }

        /// <summary>
        /// Closes the form that hosts this control; the control must be placed directly on a Form
        /// for this to work.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Form parent = this.Parent as Form;
            parent.Close();
        }

        /// <summary>
        /// Works only with exactly one selected row. It recovers that revision with a default
        /// comment that the host may change, and reloads the list only if the connection reports
        /// success.
        /// </summary>
        private void btnRecover_Click(object sender, System.EventArgs e)
        {
            if ((csList.SelectedItems.Count <= 0) || (csList.SelectedItems.Count > 1))
                return;

            try
            {
                string tag = csList.SelectedItems[0].Tag as string;

                // get comment
                string comments = AVStrings.RECOVERY_OF_STRING + " " + tag;
                bool ignoreCertifiedState = false;
                if (m_hostApplicationAuditTrail.GetCommitInformation(ref comments, ref ignoreCertifiedState, m_hostApplicationDiffControl.Settings, true))
                {
                    // A false result leaves the list as it is and shows a recovery error warning.
                    if (m_designSyncConnection.RecoverRevision(tag, comments, ignoreCertifiedState))
                        UpateList();
                    else
                        MessageBox.Show(AVStrings.RECOVERY_ERROR_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (ReadOnlyException)
            {
                System.Windows.Forms.MessageBox.Show(AVStrings.READONLY_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK,
                                                                                MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Compares the first two selected rows. Their tags are ordered with CompareRevisionNumber
        /// so that ViewDifferences receives the newer revision first.
        /// </summary>
        private void btnDiff_Click(object sender, System.EventArgs e)
        {
            // Get index list
            if (csList.SelectedItems.Count < 2)
            {
                MessageBox.Show(AVStrings.NOTRANSSELECTED_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                string sourceRevision = csList.SelectedItems[0].Tag as string;
                string targetRevision = csList.SelectedItems[1].Tag as string;
                // Determine lastRevisionIndex
                if (CompareRevisionNumber(sourceRevision, targetRevision) == -1)
                    ViewDifferences(sourceRevision, targetRevision);
                else
                    ViewDifferences(targetRevision, sourceRevision);
            }
        }

        /// <summary>
        /// Compares tags of the form "major.minor" and returns 1 when the second argument is
        /// higher, -1 when the first is higher, and 0 when they are equal. Each tag needs at least
        /// two dot-separated integer parts, or Convert.ToInt32 or the array access throws.
        /// </summary>
        private static int CompareRevisionNumber(string sourceRevisionNumber, string targetRevisionNumber)
        {
            string[] text1Array = sourceRevisionNumber.Split(new Char[] { '.' });
            string[] text2Array = targetRevisionNumber.Split(new Char[] { '.' });
            int x1 = Convert.ToInt32(text1Array[0]);
            int x2 = Convert.ToInt32(text1Array[1]);
            int y1 = Convert.ToInt32(text2Array[0]);
            int y2 = Convert.ToInt32(text2Array[1]);

            // Major numbers decide first. For example, "1.10" against "1.9" has equal majors; the
            // minor 9 is less than 10, so the result is -1.
            if (y1 > x1)
                return 1;
            else if (y1 < x1)
                return -1;
            else
            {
                if (y2 > x2)
                    return 1;
                else if (y2 < x2)
                    return -1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Merges the range between the lowest and the highest selected revision. At least two rows
        /// must be selected; otherwise an error message is shown.
        /// </summary>
        private void btnMerge_Click(object sender, System.EventArgs e)
        {
            if (csList.SelectedItems.Count < 2)
            {
                MessageBox.Show(AVStrings.NOTRANSSELECTED_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                int start = 0;
                int end = 0;

                // After this loop, start indexes the highest revision in the selection, because -1
                // means item i is higher, and end indexes the lowest.
                for (int i = 0; i < csList.SelectedItems.Count; i++)
                {
                    if (CompareRevisionNumber(csList.SelectedItems[i].Tag as string, csList.SelectedItems[start].Tag as string) == -1)
                        start = i;
                    if (CompareRevisionNumber(csList.SelectedItems[i].Tag as string, csList.SelectedItems[end].Tag as string) == 1)
                        end = i;
                }

                string fromRevision = csList.SelectedItems[start].Tag as string;
                string toRevision = csList.SelectedItems[end].Tag as string;
                string mergeComments = "";

                // fromRevision is the highest, so this test is false unless the two are equal. The
                // comment then reads lowest through highest; for example, selecting 1.2, 1.5 and
                // 1.3 gives "1.2 ... 1.5".
                if (CompareRevisionNumber(fromRevision, toRevision) == 1)
                    mergeComments = AVStrings.MERGE_OF_STRING + " " + fromRevision + " " + AVStrings.THROUGH_STRING + " " + toRevision;
                else
                    mergeComments = AVStrings.MERGE_OF_STRING + " " + toRevision + " " + AVStrings.THROUGH_STRING + " " + fromRevision;

                bool ignoreCertifiedState = false;
                try
                {
                    // Unlike Update and Recover, the last argument here is false. The
                    // certified-state flag returned by the host is not passed to MergeRevisions.
                    if (m_hostApplicationAuditTrail.GetCommitInformation(ref mergeComments, ref ignoreCertifiedState, m_hostApplicationDiffControl.Settings, false))
                    {
                        // The lower revision is passed first, so with the example above the call
                        // is MergeRevisions("1.2", "1.5", comments).
                        if (CompareRevisionNumber(fromRevision, toRevision) == 1)
                            m_designSyncConnection.MergeRevisions(fromRevision, toRevision, mergeComments);
                        else
                            m_designSyncConnection.MergeRevisions(toRevision, fromRevision, mergeComments);

                        UpateList();
                    }
                }
                catch (ReadOnlyException)
                {
                    System.Windows.Forms.MessageBox.Show(AVStrings.READONLY_STRING, AVStrings.ERROR_STRING, MessageBoxButtons.OK,
                                                                                    MessageBoxIcon.Error);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed disposal releases the designer's component container; the base class
            // then disposes the child controls.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditTrailControl));
            this.csList = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.btnDiff = new System.Windows.Forms.Button();
            this.btnRecover = new System.Windows.Forms.Button();
            this.btnUpdateWith = new System.Windows.Forms.Button();
            this.btnUndoTo = new System.Windows.Forms.Button();
            this.labelView = new System.Windows.Forms.Label();
            this.labelDiff = new System.Windows.Forms.Label();
            this.labelRecover = new System.Windows.Forms.Label();
            this.labelUpdateWith = new System.Windows.Forms.Label();
            this.labelUndoTo = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelMerge = new System.Windows.Forms.Label();
            this.btnMerge = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // csList
            // 
            resources.ApplyResources(this.csList, "csList");
            this.csList.FullRowSelect = true;
            this.csList.HideSelection = false;
            this.csList.Name = "csList";
            this.csList.UseCompatibleStateImageBehavior = false;
            this.csList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.csList_ColumnClick);
            this.csList.SelectedIndexChanged += new System.EventHandler(this.csList_SelectedIndexChanged);
            this.csList.DoubleClick += new System.EventHandler(this.csList_DoubleClick);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnView
            // 
            resources.ApplyResources(this.btnView, "btnView");
            this.btnView.Name = "btnView";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnDiff
            // 
            resources.ApplyResources(this.btnDiff, "btnDiff");
            this.btnDiff.Name = "btnDiff";
            this.btnDiff.UseVisualStyleBackColor = true;
            this.btnDiff.Click += new System.EventHandler(this.btnDiff_Click);
            // 
            // btnRecover
            // 
            resources.ApplyResources(this.btnRecover, "btnRecover");
            this.btnRecover.Name = "btnRecover";
            this.btnRecover.UseVisualStyleBackColor = true;
            this.btnRecover.Click += new System.EventHandler(this.btnRecover_Click);
            // 
            // btnUpdateWith
            // 
            resources.ApplyResources(this.btnUpdateWith, "btnUpdateWith");
            this.btnUpdateWith.Name = "btnUpdateWith";
            this.btnUpdateWith.UseVisualStyleBackColor = true;
            this.btnUpdateWith.Click += new System.EventHandler(this.OnUpdateWith);
            // 
            // btnUndoTo
            // 
            resources.ApplyResources(this.btnUndoTo, "btnUndoTo");
            this.btnUndoTo.Name = "btnUndoTo";
            this.btnUndoTo.UseVisualStyleBackColor = true;
            this.btnUndoTo.Click += new System.EventHandler(this.btnUndoTo_Click);
            // 
            // labelView
            // 
            resources.ApplyResources(this.labelView, "labelView");
            this.labelView.Name = "labelView";
            // 
            // labelDiff
            // 
            resources.ApplyResources(this.labelDiff, "labelDiff");
            this.labelDiff.Name = "labelDiff";
            // 
            // labelRecover
            // 
            resources.ApplyResources(this.labelRecover, "labelRecover");
            this.labelRecover.Name = "labelRecover";
            // 
            // labelUpdateWith
            // 
            resources.ApplyResources(this.labelUpdateWith, "labelUpdateWith");
            this.labelUpdateWith.Name = "labelUpdateWith";
            // 
            // labelUndoTo
            // 
            resources.ApplyResources(this.labelUndoTo, "labelUndoTo");
            this.labelUndoTo.Name = "labelUndoTo";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelMerge);
            this.panel1.Controls.Add(this.btnMerge);
            this.panel1.Controls.Add(this.btnRecover);
            this.panel1.Controls.Add(this.labelUndoTo);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.labelUpdateWith);
            this.panel1.Controls.Add(this.btnView);
            this.panel1.Controls.Add(this.labelRecover);
            this.panel1.Controls.Add(this.btnDiff);
            this.panel1.Controls.Add(this.labelDiff);
            this.panel1.Controls.Add(this.btnUpdateWith);
            this.panel1.Controls.Add(this.labelView);
            this.panel1.Controls.Add(this.btnUndoTo);
            this.panel1.Name = "panel1";
            // 
            // labelMerge
            // 
            resources.ApplyResources(this.labelMerge, "labelMerge");
            this.labelMerge.Name = "labelMerge";
            // 
            // btnMerge
            // 
            resources.ApplyResources(this.btnMerge, "btnMerge");
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.UseVisualStyleBackColor = true;
            this.btnMerge.Click += new System.EventHandler(this.btnMerge_Click);
            // 
            // AuditTrailControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.csList);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(15, 15);
            this.Name = "AuditTrailControl";
            this.Load += new System.EventHandler(this.AuditTrailControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
