/*
 * Sets the Learning view's DataContext to the LearningView model from the application's shared
 * "Locator" resource, using a handler registered on Initialized before InitializeComponent runs.
 */
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views.Productivity
{
    /// <summary>
    /// Interaction logic for Learning.xaml
    /// </summary>
    public partial class Learning : UserControl
    {
        public Learning()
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
                // Without a ViewModelLocator under "Locator" the cast gives null and the next line
                // throws.
                ViewModel.ViewModelLocator viewModelLocator = System.Windows.Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                DataContext = viewModelLocator.LearningView;
            }
        }
    }
}
