using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.ViewModel;
using Bentley.Update.Client;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client
{
    public class NotificationsViewModel : ViewModelBase
    {
        #region Members

        private TaskFactory uiFactory;

        private INotificationService _notificationService;

        private bool _viewAll;
        public bool _anyUnread;
        private Tuple<string, string> _selectedGrouping;
        private ObservableCollection<Tuple<string, string>> _grouping;

        private volatile bool m_markingNotificationsRead = false;
        private ObservableCollection<CategorizedNotificationViewModel> m_categorizedNotifications;
        private BlockingCollection<Guid> m_messagesMarkedAsReadList = new BlockingCollection<Guid>();

        private Dictionary<string, bool> m_catState = new Dictionary<string, bool>();
        #endregion


        #region Constructor
        public NotificationsViewModel(INotificationService notificationService)
        {
            _notificationService = notificationService;

            NotificationsCollectionView = (CollectionView)CollectionViewSource.GetDefaultView(_notifications);

            NotificationsCollectionView.Filter = CustomFilter;

            InitializeSorting();

            Load();

            _notificationService.NotificationListUpdated += _notificationService_NotificationListUpdated;

            MarkMessageAsReadCommand = new RelayCommand<object>(OnMarkMessageAsRead, (o) => { return !m_markingNotificationsRead; });
            MarkAllMessagesAsReadCommand = new RelayCommand(OnMarkAllMessagesAsReadCommand, () => { return !m_markingNotificationsRead; });

            SortBySelectionChangedCommand = new RelayCommand<object>(OnSortBySelectionChangedCommand, (o) => true);

            ShowSearchBarCommand = new RelayCommand(OnShowSearchBar, () => true);
            ClearSearchBarCommand = new RelayCommand(OnClearSearchBar, () => true);

            ViewAllCommand = new RelayCommand(OnViewAllCommand, () => true);
            ViewUnreadCommand = new RelayCommand(OnViewUnreadCommand, () => true);

            Manager.UserHasLoggedIn += OnUserLoggedIn;
            Manager.UserHasLoggedOut += OnUserLoggedOut;
            Manager.NotificaitonRead += new Manager.NotificationReadHandler(NotificationReadViaAPI);

            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());

            ViewAll = false;
        }

        public void NotificationReadViaAPI(string id)
        {
            try
            {
                Guid notificationId = Guid.Parse(id);
                ReadMessagesCache.Add(notificationId);
            }
            catch (Exception)
            {
                s_logger.ErrorFormat("Failed to parse read notification ID: {0}", id);
            }

            uiFactory.StartNew(() => Load());
        }

        /// <summary>
        /// Handles the NotificationListUpdated event of the _notificationService control.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void _notificationService_NotificationListUpdated(object sender, System.EventArgs e)
        {
            // Returning to UI thread safely is left up to the caller.
            Load();
        }

        /// <summary>
        /// The following private method exists to encapsulate the logic that marks a set of messages as read
        /// The method is invoked on user's interaction in the UI directly on mark-as-read (single and all)
        /// </summary>
        /// <param name="messageIds"></param>
        internal void MarkMessagesAsRead(Guid[] messageIds)
        {
            if (messageIds == null || messageIds.Length == 0) return;

            // Shortcircuit, we're in the process of marking notifications as read
            m_markingNotificationsRead = true;
            MarkMessageAsReadCommand.RaiseCanExecuteChanged();

            // First mark everything as read in the in-memory list - this is fast and interaction is immediate
            try
            {
                _notificationService.GetNotifications().Where(n => messageIds.Contains(n.Id)).ForEach(n => n.IsRead = true);
                RaisePropertyChanged("NotificationsMarkedAsRead");

                EvalauteProperBrushColor();
            }
            catch (Exception e)  // Catching any exception, as whatever happens it's recoverable at the next run through
            {
                s_logger.ErrorFormat("{0}(\"{1}\") - An error occured marking message as read (locally) - {2}", MethodBase.GetCurrentMethod().Name, string.Join(",", messageIds), e.Message);
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
            }


            // Next send the update request as best effort to the server. Any exception in this block won't affect the overall experience

            Task.Run((() =>
            {
                foreach (var messageId in messageIds)
                {
                    try
                    {
                        // Cache the indication
                        ReadMessagesCache.Add(messageId);

                        // Mark as Read
                        Manager.GetManager().UserManager.MarkNotificationAsRead(messageId.ToString());
                    }
                    catch (Exception e)   // Catching any exception, as failure is recoverable at the next run thorough
                    {
                        s_logger.ErrorFormat("{0}(\"{1}\") - An error occured marking message as read (on server) - {2}", MethodBase.GetCurrentMethod().Name, messageId, e.Message);
                        s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
                    }
                }
            }));

            // Restore the state of the property
            m_markingNotificationsRead = false;
            MarkMessageAsReadCommand.RaiseCanExecuteChanged();
        }

        public RelayCommand<object> SortBySelectionChangedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Handles the Sort By feature of Notifications
        /// </summary>
        /// <param name="parameter"></param>
        public void OnSortBySelectionChangedCommand(object parameter)
        {
            SelectionChangedEventArgs selectionChangedEventArgs = (SelectionChangedEventArgs)parameter;
            string selectedItem = ((ComboBox)selectionChangedEventArgs.Source).SelectedValue as string;

            Task.Factory.StartNew(() =>
            {
                switch (selectedItem)
                {
                    case "CreatedDate":
                        // Added Client Feature Tracking here for "Notifications_SortByDate"
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notifications_SortByDate);
                        break;
                    case "Category.Id":
                        // Added Client Feature Tracking here for "Notifications_SortByCategory"
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notifications_SortByCategory);
                        break;
                }
            });
        }

        public RelayCommand ShowSearchBarCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Toggles the visibility of the search bar
        /// </summary>
        public void OnShowSearchBar()
        {
            // Added Client Feature Tracking here for "Notification_SearchIconClick"
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notification_SearchIconClick);
            ShowSearchBar = !ShowSearchBar;
        }

        public RelayCommand ClearSearchBarCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Clears the search text
        /// </summary>
        public void OnClearSearchBar()
        {
            SearchText = string.Empty;
        }

        public RelayCommand<object> MarkMessageAsReadCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// The following method implements the command executed when the user wants to mark a message as read
        /// The method first marks all messages in the in-memory list as Read, then raises a notification to update user's read message cache
        ///  trough an API Call (which is issued asynchronously).
        /// </summary>
        /// <param name="parameter"></param>
        private void OnMarkMessageAsRead(object parameter)
        {
            if (parameter == null) return;

            INotification notification = _notifications.First(n => n.Id.Equals(parameter));
            
            if (!string.IsNullOrEmpty(notification.Url))
            {
                Uri notificationUri;
                if (Uri.TryCreate(notification.Url, UriKind.Absolute, out notificationUri) &&
                    (notificationUri.Scheme == Uri.UriSchemeHttp || notificationUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(notificationUri.AbsoluteUri);
                }
                else
                {
                    s_logger.WarnFormat("Notification {0} has a URL that is not a web address and was not opened: {1}", notification.Id, notification.Url);
                }
            }

            if (!notification.IsRead)
            {
                var messageId = (Guid)parameter;
                MarkMessagesAsRead(new Guid[] { messageId });
                BuildCategoryData();
            }

            // Added Click to get Usage Analytics for each item
            // Added Client Feature Tracking here for "Notification_ItemClicked"
            Task.Factory.StartNew(() =>
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notification_ItemClicked);
            });
        }

        public RelayCommand ViewAllCommand
        {
            get;
            private set;
        }

        public RelayCommand ViewUnreadCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// The following command is executed when the user wants to mark all messages as read
        /// The in-memory list is marked as Read first, then user's read message cache is updated
        ///  trough an API Call (which is issued asynchronously).
        /// </summary>
        public RelayCommand MarkAllMessagesAsReadCommand
        {
            get;
            private set;
        }

        private void OnMarkAllMessagesAsReadCommand()
        {
            // Added Client Feature Tracking here for "Notifications_MarkAllAsRead"
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notifications_MarkAllAsRead);

            var unreadMessageIds = _notificationService.GetNotifications().Where(n => n.IsRead == false).Select(n => n.Id).ToArray();
            MarkMessagesAsRead(unreadMessageIds);
            BuildCategoryData();
        }
        #endregion

        #region Methods
        private bool IsGroupedByDate
        {
            get
            {
                return SelectedGrouping.Item2.Equals("CreatedDate");
            }
        }
        #endregion

        #region Props
        public bool ViewAll
        {
            get => _viewAll;
            set
            {
                _viewAll = value;
                RaisePropertyChanged("ViewAll");
                RaisePropertyChanged("ViewUnread");
            }
        }

        public bool AnyUnread
        {
            get => _anyUnread;
            set
            {
                _anyUnread = value;
                RaisePropertyChanged("AnyUnread");
            }
        }

        public bool ViewUnread => !ViewAll;

        ObservableCollection<INotification> _notifications = new ObservableCollection<INotification>();
        ObservableCollection<INotificationCategory> _notificationCategories = new ObservableCollection<INotificationCategory>();

        void OnViewAllCommand()
        {
            // Added Client Feature Tracking here for "Notification_AllClick"
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notification_AllClick);
            ViewAll = true;
            BuildCategoryData();
        }

        void OnViewUnreadCommand()
        {
            // Added Client Feature Tracking here for "Notification_UnreadFilterClick"
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Notification_UnreadFilterClick);
            ViewAll = false;
            BuildCategoryData();
        }

        private bool m_showSearchBar = false;
        public bool ShowSearchBar
        {
            get => m_showSearchBar;
            set
            {
                if (value == m_showSearchBar) return;

                m_showSearchBar = value;
                RaisePropertyChanged("ShowSearchBar");
            }
        }

        private string m_searchText = string.Empty;
        public string SearchText
        {
            get => m_searchText;
            set
            {
                if (value == m_searchText) return;

                m_searchText = value;

                RaisePropertyChanged("SearchText");

                CollectionViewSource.GetDefaultView(_notifications).Refresh();

                BuildCategoryData();

                Task.Factory.StartNew(() =>
                {
                    // Added Client Feature Tracking here for "Notification_SearchHitEnter"
                    Manager.GetManager().MarkFeatureOnce(ClientFeatureTracking.ID_Notification_SearchHitEnter);
                });
            }
        }

        public Tuple<string, string> SelectedGrouping
        {
            get => _selectedGrouping;

            set
            {
                if (_selectedGrouping == value) return;

                _selectedGrouping = value;
                RaisePropertyChanged("SelectedGrouping");

                BuildCategoryData();
            }
        }

        public ObservableCollection<Tuple<string, string>> Grouping
        {
            get => _grouping;
        }

        public ObservableCollection<INotificationCategory> NotificationCategories
        {
            get { return _notificationCategories; }
        }

        Brush m_activeBrush = null;
        public Brush ActiveBrush
        {
            get
            {
                if (m_activeBrush == null)
                    m_activeBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");

                return m_activeBrush;
            }

            set
            {
                if (value == m_activeBrush)
                    return;

                m_activeBrush = value;
                RaisePropertyChanged("ActiveBrush");
            }
        }

        public ObservableCollection<CategorizedNotificationViewModel> CategorizedNotifications
        {
            get
            {
                if (m_categorizedNotifications == null)
                    m_categorizedNotifications = new ObservableCollection<CategorizedNotificationViewModel>();

                return m_categorizedNotifications;
            }

            set
            {
                m_categorizedNotifications = value;
                RaisePropertyChanged("CategorizedNotifications");
            }
        }

        public CollectionView NotificationsCollectionView { get; set; }

        public BlockingCollection<Guid> ReadMessagesCache
        {
            get => m_messagesMarkedAsReadList;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// The method is the handler for the Manager's UserHasLoggedIn event.
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event parameters</param>
        private void OnUserLoggedIn(object sender, EventArgs e)
        {
            // We have to load profile data inside new task for executing on UI STA thread.
            uiFactory.StartNew(delegate ()
            {
                Load();
            });
        }

        ///<summary>
        /// This method handles OnUserLoggedOut event</summary>
        ///
        /// <param name="sender">Event generator</param>
        /// <param name="e">Event parameters (not used)</param>
        private void OnUserLoggedOut(object sender, EventArgs e)
        {
            uiFactory.StartNew(delegate ()
            {
                Unload();
            });
        }
        #endregion

        #region Loading / Utility methods
        static readonly ILog s_logger = LogManager.GetLogger(typeof(NotificationsViewModel));

        /// <summary>
        /// The following method loads the Notifications page with all notifications;
        /// 1) It first queries the system for notifications (as extracted from the last sync)
        /// 2) Then it checks whether notifications are already marked as read via the last refresh of the ReadMessageCache
        /// </summary>
        private void Load()
        {
            try
            {
                if (!Manager.GetManager().UserLoginSucceeded || !Manager.GetManager().UserAcceptedEULA) return;

                s_logger.DebugFormat("Loading notifications...");

                _notifications.Clear();

                CategorizedNotifications.Clear();

                LoadNotifications();
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("An error occurred loading data -{0}", e.Message);
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
            }
        }

        /// <summary>
        /// Invoked when user logs out of Connect, resets Notification list.
        /// </summary>
        private void Unload()
        {
            try
            {
                _notifications.Clear();

                CategorizedNotifications.Clear();
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("An error occurred clearing data -{0}", e.Message);
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(e));
            }
        }

        // This method initializes the group and sort drop downs
        void InitializeSorting()
        {
            _grouping = new ObservableCollection<Tuple<string, string>>();
            _grouping.Add(new Tuple<string, string>(Resources.Notifications_Date, "CreatedDate"));
            _grouping.Add(new Tuple<string, string>(Resources.Notifications_Category, "Category.Id"));
            SelectedGrouping = _grouping[0];
        }

        void LoadNotifications()
        {
            foreach (var notification in _notificationService.GetNotifications().OrderByDescending(n => n.CreatedDate))
            {
                // Set all the notifications as 'Read' if their IDs are cached in ReadMessageCache.
                if (ReadMessagesCache.Contains(notification.Id)) notification.IsRead = true;

                _notifications.Add(notification);
            }

            EvalauteProperBrushColor();

            _notificationCategories = new ObservableCollection<INotificationCategory>(
            _notificationService.GetNotifications()
                .Select(n => n.Category)
                .Distinct(GenericEqualityComparer<INotificationCategory>
                            .Create((c) => c.Id))
                .OrderBy(c => c.DisplayString));

            BuildCategoryData();
        }

        private void EvalauteProperBrushColor()
        {
            AnyUnread = _notifications.Any(n => n.IsRead == false);
            if (AnyUnread)
                // Setting this explicitly as ConvertFromString is not able to convert it properly
                ActiveBrush = (Brush)new BrushConverter().ConvertFromString("#56AA1C");
            else
                // Grey the icon out
                ActiveBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");
        }

        private bool CustomFilter(object obj)
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                return true; // No filter
            }
            else
            {
                INotification model = obj as INotification;
                bool result = model.ShortMessage.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0;
                BuildCategoryData();
                return result;
            }
        }

        private void BuildCategoryData()
        {
            //Update view to reflect any new notifications
            CategorizedNotifications.Clear();

            if (this.IsGroupedByDate)
            {
                CategorizedNotificationViewModel today = new CategorizedNotificationViewModel();
                today.Name = Resources.Notifications_Date_Today;

                CategorizedNotificationViewModel yesterday = new CategorizedNotificationViewModel();
                yesterday.Name = Resources.Notifications_Date_Yesterday;

                CategorizedNotificationViewModel week = new CategorizedNotificationViewModel();
                week.Name = Resources.Notifications_Date_ThisWeek;

                CategorizedNotificationViewModel lastWeek = new CategorizedNotificationViewModel();
                lastWeek.Name = Resources.Notifications_Date_LastWeek;

                CategorizedNotificationViewModel older = new CategorizedNotificationViewModel();
                older.Name = Resources.Notifications_Date_Older;

                DayOfWeek firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                DateTime weekStart = DateTime.Now.StartOfWeek(firstDayOfWeek);
                DateTime lastWeekStart = weekStart.AddDays(-7);

                foreach (var n in NotificationsCollectionView.Cast<INotification>())
                {
                    if (!ViewAll && n.IsRead)
                        continue;

                    if (n.CreatedDate.Date == DateTime.Today)
                    {
                        today.Notifications.Add(n);
                    }
                    else if (n.CreatedDate.Date == DateTime.Today.AddDays(-1))
                    {
                        yesterday.Notifications.Add(n);
                    }
                    else if (n.CreatedDate.Date >= weekStart)
                    {
                        week.Notifications.Add(n);
                    }
                    else if (n.CreatedDate.Date >= lastWeekStart)
                    {
                        lastWeek.Notifications.Add(n);
                    }
                    else
                    {
                        older.Notifications.Add(n);
                    }
                }

                if (today.Notifications.Count > 0)
                    this.CategorizedNotifications.Add(today);

                if (yesterday.Notifications.Count > 0)
                    this.CategorizedNotifications.Add(yesterday);

                if (week.Notifications.Count > 0)
                    this.CategorizedNotifications.Add(week);

                if (lastWeek.Notifications.Count > 0)
                    this.CategorizedNotifications.Add(lastWeek);

                if (older.Notifications.Count > 0)
                    this.CategorizedNotifications.Add(older);
            }
            else
            {
                // Update view to reflect any new notifications
                foreach (var cat in _notificationCategories)
                {
                    CategorizedNotificationViewModel vm = new CategorizedNotificationViewModel();
                    vm.Name = cat.DisplayString;
                    vm.Notifications = new ObservableCollection<INotification>(NotificationsCollectionView.Cast<INotification>().Where(n => n.Category.Id == cat.Id && (ViewAll || (!ViewAll && !n.IsRead))));

                    if (vm.Notifications.Count > 0)
                        this.CategorizedNotifications.Add(vm);
                }
            }

            foreach (var cat in CategorizedNotifications)
            {
                cat.ExpansionStateChanged += this.OnExpansionStateChanged;
                if (m_catState.ContainsKey(cat.Name))
                {
                    cat.IsExpanded = m_catState[cat.Name];
                }
                else
                    cat.IsExpanded = true; // default entries to true
            }
            RaisePropertyChanged("CategorizedNotifications");
        }

        private void OnExpansionStateChanged(object sender, PropertyChangedEventArgs e)
        {
            var category = sender as CategorizedNotificationViewModel;
            if (m_catState.ContainsKey(category.Name))
            {
                m_catState[category.Name] = category.IsExpanded;
            }
            else
            {
                m_catState.Add(category.Name, category.IsExpanded);
            }
        }
        #endregion
    }
}
