/*
 * Holds the clash viewer's current report, active result group and selection set, and exposes a
 * fixed set of setting accessors and operation objects built around that state. Each accessor and
 * operation subscribes to the private OnViewerStateChanged event in its base constructor. Whenever
 * Initialize, SetSelectionSet or an accessor's SetValue raises that event, every subscriber
 * recomputes its Enabled flag, and operations also recompute their tooltip. Settings are read and
 * written through one shared InterferenceViewerSettings object. Operations run through
 * ViewerOperation.Do, which gates on Enabled, allows cancellation, calls _Do, raises OnDone and
 * then refreshes Enabled.
 */
using System;
using System.CodeDom;

using System.Windows.Forms;
using Bentley.Interop.MicroStationDGN;
using Bentley.MicroStation;

using DTransform = System.Drawing.Drawing2D.Matrix;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Owns the InterferenceViewerSettings instance and disposes it. Subscribers are added in
    /// construction order, settings before operations, so on each state change the accessors update
    /// before the operations do.
    /// </summary>
    internal class ViewerState : IDisposable
    {
        ////////////////////////////////
        // Settings
        ////////////////////////////////

        InterferenceViewerSettings m_settings;

        /// <summary>
        /// One accessor per view option, each wrapping a property of m_settings. All are created in
        /// InitializeSettings before any operation exists, because operation constructors already
        /// evaluate their enabled state.
        /// </summary>
        ViewerState.ShowElementASetting m_ShowElementA;
        ViewerState.ShowElementBSetting m_ShowElementB;
        ViewerState.HideBackgroundSetting m_HideBackground;
        ViewerState.HideSurroundingsSetting m_HideSurroundings;
        ViewerState.AnimateTransitionsSetting m_AnimateTransitions;
        
        /// <summary>
        /// Accessors bound to InterferenceType.Hard at construction; their type never changes
        /// afterwards.
        /// </summary>
        ViewerState.ColorASetting m_HardColorA;
        ViewerState.ColorBSetting m_HardColorB;
        ViewerState.TransparencyASetting m_HardTransparencyA;
        ViewerState.TransparencyBSetting m_HardTransparencyB;

        /// <summary>
        /// Same as the Hard group, but bound to InterferenceType.Clearance.
        /// </summary>
        ViewerState.ColorASetting m_ClearanceColorA;
        ViewerState.ColorBSetting m_ClearanceColorB;
        ViewerState.TransparencyASetting m_ClearanceTransparencyA;
        ViewerState.TransparencyBSetting m_ClearanceTransparencyB;

        /// <summary>
        /// Typed as the base accessor classes but holding the Current* subclasses, whose
        /// interference type follows the first selected nested clash and is recomputed on every
        /// state change.
        /// </summary>
        ViewerState.ColorASetting m_CurrentColorA;
        ViewerState.ColorBSetting m_CurrentColorB;
        ViewerState.TransparencyASetting m_CurrentTransparencyA;
        ViewerState.TransparencyBSetting m_CurrentTransparencyB;

        /// <summary>
        /// Point cloud accessors read and write global point cloud values in the settings, not
        /// per-interference-type values.
        /// </summary>
        ViewerState.PointCloudNoClashColorSetting m_PointCloudNoClashColor;
        ViewerState.PointCloudNoClashTransparencySetting m_PointCloudNoClashTransparency;
        ViewerState.PointCloudClashWeightSetting m_PointCloudClashWeight;
        ViewerState.PointCloudNoClashColorEnabledSetting m_PointCloudNoClashColorEnabled;

        /// <summary>
        /// Zoom accessors are enabled at construction, and every state change sets them enabled
        /// again.
        /// </summary>
        ViewerState.ZoomExtentSetting m_ZoomExtent;
        ViewerState.NeighborhoodExtentSetting m_NeighborhoodExtent;
        ViewerState.ExcludeOccludingElementsSetting m_ExcludeOccludingElements;
        ViewerState.ZoomOnlySelectedViewSetting m_ZoomOnlySelectedView;

        /// <summary>
        /// Returns the live settings object itself, or null after Dispose. Changes made directly on
        /// it do not go through any accessor, so no OnChanged or state-changed events are raised
        /// for them.
        /// </summary>
        internal InterferenceViewerSettings GetSettings() { return m_settings; }

        ////////////////////////////////
        // Operations
        ////////////////////////////////

        ViewerState.CreateMarkupOperation m_CreateMarkup;
        /// <summary>
        /// Operation objects are created once in InitializeOperations and exposed through read-only
        /// properties, so UI bindings can hold them for the viewer's lifetime.
        /// </summary>
        ViewerState.ViewMarkupOperation m_ViewMarkup;

        ViewerState.AddToSelectionSetOperation m_AddToSelectionSet;
        ViewerState.AddToNamedGroupOperation m_AddToNamedGroup;

        ViewerState.MoveToPreviousClashOperation m_MoveToPreviousClash;
        ViewerState.MoveToNextClashOperation m_MoveToNextClash;
        ViewerState.RemoveAllResultsOperation m_RemoveAllResults;

        ViewerState.ExportResultsToExcelOperation m_ExportResultsToExcel;
        ViewerState.ExportResultsToGpsOperation m_ExportResultsToGps;

        ViewerState.CreateGroupOperation m_CreateGroup;
        ViewerState.GroupEmptyOperation m_GroupEmpty;
        ViewerState.GroupSelectionOperation m_GroupSelection;
        /// <summary>
        /// The three GroupByElement instances share one class and differ only in the grouping
        /// option passed at construction.
        /// </summary>
        ViewerState.GroupByElementOperation m_GroupByElementA;
        ViewerState.GroupByElementOperation m_GroupByElementB;
        ViewerState.GroupByElementOperation m_GroupByElementAB;
        ViewerState.RemoveSelectionOperation m_RemoveSelection;

        ViewerState.ActivateChildGroupOperation m_ActivateChildGroup;
        ViewerState.ActivateParentGroupOperation m_ActivateParentGroup;
        ViewerState.SelectAllResultsOperation m_SelectAllResults;
        ViewerState.AddSelectionToGroupOperation m_AddSelectionToGroup;
        ViewerState.ToggleOthersOperation m_ToggleOthers;

        ////////////////////////////////
        // Constructor
        ////////////////////////////////

        internal ViewerState()
        {
            // Order matters here. Operation constructors call _GetEnabled immediately, and some
            // read m_settings (ToggleOthers), so the settings and accessors must exist first.
            InitializeSettings(new InterferenceViewerSettings());
            InitializeOperations();
        }

        private void InitializeSettings(InterferenceViewerSettings settings)
        {
            m_settings = settings;

            // Enforces the rule that no state may have both elements hidden while the background
            // is also hidden. Example: ShowElementA false, ShowElementB false and HideBackground
            // true comes out with HideBackground false. The ShowElement accessors rely on this
            // rule when they lock their toggles.
            if (!m_settings.ShowElementA && !m_settings.ShowElementB && m_settings.HideBackground)
                m_settings.HideBackground = false;

            // m_selectionSet is still null at this point, so every InitializeEnabled that checks
            // GetSelectedCount starts disabled until a selection arrives.
            m_ShowElementA = new ShowElementASetting(this);
            m_ShowElementB = new ShowElementBSetting(this);
            m_HideSurroundings = new HideSurroundingsSetting(this);
            m_HideBackground = new HideBackgroundSetting(this);
            m_AnimateTransitions = new AnimateTransitionsSetting(this);

            m_HardColorA = new ColorASetting(this, InterferenceType.Hard);
            m_HardColorB = new ColorBSetting(this, InterferenceType.Hard);
            m_HardTransparencyA = new TransparencyASetting(this, InterferenceType.Hard);
            m_HardTransparencyB = new TransparencyBSetting(this, InterferenceType.Hard);

            m_ClearanceColorA = new ColorASetting(this, InterferenceType.Clearance);
            m_ClearanceColorB = new ColorBSetting(this, InterferenceType.Clearance);
            m_ClearanceTransparencyA = new TransparencyASetting(this, InterferenceType.Clearance);
            m_ClearanceTransparencyB = new TransparencyBSetting(this, InterferenceType.Clearance);

            // Must follow the Hard and Clearance assignments above. Each Current constructor
            // subscribes to state.HardColorA and the related properties, and those properties
            // would still be null if created later, making the += throw.
            m_CurrentColorA = new CurrentColorASetting(this);
            m_CurrentColorB = new CurrentColorBSetting(this);
            m_CurrentTransparencyA = new CurrentTransparencyASetting(this);
            m_CurrentTransparencyB = new CurrentTransparencyBSetting(this);

            // These use the base constructors that take no type, so they take part in the
            // selection-driven type update, although their get and set ignore the type.
            m_PointCloudNoClashTransparency = new PointCloudNoClashTransparencySetting(this);
            m_PointCloudClashWeight = new PointCloudClashWeightSetting(this);
            m_PointCloudNoClashColor = new PointCloudNoClashColorSetting(this);
            m_PointCloudNoClashColorEnabled = new PointCloudNoClashColorEnabledSetting(this);

            m_ZoomExtent = new ZoomExtentSetting(this);
            m_NeighborhoodExtent = new NeighborhoodExtentSetting(this);
            m_ExcludeOccludingElements = new ExcludeOccludingElementsSetting(this);
            m_ZoomOnlySelectedView = new ZoomOnlySelectedViewSetting(this);
        }

        private void InitializeOperations()
        {
            // Each constructor runs UpdateEnabled from the base class, so with no report or
            // selection yet, most operations start disabled and have their disabled tooltip
            // already set.
            m_CreateMarkup = new CreateMarkupOperation(this);
            m_ViewMarkup = new ViewMarkupOperation(this);

            m_AddToSelectionSet = new AddToSelectionSetOperation(this);
            m_AddToNamedGroup = new AddToNamedGroupOperation(this);

            m_MoveToPreviousClash = new MoveToPreviousClashOperation(this);
            m_MoveToNextClash = new MoveToNextClashOperation(this);
            m_RemoveAllResults = new RemoveAllResultsOperation(this);
            // Sets its Label and ToolTipText after the base constructor has already evaluated
            // _GetEnabled against the current settings.
            m_ToggleOthers = new ToggleOthersOperation(this);

            m_ExportResultsToExcel = new ExportResultsToExcelOperation(this);
            m_ExportResultsToGps = new ExportResultsToGpsOperation(this);
            
            m_CreateGroup = new CreateGroupOperation(this);
            m_GroupEmpty = new GroupEmptyOperation(this);
            m_GroupSelection = new GroupSelectionOperation(this);
            // ElementA, ElementB and ElementBoth select which side of a clash the resulting group
            // is formed around.
            m_GroupByElementA = new GroupByElementOperation(this, InterferenceGroupingOptions.ElementA);
            m_GroupByElementB = new GroupByElementOperation(this, InterferenceGroupingOptions.ElementB);
            m_GroupByElementAB = new GroupByElementOperation(this, InterferenceGroupingOptions.ElementBoth);

            m_RemoveSelection = new RemoveSelectionOperation(this);

            m_ActivateChildGroup = new ActivateChildGroupOperation(this);
            m_ActivateParentGroup = new ActivateParentGroupOperation(this);
            m_SelectAllResults = new SelectAllResultsOperation(this);
            m_AddSelectionToGroup = new AddSelectionToGroupOperation(this);
        }

        /// <summary>
        /// Can be called more than once; a second call finds m_settings null and does nothing.
        /// Accessor and operation subscriptions on the state event are left in place.
        /// </summary>
        public void Dispose()
        {
            if (m_settings != null)
            {
                m_settings.Dispose();
                m_settings = null;
            }
        }

        /// <summary>
        /// Each property returns the same instance on every call, so event subscriptions made on it
        /// stay valid.
        /// </summary>
        internal ShowElementASetting ShowElementA { get { return m_ShowElementA; } }
        internal ShowElementBSetting ShowElementB { get { return m_ShowElementB; } }
        internal HideBackgroundSetting HideBackground { get { return m_HideBackground; } }
        internal HideSurroundingsSetting HideSurroundings { get { return m_HideSurroundings; } }
        internal AnimateTransitionsSetting AnimateTransitions { get { return m_AnimateTransitions; } }

        internal ColorASetting HardColorA { get { return m_HardColorA; } }
        internal ColorBSetting HardColorB { get { return m_HardColorB; } }
        internal TransparencyASetting HardTransparencyA { get { return m_HardTransparencyA; } }
        internal TransparencyBSetting HardTransparencyB { get { return m_HardTransparencyB; } }

        internal ColorASetting ClearanceColorA { get { return m_ClearanceColorA; } }
        internal ColorBSetting ClearanceColorB { get { return m_ClearanceColorB; } }
        internal TransparencyASetting ClearanceTransparencyA { get { return m_ClearanceTransparencyA; } }
        internal TransparencyBSetting ClearanceTransparencyB { get { return m_ClearanceTransparencyB; } }

        /// <summary>
        /// These return the Current* subclass instances through their base types; values read
        /// through them depend on the selection at the time of the call.
        /// </summary>
        internal ColorASetting CurrentColorA { get { return m_CurrentColorA; } }
        internal ColorBSetting CurrentColorB { get { return m_CurrentColorB; } }
        internal TransparencyASetting CurrentTransparencyA { get { return m_CurrentTransparencyA; } }
        internal TransparencyBSetting CurrentTransparencyB { get { return m_CurrentTransparencyB; } }

        internal PointCloudNoClashColorSetting PointCloudNoClashColor { get { return m_PointCloudNoClashColor; } }
        internal PointCloudNoClashTransparencySetting PointCloudNoClashTransparency { get { return m_PointCloudNoClashTransparency; } }
        internal PointCloudClashWeightSetting PointCloudClashWeight { get { return m_PointCloudClashWeight; } }
        internal PointCloudNoClashColorEnabledSetting PointCloudNoClashColorEnabled { get { return m_PointCloudNoClashColorEnabled; } }

        internal ZoomExtentSetting ZoomExtent { get { return m_ZoomExtent; } }
        internal NeighborhoodExtentSetting NeighborhoodExtent { get { return m_NeighborhoodExtent; } }
        internal ExcludeOccludingElementsSetting ExcludeOccludingElements { get { return m_ExcludeOccludingElements; } }
        internal ZoomOnlySelectedViewSetting ZoomOnlySelectedView { get { return m_ZoomOnlySelectedView; } }

        ////////////////////////////////
        // State
        ////////////////////////////////

        InterferenceJob m_job;
        /// <summary>
        /// m_report and m_job are set by Initialize. RemoveAllResults reads m_job.Name only after
        /// checking that m_report is non-null.
        /// </summary>
        InterferenceReport m_report;

        /// <summary>
        /// m_clashes and m_groups are the direct children of m_activeGroup. Initialize sets both
        /// together when there is an active group and leaves both null otherwise; GetCount depends
        /// on this pairing.
        /// </summary>
        InterferenceResultGroup m_activeGroup;
        ReadOnlyInterferenceResultCollection m_clashes;
        ReadOnlyInterferenceResultGroupCollection m_groups;
        ClashSelectionSet m_selectionSet;

        /// <summary>
        /// Replaces the report and the active group and drops the selection. The cleared selection
        /// raises only OnViewerStateChanged, not OnSelectionSetChanged, so selection listeners are
        /// not told here.
        /// </summary>
        internal void Initialize(InterferenceReport report, InterferenceResultGroup activeGroup)
        {
            m_report = report;
            m_activeGroup = activeGroup;

            m_clashes = null;
            m_groups = null;
            m_selectionSet = null;

            // Only a non-null report replaces m_job; with a null report the job from the earlier
            // call stays in place.
            if (m_report != null)
                m_job = m_report.Job;
            if (m_activeGroup != null)
            {
                m_clashes = m_activeGroup.GetChildResults();
                m_groups = m_activeGroup.GetChildGroups();
            }

            // Raised once after all fields are updated, so every accessor and operation recomputes
            // its enabled state against consistent data.
            if (OnViewerStateChanged != null)
                OnViewerStateChanged(this, new EventArgs());
        }

        /// <summary>
        /// Counts direct children only, clashes plus subgroups. Example: an active group with 3
        /// clashes and 2 subgroups gives 5. With no active group it returns 0 without touching the
        /// collections.
        /// </summary>
        internal int GetCount()
        {
            if (m_activeGroup == null)
                return 0;

            return m_clashes.Count + m_groups.Count;
        }

        internal InterferenceResultGroup ActiveGroup
        {
            get { return m_activeGroup; }
        }

        internal InterferenceJob Job
        {
            get { return m_job; }
        }

        /// <summary>
        /// Compares by reference, so passing the same set object again raises nothing, even if its
        /// contents changed. OnSelectionSetChanged fires before OnViewerStateChanged, so selection
        /// handlers run while accessors and operations still hold their old Enabled values.
        /// </summary>
        internal void SetSelectionSet(ClashSelectionSet selectionSet)
        {
            if (m_selectionSet == selectionSet)
                return;

            m_selectionSet = selectionSet;
            if (OnSelectionSetChanged != null)
                OnSelectionSetChanged(this, new EventArgs());
            if (OnViewerStateChanged != null)
                OnViewerStateChanged(this, new EventArgs());
        }

        /// <summary>
        /// Returns the length of GetAllNestedClashes, whereas GetSelectedCount uses the set's own
        /// Count; the two can differ when groups are selected. The color, transparency and
        /// clash-based operations gate on this nested count.
        /// </summary>
        private int GetSelectedNestedCount()
        {
            if (m_selectionSet == null)
                return 0;
            return m_selectionSet.GetAllNestedClashes().Length;
        }

        /// <summary>
        /// Returns null rather than an empty array when there is no selection. Callers are reached
        /// only after a nested count check or the Enabled gate.
        /// </summary>
        private InterferenceResult[] GetSelectedNestedClashes()
        {
            if (m_selectionSet == null)
                return null;
            return m_selectionSet.GetAllNestedClashes();
        }

        /// <summary>
        /// Count of items held directly in the selection set. The show/hide accessors and the group
        /// operations gate on this count.
        /// </summary>
        internal int GetSelectedCount()
        {
            if (m_selectionSet == null)
                return 0;
            return m_selectionSet.Count;
        }

        ////////////////////////////////
        // API surface
        ////////////////////////////////

        internal CreateMarkupOperation CreateMarkup { get { return m_CreateMarkup; } }
        /// <summary>
        /// Operation properties follow the same pattern as the setting properties: fixed instances
        /// created once at construction.
        /// </summary>
        internal ViewMarkupOperation ViewMarkup { get { return m_ViewMarkup; } }

        internal AddToSelectionSetOperation AddToSelectionSet { get { return m_AddToSelectionSet; } }
        internal AddToNamedGroupOperation AddToNamedGroup { get { return m_AddToNamedGroup; } }

        internal MoveToPreviousClashOperation MoveToPreviousClash { get { return m_MoveToPreviousClash; } }
        internal MoveToNextClashOperation MoveToNextClash { get { return m_MoveToNextClash; } }
        internal RemoveAllResultsOperation RemoveAllResults { get { return m_RemoveAllResults; } }

        internal ExportResultsToExcelOperation ExportResultsToExcel { get { return m_ExportResultsToExcel; } }
        internal ExportResultsToGpsOperation ExportResultsToGps { get { return m_ExportResultsToGps; } }

        internal CreateGroupOperation CreateGroup { get { return m_CreateGroup; } }
        internal GroupEmptyOperation GroupEmpty { get { return m_GroupEmpty; } }
        internal GroupSelectionOperation GroupSelection { get { return m_GroupSelection; } }
        internal GroupByElementOperation GroupByElementA { get { return m_GroupByElementA; } }
        internal GroupByElementOperation GroupByElementB { get { return m_GroupByElementB; } }
        internal GroupByElementOperation GroupByElementAB { get { return m_GroupByElementAB; } }
        internal RemoveSelectionOperation RemoveSelection { get { return m_RemoveSelection; } }

        internal ActivateChildGroupOperation ActivateChildGroup { get { return m_ActivateChildGroup; } }
        internal ActivateParentGroupOperation ActivateParentGroup { get { return m_ActivateParentGroup; } }
        internal SelectAllResultsOperation SelectAllResults { get { return m_SelectAllResults; } }
        internal AddSelectionToGroupOperation AddSelectionToGroup { get { return m_AddSelectionToGroup; } }
        internal ToggleOthersOperation ToggleOthers { get { return m_ToggleOthers; } }
  
        ////////////////////////////////
        // Events
        ////////////////////////////////

        private event ViewerStateChangedEventHandler OnViewerStateChanged;
        /// <summary>
        /// Raised only by SetSelectionSet, and only when a different set object is assigned.
        /// </summary>
        internal event EventHandler OnSelectionSetChanged;
        /// <summary>
        /// Begin and End only raise these events; they do not hold back OnViewerStateChanged. Each
        /// SetValue between them still raises it, and listeners decide how to batch the updates.
        /// </summary>
        internal event EventHandler OnBeginMultipleSettingsUpdate;
        internal event EventHandler OnEndMultipleSettingsUpdate;
        internal void BeginMultipleSettingsUpdate() { if (this.OnBeginMultipleSettingsUpdate != null) OnBeginMultipleSettingsUpdate(this, new EventArgs()); }
        internal void EndMultipleSettingsUpdate() { if (this.OnEndMultipleSettingsUpdate != null) OnEndMultipleSettingsUpdate(this, new EventArgs()); }

        ////////////////////////////////
        // Settings Classes
        ////////////////////////////////

        internal abstract class ViewerSettingAccessor : IViewerSettingAccessor
        {
            /// <summary>
            /// The owning state; accessors read m_settings and selection counts through it.
            /// </summary>
            private ViewerState m_state;
            private bool m_enabled; // Defaults to false because enabled is calculated in an overridable method called when the state changes first.
            /// <summary>
            /// Raised only when Enabled actually changes value, not on every recomputation.
            /// </summary>
            protected EventHandler m_OnEnabled;
            /// <summary>
            /// Raised by RaiseChangeEvents with the value that was passed to SetValue.
            /// </summary>
            protected ViewerSettingChangedEventHandler m_OnChanged;

            /// <summary>
            /// Subscribes before the derived constructor body runs. Derived constructors then
            /// compute their initial Enabled, since the state event has not yet fired for them.
            /// </summary>
            protected ViewerSettingAccessor(ViewerState state)
            {
                m_state = state;
                m_state.OnViewerStateChanged += new ViewerStateChangedEventHandler(_OnStateChanged);
            }

            protected abstract object _GetValue();
            protected abstract void _SetValue(object value);
            protected abstract void _OnStateChanged(ViewerState state, EventArgs args);

            protected ViewerState State { get { return m_state; } }

            public object GetValue() { return _GetValue(); }
            /// <summary>
            /// Writes through _SetValue, then raises change events even when the stored value was
            /// already equal. A type check that throws in _SetValue prevents the events, because
            /// the exception leaves before RaiseChangeEvents.
            /// </summary>
            public void SetValue(object value)
            {
                _SetValue(value);
                RaiseChangeEvents(value);
            }

            /// <summary>
            /// Raises this accessor's OnChanged first and then the state-wide event, which makes
            /// every accessor and operation recompute. Current* subclasses call it to relay a
            /// change made through another accessor.
            /// </summary>
            protected void RaiseChangeEvents(object value)
            {
                if (m_OnChanged != null)
                    m_OnChanged(this, new ViewerSettingChangedEventArgs(value));
                if (State.OnViewerStateChanged != null)
                    State.OnViewerStateChanged(State, new EventArgs());
            }

            /// <summary>
            /// The setter is protected, so only the accessor's own enabled rules can change it;
            /// outside code can only observe it through OnEnabled.
            /// </summary>
            public bool Enabled
            {
                get { return m_enabled; }
                protected set
                {
                    if (m_enabled != value)
                    {
                        m_enabled = value;
                        if (m_OnEnabled != null)
                            m_OnEnabled(this, new EventArgs());
                    }
                }
            }

            /// <summary>
            /// Explicit add and remove pass subscriptions straight to the protected delegate
            /// fields, which subclasses can raise directly.
            /// </summary>
            public event EventHandler OnEnabled { add { m_OnEnabled += value; } remove { m_OnEnabled -= value; } }
            public event ViewerSettingChangedEventHandler OnChanged { add { m_OnChanged += value; } remove { m_OnChanged -= value; } }

        } // END ViewerSettingsAccessor class.

        /// <summary>
        /// Enabled only while something is selected, and locked when turning A off could break the
        /// rule enforced in InitializeSettings.
        /// </summary>
        internal class ShowElementASetting : ViewerSettingAccessor
        {
            internal ShowElementASetting(ViewerState state) : base(state) { InitializeEnabled(); }

            /// <summary>
            /// Example: with a selection, ShowElementB false and HideBackground true, this gives
            /// false, because hiding A would leave nothing shown against a hidden background. With
            /// no selection or no settings it is false regardless.
            /// </summary>
            private void InitializeEnabled()
            {
                bool enabled = true;

                InterferenceViewerSettings settings = State.m_settings;
                if (settings == null || State.GetSelectedCount() == 0)
                    enabled = false;
                else if (!settings.ShowElementB && settings.HideBackground)
                    enabled = false; // Can't disable this, as it would cancel out the already-disabled HideBackground option.

                Enabled = enabled;
            }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { InitializeEnabled(); }

            /// <summary>
            /// Returns a boxed bool; callers such as ToggleOthers cast it back with (bool).
            /// </summary>
            protected override object _GetValue() { return State.m_settings.ShowElementA; }

            /// <summary>
            /// Anything other than a bool, including null, throws ApplicationException before any
            /// event fires.
            /// </summary>
            protected override void _SetValue(object value)
            {
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                bool boolValue = (bool)value;

                // The settings property is written only on a real change, but SetValue still
                // raises change events afterwards.
                if (State.m_settings.ShowElementA != boolValue)
                    State.m_settings.ShowElementA = boolValue;
            }

        } // END ShowElementASetting class.

        /// <summary>
        /// Mirror of ShowElementASetting with A and B swapped, under the same rule.
        /// </summary>
        internal class ShowElementBSetting : ViewerSettingAccessor
        {
            internal ShowElementBSetting(ViewerState state) : base(state) { InitializeEnabled(); }

            private void InitializeEnabled()
            {
                bool enabled = true;

                InterferenceViewerSettings settings = State.m_settings;
                // Example: with a selection, ShowElementA false and HideBackground true, this
                // gives false.
                if (settings == null || State.GetSelectedCount() == 0)
                    enabled = false;
                else if (!settings.ShowElementA && settings.HideBackground) 
                    enabled = false; // Can't disable this, as it would cancel out the already-disabled HideBackground option.

                Enabled = enabled;
            }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { InitializeEnabled(); }

            /// <summary>
            /// Reads the live settings value; there is no cached copy in the accessor.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.ShowElementB; }

            protected override void _SetValue(object value)
            {
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                bool boolValue = (bool)value;

                // As with the A side, SetValue raises change events even when this write is
                // skipped.
                if (State.m_settings.ShowElementB != boolValue)
                    State.m_settings.ShowElementB = boolValue;
            }

        } // END ShowElementBSetting class.

        /// <summary>
        /// Enabled only with a selection and at least one element shown. With both hidden, hiding
        /// the surroundings would change nothing visible.
        /// </summary>
        internal class HideSurroundingsSetting : ViewerSettingAccessor
        {
            internal HideSurroundingsSetting(ViewerState state) : base(state) { InitializeEnabled(); }

            private void InitializeEnabled()
            {
                bool enabled = true;

                InterferenceViewerSettings settings = State.m_settings;
                // The same two-step test is used by HideBackgroundSetting and
                // ToggleOthersOperation, so all three enable and disable together.
                if (settings == null || State.GetSelectedCount() == 0)
                    enabled = false;
                else if (!settings.ShowElementA && !settings.ShowElementB) 
                    enabled = false; // Can't disable this, as it would be a no-op.

                Enabled = enabled;
            }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { InitializeEnabled(); }

            /// <summary>
            /// Boxed bool; ToggleOthers reads it through GetValue to choose its next step.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.HideSurroundings; }

            protected override void _SetValue(object value)
            {
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                bool boolValue = (bool)value;

                // The settings property is written only on change; events still fire from
                // SetValue.
                if (State.m_settings.HideSurroundings != boolValue)
                    State.m_settings.HideSurroundings = boolValue;
            }

        } // END HideSurroundingsSetting class.

        /// <summary>
        /// Uses the same enable rule as HideSurroundingsSetting.
        /// </summary>
        internal class HideBackgroundSetting : ViewerSettingAccessor
        {
            internal HideBackgroundSetting(ViewerState state) : base(state) { InitializeEnabled(); }

            private void InitializeEnabled()
            {
                bool enabled = true;

                InterferenceViewerSettings settings = State.m_settings;
                // Example: with a selection and ShowElementA true, this is enabled whatever
                // ShowElementB is.
                if (settings == null || State.GetSelectedCount() == 0)
                    enabled = false;
                else if (!settings.ShowElementA && !settings.ShowElementB) 
                    enabled = false; // Can't disable this, as it would be a no-op.

                Enabled = enabled;
            }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { InitializeEnabled(); }

            protected override object _GetValue() { return State.m_settings.HideBackground; }

            protected override void _SetValue(object value)
            {
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                bool boolValue = (bool)value;

                // A true value written here is the setting InitializeSettings clears when both
                // elements are hidden.
                if (State.m_settings.HideBackground != boolValue)
                    State.m_settings.HideBackground = boolValue;
            }

        } // END HideBackgroundSetting class.

        /// <summary>
        /// Enabled at construction and never recomputed; it does not depend on the selection.
        /// </summary>
        internal class AnimateTransitionsSetting : ViewerSettingAccessor
        {
            internal AnimateTransitionsSetting(ViewerState state) : base(state) { Enabled = true; }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { return; }

            /// <summary>
            /// Boxed bool read from the settings.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.AnimateTransitions; }

            protected override void _SetValue(object value)
            {
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                bool boolValue = (bool)value;

                // Written only on change; SetValue still raises change events.
                if (State.m_settings.AnimateTransitions != boolValue)
                    State.m_settings.AnimateTransitions = boolValue;
            }

        } // END AnimateTransitionsSetting class.

        ////////////////////////////////
        // Color settings
        ////////////////////////////////

        internal abstract class ColorSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// For accessors built with a type this is fixed. For the parameterless constructor it
            /// is replaced on each state change, and until the first change it holds the enum's
            /// default value.
            /// </summary>
            protected InterferenceType m_interferenceType;
            /// <summary>
            /// Set only by the constructors; it decides whether state changes re-derive the
            /// interference type.
            /// </summary>
            private bool m_useCurrentInterferenceType;

            /// <summary>
            /// Fixed-type constructor used by the Hard and Clearance accessors. Enabled is left
            /// false, since no enable rule is applied here.
            /// </summary>
            protected ColorSetting(ViewerState state, InterferenceType type) : base(state)
            {
                m_interferenceType = type;
                m_useCurrentInterferenceType = false;
            }

            /// <summary>
            /// Selection-driven constructor used by the Current* and point cloud accessors.
            /// </summary>
            protected ColorSetting(ViewerState state) : base(state) 
            {
                m_useCurrentInterferenceType = true;
            }

            /// <summary>
            /// Only selection-driven accessors re-derive their type; fixed ones ignore state
            /// changes entirely.
            /// </summary>
            protected override void _OnStateChanged(ViewerState state, EventArgs args)
            {
                if (m_useCurrentInterferenceType)
                    Initialize();
            }

            /// <summary>
            /// Falls back to Hard when there are no settings or no nested clashes selected.
            /// Otherwise it takes the type of the first nested clash. Example: nested clashes
            /// [Clearance, Hard] give Clearance, so a mixed selection follows its first entry.
            /// </summary>
            private void Initialize()
            {
                InterferenceViewerSettings settings = State.m_settings;
                // The count check means the array fetched below is non-null and non-empty, so
                // results[0] is in range.
                if (settings == null || State.GetSelectedNestedCount() == 0)
                {
                    m_interferenceType = InterferenceType.Hard;
                    return;
                }

                InterferenceResult[] results = State.GetSelectedNestedClashes();
                m_interferenceType = results[0].Type;
            }

            /// <summary>
            /// Casts GetValue to System.Drawing.Color, so it suits only accessors that store
            /// colors. ColorUtility performs the conversion to the integer form.
            /// </summary>
            internal int GetIntValue()
            {
                System.Drawing.Color colorObj = (System.Drawing.Color)this.GetValue();
                int colorInt;
                ColorUtility.ConvertColor(out colorInt, colorObj);
                return colorInt;
            }

            /// <summary>
            /// Goes through SetValue rather than _SetValue, so change events fire just as they do
            /// for a Color write.
            /// </summary>
            internal void SetIntValue(int colorInt)
            {
                System.Drawing.Color colorObj;
                ColorUtility.ConvertColor(out colorObj, colorInt);
                this.SetValue(colorObj);
            }
        }

        /// <summary>
        /// Side A color for the accessor's current m_interferenceType.
        /// </summary>
        internal class ColorASetting : ColorSetting
        {
            internal ColorASetting(ViewerState state, InterferenceType type) : base(state, type) { }

            internal ColorASetting(ViewerState state) : base(state) { }

            /// <summary>
            /// For the Current subclass the returned color changes with the selection even when no
            /// setting was written.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.GetColorA(m_interferenceType); }

            /// <summary>
            /// The value must be a System.Drawing.Color; unlike the bool accessors there is no
            /// explicit check, so the cast throws for anything else.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetColorA(m_interferenceType, (System.Drawing.Color)value); }
        }

        /// <summary>
        /// Side B counterpart of ColorASetting.
        /// </summary>
        internal class ColorBSetting : ColorSetting
        {
            internal ColorBSetting(ViewerState state, InterferenceType type) : base(state, type) { }

            internal ColorBSetting(ViewerState state) : base(state) { }

            /// <summary>
            /// Reads side B color for the accessor's current interference type.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.GetColorB(m_interferenceType); }

            /// <summary>
            /// Cast requires a System.Drawing.Color, with no prior type check.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetColorB(m_interferenceType, (System.Drawing.Color)value); }
        }

        /// <summary>
        /// Relays edits made through HardColorA or ClearanceColorA when they match the current
        /// type, so UI bound to the current color sees them. A matching relay raises
        /// OnViewerStateChanged a second time. Writes made through this accessor do not raise the
        /// fixed accessors' OnChanged.
        /// </summary>
        internal class CurrentColorASetting : ColorASetting
        {
            internal CurrentColorASetting(ViewerState state) : base(state) 
            {
                // Subscribes through the state properties, which InitializeSettings has assigned
                // by this point.
                state.HardColorA.OnChanged += new ViewerSettingChangedEventHandler(HardColorA_OnChanged);
                state.ClearanceColorA.OnChanged += new ViewerSettingChangedEventHandler(ClearanceColorA_OnChanged);
            }

            private void ClearanceColorA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Example: the first selected clash is Clearance. A ClearanceColorA edit is
                // relayed, while a HardColorA edit is ignored here.
                if (m_interferenceType == InterferenceType.Clearance)
                    RaiseChangeEvents(args.Value);
            }

            private void HardColorA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays only while the selection's first nested clash is Hard, or while nothing
                // is selected, since Initialize falls back to Hard.
                if (m_interferenceType == InterferenceType.Hard)
                    RaiseChangeEvents(args.Value);
            }
        }

        /// <summary>
        /// Side B counterpart of CurrentColorASetting, with the same relay rules and the same
        /// double state-changed event on a match.
        /// </summary>
        internal class CurrentColorBSetting : ColorBSetting
        {
            internal CurrentColorBSetting(ViewerState state)  : base(state)
            {
                // Needs HardColorB and ClearanceColorB already constructed.
                state.HardColorB.OnChanged += new ViewerSettingChangedEventHandler(HardColorB_OnChanged);
                state.ClearanceColorB.OnChanged += new ViewerSettingChangedEventHandler(ClearanceColorB_OnChanged);
            }

            private void ClearanceColorB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays Clearance B color edits only while the current type is Clearance.
                if (m_interferenceType == InterferenceType.Clearance)
                    RaiseChangeEvents(args.Value);
            }

            private void HardColorB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays Hard B color edits only while the current type is Hard.
                if (m_interferenceType == InterferenceType.Hard)
                    RaiseChangeEvents(args.Value);
            }
        }

        ////////////////////////////////
        // Transparency settings
        ////////////////////////////////

        internal abstract class TransparencySetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Same role as in ColorSetting: fixed for Hard and Clearance accessors, re-derived for
            /// the Current and point cloud ones.
            /// </summary>
            protected InterferenceType m_interferenceType;
            /// <summary>
            /// Set only by the constructors; it decides whether state changes re-derive the type.
            /// </summary>
            private bool m_useCurrentInterferenceType;

            /// <summary>
            /// Fixed-type constructor; state changes never alter the type.
            /// </summary>
            protected TransparencySetting(ViewerState state, InterferenceType type)
                : base(state)
            {
                m_interferenceType = type;
                m_useCurrentInterferenceType = false;
            }

            /// <summary>
            /// Selection-driven constructor; the type is set on the first state change.
            /// </summary>
            protected TransparencySetting(ViewerState state)
                : base(state)
            {
                m_useCurrentInterferenceType = true;
            }

            /// <summary>
            /// Fixed-type accessors leave their type and Enabled untouched on state changes.
            /// </summary>
            protected override void _OnStateChanged(ViewerState state, EventArgs args)
            {
                if (m_useCurrentInterferenceType)
                    Initialize();
            }

            /// <summary>
            /// Same derivation as ColorSetting.Initialize: Hard when nothing is selected, otherwise
            /// the type of the first nested clash.
            /// </summary>
            private void Initialize()
            {
                InterferenceViewerSettings settings = State.m_settings;
                // The nested count check keeps the results[0] access below in range.
                if (settings == null || State.GetSelectedNestedCount() == 0)
                {
                    m_interferenceType = InterferenceType.Hard;
                    return;
                }

                InterferenceResult[] results = State.GetSelectedNestedClashes();
                m_interferenceType = results[0].Type;
            }
        }

        /// <summary>
        /// Side A transparency as an int for the accessor's interference type.
        /// </summary>
        internal class TransparencyASetting : TransparencySetting
        {
            internal TransparencyASetting(ViewerState state, InterferenceType type) : base(state, type) { }

            internal TransparencyASetting(ViewerState state) : base(state) { }

            /// <summary>
            /// Returns a boxed int from the settings.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.GetTransparencyA(m_interferenceType); }

            /// <summary>
            /// Unboxing needs exactly an int; a boxed long or short throws InvalidCastException.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetTransparencyA(m_interferenceType, (int)value); }
        }

        /// <summary>
        /// Side B counterpart of TransparencyASetting.
        /// </summary>
        internal class TransparencyBSetting : TransparencySetting
        {
            internal TransparencyBSetting(ViewerState state, InterferenceType type) : base(state, type) { }

            internal TransparencyBSetting(ViewerState state) : base(state) { }

            /// <summary>
            /// Reads side B transparency for the current interference type.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.GetTransparencyB(m_interferenceType); }

            /// <summary>
            /// Requires a boxed int, like the A side.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetTransparencyB(m_interferenceType, (int)value); }
        }

        /// <summary>
        /// Relays Hard or Clearance A transparency edits when they match the selection-derived
        /// type, in the same way as CurrentColorASetting.
        /// </summary>
        internal class CurrentTransparencyASetting : TransparencyASetting
        {
            internal CurrentTransparencyASetting(ViewerState state) : base(state)
            {
                // Depends on the Hard and Clearance transparency accessors being built first.
                state.HardTransparencyA.OnChanged += new ViewerSettingChangedEventHandler(HardTransparencyA_OnChanged);
                state.ClearanceTransparencyA.OnChanged += new ViewerSettingChangedEventHandler(ClearanceTransparencyA_OnChanged);
            }

            private void ClearanceTransparencyA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays only while the current type is Clearance.
                if (m_interferenceType == InterferenceType.Clearance)
                    RaiseChangeEvents(args.Value);
            }

            private void HardTransparencyA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays only while the current type is Hard, which includes the no-selection
                // fallback.
                if (m_interferenceType == InterferenceType.Hard)
                    RaiseChangeEvents(args.Value);
            }
        }

        /// <summary>
        /// Side B counterpart of CurrentTransparencyASetting.
        /// </summary>
        internal class CurrentTransparencyBSetting : TransparencyBSetting
        {
            internal CurrentTransparencyBSetting(ViewerState state) : base(state)
            {
                // Needs HardTransparencyB and ClearanceTransparencyB to be non-null at this point.
                state.HardTransparencyB.OnChanged += new ViewerSettingChangedEventHandler(HardTransparencyB_OnChanged);
                state.ClearanceTransparencyB.OnChanged += new ViewerSettingChangedEventHandler(ClearanceTransparencyB_OnChanged);
            }

            private void ClearanceTransparencyB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays Clearance edits only when the current type matches.
                if (m_interferenceType == InterferenceType.Clearance)
                    RaiseChangeEvents(args.Value);
            }

            private void HardTransparencyB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
            {
                // Relays Hard edits only when the current type matches.
                if (m_interferenceType == InterferenceType.Hard)
                    RaiseChangeEvents(args.Value);
            }
        }

        ////////////////////////////////
        // Point cloud settings
        ////////////////////////////////

        internal class PointCloudNoClashColorSetting : ColorSetting
        {
            /// <summary>
            /// Passes no type, so Enabled stays false and is never recomputed; the base class sets
            /// only the type on state changes.
            /// </summary>
            internal PointCloudNoClashColorSetting(ViewerState state) : base(state) { }

            /// <summary>
            /// Reads one global point cloud color; m_interferenceType is not used.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.GetPointCloudNoClashColor(); }

            /// <summary>
            /// Cast requires a System.Drawing.Color.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetPointCloudNoClashColor((System.Drawing.Color)value); }
        }

        internal class PointCloudNoClashTransparencySetting : TransparencySetting
        {
            /// <summary>
            /// Like the point cloud color accessor, Enabled is never set here, so it keeps its
            /// default.
            /// </summary>
            internal PointCloudNoClashTransparencySetting(ViewerState state) : base(state) { }

            /// <summary>
            /// Returns the global point cloud transparency.
            /// </summary>
            protected override object _GetValue() { return State.m_settings.GetPointCloudNoClashTransparency(); }

            /// <summary>
            /// Requires a boxed int.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetPointCloudNoClashTransparency((int)value); }
        }

        internal class PointCloudClashWeightSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Does not set Enabled, so it reads false until the first state-changed event sets it
            /// true.
            /// </summary>
            internal PointCloudClashWeightSetting(ViewerState state) : base(state) { }

            /// <summary>
            /// Every state change sets it enabled, whatever the selection.
            /// </summary>
            protected override void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = true; }

            protected override object _GetValue() { return State.m_settings.GetPointCloudWeight(); }

            /// <summary>
            /// Requires a boxed int; there is no explicit type check.
            /// </summary>
            protected override void _SetValue(object value) { State.m_settings.SetPointCloudWeight((int)value); }
        }

        internal class PointCloudNoClashColorEnabledSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Enabled at construction and set enabled again on each state change.
            /// </summary>
            internal PointCloudNoClashColorEnabledSetting(ViewerState state) : base(state) { Enabled = true; }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = true; }

            protected override object _GetValue() { return State.m_settings.GetPointCloudNoClashColorEnabled(); }

            /// <summary>
            /// Non-bool values throw ApplicationException before any event fires.
            /// </summary>
            protected override void _SetValue(object value) 
            { 
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                State.m_settings.SetPointCloudNoClashColorEnabled((bool)value); 
            }
        }

        ////////////////////////////////
        // Zoom settings
        ////////////////////////////////

        internal class ZoomExtentSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Enabled at construction and on every state change.
            /// </summary>
            internal ZoomExtentSetting(ViewerState state) : base(state) { Enabled = true; }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = true; }

            protected override object _GetValue() { return State.m_settings.ZoomExtent; }

            /// <summary>
            /// Accepts only a boxed int; anything else throws ApplicationException.
            /// </summary>
            protected override void _SetValue(object value) 
            {
                if (!(value is int))
                    throw new ApplicationException("Incompatible type");
                State.m_settings.ZoomExtent = (int)value; 
            }
        }

        internal class NeighborhoodExtentSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Enabled at construction and on every state change.
            /// </summary>
            internal NeighborhoodExtentSetting(ViewerState state) : base(state) { Enabled = true; }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = true; }

            protected override object _GetValue() { return State.m_settings.NeighborhoodExtent; }

            /// <summary>
            /// Accepts only a boxed int.
            /// </summary>
            protected override void _SetValue(object value) 
            {
                if (!(value is int))
                    throw new ApplicationException("Incompatible type");
                State.m_settings.NeighborhoodExtent = (int)value; 
            }
        }

        internal class ExcludeOccludingElementsSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Enabled at construction and on every state change.
            /// </summary>
            internal ExcludeOccludingElementsSetting(ViewerState state) : base(state) { Enabled = true; }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = true; }

            protected override object _GetValue() { return State.m_settings.ExcludeOccludingElements; }

            /// <summary>
            /// Accepts only a boxed bool.
            /// </summary>
            protected override void _SetValue(object value) { 
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                State.m_settings.ExcludeOccludingElements = (bool)value; 
            }
        }

        internal class ZoomOnlySelectedViewSetting : ViewerSettingAccessor
        {
            /// <summary>
            /// Enabled at construction and on every state change.
            /// </summary>
            internal ZoomOnlySelectedViewSetting(ViewerState state) : base(state) { Enabled = true; }

            protected override void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = true; }

            protected override object _GetValue() { return State.m_settings.ZoomOnlySelectedView; }

            /// <summary>
            /// Accepts only a boxed bool.
            /// </summary>
            protected override void _SetValue(object value) { 
                if (!(value is bool))
                    throw new ApplicationException("Incompatible type");
                State.m_settings.ZoomOnlySelectedView = (bool)value; 
            }
        }

        /// <summary>
        /// Base for every operation. It holds the shared state, caches Enabled, ToolTipText and
        /// Label, and raises lifecycle events around _Do.
        /// </summary>
        internal abstract class ViewerOperation<TYPE_ARGS> : IViewerOperation<TYPE_ARGS> where TYPE_ARGS : ViewerOperationArgs
        {
            /// <summary>
            /// The owning state; derived operations reach its private fields directly, which is
            /// possible because they are nested types.
            /// </summary>
            private ViewerState m_state;
            private bool m_enabled; // Defaults to false because enabled is calculated in an overridable method called when the state changes first.
            private string m_toolTipText;
            private string m_label;
            /// <summary>
            /// Declared as events, so only this class and its subclasses can raise them; outside
            /// code subscribes through the public events below.
            /// </summary>
            protected event ViewerOperationEventHandler<TYPE_ARGS> m_OnBeforeDo;
            protected event ViewerOperationEventHandler<TYPE_ARGS> m_OnDone;
            protected event ViewerOperationEventHandler<TYPE_ARGS> m_OnCancelled;
            protected event EventHandler m_OnEnabled;
            protected event EventHandler m_OnToolTipChanged;

            /// <summary>
            /// Calls UpdateEnabled from the base constructor, so the derived _GetEnabled runs
            /// before the derived constructor body. It must not depend on fields set there, such as
            /// GroupByElementOperation's m_groupingOptions.
            /// </summary>
            protected ViewerOperation(ViewerState state)
            {
                m_state = state;
                m_state.OnViewerStateChanged += new ViewerStateChangedEventHandler(_OnStateChanged);

                UpdateEnabled();
            }

            protected abstract bool _Do(TYPE_ARGS args);
            protected abstract bool _GetEnabled();

            /// <summary>
            /// Recomputes Enabled on demand, outside any state-change event.
            /// </summary>
            public void UpdateEnabled() { Enabled = _GetEnabled(); }
            /// <summary>
            /// Virtual so a subclass can add work after the default recomputation, as
            /// ViewMarkupOperation does.
            /// </summary>
            protected virtual void _OnStateChanged(ViewerState state, EventArgs args) { Enabled = _GetEnabled(); }

            protected ViewerState State { get { return m_state; } }

            /// <summary>
            /// Returns false without raising events when disabled. Handlers of OnBeforeDo may set
            /// args.Cancel, which raises OnCancelled and returns false; Cancel is only checked when
            /// a before-handler exists. Otherwise _Do runs and OnDone fires, then Enabled is
            /// recomputed. The result of _Do is returned.
            /// </summary>
            public virtual bool Do(TYPE_ARGS args)
            {
                if (!Enabled)
                    return false;

                if (m_OnBeforeDo != null)
                {
                    m_OnBeforeDo(this, args);

                    // A cancelled call never reaches _Do, OnDone or the Enabled recomputation.
                    if (args.Cancel)
                    {
                        if (m_OnCancelled != null)
                            m_OnCancelled(this, args);
                        return false;
                    }
                }

                bool success = _Do(args);

                // OnDone fires whether _Do succeeded or not; handlers cannot tell the outcome from
                // this call.
                if (m_OnDone != null)
                    m_OnDone(this, args);

                // _Do may have changed the state without raising a state event, so Enabled is
                // refreshed here.
                Enabled = _GetEnabled();

                return success;
            }

            /// <summary>
            /// The setter is protected; OnEnabled fires only on a real change and carries a fresh
            /// ViewerOperationArgs.
            /// </summary>
            public bool Enabled
            {
                get { return m_enabled; }
                protected set
                {
                    if (m_enabled != value)
                    {
                        m_enabled = value;
                        if (m_OnEnabled != null)
                            m_OnEnabled(this, new ViewerOperationArgs());
                    }
                }
            }

            /// <summary>
            /// Raises OnToolTipChanged on every assignment, even with the same text. Since several
            /// _GetEnabled methods set the tooltip, listeners see it on each state change.
            /// </summary>
            public string ToolTipText
            {
                get { return m_toolTipText; }
                protected set
                {
                    m_toolTipText = value;
                    if (m_OnToolTipChanged != null)
                        m_OnToolTipChanged(this, new ViewerOperationArgs());
                }
            }

            /// <summary>
            /// Plain storage with no change event; it is set in constructors only.
            /// </summary>
            public string Label
            {
                get { return m_label; }
                protected set
                {
                    m_label = value;
                }
            }

            /// <summary>
            /// Public events pass subscriptions straight to the protected event fields.
            /// </summary>
            public event ViewerOperationEventHandler<TYPE_ARGS> OnBeforeDo { add { m_OnBeforeDo += value; } remove { m_OnBeforeDo -= value; } }
            public event ViewerOperationEventHandler<TYPE_ARGS> OnDone { add { m_OnDone += value; } remove { m_OnDone -= value; } }
            public event ViewerOperationEventHandler<TYPE_ARGS> OnCancelled { add { m_OnCancelled += value; } remove { m_OnCancelled -= value; } }
            public event EventHandler OnEnabled { add { m_OnEnabled += value; } remove { m_OnEnabled -= value; } }
            public event EventHandler OnToolTipChanged { add { m_OnToolTipChanged += value; } remove { m_OnToolTipChanged -= value; } }

        } // END ViewerOperation class.

        /// <summary>
        /// Enabled only when exactly one markup target can be found and it has no owned markup yet.
        /// </summary>
        internal class CreateMarkupOperation : ViewerOperation<ViewerOperationArgs>
        {
            /// <summary>
            /// The label is set after the base constructor has already run _GetEnabled once.
            /// </summary>
            internal CreateMarkupOperation(ViewerState state) : base(state) { Label = Utility.GetLocalizedString("CreateMarkup_Label"); }

            /// <summary>
            /// Checks run in order and each failure sets its own tooltip: feature not allowed, no
            /// selection set or job, no nested clashes, no single target, markup already owned. The
            /// first failing check decides the tooltip text.
            /// </summary>
            protected override bool _GetEnabled()
            {
                ClashSelectionSet selectionSet = State.m_selectionSet;
                InterferenceJob job = State.m_job;

                if (!FeatureAspectDependencies.CreateMarkupAllowed)
                {
                    ToolTipText = Utility.GetLocalizedString("CreateMarkup_ToolTip_Disabled");
                    return false;
                }

                if (selectionSet == null || job == null)
                {
                    ToolTipText = Utility.GetLocalizedString("CreateMarkup_ToolTip_Disabled_NoSelection");
                    return false;
                }

                // An empty nested result, for example from groups with no clashes, reports the
                // no-selection tooltip.
                InterferenceResult[] results = selectionSet.GetAllNestedClashes();
                if (results.Length == 0)
                {
                    ToolTipText = Utility.GetLocalizedString("CreateMarkup_ToolTip_Disabled_NoSelection");
                    return false;
                }

                // A null target means the selection does not reduce to one item or group.
                InterferenceResultBase item = GetMarkupResultOrGroup(State);
                if (item == null)
                {
                    ToolTipText = Utility.GetLocalizedString("CreateMarkup_ToolTip_Disabled_MultipleSelections");
                    return false;
                }

                string markupName;
                // A target that already owns a markup is disabled, and its markup name is shown in
                // the tooltip.
                bool markupFound = MarkupCreator.TryGetOwnedMarkup(out markupName, item);
                if (markupFound)
                {
                    ToolTipText = Utility.GetLocalizedString("CreateMarkup_ToolTip_Disabled_MarkupExists", markupName);
                    return false;
                }
                // The enabled tooltip includes the target's name.
                ToolTipText = Utility.GetLocalizedString("CreateMarkup_ToolTip_Enabled", item.GetName());
                return true;
            }

            /// <summary>
            /// Shared with ViewMarkupOperation. Callers must check that the selection set is
            /// non-null first. When everything under a non-root active group is selected, the group
            /// itself is the target. Otherwise exactly one selected item is the target, and any
            /// other count gives null.
            /// </summary>
            internal static InterferenceResultBase GetMarkupResultOrGroup(ViewerState state)
            {
                ClashSelectionSet selectionSet = state.m_selectionSet;

                // Compared by count only. Example: an active group with 2 clashes and 1 subgroup
                // and 3 selected items returns the active group. If that group is the view root,
                // it falls through to the single-item rule.
                bool pointingAtAll = (state.GetCount() == selectionSet.Count);
                if (pointingAtAll && !state.m_activeGroup.IsViewRoot())
                    return state.m_activeGroup;

                if (selectionSet.Count != 1)
                    return null; // There are multiple selections.

                InterferenceResultBase itemOrGroup = selectionSet.GetFirstGroupOrClash();
                return itemOrGroup;
            }

            /// <summary>
            /// Recomputes the same target _GetEnabled found, then hands the target, selection, job
            /// and settings to MarkupCreator and returns its result.
            /// </summary>
            protected override bool _Do(ViewerOperationArgs args)
            {
                InterferenceResultBase item = GetMarkupResultOrGroup(State);
                bool complete = MarkupCreator.CreateMarkup(item, State.m_selectionSet, State.m_job, State.m_settings);
                return complete;
            }
        }

        internal class ViewMarkupOperation : ViewerOperation<ViewerOperationArgs>
        {
            /// <summary>
            /// Loaded once by the first constructor and shared by every instance afterwards.
            /// </summary>
            private static string s_noMarkupForSelectionMessage;

            internal ViewMarkupOperation(ViewerState state) : base(state)
            {
                Label = Utility.GetLocalizedString("ViewMarkup_Label");
                if (s_noMarkupForSelectionMessage == null)
                    s_noMarkupForSelectionMessage = Utility.GetLocalizedString("Message_NoMarkupForSelection");
            }

            /// <summary>
            /// The base call updates Enabled first, so UpdateMarkupPreview sees the new value for
            /// the current selection.
            /// </summary>
            protected override void _OnStateChanged(ViewerState state, EventArgs args)
            {
                base._OnStateChanged(state, args);
                UpdateMarkupPreview();
            }

            /// <summary>
            /// Acts only while the preview window is open. When enabled it shows the first markup
            /// through Do, so BeforeDo and Done handlers run. When disabled with a selection it
            /// blanks the preview with the cached message. With no selection the preview is left as
            /// it is.
            /// </summary>
            internal void UpdateMarkupPreview()
            {
                if (!MarkupCreator.IsMarkupPreviewWindowOpen())
                    return;
                if (Enabled)
                    Do(new ViewerOperationArgs());
                else if (State.m_selectionSet != null)
                {
                    // Selection is non-empty, so display no markups as empty.
                    string keyin = string.Format("MARKUPVIEW BLANK \"{0}\"", s_noMarkupForSelectionMessage);
                    Utility.SendSynchronizedKeyin(keyin);
                }
            }

            /// <summary>
            /// Same first gates as CreateMarkup, but it requires an existing markup for the target.
            /// Every failure uses one shared tooltip, and there is no separate nested clash count
            /// check.
            /// </summary>
            protected override bool _GetEnabled()
            {
                ClashSelectionSet selectionSet = State.m_selectionSet;
                InterferenceJob job = State.m_job;

                if (!FeatureAspectDependencies.CreateMarkupAllowed)
                {
                    ToolTipText = Utility.GetLocalizedString("ViewMarkup_ToolTip_Disabled");
                    return false;
                }

                if (selectionSet == null || job == null)
                {
                    ToolTipText = Utility.GetLocalizedString("ViewMarkup_ToolTip_Disabled");
                    return false;
                }

                InterferenceResultBase item = CreateMarkupOperation.GetMarkupResultOrGroup(State);
                if (item == null)
                {
                    ToolTipText = Utility.GetLocalizedString("ViewMarkup_ToolTip_Disabled");
                    return false;
                }

                string markupName;
                // TryGetFirstMarkup supplies the name placed in the enabled tooltip and later in
                // the key-in.
                if (!MarkupCreator.TryGetFirstMarkup(out markupName, item))
                {
                    ToolTipText = Utility.GetLocalizedString("ViewMarkup_ToolTip_Disabled");
                    return false;
                }
                ToolTipText = Utility.GetLocalizedString("ViewMarkup_ToolTip_Enabled", markupName, item.GetName());
                return true;
            }

            /// <summary>
            /// Looks the markup up again because the target is recomputed from the current
            /// selection. It returns false when none is found and true once the key-in is sent.
            /// </summary>
            protected override bool _Do(ViewerOperationArgs args) 
            {
                InterferenceResultBase item = CreateMarkupOperation.GetMarkupResultOrGroup(State);
                string markupName;
                if (!MarkupCreator.TryGetFirstMarkup(out markupName, item))
                    return false;

                // The markup name is wrapped in double quotes so that it forms one argument of the
                // key-in.
                string keyin = string.Format("MARKUP SHOWPREVIEW \"{0}\"", markupName);
                Utility.SendSynchronizedKeyin(keyin);
                return true;
            }
        }

        /// <summary>
        /// Enabled whenever the selection contains at least one nested clash; it passes the
        /// flattened clash array.
        /// </summary>
        internal class AddToSelectionSetOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal AddToSelectionSetOperation(ViewerState state) : base(state) { }

            protected override bool _GetEnabled()
            {
                // The Enabled gate in Do means GetSelectedNestedClashes is non-null when _Do runs.
                if (State.GetSelectedNestedCount() == 0)
                    return false;
                return true;
            }

            protected override bool _Do(ViewerOperationArgs args)
            {
                InterferenceResult[] results = State.GetSelectedNestedClashes();
                bool success = InterferenceViewer.AddResultsToSelectionSet(results);
                return success;
            }
        }

        /// <summary>
        /// Same enable rule as AddToSelectionSet, but the group name comes from the arguments.
        /// </summary>
        internal class AddToNamedGroupOperation : ViewerOperation<AddToNamedGroupOperationArgs>
        {
            internal AddToNamedGroupOperation(ViewerState state) : base(state) { }

            protected override bool _GetEnabled()
            {
                if (State.GetSelectedNestedCount() == 0)
                    return false;
                return true;
            }

            protected override bool _Do(AddToNamedGroupOperationArgs args)
            {
                // Null arguments or an empty name return false; OnDone still fires for these.
                if (args == null)
                    return false;
                string groupName = args.GroupName;
                if (groupName == null || groupName.Length == 0)
                    return false;

                InterferenceResult[] results = State.GetSelectedNestedClashes();
                bool success = InterferenceViewer.AddResultsToNamedGroup(results, groupName);
                return success;
            }
        }

        internal class MoveToPreviousClashOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal MoveToPreviousClashOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Enabled when the active group has at least one direct child clash or subgroup.
            /// </summary>
            protected override bool _GetEnabled()
            {
                int count = State.GetCount();
                return count > 0;
            }

            protected override bool _Do(ViewerOperationArgs args) 
            {
                return true;
            }
        }

        internal class MoveToNextClashOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal MoveToNextClashOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Same rule as the previous-clash operation: any direct child enables it.
            /// </summary>
            protected override bool _GetEnabled()
            {
                int count = State.GetCount();
                return count > 0;
            }

            protected override bool _Do(ViewerOperationArgs args) 
            {
                return true;
            }
        }

        internal class RemoveAllResultsOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal RemoveAllResultsOperation(ViewerState state) : base(state) { Label = Utility.GetLocalizedString("ToolStrip_ClearAllResults"); }

            /// <summary>
            /// Clears the tooltip when there is no report, and otherwise names the job in it, using
            /// m_job as set alongside the report in Initialize.
            /// </summary>
            protected override bool _GetEnabled()
            {
                ToolTipText = null;
                if (State.m_report == null)
                    return false;
                ToolTipText = Utility.GetLocalizedString("ClearAllResults_ToolTip", State.m_job.Name);
                return true;
            }

            /// <summary>
            /// Sends the clear command as a synchronized key-in and reports success, since the
            /// key-in's outcome is not read back.
            /// </summary>
            protected override bool _Do(ViewerOperationArgs args) 
            {
                Utility.SendSynchronizedKeyin("CLASHDETECTION CLASHRESULT CLEAR");
                return true; 
            }
        } // END RemoveAllResultsOperation class

        internal class ExportResultsToExcelOperation : ViewerOperation<ExportOperationArgs>
        {
            internal ExportResultsToExcelOperation(ViewerState state) : base(state) {}

            /// <summary>
            /// Enabled only for a non-null report whose IsValid is true.
            /// </summary>
            protected override bool _GetEnabled()
            {
                InterferenceReport report = State.m_report;
                return report != null && report.IsValid;
            }

            protected override bool _Do(ExportOperationArgs args)
            {
                return true;
            }
        }

        /// <summary>
        /// Cycles the view through three visibility steps; its enable rule matches the
        /// HideBackground and HideSurroundings accessors.
        /// </summary>
        internal class ToggleOthersOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal ToggleOthersOperation(ViewerState state) : base(state) 
            { 
                Label = Utility.GetLocalizedString("ContextMenu_ToggleOthers");
                ToolTipText = Utility.GetLocalizedString("ToolStrip_ToggleOthers");
            }
 
           /// <summary>
           /// Disabled with no selection or when both elements are hidden, mirroring the two hide
           /// accessors.
           /// </summary>
           protected override bool _GetEnabled()
            {
                bool enabled = true;

                InterferenceViewerSettings settings = State.m_settings;
                if (settings == null || State.GetSelectedCount() == 0)
                    enabled = false;
                else if (!settings.ShowElementA && !settings.ShowElementB) 
                        enabled = false; // Can't disable this, as it would be a no-op.

                return enabled;
            }

           /// <summary>
           /// The next step depends on the current pair. Nothing hidden leads to hiding the
           /// background. Background hidden and surroundings shown leads to hiding the
           /// surroundings. Any state with surroundings hidden shows both again. Each SetValue
           /// raises a state change.
           /// </summary>
           protected override bool _Do(ViewerOperationArgs args)
           {
               InterferenceViewerSettings settings = State.m_settings;
               if (settings == null)
                   return false;

               // Reads through the accessors, which return boxed bools, instead of reading the
               // settings directly.
               bool lastHideBackground = (bool)State.HideBackground.GetValue();
               bool lastHideSurroundings = (bool)State.HideSurroundings.GetValue();

               if (!lastHideSurroundings && !lastHideBackground)
               { 
                   // Nothing hidden yet: hide the background.
                   State.HideBackground.SetValue(true);
               }
               else if (!lastHideSurroundings && lastHideBackground == true)
               {
                   // Background already hidden: hide the surroundings as well.
                   State.HideSurroundings.SetValue(true);
               }
               else
               {
                   // Otherwise show everything again.
                   State.BeginMultipleSettingsUpdate();
                   // The two writes sit between Begin and End so listeners can treat the pair as
                   // one update; surroundings are cleared before background.
                   State.HideSurroundings.SetValue(false);
                   State.HideBackground.SetValue(false);
                   State.EndMultipleSettingsUpdate();
               }
               return true;
           }

           /// <summary>
           /// Picks the icon for the current state: "ClashBackground" when the background is shown,
           /// "ClashSurroundings" when only the background is hidden, and "ClashElements" when both
           /// are hidden.
           /// </summary>
           internal System.Drawing.Bitmap GetIcon()
           {
               bool lastHideSurroundings = (bool)State.HideSurroundings.GetValue();
               bool lastHideBackground = (bool)State.HideBackground.GetValue();
               string iconName;
               if (lastHideBackground)
               {
                   if (lastHideSurroundings)
                   {
                       iconName = "ClashElements";
                   }
                   else
                   {
                       iconName = "ClashSurroundings";
                   }
               }
               else
               {
                   iconName = "ClashBackground";
               }
               // The icon size comes from Utility.GetPreferredIconSize.
               System.Drawing.Bitmap iconBitmap = Bentley.MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap(iconName, Utility.GetPreferredIconSize());

               return iconBitmap;
           }
        }

        internal class ExportResultsToGpsOperation : ViewerOperation<ExportOperationArgs>
        {
            internal ExportResultsToGpsOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Requires a created geo coordinate system as well as a valid report. The coordinate
            /// system is not part of ViewerState, so state changes alone may not refresh this.
            /// </summary>
            protected override bool _GetEnabled()
            {
                if (!GeoCoordinateSystemConverterManaged.GeoCoordinateSystemCreated())
                    return false;
                InterferenceReport report = State.m_report;
                return report != null && report.IsValid;
            }

            protected override bool _Do(ExportOperationArgs args)
            {
                return true;
            }

            /// <summary>
            /// Lets callers re-evaluate Enabled directly, for example after the coordinate system
            /// state changes.
            /// </summary>
            internal void InitializeEnabled()
            {
                Enabled = _GetEnabled();
            }
        }

        /// <summary>
        /// Base for the group-creating operations. Enabled needs an active group, and either nested
        /// groups enabled in the configuration or an active group that is the view root.
        /// </summary>
        internal class CreateGroupOperation : ViewerOperation<CreateGroupOperationArgs>
        {
            internal CreateGroupOperation(ViewerState state) : base(state) { }

            protected override bool _GetEnabled()
            {
                if (State.m_activeGroup == null)
                    return false;
                // With nested groups off, groups can be created only directly under the view root.
                return (ConfigHelper.EnableNestedGroups || State.m_activeGroup.IsViewRoot());
            }

            protected override bool _Do(CreateGroupOperationArgs args)
            {
                return true;
            }
        }

        internal class GroupEmptyOperation : CreateGroupOperation
        {
            /// <summary>
            /// Creates an empty child of the active group.
            /// </summary>
            internal GroupEmptyOperation(ViewerState state) : base(state) { }

            protected override bool _GetEnabled()
            {
                if (!base._GetEnabled())
                    return false;

                return State.m_activeGroup != null;
            }

            /// <summary>
            /// The caller must supply arguments with a NewGroups list; the new group is named with
            /// a default name unique among the active group's children.
            /// </summary>
            protected override bool _Do(CreateGroupOperationArgs args)
            {
                InterferenceResultGroup newGroup = State.m_activeGroup.CreateChildGroup();
                newGroup.SetName(InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup(State.m_activeGroup));
                args.NewGroups.Add(newGroup);
                return true;
            }
        }

        internal class GroupSelectionOperation : CreateGroupOperation
        {
            internal GroupSelectionOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Adds to the base rule: something must be selected, and with nested groups off the
            /// selection may not contain any group.
            /// </summary>
            protected override bool _GetEnabled()
            {
                if (!base._GetEnabled())
                    return false;

                // Are there any selected results to group?
                if (State.GetSelectedCount() == 0)
                    return false;
                if (!ConfigHelper.EnableNestedGroups && State.m_selectionSet.Groups.Count > 0)
                    return false;
                return true;
            }

            protected override bool _Do(CreateGroupOperationArgs args)
            {
                // Passes the selected groups and clashes to the active group, which creates the
                // new child from them.
                InterferenceResultGroup newGroup = State.m_activeGroup.CreateChildGroup(State.m_selectionSet.Groups, State.m_selectionSet.Clashes);
                newGroup.SetName(InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup(State.m_activeGroup));
                args.NewGroups.Add(newGroup);
                return true;
            }
        }

        /// <summary>
        /// Forms a group around a single selected clash, using the grouping option chosen at
        /// construction.
        /// </summary>
        internal class GroupByElementOperation : CreateGroupOperation
        {
            private InterferenceGroupingOptions m_groupingOptions;

            internal GroupByElementOperation(ViewerState state, InterferenceGroupingOptions groupingOptions) : base(state) 
            {
                m_groupingOptions = groupingOptions;
            }

            /// <summary>
            /// Needs exactly one selected item and no selected groups, which guarantees that
            /// Clashes[0] exists in _Do.
            /// </summary>
            protected override bool _GetEnabled()
            {
                if (!base._GetEnabled())
                    return false;

                if (State.GetSelectedCount() != 1)
                    return false;

                if (State.m_selectionSet.Groups.Count > 0)
                    return false;
                return true;
            }

             protected override bool _Do(CreateGroupOperationArgs args)
            {
                // A new provider is made per call with the stored grouping option.
                CommonElementGroupProvider groupProvider = new CommonElementGroupProvider(m_groupingOptions);
                InterferenceResultGroup group = null;
                InterferenceResult result = State.m_selectionSet.Clashes[0];
                // The provider fills the group through ref; it is added to NewGroups only on
                // success.
                bool success = groupProvider.GroupResult(ref group, State.m_activeGroup, result);
                if (success)
                    args.NewGroups.Add(group);
                return success;
            }
        }

        /// <summary>
        /// Removes the selected groups from the active group.
        /// </summary>
        internal class RemoveSelectionOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal RemoveSelectionOperation(ViewerState state) : base(state) 
            { 
                Label = Utility.GetLocalizedString("ToolStrip_RemoveSelection");
                ToolTipText = Utility.GetLocalizedString("RemoveSelection_ToolTip");
            }

            /// <summary>
            /// Enabled only when the selection holds at least one group and no clashes; a mixed
            /// selection disables it.
            /// </summary>
            protected override bool _GetEnabled()
            {
                if (State.m_selectionSet == null)
                    return false;
                if (State.m_selectionSet.Count == 0)
                    return false;
                if (State.m_selectionSet.Clashes.Count > 0)
                    return false;
                if (State.m_selectionSet.Groups.Count == 0)
                    return false;
                return true;
            }

            protected override bool _Do(ViewerOperationArgs args)
            {
                // Passes every selected group to the active group in one call and returns its
                // result.
                bool success = State.m_activeGroup.RemoveChildGroup(State.m_selectionSet.Groups);
                return success;
            }
        }

        internal class ActivateChildGroupOperation : ViewerOperation<ActivateChildGroupOperationArgs>
        {
            internal ActivateChildGroupOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Enabled only when the selection is exactly one group and no clashes.
            /// </summary>
            protected override bool _GetEnabled()
            {
                if (State.m_selectionSet == null)
                    return false;
                if (State.m_selectionSet.Groups.Count == 1 && State.m_selectionSet.Clashes.Count == 0)
                    return true;
                return false;
            }

            protected override bool _Do(ActivateChildGroupOperationArgs args)
            {
                return true;
            }
        }

        internal class ActivateParentGroupOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal ActivateParentGroupOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Enabled only when there is an active group and it is not the view root.
            /// </summary>
            protected override bool _GetEnabled()
            {
                if (State.m_activeGroup == null)
                    return false;

                if (State.m_activeGroup.IsViewRoot())
                    return false;

                return true;
            }

            protected override bool _Do(ViewerOperationArgs args)
            {
                return true;
            }
        }

        internal class SelectAllResultsOperation : ViewerOperation<ViewerOperationArgs>
        {
            internal SelectAllResultsOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Enabled when the active group has any direct child.
            /// </summary>
            protected override bool _GetEnabled()
            {
                int count = State.GetCount();
                return count > 0;
            }

            protected override bool _Do(ViewerOperationArgs args) 
            {
                return true;
            }
        }

        internal class AddSelectionToGroupOperation : ViewerOperation<AddSelectionToGroupOperationArgs>
        {
            internal AddSelectionToGroupOperation(ViewerState state) : base(state) { }

            /// <summary>
            /// Needs an active group and a non-empty selection; the target group is resolved only
            /// in _Do.
            /// </summary>
            protected override bool _GetEnabled()
            {
                // Are we in an active group?
                if (State.m_activeGroup == null)
                    return false;

                // Are there any selections?
                if (State.m_selectionSet == null)
                    return false;
                if (State.GetSelectedCount() == 0)
                    return false;

                return true;
            }

            /// <summary>
            /// Splits on both slash kinds and drops empty segments, then walks down from the root
            /// of the active group's tree. Names are compared exactly, the first matching child
            /// wins when names repeat, and any unmatched segment returns null. Example: "A/B" finds
            /// root's child "A", then A's child "B". An empty path or "/" returns the root itself.
            /// </summary>
            private InterferenceResultGroup GetGroupFromPath(string groupPath)
            {
                // Split the path into group names.
                string[] pathParts = groupPath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);

                InterferenceResultGroup rootGroup = State.m_activeGroup.GetRootGroup();
                InterferenceResultGroup lastGroup = rootGroup;

                // Walk down from the root group to the group named by the path.

                foreach (string groupName in pathParts)
                {
                    ReadOnlyInterferenceResultGroupCollection childGroups = lastGroup.GetChildGroups();
                    bool match = false;
                    foreach (InterferenceResultGroup childGroup in childGroups)
                        if (childGroup.GetName() == groupName)
                        {
                            match = true;
                            lastGroup = childGroup;
                            break;
                        }
                    if (!match)
                        return null;
                }

                return lastGroup;
            }

            /// <summary>
            /// A null path or an unresolved group returns false. Targeting the active group returns
            /// true without changing anything. Otherwise the selection set adds its items to the
            /// found group.
            /// </summary>
            protected override bool _Do(AddSelectionToGroupOperationArgs args)
            {
                if (args.GroupPath == null)
                    return false;

                InterferenceResultGroup group = GetGroupFromPath(args.GroupPath);

                if (group == null) // Not valid
                    return false;
                if (State.m_activeGroup == group) // Already in that group
                    return true;

                State.m_selectionSet.AddToGroup(group);
                return true;
            }
        }

    } // END ViewerState class.
}
