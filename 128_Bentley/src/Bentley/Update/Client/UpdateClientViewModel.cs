/*
 * Drives the update window's page and button state from the update model's events. The constructor
 * subscribes to the check and install begin/complete events. It also reads the model's current
 * stage and results, so a window opened partway through a session starts in a matching state.
 * Settings are disabled while a check runs and re-enabled when it finishes, and cancel is disabled
 * while a package installs. Once a check finds updates or products, the welcome page is hidden and
 * the update list shown; Dispose detaches the handlers.
 */
using System;
using System.Windows;
using Bentley.Update.Data;
using AI = Bentley.AppInstall;

namespace Bentley.Update.Client
    {
    //===================================================================================================
    /// <summary>
    /// The UI model for the UpdateClientView
    /// </summary>
    internal class UpdateClientViewModel : NotifyPropertyChanged, IDisposable
        {
        /// <summary>
        /// Guards Dispose so the model's handlers are removed only once.
        /// </summary>
        private  Boolean                                 m_isDisposed                   = false;

        /// <summary>
        /// Not initialized, so it holds the enum default, Visible; the welcome page shows until
        /// SetSessionDisplay hides it.
        /// </summary>
        private  Visibility                              m_welcomePageVisibility;
        private  Boolean                                 m_isSettingsEnabled            = true;
        /// <summary>
        /// The update list and settings pages start hidden.
        /// </summary>
        private  Visibility                              m_updateListPageVisiblity      = Visibility.Hidden;
        private  Visibility                              m_settingsPageVisibility       = Visibility.Hidden;
        private  Boolean                                 m_isCancelAllowed              = true;

        //================================================================================================================
        public   UpdateClientViewModel ()
            {
            // The model's events hold references to this instance from here on; Dispose removes
            // these same four handlers.
            UpdateClientModel.Model.CheckUpdateBegin                +=  CheckUpdateBegin;
            UpdateClientModel.Model.CheckUpdateComplete             +=  CheckUpdateComplete;
            UpdateClientModel.Model.InstallPackageBegin             +=  InstallPackageBegin;
            UpdateClientModel.Model.InstallPackageComplete          +=  InstallPackageComplete;
                  
            //Determine the visibility of settings tab and the display of the update view left panel.
            if (UpdateClientModel.Model.CurrentStage == Stage.CHECK)
                IsSettingsEnabled = false;

            // A finished check overrides the CHECK-stage rule above. For example, stage CHECK with
            // IsCheckUpdateDone true leaves settings enabled.
            if (UpdateClientModel.Model.IsCheckUpdateDone)
                IsSettingsEnabled = true;
            
            // The null test comes before Count, so a missing list skips the page switch instead of
            // throwing. An empty list keeps the welcome page.
            if (UpdateClientModel.Model.IsCheckUpdateDone && UpdateClientModel.Model.UpdatesList != null && UpdateClientModel.Model.UpdatesList.Count > 0)
                {
                SetSessionDisplay ();
                }                
            }

        //================================================================================================================
        public Boolean                              IsSettingsEnabled
            {
            get
                {
                return m_isSettingsEnabled;
                }
            set
                {
                m_isSettingsEnabled = value;
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                // The string must match the property name for bindings to refresh; the other
                // setters in this class follow the same rule.
                RaisePropertyChanged ("IsSettingsEnabled");
                }

            }

        //================================================================================================================
        public void                                 Dispose ()
            {
            // A second call returns here, so the handlers are never detached twice.
            if (m_isDisposed)
                return;

            UpdateClientModel.Model.CheckUpdateBegin            -=  this.CheckUpdateBegin;
            UpdateClientModel.Model.CheckUpdateComplete         -=  this.CheckUpdateComplete;
            UpdateClientModel.Model.InstallPackageBegin         -=  this.InstallPackageBegin;
            UpdateClientModel.Model.InstallPackageComplete      -=  this.InstallPackageComplete;          

            m_isDisposed                                         =  true;
            }

        //================================================================================================================
        // reset the cancel flag if we have been installing
        void InstallPackageComplete (object sender, InstallPackageCompleteArgs e)
            {
            IsCancelAllowed = true;
            }

        //================================================================================================================
        // enable or disable the cancel button when installing
        void InstallPackageBegin (object sender, InstallPackageBeginArgs e)
            {
            // Cancel stays disabled from an InstallPackageBegin until the next
            // InstallPackageComplete. Neither handler looks at which package the args name.
            IsCancelAllowed = false;
            }

        //================================================================================================================
        //
        public Visibility                           WelcomePageVisibility
            {
            get
                {
                return m_welcomePageVisibility;
                }
            set
                {
                m_welcomePageVisibility = value;
                RaisePropertyChanged ("WelcomePageVisibility");
                }
            }

        //================================================================================================================
        //
        public Visibility                           UpdateListPageVisibility
            {
            get
                {
                return m_updateListPageVisiblity;
                }
            set
                {
                m_updateListPageVisiblity = value;
                RaisePropertyChanged ("UpdateListPageVisibility");
                }
            }

        //================================================================================================================
        public Visibility                           SettingsPageVisibility
            {
            get
                {
                return m_settingsPageVisibility;
                }
            set
                {
                m_settingsPageVisibility = value;
                RaisePropertyChanged ("SettingsPageVisibility");
                }
            }

        //================================================================================================================
        /// <summary>
        /// decides whether we want to allow cancel. 
        /// 
        /// (set to false during installation)
        /// </summary>
        public Boolean                              IsCancelAllowed
            {
            get 
                {
                return m_isCancelAllowed;
                }
            set
                {
                m_isCancelAllowed = value;
                RaisePropertyChanged ("IsCancelAllowed");
                }
            }

        //================================================================================================================
        //
        public void                                 SetSessionDisplay ()
            {
            // Switches pages one way only; nothing in this class makes the welcome page visible
            // again.
            this.WelcomePageVisibility        =   Visibility.Hidden;
            this.UpdateListPageVisibility     =   Visibility.Visible;
            }

        //================================================================================================================
        //
        private void                                CheckUpdateBegin (object sender, CheckBeginArgs e)
            {
            // Settings stay disabled until CheckUpdateComplete turns them back on.
            IsSettingsEnabled = false;
            }


        //================================================================================================================
        private void                                CheckUpdateComplete (object sender, CheckCompleteArgs e)
            {                       
            IsSettingsEnabled = true;           
            // Finding either updates or products switches to the list; for example, 0 updates and
            // 2 products still shows it. Settings are re-enabled before this test whatever the
            // result.
            if (e.Updates.Count > 0 || e.Products.Count > 0)                            
                 {
                 SetSessionDisplay ();
                }
            
            }

       }
    }
