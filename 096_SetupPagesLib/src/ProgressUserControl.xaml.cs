namespace SetupPagesLib
{
    using System.Windows;
    using System.Windows.Controls;
    using WixInstallBA;

    /// <summary>
    /// Interaction logic for ProgressUserControl.xaml
    /// </summary>
    public partial class ProgressUserControl : UserControlBase
    {
        public ProgressUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Click event Handler for Cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            // The cancel decision is left to the shared view so every page cancels the same way.
            WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }
    }
}
