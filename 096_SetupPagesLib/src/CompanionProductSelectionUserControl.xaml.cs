/*
 * Runs a setup page where the user chooses companion products and companion features next to the
 * main product, accepts a licence, optionally picks an edition, and starts the planned bundle
 * action. A dependency property is bound to PlannedAction on the page's DataContext. Each change
 * of that value runs a static callback that relabels the action button from resources and rewrites
 * the selection, selectability and message state of every entry in the two shared companion lists.
 * It bases this on each package's machine state, the bundle's package properties and whether the
 * bundle's original source file exists. Button handlers pass navigation to the shared SetupView,
 * and the licence checkbox and edition combo box together decide whether the action button is
 * enabled.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Markup;
using System.Drawing;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA;
using static WixInstallBA.WixInstallBA;
using SetupPagesLib.Properties;
using Bentley.InstllFramework.Common;
using Microsoft.Deployment.WindowsInstaller;

namespace SetupPagesLib
{
    public partial class CompanionProductSelectionUserControl : UserControlBase
    {
        /// <summary>
        /// Hands cancellation to the shared SetupView, so this page has no cancel logic of its own.
        /// </summary>
        private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }
        #region "Constructor"
        /// <summary>
        /// Used only by the download link handler, which asks it for a URL by key.
        /// </summary>
        private readonly BuddiClient _buddiClient = null;
        public CompanionProductSelectionUserControl()
        {
            InitializeComponent();
            _buddiClient = new BuddiClient();
            // The shield starts hidden, and only the Install and Modify branches of
            // IsLaunchActionChanged make it visible again.
            ShieldIcon.Visibility = Visibility.Hidden;
            // If no system image is produced, the icon keeps whatever source the XAML gave it.
            BitmapImage shieldIconSrc = Util.GetSystemImage(SystemIcons.Shield);
            if (shieldIconSrc != null)
                ShieldIcon.Source = shieldIconSrc;
            string str = Properties.Resources.AcceptCheckBoxCompanionApp_Title;
            if (!string.IsNullOrEmpty(str))
            {
                // Both braces are separators, so a title such as "Read the {<a Name=\"x\"/>} now"
                // splits into "Read the ", the XML fragment and " now". The first piece becomes
                // the leading text, the Name attribute of the middle piece becomes the hyperlink
                // text, and the third piece becomes the trailing text.
                string[] arr = { "{", "}" };
                // StringSplitOptions.None keeps empty pieces, so the three positions stay fixed
                // even when the text starts with a brace. A title with no braces gives one piece
                // and sets only the leading text, and pieces past the third are ignored.
                string[] substr = str.Split(arr, StringSplitOptions.None);
                if (substr.Length > 0) LicensingAgreement_Text1.Text = substr[0];
                if (substr.Length > 1)
                {
                    // Any XML parse failure is swallowed, and the hyperlink then keeps its XAML
                    // text. A well-formed element without a Name attribute gives an empty string
                    // from GetAttribute.
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(substr[1]);
                        if (doc.DocumentElement != null)
                        {
                            LicensingAgreement_HyperLink.Text = doc.DocumentElement.GetAttribute("Name");
                        }
                    }
                    catch { }
                }
                if (substr.Length > 2)
                {
                    LicensingAgreement_Text2.Text = substr[2];
                }
            }
        }
        #endregion
        #region "Dependency property which causes the visibility of controls"
        /// <summary>
        /// Registered under the name "PlannedAction" with a default of Unknown. The change callback
        /// is the only place where this page reacts to the chosen action.
        /// </summary>
        public static readonly DependencyProperty FeatureUserControlProperty =
            DependencyProperty.Register("PlannedAction", typeof(LaunchAction),
            typeof(CompanionProductSelectionUserControl),
            new PropertyMetadata(LaunchAction.Unknown, IsLaunchActionChanged));
        private void FeaturePage_DataContextChanged(object sender,DependencyPropertyChangedEventArgs e)
        {
            // Rebinding on every DataContext change points the property at the new context's
            // PlannedAction, so later changes there reach IsLaunchActionChanged.
            var path = new PropertyPath((string)"PlannedAction");
            var binding = new Binding() { Path = path, Source = DataContext };
            SetBinding(FeatureUserControlProperty, binding);
        }
        /// <summary>
        /// The callback ignores e.NewValue and reads the static SetupModel.PlannedAction instead.
        /// Everything runs inside one try block, so an exception partway through leaves the changes
        /// made up to that point in place and is only logged.
        /// </summary>
        private static void IsLaunchActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CompanionProductSelectionUserControl thisUserControl = d as CompanionProductSelectionUserControl;
                if (thisUserControl == null) return;
                // These start as the enum name and are replaced from resources for Install, Layout
                // and Modify.
                string actionButtonName = SetupModel.PlannedAction.ToString();
                string actionButtonToolTip = SetupModel.PlannedAction.ToString();
                switch (SetupModel.PlannedAction)
                {
                    case (LaunchAction.Install):
                        actionButtonName = Properties.Resources.ActionButtonName_Install;
                        actionButtonToolTip = Properties.Resources.ActionButtonToolTip_Install;
                        // Install and Modify show the elevation shield, and Layout does not.
                        thisUserControl.ShieldIcon.Visibility = Visibility.Visible;
                        thisUserControl.FeaturePageActionButtonText.Text = actionButtonName;
                        thisUserControl.FeaturePageActionButtonName.ToolTip = actionButtonToolTip;
                        break;
                    case (LaunchAction.Layout):
                        actionButtonName = Properties.Resources.ActionButtonName_Layout;
                        actionButtonToolTip = Properties.Resources.ActionButtonToolTip_Layout;
                        thisUserControl.FeaturePageActionButtonText.Text = actionButtonName;
                        thisUserControl.FeaturePageActionButtonName.ToolTip = actionButtonToolTip;
                        break;
                    case (LaunchAction.Modify):
                        actionButtonName = Properties.Resources.ActionButtonName_Modify;
                        actionButtonToolTip = Properties.Resources.ActionButtonToolTip_Modify;
                        thisUserControl.ShieldIcon.Visibility = Visibility.Visible;
                        thisUserControl.FeaturePageActionButtonText.Text = actionButtonName;
                        thisUserControl.FeaturePageActionButtonName.ToolTip = actionButtonToolTip;
                        // The back button is shown only for a Modify that is not in maintenance
                        // mode.
                        if (!SetupModel.IsMaintenanceMode)
                            thisUserControl.BackButton.Visibility = Visibility.Visible;
                        break;
                    default:
                        actionButtonName = SetupModel.PlannedAction.ToString();
                        actionButtonToolTip = SetupModel.PlannedAction.ToString();
                        break;
                }
                {
                    // Repair has no case in the switch above, so for Repair the button text is not
                    // set here, but the upgrade messages below are still flagged.
                    if (SetupModel.PlannedAction == LaunchAction.Install || SetupModel.PlannedAction == LaunchAction.Repair)
                    {
                        // Product and feature entries get the same treatment: any entry whose
                        // feature reports a detected major upgrade gets the upgrade message and
                        // has it made visible.
                        foreach (CompanionProductViewModel featVM in SetupViewModel.CompanionProductsList)
                        {
                            if (featVM.FeatureViewModel.IsPackageMajorUpgradeDetected)
                            {
                                featVM.CompanionUpgradeMessage = Properties.Resources.Companion_UpgradeMessage;
                                featVM.CompanionUpgradeMessageVisibility = true;
                            }
                        }
                        foreach (CompanionProductViewModel featVM in SetupViewModel.CompanionProductFeatureList)
                        {
                            if (featVM.FeatureViewModel.IsPackageMajorUpgradeDetected)
                            {
                                featVM.CompanionUpgradeMessage = Properties.Resources.Companion_UpgradeMessage;
                                featVM.CompanionUpgradeMessageVisibility = true;
                            }
                        }
                    }
                    // For Modify, each entry goes through three steps: its selection is copied
                    // into the feature map, then a present package is judged by its Permanent
                    // property, and an absent package is judged by its Compressed property and by
                    // whether the bundle source exists.
                    if (SetupModel.PlannedAction == LaunchAction.Modify)
                    {
                        foreach (CompanionProductViewModel featVM in SetupViewModel.CompanionProductsList)
                        {
                            // A companion that is selected while its feature is not gets the
                            // mapped FeatureViewModel marked selected and checked. If no map entry
                            // matches its PackageID, nothing changes.
                            if (featVM.IsSelected)
                            {
                                if (!featVM.FeatureViewModel.IsSelected)
                                {
                                    FeatureViewModel series = null;
                                    if (SetupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(featVM.PackageID, out series))
                                    {
                                        series.IsSelected = true;
                                        series.IsChecked = true;
                                    }
                                }
                            }
                            //If the pacakge is present, it has to be uninstalled.
                            if (featVM.FeatureViewModel.FeatureNodeMachineState.Present && SetupModel.BootstrapperApplicationData != null && SetupModel.BootstrapperApplicationData.WixPackageProperties != null)
                            {
                                foreach (BootstrapperApplicationDataWixPackageProperties wixPackageProperties in SetupModel.BootstrapperApplicationData.WixPackageProperties)
                                {
                                    if (wixPackageProperties.Package.Equals(featVM.PackageID, StringComparison.InvariantCultureIgnoreCase) && wixPackageProperties.Permanent.Contains("no"))
                                    {
                                        featVM.IsCompanionProductSelecatable = true;
                                        featVM.ErrorMessageVisibility = true;
                                        featVM.IsSelected = true;
                                        featVM.ErrorMessage = Properties.Resources.CompanionProduct_UninstallMessage;
                                        break;
                                    }
                                    else if (wixPackageProperties.Package.Equals(featVM.PackageID, StringComparison.InvariantCultureIgnoreCase) && wixPackageProperties.Permanent.Contains("yes"))
                                    {
                                        featVM.IsCompanionProductSelecatable = false;
                                        featVM.ErrorMessageVisibility = true;
                                        featVM.IsSelected = false;
                                        featVM.ErrorMessage = Properties.Resources.CompanionProduct_AlreadyInstalled;
                                        break;
                                    }
                                }
                            }
                            else if (featVM.FeatureViewModel.FeatureNodeMachineState.PackageState == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                                && (SetupModel.BootstrapperApplicationData != null && SetupModel.BootstrapperApplicationData.WixPackageProperties != null))
                            {
                                foreach (BootstrapperApplicationDataWixPackageProperties wixPackageProperties in SetupModel.BootstrapperApplicationData.WixPackageProperties)
                                {
                                    if (!wixPackageProperties.Package.Equals(featVM.PackageID, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        continue;
                                    }
                                    // When Compressed contains "no", the entry is made selectable
                                    // without checking the source file, and the upgrade message is
                                    // added if a major upgrade was detected.
                                    if (wixPackageProperties.Compressed.Contains("no"))
                                    {
                                        featVM.IsCompanionProductSelecatable = true;
                                        if (featVM.FeatureViewModel.IsPackageMajorUpgradeDetected)
                                        {
                                            featVM.CompanionUpgradeMessage = Properties.Resources.Companion_UpgradeMessage;
                                            featVM.CompanionUpgradeMessageVisibility = true;
                                        }
                                        break;
                                    }
                                    else if (File.Exists(SetupModel.SafeStringVariable(@"WixBundleOriginalSource")))
                                    {
                                        if (!featVM.IsCompanionProductSelecatable)
                                        {
                                            featVM.IsCompanionProductSelecatable = true;
                                            if (featVM.FeatureViewModel.IsPackageMajorUpgradeDetected)
                                            {
                                                featVM.CompanionUpgradeMessage = Properties.Resources.Companion_UpgradeMessage;
                                                featVM.CompanionUpgradeMessageVisibility = true;
                                            }
                                        }
                                        break;
                                    }
                                    else if (featVM.IsCompanionProductSelecatable == true)
                                    {
                                        string bundleParent = Path.GetFileName(SetupModel.SafeStringVariable(@"WixBundleOriginalSource"));
                                        featVM.IsCompanionProductSelecatable = false;
                                        featVM.IsSelected = false;
                                        string errMessage = string.Format(Properties.Resources.CompanionProduct_BundleNotAvailable, bundleParent, (SetupModel.SafeStringVariable(@"WixBundleOriginalSource")));
                                        featVM.ErrorMessage = errMessage;
                                        featVM.ErrorMessageVisibility = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // This mirrors the product loop but sets IsCompanionFeatureSelecatable and
                        // uses the feature message resources. The "yes" branch and the whole
                        // absent branch have no break, so every matching property entry is
                        // evaluated and the last one that applies wins, and the absent branch sets
                        // no upgrade message.
                        foreach (CompanionProductViewModel featVM in SetupViewModel.CompanionProductFeatureList)
                        {
                            if (featVM.IsSelected)
                            {
                                if (!featVM.FeatureViewModel.IsSelected)
                                {
                                    FeatureViewModel series = null;
                                    if (SetupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(featVM.PackageID, out series))
                                    {
                                        series.IsSelected = true;
                                        series.IsChecked = true;
                                    }
                                }
                            }
                            //If the pacakge is present, it has to be uninstalled.
                            if (featVM.FeatureViewModel.FeatureNodeMachineState.Present && SetupModel.BootstrapperApplicationData != null && SetupModel.BootstrapperApplicationData.WixPackageProperties != null)
                            {
                                foreach (BootstrapperApplicationDataWixPackageProperties wixPackageProperties in SetupModel.BootstrapperApplicationData.WixPackageProperties)
                                {
                                    if (wixPackageProperties.Package.Equals(featVM.PackageID, StringComparison.InvariantCultureIgnoreCase) && wixPackageProperties.Permanent.Contains("no"))
                                    {
                                        featVM.IsCompanionFeatureSelecatable = true;
                                        featVM.ErrorMessageVisibility = true;
                                        featVM.IsSelected = true;
                                        featVM.ErrorMessage = Properties.Resources.CompanionFeature_UninstallMessage;
                                        break;
                                    }
                                    else if (wixPackageProperties.Package.Equals(featVM.PackageID, StringComparison.InvariantCultureIgnoreCase) && wixPackageProperties.Permanent.Contains("yes"))
                                    {
                                        featVM.IsCompanionFeatureSelecatable = false;
                                        featVM.ErrorMessageVisibility = true;
                                        featVM.IsSelected = false;
                                        featVM.ErrorMessage = Properties.Resources.CompanionFeature_AlreadyInstalled;
                                    }
                                }
                            }
                            else if (featVM.FeatureViewModel.FeatureNodeMachineState.PackageState == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                                && (SetupModel.BootstrapperApplicationData != null && SetupModel.BootstrapperApplicationData.WixPackageProperties != null))
                            {
                                foreach (BootstrapperApplicationDataWixPackageProperties wixPackageProperties in SetupModel.BootstrapperApplicationData.WixPackageProperties)
                                {
                                    if (!wixPackageProperties.Package.Equals(featVM.PackageID, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        continue;
                                    }
                                    if (wixPackageProperties.Compressed.Contains("no"))
                                    {
                                        featVM.IsCompanionFeatureSelecatable = true;
                                    }
                                    else if (File.Exists(SetupModel.SafeStringVariable(@"WixBundleOriginalSource")))
                                    {
                                        if (!featVM.IsCompanionFeatureSelecatable)
                                            featVM.IsCompanionFeatureSelecatable = true;
                                    }
                                    else if (featVM.IsCompanionFeatureSelecatable == true)
                                    {
                                        string bundleParent = Path.GetFileName(SetupModel.SafeStringVariable(@"WixBundleOriginalSource"));
                                        featVM.IsCompanionFeatureSelecatable = false;
                                        featVM.IsSelected = false;
                                        string errMessage = string.Format(Properties.Resources.CompanionFeature_BundleNotAvailable, bundleParent, (SetupModel.SafeStringVariable(@"WixBundleOriginalSource")));
                                        featVM.ErrorMessage = errMessage;
                                        featVM.ErrorMessageVisibility = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged through the bootstrapper engine and do not propagate to WPF,
                // so the page stays usable with whatever state was already applied.
                SetupModel.Engine.Log(LogLevel.Error, "Exception: CompanionProductSelectionUserControl IsLaunchActionChanged:" + ex.Message);
            }


        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// A mouse press on the hyperlink opens the licence document.
        /// </summary>
        private void LicensingAgreement_HyperLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LaunchLicenseAgreementDocument(sender);
        }
        /// <summary>
        /// Space and Return give keyboard users the same action as the mouse handler. Every other
        /// key is ignored.
        /// </summary>
        private void LicensingAgreement_HyperLink_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Return)
                LaunchLicenseAgreementDocument(sender);
        }
        #endregion

        /// <summary>
        /// Moves to the next page without rebuilding the UI sequence, unlike
        /// ButtonClick_MainConfigureButton.
        /// </summary>
        private void MainApplicationConfigureButton_Click(object sender, RoutedEventArgs e)
        {
            ButtonClick_PageChangeNext(sender, e);
        }
        /// <summary>
        /// This gate applies only while the edition combo box is visible, and otherwise the
        /// checkbox leaves the action button alone. When checked, the button is enabled only if an
        /// index other than 0 is selected. When unchecked, the button is always disabled.
        /// ContextCaptureEditionComboBox_SelectionChanged applies the same rule from the other
        /// side.
        /// </summary>
        private void EulaAcceptedCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!this.ContextCaptureEditionComboBox.IsVisible)
                return;

            CheckBox eulaCheckBox = sender as CheckBox;
            if (eulaCheckBox == null)
                return;

            if (eulaCheckBox.IsChecked == true)
            {
                if (ContextCaptureEditionComboBox.SelectedIndex == 0)
                {
                    this.FeaturePageActionButtonName.IsEnabled = false;
                }
                else
                {
                    this.FeaturePageActionButtonName.IsEnabled = true;
                }
            }
            else
            {
                this.FeaturePageActionButtonName.IsEnabled = false;
            }

        }
        //Executes the "Install" and "Modify" actions
        private void Button_ClickPageChangeInstall(object sender, RoutedEventArgs e)
        {
            // Disabling the button before changing to the progress page stops a repeat click from
            // starting the action twice.
            this.FeaturePageActionButtonName.IsEnabled = false;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
        }
        /// <summary>
        /// Finds the first entry in CompanionProductsList whose CheckBoxContent equals that of the
        /// clicked row's view model. If the clicked row names a secondary sequence and
        /// LayoutSettings has a sequence with that Action, the view loads that sequence and then
        /// moves to the next page. In every other case nothing happens.
        /// </summary>
        private void Button_ClickConfigureSelectedProduct(object sender, RoutedEventArgs e)
        {
            Button selectProductButton = sender as Button;
            CompanionProductViewModel scProductVM = selectProductButton.DataContext as CompanionProductViewModel;
            foreach (CompanionProductViewModel featVM in SetupViewModel.CompanionProductsList)
            {
                if (featVM.CheckBoxContent == scProductVM.CheckBoxContent)
                {
                    if (!string.IsNullOrEmpty(scProductVM.SecSeqName))
                    {
                        // Find returns the first sequence whose Action matches exactly, or null
                        // when none does.
                        SecondarySequence secondarySequence = SetupModel.LayoutSettings.SecondarySequences.Find(scSeq => scSeq.Action == scProductVM.SecSeqName);
                        if (secondarySequence != null)
                        {
                            // The secondary sequence must be loaded before moving next, so that
                            // the next page comes from that sequence.
                            WixInstallBA.WixInstallBA.SetupView.UpdateSecondaryProductUISequenceItems(secondarySequence);
                            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChangeNext(sender, e);
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// This runs on every visibility change, both showing and hiding. For Layout and Modify it
        /// enables the action button whatever the licence checkbox says.
        /// </summary>
        private void InstallDirectorySelectionPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (SetupModel.PlannedAction == LaunchAction.Layout || SetupModel.PlannedAction == LaunchAction.Modify)
            {
                FeaturePageActionButtonName.IsEnabled = true;
            }
        }
        private void ButtonClick_PageChangeMaintenancePage(object sender, RoutedEventArgs e)
        {
            // If no page named MaintenancePage exists, the click does nothing.
            Grid maintenancePage = WixInstallBA.WixInstallBA.SetupView.GetPageByName(@"MaintenancePage");
            if (maintenancePage == null)
                return;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(this, null, maintenancePage, true);
        }
        private void ButtonClick_MainConfigureButton(object sender, RoutedEventArgs e)
        {
            // The primary sequence is rebuilt from the action's enum name, for example "Modify",
            // before moving next, so the following pages match the planned action.
            WixInstallBA.WixInstallBA.SetupView.UpdatePrimaryUISequence(SetupModel.PlannedAction.ToString());
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChangeNext(sender, e);
        }
        private void ButtonClick_PageChange_PackageCacheLocation(object sender, RoutedEventArgs e)
        {
            // Like the maintenance button, this is a no-op when the named page cannot be found,
            // and otherwise it opens that page modally.
            Grid installDir = WixInstallBA.WixInstallBA.SetupView.GetPageByName("RedefineWixPackageCachePage");
            if (installDir == null)
                return;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(this, null, installDir, true);
        }

        /// <summary>
        /// This does nothing while the combo box is hidden. Index 0 always disables the action
        /// button and passes "0" to SetCcEdition. Index 1 or 2 enables the button only if the
        /// licence checkbox is checked, and each passes its own code to SetCcEdition. Higher
        /// indices can enable the button but set no edition.
        /// </summary>
        private void ContextCaptureEditionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.ContextCaptureEditionComboBox.IsVisible)
                return;

            if (ContextCaptureEditionComboBox.SelectedIndex == 0)
            {
                if (FeaturePageActionButtonName.IsEnabled)
                {
                    FeaturePageActionButtonName.IsEnabled = false;
                }
                WixInstallBA.WixInstallBA.SetupViewModel.SetCcEdition("0");
            }
            else
            {
                if (EulaAcceptedCheckBox.IsChecked == true)
                {
                    if (!FeaturePageActionButtonName.IsEnabled)
                    {
                        FeaturePageActionButtonName.IsEnabled = true;
                    }
                }

                if (ContextCaptureEditionComboBox.SelectedIndex == 1)
                {
                    WixInstallBA.WixInstallBA.SetupViewModel.SetCcEdition("2474");
                }
                else if (ContextCaptureEditionComboBox.SelectedIndex == 2)
                {
                    WixInstallBA.WixInstallBA.SetupViewModel.SetCcEdition("2477");
                }
            }
        }

        public void DownloadLumenRTUrl_Click(object sender, RoutedEventArgs e)
        {
            // Starts the URL that the client returns for the "DownloadLumenRT" key, which opens it
            // with the system's default handler.
            System.Diagnostics.Process.Start(_buddiClient.GetUrl("DownloadLumenRT"));
        }

        public bool IsLumenrtDownloadlinkVisible
        {
            get
            {
                // True only when the bundle variable equals "true", ignoring case. Any other value
                // gives false.
                if (SetupModel.SafeStringVariable("DisplayLumenrtDownloadLink").Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    return true;
                else
                    return false;
            }
        }
    }
}
