/*
 * Controls the uninstall confirmation page. The constructor shows the shield only when the system
 * image loads. When visibility changes, the handler sets the back and cancel buttons from the UI
 * sequence and, while the page is visible, shows the BeWarningOnUninstall text along with its
 * image only when that variable is not empty.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.CodeDom;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using WixInstallBA;

namespace SetupPagesLib {
    public partial class UninstallVerificationUserConstrol : WixInstallBA.UserControlBase {
		public UninstallVerificationUserConstrol() {
			InitializeComponent();

			ShieldIcon.Visibility = Visibility.Collapsed;
			BitmapImage shieldImage = Util.GetSystemImage(SystemIcons.Shield);
			if (shieldImage != null) {
				ShieldIcon.Source = shieldImage;
				ShieldIcon.Visibility = Visibility.Visible;
            }
		}

		private void UninstallVerificationPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// When the sequence has no back page, only the back button is hidden; the cancel
			// button keeps whatever visibility it had.
			if (!WixInstallBA.WixInstallBA.SetupView.IsUISequenceContainsBackPage) {
				UninstallVerificationPageBackButton.Visibility = Visibility.Hidden;
			} else {
				UninstallVerificationPageCancelButton.Visibility = Visibility.Visible;
				UninstallVerificationPageBackButton.Visibility = Visibility.Visible;
			}

			// The button updates above run on every change, while the warning text is updated only
			// when the page is not hidden.
			if (UninstallVerificationPage.Visibility == System.Windows.Visibility.Hidden)
				return;

			if (String.IsNullOrEmpty(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("BeWarningOnUninstall"))) {
				warningMessageTextBlock.Visibility = Visibility.Hidden;
				warningImage.Visibility = Visibility.Hidden;
			} else {
				warningMessageTextBlock.Visibility = Visibility.Visible;
				warningImage.Visibility = Visibility.Visible;
				warningMessageTextBlock.Text = String.Format(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("BeWarningOnUninstall"));
			}
		}

		private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e) {
			WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
		}
		private void ButtonClick_PageChangeUnInstall(object sender, RoutedEventArgs e) {
			// Disabled before the switch to the progress page so that a second click cannot start
			// uninstall again.
			UninstallButton.IsEnabled = false;
			WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
		}

	}
}
