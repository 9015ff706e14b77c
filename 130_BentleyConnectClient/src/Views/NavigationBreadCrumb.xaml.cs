using System;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for NavigationBreadCrumb.xaml
    /// </summary>
    public partial class NavigationBreadCrumb : UserControl

    {
        /// <summary>
        /// Set true to demo with sample data instead of (runtime) data from view model.
        /// </summary>
        public static readonly DependencyProperty UseSampleDataProperty =
            DependencyProperty.Register("UseSampleData", typeof(Boolean), typeof(NavigationBreadCrumb), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the DemoPage dependency property.
        /// </summary>
        public static readonly DependencyProperty DemoPageProperty =
            DependencyProperty.Register("DemoPage", typeof(String), typeof(NavigationBreadCrumb), new UIPropertyMetadata());

        /// <summary>
        /// Set true to demo with sample data instead of (runtime) data from view model.
        /// </summary>
        public bool UseSampleData
        {
            get { return (bool)GetValue(UseSampleDataProperty); }
            set { SetValue(UseSampleDataProperty, value); }
        }

        /// <summary>
        /// Designates the demo page.
        /// </summary>
        public string DemoPage
        {
            // The default is null, so a demo without DemoPage passes null to the sample view
            // model.
            get { return (string)GetValue(DemoPageProperty); }
            set { SetValue(DemoPageProperty, value); }
        }

        /// <summary>
        /// Simple constructor. The <see cref="DataContext"/> is set once the control has loaded.
        /// </summary>
        public NavigationBreadCrumb()
        {
            // Properties set in XAML are applied after the constructor, which is why setup waits
            // for Loaded instead of running here.
            InitializeComponent();

            // So long as there's no DataContext set, wait for the control to load
            // and then set up the DataContext.
            Loaded += (sender, args) => { SetupViewModel(this.UseSampleData, this.DemoPage); };
        }

        /// <summary>
        /// Creates and assigns the correct viewmodel to be the DataContext.
        /// </summary>
        /// <param name="demoData">Whether to use sample demo data instead of runtime data.</param>
        /// <param name="demoPage">Name of the page the demo will go to on click.</param>
        private void SetupViewModel(bool demoData, string demoPage)
        {
            // DemoPage is read only when demo data is requested; at runtime it is ignored.
            if (demoData)
            {
                // The demo page name is passed through as given, with no check for null or empty.
                DataContext = new ViewModel.Onboarding.SampleNavigationBreadCrumbViewModel(demoPage);
            }
            else
            {
                // The runtime breadcrumb model comes from the shared locator, so every breadcrumb
                // instance on the same locator binds to the same object.
                var point = App.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                DataContext = point.NavigationBreadCrumbView;
            }
        }
    }
}
