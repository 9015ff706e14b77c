/*
 * Drives a ribbon drop-down button that lists line weights in weightsListBox and commits the
 * user's choice to the view model's ActiveWeight. Loading restores the drop-down size from
 * RibbonViewState.StateData, and closing saves it back. Each opening selects and focuses the
 * active weight and attaches key and mouse handlers to the list, which the matching close
 * detaches. A click on an item or Return commits it and closes the drop-down, while dropping an
 * element selection from this session sets the active weight from that selection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bentley.MstnPlatformNET;
using Bentley.RibbonView.ViewModels;
using Bentley.UI.Vendor.Wpf;
using Telerik.Windows.Controls;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Interaction logic for LineWeightRadRibbonDropDownButton.xaml
    /// </summary>
    public partial class LineWeightRadRibbonDropDownButton : RadRibbonDropDownButton 
    {
        public LineWeightRadRibbonDropDownButton()
        {
            InitializeComponent();
            // The ribbon manager is notified of every open and close, alongside this class's own
            // handlers.
            this.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;

            // Needed for the button to receive the drag events handled by OnDragOver and OnDrop.
            this.AllowDrop = true;
            this.Loaded += LineWeightRadRibbonDropDownButton_Loaded;
            this.DropDownClosed += LineWeightRadRibbonDropDownButton_DropDownClosed;
            this.DropDownOpened += LineWeightRadRibbonDropDownButton_DropDownOpened;
        }

        /// <summary>
        /// Accepts only non-empty Unicode text that the session recognises as custom-format data
        /// from this session and that contains "elementselection"; any other drag is refused.
        /// </summary>
        private bool IsDragDropAllowed(DragEventArgs e)
        {
            string droppedData = e.Data.GetData(DataFormats.UnicodeText) as string;

            if (string.IsNullOrEmpty(droppedData))
                return false;

            if (!Session.IsCustomFormatDataFromThisSession(droppedData))
                return false;

            if (droppedData.Contains("elementselection"))
            {
                return true;
            }

            return false;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // Copy feedback while qualifying data is dragged over the button, None otherwise.
            e.Effects = IsDragDropAllowed(e) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            if (!IsDragDropAllowed(e))
                return;

            string droppedData = e.Data.GetData(DataFormats.UnicodeText) as string;
            if (string.IsNullOrEmpty(droppedData))
                return;

            if (!Session.IsCustomFormatDataFromThisSession(droppedData))
                return;

            if (droppedData.Contains("elementselection"))
            {
                // The weight comes from the current element selection, not from the dropped text.
                SettingsActivator.SetActiveLineWeightFromSelection();
            }
        }


        private void LineWeightRadRibbonDropDownButton_DropDownOpened(object sender, RoutedEventArgs e)
        {
            RibbonLineWeightsViewModel viewModel = this.DataContext as RibbonLineWeightsViewModel;
            if (viewModel != null)
            {
                // SelectedWeight starts at the active weight, so Return without moving recommits
                // it. The matching container is selected and focused unless ContainerFromItem
                // finds none for it.
                viewModel.SelectedWeight = viewModel.ActiveWeight;

                RadListBoxItem nextSelection = weightsListBox.ItemContainerGenerator.ContainerFromItem(viewModel.ActiveWeight) as RadListBoxItem;
                if (nextSelection != null)
                {
                    nextSelection.IsSelected = true;
                    nextSelection.Focus();
                }
            }

            // Attached on every opening and removed in the close handler, so each opening adds
            // them once.
            this.weightsListBox.PreviewKeyDown += new KeyEventHandler(weightsListBox_PreviewKeyDown);
            this.weightsListBox.PreviewKeyUp += this.weightsListBox_PreviewKeyUp;
            this.weightsListBox.PreviewMouseDown += this.weightsListBox_PreviewMouseDown;
        }

        /// <summary>
        /// Skips hidden items during arrow-key navigation. When the neighbour in the arrow's
        /// direction is hidden, the loop steps on to the first visible item, selects and focuses
        /// it, and marks the key handled. A visible neighbour or an index past either end leaves
        /// the list's default handling. Example: selection 0, Down, item 1 hidden, item 2 visible
        /// selects 2. With no selection IndexOf gives -1, so Down starts at 0.
        /// </summary>
        private void weightsListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                int itemCount = weightsListBox.Items.Count;
                int nextIndex = weightsListBox.Items.IndexOf(weightsListBox.SelectedItem);

                int indexUpDown = (e.Key == Key.Up) ? -1 : 1;

                nextIndex += indexUpDown;

                if (nextIndex < 0 || nextIndex >= itemCount)
                    return;

                var item = weightsListBox.Items[nextIndex] as LinePickerItemViewModel;

                if (item.IsVisible)
                    return;         // otherwise, we need to move to next item as the current selection is not visible

                nextIndex += indexUpDown;

                while (nextIndex >= 0 && nextIndex < itemCount)
                {
                    item = weightsListBox.Items[nextIndex] as LinePickerItemViewModel;

                    if (item.IsVisible)
                    {
                        RadListBoxItem selected = weightsListBox.ItemContainerGenerator.ContainerFromItem(item) as RadListBoxItem;
                        if (selected != null)
                        {
                            selected.IsSelected = true;
                            selected.Focus();
                        }

                        e.Handled = true;
                        break;
                    }

                    nextIndex += indexUpDown;

                }
            }
        }

        /// <summary>
        /// A press on any element whose data context is a LinePickerItemViewModel makes that item
        /// the ActiveWeight. The event is marked handled so the list does not act on it, and the
        /// drop-down closes.
        /// </summary>
        private void weightsListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                FrameworkElement originalSource = e.OriginalSource as FrameworkElement;
                if (originalSource != null)
                {
                    LinePickerItemViewModel linePickerItemViewModel = originalSource.DataContext as LinePickerItemViewModel;
                    if (linePickerItemViewModel != null)
                    {
                        RibbonLineWeightsViewModel viewModel = this.DataContext as RibbonLineWeightsViewModel;
                        viewModel.ActiveWeight = linePickerItemViewModel;
                        e.Handled = true;

                        this.IsOpen = false;
                    }
                }
            }
        }

        private void weightsListBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Return commits the highlighted SelectedWeight as ActiveWeight and closes the
            // drop-down.
            if (e.Key == Key.Return)
            {
                RibbonLineWeightsViewModel viewModel = this.DataContext as RibbonLineWeightsViewModel;
                viewModel.ActiveWeight = viewModel.SelectedWeight;
                e.Handled = true;

                this.IsOpen = false;
            }
        }

        private void LineWeightRadRibbonDropDownButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the drop-down size saved by the close handler.
            this.DropDownWidth = RibbonViewState.StateData.LineWeightPickerDropDownWidth;
            this.DropDownHeight = RibbonViewState.StateData.LineWeightPickerDropDownHeight;
        }

        private void LineWeightRadRibbonDropDownButton_DropDownClosed(object sender, RoutedEventArgs e)
        {
            RibbonViewState.StateData.LineWeightPickerDropDownWidth = this.DropDownWidth;
            RibbonViewState.StateData.LineWeightPickerDropDownHeight = this.DropDownHeight;

            this.weightsListBox.PreviewKeyUp -= this.weightsListBox_PreviewKeyUp;
            this.weightsListBox.PreviewMouseDown -= this.weightsListBox_PreviewMouseDown;
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            this.weightsListBox.PreviewKeyDown -= new KeyEventHandler(weightsListBox_PreviewKeyDown);
        }

    }


}
