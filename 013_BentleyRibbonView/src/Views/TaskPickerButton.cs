/*
 * Shows a small ribbon drop-down button whose drop-down holds a task tree, letting the user choose
 * the active task. The constructor binds the view model, hooks the Loaded event to restore the
 * saved drop-down size, and wires the open and close events to both the ribbon manager and this
 * button. Opening syncs the tree selection to the application's active task and attaches mouse and
 * key handlers. Closing saves the size and detaches those handlers. Create is the factory that
 * also applies view-model properties and the enabled binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Bentley.RibbonView.ViewModels;

using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Telerik.Windows.Controls.RibbonView;

using Bentley.UI.Threading;

using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Sub-class of Telerik's RadRibbonDropDown button that allows us to add drop-downs in the MicroStation Ribbon
    /// </summary>
    public partial class TaskPickerButton : RadRibbonDropDownButton
    {
        public TaskPickerButton(TaskPickerViewModel vm)
        {
            DataContext = vm;
            this.InitializeComponent();

            this.Loaded += this.taskDropDownButton_Loaded;

            this.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;

            this.DropDownClosed += this.taskDropDownButton_DropDownClosed;
            this.DropDownOpened += this.TaskPickerButton_DropDownOpened;

            Size = ButtonSize.Small;
        }


        private void TaskPickerButton_DropDownOpened(object sender, RoutedEventArgs e)
        {
            // These handlers are added on every open and removed on close, so they never pile up
            // across openings.
            taskTreeView.PreviewKeyUp += taskTreeView_PreviewKeyUp;

            taskTreeView.PreviewMouseDown += taskTreeView_PreviewMouseDown;

            var vm = DataContext as TaskPickerViewModel;

            //make sure the selected task appears in the selection
            TaskNodeViewModel.EnsureParentIsExpanded(RibbonViewApp.Instance.TaskData.ActiveTask);
            // The parent is expanded first so the active task's node can get a container that the
            // lines below can find.
            vm.SelectedTask = RibbonViewApp.Instance.TaskData.ActiveTask;

            Bentley.MstnPlatformNET.Ribbon.Views.RibbonBar.Instance.RibbonView.IsKeyTipsOpen = false;

            // Pending dispatcher work runs here so the new selection's container exists before
            // SelectedContainer is read.
            DispatcherHelper.DoEvents();
           
            var selected = taskTreeView.SelectedContainer;

            if (selected != null)
            {
                selected.EnsureVisible();
                selected.Focus();
            }
            else
                taskTreeView.Focus ();
            
        }

        /// <summary>
        /// Depth-first search from the clicked element: a TextBlock yields its DataContext as a
        /// task node, or null if it is not one. Any other element walks its logical children and
        /// returns the first child that is a task node, or the first non-null result from recursing
        /// into it. Children that are not FrameworkElements recurse with null and yield nothing.
        /// </summary>
        static TaskNodeViewModel GetUserSelectedTaskModel (FrameworkElement d)
        {
            TaskNodeViewModel phase = null;
            if (d == null)
                return null;
            if (d is TextBlock)
                return (d as TextBlock).DataContext as TaskNodeViewModel;

            foreach (var child in LogicalTreeHelper.GetChildren(d))
            {
                if (child is TaskNodeViewModel)
                    return child as TaskNodeViewModel;

                phase = GetUserSelectedTaskModel(child as FrameworkElement);

                if (phase != null)
                    return phase;
            }

            return null;
        }

        private void taskTreeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                //find the selected task
                var task = GetUserSelectedTaskModel(e.OriginalSource as FrameworkElement);

                if (task != null)
                {
                    //set the active task and close the picker
                    var vm = DataContext as TaskPickerViewModel;
                    vm.ActiveTask = task;
                    // Marking the press handled stops the tree from processing it further before
                    // the drop-down closes.
                    e.Handled = true;
                    this.IsOpen = false;
                }
            }
        }

        void taskTreeView_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //set the active task and close the picker
                var vm = DataContext as TaskPickerViewModel;
                // Return commits the tree's current selection, not an element under the mouse.
                vm.ActiveTask = vm.SelectedTask;
                e.Handled = true;
                this.IsOpen = false;
            }
        }

        

        //when loaded we initialize the size
        private void taskDropDownButton_Loaded(object sender, RoutedEventArgs e)
        {
            this.DropDownWidth = RibbonViewState.StateData.TaskPickerDropDownWidth;
            this.DropDownHeight = RibbonViewState.StateData.TaskPickerDropDownHeight;
        }
        //when closed we save the state so we can restore it next time we open it
        private void taskDropDownButton_DropDownClosed(object sender, RoutedEventArgs e)
        {
            // The size goes into shared state, which the Loaded handler reads to size the
            // drop-down next time.
            RibbonViewState.StateData.TaskPickerDropDownWidth = this.DropDownWidth;
            RibbonViewState.StateData.TaskPickerDropDownHeight = this.DropDownHeight;

            taskTreeView.PreviewKeyUp -= taskTreeView_PreviewKeyUp;

            taskTreeView.PreviewMouseDown -= taskTreeView_PreviewMouseDown;
        }

        internal static TaskPickerButton Create(TaskPickerViewModel vm)
        {
            TaskPickerButton dropDownButton = new TaskPickerButton(vm);

            if (dropDownButton != null)
            {
                // This flag is added to the view model before the helper copies the view model's
                // properties onto the button.
                vm.AddExtendedData("UseStandardToolTip", "UseStandardToolTip");
                RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(dropDownButton, vm);
                RibbonComponentHelper.SetIsEnabledBinding(vm, dropDownButton);


            }

            return dropDownButton;
        }
    }
}
