/*
 * Builds and wires the parts of the ribbon user control. It creates groups and tabs from view
 * models and turns contextual tab sets into tabs plus contextual groups. It also assembles the
 * quick access toolbar with its optional workflow and task pickers, and handles the search box and
 * its drop-down toggle. Tabs are made from RibbonTabViewModel instances, added to the ribbon's
 * Items and bound to the view model's Visibility; contextual tab sets reuse that path and then get
 * a RadRibbonContextualGroup whose IsActive is bound to the set. The quick access toolbar is built
 * at most once, guarded by m_QuickAccessCollectionViewModels, while its overflow drop-down is
 * rebuilt every time it opens. RibbonManager.Manager.LoadingRibbon is read or briefly set so that
 * handlers can tell changes made during loading from user changes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Telerik.Windows;
using Bentley.UI.Mvvm;
using Bentley.RibbonView.ViewModels;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using DGN = Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Views;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.KeyTips;
using System.IO;
using Bentley.RibbonView.Properties;
using Bentley.UI.Vendor.Wpf;

using Bentley.PowerPlatform;

namespace Bentley.RibbonView.Views
    {
    /// <summary>
    /// UserControl for the Default Bentley Ribbon
    /// </summary>
    public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor
        {
        #region Constructors

        #region GenerateGroupFromViewModel

        /// <summary>
        /// Forwards all three arguments unchanged to GetOrCreateGroupFromData. Callers that omit
        /// registerHiddenToolsContextMenu get the hidden-tools context menu registered, because the
        /// parameter defaults to true.
        /// </summary>
        internal static RadRibbonGroup GenerateGroupFromViewModel (IRibbonItemViewModel groupVm,
                                                                   bool useAutoGenerateKeyTips,
                                                                   bool registerHiddenToolsContextMenu = true)
            {
            RadRibbonGroup rrg = RibbonUserControl.GetOrCreateGroupFromData(groupVm, useAutoGenerateKeyTips, registerHiddenToolsContextMenu);
            return rrg;
            }

        #endregion

        #region group_IsVisibleChanged

        private static void group_IsVisibleChanged (object sender, DependencyPropertyChangedEventArgs e)
            {
            if (RibbonManager.Manager.LoadingRibbon) // IsVisibleChanged can fire even when we are intentionally loading the ribbon, and IsVisibleChanged events should be ignored
                return;

            // Only process events where a RadRibbonGroup is the owner of the IsVisibleChanged event.
            RadRibbonGroup modifiedGroup = sender as RadRibbonGroup;

            // Process the IsVisibleChanged event on RadRibbonGroups that are children of a RadRibbonTab.  We don't do anything with RadRibbonGroups that are
            // children of contextual tabs so return if the parent is not a RadRibbonTab.
            RadRibbonTab parentTab = modifiedGroup.Parent as RadRibbonTab;
            if (null == parentTab)
                return;

            // The RadRibbonTab doesn't relect Groups that have their IsVisible property set to false so we need to manually update the tabs group positions
            RibbonTabViewModel tabViewModel = (parentTab.DataContext as RibbonTabViewModel);
            if (null != tabViewModel)
                {
                // The session setting is read once for the whole pass. When it is false, both
                // loops still iterate but make no calls, so the counter stays at zero.
                bool autoGenerateKeyTips = Bentley.MstnPlatformNET.Session.AutoGenerateRibbonKeyTips;

                // Reset prioritites for groups in Child control, this has to account both for Pinned Groups (Pinned groups are groups that are always visible, they are displayed to the right of regular ribbon groups)
                int currentPriority = 0;

                if (null != tabViewModel.PinnedGroups)
                    {
                    foreach (IRibbonItemViewModel pinnedRibbonGroup in tabViewModel.PinnedGroups)
                        {

                        if (autoGenerateKeyTips)
                            {
                            if (pinnedRibbonGroup is IGroupSupportsPositionMapping)
                                {
                                IGroupSupportsPositionMapping map = pinnedRibbonGroup as IGroupSupportsPositionMapping;

                                if (null != map)
                                    {
                                    // A pinned group gets key tips when it sits in the center
                                    // zone, or in any zone when position mapping is switched off
                                    // for the ribbon. Regular groups below are stricter: they need
                                    // the center zone whatever that setting says.
                                    if (map.GroupZone == RibbonGroupZone.Center || !Bentley.MstnPlatformNET.Session.UsingPositionMappingInRibbon)
                                        {
                                        Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.AutoGenerateKeyTips(pinnedRibbonGroup as RibbonGroupViewModel, ref currentPriority);
                                        }
                                    }
                                }
                            }
                        }
                    }

                // then the regular Ribbon groups
                foreach (var groupVM in tabViewModel.Items)
                    {
                    if (autoGenerateKeyTips)
                        {
                        if (groupVM is IGroupSupportsPositionMapping)
                            {
                            IGroupSupportsPositionMapping map = groupVM as IGroupSupportsPositionMapping;
                            if ((null != map))
                                {
                                if (map.GroupZone == RibbonGroupZone.Center)
                                    {
                                    Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.AutoGenerateKeyTips(groupVM as RibbonGroupViewModel, ref currentPriority);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        #endregion
        #region CreateTabFromTabViewModel
        /// <summary>
        /// Two paths lead to a tab. An application-generated tab comes from RibbonManager, and its
        /// DataContext is not set here. Any other tab is skipped when its view model contains no
        /// allowable items; otherwise it is made by CreateNewTab and gets tabVM as DataContext. On
        /// either path a null result returns null before anything is added to the ribbon. A
        /// successful tab is added to ribbonView.Items, bound for visibility, and given access text
        /// only when that text is not blank.
        /// </summary>
        internal static RadRibbonTab CreateTabFromTabViewModel(RibbonTabViewModel tabVM, RadRibbonView ribbonView)
            {
            RadRibbonTab rrt;

            if (tabVM.IsApplicationGenerated)
                {
                rrt = RibbonManager.Manager.CreateApplicationProvidedTab(tabVM);
                if (rrt == null)
                    {
                    return null;
                    }
                }
            else
                {
                if (!tabVM.ContainsAllowableItems())
                    return null;

                rrt = CreateNewTab(ribbonView, tabVM.Name, tabVM.Label);
                if (rrt == null)
                    {
                    return null;
                    }

                rrt.DataContext = tabVM;
                }


            // The tab is added here, so callers such as EnsureContextualTabSetIsLoaded do not add
            // it again; they only adjust the returned tab.
            ribbonView.Items.Add(rrt);


            // The binding names tabVM as its Source explicitly. It therefore also works for
            // application-generated tabs, whose DataContext this method never assigns.
            Binding b = new Binding() { Source = tabVM, Path = new PropertyPath("Visibility") };
            rrt.SetBinding(VisibilityProperty, b);
            if (!string.IsNullOrWhiteSpace(tabVM.AccessText))
                Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessText(rrt, tabVM.AccessText);
            return rrt;
            }
        #endregion
        #endregion

        #region SetRibbonTabShowHideContextMenu
        /// <summary>
        /// Attaches an empty RadContextMenu to the tab. Its items are filled in only when the menu
        /// opens, through RibbonTabContextMenu_Opening.
        /// </summary>
        public void SetRibbonTabShowHideContextMenu (RadRibbonTab ribbonTab)
            {
            RadContextMenu contextMenu = new RadContextMenu();
            RadContextMenu.SetContextMenu(ribbonTab, contextMenu);
            contextMenu.Opening += new RadRoutedEventHandler(this.RibbonTabContextMenu_Opening);
            }

        /// <summary>
        /// Fills the tab context menu as it opens, using hide/show entries for the tabs of the
        /// current tab collection.
        /// </summary>
        private void RibbonTabContextMenu_Opening (object sender, Telerik.Windows.RadRoutedEventArgs e)
            {
            RadContextMenu menu = sender as RadContextMenu;
            if (null == menu)
                {
                return;
                }

            // We don't want to run this code if the user right clicks on a KeyTip Popup
            RibbonBar.Instance.RibbonForMainWindow.RibbonKeyTipsOpen = false;
            // A right-click that lands inside a Popup is marked handled and gets no hide/show
            // items.
            Popup clickedPopup = menu.GetClickedElement<Popup>();
            if (null != clickedPopup)
                {
                e.Handled = true;
                return;
                }

            // Mark the event handled when the hide/show items could not be set up.
            if (DGN.StatusInt.Error == RibbonComponentHelper.SetupHideShowMenuItemForTabs(menu, m_viewModel.CurrentTabCollectionVm.Tabs))
                e.Handled = true;

            }

        #endregion

        #region searchBox EventHandlers
        /// <summary>
        /// The cast throws rather than giving null when e is not a GroupSelectionRoutedEventArgs.
        /// </summary>
        void searchBox_GroupSelection(object sender, RoutedEventArgs e)
            {
            GroupSelectionRoutedEventArgs groupSelectionArgs = (GroupSelectionRoutedEventArgs)e;

            if (null != groupSelectionArgs)
                {
                // Toggles the category filter. If a category is already set it is cleared;
                // otherwise the selected category is stored. The list is then repopulated with the
                // text already in the box, so the new filter applies at once.
                m_viewModel.CurrentCategory = (null != m_viewModel.CurrentCategory) ? null : m_viewModel.CurrentCategory = groupSelectionArgs.Category;
                searchBox.Populate(searchBox.SearchText);
                }
            }

        /// <summary>
        /// Runs the command of the chosen search entry when it can execute with a null parameter,
        /// and passes the Command category to AddSearchItem. The selection is then cleared.
        /// </summary>
        void searchBox_SelectionChanged(object sender, EventArgs e)
            {
            if (null == searchBox.SelectedItem)
                return;

            RibbonSearchItem searcItem = searchBox.SelectedItem as RibbonSearchItem;

            if (null != searcItem && (null != searcItem.Command))
                {
                if (searcItem.Command.CanExecute(null))
                    {
                    searcItem.Command.Execute(null);
                    searcItem.AddSearchItem(RibbonSearchCategory.Command);
                    }
                }
            // Clearing the selection raises this handler again with a null SelectedItem, which
            // returns at the first check. It also lets the same entry be picked again later and
            // still count as a change.
            searchBox.SelectedItem = null;
            }

        /// <summary>
        /// Marks a ribbon field as focused, clears system focus and resyncs the focus icon, so that
        /// the rest of the session sees the search box as the active input.
        /// </summary>
        void searchBox_GotFocus(object sender, EventArgs e)
        {
            RibbonManager.Manager.RibbonViewHelper.RibbonFieldHasFocus = true;
            Bentley.MstnPlatformNET.Session.ClearSystemFocus();   // prevent from moving the focus upon search box gets focus
            Bentley.MstnPlatformNET.Session.SynchCurrentFocusIcon(); // Set the cmdFocus icon based on the new focus.
        }
        /// <summary>
        /// Undoes the flag set in searchBox_GotFocus.
        /// </summary>
        void searchBox_LostFocus(object sender, EventArgs e)
            {
            RibbonManager.Manager.RibbonViewHelper.RibbonFieldHasFocus = false;
            }


        /// <summary>
        /// Closing the list drops any category filter chosen through searchBox_GroupSelection. It
        /// also unchecks the drop-down button, which runs dropdownButton_Unchecked and sets
        /// IsDropDownOpen to false.
        /// </summary>
        void searchBox_DropDownClosed(object sender, EventArgs e)
            {
            m_viewModel.RibbonSearchFilteringBehavior.CurrentCategory = null;
            dropdownButton.IsChecked = false;
            }

        /// <summary>
        /// Escape sends focus home only while the list is closed; while it is open, Escape is left
        /// to the box.
        /// </summary>
        void searchBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
            {
            RadAutoCompleteBox box = sender as RadAutoCompleteBox;
            if ((false == box.IsDropDownOpen) && (e.Key == Key.Escape))
                Bentley.MstnPlatformNET.Session.SetFocusToHome();
            }

        /// <summary>
        /// Any command binding that uses this handler is always enabled.
        /// </summary>
        void CanExecute (object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            }

        #endregion
        #region DropDownButton EventHandlers
        /// <summary>
        /// Checking the toggle focuses the box and populates it with empty search text. Unchecking
        /// closes the list again.
        /// </summary>
        void dropdownButton_checked(object sender, RoutedEventArgs e)
            {
            searchBox.Focus();
            searchBox.Populate("");
            }

        void dropdownButton_Unchecked(object sender, RoutedEventArgs e)
            {
            searchBox.IsDropDownOpen = false;
            }
        #endregion

        #region QuickAccess Toolbar

        /// <summary>
        /// Builds the workflow combo. ItemsSource follows Workflows, and SelectedItem is bound
        /// two-way to SelectedWorkflow so that picking an entry writes the choice back to the
        /// workflow view model. Its enabled state is bound through RibbonComponentHelper.
        /// </summary>
        private RadComboBox CreateWorkflowPicker ()
            {
            RadComboBox result = new WorkflowCombo
                {
                Name = "WorkflowPicker"
                };

            // bind to a copy of ribbon cache
            var workflowVm = RibbonViewApp.Instance.WorkflowVM;

            var b1 = new Binding
                {
                Path = new PropertyPath("Workflows"),
                Source = workflowVm
                };
            result.SetBinding(ItemsControl.ItemsSourceProperty, b1);

            var b2 = new Binding
                {
                Path = new PropertyPath("SelectedWorkflow"),
                Source = workflowVm,
                Mode = BindingMode.TwoWay
                };
            result.SetBinding(Selector.SelectedItemProperty, b2);

            RibbonComponentHelper.SetIsEnabledBinding(workflowVm, result);

            result.Margin = new Thickness(2, 1, 2, 1);

            return result;
            }

        #region EnsureQuickAccessToolbarIsPopulated
        /// <summary>
        /// Builds the quick access toolbar once and assigns it to the ribbon. If the cache has no
        /// "QuickAccessItems" definition, or CreateFromDefinition returns null, no toolbar is
        /// assigned and m_QuickAccessCollectionViewModels stays null, so a later call tries again.
        /// The toolbar holds, in order: the workflow picker, the task picker, then the controls
        /// made from the view model items.
        /// </summary>
        private void EnsureQuickAccessToolbarIsPopulated (RadRibbonView ribbon, WorkflowViewModel workflowVm)
            {
            if (null != m_QuickAccessCollectionViewModels)
                return;

            // Passed by ref to the cache lookup; its resulting value is not read afterwards in
            // this method.
            bool overrideRoaming = false;
            RibbonDefinitionsCache cache = RibbonViewApp.Instance.RibbonCache;
            QuickAccessCollectionDefinition RibbonDefinitionForQAT = cache.GetQAItemCollectionByName("QuickAccessItems", ref overrideRoaming);
            if(null == RibbonDefinitionForQAT)
                {
                return;
                }

            // Need to suppress this check to prevent activation of a workflow when doing creating a new workflow.
            bool loadingRibbon = RibbonManager.Manager.LoadingRibbon;
            RibbonManager.Manager.LoadingRibbon = true;
            m_QuickAccessCollectionViewModels = QuickAccessToolbarViewModel.CreateFromDefinition(RibbonDefinitionForQAT, cache, workflowVm);
            RibbonManager.Manager.LoadingRibbon = loadingRibbon;

            if (null == m_QuickAccessCollectionViewModels)
                {
                return;
                }

            QuickAccessToolBar qat = new QuickAccessToolBar
            {
                DataContext = m_QuickAccessCollectionViewModels
            };

            if (FeatureAspects.IsAllowed(AppsDesign.Workspaces.Segregation_Label.ToAspectID()))
                {
#pragma warning disable CA1416
                m_workflowPicker = CreateWorkflowPicker();
                // Example: with no width from the view model the picker is 160 wide. Its height is
                // always fixed at 22.
                if (m_QuickAccessCollectionViewModels.WorkflowPickerWidth.HasValue) // allows CS to specify size, eliminates need to change ribbon xml
                    m_workflowPicker.Width = m_QuickAccessCollectionViewModels.WorkflowPickerWidth.Value;
                else
                    m_workflowPicker.Width = 160;
                m_workflowPicker.Height = 22;
                m_workflowPicker.MinHeight = 22;
                m_workflowPicker.Background = new SolidColorBrush(Colors.White);
                m_workflowPicker.IsEditable = false;

                QATToolTip workflowToolTip = new QATToolTip();
                workflowToolTip.Title = Properties.Resources.WorkflowPicker_Label;
                workflowToolTip.Description = Properties.Resources.WorkflowPicker_Description;
                m_workflowPicker.ToolTip = workflowToolTip;
                // The same access text serves both the ribbon key tips and the popup key tips, so
                // the picker can be reached either way.
                if (false == string.IsNullOrWhiteSpace(m_QuickAccessCollectionViewModels.WorkFlowPickerAccessText))
                    {
                    Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessText(m_workflowPicker, m_QuickAccessCollectionViewModels.WorkFlowPickerAccessText);
                    PopupKeyTipService.SetAccessKeyTipText(m_workflowPicker, m_QuickAccessCollectionViewModels.WorkFlowPickerAccessText);
                    }
                qat.Items.Add(m_workflowPicker);
#pragma warning restore CA1416

                // Forwards the picker's open and close events to RibbonManager.
                m_workflowPicker.DropDownOpened += new EventHandler(RibbonManager.Manager.RibbonComboBoxOpened);
                m_workflowPicker.DropDownClosed += new EventHandler(RibbonManager.Manager.RibbonComboBoxClosed);
#pragma warning restore CA1416
                }

            if (FeatureAspects.IsAllowed(AppsDesign.Workspaces.Segregation_TaskPickerButton.ToAspectID()))
                {
#pragma warning disable CA1416
                TaskPickerViewModel taskPickerVM = new TaskPickerViewModel(
                "Mstn.TaskPicker",
                Bentley.RibbonView.Properties.Resources.SelectTask_Label,
                string.Empty,
                (Bentley.MstnPlatformNET.Session.ShowRibbonTaskPickerWithLabel) ? RibbonButtonSize.Large : RibbonButtonSize.Medium);
                m_taskPicker = TaskPickerButton.Create(taskPickerVM);

                // TaskPickerButton.Create may return null; in that case the toolbar simply has no
                // task picker.
                if (null != m_taskPicker)
                    {
                    m_taskPicker.HorizontalContentAlignment = HorizontalAlignment.Left; // need to manually lock this property because we don't have a Style that sets this property for this control (like the other elements in the QAT).
                    m_taskPicker.MaxWidth = 200; // This could happen if there is a long label "Design Standards" and another workflow with a longer name that we would normally show the "Design Standards"
                    qat.Items.Add(m_taskPicker);
                    }
#pragma warning restore CA1416
                }

            // Each item that supports extended data is tagged with UseStandardToolTip before its
            // control is built. Items for which CreateRibbonItemFromData returns null are left
            // out.
            object ritem = null;
            foreach (var itemViewModel in m_QuickAccessCollectionViewModels.Items)
                {
                var ribitemVm = itemViewModel as ISupportsExtendedData;
                if (null != ribitemVm)
                    {
                    ribitemVm.AddExtendedData(Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelElementProperties.UseStandardToolTip, Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelElementProperties.UseStandardToolTip);
                    }

                // Turn viewModel item into Control
                ritem = CreateRibbonItemFromData(itemViewModel);

                if (null != ritem)
                    {
                        qat.Items.Add(ritem);
                    }
                }

            // The toolbar is handed to the ribbon only after all its items are added.
            ribbon.QuickAccessToolBar = qat;

            // The overflow button exists only once the toolbar's template is in the visual tree,
            // so it is looked up on Loaded. The toolbar's own WPF context menu is suppressed by
            // marking ContextMenuOpening handled.
            qat.Loaded += toolbar_Loaded;
            qat.ContextMenuOpening += new ContextMenuEventHandler(toolbar_ContextMenuOpening);
            }

        void toolbar_ContextMenuOpening (object sender, ContextMenuEventArgs e)
            {
            e.Handled = true;
            }
        #endregion

        /// <summary>
        /// Walks the visual tree depth first and keeps overwriting the result, so the last match in
        /// traversal order wins. A matching element is not searched further down. Example: children
        /// [A matches, B does not but contains C, which matches] returns C. The result is null when
        /// nothing matches or the tree is not built yet.
        /// </summary>
        public static TChild FindLastChild<TChild>(DependencyObject d) where TChild : DependencyObject
            {
            TChild returnValue = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(d);
            for (int i = 0; i < childrenCount; ++i)
                {
                DependencyObject child = VisualTreeHelper.GetChild(d, i);

                if (child is TChild)
                    {
                    returnValue = child as TChild;
                    }
                else
                    {
                    TChild childOfChild = FindLastChild<TChild>(child);
                    if (childOfChild != null)
                        {
                        returnValue = childOfChild;
                        }
                    }
                }
            return returnValue;
            }

        /// <summary>
        /// Hooks the opening of the last RadRibbonDropDownButton found in the toolbar's visual
        /// tree.
        /// </summary>
        void toolbar_Loaded (object sender, RoutedEventArgs e)
            {
            QuickAccessToolBar qat = sender as QuickAccessToolBar;
            if (null != qat)
               {
               RadRibbonDropDownButton dropDownButton = FindLastChild<RadRibbonDropDownButton>(qat);
               if (null == dropDownButton)
                  return;

                dropDownButton.DropDownOpening += new RoutedEventHandler(qatDropDownButton_DropDownOpening);
               }
            }

        /// <summary>
        /// Rebuilds the drop-down content on every opening, so its labels match the current state.
        /// The StackPanel is cleared, and a new RadContextMenu is filled with hide/show entries for
        /// the toolbar items. A separator follows only if any such entries were added. Then come
        /// the customize entry when its aspect is allowed, the position toggle, and the
        /// minimize/restore entry. The toolbar is read from m_ribbonView rather than from the
        /// sender.
        /// </summary>
        void qatDropDownButton_DropDownOpening (object sender, RoutedEventArgs e)
            {
            var dropDownButton = sender as RadRibbonDropDownButton;
            if (null == dropDownButton)
                return;

            // we expect the DropDownContent to be a StackPanel
            var stackPanel = dropDownButton.DropDownContent as StackPanel;
            if (null == stackPanel)
                return;

            QuickAccessToolBar qat = m_ribbonView.QuickAccessToolBar;

            stackPanel.Children.Clear();

            RadContextMenu oneOffContextMenu = new RadContextMenu();

            var qatVM = qat.DataContext as QuickAccessToolbarViewModel;
            if (null != qatVM)
                {
                RibbonComponentHelper.LoadHideShowContextMenuItemsForIRibbonItems(qatVM.Items, oneOffContextMenu.Items);
                }

            if ((0 < oneOffContextMenu.Items.Count))
                oneOffContextMenu.Items.Add(new RibbonDropDownMenuItem {IsSeparator = true});

 
            if (FeatureAspects.IsAllowed((AspectID)1678880548))
                {
                RibbonDropDownMenuItem editQuickAccessToolbar = new RibbonDropDownMenuItem
                    {
                    Header = Properties.Resources.Label_CustomizeQAT,
                    Command = ShowQATCustomize
                    };
                oneOffContextMenu.Items.Add(editQuickAccessToolbar);
                }

            RibbonDropDownMenuItem toggleQATPosition = new RibbonDropDownMenuItem();

            // The header names the position the toolbar would move to: while it is above the
            // ribbon the entry offers "below", and the reverse.
            if (QuickAccessToolBarPosition.AboveRibbon == m_ribbonView.QuickAccessToolBarPosition)
                {
                toggleQATPosition.Header = Properties.Resources.RibbonViewQATShowBelow;
                }
            else
                {
                toggleQATPosition.Header = Properties.Resources.RibbonViewQATShowAbove;
                }

            toggleQATPosition.Command = RibbonCommands.ToggleQATPositionCommand;
            oneOffContextMenu.Items.Add(toggleQATPosition);

            RibbonDropDownMenuItem minimizeRibbonItem = new RibbonDropDownMenuItem();
            // Likewise, a minimized ribbon is offered Restore, and any other ribbon is offered
            // Minimize.
            if (m_ribbonView.IsMinimized)
                {
                minimizeRibbonItem.Header = Properties.Resources.RibbonViewQATRestore;
                }
            else
                {
                minimizeRibbonItem.Header = Properties.Resources.RibbonViewQATMinimize;
                }
            minimizeRibbonItem.Command = RibbonCommands.MinimizeRibbonCommand;
            oneOffContextMenu.Items.Add(minimizeRibbonItem);

            stackPanel.Children.Add(oneOffContextMenu);
            }

        /// <summary>
        /// The command is created on first access and reused afterwards, so every customize entry
        /// shares one instance.
        /// </summary>
        public ICommand ShowQATCustomize
            {
            get
                {
                if (null == m_showQATCustomize)
                    m_showQATCustomize = new RelayCommand<object>(ShowQATExecute);
                return m_showQATCustomize;
                }
            }

        /// <summary>
        /// Opens ribbon customization on its QAT category, with null as the second argument.
        /// </summary>
        private void ShowQATExecute (object parameter)
            {
            OpenRibbonCustomize(RibbonCustomize.OptionsCategory.QAT, null);
            }

        #endregion

        #region Contextual Tabs
        /// <summary>
        /// Sets IsActive to false on each ContextualTabSetViewModel in the list and skips items of
        /// other types. The contextual groups made in EnsureContextualTabSetIsLoaded bind their
        /// IsActive to this property.
        /// </summary>
        public void CloseAllContextualTabs ()
            {
            foreach (IRibbonItemViewModel itemViewModel in m_contextualTabViewModels)
                {
                ContextualTabSetViewModel tabSetViewModel = itemViewModel as ContextualTabSetViewModel;
                if (null != tabSetViewModel)
                    tabSetViewModel.IsActive = false;
                }
            }

        public bool IsContextualTabActive (string tabName)
            {
            foreach (IRibbonItemViewModel itemViewModel in m_contextualTabViewModels)
                {
                ContextualTabSetViewModel tabSetViewModel = itemViewModel as ContextualTabSetViewModel;
                // This checks whether a set with the given name exists in the collection,
                // ignoring case in the current culture, and whether that set is active.
                if ((null != tabSetViewModel) && tabSetViewModel.IsActive && tabSetViewModel.Name.Equals(tabName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
                }
            // Also reached when the list is empty.
            return false;
            }

        /// <summary>
        /// Example: @"\Tools\My Set[1].x" becomes "_Tools_My Set[1].x", then "_Tools_My Set1.x",
        /// then "_Tools_My Set1x". Trimming gives "Tools_My Set1x", and space removal gives
        /// "Tools_MySet1x". Leading underscores are trimmed before spaces are removed, so " _a"
        /// ends as "_a".
        /// </summary>
        static private String CreateValidContextualGroupName (String inString)
            {
            // Remove characters that are illegal in a control name.
            String outString = inString.Replace(@"\", "_");
            outString = outString.Replace("[", "");
            outString = outString.Replace("]", "");
            outString = outString.Replace(".", "");

            outString = outString.TrimStart('_');
            return outString.Replace(" ", ""); // No reason for spaces to be in a Name and it can cause issues.
            }

        /// <summary>
        /// Loads a contextual tab set into the ribbon at most once. Its cleaned name is the key
        /// stored both as each tab's ContextualGroupName and as the contextual group's Name. Two
        /// sets whose names clean to the same string, such as "A.B" and "AB", are treated as one.
        /// Nothing happens for a null set or one with no tabs.
        /// </summary>
        public void EnsureContextualTabSetIsLoaded (ContextualTabSetViewModel tabSetViewModel)
            {
            if ((null == tabSetViewModel) || (null == tabSetViewModel.Tabs) || (0 == tabSetViewModel.Tabs.Count))
                return;

            String inString = CreateValidContextualGroupName(tabSetViewModel.Name);

            foreach (var item in m_ribbonView.Items)
                {
                if (item is RadRibbonTab)
                    {
                    RadRibbonTab rrt = item as RadRibbonTab;
                    // Any tab already carrying the cleaned name means the set was loaded before,
                    // so neither tabs nor a group are added again.
                    if (string.Equals(rrt.ContextualGroupName, inString))
                        return;
                    }
                }
            
            // iterate all the tabs and insert them into the ribbon
            foreach (var tabVM in tabSetViewModel.Tabs)
                {
                // CreateTabFromTabViewModel already adds each created tab to the ribbon; only its
                // contextual group name is set here. If every tab fails to be created, the check
                // above finds nothing on the next call, and loading is tried again.
                RadRibbonTab tab = RibbonUserControl.CreateTabFromTabViewModel(tabVM, m_ribbonView);
                if (null != tab)
                    tab.ContextualGroupName = inString;
                }

            // Now reference the contextual tabs
            bool addContextualTab = true;

            // A contextual group with this name may already exist without its tabs, so it is
            // looked up separately to avoid adding a duplicate.
            foreach (RadRibbonContextualGroup ctxTabGroup in m_ribbonView.ContextualGroups)
                {
                if (ctxTabGroup.Name.Equals(inString)) // Yeah, the Name is refernced by the ContextualGroup.ContextualGroupName
                    {
                    addContextualTab = false;
                    break;
                    }
                }

            if (addContextualTab)
                {
                RadRibbonContextualGroup contextualGroup = new RadRibbonContextualGroup()
                    {
                    Name = inString,
                    Header = tabSetViewModel.Label,
                    IsActive = false,
                    SelectFirstTabOnActivation = tabSetViewModel.SelectFirstTabOnActivation,
                    Color = new SolidColorBrush(tabSetViewModel.ItemColor),

                    DataContext = tabSetViewModel
                    };

                // Setup a binding to the active property for this object.  The lifetime of this should be okay as long both of these objects live in the same lifetime
                Binding bSlideShowActiveChanged = new Binding();
                bSlideShowActiveChanged.Source = tabSetViewModel;
                bSlideShowActiveChanged.Path = new PropertyPath("IsActive");
                // The binding is set after the initializer's IsActive = false, so the set's
                // IsActive takes over from that starting value.
                contextualGroup.SetBinding(RadRibbonContextualGroup.IsActiveProperty, bSlideShowActiveChanged);

                m_ribbonView.ContextualGroups.Add(contextualGroup);
                }
            }
        #endregion
        }
    }
