/*
 * Code-behind for a WPF feature-selection page in a WiX bootstrapper UI. It binds a PlannedAction
 * dependency property to whatever DataContext the page receives, and each change of that value
 * runs IsLaunchActionChanged, which sets the action button's text, tooltip and which buttons are
 * visible. Clicks, mouse-downs and selection changes in the feature tree all call
 * UpdateDescriptionPane, which builds a multi-line text from the selected feature's fields. The
 * Space key toggles a feature's check state. The navigation buttons hand off to the SetupView
 * reached through WixInstallBA.WixInstallBA.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA;
using LaunchAction = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction;

namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for CompanionProductFeatureSelectionUserControl.xaml
    /// </summary>
    public partial class CompanionProductFeatureSelectionUserControl
    {
        /// <summary>
        /// Registered under the name "PlannedAction" with a default of LaunchAction.Unknown, so the
        /// first bound value other than Unknown raises IsLaunchActionChanged.
        /// </summary>
        public static readonly DependencyProperty FeatureUserControlProperty = DependencyProperty.Register(
            "PlannedAction",
            typeof (LaunchAction), typeof (CompanionProductFeatureSelectionUserControl),
            new PropertyMetadata(LaunchAction.Unknown, IsLaunchActionChanged));


        public CompanionProductFeatureSelectionUserControl()
        {
            // Named elements such as ShieldIcon exist only after InitializeComponent, so this call
            // must come before they are used.
            this.InitializeComponent();
            this.ShieldIcon.Visibility = Visibility.Collapsed;
            BitmapImage shieldIcon = Util.GetSystemImage(System.Drawing.SystemIcons.Shield);
            // The image source is set only when a system image was obtained, and the icon stays
            // collapsed in either case.
            if (shieldIcon != null)
            {
                this.ShieldIcon.Source = shieldIcon;
            }

        }

        private void FeaturePage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Here we bind the DataContext to the CustomDependProperty, so your MyUserControl will then be able to receive the SetupModel DataContext. - From the MainWindow where it initialized.
            var myBinding = new Binding("PlannedAction") { Source = DataContext };
            // A new binding is built on each DataContext change, with Source fixed to the current
            // DataContext, and SetBinding replaces the previous binding on this property.
            this.SetBinding(FeatureUserControlProperty, myBinding);
        }

        /// <summary>
        /// Runs only when the bound PlannedAction value changes.
        /// </summary>
        private static void IsLaunchActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as CompanionProductFeatureSelectionUserControl;
            if (uc == null) return;

            // The text and tooltip are taken from the static SetupModel's PlannedAction rather
            // than from e.NewValue.
            var displayValue = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();
            var tooltips = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();

            LaunchAction plannedAction = WixInstallBA.WixInstallBA.SetupModel.PlannedAction;
            switch (plannedAction)
            {
                // Layout, Install and Modify show the Done label and tooltip. They hide the action
                // button, which keeps its layout space, collapse its grid and show the Next
                // button.
                case LaunchAction.Layout:
                case LaunchAction.Install:
                case LaunchAction.Modify:
                        
                        displayValue = SetupPagesLib.Properties.Resources.Done_Title;
                        tooltips = SetupPagesLib.Properties.Resources.DoneButton_ToolTip;
                        uc.FeaturePageActionButtonName.Visibility = Visibility.Hidden;
                        uc.FeaturePageActionButtonNameGrid.Visibility = Visibility.Collapsed;
                        uc.FeaturePageNextButton.Visibility = Visibility.Visible;
                        break;
                // Other actions use the enum name as both label and tooltip, so Uninstall shows
                // "Uninstall". Visibility is not reset here, so buttons hidden by an earlier case
                // stay hidden.
                default:
                        displayValue = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();
                        tooltips = WixInstallBA.WixInstallBA.SetupModel.PlannedAction.ToString();
                        break;
            }

            // The label goes on the text element, while the tooltip goes on the button itself.
            uc.FeaturePageActionButtonText.Text = displayValue;
            uc.FeaturePageActionButtonName.ToolTip = tooltips;
        }


        #region UI Component Event Functions

        private void Button_ClickPageAction(object sender, RoutedEventArgs e)
        {
            // The button is disabled before the page change so a second click cannot start another
            // change. Nothing in this code enables it again.
            FeaturePageActionButtonName.IsEnabled = false;
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
        }

        private void UpdateDescriptionPane()
        {
            var treeView = this.FeatureTreeView;

            // This is a direct cast, so a selected item that is not a FeatureViewModel throws
            // InvalidCastException. A null selection returns and leaves the current text in place.
            var selectedFeature = (FeatureViewModel)treeView.SelectedItem;

            if (selectedFeature == null)
                return;

            List<string> descriptions = new List<string>();

            //if IsCompanionFeature=yes OR IsCompanionProduct=yes then don't display feature description
            if (global::WixInstallBA.LayoutUtil.StrValueInterpreter.YesNoToBool(selectedFeature.FeatureNodeFromLayout.IsCompanionFeature) ||
                        global::WixInstallBA.LayoutUtil.StrValueInterpreter.YesNoToBool(selectedFeature.FeatureNodeFromLayout.IsCompanionProduct))
                return;

            // A description of "0" is treated the same as an empty one and adds no line.
            if (selectedFeature.Description != "0" && !String.IsNullOrEmpty(selectedFeature.Description))
                descriptions.Add(selectedFeature.Description);

            var featureSize = selectedFeature.Size;
            // Size and download-size lines appear only for values above zero, formatted through
            // SizeSuffix.
            if (featureSize > 0)
                descriptions.Add(String.Format(Properties.Resources.FeatureDescription_Size, WixInstallBA.WixInstallBA.SizeSuffix(selectedFeature.Size)));

            if (selectedFeature.DownloadSize > 0)
                descriptions.Add(String.Format(Properties.Resources.FeatureDescription_DownloadSize, WixInstallBA.WixInstallBA.SizeSuffix(selectedFeature.DownloadSize)));

            if (!string.IsNullOrEmpty(selectedFeature.Comments))
                descriptions.Add(String.Format(Properties.Resources.FeatureDescription_State, selectedFeature.Comments));

            if (selectedFeature.IsPackageMajorUpgradeDetected)
                descriptions.Add(Properties.Resources.FeatureDescription_PackageUpgradeDetected);

            // Lines are joined with "\n". For example, a description plus a size of 2048 gives two
            // lines. If no line was added, the pane is cleared, but a companion feature or product
            // returns earlier and leaves the old text.
            FeatureDiscriptionTextBlock.Text = String.Join("\n", descriptions.ToArray());

        }

        private void FeatureItem_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a feature item refreshes the pane for the current tree selection.
            UpdateDescriptionPane();
        }

        /// <summary>
        /// Show the description for the checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FeatureItem_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // A mouse-down on a feature item also refreshes the pane, so the text follows the
            // pointer even before the selection event fires.
            UpdateDescriptionPane();
        }

        /// <summary>
        /// next pressed
        /// </summary>
        private void ButtonClick_PageChange_Modal(object sender, RoutedEventArgs e)
        {
            // The click does nothing unless the DataContext is a SetupViewModel whose
            // AddedPackagePageName names a page that GetPageByName finds.
            SetupViewModel model = this.DataContext as SetupViewModel;
            if (model == null)
                return;

            if (String.IsNullOrEmpty(model.AddedPackagePageName))
                return;
            Grid g = WixInstallBA.WixInstallBA.SetupView.GetPageByName(model.AddedPackagePageName);
            if (g == null)
                return;

            // The found page is shown as a modal page change, with true passed as the final flag.
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(sender, e, g, true);
        }

        private void FeatureTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            var treeView = (TreeView)sender;

            if (!treeView.HasItems) return;

            // If no node selected, select the first feature top level feature node
            var selectedFeature = treeView.SelectedItem as FeatureViewModel;

            // On any key press with nothing selected, the first visible top-level FeatureViewModel
            // is selected, and non-feature items are skipped.
            if (selectedFeature == null)
            {
                foreach (var obj in treeView.Items)
                {
                    var item = obj as FeatureViewModel;
                    if (item == null) continue;
                    if (item.IsVisible)
                    {
                        item.IsSelected = true;
                        selectedFeature = item;
                        break;
                    }
                }
            }

            // Space toggles the check state. Selected or SelectedParent becomes NotSelected, and
            // any other state becomes Selected. Features with IsSelectionEnabled false are left
            // unchanged, and e.Handled is not set.
            if (e.Key == Key.Space && selectedFeature != null)
            {
                //handle tri state, disabled is not checkable.
                bool isEnabled = selectedFeature.IsSelectionEnabled;
                bool isChecked = selectedFeature.IsCheckedInFeatureTree == FeatureTreeNodeState.Selected;
                bool isParentChecked = selectedFeature.IsCheckedInFeatureTree == FeatureTreeNodeState.SelectedParent;
                if (isEnabled)
                {
                    if (isChecked || isParentChecked) selectedFeature.IsCheckedInFeatureTree = FeatureTreeNodeState.NotSelected;
                    else selectedFeature.IsCheckedInFeatureTree = FeatureTreeNodeState.Selected;
                }
            }
        }

        /// <summary>
        /// Handle selection changed event to update description pane.
        ///  It also handles if features are enabled/disabled.
        /// </summary>
        private void FeatureTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Keyboard navigation reaches the description pane only through this handler.
            this.UpdateDescriptionPane();
        }


        private void FeatureConfigPage_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clear if the are no features to show
            if (!this.FeatureTreeView.HasItems)
                this.FeatureDiscriptionTextBlock.Text = String.Empty;
            // The button reads Next when the UI sequence has a forward page and Done otherwise,
            // and this is set again on each visibility change.
            if (WixInstallBA.WixInstallBA.SetupView.IsUISequenceContainsForwardPage)
            {
                this.FeaturePageNextButton.Content = Properties.Resources.NextButton_Title;
                this.FeaturePageNextButton.ToolTip = Properties.Resources.NextButton_ToolTip;
            }
            else
            {
                this.FeaturePageNextButton.Content = Properties.Resources.Done_Title;
                this.FeaturePageNextButton.ToolTip = Properties.Resources.DoneButton_ToolTip;
            }

        }

        private void FeatureConfigPage_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // During a layout action, a mouse-down on the page clears the feature selection. This
            // uses the same direct cast as UpdateDescriptionPane.
            if (WixInstallBA.WixInstallBA.SetupViewModel.IsLayoutAction)
            {
                var treeView = this.FeatureTreeView;
                var selectedFeature = (FeatureViewModel)treeView.SelectedItem;

                if (selectedFeature != null)
                    selectedFeature.IsSelected = false;
            }
        }
        #endregion

        /// <summary>
        /// cancel pressed
        /// </summary>
        private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            // Cancel is handled entirely by the shared SetupView.
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }
    }
}
