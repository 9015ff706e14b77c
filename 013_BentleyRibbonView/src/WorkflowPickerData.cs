using System.Collections.Generic;
using System.Linq;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET;
using System;
using Bentley.RibbonView.ViewModels;

namespace Bentley.RibbonView
    {
    /// <summary>
    /// Represents the data required by the control allows the user
    /// to change workflows.
    /// </summary>
    public class WorkflowPickerData
        {
        /// <summary>
        /// Gets or sets whether the list of available workflows must be rebuilt.
        /// </summary>
        public bool IsDirty { get; set; }

        private RibbonDefinitionsCache m_ribbonCache;
        private WorkflowViewModel m_workflow;

        /// <summary>
        /// Construct a new <see cref="WorkflowPickerData"/>
        /// </summary>
        public WorkflowPickerData(RibbonDefinitionsCache ribbonCache)
            {
            m_workflow = null;
            m_ribbonCache = ribbonCache;
            }
        
        #region Workflow

        /// <summary>
        /// The <see cref="WorkflowViewModel"/> for the active workflow
        /// </summary>
        public Bentley.MstnPlatformNET.Ribbon.ViewModels.WorkflowViewModel ActiveWorkflow
            {
            get { return m_workflow; }
            set
                {
                // Only a different workflow updates the search helper; setting the same one again
                // has no effect.
                if (value != m_workflow)
                    {
                    // Setting null would throw on the Label access that follows.
                    m_workflow = value;
                    // if this isn't set, some ribbons with a default search tab don't always show the right things at first load
                    RibbonSearchHelper.ActiveWorkflow = m_workflow.Label;
                    }
                }
            }
        IList<WorkflowViewModel> m_AllAvailableWorkflows;
        /// <summary>
        /// The list of all available workflows.
        /// </summary>
        public IList<WorkflowViewModel> AllAvailableWorkflows
            {
            get
                {
                // The list is rebuilt on first access or whenever IsDirty is set; otherwise the
                // cached list is returned.
                if (m_AllAvailableWorkflows == null || IsDirty)
                    m_AllAvailableWorkflows = CreateListOfAllAvaliableWorkflows();

                return m_AllAvailableWorkflows;
                }
            }
        /// <summary>
        /// Creates a new list of all available workflows.
        /// </summary>
        public List<WorkflowViewModel> CreateListOfAllAvaliableWorkflows()
            {
            List<WorkflowViewModel> workflows = new List<WorkflowViewModel>();
            // Without a cache the result is an empty list and IsDirty is left as it is.
            if (m_ribbonCache == null)
                return workflows;

            ICollection<WorkflowDefinition> wfCol = m_ribbonCache.GetAvailableWorkflows();
            if (wfCol.Count < 1)
                return workflows;

            // Lower priority comes first, with ties sorted by label; for example, priorities 2, 1
            // and 1 with labels "B" and "A" give 1-A, 1-B, 2.
            IEnumerable<WorkflowDefinition> workflowsDefinitions = wfCol.OrderBy(workflowDef => workflowDef.Priority).ThenBy(workflowDef => workflowDef.Label);
            foreach (WorkflowDefinition definition in workflowsDefinitions)
                {
                // Removed definitions are skipped, so they never reach the picker.
                if (definition.IsRemovedItem)
                    continue;

                workflows.Add(WorkflowViewModel.CreateFromDefinition(definition));
                }

            // Clearing IsDirty here is what lets AllAvailableWorkflows keep reusing the result.
            IsDirty = false;
            return workflows;
            }
        #endregion // Workflow
        }
    }
