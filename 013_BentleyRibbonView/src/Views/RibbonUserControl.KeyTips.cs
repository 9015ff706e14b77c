/*
 * Handles keyboard and menu access to the ribbon: it expands search results into nested path
 * lists, shows Telerik key tips for tabs and the backstage, runs a tool named by a
 * backslash-separated path, maps keyboard scan codes onto controls in main, overflow and task-zone
 * groups, and builds context menus for picking tasks, workflows and tabs. Static entry points
 * reach the ribbon through the s_ribbonUserControl instance and its m_ribbonView, and most return
 * quietly when either is null. A scan code is tried against main-zone keys first, then the
 * overflow group, then a group whose mapping scan code matches, and finally the attribute and
 * primary group codes.
 */
namespace Bentley.RibbonView.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Windows.Threading;
    using System.Linq;
    using System.Collections;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.RibbonView;
    using Bentley.DgnPlatformNET;
    using Bentley.MstnPlatformNET;
    using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.KeyTips;
    using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.Ribbon.Views;
using Bentley.MstnPlatformNET.XDataTree;
    using Bentley.MstnPlatformNET.WPF;
    using Bentley.UI.Vendor.Wpf;
    using Bentley.UI.WpfComponents;
    using Bentley.RibbonView.Properties;
    using Bentley.RibbonView.ViewModels;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;
