/*
 * Shows an About window with the process architecture, the file version of the running assembly
 * and an image from the ResourceProvider resource folder, so ResourceProvider must already have
 * set that folder. A link opens the onboarding window as an owned, non-modal child. Closing the
 * window ends feature tracking for AboutButtonClicked through the statically imported wrapper.
 */
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using static Bentley.Connect.Advisor.Business.FeatureTracking.FeatureTrackingAPIWrapper;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for AboutBoxSA.xaml
    /// </summary>
    public partial class AboutBoxSA : Window
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public AboutBoxSA()
        {
            InitializeComponent();
            string registryPath;
            // A 64-bit process replaces the label content, while both 32-bit branches append to
            // whatever content the XAML gave the label. A 32-bit process on a 64-bit OS is the
            // only case that picks the 32-bit registry key.
            if (Environment.Is64BitProcess)
            {
                this.ArchitectureVal.Content = Constants.Architecture64;
                registryPath = Constants.AppRegistryKey;
            }
            else if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                this.ArchitectureVal.Content += Constants.Architecture32;
                registryPath = Constants.AppRegistryKey32bit;
            }
            else
            {
                this.ArchitectureVal.Content += Constants.Architecture32;
                registryPath = Constants.AppRegistryKey;
            }
            this.VersionNoVal.Content = getAppVersion(registryPath);
            this.AboutImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisorInfo)));
        }

        private string getAppVersion(string keyName)
        {
            var version = "99.99.99.99";
            try
            {
                var curAssembly = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                var info = FileVersionInfo.GetVersionInfo(curAssembly);
                version = string.Format("{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
            }
            catch (Exception e)
            {
                Logger.Error("About box getAppVersion", e);
            }

            return version;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void LearnMoreButton_Click(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                var window = new OnboardingWindow();
                // Owning the onboarding window keeps it above the About box and closes it together
                // with its owner. Show returns at once, unlike ShowDialog.
                window.Owner = GetWindow(this);
                window.Show();
            }
            catch (Exception exc)
            {
                Logger.Error("Error while Showing OnBoarding Screen", exc);
            }
        }

        private void AboutBoxSA1_Closed(object sender, EventArgs e)
        {
            EndFeature(AboutButtonClicked);
        }
    }
}
