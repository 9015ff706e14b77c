/*
 * Shows the license agreement as HTML built from Manager's EULAText, placed between a fixed head
 * with inline styles and a closing fragment. Accepting hides the browser, shows the busy control
 * and calls Manager.AcceptEULA on a BackgroundWorker. On completion, success is judged by
 * UserAcceptedEULA rather than by the worker's result. On failure the user sees an error box. On
 * success the view navigates to the authenticated view, resets the context menu and minimizes the
 * window if startup minimizing is configured.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Properties;
using Common.Logging;
using GalaSoft.MvvmLight;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class LicenseAgreementViewModel : ViewModelBase
    {
        #region - Declarations

        private IMainNavigation _service;
        private BackgroundWorker m_acceptInBackground;
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(LicenseAgreementViewModel));
        /// <summary>
        /// Placeholder markup; the constructor replaces it with GetEulaText, which yields null if
        /// reading the text fails.
        /// </summary>
        private string m_html = @"<html><h1>Agreement</h1></html>";
        private Visibility m_browserControlVisibility = Visibility.Visible;
        private Visibility m_busyControlVisibility = Visibility.Hidden;

        #endregion

        #region - Properties
        /// <summary>
        /// Gets the AcceptCommand property.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                // A new command object is built on every read of this property.
                return new DelegateCommand(OnAcceptClick, null);
            }
        }

        /// <summary>
        /// Accept button click event
        /// </summary>
        /// <param name="obj"></param>
        private void OnAcceptClick(object obj)
        {
            // The IsBusy guard ignores further clicks while an acceptance is still running; the
            // visibility swap happens before the worker starts.
            if (!m_acceptInBackground.IsBusy)
            {
                this.BrowserControlVisibility = System.Windows.Visibility.Collapsed;
                this.BusyControlVisibility = System.Windows.Visibility.Visible;
                m_acceptInBackground.RunWorkerAsync();
            }
        }

        public string HTML
        {
            get { return m_html; }
            set
            {
                m_html = value;
                RaisePropertyChanged("HTML");
            }
        }

        public string AcceptButtonText
        {
            get { return Resources.EULA_Accept; }
            set
            {
                RaisePropertyChanged("AcceptButtonText");
            }
        }

        public Visibility BrowserControlVisibility
        {
            get { return m_browserControlVisibility; }
            set
            {
                m_browserControlVisibility = value;
                RaisePropertyChanged(() => BrowserControlVisibility);
            }
        }

        public Visibility BusyControlVisibility
        {
            get { return m_busyControlVisibility; }
            set
            {
                m_busyControlVisibility = value;
                RaisePropertyChanged(() => BusyControlVisibility);
            }
        }

        #endregion


        /// <summary>
        /// Implements css values for the HTML window
        /// </summary>
        private const string CSS = @".btn,.btn:hover{text-decoration:none}#acceptLink,.btn{color:#fff}.btn{font-family:Arial;font-size:16px;background:#56AA1C;padding:10px 20px}.btn:hover{background:#458716}";
        /// <summary>
        /// Has the starting HTML elements
        /// </summary>
        private const string m_htmlStart = "<html><head><meta charset=\"UTF-8\"></head><style>body {font-family: \"Segoe UI\", \"Segoe\", \"Times New Roman\", Times, serif;} " + CSS + "</style><body>";

        /// <summary>
        /// Has the ending HTML elements
        /// </summary>
        private const string m_htmlEnd = "<br><br></body></html>";

        /// <summary>
        /// Initializes a new instance of the LicenseAgreementViewModel class.
        /// </summary>
        public LicenseAgreementViewModel(IMainNavigation service)
        {
            // The busy control starts Collapsed rather than the field's Hidden default, so it
            // takes no layout space until Accept is clicked.
            this.BrowserControlVisibility = System.Windows.Visibility.Visible;
            this.BusyControlVisibility = System.Windows.Visibility.Collapsed;

            _service = service;
            // The worker must exist before AcceptCommand can run, since OnAcceptClick reads its
            // IsBusy.
            InitializeLoginBackgroundWorker();
            HTML = GetEulaText();
        }

        /// <summary>
        /// Get the main text from the EULA
        /// </summary>
        /// <returns></returns>
        private string GetEulaText()
        {
            try
            {
                StringBuilder hintsText = new StringBuilder();
                string text = Manager.GetManager().EULAText;
                // The EULA text sits between the start fragment (head, meta charset and styles)
                // and the end fragment.
                hintsText.Append(m_htmlStart + text + string.Format(m_htmlEnd, Resources.EULA_Accept));
                return hintsText.ToString();
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error getting eula text - {0}", ex.Message);
                s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(ex));
                // On failure null is returned and ends up in the HTML property.
                return null;
            }
        }

        #region Login in background worker functions

        /// <summary>
        /// Initialize the login background worker
        /// </summary>
        private void InitializeLoginBackgroundWorker()
        {
            // Initialize the background worker.
            if (m_acceptInBackground == null)
            {
                // The null check makes this setup run once, so the handlers cannot be attached
                // twice.
                m_acceptInBackground = new BackgroundWorker();
                m_acceptInBackground.DoWork += new DoWorkEventHandler(m_bwLoginInBackground_DoWork);
                m_acceptInBackground.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_bwLoginInBackground_RunWorkerCompleted);
            }
        }

        /// <summary>
        /// Login in background worker do work function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_bwLoginInBackground_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions are caught and logged here, so the worker's completion never sees an
            // error; the completion handler instead checks UserAcceptedEULA.
            try
            {
                Manager manager = Manager.GetManager();
                manager.AcceptEULA();
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Accept eula error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Login completed function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_bwLoginInBackground_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            s_logger.DebugFormat("EULA accept completed");

            if (!Manager.GetManager().UserAcceptedEULA)
            {
                // Runs in the completion handler, which BackgroundWorker raises on the context
                // that started it, here the command's UI thread.
                MessageBox.Show(Resources.Error_AcceptingEULA, Resources.Error_AcceptingEULA_Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            PostSuccessfulLicenseProcess();
        }

        /// <summary>
        /// Virtual so that a derived view model can change what happens after a successful
        /// acceptance.
        /// </summary>
        protected virtual void PostSuccessfulLicenseProcess()
        {
            try
            {
                // A null Parameter counts as false. A service that is not a MainNavigationService,
                // or a parameter that is not a bool, throws InvalidCastException, which is logged
                // as a warning while the method continues to navigate.
                bool isFromViewer = (bool?)((MainNavigationService)_service).Parameter ?? false;
                if (!isFromViewer)
                {
                    //Log SignIn Feature
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignIn_FromClient);
                }
            }
            catch (Exception ex)
            {
                s_logger.WarnFormat("Error detecting if login was from external or main window  - {0}", ex.Message);
            }

            //Navigate to the main window
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Dispatcher.Invoke runs the navigation synchronously on the UI thread before the
                // context menu reset below.
                _service.NavigateTo("AuthenticatedView");
            }));

            MainWindow.Instance.ResetContextMenu();

            //Do not show user the main app window on startup
            if (Globals.MinimizeOnStartup)
            {
                // With MinimizeOnStartup set, the window is minimized right after navigating to
                // the authenticated view.
                MainWindow.Instance.WindowState = WindowState.Minimized;
            }
        }

        #endregion
    }
}
