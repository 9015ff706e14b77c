/*
 * Serves as the WPF view model behind the ribbon, exposing bindable state and commands for tabs,
 * backstage, quick access toolbar, ribbon search and Connect sign-in. The constructor hands the
 * action provider to RibbonManager, restores saved search settings, subscribes to three session
 * sync interests, and reads the Connect client's login state. After that, host UI sync events come
 * in through OnUserInterfaceSyncEvent, which may reload the ribbon, mark it dirty or reset QAT key
 * tips. Search hits go through Navigate, which activates a tab or a task tree node or opens a
 * backstage item. Connect login and logout callbacks arrive only after RegisterConnectClientEvents
 * has added this object as a listener, and they refresh IsUserSessionActive and UserInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Bentley.UI.Mvvm;
using Bentley.MstnPlatformNET;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.Connect.Client.API.V1;
using Bentley.Connect.Client.API.V1.Interface;
using Bentley.UI.WpfComponents;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.RibbonView.RibbonCustomize;
using System.Linq.Expressions;
using Bentley.RibbonView.Properties;
using Bentley.RibbonView.Views;
using Bentley.PowerPlatform;
using Bentley.DgnPlatformNET;

namespace Bentley.RibbonView.ViewModels
{
    /// <summary>
    /// Gets UI sync callbacks through IUISyncEventMonitor, with SyncInterestList choosing which
    /// events are delivered, and gets Connect login/logout callbacks through IConnectClientEvents.
    /// </summary>
    internal class RibbonViewModel : ViewModelBase, IUISyncEventMonitor, IConnectClientEvents
    {
        #region Private Properties
        private int m_selectedTabIndex;
        private int m_selectedBackstageItemIndex;
        #endregion

        /// <summary>
        /// Stays false until set from outside, and every branch of OnUserInterfaceSyncEvent is
        /// skipped while it is false.
        /// </summary>
        public bool IsInitialized { get; set; }

        //flag to determine if ribbon needs to be reloaded on synchronization of UI
        public static bool RibbonIsDirty
        {
            // Static, so it is shared by all instances; a project-change sync event sets it
            // instead of reloading the ribbon at once.
            get;
            set;
        }

        //command for keyin operations.
        public ICommand SendKeyinCommand
        {
            get;
            set;
        }

        public Boolean SmartAdvisorFeatureEnabled
        {
            get
            {
                // The feature check runs again on every read, so bindings see the current
                // permission rather than a cached value.
                return FeatureAspects.IsAllowed(AspectID.SmartAdvisor);
            }

        }

        public string SmartAdvisorToolTip
        {
            get { return Resources.SmartAdvisorToolTip; }
        }

        public string SmartAdvisorIcon
        {
            get { return "pack://application:,,,/Bentley.RibbonView;component/Images/SmartAdvisor.ico"; }
        }

        /// <summary>
        /// Set once in the constructor; RegisterConnectClientEvents will not add a listener while
        /// it is false.
        /// </summary>
        public bool IsConnectInstalled { get; private set; }

        public IUserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                OnPropertyChanged(() => UserInfo);
            }
        }

        private ICommand m_signInCommand;
        public ICommand SignInCommand
        {
            get
            {
                // Built lazily and then reused, with this view model passed in, so every binding
                // shares the same command instance.
                if (m_signInCommand == null)
                {
                    m_signInCommand = new SignInCommand(this);
                }

                return m_signInCommand;
            }
        }

        /// <summary>
        /// Property representing whether user is logged in or not
        /// </summary>
        public bool IsUserSessionActive
        {
            //note: This cannot call connect api, since api can be slow to respond.
            get { return _isUserSessionActive; }
            // Login and logout events come in through this setter, so after the change
            // notification it also tries to refresh UserInfo from the Connect client.
            set
            {
                _isUserSessionActive = value;
                OnPropertyChanged("IsUserSessionActive");
                OnUpdateUserInfo();
            }
        }

        /// <summary>
        /// Update the UserInfo Property with Connect UserInfo
        /// </summary>
        private void OnUpdateUserInfo()
        {
            // Any exception from the Connect API is swallowed, so a failure leaves UserInfo as it
            // was.
            try
            {
                // Uses a short-lived API instance of its own and disposes it when done, separate
                // from m_connectApi.
                using (var api = new ConnectClientAPI())
                {
                    // UserInfo is replaced only while the client is running and a session is
                    // active; otherwise it is left unchanged.
                    if (api.IsRunning() && api.IsUserSessionActive())
                    {
                        IUserInfo info = null;
                        info = api.GetUserInformation();
                        UserInfo = info;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps RegisterConnectClientEvents from adding this object as a client listener a second
        /// time.
        /// </summary>
        private bool _isRegistered;
        private ConnectClientAPI m_connectApi;
        private IUserInfo _userInfo;
        /// <summary>
        /// Static, so every instance reads and writes the same login state; the constructor seeds
        /// it and the Connect login/logout events update it.
        /// </summary>
        private static bool _isUserSessionActive;

        #region Ctor

        public RibbonViewModel(IRibbonActionProvider actionProvider)
        {
            // The same provider is stored in RibbonManager and in m_actionProvider.
            RibbonManager.Manager.ActionProvider = m_actionProvider = actionProvider;

            // Has to be created before IsRibbonSearchDetailsEnabled is assigned two lines down,
            // because that setter writes to this behavior.
            RibbonSearchFilteringBehavior = new GroupingFilteringBehavior();
            // Assigning through the properties also writes the same values back to RibbonViewState
            // and pushes the detail flag into the filter.
            IsRibbonSearchVisible = RibbonViewState.StateData.RibbonSearchIsVisible;
            IsRibbonSearchDetailsEnabled = RibbonViewState.StateData.RibbonSearchShowDetails;

            // The three interests are also kept in fields so OnUserInterfaceSyncEvent can test
            // incoming masks against each of them.
            UISyncInterestList syncInterestList = new UISyncInterestList();
            syncInterestList.AddSyncInterest(m_AfterProjectChange = UMDialogManager.GetSyncInterest("SessionEvent.AfterProjectChange"));
            syncInterestList.AddSyncInterest(m_OnRibbonDefinitionCfgVarChange = UMDialogManager.GetSyncInterest("SessionEvent.RibbonDefinitionCfgVarChanged"));
            syncInterestList.AddSyncInterest(m_OnQATToolListChange = UMDialogManager.GetSyncInterest("SessionEvent.RibbonQATToolListChanged"));

            // This is the first non-null assignment, so the setter registers this instance for UI
            // sync events here.
            SyncInterestList = syncInterestList;

            SendKeyinCommand = new SendKeyinCommand();

            //check whether Connect client is installed in the target machine.
            m_connectApi = new ConnectClientAPI();
            // A later RegisterConnectClientEvents call needs m_connectApi and this flag.
            IsConnectInstalled = m_connectApi.IsDesktopClientApiInstalled();

            // Reads the login state only when the client is installed and running; otherwise the
            // static field keeps its earlier value.
            if (IsConnectInstalled && (m_connectApi.IsRunning() == true))
            {
                _isUserSessionActive = m_connectApi.IsUserSessionActive();
            }
        }

        /// <summary>
        /// Removes this listener from the Connect API and disposes the API at finalization, and
        /// swallows any exception so finalization cannot throw.
        /// </summary>
        ~RibbonViewModel()
        {
            try
            {
                if (m_connectApi != null)
                {
                    m_connectApi.RemoveClientEventListener(this);
                    m_connectApi.Dispose();
                }
                m_connectApi = null;
            }
            catch (Exception)
            {
            }
        }

        public void RegisterConnectClientEvents()
        {
            // Adds the listener only when the API exists, the client is installed and running, and
            // no listener was added before; exceptions are swallowed and leave _isRegistered
            // false.
            try
            {
                //Register for events and invoke RegisterUserLoggedInOutsEvent 
                //so that external library will initiate Register Event
                if ((m_connectApi != null) && IsConnectInstalled && m_connectApi.IsRunning() && !_isRegistered)
                {
                    m_connectApi.AddClientEventListener(this);
                    _isRegistered = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the listener only if one was registered, and swallows any error from the
        /// removal.
        /// </summary>
        public void UnregisterConnectClientEvents()
        {
            try
            {
                if (_isRegistered && m_connectApi != null)
                {
                    m_connectApi.RemoveClientEventListener(this);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared in finally, so even when the removal throws, a later
                // RegisterConnectClientEvents call can add the listener again.
                _isRegistered = false;
            }
        }

        private UISyncInterestList m_UISyncMaskData;
        /// <summary>
        /// Registration with RibbonViewModelHelper happens only on the first non-null assignment;
        /// later different lists just replace the stored one without registering again.
        /// </summary>
        public UISyncInterestList SyncInterestList
        {
            get { return m_UISyncMaskData; }
            set
            {
                // Also catches assigning null while the field is still null, so registration is
                // never attempted with no list.
                if (value == m_UISyncMaskData)
                    return;
                if (null == m_UISyncMaskData)
                {
                    m_UISyncMaskData = value;
                    RibbonViewModelHelper.RegisterForUISyncEvents(this);
                }
                else
                {
                    m_UISyncMaskData = value;
                }
            }
        }

        /// <summary>
        /// Each of the three interest checks is also gated by IsInitialized, so events that arrive
        /// before initialization are ignored.
        /// </summary>
        public void OnUserInterfaceSyncEvent(uint[] eventMasks)
        {
            bool reloadRibbon = false;
            // All four session conditions must hold; the event is dropped during master file
            // closing, view updates, drawing initialization or when the session cannot process UI.
            bool isCurrentContext = Session.Instance.IsReadyForUIProcessing &&
                !Session.Instance.IsMasterFileClosing &&
                !Session.Instance.InViewUpdate && !Session.Instance.IsInDrawingInitialization;

            // Current UI won't react to any ribbon synchronization changes outside the current context,
            // continuing will result in exceptions
            if (!isCurrentContext)
                return;

            // If ribbondefinition is changed, then a Ribbon Reload required 
            if (this.m_OnRibbonDefinitionCfgVarChange.IsSpecifiedInEventMasks(eventMasks) && IsInitialized)
            {
                reloadRibbon = true;
            }
            // A project change only marks the ribbon dirty through the static flag, leaving the
            // reload to whatever reads RibbonIsDirty later.
            if (this.m_AfterProjectChange.IsSpecifiedInEventMasks(eventMasks) && IsInitialized)
            {
                RibbonIsDirty = true;
            }
            // A QAT tool list change only resets key tips and does not rebuild the ribbon.
            if (m_OnQATToolListChange.IsSpecifiedInEventMasks(eventMasks) && IsInitialized)
            {
                RibbonManager.Manager.ResetQATKeyTips();
            }

            // The reload runs once, after all masks are checked, and only for a ribbon definition
            // config variable change.
            if (reloadRibbon)
                RibbonManager.Manager.ReloadRibbon(null);
        }
        #endregion

        #region Backstage

        private UISyncInterest m_OnRibbonDefinitionCfgVarChange;
        private UISyncInterest m_AfterProjectChange;
        private UISyncInterest m_OnQATToolListChange;

        private BackstageItemCollectionViewModel m_BackStageItemCollection;

        public BackstageItemCollectionViewModel BackStageItemCollection
        {
            get { return m_BackStageItemCollection; }
            set { m_BackStageItemCollection = value; }
        }

        private string m_BackstageButtonToolTip;

        public string BackstageButtonToolTip
        {
            get { return m_BackstageButtonToolTip; }
            set
            {
                m_BackstageButtonToolTip = value;
                NotifyOfPropertyChange(() => BackstageButtonToolTip);
            }
        }

        #endregion

        #region Ribbon

        #region Command Handling
        private RelayCommand<MstnRelayCommand> m_executeCommand;
        private RelayCommand<Boolean> m_toggleDisplayModeCommand;
        private RelayCommand<Boolean> m_toggleBackstageIsOpenCommand;
        private RelayCommand<RibbonSearchItem> m_locateCommand;

        public ICommand LocateCommand
        {
            get
            {
                // Lazily built and reused; the parameter is the selected search item, which is
                // passed to Navigate.
                if (m_locateCommand == null)
                    m_locateCommand = new RelayCommand<RibbonSearchItem>(param => Navigate(param));

                return m_locateCommand;
            }
        }

        public ICommand ExecuteCommand
        {
            get
            {
                if (m_executeCommand == null)
                    m_executeCommand = new RelayCommand<MstnRelayCommand>(param => InternalExecuteMstnCommand(param));

                return m_executeCommand;
            }
        }

        public ICommand ExecuteBackstageCommand
        {
            // Not cached here; each read returns the command RibbonManager currently exposes.
            get { return RibbonManager.Manager.ProcessBackstageRibbonCommand; }
        }

        public ICommand ToggleDisplayModeCommand
        {
            get
            {
                // The bound parameter is the current state, so passing true turns details off and
                // passing false turns them on.
                if (m_toggleDisplayModeCommand == null)
                    m_toggleDisplayModeCommand =
                        new RelayCommand<bool>(param =>
                                               IsRibbonSearchDetailsEnabled = !param);
                return m_toggleDisplayModeCommand;
            }
        }

        public ICommand ToggleBackstageIsOpenCommand
        {
            get
            {
                // Receives the current open state and sets the opposite, for example param true
                // sets IsBackstageOpen to false.
                if (m_toggleBackstageIsOpenCommand == null)
                    m_toggleBackstageIsOpenCommand =
                        new RelayCommand<bool>(param =>
                                               IsBackstageOpen = !(param));
                return m_toggleBackstageIsOpenCommand;
            }
        }

        /// <summary>
        /// Raises a change notification on every assignment, including when the value is unchanged.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return this.m_selectedTabIndex;
            }
            set
            {
                this.m_selectedTabIndex = value;
                this.OnPropertyChanged(() => SelectedTabIndex);
            }
        }

        private bool InternalCanExecuteMstnCommand(MstnRelayCommand command)
        {
            return command.CanExecute(null);
        }

        private bool InternalCanExecuteMstnCommand(object param)
        {
            MstnRelayCommand command = null;
            if (param is BackstageButtonViewModel)
            {
                BackstageButtonViewModel backstageButton = param as BackstageButtonViewModel;
                command = backstageButton.Command;
            }
            else if (param is BackstageGroupItemViewModel)
            {
                BackstageGroupItemViewModel backstageGroupItem = param as BackstageGroupItemViewModel;
                command = backstageGroupItem.Command;
            }

            return command != null ? InternalCanExecuteMstnCommand(command) : false;
        }

        /// <summary>
        /// Runs the command with a null parameter and does not check CanExecute first.
        /// </summary>
        private void InternalExecuteMstnCommand(MstnRelayCommand command)
        {
            command.Execute(null);
        }

        #endregion

        #region Private Field

        private string _searchText = string.Empty;
        private string _watermark = Resources.RibbonSearch_Watermark;
        private bool _isRibbonSearchVisible = true;
        private IRibbonActionProvider m_actionProvider;
        /// <summary>
        /// Null means no category filter; the CurrentCategory setter pushes the value into
        /// RibbonSearchFilteringBehavior.
        /// </summary>
        private RibbonSearchCategory? _currentCategory = null;

        #endregion

        #region Properties for Ribbon Search

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                NotifyOfPropertyChange(() => SearchText);
            }
        }

        public string RibbonSearchWatermark
        {
            get { return _watermark; }
            set
            {
                _watermark = value;
                NotifyOfPropertyChange(() => RibbonSearchWatermark);
            }
        }

        public bool IsRibbonSearchVisible
        {
            get { return _isRibbonSearchVisible; }
            set
            {
                _isRibbonSearchVisible = value;
                NotifyOfPropertyChange(() => IsRibbonSearchVisible);

                // Persists the choice so the constructor can restore it into the next instance.
                RibbonViewState.StateData.RibbonSearchIsVisible = value;
            }
        }
        private bool _isRibbonSearchDropDownOpen;
        public bool IsRibbonSearchDropDownOpen
        {
            get { return _isRibbonSearchDropDownOpen; }
            set
            {
                // Notifies only when the value really changes, so Navigate closing an already
                // closed drop-down raises no event.
                if (value != _isRibbonSearchDropDownOpen)
                {
                    this._isRibbonSearchDropDownOpen = value;

                    this.NotifyOfPropertyChange(() => IsRibbonSearchDropDownOpen);
                }
            }
        }

        public RibbonSearchCategory? CurrentCategory
        {
            get { return _currentCategory; }
            set
            {
                _currentCategory = value;
                NotifyOfPropertyChange(() => CurrentCategory);

                // Keeps the filter's category in step with the bound property so search results
                // are regrouped by it.
                RibbonSearchFilteringBehavior.CurrentCategory = _currentCategory;
            }
        }

        /// <summary>
        /// This filtering behavior controls the filtering of groups
        /// </summary>
        public GroupingFilteringBehavior RibbonSearchFilteringBehavior { get; private set; }

        private bool _isRibbonSearchDetailsEnabled;
        public bool IsRibbonSearchDetailsEnabled
        {
            get { return _isRibbonSearchDetailsEnabled; }
            set
            {
                _isRibbonSearchDetailsEnabled = value;
                NotifyOfPropertyChange(() => IsRibbonSearchDetailsEnabled);

                RibbonViewState.StateData.RibbonSearchShowDetails = value;
                // One flag drives both the persisted show-details setting and whether descriptions
                // take part in filtering.
                RibbonSearchFilteringBehavior.IsDescriptionFilteringEnabled = value;
            }
        }
        public bool _isSearchDescriptionEnabled;
        public bool IsSearchDescriptionEnabled
        {
            get { return _isSearchDescriptionEnabled; }
            set
            {
                _isSearchDescriptionEnabled = value;
                NotifyOfPropertyChange(() => IsSearchDescriptionEnabled);
            }
        }

        /// <summary>
        /// The filtered groups of search items.
        /// </summary>
        public IList<RibbonSearchGroup> RibbonSearchItems
        {
            // Read from RibbonSearchHelper on each access rather than held by this view model.
            get { return RibbonSearchHelper.FilteredGroups; }
        }

        public IList<RibbonSearchItem> MRUs
        {
            // Requires RibbonSearchHelper.Groups to hold at least one group; its DuplicateItems
            // are shown as the most recently used list.
            get { return RibbonSearchHelper.Groups[0].DuplicateItems; }
        }
        #endregion

        #region Public Properties


        private TabCollectionViewModel m_currentTabCollectionVm;

        public TabCollectionViewModel CurrentTabCollectionVm
        {
            get { return m_currentTabCollectionVm; }
            set { m_currentTabCollectionVm = value; }
        }

        private QuickAccessToolbarViewModel m_currentQuickAccessVm;
        public QuickAccessToolbarViewModel CurrentQuickAccessToolbarVm
        {
            get { return m_currentQuickAccessVm; }
            set { m_currentQuickAccessVm = value; }
        }



        #endregion Public Properties

        #region Search Result
        /// <summary>
        /// Closes the search drop-down first, then routes by category: Tab hits activate a tab or a
        /// task node, BackstageCommands hits open a backstage item, and any other category does
        /// nothing further.
        /// </summary>
        public void Navigate(RibbonSearchItem item)
        {
            IsRibbonSearchDropDownOpen = false;
            // Item paths use an arrow separator; for example "Drawing→Home→Placement" splits into
            // three parts.
            var path = item.Path.Split(new string[] { "→" }, StringSplitOptions.None);


            if (item.ItemCategory == RibbonSearchCategory.Tab)
            {
                // With the three parts above, the keyin becomes "Drawing\Home"; a Tab hit whose
                // path has only one part is ignored.
                if (path.Length > 1)
                {
                    string activeTabKeyin = string.Format("{0}\\{1}", path[0], path[1]);

                    if (item is TaskSearchItem)
                    {
                        TaskSearchItem taskItem = item as TaskSearchItem;

                        // For task items, path[0] is treated as the workflow label, and the task
                        // is found by its root task path, not by the tab keyin.
                        ActivateTaskNavigationTab(taskItem.RootTaskPath, path[0], ViewModelPathLocateType.TaskNodeNameIsLabel);
                        RibbonManager.Manager.EnsureGroupContainingSearchItemIsVisible(item);
                    }
                    else
                    {
                        RibbonUserControl.SetActiveTabKeyin(activeTabKeyin);
                        RibbonManager.Manager.EnsureGroupContainingSearchItemIsVisible(item);
                    }
                }
            }
            else if (item.ItemCategory == RibbonSearchCategory.BackstageCommands)
            {
                //go to backstage item
                RibbonUserControl.NavigateToBackStageItem(path);
            }
        }
        /// <summary>
        /// Takes a backslash path of "workflow\tab" or a bare tab name, switches to the workflow if
        /// one is given, then looks the tab up in the current tab collection; returns null on any
        /// failure.
        /// </summary>
        public RibbonTabViewModel GetTabToActivateByPath(string tabPath, ViewModelPathLocateType locateType)
        {
            if (string.IsNullOrWhiteSpace(tabPath))
                return null;

            string workflowName = null;
            string tabName = null;
            // Empty segments are removed, so "\Home" yields ["Home"] and is treated as a bare tab
            // name, while "Drawing\Home" yields workflow "Drawing" and tab "Home".
            string[] pathList = tabPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            if (pathList.Length < 1)
                return null;

            // If path doesn't contain a Tab's QualifiedName, it is considered as a Tab's Name
            if (1 == pathList.Length)
                tabName = pathList[0];
            else if (pathList.Length > 1)
            {
                workflowName = pathList[0];
                tabName = pathList[1];
            }

            // Tab doesn't exist in current workflow
            if (string.IsNullOrWhiteSpace(tabName))
                return null;

            // Without a workflow part the current workflow is kept and only the tab is searched.
            if (!string.IsNullOrWhiteSpace(workflowName))
            {
                // locateType is passed by ref, so the lookup can change how the tab collection and
                // tab are matched below.
                WorkflowDefinition workflowDef = RibbonViewApp.Instance.GetWorkflowDefinition(workflowName, ref locateType);

                if (workflowDef == null)
                    return null;

                TabCollectionViewModel tabCollect = WorkflowViewModelManager.Manager.GetTabCollectionViewModel(workflowDef.TabCollectionName, locateType);

                // Ribbon manager has not been initialized
                if (tabCollect == null)
                    return null;

                // The workflow is activated only after both its definition and its tab collection
                // are found.
                StatusInt result = RibbonViewApp.Instance.SetWorkflow(workflowName, locateType);

                if (StatusInt.Success != result)// error occurs during workflow activation
                    return null;
            }

            // Searches CurrentTabCollectionVm, so this relies on the workflow switch above having
            // updated that collection.
            return GetTabToActivateByName(tabName, locateType);
        }

        /// <summary>
        /// Activates task navigation tab for the specified workflow, then sets the active task in the task navigation tab
        /// Must call EnsureBackstageIsClosed() after this method to ensure everything is displayed properly
        /// </summary>
        /// <param name="rootTaskPath">Task path of the root task in the navigation tree</param>
        /// <param name="workflowName">Name of the workflow that the root task belongs to. Pass 
        /// null if it belongs to the current workflow</param>
        /// <param name="locateType">How the workflowName parameter is matched against the workflows</param>
        /// <returns>Success if the task navigation tab got activated. Error if not</returns>
        public StatusInt ActivateTaskNavigationTab(string rootTaskPath, string workflowName, ViewModelPathLocateType locateType)
        {
            // Activates the workflow first; with a null workflowName the current workflow is used,
            // as the method's documentation states.
            if (StatusInt.Success == RibbonViewApp.Instance.SetWorkflow(workflowName, locateType))
            {
                // The tab collection name comes from whatever workflow is active after
                // SetWorkflow.
                string tabCollName = RibbonViewApp.Instance.WorkflowData.ActiveWorkflow.TabCollectionName;
                if (string.IsNullOrWhiteSpace(tabCollName))
                    return StatusInt.Error;

                if (string.IsNullOrWhiteSpace(rootTaskPath))
                    return StatusInt.Error;

                var coll = WorkflowViewModelManager.Manager.GetTabCollectionViewModel(tabCollName, ViewModelPathLocateType.TaskNodeNameIsWorkflowName);

                // Only the tab with this fixed system name is used, and it must be a
                // TaskTreeViewModel; if no tab matches, the method falls through to Error.
                foreach (RibbonTabViewModel tabVm in coll.Tabs)
                {
                    if (tabVm.Name.Equals("Mstn.System.DgnlibTasks"))
                    {
                        TaskTreeViewModel treeTabVm = tabVm as TaskTreeViewModel;

                        if (null == treeTabVm)
                            return StatusInt.Error;

                        // The task is resolved from the root task path across all task data, then
                        // made the tree's active task.
                        TaskNodeViewModel taskNode = RibbonViewApp.Instance.TaskData.FindTaskNodeByPath(rootTaskPath);

                        if (null == taskNode)
                            return StatusInt.Error;

                        treeTabVm.ActiveTask = taskNode;

                        return StatusInt.Success;
                    }
                }
            }
            return StatusInt.Error;
        }

        /// <summary>
        /// Returns the first matched workflow: if more than one workflow have the same display name, simply returns the first match
        /// </summary>
        public WorkflowDefinition GetWorkflow(string name, bool checkForMatchingLabel)
        {
            // Label matching uses the current culture and name matching the invariant culture,
            // both case-insensitive; for example with checkForMatchingLabel false, "drawing"
            // matches a workflow named "Drawing".
            RibbonDefinitionsCache definitionCache = RibbonViewApp.Instance.RibbonCache;

            ICollection<WorkflowDefinition> allWorkflows = definitionCache.GetAvailableWorkflows();

            if (allWorkflows.Count < 1)
                return null;


            foreach (WorkflowDefinition workdef in allWorkflows)
            {
                if (checkForMatchingLabel)
                {
                    if (workdef.Label.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                        return workdef;
                }
                else
                {
                    if (workdef.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        return workdef;
                }
            }

            return null;
        }

        /// <summary>
        /// Walks the current tab collection in order and returns the first visible tab whose name,
        /// or label when locating by label, matches tabName; a matching but hidden tab is skipped
        /// and the search goes on.
        /// </summary>
        public RibbonTabViewModel GetTabToActivateByName(string tabName, ViewModelPathLocateType locateType = ViewModelPathLocateType.ByName)
        {
            if (!string.IsNullOrWhiteSpace(tabName))
            {
                string tabToCompare;
                StringComparison compareType = StringComparison.InvariantCultureIgnoreCase;

                foreach (RibbonTabViewModel itembase in this.CurrentTabCollectionVm.Tabs)
                {
                    tabToCompare = itembase.Name;

                    // When locating by label, a tab with a blank label is still compared by its
                    // name.
                    if (ViewModelPathLocateType.TaskNodeNameIsLabel == locateType)
                    {
                        var vm = (RibbonTabViewModel)itembase;

                        if (!string.IsNullOrWhiteSpace(vm.Label))
                        {
                            tabToCompare = itembase.Label;
                            compareType = StringComparison.CurrentCultureIgnoreCase;
                        }
                    }

                    if (tabToCompare.Equals(tabName, compareType))
                    {
                        if (itembase.Visibility == Visibility.Visible)
                            return itembase;
                    }
                }
            }

            return null;
        }
        #endregion

        #region ConnectClient UserEvents handling and UI Bindings

        /// <summary>
        /// Both Connect callbacks only set IsUserSessionActive; that setter raises the change
        /// notification and refreshes UserInfo.
        /// </summary>
        public void UserLoggedInEvent()
        {
            IsUserSessionActive = true;
        }

        public void UserLoggedOutEvent()
        {
            IsUserSessionActive = false;
        }

        #endregion

        #region "Properties for Backstage"
        private bool m_isBackstageOpen;

        /// <summary>
        /// Notifies on every assignment; ToggleBackstageIsOpenCommand sets this to the opposite of
        /// the state it is passed.
        /// </summary>
        public bool IsBackstageOpen
        {
            get { return m_isBackstageOpen; }
            set
            {
                m_isBackstageOpen = value;

                NotifyOfPropertyChange(() => IsBackstageOpen);
            }
        }

        private RadRibbonBackstageItem m_selectedBackstageItem;

        public RadRibbonBackstageItem SelectedBackstageItem
        {
            get { return m_selectedBackstageItem; }
            set
            {
                m_selectedBackstageItem = value;
                NotifyOfPropertyChange(() => SelectedBackstageItem);
            }
        }

        /// <summary>
        /// This method changes the currently selected backstage item (the item that is activated)
        /// this method does not open/close the backstage
        /// </summary>
        public int SelectedBackstageItemIndex
        {
            get { return m_selectedBackstageItemIndex; }
            set
            {
                m_selectedBackstageItemIndex = value;
                NotifyOfPropertyChange(() => SelectedBackstageItemIndex);
            }
        }

        #endregion "Properties for Backstage"

        #endregion
    }
}
