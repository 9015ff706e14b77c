/*
 * View code-behind that rejects any typed text that is not a digit, and moves keyboard focus to
 * the product box when an event fires.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Bentley.Licensing.ActivationWizard.Views
{
    /// <summary>
    /// Interaction logic for ActivateProductsView.xaml
    /// </summary>
    public partial class ActivateProductsView : UserControl
    {
        public ActivateProductsView()
        {
            InitializeComponent();
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            // Setting Handled cancels the input, so a composition containing any non-digit
            // character is rejected whole.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void FocusOnProductBox(object sender, RoutedEventArgs e)
        {
            // Focus is queued on the dispatcher from another task, so it runs after the current
            // event has finished rather than during it.
            Task.Factory.StartNew(() => this.Dispatcher.InvokeAsync(() => productBox.Focus()));
        }
    }
}
