using System.Windows;

namespace Bentley.Connect.Client.ViewModels
{
    /// <summary>
    /// EULA viewmodel for external processes
    /// </summary>
    public class ExternalLicenseControlViewModel : LicenseControlViewModel
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mainWindow">Main Window</param>
        public ExternalLicenseControlViewModel(System.Windows.Window mainWindow)
        {
            m_window = mainWindow;
        }

        /// <summary>
        /// Post successful login tasks
        /// - We want to close the window, so that the end-user can continue their operation
        /// </summary>
        protected override void PostSuccessfulLicenseProcess()
        {
            // Setting DialogResult marks the dialog as accepted for whoever called ShowDialog.
            // Close then ends it, so acceptance hands control straight back to the calling
            // process.
            m_window.DialogResult = true;
            m_window.Close();
        }
    }
}
