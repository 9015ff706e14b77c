using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Properties;

namespace Bentley.Connect.Client.ViewModels
{
    /// <summary>
    /// View model for license control
    /// </summary>
    public class LicenseControlViewModel : BaseViewModel
    {
        /// <summary>
        /// One worker per view model. While it is busy, further Accept clicks do not start a second
        /// acceptance.
        /// </summary>
        private BackgroundWorker m_acceptInBackground;

        private bool m_isWorking = false;
        
        /// <summary>
        /// Command for accepting license
        /// </summary>
        public ICommand AcceptCommand
        {
            get { return new DelegateCommand(OnAcceptClick); }
        }

        /// <summary>
        /// Is control working?
        /// </summary>
        public bool IsWorking
        {
            get
            {
                return m_isWorking;
            }
            set
            {
                if (m_isWorking != value)
                {
                    m_isWorking = value;
                    RaisePropertyChanged(() => IsWorking);
                }
            }
        }

        protected Window MainWindow
        {
            // Falls back to the application main window when no window was supplied, as with the
            // parameterless constructor.
            get { return m_window ?? Application.Current.MainWindow; }
        }

        protected Window m_window = null;

        /// <summary>
        /// constructor
        /// </summary>
        public LicenseControlViewModel()
        {
            InitializeLoginBackgroundWorker();
        }

        #region System Event Handlers

        /// <summary>
        /// Accept EULA button clicked event
        /// </summary>
        /// <param name="parameter">command parameter</param>
        private void OnAcceptClick(object parameter)
        {
            // The wait state is set even when the worker is already busy. The running worker's
            // completion clears it again.
            StartWait();
            if (!m_acceptInBackground.IsBusy)
                m_acceptInBackground.RunWorkerAsync();
        }
        #endregion System Events

        /// <summary>
        /// Initialize background worker for logon process
        /// </summary>
        private void InitializeLoginBackgroundWorker()
        {
            if (m_acceptInBackground == null)
            {
                m_acceptInBackground = new BackgroundWorker();
                m_acceptInBackground.DoWork += m_bwLoginInBackground_DoWork;
                m_acceptInBackground.RunWorkerCompleted += m_bwLoginInBackground_RunWorkerCompleted;
            }
        } // private void InitializeLoginBackgroundWorker()

        /// <summary>
        /// Logon in background thread
        /// </summary>
        /// <param name="sender">object invoking the event</param>
        /// <param name="e">event args</param>
        private void m_bwLoginInBackground_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Framework.Manager mgr = Framework.Manager.GetManager();
                // Exceptions are only logged. Success is judged afterwards from UserAcceptedEULA,
                // not from whether this call threw.
                mgr.AcceptEULA();
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("Accept eula error: {0}", ex.ToString());
            }
        } // private void m_bwLoginInBackground_DoWork( object sender, DoWorkEventArgs e )

        /// <summary>
        /// Background logon process complete event
        /// </summary>
        /// <param name="sender">object invoking the event</param>
        /// <param name="e">event args</param>
        private void m_bwLoginInBackground_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LoggerManager.GetLogger().Debug("EULA accept completed");

            // RunWorkerCompleted already runs on the thread that started the worker, so
            // CurrentDispatcher here is that thread's dispatcher.
            Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
            {
                StopWait();
            }));
            // Repeats what StopWait already did, so the cursor is reset even if a derived StopWait
            // does not do it.
            MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;

            // Only the manager's accepted flag decides the outcome, so an accept call that failed
            // silently still reports the error dialog.
            if (!Framework.Manager.GetManager().UserAcceptedEULA)
            {
                MessageBox.Show(Resources.Error_AcceptingEULA, Resources.Error_AcceptingEULA_Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                PostSuccessfulLicenseProcess();
            }
        } // private void m_bwLoginInBackground_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )

        /// <summary>
        /// Post successful acceptance tasks
        /// </summary>
        protected virtual void PostSuccessfulLicenseProcess()
        {
            // The menu is reset, the ViewOnWeb view is loaded into the messaging window and that
            // window is then hidden, in that order, so the next open shows ViewOnWeb.
            MainAppWindow.ResetMenu();
            MainAppWindow.ShowMessagingWindow(Views.Messaging.MessageWindowView.ViewOnWeb, true);
            MainAppWindow.HideMessagingWindow();
        }


        /// <summary>
        /// Start wait
        /// </summary>
        protected virtual void StartWait()
        {
            IsWorking = true;
            MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
        }

        /// <summary>
        /// Stop wait
        /// </summary>
        protected virtual void StopWait()
        {
            IsWorking = false;
            MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
        }
    } // public class LicenseControlViewModel : BaseViewModel
} // namespace Bentley.Connect.Client.ViewModels
