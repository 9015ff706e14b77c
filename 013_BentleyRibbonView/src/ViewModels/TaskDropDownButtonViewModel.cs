/*
 * Shows a drop-down of tasks, tracks an active task, and loads that task's first tool and tool
 * menu into a companion split button. With no RootTaskPath it mirrors the application-wide
 * TaskData list and active task. With a RootTaskPath it loads its own list under that path and
 * keeps its own active task, which defaults to the first root task. Sync events either reload the
 * list or only resync the active task. SyncActiveTask rebuilds the split button through
 * LoadTaskToolDropDownContainer and raises change notifications for the active task properties.
 */
namespace Bentley.RibbonView.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Bentley.DgnPlatformNET.XDataTree;
    using Bentley.ECObjects.Instance;
    using Bentley.Internal.MstnPlatformNET;
    using Bentley.MstnPlatformNET;
    using Bentley.MstnPlatformNET.GUI;
    using Bentley.MstnPlatformNET.Ribbon;
    using Bentley.MstnPlatformNET.Ribbon.Models;
    using Bentley.MstnPlatformNET.Ribbon.ViewModels;
    using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.XDataTree;

    /// <summary>
    /// TaskDropDownButtonViewModel class.
    /// </summary>
    internal class TaskDropDownButtonViewModel : RibbonDropDownButtonViewModel
    {
        #region Fields

        /// <summary>
        /// List of top level task in the TaskList.
        /// </summary>
        ReadOnlyCollection<TaskNodeViewModel> m_visibleRootTasks;

        /// <summary>
        /// Current active task for group.
        /// </summary>
        private TaskNodeViewModel m_ActiveTask;

        /// <summary>
        /// TaskToolSplitButtonViewModel.
        /// </summary>
        private TaskComboToolSplitButtonViewModel m_splitButtonVM;

        /// <summary>
        /// Group context.
        /// </summary>
        private ViewModelContext m_GroupContext;

        /// <summary>
        /// Sync Interest for Active Model Changed Event.
        /// </summary>
        private UISyncInterest m_ActiveModelChangedInterests;

        /// <summary>
        /// Sync Interest for Available Task Changed Event.
        /// </summary>
        private UISyncInterest m_AvailableTasksChangedInterests;

        /// <summary>
        /// Sync Interest for Task Navigation Task Changed Event.
        /// </summary>
        private UISyncInterest m_TaskNavigationTaskChangedInterests;

        /// <summary>
        /// Root Task path defining this TaskDropDownButtonViewModel can control.
        /// </summary>
        private string m_RootTaskPath;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets if Task Drop Down Container Should Be Refreshed
        /// </summary>
        public bool DropDownContainerIsDirty
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDropDownButtonViewModel"/> class.
        /// </summary>
        /// <param name="name">FullyQualified Name for the RibbonItemViewModel.</param>
        /// <param name="label">Display Label.</param>
        /// <param name="description">Tool Tip .</param>
        /// <param name="size">Button Size.</param>
        /// <param name="context">View Model context.</param>
        public TaskDropDownButtonViewModel(string name, string label, string description, RibbonButtonSize size, ViewModelContext context)
            : base(name, label, description, size)
        {
            // The split button shares the caller's context; the owning group adds it to its Items
            // next to this button.
            this.m_splitButtonVM = new TaskComboToolSplitButtonViewModel("Mstn.TaskComboGroup.TaskToolSplitButton", string.Empty, string.Empty, RibbonButtonSize.Large, context);

            // The stored context supplies the root workflow and definitions cache for the split
            // button's menu context in LoadTaskToolDropDownContainer.
            this.m_GroupContext = context;
            RibbonViewModelHelper.ApplySettingFromContext(this, context);

            UISyncInterestList uISyncInterestList = new UISyncInterestList();
            // Each assignment inside the call stores the same interest object that is registered,
            // so the later mask tests match what was subscribed.
            uISyncInterestList.AddSyncInterest(this.m_ActiveModelChangedInterests = UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));
            uISyncInterestList.AddSyncInterest(this.m_AvailableTasksChangedInterests = UMDialogManager.GetSyncInterest("CustomizationChanged.AvailableTasksChanged"));
            uISyncInterestList.AddSyncInterest(this.m_TaskNavigationTaskChangedInterests = UMDialogManager.GetSyncInterest("CustomizationChanged.TaskNavigationTaskChanged"));
            this.SyncInterestList = uISyncInterestList;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// OnUserInterfaceSyncEvent interface.
        /// </summary>
        /// <param name="eventMasks">Event mask array.</param>
        public override void OnUserInterfaceSyncEvent(uint[] eventMasks)
        {
            // When custom tasks are unavailable, both caches are cleared without notifications, so
            // the next RootTasks access reloads the list.
            if (!SessionSymbols.AreCustomTasksAvailable())
            {
                this.m_visibleRootTasks = null;
                this.m_ActiveTask = null;
                return;
            }

            bool activeTaskChanged = false;
            bool taskListChanged = false;

            if (this.m_TaskNavigationTaskChangedInterests.IsSpecifiedInEventMasks(eventMasks))
            {
                activeTaskChanged = true;
            }

            if (this.m_AvailableTasksChangedInterests.IsSpecifiedInEventMasks(eventMasks)
                || this.m_ActiveModelChangedInterests.IsSpecifiedInEventMasks(eventMasks))
            {
                taskListChanged = true;
            }

            // A list change takes precedence. LoadTaskList(true, true) already ends in
            // SyncActiveTask, so masks that hold both the task navigation and available tasks
            // interests still resync the active task exactly once.
            if (taskListChanged)
            {
                this.LoadTaskList(true, taskListChanged);
            }
            else if (activeTaskChanged)
            {
                this.SyncActiveTask();
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Loads the Task Tools from the given XDataTreeNode to the TaskToolDropDownContainer.
        /// </summary>
        /// <param name="parentTaskNode">The parent task in which tools of this task will be loaded.</param>
        private void LoadTaskToolDropDownContainer(TaskNodeViewModel parentTaskNode)
        {
            // An early return at any of these checks leaves the split button's previous command,
            // label and menu in place.
            if (null == parentTaskNode)
            {
                return;
            }

            XDataTreeNode parentTaskNodeDef = parentTaskNode.TaskDataTreeNode;

            // The first valid child node of the task becomes the split button's primary command.
            XDataTreeNode taskNodeDef = RibbonViewModelHelper.GetFirstValidChildNode(parentTaskNodeDef);
            if(null == taskNodeDef)
            {
                return;
            }

            MstnRelayCommand taskTool = RibbonViewModelHelper.CreateCommandFromXDataTreeNode(taskNodeDef);
            if(null == taskTool)
            {
                return;
            }

            // The same hierarchy path is stored under two extended data keys, and only when it is
            // non-blank.
            string taskHierarchyPath = UserInterfaceMgr.GetToolPathString(parentTaskNodeDef);
            if (!string.IsNullOrWhiteSpace(taskHierarchyPath))
            {
                this.m_splitButtonVM.AddExtendedData("RootTaskPath", taskHierarchyPath);
                this.m_splitButtonVM.AddExtendedData("XDataTreeNodePath", taskHierarchyPath);
            }

            this.m_splitButtonVM.Command = taskTool;
            this.m_splitButtonVM.SmallImage = taskTool.SmallImage;
            this.m_splitButtonVM.Label = taskTool.Label;
            this.m_splitButtonVM.Description = taskTool.Description;

            // The hidden tools list is keyed on the split button's item type and this button's
            // UniqueOccurrenceName, and is loaded before the context uses it.
            HiddenToolsList hiddenToolsList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(this.m_splitButtonVM.ItemType), this.UniqueOccurrenceName, "MGDSHOOK");
            hiddenToolsList.Load();

            ViewModelContext context = new ViewModelContext(this.m_splitButtonVM, hiddenToolsList, RibbonSearchCategory.None, this.m_GroupContext.RootWorkflow, this.m_GroupContext.DefinitionsCache);

            // The active task's full path is passed along with the parent node. This method is
            // called only with ActiveTask, which is m_ActiveTask, so that path belongs to the same
            // task.
            ICollection<IMenuItem> dynamicMenuTasksModels = RibbonViewModelHelper.CreateRibbonMenuItemsFromXDataTreeNode(parentTaskNodeDef, context, this.m_ActiveTask.TaskDataTreeNode.FullPath);

            // A new menu is built only when items were produced; otherwise the existing
            // DropDownContainer is not replaced.
            if (null != dynamicMenuTasksModels && dynamicMenuTasksModels.Count > 0)
            {
                RibbonMenuItemCollectionViewModel menu = new RibbonMenuItemCollectionViewModel(parentTaskNodeDef.Name + "_Menu");
                menu.Items.AddRange(dynamicMenuTasksModels);
                this.m_splitButtonVM.DropDownContainer = menu;
            }

            // The split button's interests are rebuilt from scratch on each call, merged from
            // every menu item that exposes a non-null list. The list stays empty when there are
            // none.
            UISyncInterestList uISyncInterestList = new UISyncInterestList();
            if (null != dynamicMenuTasksModels)
            {
                foreach (var menuItem in dynamicMenuTasksModels)
                {
                    if (menuItem is ISupportsSyncItemEvents)
                    {
                        ISupportsSyncItemEvents itemWithInterests = menuItem as ISupportsSyncItemEvents;
                        if (null != itemWithInterests.SyncInterestList)
                        {
                            uISyncInterestList = UISyncInterestList.Merge(uISyncInterestList, itemWithInterests.SyncInterestList);
                        }
                    }
                }
            }

            this.m_splitButtonVM.SyncInterestList = uISyncInterestList;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Root Task path defining this TaskDropDownButtonViewModel can control.
        /// </summary>
        public string RootTaskPath
        {
            get
            {
                return this.m_RootTaskPath;
            }

            set
            {
                // Clearing the active task makes SyncActiveTask pick a default, the first root
                // task, instead of keeping one chosen under the previous root.
                this.m_RootTaskPath = value;
                this.m_ActiveTask = null;
                this.SyncActiveTask();
            }
        }

        /// <summary>
        /// Gets Active Task Label.
        /// </summary>
        public string ActiveTaskLabel
        {
            get
            {
                // With no active task, both the label and the tooltip fall back to the same
                // resource string.
                if (this.m_ActiveTask != null)
                {
                    return this.m_ActiveTask.Name;
                }

                return Bentley.RibbonView.Properties.Resources.NoTask_Label;
            }
        }

        /// <summary>
        /// Gets Active Task Tooltip.
        /// </summary>
        public string ActiveTaskToolTipDescription
        {
            get
            {
                if (this.m_ActiveTask != null)
                {
                    return string.Format(Bentley.RibbonView.Properties.Resources.ActiveTask_ToolTipDescription_Format, this.m_ActiveTask.TaskDataTreeNode.FullPath);
                }

                return Bentley.RibbonView.Properties.Resources.NoTask_Label;
            }
        }

        /// <summary>
        /// Gets or sets the active task.
        /// </summary>
        public TaskNodeViewModel ActiveTask
        {
            get
            {
                return this.m_ActiveTask;
            }

            set
            {
                // Null and unchanged values are ignored. Without a root path the value is
                // forwarded to TaskData and the field is not set here; it is refreshed only when
                // SyncActiveTask next copies TaskData.ActiveTask.
                if (null == value)
                {
                    return;
                }

                if (this.m_ActiveTask == value)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(this.m_RootTaskPath))
                {
                    RibbonViewApp.Instance.TaskData.ActiveTask = value;
                }
                else
                {
                    this.m_ActiveTask = value;
                    this.SyncActiveTask();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sync currently active Task.
        /// </summary>
        public void SyncActiveTask()
        {
            // Without a root path the shared active task is copied. With a root path an existing
            // selection is kept; otherwise the list is loaded if needed and the first entry is
            // chosen. For example, three root tasks and no selection make task 0 active and
            // selected.
            if (string.IsNullOrWhiteSpace(this.m_RootTaskPath))
            {
                this.m_ActiveTask =  RibbonViewApp.Instance.TaskData.ActiveTask;
            }
            else
            {
                if (null == this.m_ActiveTask)
                {
                    if (null == this.m_visibleRootTasks)
                    {
                        // The load is called with sync false, so it cannot call back into this
                        // method.
                        this.LoadTaskList(false);
                    }

                    if (null != this.m_visibleRootTasks && this.m_visibleRootTasks.Count > 0)
                    {
                        // The list is non-null at this point, so the RootTasks getter returns it
                        // without triggering another load.
                        this.m_ActiveTask = this.RootTasks[0];                        
                    }
                }

                if (null != this.m_ActiveTask)
                {
                    this.m_ActiveTask.IsSelected = true;
                }
            }

            // The split button is marked dirty even when there is no active task, in which case
            // its contents are not reloaded.
            this.m_splitButtonVM.DropDownContainerIsDirty = true;                

            if (null != this.m_ActiveTask)
            {
                this.LoadTaskToolDropDownContainer(this.ActiveTask);
            }

            // All three derived properties are announced because each one depends on m_ActiveTask.
            this.NotifyOfPropertyChange<TaskNodeViewModel>(() => this.ActiveTask);
            this.NotifyOfPropertyChange<string>(() => this.ActiveTaskLabel);
            this.NotifyOfPropertyChange<string>(() => this.ActiveTaskToolTipDescription); 
        }

        /// <summary>
        /// Load visible Root Task Nodes.
        /// </summary>
        /// <param name="sync">Sync after tasklist is loaded.</param>
        /// <param name="reloadTaskList">Reload the task list.</param>
        private void LoadTaskList(bool sync = true, bool reloadTaskList = false)
        {         
            // Without a root path, the shared TaskData list is reloaded only when reloadTaskList
            // is true; otherwise its current RootTasks are reused. OnUserInterfaceSyncEvent passes
            // true, while the RootTasks getter passes the defaults (sync true, reload false).
            if (string.IsNullOrWhiteSpace(this.m_RootTaskPath))
            {
                if (reloadTaskList)
                {
                    RibbonViewApp.Instance.TaskData.LoadTaskList();
                }
                
                this.m_visibleRootTasks = RibbonViewApp.Instance.TaskData.RootTasks;
            }
            else
            {
                // With a root path, the list is always loaded for that path and the active task is
                // cleared, so the following sync selects the first entry of the new list.
                this.m_visibleRootTasks = RibbonViewApp.Instance.TaskData.LoadTaskList(this.m_RootTaskPath);

                this.m_ActiveTask = null;
            }

            this.NotifyOfPropertyChange<ReadOnlyCollection<TaskNodeViewModel>>(() => this.RootTasks);

            // The sync runs after the RootTasks notification, so bindings see the new list before
            // the active task changes.
            if (sync)
            {
                this.SyncActiveTask();
            }
        }

        /// <summary>
        /// Gets or sets RootTasks.
        /// </summary>
        public ReadOnlyCollection<TaskNodeViewModel> RootTasks
        {
            get
            {
                // A lazy load here also runs SyncActiveTask, so reading the property can rebuild
                // the split button and raise notifications. If the load yields null, each read
                // tries again.
                if (null == this.m_visibleRootTasks)
                {
                    this.LoadTaskList();
                }
               
                return this.m_visibleRootTasks;
            }

            set
            {
                // Assigning the same reference is ignored. A new list raises a notification but
                // does not resync the active task.
                if (this.m_visibleRootTasks == value)
                {
                    return;
                }
                
                this.m_visibleRootTasks = value;
                this.NotifyOfPropertyChange<ReadOnlyCollection<TaskNodeViewModel>>(() => this.RootTasks);
            }
        }

        /// <summary>
        /// Gets TaskToolSplitButtonVM.
        /// </summary>
        internal TaskComboToolSplitButtonViewModel TaskToolSplitButtonVM
        {
            get
            {
                return this.m_splitButtonVM;
            }
        }

        #endregion
    }
}
