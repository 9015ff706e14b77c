/*
 * Hosts the clash results pane: a list of the active group's child groups and clashes, a
 * collapsible element-info panel, a tool strip and a Results menu, all wired to one shared
 * ViewerState. Button and menu clicks only call Do or SetValue on ViewerState operations and
 * settings. The control then reacts to their OnDone, OnEnabled, OnToolTipChanged and OnChanged
 * events by refreshing buttons, the list, the 3D viewer and the element info. Initialize must run
 * with a report and an active group before the list has content; it recomputes the item count that
 * guards most display paths. Changes to the active group's children cause a reinitialize unless a
 * group update is suspended around an operation that reinitializes on its own, and batched setting
 * changes are bracketed so the viewer refreshes once.
 */
using System;
using Bentley.MicroStation;
using Bentley.MicroStation.WinForms.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.EC.Controls;
using System.Windows.Forms;
using Bentley.Geometry;
using Bentley.EC.Presentation;
using Bentley.ResourceManagement;
using System.Collections.Generic;
using System.Drawing;

namespace Bentley.ClashDetection
    {
    /// <summary>
    /// Owns every child control it creates and disposes the viewer and the ViewerState in Dispose;
    /// the results list, element-info panel, right-click menu and keyin processor all receive the
    /// same ViewerState instance.
    /// </summary>
    public class ResultsContentControl : UserControl
        {
        public delegate void ECPropertyValueChangedDelegate (object sender, ECPropertyValueChangedEventArgs e);
        /// <summary>
        /// Raised only by re-raising the results list's event of the same name, with this control
        /// as the sender in place of the list.
        /// </summary>
        public event ECPropertyValueChangedDelegate ClashPropertyValueChanged;
        public event ECPropertyValueChangedDelegate GroupPropertyValueChanged;
        /// <summary>
        /// Raised when the ActivateChildGroup operation completes, carrying the current group and
        /// the chosen child; the control does not switch m_activeGroup itself, which changes only
        /// when Initialize is called with the new group.
        /// </summary>
        public event ActiveGroupChangedEventHandler ChildGroupActivated;
        /// <summary>
        /// Raised when ActivateParentGroup completes, with the current group and its Parent; as
        /// with the child event, the displayed group changes only through a later Initialize.
        /// </summary>
        public event ActiveGroupChangedEventHandler ParentGroupActivated;

        /// <summary>
        /// Used only to hand to DisplaySettingsDialog when the settings dialog is opened.
        /// </summary>
        private IMatchLifetime              m_toplevelAddin                       = null;
        /// <summary>
        /// Created lazily by CreateViewer and set back to null by DisposeViewer, so null means
        /// nothing is currently drawn.
        /// </summary>
        private InterferenceViewer          m_interferenceViewer                  = null;
        /// <summary>
        /// Central state shared with the panels, menus and keyin processor; nearly every UI update
        /// in this control reads its operations and settings.
        /// </summary>
        private ViewerState                 m_viewerState                         = null;
        private GroupPanel                  m_interferencesGroupPanel             = null;
        private ResultsListPanel            m_interferencesPanel                  = null;
        private GroupPanel                  m_elementInfoGroupPanel               = null;
        private ElementInfoPanel            m_elementInfoPanel                    = null;
        /// <summary>
        /// Shares the interferences group panel's content area with the results list; only one of
        /// the two is visible at a time.
        /// </summary>
        private Label                       m_noResultsMessage                    = null;
        private ToolBoxToolStrip            m_toolStrip                           = null;
        private ToolStripButton             m_previousInterferenceButton          = null;
        private ToolStripButton             m_nextInterferenceButton              = null;
        private ToolStripButton             m_createMarkupButton                  = null;
        private ToolStripButton             m_viewMarkupButton                    = null;
        private ToolStripButton             m_showElementAButton                  = null;
        private ToolStripButton             m_showElementBButton                  = null;
        private ToolStripSplitButton        m_toggleOthersSplitButton             = null;
        private ToolStripDropDown           m_toggleOthersDropDown                = null;
        private ToolStripButton             m_showOthersButton                    = null;
        private ToolStripButton             m_showSurroundingsButton              = null;
        private ToolStripButton             m_showElementsButton                  = null;
        private ToolStripButton             m_newGroupButton                      = null;
        private ToolStripButton             m_upOneLevelButton                    = null;
        private ToolStripButton             m_removeSelectionButton               = null;
        private BentleyMenuStrip            m_resultsMenuStrip                    = null;
        private ToolStripMenuItem           m_resultsMenuItem                     = null;
        private ToolStripMenuItem           m_removeAllResultsMenuItem            = null;
        private ToolStripMenuItem           m_exportResultsMenuItem               = null;
        private ToolStripMenuItem           m_displaySettingsMenuItem             = null;
        private ToolStripMenuItem           m_exportResultsToExcelMenuItem        = null;
        private ToolStripMenuItem           m_exportResultsToGpsMenuItem          = null;
        /// <summary>
        /// Kept after the dialog closes; m_settingsOpen, not this reference, decides whether a new
        /// dialog is built.
        /// </summary>
        private DisplaySettingsDialog       m_displaySettingsForm                 = null;
        /// <summary>
        /// True from the moment the settings dialog is shown until its Closed event, so at most one
        /// dialog exists per control.
        /// </summary>
        private bool                        m_settingsOpen                        = false;
        private ViewerRightClickMenu        m_rightClickMenu                      = null;
        private ViewerKeyinProcessor        m_keyinProcessor                      = null;
        private ViewerUserPreferencesStorage m_userPreferencesStorage             = null;
        /// <summary>
        /// While true, the four active-group event handlers return at once; set around operations
        /// that change the group tree and then call Initialize themselves, so the tree is rebuilt
        /// once rather than per event.
        /// </summary>
        private bool                        m_suspendGroupUpdate                  = false;
        /// <summary>
        /// The group whose direct children are listed; its four child-change events are subscribed
        /// only while it is held here.
        /// </summary>
        private InterferenceResultGroup     m_activeGroup                         = null;
        /// <summary>
        /// Number of direct child groups plus direct child results of the active group, taken at
        /// the last successful Initialize; zero blocks drawing, element info, default selection and
        /// next/previous moves.
        /// </summary>
        private int                         m_itemCount                           = 0;
        private InterferenceReport          m_report                              = null;
        /// <summary>
        /// True between the ViewerState's begin and end multiple-settings events; per-setting
        /// handlers skip their work while it is set.
        /// </summary>
        private bool                        m_multipleSettingsUpdateInProgress    = false;

        public ResultsContentControl (IMatchLifetime toplevelAddin)
            {
            m_toplevelAddin = toplevelAddin;
            // The group panels, tool strip and menu read ViewerState properties while being built,
            // so the order after this line matters only in that each setup step must follow
            // SetupState.
            SetupState(); // must come before anything else that uses m_viewerState in constructor
            SetupGroupPanels();
            SetupToolStrip();
            SetupResultsMenu();
            SetupRightClickMenu();
            SetupKeyinProcessor();
            // After this, UpdateViewerSettingsToolStrip runs last because it reads the Show
            // Element and Show Others buttons created in SetupToolStrip and the settings created
            // in SetupState.
            SetupUserPreferencesStorage();
            // view is fully initialized at this point

            UpdateViewerSettingsToolStrip();
            }

        /// <summary>
        /// Returns the existing viewer if one is alive, otherwise builds a new one; callers never
        /// hold the result beyond one call, since ClearDisplay may dispose it later.
        /// </summary>
        private InterferenceViewer CreateViewer()
            {
            if (null == m_interferenceViewer)
                {
                m_interferenceViewer = new InterferenceViewer();
                }
            return m_interferenceViewer;
            }

        /// <summary>
        /// Does nothing when no viewer exists; clearing the field afterwards lets the next
        /// CreateViewer start from a fresh instance.
        /// </summary>
        private void DisposeViewer()
            {
            if (null == m_interferenceViewer)
                {
                return;
                }
            m_interferenceViewer.Dispose();
            m_interferenceViewer = null;
            }

        /// <summary>
        /// Teardown order: the settings dialog is closed first because it was built on
        /// m_viewerState, which is disposed last; drawing and element info are cleared before their
        /// panels are disposed.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                if (m_settingsOpen)
                    {
                    m_displaySettingsForm.Close();
                    }

                // ClearDisplay already disposes the viewer when one exists, so the later
                // DisposeViewer call normally finds nothing left to do.
                ClearDisplay();
                ClearElementInfo();
                                
                // These panel fields are used without null checks, so Dispose(true) expects the
                // constructor to have completed.
                m_interferencesPanel.Dispose();
                m_interferencesPanel = null;
                
                m_elementInfoPanel.Dispose();
                m_elementInfoGroupPanel = null;

                // Unsubscribing keeps the report's group from calling back into this disposed
                // control; removal with a new delegate works because C# delegate equality compares
                // target and method.
                if (null != m_activeGroup)
                    {
                    m_activeGroup.AddedChildGroups       -= new GroupEventHandler(activeGroup_AddedChildGroups);
                    m_activeGroup.RemovedChildGroups     -= new GroupEventHandler(activeGroup_RemovedChildGroups);
                    m_activeGroup.AddedChildResults      -= new ResultEventHandler(activeGroup_AddedChildResults);
                    m_activeGroup.RemovedChildResults    -= new ResultEventHandler(activeGroup_RemovedChildResults);
                    m_activeGroup = null;
                    }

                DisposeViewer();
                DisposeState();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Unboxes the current setting value; the cast throws InvalidCastException if the setting
        /// holds anything other than a Color.
        /// </summary>
        public Color GetColorA()
            {
            return (Color)m_viewerState.CurrentColorA.GetValue();
            }

        public Color GetColorB()
            {
            return (Color)m_viewerState.CurrentColorB.GetValue();
            }

        #region State

        /// <summary>
        /// Subscribes this control to every ViewerState event it reacts to. Many handlers touch
        /// toolbar and menu items that are created later in the constructor, so these events must
        /// not fire before setup finishes.
        /// </summary>
        private void SetupState ()
            {
            m_viewerState = new ViewerState();
            // Selection changes drive only the Remove Selection button; redrawing on selection
            // change is done by interferencesPanel_SelectionChanged instead.
            m_viewerState.OnSelectionSetChanged             += new EventHandler(viewerState_OnSelectionSetChanged);
            // These two events bracket a batch of setting changes; together with
            // m_multipleSettingsUpdateInProgress they collapse many redraws into one at the end of
            // the batch.
            m_viewerState.OnBeginMultipleSettingsUpdate     += new EventHandler(viewerState_OnBeginMultipleSettingsUpdate);
            m_viewerState.OnEndMultipleSettingsUpdate       += new EventHandler(viewerState_OnEndMultipleSettingsUpdate);

            m_viewerState.ShowElementA.OnChanged            += new ViewerSettingChangedEventHandler(ShowElementA_OnChanged);
            m_viewerState.ShowElementA.OnEnabled            += new EventHandler(ShowElementA_OnEnabled);
            m_viewerState.ShowElementB.OnChanged            += new ViewerSettingChangedEventHandler(ShowElementB_OnChanged);
            m_viewerState.ShowElementB.OnEnabled            += new EventHandler(ShowElementB_OnEnabled);
            m_viewerState.AnimateTransitions.OnChanged      += new ViewerSettingChangedEventHandler(AnimateTransitions_OnChanged);
            m_viewerState.CurrentColorA.OnChanged           += new ViewerSettingChangedEventHandler(ColorA_OnChanged);
            m_viewerState.CurrentColorB.OnChanged           += new ViewerSettingChangedEventHandler(ColorB_OnChanged);
            m_viewerState.CurrentTransparencyA.OnChanged    += new ViewerSettingChangedEventHandler(TransparencyA_OnChanged);
            m_viewerState.CurrentTransparencyB.OnChanged    += new ViewerSettingChangedEventHandler(TransparencyB_OnChanged);
            m_viewerState.ZoomExtent.OnChanged              += new ViewerSettingChangedEventHandler(ZoomExtent_OnChanged);
            // The NeighborhoodExtent setting is routed to HighlightPercentage_OnChanged, which
            // only redraws.
            m_viewerState.NeighborhoodExtent.OnChanged      += new ViewerSettingChangedEventHandler(HighlightPercentage_OnChanged);
            m_viewerState.ExcludeOccludingElements.OnChanged+= new ViewerSettingChangedEventHandler(ExcludeOccludingElements_OnChanged);
            m_viewerState.ZoomOnlySelectedView.OnChanged    += new ViewerSettingChangedEventHandler(ZoomOnlySelectedView_OnChanged);
            m_viewerState.HideSurroundings.OnChanged        += new ViewerSettingChangedEventHandler(HideSurroundings_OnChanged);
            m_viewerState.HideBackground.OnChanged          += new ViewerSettingChangedEventHandler(HideBackground_OnChanged);
            m_viewerState.HideBackground.OnEnabled          += new EventHandler(HideBackground_OnEnabled);

            // All four point-cloud settings share one handler, which simply redraws with the new
            // settings.
            m_viewerState.PointCloudClashWeight.OnChanged           += new ViewerSettingChangedEventHandler(PointCloudSettings_OnChanged);
            m_viewerState.PointCloudNoClashColor.OnChanged          += new ViewerSettingChangedEventHandler(PointCloudSettings_OnChanged);
            m_viewerState.PointCloudNoClashTransparency.OnChanged   += new ViewerSettingChangedEventHandler(PointCloudSettings_OnChanged);
            m_viewerState.PointCloudNoClashColorEnabled.OnChanged   += new ViewerSettingChangedEventHandler(PointCloudSettings_OnChanged);

            m_viewerState.CreateMarkup.OnDone                   += new ViewerOperationEventHandler<ViewerOperationArgs>(CreateMarkup_OnDone);
            m_viewerState.CreateMarkup.OnEnabled                += new EventHandler(CreateMarkup_OnEnabled);
            m_viewerState.CreateMarkup.OnToolTipChanged         += new EventHandler(CreateMarkup_OnToolTipChanged);
            m_viewerState.ViewMarkup.OnEnabled                  += new EventHandler(ViewMarkup_OnEnabled);
            m_viewerState.ViewMarkup.OnToolTipChanged           += new EventHandler(ViewMarkup_OnToolTipChanged);
            m_viewerState.RemoveAllResults.OnDone               += new ViewerOperationEventHandler<ViewerOperationArgs>(RemoveAllResults_OnDone);
            m_viewerState.RemoveAllResults.OnEnabled            += new EventHandler(RemoveAllResults_OnEnabled);
            m_viewerState.RemoveAllResults.OnToolTipChanged     += new EventHandler(RemoveAllResults_OnToolTipChanged);
            m_viewerState.MoveToNextClash.OnDone                += new ViewerOperationEventHandler<ViewerOperationArgs>(MoveToNextClash_OnDone);
            m_viewerState.MoveToNextClash.OnEnabled             += new EventHandler(MoveToNextClash_OnEnabled);
            m_viewerState.MoveToPreviousClash.OnDone            += new ViewerOperationEventHandler<ViewerOperationArgs>(MoveToPreviousClash_OnDone);
            m_viewerState.MoveToPreviousClash.OnEnabled         += new EventHandler(MoveToPreviousClash_OnEnabled);
            m_viewerState.ExportResultsToExcel.OnEnabled        += new EventHandler(ExportResultsToExcel_OnEnabled);
            m_viewerState.ExportResultsToGps.OnEnabled          += new EventHandler(ExportResultsToGps_OnEnabled);
            // Remove Selection and the four grouping operations below have paired hooks:
            // OnBeforeDo suspends group updates, and OnDone or OnCancelled resumes them, so each
            // completion path must clear the flag.
            m_viewerState.RemoveSelection.OnDone                += new ViewerOperationEventHandler<ViewerOperationArgs>(RemoveSelection_OnDone);
            m_viewerState.ActivateChildGroup.OnDone             += new ViewerOperationEventHandler<ActivateChildGroupOperationArgs>(ActivateChildGroup_OnDone);
            m_viewerState.ActivateParentGroup.OnEnabled         += new EventHandler(ActivateParentGroup_OnEnabled);
            m_viewerState.ActivateParentGroup.OnDone            += new ViewerOperationEventHandler<ViewerOperationArgs>(ActivateParentGroup_OnDone);
            m_viewerState.SelectAllResults.OnDone               += new ViewerOperationEventHandler<ViewerOperationArgs>(SelectAllResults_OnDone);
            m_viewerState.RemoveSelection.OnBeforeDo            += new ViewerOperationEventHandler<ViewerOperationArgs>(RemoveSelection_OnBeforeDo);
            m_viewerState.RemoveSelection.OnCancelled           += new ViewerOperationEventHandler<ViewerOperationArgs>(RemoveSelection_OnCancelled);
            // GroupEmpty has no OnBeforeDo hook, so group updates are not suspended while it runs
            // and any child-group events it raises are handled normally.
            m_viewerState.GroupEmpty.OnEnabled                  += new EventHandler(GroupEmpty_OnEnabled);
            m_viewerState.GroupEmpty.OnDone                     += new ViewerOperationEventHandler<CreateGroupOperationArgs>(GroupEmpty_OnDone);
            // The four grouping operations share one handler triple; the OnDone handler selects
            // whatever groups the operation reports in its arguments.
            m_viewerState.GroupByElementA.OnBeforeDo            += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnBeforeDo);
            m_viewerState.GroupByElementA.OnDone                += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnDone);
            m_viewerState.GroupByElementA.OnCancelled           += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnCancelled);
            m_viewerState.GroupByElementB.OnBeforeDo            += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnBeforeDo);
            m_viewerState.GroupByElementB.OnDone                += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnDone);
            m_viewerState.GroupByElementB.OnCancelled           += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnCancelled);
            m_viewerState.GroupSelection.OnBeforeDo             += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnBeforeDo);
            m_viewerState.GroupSelection.OnDone                 += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnDone);
            m_viewerState.GroupSelection.OnCancelled            += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnCancelled);
            m_viewerState.GroupByElementAB.OnBeforeDo           += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnBeforeDo);
            m_viewerState.GroupByElementAB.OnDone               += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnDone);
            m_viewerState.GroupByElementAB.OnCancelled          += new ViewerOperationEventHandler<CreateGroupOperationArgs>(CreateGroup_OnCancelled);
            }

        /// <summary>
        /// Safe to call more than once; the null check and reset make a second call a no-op.
        /// </summary>
        private void DisposeState ()
            {
            if (m_viewerState != null)
                {
                m_viewerState.Dispose();
                m_viewerState = null;
                }
            }

        #endregion

        #region Group Panels

        /// <summary>
        /// Builds a container with two group panels, the results list and the hidden "no results"
        /// label inside the first; layout is suspended for the whole build and resumed at the end.
        /// </summary>
        private void SetupGroupPanels()
            {
            // The string passed here is the container's identifier and is used as given.
            GroupPanelContainer groupPanelsContainer = new GroupPanelContainer("Bentley::ClashDetection::ResultsContentControl");
            groupPanelsContainer.SuspendLayout();
            this.Controls.Add(groupPanelsContainer);

            groupPanelsContainer.AllowGroupPanelReordering = false;
            groupPanelsContainer.AllowMultipleOpenGroups = true;
            groupPanelsContainer.Dock = DockStyle.Fill;
            groupPanelsContainer.LayoutPreset = GroupLayoutPreset.ThreeEqualPanels;

            // Interferences
            m_interferencesPanel = new ResultsListPanel(m_viewerState);
            // The list is created with the shared ViewerState, and its selection, right-click,
            // property-change and drag-and-drop events are routed to this control's handlers
            // below.
            m_interferencesPanel.Dock = DockStyle.Fill;
            m_interferencesPanel.SelectionChanged               += new ResultsListPanel.SelectionChangedDelegate(interferencesPanel_SelectionChanged);
            m_interferencesPanel.RightClickMenuRequested        += new ResultsListPanel.RightClickMenuRequestedDelegate(resultsListPanel_RightClickMenuRequested);
            m_interferencesPanel.ClashPropertyValueChanged      += new ResultsListPanel.ECPropertyValueChangedDelegate(interferencesPanel_ClashPropertyValueChanged);
            m_interferencesPanel.GroupPropertyValueChanged      += new ResultsListPanel.ECPropertyValueChangedDelegate(interferencesPanel_GroupPropertyValueChanged);
            m_interferencesPanel.DragAndDropCompleted           += new ResultsListPanel.DragAndDropCompletedDelegate(interferencesPanel_DragAndDropCompleted);
            
            // The first string is a localization key for the header and the last is an icon name,
            // both passed through to Utility.
            m_interferencesGroupPanel = Utility.CreateGroupPanel("GroupHeader_Interferences", m_interferencesPanel, "ListView");
            m_interferencesGroupPanel.DisplayState = GroupDisplayState.Open;
            groupPanelsContainer.Controls.Add(m_interferencesGroupPanel);

            //  Put a Label over the interferences panel if there are no Interferences objects.
            m_noResultsMessage = new Label();
            // Starts hidden; ShowNoResultsMessage and HideNoResultsMessage toggle it against the
            // results list inside the same content panel.
            m_noResultsMessage.Visible = false;
            m_noResultsMessage.Dock = DockStyle.Fill;
            m_noResultsMessage.TextAlign = ContentAlignment.MiddleCenter;
            m_interferencesGroupPanel.ContentPanel.Controls.Add(m_noResultsMessage);

            // Element Info
            m_elementInfoPanel = new ElementInfoPanel(
                new AddPropertyToGridDelegate(AddPropertyAToGrid), 
                new AddPropertyToGridDelegate(AddPropertyBToGrid), 
                m_viewerState);
            // The element-info panel was given two callbacks that push property rows into the
            // results list grid, one for element A and one for element B.
            m_elementInfoPanel.Dock = DockStyle.Fill;
            m_elementInfoGroupPanel = Utility.CreateGroupPanel("GroupHeader_InterferingElementInfo", m_elementInfoPanel, "ElementInfo");
            m_elementInfoGroupPanel.DisplayState = GroupDisplayState.Closed;        // Initially closed to improve performance
            // Opening the panel triggers UpdateElementInfo, which loads the data that was skipped
            // while the panel was closed.
            m_elementInfoGroupPanel.GroupDisplayStateChanged += new GroupDisplayStateChangedDelegate(elementInfoGroupPanel_GroupDisplayStateChanged);
            groupPanelsContainer.Controls.Add(m_elementInfoGroupPanel);

            groupPanelsContainer.ResumeLayout();
            }

        #endregion

        #region Tool Strip

        internal ToolBoxToolStrip ToolStrip
            {
            get { return m_toolStrip; }
            }

        /// <summary>
        /// Each button takes its initial Enabled, Text or tooltip from the matching ViewerState
        /// operation; afterwards the OnEnabled and OnToolTipChanged handlers keep them in sync.
        /// </summary>
        private void SetupToolStrip ()
            {
            m_toolStrip = Utility.CreateToolBoxToolStrip();

            // previous
            m_previousInterferenceButton = Utility.CreateToolStripButton("ToolStrip_PreviousInterference", "PreviousClash");
            m_previousInterferenceButton.Enabled = m_viewerState.MoveToPreviousClash.Enabled;
            m_previousInterferenceButton.Click += new EventHandler(MoveToPreviousClashButton_Click);
            m_toolStrip.Items.Add(m_previousInterferenceButton);

            // next
            m_nextInterferenceButton = Utility.CreateToolStripButton("ToolStrip_NextInterference", "NextClash");
            m_nextInterferenceButton.Enabled = m_viewerState.MoveToNextClash.Enabled;
            m_nextInterferenceButton.Click += new EventHandler(MoveToNextClashButton_Click);
            m_toolStrip.Items.Add(m_nextInterferenceButton);

            m_toolStrip.Items.Add(new ToolStripSeparator());

            // create markup
            m_createMarkupButton = Utility.CreateToolStripButton("ClashMarkup");
            // Unlike the other buttons, the markup buttons take their caption from the operation's
            // Label rather than from a localization key.
            m_createMarkupButton.Text = m_viewerState.CreateMarkup.Label;
            m_createMarkupButton.Enabled = m_viewerState.CreateMarkup.Enabled;
            m_createMarkupButton.ToolTipText = m_viewerState.CreateMarkup.ToolTipText;
            m_createMarkupButton.Click += new EventHandler(CreateMarkupButton_Click);

            // view markup
            m_viewMarkupButton = Utility.CreateToolStripButton("MarkupPreview");
            m_viewMarkupButton.Text = m_viewerState.ViewMarkup.Label;
            m_viewMarkupButton.Enabled = m_viewerState.ViewMarkup.Enabled;
            m_viewMarkupButton.ToolTipText = m_viewerState.ViewMarkup.ToolTipText;
            m_viewMarkupButton.Click += new EventHandler(ViewMarkupButton_Click);

            // Both markup buttons are always created and wired, but are added to the strip only
            // when markup creation is allowed; their handlers still update them when they are not
            // shown.
            if (FeatureAspectDependencies.CreateMarkupAllowed)
                {
                m_toolStrip.Items.Add(m_createMarkupButton);
                m_toolStrip.Items.Add(m_viewMarkupButton);

                m_toolStrip.Items.Add(new ToolStripSeparator());
                }

            // show element A
            m_showElementAButton = Utility.CreateToolStripButton("ToolStrip_ShowElementA", "ShowElementA");
            m_showElementAButton.Click += new EventHandler(ShowElementAButton_Click);
            m_toolStrip.Items.Add(m_showElementAButton);

            // show element B 
            m_showElementBButton = Utility.CreateToolStripButton("ToolStrip_ShowElementB", "ShowElementB");
            m_showElementBButton.Click += new EventHandler(ShowElementBButton_Click);
            m_toolStrip.Items.Add(m_showElementBButton);

            // toggle whether other elements are shown
            m_toggleOthersSplitButton           = new ToolStripSplitButton();
            // The main part of the split button runs the ToggleOthers operation, while its
            // drop-down picks one of three explicit modes through
            // toggleOthersDropDown_ItemClicked.
            m_toggleOthersSplitButton.ButtonClick       += new EventHandler(toggleOthersSplitButton_ButtonClick);
            m_toggleOthersSplitButton.ToolTipText       = m_viewerState.ToggleOthers.ToolTipText;
            m_toggleOthersDropDown              = new ToolStripDropDown();
            m_toggleOthersSplitButton.DropDown  = m_toggleOthersDropDown;
            m_toggleOthersDropDown.ItemClicked          += new ToolStripItemClickedEventHandler(toggleOthersDropDown_ItemClicked);

            m_toggleOthersSplitButton.DropDownDirection = ToolStripDropDownDirection.Default;
            // This image is only a start; UpdateViewerSettingsToolStrip replaces it with the icon
            // ToggleOthers reports for the current mode.
            m_toggleOthersSplitButton.Image             = MSWinFormUtilities.GetMSIconFromNameAsBitmap("ClashBackground", Utility.GetPreferredIconSize());     // use ToggleOthers.GetIcon() to query icon by other attributes
            m_toggleOthersSplitButton.DisplayStyle      = ToolStripItemDisplayStyle.Image;

            // show-others related items
            m_showOthersButton                  = Utility.CreateToolStripButton("ToolStrip_ShowOthers", "ClashBackground");
            // CheckOnClick flips a button when clicked, but UpdateViewerSettingsToolStrip then
            // resets all three check marks from the Hide settings, so the shown state always comes
            // from ViewerState.
            m_showOthersButton.CheckOnClick             = true;
            m_showSurroundingsButton            = Utility.CreateToolStripButton("ToolStrip_ShowSurroundings", "ClashSurroundings");
            m_showSurroundingsButton.CheckOnClick       = true;
            m_showElementsButton                = Utility.CreateToolStripButton("ToolStrip_ShowElements", "ClashElements");
            m_showElementsButton.CheckOnClick           = true;

            m_toggleOthersDropDown.Items.AddRange(new ToolStripItem[] {
                                                        m_showOthersButton,
                                                        m_showSurroundingsButton,
                                                        m_showElementsButton
                                                        });
            m_toolStrip.Items.Add(m_toggleOthersSplitButton);

            m_toolStrip.Items.Add(new ToolStripSeparator());

            // up one level
            m_upOneLevelButton = Utility.CreateToolStripButton("ToolStrip_UpOneLevel", "FolderUp");
            // Starts enabled only when the ViewerState reports a parent group can be activated;
            // ActivateParentGroup_OnEnabled keeps it current.
            m_upOneLevelButton.Enabled = m_viewerState.ActivateParentGroup.Enabled;
            m_upOneLevelButton.Click += new EventHandler(ActivateParentGroupButton_Click);
            m_toolStrip.Items.Add(m_upOneLevelButton);

            // new group button
            m_newGroupButton = Utility.CreateToolStripButton("ToolStrip_NewGroup", "NewFolder");
            m_newGroupButton.Enabled = m_viewerState.GroupEmpty.Enabled;
            m_newGroupButton.Click += new EventHandler(newGroupButton_Click);
            m_toolStrip.Items.Add(m_newGroupButton);

            m_toolStrip.Items.Add(new ToolStripSeparator());

            // remove selection button
            m_removeSelectionButton = Utility.CreateToolStripButton("ToolStrip_RemoveSelection", "Delete");
            m_removeSelectionButton.ToolTipText = m_viewerState.RemoveSelection.ToolTipText;
            m_removeSelectionButton.Enabled = m_viewerState.RemoveSelection.Enabled;
            m_removeSelectionButton.Click += new EventHandler(removeSelectionButton_Click);
            m_toolStrip.Items.Add(m_removeSelectionButton);

            // The tool strip is added to this control after the group panel container, so both are
            // children of the same control.
            Controls.Add(m_toolStrip);
            }

        /// <summary>
        /// Copies the Show Element A/B state and the three-way "others" mode from ViewerState to
        /// the tool strip. It is called at construction, after a batch of setting changes, and when
        /// HideBackground or HideSurroundings changes outside a batch.
        /// </summary>
        private void UpdateViewerSettingsToolStrip ()
            {
            // Show Element A and Show Element B are radio buttons
            m_showElementAButton.Enabled = m_viewerState.ShowElementA.Enabled;
            // Checked is set from the setting, not from the click, so the button always reflects
            // ViewerState even if an operation refused the change.
            m_showElementAButton.Checked = (bool)m_viewerState.ShowElementA.GetValue();
            m_showElementBButton.Enabled = m_viewerState.ShowElementB.Enabled;
            m_showElementBButton.Checked = (bool)m_viewerState.ShowElementB.GetValue();

            // Show Others radio buttons
            m_toggleOthersSplitButton.Image = (Image)m_viewerState.ToggleOthers.GetIcon();

            // update radio buttons
            bool hideBackground = (bool)m_viewerState.HideBackground.GetValue();
            // The two Hide flags map to one mode: both true checks Show Elements, only
            // HideBackground true checks Show Surroundings, and every other case checks Show
            // Others. For example hideBackground false and hideSurroundings true checks Show
            // Others.
            bool hideSurroundings = (bool)m_viewerState.HideSurroundings.GetValue();

            // All three are cleared first so exactly one ends up checked whichever branch runs.
            m_showSurroundingsButton.CheckState = CheckState.Unchecked;
            m_showElementsButton.CheckState = CheckState.Unchecked;
            m_showOthersButton.CheckState = CheckState.Unchecked;

            if (hideBackground && hideSurroundings)
                {
                m_showElementsButton.CheckState = CheckState.Checked;
                }
            else if (!hideSurroundings && hideBackground)
                {
                m_showSurroundingsButton.CheckState = CheckState.Checked;
                }
            else
                {
                m_showOthersButton.CheckState = CheckState.Checked;
                }

            m_showOthersButton.Enabled = true; // When displayed, Show Others is always enabled
            // Every choice except Show Others, and the split button itself, follow
            // HideBackground.Enabled.
            m_showElementsButton.Enabled = m_viewerState.HideBackground.Enabled;
            m_showSurroundingsButton.Enabled = m_viewerState.HideBackground.Enabled;
            m_toggleOthersDropDown.Enabled = m_viewerState.HideBackground.Enabled;
            m_toggleOthersSplitButton.Enabled = m_viewerState.HideBackground.Enabled;
            }

        #endregion

        #region Results Menu

        public BentleyMenuStrip ResultsMenuStrip
            {
            get { return m_resultsMenuStrip; }
            }

        public ToolStripMenuItem ResultsMenuItem
            {
            get { return m_resultsMenuItem; }
            }

        /// <summary>
        /// Builds the Results drop-down: Remove All Results, an Export submenu with Excel and GPS
        /// entries, and Display Settings, with separators between the groups.
        /// </summary>
        private void SetupResultsMenu()
            {
            // Reset here so the first Display Settings click always builds a dialog.
            m_settingsOpen = false;
            m_resultsMenuStrip = new BentleyMenuStrip();

            m_resultsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results", null);
            m_resultsMenuStrip.Items.Add(m_resultsMenuItem);

            // The second argument is an icon name; passing null gives an item without an icon.
            m_removeAllResultsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_ClearAll", "Delete");
            m_removeAllResultsMenuItem.Click += new EventHandler(RemoveAllResultsMenuItem_Click);
            m_removeAllResultsMenuItem.Enabled = m_viewerState.RemoveAllResults.Enabled;
            m_removeAllResultsMenuItem.ToolTipText = m_viewerState.RemoveAllResults.ToolTipText;
            m_resultsMenuItem.DropDownItems.Add(m_removeAllResultsMenuItem);

            m_resultsMenuItem.DropDownItems.Add(new ToolStripSeparator());

            m_exportResultsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_Export", null);
            m_resultsMenuItem.DropDownItems.Add(m_exportResultsMenuItem);

            m_exportResultsToExcelMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_ExportToExcel", null);
            m_exportResultsToExcelMenuItem.Click += new EventHandler(ExportResultsToExcelMenuItem_Click);
            m_exportResultsToExcelMenuItem.Enabled = m_viewerState.ExportResultsToExcel.Enabled;
            m_exportResultsToExcelMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_ExportToExcel");
            m_exportResultsMenuItem.DropDownItems.Add(m_exportResultsToExcelMenuItem);

            m_exportResultsToGpsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_Results_ExportToGps", null);
            m_exportResultsToGpsMenuItem.Click += new EventHandler(ExportResultsToGpsMenuItem_Click);
            m_exportResultsToGpsMenuItem.Enabled = m_viewerState.ExportResultsToGps.Enabled;
            // The GPS tooltip uses one of two localization keys depending on whether export is
            // enabled; ExportResultsToGps_OnEnabled makes the same choice when the state changes.
            if (m_exportResultsToGpsMenuItem.Enabled)
                {
                m_exportResultsToGpsMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_ExportToGps_Enabled");
                }
            else
                {
                m_exportResultsToGpsMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_ExportToGps_Disabled");
                }
            m_exportResultsMenuItem.DropDownItems.Add(m_exportResultsToGpsMenuItem);

            m_resultsMenuItem.DropDownItems.Add(new ToolStripSeparator());

            m_displaySettingsMenuItem = Utility.CreateToolStripMenuItem("MenuStrip_DisplaySettings", null);
            m_displaySettingsMenuItem.Click += new EventHandler(Settings_Click);
            // Display Settings has no ViewerState operation behind it, so it is enabled at
            // creation and never disabled here.
            m_displaySettingsMenuItem.Enabled = true;
            m_displaySettingsMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_DisplaySettings");
            m_resultsMenuItem.DropDownItems.Add(m_displaySettingsMenuItem);
            }

        #endregion

        #region Right Click Menu

        /// <summary>
        /// The right-click menu is built once; its items are inserted into each context menu the
        /// results list requests.
        /// </summary>
        private void SetupRightClickMenu ()
            {
            m_rightClickMenu = new ViewerRightClickMenu(m_viewerState);
            }

        #endregion

        #region KeyIn Processor

        public ViewerKeyinProcessor KeyinProcessor
            {
            get { return m_keyinProcessor; }
            }

        private void SetupKeyinProcessor ()
            {
            // The keyin processor is given both the shared state and this control.
            m_keyinProcessor = new ViewerKeyinProcessor(m_viewerState, this);
            }

        #endregion

        #region UserPrefrenceStorage

        private void SetupUserPreferencesStorage ()
            {
            m_userPreferencesStorage = new ViewerUserPreferencesStorage(m_viewerState);
            }

        #endregion

        #region Element Info

        /// <summary>
        /// Clears the element-info panel unconditionally; also called when there is nothing to
        /// show.
        /// </summary>
        public void ClearElementInfo ()
            {
            m_elementInfoPanel.Clear();
            }

        /// <summary>
        /// Always clears first, then returns early when there are no items, no selection, a
        /// selection whose groups hold no clashes, or a closed panel; only after all checks does it
        /// load the flattened clash list. For example selecting a single empty group yields zero
        /// nested clashes, so the panel stays empty.
        /// </summary>
        public void UpdateElementInfo ()
            {
            ClearElementInfo();
            if (ItemCount == 0)
                {
                return;
                }
            ClashSelectionSet selectionSet = m_interferencesPanel.GetSelectionSet();
            if (null == selectionSet || selectionSet.Count == 0)
                {
                return;
                }
            InterferenceResult[] interferenceResults = selectionSet.GetAllNestedClashes();
            if (interferenceResults.Length == 0)
                {
                return;
                }
            // Checked after the cheaper tests; while the panel is closed nothing is loaded, and
            // elementInfoGroupPanel_GroupDisplayStateChanged calls this again when it opens.
            if (m_elementInfoGroupPanel.DisplayState == GroupDisplayState.Closed)
                {
                return;
                }

            // The busy cursor covers only the settings fixup and the load of results into the
            // panel.
            BusyCursor busyCursor = new BusyCursor();
            // The returned settings are discarded here; the call is made for its effect on the
            // state.
            m_viewerState.GetSettings(); // fixup state
            m_elementInfoPanel.InitializeResults(interferenceResults);
            busyCursor.Dispose();
            busyCursor = null;
            }

        #endregion

        #region Viewer

        /// <summary>
        /// Uses the same guard chain as UpdateElementInfo but clears the viewer on each early exit.
        /// When clashes exist it takes fresh settings, creates the viewer if needed and shows the
        /// selection set itself, not the flattened array, together with the job's instance id.
        /// </summary>
        public void UpdateDisplay ()
            {
            if (ItemCount == 0)
                {
                ClearDisplay();
                return;
                }
            ClashSelectionSet selectionSet = m_interferencesPanel.GetSelectionSet();
            if (null == selectionSet || selectionSet.Count == 0)
                {
                ClearDisplay();
                return;
                }
            InterferenceResult[] interferenceResults = selectionSet.GetAllNestedClashes();
            if (interferenceResults.Length == 0)
                {
                ClearDisplay();
                return;
                }
            InterferenceViewerSettings settings = m_viewerState.GetSettings();
            InterferenceViewer viewer = CreateViewer();
            viewer.Show(selectionSet, settings, m_viewerState.Job.InstanceId);
            }

        /// <summary>
        /// Clears and then disposes the viewer, so the next UpdateDisplay starts from a new
        /// instance; does nothing when no viewer exists.
        /// </summary>
        public void ClearDisplay ()
            {
            if (m_interferenceViewer != null)
                {
                m_interferenceViewer.Clear();
                DisposeViewer();
                }
            }

        #endregion // Viewer

        #region Shared

        /// <summary>
        /// Suspend and Resume set a plain flag, not a counter, so a second Suspend before a Resume
        /// is lost and the first Resume ends suspension.
        /// </summary>
        private void SuspendGroupUpdate ()
            {
            m_suspendGroupUpdate = true;
            }

        private void ResumeGroupUpdate ()
            {
            m_suspendGroupUpdate = false;
            }

        private int ItemCount
            {
            get { return m_itemCount; }
            set { m_itemCount = value; }
            }

        /// <summary>
        /// The key is resolved through the localization table; hiding the list lets the docked
        /// label fill the content panel in its place.
        /// </summary>
        private void ShowNoResultsMessage(string messageKey)
            {
            m_noResultsMessage.Text = Utility.GetLocalizedString(messageKey);
            m_interferencesPanel.Visible = false;
            m_noResultsMessage.Visible = true;
            }

        /// <summary>
        /// Restores the list and empties the label text so a stale message is not left behind.
        /// </summary>
        private void HideNoResultsMessage()
            {
            m_noResultsMessage.Text = "";
            m_interferencesPanel.Visible = true;
            m_noResultsMessage.Visible = false;
            }

        /// <summary>
        /// Rebuilds the pane for a report and active group. With a null group it clears everything,
        /// shows the "process job" message, disables the whole control and returns false, leaving
        /// m_activeGroup and ItemCount as they were. Otherwise it returns true after switching
        /// groups, initializing the state and list, and recounting items.
        /// </summary>
        public bool Initialize(InterferenceReport report, InterferenceResultGroup activeGroup)
            {
            // The report is stored even on the null-group path, so later reinitializations use the
            // latest report.
            m_report = report;
            if (null == activeGroup)
                {
                m_interferencesPanel.Initialize(m_report, null);
                ClearElementInfo();
                ClearDisplay();
                m_viewerState.Initialize(report, null);
                ShowNoResultsMessage("Message_NoResultsProcessJob");
                Enabled = false;
                return false;
                }

            Enabled = true;
            // Subscribing to the group first means child-group and child-result events from it
            // reach this control from here on.
            SetActiveGroup(activeGroup);
            m_viewerState.Initialize(report, activeGroup);
            m_interferencesPanel.Initialize(report, activeGroup);
            int childGroupCount = activeGroup.GetChildGroups().Count;
            int childResultCount = activeGroup.GetChildResults().Count;
            // Counts only direct children: a group with 2 empty child groups and 0 results gives
            // 2, so the list is shown even though nothing can be drawn.
            ItemCount = childGroupCount + childResultCount;
            if (ItemCount > 0)
                {
                HideNoResultsMessage();
                }
            else
                {
                ClearDisplay();
                ClearElementInfo();
                // The view root gets the "no results found" message, any subgroup the "no results
                // in selected group" message.
                if (activeGroup.IsViewRoot())
                    {
                    ShowNoResultsMessage("Message_NoResultsFound");
                    }
                else
                    {
                    ShowNoResultsMessage("Message_NoResultsInSelectedGroup");
                    }
                }
            return true;
            }

        private void UpdateResultsListPanel ()
            {
            m_interferencesPanel.FullRefresh();
            }

        /// <summary>
        /// Refreshes the whole list first, then re-evaluates the View Markup enablement and preview
        /// and the Create Markup enablement.
        /// </summary>
        public void UpdateMarkupFields ()
            {
            UpdateResultsListPanel();
            m_viewerState.ViewMarkup.UpdateEnabled();
            m_viewerState.ViewMarkup.UpdateMarkupPreview();
            m_viewerState.CreateMarkup.UpdateEnabled();
            }
        
        /// <summary>
        /// Returns early for the same instance so handlers are never attached twice; otherwise
        /// moves all four handlers from the old group to the new one. The new group must not be
        /// null, which Initialize ensures.
        /// </summary>
        private void SetActiveGroup (InterferenceResultGroup activeGroup)
            {
            if (m_activeGroup == activeGroup)
                {
                return;
                }

            if (null != m_activeGroup)
                {
                m_activeGroup.AddedChildGroups       -= new GroupEventHandler(activeGroup_AddedChildGroups);
                m_activeGroup.RemovedChildGroups     -= new GroupEventHandler(activeGroup_RemovedChildGroups);
                m_activeGroup.AddedChildResults      -= new ResultEventHandler(activeGroup_AddedChildResults);
                m_activeGroup.RemovedChildResults    -= new ResultEventHandler(activeGroup_RemovedChildResults);
                }

            activeGroup.AddedChildGroups    += new GroupEventHandler(activeGroup_AddedChildGroups);
            activeGroup.RemovedChildGroups  += new GroupEventHandler(activeGroup_RemovedChildGroups);
            activeGroup.AddedChildResults   += new ResultEventHandler(activeGroup_AddedChildResults);
            activeGroup.RemovedChildResults += new ResultEventHandler(activeGroup_RemovedChildResults);
            m_activeGroup = activeGroup;
            }

        /// <summary>
        /// Returns false without touching the list when no group is active; otherwise the list
        /// decides the result. Callers pass null for whichever of the two lists they do not use.
        /// </summary>
        public bool SelectResults (IList<InterferenceResultGroup> groups, IList<InterferenceResult> clashes)
            {
            if (null == m_activeGroup)
                {
                return false;
                }
            return m_interferencesPanel.SelectResults(groups, clashes);
            }

        /// <summary>
        /// Selecting the view root picks the first item, while inside a subgroup everything is
        /// selected; nothing happens when the group has no items.
        /// </summary>
        public void SelectDefault ()
            {
            if (ItemCount == 0)
                {
                return;
                }
            if (m_activeGroup.IsViewRoot())
                {
                m_interferencesPanel.SelectFirst();
                }
            else
                {
                m_interferencesPanel.SelectAll();
                }
            }
        #endregion

        #region Dump
        /// <summary>
        /// Shows a modeless dialog listing the dump of each direct child group and clash of the
        /// active group.
        /// </summary>
        public void Dump ()
            {
            DumpDialog dumpDialog = DumpDialog.CreateInstance(null);
            dumpDialog.Text = Utility.GetLocalizedString("DumpDialog_Title");
            DumpActiveGroup(dumpDialog);
            dumpDialog.Show();
            }

        /// <summary>
        /// Writes two sections, Groups then Clashes, each under a header line; every child is
        /// dumped into its own StringWriter with an empty indent and a blank line after it. With no
        /// active group the dialog stays empty.
        /// </summary>
        private void DumpActiveGroup (DumpDialog dumpDialog)
            {
            if (null == m_activeGroup)
                {
                return;
                }

            dumpDialog.AppendText(Environment.NewLine);
            dumpDialog.AppendText("Groups");
            dumpDialog.AppendText(Environment.NewLine);
            dumpDialog.AppendText("================================");
            dumpDialog.AppendText(Environment.NewLine);
            ReadOnlyInterferenceResultGroupCollection childGroups = m_activeGroup.GetChildGroups();
            foreach (InterferenceResultGroup group in childGroups)
                {
                System.IO.StringWriter writer = new System.IO.StringWriter();
                group.Dump(writer, "");
                writer.WriteLine();
                dumpDialog.AppendText(writer.ToString());
                }

            dumpDialog.AppendText(Environment.NewLine);
            dumpDialog.AppendText("Clashes");
            dumpDialog.AppendText(Environment.NewLine);
            dumpDialog.AppendText("================================");
            dumpDialog.AppendText(Environment.NewLine);

            ReadOnlyInterferenceResultCollection childResults = m_activeGroup.GetChildResults();
            foreach (InterferenceResult result in childResults)
                {
                System.IO.StringWriter writer = new System.IO.StringWriter();
                result.Dump(writer, "");
                writer.WriteLine();
                dumpDialog.AppendText(writer.ToString());
                }
            }
        #endregion


        #region Create Markup

        void CreateMarkup_OnEnabled(object sender, EventArgs e)
            {
            m_createMarkupButton.Enabled = m_viewerState.CreateMarkup.Enabled;
            }

        void CreateMarkup_OnToolTipChanged(object sender, EventArgs e)
            {
            m_createMarkupButton.ToolTipText = m_viewerState.CreateMarkup.ToolTipText;
            }

        /// <summary>
        /// A new markup refreshes the list and re-evaluates both markup operations.
        /// </summary>
        void CreateMarkup_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            UpdateMarkupFields();
            }

        /// <summary>
        /// Clicks only ask the operation to run; the button state is changed later by the
        /// operation's own events.
        /// </summary>
        void CreateMarkupButton_Click(object sender, EventArgs e)
            {
            m_viewerState.CreateMarkup.Do(new ViewerOperationArgs());
            }

        #endregion

        #region View Markup

        void ViewMarkup_OnEnabled(object sender, EventArgs e)
            {
            m_viewMarkupButton.Enabled = m_viewerState.ViewMarkup.Enabled;
            }

        void ViewMarkup_OnToolTipChanged(object sender, EventArgs e)
            {
            m_viewMarkupButton.ToolTipText = m_viewerState.ViewMarkup.ToolTipText;
            }

        void ViewMarkupButton_Click(object sender, EventArgs e)
            {
            m_viewerState.ViewMarkup.Do(new ViewerOperationArgs());
            }

        #endregion

        #region Activate Parent Group

        void ActivateParentGroup_OnEnabled(object sender, EventArgs e)
            {
            m_upOneLevelButton.Enabled = m_viewerState.ActivateParentGroup.Enabled;
            }

        void ActivateParentGroupButton_Click(object sender, EventArgs e)
            {
            m_viewerState.ActivateParentGroup.Do(new ViewerOperationArgs());
            }
        #endregion

        #region Selection Set

        /// <summary>
        /// UpdateEnabled runs first so the Enabled, tooltip and label read on the next lines
        /// reflect the new selection.
        /// </summary>
        void viewerState_OnSelectionSetChanged(object sender, EventArgs e)
            {
            m_viewerState.RemoveSelection.UpdateEnabled();

            m_removeSelectionButton.Enabled = m_viewerState.RemoveSelection.Enabled;
            m_removeSelectionButton.ToolTipText = m_viewerState.RemoveSelection.ToolTipText;
            m_removeSelectionButton.Text = m_viewerState.RemoveSelection.Label;
            }

        /// <summary>
        /// Group events raised during the removal were ignored, so the list is rebuilt once here;
        /// the removed items cannot be reselected, so the default selection is applied.
        /// </summary>
        void RemoveSelection_OnDone (IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            ResumeGroupUpdate();
            Initialize(m_report, m_activeGroup);
            SelectDefault();
            }

        /// <summary>
        /// Unlike the other grouping operations, this refreshes the list, display and element info
        /// without calling Initialize.
        /// </summary>
        void GroupEmpty_OnDone (IViewerOperation<CreateGroupOperationArgs> operation, CreateGroupOperationArgs args)
            {
            UpdateResultsListPanel();
            UpdateDisplay();
            UpdateElementInfo();
            }

        void GroupEmpty_OnEnabled (object sender, EventArgs e)
            {
            m_newGroupButton.Enabled = m_viewerState.GroupEmpty.Enabled;
            }

        /// <summary>
        /// Only raises the event; the child group comes from the operation's arguments, and the new
        /// group is shown once Initialize is called with it.
        /// </summary>
        void ActivateChildGroup_OnDone (IViewerOperation<ActivateChildGroupOperationArgs> operation, ActivateChildGroupOperationArgs args)
            {
            ChildGroupActivated(this, new ActiveGroupChangedEventArgs(m_activeGroup, args.ChildGroup));
            }

        /// <summary>
        /// The parent is read from the group currently shown, before any switch happens.
        /// </summary>
        void ActivateParentGroup_OnDone (IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            InterferenceResultGroup parentGroup = m_activeGroup.Parent;
            ParentGroupActivated(this, new ActiveGroupChangedEventArgs(m_activeGroup, parentGroup));
            }

        void SelectAllResults_OnDone (IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            m_interferencesPanel.SelectAll();
            }

        void removeSelectionButton_Click(object sender, EventArgs e)
            {
            m_viewerState.RemoveSelection.Do(new ViewerOperationArgs()); 
            }

        void newGroupButton_Click(object sender, EventArgs e)
            {
            m_viewerState.GroupEmpty.Do(new CreateGroupOperationArgs()); 
            }

        #endregion

        #region Move To Other Clash

        void MoveToPreviousClash_OnEnabled(object sender, EventArgs e)
            {
            m_previousInterferenceButton.Enabled = m_viewerState.MoveToPreviousClash.Enabled;
            }

        /// <summary>
        /// Nothing is moved when the active group has no items; otherwise the list steps its
        /// selection back by one.
        /// </summary>
        void MoveToPreviousClash_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            if (ItemCount == 0)
                {
                return;
                }
            m_interferencesPanel.SelectPrevious();
            }

        void MoveToPreviousClashButton_Click(object sender, EventArgs e)
            {
            m_viewerState.MoveToPreviousClash.Do(new ViewerOperationArgs());
            }

        void MoveToNextClash_OnEnabled(object sender, EventArgs e)
            {
            m_nextInterferenceButton.Enabled = m_viewerState.MoveToNextClash.Enabled;
            }

        /// <summary>
        /// Same guard as the previous-clash handler, stepping forward instead.
        /// </summary>
        void MoveToNextClash_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            if (ItemCount == 0)
                {
                return;
                }
            m_interferencesPanel.SelectNext();
            }

        void MoveToNextClashButton_Click(object sender, EventArgs e)
            {
            m_viewerState.MoveToNextClash.Do(new ViewerOperationArgs());
            }

        #endregion

        #region Remove All Results

        void RemoveAllResults_OnEnabled(object sender, EventArgs e)
            {
            m_removeAllResultsMenuItem.Enabled = m_viewerState.RemoveAllResults.Enabled;
            }

        void RemoveAllResults_OnToolTipChanged(object sender, EventArgs e)
            {
            m_removeAllResultsMenuItem.ToolTipText = m_viewerState.RemoveAllResults.ToolTipText;
            }

        /// <summary>
        /// Only the viewer and element info are cleared here; the list itself is not reinitialized
        /// by this handler.
        /// </summary>
        void RemoveAllResults_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            ClearDisplay();
            ClearElementInfo();
            }

        void RemoveAllResultsMenuItem_Click(object sender, EventArgs e)
            {
            m_viewerState.RemoveAllResults.Do(new ViewerOperationArgs());
            }

        /// <summary>
        /// The report name fills the localized message template through String.Format; only a Yes
        /// answer returns true.
        /// </summary>
        public static bool UserConfirmRemoveAllResults(string reportName)
            {
            string message = String.Format(Utility.GetLocalizedString("Message_RemoveAllResultsConfirmation"), reportName);
            string caption = Utility.GetLocalizedString("Title_RemoveAllResultsConfirmation");
            DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.None);
            if (result == DialogResult.Yes)
                {
                return true;
                }
            return false;
            }
        #endregion

        #region Settings
        /// <summary>
        /// The first click builds and shows the dialog and subscribes to its Closed event; later
        /// clicks while it is open only bring it to focus.
        /// </summary>
        void Settings_Click (object sender, EventArgs e)
            {
            if (!m_settingsOpen)
                {
                m_displaySettingsForm = new DisplaySettingsDialog(m_viewerState, m_toplevelAddin);
                m_displaySettingsForm.Visible = true;
                m_settingsOpen = true;
                m_displaySettingsForm.Closed += new EventHandler(m_displaySettingsForm_Closed);
                }
            else
                {
                m_displaySettingsForm.Focus();
                }
            }

        /// <summary>
        /// Clearing the flag lets the next Display Settings click build a new dialog.
        /// </summary>
        void m_displaySettingsForm_Closed(object sender, EventArgs e)
            {
            m_settingsOpen = false;
            }

        void ExportResultsToGpsMenuItem_Click (object sender, EventArgs e)
            {
            // Both export items pass an ExportOperationArgs built with null.
            m_viewerState.ExportResultsToGps.Do(new ExportOperationArgs(null));
            }

        void ExportResultsToExcelMenuItem_Click (object sender, EventArgs e)
            {
            m_viewerState.ExportResultsToExcel.Do(new ExportOperationArgs(null));
            }
        #endregion

        #region Create Group
        void CreateGroup_OnBeforeDo (IViewerOperation<CreateGroupOperationArgs> operation, CreateGroupOperationArgs args)
            {
            SuspendGroupUpdate();
            }

        /// <summary>
        /// Group events raised while the groups were built were ignored, so the list is rebuilt
        /// once and the newly created groups are selected.
        /// </summary>
        void CreateGroup_OnDone (IViewerOperation<CreateGroupOperationArgs> operation, CreateGroupOperationArgs args)
            {
            ResumeGroupUpdate();
            Initialize(m_report, m_activeGroup);
            SelectResults(args.NewGroups, null);
            }

        /// <summary>
        /// Cancelling must still clear the flag, or every later group change would be ignored.
        /// </summary>
        void CreateGroup_OnCancelled (IViewerOperation<CreateGroupOperationArgs> operation, CreateGroupOperationArgs args)
            {
            ResumeGroupUpdate();
            }

        void RemoveSelection_OnBeforeDo (IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            SuspendGroupUpdate();
            }

        void RemoveSelection_OnCancelled (IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
            {
            ResumeGroupUpdate();
            }
        #endregion

        #region Export To Excel
        void ExportResultsToExcel_OnEnabled(object sender, EventArgs e)
            {
            m_exportResultsToExcelMenuItem.Enabled = m_viewerState.ExportResultsToExcel.Enabled;
            }
        #endregion

        #region Export To Gps
        void ExportResultsToGps_OnEnabled(object sender, EventArgs e)
            {
            m_exportResultsToGpsMenuItem.Enabled = m_viewerState.ExportResultsToGps.Enabled;
            if (m_exportResultsToGpsMenuItem.Enabled)
                {
                m_exportResultsToGpsMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_ExportToGps_Enabled");
                }
            else
                {
                m_exportResultsToGpsMenuItem.ToolTipText = Utility.GetLocalizedString("ToolTip_Results_ExportToGps_Disabled");
                }
            }
        #endregion

        #region Settings Update
        /// <summary>
        /// From here until the end event, per-setting handlers return without redrawing.
        /// </summary>
        void viewerState_OnBeginMultipleSettingsUpdate (object sender, EventArgs e)
            {
            m_multipleSettingsUpdateInProgress = true;
            }

        /// <summary>
        /// Runs the work the skipped handlers would have done, once: refresh the tool strip, zoom
        /// to the current selection if any, then redraw. The flag is cleared last, so setting
        /// events raised during this refresh are still ignored.
        /// </summary>
        void viewerState_OnEndMultipleSettingsUpdate (object sender, EventArgs e)
            {
            UpdateViewerSettingsToolStrip();

            // Unlike UpdateDisplay, this zoom is not guarded by ItemCount; it runs whenever the
            // list returns a selection set.
            ClashSelectionSet selectionSet = m_interferencesPanel.GetSelectionSet();
            InterferenceViewerSettings settings = m_viewerState.GetSettings();
            if (selectionSet != null)
                {
                InterferenceViewer viewer = CreateViewer();
                viewer.Zoom(selectionSet, settings, false);
                }
            UpdateDisplay();
            m_multipleSettingsUpdateInProgress = false;
            }

        void AnimateTransitions_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void ShowElementA_OnEnabled(object sender, EventArgs e)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            m_showElementAButton.Enabled = m_viewerState.ShowElementA.Enabled;
            }

        void ShowElementA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            m_showElementAButton.Checked = (bool)m_viewerState.ShowElementA.GetValue();
            UpdateDisplay();
            }

        /// <summary>
        /// Writes the negation of the button's current Checked value to the setting;
        /// ShowElementA_OnChanged then sets the check mark from the setting.
        /// </summary>
        void ShowElementAButton_Click(object sender, EventArgs e)
            {
            m_viewerState.ShowElementA.SetValue(!m_showElementAButton.Checked);
            }

        void ShowElementB_OnEnabled(object sender, EventArgs e)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            m_showElementBButton.Enabled = m_viewerState.ShowElementB.Enabled;
            }

        void ShowElementB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            m_showElementBButton.Checked = (bool)m_viewerState.ShowElementB.GetValue();
            UpdateDisplay();
            }

        /// <summary>
        /// Same toggle as element A: the setting, not the click, decides the check mark afterwards.
        /// </summary>
        void ShowElementBButton_Click(object sender, EventArgs e)
            {
            m_viewerState.ShowElementB.SetValue(!m_showElementBButton.Checked);
            }

        /// <summary>
        /// The ToggleOthers operation decides the next mode; the tool strip shows the result once
        /// the settings change.
        /// </summary>
        void toggleOthersSplitButton_ButtonClick(object sender, EventArgs e)
            {
            m_viewerState.ToggleOthers.Do(new ViewerOperationArgs());
            }

        /// <summary>
        /// Sets both Hide flags inside one batch so the viewer redraws once. The mapping is the
        /// reverse of UpdateViewerSettingsToolStrip: Show Elements hides both, Show Surroundings
        /// hides only the background, and any other item, in practice Show Others, hides neither.
        /// </summary>
        void toggleOthersDropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
            {
            m_viewerState.BeginMultipleSettingsUpdate();
            if (e.ClickedItem == m_showElementsButton)
                {
                m_viewerState.HideSurroundings.SetValue(true);
                m_viewerState.HideBackground.SetValue(true);
                }
            else if (e.ClickedItem == m_showSurroundingsButton)
                {
                m_viewerState.HideSurroundings.SetValue(false);
                m_viewerState.HideBackground.SetValue(true);
                }
            else
                {
                m_viewerState.HideSurroundings.SetValue(false);
                m_viewerState.HideBackground.SetValue(false);
                }
            m_viewerState.EndMultipleSettingsUpdate();
            }

        /// <summary>
        /// The mode icon and check marks depend on this flag, so the tool strip is refreshed before
        /// the redraw.
        /// </summary>
        void HideBackground_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateViewerSettingsToolStrip();
            UpdateDisplay();
            }

        /// <summary>
        /// Enablement of the three-way choice follows HideBackground.Enabled, so only the tool
        /// strip needs refreshing, not the viewer.
        /// </summary>
        void HideBackground_OnEnabled(object sender, EventArgs e)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateViewerSettingsToolStrip();
            }

        void HideSurroundings_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateViewerSettingsToolStrip();
            UpdateDisplay();
            }

        void PointCloudSettings_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void ColorA_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void ColorB_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void TransparencyA_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void TransparencyB_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        /// <summary>
        /// Changes the zoom without a full redraw: when a selection set exists, the viewer is
        /// created if needed and zoomed with the new settings.
        /// </summary>
        void ZoomExtent_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }

            ClashSelectionSet selectionSet = m_interferencesPanel.GetSelectionSet();
            InterferenceViewerSettings settings = m_viewerState.GetSettings();
            if (selectionSet != null)
                {
                InterferenceViewer viewer = CreateViewer();
                viewer.Zoom(selectionSet, settings, true);
                }
            }

        /// <summary>
        /// Subscribed to the NeighborhoodExtent setting; it only redraws.
        /// </summary>
        void HighlightPercentage_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void ExcludeOccludingElements_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }

        void ZoomOnlySelectedView_OnChanged (IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
            if (m_multipleSettingsUpdateInProgress)
                {
                return;
                }
            UpdateDisplay();
            }
        #endregion

        #region Element Info Panel
        /// <summary>
        /// Adds an element A property to the results grid; the two identifier strings are passed
        /// through as given and the column caption comes from the "Text_ElementA" localization key.
        /// </summary>
        private void AddPropertyAToGrid(IECPropertyValue propertyValue)
            {
            m_interferencesPanel.AddPropertyToGrid(propertyValue, "ClashHasElementA", "ElementA", Utility.GetLocalizedString("Text_ElementA"));
            }

        /// <summary>
        /// Same as the element A callback, using the element B identifiers and caption.
        /// </summary>
        private void AddPropertyBToGrid(IECPropertyValue propertyValue)
            {
            m_interferencesPanel.AddPropertyToGrid(propertyValue, "ClashHasElementB", "ElementB", Utility.GetLocalizedString("Text_ElementB"));
            }

        void dumpFileMenuItem_Click(object sender, System.EventArgs e)
            {
            Dump();
            }
        #endregion
        #region Results Panel
        /// <summary>
        /// Puts the shared right-click items at the top of the list's context menu. Inserting in
        /// reverse order at index 0 keeps their order: items A, B, C are inserted as C, then B,
        /// then A, giving A, B, C ahead of the existing entries.
        /// </summary>
        void resultsListPanel_RightClickMenuRequested(object sender, MenuEventArgs e)
            {
            List<ToolStripItem> menuItems = m_rightClickMenu.MenuItems;
            e.ContextMenu.Enabled = true;
            for(int i=menuItems.Count-1;i>=0;i--)
                {
                e.ContextMenu.Items.Insert(0, menuItems[i]);
                }
            // When a column was clicked, a separator is inserted right after the shared items, at
            // index menuItems.Count, to divide them from the entries already present.
            if (e.ColumnIndex >= 0)
                {
                e.ContextMenu.Items.Insert(menuItems.Count, new ToolStripSeparator());
                }
            }

        /// <summary>
        /// Re-raises only when someone subscribed, with this control as sender and the original
        /// arguments.
        /// </summary>
        void interferencesPanel_ClashPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs e)
            {
            if (null != ClashPropertyValueChanged)
                {
                ClashPropertyValueChanged(this, e);
                }
            }

        void interferencesPanel_GroupPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs e)
            {
            if(null != GroupPropertyValueChanged)
                {
                GroupPropertyValueChanged(this, e);
                }
            }

        /// <summary>
        /// The state receives the new selection first so the settings and operation enablement used
        /// by the redraw and element info see it; then the viewer and element info are refreshed.
        /// </summary>
        void interferencesPanel_SelectionChanged(object sender, System.EventArgs e)
            {
            ClashSelectionSet selectionSet = m_interferencesPanel.GetSelectionSet();
            m_viewerState.SetSelectionSet(selectionSet);
            UpdateDisplay();
            UpdateElementInfo();
            if (selectionSet.Count > 0) // Make sure that that the item is not an empty group and display a warning message
                {
                InterferenceResult[] results = selectionSet.GetAllNestedClashes();
                if (results.Length == 0)
                    {
                    Utility.ShowWarningMessage("Message_NoResultsInSelectedGroup", null);
                    }
                }
            }

        /// <summary>
        /// The move raises group events that would each reinitialize the list, so updates are
        /// suspended around it. One Initialize follows, then the drop target group is selected.
        /// </summary>
        void interferencesPanel_DragAndDropCompleted(object sender, DragAndDropEventArgs e)
            {
            SuspendGroupUpdate();
            e.DraggedSelectionSet.AddToGroup(e.DroppedTargetGroup);
            ResumeGroupUpdate();
            Initialize(m_report, m_activeGroup);
            List<InterferenceResultGroup> targetGroups = new List<InterferenceResultGroup>();
            targetGroups.Add(e.DroppedTargetGroup);
            SelectResults(targetGroups, null);
            }

        #endregion
        #region Element Info Group Panel
        /// <summary>
        /// Fires on both opening and closing; closing only clears the panel, because
        /// UpdateElementInfo returns early while it is closed.
        /// </summary>
        void elementInfoGroupPanel_GroupDisplayStateChanged(GroupPanel sender, GroupDisplayStateChangedEventArgs args)
            {
            UpdateElementInfo();
            }

        #endregion
        #region Active Group

        /// <summary>
        /// Each of the four active-group handlers returns at once while updates are suspended;
        /// otherwise it rebuilds the list. Added items are then selected, while removals fall back
        /// to the default selection.
        /// </summary>
        void activeGroup_AddedChildGroups(object sender, GroupEventArgs args)
            {
            if (true == m_suspendGroupUpdate)
                {
                return;
                }

            Initialize(m_report, m_activeGroup);
            SelectResults(args.Groups, null);
            }

        void activeGroup_RemovedChildGroups(object sender, GroupEventArgs args)
            {
            if (true == m_suspendGroupUpdate)
                {
                return;
                }

            Initialize(m_report, m_activeGroup);
            SelectDefault();
            }

        void activeGroup_AddedChildResults(object sender, ResultEventArgs args)
            {
            if (true == m_suspendGroupUpdate)
                {
                return;
                }

            Initialize(m_report, m_activeGroup);
            SelectResults(null, args.Results);
            }

        void activeGroup_RemovedChildResults(object sender, ResultEventArgs args)
            {
            if (true == m_suspendGroupUpdate)
                {
                return;
                }

            Initialize(m_report, m_activeGroup);
            SelectDefault();
            }
        #endregion
        }
    }
