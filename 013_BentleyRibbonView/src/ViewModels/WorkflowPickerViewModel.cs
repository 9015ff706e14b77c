/*
 * Drives the ribbon's workflow picker. It holds the visible workflows from the application's
 * WorkflowData and the selected one. Selecting a workflow repopulates the ribbon, records it as
 * the active workflow and broadcasts a workflow-changed sync message. UI initialization loads the
 * list and applies the saved active workflow name. Any other subscribed event goes through
 * Refresh, which reloads the whole ribbon when it is dirty and otherwise updates IsEnabled and
 * reloads the list. Each load widens the sync interest list with the interests of workflows that
 * have a visibility spec, so those events also re-run Refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.RibbonView.Properties;
using Bentley.RibbonView.Views;
using Bentley.UI.Mvvm;
using MessageCenter = Bentley.MstnPlatformNET.MessageCenter;
using Session = Bentley.MstnPlatformNET.Session;

namespace Bentley.RibbonView.ViewModels
{
    #region Workflow Picker

    public class WorkflowPickerViewModel : ViewModelBase, IUISyncEventMonitor
    {
        #region fields/properties
        private ObservableCollection<WorkflowViewModel> m_Workflows;
        private WorkflowViewModel m_SelectedWorkflow;
        private UISyncInterestList m_UISyncMaskData;
        /// <summary>
        /// IsDirty makes SetSelectedWorkflowByName and the SelectedWorkflow setter repopulate even
        /// for the same workflow, and the setter clears it after populating. IsSynching is held
        /// true while the ribbon is populated.
        /// </summary>
        public bool IsDirty { get; set; }
        public bool IsSynching { get; set; }

        /// <summary>
        /// Starts enabled; Refresh later sets it to the inverse of the ribbon's modal state.
        /// </summary>
        private bool m_IsEnabled = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public WorkflowPickerViewModel()
        {
            // The interests are stored in fields so OnUserInterfaceSyncEvent can single out UI
            // initialization; the other three only lead to Refresh.
            var syncNotif = new UISyncInterestList();

            syncNotif.AddSyncInterest(m_InitializeUIInterests = UMDialogManager.GetSyncInterest("SystemEvent.InitializeUI"));
            syncNotif.AddSyncInterest(m_ActiveModelChangedInterests = UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));
            syncNotif.AddSyncInterest(m_AvailableTasksChangedInterests = UMDialogManager.GetSyncInterest("CustomizationChanged.AvailableTasksChanged"));
            syncNotif.AddSyncInterest(m_WorkFlowStateChangedInterests = UMDialogManager.GetSyncInterest("SessionEvent.RibbonModalStateChanged"));

            SyncInterestList = syncNotif;
        }
        #endregion

        #region SyncInterestList
        public UISyncInterestList SyncInterestList
        {
            get { return m_UISyncMaskData; }
            set
            {
                // Registration for UI sync events happens only on the first non-null assignment.
                // Later assignments, such as the merged lists from LoadWorkflowCollection, only
                // replace the stored list, and assigning null before any list exists returns here.
                if (value == m_UISyncMaskData)
                    return;

                if (null == m_UISyncMaskData)
                {
                    m_UISyncMaskData = value;
                    // We have now have created our sync list, now we can setup to monitor the UI IPC mask that we are interested in
                    RibbonViewModelHelper.RegisterForUISyncEvents(this);
                }
                else
                {
                    m_UISyncMaskData = value;
                }
            }
        }
        #endregion

        #region OnUserInterfaceSyncEvent
        private UISyncInterest m_InitializeUIInterests;
        private UISyncInterest m_ActiveModelChangedInterests;
        private UISyncInterest m_AvailableTasksChangedInterests;
        private UISyncInterest m_WorkFlowStateChangedInterests;
        public void OnUserInterfaceSyncEvent(UInt32[] eventMasks)
        {
            // InitializeUI takes priority: when its interest is present, Refresh is not called, so
            // the dirty check and IsEnabled update are skipped for that event.
            if (m_InitializeUIInterests.IsSpecifiedInEventMasks(eventMasks))
            {
                LoadWorkflowCollection();
                // After the list is loaded, the saved active workflow name is passed to the
                // application for lookup by name.
                RibbonViewApp.Instance.SetWorkflow(RibbonViewState.StateData.ActiveWorkFlowName,
                                                   ViewModelPathLocateType.ByName);
            }
            else
            {
                Refresh();
            }
        }
        #endregion

        #region Refresh
        internal void Refresh()
        {
            // A dirty ribbon is rebuilt wholesale and the method stops there, leaving IsEnabled
            // and the workflow list untouched.
            if (RibbonViewModel.RibbonIsDirty)
            {
                RibbonManager.Manager.ReloadRibbon(null);
                return;
            }
            IsEnabled = !(UMDialogManager.IsRibbonModal());
            LoadWorkflowCollection();
        }
        #endregion

        #region LoadWorkFlowCollection
        private void LoadWorkflowCollection()
        {
            ObservableCollection<WorkflowViewModel> availableWorkflowsObColl = new ObservableCollection<WorkflowViewModel>();

            // Starts from a copy of the current interests, or from null when none are set yet;
            // Merge then adds each contributing workflow's interests.
            UISyncInterestList newSyncInterestList = m_UISyncMaskData != null ? new UISyncInterestList(m_UISyncMaskData) : null;

            foreach (var workflow in RibbonViewApp.Instance.WorkflowData.AllAvailableWorkflows)
            {
                // Only workflows with both a visibility spec and a sync list contribute interests.
                // Every workflow, hidden ones included, is refreshed before its visibility is
                // tested.
                if (workflow.VisibilitySpec != null && workflow.SyncInterestList != null)
                    newSyncInterestList = UISyncInterestList.Merge(newSyncInterestList, workflow.SyncInterestList);

                workflow.Refresh();

                // Accept only visible workflows
                if (workflow.Visibility == VisibilityType.Visible)
                    availableWorkflowsObColl.Add(workflow);
            }

            // A new collection instance is built on each load, so Workflows notifies every time.
            Workflows = availableWorkflowsObColl;
            SyncInterestList = newSyncInterestList;

            RibbonSearchHelper.RefreshAvailableSearchItems();

            // Refresh
            var workFlowName =
                m_SelectedWorkflow == null
                    ? RibbonViewState.StateData.ActiveWorkFlowName
                    : m_SelectedWorkflow.Name;

            // Reselects the current workflow by name, or the saved active one when none is
            // selected yet. The true flag falls back to the first visible workflow, for example
            // when the selected one has become hidden.
            SetSelectedWorkflowByName(workFlowName, ViewModelPathLocateType.ByName, true);
        }
        #endregion

        #region SelectedWorkflow
        public ObservableCollection<WorkflowViewModel> Workflows
        {
            get { return m_Workflows; }
            set
            {
                if (value != m_Workflows)
                {
                    m_Workflows = value;
                    NotifyOfPropertyChange(() => Workflows);
                }
            }
        }

        public bool SetSelectedWorkflowByName(string workflowNameToSelect, ViewModelPathLocateType locateType, bool useFirstAvailableIfNotFound)
        {
            // Returns false without a message before any list is loaded; an empty list also posts
            // an error to the message center.
            if (Workflows == null)
                return false;

            string message;
            if (Workflows.Count == 0)
            {
                message = Resources.MSG_NoWorkFlowDefinitionsExist;
                MessageCenter.Instance.ShowErrorMessage(message, message, false);
                return false;
            }

            WorkflowViewModel workflowToSelect = null;
            // Every comparison ignores case in the current culture, even for ByName.
            // ByCaseInsensitiveBoth tests the name and then the label of each workflow, and the
            // first match wins. For example, searching "drawing" with ByLabel matches a label
            // "Drawing" but not a workflow merely named "drawing".
            if (!string.IsNullOrWhiteSpace(workflowNameToSelect))
            {
                foreach (var workflow in Workflows)
                {
                    if (locateType == ViewModelPathLocateType.ByName || locateType == ViewModelPathLocateType.ByCaseInsensitiveBoth)
                    {
                        if (string.Equals(workflow.Name, workflowNameToSelect, StringComparison.CurrentCultureIgnoreCase))
                        {
                            workflowToSelect = workflow;
                            break;
                        }
                    }

                    if (locateType == ViewModelPathLocateType.ByLabel || locateType == ViewModelPathLocateType.ByCaseInsensitiveBoth)
                    {
                        if (string.Equals(workflow.Label, workflowNameToSelect, StringComparison.CurrentCultureIgnoreCase))
                        {
                            workflowToSelect = workflow;
                            break;
                        }
                    }
                }
            }

            // A blank or unmatched name falls back to the first entry only when allowed; otherwise
            // false is returned and the selection is left unchanged.
            if (workflowToSelect == null)
            {
                if (useFirstAvailableIfNotFound)
                {
                    workflowToSelect = Workflows.ElementAt(0);
                }
                else
                {
                    return false;
                }
            }

            // The setter is skipped for the workflow already selected unless IsDirty asks for a
            // repopulate.
            if (SelectedWorkflow != workflowToSelect || IsDirty)
            {
                SelectedWorkflow = workflowToSelect;
            }

            return true;
        }

        public WorkflowViewModel SelectedWorkflow
        {
            get { return m_SelectedWorkflow; }
            set
            {
                if (m_SelectedWorkflow == value && !IsDirty)
                    return;

                m_SelectedWorkflow = value;

                // While IsSynching is true, any nested assignment made during PopulateRibbon or
                // the ActiveWorkflow update only stores the value and notifies. A null value also
                // skips populating and leaves IsDirty set.
                if (IsSynching == false)
                {
                    if (value != null)
                    {
                        IsSynching = true;
                        RibbonUserControl.PopulateRibbon(m_SelectedWorkflow);
                        RibbonViewApp.Instance.WorkflowData.ActiveWorkflow = m_SelectedWorkflow;
                        IsSynching = false;
                        IsDirty = false;
                    }
                }

                // Notification, the workflow-changed message and feature tracking run for every
                // accepted assignment, null included, even when population was skipped.
                NotifyOfPropertyChange(() => SelectedWorkflow);

                // do call after the selected Workflow value has been set so that the notification will pick up the new path
                UMDialogManager.SendUISyncMessage("SessionEvent.RibbonWorkflowChanged");

                FeatureTracking.MarkFeature("Workflow Accessed");
            }
        }
        #endregion

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                if (value != m_IsEnabled)
                {
                    m_IsEnabled = value;
                    NotifyOfPropertyChange(() => IsEnabled);
                }
            }
        }
    }
    #endregion
}
