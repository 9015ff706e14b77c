// The signed-in view that the main navigation names ("../Views/AuthenticatedView.xaml"): the frame that the
// signed-in pages are shown in (opening on the main page) over the locator's AuthenticatedView view model, whose
// load command runs when the view is loaded. Written from the locator and the navigation service.
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    public partial class AuthenticatedView : UserControl
    {
        public AuthenticatedView()
        {
            InitializeComponent();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModel.AuthenticatedViewViewModel)?.WindowLoadedCommand.Execute(null);
        }
    }
}
