/*
 * Backs a ribbon item that lets the user pick among the root tasks and exposes the chosen task's
 * path. The constructor registers interest in the available-tasks-changed sync event. On each such
 * event, the cached list and active task are cleared when no custom tasks are available; otherwise
 * the list is reloaded from the application's task data and RootTasks is notified. RootTasks loads
 * lazily on first read. Setting ActiveTask writes its node's full path into RootTaskPath.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.Commands;
using Bentley.RibbonView.ViewModels;
using Bentley.RibbonView.Views;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.UI.Mvvm;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET.XDataTree;

namespace Bentley.RibbonView.RibbonCustomize.ViewModels
{
    class TaskPathPickerViewModel : RibbonItemViewModel
    {
        private ReadOnlyCollection<TaskNodeViewModel> m_visibleRootTasks = null;
        private TaskNodeViewModel m_ActiveTask;
        private UISyncInterest m_AvailableTasksChangedInterests = null;
        
        private string m_RootTaskPath;

        public TaskPathPickerViewModel()
            : base("PropertyGridTaskPicker")
        {
            UISyncInterestList uiIterestList = new UISyncInterestList();
            // The interest is kept in a field and also added to the list. The list is then
            // assigned to SyncInterestList, which is how this item subscribes to that event.
            uiIterestList.AddSyncInterest(m_AvailableTasksChangedInterests = UMDialogManager.GetSyncInterest("CustomizationChanged.AvailableTasksChanged"));
            SyncInterestList = uiIterestList;
        }

        public override void OnUserInterfaceSyncEvent(uint[] eventMasks)
        {
            if (!SessionSymbols.AreCustomTasksAvailable())
            {
                // Clearing here raises no notification. The next read of RootTasks sees null and
                // reloads the list.
                m_visibleRootTasks = null;
                m_ActiveTask = null;
                return;
            }

            LoadTaskList(true);
        }

        public string RootTaskPath
        {
            get
            {
	            return m_RootTaskPath;
            }
            set
            {
                m_RootTaskPath = value;

	            NotifyOfPropertyChange(() => RootTaskPath);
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
                // Null only empties RootTaskPath. m_ActiveTask keeps its previous value.
                if(value == null)
                {
                    RootTaskPath = string.Empty;
                    return;
                }

                m_ActiveTask = value; 
				RootTaskPath = m_ActiveTask.TaskDataTreeNode.FullPath;
            }
        }

        private void LoadTaskList(bool triggerChangeMsg)
        {
            // always try again. the active tasks can change at runtime, e.g. due to Bentley Locate
            m_visibleRootTasks = RibbonViewApp.Instance.TaskData.LoadPossibleRootTasks();

            // The lazy load inside the RootTasks getter passes false, so reading the property
            // never raises its own change notification.
            if (triggerChangeMsg)
                NotifyOfPropertyChange(() => RootTasks);
        }

        public ReadOnlyCollection<TaskNodeViewModel> RootTasks
        {
            get
            {
                if (m_visibleRootTasks == null)
                {
                    LoadTaskList(false);
                }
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
}
