/*
 * Builds the content of a ribbon tab that shows the tools of the task selected in a task tree, and
 * builds extra sibling tabs for a verbose task's child tasks. CreateTaskTab makes the tab and
 * binds its ActiveTask and ForceReload properties to the task tree view model, and a change of
 * ActiveTask runs PopulateTask. PopulateTask clears the tab and refills it in a fixed order:
 * pinned groups, base tab groups, an optional main task group, then one group per child task
 * container, with extras moved into an overflow group. The child tasks of a verbose task after the
 * first are kept in m_siblingChildTaskNodes until LoadSiblingTabs turns each one into its own tab
 * and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.Ribbon.Views;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.RibbonView.ViewModels;
using Bentley.UI.WpfComponents;
using Telerik.Windows.Controls;
using WpfServices = System.Windows;

namespace Bentley.RibbonView.Views
{
    public partial class TaskRibbonTab : RadRibbonTab
    {
        #region Fields

        /// <summary>
        /// Changes run ActiveTaskPropertyChanged, so the two-way binding made in CreateTaskTab
        /// rebuilds the tab whenever the view model's active task changes.
        /// </summary>
        public static readonly WpfServices.DependencyProperty ActiveTaskProperty =
            WpfServices.DependencyProperty.Register("ActiveTask", typeof(TaskNodeViewModel), typeof(TaskRibbonTab),
                new WpfServices.PropertyMetadata(null, ActiveTaskPropertyChanged));

        /// <summary>
        /// There is no change callback: ForceReload is only read when ActiveTask changes, where
        /// true makes the tab rebuild even for the same task or a null task.
        /// </summary>
        public static readonly WpfServices.DependencyProperty ForceReloadProperty =
            WpfServices.DependencyProperty.Register("ForceReload", typeof(bool), typeof(TaskRibbonTab), new WpfServices.FrameworkPropertyMetadata(false));

        /// <summary>
        /// When true, PopulateTask adds a main task group, found from the task's path, ahead of the
        /// task groups; CreateTaskTab sets it from the GenerateMainTaskGroup application parameter.
        /// </summary>
        public bool GenerateMainTaskGroup { get; set; }

        /// <summary>
        /// The task last passed to PopulateTask, possibly null; LoadSiblingTabs takes the root path
        /// for the sibling tabs from it.
        /// </summary>
        private TaskNodeViewModel m_activeTask = null;

        // If the parent workflow has a base ribbon tab, store the view model corresponding to the base tab so that it can be added to every task ribbon tab
        private List<RibbonGroupViewModel> m_baseGroupViewModels = null;

        /// <summary>
        /// Visible child tasks of a verbose task other than the first, which PopulateTask shows on
        /// this tab; each becomes a sibling tab in LoadSiblingTabs, which clears the list
        /// afterwards, so sibling tabs are built once per population.
        /// </summary>
        private List<XDataTreeNode> m_siblingChildTaskNodes = null;

        #endregion Fields

        #region Constructors

        public TaskRibbonTab(List<RibbonGroupViewModel> baseGroupViewModels)
        {
            // Stored before InitializeComponent so the base groups are ready for any PopulateTask
            // call; they are null when the workflow names no base tab.
            m_baseGroupViewModels = baseGroupViewModels;
            InitializeComponent();

            // Sibling tabs are also built on Loaded, which covers a PopulateTask run during ribbon
            // loading, when PopulateTask skips LoadSiblingTabs.
            Loaded += TaskRibbonTab_Loaded;
        }

        #endregion Constructors

        #region Properties

        public TaskNodeViewModel ActiveTask
        {
            get
            {
                return (TaskNodeViewModel)GetValue(ActiveTaskProperty);
            }
            set
            {
                SetValue(ActiveTaskProperty, value);
            }
        }

        public bool ForceReload
        {
            get
            {
                return (bool)GetValue(ForceReloadProperty);
            }
            set
            {
                SetValue(ForceReloadProperty, value);
            }
        }

        #endregion Properties

        #region Methods

        private void TaskRibbonTab_Loaded(object sender, WpfServices.RoutedEventArgs e)
        {
            // Only a task tree data context carries the pinned groups; any other context leaves
            // the sibling tabs unbuilt.
            TaskTreeViewModel parentStage = DataContext as TaskTreeViewModel;
            if (null == parentStage)
            {
                return;
            }
            LoadSiblingTabs(parentStage.PinnedGroups);
        }

        private static void ActiveTaskPropertyChanged(WpfServices.DependencyObject d,
            WpfServices.DependencyPropertyChangedEventArgs e)
        {
            TaskRibbonTab _this = (TaskRibbonTab)d;
            // Outside ribbon task navigation the property still takes the new value, but the tab
            // is not rebuilt.
            if (!Session.IsTaskNavigationInRibbon)
            {
                return;
            }
            TaskNodeViewModel newvalue = e.NewValue as TaskNodeViewModel;
            TaskNodeViewModel oldvalue = e.OldValue as TaskNodeViewModel;
            // Rebuilds for a new non-null task, or for any change while ForceReload is true; with
            // ForceReload set and a null new value, PopulateTask just empties the tab.
            if ((null != newvalue && newvalue != oldvalue) || _this.ForceReload)
            {
                _this.PopulateTask(newvalue);
                // Selecting the tab is skipped while the ribbon is minimized.
                if (!RibbonUserControl.IsRibbonMinimized())
                {
                   _this.IsSelected = true;
                }                
            }
        }

        /// <summary>
        /// Builds one ribbon group view model and its WPF group from a task container node; the
        /// caller adds the returned group to a tab, and null means no view model or group was made.
        /// </summary>
        private static RadRibbonGroup CreateTaskContainerGroup(XDataTreeNode dataTreeNode, RibbonButtonSize defaultSize,
            int taskKeyTipIndex, CollapseThreshold collapseToSmall, CollapseThreshold collapseToMedium, bool useSizingRule,
            bool useLargeSizeIfCountReasonable, ViewModelContext context, string rootTaskPath, RibbonTabViewModel vm, bool isMainTaskGroup, int reasonableCount = 6)
        {
            string taskGroupKeyTip = null;
            // A group key tip is taken only for non-main groups whose index lies inside the task
            // key tip table; the main group call passes -1 and gets none.
            if (!isMainTaskGroup && taskKeyTipIndex >= 0 && taskKeyTipIndex < UserInterfaceMgr.TaskKeyboardStrings.Length )
            {
                taskGroupKeyTip = UserInterfaceMgr.TaskKeyboardStrings[taskKeyTipIndex];
            }
            RibbonGroupViewModel vmGroup = RibbonViewModelHelper.CreateTaskContainerGroupViewModel(dataTreeNode, defaultSize,
                taskGroupKeyTip, useSizingRule, useLargeSizeIfCountReasonable, context, rootTaskPath, reasonableCount);
            if (null == vmGroup)
            {
                return null;
            }

            if (isMainTaskGroup)
            {
                // Main groups give their items access text instead of generated key tips and carry
                // no extended data.
                RibbonViewModelHelper.AssignAccessTextToMainItems(vmGroup.Items);
            }
            else
            {
                // The extended data records where the group came from: the root task path (empty
                // for null), the node's tool path and the auto-size threshold.
                vmGroup.AddExtendedData("RootTaskPath", rootTaskPath ?? string.Empty);
                vmGroup.AddExtendedData("XDataTreeNodePath", UserInterfaceMgr.GetToolPathString(dataTreeNode));
                vmGroup.AddExtendedData("XDataTreeAutoSizeThreshold", reasonableCount);
                // taskKeyTipIndex is a value parameter, so advances made here stay local; callers
                // step their own index by one per group.
                RibbonViewModelHelper.AutoGenerateKeyTips(vmGroup, ref taskKeyTipIndex);
            }
            
            RadRibbonGroup group = RibbonUserControl.CreateRibbonGroupFromData(vmGroup, true);
            // The view model is recorded on the tab view model only when a WPF group was built, so
            // the recorded view models match the groups the caller can add.
            if (null != group && null != vm)
            {
                vm.Items.Add(vmGroup);
            }
            return group;
        }

        /// <summary>
        /// Walks the logical Parent chain starting at parent itself and returns the first ribbon
        /// tab, or null once the chain ends or reaches a parent that is not a FrameworkElement.
        /// </summary>
        private RadRibbonTab GetParentTab(WpfServices.FrameworkElement parent)
        {
            if (null == parent)
            {
                return null;
            }

            RadRibbonTab tab = parent as RadRibbonTab;
            if (null != tab)
            {
                return tab;
            }
            return GetParentTab(parent.Parent as WpfServices.FrameworkElement);
        }

        /// <summary>
        /// Makes the empty group that collects tasks beyond the task group limit; AddTaskItemsToTab
        /// relies on its single overflow panel being Items[0].
        /// </summary>
        private static RibbonGroupViewModel CreateOverflowGroupViewModel(ViewModelContext context)
        {
            RibbonGroupViewModel vmGroup = new RibbonGroupViewModel(RibbonView.Properties.Resources.Overflow_Label);
            vmGroup.GroupZone = RibbonGroupZone.Task;
            RibbonViewModelHelper.ApplySettingFromContext(vmGroup, context);
            RibbonGroupPanelViewModel vmGroupPanel = new RibbonGroupPanelViewModel(vmGroup.Label, RibbonGroupPanelType.Overflow);
            vmGroup.Items.Add(vmGroupPanel);
            vmGroup.GroupZone = RibbonGroupZone.Task;
            return vmGroup;
        }

        /// <summary>
        /// Filters child nodes the same way AddTaskItemsToTab does and also drops those whose
        /// visibility spec says hidden; a node without a spec counts as visible. The list holds
        /// each child's effective task container node, not the child itself.
        /// </summary>
        private List<XDataTreeNode> GetVisibleTasks(XDataTreeNode dataTreeNode)
        {
            List<XDataTreeNode> visibleTasks = new List<XDataTreeNode>();
            foreach (XDataTreeNode childNode in dataTreeNode.ChildNodes)
            {
                XDataTreeNode taskDataNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(childNode);
                if (null == taskDataNode)
                {
                    continue;
                }
                IECInstance baseUIInstance = taskDataNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
                if (null == baseUIInstance)
                {
                    continue;
                }
                // Blank UI types and tool separators are not treated as tasks.
                string uiType = baseUIInstance["UIType"].StringValue;
                if (string.IsNullOrWhiteSpace(uiType) || uiType.Equals("ToolSeparator"))
                {
                    continue;
                }
                ItemVisibilitySpec visibility = RibbonViewModelHelper.CreateItemVisibilitySpec(baseUIInstance, uiType);
                if (null != visibility && !visibility.IsVisible())
                {
                    continue;
                }
                visibleTasks.Add(taskDataNode);
            }

            return visibleTasks;
        }

        /// <summary>
        /// Adds the groups built from one task node's children to a tab. initialGroupCount is how
        /// many groups already count against the task group limit, and taskZoneIndex is the next
        /// task key tip index; groups already listed in pinnedGroups are skipped.
        /// </summary>
        private static void AddTaskItemsToTab(RadRibbonTab thisTab, XDataTreeNode dataTreeNode, ViewModelContext context, string rootTaskPath, int initialGroupCount, int taskZoneIndex, IList <IRibbonItemViewModel> pinnedGroups)
        {
            CollapseThreshold collapseToSmall = CollapseThreshold.Two;
            CollapseThreshold collapseToMedium = CollapseThreshold.One;
            RibbonButtonSize defaultSize = RibbonButtonSize.Medium;
            bool userSizingRule = true;
            RadRibbonGroup group = null;

            RibbonTabViewModel vm = thisTab.DataContext as RibbonTabViewModel;

            // First pass: if any real child (one with an effective node, a base UI instance and a
            // non-blank, non-separator UI type) cannot hold children, the node's children are
            // treated as plain tools and the whole node becomes one group; otherwise each child
            // becomes its own group.
            bool useXDataTreeSizingRule = true;
            foreach (XDataTreeNode childNode in dataTreeNode.ChildNodes)
            {
                XDataTreeNode taskDataNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(childNode);
                if (null == taskDataNode)
                {
                    continue;
                }
                IECInstance baseUIInstance = taskDataNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
                if (null == baseUIInstance)
                {
                    continue;
                }
                string uiType = baseUIInstance["UIType"].StringValue;
                if (string.IsNullOrWhiteSpace(uiType) || uiType.Equals("ToolSeparator"))
                {
                    continue;
                }

                if (!taskDataNode.AllowChildren)
                {
                    useXDataTreeSizingRule = false;
                    break;
                }
            }

            if (useXDataTreeSizingRule)
            {
                RibbonGroupViewModel vmOverflowGroup = null;
                RibbonGroupPanelViewModel vmOverflowGroupPanel = null;
                // Used only as the bound of the task key tip table.
                int taskKeyTipIndex = UserInterfaceMgr.TaskKeyboardStrings.Length;
                int groupCount = initialGroupCount;
                // Groups past this limit go into the overflow group.
                int maxTaskGroupCount = (int)Session.GetNumTaskGroups();

                foreach (XDataTreeNode childNode in dataTreeNode.ChildNodes)
                {
                    XDataTreeNode taskDataNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(childNode);
                    if (null == taskDataNode)
                    {
                        continue;
                    }
                    if (RibbonUserControl.GroupProcessedInPinnedList(UserInterfaceMgr.GetToolPathString(taskDataNode), pinnedGroups))
                    {
                        // Skip this group since it was already added when loading pinned tasks
                        continue;
                    }
                    IECInstance baseUIInstance = taskDataNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
                    if (null == baseUIInstance)
                    {
                        continue;
                    }
                    string uiType = baseUIInstance["UIType"].StringValue;
                    if (string.IsNullOrWhiteSpace(uiType) || uiType.Equals("ToolSeparator"))
                    {
                        continue;
                    }

                    userSizingRule = true;
                    string taskGroupKeyTip;
                    // Example: with a three-entry key tip table, children at zone indexes 0 to 2
                    // get key tips and later ones get none.
                    if (taskZoneIndex < taskKeyTipIndex)
                    {
                        taskGroupKeyTip = UserInterfaceMgr.TaskKeyboardStrings[taskZoneIndex];
                    }
                    else
                    {
                        taskGroupKeyTip = null;
                    }

                    // Example: with initialGroupCount 2 and a limit of 4, the first two task
                    // groups raise the count to 4, the third child creates the overflow group
                    // (count 5), and it and every later child go into that group as small buttons.
                    if (groupCount >= maxTaskGroupCount)
                    {
                        if (null == vmOverflowGroup)
                        {
                            vmOverflowGroup = CreateOverflowGroupViewModel(context);
                            vmOverflowGroupPanel = vmOverflowGroup.Items[0] as RibbonGroupPanelViewModel;
                            // The overflow group counts as a group of its own.
                            ++groupCount;
                        }

                        IList<IRibbonItemViewModel> items = RibbonViewModelHelper.CreateRibbonItemsFromXDataTreeNode(taskDataNode, RibbonButtonSize.Small ,
                            taskGroupKeyTip, context, rootTaskPath, true);
                        if (null != items)
                        {
                            foreach (var item in items)
                            {
                                vmOverflowGroupPanel.Items.Add(item);
                            }
                        }
                        // Each overflowed child uses up a key tip index even when it yields no
                        // items.
                        ++taskZoneIndex;
                        continue;
                    }               

                    // A child that yields no group neither takes a key tip index nor counts toward
                    // the limit.
                    group = CreateTaskContainerGroup(taskDataNode, defaultSize , taskZoneIndex, collapseToSmall, collapseToMedium, userSizingRule, false, context, rootTaskPath, vm, false, 6);
                    if (null != group)
                    {
                        thisTab.Items.Add(group);
                        ++taskZoneIndex;
                        ++groupCount;
                    }
                }

                // The overflow group is added last, after all regular task groups.
                if (null != vmOverflowGroup)
                {
                    // Set the collapse states to medium and small
                    foreach (IRibbonItemViewModel item in vmOverflowGroupPanel.Items)
                    {
                        // Only buttons change; overflow buttons collapse later than the items of
                        // task groups, which use Two and One.
                        if (item is RibbonButtonViewModel)
                        {
                            var ribbonButton = item as RibbonButtonViewModel;
                            ribbonButton.CollapseToMedium = CollapseThreshold.Two;
                            ribbonButton.CollapseToSmall = CollapseThreshold.Three;
                        }
                    }
                    RadRibbonGroup overflowGroup = RibbonUserControl.CreateRibbonGroupFromData(vmOverflowGroup, true);
                    if (null != overflowGroup)
                    {
                        if (null != vm)
                        {
                            vm.Items.Add(vmOverflowGroup);
                        }
                        thisTab.Items.Add(overflowGroup);
                    }
                }
            }
            else 
            {
                // Single-group case: the node itself becomes one group with a reasonable count of
                // 12 and the large-size option on, unless it was already pinned.
                if (!RibbonUserControl.GroupProcessedInPinnedList(UserInterfaceMgr.GetToolPathString(dataTreeNode), pinnedGroups))
                {
                    group = CreateTaskContainerGroup(dataTreeNode, defaultSize, taskZoneIndex, collapseToSmall, collapseToMedium, userSizingRule, true, context, rootTaskPath, vm, false, 12);
                    if (null != group)
                    {
                        thisTab.Items.Add(group);
                    }
                }
            }
        }

        /// <summary>
        /// Turns each node left in m_siblingChildTaskNodes into a new ribbon tab holding the pinned
        /// groups followed by that node's task groups, then empties the list, so a second call does
        /// nothing until PopulateTask fills it again.
        /// </summary>
        private void LoadSiblingTabs(IList<IRibbonItemViewModel> pinnedGroups)
        {
            // Sibling tabs are built only while the TaskNavigation workflow is active.
            if (null == RibbonViewApp.Instance.WorkflowData.ActiveWorkflow || !RibbonViewState.StateData.ActiveWorkFlowName.Equals("TaskNavigation"))
            {
                return;
            }
            if (null == m_siblingChildTaskNodes || m_siblingChildTaskNodes.Count == 0)
            {
                return;
            }

            TaskTreeViewModel parentStage = DataContext as TaskTreeViewModel;
            if (null == parentStage)
            {
                return;
            }
            
            WorkflowViewModel rootTask = null;
            object obj; 
            // The root workflow comes from the stage's extended data; without it no tab is built
            // and the list is kept.
            if (parentStage.TryGetExtendedData(out obj, "RootWorkflow"))
            {
                rootTask = obj as WorkflowViewModel;
            }
            if (null == rootTask)
            {
                return;
            }

            TaskNodeViewModel selectedTask = this.m_activeTask;
            // The selected task's path serves as the root task path for the groups of every
            // sibling tab.
            string path = selectedTask.TaskDataTreeNode.FullPath;

            string taskNodeName;
            XDataTreeNode currentNode;
            RadRibbonView RadRibbonView = RibbonBar.Instance.RibbonView;

            // Hidden tool rules here are keyed by the root workflow; each sibling tab later loads
            // its own list keyed by its name.
            HiddenToolsList hiddenRuleList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(rootTask.ItemType),
                rootTask.UniqueOccurrenceName, "MGDSHOOK");
            hiddenRuleList.Load();
            ViewModelContext context = new ViewModelContext(rootTask, hiddenRuleList, RibbonSearchCategory.ItemID, rootTask, null);

            string unusedAccessText = parentStage.AccessText[0].ToString();
            // Sibling tab access text continues after the parent stage's: the scan starts at index
            // 10, and a match moves on to the next entry. Example: parent text at index 12 makes
            // the siblings use 13, 14 and so on; with no match the index ends at the table length
            // and the sibling tabs get no access text.
            int keyGroupIndex = 10;
            for (; keyGroupIndex < UserInterfaceMgr.KeyboardStrings.Length; keyGroupIndex++)
            {
                if (UserInterfaceMgr.KeyboardStrings[keyGroupIndex].Equals(parentStage.AccessText))
                {
                    ++keyGroupIndex;
                    break;
                }
            }

            for (int i = 0; i < m_siblingChildTaskNodes.Count; ++i)
            {
                int taskKeyIndex = 0;
                currentNode = m_siblingChildTaskNodes[i];
                taskNodeName = currentNode.Name;
                // Each sibling tab's view model is named after its node and flagged with
                // XDataTreeSiblingTab extended data.
                RibbonTabViewModel tabViewModel = new RibbonTabViewModel(taskNodeName);
                tabViewModel.PinnedGroups = pinnedGroups;
                tabViewModel.AddExtendedData("XDataTreeSiblingTab", true);
                tabViewModel.Label = currentNode.Name;
                // The unique label chains the parent occurrence label and this tab's label with an
                // arrow, as PopulateTask does for the stage.
                tabViewModel.UniqueOccurrenceLabel = string.Format("{0}{1}{2}", parentStage.ParentOccurence.UniqueOccurrenceLabel, "→", tabViewModel.Label);
                
                var tab = RibbonUserControl.CreateNewTab(RadRibbonView, tabViewModel.Name, tabViewModel.Label);
                if (null != tab)
                {
                    // An access text index is used up only when a tab was created.
                    if (keyGroupIndex < UserInterfaceMgr.KeyboardStrings.Length)
                    {
                        tabViewModel.AccessText = UserInterfaceMgr.KeyboardStrings[keyGroupIndex];
                    }
                    ++keyGroupIndex;
                    tab.DataContext = tabViewModel;

                    RibbonViewModelHelper.ApplySettingFromContext(tabViewModel, context);
                    // The hidden tool list is loaded per sibling tab and keyed by the tab's name.
                    HiddenToolsList hiddenToolDefList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(RibbonItemType.SiblingRibbonTab), tabViewModel.Name, "MGDSHOOK");
                    hiddenToolDefList.Load();
                    ViewModelContext childWorkflowTabContext = new ViewModelContext(rootTask, hiddenToolDefList, RibbonSearchCategory.ItemID, rootTask, null);

                    // Build the ribbon tab using pinned groups that appear on all sibling tabs
                    foreach (IRibbonItemViewModel item in parentStage.PinnedGroups)
                    {
                        RibbonGroupViewModel currentPinnedGroup = item as RibbonGroupViewModel;
                        // Main zone pinned groups keep their own key tips; others get generated
                        // ones starting from zero on each tab, and taskKeyIndex then carries on
                        // into that tab's task groups.
                        if (currentPinnedGroup.GroupZone != RibbonGroupZone.Main)
                        {
                            RibbonViewModelHelper.AutoGenerateKeyTips(currentPinnedGroup, ref taskKeyIndex);
                        }
                        RadRibbonGroup tmpGroup = RibbonUserControl.GenerateGroupFromViewModel(currentPinnedGroup, true, true);
                        if (null != tmpGroup)
                        {
                            tab.Items.Add(tmpGroup);
                        }
                    }

                    // Add the tool groups from the sibling task node
                    AddTaskItemsToTab(tab, currentNode, childWorkflowTabContext, path, tab.Items.Count, taskKeyIndex, pinnedGroups);
                    // The tab is registered as a sibling tab after it is filled; PopulateTask
                    // removes these through ClearSiblingRibbonTabs.
                    RibbonUserControl.AddSiblingRibbonTab(tab, tabViewModel);
                }
            }
            m_siblingChildTaskNodes.Clear();
        }

        /// <summary>
        /// Rebuilds this tab for the selected task; runs on ActiveTask changes and can be called
        /// directly. Clearing happens before any check, so a null task or a task node that cannot
        /// hold children leaves the tab, its stage view model and the sibling tabs empty.
        /// </summary>
        public void PopulateTask(TaskNodeViewModel selectedTask)
        {
            if (null != selectedTask)
            {
                selectedTask.IsSelected = true;
            }
            this.m_activeTask = selectedTask;
            TaskTreeViewModel parentStage = DataContext as TaskTreeViewModel;
            if (null == parentStage)
            {
                return;
            }

            WorkflowViewModel rootTask = null;
            object obj;
            if (parentStage.TryGetExtendedData(out obj, "RootWorkflow"))
            {
                rootTask = obj as WorkflowViewModel;
            }
            // The path stays null for a null task, though the method then returns right after
            // clearing.
            string path = null != selectedTask ? selectedTask.TaskDataTreeNode.FullPath : null;

            RibbonUserControl.ClearSiblingRibbonTabs();

            parentStage.Items.Clear();
            this.Items.Clear();
            if (null == selectedTask)
            {
                return;
            }
            XDataTreeNode dataTreeNode = selectedTask.TaskDataTreeNode;
            if (!dataTreeNode.AllowChildren)
            {
                return;
            }
            IECInstance baseUIInstance = dataTreeNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
            if(null == baseUIInstance)
            {
                return;
            }
            // A verbose task spreads its visible child tasks over several tabs: the first is shown
            // here and the rest wait in m_siblingChildTaskNodes for LoadSiblingTabs.
            bool isVerbose = ECInstanceHelper.GetInstanceBoolValue(baseUIInstance, "ToolContainer.VerboseTask", false);
            XDataTreeNode currentNode = dataTreeNode;
            if (isVerbose)
            {
                m_siblingChildTaskNodes = GetVisibleTasks(dataTreeNode);
                if (null == m_siblingChildTaskNodes || m_siblingChildTaskNodes.Count == 0)
                {
                    return;
                }

                currentNode = m_siblingChildTaskNodes[0];
                if (null == currentNode)
                {
                    return;
                }
                // Removing the first child keeps it out of the sibling tabs.
                m_siblingChildTaskNodes.RemoveAt(0);
            }

            // The hidden tool rules and the stage label follow the node actually shown, which for
            // a verbose task is its first visible child.
            HiddenToolsList hiddenRuleList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(RibbonItemType.SiblingRibbonTab), currentNode.Name, "MGDSHOOK");
            hiddenRuleList.Load();
            ViewModelContext context = new ViewModelContext(parentStage, hiddenRuleList, RibbonSearchCategory.ItemID, rootTask, null);

            parentStage.Label = currentNode.Name;
            // Example: parent occurrence label A and node name B give the unique label A→B.
            parentStage.UniqueOccurrenceLabel = string.Format("{0}{1}{2}", parentStage.ParentOccurence.UniqueOccurrenceLabel, "→", parentStage.Label);

            CollapseThreshold collapseToSmall = CollapseThreshold.Two;
            CollapseThreshold collapseToMedium = CollapseThreshold.One;
            RibbonButtonSize defaultSize = RibbonButtonSize.Medium;
            bool userSizingRule = true;
            RadRibbonGroup group = null;

            RibbonTabViewModel vm = this.DataContext as RibbonTabViewModel;
            // startIndex is the running key tip index, shared in turn by pinned groups, base
            // groups and then the task groups.
            int startIndex = 0;

            var pinnedTasksGroup = RibbonUserControl.GetPinnedGroupsForWorkflow(rootTask.Name);
            // The session is told whether any pinned groups exist for the workflow before their
            // view models are made.
            Session.SetUsingPinnedRibbonGroups(pinnedTasksGroup != null && pinnedTasksGroup.Count > 0);
            parentStage.PinnedGroups = RibbonUserControl.CreateViewModelsForPinnedGroups(pinnedTasksGroup, parentStage, rootTask);
            // Pinned groups come first; they are added to the tab but not to the stage's Items.
            foreach (IRibbonItemViewModel item in parentStage.PinnedGroups)
            {
                RibbonGroupViewModel currentPinnedGroup = item as RibbonGroupViewModel;
                if (currentPinnedGroup.GroupZone != RibbonGroupZone.Main)
                {
                    RibbonViewModelHelper.AutoGenerateKeyTips(currentPinnedGroup, ref startIndex);
                }
                group = RibbonUserControl.GenerateGroupFromViewModel(currentPinnedGroup, true, true);
                if (null != group)
                {
                    this.Items.Add(group);
                }
            }

            // Groups of the workflow's base tab follow, skipping those already pinned; they are
            // recorded on the stage's Items, so they count toward the task group limit.
            if (null != m_baseGroupViewModels && m_baseGroupViewModels.Count > 0)
            {
                group = null;
                foreach (RibbonGroupViewModel childViewModel in m_baseGroupViewModels)
                {
                    if (RibbonUserControl.GroupProcessedInPinnedList(childViewModel, parentStage.PinnedGroups))
                    {
                        continue;
                    }
                    RibbonViewModelHelper.AutoGenerateKeyTips(childViewModel, ref startIndex);

                    group = RibbonUserControl.CreateRibbonGroupFromData(childViewModel, true);
                    if( null != group )
                    {
                        parentStage.Items.Add(childViewModel);
                        this.Items.Add(group);
                    }
                }
            }

            // The main task group's node is found from the task's full path; the group uses key
            // tip index -1 and a reasonable count of 5.
            if (GenerateMainTaskGroup)
            {
                string mainTaskPath = UserInterfaceMgr.GetPathForMainFromTaskPath(dataTreeNode.FullPath, String.Empty);
                if (!String.IsNullOrWhiteSpace(mainTaskPath))
                {
                    XDataTreeNode dataNodeForMainTask = UserInterfaceMgr.GetRootDataNodeForMainTask(mainTaskPath);
                    if (!RibbonUserControl.GroupProcessedInPinnedList(UserInterfaceMgr.GetToolPathString(dataNodeForMainTask), parentStage.PinnedGroups))
                    {
                        if (null != dataNodeForMainTask)
                        {
                            group = CreateTaskContainerGroup(dataNodeForMainTask, defaultSize, -1, collapseToSmall, collapseToMedium, userSizingRule, true, context,
                            path, vm, true, 5);
                            if (null != group)
                            {
                                this.Items.Add(group);
                            }
                        }
                    }
                }
            }
            // Task groups come last; parentStage.Items.Count is the number of group view models
            // recorded on the stage so far, and it seeds the overflow limit.
            AddTaskItemsToTab(this, currentNode, context, path, parentStage.Items.Count, startIndex, parentStage.PinnedGroups);
            // While the ribbon is loading, sibling tabs are left to the Loaded handler.
            if (!RibbonManager.Manager.LoadingRibbon)
            {
                LoadSiblingTabs(parentStage.PinnedGroups);
            }
            
            // Search items are refreshed once every group for this task exists.
            RibbonSearchHelper.RefreshAvailableSearchItems();
        }

        /// <summary>
        /// Builds group view models for the named base tab in SortPriority order, skipping removed
        /// items and resolving group references through the definitions cache. Returns null for a
        /// blank name, an unknown tab or a tab without groups, while a tab whose groups all fail
        /// yields an empty list.
        /// </summary>
        private static List<RibbonGroupViewModel> PopulateBaseTabViewModels(string baseTabName, ViewModelContext context)
        {
            if (string.IsNullOrWhiteSpace(baseTabName))
            {
                return null;
            }

            List<RibbonGroupViewModel> cachedGroups = new List<RibbonGroupViewModel>();
            RibbonDefinitionsCache cache = context.DefinitionsCache;
            bool redundant = false;
            RibbonTabDefinition tab = cache.GetRibbonTabByName(baseTabName, ref redundant);
            if (null == tab)
            {
                return null;
            }

            if (tab.Groups.Count == 0)
            {
                return null;
            }

            foreach (IRibbonGroup rawGroup in tab.Groups.OrderBy(group => group.SortPriority))
            {
                if (rawGroup.IsRemovedItem)
                {
                    continue;
                }

                RibbonGroupDefinition inputGroup = rawGroup as RibbonGroupDefinition;
                if (null == inputGroup)
                {
                    // A group that is neither a definition nor a resolvable reference is left out.
                    inputGroup = context.DefinitionsCache.GetRibbonGroupByRef(rawGroup as RibbonGroupReference, ref redundant);
                }
                if (null != inputGroup)
                {
                    RibbonGroupViewModel newGroup = RibbonGroupViewModel.CreateFromDefinition(inputGroup, context) as RibbonGroupViewModel;
                    if (null != newGroup)
                    {
                        cachedGroups.Add(newGroup);
                    }
                }
            }

            return cachedGroups;
        }

        /// <summary>
        /// Creates a task tab for a task tree view model and reads the BaseTab and
        /// GenerateMainTaskGroup application parameters.
        /// </summary>
        public static TaskRibbonTab CreateTaskTab(RibbonTabViewModel vm, WorkflowViewModel rootTask)
        {
            TaskTreeViewModel tvm = vm as TaskTreeViewModel;
            string baseTab = null;
            if (null != vm.ApplicationParams)
            {
                vm.ApplicationParams.TryGetValue("BaseTab", out baseTab);
            }

            HiddenToolsList hiddenRuleList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(RibbonItemType.SiblingRibbonTab),
            vm.UniqueOccurrenceName, "MGDSHOOK");
            hiddenRuleList.Load();
            // This is the only context in the file built with the ribbon cache; the base tab
            // groups are made with it.
            ViewModelContext context = new ViewModelContext(vm, hiddenRuleList, RibbonSearchCategory.ItemID, rootTask, RibbonViewApp.Instance.RibbonCache);

            TaskRibbonTab newTab = new TaskRibbonTab(PopulateBaseTabViewModels(baseTab, context));

            string generatesMainTaskGroup;
            bool generatesMainTaskGroupValue;
            // A missing or unparseable value leaves GenerateMainTaskGroup false.
            if (null != vm.ApplicationParams && vm.ApplicationParams.TryGetValue("GenerateMainTaskGroup", out generatesMainTaskGroup)
                && bool.TryParse(generatesMainTaskGroup, out generatesMainTaskGroupValue))
            {
                newTab.GenerateMainTaskGroup = generatesMainTaskGroupValue;
            }

            // The data context is set before the bindings: binding ActiveTask can fire
            // ActiveTaskPropertyChanged at once when the view model already has a task, and
            // PopulateTask reads DataContext.
            newTab.DataContext = tvm;
            RibbonComponentHelper.SetKeyTipServiceAccessText(newTab, tvm);
            WpfServices.Data.Binding myBinding = new WpfServices.Data.Binding();
            myBinding.Path = new WpfServices.PropertyPath("ActiveTask");
            myBinding.Mode = WpfServices.Data.BindingMode.TwoWay;
            myBinding.Source = tvm;
            // Two-way, so a task set on the tab also updates the view model.
            newTab.SetBinding(ActiveTaskProperty, myBinding);

            myBinding = new WpfServices.Data.Binding();
            myBinding.Path = new WpfServices.PropertyPath("ForceReload");
            myBinding.Mode = WpfServices.Data.BindingMode.OneWay;
            myBinding.Source = tvm;
            // One-way: the tab only reads ForceReload.
            newTab.SetBinding(ForceReloadProperty, myBinding);

            return newTab;
        }
        #endregion Methods
    }
}
