/*
 * Hosts the sign-on control and hands each of its events to a command on the view model held in
 * DataContext. The control's profile folder is set before InitializeComponent, because the control
 * is created from XAML during that call. Browser navigation to a URI containing "accept" triggers
 * the view model's accept command.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Navigation;

namespace Bentley.Licensing.IMSLoginClient
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// A direct cast, so a DataContext of another type throws InvalidCastException.
        /// </summary>
        private ViewModel.MainWindowViewModel ViewModel => (ViewModel.MainWindowViewModel)DataContext;

        public MainWindow()
        {
            // Points the control at a fixed subfolder of the user's temp directory.
            STS.Client.WPF.Views.SingleSignOnControl.EdgeProfileFolder = Path.Combine(Path.GetTempPath(), @"Bentley.IMSLoginClient" );
            InitializeComponent();
        }

        private void SingleSignOnControl_ErrorOccured(object sender, Exception e)
        {
            this.ViewModel.ErrorOccurredCommand.Execute(e);
        }
        private void SingleSignOnControl_TokenReceived(object sender, STS.Client.WPF.AuthenticationEventArgs e)
        {
            this.ViewModel.TokenReceivedCommand.Execute(e);
        }
        private void SingleSignOnControl_LogMessage(object sender, STS.Client.WPF.MessageEventArgs e)
        {
            this.ViewModel.LogMessageCommand.Execute(e);
        }
        private void SingleSignOnControl_BrowserVisiblityStateChanged(object sender, Visibility browserVisibility)
        {
        }

        private void Browser_OnNavigated(Object sender, NavigationEventArgs e)
        {
            // Navigated can report a null Uri, for example after content is loaded from a string.
            if (e.Uri == null)
                return;
            // A case-sensitive substring test over the whole URI, so "accepted" in a query string
            // also matches, but "Accept" does not.
            if (e.Uri.AbsoluteUri.Contains("accept"))
                (DataContext as ViewModel.MainWindowViewModel).AcceptCommand.Execute(e);
        }
    }
}
