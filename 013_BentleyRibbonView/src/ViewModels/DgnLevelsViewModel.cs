/*
 * Keeps the ribbon's level drop-down in step with the session by showing the shared level
 * collection, the active model's level filter and the active level. The constructor registers five
 * UI sync interests. OnUserInterfaceSyncEvent picks one reaction per event batch: a filter change
 * or an available-level or model change reloads everything. Otherwise a level-usage event only
 * marks usage dirty for a later UpdateLevelUsage, and an active-level event reselects the level.
 * The Synching flag lets the view model follow the session's active level without writing it back.
 */
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.WPF;

using DgnModelRef = Bentley.DgnPlatformNET.DgnModelRef;
using MstnSession = Bentley.MstnPlatformNET.Session;
using System.Collections.ObjectModel;
using Bentley.MstnPlatformNET.Commands;
using Bentley.RibbonView;


namespace Bentley.RibbonView.ViewModels
    {
    /// <summary>
    /// Represent the view model for the levels drop-down and level display, level filter and level manager drop-down buttons.
    /// </summary>
    public class DgnLevelsViewModel: RibbonDropDownButtonViewModel
        {
        /// <summary>
        /// Filter of the active model, set in LoadDgnLevelsCollection. It keeps its old value when
        /// there is no active model.
        /// </summary>
        private LevelFilter m_ActiveFilter;
        private DgnLevel m_ActiveLevel;
        /// <summary>
        /// Set when a level-usage event arrives without a filter, level-list or model change. It is
        /// cleared by UpdateLevelUsage or by a reload from an available-levels event.
        /// </summary>
        private bool m_levelUsageDirty;
        /// <summary>
        /// The interests are kept so each incoming event mask can be tested against them.
        /// </summary>
        private Bentley.MstnPlatformNET.UISyncInterest m_ActiveLevelChangedInterests;
        private Bentley.MstnPlatformNET.UISyncInterest m_AvailableLevelsChangedInterests;
        private Bentley.MstnPlatformNET.UISyncInterest m_LevelFilterChangedInterests;
        private Bentley.MstnPlatformNET.UISyncInterest m_ActiveModelChangedInterests;
        private Bentley.MstnPlatformNET.UISyncInterest m_LevelUsageChangedInterests;
        /// <summary>
        /// True only while SynchActiveLevel is choosing the level, so the ActiveLevel setter does
        /// not send that choice back to the session.
        /// </summary>
        private bool m_synching;
        private LevelDropDownCommand m_levelDisplayCmd;
        private LevelDropDownCommand m_levelFiltersCmd;
        private LevelDropDownCommand m_levelManagerCmd;
        /// <summary>
        /// Taken from the application's level data in LoadDgnLevelsCollection.
        /// </summary>
        private ObservableCollection<DgnLevel> m_levels;

        /// <summary>
        /// Initializes an instance of the <see cref="DgnLevelsViewModel"/> class.
        /// </summary>
        /// <param name="name">The button's name.</param>
        public DgnLevelsViewModel(string name): base(name)
            {
                // Each interest is saved in its field as it is added, then the whole list is
                // handed to the base class.
                Bentley.MstnPlatformNET.UISyncInterestList syncInterestList = new MstnPlatformNET.UISyncInterestList();
                syncInterestList.AddSyncInterest(m_ActiveLevelChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest ("SymbologyChanged.Level"));
                syncInterestList.AddSyncInterest(m_AvailableLevelsChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest ("SystemEvent.AvailableLevelsChanged"));
                syncInterestList.AddSyncInterest(m_LevelFilterChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest ("ActiveParamChanged.LevelFilter"));
                syncInterestList.AddSyncInterest(m_ActiveModelChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest ("SystemEvent.ActiveModelChanged"));
                syncInterestList.AddSyncInterest(m_LevelUsageChangedInterests = Internal.MstnPlatformNET.UMDialogManager.GetSyncInterest ("ActiveParamChanged.LevelUsage"));
                base.SyncInterestList = syncInterestList;

                // Before the session is ready for UI work, the collection stays null until
                // LoadDgnLevelsCollection runs.
                if (Bentley.MstnPlatformNET.Session.Instance.IsReadyForUIProcessing)
                    LoadDgnLevelsCollection();
            }

        /// <summary>
        /// Refreshes the level display when the level usage has changed.
        /// </summary>
        public void UpdateLevelUsage()
            {
            // The refresh is deferred: sync events only mark usage dirty, and the display is
            // refreshed once here however many usage events came before.
            if (m_levelUsageDirty)
                {
                RibbonViewApp.Instance.LevelData.RefreshLevelDisplay();
                m_levelUsageDirty = false;
                }
            }

        /// <summary>
        /// Loads the levels collection
        /// </summary>
        public void LoadDgnLevelsCollection()
            {
            // The setter ignores null and notifies only when the reference differs, so reassigning
            // the same collection raises no change.
            DgnLevelsCollection = RibbonViewApp.Instance.LevelData.DgnLevels;

            DgnModelRef modelRef = Bentley.MstnPlatformNET.Session.Instance.GetActiveDgnModelRef();
            // Without an active model ref, the filter keeps its previous value.
            if (modelRef != null)
                ActiveLevelFilter = DgnLevelsViewModelHelper.GetLevelFilter(modelRef);
            // The active level is reselected last, so it is matched against the collection just
            // assigned.
            SynchActiveLevel();
            }
            
        /// <summary>
        /// Refreshes the model based on the specified UI sync event.
        /// </summary>
        public override void OnUserInterfaceSyncEvent(uint[] eventMasks)
            {
            // Events are ignored until the session is ready for UI processing.
            if (Bentley.MstnPlatformNET.Session.Instance.IsReadyForUIProcessing)
            {
                bool fireActiveLevelChangedInterests = false;
                bool fireAvailableLevelsChangedInterests = false;
                bool fireLevelFilterChangedInterests = false;

                if (m_ActiveLevelChangedInterests.IsSpecifiedInEventMasks(eventMasks))
                    fireActiveLevelChangedInterests = true;

                // An active-model change is handled the same way as a change of available levels.
                if (m_AvailableLevelsChangedInterests.IsSpecifiedInEventMasks(eventMasks) || m_ActiveModelChangedInterests.IsSpecifiedInEventMasks(eventMasks))
                    fireAvailableLevelsChangedInterests = true;

                if (m_LevelFilterChangedInterests.IsSpecifiedInEventMasks(eventMasks))
                    fireLevelFilterChangedInterests = true;

                // Only one branch runs per batch, in priority order. A filter change reloads the
                // collection, which also reselects the active level. Example: a mask with both the
                // LevelFilter and Level bits runs only SynchActiveLevelFilter.
                if (fireLevelFilterChangedInterests)
                {
                    SynchActiveLevelFilter();
                }
                else if (fireAvailableLevelsChangedInterests)
                {
                    LoadDgnLevelsCollection();
                    // Any pending usage refresh is dropped after this reload.
                    m_levelUsageDirty = false;
                }
                else
                {
                    // A usage change only sets the flag, and the display refresh waits for
                    // UpdateLevelUsage.
                    if (m_LevelUsageChangedInterests.IsSpecifiedInEventMasks(eventMasks))
                        m_levelUsageDirty = true;

                    if (fireActiveLevelChangedInterests)
                        SynchActiveLevel();
                }
            }
                
            }

        private void SynchActiveLevel()
            {
            // There is nothing to match before the session is ready or before the collection is
            // loaded.
            if (!MstnSession.Instance.IsReadyForUIProcessing || this.DgnLevelsCollection is null)
                return;

            // The session's active level id is cast to uint so it can be compared with each
            // level's LevelId.
            uint levelInt = (uint)MstnPlatformNET.Settings.ActiveLevelId;

            // Synching stops the ActiveLevel setter from calling SetActiveLevel, so following the
            // session does not write the same level back.
            Synching = true;
            foreach (DgnLevel level in DgnLevelsCollection)
                {
                // The first matching level wins. If none matches, ActiveLevel keeps its previous
                // value.
                if (level.LevelId == levelInt)
                    {
                    ActiveLevel = level;
                    break;
                    }
                }

            Synching = false;
            }

        /// <summary>
        /// Synchs the active level filter.
        /// </summary>
        public void SynchActiveLevelFilter()
            {
            // A filter change is handled by a full reload, which reapplies the active model's
            // filter and reselects the active level.
            LoadDgnLevelsCollection();
            }

        /// <summary>
        /// Gets or sets the active level.
        /// </summary>
        public DgnLevel ActiveLevel
            {
            get
                {
                return m_ActiveLevel;
                }
            set
                {
                // Null assignments are ignored entirely, so this setter cannot clear the active
                // level.
                if (value != null)
                    {
                    if (m_ActiveLevel == null || m_ActiveLevel != value)
                        {
                        m_ActiveLevel = value;
                        this.RaisePropertyChanged("ActiveLevel");
                        }
                    // Outside a sync, every non-null assignment sets the session's active level,
                    // even when the level did not change.
                    if (!Synching)
                        MstnPlatformNET.SettingsActivator.SetActiveLevel (m_ActiveLevel.LevelId);
                    }
                }
            }

        /// <summary>
        /// Gets or sets the active level filter.
        /// </summary>
        public LevelFilter ActiveLevelFilter
            {
            get
                {
                return m_ActiveFilter;
                }
            set
                {
                // A null filter is stored and notified like any other value.
                if (m_ActiveFilter != value)
                    {

                    m_ActiveFilter = value;
                    RaisePropertyChanged("ActiveLevelFilter");
                    }
                }
            }

        /// <summary>
        /// Gets the dgn levels collection.
        /// </summary>
        /// <value>
        /// The levels collection.
        /// </value>
        public ObservableCollection<DgnLevel> DgnLevelsCollection
            {
            get
                {
                return m_levels;
                }
            private set
                {
                // Null is ignored, and assigning the same reference raises no notification.
                if (null != value)
                    {
                    if (null == m_levels || m_levels != value)
                        {
                        m_levels = value;
                        RaisePropertyChanged("DgnLevelsCollection");
                        }
                    }
                }
            }

        /// <summary>
        /// Gets the LevelDisplayCmd.
        /// </summary>
        public LevelDropDownCommand LevelDisplayCmd
            {
            get
                {
                // Each command is created on first read and then cached. It wraps the named
                // command in a relay command.
                if (null == m_levelDisplayCmd)
                    {
                    m_levelDisplayCmd = new LevelDropDownCommand(new MstnRelayCommand(new NamedMstnCommand("Mstn.Levels.Display")));
                    }
                return m_levelDisplayCmd;
                }
            }

        /// <summary>
        /// Gets the LevelFiltersCmd.
        /// </summary>
        public LevelDropDownCommand LevelFiltersCmd
            {
            get
                {
                if (null == m_levelFiltersCmd)
                    {
                    // Same lazy pattern, for the level filters command.
                    m_levelFiltersCmd = new LevelDropDownCommand(new MstnRelayCommand(new NamedMstnCommand("Mstn.Levels.Filters")));
                    }
                return m_levelFiltersCmd;
                }
            }

        /// <summary>
        /// Gets the LevelManagerCmd.
        /// </summary>
        public LevelDropDownCommand LevelManagerCmd
            {
            get
                {
                if (null == m_levelManagerCmd)
                    {
                    // Same lazy pattern, for the level manager command.
                    m_levelManagerCmd = new LevelDropDownCommand(new MstnRelayCommand(new NamedMstnCommand("Mstn.Levels.Manager")));
                    }
                return m_levelManagerCmd;
                }
            }

        /// <summary>
        /// Gets the flag indicating that the UI is in the midst of a UI synch operation.
        /// </summary>
        public bool Synching
            {
            // Read by the ActiveLevel setter and changed only inside SynchActiveLevel.
            get
                {
                return m_synching;
                }

            private set
                {
                m_synching = value;
                }
            }

        /// <summary>
        /// A null definition gives null. Otherwise a new view model takes the definition's name,
        /// and the helper copies the definition's other properties onto it.
        /// </summary>
        internal static RibbonDropDownButtonViewModel CreateFromDefinition (RibbonDropDownButtonDefinition buttonDef)
            {
            if (null == buttonDef)
                {
                return null;
                }

            // The constructor already loads the levels if the session is ready, before the
            // definition's properties are copied.
            DgnLevelsViewModel viewModel = new DgnLevelsViewModel (buttonDef.Name);
            Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.CopyPropertiesFromDefinition (viewModel, buttonDef);

            return viewModel;
            }
        }
    }
