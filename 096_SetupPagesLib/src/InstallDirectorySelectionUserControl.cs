/*
 * Implements the install directory and license acceptance page. The constructor shows the shield
 * icon only if a system image loads, and binds a new InstallDirectorySettings as DataContext. It
 * also splits a resource string into leading text, an XML fragment naming the hyperlink, and
 * trailing text. The animation overrides collapse the button pane while the license checkbox is
 * unchecked. The two hyperlinks respond to mouse or Space/Return. The install button sets a setup
 * variable before moving to the progress page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WixInstallBA;
using System.Windows.Input;
using System.Drawing;

namespace SetupPagesLib
{
    public partial class InstallDirectorySelectionUserControl : UserControlBase
    {
        /// <summary>
        /// Only the first collapse from PageAnimatingToVisible passes false as the last argument;
        /// every later one passes true.
        /// </summary>
        private bool _firstTimeLoad = true;

        public InstallDirectorySelectionUserControl()
        {
            InitializeComponent();
            // Hidden first so the icon stays collapsed when no image can be obtained.
            ShieldIcon.Visibility = Visibility.Collapsed;
            BitmapImage image = Util.GetSystemImage(SystemIcons.Shield);
            if (image != null)
            {
                ShieldIcon.Source = image;
                ShieldIcon.Visibility = Visibility.Visible;
            }

            DataContext = new InstallDirectorySettings(); ;

            var fullAcceptCheckboxTooltipText = Properties.Resources.AcceptCheckBoxCompanionApp_Title;
            if (!string.IsNullOrEmpty(fullAcceptCheckboxTooltipText))
            {
                // Splitting on either brace turns "Read {<a Name='Terms'/>} now" into ["Read ",
                // "<a Name='Terms'/>", " now"]. Text with no braces yields one part, and parts
                // beyond the third are ignored.
                string[] parts = fullAcceptCheckboxTooltipText.Split('{', '}');
                if (parts.Length > 0) LicensingAgreement_Text1.Text = parts[0];
                if (parts.Length > 1)
                {
                    // Malformed XML is swallowed, leaving the hyperlink text as it was.
                    try
                    {
                        var xml = new System.Xml.XmlDocument();
                        xml.LoadXml(parts[1]);
                        if (xml.DocumentElement != null)
                        {
                            LicensingAgreement_HyperLink.Text = xml.DocumentElement.GetAttribute("Name"); ;
                        }
                    }
                    catch
                    {
                        // nop
                    }
                }
                if (parts.Length > 2)
                {
                    LicensingAgreement_Text2.Text = parts[2];
                }
            }
        }

        private void InstallDirectorySelectionPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue) // Becoming visible
            {
                if (EulaAcceptedCheckBox.IsChecked.GetValueOrDefault()) return;
            }
        }

        public override void PageAnimatingToVisible()
        {
            // When the license is already accepted, nothing is collapsed and _firstTimeLoad stays
            // true, so the next unaccepted showing still counts as the first.
            if (EulaAcceptedCheckBox.IsChecked.GetValueOrDefault()) return;
            InstallDirectorySetupButtonPage.VerticalAlignment = VerticalAlignment.Top;
            WixInstallBA.WixInstallBA.SetupView.CollapseButtonPane(false, InstallDirectorySetupButtonPage, !_firstTimeLoad);
            _firstTimeLoad = false;
        }

        public override void PageAnimatingToHide()
        {
            InstallDirectorySetupButtonPage.VerticalAlignment = VerticalAlignment.Top;
            // Hiding collapses the pane regardless of acceptance and always passes true.
            WixInstallBA.WixInstallBA.SetupView.CollapseButtonPane(false, InstallDirectorySetupButtonPage, true);
        }


        private void EulaAcceptedCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var cb = sender as System.Windows.Controls.CheckBox;
            if (cb == null) return;
            bool accepted = cb.IsChecked.Value;
            if (accepted)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// Matches the EventHandler signature so it can serve as a timer tick; it only re-enables
        /// the acceptance checkbox.
        /// </summary>
        private void TimerEvent(object sender, EventArgs args)
        {
            EulaAcceptedCheckBox.IsEnabled = true;
        }

        private void LicensingAgreement_HyperLink_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchLicenseAgreementDocument(sender);
        }

        private void LicensingAgreement_HyperLink_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space and Return give keyboard users the same action as a click.
            if (e.Key == Key.Space || e.Key == Key.Return) LaunchLicenseAgreementDocument(sender);
        }

        private void CustomWorkSpaces_HyperLink_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            WorkSpaceConfigurePage();
        }

        private void CustomWorkSpaces_HyperLink_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Return) WorkSpaceConfigurePage();
        }

        private void WorkSpaceConfigurePage()
        {
            var customWorkspacePage = WixInstallBA.WixInstallBA.SetupView.GetPageByName(PpCustomWorkSpaces.CustomWorkspacePageName);
            // A missing custom workspace page makes the link do nothing.
            if (customWorkspacePage == null) return;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(this, null, customWorkspacePage, true);
        }

        private void Button_ClickPageChangeInstall(object sender, RoutedEventArgs e)
        {
            // The variable is set before the page change so it is already stored when the progress
            // page takes over.
            WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("BeSkipFeatureConfigDialog", "1");
            ButtonClick_PageChange_ProgressPage(sender, e);
        }
    }

}
