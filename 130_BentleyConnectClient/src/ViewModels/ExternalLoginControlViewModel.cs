using System.Windows;

namespace Bentley.Connect.Client.ViewModels
{
    /// <summary>
    /// Login viewmodel for external processes
    /// </summary>
    public class ExternalLoginControlViewModel : LoginControlViewModel
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mainWindow">Main Window</param>
        public ExternalLoginControlViewModel(System.Windows.Window mainWindow)
            : base(mainWindow)
        {
        }

        /// <summary>
        /// Post successful login tasks
        /// - If the external process is login, we don't want to do anything, since we do not want to switch
        /// modes as does the client process
        /// </summary>
        protected override void PostSuccessfulLoginProcess()
        {
            // nothing to do
        }
    }
}
