/*
 * Ribbon tab view model for the task navigation tree. It mirrors the root tasks and active task
 * held by the application's shared TaskData, and writes the active task back there when the view
 * sets one. The constructor registers three UI sync interests and loads the list at once. Later
 * sync events either reload the list, refreshing it from the workspace first when available tasks
 * changed, or only re-read the active task. Loading and syncing return early unless task
 * navigation is in the ribbon, and each sync pushes the active task's tool path to the session.
 */
using Bentley.DgnPlatformNET;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.RibbonView.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Session = Bentley.MstnPlatformNET.Session;

namespace Bentley.RibbonView.ViewModels
{
    public class TaskTreeViewModel : RibbonTabViewModel
    {
        #region CreateFromDefinition
        /// <summary>
        /// Create a TaskTreeViewModel from RibbonTabDefinition
        /// NOTE: Does not call Refresh
        /// </summary>
        /// <param name="tabDef"></param>
        /// <returns></returns>
        public static TaskTreeViewModel CreateFromDefinition(RibbonTabDefinition tabDef)
        {
            // Only the name reaches the constructor, which already registers sync interests and
            // loads the task list; the copied properties and cloned parameters are applied
            // afterwards.
            var tabVm = new TaskTreeViewModel(tabDef.Name);

            // Copies native language (base) properties from definition to ViewModel...
            RibbonViewModelHelper.CopyPropertiesFromDefinition(tabVm, tabDef);

            // The view model receives the result of Clone rather than the definition's own object;
            // a null value leaves ApplicationParams unset.
            if (tabDef.ApplicationParams != null)
                tabVm.ApplicationParams = (ApplicationParameters)tabDef.ApplicationParams.Clone();

            return tabVm;
        }

        #endregion

        /// <summary>
        /// Cached root list. It stays null until a load succeeds, and the RootTasks getter reloads
        /// while it is null or ForceReload is set.
        /// </summary>
        private ReadOnlyCollection<TaskNodeViewModel> m_visibleRootTasks;

        private TaskNodeViewModel m_ActiveTask;

        private UISyncInterest m_ActiveModelChangedInterests;
        private UISyncInterest m_AvailableTasksChangedInterests;
        private UISyncInterest m_TaskNavigationTaskChangedInterests;

        private bool m_ForceReload;

        #region constructor
        public TaskTreeViewModel(string name)
            : base(name)
        {
            // Each interest is kept in a field so OnUserInterfaceSyncEvent can test which events
            // arrived in the masks.
            UISyncInterestList syncNotif = new UISyncInterestList();

            syncNotif.AddSyncInterest(m_ActiveModelChangedInterests = UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));
            syncNotif.AddSyncInterest(m_AvailableTasksChangedInterests = UMDialogManager.GetSyncInterest("CustomizationChanged.AvailableTasksChanged"));
            syncNotif.AddSyncInterest(m_TaskNavigationTaskChangedInterests = UMDialogManager.GetSyncInterest("CustomizationChanged.TaskNavigationTaskChanged"));

            SyncInterestList = syncNotif;

            // Loading during construction fills RootTasks and ActiveTask before the view first
            // binds, provided task navigation is in the ribbon.
            LoadTaskList();
        }
        #endregion

        #region OnUserInterfaceSyncEvent
        /// <summary>
        /// Flags are gathered first so one mask set matching several interests triggers a single
        /// action. An available-tasks change reloads with a workspace refresh, a model change
        /// reloads without one, and a navigation-task change only resyncs the active task, which a
        /// reload also does. For example, masks matching both the active-model and navigation-task
        /// interests give one LoadTaskList(false) call.
        /// </summary>
        public override void OnUserInterfaceSyncEvent(UInt32[] eventMasks)
        {
            bool doReloadWorkspace = false;
            bool doReload = false;
            bool doActiveTaskUpdate = false;

            if (m_TaskNavigationTaskChangedInterests.IsSpecifiedInEventMasks(eventMasks))
            {
                doActiveTaskUpdate = true;
            }

            if (m_ActiveModelChangedInterests.IsSpecifiedInEventMasks(eventMasks))
            {
                doReload = true;
            }

            if (m_AvailableTasksChangedInterests.IsSpecifiedInEventMasks(eventMasks))
            {
                doReload = true;
                doReloadWorkspace = true;
            }

            if (doReload)
            {
                LoadTaskList(doReloadWorkspace);
            }
            else if (doActiveTaskUpdate)
            {
                SyncActiveTask();
            }
        }
        #endregion

        #region ForceReload
        /// <summary>
        /// While true, every read of RootTasks reloads from TaskData; the property itself never
        /// clears the flag.
        /// </summary>
        public bool ForceReload
        {
            get { return m_ForceReload; }
            set
            {
                m_ForceReload = value;
                NotifyOfPropertyChange(() => ForceReload);
            }
        }
        #endregion

        #region ActiveTaskDescription
        public string ActiveTaskDescription
        {
            get
            {
                if (null != m_ActiveTask)
                {
                    // The active node's full path is formatted into the tooltip text; with no
                    // active task the no-task label is shown instead.
                    return String.Format(Resources.ActiveTask_ToolTipDescription_Format, m_ActiveTask.TaskDataTreeNode.FullPath);
                }
                return Resources.NoTask_Label;
            }
        }
        #endregion

        #region ActiveTask
        public TaskNodeViewModel ActiveTask
        {
            get
            {
                return m_ActiveTask;
            }
            set
            {
                // Null and the current task are both ignored, so the view cannot clear the active
                // task. A new task is stored and forwarded to TaskData without raising change
                // notification here.
                if (value == null)
                    return;

                if (m_ActiveTask == value)
                    return;

                m_ActiveTask = value;
                RibbonViewApp.Instance.TaskData.ActiveTask = m_ActiveTask;
            }
        }
        #endregion

        #region SyncActiveTask
        public void SyncActiveTask()
        {
            if (!Session.IsTaskNavigationInRibbon)
                return;

            // Reads back from TaskData, so a task chosen elsewhere replaces the local one. The
            // field is written directly, bypassing the setter's null guard and its write-back.
            m_ActiveTask = RibbonViewApp.Instance.TaskData.ActiveTask;

            NotifyOfPropertyChange(() => ActiveTask);
            NotifyOfPropertyChange(() => ActiveTaskDescription);

            // The session receives the tool path of the active node, or null when no task is
            // active.
            Session.SyncActiveTaskNavigationPath(m_ActiveTask == null ? null : UserInterfaceMgr.GetToolPathString(m_ActiveTask.TaskDataTreeNode));
        }
        #endregion

        #region LoadTaskList
        private void LoadTaskList(bool forceReload = false)
        {
            if (!Session.IsTaskNavigationInRibbon)
                return;

            // RefreshTaskList runs only on a forced reload, which happens when available tasks
            // change; other loads reuse TaskData's current lists.
            if (forceReload)
                RibbonViewApp.Instance.TaskData.RefreshTaskList();

            // Going through the setter raises notification only when the collection reference
            // changes; the active task is resynced either way.
            RootTasks = RibbonViewApp.Instance.TaskData.RootTasks;
            SyncActiveTask();
        }
        #endregion

        #region RootTasks
        public ReadOnlyCollection<TaskNodeViewModel> RootTasks
        {
            get
            {
                // A load triggered here returns without setting the field when task navigation is
                // not in the ribbon, so the getter can still return null.
                if (m_visibleRootTasks == null || ForceReload)
                    LoadTaskList();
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
        #endregion
    }
}
