namespace SetupPagesLib
{
    using System.Windows;
    using System.Windows.Controls;
    using WixInstallBA;

    /// <summary>
    /// Interaction logic for RepairSelectionUserControl.xaml.
    /// </summary>
    public partial class RepairSelectionUserControl : UserControlBase
    {
        public RepairSelectionUserControl()
        {
            this.InitializeComponent();

            // The shield stays collapsed unless a system image is obtained, which avoids an empty
            // gap in the button.
            this.ShieldIcon.Visibility = Visibility.Collapsed;
            var iconImage = Util.GetSystemImage(System.Drawing.SystemIcons.Shield);
            if (iconImage != null)
            {
                this.ShieldIcon.Source = iconImage;
                this.ShieldIcon.Visibility = Visibility.Visible;
            }
        }

        private void RepairSelectionPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The back button is hidden only when the page becomes visible with no back page in
            // the sequence; in every other case, including hiding, cancel is hidden instead. Each
            // branch shows the other button, so a re-shown page always has one of them.
            if (!WixInstallBA.SetupView.IsUISequenceContainsBackPage && (bool)e.NewValue)
            {
                this.RepairPageBackButton.Visibility = Visibility.Hidden;
                this.RepairPageCancelButton.Visibility = Visibility.Visible;
            }
            else
            {
                this.RepairPageBackButton.Visibility = Visibility.Visible;
                this.RepairPageCancelButton.Visibility = Visibility.Hidden;
            }
        }

        private void Button_ClickPageAction(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
        }

        /// <summary>
        /// Click event Handler for Cancel button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }
    }
}
