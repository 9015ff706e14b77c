/*
 * Handles how ribbon tabs are activated and the UI events around that. A tab's group controls are
 * built from its view model only the first time it is selected. The code tracks the last selected
 * tab and the last ordinary tab, hides the contextual tab while the application menu is open and
 * restores it afterwards, and selects another visible tab when the selected one is hidden. The
 * static helpers work through the shared s_ribbonUserControl instance and return early while it is
 * null. RibbonManager.Manager.LoadingRibbon is set while tabs are built, which blocks builds from
 * starting inside another build; ribbonView_SelectionChanged reads the same flag to decide whether
 * to store the workflow's tab name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Markup;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using Bentley.RibbonView.ViewModels;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.Ribbon.Views;
using Bentley.MstnPlatformNET.WPF;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Commands;
using Bentley.Windowing;
using Bentley.UI;
using Bentley.UI.Mvvm;
using Bentley.UI.Vendor.Wpf;
using Bentley.RibbonView.RibbonCustomize;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Interaction logic for RibbonUserControl.xaml
    /// </summary>
    public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor
    {
        /// <summary>
        /// Returns true when any pinned group has the key groupName. A pinned group's key is its
        /// "XDataTreeNodePath" extended data when it has that entry, otherwise its Name. The
        /// comparison is an ordinal string equality, so a group named "Draw" whose node path is
        /// "Home\Draw" matches only "Home\Draw".
        /// </summary>
        internal static bool GroupProcessedInPinnedList(string groupName, IList<IRibbonItemViewModel> pinnedGroups)
        {
            // A null or empty pinned list matches nothing, so every group is treated as not yet
            // processed.
            if (null == pinnedGroups || pinnedGroups.Count == 0)
                return false;

            foreach (var pinnedGroup in pinnedGroups)
            {
                string pinnedGroupName = pinnedGroup.Name;
                ISupportsExtendedData eDataSupporter = pinnedGroup as ISupportsExtendedData;
                if (null != eDataSupporter)
                {
                    object extendedDataProp;
                    if (eDataSupporter.TryGetExtendedData(out extendedDataProp, "XDataTreeNodePath"))
                    {
                        // Extended data that is not a string becomes null here, and it can then
                        // only match a null groupName.
                        pinnedGroupName = extendedDataProp as string;
                    }
                }
                if (groupName == pinnedGroupName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Derives groupVm's key by the same rule used for pinned groups, so both sides are
        /// compared by node path when one exists, and then delegates to the string overload.
        /// </summary>
        internal static bool GroupProcessedInPinnedList(IRibbonItemViewModel groupVm, IList<IRibbonItemViewModel> pinnedGroups)
        {
            if (null == pinnedGroups || pinnedGroups.Count == 0)
                return false;

            string groupName = groupVm.Name;
            ISupportsExtendedData eDataSupporter = groupVm as ISupportsExtendedData;
            if (null != eDataSupporter)
            {
                object extendedDataProp;
                if (eDataSupporter.TryGetExtendedData(out extendedDataProp, "XDataTreeNodePath"))
                {
                    groupName = extendedDataProp as string;
                }
            }
            return GroupProcessedInPinnedList(groupName, pinnedGroups);
        }

        /// <summary>
        /// Builds a tab's group controls lazily, the first time the tab is about to be selected.
        /// Pinned groups are added first and the tab's other groups after them.
        /// </summary>
        private void ribbonView_PreviewTabSelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // Returns at once while a ribbon load is in progress. Marking the event handled stops
            // this selection from going through.
            if (RibbonManager.Manager.LoadingRibbon)
            {
                e.Handled = true;
                // fire from previous ? throw away for now 
                return; // we will be loading eventually again which will put it back on the correct tab to be selected.
            }
            // The flag is set here so that selection events raised while groups are added hit the
            // early return above. The saved value is always false at this point, because the true
            // case has already returned.
            bool savedVal = RibbonManager.Manager.LoadingRibbon;
            RibbonManager.Manager.LoadingRibbon = true;

            try
            {
                int autoKeyTipCounter = 0;
                bool automaticKeyTips = Bentley.MstnPlatformNET.Session.AutoGenerateRibbonKeyTips;

                // We delay instantiating of  our tab and the group children until the tab is selected for viewing.
                foreach (var item in e.AddedItems)
                {
                    var tab = item as RadRibbonTab;

                    if (null != tab)
                    {
                        LastSelectedTab = tab;

                        // A tab that already has items was built before, so only empty tabs are
                        // filled.
                        if (0 == tab.Items.Count)
                        {
                            RibbonTabViewModel tabVm = tab.DataContext as RibbonTabViewModel;

                            if (null != tabVm)
                            {
                                // Pinned groups are added only to ordinary tabs. Contextual tabs
                                // skip straight to their own items.
                                if (string.IsNullOrWhiteSpace(tab.ContextualGroupName))
                                {
                                    foreach (IRibbonItemViewModel pinnedGroup in tabVm.PinnedGroups)
                                    {
                                        if (automaticKeyTips)
                                        {
                                            var gvm = pinnedGroup as RibbonGroupViewModel;
                                            // Pinned groups in the LeftBottom zone get no
                                            // generated key tips, but they are still added to the
                                            // tab.
                                            if (gvm.GroupZone != RibbonGroupZone.LeftBottom)
                                            {
                                                RibbonViewModelHelper.AutoGenerateKeyTips(pinnedGroup as RibbonGroupViewModel, ref autoKeyTipCounter);
                                            }
                                        }
                                        // Inside this branch the last argument is always true,
                                        // because the tab has already been checked to have no
                                        // contextual group name.
                                        var group = GenerateGroupFromViewModel(pinnedGroup, automaticKeyTips, string.IsNullOrWhiteSpace(tab.ContextualGroupName));

                                        if (null != group)
                                        {
                                            tab.Items.Add(group);
                                        }
                                    }
                                }
                                foreach (IRibbonItemViewModel childVm in tabVm.Items)
                                {
                                    // Skips groups already added as pinned groups, so a group in
                                    // both lists appears only once.
                                    if (GroupProcessedInPinnedList(childVm, tabVm.PinnedGroups))
                                        continue;

                                    if (automaticKeyTips)
                                    {
                                        RibbonViewModelHelper.AutoGenerateKeyTips(childVm as RibbonGroupViewModel, ref autoKeyTipCounter);
                                    }
                                    var group = GenerateGroupFromViewModel(childVm, automaticKeyTips, string.IsNullOrWhiteSpace(tab.ContextualGroupName));

                                    if (null != group)
                                    {
                                        tab.Items.Add(group);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Stops at the first added tab that is already built. Any later
                            // entries in AddedItems are not examined.
                            break;
                        }
                    }
                }
            }
            catch { }
            // The flag is restored after the try block, so a failure while building still leaves
            // the flag as it was before.
            RibbonManager.Manager.LoadingRibbon = savedVal;
        }

        /// <summary>
        /// Opens the ribbon customization window on the given category. When an item name is given,
        /// it is passed on so the window can navigate to that item.
        /// </summary>
        public static void OpenRibbonCustomize(RibbonCustomize.OptionsCategory category, string ribbonItemNameToNavigateTo = null)
        {
            RibbonOptionsWindow.OpenWindow(category, ribbonItemNameToNavigateTo);
        }
        public static void CloseRibbonCustomize()
        {
            RibbonOptionsWindow.CloseWindow();
        }

        /// <summary>
        /// Maps the ribbon button size to the task picker size: Large gives Medium, and any other
        /// size gives Small. The size is assigned only when it differs from the current one.
        /// </summary>
        internal static void ResetTaskPickerSize(RibbonButtonSize buttonSize)
        {
            if (null == s_ribbonUserControl || null == s_ribbonUserControl.m_taskPicker)
            {
                return;
            }
            ButtonSize currentButtonSize = s_ribbonUserControl.m_taskPicker.Size;

            ButtonSize size = (buttonSize == RibbonButtonSize.Large) ? ButtonSize.Medium : ButtonSize.Small;

            if (size != currentButtonSize)
            {
                s_ribbonUserControl.m_taskPicker.Size = size;
            }
        }

        /// <summary>
        /// Adds a tab alongside the ribbon's existing tabs. The tab's visibility is bound to its
        /// view model, key tips and an optional Alt accelerator are registered, the view model is
        /// added to the current tab collection, and the show/hide context menu is attached. Nothing
        /// happens if the shared control, the tab or the view model is null.
        /// </summary>
        public static void AddSiblingRibbonTab(RadRibbonTab ribbonTab, RibbonTabViewModel tabVm)
        {
            if (null == s_ribbonUserControl || null == ribbonTab || null == tabVm)
            {
                return;
            }

            s_ribbonUserControl.RibbonView.Items.Add(ribbonTab);

            // Apply Condition to the tab which controls whether the tab shows or not:
            Binding binding = new Binding();

            binding.Source = tabVm;
            // The binding keeps the tab's Visibility in step with the view model's Visibility
            // property, so hiding it in the view model hides the tab.
            binding.Path = new PropertyPath("Visibility");
            ribbonTab.SetBinding(RadRibbonView.VisibilityProperty, binding);

            // Add KeyTip stuff to the tab:
            string accessText = tabVm.AccessText;
            // Blank or whitespace access text gives the tab no key tip and no accelerator.
            if (!string.IsNullOrWhiteSpace(tabVm.AccessText))
            {
                KeyTipService.SetAccessText(ribbonTab, accessText);
                // If there is only 1 letter in the accessText, then we will create an accelerator so the user can just press ALT+ the accessText to bring the tab into focus:
                if (null != accessText && accessText.Length == 1)
                {
                    try
                    {
                        KeyConverter converter = new KeyConverter();
                        // KeyConverter turns a one-letter string such as "A" into Key.A, which
                        // gives Alt+A the command "RibbonView RIBBON SETACTIVETAB " followed by
                        // the tab's unique occurrence name. A letter the converter rejects throws,
                        // and the catch then skips only the accelerator, so the tab is still
                        // added.
                        Key key = (Key)converter.ConvertFromString(accessText);
                        KeyGesture keyGesture = new KeyGesture(key, ModifierKeys.Alt);
                        RibbonManager.Manager.MainWindow.AddActivateTabAccelerator(keyGesture, string.Format("RibbonView RIBBON SETACTIVETAB {0}", tabVm.UniqueOccurrenceName));
                    }
                    catch { }
                }
            }
            // The view model is added after the visual tab, keeping the view model's tab
            // collection in line with the tabs in the view.
            s_ribbonUserControl.ViewModel.CurrentTabCollectionVm.Tabs.Add(tabVm);
            s_ribbonUserControl.SetRibbonTabShowHideContextMenu(ribbonTab);
        }

        /// <summary>
        /// Removes every tab whose DataContext has an "XDataTreeSiblingTab" extended data entry,
        /// whatever its value, from both the ribbon and the current tab collection.
        /// </summary>
        public static void ClearSiblingRibbonTabs()
        {
            if (null == s_ribbonUserControl || null == s_ribbonUserControl.RibbonView || 0 == s_ribbonUserControl.RibbonView.Items.Count)
            {
                return;
            }

            // Walks the items backwards so that RemoveAt does not shift the indices of items not
            // yet visited.
            for (int x = s_ribbonUserControl.RibbonView.Items.Count - 1; x >= 0; --x)
            {
                if (s_ribbonUserControl.RibbonView.Items[x] is RadRibbonTab)
                {
                    RadRibbonTab tab = s_ribbonUserControl.RibbonView.Items[x] as RadRibbonTab;
                    ISupportsExtendedData eDataSupporter = tab.DataContext as ISupportsExtendedData;
                    object sib;
                    if (eDataSupporter != null && eDataSupporter.TryGetExtendedData(out sib, "XDataTreeSiblingTab"))
                    {
                        RibbonTabViewModel tabVm = tab.DataContext as RibbonTabViewModel;
                        if (null != tabVm)
                        {
                            // The view model is removed together with the tab, undoing the
                            // Tabs.Add done in AddSiblingRibbonTab.
                            s_ribbonUserControl.ViewModel.CurrentTabCollectionVm.Tabs.Remove(tabVm);
                        }
                        s_ribbonUserControl.RibbonView.Items.RemoveAt(x);
                    }
                }
            }

        }

        /// <summary>
        /// Moves keyboard focus to the search box when the shared control and its search box exist.
        /// </summary>
        public static void FocusToSearch()
        {
            if (null != s_ribbonUserControl && null != s_ribbonUserControl.searchBox)
            {
                Keyboard.Focus(s_ribbonUserControl.searchBox);
            }
        }



        /// <summary>
        /// Rebuilds the ribbon's context menu each time it opens. The menu holds show/hide entries
        /// for the selected tab's items, followed by the customize entry.
        /// </summary>
        private void RibbonContextMenu_Opening(object sender, RadRoutedEventArgs e)
        {
            // If the sender isn't the right context menu, then exit gracefully and dont make any changes:
            RadContextMenu menu = sender as RadContextMenu;

            if (null == menu)
            {
                return;
            }

            // A right-click that lands inside a Popup cancels the menu, because the event is
            // marked handled before any items change.
            if (null != menu.GetClickedElement<Popup>())
            {
                e.Handled = true;
                return;
            }

            // The Tag is the instance of the ribbon control (RibbonUserControl), so we can reasonably cast:

            RibbonUserControl userControl = menu.Tag as RibbonUserControl;

            if (null == userControl)
            {
                return;
            }

            // The ribbon controls context menu should have a ref to it's VM, from which we can check the RibbonTabViewModel.Items property to
            // determine if there are any hideable items on the tab. Also before clearing the menuItems close key tips:

            RibbonBar.Instance.RibbonForMainWindow.RibbonKeyTipsOpen = false;
            // Clearing first keeps entries from building up across repeated openings.
            menu.Items.Clear();

            RadRibbonView ribbonView = m_ribbonView as RadRibbonView;
            RadRibbonTab currentTab = ribbonView.SelectedTab;

            if (null != currentTab)
            {
                // Cancel contextMenu if on a contextual tab by checking for a contextual group name:
                if (!string.IsNullOrWhiteSpace(currentTab.ContextualGroupName))
                {
                    // Contextual tabs get no context menu. This happens after the items were
                    // cleared, so the cancelled menu is left empty.
                    e.Handled = true;
                    return;
                }

                RibbonTabViewModel tabVm = currentTab.DataContext as RibbonTabViewModel;

                if (null != tabVm)
                {
                    RibbonComponentHelper.LoadHideShowContextMenuItemsForIRibbonItems(tabVm.Items, menu.Items);
                }
            }
            // The customize entry is added whenever the menu is not cancelled, including when no
            // tab is selected or the tab has no view model.
            RibbonComponentHelper.AddCustomizeRibbonContextMenuEntry(menu);
        }

        /// <summary>
        /// Takes the ViewModel provided and returns the group that contains it.
        /// </summary>
        private ISupportsHidingViaUserPrefs GetContainingGroup( ISupportsHidingViaUserPrefs vm )
        {
            if (null == vm)
            {
                return null;
            }

            // Chooses by the type of the parent, not of vm itself. A DropTabGroup parent is the
            // result. The listed container types pass the search on to the parent. Any other
            // parent type ends the search with null. For example, a button inside a ButtonGroup
            // inside a DropTabGroup goes from the button to the ButtonGroup, whose parent, the
            // DropTabGroup, is returned.
            switch (vm.ParentOccurence.ItemType)
            {
                case RibbonItemType.DropTabGroup:
                    return vm.ParentOccurence as ISupportsHidingViaUserPrefs;

                case RibbonItemType.SimpleButton:
                case RibbonItemType.ButtonGroup:
                case RibbonItemType.DropDownItem:
                case RibbonItemType.DropDownItemGroup:
                case RibbonItemType.DropDownItemSeparator:
                case RibbonItemType.ComboBox:
                case RibbonItemType.ComboBoxGroup:
                case RibbonItemType.DropDownGroup:
                case RibbonItemType.DropDownGroupItem:
                case RibbonItemType.SplitButton:
                case RibbonItemType.TabGroupRef:
                case RibbonItemType.TabItemsContainer:
                    // If the parent does not implement ISupportsHidingViaUserPrefs, the cast
                    // yields null and the recursive call returns null.
                    return GetContainingGroup(vm.ParentOccurence as ISupportsHidingViaUserPrefs);

                default:
                    /* Don't need to handle RibbonPinnedGroups, RibbonGroup, RibbonTab or most other stuff, those are
                     * just returned initally for this method.
                     */
                    break;
            }

            return null;
        }

        /// <summary>
        /// Makes the group holding a search result visible on the selected tab. The group is first
        /// looked up through the item's parents; otherwise the first tab item matching both the
        /// path and the command is used. A group that was hidden is also removed from the stored
        /// hidden-tools list. The method does nothing when no tab is selected or no group is found.
        /// </summary>
        public void EnsureGroupContainingSearchItemIsVisible(RibbonSearchItem searchItem)
        {
            // Ensure the search results item is found on the currently loaded results:


            RadRibbonTab currentTab = m_ribbonView.SelectedItem as RadRibbonTab;
            if (null == currentTab)
            {
                return;
            }

            ISupportsHidingViaUserPrefs containingGroup = null;

            if (null != searchItem.HideItemVm)
            {
                containingGroup = GetContainingGroup(searchItem.HideItemVm);
            }

            if (null == containingGroup)
            {
                // Find the containing group directly instead:

                ISupportsRibbonItems ribbonItemSupplier = currentTab.DataContext as ISupportsRibbonItems;

                if (null != ribbonItemSupplier)
                {
                    foreach (var p in ribbonItemSupplier.Items)
                    {
                        // Contains is a substring test on the search path, so a label of "Draw"
                        // also matches a path holding "Drawing". The first item that also contains
                        // the search item's command wins.
                        if (true == searchItem.Path.Contains(p.Label) &&
                            true == RibbonViewModelHelper.ContainerContainsMstnRelayCommand(searchItem.Command, p as ISupportsRibbonItems))
                        {
                            containingGroup = p;
                            break;
                        }
                    }
                }
            }

            if (null == containingGroup)
            {
                return;
            }

            // Groups that are already visible are left alone, so the hidden-tools list is only
            // changed when something is actually shown again.
            if (containingGroup.Visibility != Visibility.Visible)
            {
                if (null != containingGroup)
                {
                    containingGroup.VisibilitySpec.InHiddenToolRsc = false;
                    ISupportUniqueOccurrence uniqueOccurrence = containingGroup.ParentOccurence;
                    // The hidden-tools list is chosen by the parent occurrence's type and unique
                    // name. It is loaded, the group's entry is removed if present, and the list is
                    // written back with Update.
                    HiddenToolsList hiddenToolsList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(uniqueOccurrence.ItemType), 
                        uniqueOccurrence.UniqueOccurrenceName, "MGDSHOOK");

                    hiddenToolsList.Load();

                    int foundAtIndex = 0;

                    // IsInList reports the entry's position through the ref argument. That
                    // position is used only when the call returns true.
                    if (hiddenToolsList.IsInList(ref foundAtIndex, RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(containingGroup.ItemType),
                        containingGroup.UniqueOccurrenceName, "MGDSHOOK"))
                    {
                        hiddenToolsList.RemoveFromList(foundAtIndex);
                    }

                    hiddenToolsList.Update();
                }

                // The group is made visible after the stored list is updated, so the stored list
                // no longer holds it as hidden once it shows.
                containingGroup.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The RibbonView's selection changed event handler. 
        /// 
        /// Currently we have just one system message in use, but there can potentially be more. We send an immediate message for the
        /// RibbonTabActivated, since this impacts the synchronization of flyouts and if not valid during message pump can prevent
        /// the ribbon from being shown correctly.
        /// 
        /// We need the tab key so that SynchronizeUI can use this when sending all other events later.
        /// 
        /// </summary>
        private void ribbonView_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {


            // Ignores selection changes while the session cannot process UI, while the master file
            // is closing, or during a view update or drawing initialization.
            if (!MstnPlatformNET.Session.Instance.IsReadyForUIProcessing || MstnPlatformNET.Session.Instance.IsMasterFileClosing
                || MstnPlatformNET.Session.Instance.InViewUpdate || MstnPlatformNET.Session.Instance.IsInDrawingInitialization)
            {
                return;
            }

            RibbonViewModel thisRgoupVm = DataContext as RibbonViewModel;

            // With no view model, or with the backstage open, only the backstage-activated message
            // is sent and the tab bookkeeping below is skipped.
            if (null == thisRgoupVm || true == thisRgoupVm.IsBackstageOpen)
            {
                Internal.MstnPlatformNET.UMDialogManager.SendImmediateUISyncMessage("SessionEvent.RibbonBackstageActivated");
                return;
            }

            // Once we pick a new item out we need to stop monitoring the visibility changes for the tab that was removed from ribbonview being visible
            if (null != e.RemovedItems && 1 == e.RemovedItems.Count && e.RemovedItems[0] is RadRibbonTab)
            {
                RadRibbonTab tabOld = e.RemovedItems[0] as RadRibbonTab;
                tabOld.IsVisibleChanged -= tab_IsVisibleChanged;
            }

            // Only a selection of exactly one tab is handled. Any other set of added items sends
            // no tab-activated message.
            if (1 == e.AddedItems.Count && e.AddedItems[0] is RadRibbonTab)
            {
                RadRibbonTab tab = e.AddedItems[0] as RadRibbonTab;
                // When a tab is picked, we add an event handler to when it's visible property changes, so we can attempt to 
                // correct its content / pick a valid tab otherwise it's just empty and unusable.
                tab.IsVisibleChanged += new DependencyPropertyChangedEventHandler(tab_IsVisibleChanged);

                IRibbonItemViewModel tabVM = tab.DataContext as IRibbonItemViewModel;
                if (null != tabVM)
                {
                    RibbonViewApp.Instance.SetActiveTabName(tabVM.Name);
                    // The tab name is stored for the active workflow only outside a ribbon load,
                    // so tab switches made while loading do not overwrite it.
                    if (!RibbonManager.Manager.LoadingRibbon)
                    {
                        RibbonViewState.StateData.SetWorkflowTabName(RibbonViewState.StateData.ActiveWorkFlowName, tabVM.Name);
                    }
                }

                // Only set previousTab if it doesn't contain a contextual group name and we are Not deactivating or a 
                // contextual tab isn't currently selected:
                if (string.IsNullOrWhiteSpace(tab.ContextualGroupName) && !m_isTabDeactivating && null == m_currentContextualTab)
                {
                    m_previousTab = tab;
                }

                // The message is sent immediately, not queued, as the summary above explains.
                Internal.MstnPlatformNET.UMDialogManager.SendImmediateUISyncMessage("SessionEvent.RibbonTabActivated");
            }
        }

        /// <summary>
        /// When the tab changes visibility, we check if it's now visible. If it's not and it was already selected
        /// then we cant leave a blank canvas. So instead we select the first other visible tab.
        /// </summary>
        private void tab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RadRibbonTab tabChanged = sender as RadRibbonTab;
            if (null == tabChanged)
                return;

            // Reacts only when the selected tab becomes hidden. A tab that becomes visible, or
            // that is not selected, is ignored.
            if (true == tabChanged.IsSelected && Visibility.Visible != tabChanged.Visibility)
            {
                // Select the first visible tab when the session is ready for UI processing:
                if (MstnPlatformNET.Session.Instance.IsReadyForUIProcessing && !MstnPlatformNET.Session.Instance.IsMasterFileClosing
                     && !MstnPlatformNET.Session.Instance.InViewUpdate && !MstnPlatformNET.Session.Instance.IsInDrawingInitialization)
                {
                    // Picks the first visible tab in the ribbon's item order and stops there. If
                    // none is visible, nothing is selected and the handler stays attached.
                    foreach (var tab in m_ribbonView.Items)
                    {
                        if (tab is RadRibbonTab)
                        {
                            RadRibbonTab tabToSelect = tab as RadRibbonTab;
                            if (Visibility.Visible == tabToSelect.Visibility)
                            {
                                tabToSelect.IsSelected = true;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise stop monitoring this tab:
                    tabChanged.IsVisibleChanged -= tab_IsVisibleChanged;
                }
            }
        }

        /// <summary>
        /// Opening the application menu closes popups, hides the main window content, refreshes
        /// recent documents and places, and deactivates the selected contextual tab's group.
        /// Closing the menu shows the content again, schedules keyboard focus, and reactivates the
        /// group that was hidden.
        /// </summary>
        private void ribbonView_ApplicationMenuOpenStateChanged(object sender, RadRoutedEventArgs e)
        {
            bool isOpen = m_ribbonView.IsApplicationMenuOpen;
         
            if (isOpen)
            {
                RibbonManager.Manager.ClosePopups();
                RibbonManager.Manager.MainWindow.HideContent();

                RibbonViewApp.Instance.UpdateRecentDocumentsAndPlaces();

                // Hide the ContextualGroup if it is current:
                var currentTab = m_ribbonView.SelectedTab;
                if (null != currentTab && !string.IsNullOrWhiteSpace(currentTab.ContextualGroupName))
                {
                    ThreadStart deactivateMethod = null;

                    var tabSet = GetContextualGroup(currentTab.ContextualGroupName);

                    if (null != tabSet)
                    {
                        if (null == deactivateMethod)
                        {
                            // The tab is stored in m_currentContextualTab before its group is
                            // deactivated. Selection changes caused by the deactivation therefore
                            // see a contextual tab as current and leave m_previousTab unchanged.
                            deactivateMethod = () =>
                            {
                                var tabSetVm = tabSet.DataContext as ContextualTabSetViewModel;
                                if (null != tabSetVm)
                                {
                                    m_currentContextualTab = currentTab;
                                    tabSetVm.IsActive = false;
                                }
                            };
                        }
                        // BeginInvoke runs the deactivation after the current event handling ends,
                        // not inside the menu's state change.
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, deactivateMethod);
                    }
                }
            }
            else
            {
                RibbonManager.Manager.MainWindow.ShowContent();

                ribbonView_setupInitialFocus();

                // Restore the old contextured group if we hid it:
                if (null != m_currentContextualTab && m_ribbonView.Items.Contains(m_currentContextualTab))
                {
                    // Restore the contextual group:
                    ThreadStart activateMethod = null;

                    // The group is looked up by the stored tab's name. The check above ensures
                    // that tab is still in the ribbon, because it may have been removed while the
                    // menu was open.
                    var tabSet = GetContextualGroup(m_currentContextualTab.ContextualGroupName);

                    if (null != tabSet)
                    {
                        if (null == activateMethod)
                        {
                            activateMethod = () =>
                            {
                                var tabSetVm = tabSet.DataContext as ContextualTabSetViewModel;
                                if (null != tabSetVm)
                                {
                                    // Clearing m_currentContextualTab before activating means a
                                    // later menu opening stores the tab again, and it lets
                                    // ribbonView_SelectionChanged update m_previousTab again.
                                    m_currentContextualTab = null;
                                    tabSetVm.IsActive = true;
                                }
                            };
                        }
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, activateMethod);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first contextual group whose Name equals the given name, using a
        /// case-sensitive comparison, or null when none matches.
        /// </summary>
        private RadRibbonContextualGroup GetContextualGroup(string name)
        {
            foreach (RadRibbonContextualGroup group in m_ribbonView.ContextualGroups)
            {
                if (group.Name.Equals(name))
                    return group;
            }
            return null;
        }

        /// <summary>
        /// Starts a fresh 250 ms timer. The earlier timer is stopped first, so only the most recent
        /// request gives focus.
        /// </summary>
        private void ribbonView_setupInitialFocus()
        {
            if (null != m_initialFocusTimer)
            {
                m_initialFocusTimer.Stop();
            }

            m_initialFocusTimer = new DispatcherTimer();
            m_initialFocusTimer.Interval = TimeSpan.FromMilliseconds(250);
            m_initialFocusTimer.Tick += ribbonView_delayedInitialFocusHandler;
            m_initialFocusTimer.Start();
        }

        /// <summary>
        /// Runs once: it focuses the ribbon if it lacks keyboard focus, then stops and drops the
        /// timer so no further ticks occur.
        /// </summary>
        private void ribbonView_delayedInitialFocusHandler(object sender, EventArgs e)
        {
            if (!this.m_ribbonView.IsKeyboardFocused)
            {
                this.m_ribbonView.Focus();
            }

            if (null != m_initialFocusTimer)
            {
                m_initialFocusTimer.Stop();
                m_initialFocusTimer = null;
            }
        }

        private void ribbonView_PreviewSelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            if (null != e.AddedItems)
            {
                int count = e.AddedItems.Count;
            }
        }

        /// <summary>
        /// The help command is created on first use and cached in m_HelpContentsCmd, so later
        /// requests reuse it.
        /// </summary>
        private void ribbonView_HelpRequested(object sender, RadRoutedEventArgs e)
        {
            if (null == m_HelpContentsCmd)
            {
                m_HelpContentsCmd = new MstnRelayCommand(MstnNamedCmdCache.GetNamedCommand("Mstn.Help.Contents"));
            }
            m_HelpContentsCmd.Execute(null);
        }


        /// <summary>
        /// Returns true only for TextBox, RadAutoCompleteBox and RadWatermarkTextBox controls. A
        /// null control or any other control gives false.
        /// </summary>
        private bool ribbonView_controlIsField(Control control)
        {
            bool isField = false;
            if (null != control)
            {
                if (control is TextBox || control is RadAutoCompleteBox || control is RadWatermarkTextBox)
                    isField = true;
            }
            return isField;
        }


        /// <summary>
        /// Removes one pair of surrounding double quotes before setting the ribbon title. For
        /// example, "\"My Design\"" becomes My Design, while a string quoted on one side only is
        /// kept as it is.
        /// </summary>
        internal void SetTitle(string unparsed)
        {
            // This is how msriburn does it, so I just copied:
            if (unparsed.StartsWith("\"") && unparsed.EndsWith("\""))
            {
                unparsed = unparsed.Substring(1, unparsed.Length - 2);
            }

            (m_ribbonView as RadRibbonView).Title = unparsed;
        }

        #region IRibbonActionProvider Members

        /// <summary>
        /// Activates the task navigation tab.
        /// </summary>
        /// <param name="rootTaskPath">The root task path.</param>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="locateType">Type of the locate.</param>
        /// <returns></returns>
        public StatusInt ActivateTaskNavigationTab(string rootTaskPath, string workflowName, Bentley.MstnPlatformNET.Ribbon.ViewModelPathLocateType locateType)
        {
            // Works through the shared s_ribbonUserControl, not this instance, and returns Error
            // when either that control or its view model is missing.
            if (null == s_ribbonUserControl || null == s_ribbonUserControl.ViewModel)
            {
                return StatusInt.Error;
            }

            RibbonViewModel thisVM = s_ribbonUserControl.ViewModel;
            if (null != thisVM)
            {
                return thisVM.ActivateTaskNavigationTab(rootTaskPath, workflowName, locateType);
            }
            return StatusInt.Error;
        }

        /// <summary>
        /// Activates the workflow.
        /// </summary>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <param name="locateType">Type of the locate.</param>
        /// <returns></returns>
        public StatusInt ActivateWorkflow(string workflowName, ViewModelPathLocateType locateType)
        {
            // Delegates the workflow switch to the application object and returns its status
            // unchanged.
            return RibbonViewApp.Instance.SetWorkflow(workflowName, locateType);
        }

        /// <summary>
        /// Activates the visible tab bound to the given view model.
        /// </summary>
        /// <param name="tabVm">The view model of the tab to activate.</param>
        /// <returns></returns>
        public StatusInt ActivateTabByViewModel(IRibbonItemViewModel tabVm)
        {
            // Only visible tabs are considered. A hidden tab bound to tabVm gives Error, and so
            // does a null tabVm.
            if (null != tabVm)
            {
                foreach (var item in RibbonView.Items)
                {
                    RadRibbonTab tab = item as RadRibbonTab;
                    if (null != tab && Visibility.Visible == tab.Visibility)
                    {
                        IRibbonItemViewModel tabPathName = tab.DataContext as IRibbonItemViewModel;

                        // The match is by reference, so the tab's DataContext must be this exact
                        // view model object.
                        if (null != tabPathName && tabVm == tabPathName)
                        {
                            tab.IsSelected = true;
                            // Only ordinary tabs become m_previousTab. A selected contextual tab
                            // is not remembered.
                            if (string.IsNullOrWhiteSpace(tab.ContextualGroupName))
                            {
                                // Cache the tab if it's not a contextual RibbonTab:
                                m_previousTab = tab;
                            }
                            return StatusInt.Success;
                        }
                    }
                }
            }
            return StatusInt.Error;
        }

        public StatusInt ActivateTab(string tabPath, ViewModelPathLocateType locateType)
        {
            // Resolves the path to a tab view model and selects its visible tab. If the lookup
            // yields null, ActivateTabByViewModel returns Error.
            IRibbonItemViewModel tabVm = m_viewModel.GetTabToActivateByPath(tabPath, locateType);
            return ActivateTabByViewModel(tabVm);
        }

        #endregion
    }
}
