/*
 * Backs the web panel's commands: opening the file transfer window, the local EULA file, the terms
 * of service page and an informational page, plus version and bitness text for display. The file
 * transfer window is one static instance shared by all instances of this class. It is created on
 * first use and hidden rather than closed when the user closes it, so its state lasts between
 * openings.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

using Bentley.Connect.Client.Views;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.ViewModels
{
    /// <summary>
    /// viewmodel for ViewOnWeb control
    /// </summary>
    public class ViewOnWebViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so every ViewOnWebViewModel shows the same window. The FileTransferWindow
        /// property creates it on first access.
        /// </summary>
        private static FileTransferWindow m_fileTransferWindow = null;
        private string _version;
        private string _ARCHITECTURE;

        //ViewOnWeb functions
        public ICommand ShowTransferWindowCommand
        {
            get { return new DelegateCommand(OnShowTransferWindow); }
        }


        public ICommand ViewEULACommand
        {
            get { return new DelegateCommand(OnViewEULA); }
        }


        public ICommand ViewTermsOfServiceCommand
        {
            get { return new DelegateCommand(OnViewTermsOfService); }
        }


        public ICommand WhyBeConnectedCommand
        {
            get { return new DelegateCommand(OnWhyBeConnected); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewOnWebViewModel()
        {
            // Both display strings are computed once at construction and have only private
            // setters, so they do not change afterward.
            VersionNumber = Utils.GetApplicationVersion();
            // Fills the resource format string with "64" or "32", depending on whether the process
            // runs as 64-bit.
            Architecture = string.Format(Properties.Resources.About_Architecture_Bit, Utils.RunningAs64Bit() ? "64" : "32");
        }

        #region properties

        /// <summary>
        /// File transfer window accessor
        /// </summary>
        public static FileTransferWindow FileTransferWindow
        {
            get
            {
                if (null == m_fileTransferWindow)
                {
                    m_fileTransferWindow = new FileTransferWindow();
                    // Cancelling Closing and hiding the window keeps the single instance alive. A
                    // WPF window that has been closed cannot be shown again, which would leave the
                    // cached reference unusable.
                    m_fileTransferWindow.Closing += (s, e) =>
                       {
                            //Cancel the window close, we don't want to close it
                           e.Cancel = true;
                           m_fileTransferWindow.Hide();
                       };
                }

                return m_fileTransferWindow;
            } // get
        }

        public string VersionNumber { get => _version; private set => _version = value; }

        public string Architecture { get => _ARCHITECTURE; private set => _ARCHITECTURE = value; }
        #endregion properties

        #region ViewOnWeb methods

        /// <summary>
        /// Show file transfer window
        /// </summary>
        /// <param name="parameter">command parameter</param>
        public void OnShowTransferWindow(object parameter)
        {
            // Show does nothing more if the window is already visible; Activate brings it to the
            // foreground either way.
            FileTransferWindow.Show();
            FileTransferWindow.Activate();
        }

        private void OnWhyBeConnected(object parameter)
        {
            System.Diagnostics.Process.Start(URLManager.GetWhyBeConnectedUrl());
        }

        /// <summary>
        /// View EULA clicked event
        /// </summary>
        /// <param name="parameter">command parameter</param>
        public void OnViewEULA(object parameter)
        {
            try
            {
                // Opens the EULA file with its associated application. Any failure, such as a
                // missing file, shows an error box instead of propagating.
                Process.Start(Utils.GetEULAFileLocation());
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ViewEulaError, Properties.Resources.ViewEulaError_Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// View Terms Of Service clicked event
        /// </summary>
        /// <param name="parameter">command parameter</param>
        public void OnViewTermsOfService(object parameter)
        {
            // first try to launch TOS URL in default browser
            string tosURL = URLManager.GetTermsOfServiceUrl();
            // The terms URL goes through the user manager's wrapper. A null result is treated as a
            // link that cannot be accessed.
            string finalUrl = Manager.GetManager().UserManager.GetBentleyWrappedUrl(tosURL);

            // if not, tell the user the link cannot be accessed
            if (null == finalUrl)
            {
                // The user gets a warning box and no browser is launched.
                System.Windows.Forms.MessageBox.Show(Properties.Resources.Message_LinkAccess, Properties.Resources.Message_LinkAccessTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                System.Diagnostics.Process.Start(finalUrl);
            }
        }
        #endregion // ViewOnWeb methods
    }
}
