using System;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using Bentley.RibbonView.ViewModels;
using Bentley.MstnPlatformNET.Ribbon;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
{
    public partial class ElementClassRadRibbonDropDownButton : RadRibbonDropDownButton
    {
        private bool m_classSelected = false;

        /// <summary>
        /// Initializes a new instance of the "ElementClassRadRibbonDropDownButton" class.
        /// </summary>
        public ElementClassRadRibbonDropDownButton()
        {
            InitializeComponent();
            this.AllowDrop = true;

            // The ribbon manager is notified of open and close alongside the handlers below.
            this.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;

            this.DropDownOpened += ElementClassRadRibbonDropDownButton_DropDownOpened;
            this.DropDownClosed += ElementClassRadRibbonDropDownButton_DropDownClosed;
        }

        private bool IsDragDropAllowed(DragEventArgs e)
        {
            // Only Unicode text payloads are considered; any other format is refused.
            String text = e.Data.GetData(DataFormats.UnicodeText) as string;
            if (String.IsNullOrEmpty(text))
                return false;

            // Check to see if the data is in custom format and was created by this MicroStation session
            if (!Session.IsCustomFormatDataFromThisSession(text))
                return false;

            // A payload from this session that does not name an element selection is refused.
            if (text.Contains("elementselection"))
                return true;

            return false;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            bool dragDropAllowed = IsDragDropAllowed(e);
            // Copy is shown only for payloads that OnDrop will act on, so the cursor matches the
            // outcome.
            e.Effects = dragDropAllowed ? DragDropEffects.Copy : DragDropEffects.None;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            if (!IsDragDropAllowed(e))
                return;

            // The payload is read again here because OnDrop receives its own event arguments.
            String text = e.Data.GetData(DataFormats.UnicodeText) as string;
            if (String.IsNullOrEmpty(text))
                return;

            // Check to see if the data is in custom format and was created by this MicroStation session
            if (!Session.IsCustomFormatDataFromThisSession(text))
                return;
            
            if (text.Contains("elementselection"))
            {
                // The class is taken from the current selection; the payload text only gates the
                // call.
                SettingsActivator.SetActiveElementClassFromSelection();
                return;
            }
        }

        private void ElementClassRadRibbonDropDownButton_DropDownOpened(object sender, RoutedEventArgs e)
        {
            // Each opening starts with nothing picked, so a flag left from the last session cannot
            // commit on close.
            m_classSelected = false;
            // Subscribe to the PreviewKeyDown event when the RibbonDropDownButton is opened.
            this.PreviewKeyDown += DropDownButton_PreviewKeyDown;
            // These handlers are attached on open and removed on close, so keys and clicks are
            // watched only while the list is shown; each open is paired with one close, which
            // keeps them from being added twice.
            this.ElementClassListBox.PreviewMouseDown += ElementClassListBox_PreviewMouseDown;
            this.ElementClassListBox.SelectionChanged += ElementClassListBox_SelectionChanged;

            if (null != this.ElementClassListBox.SelectedItem)
            {
                // Make sure that the selected item is visible when the RibbonDropDownButton is opened.
                RadListBoxItem radListBoxItem = this.ElementClassListBox.ItemContainerGenerator.ContainerFromItem(this.ElementClassListBox.SelectedItem) as RadListBoxItem;
                if (radListBoxItem != null && radListBoxItem != this.ElementClassListBox.SelectedItem)
                {
                    radListBoxItem.IsSelected = true;
                    radListBoxItem.Focus();
                }
            }
        }

        private void ElementClassListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any press on a visual inside the list counts as a pick; the class is committed only
            // when the drop-down closes.
            if (e.OriginalSource is FrameworkElement)
                m_classSelected = true;
        }

        private void ElementClassRadRibbonDropDownButton_DropDownClosed(object sender, RoutedEventArgs e)
        {
            // Unsubscribe to the PreviewKeyDown event when the RibbonDropDownButton is closed.
            this.PreviewKeyDown -= DropDownButton_PreviewKeyDown;
            this.ElementClassListBox.PreviewMouseDown -= ElementClassListBox_PreviewMouseDown;
            this.ElementClassListBox.SelectionChanged -= ElementClassListBox_SelectionChanged;

            // Only a mouse pick or Enter commits; Escape, clicking away or a selection change with
            // no later press leaves the view model's class unchanged.
            if (m_classSelected)
            {
                RibbonElementClassViewModel viewModel = this.DataContext as RibbonElementClassViewModel;
                if (viewModel != null)
                    viewModel.SelectedElementClass = this.ElementClassListBox.SelectedItem as ElementClassItem;
            }
        }

        private void ElementClassListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A mouse press sets the flag before the click changes the selection, so the flag is
            // kept while the button is down; a change made otherwise resets it, and closing
            // afterwards then commits nothing unless another press or Enter sets it again.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
                m_classSelected = false;
        }

        private void DropDownButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RibbonElementClassViewModel viewModel = this.DataContext as RibbonElementClassViewModel;
                if (viewModel != null)
                {
                    // Enter commits whatever item is selected, which may be the one already
                    // active.
                    m_classSelected = true;
                    e.Handled = true;
                    // Closing here raises DropDownClosed, which reads the flag set above.
                    this.IsOpen = false;
                }
            }
            else if (e.Key == Key.Escape)
            {
                RibbonElementClassViewModel viewModel = this.DataContext as RibbonElementClassViewModel;
                if (viewModel != null)
                {
                    // Escape closes without committing, even after a mouse pick.
                    m_classSelected = false;
                    e.Handled = true;
                    this.IsOpen = false;
                }
            }
        }
    }
}
