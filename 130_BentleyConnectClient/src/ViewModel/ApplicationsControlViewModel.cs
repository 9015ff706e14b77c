/*
 * Backs a view with navigation commands and status properties for software updates, product trials
 * and notifications. The constructor subscribes to events from the update query service, the
 * static Manager and the trials service. Those handlers may run off the UI thread, so they queue
 * their work through uiFactory, which is bound to the constructor's synchronization context. Load
 * and LoadUpdateProperties refresh the update counts, text and flags and raise desktop alerts.
 * Clicking an alert restores the main window and, for updates and trials, navigates to the
 * matching view through the navigation service.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.Trials;
using Bentley.Discovery.Buddi.Client;
using Bentley.Update.Client;
using Common.Logging;
using GalaSoft.MvvmLight.Command;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class ApplicationsControlViewModel : GalaSoft.MvvmLight.ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Schedules work on the synchronization context captured in the constructor, so bound
        /// properties and windows are touched only on that thread even when events arrive from
        /// elsewhere.
        /// </summary>
        private System.Threading.Tasks.TaskFactory uiFactory;
        private IAuthenticatedViewNavigation _service;
        private INotificationService _notificationService;
        private IClientUpdateQueryService _clientUpdateQueryService;
        private Bentley.Connect.Client.Trials.IProductTrials _trials;
        /// <summary>
        /// Starts true, so the view assumes an organization until Load or a login finds the user
        /// marketing or unaffiliated.
        /// </summary>
        private bool m_hasOrg = true;
        /// <summary>
        /// Null means not yet computed; the getter then fills in the up-to-date text from the
        /// assembly's file version.
        /// </summary>
        private string m_VersionStatusText = null;
        private Brush m_updatesActiveBrush = null;

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ApplicationsControlViewModel));

        /// <summary>
        ///     Initializes a new instance of the ApplicationsControlViewModel class.
        /// </summary>
        public ApplicationsControlViewModel(IAuthenticatedViewNavigation service, INotificationService notificationService,
                                            IClientUpdateQueryService clientUpdateQueryService,
                                            Bentley.Connect.Client.Trials.IProductTrials trials)
        {
            _service = service;
            _trials = trials;
            _notificationService = notificationService;
            _clientUpdateQueryService = clientUpdateQueryService;

            // UpdateSessionClosed shares the UpdatesFound handler, so closing a session also
            // triggers a full reload that may show an alert.
            _clientUpdateQueryService.UpdatesFound += _clientUpdateQueryService_UpdatesFound;
            _clientUpdateQueryService.UpdateSessionClosed += _clientUpdateQueryService_UpdatesFound;
            _clientUpdateQueryService.UpdatesInstalling += _clientUpdateQueryService_Installing;
            _clientUpdateQueryService.UpdatePreferencesChanged += _clientUpdateQueryService_PrefChanged;

            // TaskScheduler.FromCurrentSynchronizationContext throws when the current thread has
            // no synchronization context, so the view model must be constructed on the UI thread.
            uiFactory = new System.Threading.Tasks.TaskFactory(System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            NavigateToNotifications = new RelayCommand(DisplayMessage, CanDisplayMessage);
            NavigateToUpdates = new RelayCommand(UpdatesAction, CanNavigateToUpdates);
            NavigateToApplicationsList = new RelayCommand(this.OnNavigateToApplicationsList,() => true);
            NavigateToTrials = new RelayCommand(TrialsAction, CanNavigateToTrials);
            NavigateToPersonalPortal = new RelayCommand(OnOpenPersonalPortal, () => true);

            // Runs synchronously on the constructing thread before the Manager subscriptions, so
            // the initial state comes from the current user manager.
            Load();

            Manager.UserHasLoggedIn += OnUserLoggedIn;
            Manager.UserHasLoggedOut += OnUserLoggedOut;
            Manager.FilePublished += OnFilePublished;

            _trials.TrialsUpdated += TrialsUpdated;
        }

        private void TrialsUpdated(object sender, TrialsUpdatedEventArgs e)
        {
            // HasTrials and TrialsCount are computed from _trials on each read, so raising these
            // names makes bindings query them again.
            RaisePropertyChanged("HasTrials");
            RaisePropertyChanged("TrialsCount");
            TrialsNotificationCheck();
        }

        void _clientUpdateQueryService_UpdatesFound(object sender, EventArgs e)
        {
            // Passing true means an alert is shown when updates exist.
            uiFactory.StartNew(
                () => {
                    LoadUpdateProperties(true);
                });
        }

        void _clientUpdateQueryService_Installing(object sender, EventArgs e)
        {
            uiFactory.StartNew(
                () =>
                {
                    // An empty string is not null, so UpdateText shows blank text here instead of
                    // falling back to Main_Update_None.
                    this.UpdateText = string.Empty;
                });
        }

        void _clientUpdateQueryService_PrefChanged(object sender, EventArgs e)
        {
            uiFactory.StartNew(() =>
            {
                // Refreshes the update state without showing a desktop alert, since only
                // preferences changed.
                LoadUpdateProperties(false);
            });
        }

        private void OnUserLoggedIn(object sender, EventArgs e)
        {
            // HasOrganization is set on the event's thread, before Load is queued; Load can only
            // set it false again, never back to true.
            if (Manager.GetManager().UserManager.IsMarketingOrUnaffiliated)
            {
                HasOrganization = false;
            }
            else
            {
                HasOrganization = true;
            }

            uiFactory.StartNew(()=>
            {
                Load();
            });
        }

        private void OnUserLoggedOut(object sender, EventArgs e)
        {
            uiFactory.StartNew(()=>
            {
                App.SetAppIcon(App.AppIcon.Warning);
            });
        }

        /// <summary>
        /// Only clears HasOrganization; restoring it to true happens only in OnUserLoggedIn.
        /// </summary>
        private void Load(bool showNotificationOfChanges = true)
        {
            //No organization specified by user
            if (Manager.GetManager().UserManager.IsMarketingOrUnaffiliated)
            {
                HasOrganization = false;
            }
            LoadUpdateProperties(true);
            TrialsNotificationCheck();      
        }

        /// <summary>
        /// Function - TrialsNotificationCheck 
        /// Produce trial expiring notification and on clicking notification navigate user to trials view
        /// </summary>
        private void TrialsNotificationCheck()
        {
            // Runs on every Load and TrialsUpdated, so the same alerts can appear again each time.
            if (_trials.HasTrials())
            {
                foreach(var trial in _trials.GetTrials())
                {
                    // Only trials with 1 to 3 days left alert: DaysRemaining 3 alerts, 0 or 4 does
                    // not. Each qualifying trial gets its own alert, all with the same KnownDnids
                    // id.
                    if ((trial.DaysRemaining > 0) && (trial.DaysRemaining <= 3))
                    {
                        // Format arguments are the days remaining first, then the product name;
                        // the text is built before the task is queued.
                        string message = string.Format(Resources.Trial_Expiry_AlertContent, trial.DaysRemaining, trial.ProductName);

                        uiFactory.StartNew(
                            () =>
                            {
                                Action cb = null;
                                // The alert callback navigates by the enum member's name, the same
                                // key TrialsAction uses.
                                cb = () => {_service.NavigateTo(CC_ContentType.Trials.ToString());};
                                DesktopNotificationManager.ShowAlert(
                                        KnownDnids.Trial_Expiring, Resources.Trial_Expiry_AlertHeader, message, 5000, cb);
                            }
                            );
                    }
                }
            }
        }

        private void OnFilePublished(string fileName)
        {
            uiFactory.StartNew(()=>
            {
                // The published file name is not part of the alert; clicking the alert only
                // restores the window.
                string message = Resources.Notifications_PersonalPublishingDisabled;
                DesktopNotificationManager.ShowAlert(KnownDnids.PersonalPublishing_Disabled, message, null, 5000,
                    ()=> 
                    {
                        RestoreWindow();
                    });
            });
        }

        private void RestoreWindow()
        {
            // Queued again through uiFactory so alert callbacks can call this whatever thread they
            // run on.
            uiFactory.StartNew(()=>
            {
                App application = Application.Current as App;
                // When the App's flag is set, only the window state is reset, with no show,
                // activate or focus calls.
                if(application.IsCitrixRunning)
                {
                    MainWindow.Instance.WindowState = WindowState.Normal;
                }
                else
                {
                    MainWindow.Instance.Show();
                    MainWindow.Instance.Activate();
                    // Turning Topmost on around Focus and then off again brings the window to the
                    // front without leaving it pinned above other windows.
                    MainWindow.Instance.Topmost = true;  // important
                    MainWindow.Instance.Focus();         // important
                    MainWindow.Instance.Topmost = false; // important
                    MainWindow.Instance.WindowState = WindowState.Normal;
                }
            });
        }

        /// <summary>
        /// When the update check option is DoNothing, the update state is greyed out, cleared and
        /// zeroed, and the method returns early. Otherwise it counts updates, sets the flags and
        /// text, and may queue an alert. Any exception is logged and swallowed, so properties set
        /// before the failure keep their new values.
        /// </summary>
        internal void LoadUpdateProperties(bool showNotificationOfChanges)
        {
            try
            {
                if (SchedulerSettings.Settings.CheckUpdateOption == CheckUpdateOptions.DoNothing)
                {
                    s_logger.DebugFormat("LoadUpdateProperties: no alert for updates");
                    UpdatesActiveBrush = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF4E5961");//greyed out
                    UpdateText = null;
                    NewUpdateCount = 0;
                    return;
                }

                // GetUpdates is enumerated here and again below for the client-update check.
                NewUpdateCount = _clientUpdateQueryService.GetUpdates().Count();
                HasUpdates = NewUpdateCount > 0;

                if(HasUpdates)
                {
                    // Matching by parsed Guid lets upgrade codes that differ only in case or brace
                    // format compare equal. A malformed code throws a FormatException, which the
                    // catch below logs.
                    HasClientUpdate = _clientUpdateQueryService.GetUpdates()
                        .Where(c => Guid.Parse(c.UpgradeCode) == Guid.Parse(MySelectConstants.UpgradeCode))
                        .Count() > 0;

                    // VersionStatusText changes only when a client update is present; otherwise it
                    // keeps its previous value, first the lazily built up-to-date text.
                    if (HasClientUpdate)
                        VersionStatusText = Resources.Main_Update_ClientUpdateAvailable;

                    // With 3 updates, the resource format receives 3 as its argument.
                    UpdateText = string.Format(Resources.Main_Update_UpdatesAvailable,NewUpdateCount);

                    if (showNotificationOfChanges)
                        uiFactory.StartNew(() =>
                            {
                                // NewUpdateCount is read when the queued task runs, not when it
                                // was queued.
                                DesktopNotificationManager.ShowAlert(
                                    KnownDnids.New_Update,
                                    string.Format(Resources.Alert_NewUpdates, NewUpdateCount),
                                    null, // detailed message
                                    5000,
                                    () =>
                                    {
                                        // RestoreWindow and UpdatesAction each queue their own
                                        // task, so the restore runs before the navigation.
                                        RestoreWindow();
                                        UpdatesAction();
                                    });
                            });
                }
                else
                {
                    // With no updates, the null text makes UpdateText return Main_Update_None.
                    UpdatesActiveBrush = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF4E5961");
                    UpdateText = null;
                }
            }
            catch(Exception e)
            {
                s_logger.ErrorFormat("An error occurred loading data -{0}", e.Message);
                // The full exception chain is logged only at debug level; the error entry carries
                // just the top-level message.
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
            }
        }

        /// <summary>
        /// Check if a message can be displayed
        /// </summary>
        public bool CanDisplayMessage()
        {
            return true;
        }

        public RelayCommand NavigateToNotifications { get; private set; }
        
        /// <summary>
        /// Navigate to the notifications control
        /// </summary>
        public void DisplayMessage()
        {
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notifications);
            _service.NavigateTo(CC_ContentType.Notifications.ToString());
        }

        /// <summary>
        /// The private setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool HasOrganization
        {
            get
            {
                return m_hasOrg;
            }

            private set
            {
                m_hasOrg = value;
                RaisePropertyChanged("HasOrganization");
            }
        }

        public bool HasTrials
        {
            get { return _trials.HasTrials(); }
        }

        public int TrialsCount
        {
            // Counts only trials with more than zero days remaining, so expired trials are left
            // out of the count.
            get { return _trials.GetTrials().Where((t)=>t.DaysRemaining > 0).Count(); }
        }

        public bool CanNavigateToTrials()
        {
            // The trials command's CanExecute follows HasTrials.
            return HasTrials;
        }

        public void TrialsAction()
        {
            // Feature usage is recorded at once; the navigation itself is queued on the UI
            // scheduler.
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TABTrialsClicked);
            uiFactory.StartNew(() =>
            {
                _service.NavigateTo(CC_ContentType.Trials.ToString());
            });
        }

        public bool CanNavigateToUpdates()
        {
            return true;
        }

        public void UpdatesAction()
        {
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Software_Updates);
            uiFactory.StartNew(() =>
            {
                _service.NavigateTo(CC_ContentType.Updates.ToString());
            });
        }
        
        /// <summary>
        /// Gets the NavigateToUpdates property.
        /// </summary>
        public RelayCommand NavigateToUpdates { get; private set; }

        /// <summary>
        /// Gets the NavigateToTrials property.
        /// </summary>
        public RelayCommand NavigateToTrials { get; private set; }

        /// <summary>
        /// Gets the NavigateToPersonalPortal property.
        /// </summary>
        public RelayCommand NavigateToPersonalPortal { get; set; }

        /// <summary>
        /// Gets the NavigateToPersonalPortalPersonalized property.
        /// </summary>
        public RelayCommand NavigateToPersonalPortalPersonalized{ get; set; }

        public RelayCommand NavigateToApplicationsList { get; set; }

        public RelayCommand OpenPersonalPortalCommand { get; private set; }

        private void OnOpenPersonalPortal()
        {
            // The URL comes from URLManager and is handed to Process.Start, which opens it with
            // the system's default handler.
            string url = URLManager.GetConnectPortalUrl();
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_LinkClicked_MyPortal);
            Process.Start(url);
        }

        private void OnNavigateToApplicationsList()
        {
            // Navigates with a string literal key rather than a CC_ContentType name.
            this._service.NavigateTo("ApplicationsList");
        }

        public void Dispose()
        {
          
        }

        public string BreadCrumbStuff
        {
            // Always returns the main title resource.
            get { return Properties.Resources.Main_Title; }
        }

        public string VersionStatusText
        {
            get
            {
                // CodeBase is a URI, so it is converted to a local path before the file version is
                // read. The version fills the Main_Title_UpToDate format.
                if (m_VersionStatusText == null)
                    m_VersionStatusText = string.Format(Properties.Resources.Main_Title_UpToDate,
                    System.Diagnostics.FileVersionInfo.
                    GetVersionInfo(new System.Uri(
                        System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath).FileVersion);

                return m_VersionStatusText;
            }

            set
            {
                // Raises PropertyChanged only when the text actually changes.
                if (m_VersionStatusText != value)
                {
                    m_VersionStatusText = value;
                    RaisePropertyChanged("VersionStatusText");
                }
            }
        }

        public Brush UpdatesActiveBrush
        {
            get
            {
                // Falls back to the same brush string that LoadUpdateProperties assigns in its
                // greyed-out branches.
                if (null == m_updatesActiveBrush)
                    m_updatesActiveBrush = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#FF4E5961");

                return m_updatesActiveBrush;
            }

            set
            {
                // Brushes are compared by reference, so a newly converted brush with the same
                // color still counts as a change.
                if (value != m_updatesActiveBrush)
                {
                    m_updatesActiveBrush = value;
                    RaisePropertyChanged("UpdatesActiveBrush");
                }  
            }
        }

        private int _newUpdateCount;
        public int NewUpdateCount
        {
            get { return _newUpdateCount; }
            set 
            { 
                // Raises NewUpdateCount only on change, while HasUpdates and HasClientUpdate raise
                // on every set.
                if(value != _newUpdateCount)
                {
                    _newUpdateCount = value;
                    RaisePropertyChanged("NewUpdateCount");
                }
            }
        }

        private bool _hasUpdates;
        public bool HasUpdates
        {
            get { return _hasUpdates; }
            set { _hasUpdates = value; RaisePropertyChanged("HasUpdates"); }
        }

        private bool _hasClientUpdate;
        public bool HasClientUpdate
        {
            get { return _hasClientUpdate; }
            set { _hasClientUpdate = value; RaisePropertyChanged("HasClientUpdate"); }
        }

        private string _updateText;
        public string UpdateText
        {
            // Only null falls back to Main_Update_None; the empty string set while installing is
            // shown as is.
            get { return _updateText ?? Resources.Main_Update_None; }
            set { _updateText = value; RaisePropertyChanged("UpdateText"); }
        }
    }
}
