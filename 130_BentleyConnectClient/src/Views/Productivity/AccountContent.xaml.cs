/*
 * Sets the account view's DataContext to the AccountContentView model taken from the application's
 * shared "Locator" resource once the control is initialized.
 */
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views.Productivity
{
    public partial class AccountContent : UserControl
    {
        public AccountContent()
        {
            Initialized += (sender, args) =>
            {
                SetupViewModel();
            };
            InitializeComponent();
        }

        private void SetupViewModel(bool demoData = false)
        {
            if (demoData)
            {
            }
            else
            {
                // The as cast yields null unless "Locator" holds a ViewModelLocator, and the next
                // line would then throw.
                ViewModel.ViewModelLocator viewModelLocator = System.Windows.Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                DataContext = viewModelLocator.AccountContentView;
            }
        }
    }
}
