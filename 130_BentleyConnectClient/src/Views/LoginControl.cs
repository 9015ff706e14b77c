// The sign-in page that Messaging.xaml shows and the main navigation names ("../Views/LoginControl.xaml"); its
// XAML and code-behind are in no file. Written from its callers: its data is the locator's Login view model,
// and Update() runs that view model's UpdateViewCommand (after an explicit sign-out).
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    public partial class LoginControl : UserControl
    {
        public LoginControl()
        {
            var locator = Application.Current?.Resources["Locator"] as ViewModel.ViewModelLocator;
            if (locator != null)
                DataContext = locator.Login;
        }

        public void Update()
        {
            (DataContext as ViewModels.LoginControlViewModel)?.UpdateViewCommand.Execute(null);
        }
    }
}
