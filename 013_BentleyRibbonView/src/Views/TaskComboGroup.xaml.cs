/*
 * A ribbon group that wires two controls declared in XAML, a task selector drop-down button and a
 * task tool split button, to view models from a TaskComboGroupViewModel. The constructor sets data
 * contexts, icon, key tips, screen tips and widths. It also routes both controls' drop-down open
 * and close events to the shared RibbonManager and binds the group's visibility to the view model.
 * The split button's menu is built on demand: when the drop-down opens, it is rebuilt from the
 * view model's container only if marked dirty, and the flag is then cleared.
 */
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.RibbonView.ViewModels;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Interaction logic for TaskComboGroup.xaml.
    /// </summary>
    public partial class TaskComboGroup : RadRibbonGroup
    {
        /// <summary>
        /// Scans groupVm.Items in order and returns the first item whose Name equals the given name
        /// exactly, or null if none does.
        /// </summary>
        private IRibbonItemViewModel GetViewModelByName(TaskComboGroupViewModel groupVm, string name)
        {
            foreach (var item in groupVm.Items)
            {
                if (item.Name.Equals(name))
                {
                    return item;
                }
            }
            return null;
        }

        public TaskComboGroup(TaskComboGroupViewModel groupVm)
        {
            // This must run first because it creates the named controls used below.
            InitializeComponent();

            // Load TaskComboGroup view.
            this.taskSelectorDropDownButton.DataContext = groupVm.TaskDropDownButtonVM;
            this.taskSelectorDropDownButton.SmallImage = ImageHelper.GetIconImageSource("Task", ImageHelper.SmallSizeForMode, default(IconStyle));

            this.taskSelectorDropDownButton.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.taskSelectorDropDownButton.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;

            RibbonComponentHelper.SetKeyTipServiceAccessText(this.taskSelectorDropDownButton, groupVm.TaskDropDownButtonVM);
            ScreenTip.SetTitle(this.taskSelectorDropDownButton, Properties.Resources.ActiveTask_ToolTipTitle);

            var descriptionBinding = new Binding
            {
                Source = groupVm.TaskDropDownButtonVM,
                Path = new PropertyPath("ActiveTaskToolTipDescription"),
            };
            // The screen tip description follows ActiveTaskToolTipDescription through this binding
            // instead of being copied once.
            this.taskSelectorDropDownButton.SetBinding(ScreenTip.DescriptionProperty, descriptionBinding);
            this.taskSelectorDropDownButton.ToolTipOpening += RibbonComponentHelper.RibbonItemToolTipOpening;

            this.taskToolSplitBtn.DataContext = groupVm.TaskToolSplitButtonVM;
            this.taskToolSplitBtn.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
            this.taskToolSplitBtn.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;

            RibbonComponentHelper.SetRadRibbonSplitButtonPropertiesFromVM(this.taskToolSplitBtn, groupVm.TaskToolSplitButtonVM);

            // A positive GroupWidth fixes both buttons to exactly that width by setting equal
            // minimum and maximum widths. Zero or a negative value keeps the default sizing.
            if (groupVm.GroupWidth > 0)
            {
                this.taskSelectorDropDownButton.MaxWidth = groupVm.GroupWidth;
                this.taskToolSplitBtn.MaxWidth = groupVm.GroupWidth;
                this.taskSelectorDropDownButton.MinWidth = groupVm.GroupWidth;
                this.taskToolSplitBtn.MinWidth = groupVm.GroupWidth;
            }

            this.taskToolSplitBtn.DropDownOpening += taskToolSplitBtn_DropDownOpening;

            // Create binding for the visibility of the task ribbongroup to the group view model
            var visibilityBinding = new Binding
            {
                Source = groupVm,
                Path = new PropertyPath("Visibility"),
            };

            this.SetBinding(TaskComboGroup.VisibilityProperty, visibilityBinding);
        }

        private void taskToolSplitBtn_DropDownOpening(object sender, RoutedEventArgs e)
        {
            // Opening events from any other source are ignored.
            if (sender != this.taskToolSplitBtn)
                return;

            TaskComboToolSplitButtonViewModel vm = this.taskToolSplitBtn.DataContext as TaskComboToolSplitButtonViewModel;
            if (vm == null)
            {
                // Without a split-button view model, the event is marked handled and no menu is
                // built.
                e.Handled = true;
                return;
            }
            if (vm.DropDownContainerIsDirty)
            {
                IDropDownContainer dropDownVm = vm.DropDownContainer;
                // Returning here leaves the dirty flag set, so the next opening tries again.
                if (dropDownVm == null)
                    return;
                RibbonMenuItemCollectionViewModel dropDownItemList = dropDownVm as RibbonMenuItemCollectionViewModel;

                this.taskToolSplitBtn.DropDownContent = RibbonComponentHelper.CreateRadContextMenuFromCollection(dropDownItemList, this.taskToolSplitBtn, false);

                // Later openings reuse this menu until the view model marks the container dirty
                // again.
                vm.DropDownContainerIsDirty = false;
            }
        }
    }
}
