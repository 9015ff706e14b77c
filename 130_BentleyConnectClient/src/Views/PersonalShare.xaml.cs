/*
 * A WPF user control sets its data context once loaded, to either a sample file-share view model
 * or the view model from the application's "Locator" resource, as the UseSampleData dependency
 * property chooses. A mouse-button handler passes the clicked element to the view model's
 * navigation command.
 */
using System.Windows;
using System.Windows.Controls;
using Input = System.Windows.Input;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for PersonalShare.xaml
    /// </summary>
    public partial class PersonalShare : UserControl
    {
        /// <summary>
        /// Defaults to false, so the locator's view model is used unless the property is set.
        /// </summary>
        public static readonly DependencyProperty UseSampleDataProperty = DependencyProperty.Register("UseSampleData",
        typeof(bool), typeof(PersonalShare), new UIPropertyMetadata(false));

        public PersonalShare()
        {
            InitializeComponent();
            // Choosing at Loaded rather than here lets a UseSampleData value set in markup take
            // effect first.
            this.Loaded += (sender, args) => SetupViewModel(UseSampleData); 
        }

        private void SetupViewModel(bool demoData)
        {
            this.DataContext = demoData
                                   ? (object)new ViewModel.Onboarding.SampleFileShareViewModel()
                                   : (Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator).
                                         PersonalShareView;
        }

        public bool UseSampleData
        {
            get { return (bool)GetValue(UseSampleDataProperty); }
            set { SetValue(UseSampleDataProperty, value); }
        }

        private void EventSetter_OnHandler(object sender, Input.MouseButtonEventArgs e)
        {
            // The as-cast gives null for any other data context type, and then the click does
            // nothing.
            var viewmodel = this.DataContext as PersonalShareViewModel;
            if (viewmodel != null)
                viewmodel.NavigateToFileShareCommand.Execute(sender);
        }
    }
}
