/*
 * Lets the user choose where feature settings are exported and writes them there. The export path
 * text box is read from CliConfigFile.ExportPath on load and written back on every edit, so the
 * box and the shared path stay in step. Whenever the page's visibility changes, it shows either
 * the Next button grid or the action button grid. Export fills the export dictionary from the
 * setup view model, exports, and shows the returned message in an OK-only dialog.
 */
using System.Management;
using System.Windows.Threading;
using WixInstallBA;
using WixInstallBA.CLI;

namespace SetupPagesLib
{
    public partial class FeatureExportUserControl : UserControlBase
    {
        public FeatureExportUserControl()
        {
            InitializeComponent();
            this.Loaded += FeatureExportUserControl_Loaded;
        }

        private void FeatureExportUserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting Text raises TextChanged, which writes the same value back to ExportPath, so
            // this assignment leaves the path unchanged.
            TextExportDirectory.Text = CliConfigFile.ExportPath;
        }

        private void FeatureConfigPage_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Runs on both show and hide, since NewValue is not checked; exactly one of the two
            // button grids is visible afterwards.
            if (WixInstallBA.WixInstallBA.SetupView.IsUISequenceContainsForwardPage)
            {
                ExportPageNextButton_Grid.Visibility = System.Windows.Visibility.Visible;
                FeaturePageActionButtonName_Grid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ExportPageNextButton_Grid.Visibility = System.Windows.Visibility.Collapsed;
                FeaturePageActionButtonName_Grid.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void TextExportDirectory_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CliConfigFile.ExportPath = TextExportDirectory.Text;
        }

        private void ButtonClick_Export(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dictionary is filled from the view model before the export call, whose returned
            // text becomes the dialog body.
            CliConfigFile.PopulateExportDictionary(WixInstallBA.WixInstallBA.SetupViewModel);
            var msg = CliConfigFile.ExportFeaturesProperties();
            // The dialog callback always reports success with no payload, so closing the dialog
            // has no further effect.
            WixInstallBA.WixInstallBA.SetupView.ShowModalDialog(Properties.Resources.HelpMenu_ExportSuccess_TitleText, msg, string.Empty,
                     () => { return (true, null); }, WixInstallBA.SetupView.DialogType.OKOnly);
        }
    }

}
