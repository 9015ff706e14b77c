/*
 * A setup page where radio buttons choose local-only or shared-with-local configuration and show
 * the matching settings grids; Cancel goes to the shared setup view.
 */
using Microsoft.Win32;
using System;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using static WixInstallBA.WixInstallBA;

namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for CompanionProductConfigurationSettingsUserControl.xaml
    /// </summary>
    public partial class CompanionProductConfigurationSettingsUserControl : WixInstallBA.UserControlBase
    {
        public CompanionProductConfigurationSettingsUserControl()
        {
            InitializeComponent();
        }
        private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            // Cancel is handled by the shared SetupView routine, which gets the original sender
            // and event arguments.
            SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }

        private void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsChecked is a nullable bool, so comparing with true treats null as unchecked;
                // if neither button is checked, both grids keep their visibility.
                if (RbLocalConfigOnly.IsChecked == true)
                {
                    gridLocalConfigOnly.Visibility = Visibility.Visible;
                    // Hidden, unlike Collapsed, keeps the shared grid's layout space.
                    gridSharedConfigurationOnly.Visibility = Visibility.Hidden;
                }
                else if (RbSharedWithLocalConfig.IsChecked == true)
                {
                    gridLocalConfigOnly.Visibility = Visibility.Visible;
                    gridSharedConfigurationOnly.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
        }
    }
}
