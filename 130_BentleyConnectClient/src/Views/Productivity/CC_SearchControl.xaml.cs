using Bentley.Connect.Advisor.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bentley.Connect.Client.Views.Productivity
{
    /// <summary>
    /// Interaction logic for CC_SearchControl.xaml
    /// </summary>
    public partial class CC_SearchControl : UserControl
    {
        public CC_SearchControl()
        {
            // Uses Loaded, not Initialized, so DataContext is assigned when the control enters the
            // visual tree, and again each time it is reloaded.
            Loaded += (sender, args) =>
            {
                SetupViewModel();
            };
            InitializeComponent();
        }

        private void SetupViewModel()
        {
            // Same precondition: "Locator" must be a ViewModelLocator application resource.
            ViewModel.ViewModelLocator viewModelLocator = System.Windows.Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
            DataContext = viewModelLocator.SearchContentView;
        }

        public static readonly DependencyProperty NavigateToSearchProperty =
          DependencyProperty.Register("NavigateToSearchCommand", typeof(ICommand),
            typeof(CC_SearchControl), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the navigate to search command
        /// </summary>
        public ICommand NavigateToSearchCommand
        {
            get { return (ICommand)GetValue(NavigateToSearchProperty); }
            set { SetValue(NavigateToSearchProperty, value); }
        }

        public static readonly DependencyProperty HandleTextChangeProperty =
            DependencyProperty.Register("HandleTextChangeCommand", typeof(ICommand),
                typeof(CC_SearchControl), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the text change command
        /// </summary>
        public ICommand HandleTextChangeCommand
        {
            get { return (ICommand)GetValue(HandleTextChangeProperty); }
            set { SetValue(HandleTextChangeProperty, value); }
        }

        /// <summary>
        /// Executes the text change command with the text typed in the search control.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void SearchControl_SearchTextTyped(object sender, RoutedEventArgs e)
        {
            // Any exception from the cast or the command is swallowed, so the event is always
            // marked handled.
            try
            {
                // The command is optional; with none bound, typed text is ignored.
                if (HandleTextChangeCommand is object)
                {
                    // The XAML attaches this handler only to an advisor SearchControl, so sender
                    // is expected to be one.
                    HandleTextChangeCommand.Execute(Convert.ToString(((SearchControl)sender).TextSearched));
                }
            }
            catch (Exception)
            {
            }
            // To prevent event escalation.
            e.Handled = true;

        }
    }
}
