// The EULA page that Messaging.xaml shows and the main navigation names ("../Views/LicenseAgreement.xaml"); its
// code-behind (the XAML, LicenseAgreement.xaml, holds the controls its view model binds). Its data is the locator's LicenseAgreement view model (its HTML and the
// accept command, which keeps the EULA check in force).
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    public partial class LicenseAgreement : UserControl
    {
        public LicenseAgreement()
        {
            InitializeComponent();
            var locator = Application.Current?.Resources["Locator"] as ViewModel.ViewModelLocator;
            if (locator != null)
                DataContext = locator.LicenseAgreement;
        }
    }
}
