/*
 * Backs the productivity page with four relay commands. Three of them record a feature-tracking
 * mark and then, on the UI thread, ask the injected navigation service to show account content,
 * learning or support. The fourth opens a preferences window that is reused for the whole run. The
 * constructor captures the UI scheduler, builds the commands and starts a thread-pool task that
 * loads the account-content tile. That load copies one config setting into session globals, asks a
 * server service for the tile's status and message, and sets two bound properties that raise
 * change notifications. The preferences window is created on first access and is hidden instead of
 * closed.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Reflection;
using System.Windows;

using Bentley.Connect.Client.Service.Server;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.UITools;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Bentley.Connect;
using Bentley.Connect.Client.Helpers;
using Microsoft.Win32;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// The view model for the productivity page.
    /// </summary>
    public class ProductivityControlViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        #region Members && Properties

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProductivityControlViewModel));

        // Task factory to run UI corresponding methods in this class 
        private TaskFactory uiFactory = null;

        //Authenticated Navigation Service
        private IAuthenticatedViewNavigation _service;

        /// <summary>
        /// This public field backs the property, so writing the field directly skips the change
        /// notification.
        /// </summary>
        public string m_Productivity_AccountContent = null;
        public String Productivity_AccountContent
        {
            get { return m_Productivity_AccountContent; }
            set
            {
                // Equal strings return early, so bindings are only notified of real changes.
                if (value == m_Productivity_AccountContent)
                    return;
                m_Productivity_AccountContent = value;
                this.RaisePropertyChanged("Productivity_AccountContent");

            }
        }

        /// <summary>
        /// The tile starts collapsed and becomes visible only when the status check in
        /// LoadAccountContent succeeds; nothing here collapses it again.
        /// </summary>
        public Visibility m_AccountContentGridVisibility = Visibility.Collapsed;
        public Visibility AccountContentGridVisibility
        {
            get { return m_AccountContentGridVisibility; }
            set
            {
                if (value == m_AccountContentGridVisibility)
                    return;
                m_AccountContentGridVisibility = value;
                this.RaisePropertyChanged("AccountContentGridVisibility");
            }
        }

        // Access preferences window so we can show it
        private Window m_preferencesWindow = null;
        /// <summary>
        /// Every access goes through this getter, so the first caller creates the window and later
        /// callers get the same instance.
        /// </summary>
        protected Window PreferencesWindow
        {
            get
            {
                s_logger.Trace("Retrieving AuthenticatedViewViewModel.PreferencesWindow ");

                // create it if it doesn't exist
                if (null == m_preferencesWindow)
                {
                    s_logger.Trace("m_preferencesWindow is null, creating now");
                    m_preferencesWindow = new Views.PreferencesWindow();
                    s_logger.Trace("m_preferencesWindow initialize to new Instance");

                    // Hook Closing event so we can hide the window instead of closing it. We want to keep the UI state during the run.
                    s_logger.Trace("Hooking m_preferencesWindow.Closing() event...");
                    // Cancelling the close and hiding the window keeps one instance, with its UI
                    // state, alive. Without this, the next access would return a closed window,
                    // and calling Show on a closed Window throws InvalidOperationException.
                    m_preferencesWindow.Closing += (s, e) =>
                    {
                        s_logger.Trace("m_preferences Closing event called. Hiding window");
                        ((Window)s).Hide();
                        s_logger.Trace("Cose event handled. setting e.Cancel=true");
                        e.Cancel = true;
                        s_logger.Trace("m_preferences Closing event done.");
                    };
                }

                s_logger.Trace("m_preferencesWindow returning as AuthenticatedViewViewModel.PreferencesWindow");
                return m_preferencesWindow;
            }

        }

        public RelayCommand OpenPreferencesCommand { get; private set; }
        #endregion

        #region  NavigationCommands

            #region NavigateToAccountContent
            /// <summary>
            /// Account content cell click handler.
            /// </summary>
            public void AccountContentAction()
            {
                Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TAB_AccountContentClicked);

                // The tracking mark runs on the caller's thread. The navigation is queued to the
                // scheduler captured in the constructor, so it runs on the UI thread after this
                // method returns.
                uiFactory.StartNew(() => 
                {
                    _service.NavigateTo(CC_ContentType.AccountContent.ToString());
                });
            }
            public RelayCommand NavigateToAccountContent { get; private set; }
            #endregion NavigateToAccountContent

            #region NavigateTo Learning
            /// <summary>
            /// The Learning Profile cell click Event handler function.
            /// </summary>
            public void LearningAction()
            {
                Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TAB_LearningClicked);

                uiFactory.StartNew(() => 
                {
                    _service.NavigateTo(CC_ContentType.Learning.ToString());
                });
            }

            public RelayCommand NavigateToLearning { get; private set; }

            #endregion NavigateTo Learning

            #region NavigateTo Support

            /// <summary>
            /// Support button cell click handler. 
            /// </summary>
            public void SupportAction()
            {
                Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TAB_SupportClicked);

                uiFactory.StartNew(() => 
                { 
                    _service.NavigateTo(CC_ContentType.Support.ToString());
                });
            }

            public RelayCommand NavigateToSupport { get; private set; }


        #endregion NavigateTo Support 

        #endregion NavigateToCommand

        #region CONSTRUCTORS
        /// <summary>
        /// Must be called on the UI thread, because the scheduler captured below is used for all
        /// later navigation.
        /// </summary>
        public ProductivityControlViewModel(IAuthenticatedViewNavigation service)
        {
            _service = service;
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
            InitCommands();

            #region Load Tile data
            // The outer task runs on the UI thread only to start a thread-pool task. This keeps
            // the config read and the service call off the UI thread, and the property setters
            // then raise their notifications from that pool thread.
            uiFactory.StartNew(() =>
            {
                Task.Run(() =>
                {
                    LoadAccountContent();
                    InstalledProductInformation.SetInstalledProduct();
                });
            });
            #endregion
        }

        // Init Commands 
        void InitCommands()
        {
            // Each CanExecute always returns true, so these commands are never disabled.
            OpenPreferencesCommand = new RelayCommand(OnOpenPreferences, () => true);
            NavigateToAccountContent = new RelayCommand(AccountContentAction, () => true);
            NavigateToLearning = new RelayCommand(LearningAction, () => true);
            NavigateToSupport = new RelayCommand(SupportAction, () => true);
        }
        #endregion

        #region PrivateMethods

        private void LoadAccountContent()
        {
            // Get settings from config file
            setConfigurationSettingsfromConfig();

            #region LOAD ACCOUNT CONTENT TILE

            // This is passed by ref and stays empty unless the status call assigns it.
            string accountContentMessage = string.Empty;
            // This function checks for availabilty of the account content URL service for the user if it is available then returns link as True    
            bool isCapsActive = Bentley.Connect.Client.Service.Server.Services.CheckCAPSStatus(ref accountContentMessage);
            if (isCapsActive)
            {
                AccountContentGridVisibility = System.Windows.Visibility.Visible;
                // An empty message leaves the earlier text in place, which starts as null, while
                // the grid is still made visible.
                if (!String.IsNullOrEmpty(accountContentMessage))
                  Productivity_AccountContent = accountContentMessage;
            }
            #endregion
        }

        private void setConfigurationSettingsfromConfig()
        {
            // Open the configfile
            System.Configuration.Configuration config =
                System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The value is copied only when the key exists and is non-empty, so a missing or blank
            // key leaves the session's current value untouched.
            if (config.AppSettings.Settings["ProprietaryConfiguration"] != null &&
                !string.IsNullOrEmpty(config.AppSettings.Settings["ProprietaryConfiguration"].Value))
            {
                Advisor.Entity.Globals.CASessionInformation.ProprietaryConfiguration = Convert.ToString(config.AppSettings.Settings["ProprietaryConfiguration"].Value);
            }
        }

        /// <summary>
        /// Open the Preferences Window
        /// </summary>
        private void OnOpenPreferences()
        {
            s_logger.Trace("ENTERING OnOpenPreferences()");
            try
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_TAB_SettingsClick);
                s_logger.Trace("OnOpenPreferences():: initialize the CloseSignal to \"false\" each time we open");
                ((PreferencesViewModel)PreferencesWindow.DataContext).CloseSignal = false;
                s_logger.Trace("OnOpenPreferences():: Calling PreferencesWindow.Show()");
                PreferencesWindow.Show();
                s_logger.Trace("OnOpenPreferences():: PreferencesWindow.Show() called");

                s_logger.Trace(string.Format("OnOpenPreferences():: Current Peferences Window State: {0}",PreferencesWindow.WindowState.ToString()));
                // Show does not restore a minimized window, so the state is set back to Normal
                // before Activate brings the window to the foreground.
                if (PreferencesWindow.WindowState == WindowState.Minimized)
                {
                    s_logger.Trace("OnOpenPreferences()::Preferences Window State=Mimimized, Setting to Normal");
                    PreferencesWindow.WindowState = WindowState.Normal;
                    s_logger.Trace(string.Format("OnOpenPreferences():: Current Peferences Window State (should be NORMAL): {0}", PreferencesWindow.WindowState.ToString()));
                }

                s_logger.Trace("OnOpenPreferences():: Calling PreferencesWindow.Activate()...");
                // Activate returns false when the window could not be brought to the foreground;
                // the result is only logged.
                Boolean b = PreferencesWindow.Activate();
                s_logger.Trace(string.Format("OnOpenPreferences():: PreferencesWindow.Activate() called. Call returned {0}", b));
            }
            catch (Exception e)
            {
                s_logger.Error("Failed to open Preferences Window", e);
                MessageBox.Show("Failed to open Preferences Window. Check log file");
            }
            s_logger.Trace("EXITING OnOpenPreferences()");
        }
     
        #endregion

        #region IDisposable Implement

        /// <summary>
        /// Holds no resources of its own to release; the cached preferences window is left as it
        /// is.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }

}
