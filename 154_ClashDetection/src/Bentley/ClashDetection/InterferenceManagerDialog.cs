/*
 * Runs the clash detection manager window as one static instance and routes UI events, host
 * callbacks and static keyin entry points into it. Most host notifications, such as level,
 * reference, filter, view and element changes, do not act at once: they record pending work
 * through MarkForUpdate. ExecuteUpdates later drains m_pendingJobUpdates and m_pendingUpdates in a
 * fixed order, refreshing criteria caches, set-creator boxes, visualization and enabled state.
 * Static keyins usually call PrepareForKeyin first, so queued work is flushed, and then check
 * CanProcessKeyin or s_Instance before touching the active job. Close, exit and file-close paths
 * go through PromptAndSaveAll, and OnDisposed cancels the update timer, unregisters native
 * callbacks and clears s_Instance last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Bentley.MicroStation;
using Bentley.UI.Controls.WinForms;
using Bentley.Ustn;
using static Bentley.Ustn.UstnNativeModule;
using Bentley.Rules;
using Bentley.Logging;
using Bentley.Windowing;


namespace Bentley.ClashDetection
{
    public sealed partial class InterferenceManagerDialog : Bentley.MicroStation.WinForms.Adapter
    {
        /// <summary>
        /// The one live dialog, read by every static keyin method. It is cleared in OnDisposed,
        /// after which IsOpen returns false and the instance-dependent keyins do nothing.
        /// </summary>
        private static InterferenceManagerDialog s_Instance = null;
        private static ILogger s_log = LoggerRegistry.CreateLogger("ustation.ClashDetection.Dialog");
        /// <summary>
        /// Static, so it outlives a single dialog. ActiveJobChanged sets it after briefly selecting
        /// the rules tab, which means that tab switch happens only on the first active-job change
        /// in the process. RulesInitialized exposes it.
        /// </summary>
        private static bool s_rulesInitializedOnce = false;

        /// <summary>
        /// Process, exit, visualization and advanced-settings items are built in CreateMenu and
        /// appended to the job menu that ClashTools provides.
        /// </summary>
        private ToolStripMenuItem m_processMenuItem;
        private ToolStripMenuItem m_advancedSettingsMenuItem;
        private ToolStripMenuItem m_exitMenuItem;
        private ToolStripMenuItem m_visualizationMenuItem;

        /// <summary>
        /// When non-null, the window is hosted as docked content: Close, SetupTitle and
        /// ToggleDialog act on it instead of on the Form itself.
        /// </summary>
        private WindowContent m_windowContent;

        #region Delegates
        /// <summary>
        /// Signatures of native callbacks. The fields below keep each delegate instance referenced.
        /// UnregisterAsyncs resets the native registrations to 0 before it nulls the fields, so no
        /// delegate is released while native code can still call it.
        /// </summary>
        private unsafe delegate void TimerDelegate();
        private unsafe delegate void LevelChangedDelegate(DgnModelRef* p0, uint p1, int p2);
        private unsafe delegate void NewDesignDelegate(sbyte* p0, int p1);
        private unsafe delegate void RefAttachedDelegate(DgnModelRef* p0, int p1);
        private unsafe delegate void RefDetachedDelegate(DgnModelRef* p0, sbyte* p1, int p2);
        private unsafe delegate void RefChangedDelegate(referenceFile* p0, referenceFile* p1, DgnModelRef* p2, int p3);
        private unsafe delegate void FileSaveDelegate(ProcessChangesWhen p0, DgnFileChangesFlag p1, DgnSaveReasons p2, double p3, DgnFile* p4);
        private unsafe delegate void FilterChangedDelegate(char* p0, uint p1, int p2);
        private unsafe delegate void LevelMaskChangedDelegate(DgnModelRef* modelRef, uint viewNumber);
        private delegate void SelectedViewChangedDelegate(int p0, int p1);
        private unsafe delegate void ViewDelegate(Viewport* vp);
        private unsafe delegate void ModelRefDestroyedDelegate(DgnModelRef* modelRef);
        private unsafe delegate void TrackChangesDelegate(msElementDescr* p0, msElementDescr* p1, changeTrackInfo* p2, int p3);
        private unsafe delegate void UndoChangesDelegate(msElementDescr* p0, msElementDescr* p1, CHANGE_TRACK_Action p2, int p3, CHANGE_TRACK_Source p4);
        private unsafe delegate void OnModelRefActivateDelegate(DgnModelRef* newModelRef, DgnModelRef* oldModelRef);
        private unsafe delegate void OnModelRefActivatedDelegate(DgnModelRef* newModelRef, DgnModelRef* oldModelRef);
        private unsafe delegate void ViewGroupChangedDelegate(viewGroup* currentViewGroupInfo, viewGroup* newViewGroupInfo, VIEWGROUP_ChangeType changeType);

        private TimerDelegate m_updateTimerDelegate;
        private LevelChangedDelegate m_levelChangedDelegate;
        private NewDesignDelegate m_newDesignDelegate;
        private RefAttachedDelegate m_refAttachedDelegate;
        private RefDetachedDelegate m_refDetachedDelegate;
        private RefChangedDelegate m_refChangedDelegate;
        private FileSaveDelegate m_fileSaveDelegate;
        private FilterChangedDelegate m_filterChangedDelegate;
        private LevelMaskChangedDelegate m_levelMaskChangedDelegate;
        private SelectedViewChangedDelegate m_selectedViewChangedDelegate;
        private ViewDelegate m_viewCloseDelegate;
        private ModelRefDestroyedDelegate m_modelRefDestroyedDelegate;
        private TrackChangesDelegate m_trackChangesDelegate;
        private UndoChangesDelegate m_undoChangesDelegate;
        private OnModelRefActivateDelegate m_onModelRefActivateDelegate;
        private OnModelRefActivatedDelegate m_onModelRefActivatedDelegate;
        private ViewGroupChangedDelegate m_viewGroupChangedDelegate;
        /// <summary>
        /// Handler for property edits on clash results; ClashPropertyValueChanged forwards such
        /// edits to the active job handle.
        /// </summary>
        private ResultsContentControl.ECPropertyValueChangedDelegate m_ClashPropertyValueChangedDelegate;

        #endregion


        #region UI Controls

        private SplitContainer m_split;
        private TabControl m_tabs;
        private TabPage m_resultsTab;
        private TabPage m_rulesTab;
        private TabPage m_setCreatorTab;
        private FlowLayoutPanel m_buttonPanel;
        private Button m_processButton;
        private Button m_dumpButton;
        private ToolTip m_toolTipHelper;

        /// <summary>
        /// Holds the reason CanProcessJob gave for not processing; UpdateEnabledState writes it and
        /// MouseEnterButtonPanel applies it to the Process button.
        /// </summary>
        private string m_processButtonToolTipText;
        /// <summary>
        /// Keeps MouseMoveInButtonPanel from calling ToolTip.Show on every mouse move while the
        /// pointer stays over the Process button.
        /// </summary>
        private bool m_showingToolTip;

        private ElementSetCreatorPanel m_setCreatorPanel;
        private ClashTools m_clashTools;
        private ClashTree m_clashTree;
        private RuleEditorPanel m_ruleEditorPanel;
        private ResultsContentControl m_resultsContentControl;

        /// <summary>
        /// Created lazily by the CriteriaCache property, which fills level, reference and
        /// named-group entries on first access; IsSetValid reads the field directly.
        /// </summary>
        private CriteriaItemCache m_criteriaCache;
        /// <summary>
        /// Native monitor objects owned by this dialog; UnregisterAsyncs removes them from the host
        /// and frees them with Module1.delete.
        /// </summary>
        private unsafe ClashViewMonitor* m_viewMonitor;
        private unsafe ClashSessionMonitor* m_sessionMonitor;
        private AdvancedSettingsDialog m_settingsDialog;

        /// <summary>
        /// Holds the value fw returned when UpdateClashTree last ran.
        /// </summary>
        private unsafe DgnModelRef* m_loadedModel;
        /// <summary>
        /// Set when the stored jobs are incompatible. GetTitle then shows only the upgrade notice,
        /// without job or report details.
        /// </summary>
        private bool m_isUpgradeRequired;

        /// <summary>
        /// Zero means no update timer is outstanding; ExecuteUpdates and OnDisposed cancel a
        /// non-zero handle and reset it to 0.
        /// </summary>
        private int m_updateTimerHandle;
        /// <summary>
        /// Pending UpdateTask flags and job-property flags; ExecuteUpdates consumes both and resets
        /// them to None.
        /// </summary>
        private UpdateTask m_pendingUpdates;
        private InterferenceJobProperty m_pendingJobUpdates;
        private InterferenceViewer m_interferenceViewer;
        private Panel m_clashTreePanel;
        /// <summary>
        /// True only while ParentGroupActivated runs ActivateParentGroup, so that
        /// ActiveGroupChanged reselects the child group just left instead of the default selection.
        /// </summary>
        private bool m_selectPreviousGroupAfterGroupChange;

        /// <summary>
        /// Grouping submenu and its three mutually exclusive choices: group by common A element, by
        /// common B element, or by both.
        /// </summary>
        private ToolStripMenuItem m_groupResultsMenuItem;
        private ToolStripMenuItem m_groupByAMenuItem;
        private ToolStripMenuItem m_groupByBMenuItem;
        private ToolStripMenuItem m_groupByABMenuItem;

        #endregion


        #region Setup methods

        /// <summary>
        /// Initial window size, read from a localized resource so each language can size the
        /// dialog.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return Utility.GetLocalizedSize("InterferenceManagerDialog_Size");
            }
        }

        /// <summary>
        /// Builds the main menu strip. It extends the ClashTools job menu with Process,
        /// Visualization, Advanced Settings and Exit, separated into groups, then merges in the
        /// results menu. It needs m_clashTools and m_resultsContentControl to exist already,
        /// because it reads JobMenu and ResultsMenuStrip.
        /// </summary>
        private Control CreateMenu()
        {
            m_processMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Process", "Process", ProcessClicked);
            m_exitMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Exit", null, Exit);
            m_visualizationMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Visualization", null, VisualizationClicked);
            m_advancedSettingsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_AdvancedSettings", null, EditAdvancedSettings);

            // Clicking does not toggle the check itself. VisualizationClicked sends a keyin, and
            // _SetVisualization sets Checked from the keyin's argument, so the check always
            // follows the stored ConfigHelper.VisualizeSets value.
            m_visualizationMenuItem.CheckOnClick = false;
            m_visualizationMenuItem.Checked = ConfigHelper.VisualizeSets;

            ToolStripMenuItem jobMenu = m_clashTools.JobMenu;
            ToolStripItemCollection menuItems = jobMenu.DropDownItems;
            menuItems.Add(new ToolStripSeparator());
            menuItems.Add(m_processMenuItem);
            menuItems.Add(new ToolStripSeparator());
            menuItems.Add(m_visualizationMenuItem);
            menuItems.Add(m_advancedSettingsMenuItem);
            menuItems.Add(new ToolStripSeparator());
            menuItems.Add(m_exitMenuItem);

            BentleyMenuStrip menuStrip = new BentleyMenuStrip();
            menuStrip.BackColor = SystemColors.MenuBar;

            // Layout is suspended while items are added and resumed after the results menu has
            // been merged, so the strip lays out once.
            menuStrip.SuspendLayout();
            menuStrip.AllowMerge = true;
            menuStrip.Dock = DockStyle.Top;
            menuStrip.Items.Add(jobMenu);

            SetupResultsMenu(menuStrip);
            menuStrip.ResumeLayout();
            return menuStrip;
        }

        /// <summary>
        /// Composes the caption from localized formats. An upgrade requirement takes priority and
        /// returns at once. Otherwise the active job name is appended. With a valid report, exactly
        /// 1 interference uses Title_WithClash. A count such as 5 with an active group that is not
        /// the view root uses Title_WithClashesAndGroup with the title, 5, the group name and its
        /// nested result count. Any other case uses Title_WithClashes with the count.
        /// </summary>
        private string GetTitle()
        {
            string title = Utility.GetLocalizedString("Title_ClashDetectionDialog");
            if (m_isUpgradeRequired)
            {
                return String.Format("{0} - {1}", title, Utility.GetLocalizedString("Title_UpgradeRequired"));
            }

            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                title = String.Format("{0} - {1}", title, job.Name);

            }
            InterferenceReport report = GetActiveReport();
            // The active group is read even when there is no report; it is used only in the
            // multi-clash branch.
            InterferenceResultGroup activeGroup = m_clashTree.GetActiveGroup();
            if (null != report && report.IsValid)
            {
                if (1 == report.Interferences.Count)
                {
                    title = String.Format(Utility.GetLocalizedString("Title_WithClash"), title);
                }
                else if (activeGroup != null && !activeGroup.IsViewRoot())
                {
                    object[] args = new object[] { title, report.Interferences.Count, activeGroup.GetName(), activeGroup.GetNestedResultCount() };
                    title = String.Format(Utility.GetLocalizedString("Title_WithClashesAndGroup"), args);
                }
                else
                {
                    title = String.Format(Utility.GetLocalizedString("Title_WithClashes"), title, report.Interferences.Count);
                }
            }

            return title;
        }

        /// <summary>
        /// Writes the same caption to the Form and, when docked, to the window content, so both
        /// show the same text.
        /// </summary>
        private void SetupTitle()
        {
            string title = GetTitle();
            Text = title;
            WindowContent winContent = m_windowContent;
            if (null != winContent)
            {
                winContent.Caption = title;
            }
        }

        #endregion


        #region Event handlers: UI

        /// <summary>
        /// Goes through the host keyin mechanism instead of calling the process method directly, so
        /// a menu or button click follows the same route as a typed command.
        /// </summary>
        private void ProcessClicked(object sender, EventArgs args)
        {
            Utility.SendSynchronizedKeyin("CLASHDETECTION PROCESS");
        }

        /// <summary>
        /// Tooltip handling is done from the button panel's mouse events, because a disabled Button
        /// raises no mouse events of its own and its reason for being disabled would never show.
        /// The tip is shown at the button's centre once per hover and hidden as soon as the pointer
        /// is over anything else.
        /// </summary>
        private void MouseMoveInButtonPanel(object sender, MouseEventArgs e)
        {
            Point location = e.Location;
            Control childAtPoint = m_buttonPanel.GetChildAtPoint(location);
            Button processButton = m_processButton;
            if (childAtPoint == processButton)
            {
                if (!m_showingToolTip)
                {
                    string toolTipText = m_toolTipHelper.GetToolTip(processButton);
                    m_toolTipHelper.Show(toolTipText, m_processButton, m_processButton.Width / 2, m_processButton.Height / 2);
                    m_showingToolTip = true;
                }
            }
            else
            {
                m_toolTipHelper.Hide(processButton);
                m_showingToolTip = false;
            }
        }

        /// <summary>
        /// Reapplies the latest cannot-process reason each time the pointer enters the panel,
        /// because UpdateEnabledState may have changed it since the last hover.
        /// </summary>
        private void MouseEnterButtonPanel(object sender, EventArgs e)
        {
            m_toolTipHelper.SetToolTip(m_processButton, m_processButtonToolTipText);
        }

        /// <summary>
        /// Does nothing without an active job. Otherwise it writes a text report with a localized
        /// header, a rule line and the element list for set A, then the same for set B. It also
        /// asks the results control to dump its own state, and finally shows the dump dialog.
        /// </summary>
        private unsafe void Dump(object sender, EventArgs args)
        {
            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                DumpDialog dialog = DumpDialog.CreateInstance(InterferenceManagerAddIn.GetInstance());
                dialog.Text = Utility.GetLocalizedString("DumpDialog_Title");

                StringBuilder dumpText = new StringBuilder();
                ElementDumper elementDumper = new ElementDumper(job.ElementSetA, job.ElementSetB);

                dumpText.Append(Utility.GetLocalizedString("GroupHeader_SetA"));
                dumpText.Append(Environment.NewLine);
                dumpText.Append("================================");
                dumpText.Append(Environment.NewLine);
                dumpText.Append(elementDumper.AList);
                dumpText.Append(Environment.NewLine);
                dumpText.Append(Environment.NewLine);
                dumpText.Append(Utility.GetLocalizedString("GroupHeader_SetB"));
                dumpText.Append(Environment.NewLine);
                dumpText.Append("================================");
                dumpText.Append(Environment.NewLine);
                dumpText.Append(elementDumper.BList);

                dialog.AppendText(dumpText.ToString());

                ResultsContentControl resultsControl = m_resultsContentControl;
                if (null != resultsControl)
                {
                    resultsControl.Dump();
                }

                dialog.Show();
            }
        }

        /// <summary>
        /// Sends the opposite of the current check state: a checked item sends OFF, an unchecked
        /// one sends ON. The keyin handler then updates the check.
        /// </summary>
        private void VisualizationClicked(object sender, EventArgs args)
        {
            string visualizeSets = m_visualizationMenuItem.Checked ? "OFF" : "ON";
            Utility.SendSynchronizedKeyin(String.Format("CLASHDETECTION VISUALIZATION ELEMENTSETS {0}", visualizeSets));
        }

        /// <summary>
        /// The results tab switches the tree to report mode and the set creator tab to job mode.
        /// Any other tab, which is the rules tab, clears both the results display and the set
        /// visualization so neither stays drawn while rules are edited.
        /// </summary>
        private void TabChange(object sender, TabControlEventArgs args)
        {
            TabPage tab = args.TabPage;

            if (tab == m_resultsTab)
            {
                ActivateReportMode();
            }
            else if (tab == m_setCreatorTab)
            {
                ActivateJobMode();
            }
            else
            {
                m_resultsContentControl.ClearDisplay();
                m_resultsContentControl.ClearElementInfo();
                m_setCreatorPanel.ClearVisualization();
            }
        }

        /// <summary>
        /// Runs whenever the active job changes. It refreshes enabled state, queues a full
        /// job-property update and reinitializes the rule editor. It then syncs the grouping menu
        /// and the title, and finally points the results control at the new job's report and active
        /// group.
        /// </summary>
        private void ActiveJobChanged(object sender, EventArgs args)
        {
            UpdateEnabledState();
            MarkForUpdate(InterferenceJobProperty.All);

            m_ruleEditorPanel.Initialize();

            if (!s_rulesInitializedOnce)
            {
                // Selects the rules tab and then restores the previous tab. Guarded by the static
                // flag, so it happens once per process.
                TabPage oldTab = m_tabs.SelectedTab;
                m_tabs.SelectedTab = m_rulesTab;
                m_tabs.SelectedTab = oldTab;
                s_rulesInitializedOnce = true;
            }

            // Setting the grouping check states can fire their CheckedChanged handlers, which
            // write GroupingOptions back to the active job.
            SetupGroupingOptions();

            SetupTitle();


            InterferenceReport report = GetActiveReport();
            InterferenceResultGroup group = m_clashTree.GetActiveGroup();
            m_resultsContentControl.Initialize(report, group);
            MessageReportStatus(report);
        }

        private void ActiveJobStatusChanged(object sender, EventArgs args)
        {
            m_setCreatorPanel.NotifyActiveJobStatusChanged();
            m_ruleEditorPanel.NotifyActiveJobStatusChanged();
        }

        private void NewJobCreated(object sender, EventArgs args)
        {
            m_tabs.SelectedTab = m_setCreatorTab;
        }

        /// <summary>
        /// Rebinds the results control to the report and the new group. After a move to the parent
        /// group, the group just left is selected so the user stays oriented; otherwise the control
        /// picks its default selection. Tool state and title are refreshed afterwards.
        /// </summary>
        private void ActiveGroupChanged(object sender, ActiveGroupChangedEventArgs args)
        {
            InterferenceReport report = GetActiveReport();
            InterferenceResultGroup newGroup = args.ActivatedGroup;
            m_resultsContentControl.Initialize(report, newGroup);
            InterferenceResultGroup oldGroup = args.PreviousGroup;
            if (m_selectPreviousGroupAfterGroupChange && null != oldGroup)
            {
                List<InterferenceResultGroup> groups = new List<InterferenceResultGroup>();
                groups.Add(oldGroup);
                m_resultsContentControl.SelectResults(groups, null);
            }
            else
            {
                m_resultsContentControl.SelectDefault();
            }
            m_clashTools.UpdateEnabledState();
            SetupTitle();
        }

        private void EditAdvancedSettings(object sender, EventArgs args)
        {
            m_settingsDialog.Edit();
        }

        /// <summary>
        /// Change type 7, which the trace labels as a display change, refreshes visualization and
        /// both reference and level criteria. The other listed codes all log the table-import label
        /// and refresh only level criteria. Any other change type is ignored.
        /// </summary>
        private unsafe void LevelChanged(DgnModelRef* modelRef, uint levelId, int changeType)
        {
            switch (changeType)
            {
                case 7:
                    s_log.trace("InterferenceManagerDialog::LevelChanged() - LEVEL_CHANGE_DISPLAY");
                    MarkForUpdate(UpdateTask.Visualization | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
                    break;
                case 2:
                case 3:
                case 4:
                case 10:
                case 11:
                case 14:
                case 15:
                case 16:
                    s_log.trace("InterferenceManagerDialog::LevelChanged() - LEVEL_TABLE_IMPORT");
                    MarkForUpdate(UpdateTask.LevelCriteria);
                    break;
            }
        }

        /// <summary>
        /// Acts only for state 0, which the trace labels as a file close. When hl returns false for
        /// the file from fy, unsaved jobs are offered for saving without a Cancel choice; otherwise
        /// jobs are cleared without a prompt. The query connection is closed in both cases.
        /// </summary>
        private unsafe void NewDesign(sbyte* fileName, int state)
        {
            if (0 == state)
            {
                s_log.trace("InterferenceManagerDialog::NewDesign() - SYSTEM_NEWFILE_CLOSE");
                DgnFile* dgnFileP = (DgnFile*)Module1.fy();
                if (!Module1.hl(dgnFileP))
                {
                    PromptAndSaveAll(dgnFileP, false);
                }
                else
                {
                    ClearAll();
                }
                QueryHelper.CloseConnection();
            }
        }

        /// <summary>
        /// An attachment can bring in new levels, references and named groups, so all three
        /// criteria kinds and the visualization are queued. The rule connection is refreshed at
        /// once rather than queued.
        /// </summary>
        private unsafe void ReferenceAttached(Bentley.Ustn.DgnModelRef* modelRef, int cause)
        {
            s_log.trace("InterferenceManagerDialog::ReferenceAttached()");
            MarkForUpdate(UpdateTask.Visualization | UpdateTask.NamedGroupCriteria | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
            RuleHelper.RefreshConnection();
        }

        private unsafe void ReferenceDetached(DgnModelRef* modelRef, sbyte* fileName, int cause)
        {
            s_log.trace("InterferenceManagerDialog::ReferenceDetached()");
            // Criteria is 7, the union of LevelCriteria (1), ReferenceCriteria (2) and
            // NamedGroupCriteria (4), so a detach refreshes all three caches and their boxes.
            MarkForUpdate(UpdateTask.Criteria);
        }

        private unsafe void ReferenceChanged(referenceFile* newReference, referenceFile* oldReference, DgnModelRef* modelRef, int cause)
        {
            s_log.trace("InterferenceManagerDialog::ReferenceChanged()");
            MarkForUpdate(UpdateTask.Visualization | UpdateTask.ReferenceCriteria);
        }

        /// <summary>
        /// Reads the start of the changeTrackInfo as a CHANGE_TRACK_Action and treats the change as
        /// a normal edit, not an undo or redo.
        /// </summary>
        private unsafe void TrackChanges(msElementDescr* newDescr, msElementDescr* oldDescr, changeTrackInfo* info, int cantBeUndone)
        {
            s_log.trace("InterferenceManagerDialog::TrackChanges()");
            HandleElementChanges(newDescr, oldDescr, *(CHANGE_TRACK_Action*)info, false);
        }

        /// <summary>
        /// Only an undoRedo value of exactly 1 is passed on as true; every other value counts as
        /// false.
        /// </summary>
        private unsafe void UndoChanges(msElementDescr* newDescr, msElementDescr* oldDescr, CHANGE_TRACK_Action action, int undoRedo, CHANGE_TRACK_Source source)
        {
            s_log.trace("InterferenceManagerDialog::UndoChanges()");
            byte whichUndoRedo = (byte)((1 == undoRedo) ? 1 : 0);
            HandleElementChanges(newDescr, oldDescr, action, whichUndoRedo != 0);
        }

        /// <summary>
        /// Only change type 1, which the trace labels as a filter table change, queues the level
        /// filter refresh.
        /// </summary>
        private unsafe void FilterChanged(char* filterName, uint filterId, int changeType)
        {
            if (1 == changeType)
            {
                s_log.trace("InterferenceManagerDialog::FilterChanged() - FILTER_TABLE_CHANGE");
                MarkForUpdate(UpdateTask.LevelFilter);
            }
        }

        /// <summary>
        /// Queues work only when viewNumber equals the value fu returns for the viewport from fv,
        /// so level mask changes in other views are ignored.
        /// </summary>
        private unsafe void LevelMaskChanged(DgnModelRef* modelRef, uint viewNumber)
        {
            s_log.trace("InterferenceManagerDialog::LevelMaskChanged()");
            Viewport* active_viewport = Module1.fv();
            if ((int)viewNumber == Module1.fu(active_viewport))
            {
                MarkForUpdate(UpdateTask.Visualization | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
            }
        }

        /// <summary>
        /// Queues the update and also recomputes enabled state at once, so controls react without
        /// waiting for ExecuteUpdates.
        /// </summary>
        private void SelectedViewChanged(int oldView, int newView)
        {
            s_log.trace("InterferenceManagerDialog::SelectedViewChanged()");
            MarkForUpdate(UpdateTask.EnabledState | UpdateTask.Visualization | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
            UpdateEnabledState();
        }

        private unsafe void ViewClose(Viewport* vp)
        {
            // Closing a view can leave no view to process against, which CanProcessJob checks, so
            // enabled state is queued for recomputation.
            MarkForUpdate(UpdateTask.EnabledState);
        }

        /// <summary>
        /// Before a view group is applied, the results display is cleared, provided fw returns
        /// non-null.
        /// </summary>
        private unsafe void ViewGroupChanged(viewGroup* currentViewGroupInfo, viewGroup* newViewGroupInfo, VIEWGROUP_ChangeType changeType)
        {
            if (changeType == VIEWGROUP_ChangeType.BeforeApply || changeType == VIEWGROUP_ChangeType.CreateApply)
            {
                if (Module1.fw() != null)
                {
                    s_log.trace("InterferenceManagerDialog::ViewGroupChanged() - VIEWGROUP_BeforeApply");
                    m_resultsContentControl.ClearDisplay();
                    Module1.mdlViewGroup_getActive();
                }
            }
        }

        #endregion


        #region Event handlers: Close, dispose, etc.

        private bool HasUnsavedChanges()
        {
            return m_clashTree.HasUnsavedJobs();
        }

        /// <summary>
        /// Returns true exactly when hu returns false for the given file; the byte round trip is
        /// equivalent to !hu.
        /// </summary>
        private unsafe bool CanSaveChanges(DgnFile* dgnFile)
        {
            return (byte)(!Module1.hu(dgnFile) ? 1 : 0) != 0;
        }

        /// <summary>
        /// With cancel allowed the buttons are Yes, No and Cancel, and Cancel is the default, so
        /// pressing Enter neither saves nor discards. Without cancel, Yes is the default. The
        /// dialog is owned by s_Instance.
        /// </summary>
        private DialogResult PromptForUnsavedChanges(bool allowCancel)
        {
            string title = Utility.GetLocalizedString("Title_Alert");
            string message = Utility.GetLocalizedString("Message_UnsavedChangesAlert");
            MessageBoxButtons buttons = allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            MessageBoxDefaultButton defaultButton = allowCancel ? MessageBoxDefaultButton.Button3 : MessageBoxDefaultButton.Button1;
            return System.Windows.Forms.MessageBox.Show(s_Instance, message, title, buttons, MessageBoxIcon.Exclamation, defaultButton);
        }

        private void SaveAll()
        {
            m_clashTree.SaveAllJobs();
        }

        /// <summary>
        /// When there is nothing to save, or the file cannot be saved, jobs are cleared and None is
        /// returned. Otherwise the user is asked: Yes saves and then clears, No clears without
        /// saving, and Cancel leaves everything loaded and is returned so callers can abort their
        /// close. With allowCancel false, Cancel cannot occur.
        /// </summary>
        private unsafe DialogResult PromptAndSaveAll(DgnFile* dgnFile, bool allowCancel)
        {
            if (HasUnsavedChanges() && CanSaveChanges(dgnFile))
            {
                DialogResult result = PromptForUnsavedChanges(allowCancel);
                if (DialogResult.Yes == result)
                {
                    SaveAll();
                }
                if (DialogResult.Cancel != result)
                {
                    ClearAll();
                }
                return result;
            }
            ClearAll();
            return DialogResult.None;
        }

        /// <summary>
        /// Detaches the results control from any report before the jobs are unloaded.
        /// </summary>
        private void ClearAll()
        {
            m_resultsContentControl.Initialize(null, null);
            m_clashTree.UnloadAllJobs();
        }

        /// <summary>
        /// Hides Form.Close for calls inside this class. Docked content is closed through its
        /// WindowContent; otherwise the Form closes itself.
        /// </summary>
        private void Close()
        {
            WindowContent winContent = m_windowContent;
            if (null != winContent)
            {
                winContent.Close();
            }
            else
            {
                base.Close();
            }
        }

        /// <summary>
        /// Closes only when the user did not choose Cancel at the save prompt.
        /// </summary>
        private unsafe void Exit(object sender, EventArgs args)
        {
            DialogResult result = PromptAndSaveAll((DgnFile*)Module1.fy(), true);
            if (DialogResult.Cancel != result)
            {
                Close();
            }
        }

        /// <summary>
        /// Only closes started by the user prompt for unsaved changes; programmatic closes pass
        /// through, and a Cancel answer vetoes the close.
        /// </summary>
        private unsafe void OnContentCloseQuery(object sender, ContentCloseEventArgs args)
        {
            if (args.UserAction)
            {
                DialogResult result = PromptAndSaveAll((DgnFile*)Module1.fy(), true);
                if (DialogResult.Cancel == result)
                {
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Teardown order: save preferences, close the query connection, cancel any pending update
        /// timer, unregister every native callback, then dispose the owned viewer, tree and
        /// settings dialog. s_Instance is cleared last, so static keyins become no-ops only after
        /// teardown is complete.
        /// </summary>
        private void OnDisposed(object sender, EventArgs args)
        {
            ConfigHelper.SavePreferences();
            QueryHelper.CloseConnection();
            if (0 != m_updateTimerHandle)
            {
                Module1.mdlSystem_cancelTimer(m_updateTimerHandle);
                m_updateTimerHandle = 0;
            }
            UnregisterAsyncs();
            IDisposable disposable;

            disposable = m_interferenceViewer;
            if (null != disposable)
            {
                disposable.Dispose();
            }
            m_interferenceViewer = null;

            disposable = m_clashTree;
            if (null != disposable)
            {
                disposable.Dispose();
            }
            m_clashTree = null;

            disposable = m_settingsDialog;
            if (null != disposable)
            {
                disposable.Dispose();
            }
            m_settingsDialog = null;

            s_Instance = null;
        }

        /// <summary>
        /// Acts only before a save that has changes. A user-initiated save and Save As store
        /// unsaved jobs silently when the file can be saved. A file close prompts without a Cancel
        /// choice and then clears the jobs. Other save reasons are ignored.
        /// </summary>
        private unsafe void FileSave(ProcessChangesWhen when, DgnFileChangesFlag flag, DgnSaveReasons reason, double timestamp, DgnFile* pFile)
        {
            if (DgnFileChangesFlag.NoChanges != flag && ProcessChangesWhen.Before == when)
            {
                switch (reason)
                {
                    case DgnSaveReasons.UserInitiated:
                        s_log.trace("InterferenceManagerDialog::FileSave() - DGNSAVE_USER_INITIATED");
                        if (HasUnsavedChanges() && CanSaveChanges(pFile))
                        {
                            SaveAll();
                        }
                        break;
                    case DgnSaveReasons.FileClose:
                        s_log.trace("InterferenceManagerDialog::FileSave() - DGNSAVE_FILE_CLOSE");
                        PromptAndSaveAll(pFile, false);
                        break;
                    case DgnSaveReasons.FileSaveAs:
                        s_log.trace("InterferenceManagerDialog::FileSave() - DGNSAVE_FILE_SAVE_AS");
                        if (HasUnsavedChanges() && CanSaveChanges(pFile))
                        {
                            SaveAll();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// When leaving a model, with a non-null old model ref, the jobs are offered for saving
        /// against the old model's file, obtained through hm, before the switch, and the query
        /// connection is closed. Activating with no previous model does nothing.
        /// </summary>
        private unsafe void OnModelRefActivate(DgnModelRef* newModelRef, DgnModelRef* oldModelRef)
        {
            if (null != oldModelRef)
            {
                s_log.trace("InterferenceManagerDialog::OnModelRefActivate() - non NULL oldModelRef");
                DgnFile* file = (DgnFile*)Module1.hm(oldModelRef);
                PromptAndSaveAll(file, false);
                QueryHelper.CloseConnection();
            }
        }

        /// <summary>
        /// When neither descriptor is a named group, the action decides relevance: Add counts only
        /// during undo or redo, Delete only outside undo or redo, and Modify or ModifyFence always.
        /// For example, a Delete replayed by undo gives false. A relevant change with set
        /// visualization on may refresh the set creator's visualization and then returns. Only
        /// changes that involve a named group reach MarkForUpdate.
        /// </summary>
        private unsafe void HandleElementChanges(msElementDescr* newDescr, msElementDescr* oldDescr, CHANGE_TRACK_Action action, bool isUndoRedo)
        {
            bool result = false;
            if (!Module1.isNamedGroupDescr(newDescr) && !Module1.isNamedGroupDescr(oldDescr))
            {
                switch (action)
                {
                    case CHANGE_TRACK_Action.Add:
                        result = isUndoRedo;
                        break;
                    case CHANGE_TRACK_Action.Delete:
                        result = (byte)(!isUndoRedo ? 1 : 0) != 0;
                        break;
                    case CHANGE_TRACK_Action.Modify:
                    case CHANGE_TRACK_Action.ModifyFence:
                        result = true;
                        break;
                }
                // Reads a 16-bit flag word and two 32-bit values at fixed offsets in the new
                // descriptor. Only when flag bit 4096 is set and both values are non-zero are they
                // passed to UpdateVisualization.
                if (VisualizeSets && result && null != newDescr && (*(ushort*)((byte*)newDescr + 42) & 4096) != 0)
                {
                    uint firstValue = (uint)(*(int*)((byte*)newDescr + 20));
                    if (0 != firstValue)
                    {
                        uint secondValue = (uint)(*(int*)((byte*)newDescr + 16));
                        if (0 != secondValue)
                        {
                            m_setCreatorPanel.UpdateVisualization(firstValue, secondValue);
                            return;
                        }
                    }
                }
                return;
            }
            MarkForUpdate(UpdateTask.Visualization | UpdateTask.NamedGroupCriteria);
        }

        #endregion


        #region Process pending events
        /// <summary>
        /// Flushes queued updates so that a keyin sees current caches, menus and enabled state
        /// rather than state from before the last notification.
        /// </summary>
        private static void PrepareForKeyin()
        {
            if (null != s_Instance)
            {
                s_Instance.ExecuteUpdates();
            }
        }

        /// <summary>
        /// True only when a dialog exists and ClashTools.ShouldEnable allows work; the job-editing
        /// keyins use it as their gate.
        /// </summary>
        private static bool CanProcessKeyin
        {
            get
            {
                return (byte)((null != s_Instance && ClashTools.ShouldEnable()) ? 1 : 0) != 0;
            }
        }

        /// <summary>
        /// Makes this add-in's descriptor current, so the setFunction calls clear this add-in's
        /// registrations, and restores the previous descriptor at the end. Each native callback is
        /// reset to 0 before its delegate field is nulled. The view monitor is removed through hs
        /// before it is deleted, and the session monitor is removed and deleted only when one
        /// exists.
        /// </summary>
        private unsafe void UnregisterAsyncs()
        {
            IntPtr mdlDescriptor = InterferenceManagerAddIn.GetInstance().GetMdlDescriptor();
            mdlDesc* pOldDescr = Module1.mdlSystem_setCurrMdlDesc((mdlDesc*)mdlDescriptor.ToPointer());

            Module1.mdlSystem_setFunction(50, 0);
            Module1.mdlSystem_setFunction(1, 0);
            Module1.mdlSystem_setFunction(44, 0);
            Module1.mdlSystem_setFunction(33, 0);
            Module1.mdlSystem_setFunction(45, 0);
            Module1.mdlSystem_setFunction(29, 0);
            Module1.mdlSystem_setFunction(27, 0);
            Module1.mdlSystem_setFunction(65, 0);
            Module1.mdlSystem_setFunction(55, 0);
            Module1.mdlSystem_setFunction(88, 0);
            Module1.mdlSystem_setFunction(69, 0);
            m_levelChangedDelegate = null;
            m_newDesignDelegate = null;
            m_refDetachedDelegate = null;
            m_refAttachedDelegate = null;
            m_refChangedDelegate = null;
            m_fileSaveDelegate = null;
            m_filterChangedDelegate = null;
            m_levelMaskChangedDelegate = null;
            m_selectedViewChangedDelegate = null;
            m_modelRefDestroyedDelegate = null;
            Module1.mdlChangeTrack_setFunction(CHANGE_TRACK_Callbacks.Track, 0);
            Module1.mdlChangeTrack_setFunction(CHANGE_TRACK_Callbacks.Undo, 0);
            m_trackChangesDelegate = null;
            m_undoChangesDelegate = null;
            Module1.mdlView_setFunction(16, 0);
            m_viewGroupChangedDelegate = null;
            Module1.hs(Module1.ht(), (IViewMonitor*)m_viewMonitor);
            Module1.delete(m_viewMonitor);
            m_viewMonitor = null;
            ClashSessionMonitor* sessionMonitor = m_sessionMonitor;
            if (null != sessionMonitor)
            {
                Module1.hr((SessionMonitor*)sessionMonitor);
                Module1.delete(m_sessionMonitor);
                m_sessionMonitor = null;
            }
            m_onModelRefActivateDelegate = null;
            m_onModelRefActivatedDelegate = null;

            Module1.mdlSystem_setCurrMdlDesc(pOldDescr);
        }

        #endregion


        #region General functions

        /// <summary>
        /// Refreshes title, tree and report mode after a report is replaced, with the elapsed time
        /// logged by FunctionTimeLogger. It always returns true.
        /// </summary>
        private bool SetupActiveReport()
        {
            FunctionTimeLogger functionTimeLogger = null;
            try
            {
                functionTimeLogger = new FunctionTimeLogger("SetupActiveReport()");
                SetupTitle();
                m_clashTree.NotifyActiveJobResultsChanged();
                ActivateReportMode();
                return true;
            }
            finally
            {
                if (functionTimeLogger != null) functionTimeLogger.Dispose();
            }
        }

        /// <summary>
        /// ShouldEnable gates everything. Dump, tabs, set creator and advanced settings also need
        /// an active job, and Process additionally needs CanProcessJob to pass. Visualization,
        /// split and results follow ShouldEnable alone. Without a job, or when disabled, the set
        /// creator tab is selected and the results display and element info are cleared.
        /// </summary>
        private void UpdateEnabledState()
        {
            bool activeJobHandle = null != m_clashTree.GetActiveHandle();
            bool canProcess = CanProcessJob(out string cannotProcessReason);
            bool shouldEnable = ClashTools.ShouldEnable();

            m_clashTools.UpdateEnabledState();

            m_visualizationMenuItem.Enabled = shouldEnable;

            m_dumpButton.Enabled = shouldEnable && activeJobHandle;

            m_processButton.Enabled = shouldEnable && activeJobHandle && canProcess;

            m_processMenuItem.Enabled = shouldEnable && activeJobHandle && canProcess;

            m_tabs.Enabled = shouldEnable && activeJobHandle;

            m_setCreatorPanel.Enabled = shouldEnable && activeJobHandle;

            m_advancedSettingsMenuItem.Enabled = shouldEnable && activeJobHandle;

            m_split.Enabled = shouldEnable;

            m_resultsContentControl.Enabled = shouldEnable;

            m_resultsContentControl.ResultsMenuItem.Enabled = shouldEnable;

            if (!activeJobHandle || !shouldEnable)
            {
                m_tabs.SelectedTab = m_setCreatorTab;
                m_resultsContentControl.ClearDisplay();
                m_resultsContentControl.ClearElementInfo();
            }

            // Stores the reason text, which is empty when the job can be processed, for the
            // Process button tooltip.
            m_processButtonToolTipText = cannotProcessReason;
        }

        /// <summary>
        /// An empty criteria list is invalid. Otherwise the set is valid as soon as one criterion
        /// has a cached item marked valid; criteria missing from the cache do not count.
        /// </summary>
        private bool IsSetValid(ElementSet set)
        {
            if (0 == set.Criteria.Count)
            {
                return false;
            }
            foreach (Criteria criteria in set.Criteria)
            {
                CriteriaItem criteriaItem = m_criteriaCache.GetItem(criteria);
                if (null != criteriaItem && criteriaItem.IsValid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fails with a localized reason when there is no job or when fv returns null. With both
        /// sets valid the job can run. With only A valid it needs SelfCheckA, and with only B valid
        /// it needs SelfCheckB. For example, A valid, B empty and SelfCheckA true passes, while
        /// both sets invalid always fails with the criteria message.
        /// </summary>
        private unsafe bool CanProcessJob(out string cannotProcessReason)
        {
            cannotProcessReason = "";

            InterferenceJob job = GetActiveJob();
            if (null == job)
            {
                cannotProcessReason = Utility.GetLocalizedString("Message_CannotProcessJob");
                return false;
            }

            if (null == Module1.fv())
            {
                cannotProcessReason = Utility.GetLocalizedString("Message_CannotProcessWithoutView");
                return false;
            }

            bool validA;
            bool validB;

            validA = IsSetValid(job.ElementSetA);
            validB = IsSetValid(job.ElementSetB);
            if (validA)
            {
                if (validB || job.SelfCheckA) return true;
            }
            else
            {
                if (validB && job.SelfCheckB) return true;
            }
            cannotProcessReason = Utility.GetLocalizedString("Message_CannotProcessGivenCriteria");
            return false;
        }

        /// <summary>
        /// An incompatible job store shows an error, unloads every job, sets the upgrade flag and
        /// retitles the window, without reloading. Missing software features only warn, and the
        /// jobs are still reloaded with the upgrade flag cleared.
        /// </summary>
        private unsafe void UpdateClashTree()
        {
            m_loadedModel = Module1.fw();
            VersionCompatibility compatibility = InterferenceJobManager.GetCompatibility();
            if (VersionCompatibility.Incompatible == compatibility)
            {
                Utility.ShowErrorMessage("Message_UpgradeRequired", "Message_UpgradeRequiredDetails", false);
                m_clashTree.UnloadAllJobs();
                m_isUpgradeRequired = true;
                SetupTitle();
                return;
            }
            if (VersionCompatibility.SoftwareFeaturesMissing == compatibility)
            {
                Utility.ShowWarningMessage("Message_SoftwareFeaturesMissing", "Message_SoftwareFeaturesMissingDetails");
            }
            m_isUpgradeRequired = false;
            m_clashTree.ReloadAllJobs();
        }

        /// <summary>
        /// Keeps the tab and the drawn content in step with the tree's mode. Job mode shows the set
        /// creator and its visualization and clears result display. Report mode shows results and
        /// element info and clears set visualization. The tab is set only when it differs from the
        /// current one.
        /// </summary>
        private void TreeViewModeChanged(object sender, ClashTreeViewModeChangedEventArgs viewModeEventArgs)
        {
            if (viewModeEventArgs.Mode == ClashTreeViewMode.JobMode)
            {
                TabPage setCreatorTab = m_setCreatorTab;
                if (m_tabs.SelectedTab != setCreatorTab)
                {
                    m_tabs.SelectedTab = setCreatorTab;
                }
                m_resultsContentControl.ClearDisplay();
                m_resultsContentControl.ClearElementInfo();
                m_setCreatorPanel.UpdateVisualization(true);
                return;
            }
            if (viewModeEventArgs.Mode == ClashTreeViewMode.ReportMode)
            {
                TabPage resultsTab = m_resultsTab;
                if (m_tabs.SelectedTab != resultsTab)
                {
                    m_tabs.SelectedTab = resultsTab;
                }
                m_setCreatorPanel.ClearVisualization();
                m_resultsContentControl.UpdateDisplay();
                m_resultsContentControl.UpdateElementInfo();
            }
        }

        private void ActivateReportMode()
        {
            m_clashTree.ActivateReportMode();
        }

        private void ActivateJobMode()
        {
            m_clashTree.ActivateJobMode();
        }

        /// <summary>
        /// Ignored when the event carries no group; otherwise the tree moves into that child group.
        /// </summary>
        private void ChildGroupActivated(object sender, ActiveGroupChangedEventArgs eventArgs)
        {
            InterferenceResultGroup activatedGroup = eventArgs.ActivatedGroup;
            if (null != activatedGroup)
            {
                m_clashTree.ActivateChildGroup(activatedGroup);
            }
        }

        /// <summary>
        /// The flag is raised only for the duration of ActivateParentGroup, so the resulting
        /// ActiveGroupChanged reselects the child that was left.
        /// </summary>
        private void ParentGroupActivated(object sender, ActiveGroupChangedEventArgs eventArgs)
        {
            InterferenceResultGroup activatedGroup = eventArgs.ActivatedGroup;
            if (null != activatedGroup)
            {
                m_selectPreviousGroupAfterGroupChange = true;
                m_clashTree.ActivateParentGroup(activatedGroup);
                m_selectPreviousGroupAfterGroupChange = false;
            }
        }

        /// <summary>
        /// When any bit of the mask 0x330 is set in the changed properties, enabled state is
        /// recomputed first. The settings dialog and set creator are notified of every change.
        /// </summary>
        private void OnActiveJobPropertyChanged(InterferenceJobProperty prop)
        {
            if (0 != ((int)prop & 0x330))
            {
                UpdateEnabledState();
            }
            m_settingsDialog.NotifyActiveJobPropertyChanged(prop);
            m_setCreatorPanel.NotifyActiveJobPropertyChanged(prop);
        }

        /// <summary>
        /// Returns false without a report or view. A job with no grouping option succeeds without
        /// doing anything. Otherwise a common-element grouping strategy rebuilds the report view
        /// and its result is returned.
        /// </summary>
        private bool GroupResults(InterferenceReport report)
        {
            if (null != report && null != report.View)
            {
                InterferenceJob job = report.Job;
                if (InterferenceGroupingOptions.None == job.GroupingOptions)
                {
                    return true;
                }

                CommonElementGroupingStrategy strategy = new CommonElementGroupingStrategy(job.GroupingOptions);
                return strategy.UpdateView(report.View);
            }
            return false;
        }

        /// <summary>
        /// The grouping submenu and its items are always created, but they are attached to the
        /// results file menu only when ConfigHelper.Debug is set. The A and B items use the results
        /// control's A and B colours. The results strip is then merged into the main strip.
        /// </summary>
        private void SetupResultsMenu(BentleyMenuStrip mainMenuStrip)
        {
            BentleyMenuStrip resultsMenu = m_resultsContentControl.ResultsMenuStrip;
            ToolStripMenuItem resultsFileMenuItem = resultsMenu.Items[0] as ToolStripMenuItem;
            if (ConfigHelper.Debug)
            {
                resultsFileMenuItem.DropDownItems.Add(new ToolStripSeparator());
            }
            m_groupResultsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_Group", null);
            if (ConfigHelper.Debug)
            {
                resultsFileMenuItem.DropDownItems.Add(m_groupResultsMenuItem);
            }

            m_groupByAMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_GroupWithCommonElementA", null);
            Color clashPointColorA = m_resultsContentControl.GetColorA();
            m_groupByAMenuItem.ForeColor = clashPointColorA;
            m_groupByAMenuItem.CheckOnClick = true;
            m_groupByAMenuItem.Checked = false;
            m_groupByAMenuItem.CheckedChanged += new EventHandler(GroupByAMenuItem_CheckedChanged);
            m_groupByAMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_GroupWithCommonElementA");
            m_groupResultsMenuItem.DropDownItems.Add(m_groupByAMenuItem);

            m_groupByBMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_GroupWithCommonElementB", null);
            Color clashPointColorB = m_resultsContentControl.GetColorB();
            m_groupByBMenuItem.ForeColor = clashPointColorB;
            m_groupByBMenuItem.CheckOnClick = true;
            m_groupByBMenuItem.Checked = false;
            m_groupByBMenuItem.CheckedChanged += new EventHandler(GroupByBMenuItem_CheckedChanged);
            m_groupByBMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_GroupWithCommonElementB");
            m_groupResultsMenuItem.DropDownItems.Add(m_groupByBMenuItem);

            m_groupByABMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_GroupWithCommonElementAB", null);
            m_groupByABMenuItem.CheckOnClick = true;
            m_groupByABMenuItem.Checked = false;
            m_groupByABMenuItem.CheckedChanged += new EventHandler(GroupByABMenuItem_CheckedChanged);
            m_groupByABMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_GroupWithCommonElementAB");
            m_groupResultsMenuItem.DropDownItems.Add(m_groupByABMenuItem);

            ToolStripManager.Merge(resultsMenu, mainMenuStrip);
        }

        /// <summary>
        /// Checking one grouping item unchecks the other two, which fires their handlers, and each
        /// of those writes None and notifies. For example, checking AB while A is checked first
        /// runs A's handler, which sets None, and then this handler sets GroupA|GroupB. Unchecking
        /// AB leaves None.
        /// </summary>
        private void GroupByABMenuItem_CheckedChanged(object sender, EventArgs args)
        {
            if (m_groupByABMenuItem.Checked)
            {
                m_groupByAMenuItem.Checked = false;
                m_groupByBMenuItem.Checked = false;
            }
            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                job.GroupingOptions = InterferenceGroupingOptions.None;
                if (m_groupByABMenuItem.Checked)
                {
                    job.GroupingOptions = (InterferenceGroupingOptions.GroupA | InterferenceGroupingOptions.GroupB);
                }
                NotifyActiveJobPropertySet(InterferenceJobProperty.GroupingOptions);
            }
        }

        /// <summary>
        /// Same pattern as the AB handler: a checked B clears the other two and stores GroupB, and
        /// an unchecked B leaves None.
        /// </summary>
        private void GroupByBMenuItem_CheckedChanged(object sender, EventArgs args)
        {
            if (m_groupByBMenuItem.Checked)
            {
                m_groupByAMenuItem.Checked = false;
                m_groupByABMenuItem.Checked = false;
            }
            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                job.GroupingOptions = InterferenceGroupingOptions.None;
                if (m_groupByBMenuItem.Checked)
                {
                    job.GroupingOptions = InterferenceGroupingOptions.GroupB;
                }
                NotifyActiveJobPropertySet(InterferenceJobProperty.GroupingOptions);
            }
        }

        /// <summary>
        /// Same pattern again: a checked A clears B and AB and stores GroupA, and an unchecked A
        /// leaves None.
        /// </summary>
        private void GroupByAMenuItem_CheckedChanged(object sender, EventArgs args)
        {
            if (m_groupByAMenuItem.Checked)
            {
                m_groupByABMenuItem.Checked = false;
                m_groupByBMenuItem.Checked = false;
            }
            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                job.GroupingOptions = InterferenceGroupingOptions.None;
                if (m_groupByAMenuItem.Checked)
                {
                    job.GroupingOptions = InterferenceGroupingOptions.GroupA;
                }
                NotifyActiveJobPropertySet(InterferenceJobProperty.GroupingOptions);
            }
        }

        /// <summary>
        /// The combined A|B test comes first because both single-bit tests would also match it. For
        /// example, GroupA|GroupB checks only the AB item. Only one item is set true here; the
        /// CheckedChanged handlers clear the others.
        /// </summary>
        private void SetupGroupingOptions()
        {
            InterferenceJob job = GetActiveJob();
            if (null == job)
            {
                m_groupByABMenuItem.Checked = false;
                m_groupByAMenuItem.Checked = false;
                m_groupByBMenuItem.Checked = false;
            }
            else if ((InterferenceGroupingOptions.GroupA | InterferenceGroupingOptions.GroupB) == (job.GroupingOptions & (InterferenceGroupingOptions.GroupA | InterferenceGroupingOptions.GroupB)))
            {
                m_groupByABMenuItem.Checked = true;
            }
            else if (InterferenceGroupingOptions.GroupA == (job.GroupingOptions & InterferenceGroupingOptions.GroupA))
            {
                m_groupByAMenuItem.Checked = true;
            }
            else if (InterferenceGroupingOptions.GroupB == (job.GroupingOptions & InterferenceGroupingOptions.GroupB))
            {
                m_groupByBMenuItem.Checked = true;
            }
            else
            {
                m_groupByABMenuItem.Checked = false;
                m_groupByAMenuItem.Checked = false;
                m_groupByBMenuItem.Checked = false;
            }
        }

        #endregion


        #region Accessors

        /// <summary>
        /// Queues the property update, then tells the job handle about the change. Running out of
        /// memory while it reacts shows an alert and closes the dialog.
        /// </summary>
        internal void NotifyActiveJobPropertySet(InterferenceJobProperty prop)
        {
            MarkForUpdate(prop);
            try
            {
                JobHandle handle = GetActiveHandle();
                if (null != handle)
                {
                    handle.NotifyJobPropertyChanged(prop);
                }
            }
            catch (InsufficientMemoryException)
            {
                AbortOnOutOfMemory();
            }
        }

        /// <summary>
        /// Shows the localized out-of-memory alert and then closes the window through this class's
        /// Close.
        /// </summary>
        internal void AbortOnOutOfMemory()
        {
            System.Windows.Forms.MessageBox.Show(Utility.GetLocalizedString("Message_OutOfMemoryDetails"), Utility.GetLocalizedString("Message_OutOfMemory"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Close();
        }

        internal static bool RulesInitialized
        {
            get
            {
                return s_rulesInitializedOnce;
            }
        }

        internal JobHandle GetActiveHandle()
        {
            return m_clashTree.GetActiveHandle();
        }

        internal InterferenceResultGroup GetActiveGroup()
        {
            return m_clashTree.GetActiveGroup();
        }

        /// <summary>
        /// Returns null when no job handle is active.
        /// </summary>
        internal InterferenceJob GetActiveJob()
        {
            JobHandle activeHandle = GetActiveHandle();
            if (null == activeHandle)
            {
                return null;
            }
            return activeHandle.GetJob();
        }

        /// <summary>
        /// Returns null when there is no active job or the SetEnum value is neither A nor B.
        /// </summary>
        internal ElementSet GetActiveElementSet(SetEnum set)
        {
            InterferenceJob job = GetActiveJob();
            if (null == job)
            {
                return null;
            }
            switch (set)
            {
                case SetEnum.A:
                    return job.ElementSetA;
                case SetEnum.B:
                    return job.ElementSetB;
            }
            return null;
        }

        /// <summary>
        /// Forwards an edited result property to the active handle as an Interferences change of
        /// that property's instance; out of memory aborts the dialog.
        /// </summary>
        internal void ClashPropertyValueChanged(Object sender, Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs args)
        {
            JobHandle activeHandle = GetActiveHandle();
            if (null != activeHandle)
            {
                try
                {
                    activeHandle.NotifyReportECPropertyChanged(InterferenceReportProperty.Interferences, args.PropertyValue.Instance);
                }
                catch (InsufficientMemoryException)
                {
                    s_Instance.AbortOnOutOfMemory();
                }
            }
        }

        #endregion


        #region Queue pending events

        /// <summary>
        /// Each overload forwards to the two-argument form with None for the other kind of flag.
        /// </summary>
        internal void MarkForUpdate(InterferenceJobProperty prop)
        {
            MarkForUpdate(UpdateTask.None, prop);
        }

        private void MarkForUpdate(UpdateTask task)
        {
            MarkForUpdate(task, InterferenceJobProperty.None);
        }

        /// <summary>
        /// Bit flags consumed by ExecuteUpdates. Criteria (7) combines the three criteria kinds,
        /// and All (65535) sets the low 16 bits, which covers every task listed.
        /// </summary>
        [Flags]
        enum UpdateTask
        {
            None = 0,
            LevelCriteria = 1,
            ReferenceCriteria = 2,
            NamedGroupCriteria = 4,
            Visualization = 8,
            LevelFilter = 16,
            ClashTree = 32,
            EnabledState = 64,
            Criteria = 7,
            All = 65535
        }
        /// <summary>
        /// Cancels any outstanding update timer, then handles job properties before tasks, because
        /// those properties can add Visualization. Tasks then run in a fixed order: clash tree
        /// reload, level cache, level box, reference, named group, element-set box, visualization
        /// and enabled state last. All flags are cleared and the whole window is invalidated.
        /// </summary>
        internal void ExecuteUpdates()
        {
            FunctionTimeLogger functionTimeLogger = null;
            try
            {
                functionTimeLogger = new FunctionTimeLogger(String.Format("ExecuteUpdates (UpdateTask[{0}], JobProperty[{1}])", ((UpdateTask)m_pendingUpdates).ToString(), ((InterferenceJobProperty)m_pendingJobUpdates).ToString()));
                int updateTimerHandle = m_updateTimerHandle;
                if (0 != updateTimerHandle)
                {
                    Module1.mdlSystem_cancelTimer(updateTimerHandle);
                    m_updateTimerHandle = 0;
                }
                InterferenceJobProperty activeJobProperties = m_pendingJobUpdates;
                if (InterferenceJobProperty.None != activeJobProperties)
                {
                    OnActiveJobPropertyChanged(activeJobProperties);
                    // The pending job flags are read again after OnActiveJobPropertyChanged, so
                    // flags added during that call are honoured. A bit in mask 0x300 adds
                    // Visualization and bit 1 retitles the window.
                    activeJobProperties = m_pendingJobUpdates;
                    if (0 != ((int)activeJobProperties & 0x300))
                    {
                        m_pendingUpdates |= UpdateTask.Visualization;
                    }
                    if (1 == ((int)activeJobProperties & 1))
                    {
                        SetupTitle();
                    }
                    m_pendingJobUpdates = InterferenceJobProperty.None;
                }
                if (32 == ((int)m_pendingUpdates & 0x20))
                {
                    UpdateClashTree();
                }
                if (1 == ((int)m_pendingUpdates & 1))
                {
                    CriteriaCache.UpdateCache(CriteriaType.Level);
                }
                // Mask 0x11 is LevelCriteria (1) or LevelFilter (16), so a filter-table change
                // redraws the levels box without rebuilding the level cache.
                if (0 != ((int)m_pendingUpdates & 0x11))
                {
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.Levels);
                }
                if (2 == ((int)m_pendingUpdates & 2))
                {
                    CriteriaCache.UpdateCache(CriteriaType.Reference);
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.References);
                }
                if (4 == ((int)m_pendingUpdates & 4))
                {
                    CriteriaCache.UpdateCache(CriteriaType.NamedGroup);
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.NamedGroups);
                }
                // Any of the three criteria bits, mask 7, also refreshes the element-sets box,
                // since set contents are described by those criteria.
                if (0 != ((int)m_pendingUpdates & 7))
                {
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.ElementSets);
                }
                if (8 == ((int)m_pendingUpdates & 8))
                {
                    m_setCreatorPanel.UpdateVisualization(false);
                }
                if (64 == ((int)m_pendingUpdates & 0x40))
                {
                    UpdateEnabledState();
                }
                m_pendingUpdates = UpdateTask.None;
                Invalidate(true);
            }
            finally
            {
                if (functionTimeLogger != null) functionTimeLogger.Dispose();
            }
        }
        #endregion


        #region Process keyin requests

        /// <summary>
        /// Keeps the menu check and the stored preference in step, and queues a visualization
        /// refresh rather than drawing at once.
        /// </summary>
        internal void _SetVisualization(bool visualizationOn)
        {
            m_visualizationMenuItem.Checked = visualizationOn;
            ConfigHelper.VisualizeSets = visualizationOn;
            MarkForUpdate(UpdateTask.Visualization);
        }

        /// <summary>
        /// True only when the menu item is checked, tools are enabled, and neither the results tab
        /// nor the rules tab is selected.
        /// </summary>
        internal bool VisualizeSets
        {
            get
            {
                return (byte)(m_visualizationMenuItem.Checked && ClashTools.ShouldEnable() && m_tabs.SelectedTab != m_resultsTab && m_tabs.SelectedTab != m_rulesTab ? 1 : 0) != 0;
            }
        }

        #endregion


        #region Static keyin methods
        /// <summary>
        /// Lazily builds the cache and fills it for levels, references and named groups on first
        /// use; later reads return the same instance.
        /// </summary>
        internal CriteriaItemCache CriteriaCache
        {
            get
            {
                if (null == m_criteriaCache)
                {
                    m_criteriaCache = new CriteriaItemCache();
                    m_criteriaCache.UpdateCache(CriteriaType.Level);
                    m_criteriaCache.UpdateCache(CriteriaType.Reference);
                    m_criteriaCache.UpdateCache(CriteriaType.NamedGroup);
                }
                return m_criteriaCache;
            }
        }

        /// <summary>
        /// autoOpen skips the license check. isNew is computed before GetInstance, so warnings show
        /// only for a window created by this call. An existing docked window is just focused. A new
        /// window warns when the file format is unsupported, and shows the Message_FileReadOnly
        /// warning when hu returns true for the file.
        /// </summary>
        public static unsafe void OpenDialog(bool autoOpen)
        {
            if (autoOpen || LicenseHelper.CheckLicense())
            {
                PrepareForKeyin();
                bool isNew = null == s_Instance;
                InterferenceManagerDialog instance = GetInstance();
                if (null != instance)
                {
                    instance.Show();
                    if (Module1.featureAspect_isAllowed(1150325449) != 0)
                    {
                        Module1.hn(Module1.fw());
                    }
                    if (!isNew)
                    {
                        WindowContent winContent = instance.m_windowContent;
                        if (null != winContent)
                        {
                            winContent.Focus();
                            return;
                        }
                    }
                    instance.Focus();
                    if (isNew)
                    {
                        MSDgnFile* pDgnFile = Module1.fy();
                        if (!JobHandle.IsFileFormatSupported(pDgnFile))
                        {
                            string notSupportedMessage = Utility.GetLocalizedString("Message_FileFormatNotSupported");
                            Utility.ShowLocalizedWarningMessage(notSupportedMessage, notSupportedMessage, true);
                        }
                        if (Module1.hu((DgnFile*)pDgnFile))
                        {
                            string readOnlyMessage = Utility.GetLocalizedString("Message_FileReadOnly");
                            Utility.ShowLocalizedWarningMessage(readOnlyMessage, readOnlyMessage, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// noPrompt closes without asking and without saving; otherwise a Cancel answer at the save
        /// prompt keeps the window open.
        /// </summary>
        public static unsafe void CloseDialog(bool noPrompt)
        {
            if (null != s_Instance)
            {
                PrepareForKeyin();
                if (noPrompt || DialogResult.Cancel != s_Instance.PromptAndSaveAll((DgnFile*)Module1.fy(), true))
                {
                    s_Instance.Close();
                }
            }
        }

        /// <summary>
        /// Opens a missing window, with the license check. A floating window closes after the save
        /// prompt. Docked content is restored when minimized, focused when tabbed but inactive, and
        /// expanded or collapsed when auto-hidden. Only when none of these states applies is it
        /// closed after the save prompt.
        /// </summary>
        public static unsafe void ToggleDialog()
        {
            PrepareForKeyin();
            if (null == s_Instance)
            {
                OpenDialog(false);
                return;
            }
            WindowContent winContent = s_Instance.m_windowContent;
            if (null == winContent)
            {
                if (DialogResult.Cancel != s_Instance.PromptAndSaveAll((DgnFile*)Module1.fy(), true))
                {
                    s_Instance.Close();
                    return;
                }
            }
            else if (winContent.Minimized)
            {
                s_Instance.Restore();
                return;
            }
            else if (winContent.Tabbed && !s_Instance.m_windowContent.Active)
            {
                winContent.Focus();
                return;
            }
            else if (winContent.AutoHideCollapsed)
            {
                winContent.AutoHideExpand();
                return;
            }
            else if (winContent.AutoHideExpanded)
            {
                winContent.AutoHideCollapse();
                return;
            }
            else
            {
                if (DialogResult.Cancel != s_Instance.PromptAndSaveAll((DgnFile*)Module1.fy(), true))
                {
                    s_Instance.Close();
                }
            }
        }

        /// <summary>
        /// For each criteria keyin, the change is reported as ElementSetA for set A and as
        /// ElementSetB for anything else. Nothing happens without a usable dialog or an active job.
        /// </summary>
        public static void ClearSet(SetEnum set)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.Clear();
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Adds a level criterion to the chosen set and queues that set's property change.
        /// </summary>
        public static void AddLevel(SetEnum set, String level)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.AddLevel(level);
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Removes a level criterion from the chosen set and queues that set's property change.
        /// </summary>
        public static void RemoveLevel(SetEnum set, String level)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.RemoveLevel(level);
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Adds a reference criterion to the chosen set and reports the change the same way.
        /// </summary>
        public static void AddReference(SetEnum set, String reference)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.AddReference(reference);
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Removes a reference criterion from the chosen set and reports the change the same way.
        /// </summary>
        public static void RemoveReference(SetEnum set, String reference)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.RemoveReference(reference);
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Adds a named-group criterion to the chosen set and reports the change the same way.
        /// </summary>
        public static void AddNamedGroup(SetEnum set, String group)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.AddNamedGroup(group);
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Removes a named-group criterion from the chosen set and reports the change the same way.
        /// </summary>
        public static void RemoveNamedGroup(SetEnum set, String group)
        {
            if (CanProcessKeyin)
            {
                ElementSet activeElementSet = s_Instance.GetActiveElementSet(set);
                if (null != activeElementSet)
                {
                    activeElementSet.RemoveNamedGroup(group);
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.ElementSetB : InterferenceJobProperty.ElementSetA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Routes the keyin to _SetVisualization after flushing queued updates; this is the path
        /// the Visualization menu item's keyin reaches.
        /// </summary>
        public static void SetVisualization(bool visualizationOn)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance._SetVisualization(visualizationOn);
            }
        }

        /// <summary>
        /// Any SetEnum value other than A sets SelfCheckB, and the matching property is reported.
        /// Self-check affects whether CanProcessJob accepts a job with only one valid set.
        /// </summary>
        public static void SetSelfCheck(SetEnum set, bool check)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    if (SetEnum.A == set)
                    {
                        job.SelfCheckA = check;
                    }
                    else
                    {
                        job.SelfCheckB = check;
                    }
                    InterferenceJobProperty prop = (SetEnum.A != set) ? InterferenceJobProperty.SelfCheckB : InterferenceJobProperty.SelfCheckA;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Stores the touching-suppression option on the active job and queues the property change.
        /// </summary>
        public static void SetSupressTouching(bool supress)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.SuppressTouching = supress;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.SuppressTouching);
                }
            }
        }

        public static bool IsOpen()
        {
            return (byte)((s_Instance != null) ? 1 : 0) != 0;
        }

        /// <summary>
        /// Flushes queued updates so the job is processed against current criteria, then runs it
        /// only when CanProcessKeyin allows.
        /// </summary>
        public static void Process()
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.ProcessActiveJob();
            }
        }

        /// <summary>
        /// Returns null when no job handle is active.
        /// </summary>
        public InterferenceReport GetActiveReport()
        {
            JobHandle activeHandle = GetActiveHandle();
            if (null == activeHandle)
            {
                return null;
            }
            return activeHandle.GetReport();
        }

        /// <summary>
        /// The job-management keyins below share one gate: flush pending updates, require
        /// CanProcessKeyin, then delegate to the clash tree.
        /// </summary>
        public static void NewJob()
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.NewJob();
            }
        }

        public static void SaveActiveJob()
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.SaveActiveJob();
            }
        }

        public static void DeleteActiveJob()
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.DeleteActiveJob(false);
            }
        }

        public static void DuplicateActiveJob()
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.DuplicateActiveJob();
            }
        }

        /// <summary>
        /// Queues every job property afterwards, because a library update can change any part of
        /// the job.
        /// </summary>
        public static void UpdateActiveJobFromLibrary()
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.UpdateActiveJobFromLibrary();
                s_Instance.MarkForUpdate(InterferenceJobProperty.All);
            }
        }

        public static void RenameActiveJob(String newName)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.RenameActiveJob(newName);
            }
        }

        /// <summary>
        /// Switches jobs by name and queues a full refresh; out of memory while loading aborts the
        /// dialog.
        /// </summary>
        public static void SetActiveJob(String name)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                try
                {
                    s_Instance.m_clashTree.SetActiveJob(name);
                    s_Instance.MarkForUpdate(InterferenceJobProperty.All);
                }
                catch (InsufficientMemoryException)
                {
                    s_Instance.AbortOnOutOfMemory();
                }
            }
        }

        /// <summary>
        /// The results keyins below need only an existing dialog, not CanProcessKeyin, and delegate
        /// to the results control's keyin processor.
        /// </summary>
        public static void SetShowElementA(bool value)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.SetShowElementA(value);
            }
        }

        public static void SetShowElementB(bool value)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.SetShowElementB(value);
            }
        }

        public static void ToggleOthers()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ToggleOthers();
            }
        }

        public static void SetAnimateTransitions(bool value)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.SetAnimateTransitions(value);
            }
        }

        public static void CreateMarkup()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.CreateMarkup();
            }
        }

        public static void AddResultsToSelectionSet()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.AddToSelectionSet();
            }
        }

        public static void AddResultsToNamedGroup(String groupName)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.AddToNamedGroup(groupName);
            }
        }

        /// <summary>
        /// Drops the active job's report and refreshes title, tree and report mode; this keyin does
        /// not flush pending updates first.
        /// </summary>
        public static void RemoveAllResults()
        {
            if (null != s_Instance)
            {
                JobHandle handle = s_Instance.GetActiveHandle();
                if (null != handle)
                {
                    handle.ClearReport();
                    s_Instance.SetupActiveReport();
                }
            }
        }

        public static void MoveToNextClash()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.MoveToNextClash();
            }
        }

        public static void MoveToPreviousClash()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.MoveToPreviousClash();
            }
        }

        /// <summary>
        /// Needs the named job and the active job, each with a report. handle2 is taken before
        /// NewJob is called, and the job names come from handle2 and handle. The handle read right
        /// after NewJob is the one the diff report is attached to, and SetupActiveReport then shows
        /// it.
        /// </summary>
        public static void GenerateDiff(String otherJobName, bool compareStatus)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                JobHandle handle = s_Instance.m_clashTree.GetHandle(otherJobName);
                if (null != handle)
                {
                    JobHandle handle2 = s_Instance.GetActiveHandle();
                    if (null != handle2 && null != handle2.GetReport() && null != handle.GetReport())
                    {
                        String jobName = String.Format(Utility.GetLocalizedString("DifferenceName"), handle2.GetJob().Name, handle.GetJob().Name);
                        s_Instance.m_clashTree.NewJob(jobName);
                        JobHandle handleDifferenceName = s_Instance.GetActiveHandle();

                        String clashJobA = handle2.GetJob().Name;
                        String clashJobB = handle.GetJob().Name;

                        var diffResults = handle2.GetReport().Interferences.GenerateDiff(handle.GetReport().Interferences, clashJobA, clashJobB, compareStatus);

                        DateTime endTime = DateTime.UtcNow;
                        DateTime startTime = DateTime.UtcNow;
                        InterferenceReport report = new InterferenceReport(handleDifferenceName.GetJob(), diffResults, startTime, endTime, EngineStatus.Success);
                        handleDifferenceName.SetReport(report);
                        s_Instance.SetupActiveReport();
                    }
                }
            }
        }

        /// <summary>
        /// Diff without comparing result statuses.
        /// </summary>
        public static void GenerateDiff(String otherJobName)
        {
            GenerateDiff(otherJobName, false);
        }

        /// <summary>
        /// Diff that also compares result statuses.
        /// </summary>
        public static void GenerateDiffWithStatus(String otherJobName)
        {
            GenerateDiff(otherJobName, true);
        }

        public static void ExportResultsToExcel(String pathname)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ExportResultsToExcel(pathname);
            }
        }

        public static void ExportResultsToGps(String pathname)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ExportResultsToGps(pathname);
            }
        }

        public static void SelectAllResults()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.SelectAllResults();
            }
        }

        public static void SelectChildResults(String resultNames)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.SelectChildResults(resultNames);
            }
        }

        public static void CreateGroupFromSelection()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.CreateGroupFromSelection();
            }
        }

        public static void CreateEmptyGroup()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.CreateEmptyGroup();
            }
        }

        public static void CreateGroupFromClashesOnA()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.CreateGroupFromClashesOnA();
            }
        }

        public static void CreateGroupFromClashesOnB()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.CreateGroupFromClashesOnB();
            }
        }

        public static void CreateGroupFromClashesOnAB()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.CreateGroupFromClashesOnAB();
            }
        }

        public static void ActivateParentGroup()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ActivateParentGroup();
            }
        }

        public static void ActivateChildGroup(String groupName)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ActivateChildGroup(groupName);
            }
        }

        public static void AddSelectionToGroup(String pathToTargetGroup)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.AddSelectionToGroup(pathToTargetGroup);
            }
        }

        /// <summary>
        /// Deletes the tree's active group.
        /// </summary>
        public static void DeleteActiveGroup()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {

                s_Instance.m_clashTree.DeleteActiveGroup();
            }
        }

        /// <summary>
        /// Renames whatever group the tree reports as active; the null case is left to RenameGroup.
        /// </summary>
        public static void RenameActiveGroup(String newName)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                var groupToRename = s_Instance.m_clashTree.GetActiveGroup();
                s_Instance.m_clashTree.RenameGroup(groupToRename, newName);
            }
        }

        /// <summary>
        /// A null or empty file content is ignored. After the rule sets are replaced,
        /// ActiveJobChanged is run again, so the rule editor, grouping menu, title and results are
        /// rebuilt from the updated job.
        /// </summary>
        public static void ImportRuleSet(String fileName)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                string serializedRuleSets = DeserializeString(fileName);
                if (!String.IsNullOrEmpty(serializedRuleSets))
                {
                    InterferenceJob job = s_Instance.GetActiveJob();
                    if (null != job)
                    {
                        job.DeserializeRuleSets(serializedRuleSets);
                        InterferenceManagerDialog instance = GetInstance();
                        if (null != instance)
                        {
                            instance.NotifyActiveJobPropertySet(InterferenceJobProperty.RuleSets);
                            instance.ActiveJobChanged(instance, System.EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the active job's serialized rule sets to the file; nothing is written without an
        /// active job.
        /// </summary>
        public static void ExportRuleSet(String fileName)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    SerializeString(fileName, job.SerializeRuleSets());
                }
            }
        }

        /// <summary>
        /// Returns false only when no dialog exists; otherwise the rule is passed to the rule
        /// editor and true is returned.
        /// </summary>
        public static bool AddRule(ECRule rule)
        {
            if (null == s_Instance)
            {
                return false;
            }
            s_Instance.m_ruleEditorPanel.m_ruleEditorControl.AddRule(rule);
            return true;
        }

        /// <summary>
        /// Returns false without a dialog; otherwise returns the rule editor's result for the
        /// template lookup.
        /// </summary>
        public static bool AddRuleFromTemplate(String ruleSetName, String ruleName)
        {
            if (null == s_Instance)
            {
                return false;
            }
            return s_Instance.m_ruleEditorPanel.m_ruleEditorControl.AddRuleFromTemplate(ruleSetName, ruleName);
        }

        /// <summary>
        /// Returns false without a dialog; otherwise returns the rule editor's DeleteRule result.
        /// </summary>
        public static bool RemoveRule(String ruleName)
        {
            if (null == s_Instance)
            {
                return false;
            }
            return s_Instance.m_ruleEditorPanel.m_ruleEditorControl.DeleteRule(ruleName);
        }

        /// <summary>
        /// Returns null without a dialog or for a null or empty name. The first rule whose Name
        /// equals ruleName exactly is returned. With remove set, RemoveRule runs even when no rule
        /// matched, and the rule found beforehand is still returned.
        /// </summary>
        public static ECRule GetRule(String ruleName, bool remove)
        {
            if (null == s_Instance)
            {
                return null;
            }
            if (String.IsNullOrEmpty(ruleName))
            {
                return null;
            }
            ECRule result = null;
            using (IEnumerator<ECRule> enumerator = s_Instance.m_ruleEditorPanel.m_ruleEditorControl.ECRules.GetEnumerator())
            {
                ECRule rule;
                while (enumerator.MoveNext())
                {
                    rule = enumerator.Current;
                    if (ruleName.Equals(rule.Name))
                    {
                        result = rule;
                        break;
                    }
                }
            }
            if (remove)
            {
                RemoveRule(ruleName);
            }
            return result;
        }

        /// <summary>
        /// Clearance settings: each setter stores the value on the active job and queues the
        /// matching property, so dependent panels refresh on the next ExecuteUpdates.
        /// </summary>
        public static void SetUseElementClearance(bool value)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.UseElementClearance = value;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.UseElementClearance);
                }
            }
        }

        public static void SetElementClearanceProperty(String value)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.ElementClearanceProperty = value;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.ElementClearanceProperty);
                }
            }
        }

        /// <summary>
        /// The discovery limits are stored as given; no range check is made here.
        /// </summary>
        public static void SetDiscoveryLimit(uint value)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.DiscoveryLimit = value;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.DiscoveryLimit);
                }
            }
        }

        public static void SetPointDiscoveryLimit(uint value)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.PointDiscoveryLimit = value;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.PointDiscoveryLimit);
                }
            }
        }

        /// <summary>
        /// Ends a batch run by closing the query connection; it works even when no dialog is open.
        /// </summary>
        public static void CloseBatchOperation()
        {
            QueryHelper.CloseConnection();
        }

        /// <summary>
        /// Dump ignores its sender and arguments, so null is passed for both.
        /// </summary>
        public static void DumpActiveJob()
        {
            if (null != s_Instance)
            {
                s_Instance.Dump(null, null);
            }
        }
        #endregion
    }
}
