namespace Bentley.RibbonView.Views
    {
    #region using directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows;       
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using Bentley.MstnPlatformNET;
    using Bentley.MstnPlatformNET.Commands;
    using Bentley.MstnPlatformNET.GUI;
    using Bentley.MstnPlatformNET.Ribbon;
    using Bentley.MstnPlatformNET.Ribbon.Models;
    using Bentley.MstnPlatformNET.Ribbon.ViewModels;
    using Bentley.MstnPlatformNET.WPF;        
using Bentley.MstnPlatformNET.XDataTree;
    using Bentley.RibbonView.Properties;
    using Bentley.RibbonView.ViewModels;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.RibbonView;
    using Bentley.UI.Controls.Wpf;
    using Bentley.UI.Vendor.Wpf;
    using WinForms = System.Windows.Forms;
    using Bentley.DgnPlatformNET.XDataTree;

    #endregion

    /// <summary>
    /// UserControl class that provides the telerik ribbon implementation for the MS Ribbon API.
    /// The individual telerik components(Tab, Group, Item...) are created from the corresponding view models.
    /// </summary>    
    public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor
        {
        #region Private methods

        private void PopulateContextualTabSets(RadRibbonView ribbon, WorkflowViewModel workflowVm, List<string> savedTabSetNames)
            {
            RibbonDefinitionsCache ribbonCache = RibbonViewApp.Instance.RibbonCache;

            List<ContextualTabSetDefinition> unsortedSets = new List<ContextualTabSetDefinition>();
            foreach (KeyValuePair<string, ContextualTabSetDefinition> pair in ribbonCache.ContextualTabSetDefinitions)
                {
                unsortedSets.Add(pair.Value);
                }

            ContextualTabSetViewModel contextualVm = null;
            // Definitions are processed in ascending Priority order, so the lowest value goes
            // first. The view models are appended to m_contextualTabViewModels in that order, and
            // removed definitions are ignored.
            foreach (ContextualTabSetDefinition def in unsortedSets.OrderBy(item => { return item.Priority; }))
                {
                if (!def.IsRemovedItem)
                    {
                    bool existed = false;
                    foreach (string name in savedTabSetNames)
                        {
                        // The definition name is normalized the same way a tab's
                        // ContextualGroupName is, so it can be compared with the saved names using
                        // an exact, case-sensitive Equals.
                        string temp = CreateValidContextualGroupName(def.Name);
                        if (temp.Equals(name))
                            {
                            existed = true;
                            break;
                            }
                        }

                    // A tab set that is already on the ribbon is skipped, so restoring the saved
                    // tabs never gives it a duplicate view model. Resetting existed here has no
                    // effect, because it is declared again on every iteration.
                    if (existed)
                        {
                        existed = false;
                        continue;
                        }

                    contextualVm = ContextualTabSetViewModel.CreateFromDefinition(def, ribbonCache, workflowVm);
                    if (null != contextualVm)
                        m_contextualTabViewModels.Add(contextualVm);
                    }
                }
            }

        /// <summary>
        /// Displays key tips for the selected RadRibbonBackstageItem of the open backstage
        /// </summary>
        public void ShowKeyTipsForCurrentBackstageContent()
            {
            RibbonViewModel ribbonViewModel = s_ribbonUserControl.ViewModel;

            if (null != ribbonViewModel && ribbonViewModel.IsBackstageOpen)
                {
                // The selected index is used without a bounds check. An index outside
                // m_backStage.Items throws here.
                RadRibbonBackstageItem rItem = m_backStage.Items[ribbonViewModel.SelectedBackstageItemIndex] as RadRibbonBackstageItem;

                if (rItem != null && rItem.IsSelectable)
                    {
                    // NORLANIA 399984 -- This isn't a robust solution. For some reason buttons selected via a keyin ("RIBBON ACTIVEBACKSTAGEITEM") aren't highlighted.
                    // The TabItem needs to be recording as IsSelected in order to display it's KeyTips on GotFocus
                    rItem.IsSelected = true;
                    // The keyin goes through the command queue on the dispatcher instead of
                    // running directly, which the existing note says keeps it from overlapping
                    // other queued commands.
                    Dispatch(() => 
                    {
                      // Perform our task w/o command queue overlapping.
                      Session.Instance.EnqueueKeyin("RIBBON ACTIVEBACKSTAGEKEYTIPS");
                    });
                }
              }
            }

        /// <summary>
        /// Assigns the MstnRelayCommand to the RadRibbonBackstageItem.
        /// This allows us to access the central command execution processing
        /// which will raise BackstageItemSelected and CommandEnding et.al.
        /// </summary>
        /// <param name="control">The given control.</param>
        /// <param name="mstnRelayCommand">The given Command.</param>
        public static void SetBackStageProcessingCommand(UIElement control, MstnRelayCommand mstnRelayCommand)
            {
            if ((null == control) || (null == mstnRelayCommand))
                {
                return;
                }

            // Only backstage items get the central command. Any other control returns before it
            // registers for UI sync events.
            if (control is RadRibbonBackstageItem)
                {
                RadRibbonBackstageItem rBItem = control as RadRibbonBackstageItem;
                // Every backstage item shares the manager's processing command, and the relay
                // command travels as the CommandParameter. Both properties must stay set together.
                rBItem.Command = RibbonManager.Manager.ProcessBackstageRibbonCommand;
                rBItem.CommandParameter = mstnRelayCommand;
                }
            else
                {
                return;
                }

            // UI sync registration applies only when the wrapped command is an MstnCommand. Other
            // commands are assigned but never get sync events.
            if ((null != mstnRelayCommand.Command) && (mstnRelayCommand.Command is MstnCommand))
                {
                MstnCommand mstnCommand = mstnRelayCommand.Command as MstnCommand;
                mstnCommand.RegisterInterestInUISyncEvents();
                }
            }

        private Telerik.Windows.Controls.RadRibbonBackstageItem CreateBackStageButtonListItem(string label, string accessText, 
            BackstageButtonListViewModel listVm, BackstageItemViewModel itemVm)
            {
            Telerik.Windows.Controls.RadRibbonBackstageItem ogFolder = new Telerik.Windows.Controls.RadRibbonBackstageItem();
            ogFolder.Header = label;
            ogFolder.IsDefault = itemVm.IsDefault;           
            ogFolder.DataContext = itemVm;

            // Set up PreviewKeyDown event handler to support focus switching from tab items to the list to the right
            ogFolder.PreviewKeyDown += BackStageButtonListItem_PreviewKeyDown;

            // * NOTE * There's no guarantee that the key tip ended up with valid content [it's allowed to have a duplicate]
            // Still attempt to set it so that the ad-hoc Popup will show keys seeded from the Source DataContext.
            Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessText(ogFolder, accessText);
            // Setup standard tooltip infrastructure [not required for button list until it has an individual tooltip specification].
            RibbonComponentHelper.SetupStandardToolTip(ogFolder, itemVm);

            ContentControl groupListContent = new ContentControl();
            // A template is chosen only when itemVm.Content is a button list. Otherwise the
            // ContentControl has no template, but it still gets listVm as its content.
            if ((null != itemVm.Content) && (itemVm.Content is BackstageButtonListViewModel))
                {
                BackstageButtonListViewModel buttonListVm = itemVm.Content as BackstageButtonListViewModel;
                if (buttonListVm.GroupButtons)
                    groupListContent.ContentTemplate = (DataTemplate) s_ribbonUserControl.FindResource("ButtonGroupingTemplate");
                else
                    groupListContent.ContentTemplate = (DataTemplate) s_ribbonUserControl.FindResource("ButtonListTemplate");
                }

            groupListContent.Content = listVm;
            ogFolder.Content = groupListContent;

            // IsEnabled is bound only when there is an enable expression, and Visibility only when
            // there is a visibility spec. Otherwise the item keeps the control's defaults and
            // never refreshes from the view model.
            if (!string.IsNullOrWhiteSpace(itemVm.EnableExpression))
                {
                Binding myBinding = new Binding();
                myBinding.Source = itemVm;
                myBinding.Path = new PropertyPath("IsEnabled");
                ogFolder.SetBinding(RadRibbonBackstageItem.IsEnabledProperty, myBinding);
                }

            if (null != itemVm.VisibilitySpec)
                {
                Binding myBinding = new Binding();
                myBinding.Source = itemVm;
                myBinding.Path = new PropertyPath("Visibility");
                ogFolder.SetBinding(RadRibbonBackstageItem.VisibilityProperty, myBinding);
                }

            return ogFolder;
            }

        private void BackStageGroupListItem_PreviewKeyDown(object sender, KeyEventArgs e)
            {
            if (e.OriginalSource is RadRibbonBackstageItem)
                {
                if (e.Key == Key.Right)
                    {
                    ListBox groupList = WpfUtilities.FindVisualChildByName<ListBox>(m_backStage, "leftList");

                    if (null != groupList)
                        {
                        BackstageGroupListViewModel vm = groupList.DataContext as BackstageGroupListViewModel;

                        if ((null != vm) && (vm.Groups.Count > 0))
                            {
                            // The first group's container can be null if it has not been generated
                            // yet. The key is still marked handled below, so Right does nothing in
                            // that case.
                            ListBoxItem lbi = groupList.ItemContainerGenerator.ContainerFromItem(vm.Groups[0]) as ListBoxItem;
                            if (null != lbi)
                                lbi.Focus();
                            }

                        // Right is consumed whenever the list exists, even when it is empty, so
                        // that key never reaches the default backstage navigation.
                        e.Handled = true;
                        }
                    }
                }
            }

        private void BackStageButtonListItem_PreviewKeyDown(object sender, KeyEventArgs e)
            {
            if (e.OriginalSource is RadRibbonBackstageItem)
                {
                if (e.Key == Key.Right)
                    {
                    ListBox buttonList = WpfUtilities.FindVisualChildByName<ListBox>(m_backStage, "buttonList");

                    if (null != buttonList)
                        {
                        BackstageButtonListViewModel vm = buttonList.DataContext as BackstageButtonListViewModel;

                        if ((null != vm) && (vm.Buttons.Count > 0))
                            {
                            ListBoxItem lbi = buttonList.ItemContainerGenerator.ContainerFromItem(vm.Buttons[0]) as ListBoxItem;
                            if (null != lbi)
                                lbi.Focus();
                            }

                        // Right is consumed in the same way for the button list, even when nothing
                        // receives focus.
                        e.Handled = true;
                        }
                    }
                }
            }

        private Telerik.Windows.Controls.RadRibbonBackstageItem CreateBackStageGroupListItem(string label, string accessText, BackstageGroupListViewModel vm,
                                                    BackstageItemViewModel itemVm)
            {
            Telerik.Windows.Controls.RadRibbonBackstageItem ogFolder = new Telerik.Windows.Controls.RadRibbonBackstageItem();
            ogFolder.Header = label;
            // The DataContext here is the group list view model, unlike button list items, which
            // use the item view model.
            ogFolder.DataContext = vm;
            ogFolder.IsDefault = itemVm.IsDefault;

            // Set up PreviewKeyDown event handler to support focus switching from tab items to the list to the right
            ogFolder.PreviewKeyDown += BackStageGroupListItem_PreviewKeyDown;

            // * NOTE * There's no guarantee that the key tip ended up with valid content [it's allowed to have a duplicate]
            // Still attempt to set it so that the ad-hoc Popup will show keys seeded from the Source DataContext.
            Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessText(ogFolder, accessText);
            // Setup standard tooltip infrastructure [not required for group list until it has an individual tooltip specification].
            RibbonComponentHelper.SetupStandardToolTip(ogFolder, itemVm);

            ContentControl groupListContent = new ContentControl();
            groupListContent.ContentTemplate = (DataTemplate) s_ribbonUserControl.FindResource("GroupCustomLayoutTemplate");
            groupListContent.Content = vm;
            ogFolder.Content = groupListContent;

            if (!string.IsNullOrWhiteSpace(itemVm.EnableExpression))
                {
                Binding myBinding = new Binding();
                myBinding.Source = itemVm;
                myBinding.Path = new PropertyPath("IsEnabled");
                ogFolder.SetBinding(RadRibbonBackstageItem.IsEnabledProperty, myBinding);
                }

            if (null != itemVm.VisibilitySpec)
                {
                Binding myBinding = new Binding();
                myBinding.Source = itemVm;
                myBinding.Path = new PropertyPath("Visibility");
                ogFolder.SetBinding(RadRibbonBackstageItem.VisibilityProperty, myBinding);
                }
          

            return ogFolder;
            }

        private Telerik.Windows.Controls.RadRibbonBackstageItem CreateBackStageCommandItem(string label, string accessText, BackstageCommandItemViewModel vm, BackstageItemViewModel bsItemVm)
            {
            Telerik.Windows.Controls.RadRibbonBackstageItem that = new Telerik.Windows.Controls.RadRibbonBackstageItem();
            if (!string.IsNullOrWhiteSpace(label))
                {
                that.Header = label;
                }
            else
                {
                that.Header = vm.Label;
                }

            // Command items take part in neither focus nor selection. They only run their command,
            // and may close the backstage when clicked.
            that.Focusable = false;
            that.IsTabStop = false;
            that.IsSelectable = false;
            that.CloseOnClick = vm.CloseOnClick;
            that.DataContext = vm;
            // The item's own description wins for the tooltip. The command's tooltip is used only
            // when the description is blank.
            if (!String.IsNullOrWhiteSpace(bsItemVm.Description))
                {
                RibbonComponentHelper.SetupStandardToolTip(that, bsItemVm);
                }
            else
                {
                RibbonComponentHelper.SetupStandardToolTip(that, vm);
                }
            SetBackStageProcessingCommand(that, vm.Command);
           
            Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessText(that, accessText);

            return that;
            }

        private Telerik.Windows.Controls.RadRibbonBackstageItem CreateBackStageMenuSeparator()
            {
            return new Telerik.Windows.Controls.RadRibbonBackstageItem()
                { IsGroupSeparator = true, Focusable = false, IsTabStop = false, IsSelectable = false };
            }

        private void EnsureBackstageIsPopulated(WorkflowViewModel workflowVm)
            {
            RadRibbonBackstage backstage = m_backStage;
            // The backstage is built only once. Any existing item stops the rebuild, so later
            // workflow changes do not refresh it.
            if(backstage.Items.Count > 0)
                {
                return;
                }

            bool isInterop = false;
            if (null == m_viewModel.BackStageItemCollection)
                {
                RibbonDefinitionsCache ribbonCache = RibbonViewApp.Instance.RibbonCache;
                // Only the default backstage definition is used. If it is missing, the backstage
                // stays empty and the method will try again on the next call.
                var backstageDef = ribbonCache.GetBackstageByName("Mstn.Backstage.Default", ref isInterop, false);
                if(null == backstageDef)
                    {
                    return;
                    }
                m_viewModel.BackStageItemCollection = BackstageItemCollectionViewModel.CreateFromDefinition(backstageDef, ribbonCache, workflowVm);
                }

            RadRibbonBackstageItem rbsibc_bsItem = null;

            foreach (IRibbonItemViewModel vmIterator in m_viewModel.BackStageItemCollection.Items)
                {

                /********* Custom Item Handling **********/
                if (vmIterator.IsApplicationGenerated)
                    {
                    if (null != (rbsibc_bsItem = RibbonManager.Manager.CreateApplicationProvidedBackstageItem(vmIterator)))
                        {
                        backstage.Items.Add(rbsibc_bsItem);
                        }
                    continue;
                    }

                // Non-application items are assumed to be BackstageItemViewModel with content. A
                // different type or null content throws here.
                BackstageItemViewModel norlaniaVm = vmIterator as BackstageItemViewModel;
                BackstageItemContent content = norlaniaVm.Content;

                /********* BackstageMenuSeparatorContent Handling **********/
                if (content.ContentType == BackstageContentType.Separator)
                    {
                    if (null != (rbsibc_bsItem = CreateBackStageMenuSeparator()))
                        {
                        backstage.Items.Add(rbsibc_bsItem);
                        }
                    continue;
                    }
                /********* CommandList Handling **********/
                else if (content.ContentType == BackstageContentType.CommandItem)
                    {
                    BackstageCommandItemViewModel commandListVm = content as BackstageCommandItemViewModel;

                    if (null != (rbsibc_bsItem = CreateBackStageCommandItem(norlaniaVm.Label, norlaniaVm.AccessText, commandListVm, norlaniaVm)))
                        {
                        backstage.Items.Add(rbsibc_bsItem);
                        }
                    continue;
                    }
                /********* ButtonList Handling **********/
                else if (content.ContentType == BackstageContentType.ButtonList)
                    {
                    BackstageButtonListViewModel buttonListVm = content as BackstageButtonListViewModel;

                    if (null != (rbsibc_bsItem = CreateBackStageButtonListItem(norlaniaVm.Label, norlaniaVm.AccessText, buttonListVm, norlaniaVm)))
                        {
                        backstage.Items.Add(rbsibc_bsItem);
                        }
                    continue;
                    }
                /********* GroupList Handling **********/
                else if (content.ContentType == BackstageContentType.GroupList)
                    {
                    BackstageGroupListViewModel groupListVm = content as BackstageGroupListViewModel;
                    // The CollectionViewSource is pointed at the groups before the item is
                    // created, so the group list template binds to current data.
                    groupListVm.CollectionViewSource.Source = groupListVm.Groups;

                    if (null != (rbsibc_bsItem = CreateBackStageGroupListItem(norlaniaVm.Label, norlaniaVm.AccessText, groupListVm, norlaniaVm)))
                        {
                        backstage.Items.Add(rbsibc_bsItem);
                        }
                    continue;
                    }
                }
            }

        /// <summary>
        ///   Create a IList of IRibbonItemViewModels from the given PinnedGroups collection
        /// </summary>
        internal static IList<IRibbonItemViewModel> CreateViewModelsForPinnedGroups(IList<PinnedGroupEntry> pinnedGroups, RibbonTabViewModel tabViewModel, WorkflowViewModel workflowVm)
            {
            List<IRibbonItemViewModel> pinnedGroupVms = new List<IRibbonItemViewModel>();

            // A null or empty input returns an empty list, never null.
            if ((null == pinnedGroups) || (0 == pinnedGroups.Count))
                return pinnedGroupVms;

            bool isInterop;
            RibbonDefinitionsCache ribbonCache = RibbonViewApp.Instance.RibbonCache;
            HiddenToolsList hiddenTools = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(tabViewModel.ItemType), tabViewModel.UniqueOccurrenceName, "MGDSHOOK");
            hiddenTools.Load();

            RibbonGroupViewModel gvm = null;
            var searchCategory = RibbonSearchCategory.None;
            ViewModelContext viewModelContext = new ViewModelContext(tabViewModel, hiddenTools, searchCategory, workflowVm, ribbonCache);

            foreach (PinnedGroupEntry entry in pinnedGroups)
                {
                // isInterop must be reset for each entry because it is passed by ref.
                isInterop = false;
                if (!entry.NameIsTaskPath)
                    {
                    var groupDef = ribbonCache.GetRibbonGroupByName(entry.Name, ref isInterop);
                    if (null != groupDef)
                        {
                        viewModelContext.SearchCategory = searchCategory;
                        gvm = RibbonGroupViewModel.CreateFromDefinition(groupDef, viewModelContext) as RibbonGroupViewModel;

                        if (null != gvm)
                            {
                            // An entry with a blank Workflow is treated as unpinned, and one with
                            // any Workflow as pinned, even though both are included.
                            gvm.CurrentPinStatus = string.IsNullOrWhiteSpace(entry.Workflow)
                              ? RibbonGroupPinStatus.Unpinned
                              : RibbonGroupPinStatus.Pinned;
                            pinnedGroupVms.Add(gvm);
                            }
                        }
                    }
                else
                    {
                    // This number is passed straight through to CreateTaskContainerGroupViewModel
                    // unchanged.
                    int control = 6;
                    XDataTreeNode taskNode = UserInterfaceMgr.GetToolNodeToProcess(entry.Name);
                    if (null != taskNode)
                        {
                        XDataTreeNode taskContainerNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(taskNode);
                        gvm = RibbonViewModelHelper.CreateTaskContainerGroupViewModel(taskContainerNode, RibbonButtonSize.Standard,
                                                                                                  string.Empty,
                                                                                                  true, true, viewModelContext,
                                                                                                  null, control);
                        if (null != gvm)
                            {
                            // Access text is assigned only to main-zone groups, and only with
                            // position mapping or the task navigation workflow. workflowVm.Name
                            // must not be null here.
                            if (RibbonGroupZone.Main == gvm.GroupZone)
                                {
                                if (Session.UsingPositionMappingInRibbon || workflowVm.Name.Equals(TaskNavigationWorkflowName))
                                    {
                                    RibbonViewModelHelper.AssignAccessTextToMainItems(gvm.Items);
                                    }
                                }

                            gvm.CurrentPinStatus = string.IsNullOrWhiteSpace(entry.Workflow)
                              ? RibbonGroupPinStatus.Unpinned
                              : RibbonGroupPinStatus.Pinned;
                            pinnedGroupVms.Add(gvm);
                            }
                        }
                    }
                }

            return pinnedGroupVms;
            }

        /// <summary>
        /// Responsible for building the ribbon components. For MVP this was the only method we were being called so everything occured in this method.
        /// USE the util methods below to help you break down your task going forward.
        /// </summary>                
        private void PopulateRibbonComponents(TabCollectionViewModel currentRibbonData, RadRibbonView ribbon, WorkflowViewModel workflowVm)
            {
            // Key tips are closed before the tab items are cleared, so no open key tip is left
            // pointing at a tab that has been removed.
            m_ribbonView.IsKeyTipsOpen = false;

            List<RadRibbonTab> savedTabSets = new List<Telerik.Windows.Controls.RadRibbonTab>();

            RadRibbonTab rTab = null;
            // Keep a reference to tabsets so we can put them back in later.
            foreach (object item in ribbon.Items)
                {
                if (item is RadRibbonTab)
                    {
                    rTab = item as RadRibbonTab;
                    if (!string.IsNullOrWhiteSpace(rTab.ContextualGroupName))
                        {
                        savedTabSets.Add(rTab);
                        }
                    }
                }

            ribbon.Items.Clear();

            RibbonSize = RibbonManager.Manager.MainWindow.GetRibbonSize();

            TabCollectionViewModel tcvm;
            WorkflowViewModelManager.Manager.GetViewModelsForWorkflow(workflowVm, out tcvm);

            m_viewModel.CurrentTabCollectionVm = currentRibbonData;

            // Populate backstage items.
            EnsureBackstageIsPopulated(workflowVm);

            // Handle the Quick Access Toolbar customization.
            EnsureQuickAccessToolbarIsPopulated(ribbon, workflowVm);

            // Ensure the correct pinnedGroups
            IList<PinnedGroupEntry> pinnedGroups = GetPinnedGroupsForWorkflow(workflowVm.Name);
            // The session flag is true only when this workflow has at least one pinned group
            // entry. A null list or an empty list both leave it false.
            Session.SetUsingPinnedRibbonGroups((null != pinnedGroups) && (0 < pinnedGroups.Count));

            // Now add the Ribbon Elements.

            foreach (RibbonTabViewModel tabVm in currentRibbonData.Tabs)
                {
                // use cached tab if it exists
                if (m_cachedRibbonTabs.ContainsKey(tabVm.UniqueOccurrenceName))
                    {
                    ribbon.Items.Add(m_cachedRibbonTabs[tabVm.UniqueOccurrenceName]);
                    }
                else
                    {
                    // Pinned group view models are assigned before the tab is created, presumably
                    // so CreateTabFromTabViewModel can include them.
                    tabVm.PinnedGroups = CreateViewModelsForPinnedGroups(pinnedGroups, tabVm, workflowVm);
                    rTab = CreateTabFromTabViewModel(tabVm, ribbon);
                    SetRibbonTabShowHideContextMenu(rTab);
                    // A newly built tab is cached here but not added to ribbon.Items in this
                    // method. Any tab that appears on first use must be added by
                    // CreateTabFromTabViewModel.
                    m_cachedRibbonTabs[tabVm.UniqueOccurrenceName] = rTab;
                    }
                }

            // Put the saved tabsets back in.
            List<string> cachedNames = new List<string>();
            // Saved contextual tabs always go after every regular tab, whatever their order was
            // before.
            if (null != savedTabSets && savedTabSets.Count > 0)
                {
                foreach (RadRibbonTab tab in savedTabSets)
                    {
                    ribbon.Items.Add(tab);
                    if (!string.IsNullOrWhiteSpace(tab.ContextualGroupName))
                        {
                        cachedNames.Add(tab.ContextualGroupName);
                        }
                    }
                }

            // This must run after the saved tab sets are restored, because cachedNames is filled
            // from those tabs. Any set whose name matches is skipped rather than created again.
            PopulateContextualTabSets(ribbon, workflowVm, cachedNames);
            // Accelerators are rebuilt last, from ribbon.Items, so they cover exactly the tabs
            // present now, including the restored contextual tabs.
            UpdateActivationKeyBindings(ribbon, workflowVm);

            m_ribbonView.ApplicationButtonElement.ToolTip = m_viewModel.BackstageButtonToolTip;
            // The tooltip uses the BackstageButtonToolTip value that UpdateActivationKeyBindings
            // has just written.
            m_viewModel.IsInitialized = true;
            }

        /// <summary>
        /// Processes BindingKey.Activate.
        /// This is the attribute that allows the user to jump to a given tab, backstage, or even backstage tab by simply
        /// pressing the ALT key and then one or 2 letter/numbers.  
        /// Make sure and set the key, Max is 2 letter/numbers.  Classification defaults to Ribbon.Tab if not specified.
        /// The keying classifications are.
        /// Ribbon.Tab     - Activate the specified tab of the Ribbon.
        ///                  Do not include the backstage. <br/>
        /// Ribbon.Item    - Activate the specified tab within the Ribbon.  
        ///                  Do not include the backstage. <br/>
        /// Ribbon.Default - Backstage should have been marked IsDefault in the attribute when created,
        ///                  so you don't need to specify the Backstage text.  Just set the string to "Default".  <br/>
        /// Ribbon.Backstage -Any time your are trying to activate a tab of the backstage you need to specify the 
        ///                  binding.  You should set the text equal "backstageName.TabName" to minimize the chances that
        ///                  the binding key will be used elsewhere.
        ///                  Include the summary binding as well. 
        /// </summary>
        private void UpdateActivationKeyBindings(RadRibbonView ribbonView, WorkflowViewModel workflowVm)
            {
            // Depending on how the code is being executed(whether from Ribbon_Reset or RibbonManager.Activate), we need these.
            RibbonManager.Manager.MainWindow.RemoveActivateTabAccelerators();
            // The returned window is discarded; only the call's side effects matter here. It runs
            // after the old accelerators are removed and before new ones are added.
            Bentley.Internal.MstnPlatformNET.WpfMainWindow.GetRadRibbonWindow(0);

            // Back Stage binding
            BackStageOpenCmd backstageOpenCmd = new BackStageOpenCmd();

            // Convert the string to key
            KeyConverter keyConverter = new KeyConverter();

            // The backstage access text is converted to a Key. A null, empty or multi-character
            // tip makes the conversion throw, and the empty catch below then skips only the Alt
            // shortcut for the backstage.
            string tip = Telerik.Windows.Controls.RibbonView.KeyTipService.GetAccessText(m_backStage);
            try
                {
                Key key = (Key) keyConverter.ConvertFromString(tip);
                KeyGesture gesture = new KeyGesture(key, ModifierKeys.Alt);
                RibbonManager.Manager.MainWindow.AddActivateTabAccelerator(gesture, backstageOpenCmd.Keyin);
                }
            catch
                {
                }           

            // The tooltip is formatted with the raw tip even when no accelerator was registered,
            // so it can show a key that does nothing.
            m_viewModel.BackstageButtonToolTip = String.Format(Bentley.RibbonView.Properties.Resources.FMT_TabKeyboardShortCut, tip);

            // Tab Bindings.
            foreach (object item in ribbonView.Items)
                {
                if (item is RadRibbonTab)
                    {
                    RadRibbonTab radRibbonTab = (RadRibbonTab) item;
                    tip = Telerik.Windows.Controls.RibbonView.KeyTipService.GetAccessText(radRibbonTab);
                    if (null != tip)
                        {
                        // Only setting keys for non-contextual tabs
                        // Contextual tabs could have hotkeys and issues arise when they disappear 
                        // and are followed by 'hung' hotkeys (e.g., A -> AB -> ABA)
                        if (1 == tip.Length && string.IsNullOrWhiteSpace(radRibbonTab.ContextualGroupName))
                            {
                            // The keyin names the tab by its Header cast to string. A tab whose
                            // Header is not a string makes this cast throw, and the throw happens
                            // outside the try below.
                            ActivateTabCmd activateTabCmd = new ActivateTabCmd(workflowVm.Label, (string) radRibbonTab.Header);
                            try
                                {
                                Key key = (Key) keyConverter.ConvertFromString(tip);
                                KeyGesture gesture = new KeyGesture(key, ModifierKeys.Alt);
                                RibbonManager.Manager.MainWindow.AddActivateTabAccelerator(gesture, activateTabCmd.Keyin);
                                }
                            catch
                                {
                                //Make sure we don't throw and get trapped in the Ribbon_Reset code.  
                                //Errors here are unlikely, just make sure we don't fall into a
                                //looping state.  The worst case scenerio is the acceleration keys
                                //are not initialized and don't work. 
                                }
                            }
                        }
                    }
                }
            }

        #endregion

        #region Private Properties

        private MstnRelayCommand OpenBackstageCmd
            {
            get
                {
                // The command is created lazily on first access and reused after that.
                if(null == m_openBackStageCmd)
                    {
                    m_openBackStageCmd = new MstnRelayCommand(new BackStageOpenCmd());
                    }
                return m_openBackStageCmd;
                }
            }

        #endregion
        }
    }
