/*
 * Backs the main page header. It holds the notification badge, the user initials and the
 * search-bar state, plus the commands of the profile menu, and connects them to the navigation and
 * notification services passed in. The constructor subscribes to the notification service, to two
 * view models fetched from the service locator, and to login and logout events, then calls Load to
 * count notifications and build the initials. Every notification change goes through
 * LoadNotificationProperties, which updates the counts, the text, the app icon and the brush, and
 * may raise desktop alerts. Work that touches the UI is queued on uiFactory, which is bound to the
 * thread that ran the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.Connect.Client.ViewModel.Productivity;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.ViewModel.Productivity;
using Bentley.Cloud.ThickClient.Util;
using Bentley.OIDC.Login;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;
using Bentley.Select.Shareable;
using System.Diagnostics;
using Bentley.STS.Client.WPF.Views;
using Bentley.Update.Client;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Client.ViewModel
    {
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// </summary>
    public class MainPageHeaderViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
        {
        #region Construction Destruction
        private static ILog s_logger = LogManager.GetLogger(typeof(MainPageHeaderViewModel));
        /// <summary>
        /// Task factory bound to the synchronization context of the thread that constructed this
        /// object. Work started through it runs on that thread, which lets handlers raised on other
        /// threads touch WPF objects.
        /// </summary>
        private TaskFactory uiFactory;
        /// <summary>
        /// Inner navigation service. It switches the content shown under the header, such as the
        /// main view, About or Notifications.
        /// </summary>
        private IAuthenticatedViewNavigation _service = null;
        /// <summary>
        /// Outer navigation service. It is used only on logout, to move the whole window to the
        /// "Login" page.
        /// </summary>
        private IMainNavigation _outerNavService = null;
        private INotificationService _notificationService = null;
        private string _notificationsText;
        private bool _hasNotifications;
        /// <summary>
        /// Backing field for NewNotificationCount. It is compared on each set so the display string
        /// and the notification are refreshed only on a real change.
        /// </summary>
        private int _newNotificationCount;
        private string _displayedNewNotificationCount;
        private Brush m_activeBrush = null;        
        private Brush m_updatesActiveBrush = null;
        /// <summary>
        /// Initials shown until Load finds both a first name and a surname.
        /// </summary>
        private string _userInitials = "FF";

        private bool m_showSearchBar = true;
        private bool m_isSearchTextEmpty = true;

        /// <summary>
        /// Initializes a new instance of the MainPageHeaderViewModel class.
        /// </summary>
        public MainPageHeaderViewModel(IAuthenticatedViewNavigation service, IMainNavigation outerNavService, INotificationService notificationService)
            {
            this._service = service;
            this._outerNavService = outerNavService;
            _notificationService = notificationService;
            _notificationService.NotificationListUpdated += _notificationService_NotificationListUpdated;
            // FromCurrentSynchronizationContext captures the context of the calling thread. The
            // constructor must therefore run on the UI thread for uiFactory to marshal work there.
            this.uiFactory = new TaskFactory(System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            // Both view models must already be registered with the service locator. They are
            // resolved here, and NotificationsViewModel is resolved again on every
            // LoadNotificationProperties run to read its read-messages cache.
            ServiceLocator.Current.GetInstance<NotificationsViewModel>().PropertyChanged += NotificationViewModel_PropertyChanged;
            ServiceLocator.Current.GetInstance<CC_SearchControlViewModel>().PropertyChanged += SearchContentViewModel_PropertyChanged;
            // Every command created here reports that it can always execute, so none of the bound
            // controls is ever disabled by CanExecute.
            this.OpenAboutCommand = new RelayCommand(this.OnOpenAbout, this.CanOpenAbout);
            SignOutCommand = new RelayCommand(OnSignOut, () => { return true; });
            ExitCommand = new RelayCommand(OnExit, () => true);
            OpenHealthCheck = new RelayCommand(OnOpenHealthCheck, () => true);
            OpenLogCollector = new RelayCommand(OnOpenLogCollector, () => true);
            OpenHelp = new RelayCommand(Bentley.Connect.Client.Framework.Manager.GetManager().OnOpenHelp, () => true);
            SettingsClick = new RelayCommand<object>(OnSettingsClick, (o) => { return true; });
            NavigateToNotifications = new RelayCommand(OnNavigateToNotifications, () => { return true; });            
            ShowSearchBarCommand = new RelayCommand(OnShowSearchBar, () => { return true; });
            HomeCommand = new RelayCommand(OnGoHome, () => { return true; });
            OpenLicenseTool = new RelayCommand(OnOpenLicenseTool, () => { return true; });
            // Load runs before the login and logout handlers are attached, so the header shows the
            // current counts and initials at once. OnUserLoggedIn later repeats Load for a new
            // user.
            Load();

            Bentley.Connect.Client.Framework.Manager.UserHasLoggedIn += OnUserLoggedIn;
            Bentley.Connect.Client.Framework.Manager.UserHasLoggedOut += OnUserLoggedOut;
            }
        #endregion Construction Destruction

        #region Add functionality for my H.Q here

        #region Navigation Commands
        public RelayCommand NavigateToNotifications { get; private set; }
        /// <summary>
        /// Records the feature use, clears the breadcrumbs and then switches the inner view, so the
        /// notifications page opens without a breadcrumb trail.
        /// </summary>
        public void OnNavigateToNotifications()
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notifications);
            ServiceLocator.Current.GetInstance<NavigationBreadCrumbViewModel>().ClearBreadCrumbs();
            this._service.NavigateTo(CC_ContentType.Notifications.ToString());
            }

        public RelayCommand ShowSearchBarCommand { get; private set; }
        public void OnShowSearchBar()
            {
            // Flips the flag, and the setter raises the change so the bound search bar shows or
            // hides.
            ShowSearchBar = !ShowSearchBar;
            }

        public bool CanDisplayMessage() => true;
        public RelayCommand NavigateToPreviousPage { get; private set; }
        /// <summary>
        /// Returns the inner navigation to the main view. The summary desktop alert calls this when
        /// clicked, after RestoreWindow.
        /// </summary>
        public void DisplayMessage()
            {            
            _service.NavigateTo(CC_ContentType.MainView.ToString());
            }
        public Boolean IsNavigatingForward
            {
            // True only while the inner navigation's current page key equals the MainView key.
            get { return _service.CurrentPageKey == CC_ContentType.MainView.ToString(); }            
            // The setter does not store the assigned value. It only raises the change notification
            // so bindings read the getter again.
            set { RaisePropertyChanged(() => IsNavigatingForward); }
            }
        public RelayCommand SignOutCommand { get; private set; }

        private void OnUserLoggedIn(object sender, EventArgs e)
            {
            // The login event may arrive off the UI thread, so Load is queued on uiFactory. This
            // refreshes the counts and rebuilds the initials for the new user.
            this.uiFactory.StartNew(() =>
            {
                Load(true);
            });
            }

        private void OnUserLoggedOut(object sender, EventArgs e)
            {
            // Dispatcher.Invoke runs the steps synchronously on the UI thread in order. The user
            // menu items are removed and the login control is updated before the window moves to
            // the Login page.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow.Instance.RemoveUserContextMenuItems();
                ServiceLocator.Current.GetInstance<ViewModels.LoginControlViewModel>().UpdateViewCommand.Execute(null);
                _outerNavService.NavigateTo("Login");
            }));
            }

        private void OnSignOut()
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_SignoutClick);
            // Switches the app icon to the warning state before sign-out begins. SignOut then logs
            // off in the background.
            App.SetAppIcon(App.AppIcon.Warning);
            ServiceLocator.Current.GetInstance<NavigationBreadCrumbViewModel>().ClearBreadCrumbs();            
            SignOut();
            }

        private void OnOpenHealthCheck()
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(Bentley.Connect.Client.Framework.ClientFeatureTracking.ID_Profile_HealthClick);
            // The external tool gets the current UI culture as an argument, for example
            // "-culture:en-US".
            Utils.LaunchLicenseHealthCheck(new string[] { "-culture:" + Manager.GetManager().UICulture.Name});
            }

        private void OnOpenLogCollector()
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(Bentley.Connect.Client.Framework.ClientFeatureTracking.ID_Profile_LogCollectorClick);
            int currentSessionID = Process.GetCurrentProcess().SessionId;
            // Looks for a running process whose name contains "LogCollector" in the same Windows
            // session as this process. Instances in other sessions do not block a launch.
            var logCollectorAppRunning = Process.GetProcesses().Where(p => p.ProcessName.Contains("LogCollector") && p.SessionId == currentSessionID).ToArray();
            // Launches only when no match was found, so repeated clicks in one session do not
            // start a second collector.
            if (logCollectorAppRunning.Length == 0) Utils.LaunchLogCollector(new string[] { "-culture:" + Manager.GetManager().UICulture.Name});
            }

        /// <summary>
        /// Raised to launch License tool
        /// </summary>
        public RelayCommand OpenLicenseTool { get; private set; }
        
        private void OnOpenLicenseTool()
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_LicenseToolClick);
            // Passes the current UI culture to the licence tool in the same "-culture:<name>" form
            // used by the other launchers.
            Utils.LaunchLicenseManagementTool(new string[] { "-culture:" + Manager.GetManager().UICulture.Name });
            }

        public RelayCommand ExitCommand { get; private set; }
        private void OnExit()
            {
            App.AppShutdown();
            }
        public RelayCommand OpenAboutCommand { get; private set; }
        public bool CanOpenAbout() => true;
        private void OnOpenAbout()
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_AboutClicked);
            ServiceLocator.Current.GetInstance<NavigationBreadCrumbViewModel>().ClearBreadCrumbs();
            _service.NavigateTo(CC_ContentType.About.ToString());
            }
        public RelayCommand OpenHelp { get; private set; }
        public RelayCommand OpenHealthCheck { get; private set; }
        public RelayCommand OpenLogCollector { get; private set; }
        public RelayCommand<object> SettingsClick { get; private set; }
        /// <summary>
        /// Expects the command parameter to be the clicked Button, which must have a ContextMenu.
        /// The menu is enabled, anchored to that button and opened directly below it.
        /// </summary>
        private void OnSettingsClick(object sender)
            {
            Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Profile_DropdownClicked);
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = sender as Button;
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.IsOpen = true;
            }
        public RelayCommand HomeCommand { get; private set; }
        /// <summary>
        /// Clears the breadcrumbs before navigating, so Home always starts from an empty trail at
        /// the main view.
        /// </summary>
        private void OnGoHome()
            {
            ServiceLocator.Current.GetInstance<NavigationBreadCrumbViewModel>().ClearBreadCrumbs();
            _service.NavigateTo(CC_ContentType.MainView.ToString());
            }
        #endregion

        #region Notifications
        public string NotificationsText
            {
            get
                {
                return _notificationsText;
                }
            set
                {
                _notificationsText = value;
                RaisePropertyChanged(() => NotificationsText);
                }
            }
        public bool HasNotifications
            {
            get
                {
                return _hasNotifications;
                }
            set
                {
                _hasNotifications = value;
                RaisePropertyChanged(() => HasNotifications);
                }
            }
        public int NewNotificationCount
            {
            get
                {
                return _newNotificationCount;
                }
            // Changing the count also rewrites DisplayedNewNotificationCount, and it does so
            // before NewNotificationCount itself is raised. Setting the same value again does
            // nothing.
            set
                {
                if (value != _newNotificationCount)
                    {
                    _newNotificationCount = value;
                    // The badge is capped at two characters. For example, 12 unread gives "9+" and
                    // 4 gives "4".
                    if (value > 9) DisplayedNewNotificationCount = "9+";
                    else DisplayedNewNotificationCount = value.ToString();
                    RaisePropertyChanged(() => NewNotificationCount);
                    }
                }
            }
        public string DisplayedNewNotificationCount
            {
            get
                {
                return _displayedNewNotificationCount;
                }
            set
                {
                if (value != _displayedNewNotificationCount)
                    {
                    _displayedNewNotificationCount = value;
                    RaisePropertyChanged(() => DisplayedNewNotificationCount);
                    }
                }
            }
        #endregion

        #region Properties

        public Brush ActiveBrush
            {
            get
                {
                // Lazily creates the default brush the first time it is read while no brush is
                // set.
                m_activeBrush = m_activeBrush ?? (Brush)new BrushConverter().ConvertFromString("#FF4E5961");
                return m_activeBrush;
                }
            set
                {
                // Brush instances are compared by reference. The new brush that
                // LoadNotificationProperties builds on each run therefore always counts as a
                // change and raises the notification.
                if (value != m_activeBrush)
                    {
                    m_activeBrush = value;
                    RaisePropertyChanged(() => ActiveBrush);
                    }
                }
            }
        public Brush UpdatesActiveBrush
            {
            get
                {
                // Lazily creates the default brush on first read, the same way ActiveBrush does.
                m_updatesActiveBrush = m_updatesActiveBrush ?? (Brush)new BrushConverter().ConvertFromString("#FF4E5961");
                return m_updatesActiveBrush;
                }
            set
                {
                if (value != m_updatesActiveBrush)
                    {
                    m_updatesActiveBrush = value;
                    RaisePropertyChanged(() => UpdatesActiveBrush);
                    }
                }
            }

        /// <summary>
        /// Read live from the user manager on each get. This class never raises a change for
        /// FullName or UserEmail, so bindings keep the value they first read.
        /// </summary>
        public String FullName { get { return Manager.GetManager().UserManager.FullName; } }
        public String UserEmail { get { return Manager.GetManager().UserManager.Email; } }
        public string UserInitials
            {
            get { return _userInitials; }
            set
                {
                _userInitials = value;
                RaisePropertyChanged(() => UserInitials);
                }
            }
        public bool ShowSearchBar
            {
            get
                {
                return m_showSearchBar;
                }
            set
                {
                if (value != m_showSearchBar)
                    {
                    m_showSearchBar = value;
                    RaisePropertyChanged(() => ShowSearchBar);
                    }
                }
            }
        public bool IsSearchTextEmpty
            {
            get => m_isSearchTextEmpty;
            set
                {
                if (value != m_isSearchTextEmpty)
                    {
                    m_isSearchTextEmpty = value;
                    RaisePropertyChanged(() => IsSearchTextEmpty);
                    }
                }
            }
        /// <summary>
        /// Sign-out is enabled unless the application setting DisableUserSignOut is true.
        /// </summary>
        public bool EnableUserSignOut => !ApplicationSettings.GetBoolSetting("DisableUserSignOut");
        #endregion

        #region Event handlers
        private void SearchContentViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
            // Only reacts when the sender is the search control view model. Every property change
            // on it re-reads the typed text.
            if (sender is CC_SearchControlViewModel)
                GetSearchTextTyped(sender as CC_SearchControlViewModel);
            }

        private void NotificationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
            // don't trigger the toast again when users logs in first time, we get notify change cause of readMessage count
            LoadNotificationProperties(false); 
            }

        private void _notificationService_NotificationListUpdated(object sender, EventArgs e)
            {
            // A changed notification list may contain new items, so desktop alerts are allowed on
            // this path.
            LoadNotificationProperties(true);
            }
        #endregion

        #endregion Add functionality for my H.Q here
        private void Load(bool showNotificationOfChanges = true)
            {
            // Always refreshes notifications with alerts enabled, whatever argument Load receives.
            LoadNotificationProperties(true);
            var um = Manager.GetManager().UserManager;
            if ((um != null) && !string.IsNullOrEmpty(um.FirstName) && !string.IsNullOrEmpty(um.SurName))
                {
                // Initials are built from the first character of the first name and of the
                // surname, each upper-cased. Example: "anna" and "smith" give "AS". If the user
                // manager is null or either name is null or empty, the previous initials remain.
                this.UserInitials = GetUserInitials($"{Bentley.Connect.Client.Framework.Manager.GetManager().UserManager?.FirstName[0]}") +
                                    GetUserInitials($"{Bentley.Connect.Client.Framework.Manager.GetManager().UserManager?.SurName[0]}");
                }
            }

        public static string GetUserInitials(string fullName)
            {
            // Keeps the first character of each word split on whitespace or hyphens and drops a
            // trailing generational suffix such as Jr, III or 4th, then upper-cases the result.
            // For example, "mary-jane smith jr." becomes "M", "J" and "S", so the result is "MJS".
            // Load passes single characters, which come back upper-cased.
            return Regex.Replace(fullName, @"(?i)(?:^|\s|-)+([^\s-])[^\s-]*(?:(?:\s+)(?:the\s+)?(?:jr|sr|II|2nd|III|3rd|IV|4th)\.?$)?", "$1").ToUpper();
            }

        internal void SignOut()
            {
            // The try covers only the synchronous steps. Exceptions thrown inside the started
            // tasks are not caught or logged here.
            try
                {                
                Bentley.Connect.Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignOut_FromClient);
                // The update session is closed in the background so sign-out does not wait on it.
                // The close runs only if a session is working.
                Task.Factory.StartNew(() =>
                {
                    if (UpdateClientModel.Model.IsSessionWorking)
                        UpdateClientModel.Model.CloseSession(true, true);
                });
                // Note: Live server clients have other apps presenting sign-in sessions
                // which are not related to the current thick client, therefore, just clear cookies.
                SingleSignOnControl.RequestClearCookies();
                
                // Logoff runs on a background task, so SignOut returns before logoff completes.
                // The logout event then drives OnUserLoggedOut.
                Task.Factory.StartNew(() => Manager.GetManager().Logoff());
                }
            catch (Exception e)
                {
                s_logger.ErrorFormat("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, e.Message);
                s_logger.DebugFormat("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(e));
                }            
            }

        /// <summary>
        /// Count Notifications and add to text
        /// </summary>
        private void LoadNotificationProperties(bool showNotificationOfChanges)
            {
            try
                {                
                IEnumerable<INotification> notifications = _notificationService.GetNotifications();

                // Marks as read every notification whose Id is in the NotificationsViewModel read
                // cache. The unread counts below depend on these flags being set first.
                foreach (INotification notification in notifications)
                    if (ServiceLocator.Current.GetInstance<NotificationsViewModel>().ReadMessagesCache.Contains(notification.Id)) notification.IsRead = true;

                int notificationsTotal = notifications.Count();
                // Unread is every notification not marked read. Toast candidates are the unread
                // ones that also ask for a desktop toast.
                NewNotificationCount = notifications.Where(n => n.IsRead == false).Count();
                int desktopToastMessages = notifications.Where(n => n.IsRead == false && n.DesktopToast).Count();
                // Builds text such as "( 5 <Total> | 2 <New> )" from the localized resource words,
                // with 5 notifications in total and 2 unread.
                NotificationsText = string.Format("( {0} {1} | {2} {3} )", notificationsTotal, Bentley.Connect.Client.Properties.Resources.Main_Notifications_Total, NewNotificationCount, Bentley.Connect.Client.Properties.Resources.Main_Notifications_New);

                HasNotifications = NewNotificationCount > 0;
                if (NewNotificationCount > 0)
                    {
                    // The notification icon and brush are applied only when the
                    // ShowDesktopNotifications setting is on. Otherwise the icon and brush keep
                    // whatever they were before.
                    if (ApplicationSettings.GetBoolSetting("ShowDesktopNotifications"))
                        {
                        App.SetAppIcon(App.AppIcon.Notification);
                        ActiveBrush = (Brush)new BrushConverter().ConvertFromString("#56AA1C");
                        }
                    if (showNotificationOfChanges)
                        {
                        // With 3 or more toast candidates, a single summary alert carrying the
                        // unread count replaces the individual alerts. With 2 candidates, each one
                        // gets its own alert.
                        if (desktopToastMessages >= 3)
                            {
                            this.uiFactory.StartNew(async () =>
                            {
                                // Clears earlier alerts of the notification group and waits 250 ms
                                // before showing the summary. Both steps run inside the queued
                                // async delegate on the UI thread.
                                DesktopNotificationManager.ClearAlertGroup(DesktopNotificationGroups.Notification);
                                await Task.Delay(250);
                                // The summary alert has a 5000 value for its display duration.
                                // Clicking it restores the window and returns to the main view.
                                DesktopNotificationManager.ShowAlert(KnownDnids.New_Notifications, String.Format(Bentley.Connect.Client.Properties.Resources.Alert_NewNotifications, NewNotificationCount), null, 5000, () =>
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        RestoreWindow();
                                        DisplayMessage();
                                    }));
                                });
                            });
                            }
                        else
                            {
                            foreach (var notification in notifications)
                                {
                                // Skips read notifications and those that do not request a desktop
                                // toast, matching the rule used for the toast count.
                                if (notification.IsRead == true || notification.DesktopToast == false) continue;

                                this.uiFactory.StartNew(() =>
                                {
                                    Action action = null;
                                    // Only a notification with a non-empty Url gets a click
                                    // action. An alert without a Url carries a null action.
                                    if (!string.IsNullOrEmpty(notification.Url))
                                        {
                                        action = new Action(() =>
                                        {
                                            // Marking the message as read is queued on the UI
                                            // thread through the Locator resource, separately from
                                            // opening the link.
                                            this.uiFactory.StartNew(() =>
                                            {
                                                ViewModelLocator locator = Application.Current.Resources["Locator"] as ViewModelLocator;
                                                locator.NotificationsView.MarkMessagesAsRead(new Guid[] { notification.Id });
                                            });
                                            // Opens the link only if it parses as an absolute http
                                            // or https URI. Any other value is logged as a warning
                                            // and not started.
                                            if (Uri.TryCreate(notification.Url, UriKind.Absolute, out Uri link) &&
                                                (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                                                System.Diagnostics.Process.Start(link.AbsoluteUri);
                                            else
                                                s_logger.WarnFormat("Notification {0} has a link that is not a web address and was not opened", notification.Id);
                                        });
                                        }
                                    DesktopNotificationManager.ShowAlert(KnownDnids.New_Notification, Bentley.Connect.Client.Properties.Resources.Notifications_AlertTitle, notification.ShortMessage, 5000, action);
                                });

                                }
                            }
                        }
                    }
                else
                    {
                    // With no unread notifications, the default icon and the default brush are
                    // restored, whatever the desktop setting.
                    App.SetAppIcon(App.AppIcon.Default);
                    ActiveBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");
                    }
                }
            catch (Exception e)
                {
                // Errors are logged at two levels, the message at Error and the full exception
                // chain at Debug, and are not rethrown. The header then keeps its previous values.
                s_logger.ErrorFormat("An error occurred loading data -{0}", e.Message);
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
                }
            }

        /// <summary>
        /// Reads the search content View Model for text that has been typed to update the IsSearchTextEmpty property
        /// </summary>
        private void GetSearchTextTyped(CC_SearchControlViewModel searchContentVM)
            {
            var updatedIsTextEmpty = true;

            try
                {
                if (searchContentVM != null)
                    {
                    // Whitespace-only text counts as empty, just like null or "".
                    updatedIsTextEmpty = string.IsNullOrEmpty(searchContentVM.TextTyped) || string.IsNullOrWhiteSpace(searchContentVM.TextTyped);
                    }
                }
            catch (Exception)
                {
                }

            // Falls back to true when the view model is null or reading it throws, so the search
            // text is then treated as empty.
            IsSearchTextEmpty = updatedIsTextEmpty;
            }

        private void RestoreWindow()
            {
            // The window work is queued on uiFactory. When this is called from the UI thread, the
            // caller's next step, such as DisplayMessage, may run before the window is restored.
            this.uiFactory.StartNew(() =>
            {
                App app = Application.Current as App;
                // When the App flag is set, only the window state is reset to Normal. Otherwise
                // the window is shown and activated first, then set to Normal.
                if (app.IsCitrixRunning)
                    MainWindow.Instance.WindowState = System.Windows.WindowState.Normal;
                else
                    {
                    MainWindow.Instance.Show();
                    MainWindow.Instance.Activate();
                    MainWindow.Instance.WindowState = System.Windows.WindowState.Normal;
                    }
            });
            }

        #region IDisposable
        public void Dispose() { }
        #endregion IDisposable
        }


    }
