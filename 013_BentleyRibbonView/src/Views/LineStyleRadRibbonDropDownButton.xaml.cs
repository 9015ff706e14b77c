/*
 * Drives a ribbon drop-down button that picks the active line style from a picker holding a
 * built-in and a custom list box. Loading restores the picker's search box, display mode and
 * drop-down size from RibbonViewState.StateData, and closing writes them back. Before each opening
 * the data context is asked to validate its style collection. On opening, the active style is
 * selected and focused, and keyboard and mouse handlers are attached; the matching close detaches
 * them. A click on an item or Return commits it as the view model's ActiveStyle and closes the
 * drop-down, while dropping an element selection from this session takes the style from that
 * selection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bentley.MstnPlatformNET;
using Bentley.UI.Vendor.Wpf;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.RibbonView.ViewModels;
using Telerik.Windows.Controls;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Interaction logic for LineStyleRadRibbonDropDownButton.xaml
    /// </summary>
    public partial class LineStyleRadRibbonDropDownButton : RadRibbonDropDownButton 
    {
        /// <summary>
        /// Grid found inside the picker on each opening; whether it was found decides which element
        /// carries the key-up and mouse-down handlers, and the close handler checks it again to
        /// detach from that same element.
        /// </summary>
        private Grid m_dropDownGrid;
        /// <summary>
        /// Built-in list box found on each opening; kept so the arrow-key handler can walk its
        /// items and the close handler can detach its key-down handler.
        /// </summary>
        private RadListBox m_builtinListBox;
        public LineStyleRadRibbonDropDownButton()
        {
            InitializeComponent();
            // The ribbon manager is notified of every open and close, alongside this class's own
            // handlers.
            this.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;
            this.Loaded += LineStyleRadRibbonDropDownButton_Loaded;
            this.DropDownClosed += LineStyleRadRibbonDropDownButton_DropDownClosed;
            this.DropDownOpening += LineStyleRadRibbonDropDownButton_DropDownOpening;
            this.DropDownOpened += LineStyleRadRibbonDropDownButton_DropDownOpened;

            // Needed for the button to receive the drag events handled by OnDragOver and OnDrop.
            this.AllowDrop = true;
        }

        /// <summary>
        /// Accepts only Unicode text that the session recognises as custom-format data from this
        /// same session and that contains the marker "elementselection"; missing or empty text, or
        /// text from elsewhere, is refused.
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
            // Copy is shown while the data qualifies and None otherwise, so the cursor tells the
            // user whether a drop will do anything.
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
                // The active line style is taken from the current element selection, not from the
                // dropped text itself.
                SettingsActivator.SetActiveLineStyleFromSelection();
            }
        }

        private void LineStyleRadRibbonDropDownButton_DropDownOpening(object sender, RoutedEventArgs e)
        {
            // Runs before the drop-down opens, so the style collection is checked before the lists
            // are shown.
            ValidateStyleList();
        }

        private void LineStyleRadRibbonDropDownButton_DropDownOpened(object sender, RoutedEventArgs e)
        {
            RibbonLineStylesViewModel viewModel = this.DataContext as RibbonLineStylesViewModel;
            if (viewModel != null)
            {
                if (viewModel.ActiveStyle != null)
                {
                    // SelectedStyle is resolved from the active style's string value rather than
                    // copied, and that resolved object is what ContainerFromItem is asked to find
                    // below.
                    viewModel.SelectedStyle = viewModel.LinePickerItemViewModelFromValue(viewModel.ActiveStyle.Value as string);
                }

                // The list boxes sit inside the picker's visual tree and are looked up by name on
                // every opening; either may be absent, hence the null checks.
                m_builtinListBox = UI.Controls.Wpf.WpfUtilities.FindVisualChildByName<RadListBox>(lineStylePicker, "listBoxBuiltIn");
                RadListBox listBoxCustom = UI.Controls.Wpf.WpfUtilities.FindVisualChildByName<RadListBox>(lineStylePicker, "listBoxCustom");

                bool itemSelected = false;
                if (m_builtinListBox != null)
                {
                    // Both lists are cleared so at most one item ends up selected, and the
                    // built-in list is tried before the custom one. ContainerFromItem yields null
                    // when no container exists for the item, and then nothing is selected or
                    // focused in that list.
                    m_builtinListBox.SelectedItem = null;
                    // Attached on every opening and removed in the close handler.
                    m_builtinListBox.PreviewKeyDown += new KeyEventHandler(builtinListBox_PreviewKeyDown);
                    RadListBoxItem selected = m_builtinListBox.ItemContainerGenerator.ContainerFromItem(viewModel.SelectedStyle) as RadListBoxItem;
                    if (selected != null)
                    {
                        selected.IsSelected = true;
                        selected.Focus();
                        itemSelected = true;
                    }
                }

                if (listBoxCustom != null)
                {
                    listBoxCustom.SelectedItem = null;
                    if (!itemSelected)
                    {
                        RadListBoxItem selected = listBoxCustom.ItemContainerGenerator.ContainerFromItem(viewModel.SelectedStyle) as RadListBoxItem;
                        if (selected != null)
                        {
                            selected.IsSelected = true;
                            selected.Focus();
                            itemSelected = true;
                        }
                    }
                }
            }

            // Key-up and mouse-down go on the grid when it is found, otherwise on the button
            // itself; the close handler makes the same choice when detaching.
            m_dropDownGrid = UI.Controls.Wpf.WpfUtilities.FindVisualChildByName<Grid>(lineStylePicker, "dropDownGrid");
            if (m_dropDownGrid != null)
            {
                m_dropDownGrid.PreviewKeyUp += LineStyleRadRibbonDropDownButton_PreviewKeyUp;
                m_dropDownGrid.PreviewMouseDown += LineStyleRadRibbonDropDownButton_PreviewMouseDown;
            }
            else
            {
                this.PreviewKeyUp += LineStyleRadRibbonDropDownButton_PreviewKeyUp;
                this.PreviewMouseDown += LineStyleRadRibbonDropDownButton_PreviewMouseDown;
            }

        }

        /// <summary>
        /// Uses the data context of the element under the pointer. A press anywhere inside an item
        /// whose context is a LinePickerItemViewModel commits that item as ActiveStyle. The event
        /// is marked handled so the list does not process it further, and the drop-down closes.
        /// Presses on elements with other contexts pass through.
        /// </summary>
        private void LineStyleRadRibbonDropDownButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                FrameworkElement originalSource = e.OriginalSource as FrameworkElement;
                if (originalSource != null)
                {
                    LinePickerItemViewModel linePickerItemViewModel = originalSource.DataContext as LinePickerItemViewModel;
                    if (linePickerItemViewModel != null)
                    {
                        RibbonLineStylesViewModel viewModel = this.DataContext as RibbonLineStylesViewModel;
                        viewModel.ActiveStyle = linePickerItemViewModel;
                        e.Handled = true;
                        this.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Skips hidden items during arrow-key navigation. If the neighbour in the pressed
        /// direction is visible or lies past either end, the list's default handling runs.
        /// Otherwise the loop steps on to the first visible item, selects and focuses it, and marks
        /// the key handled. Example: selection at 2, Down, items 3 and 4 hidden, 5 visible gives 5.
        /// If no visible item remains, the key stays unhandled. With no selection IndexOf gives -1,
        /// so Down starts at 0 and Up returns.
        /// </summary>
        private void builtinListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                int itemCount = m_builtinListBox.Items.Count;
                int nextIndex = m_builtinListBox.Items.IndexOf(m_builtinListBox.SelectedItem);

                int indexUpDown = (e.Key == Key.Up) ? -1 : 1;

                nextIndex += indexUpDown;

                if (nextIndex < 0 || nextIndex >= itemCount)
                    return;

                var item = m_builtinListBox.Items[nextIndex] as LinePickerItemViewModel;

                if (item.IsVisible)
                    return;         // otherwise, we need to move to next item as the current selection is not visible

                nextIndex += indexUpDown;

                while (nextIndex >= 0 && nextIndex < itemCount)
                {
                    item = m_builtinListBox.Items[nextIndex] as LinePickerItemViewModel;

                    if (item.IsVisible)
                    {
                        RadListBoxItem selected = m_builtinListBox.ItemContainerGenerator.ContainerFromItem(item) as RadListBoxItem;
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

        private void LineStyleRadRibbonDropDownButton_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Return commits the highlighted SelectedStyle as ActiveStyle and closes the
            // drop-down.
            if (e.Key == Key.Return)
            {
                RibbonLineStylesViewModel viewModel = this.DataContext as RibbonLineStylesViewModel;
                if (viewModel != null)
                {
                    viewModel.ActiveStyle = viewModel.SelectedStyle;
                    e.Handled = true;
                    this.IsOpen = false;
                }
            }
        }

        private void LineStyleRadRibbonDropDownButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores what the close handler saved. The display mode round-trips as its enum
            // name, and a string that Enum.TryParse cannot read falls back to ListCustomFirst.
            this.lineStylePicker.IsSearchBoxVisible = RibbonViewState.StateData.LineStylePickerShowSearch;
            string modeString = RibbonViewState.StateData.LineStylePickerDisplayMode;
            LineStyleDisplayMode mode;
            if (Enum.TryParse(modeString, out mode))
            {
                this.lineStylePicker.DisplayMode = mode;
            }
            else
            {
                this.lineStylePicker.DisplayMode = LineStyleDisplayMode.ListCustomFirst;
            }
            this.DropDownWidth = RibbonViewState.StateData.LineStylePickerDropDownWidth;
            this.DropDownHeight = RibbonViewState.StateData.LineStylePickerDropDownHeight;
        }

        private void LineStyleRadRibbonDropDownButton_DropDownClosed(object sender, RoutedEventArgs e)
        {
            // Saves the picker layout and any size the user gave the drop-down, for the Loaded
            // handler to restore.
            RibbonViewState.StateData.LineStylePickerShowSearch = this.lineStylePicker.IsSearchBoxVisible;
            RibbonViewState.StateData.LineStylePickerDisplayMode = this.lineStylePicker.DisplayMode.ToString();
            RibbonViewState.StateData.LineStylePickerDropDownWidth = this.DropDownWidth;
            RibbonViewState.StateData.LineStylePickerDropDownHeight = this.DropDownHeight;

            if (m_builtinListBox != null)
                m_builtinListBox.PreviewKeyDown -= new KeyEventHandler(builtinListBox_PreviewKeyDown);

            if (m_dropDownGrid != null)
            {
                m_dropDownGrid.PreviewKeyUp -= LineStyleRadRibbonDropDownButton_PreviewKeyUp;
                m_dropDownGrid.PreviewMouseDown -= LineStyleRadRibbonDropDownButton_PreviewMouseDown;
            }
            else
            {
                this.PreviewKeyUp -= LineStyleRadRibbonDropDownButton_PreviewKeyUp;
                this.PreviewMouseDown -= LineStyleRadRibbonDropDownButton_PreviewMouseDown;
            }
        }

        private void LineStylePicker_SelectionChangedWithClick(object sender, EventArgs e)
        {
            // Ignored until the session is ready for UI processing; after that, the picker's
            // selected item is applied by its string Value through SettingsActivator.
            if (!Session.Instance.IsReadyForUIProcessing)
            {
                return;
            }

            LineStylePicker picker = (LineStylePicker)sender;
            LinePickerItemViewModel item = picker.SelectedItem as LinePickerItemViewModel;

            SettingsActivator.SetActiveLineStyleByName(item.Value as string);
        }

        internal void ValidateStyleList()
        {
            // Does nothing when the data context does not implement IAvailableStylesValidator.
            IAvailableStylesValidator dataContext = this.DataContext as IAvailableStylesValidator;
            if (dataContext != null)
            {
                dataContext.ValidateStyleCollection();
            }
        }
    }
}
