/*
 * Runs an installer page where the user reviews companion products and features, accepts a license
 * text, picks an edition and starts the planned bootstrapper action. The constructor builds the
 * license sentence from a resource string. Each DataContext change rebinds the registered
 * dependency property to the context's PlannedAction, and each change of that value runs
 * IsLaunchActionChanged. That callback reads the shared static SetupModel and SetupViewModel. It
 * relabels the action button and, for Install, Repair and Modify, updates selection, selectability
 * and messages across the companion product and feature lists. Button handlers pass navigation to
 * the shared SetupView, while the checkbox and edition combo box handlers enable or disable the
 * action button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SetupPagesLib;
using WixInstallBA;
using LaunchAction = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;
using MessageBox = System.Windows.MessageBox;
namespace LumenRTExtension
{
    /// <summary>
    /// Interaction logic for CompanionProductSelectionUserControl.xaml
    /// </summary>
    public partial class CompanionProductSelectionUserControl
    {
        /// <summary>
        /// Registered under the name "PlannedAction" with Unknown as its default.
        /// IsLaunchActionChanged runs only when the bound value differs from the current one, so a
        /// context whose PlannedAction stays Unknown never triggers it.
        /// </summary>
        public static readonly DependencyProperty FeatureUserControlProperty = DependencyProperty.Register(
            "PlannedAction", typeof(LaunchAction), typeof(CompanionProductSelectionUserControl),
            new PropertyMetadata(LaunchAction.Unknown, IsLaunchActionChanged));


        //Slam our own button event
        private new void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            // The new modifier hides the inherited handler of the same name, so cancel on this
            // page goes through the shared SetupView cancel logic.
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }

        public CompanionProductSelectionUserControl()
        {
            // Must run before the lines below, because they use the named XAML elements that
            // InitializeComponent creates.
            InitializeComponent();
            // set Default view of button...
            ShieldIcon.Visibility = Visibility.Collapsed;
            // The shield starts collapsed; IsLaunchActionChanged makes it visible for Install and
            // Modify. If no system image comes back, the icon keeps whatever source the XAML gave
            // it.
            BitmapImage shieldImg = Util.GetSystemImage(SystemIcons.Shield);
            if (null != shieldImg)
            {
                ShieldIcon.Source = shieldImg;
            }

            // The resource text is expected in the form "prefix{<tag Name="link text"/>}suffix";
            // an empty or null resource leaves all three text elements as defined in XAML.
            var text = SetupPagesLib.Properties.Resources.AcceptCheckBoxCompanionApp_Title;
            if (!string.IsNullOrEmpty(text))
            {
                // Example: "Accept the {<a Name="License"/>} terms" splits into "Accept the ", "<a
                // Name="License"/>" and " terms". Pieces go to Text1, the hyperlink and Text2. Any
                // extra pieces from additional braces are ignored.
                var splitTitleText = text.Split('{', '}');
                if (splitTitleText.Length != 0) LicensingAgreement_Text1.Text = splitTitleText[0];

                if (splitTitleText.Length > 1)
                    try
                    {
                        var xmlDocTitle = new XmlDocument();
                        // If the middle piece is not well-formed XML, LoadXml throws, the catch
                        // below swallows it, and the hyperlink keeps its XAML text while Text2 is
                        // still filled.
                        xmlDocTitle.LoadXml(splitTitleText[1]);
                        if (xmlDocTitle.DocumentElement != null)
                            LicensingAgreement_HyperLink.Text = xmlDocTitle.DocumentElement.GetAttribute("Name");
                    }
                    catch
                    {
                        //dummy, handling if not properly formated
                    }

                if (splitTitleText.Length > 2) LicensingAgreement_Text2.Text = splitTitleText[2];
            }
        }

        //DataContext changes - create bindings
        private void FeaturePage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Align feature to the PlannedAction property of the featureViewModel
            var constructorPath = new PropertyPath("PlannedAction");
            // The binding captures the DataContext object at this moment as its Source, which is
            // why it is rebuilt on every DataContext change instead of once in the constructor.
            var newSetFeatureUserControlBinding = new Binding {Path = constructorPath, Source = DataContext};
            SetBinding(FeatureUserControlProperty, newSetFeatureUserControlBinding);
        }

        /// <summary>
        ///     Refresh UI when Launch Action is modified.
        ///     Field initilization is Action of Type Unknown.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IsLaunchActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The callback is static, so the control instance arrives as d; anything else is
                // ignored.
                var featureRow = d as CompanionProductSelectionUserControl;
                if (featureRow == null) return;

                //Custom Control to install that is UI binded
                var installParallelControlText = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();
                var installParallelControlToolTip = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();

                // Switches on the shared SetupModel value, not on e.NewValue, so the result
                // reflects the model's PlannedAction when the callback runs.
                switch (WixInstallBA.WixInstallBA.SetupModel.PlannedAction)
                {
                    case LaunchAction.Install:
                        installParallelControlText = SetupPagesLib.Properties.Resources.ActionButtonName_Install;
                        installParallelControlToolTip = SetupPagesLib.Properties.Resources.ActionButtonToolTip_Install;
                        // The shield is only ever made visible here; a later change to Layout or
                        // another action does not collapse it again.
                        featureRow.ShieldIcon.Visibility = Visibility.Visible;
                        featureRow.FeaturePageActionButtonText.Text = installParallelControlText;
                        featureRow.FeaturePageActionButtonName.ToolTip = installParallelControlToolTip;
                        break;

                    case LaunchAction.Layout:
                        installParallelControlText = SetupPagesLib.Properties.Resources.ActionButtonName_Layout;
                        installParallelControlToolTip = SetupPagesLib.Properties.Resources.ActionButtonToolTip_Layout;
                        featureRow.FeaturePageActionButtonText.Text = installParallelControlText;
                        featureRow.FeaturePageActionButtonName.ToolTip = installParallelControlToolTip;
                        break;

                    case LaunchAction.Modify:
                        installParallelControlText = SetupPagesLib.Properties.Resources.ActionButtonName_Modify;
                        installParallelControlToolTip = SetupPagesLib.Properties.Resources.ActionButtonToolTip_Modify;
                        featureRow.ShieldIcon.Visibility = Visibility.Visible;
                        featureRow.FeaturePageActionButtonText.Text = installParallelControlText;
                        featureRow.FeaturePageActionButtonName.ToolTip = installParallelControlToolTip;

                        // Modify shows the Back button only outside maintenance mode.
                        if (!WixInstallBA.WixInstallBA.SetupModel.IsMaintenanceMode)
                            featureRow.BackButton.Visibility = Visibility.Visible;
                        break;

                    default:

                        installParallelControlText = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();
                        installParallelControlToolTip = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();
                        break;
                }

                // Repair has no case in the switch above and falls to the default branch, but
                // still gets the upgrade messages here.
                if (WixInstallBA.WixInstallBA.SetupModel.PlannedAction == LaunchAction.Install ||
                    WixInstallBA.WixInstallBA.SetupModel.PlannedAction == LaunchAction.Repair)
                {
                    // Only entries whose feature view model reports a detected major upgrade get
                    // the message. The flags are never cleared here, so a message set earlier
                    // stays visible.
                    foreach (var companionProduct in WixInstallBA.WixInstallBA.SetupViewModel.CompanionProductsList)
                    {
                        if (!companionProduct.FeatureViewModel.IsPackageMajorUpgradeDetected)
                        {
                            continue;
                        }

                        companionProduct.CompanionUpgradeMessage =
                            SetupPagesLib.Properties.Resources.Companion_UpgradeMessage;
                        companionProduct.CompanionUpgradeMessageVisibility = true;
                    }

                    foreach (var companionFeature in WixInstallBA.WixInstallBA.SetupViewModel
                        .CompanionProductFeatureList)
                    {
                        if (!companionFeature.FeatureViewModel.IsPackageMajorUpgradeDetected)
                        {
                            continue;
                        }

                        companionFeature.CompanionUpgradeMessage =
                            SetupPagesLib.Properties.Resources.Companion_UpgradeMessage;
                        companionFeature.CompanionUpgradeMessageVisibility = true;
                    }
                }

                // Modify pass: for each companion product, then each companion feature, syncs the
                // feature selection, then sets selectability and messages from the package's
                // machine state and its bundle package properties.
                if (WixInstallBA.WixInstallBA.SetupModel.PlannedAction == LaunchAction.Modify)
                {
                    // Check for companion product and feature exists

                    foreach (var companionProduct in WixInstallBA.WixInstallBA.SetupViewModel.CompanionProductsList)
                    {
                        // A companion that is selected but whose feature view model is not gets
                        // its feature found in the map by PackageID, then selected and checked; an
                        // ID missing from the map changes nothing.
                        if (companionProduct.IsSelected)
                        {
                            if (!companionProduct.FeatureViewModel.IsSelected)
                            {
                                FeatureViewModel featureVm = null;
                                if (WixInstallBA.WixInstallBA.SetupViewModel.FeatureIdToFeatureViewModelMap.TryGetValue(companionProduct.PackageID,
                                    out featureVm))
                                {
                                    featureVm.IsSelected = true;
                                    featureVm.IsChecked = true;
                                }
                            }
                        }


                        // Present package: the first property entry whose Package matches
                        // PackageID case-insensitively and whose Permanent contains "no" makes it
                        // selectable, selected, and shows the uninstall message. A "yes" match
                        // makes it unselectable, deselected, and shows the already-installed
                        // message. Entries matching neither condition are skipped.
                        if (companionProduct.FeatureViewModel.FeatureNodeMachineState.Present &&
                            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData != null &&
                            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData.WixPackageProperties != null)
                        {
                            foreach (var wixPackageProp in WixInstallBA.WixInstallBA.SetupModel
                                         .BootstrapperApplicationData.WixPackageProperties)
                                if (wixPackageProp.Package.Equals(companionProduct.PackageID,
                                        StringComparison.InvariantCultureIgnoreCase) &&
                                    wixPackageProp.Permanent.Contains("no"))
                                {
                                    companionProduct.IsCompanionProductSelecatable = true;
                                    companionProduct.ErrorMessageVisibility = true;
                                    companionProduct.IsSelected = true;
                                    companionProduct.ErrorMessage =
                                        SetupPagesLib.Properties.Resources.CompanionProduct_UninstallMessage;
                                    break;
                                }
                                else if (wixPackageProp.Package.Equals(companionProduct.PackageID,
                                             StringComparison.InvariantCultureIgnoreCase) &&
                                         wixPackageProp.Permanent.Contains("yes"))
                                {
                                    companionProduct.IsCompanionProductSelecatable = false;
                                    companionProduct.ErrorMessageVisibility = true;
                                    companionProduct.IsSelected = false;
                                    companionProduct.ErrorMessage =
                                        SetupPagesLib.Properties.Resources.CompanionProduct_AlreadyInstalled;
                                    break;
                                }
                        }
                        else if (companionProduct.FeatureViewModel.FeatureNodeMachineState.PackageState ==
                                 PackageState.Absent &&
                                 WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData != null &&
                                 WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData.WixPackageProperties != null)
                        {
                            // Absent package: only property entries with a matching Package name
                            // are considered. Whether it can be chosen depends on the Compressed
                            // flag and on whether the bundle's original source file still exists.
                            foreach (var wixPackageProp in WixInstallBA.WixInstallBA.SetupModel
                                         .BootstrapperApplicationData.WixPackageProperties)
                                if (wixPackageProp.Package.Equals(companionProduct.PackageID,
                                        StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Compressed containing "no" makes the product selectable no
                                    // matter whether the bundle source file exists, and stops the
                                    // scan.
                                    if (wixPackageProp.Compressed.Contains("no"))
                                    {
                                        companionProduct.IsCompanionProductSelecatable = true;
                                        if (companionProduct.FeatureViewModel.IsPackageMajorUpgradeDetected)
                                        {
                                            companionProduct.CompanionUpgradeMessage =
                                                SetupPagesLib.Properties.Resources.Companion_UpgradeMessage;
                                            companionProduct.CompanionUpgradeMessageVisibility = true;
                                        }

                                        break;
                                    }

                                    // Otherwise the decision rests on the file path in the
                                    // WixBundleOriginalSource variable: if that file exists, an
                                    // unselectable product becomes selectable and the scan stops.
                                    if (File.Exists(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixBundleOriginalSource")))
                                    {
                                        if (!companionProduct.IsCompanionProductSelecatable)
                                        {
                                            companionProduct.IsCompanionProductSelecatable = true;
                                            if (companionProduct.FeatureViewModel.IsPackageMajorUpgradeDetected)
                                            {
                                                companionProduct.CompanionUpgradeMessage =
                                                    SetupPagesLib.Properties.Resources.Companion_UpgradeMessage;
                                                companionProduct.CompanionUpgradeMessageVisibility = true;
                                            }
                                        }

                                        break;
                                    }
                                    else
                                    {
                                        // Source missing: only a product currently marked
                                        // selectable is changed. It becomes unselectable and
                                        // deselected, and the message gets the file name as {0}
                                        // and the full path as {1}, e.g. "D:\media\setup.exe"
                                        // gives "setup.exe". An already unselectable product
                                        // leaves the scan running over later entries.
                                        if (companionProduct.IsCompanionProductSelecatable)
                                        {
                                            var bundleName =
                                                Path.GetFileName(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixBundleOriginalSource"));
                                            companionProduct.IsCompanionProductSelecatable = false;
                                            companionProduct.IsSelected = false;
                                            var bundleMissingCompanionProductErrorMessage = string.Format(
                                                SetupPagesLib.Properties.Resources
                                                    .CompanionProduct_BundleNotAvailable, bundleName,
                                                WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixBundleOriginalSource"));
                                            companionProduct.ErrorMessage =
                                                bundleMissingCompanionProductErrorMessage;
                                            companionProduct.ErrorMessageVisibility = true;
                                            break;
                                        }
                                    }
                                }
                        }
                    }

                    // Mirrors the product loop with differences: the "yes" branch for present
                    // packages has no break, and the absent branch never breaks, so later matching
                    // entries can overwrite earlier results. No upgrade message is set here.
                    foreach (var companionFeature in WixInstallBA.WixInstallBA.SetupViewModel
                                 .CompanionProductFeatureList)
                    {
                        if (companionFeature.IsSelected)
                        {
                            if (!companionFeature.FeatureViewModel.IsSelected)
                            {
                                FeatureViewModel featureVm = null;
                                if (WixInstallBA.WixInstallBA.SetupViewModel.FeatureIdToFeatureViewModelMap
                                        .TryGetValue(companionFeature.PackageID, out featureVm))
                                {
                                    featureVm.IsSelected = true;
                                    featureVm.IsChecked = true;
                                }
                            }
                        }

                        if (companionFeature.FeatureViewModel.FeatureNodeMachineState.Present &&
                            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData != null &&
                            WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData.WixPackageProperties != null)
                        {
                            foreach (var wixPackageProp in WixInstallBA.WixInstallBA.SetupModel
                                         .BootstrapperApplicationData.WixPackageProperties)
                                if (wixPackageProp.Package.Equals(companionFeature.PackageID,
                                        StringComparison.InvariantCultureIgnoreCase) &&
                                    wixPackageProp.Permanent.Contains("no"))
                                {
                                    companionFeature.IsCompanionFeatureSelecatable = true;
                                    companionFeature.ErrorMessageVisibility = true;
                                    companionFeature.IsSelected = true;
                                    companionFeature.ErrorMessage =
                                        SetupPagesLib.Properties.Resources.CompanionFeature_UninstallMessage;
                                    break;
                                }
                                else if (wixPackageProp.Package.Equals(companionFeature.PackageID,
                                             StringComparison.InvariantCultureIgnoreCase) &&
                                         wixPackageProp.Permanent.Contains("yes"))
                                {
                                    companionFeature.IsCompanionFeatureSelecatable = false;
                                    companionFeature.ErrorMessageVisibility = true;
                                    companionFeature.IsSelected = false;
                                    companionFeature.ErrorMessage =
                                        SetupPagesLib.Properties.Resources.CompanionFeature_AlreadyInstalled;
                                }
                        }
                        else if (companionFeature.FeatureViewModel.FeatureNodeMachineState.PackageState ==
                                 PackageState.Absent &&
                                 WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData != null &&
                                 WixInstallBA.WixInstallBA.SetupModel.BootstrapperApplicationData.WixPackageProperties != null)
                        {
                            foreach (var wixPackageProp in WixInstallBA.WixInstallBA.SetupModel
                                         .BootstrapperApplicationData.WixPackageProperties)
                                if (wixPackageProp.Package.Equals(companionFeature.PackageID,
                                        StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (wixPackageProp.Compressed.Contains("no"))
                                    {
                                        companionFeature.IsCompanionFeatureSelecatable = true;
                                    }
                                    else if (File.Exists(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixBundleOriginalSource")))
                                    {
                                        if (!companionFeature.IsCompanionFeatureSelecatable)
                                        {
                                            companionFeature.IsCompanionFeatureSelecatable = true;
                                        }
                                    }
                                    else
                                    {
                                        if (companionFeature.IsCompanionFeatureSelecatable)
                                        {
                                            var bundleName =
                                                Path.GetFileName(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixBundleOriginalSource"));
                                            companionFeature.IsCompanionFeatureSelecatable = false;
                                            companionFeature.IsSelected = false;
                                            var bundleMissingFeatureProductErrorMessage = string.Format(
                                                SetupPagesLib.Properties.Resources
                                                    .CompanionFeature_BundleNotAvailable, bundleName,
                                                WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixBundleOriginalSource"));
                                            companionFeature.ErrorMessage =
                                                bundleMissingFeatureProductErrorMessage;
                                            companionFeature.ErrorMessageVisibility = true;
                                        }
                                    }
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the callback with only part of the UI updated and is logged
                // at error level through the bootstrapper engine with its message.
                WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error,
                    "Exception: CompanionProductSelectionUserControl IsLaunchActionChanged:" + ex.Message);
            }
        }

        private void LicensingAgreement_HyperLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse and keyboard handlers share one launcher with the hyperlink as sender.
            LaunchLicenseAgreementDocument(sender);
        }

        private void LicensingAgreement_HyperLink_KeyDown(object sender, KeyEventArgs e)
        {
            // Space and Return give keyboard users the same action as a mouse click on the link.
            if (e.Key == Key.Space || e.Key == Key.Return) LaunchLicenseAgreementDocument(sender);
        }

        /// <summary>
        /// Calls the ButtonClick_PageChangeNext reachable on this control.
        /// ButtonClick_MainConfigureButton instead rebuilds the primary UI sequence and navigates
        /// through SetupView.
        /// </summary>
        private void MainApplicationConfigureButton_Click(object sender, RoutedEventArgs e)
        {
            // Open Main Application Configuration Page
            ButtonClick_PageChangeNext(sender, e);
        }

        /// <summary>
        /// These rules apply only while the edition combo box is visible; otherwise the checkbox
        /// leaves the action button alone.
        /// </summary>
        private void EulaAcceptedCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Check for Checkbox of LicensingCheckBox
            if (!ContextCaptureEditionComboBox.IsVisible)
                return;

            if (!(sender is CheckBox accepted))
                return;

            if (accepted.IsChecked == true)
            {
                // A checked box enables the action button only when an edition other than index 0
                // is chosen; an unchecked box always disables it.
                if (ContextCaptureEditionComboBox.SelectedIndex == 0)
                {
                    FeaturePageActionButtonName.IsEnabled = false;
                    return;
                }

                FeaturePageActionButtonName.IsEnabled = true;
                return;
            }

            FeaturePageActionButtonName.IsEnabled = false;
        }

        private void Button_ClickPageChangeInstall(object sender, RoutedEventArgs e)
        {
            // Disabling first means a further click cannot trigger the progress page again while
            // the button stays disabled.
            FeaturePageActionButtonName.IsEnabled = false;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
        }

        private void Button_ClickConfigureSelectedProduct(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext must be a CompanionProductViewModel; any other
            // sender or context does nothing.
            if (!(sender is Button modifyButton))
                return;

            if (!(modifyButton.DataContext is CompanionProductViewModel companionProduct))
                return;

            // Finds the list entry by CheckBoxContent instead of by reference. The clicked item's
            // SecSeqName then selects the first secondary sequence whose Action matches. That
            // sequence is loaded and the view moves to the next page once. With no SecSeqName or
            // no matching sequence, nothing happens.
            for (var i = 0; i < WixInstallBA.WixInstallBA.SetupViewModel.CompanionProductsList.Count; i++)
            {
                var CompanionProduct = WixInstallBA.WixInstallBA.SetupViewModel.CompanionProductsList[i];
                if (CompanionProduct.CheckBoxContent == companionProduct.CheckBoxContent)
                {
                    if (!string.IsNullOrEmpty(companionProduct.SecSeqName))
                    {
                        var secSeqItem = WixInstallBA.WixInstallBA.SetupModel.LayoutSettings.SecondarySequences.Find(
                            scSeq => scSeq.Action == companionProduct.SecSeqName);
                        if (secSeqItem != null)
                        {
                            WixInstallBA.WixInstallBA.SetupView.UpdateSecondaryProductUISequenceItems(secSeqItem);
                            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChangeNext(sender, e);
                            break;
                        }
                    }
                }
            }
        }

        //InputDirectorySelectionPage is visible => Install button is disabled. Trigger install button.
        private void InstallDirectorySelectionPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every visibility change, both shown and hidden, and enables the action
            // button for Layout and Modify regardless of the checkbox or edition choice.
            if (WixInstallBA.WixInstallBA.SetupModel.PlannedAction == LaunchAction.Layout ||
                WixInstallBA.WixInstallBA.SetupModel.PlannedAction == LaunchAction.Modify)
            {
                FeaturePageActionButtonName.IsEnabled = true;
            }

            var isPackageCacheButtonAvailable = WixInstallBA.WixInstallBA.SetupViewModel.IsPackageCacheButtonAvailable;
        }

        private void ButtonClick_PageChangeMaintenancePage(object sender, RoutedEventArgs e)
        {
            // Open Maintenance Page
            var maintenancePage = WixInstallBA.WixInstallBA.SetupView.GetPageByName("MaintenancePage");
            // A page name that SetupView cannot resolve turns the click into a no-op; otherwise
            // the page opens modally with this control passed as the first argument.
            if (maintenancePage == null) return;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(this, null, maintenancePage, true);
        }

        private void ButtonClick_MainConfigureButton(object sender, RoutedEventArgs e)
        {
            // Open Main Application Configuration Page
            WixInstallBA.WixInstallBA.SetupView.UpdatePrimaryUISequence(WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString());
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChangeNext(sender, e);
        }

        private void ButtonClick_PageChange_PackageCacheLocation(object sender, RoutedEventArgs e)
        {
            // RedefinePackageCache Page.
            var redefineCachePage = WixInstallBA.WixInstallBA.SetupView.GetPageByName("RedefineWixPackageCachePage");
            // Same pattern as the maintenance page: a missing page name means no navigation.
            if (redefineCachePage == null) return;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(this, null, redefineCachePage, true);
        }

        private void ContextCaptureEditionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes while the combo box is hidden are ignored entirely, so no edition
            // value is sent to the view model then.
            if (!ContextCaptureEditionComboBox.IsVisible)
            {
                return;
            }

            // Index 0 always disables the action button and passes "0" to SetCcEdition, then
            // stops.
            if (ContextCaptureEditionComboBox.SelectedIndex == 0)
            {
                if (FeaturePageActionButtonName.IsEnabled)
                {
                    FeaturePageActionButtonName.IsEnabled = false;
                }

                WixInstallBA.WixInstallBA.SetupViewModel.SetCcEdition("0");
                return;
            }
            else
            {
                // Any other index re-enables the button only when the license checkbox is checked,
                // matching EulaAcceptedCheckBox_Click.
                if (EulaAcceptedCheckBox.IsChecked == true && !FeaturePageActionButtonName.IsEnabled)
                {
                    FeaturePageActionButtonName.IsEnabled = true;
                }
            }

            // Only indices 1 and 2 pass a fixed edition string to SetCcEdition; any higher index
            // updates the button but sends no value.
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
}
