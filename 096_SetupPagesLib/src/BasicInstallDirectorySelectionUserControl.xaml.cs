/*
 * Sets up the install-directory page. The constructor gives the page an InstallDirectorySettings
 * data context and gives the language selector its own LanguageSelectionViewModel. It then splits
 * a resource string into leading text, a link label and trailing text. The hyperlink's mouse and
 * keyboard handlers both pass the clicked element to LaunchLicenseAgreementDocument.
 */
namespace SetupPagesLib
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using WixInstallBA;

    public partial class BasicInstallDirectorySelectionUserControl : UserControlBase
    {
        public BasicInstallDirectorySelectionUserControl()
        {
            InitializeComponent();
            DataContext = new InstallDirectorySettings();
            this.MultiLingualSupport.DataContext = new LanguageSelectionViewModel();
            string licensingAgreementTextContent = Properties.Resources.AcceptCheckBoxCompanionApp_Title;
            if (!string.IsNullOrEmpty(licensingAgreementTextContent))
            {
                // Splitting on both braces yields up to three pieces. For example, "Accept {<a
                // Name="terms"/>} now" gives "Accept ", then the XML element, then " now"; extra
                // braces only add pieces that are ignored.
                var stringToken = licensingAgreementTextContent.Split(new char[] { '{', '}' });
                if (stringToken.Length > 0)
                {
                    this.LicensingAgreement_Text1.Text = stringToken[0];
                }

                if (stringToken.Length > 1)
                {
                    // If the middle piece is not well-formed XML, LoadXml throws and the exception
                    // is swallowed. The link then keeps whatever text the XAML gave it.
                    try
                    {
                        var xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(stringToken[1]);
                        if (xmlDoc.DocumentElement != null)
                        {
                            // GetAttribute returns an empty string when the element has no Name
                            // attribute, so the link text becomes empty rather than null.
                            this.LicensingAgreement_HyperLink.Text = xmlDoc.DocumentElement.GetAttribute("Name");
                        }
                    }
                    catch
                    {
                    }
                }

                if (stringToken.Length > 2)
                {
                    this.LicensingAgreement_Text2.Text = stringToken[2];
                }
            }
        }

        private void InstallDirectorySelectionPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (this.EulaAcceptedCheckBox.IsChecked.GetValueOrDefault())
                {
                    return;
                }
            }
        }

        public override void PageAnimatingToVisible()
        {
            if (this.EulaAcceptedCheckBox.IsChecked.GetValueOrDefault())
            {
            }
        }

        public override void PageAnimatingToHide()
        {
        }

        private void EulaAcceptedCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var eulaCheckBox = sender as CheckBox;
            if (eulaCheckBox != null)
            {
            }
        }

        private void LicensingAgreement_HyperLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.LaunchLicenseAgreementDocument(sender);
        }

        private void LicensingAgreement_HyperLink_KeyDown(object sender, KeyEventArgs e)
        {
            // Space and Enter let keyboard users open the same document that a mouse press opens.
            if (e.Key == Key.Space || e.Key == Key.Return)
                this.LaunchLicenseAgreementDocument(sender);
        }
    }
}
