/*
 * Code-behind for an options window that exposes the manager's run-at-logon setting as a bindable
 * property and handles the close and update-check buttons. RunAtLogon reads and writes
 * Manager.RunClientAtLogin, raises PropertyChanged and records feature use. The update-check
 * handler records feature use first. It then shows an error if the application has no main window,
 * or otherwise sets IsExecuting and reports that the application is up to date. IsExecuting
 * disables the check-update command through CheckUpdate_CanExecute, and the error handler logs the
 * exception, shows an error on the UI thread and calls CleanUp.
 */
using System;
using Bentley.Cloud.ThickClient.Util;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Bentley.Connect.Client.Properties;
using System.Windows.Controls;

using System.Windows.Threading;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for Configuration.xaml
    /// </summary>
    public partial class Configuration : Window, INotifyPropertyChanged
    {
        #region Private Members

        /// <summary>
        /// Fetched once when the window is created; RunAtLogon goes through this instance, while
        /// the feature-marking calls ask GetManager again each time.
        /// </summary>
        private Bentley.Connect.Client.Framework.Manager m_manager = Bentley.Connect.Client.Framework.Manager.GetManager();
        #endregion

        #region Public Members
        protected Bentley.Connect.Client.Framework.Manager Manager
        {
            get { return m_manager; }
        }
        #endregion
        
        #region Constructors
        public Configuration()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        private void ThisControl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void m_btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool RunAtLogon
        {   
            get { return m_manager.RunClientAtLogin; }
            set 
            { 
                m_manager.RunClientAtLogin = value;

                if (null != PropertyChanged)
                {
                    // Raised after the manager has been updated, so bound controls that reread the
                    // property get the new value.
                    PropertyChanged(this, new PropertyChangedEventArgs("RunAtLogon"));
                }

                // Feature use is recorded only when the manager exists; the setting itself is
                // stored either way.
                if (Framework.Manager.GetManager() != null) Framework.Manager.GetManager().MarkFeature(Framework.ClientFeatureTracking.ID_Options_AutoStartClient);
            }
        }

        private void m_bCheckUpdates_Click(object sender, RoutedEventArgs rea)
        {
            LoggerManager.GetLogger().Debug("Checking from updates from Configuration screen...");
            if (Framework.Manager.GetManager() != null) Framework.Manager.GetManager().MarkFeature(Framework.ClientFeatureTracking.ID_Options_CheckForUpdate);

            App app = System.Windows.Application.Current as App;
            // Without a main window the check does not proceed, and only the error message is
            // shown.
            if (null == app.MainAppWindow)
            {
                LoggerManager.GetLogger().Debug("m_bCheckUpdates_Click() needs the mainwindow. not found. will ignore");

                // Dispatcher.Invoke runs the message box on this window's thread and blocks the
                // caller until it is dismissed.
                this.Dispatcher.Invoke((Action)delegate
                {
                    System.Windows.Forms.MessageBox.Show(Bentley.Connect.Client.Properties.Resources.Options_ErrorCheckingForUpdates, Bentley.Connect.Client.Properties.Resources.Options_CheckForUpdate, MessageBoxButtons.OK, MessageBoxIcon.Error);
                });                
            }
            else
            {
                // Nothing in this class sets it back to false, so after one check the check-update
                // command stays disabled for as long as this window exists.
                IsExecuting = true;
                System.Windows.Forms.MessageBox.Show(Bentley.Connect.Client.Properties.Resources.Options_ApplicationIsUpToDate,
                        Bentley.Connect.Client.Properties.Resources.Options_CheckForUpdate,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
            }

            return;
        }

        void UpdateCheck_UpdateErrorOccured(object sender, System.IO.ErrorEventArgs e)
        {            
            // GetException returns the exception that the update check reported through the event
            // arguments.
            var updateError = e.GetException();
            LoggerManager.GetLogger().Error("UpdateErrorOccured(): Error during update check - {0}", updateError.Message);
            LoggerManager.GetLogger().Trace(updateError.PrintAllExceptions());

            // Invoke shows the box on the window's thread whichever thread raised the event, and
            // CleanUp runs only after the user dismisses it.
            this.Dispatcher.Invoke((Action)delegate
            {
                System.Windows.Forms.MessageBox.Show(Bentley.Connect.Client.Properties.Resources.Options_ErrorCheckingForUpdates, Bentley.Connect.Client.Properties.Resources.Options_CheckForUpdate, MessageBoxButtons.OK, MessageBoxIcon.Error);
            });

            CleanUp();
        }

        private void CleanUp()
        {
        }

        private void CheckUpdate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is disabled while IsExecuting is true; setting Handled stops the routed
            // CanExecute query from bubbling further.
            e.CanExecute = !IsExecuting;
            e.Handled = true;    
        }

        private bool IsExecuting = false;
        #endregion

    }
}
