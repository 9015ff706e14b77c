/*
 * Hosts the clash-detection dialog and drives everything around it: job menus, the set-creator,
 * rules and results tabs, save prompts and the native host callbacks. Native events such as level,
 * reference, filter, view and element changes mostly do not act at once. They OR bits into
 * m_pendingUpdates or m_pendingJobUpdates through MarkForUpdate. ExecuteUpdates later applies
 * those bits in a fixed order and resets them. Static key-in entry points act on the single
 * instance in s_Instance, and most call PrepareForKeyin first so pending updates are flushed
 * before the command runs. File close, model switch, exit and dialog close all go through
 * PromptAndSaveAll so unsaved jobs can be saved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using Bentley.MicroStation.WinForms;
using Bentley.Windowing;
using Bentley.Rules;
using System.ComponentModel.Design;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using System.Linq;
using System.Drawing;

namespace Bentley.ClashDetection
{
    public sealed partial class InterferenceManagerDialog : Bentley.MicroStation.WinForms.Adapter
    {
        /// <summary>
        /// The enabled state of the Process menu item is kept equal to m_processButton's in
        /// UpdateEnabledState, so both entry points are blocked under the same conditions.
        /// </summary>
        private ToolStripMenuItem m_processMenuItem;
        private ToolStripMenuItem m_advancedSettingsMenuItem;
        private ToolStripMenuItem m_exitMenuItem;
        /// <summary>
        /// The checked state of this item is the shown visualization preference. VisualizeSets
        /// reads it, and only _SetVisualization writes it.
        /// </summary>
        private ToolStripMenuItem m_visualizationMenuItem;
        private WindowContent m_windowContent;
        /// <summary>
        /// These fields keep the managed callback objects used for native hooks. UnregisterAsyncs
        /// sets most of them back to null after it detaches the matching hooks.
        /// </summary>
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
        private ResultsContentControl.ECPropertyValueChangedDelegate m_ClashPropertyValueChangedDelegate;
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
        /// Holds the reason from CanProcessJob why the job cannot be processed, or an empty string
        /// when it can. MouseEnterButtonPanel applies it as the Process button's tooltip.
        /// </summary>
        private string m_processButtonToolTipText;
        /// <summary>
        /// Set while the Process button tooltip is shown by hand. MouseMoveInButtonPanel then skips
        /// re-showing it on every mouse move, and clears the flag when the cursor leaves the
        /// button.
        /// </summary>
        private bool m_showingToolTip;
        private ElementSetCreatorPanel m_setCreatorPanel;
        private ClashTools m_clashTools;
        private ClashTree m_clashTree;
        private RuleEditorPanel m_ruleEditorPanel;
        private ResultsContentControl m_resultsContentControl;
        /// <summary>
        /// Created on first access of the CriteriaCache property, which fills it with level,
        /// reference and named-group entries. IsSetValid looks items up here to decide whether a
        /// set's criteria can be processed.
        /// </summary>
        private CriteriaItemCache m_criteriaCache;
        /// <summary>
        /// Native monitor objects. UnregisterAsyncs drops them from the host and deletes them, then
        /// sets the fields to null.
        /// </summary>
        private unsafe ClashViewMonitor* m_viewMonitor;
        private unsafe ClashSessionMonitor* m_sessionMonitor;
        private AdvancedSettingsDialog m_settingsDialog;
        /// <summary>
        /// Set to the host's active model reference each time UpdateClashTree reloads the job tree.
        /// </summary>
        private unsafe Bentley.Ustn.DgnModelRef* m_loadedModel;
        /// <summary>
        /// When true, GetTitle returns only the base title plus the upgrade notice and skips job
        /// and clash details. UpdateClashTree sets it from the job store's compatibility check.
        /// </summary>
        private bool m_isUpgradeRequired;
        /// <summary>
        /// A nonzero value is treated as a live native timer. ExecuteUpdates and OnDisposed cancel
        /// it and reset it to 0.
        /// </summary>
        private int m_updateTimerHandle;
        /// <summary>
        /// Bit set of view-side work waiting to run. MarkForUpdate ORs bits in, and ExecuteUpdates
        /// consumes them in a fixed order and resets the set to None.
        /// </summary>
        private UpdateTask m_pendingUpdates;
        /// <summary>
        /// Bit set of job properties changed since the last ExecuteUpdates. They are handled before
        /// the UpdateTask bits, because element-set changes add the Visualization task.
        /// </summary>
        private InterferenceJobProperty m_pendingJobUpdates;
        private InterferenceViewer m_interferenceViewer;
        private Panel m_clashTreePanel;
        /// <summary>
        /// True only while ParentGroupActivated calls ActivateParentGroup. An ActiveGroupChanged
        /// raised during that call then selects the child group just left, instead of the default
        /// selection.
        /// </summary>
        private bool m_selectPreviousGroupAfterGroupChange;
        private ToolStripMenuItem m_groupResultsMenuItem;
        private ToolStripMenuItem m_groupByAMenuItem;
        private ToolStripMenuItem m_groupByBMenuItem;
        private ToolStripMenuItem m_groupByABMenuItem;

        /// <summary>
        /// The single live dialog. The static key-in methods reach it here, and OnDisposed sets it
        /// back to null, so IsOpen and CanProcessKeyin report false after disposal.
        /// </summary>
        private static InterferenceManagerDialog s_Instance = null;
        private static Bentley.Logging.ILogger s_log = Bentley.Logging.LoggerRegistry.CreateLogger("ustation.ClashDetection.Dialog");
        /// <summary>
        /// Static, so it stays set across closing and reopening the dialog. ActiveJobChanged sets
        /// it after switching to the rules tab and back once, and RulesInitialized exposes it.
        /// </summary>
        private static bool s_rulesInitializedOnce = false;

        /// <summary>
        /// Builds the top menu strip. The Process, Visualization, Advanced Settings and Exit items
        /// are appended to the job menu owned by m_clashTools, and the results control's menu is
        /// merged in. m_clashTools and m_resultsContentControl must already exist when this runs.
        /// </summary>
        private Control CreateMenu()
        {
            m_processMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Process", "Process", new EventHandler(ProcessClicked));
            m_exitMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Exit", null, new EventHandler(Exit));
            m_visualizationMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_Visualization", null, new EventHandler(VisualizationClicked));
            m_advancedSettingsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Job_AdvancedSettings", null, new EventHandler(EditAdvancedSettings));
            // With CheckOnClick off, a click does not flip the check. VisualizationClicked sends a
            // key-in instead, and the check changes only when _SetVisualization applies the new
            // state.
            m_visualizationMenuItem.CheckOnClick = false;
            // Starts from the stored preference, so visualization is remembered between sessions.
            m_visualizationMenuItem.Checked = ConfigHelper.VisualizeSets;

            ToolStripMenuItem jobMenu = m_clashTools.JobMenu;
            jobMenu.DropDownItems.Add(new ToolStripSeparator());
            jobMenu.DropDownItems.Add(m_processMenuItem);
            jobMenu.DropDownItems.Add(new ToolStripSeparator());
            jobMenu.DropDownItems.Add(m_visualizationMenuItem);
            jobMenu.DropDownItems.Add(m_advancedSettingsMenuItem);
            jobMenu.DropDownItems.Add(new ToolStripSeparator());
            jobMenu.DropDownItems.Add(m_exitMenuItem);

            Bentley.UI.Controls.WinForms.BentleyMenuStrip menuStrip = new Bentley.UI.Controls.WinForms.BentleyMenuStrip();
            menuStrip.BackColor = SystemColors.MenuBar;
            // Suspending layout while items are added and merged avoids a relayout of the strip
            // for each item.
            menuStrip.SuspendLayout();
            menuStrip.AllowMerge = true;
            menuStrip.Dock = DockStyle.Top;
            menuStrip.Items.Add(jobMenu);
            // Merges the results menu, with its grouping submenu, into this strip before layout
            // resumes.
            SetupResultsMenu(menuStrip);
            menuStrip.ResumeLayout();
            return menuStrip;
        }

        /// <summary>
        /// Builds the caption from the localized base title. It adds the job name, then a clash
        /// summary when the active report is valid. Example: job "Pipes" with 5 clashes and an
        /// active group "G" that is not the view root uses Title_WithClashesAndGroup with the
        /// title, 5, "G" and the group's nested result count. A single clash always uses
        /// Title_WithClash, whatever the active group.
        /// </summary>
        private string GetTitle()
        {
            string title = Utility.GetLocalizedString("Title_ClashDetectionDialog");
            // The upgrade notice replaces all job and report details, since no jobs are loaded in
            // that state.
            if (m_isUpgradeRequired)
            {
                return string.Format("{0} - {1}", title, Utility.GetLocalizedString("Title_UpgradeRequired"));
            }

            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                title = string.Format("{0} - {1}", title, job.Name);
            }

            InterferenceReport report = GetActiveReport();
            InterferenceResultGroup group = m_clashTree.GetActiveGroup();
            // A missing or invalid report leaves the title as base plus job name.
            if (null != report && report.IsValid)
            {
                if (1 == report.Interferences.Count)
                {
                    title = string.Format(Utility.GetLocalizedString("Title_WithClash"), title);
                }
                else if (group != null && !group.IsViewRoot())
                {
                    title = string.Format(Utility.GetLocalizedString("Title_WithClashesAndGroup"),
                        title, report.Interferences.Count, group.GetName(), group.GetNestedResultCount());
                }
                else
                {
                    title = string.Format(Utility.GetLocalizedString("Title_WithClashes"), title, report.Interferences.Count);
                }
            }
            return title;
        }

        /// <summary>
        /// Keeps the form text and, when the dialog is hosted as docked window content, that
        /// window's caption the same.
        /// </summary>
        private void SetupTitle()
        {
            string title = GetTitle();
            Text = title;
            if (null != m_windowContent)
            {
                m_windowContent.Caption = title;
            }
        }

        /// <summary>
        /// Issues the key-in string instead of processing directly, so a menu or button click takes
        /// the same synchronized command route as a typed key-in.
        /// </summary>
        private void ProcessClicked(object sender, EventArgs e)
        {
            Utility.SendSynchronizedKeyin("CLASHDETECTION PROCESS");
        }

        /// <summary>
        /// Hit-tests the child under the cursor from the panel. WinForms raises no mouse events on
        /// a disabled control, so this is what lets the tooltip, often the reason processing is
        /// unavailable, show for a disabled Process button.
        /// </summary>
        private void MouseMoveInButtonPanel(object sender, MouseEventArgs e)
        {
            Control child = m_buttonPanel.GetChildAtPoint(e.Location);
            if (child == m_processButton)
            {
                if (!m_showingToolTip)
                {
                    string toolTip = m_toolTipHelper.GetToolTip(m_processButton);
                    // Places the tooltip at the centre of the button, so it appears over the
                    // control being explained.
                    m_toolTipHelper.Show(toolTip, m_processButton, m_processButton.Width / 2, m_processButton.Height / 2);
                    m_showingToolTip = true;
                }
            }
            else
            {
                // Any position off the button hides the tooltip and clears the flag, so the next
                // entry over the button shows it again.
                m_toolTipHelper.Hide(m_processButton);
                m_showingToolTip = false;
            }
        }

        /// <summary>
        /// Re-applies the latest reason text on each entry into the panel, because
        /// UpdateEnabledState may have changed it since the last hover.
        /// </summary>
        private void MouseEnterButtonPanel(object sender, EventArgs e)
        {
            m_toolTipHelper.SetToolTip(m_processButton, m_processButtonToolTipText);
        }

        /// <summary>
        /// Shows a text dump of the active job: set A's element list and set B's element list, each
        /// under a localized header and a rule line. The results control's Dump runs before the
        /// dialog is shown. Without an active job nothing happens.
        /// </summary>
        private void Dump(object sender, EventArgs e)
        {
            InterferenceJob job = GetActiveJob();
            if (null != job)
            {
                DumpDialog dumpDialog = DumpDialog.CreateInstance(InterferenceManagerAddIn.GetInstance());
                dumpDialog.Text = Utility.GetLocalizedString("DumpDialog_Title");

                StringBuilder text = new StringBuilder();
                global::ElementDumper dumper = new global::ElementDumper(job.ElementSetA, job.ElementSetB);
                text.Append(Utility.GetLocalizedString("GroupHeader_SetA"));
                text.Append(Environment.NewLine);
                text.Append("================================");
                text.Append(Environment.NewLine);
                text.Append(dumper.AList);
                text.Append(Environment.NewLine);
                text.Append(Environment.NewLine);
                text.Append(Utility.GetLocalizedString("GroupHeader_SetB"));
                text.Append(Environment.NewLine);
                text.Append("================================");
                text.Append(Environment.NewLine);
                text.Append(dumper.BList);
                dumpDialog.AppendText(text.ToString());

                if (null != m_resultsContentControl)
                {
                    m_resultsContentControl.Dump();
                }
                dumpDialog.Show();
            }
        }

        /// <summary>
        /// Sends the opposite of the current check state as a key-in. Example: checked sends
        /// "CLASHDETECTION VISUALIZATION ELEMENTSETS OFF". The menu check is then updated through
        /// _SetVisualization, not here.
        /// </summary>
        private void VisualizationClicked(object sender, EventArgs e)
        {
            string state;
            if (m_visualizationMenuItem.Checked)
            {
                state = "OFF";
            }
            else
            {
                state = "ON";
            }
            Utility.SendSynchronizedKeyin(string.Format("CLASHDETECTION VISUALIZATION ELEMENTSETS {0}", state));
        }

        /// <summary>
        /// The results tab switches the tree to report mode and the set-creator tab switches it to
        /// job mode. Any other tab, here the rules tab, clears both the clash display and the set
        /// visualization, so nothing stays highlighted while rules are edited.
        /// </summary>
        private void TabChange(object sender, TabControlEventArgs e)
        {
            TabPage page = e.TabPage;
            if (page == m_resultsTab)
            {
                ActivateReportMode();
            }
            else if (page == m_setCreatorTab)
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
        /// Refreshes everything that depends on the active job, in order: enabled state, a full
        /// job-property update mark, rule editor, grouping check marks, title, then the results
        /// control with the job's report and the tree's active group.
        /// </summary>
        private void ActiveJobChanged(object sender, EventArgs e)
        {
            UpdateEnabledState();
            MarkForUpdate(InterferenceJobProperty.All);
            m_ruleEditorPanel.Initialize();
            // On the first job change in the process lifetime, selects the rules tab and then
            // restores the previous one, so that tab has been shown at least once. The static flag
            // keeps this from happening again.
            if (!s_rulesInitializedOnce)
            {
                TabPage selectedTab = m_tabs.SelectedTab;
                m_tabs.SelectedTab = m_rulesTab;
                m_tabs.SelectedTab = selectedTab;
                s_rulesInitializedOnce = true;
            }
            SetupGroupingOptions();
            SetupTitle();
            InterferenceReport report = GetActiveReport();
            InterferenceResultGroup group = m_clashTree.GetActiveGroup();
            m_resultsContentControl.Initialize(report, group);
            MessageReportStatus(report);
        }

        /// <summary>
        /// Forwards job status changes to the set-creator and rule editor panels only. Title and
        /// results are left alone.
        /// </summary>
        private void ActiveJobStatusChanged(object sender, EventArgs e)
        {
            m_setCreatorPanel.NotifyActiveJobStatusChanged();
            m_ruleEditorPanel.NotifyActiveJobStatusChanged();
        }

        /// <summary>
        /// A newly created job has no results yet, so the set-creator tab is brought forward for
        /// defining its sets.
        /// </summary>
        private void NewJobCreated(object sender, EventArgs e)
        {
            m_tabs.SelectedTab = m_setCreatorTab;
        }

        /// <summary>
        /// Reloads the results control for the newly active group. When the change came from
        /// stepping up to a parent, it selects the group just left so the user keeps their place.
        /// Otherwise it selects the default. Tool enablement and the title, which can show the
        /// group name, are refreshed last.
        /// </summary>
        private void ActiveGroupChanged(object sender, ActiveGroupChangedEventArgs args)
        {
            InterferenceReport report = GetActiveReport();
            InterferenceResultGroup activatedGroup = args.ActivatedGroup;
            m_resultsContentControl.Initialize(report, activatedGroup);
            InterferenceResultGroup previousGroup = args.PreviousGroup;
            if (m_selectPreviousGroupAfterGroupChange && previousGroup != null)
            {
                List<InterferenceResultGroup> groups = new List<InterferenceResultGroup>();
                groups.Add(previousGroup);
                m_resultsContentControl.SelectResults(groups, null);
            }
            else
            {
                m_resultsContentControl.SelectDefault();
            }
            m_clashTools.UpdateEnabledState();
            SetupTitle();
        }

        private void EditAdvancedSettings(object sender, EventArgs e)
        {
            m_settingsDialog.Edit();
        }

        /// <summary>
        /// Only some host level-change codes matter. Code 7, logged as a display change, affects
        /// what is drawn and the reference and level lists. The codes logged as table imports
        /// refresh only the level criteria. All other codes are ignored.
        /// </summary>
        private unsafe void LevelChanged(Bentley.Ustn.DgnModelRef* modelRef, uint levelId, int changeType)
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
        /// Only state 0, logged as the new-file close, does work. It offers to save unsaved jobs
        /// without a Cancel option, unless the active file is transient. It then unloads all jobs
        /// and closes the query connection, so nothing from the old file remains.
        /// </summary>
        private unsafe void NewDesign(sbyte* fileName, int state)
        {
            if (0 == state)
            {
                s_log.trace("InterferenceManagerDialog::NewDesign() - SYSTEM_NEWFILE_CLOSE");
                Bentley.DgnFile* dgnFile = (Bentley.DgnFile*)NativeMethods.GetActiveDgnFile();
                if (!NativeMethods.IsTransientDgnFile(dgnFile))
                {
                    PromptAndSaveAll(dgnFile, false);
                }
                ClearAll();
                QueryHelper.CloseConnection();
            }
        }

        /// <summary>
        /// A newly attached reference can add references, levels and named groups and change what
        /// is drawn, so all of those are marked. The rule connection is refreshed at once.
        /// </summary>
        private unsafe void ReferenceAttached(Bentley.Ustn.DgnModelRef* modelRef, int cause)
        {
            s_log.trace("InterferenceManagerDialog::ReferenceAttached()");
            MarkForUpdate(UpdateTask.Visualization | UpdateTask.NamedGroupCriteria | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
            RuleHelper.RefreshConnection();
        }

        /// <summary>
        /// Criteria covers the level, reference and named-group bits together. In ExecuteUpdates
        /// that rebuilds all three caches and their boxes as well as the element-set box.
        /// </summary>
        private unsafe void ReferenceDetached(Bentley.Ustn.DgnModelRef* modelRef, sbyte* fileName, int cause)
        {
            s_log.trace("InterferenceManagerDialog::ReferenceDetached()");
            MarkForUpdate(UpdateTask.Criteria);
        }

        /// <summary>
        /// A changed reference attachment can alter the reference list and what is drawn, but not
        /// the level or named-group lists.
        /// </summary>
        private unsafe void ReferenceChanged(global::referenceFile* oldReference, global::referenceFile* newReference, Bentley.Ustn.DgnModelRef* modelRef, int cause)
        {
            s_log.trace("InterferenceManagerDialog::ReferenceChanged()");
            MarkForUpdate(UpdateTask.Visualization | UpdateTask.ReferenceCriteria);
        }

        /// <summary>
        /// Reads the change action from the start of the change-track info block by casting the
        /// pointer. It is never an undo, so the last argument is false.
        /// </summary>
        private unsafe void TrackChanges(global::msElementDescr* oldDescr, global::msElementDescr* newDescr, global::changeTrackInfo* info, int cantBeUndone)
        {
            s_log.trace("InterferenceManagerDialog::TrackChanges()");
            HandleElementChanges(oldDescr, newDescr, *(global::CHANGE_TRACK_Action*)info, false);
        }

        /// <summary>
        /// Only isUndo equal to 1 counts as undo. Any other value is handled as a forward change,
        /// such as a redo.
        /// </summary>
        private unsafe void UndoChanges(global::msElementDescr* oldDescr, global::msElementDescr* newDescr, global::CHANGE_TRACK_Action action, int isUndo, global::CHANGE_TRACK_Source source)
        {
            s_log.trace("InterferenceManagerDialog::UndoChanges()");
            bool undo = 1 == isUndo;
            HandleElementChanges(oldDescr, newDescr, action, undo);
        }

        /// <summary>
        /// Only change type 1, logged as a filter table change, is handled. It refreshes the level
        /// box without rebuilding the level cache.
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
        /// Level masks are per view, and only a change to the currently selected view affects what
        /// the dialog shows, so other views are ignored.
        /// </summary>
        private unsafe void LevelMaskChanged(Bentley.Ustn.DgnModelRef* modelRef, uint viewNumber)
        {
            s_log.trace("InterferenceManagerDialog::LevelMaskChanged()");
            Bentley.Ustn.Viewport* viewport = NativeMethods.GetSelectedViewport();
            if ((int)viewNumber == NativeMethods.GetViewNumber(viewport))
            {
                MarkForUpdate(UpdateTask.Visualization | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
            }
        }

        /// <summary>
        /// Marks EnabledState for the deferred pass and also updates enablement at once, because
        /// processing depends on having a selected viewport.
        /// </summary>
        private void SelectedViewChanged(int oldView, int newView)
        {
            s_log.trace("InterferenceManagerDialog::SelectedViewChanged()");
            MarkForUpdate(UpdateTask.EnabledState | UpdateTask.Visualization | UpdateTask.ReferenceCriteria | UpdateTask.LevelCriteria);
            UpdateEnabledState();
        }

        /// <summary>
        /// Closing a view may leave no selected viewport, which can block processing, so only the
        /// enabled state is marked.
        /// </summary>
        private unsafe void ViewClose(Bentley.Ustn.Viewport* vp)
        {
            MarkForUpdate(UpdateTask.EnabledState);
        }

        /// <summary>
        /// Before a view group is applied or activated, and only while a model is active, the clash
        /// display is cleared so it is not drawn into the outgoing views.
        /// </summary>
        private unsafe void ViewGroupChanged(global::viewGroup* currentViewGroupInfo, global::viewGroup* newViewGroupInfo, global::VIEWGROUP_ChangeType changeType)
        {
            if (changeType == global::VIEWGROUP_ChangeType.VIEWGROUP_BeforeApply || changeType == global::VIEWGROUP_ChangeType.VIEWGROUP_BeforeActivate)
            {
                if (NativeMethods.GetActiveModelRef() != null)
                {
                    s_log.trace("InterferenceManagerDialog::ViewGroupChanged() - VIEWGROUP_BeforeApply");
                    m_resultsContentControl.ClearDisplay();
                    NativeMethods.mdlViewGroup_getActive();
                }
            }
        }

        private bool HasUnsavedChanges()
        {
            return m_clashTree.HasUnsavedJobs();
        }

        /// <summary>
        /// A read-only design file cannot hold saved jobs, so the save prompt is skipped for it.
        /// </summary>
        private unsafe bool CanSaveChanges(Bentley.DgnFile* dgnFile)
        {
            return !NativeMethods.IsDgnFileReadOnly(dgnFile);
        }

        /// <summary>
        /// With allowCancel the buttons are Yes/No/Cancel and the default is the third button,
        /// Cancel, so pressing Enter loses nothing. Without it the buttons are Yes/No and Yes is
        /// the default. The box is owned by s_Instance.
        /// </summary>
        private DialogResult PromptForUnsavedChanges(bool allowCancel)
        {
            string title = Utility.GetLocalizedString("Title_Alert");
            string message = Utility.GetLocalizedString("Message_UnsavedChangesAlert");
            MessageBoxButtons buttons = allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            MessageBoxDefaultButton defaultButton = allowCancel ? MessageBoxDefaultButton.Button3 : MessageBoxDefaultButton.Button1;
            return MessageBox.Show(s_Instance, message, title, buttons, MessageBoxIcon.Exclamation, defaultButton);
        }

        private void SaveAll()
        {
            m_clashTree.SaveAllJobs();
        }

        /// <summary>
        /// Returns None when there is nothing to save or the file is read-only, so callers checking
        /// "!= Cancel" go on to close. Otherwise it returns the user's answer and saves every job
        /// only on Yes. No discards nothing in memory. Callers decide whether to unload afterwards.
        /// </summary>
        private unsafe DialogResult PromptAndSaveAll(Bentley.DgnFile* dgnFile, bool allowCancel)
        {
            if (!HasUnsavedChanges())
            {
                return DialogResult.None;
            }
            if (!CanSaveChanges(dgnFile))
            {
                return DialogResult.None;
            }
            DialogResult result = PromptForUnsavedChanges(allowCancel);
            if (result == DialogResult.Yes)
            {
                SaveAll();
            }
            return result;
        }

        /// <summary>
        /// Empties the results control before unloading jobs, so it holds no report or group from
        /// jobs being released.
        /// </summary>
        private void ClearAll()
        {
            m_resultsContentControl.Initialize(null, null);
            m_clashTree.UnloadAllJobs();
        }

        /// <summary>
        /// Hides the base Close. A dialog hosted as docked window content is closed through that
        /// window. Otherwise the form closes normally. AbortOnOutOfMemory and the static close
        /// paths also use this routing.
        /// </summary>
        private new void Close()
        {
            if (null != m_windowContent)
            {
                m_windowContent.Close();
            }
            else
            {
                base.Close();
            }
        }

        /// <summary>
        /// Closes unless the user chose Cancel in the save prompt. A None result, with nothing to
        /// save or a read-only file, closes without asking.
        /// </summary>
        private unsafe void Exit(object sender, EventArgs e)
        {
            if (PromptAndSaveAll((Bentley.DgnFile*)NativeMethods.GetActiveDgnFile(), true) != DialogResult.Cancel)
            {
                Close();
            }
        }

        /// <summary>
        /// Only closes started by the user prompt to save. If the user picks Cancel, CloseAction is
        /// set to 0. Closes not started by the user pass through without a prompt.
        /// </summary>
        private unsafe void OnContentCloseQuery(object sender, ContentCloseEventArgs args)
        {
            if (args.UserAction && PromptAndSaveAll((Bentley.DgnFile*)NativeMethods.GetActiveDgnFile(), true) == DialogResult.Cancel)
            {
                args.CloseAction = 0;
            }
        }

        /// <summary>
        /// Teardown order: preferences are saved, the query connection is closed, and any pending
        /// update timer is cancelled before native hooks are detached and child objects disposed.
        /// s_Instance is cleared last, so the static key-in methods see no dialog from then on.
        /// </summary>
        private void OnDisposed(object sender, EventArgs args)
        {
            ConfigHelper.SavePreferences();
            QueryHelper.CloseConnection();
            if (0 != m_updateTimerHandle)
            {
                NativeMethods.mdlSystem_cancelTimer(m_updateTimerHandle);
                m_updateTimerHandle = 0;
            }
            UnregisterAsyncs();
            if (m_interferenceViewer != null)
            {
                m_interferenceViewer.Dispose();
            }
            m_interferenceViewer = null;
            if (m_clashTree != null)
            {
                m_clashTree.Dispose();
            }
            m_clashTree = null;
            if (m_settingsDialog != null)
            {
                m_settingsDialog.Dispose();
            }
            m_settingsDialog = null;
            s_Instance = null;
        }

        /// <summary>
        /// Acts only when flag is nonzero and when is 0. A user-initiated save or a Save As
        /// silently saves unsaved jobs to a writable file. A file close asks without a Cancel
        /// option, since the close cannot be stopped here, and then unloads all jobs.
        /// </summary>
        private unsafe void FileSave(global::ProcessChangesWhen when, global::DgnFileChangesFlag flag, global::DgnSaveReasons reason, double timestamp, Bentley.DgnFile* pFile)
        {
            if (flag != 0 && when == 0)
            {
                if (reason == global::DgnSaveReasons.DGNSAVE_USER_INITIATED)
                {
                    s_log.trace("InterferenceManagerDialog::FileSave() - DGNSAVE_USER_INITIATED");
                    if (HasUnsavedChanges() && CanSaveChanges(pFile))
                    {
                        SaveAll();
                    }
                }
                else if (reason == global::DgnSaveReasons.DGNSAVE_FILE_CLOSE)
                {
                    s_log.trace("InterferenceManagerDialog::FileSave() - DGNSAVE_FILE_CLOSE");
                    PromptAndSaveAll(pFile, false);
                    ClearAll();
                }
                else if (reason == global::DgnSaveReasons.DGNSAVE_FILE_SAVE_AS)
                {
                    s_log.trace("InterferenceManagerDialog::FileSave() - DGNSAVE_FILE_SAVE_AS");
                    if (HasUnsavedChanges() && CanSaveChanges(pFile))
                    {
                        SaveAll();
                    }
                }
            }
        }

        /// <summary>
        /// A switch away from an existing model is treated like closing it: offer to save its jobs,
        /// unload them and close the query connection. Activation with no previous model does
        /// nothing here.
        /// </summary>
        private unsafe void OnModelRefActivate(Bentley.Ustn.DgnModelRef* newModelRef, Bentley.Ustn.DgnModelRef* oldModelRef)
        {
            if (oldModelRef != null)
            {
                s_log.trace("InterferenceManagerDialog::OnModelRefActivate() - non NULL oldModelRef");
                PromptAndSaveAll((Bentley.DgnFile*)NativeMethods.GetDgnFileFromModelRef(oldModelRef), false);
                ClearAll();
                QueryHelper.CloseConnection();
            }
        }

        /// <summary>
        /// A change to a named-group descriptor only marks named-group criteria and visualization
        /// for the deferred pass. Other changes update visualization directly for a single element.
        /// Whether they count depends on the action: a delete counts only when undone, an add only
        /// when not undone, and modify or fence-modify always. Example: Add undone gives false,
        /// Delete undone gives true, Modify in either direction gives true.
        /// </summary>
        private unsafe void HandleElementChanges(global::msElementDescr* oldDescr, global::msElementDescr* newDescr, global::CHANGE_TRACK_Action action, bool isUndo)
        {
            if (!NativeMethods.isNamedGroupDescr(oldDescr) && !NativeMethods.isNamedGroupDescr(newDescr))
            {
                bool needsUpdate = false;
                switch (action)
                {
                    case global::CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Delete:
                        needsUpdate = isUndo;
                        break;
                    case global::CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Add:
                        needsUpdate = !isUndo;
                        break;
                    case global::CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Modify:
                    case global::CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_ModifyFence:
                        needsUpdate = true;
                        break;
                }

                // Needs visualization to be on and an old descriptor. It reads a 16-bit word at a
                // fixed offset of that descriptor and tests one bit. Only the old descriptor is
                // read, never the new one.
                if (VisualizeSets && needsUpdate && oldDescr != null && (*(ushort*)((byte*)oldDescr + 42) & 4096) != 0)
                {
                    // Two 32-bit values are read from fixed offsets of the old descriptor. The
                    // set-creator is updated only when both are nonzero.
                    uint firstKey = *(uint*)((byte*)oldDescr + 20);
                    if (0u != firstKey)
                    {
                        uint secondKey = *(uint*)((byte*)oldDescr + 16);
                        if (0u != secondKey)
                        {
                            m_setCreatorPanel.UpdateVisualization(firstKey, secondKey);
                        }
                    }
                }
            }
            else
            {
                MarkForUpdate(UpdateTask.Visualization | UpdateTask.NamedGroupCriteria);
            }
        }

        /// <summary>
        /// Flushes pending deferred updates before a key-in runs, so the command sees current
        /// criteria, enabled state and title. With no dialog open it does nothing.
        /// </summary>
        private static void PrepareForKeyin()
        {
            if (null != s_Instance)
            {
                s_Instance.ExecuteUpdates();
            }
        }

        /// <summary>
        /// Key-ins that change jobs need an open dialog and the tools to be enabled. Results-only
        /// key-ins further down check just for the instance.
        /// </summary>
        private static bool CanProcessKeyin
        {
            get
            {
                return null != s_Instance && ClashTools.ShouldEnable();
            }
        }

        /// <summary>
        /// Switches the host's current module descriptor to this add-in's, so the numbered system
        /// hooks, change-track hooks and view hook set to 0 here are this add-in's registrations.
        /// The previous descriptor is restored at the end. Both monitors are dropped from the host
        /// before their native objects are deleted.
        /// </summary>
        private unsafe void UnregisterAsyncs()
        {
            IntPtr mdlDescriptor = InterferenceManagerAddIn.GetInstance().GetMdlDescriptor();
            global::mdlDesc* previousDesc = NativeMethods.mdlSystem_setCurrMdlDesc((global::mdlDesc*)mdlDescriptor.ToPointer());
            NativeMethods.mdlSystem_setFunction(50, 0);
            NativeMethods.mdlSystem_setFunction(1, 0);
            NativeMethods.mdlSystem_setFunction(44, 0);
            NativeMethods.mdlSystem_setFunction(33, 0);
            NativeMethods.mdlSystem_setFunction(45, 0);
            NativeMethods.mdlSystem_setFunction(29, 0);
            NativeMethods.mdlSystem_setFunction(27, 0);
            NativeMethods.mdlSystem_setFunction(65, 0);
            NativeMethods.mdlSystem_setFunction(55, 0);
            NativeMethods.mdlSystem_setFunction(88, 0);
            NativeMethods.mdlSystem_setFunction(69, 0);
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

            NativeMethods.mdlChangeTrack_setFunction(global::CHANGE_TRACK_Callbacks.CHANGE_TRACK_FUNC_Changed, 0);
            NativeMethods.mdlChangeTrack_setFunction(global::CHANGE_TRACK_Callbacks.CHANGE_TRACK_FUNC_Undone, 0);
            m_trackChangesDelegate = null;
            m_undoChangesDelegate = null;

            NativeMethods.mdlView_setFunction(16, 0);
            m_viewGroupChangedDelegate = null;

            // The view monitor is dropped from the view manager before it is deleted, so the
            // manager keeps no pointer to freed memory.
            NativeMethods.DropViewMonitor(NativeMethods.GetViewManager(), (Bentley.Ustn.IViewMonitor*)m_viewMonitor);
            NativeMethods.delete(m_viewMonitor);
            m_viewMonitor = null;

            if (m_sessionMonitor != null)
            {
                NativeMethods.DropSessionMonitor((Bentley.Ustn.SessionMonitor*)m_sessionMonitor);
                NativeMethods.delete(m_sessionMonitor);
                m_sessionMonitor = null;
            }
            m_onModelRefActivateDelegate = null;
            m_onModelRefActivatedDelegate = null;
            NativeMethods.mdlSystem_setCurrMdlDesc(previousDesc);
        }

        /// <summary>
        /// Refreshes the title, tells the tree the active job's results changed, and switches to
        /// report mode, so a new or cleared report is shown at once. Always returns true.
        /// </summary>
        private bool SetupActiveReport()
        {
            using (new FunctionTimeLogger("SetupActiveReport()"))
            {
                SetupTitle();
                m_clashTree.NotifyActiveJobResultsChanged();
                ActivateReportMode();
            }
            return true;
        }

        /// <summary>
        /// Works out three facts: whether a job is active, whether it can be processed (with the
        /// reason), and whether the tools are enabled. Controls are then enabled from combinations
        /// of these. Example: tools enabled, job active, no selected viewport gives Dump enabled
        /// and Process disabled, with the "without view" reason as the tooltip.
        /// </summary>
        private void UpdateEnabledState()
        {
            bool hasActiveJob = null != m_clashTree.GetActiveHandle();
            string cannotProcessReason = null;
            bool canProcess = CanProcessJob(ref cannotProcessReason);
            bool enable = ClashTools.ShouldEnable();

            m_clashTools.UpdateEnabledState();
            m_visualizationMenuItem.Enabled = enable;
            m_dumpButton.Enabled = enable && hasActiveJob;
            m_processButton.Enabled = enable && hasActiveJob && canProcess;
            m_processMenuItem.Enabled = enable && hasActiveJob && canProcess;
            m_tabs.Enabled = enable && hasActiveJob;
            m_setCreatorPanel.Enabled = enable && hasActiveJob;
            m_advancedSettingsMenuItem.Enabled = enable && hasActiveJob;
            m_split.Enabled = enable;
            m_resultsContentControl.Enabled = enable;
            m_resultsContentControl.ResultsMenuItem.Enabled = enable;

            // With no job or tools disabled, the set-creator tab is forced forward and the clash
            // display and element info are cleared, so no stale results stay visible.
            if (!hasActiveJob || !enable)
            {
                m_tabs.SelectedTab = m_setCreatorTab;
                m_resultsContentControl.ClearDisplay();
                m_resultsContentControl.ClearElementInfo();
            }
            m_processButtonToolTipText = cannotProcessReason;
        }

        /// <summary>
        /// An empty criteria list is invalid. Otherwise the set is valid as soon as one criterion
        /// maps to a cached item marked valid. Example: criteria for a deleted level and an
        /// existing reference is valid through the reference.
        /// </summary>
        private bool IsSetValid(ElementSet set)
        {
            if (0 == set.Criteria.Count)
            {
                return false;
            }
            foreach (Criteria criteria in set.Criteria)
            {
                CriteriaItem item = m_criteriaCache.GetItem(criteria);
                if (null != item && item.IsValid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks in order: no active job, then no selected viewport, then the element sets, and
        /// returns the first failure's localized reason. The sets pass when A and B are both valid,
        /// when only A is valid and self-check A is on, or when only B is valid and self-check B is
        /// on. Example: A valid, B invalid, self-check A off and self-check B on fails.
        /// </summary>
        private unsafe bool CanProcessJob(ref string cannotProcessReason)
        {
            // Resetting to an empty string means a success leaves no stale reason for the tooltip.
            cannotProcessReason = "";
            InterferenceJob job = GetActiveJob();
            if (null == job)
            {
                cannotProcessReason = Utility.GetLocalizedString("Message_CannotProcessJob");
                return false;
            }
            if (null == NativeMethods.GetSelectedViewport())
            {
                cannotProcessReason = Utility.GetLocalizedString("Message_CannotProcessWithoutView");
                return false;
            }

            bool validA = IsSetValid(job.ElementSetA);
            bool validB = IsSetValid(job.ElementSetB);
            if (validA)
            {
                if (validB || job.SelfCheckA)
                {
                    return true;
                }
            }
            else if (validB && job.SelfCheckB)
            {
                return true;
            }

            cannotProcessReason = Utility.GetLocalizedString("Message_CannotProcessGivenCriteria");
            return false;
        }

        /// <summary>
        /// Reloads jobs for the now active model unless the stored jobs need an upgrade. In that
        /// case jobs are unloaded, an error is shown and the title switches to the upgrade notice.
        /// A missing-features result still loads jobs after a warning.
        /// </summary>
        private unsafe void UpdateClashTree()
        {
            m_loadedModel = NativeMethods.GetActiveModelRef();
            VersionCompatibility compatibility = InterferenceJobManager.GetCompatibility();
            if (VersionCompatibility.UpgradeRequired == compatibility)
            {
                Utility.ShowErrorMessage("Message_UpgradeRequired", "Message_UpgradeRequiredDetails", false);
                m_clashTree.UnloadAllJobs();
                m_isUpgradeRequired = true;
                SetupTitle();
            }
            else
            {
                if (VersionCompatibility.FeaturesMissing == compatibility)
                {
                    Utility.ShowWarningMessage("Message_SoftwareFeaturesMissing", "Message_SoftwareFeaturesMissingDetails");
                }
                m_isUpgradeRequired = false;
                m_clashTree.ReloadAllJobs();
            }
        }

        /// <summary>
        /// Keeps the tab, the clash display and the set visualization in step with the tree's mode.
        /// Job mode shows set visualization and hides clashes. Report mode does the reverse. Tabs
        /// are selected only when they differ, so no extra tab change is raised.
        /// </summary>
        private void TreeViewModeChanged(object sender, ClashTreeViewModeChangedEventArgs viewModeEventArgs)
        {
            if (viewModeEventArgs.Mode == ClashTreeViewMode.JobMode)
            {
                if (m_tabs.SelectedTab != m_setCreatorTab)
                {
                    m_tabs.SelectedTab = m_setCreatorTab;
                }
                m_resultsContentControl.ClearDisplay();
                m_resultsContentControl.ClearElementInfo();
                m_setCreatorPanel.UpdateVisualization(true);
            }
            else if (viewModeEventArgs.Mode == ClashTreeViewMode.ReportMode)
            {
                if (m_tabs.SelectedTab != m_resultsTab)
                {
                    m_tabs.SelectedTab = m_resultsTab;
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
        /// Forwards a child group request from the results control to the tree. A null group is
        /// ignored.
        /// </summary>
        private void ChildGroupActivated(object sender, ActiveGroupChangedEventArgs eventArgs)
        {
            InterferenceResultGroup group = eventArgs.ActivatedGroup;
            if (null != group)
            {
                m_clashTree.ActivateChildGroup(group);
            }
        }

        /// <summary>
        /// The flag is raised only around ActivateParentGroup, so ActiveGroupChanged selects the
        /// group just left only for an upward step.
        /// </summary>
        private void ParentGroupActivated(object sender, ActiveGroupChangedEventArgs eventArgs)
        {
            InterferenceResultGroup group = eventArgs.ActivatedGroup;
            if (null != group)
            {
                m_selectPreviousGroupAfterGroupChange = true;
                m_clashTree.ActivateParentGroup(group);
                m_selectPreviousGroupAfterGroupChange = false;
            }
        }

        /// <summary>
        /// Only changes to the element sets or self-check options can change CanProcessJob's
        /// answer, so only they refresh enablement. The settings dialog and the set-creator panel
        /// are told about every change.
        /// </summary>
        private void OnActiveJobPropertyChanged(InterferenceJobProperty prop)
        {
            if (0 != (prop & (InterferenceJobProperty.ElementSetA | InterferenceJobProperty.ElementSetB | InterferenceJobProperty.SelfCheckA | InterferenceJobProperty.SelfCheckB)))
            {
                UpdateEnabledState();
            }
            m_settingsDialog.NotifyActiveJobPropertyChanged(prop);
            m_setCreatorPanel.NotifyActiveJobPropertyChanged(prop);
        }

        /// <summary>
        /// Returns false when there is no report or view. Returns true without changes when the job
        /// has no grouping option. Otherwise it returns the common-element strategy's result for
        /// updating the report's view.
        /// </summary>
        private bool GroupResults(InterferenceReport report)
        {
            if (report != null && report.View != null)
            {
                InterferenceJob job = report.Job;
                if (InterferenceGroupingOptions.None == job.GroupingOptions)
                {
                    return true;
                }
                return new CommonElementGroupingStrategy(job.GroupingOptions).UpdateView(report.View);
            }
            return false;
        }

        /// <summary>
        /// Always builds the grouping submenu and its three items, but adds it to the results menu
        /// only in debug configuration. The items are still used by SetupGroupingOptions and the
        /// handlers. The results strip is merged into the main strip at the end.
        /// </summary>
        private void SetupResultsMenu(Bentley.UI.Controls.WinForms.BentleyMenuStrip mainMenuStrip)
        {
            Bentley.UI.Controls.WinForms.BentleyMenuStrip resultsMenuStrip = m_resultsContentControl.ResultsMenuStrip;
            ToolStripMenuItem resultsMenu = resultsMenuStrip.Items[0] as ToolStripMenuItem;
            if (ConfigHelper.Debug)
            {
                resultsMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            m_groupResultsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_Group", null);
            if (ConfigHelper.Debug)
            {
                resultsMenu.DropDownItems.Add(m_groupResultsMenuItem);
            }

            m_groupByAMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_GroupWithCommonElementA", null);
            // The A and B items use the results control's colours for set A and set B, so they
            // match the clash display.
            m_groupByAMenuItem.ForeColor = m_resultsContentControl.GetColorA();
            m_groupByAMenuItem.CheckOnClick = true;
            m_groupByAMenuItem.Checked = false;
            m_groupByAMenuItem.CheckedChanged += new EventHandler(GroupByAMenuItem_CheckedChanged);
            m_groupByAMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_GroupWithCommonElementA");
            m_groupResultsMenuItem.DropDownItems.Add(m_groupByAMenuItem);

            m_groupByBMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_GroupWithCommonElementB", null);
            m_groupByBMenuItem.ForeColor = m_resultsContentControl.GetColorB();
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

            ToolStripManager.Merge(resultsMenuStrip, mainMenuStrip);
        }

        /// <summary>
        /// Checking one grouping item unchecks the other two, which raises their handlers as well.
        /// Example: with A checked, checking AB runs A's handler first, which writes None and
        /// notifies. This handler then writes CommonElementAB and notifies again. Unchecking writes
        /// None.
        /// </summary>
        private void GroupByABMenuItem_CheckedChanged(object sender, EventArgs e)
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
                    job.GroupingOptions = InterferenceGroupingOptions.CommonElementAB;
                }
                NotifyActiveJobPropertySet(InterferenceJobProperty.GroupingOptions);
            }
        }

        /// <summary>
        /// Same exclusive pattern as the AB handler, writing CommonElementB when checked and None
        /// when unchecked.
        /// </summary>
        private void GroupByBMenuItem_CheckedChanged(object sender, EventArgs e)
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
                    job.GroupingOptions = InterferenceGroupingOptions.CommonElementB;
                }
                NotifyActiveJobPropertySet(InterferenceJobProperty.GroupingOptions);
            }
        }

        /// <summary>
        /// Same exclusive pattern, writing CommonElementA when checked and None when unchecked.
        /// </summary>
        private void GroupByAMenuItem_CheckedChanged(object sender, EventArgs e)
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
                    job.GroupingOptions = InterferenceGroupingOptions.CommonElementA;
                }
                NotifyActiveJobPropertySet(InterferenceJobProperty.GroupingOptions);
            }
        }

        /// <summary>
        /// Sets the check marks from the active job's grouping options, tested by mask in the order
        /// AB, A, B. Only the first match is checked, and the CheckedChanged handlers uncheck the
        /// other two. These handlers also write the option back to the job and notify.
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
            else if (InterferenceGroupingOptions.CommonElementAB == (job.GroupingOptions & InterferenceGroupingOptions.CommonElementAB))
            {
                m_groupByABMenuItem.Checked = true;
            }
            else if (InterferenceGroupingOptions.CommonElementA == (job.GroupingOptions & InterferenceGroupingOptions.CommonElementA))
            {
                m_groupByAMenuItem.Checked = true;
            }
            else if (InterferenceGroupingOptions.CommonElementB == (job.GroupingOptions & InterferenceGroupingOptions.CommonElementB))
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

        /// <summary>
        /// The default size comes from a localized resource, so each language can set its own
        /// starting size.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return Utility.GetLocalizedSize("InterferenceManagerDialog_Size");
            }
        }

        /// <summary>
        /// Marks the property for the deferred pass, then notifies the job handle at once. Running
        /// out of memory during the notification shows a message and closes the dialog.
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
        /// Closes through the docked-aware Close after the message, without any save prompt.
        /// </summary>
        internal void AbortOnOutOfMemory()
        {
            MessageBox.Show(Utility.GetLocalizedString("Message_OutOfMemoryDetails"), Utility.GetLocalizedString("Message_OutOfMemory"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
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
        /// Returns null when no job is active. Most callers check for null before changing
        /// anything.
        /// </summary>
        internal InterferenceJob GetActiveJob()
        {
            JobHandle handle = GetActiveHandle();
            if (null == handle)
            {
                return null;
            }
            return handle.GetJob();
        }

        /// <summary>
        /// Returns null when no job is active or for any enum value other than A or B.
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
        /// Passes an edited clash property's instance to the active handle. With no active job the
        /// edit is not passed on.
        /// </summary>
        internal void ClashPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
        {
            JobHandle handle = GetActiveHandle();
            if (null != handle)
            {
                try
                {
                    handle.NotifyReportECPropertyChanged(InterferenceReportProperty.ClashProperty, args.PropertyValue.Instance);
                }
                catch (InsufficientMemoryException)
                {
                    s_Instance.AbortOnOutOfMemory();
                }
            }
        }

        /// <summary>
        /// Job-property updates carry no view task. The two-argument overload receives
        /// UpdateTask.None.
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
        /// Applies deferred work in a fixed order. A pending timer is cancelled first. Job
        /// properties are handled next, and m_pendingJobUpdates is re-read afterwards because the
        /// handlers can add bits. Element-set changes then add Visualization, and a name change
        /// refreshes the title. Tree reload, caches and boxes follow, then visualization, and
        /// enablement comes last because it reads the criteria. Example: LevelChanged code 7 marks
        /// 8|2|1 and rebuilds the level and reference caches, refreshes the level, reference and
        /// element-set boxes, and redraws visualization.
        /// </summary>
        internal void ExecuteUpdates()
        {
            string logMessage = string.Format("ExecuteUpdates (UpdateTask[{0}], JobProperty[{1}])", m_pendingUpdates.ToString(), m_pendingJobUpdates.ToString());
            using (new FunctionTimeLogger(logMessage))
            {
                if (0 != m_updateTimerHandle)
                {
                    NativeMethods.mdlSystem_cancelTimer(m_updateTimerHandle);
                    m_updateTimerHandle = 0;
                }

                InterferenceJobProperty jobUpdates = m_pendingJobUpdates;
                if (InterferenceJobProperty.None != jobUpdates)
                {
                    OnActiveJobPropertyChanged(jobUpdates);
                    jobUpdates = m_pendingJobUpdates;
                    if (0 != (jobUpdates & (InterferenceJobProperty.ElementSetA | InterferenceJobProperty.ElementSetB)))
                    {
                        m_pendingUpdates = m_pendingUpdates | UpdateTask.Visualization;
                    }
                    if (InterferenceJobProperty.Name == (jobUpdates & InterferenceJobProperty.Name))
                    {
                        SetupTitle();
                    }
                    m_pendingJobUpdates = InterferenceJobProperty.None;
                }

                if (UpdateTask.ClashTree == (m_pendingUpdates & UpdateTask.ClashTree))
                {
                    UpdateClashTree();
                }
                if (UpdateTask.LevelCriteria == (m_pendingUpdates & UpdateTask.LevelCriteria))
                {
                    CriteriaCache.UpdateCache(CriteriaType.Level);
                }
                // LevelFilter alone refreshes the level box without rebuilding the level cache.
                if (0 != (m_pendingUpdates & (UpdateTask.LevelCriteria | UpdateTask.LevelFilter)))
                {
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.Levels);
                }
                if (UpdateTask.ReferenceCriteria == (m_pendingUpdates & UpdateTask.ReferenceCriteria))
                {
                    CriteriaCache.UpdateCache(CriteriaType.Reference);
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.References);
                }
                if (UpdateTask.NamedGroupCriteria == (m_pendingUpdates & UpdateTask.NamedGroupCriteria))
                {
                    CriteriaCache.UpdateCache(CriteriaType.NamedGroup);
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.NamedGroups);
                }
                // Any criteria bit refreshes the element-set box, because sets show criteria whose
                // validity may have changed.
                if (0 != (m_pendingUpdates & UpdateTask.Criteria))
                {
                    m_setCreatorPanel.UpdateBox(ElementSetCreatorPanel.Box.ElementSets);
                }
                if (UpdateTask.Visualization == (m_pendingUpdates & UpdateTask.Visualization))
                {
                    m_setCreatorPanel.UpdateVisualization(false);
                }
                if (UpdateTask.EnabledState == (m_pendingUpdates & UpdateTask.EnabledState))
                {
                    UpdateEnabledState();
                }
                // Reset before Invalidate(true) repaints the dialog and its children, so bits
                // added during the repaint are kept for the next pass.
                m_pendingUpdates = UpdateTask.None;
                Invalidate(true);
            }
        }

        /// <summary>
        /// Backs the visualization key-in. It updates the menu check and the stored preference, and
        /// marks visualization for the next deferred pass.
        /// </summary>
        internal void _SetVisualization(bool visualizationOn)
        {
            m_visualizationMenuItem.Checked = visualizationOn;
            ConfigHelper.VisualizeSets = visualizationOn;
            MarkForUpdate(UpdateTask.Visualization);
        }

        /// <summary>
        /// Set visualization is drawn only when enabled, the tools are enabled, and neither the
        /// results nor the rules tab is selected. This stops it from mixing with clash results or
        /// showing while rules are edited.
        /// </summary>
        internal bool VisualizeSets
        {
            get
            {
                return m_visualizationMenuItem.Checked
                    && ClashTools.ShouldEnable()
                    && m_tabs.SelectedTab != m_resultsTab
                    && m_tabs.SelectedTab != m_rulesTab;
            }
        }

        /// <summary>
        /// Created on first access, when the level, reference and named-group entries are all
        /// filled at once. Later changes come through the ExecuteUpdates cache refreshes.
        /// </summary>
        internal CriteriaItemCache CriteriaCache
        {
            get
            {
                if (null == m_criteriaCache)
                {
                    CriteriaItemCache cache = new CriteriaItemCache();
                    m_criteriaCache = cache;
                    cache.UpdateCache(CriteriaType.Level);
                    m_criteriaCache.UpdateCache(CriteriaType.Reference);
                    m_criteriaCache.UpdateCache(CriteriaType.NamedGroup);
                }
                return m_criteriaCache;
            }
        }

        /// <summary>
        /// With autoOpen the license check is skipped. Pending updates are flushed first. An
        /// existing docked instance only gets focus. A new instance is shown and focused, then
        /// warns when the active file's format is not supported or the file is read-only. Both
        /// warnings may appear.
        /// </summary>
        public static unsafe void OpenDialog(bool autoOpen)
        {
            if (autoOpen || LicenseHelper.CheckLicense())
            {
                PrepareForKeyin();
                bool isNewInstance = null == s_Instance;
                InterferenceManagerDialog dialog = GetInstance();
                if (dialog != null)
                {
                    dialog.Show();
                    if (!isNewInstance && null != dialog.m_windowContent)
                    {
                        dialog.m_windowContent.Focus();
                        return;
                    }
                    dialog.Focus();
                    if (isNewInstance)
                    {
                        Bentley.Ustn.MSDgnFile* activeFile = NativeMethods.GetActiveDgnFile();
                        if (!JobHandle.IsFileFormatSupported(activeFile))
                        {
                            string message = Utility.GetLocalizedString("Message_FileFormatNotSupported");
                            Utility.ShowLocalizedWarningMessage(message, message, true);
                        }
                        if (NativeMethods.IsDgnFileReadOnly((Bentley.DgnFile*)activeFile))
                        {
                            string message = Utility.GetLocalizedString("Message_FileReadOnly");
                            Utility.ShowLocalizedWarningMessage(message, message, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With noPrompt the dialog closes at once. Otherwise the user may cancel from the save
        /// prompt. Nothing happens when no dialog is open.
        /// </summary>
        public static unsafe void CloseDialog(bool noPrompt)
        {
            if (null != s_Instance)
            {
                PrepareForKeyin();
                if (noPrompt || s_Instance.PromptAndSaveAll((Bentley.DgnFile*)NativeMethods.GetActiveDgnFile(), true) != DialogResult.Cancel)
                {
                    s_Instance.Close();
                }
            }
        }

        /// <summary>
        /// Chooses one action from the dialog's state: open it if absent; close it after a save
        /// prompt if it is not docked; restore it if minimized; focus it if tabbed and inactive;
        /// expand or collapse an auto-hide panel. Otherwise it is closed after a save prompt.
        /// </summary>
        public static unsafe void ToggleDialog()
        {
            PrepareForKeyin();
            if (null == s_Instance)
            {
                OpenDialog(false);
            }
            else if (null == s_Instance.m_windowContent)
            {
                if (s_Instance.PromptAndSaveAll((Bentley.DgnFile*)NativeMethods.GetActiveDgnFile(), true) != DialogResult.Cancel)
                {
                    s_Instance.Close();
                }
            }
            else if (s_Instance.m_windowContent.Minimized)
            {
                s_Instance.Restore();
            }
            else if (s_Instance.m_windowContent.Tabbed && !s_Instance.m_windowContent.Active)
            {
                s_Instance.m_windowContent.Focus();
            }
            else if (s_Instance.m_windowContent.AutoHideCollapsed)
            {
                s_Instance.m_windowContent.AutoHideExpand();
            }
            else if (s_Instance.m_windowContent.AutoHideExpanded)
            {
                s_Instance.m_windowContent.AutoHideCollapse();
            }
            else if (s_Instance.PromptAndSaveAll((Bentley.DgnFile*)NativeMethods.GetActiveDgnFile(), true) != DialogResult.Cancel)
            {
                s_Instance.Close();
            }
        }

        /// <summary>
        /// Clears the chosen set and notifies its property, A or B, so processing eligibility and
        /// visualization are refreshed. The set-editing key-ins below follow the same pattern.
        /// </summary>
        public static void ClearSet(SetEnum set)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.Clear();
                    // Any value other than A maps to the set B property.
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        public static void AddLevel(SetEnum set, string level)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.AddLevel(level);
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        public static void RemoveLevel(SetEnum set, string level)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.RemoveLevel(level);
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        public static void AddReference(SetEnum set, string reference)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.AddReference(reference);
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        public static void RemoveReference(SetEnum set, string reference)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.RemoveReference(reference);
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        public static void AddNamedGroup(SetEnum set, string group)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.AddNamedGroup(group);
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        public static void RemoveNamedGroup(SetEnum set, string group)
        {
            if (CanProcessKeyin)
            {
                ElementSet elementSet = s_Instance.GetActiveElementSet(set);
                if (null != elementSet)
                {
                    elementSet.RemoveNamedGroup(group);
                    InterferenceJobProperty prop = SetEnum.A == set ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB;
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

        /// <summary>
        /// Flushes pending work, then applies the visualization state only when job key-ins are
        /// allowed.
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
        /// Any value other than A sets self-check B. The matching property makes
        /// OnActiveJobPropertyChanged re-check processing eligibility.
        /// </summary>
        public static void SetSelfCheck(SetEnum set, bool check)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    InterferenceJobProperty prop;
                    if (SetEnum.A == set)
                    {
                        job.SelfCheckA = check;
                        prop = InterferenceJobProperty.SelfCheckA;
                    }
                    else
                    {
                        job.SelfCheckB = check;
                        prop = InterferenceJobProperty.SelfCheckB;
                    }
                    s_Instance.NotifyActiveJobPropertySet(prop);
                }
            }
        }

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
            return null != s_Instance;
        }

        /// <summary>
        /// Runs the active job only when key-ins are allowed. Enabled controls alone do not gate
        /// this path.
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
        /// Returns null when no job is active. Otherwise it returns whatever report the handle
        /// holds.
        /// </summary>
        public InterferenceReport GetActiveReport()
        {
            JobHandle handle = GetActiveHandle();
            if (null == handle)
            {
                return null;
            }
            return handle.GetReport();
        }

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
        /// Library updates can change any job property, so the whole property set is marked for
        /// refresh.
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

        public static void RenameActiveJob(string newName)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                s_Instance.m_clashTree.RenameActiveJob(newName);
            }
        }

        /// <summary>
        /// Marks all job properties after switching, since every view of the job may differ. An
        /// out-of-memory failure while loading closes the dialog.
        /// </summary>
        public static void SetActiveJob(string name)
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
        /// The results key-ins below need only an open dialog, not CanProcessKeyin. Each flushes
        /// updates and forwards to the results control's key-in processor.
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

        public static void AddResultsToNamedGroup(string groupName)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.AddToNamedGroup(groupName);
            }
        }

        /// <summary>
        /// Clears the active job's report and refreshes the title, tree and report mode. Pending
        /// updates are not flushed first.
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
        /// Needs reports on both the active job and the named job. Their interference lists are
        /// compared into a new job named from the localized pattern. Because NewJob makes the new
        /// job active, the active handle read right after it is the new job's. Its report is set as
        /// successful and shown. An unknown name or a missing report does nothing.
        /// </summary>
        public static void GenerateDiff(string otherJobName, bool compareStatus)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                JobHandle otherHandle = s_Instance.m_clashTree.GetHandle(otherJobName);
                if (null != otherHandle)
                {
                    JobHandle activeHandle = s_Instance.GetActiveHandle();
                    if (null != activeHandle && null != activeHandle.GetReport() && null != otherHandle.GetReport())
                    {
                        string diffName = string.Format(Utility.GetLocalizedString("DifferenceName"), activeHandle.GetJob().Name, otherHandle.GetJob().Name);
                        s_Instance.m_clashTree.NewJob(diffName);
                        JobHandle diffHandle = s_Instance.GetActiveHandle();
                        // Names are read from the original active handle before the diff job
                        // became active, so the comparison labels refer to the two source jobs.
                        string activeJobName = activeHandle.GetJob().Name;
                        string otherName = otherHandle.GetJob().Name;
                        InterferenceResultCollection differences = activeHandle.GetReport().Interferences.GenerateDiff(otherHandle.GetReport().Interferences, activeJobName, otherName, compareStatus);
                        DateTime endTime = DateTime.UtcNow;
                        DateTime startTime = DateTime.UtcNow;
                        InterferenceReport diffReport = new InterferenceReport(diffHandle.GetJob(), differences, startTime, endTime, EngineStatus.Success);
                        diffHandle.SetReport(diffReport);
                        s_Instance.SetupActiveReport();
                    }
                }
            }
        }

        /// <summary>
        /// Compares results without comparing clash status.
        /// </summary>
        public static void GenerateDiff(string otherJobName)
        {
            GenerateDiff(otherJobName, false);
        }

        /// <summary>
        /// Compares results and also their status values.
        /// </summary>
        public static void GenerateDiffWithStatus(string otherJobName)
        {
            GenerateDiff(otherJobName, true);
        }

        public static void ExportResultsToExcel(string pathname)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ExportResultsToExcel(pathname);
            }
        }

        public static void ExportResultsToGps(string pathname)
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

        public static void SelectChildResults(string resultNames)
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

        public static void ActivateChildGroup(string groupName)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.ActivateChildGroup(groupName);
            }
        }

        public static void AddSelectionToGroup(string pathToTargetGroup)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_resultsContentControl.KeyinProcessor.AddSelectionToGroup(pathToTargetGroup);
            }
        }

        public static void DeleteActiveGroup()
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                s_Instance.m_clashTree.DeleteActiveGroup();
            }
        }

        /// <summary>
        /// Renames whatever group is active in the tree at that moment.
        /// </summary>
        public static void RenameActiveGroup(string newName)
        {
            PrepareForKeyin();
            if (null != s_Instance)
            {
                InterferenceResultGroup group = s_Instance.m_clashTree.GetActiveGroup();
                s_Instance.m_clashTree.RenameGroup(group, newName);
            }
        }

        /// <summary>
        /// Reads rule sets from the file, and skips empty or missing content. After loading into
        /// the active job it notifies the RuleSets property and re-runs ActiveJobChanged, so the
        /// rule editor, grouping, title and results all reload.
        /// </summary>
        public static void ImportRuleSet(string fileName)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                string serializedRuleSets = DeserializeString(fileName);
                if (!string.IsNullOrEmpty(serializedRuleSets))
                {
                    InterferenceJob job = s_Instance.GetActiveJob();
                    if (null != job)
                    {
                        job.DeserializeRuleSets(serializedRuleSets);
                        InterferenceManagerDialog dialog = GetInstance();
                        if (null != dialog)
                        {
                            dialog.NotifyActiveJobPropertySet(InterferenceJobProperty.RuleSets);
                            dialog.ActiveJobChanged(dialog, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the active job's serialized rule sets to the file. Without an active job nothing
        /// is written.
        /// </summary>
        public static void ExportRuleSet(string fileName)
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
        /// Returns false when no dialog is open. Otherwise the rule is added to the rule editor and
        /// true is returned.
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
        /// Returns false when no dialog is open. Otherwise it returns the editor's result for the
        /// named template.
        /// </summary>
        public static bool AddRuleFromTemplate(string ruleSetName, string ruleName)
        {
            if (null == s_Instance)
            {
                return false;
            }
            return s_Instance.m_ruleEditorPanel.m_ruleEditorControl.AddRuleFromTemplate(ruleSetName, ruleName);
        }

        public static bool RemoveRule(string ruleName)
        {
            if (null == s_Instance)
            {
                return false;
            }
            return s_Instance.m_ruleEditorPanel.m_ruleEditorControl.DeleteRule(ruleName);
        }

        /// <summary>
        /// Returns null without a dialog or for a null or empty name. Otherwise it finds the first
        /// rule whose Name exactly equals ruleName, case-sensitive. With remove, RemoveRule runs by
        /// name after the search, so the returned object is the rule as found before removal.
        /// </summary>
        public static ECRule GetRule(string ruleName, bool remove)
        {
            if (null == s_Instance)
            {
                return null;
            }
            if (string.IsNullOrEmpty(ruleName))
            {
                return null;
            }

            ECRule foundRule = null;
            foreach (ECRule rule in s_Instance.m_ruleEditorPanel.m_ruleEditorControl.ECRules)
            {
                if (ruleName.Equals(rule.Name))
                {
                    foundRule = rule;
                    break;
                }
            }
            if (remove)
            {
                RemoveRule(ruleName);
            }
            return foundRule;
        }

        /// <summary>
        /// Sets the clearance flag on the active job. Its property notification marks the change
        /// for the next deferred pass.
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

        public static void SetElementClearanceProperty(string propertyName)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.ElementClearanceProperty = propertyName;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.ElementClearanceProperty);
                }
            }
        }

        /// <summary>
        /// Stores the limit on the active job unchanged. Zero is passed through as any other value.
        /// </summary>
        public static void SetDiscoveryLimit(uint limit)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    job.DiscoveryLimit = limit;
                    s_Instance.NotifyActiveJobPropertySet(InterferenceJobProperty.DiscoveryLimit);
                }
            }
        }

        /// <summary>
        /// Closes the query connection even when no dialog is open, so a batch run can end its
        /// connection on its own.
        /// </summary>
        public static void CloseBatchOperation()
        {
            QueryHelper.CloseConnection();
        }

        /// <summary>
        /// Runs the same dump as the Dump button. Null sender and arguments are fine because Dump
        /// does not read them.
        /// </summary>
        public static void DumpActiveJob()
        {
            if (null != s_Instance)
            {
                s_Instance.Dump(null, null);
            }
        }

        /// <summary>
        /// Callback signatures matching the native hooks. Each handler above has the same shape as
        /// one of them.
        /// </summary>
        private unsafe delegate void FileSaveDelegate(global::ProcessChangesWhen when, global::DgnFileChangesFlag flag, global::DgnSaveReasons reason, double timestamp, Bentley.DgnFile* dgnFile);
        private unsafe delegate void FilterChangedDelegate(char* filterName, uint filterId, int changeType);
        private unsafe delegate void LevelChangedDelegate(Bentley.Ustn.DgnModelRef* modelRef, uint levelId, int changeType);
        private unsafe delegate void LevelMaskChangedDelegate(Bentley.Ustn.DgnModelRef* modelRef, uint viewNumber);
        private unsafe delegate void ModelRefDestroyedDelegate(Bentley.Ustn.DgnModelRef* modelRef);
        private unsafe delegate void NewDesignDelegate(sbyte* fileName, int state);
        private unsafe delegate void OnModelRefActivateDelegate(Bentley.Ustn.DgnModelRef* newModelRef, Bentley.Ustn.DgnModelRef* oldModelRef);
        private unsafe delegate void OnModelRefActivatedDelegate(Bentley.Ustn.DgnModelRef* newModelRef, Bentley.Ustn.DgnModelRef* oldModelRef);
        private unsafe delegate void RefAttachedDelegate(Bentley.Ustn.DgnModelRef* modelRef, int cause);
        private unsafe delegate void RefChangedDelegate(global::referenceFile* oldReference, global::referenceFile* newReference, Bentley.Ustn.DgnModelRef* modelRef, int cause);
        private unsafe delegate void RefDetachedDelegate(Bentley.Ustn.DgnModelRef* modelRef, sbyte* fileName, int cause);
        private delegate void SelectedViewChangedDelegate(int oldView, int newView);
        private delegate void TimerDelegate();
        private unsafe delegate void TrackChangesDelegate(global::msElementDescr* oldDescr, global::msElementDescr* newDescr, global::changeTrackInfo* info, int cantBeUndone);
        private unsafe delegate void UndoChangesDelegate(global::msElementDescr* oldDescr, global::msElementDescr* newDescr, global::CHANGE_TRACK_Action action, int isUndo, global::CHANGE_TRACK_Source source);
        private unsafe delegate void ViewDelegate(Bentley.Ustn.Viewport* vp);
        private unsafe delegate void ViewGroupChangedDelegate(global::viewGroup* currentViewGroupInfo, global::viewGroup* newViewGroupInfo, global::VIEWGROUP_ChangeType changeType);

        /// <summary>
        /// Flags for deferred view work. Criteria, 7, is the union of the level, reference and
        /// named-group criteria bits, so testing it with a nonzero mask matches any of them. All
        /// sets the low 16 bits.
        /// </summary>
        [Flags]
        private enum UpdateTask : int
        {
            None = 0,
            LevelCriteria = 1,
            ReferenceCriteria = 2,
            NamedGroupCriteria = 4,
            Criteria = 7,
            Visualization = 8,
            LevelFilter = 16,
            ClashTree = 32,
            EnabledState = 64,
            All = 65535,
        }
    }
}
