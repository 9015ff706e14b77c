/*
 * Code-behind for the companion product's install-directory page: it only loads the XAML and
 * passes Cancel to the shared SetupView.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA;


namespace SetupPagesLib
{
    public partial class CompanionProductInstallDirSelectionUserControl
    {
        public CompanionProductInstallDirSelectionUserControl()
        {
            this.InitializeComponent();
        }

        private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }
    }
}
