// The preferences window that the productivity view model opens and hides; its XAML and code-behind are in no
// file. Its data is the locator's PreferencesView view model.
using System.Windows;

namespace Bentley.Connect.Client.Views
{
    public partial class PreferencesWindow : Window
    {
        public PreferencesWindow()
        {
            Title = Properties.Resources.App_Title;
            var locator = Application.Current?.Resources["Locator"] as ViewModel.ViewModelLocator;
            if (locator != null)
                DataContext = locator.PreferencesView;
        }
    }
}
