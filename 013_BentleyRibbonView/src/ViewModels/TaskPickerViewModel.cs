/*
 * Provides the ribbon drop-down view model that shows the task tree and the active task.
 * RootTaskPath sets the mode: when it is empty, the list and active task come from the shared
 * RibbonViewApp.Instance.TaskData; otherwise the picker loads its own list for that path and keeps
 * a local active task that defaults to the first root. OnUserInterfaceSyncEvent hides the button
 * when custom tasks or ribbon task navigation are off, and otherwise reloads the list or resyncs
 * the active task. LoadTaskList and SyncActiveTask call each other, with the sync argument
 * preventing a loop, and SyncActiveTask notifies the active task, its label and the description.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Bentley.ECObjects.Instance;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

using Bentley.RibbonView.Properties;
using Bentley.UI.Mvvm;
using Bentley.Internal.MstnPlatformNET;
using IconStyle = Bentley.MstnPlatformNET.GUI.IconStyle;


namespace Bentley.RibbonView.ViewModels
    {
    #region Task Ribbon Helper Classes

    public class TaskPickerViewModel : RibbonDropDownButtonViewModel
        {
        /// <summary>
        /// Cache of the roots shown in the picker; null means the next read of RootTasks loads them
        /// again.
        /// </summary>
        private ReadOnlyCollection<TaskNodeViewModel> m_visibleRootTasks;

        private TaskNodeViewModel m_ActiveTask;

        // selected task only for use while drop down is open
        private TaskNodeViewModel m_SelectedTask;

        // storage for state of candidates for sync when app is in IdleState
        private UISyncInterest m_ActiveModelChangedInterests;
        private UISyncInterest m_AvailableTasksChangedInterests;
        private UISyncInterest m_TaskNavigationTaskChangedInterests;
        /// <summary>
        /// Not tested in OnUserInterfaceSyncEvent; a workflow change takes effect through the
        /// IsEnabled recomputation that each call makes.
        /// </summary>
        private UISyncInterest m_RibbonWorkflowChangedInterest;

        /// <summary>
        /// Empty or whitespace selects the shared task data; any other value selects a separate
        /// list loaded for this path.
        /// </summary>
        private string m_RootTaskPath;

        public TaskPickerViewModel(string name, string label, string description, RibbonButtonSize size)
        : base(name, label, description, size)
            {
            SmallImage  = ImageHelper.GetIconImageSource ("Task", ImageHelper.SmallSizeForMode, IconStyle.Normal);
            LargeImage  = ImageHelper.GetIconImageSource ("Task", IconSize.Large, IconStyle.Normal);
            UISyncInterestList syncList    = new UISyncInterestList ();

            syncList.AddSyncInterest (m_ActiveModelChangedInterests =
                UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));

            syncList.AddSyncInterest(m_AvailableTasksChangedInterests =
                UMDialogManager.GetSyncInterest("CustomizationChanged.AvailableTasksChanged"));

            syncList.AddSyncInterest(m_TaskNavigationTaskChangedInterests =
                UMDialogManager.GetSyncInterest("CustomizationChanged.TaskNavigationTaskChanged"));

            syncList.AddSyncInterest(m_RibbonWorkflowChangedInterest =
                UMDialogManager.GetSyncInterest("SessionEvent.RibbonWorkflowChanged"));

            SyncInterestList    = syncList;
            // Enabled only while the active ribbon workflow name is exactly "TaskNavigation".
            IsEnabled           = RibbonViewState.StateData.ActiveWorkFlowName.Equals("TaskNavigation");
            }

        ///////////////////////////////////////////////////////////////////////////////////
        #region Handling responses to SyncInterestList events

        public override void OnUserInterfaceSyncEvent(uint[] eventMasks)
            {
            // Clearing the cache and the active task means the first read after tasks become
            // available again reloads them.
            if ((!SessionSymbols.AreCustomTasksAvailable()) ||
                (!Session.IsTaskNavigationInRibbon))
                {
                m_visibleRootTasks = null;
                m_ActiveTask = null;
                Visibility = Visibility.Collapsed;
                return;
                }

            Visibility = Visibility.Visible;

            // Re-evaluated on every event that gets past the check above.
            IsEnabled = RibbonViewState.StateData.ActiveWorkFlowName.Equals("TaskNavigation");

            bool needToSyncActiveTask = false;
            bool needToReLoadTaskList = false;

            if (m_TaskNavigationTaskChangedInterests.IsSpecifiedInEventMasks(eventMasks))
                needToSyncActiveTask = true;

            if ((m_AvailableTasksChangedInterests.IsSpecifiedInEventMasks(eventMasks)) ||
                 (m_ActiveModelChangedInterests.IsSpecifiedInEventMasks(eventMasks)))
                {
                needToReLoadTaskList = true;
                }

            // A reload passes sync true, which already runs SyncActiveTask, so the second branch
            // handles a task change on its own.
            if (needToReLoadTaskList)
                LoadTaskList(true, needToReLoadTaskList);
            else if (needToSyncActiveTask)
                SyncActiveTask();
            }
        #endregion Handling responses to SyncInterestList events

        public string RootTaskPath
            {
            get { return m_RootTaskPath; }
            set
                {
                m_RootTaskPath = value;
                // Both caches are cleared so SyncActiveTask, finding no active task, loads the
                // list for the new path and picks its first root.
                m_visibleRootTasks = null;
                m_ActiveTask = null;
                SyncActiveTask();               // This should cause us to reload the Task list with a different RootTasks
                                                // due to the change in the RootTaskPath property value and try to sync the
                                                // active task on the new list.
                }
            }

        public string ActiveTaskLabel
            {
            get
                {
                if (null != m_ActiveTask)
                    return m_ActiveTask.Name;

                return Resources.NoTask_Label;
                }
            }

        public TaskNodeViewModel ActiveTask
            {
            get
                {
                return m_ActiveTask;
                }
            set
                {
                // Null and the current task are ignored, so the active task cannot be cleared
                // here.
                if (null == value)
                    return;

                if (m_ActiveTask == value)
                    return;

                if (string.IsNullOrWhiteSpace(m_RootTaskPath))
                    {
                    // In shared mode the task goes only to the shared data; m_ActiveTask and the
                    // notifications catch up on the next SyncActiveTask call.
                    RibbonViewApp.Instance.TaskData.ActiveTask = value;
                    }
                else
                    {
                    // In path mode SyncActiveTask keeps this task, marks it selected and notifies.
                    m_ActiveTask = value;
                    SyncActiveTask();
                    }
                }
            }

        public TaskNodeViewModel SelectedTask
            {
            get { return m_SelectedTask; }
            set
                {
                // Null is ignored, so the selection cannot be cleared through this setter.
                if (null == value)
                    return;

                if (m_SelectedTask == value)
                    return;

                m_SelectedTask  = value;
                NotifyOfPropertyChange(() => SelectedTask);
                }
            }

        public void SyncActiveTask()
            {
            if (string.IsNullOrWhiteSpace(m_RootTaskPath))
                {
                // The value of m_ActiveTask should have been set correctly by OnTaskSelected
                // so instead of reloading the whole list again and refiltering we can instead
                // simply grab the old value from the dataObject.
                m_ActiveTask = RibbonViewApp.Instance.TaskData.ActiveTask;
                }
            else
                {
                if (null == m_ActiveTask)
                    {
                    if (null == m_visibleRootTasks)
                        LoadTaskList(false, false);

                    if ((null != m_visibleRootTasks) && (m_visibleRootTasks.Count > 0))
                        m_ActiveTask = RootTasks[0];
                    }

                if (null != m_ActiveTask)
                    m_ActiveTask.IsSelected = true;
                }

            // Raised in both modes, even when nothing changed.
            NotifyOfPropertyChange(() => ActiveTask);
            NotifyOfPropertyChange(() => ActiveTaskLabel);
            NotifyOfPropertyChange(() => EffectiveDescription);
            }


        /// <summary>
        /// In shared mode the shared list is reloaded only when reloadTaskList is true and is then
        /// reused; in path mode a list is loaded for the path each time and the active task is
        /// reset so SyncActiveTask picks a new one.
        /// </summary>
        private void LoadTaskList(bool sync = true, bool reloadTaskList = false)
            {
            if (string.IsNullOrWhiteSpace(m_RootTaskPath))
                {
                if (reloadTaskList)
                    RibbonViewApp.Instance.TaskData.LoadTaskList();

                m_visibleRootTasks = RibbonViewApp.Instance.TaskData.RootTasks;
                }
            else
                {
                m_visibleRootTasks = RibbonViewApp.Instance.TaskData.LoadTaskList(m_RootTaskPath);
                m_ActiveTask = null;
                }

            NotifyOfPropertyChange(() => RootTasks);
            if (sync)
                SyncActiveTask();
            }

        /// <summary>
        /// The button's description shows the active task's name, or the no-task label when there
        /// is none.
        /// </summary>
        public override string EffectiveDescription
            {
            get
                {
                return ActiveTaskLabel;
                }
            }


        public ReadOnlyCollection<TaskNodeViewModel> RootTasks
            {
            get
                {
                // Loading here also syncs the active task; SyncActiveTask reads this getter only
                // once the list is non-null, so the two do not loop.
                if (null == m_visibleRootTasks)
                    LoadTaskList(true, false);

                return m_visibleRootTasks;
                }
            set
                {
                if (m_visibleRootTasks == value)
                    return;

                m_visibleRootTasks = value;

                NotifyOfPropertyChange(() => RootTasks);
                }
            }

        }

    #endregion Task Ribbon Helper Classes
    }
