using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for ApplicationsControl.xaml
    /// </summary>
    public partial class ApplicationsControl : UserControl
    {
        /// <summary>
        /// Set true to demo with sample data instead of (runtime) data from view model.
        /// </summary>
        public static readonly DependencyProperty UseSampleDataProperty =
            DependencyProperty.Register("UseSampleData", typeof(Boolean), typeof(ApplicationsControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Set true to demo with sample data instead of (runtime) data from view model.
        /// </summary>
        public bool UseSampleData
        {
            // The cast is safe because the property is registered as Boolean with a default of
            // false, so GetValue never returns null.
            get { return (bool)GetValue(UseSampleDataProperty); }
            set { SetValue(UseSampleDataProperty, value); }
        }

        /// <summary>
        /// Simple constructor. The <see cref="DataContext"/> is set once the control has loaded.
        /// </summary>
        public ApplicationsControl()
        {
            InitializeComponent();

            // So long as there's no DataContext set, wait for the control to load
            // and then set up the DataContext.
            Loaded += (sender, args) => { SetupViewModel(this.UseSampleData); };
        }

        /// <summary>
        /// Runs on every Loaded event, so a control that is unloaded and reloaded gets its
        /// DataContext assigned again, which replaces any value set in between.
        /// </summary>
        private void SetupViewModel(bool demoData)
        {
            if (demoData)
            {
                // A fresh sample view model is created on each load, so demo state is not shared
                // between instances.
                DataContext = new ViewModel.Onboarding.SampleApplicationsControlViewModel();
            }
            else
            {
                // The "as" cast yields null when the resource is missing or of another type, and
                // the next line would then throw.
                var point = App.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                DataContext = point.ApplicationsControlView;
            }
        }

        /// <summary>
        /// Click event handler.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">RoutedEventArgs event arguments.</param>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
