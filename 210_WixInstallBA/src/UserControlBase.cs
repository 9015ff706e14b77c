using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WixInstallBA
{
    /// <summary>
    /// Base of the setup pages that the view loads: it tells a page that it is about to be hidden or shown, and
    /// holds the buttons' handlers that the pages share, which act on the setup's view.
    /// </summary>
    public class UserControlBase : UserControl
    {
        protected static SetupModel SetupModel => WixInstallBA.SetupModel;

        protected static SetupViewModel SetupViewModel => WixInstallBA.SetupViewModel;

        public virtual void PageAnimatingToHide()
        {
        }

        public virtual void PageAnimatingToVisible()
        {
        }

        public void ButtonClick_PageChangeNext(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_PageChangeNext(sender, e);
        }

        public void ButtonClick_PageChangeBack(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_PageChangeBack(sender, e);
        }

        public void ButtonClick_PageChange_ProgressPage(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
        }

        public void ButtonClick_CancelApplication(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_CancelApplication(sender, e);
        }

        public void ButtonClick_CloseApplication(object sender, RoutedEventArgs e)
        {
            WixInstallBA.SetupView.ButtonClick_CloseApplication(sender, e);
        }

        public void ButtonClick_PageChange_ModalBack(object sender, RoutedEventArgs e, Grid modalPage, bool comesFromLeft = true)
        {
            WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(sender, e, modalPage, comesFromLeft);
        }

        /// <summary>Opens the licence agreement (the document that the bundle variable BeLicenseAgreementDocument names).</summary>
        public void LaunchLicenseAgreementDocument(object sender)
        {
            string document = SetupModel.SafeStringVariable("BeLicenseAgreementDocument");
            if (!string.IsNullOrEmpty(document))
                System.Diagnostics.Process.Start(document);
        }

        /// <summary>Lets the user pick a folder for the text box beside the button.</summary>
        public void ButtonClick_BrowseFolder(object sender, RoutedEventArgs e)
        {
            var panel = (sender as FrameworkElement)?.Parent as Panel;
            TextBox pathBox = panel?.Children.OfType<TextBox>().FirstOrDefault();
            if (pathBox == null)
                return;
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = pathBox.Text })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    pathBox.Text = dialog.SelectedPath;
            }
        }
    }
}
