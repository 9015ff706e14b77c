/*
 * Code-behind for a WPF page where the user picks datasets. Each tree item is a DatasetViewModel
 * that wraps a FeatureViewModel, and the description pane and check tests read that wrapped
 * feature. After each click, mouse-down or key press on the tree, DisableActionButtonsBackAndDone
 * enables Back and Next only if at least one top-level dataset is checked; otherwise it shows an
 * error. A "PlannedAction" dependency property is bound to the DataContext, and its callback logs
 * any exception to the bootstrapper engine. Progress, back and cancel navigation are all handed to
 * the static SetupView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixInstallBA;
using LaunchAction = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction;

namespace SetupPagesLib
{
    /// <summary>
    /// Interaction logic for Datasets.xaml
    /// </summary>
    public partial class DatasetSelectionUserControl
    {
        /// <summary>
        /// Registered under "PlannedAction" with a default of Unknown. The callback runs only when
        /// the bound value changes.
        /// </summary>
        public static readonly DependencyProperty FeatureUserControlProperty = DependencyProperty.Register(
            "PlannedAction",
            typeof(LaunchAction), typeof(DatasetSelectionUserControl),
            new PropertyMetadata(LaunchAction.Unknown, IsLaunchActionChanged));

        public DatasetSelectionUserControl()
        {
            this.InitializeComponent();
        }

        private void DatasetPage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Here we bind the DataContext to the CustomDependProperty, so your MyUserControl will then be able to receive the SetupModel DataContext. - From the MainWindow where it initialized.
            var myBinding = new Binding("PlannedAction") { Source = DataContext };
            // SetBinding replaces the previous binding, so each DataContext change leaves exactly
            // one binding, sourced from the object captured at this moment.
            this.SetBinding(FeatureUserControlProperty, myBinding);
        }

        private static void IsLaunchActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var uc = d as DatasetSelectionUserControl;
                if (uc == null) return;

                // The action is read from the static SetupModel rather than from e.NewValue.
                LaunchAction plannedAction = WixInstallBA.WixInstallBA.SetupModel.PlannedAction;
                switch (plannedAction)
                {
                    case (LaunchAction.Install):
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // An exception from reading the model is logged at error level with its message
                // and then swallowed, so it never escapes the property-system callback.
                WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, "Exception: DatasetSelectionUserControl IsLaunchActionChanged:" + ex.Message);
            }
        }

        #region UI Component Event Functions

        private void Button_ClickPageAction(object sender, RoutedEventArgs e)
        {
            // Navigation is passed straight to SetupView; this page does not disable the button
            // first.
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ProgressPage(sender, e);
        }

        private void FeatureTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // This cast throws if the handler is attached to anything other than a TreeView.
            var treeView = (TreeView)sender;

            if (!treeView.HasItems) return;

            // If no node selected, select the first feature top level feature node
            var selectedFeature = treeView.SelectedItem as DatasetViewModel;

            // With no selection, only top-level items are scanned. The first item whose wrapped
            // feature is visible has that feature marked selected, and the item itself is used for
            // Space.
            if (selectedFeature == null)
            {
                foreach (var obj in treeView.Items)
                {
                    var item = obj as DatasetViewModel;
                    if (item == null) continue;
                    if (item.FeatureViewModel.IsVisible)
                    {
                        item.FeatureViewModel.IsSelected = true;
                        selectedFeature = item;
                        break;
                    }
                }
            }

            // Space flips the dataset's own IsChecked between true and false; there is no third
            // state on this page.
            if (e.Key == Key.Space && selectedFeature != null)
            {
                //handle tri state, disabled is not checkable.
                selectedFeature.IsChecked = !selectedFeature.IsChecked;
            }

            // Button state is re-evaluated after every key, not only Space, by reading each
            // wrapped feature's IsChecked.
            this.DisableActionButtonsBackAndDone(sender);
        }

        private void UpdateDescriptionPane()
        {
            var treeView = this.FeatureTreeView;

            // All features are hidden (means IsVisible is false for all)
            if (!treeView.HasItems) return;

            // The cast throws if the selection is not a DatasetViewModel; null returns below.
            var selectedFeature = (DatasetViewModel)treeView.SelectedItem; 

            if (selectedFeature == null)
                return;

            List<string> descriptions = new List<string>();

            // Unlike the feature page, there is no companion filter here, and a description of "0"
            // is treated as empty.
            if (selectedFeature.FeatureViewModel.Description != "0" && !String.IsNullOrEmpty(selectedFeature.FeatureViewModel.Description))
                descriptions.Add(selectedFeature.FeatureViewModel.Description);

            var featureSize = selectedFeature.FeatureViewModel.Size;
            if (featureSize > 0)
                descriptions.Add(String.Format(Properties.Resources.FeatureDescription_Size, WixInstallBA.WixInstallBA.SizeSuffix(selectedFeature.FeatureViewModel.Size)));

            if (selectedFeature.FeatureViewModel.DownloadSize > 0)
                descriptions.Add(String.Format(Properties.Resources.FeatureDescription_DownloadSize, WixInstallBA.WixInstallBA.SizeSuffix(selectedFeature.FeatureViewModel.DownloadSize)));

            if (!string.IsNullOrEmpty(selectedFeature.FeatureViewModel.Comments))
                descriptions.Add(String.Format(Properties.Resources.FeatureDescription_State, selectedFeature.FeatureViewModel.Comments));

            if (selectedFeature.FeatureViewModel.IsPackageMajorUpgradeDetected)
                descriptions.Add(Properties.Resources.FeatureDescription_PackageUpgradeDetected);

            // Parts are joined one per line; an empty list clears the pane.
            FeatureDiscriptionTextBlock.Text = String.Join("\n", descriptions.ToArray());
        }

        /// <summary>
        /// Handle selection changed event to update description pane.
        ///  It also handles if features are enabled/disabled.
        /// </summary>
        private void DatasetTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.UpdateDescriptionPane();
        }

        /// <summary>
        /// Runs on both showing and hiding. Next reads Next when the UI sequence has a page ahead,
        /// otherwise Done.
        /// </summary>
        private void DatasetConfigPage_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clear if the are no features to show
            if (!this.FeatureTreeView.HasItems)
                this.FeatureDiscriptionTextBlock.Text = String.Empty;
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
        private void DisableActionButtonsBackAndDone(object sender)
        {
            var treeView = FeatureTreeView;

            // All features are hidden (means IsVisible is false for all)
            if (!treeView.HasItems) return;
            // The scan stops at the first checked top-level dataset. With three datasets where
            // only the second is checked, the loop exits at the second and the buttons are
            // enabled.
            bool isDatasetChecked = false;
            foreach (var obj in treeView.Items)
            {
                var item = obj as DatasetViewModel;
                if (item == null) continue;
                if (item.FeatureViewModel.IsChecked)
                {
                    isDatasetChecked = true;
                    break;
                }
            }
            if (isDatasetChecked)
            {
                // At least one dataset is checked, so Back and Next are enabled, Next gets its
                // active colours, and the error is hidden.
                this.BackButton.IsEnabled = true;
                this.FeaturePageNextButton.IsEnabled = true;
                this.FeaturePageNextButton.Foreground = System.Windows.Media.Brushes.DarkBlue;
                this.FeaturePageNextButton.Background = System.Windows.Media.Brushes.White;
                this.ErrorSelectAtleastonedataset.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Nothing is checked, so Back is disabled along with Next, Next is greyed, and the
                // "select at least one" error is shown.
                this.BackButton.IsEnabled = false;
                this.FeaturePageNextButton.IsEnabled = false;
                this.FeaturePageNextButton.Foreground = System.Windows.Media.Brushes.LightGray;
                this.FeaturePageNextButton.Background = System.Windows.Media.Brushes.Transparent;
                this.ErrorSelectAtleastonedataset.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void FeatureConfigPage_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // During a layout action, a mouse-down unchecks the selected dataset's feature. Button
            // state is not recomputed on this path.
            if (WixInstallBA.WixInstallBA.SetupViewModel.IsLayoutAction)
            {
                var treeView = this.FeatureTreeView;
                var selectedFeature = (DatasetViewModel)treeView.SelectedItem;

                if (selectedFeature != null)
                    selectedFeature.FeatureViewModel.IsChecked = false;
            }
        }

        #endregion

        private List<DatasetViewModel> GetListOfCheckedAndSelectedItems()
        {
            // Works on a copy of the model's dataset list and keeps items whose wrapped feature is
            // both checked and visible.
            List<DatasetViewModel> datasetPackages = WixInstallBA.WixInstallBA.SetupViewModel.BeDatasetPackagesList.ToList();
            List<DatasetViewModel> lst = datasetPackages.ToList().FindAll(item => ((DatasetViewModel)item).FeatureViewModel.IsChecked &&
            ((DatasetViewModel)item).FeatureViewModel.IsVisible && ((DatasetViewModel)item).FeatureViewModel.IsChecked).ToList();
            return lst;
        }

        private void FeatureItem_Click(object sender, RoutedEventArgs e)
        {
            // The description is refreshed first, then the Back and Next state is recomputed from
            // the checked datasets.
            UpdateDescriptionPane();
            this.DisableActionButtonsBackAndDone(sender);
        }

        /// <summary>
        /// Show the description for the checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FeatureItem_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // Same two steps as the click handler, in the same order.
            UpdateDescriptionPane();
            this.DisableActionButtonsBackAndDone(sender);
        }

        /// <summary>
        /// cancel pressed
        /// </summary>
        private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e)
        {
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Cancel(sender, e);
        }
        private void ButtonClick_DatasetPageChangeBack(object sender, RoutedEventArgs e)
        {
            // Back navigation is handled entirely by the shared SetupView.
            WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChangeBack(sender, e);
        }
    }
}
