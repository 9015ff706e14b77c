using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for MainPageHeader.xaml
    /// </summary>
    public partial class MainPageHeader : UserControl
    {
        /// <summary>
        /// Set true to demo with sample data instead of (runtime) data from view model.
        /// </summary>
        public static readonly DependencyProperty UseSampleDataProperty =
            DependencyProperty.Register("UseSampleData", typeof(Boolean), typeof(MainPageHeader), new UIPropertyMetadata(false));

        /// <summary>
        /// Set true to demo with sample data instead of (runtime) data from view model.
        /// </summary>
        public bool UseSampleData
        {
            // The default of false means the locator's view model is used unless markup sets this
            // explicitly.
            get { return (bool)GetValue(UseSampleDataProperty); }
            set { SetValue(UseSampleDataProperty, value); }
        }

        /// <summary>
        /// Simple constructor. The <see cref="DataContext"/> is set once the control has loaded.
        /// </summary>
        public MainPageHeader()
        {
            // InitializeComponent runs before the Loaded handler is attached, so the flag read at
            // load time reflects values set in markup.
            InitializeComponent();

            // So long as there's no DataContext set, wait for the control to load
            // and then set up the DataContext.
            Loaded += (sender, args) => { SetupViewModel(this.UseSampleData); };
        }

        private void SetupViewModel(bool demoData)
        {
            if (demoData)
            {
                // Each load creates a new sample header model, so demo state starts over when the
                // control reloads.
                DataContext = new ViewModel.SampleMainPageHeaderViewModel();
            }
            else
            {
                // Reads the shared locator from application resources; a missing "Locator" key or
                // another type leaves point null.
                var point = App.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                DataContext = point.MainPageHeaderView;
            }
            }
    }
}