using Separator = System.Windows.Controls.Separator;

    /// <summary>
    /// This is RibbonView UserControl Component
    /// </summary>
    public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor

    {
        #region Menu Event Handlers

        /// <summary>
        /// Walks up from the toggle to its RadListBoxItem, then down to the item's
        /// ContentPresenter, and through that presenter's SearchBoxTemplateSelector to the element
        /// named "paths" in the item's template. That ContentControl gets a navigation list
        /// template when the toggle is checked and null otherwise, so the same handler can both
        /// show and clear the list. If any link in this chain is missing, the handler returns
        /// without changing anything.
        /// </summary>
        private void toggleButton_Checked(object sender, RoutedEventArgs e)
        {
            RadToggleButton toggle = sender as RadToggleButton;

            if(toggle == null)
            {
                return;
            }

            DependencyObject parent = toggle.ParentOfType<RadListBoxItem>();

            if(parent == null)
            {
                return;
            }

            // Hidden list items are skipped, so the template is only looked up for visible rows.
            if (((RadListBoxItem)parent).IsVisible == false)
            {
                return;
            }

            // Don't show children when the search item only holds a single plain item
            if (((RadListBoxItem)parent).DataContext is RibbonSearchItem)
            {
                RibbonSearchItem Item = ((RadListBoxItem)parent).DataContext as RibbonSearchItem;
                // Expansion is suppressed only for exactly one child of category ITEM; two
                // children, or a single child of another category, still get the nested list.
                if ((1 == Item.Items.Count) && (RibbonSearchCategory.ITEM == Item.Items[0].ItemCategory))
                    return;
            }

            ContentPresenter itemPresenter = FindVisualChild<ContentPresenter>(parent);
            if(itemPresenter == null)
            {
                return;
            }

            // A direct cast is used here, so the null check only covers a presenter that has no
            // selector at all.
            SearchBoxTemplateSelector selector = (SearchBoxTemplateSelector)itemPresenter.ContentTemplateSelector;
            if(selector == null)
            {
                return;
            }

            // The template is chosen again for the item's own data so that FindName below can
            // search the instance that this same template produced inside the presenter.
            DataTemplate itemTemplate = selector.SelectTemplate(((FrameworkElement)parent).DataContext, null);
            if(itemTemplate == null)
            {
                return;
            }

            // Passing itemPresenter as the templated parent makes FindName look in that particular
            // template instance rather than in the shared template definition.
            ContentControl pathControl = (ContentControl)itemTemplate.FindName("paths", itemPresenter);
            if(pathControl == null)
            {
                return;
            }

            // This line expects IsChecked to hold a value; a checked toggle builds a fresh
            // template bound to this item, and an unchecked one removes the nested list.
            pathControl.ContentTemplate = (toggle.IsChecked.Value) ? CreateNavigateTemplate(((FrameworkElement)parent).DataContext) : null;
        }

        /// <summary>
        /// Builds a DataTemplate whose visual tree is a single ListBox. The DataContext is fixed to
        /// the given object, so the "Items" ItemsSource binding resolves against that search item
        /// rather than against whatever content the template is later applied to. The style comes
        /// from the "PathsItemsControlStyle" entry in this control's Resources, and the list is
        /// pinned to the top of its slot.
        /// </summary>
        private DataTemplate CreateNavigateTemplate (object dataContext)
        {
            // Create the item template to be applied to the list box
            DataTemplate itemTemplate = new DataTemplate();

            // Create a style for the items control that will be nested.
            Style itemsControlStyle = (Style)Resources ["PathsItemsControlStyle"];

            // Create a list box as the returned view.
            FrameworkElementFactory listBoxFactory = new FrameworkElementFactory (typeof (ListBox));
            listBoxFactory.SetBinding(ListBox.ItemsSourceProperty, new Binding("Items"));
            listBoxFactory.SetValue(ListBox.DataContextProperty, dataContext);
            listBoxFactory.SetValue(ListBox.StyleProperty, itemsControlStyle);
            listBoxFactory.SetValue(ListBox.VerticalAlignmentProperty, VerticalAlignment.Top);
            itemTemplate.VisualTree = listBoxFactory;
            return itemTemplate;
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree. Each child is tested and then searched
        /// recursively before the next sibling, so the first match in that order wins, not the
        /// shallowest one. The starting object itself is never tested, and null is returned when
        /// nothing matches.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
        where childItem : DependencyObject
        {
            for(int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if(child != null && child is childItem)
                {
                    return (childItem)child;
                }
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if(childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Public Static API
        /// <summary>
        /// Invalidate Cached Ribbon Data and reload the entire Ribbon.
        /// This will dispose of all Ribbon ViewModels and request the current data from all active RibbonDataSources
        /// </summary>
        internal static void ClearAllCachedRibbonData()
        {
            // Work is done only when both the shared control instance and its ribbon exist, so
            // calls made before the ribbon is built do nothing.
            if (null != s_ribbonUserControl && null != s_ribbonUserControl.m_ribbonView)
                s_ribbonUserControl.ClearCachedRibbonData();
        }

        /// <summary>
        /// Shows key tips for the contents of the current backstage item, and does nothing when the
        /// backstage is closed.
        /// </summary>
        internal static void ActiveBackstageItemKeyTips()
        {
            if (null != s_ribbonUserControl && null != s_ribbonUserControl.m_ribbonView)
            {
                RadRibbonView ribbonView = s_ribbonUserControl.m_ribbonView;
                if (!ribbonView.IsBackstageOpen)
                {
                    return;
                }

                ribbonView.KeyTipService.ShowKeyTipsForCurrentBackstageItemContents();
            }
        }

        /// <summary>
        /// Shows tab key tips. With the backstage open, the backstage is dismissed in favour of the
        /// tab key tips. Otherwise the selected tab is used, or the last selected tab when the
        /// selected tab is null, and nothing happens if neither exists.
        /// </summary>
        internal static void ActiveTabKeyTips()
        {
            if (null != s_ribbonUserControl && null != s_ribbonUserControl.m_ribbonView)
            {
                RadRibbonView ribbonView = s_ribbonUserControl.m_ribbonView;
                if (ribbonView.IsBackstageOpen)
                {
                    // When Backstage is open, we want to hide the Backstage and display KeyTips for the Tabs
                    ribbonView.KeyTipService.ActivateTabKeyTips(null);
                    return;
                }

                // In order to display the KeyTips, we need to check the selected tab and if it is null, fall back to the last selected tab.
                RadRibbonTab selectedTab = ribbonView.SelectedTab;
                // The assignment inside the condition takes LastSelectedTab as the fallback tab
                // and returns when that is also null.
                if (null == selectedTab)
                {
                    if (null == (selectedTab = s_ribbonUserControl.LastSelectedTab))
                        return;
                }

                if (null != ribbonView.KeyTipService && null != selectedTab)
                {
                    ribbonView.KeyTipService.ActivateTabKeyTips(selectedTab);
                }
            }
        }

        /// <summary>
        /// Resizing is done by a full ReloadRibbon call with a null argument, not by adjusting the
        /// layout in place.
        /// </summary>
        internal static void UpdateRibbonSize()
        {
            if (null != s_ribbonUserControl && null != s_ribbonUserControl.m_ribbonView)
                s_ribbonUserControl.ReloadRibbon(null);
        }

        /// <summary>
        /// Any open ribbon group popup is closed before the tool runs, and the path is located in
        /// String mode. The status returned by the private overload is discarded.
        /// </summary>
        internal static void RunTool(string itemPath)
        {
            if (null != s_ribbonUserControl && null != s_ribbonUserControl.m_ribbonView)
            {
                RibbonManager.Manager.CloseRibbonGroupPopup();
                s_ribbonUserControl.RunTool(itemPath, ViewModelPathLocateType.String);
            }
        }
        #endregion

        /// <summary>
        /// Runs a command button addressed as workflow\tab\group\item. Empty entries are dropped,
        /// so leading or doubled backslashes are ignored, and fewer than four pieces gives Error.
        /// For example, "*\TabA\GroupB\#3" takes the active workflow in place of "*" and resolves
        /// "#3" to the third visible command button, which is zero-based index 2. An item reference
        /// without '#' is matched by string instead. The group itself is found from the whole path
        /// rather than from the split pieces.
        /// </summary>
        private StatusInt RunTool(string itemPath, ViewModelPathLocateType locateType)
        {
            if (string.IsNullOrWhiteSpace(itemPath))
                return StatusInt.Error;
            var pieces = itemPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (pieces.Length < 4)
                return StatusInt.Error;

            string tool_workflow = String.Copy(pieces[0].Equals("*") ? RibbonViewApp.Instance.ActiveWorkflow : pieces[0]);
            string tool_tab = pieces[1];
            string tool_group = pieces[2];
            string tool_itemRef = pieces[3];
            string locatedItemRef;

            var ribbonGroup = RibbonViewApp.Instance.GetRibbonGroupViewModelByPath(itemPath, locateType, out locatedItemRef);

            if (null == ribbonGroup)
                return StatusInt.Error;

            // Because empty entries were removed, tool_itemRef has at least one character, so
            // indexing [0] is in range.
            if (tool_itemRef[0] == '#')
            {
                int itemIndex = 0;
                // A bare "#" or a non-numeric suffix such as "#x" skips this block and ends in
                // Error at the bottom of the method.
                if (tool_itemRef.Length > 1 && int.TryParse(tool_itemRef.Substring(1), out itemIndex))
                {
                    var controlIdx = itemIndex - 1;
                    int currentVisibleIndex = 0;
                    var group = ribbonGroup as ISupportsRibbonItems;

                    if (null == group)
                        return StatusInt.Error;

                    // currentVisibleIndex starts at zero and is passed by reference, so the helper
                    // can use it as a running count of visible buttons while it searches nested
                    // items for position controlIdx.
                    var pendingNavigation = RibbonGroupViewModel.GetVisibleCmdButtonByIndex(group.Items, ref currentVisibleIndex, controlIdx);

                    if (null != pendingNavigation)
                    {
                        // Success means the button was found; a button whose CanExecute returns
                        // false still gives Success without running.
                        if (pendingNavigation.CanExecute(null))
                            pendingNavigation.Execute(null);
                        return StatusInt.Success;
                    }
                }
            }
            else
            {
                var group = ribbonGroup as ISupportsRibbonItems;

                if (null == group)
                    return StatusInt.Error;

                var pendingNavigation = RibbonGroupViewModel.GetVisibleCmdButtonByString(group.Items, tool_itemRef);

                if (null != pendingNavigation)
                {
                    if (pendingNavigation.CanExecute(null))
                        pendingNavigation.Execute(null);
                    return StatusInt.Success;
                }
            }

            return StatusInt.Error;
        }

        /// <summary>
        /// Searches the logical tree depth-first for an element whose DataContext supplies access
        /// text equal to itemKeyTip, ignoring case under the current culture. Children that are not
        /// FrameworkElements are skipped together with their subtrees, and the starting element
        /// itself is never tested. A null itemKeyTip matches nothing, so the result is then null.
        /// </summary>
        private static FrameworkElement FindControlByKeyTip(FrameworkElement d, string itemKeyTip)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(d))
            {
                FrameworkElement element = child as FrameworkElement;
                if (null == element)
                    continue;

                ISupportsAccessText viewModel = element.DataContext as ISupportsAccessText;
                if (null != viewModel && !String.IsNullOrWhiteSpace(viewModel.AccessText) && viewModel.AccessText.Equals(itemKeyTip, StringComparison.CurrentCultureIgnoreCase))
                    return element;

                FrameworkElement found = FindControlByKeyTip(element, itemKeyTip);
                if (null != found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Turns a drop-down container into a position-mapping context menu shown at the cursor.
        /// Only the MenuItemCollection and WPFLayoutContainer types produce a menu; any other type,
        /// or a null container or menu, returns false.
        /// </summary>
        private bool ShowContextMenuForDropDownContainer(IDropDownContainer ddContainer)
        {
            if (null == ddContainer)
                return false;

            ContextMenu menu = null;

            switch (ddContainer.ContainerType)
            {
                case RibbonDropDownContainerType.MenuItemCollection:
                    menu = RibbonComponentHelper.CreatePosMappingContextMenuFromMenuItemCollection((ddContainer as RibbonMenuItemCollectionViewModel));
                    break;
                case RibbonDropDownContainerType.WPFLayoutContainer:
                    menu = RibbonComponentHelper.CreatePosMappingContextMenuFromItemCollection(((ddContainer as RibbonDropDownPanelViewModel).Items));
                    break;
                default:
                    break;
            }

            if (null != menu)
            {
                ShowPopupContextMenuAtCursor(menu);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts like a press on a control found by key tip. A control whose DataContext has a
        /// drop-down container opens its menu instead. Otherwise a relay command, if present, runs
        /// without a CanExecute check. The method returns true even when the DataContext offers
        /// neither, so any control it finds still takes the keystroke.
        /// </summary>
        private bool SimulateButtonAction(FrameworkElement control)
        {
            if (control == null)
                return false;

            if (control.DataContext is ISupportsDropDownContainer)
                return ShowContextMenuForDropDownContainer((control.DataContext as ISupportsDropDownContainer).DropDownContainer);

            var relayFetcher = control.DataContext as ISupportsMstnRelayCommand;

            if (null != relayFetcher)
                relayFetcher.Command.Execute(null);

            return true;
        }

        private bool ProcessKeyStrokeForGroup(RadRibbonGroup group, string itemKeyTip)
        {
            return SimulateButtonAction(FindControlByKeyTip(group, itemKeyTip));
        }

        /// <summary>
        /// Only the first group in the Main zone is searched, and its result is returned as is, so
        /// later Main groups are never consulted.
        /// </summary>
        private bool ProcessKeyStrokeForMainGroup(RadRibbonTab ribbonTab, string itemKeyTip)
        {
            foreach (RadRibbonGroup group in ribbonTab.Items)
            {
                IGroupSupportsPositionMapping data = group.DataContext as IGroupSupportsPositionMapping;

                if (null != data && data.GroupZone == RibbonGroupZone.Main)
                    return ProcessKeyStrokeForGroup(group, itemKeyTip);
            }
            return false;
        }

        /// <summary>
        /// Returns the view model of the first group whose position-mapping scan code equals
        /// scanCode, or null when no group matches or the matching group's DataContext is not an
        /// IRibbonItemViewModel.
        /// </summary>
        private static IRibbonItemViewModel FindGroupByScanCode(RadRibbonTab ribbonTab, int scanCode)
        {
            foreach (RadRibbonGroup group in ribbonTab.Items)
            {
                IGroupSupportsPositionMapping data = group.DataContext as IGroupSupportsPositionMapping;

                if (null != data && data.PositionMappingScanCode == scanCode)
                    return group.DataContext as IRibbonItemViewModel;
            }
            return null;
        }

        /// <summary>
        /// Only the first Overflow-zone group is searched. The scan code is turned into a key
        /// through the task-zone mapping, not the main-zone mapping, before the group is searched
        /// for a control with that key tip.
        /// </summary>
        private static FrameworkElement FindOverflowItemByScanCode(RadRibbonTab ribbonTab, int scanCode)
        {
            foreach (RadRibbonGroup group in ribbonTab.Items)
            {
                IGroupSupportsPositionMapping data = group.DataContext as IGroupSupportsPositionMapping;

                if (null != data && RibbonGroupZone.Overflow == data.GroupZone)
                {
                    var itemKeyTip = UserInterfaceMgr.GetTaskZoneKeyFromScanCode(scanCode);
                    return FindControlByKeyTip(group, itemKeyTip) ;
                }
            }
            return null;
        }

        #region IRibbonActionProvider

        /// <summary>
        /// Maps a keyboard scan code to a ribbon action on the selected tab, or on the last
        /// selected tab when none is selected. A zero scan code, or no tab at all, gives false. The
        /// first match decides the result: main-zone keys, then an overflow control, then a
        /// task-zone group, and finally the attribute or primary group codes.
        /// </summary>
        public bool ProcessKeystroke(int scanCode, int qualifierMask)
        {
            if (0 == scanCode)
                return false;

            if (null != s_ribbonUserControl && (null != s_ribbonUserControl.m_ribbonView))
            {
                RadRibbonView ribbonView = s_ribbonUserControl.m_ribbonView;
                RadRibbonTab ribbonTab = ribbonView.SelectedTab;
                if (null == ribbonTab)
                {
                    if (null == (ribbonTab = LastSelectedTab))
                        return false;
                }

                // A non-null main-zone key ends processing with the main group's result, even when
                // no control carries that key tip.
                var itemKeyTip = UserInterfaceMgr.GetMainZoneKeyFromScanCode(scanCode);
                if (null != itemKeyTip)
                    return ProcessKeyStrokeForMainGroup(ribbonTab, itemKeyTip);

                var overflowItem = FindOverflowItemByScanCode(ribbonTab, scanCode);
                if (null != overflowItem)
                    return SimulateButtonAction(overflowItem);

                // If this is a unique occurrence of a taskzone group, we want to simulate a press of the group button.
                var ribbonGroup = FindGroupByScanCode(ribbonTab, scanCode);

                if (null != ribbonGroup)
                {
                    // A group with an "XDataTreeNodePath" entry opens a dgnlib tool container
                    // instead of the group popup. The auto-size threshold defaults to 6 unless
                    // "XDataTreeAutoSizeThreshold" overrides it, and the popup's status becomes
                    // the final answer with no fall-through to the checks below.
                    if (ribbonGroup is ISupportsExtendedData)
                    {
                        var extended = ribbonGroup as ISupportsExtendedData;
                        object objActiveTask;

                        if (extended.TryGetExtendedData(out objActiveTask, "XDataTreeNodePath"))
                        {
                            int autoSizeThreshold = 6;
                            string activePath = objActiveTask as string;

                            if (extended.TryGetExtendedData(out objActiveTask, "XDataTreeAutoSizeThreshold"))
                                autoSizeThreshold = (int)(objActiveTask);

                            if (StatusInt.Success == PopupDgnlibToolContainer(activePath, autoSizeThreshold))
                            {
                                return true;
                            }
                            return false;
                        }
                    }


                    // The group is shown at the cursor by its unique occurrence name; if that
                    // fails, processing falls through to the attribute and primary group checks.
                    if (StatusInt.Success == ShowRibbonGroupAtCursor(ribbonGroup.UniqueOccurrenceName, default(ViewModelPathLocateType), RibbonGroupPopupPosition.Unused))
                    {
                        return true;
                    }
                }

                // The attribute and primary group codes are tested only after no group claimed the
                // scan code, and they exclude each other.
                if (UserInterfaceMgr.AttributeGroupKeyboardScanCode == scanCode)
                {
                    if (StatusInt.Success == PopupAttributesRibbonGroup())
                    {
                        return true;
                    }
                }
                else if (UserInterfaceMgr.PrimaryGroupKeyboardScanCode == scanCode)
                {
                    if (StatusInt.Success == PopupPrimaryRibbonGroup())
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region TaskBar Methods
        /// <summary>
        /// Makes the task at taskPath active. Leading backslashes are stripped, so "\A\B" is looked
        /// up as "A\B". A path made only of backslashes becomes empty and gives Error, as does a
        /// path that matches no task node.
        /// </summary>
        public StatusInt SetTaskNavigationPath(string taskPath)
        {
            if (string.IsNullOrEmpty(taskPath))
            {
                return StatusInt.Error;
            }

            taskPath = taskPath.TrimStart(new[] { '\\' });
            if (string.IsNullOrEmpty(taskPath))
            {
                return StatusInt.Error;
            }

            TaskNodeViewModel newTaskPicked = RibbonViewApp.Instance.TaskData.FindTaskNodeByPath(taskPath);
            if (newTaskPicked is null)
            {
                return StatusInt.Error;
            }

            RibbonViewApp.Instance.TaskData.ActiveTask = newTaskPicked;
            return StatusInt.Success;
        }

        /// <summary>
        /// Fills menuItems with one entry per task and recurses into tasks that have children.
        /// itemCount indexes KeyboardStrings to build an underscore access key, and entries past
        /// the end of that array get no key. A parent task becomes a submenu whose first entry,
        /// keyed with KeyboardStrings[0], activates the parent itself, followed by a separator; its
        /// children then start at index 1 so their keys do not clash with that first entry.
        /// </summary>
        private static void PopulateTaskPickerContextMenu(int itemCount, ItemCollection menuItems, ReadOnlyCollection<TaskNodeViewModel> tasks)
        {
            var maxTools = UserInterfaceMgr.KeyboardStrings.Length;
            string kbdString;

            foreach (TaskNodeViewModel node in tasks)
            {
                MenuItem menuItem = new MenuItem();
                kbdString = string.Empty;
                if (itemCount < maxTools)
                {
                    // The leading underscore makes the next character the WPF access key, and the
                    // trailing spaces separate the key from the task name.
                    kbdString = string.Format("_{0}   ", UserInterfaceMgr.KeyboardStrings[itemCount]);
                }
                menuItem.Header = string.Format("{0}{1}", kbdString, node.Name);
                menuItem.Icon = node.GetMenuImageForTask();

                if (node.Children.Count > 0)
                {
                    MenuItem nodeItem = new MenuItem();
                    string subMenuHotkey = string.Empty;
                    if (maxTools > 0)
                    {
                        // This check keeps the array access in range when KeyboardStrings is
                        // empty.
                        subMenuHotkey = string.Format("_{0}   ", UserInterfaceMgr.KeyboardStrings[0]);
                    }
                    nodeItem.Header = string.Format("{0}{1}", subMenuHotkey, node.Name);
                    nodeItem.Icon = node.GetMenuImageForTask();
                    nodeItem.Command = new MstnRelayCommand(new ActivateTaskByPathCmd(UserInterfaceMgr.GetToolPathString(node.TaskDataTreeNode)));

                    menuItem.Items.Add(nodeItem);
                    menuItem.Items.Add(new Separator());

                    PopulateTaskPickerContextMenu(1, (menuItem.Items as ItemCollection), node.Children);
                    menuItems.Add(menuItem);

                    itemCount++;
                }
                else
                {
                    menuItem.Header = string.Format("{0}{1}", kbdString, node.Name);
                    menuItem.Command = new MstnRelayCommand(new ActivateTaskByPathCmd(UserInterfaceMgr.GetToolPathString(node.TaskDataTreeNode)));
                    itemCount++;
                    menuItems.Add(menuItem);
                }
            }
        }

        /// <summary>
        /// Builds the task picker from the root tasks. Focus goes to the session default before the
        /// menu opens at the cursor, and an empty menu is never shown.
        /// </summary>
        public void ShowTaskPickerMenu()
        {
            ContextMenu menu = new ContextMenu();

            PopulateTaskPickerContextMenu(0, menu.Items, RibbonViewApp.Instance.TaskData.RootTasks);

            if (menu.HasItems)
            {
                Session.SetFocusToDefault();
                ShowPopupContextMenuAtCursor(menu);
            }
            return;
        }
        #endregion
        #region WorkflowBar methods
        /// <summary>
        /// Only workflows whose Visibility is Visible are added and counted, so hidden workflows
        /// leave no gaps in the numbering of access keys.
        /// </summary>
        private static void PopulateWorkflowPickerContextMenu(ItemCollection menuItems, IList<WorkflowViewModel> workflows)
        {
            int itemCount = 0;
            int maxTools = UserInterfaceMgr.KeyboardStrings.Length;

            foreach (WorkflowViewModel vm in workflows)
            {
                if (vm.Visibility == RibbonItemVisibility.Visible)
                {
                    MenuItem menuItem = new MenuItem();
                    string kbdString = string.Empty;
                    if (itemCount < maxTools)
                    {
                        kbdString = string.Format("_{0}   ", UserInterfaceMgr.KeyboardStrings[itemCount]);
                    }
                    menuItem.Header = string.Format("{0}{1}", kbdString, vm.Label);
                    menuItem.Command = new MstnRelayCommand(new ActivateWorkflowByNameCmd(vm.Name));
                    itemCount++;
                    menuItems.Add(menuItem);
                }
            }
        }

        /// <summary>
        /// Does nothing when the control instance is missing; otherwise it lists all available
        /// workflows and shows the menu only when at least one is visible.
        /// </summary>
        public static void ShowWorkflowMenu()
        {
            if (null == s_ribbonUserControl)
            {
                return;
            }
            ContextMenu menu = new ContextMenu();

            PopulateWorkflowPickerContextMenu(menu.Items, RibbonViewApp.Instance.WorkflowData.AllAvailableWorkflows);

            if (menu.HasItems)
            {
                Session.SetFocusToDefault();
                s_ribbonUserControl.ShowPopupContextMenuAtCursor(menu);
            }
            return;
        }
        #endregion

        #region TabBar
        /// <summary>
        /// Builds the tab picker. It uses s_ribbonUserControl directly, so it expects that instance
        /// to exist. When a backstage exists it comes first, labelled with the File resource string
        /// and followed by a separator. Each item uses its own access text if it has one; otherwise
        /// it takes the next KeyboardStrings entry, and only that fallback advances the counter.
        /// For example, a backstage without access text takes entry 0, a tab with access text "H"
        /// shows "_H", and the next tab without access text takes entry 1.
        /// </summary>
        private static void PopulateTabPickerContextMenu(ItemCollection menuItems)
        {
            int itemCount = 0;  // Keyboard Shortcut is to add an incremental number with the item name such as _1, _2, _3, _4 

            string[] kbdStrings = UserInterfaceMgr.KeyboardStrings;
            string kbdString;

            if (s_ribbonUserControl.RibbonView.Backstage != null)
            {
                MenuItem backStageMenuItem = new MenuItem();
                string accessText = KeyTipService.GetAccessText(s_ribbonUserControl.RibbonView.Backstage);
                if (string.IsNullOrWhiteSpace(accessText))
                {
                    kbdString = string.Format("_{0}   ", UserInterfaceMgr.KeyboardStrings[itemCount]);
                    itemCount++;
                }
                else
                {
                    kbdString = string.Format("_{0}   ", accessText);
                }
                backStageMenuItem.Header = string.Format("{0}{1}", kbdString, Properties.Resources.File_Label);
                backStageMenuItem.Command = s_ribbonUserControl.OpenBackstageCmd;
                menuItems.Add(backStageMenuItem);

                menuItems.Add(new Separator());
            }
            foreach (Object obj in s_ribbonUserControl.RibbonView.Items)
            {
                kbdString = string.Empty;
                RadRibbonTab tab = obj as RadRibbonTab;
                // Only visible tabs are listed, and tabs whose DataContext is not an
                // IRibbonItemViewModel are skipped below without using up a number.
                if (null != tab && Visibility.Visible == tab.Visibility)
                {
                    string accessText = KeyTipService.GetAccessText(tab);
                    if (string.IsNullOrWhiteSpace(accessText))
                    {
                        kbdString = string.Format("_{0}   ", UserInterfaceMgr.KeyboardStrings[itemCount]);
                    }
                    else
                    {
                        kbdString = string.Format("_{0}   ", accessText);
                    }

                    MenuItem tabItem = new MenuItem();
                    IRibbonItemViewModel tabModel = (tab.DataContext as IRibbonItemViewModel);
                    if (null != tabModel)
                    {

                        tabItem.Header = string.Format("{0}{1}", kbdString, tab.Header);
                        tabItem.Command = new MstnRelayCommand(new ActivateTabByPathCmd(tabModel.UniqueOccurrenceName));

                        if (string.IsNullOrWhiteSpace(accessText))
                        {
                            itemCount++;
                        }
                        menuItems.Add(tabItem);
                    }
                }
            }
        }

        /// <summary>
        /// Moves focus to the session default and shows the tab menu at the cursor only when it has
        /// at least one entry.
        /// </summary>
        public static void ShowTabMenu()
        {
            ContextMenu menu = new ContextMenu();

            PopulateTabPickerContextMenu(menu.Items);

            if (menu.HasItems)
            {
                Session.SetFocusToDefault();
                s_ribbonUserControl.ShowPopupContextMenuAtCursor(menu);
            }
        }

        #endregion

        #region PositionMapping
        /// <summary>
        /// Responsible for executing all actions necessary to show PositionMappingHints
        /// </summary>
        public void ShowPositionMappingHints()
        {
            // Hints are shown only for a selected tab while the ribbon is not minimized; otherwise
            // the call does nothing.
            RadRibbonTab ribbonTab = m_ribbonView.SelectedTab;

            if (null != ribbonTab && !m_ribbonView.IsMinimized)
            {
                m_PositionMappingHintService.ShowAidsForTab(ribbonTab);
            }
        }
        #endregion

        #region IRibbonActionProvider
        /// <summary>
        /// Reports false when no control instance exists.
        /// </summary>
        public static bool IsRibbonMinimized()
        {
            if (null == s_ribbonUserControl)
                return false;
            return s_ribbonUserControl.RibbonView.IsMinimized;
        }

        /// <summary>
        /// Focuses the ribbon when it lacks keyboard focus; the return value is always Success cast
        /// to int, whatever Focus did.
        /// </summary>
        public int SetFocusToHome()
        {
            if (!m_ribbonView.IsKeyboardFocused)
            {
                m_ribbonView.Focus();
            }
            return (int)StatusInt.Success;
        }
        #endregion

        /// <summary>
        /// While the ribbon is minimized and its popup is closed, moving the mouse over it opens
        /// the last selected tab, provided the session setting allows this. The search box's bounds
        /// are worked out from its top-left margin and RenderSize, moved into ribbon coordinates.
        /// Any pointer X at or beyond the box's left edge suppresses the opening, so hovering over
        /// the search area leaves the ribbon minimized.
        /// </summary>
        private void ribbonView_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_ribbonView.IsMinimized && !m_ribbonView.IsMinimizedPopupOpen && Session.ShouldOpenMinimizedRibbonOnMouseHit)
            {
                if (null != searchBox)
                {
                    var t = searchBox.TransformToVisual(m_ribbonView);
                    Rect boundingBox = t.TransformBounds(new Rect(new System.Windows.Point(searchBox.Margin.Left, searchBox.Margin.Top), searchBox.RenderSize));

                    if (e.GetPosition(sender as UIElement).X >= boundingBox.Left)
                    {
                        // Don't open it
                        return;
                    }
                }
                DisplayActiveMinimizedTab();
            }
        }

        internal static bool ActiveTabDisplay()
        {
            if (null != s_ribbonUserControl)
                return s_ribbonUserControl.DisplayActiveMinimizedTab();
            return false;
        }
        /// <summary>
        /// Selects the last selected tab only when the ribbon is minimized and its popup is closed,
        /// and returns whether it did so; selecting the tab is what shows the minimized ribbon's
        /// content.
        /// </summary>
        internal bool DisplayActiveMinimizedTab()
        {
            RadRibbonTab lastTab = LastSelectedTab;
            if (null != lastTab && m_ribbonView.IsMinimized && !m_ribbonView.IsMinimizedPopupOpen)
            {
                lastTab.IsSelected = true;
                return true;
            }
            return false;
        }

        #region IUISyncEventMonitor
        /// <summary>
        /// Queues the action on the control's dispatcher at ApplicationIdle priority and returns at
        /// once, so the action runs after pending higher-priority work such as input and rendering.
        /// </summary>
        void Dispatch(Action action)
        {
            Dispatcher.BeginInvoke(action, DispatcherPriority.ApplicationIdle);
        }
        #endregion
    }
}
