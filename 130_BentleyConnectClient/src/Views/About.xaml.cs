// The about page that the main navigation names ("../Views/About.xaml") and the tray's About entry shows
// before sign-in; its code-behind (the XAML, About.xaml, holds the controls its view model binds). Its data is the locator's AboutView view model.
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    public partial class About : UserControl
    {
        public About()
        {
            InitializeComponent();
            var locator = Application.Current?.Resources["Locator"] as ViewModel.ViewModelLocator;
            if (locator != null)
                DataContext = locator.AboutView;
        }
    }
}
