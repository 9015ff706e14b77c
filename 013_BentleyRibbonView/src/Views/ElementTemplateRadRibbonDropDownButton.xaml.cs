/*
 * Code-behind for a ribbon drop-down that lets the user pick the active element template from two
 * tree views, treeTemplates and treeRecent, driven by an ElementTemplatePickerViewModel held in
 * DataContext. Opening the drop-down attaches click and key handlers to both trees, then selects,
 * reveals and focuses the current active template. A click on a non-folder item, or Return on a
 * selected non-folder, makes it ActiveTemplate and closes the drop-down. Closing saves the search
 * toggle and the drop-down size to RibbonViewState and detaches the tree handlers, and Loaded
 * reads those saved values back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Bentley.RibbonView.ViewModels;
using Bentley.UI.Threading;

namespace Bentley.RibbonView.Views
	{
    /// <summary>
    /// Interaction logic for ElementTemplateRadRibbonDropDownButton.xaml
    /// </summary>
    public partial class ElementTemplateRadRibbonDropDownButton : RadRibbonDropDownButton
		{
        /// <summary>
        /// Constructor for a new <see cref="ElementTemplateRadRibbonDropDownButton"/>
        /// </summary>
        public ElementTemplateRadRibbonDropDownButton() : base()
            {
            InitializeComponent();
            // We can't override the OnToggleButtonCheckedStateChanged method - instead we
            // need to handle the CheckedStateEvent and turn off automatic closure when checked
            AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(OnToggleButtonCheckedStateChanged));
            AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(OnToggleButtonCheckedStateChanged));

            // The platform RibbonManager and this control's own handlers both subscribe to opening
            // and closing, so the shared manager sees this drop-down as well as the local work
            // below.
            DropDownOpened += Bentley.MstnPlatformNET.Ribbon.RibbonManager.Manager.RibbonDropDownOpened;
            DropDownClosed += Bentley.MstnPlatformNET.Ribbon.RibbonManager.Manager.RibbonDropDownClosed;
            DropDownOpened += ElementTemplateDropDownButton_DropDownOpened;
            DropDownClosed += ElementTemplateDropDownButton_DropDownClosed;
            
            Loaded += ElementTemplateDropDownButton_Loaded;
            }
        #region EventHandlers
        private void ElementTemplateDropDownButton_DropDownOpened(object sender, RoutedEventArgs e)
            {
            // Each open adds exactly one subscription per tree, and the close handler removes them
            // again; without that pairing, repeated opens would stack handlers and a single click
            // or key press would run them several times.
            treeTemplates.PreviewKeyUp += templateTreeView_PreviewKeyUp;
            treeTemplates.PreviewMouseDown += templateTreeView_PreviewMouseDown;
            treeRecent.PreviewKeyUp += templateTreeView_PreviewKeyUp;
            treeRecent.PreviewMouseDown += templateTreeView_PreviewMouseDown;
 
            // Requires DataContext to be an ElementTemplatePickerViewModel; the same assumption
            // holds in the click, key and search handlers.
            ElementTemplatePickerViewModel vm = this.DataContext as ElementTemplatePickerViewModel;
            
            // Expanding the ancestor folders first lets the tree produce an item container for the
            // active template, so the selection made next can be shown.
            TemplateViewModel.EnsureParentIsExpanded(vm.ActiveTemplate);           
            vm.SelectedTemplate = vm.ActiveTemplate;

            // Lets the pending expansion and selection be applied before SelectedContainer is read
            // below.
            DispatcherHelper.DoEvents();

            // Null when there is no active template or no container exists for it; in that case
            // focus goes to the tree itself.
            RadTreeViewItem activeTemplateTVI = treeTemplates.SelectedContainer;
            if(activeTemplateTVI != null)
                {
                activeTemplateTVI.EnsureVisible();
                activeTemplateTVI.Focus();
                }
            else
                {
                // "To give tree view focus so user can use up and down arrows to navigate and enter key to select"
                treeTemplates.Focus();
                }
            }
        private void templateTreeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
            TemplateViewModel t = null;
            // A click on text can report a TextElement, which is not a FrameworkElement, so both
            // kinds are checked for a TemplateViewModel DataContext.
            if (e.OriginalSource is System.Windows.Documents.TextElement)
                {
                t = (e.OriginalSource as System.Windows.Documents.TextElement).DataContext as TemplateViewModel;
                }
            else if (e.OriginalSource is FrameworkElement)
                {
                t = (e.OriginalSource as FrameworkElement).DataContext as TemplateViewModel;
                }
            // Clicks on folders or on items without a TemplateViewModel are left unhandled, so the
            // tree still expands, collapses or selects as usual.
            if (t != null && !t.IsFolder)
                {
                (this.DataContext as ElementTemplatePickerViewModel).ActiveTemplate = t;
                e.Handled = true;
                // Closing raises DropDownClosed, which saves the settings and detaches these
                // handlers.
                this.IsOpen = false;
                }
            }
        private void templateTreeView_PreviewKeyUp(object sender, KeyEventArgs e)
            {
            // Reacts on key release, and only to Return; arrow keys keep moving SelectedTemplate
            // without committing it.
            if (e.Key == Key.Return)
                {
                // set selected item and close
                ElementTemplatePickerViewModel vm = this.DataContext as ElementTemplatePickerViewModel;
                // Return acts only when a template that is not a folder is selected.
                if (vm.SelectedTemplate != null && !vm.SelectedTemplate.IsFolder)
                    {
                    vm.ActiveTemplate = vm.SelectedTemplate;
                    e.Handled = true;
                    this.IsOpen = false;
                    }
                }
            }
        private void ElementTemplateDropDownButton_DropDownClosed(object sender, RoutedEventArgs e)
            {
            // These values are read back in the Loaded handler, so the search toggle and size
            // survive between uses of the control.
            RibbonViewState.StateData.TemplatePickerShowSearch = menuSearch.IsChecked;

            RibbonViewState.StateData.TemplatePickerDropDownWidth = DropDownWidth;
            RibbonViewState.StateData.TemplatePickerDropDownHeight = DropDownHeight;

            // Remove handlers; they are added again when the DropDown is reopened
            treeTemplates.PreviewKeyUp -= templateTreeView_PreviewKeyUp;
            treeTemplates.PreviewMouseDown -= templateTreeView_PreviewMouseDown;
            treeRecent.PreviewKeyUp -= templateTreeView_PreviewKeyUp;
            treeRecent.PreviewMouseDown -= templateTreeView_PreviewMouseDown;
            }
        /// <summary>
        /// Runs on Loaded, before any open, so the first drop-down already uses the saved search
        /// and size settings.
        /// </summary>
        private void ElementTemplateDropDownButton_Loaded(object sender, RoutedEventArgs e)
            {
            // Get the settings for the displayed things
            menuSearch.IsChecked = RibbonViewState.StateData.TemplatePickerShowSearch;

            DropDownWidth = RibbonViewState.StateData.TemplatePickerDropDownWidth;
            DropDownHeight = RibbonViewState.StateData.TemplatePickerDropDownHeight;
            }

        private void OnToggleButtonCheckedStateChanged(object sender, RoutedEventArgs e)
            {
            var toggleButton = e.OriginalSource as RadToggleButton;
            // Finds the nearest RadDropDownButton above the toggle, which may be this control or
            // another drop-down button nested inside it.
            var dropDownButton = toggleButton.ParentOfType<RadDropDownButton>();

            if (toggleButton == null || dropDownButton == null)
                return;

            // A checked toggle sets KeepOpen to true so the drop-down stays open; unchecking sets
            // it back to false.
            dropDownButton.KeepOpen = toggleButton.IsChecked.Value;
            }
        private void searchBox_TextChanged(object sender, TextChangedEventArgs e)
            {
            string searchText = (sender as TextBox).Text;

            ElementTemplatePickerViewModel vm = this.DataContext as ElementTemplatePickerViewModel;
            vm.FilterText = searchText;
            // ItemsSource is reassigned on every text change so the tree shows the collection
            // filtered by the new text, and ExpandAll reveals matches inside folders.
            this.treeTemplates.ItemsSource = vm.FilteredTemplates;
            treeTemplates.ExpandAll();
            }
        #endregion
		}
	}
