// Code-behind of the sign-in page (LoginControl.xaml) that Messaging.xaml shows and the main navigation names
// ("../Views/LoginControl.xaml"); written from its callers: its data is the locator's Login view model, the
// single-sign-on control's token, error and log events run that view model's commands (the token reaches
// Manager.Logon), and Update() runs its UpdateViewCommand (after an explicit sign-out).
using System;
using System.Windows;
using System.Windows.Controls;
using Bentley.STS.Client.WPF;

namespace Bentley.Connect.Client.Views
{
    public partial class LoginControl : UserControl
    {
        public LoginControl()
        {
            InitializeComponent();
            var locator = Application.Current?.Resources["Locator"] as ViewModel.ViewModelLocator;
            if (locator != null)
                DataContext = locator.Login;
        }

        ViewModels.LoginControlViewModel ViewModel => DataContext as ViewModels.LoginControlViewModel;

        public void Update()
        {
            ViewModel?.UpdateViewCommand.Execute(null);
        }

        void SSOControl_TokenReceived(object sender, AuthenticationEventArgs e) => ViewModel?.TokenReceivedCommand.Execute(e);

        void SSOControl_ErrorOccured(object sender, Exception e) => ViewModel?.ErrorOccurredCommand.Execute(e);

        void SSOControl_LogMessage(object sender, MessageEventArgs e) => ViewModel?.LogMessageCommand.Execute(e);
    }
}
