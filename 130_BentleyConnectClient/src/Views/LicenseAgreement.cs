// The EULA page that Messaging.xaml shows and the main navigation names ("../Views/LicenseAgreement.xaml"); its
// XAML and code-behind are in no file. Its data is the locator's LicenseAgreement view model (its HTML and the
// accept command, which keeps the EULA check in force).
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    public partial class LicenseAgreement : UserControl
    {
        public LicenseAgreement()
        {
            var locator = Application.Current?.Resources["Locator"] as ViewModel.ViewModelLocator;
            if (locator != null)
                DataContext = locator.LicenseAgreement;
        }
    }
}
