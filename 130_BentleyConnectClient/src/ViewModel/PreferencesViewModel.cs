/*
 * Backs the Preferences window by creating and exposing its five sub view models (update, account,
 * general, notification, share), the selected tab, a close command and a help command. Every
 * property setter raises PropertyChanged, so replacing a sub view model rebinds the tab that shows
 * it. The constructor also subscribes to the manager's logout and login events: logout sets
 * CloseSignal so the window can react, and login swaps in a fresh account view model, recomputes
 * ShowUpdates and selects the first tab. ShowUpdates is false for marketing or unaffiliated users
 * and otherwise follows the update view model's check-update setting.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows;

using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// View model for the Preferences window
    /// </summary>
    public class PreferencesViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Members

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(PreferencesViewModel));

        private UpdatePreferencesViewModel m_updatePreferencesViewModel;
        private AccountPreferencesViewModel m_accountViewModel;
        private GeneralPreferencesViewModel m_generalPreferencesViewModel;
        private NotificationPreferencesViewModel m_notificationPreferencesViewModel;
        private SharePreferencesViewModel m_sharePreferencesViewModel;
        /// <summary>
        /// Set true on logout; ProductivityControlViewModel resets it to false each time it shows
        /// the window.
        /// </summary>
        private bool m_closeSignal;
        /// <summary>
        /// Whether update content should be visible; computed in the constructor and again on each
        /// login.
        /// </summary>
        private bool m_showUpdates;
        /// <summary>
        /// Index of the active tab; 0 is the account details tab.
        /// </summary>
        private int m_selectedTabIndex;

        #endregion

        #region Properties

        public UpdatePreferencesViewModel UpdatePreferencesViewModel
        {
            get { return m_updatePreferencesViewModel; }
            set
            {
                m_updatePreferencesViewModel = value;
                RaisePropertyChanged("UpdatePreferencesViewModel");
            }
        }

        public AccountPreferencesViewModel AccountViewModel
        {
            get {return m_accountViewModel;}
            set
            {
                m_accountViewModel = value;
                RaisePropertyChanged("AccountViewModel");
            }
        }

        public GeneralPreferencesViewModel GeneralPreferencesViewModel
        {
            get { return m_generalPreferencesViewModel; }
            set
            {
                m_generalPreferencesViewModel = value;
                RaisePropertyChanged("GeneralPreferencesViewModel");
            }
        }

        public NotificationPreferencesViewModel NotificationPreferencesViewModel
        {
            get { return m_notificationPreferencesViewModel; }
            set
            {
                m_notificationPreferencesViewModel = value;
                RaisePropertyChanged("NotificationPreferencesViewModel");
            }
        }

        public SharePreferencesViewModel SharePreferencesViewModel
        {
            get { return m_sharePreferencesViewModel; }
            set
            {
                m_sharePreferencesViewModel = value;
                RaisePropertyChanged("SharePreferencesViewModel");
            }
        }

        public bool CloseSignal
        {
            get { return m_closeSignal; }
            set 
            { 
                m_closeSignal = value;
                RaisePropertyChanged("CloseSignal");
            }
        }

        public bool ShowUpdates
        {
            get { return m_showUpdates; }
            set
            {
                m_showUpdates = value;
                RaisePropertyChanged("ShowUpdates");
            }
        }

        public int SelectedTabIndex
        {
            get { return m_selectedTabIndex; }
            set
            {
                m_selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }
        #endregion

        #region "Command properties"
        // Close button
        public RelayCommand<object> CloseCommand { get; private set; }

        // Get help properties
        public RelayCommand OpenHelp { get; private set; }


        #endregion

        #region Methods

        /// <summary>
        /// Button commands
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool CanClose(object o)
        {
            // Close is never disabled, so the button stays enabled whatever the parameter is.
            return true;
        }

        private void OnClose(object o)
        {
            // The command parameter is expected to be the window itself; a null parameter does
            // nothing, and any other non-Window object makes the cast throw.
            if (o != null)
                ((System.Windows.Window)o).Close();
        }
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Instantiate the Preferences window ViewModel
        /// </summary>
        public PreferencesViewModel(IClientUpdateQueryService clientUpdateQueryService)
        {
            // init class members
            m_closeSignal = false;
            // Backing fields are set directly here, so no PropertyChanged fires before the sub
            // view models exist.
            m_showUpdates = true;
            m_selectedTabIndex = 0;

            s_logger.Trace("Entering PreferencesViewModel::Constructor");

            s_logger.Trace("PreferencesViewModel::Constructor(): creating UpdatePreferencesViewModel()...");
            // The update view model is created first because the ShowUpdates computation below
            // reads its IsCheckUpdateEnabled.
            this.UpdatePreferencesViewModel = new UpdatePreferencesViewModel(clientUpdateQueryService);
            s_logger.Trace("PreferencesViewModel::Constructor(): creating AccountPreferencesViewModel()...");
            this.AccountViewModel = new AccountPreferencesViewModel();
            s_logger.Trace("PreferencesViewModel::Constructor(): creating GeneralPreferencesViewModel()...");
            this.GeneralPreferencesViewModel = new GeneralPreferencesViewModel();
            s_logger.Trace("PreferencesViewModel::Constructor(): creating NotificationPreferencesViewModel()...");
            this.NotificationPreferencesViewModel = new NotificationPreferencesViewModel();
            s_logger.Trace("PreferencesViewModel::Constructor(): creating SharePreferencesViewModel()...");
            this.SharePreferencesViewModel = new SharePreferencesViewModel();

            // Close routes the parameter through OnClose, and OpenHelp delegates to the manager's
            // OnOpenHelp handler.
            s_logger.Trace("PreferencesViewModel::Constructor(): Linking Button Commands");
            // create Close Button Logic
            CloseCommand = new RelayCommand<object>(OnClose, CanClose);

            // create OpenHelp Button Logic
            OpenHelp = new RelayCommand(Manager.GetManager().OnOpenHelp);

            // set ShowUpdates value
            s_logger.Trace("PreferencesViewModel::Constructor(): Setting ShowUpdates value");
            // For example, a marketing user gets false regardless of the setting; any other user
            // gets IsCheckUpdateEnabled as it stands at construction.
            this.ShowUpdates = Manager.GetManager().UserManager.IsMarketingOrUnaffiliated ? false : this.UpdatePreferencesViewModel.IsCheckUpdateEnabled;
            s_logger.Trace(string.Format("PreferencesViewModel::Constructor(): ShowUpdates = {0}", this.ShowUpdates));

            // In case user log out, close preference window
            s_logger.Trace("PreferencesViewModel::Constructor(): linking to UserHasLoggedOut event");
            // Each constructed instance adds its own handler to these manager events.
            Manager.UserHasLoggedOut += (s, e) => { this.CloseSignal = true; };
            
            // When user logs back in, create a new account model so as to flush any user specific data
            // also open the Account Details Tab 
            s_logger.Trace("PreferencesViewModel::Constructor(): linking to UserHasLoggedIn event");
            Manager.UserHasLoggedIn += (s, e) => 
            {
                // A new instance replaces the old one so that no data from the previous user stays
                // bound to the account tab.
                this.AccountViewModel = new AccountPreferencesViewModel();
                // Recomputed because the newly logged-in user's affiliation decides whether
                // updates are shown.
                this.ShowUpdates = Manager.GetManager().UserManager.IsMarketingOrUnaffiliated ? false : this.UpdatePreferencesViewModel.IsCheckUpdateEnabled;
                this.SelectedTabIndex = 0; //AccountDetails Tab
            };

            s_logger.Trace("Exiting PreferencesViewModel::Constructor");
        }
        #endregion
    }
}
