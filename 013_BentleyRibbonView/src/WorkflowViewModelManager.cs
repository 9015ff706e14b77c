/*
 * Caches one TabCollectionViewModel per tab collection name, in a dictionary owned by a lazily
 * created singleton, and builds each one from a RibbonDefinitionsCache definition for a
 * WorkflowViewModel. GetViewModelsForWorkflow is the main entry point. When the cache is empty it
 * first loads every available workflow through EnsureViewModelsAreLoadedForAllWorkflows, then
 * returns the cached collection or builds and stores a missing one. Building goes through
 * LoadTabCollectionViewModelForMWorkflow, which sets RibbonManager.Manager.LoadingRibbon while the
 * view model is created. ClearCachedViewModels drops the UI sync monitors of every cached tab and
 * nested item before emptying the cache.
 */
using System;
using System.Collections.Generic;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView {
    /// <summary>
    /// This class serves as the manager to store <see cref="TabCollectionViewModel"/> 
    /// for each <see cref="WorkflowViewModel"/>. Also it manages the lifetime of the 
    /// <see cref="TabCollectionViewModel"/> life time.
    /// </summary>
    public class WorkflowViewModelManager
        {
        /// <summary>
        /// Keyed by tab collection name; several workflows that name the same collection share a
        /// single entry.
        /// </summary>
        private Dictionary<string, TabCollectionViewModel> m_TabCollectionViewModels;
        /// <summary>
        /// Not public, so instances come only from the Manager property.
        /// </summary>
        WorkflowViewModelManager()
            {
            m_TabCollectionViewModels = new Dictionary<string, TabCollectionViewModel>();
            }
        /// <summary>
        /// Loads the <see cref="TabCollectionViewModel"/> for the given <see cref="WorkflowViewModel"/>
        /// </summary>
        /// <param name="workflowVm"></param>
        /// <param name="cache"></param>
        /// <returns></returns>
        private TabCollectionViewModel LoadTabCollectionViewModelForMWorkflow(WorkflowViewModel workflowVm, RibbonDefinitionsCache cache)
            {
            bool isConfigurableWorkflow = false;
            // isConfigurableWorkflow is passed by ref as the cache requires, but its result is not
            // used here.
            RibbonTabCollectionDefinition tabCollection = cache.GetTabCollectionByName(workflowVm.TabCollectionName, ref isConfigurableWorkflow);
            if (tabCollection == null)
                return null;
            
            // The previous flag value is saved and restored rather than reset to false, so a load
            // that runs while another load is already in progress leaves the outer load's flag
            // set.
            bool wasLoadingRibbon = RibbonManager.Manager.LoadingRibbon;

            RibbonManager.Manager.LoadingRibbon = true;
            TabCollectionViewModel vm;
            try
                {
                vm = TabCollectionViewModel.CreateFromDefinition(tabCollection, cache, workflowVm);
                }
            finally
                {
                // Runs in finally, so the flag is restored even if CreateFromDefinition throws;
                // the exception still propagates to the caller.
                RibbonManager.Manager.LoadingRibbon = wasLoadingRibbon;
                }

            // The entry is stored under the definition's Name, and a failed build stores nothing,
            // so a later call will try again.
            if (vm != null)
                m_TabCollectionViewModels[tabCollection.Name] = vm;

            return vm;
            }
        /// <summary>
        /// Gets the <see cref="TabCollectionViewModel"/> for the given <see cref="WorkflowViewModel"/>.
        /// </summary>
        /// <param name="workflowVm"></param>
        /// <param name="tabCollectionVm"></param>
        /// <returns></returns>
        public StatusInt GetViewModelsForWorkflow(WorkflowViewModel workflowVm, out TabCollectionViewModel tabCollectionVm)
            {
            tabCollectionVm = null;
            // A blank or whitespace collection name fails at once and leaves tabCollectionVm null.
            if (string.IsNullOrWhiteSpace(workflowVm.TabCollectionName))
                return StatusInt.Error;

            // The first call on an empty cache loads every available workflow, which usually also
            // covers the one requested here.
            if (m_TabCollectionViewModels == null || m_TabCollectionViewModels.Count == 0)
                Manager.EnsureViewModelsAreLoadedForAllWorkflows();

            RibbonDefinitionsCache cache = RibbonViewApp.Instance.RibbonCache;
            if (m_TabCollectionViewModels.ContainsKey(workflowVm.TabCollectionName))
                {
                tabCollectionVm = m_TabCollectionViewModels[workflowVm.TabCollectionName];
                // With a single tab nothing is removed, so a collection is never stripped below
                // one tab by this step.
                if (tabCollectionVm.Tabs.Count > 1)
                    {
                    object data = null;
                    // Walks backwards so that RemoveAt does not shift tabs still to be visited.
                    // For example, with three tabs where only index 2 carries the extended data,
                    // index 2 is removed and indexes 1 and 0 are still checked, leaving two tabs.
                    for (int i = tabCollectionVm.Tabs.Count - 1; i >= 0; i--)
                        {
                        var tabVM = tabCollectionVm.Tabs[i];
                        // Any tab that returns extended data under the key XDataTreeSiblingTab is
                        // removed from the cached collection itself, so every later caller also
                        // sees it without those tabs.
                        if (tabVM is ISupportsExtendedData && (tabVM as ISupportsExtendedData).TryGetExtendedData(out data, "XDataTreeSiblingTab"))
                            {
                            tabCollectionVm.Tabs.RemoveAt(i);
                            }
                        }
                    }
                }
            else
                {
                // Builds and caches the collection on demand when it was not loaded earlier; a
                // null result is reported as Error.
                tabCollectionVm = LoadTabCollectionViewModelForMWorkflow(workflowVm, cache);
                if (tabCollectionVm == null)
                    return StatusInt.Error;
                }

            return StatusInt.Success;
            }
        /// <summary>
        /// Finds a tab collection view model by the tab collection model name, by its label or by its unique label.
        /// </summary>
        public TabCollectionViewModel GetTabCollectionViewModel( string name, ViewModelPathLocateType locateType )
            {
            // Ambiguous tries the exact dictionary key first and, only if that misses, falls
            // through to the label search below.
            if( locateType == ViewModelPathLocateType.Name || locateType == ViewModelPathLocateType.Ambiguous )
                {
                if( m_TabCollectionViewModels.ContainsKey( name ) )
                    return m_TabCollectionViewModels[name];
                }
            if( locateType == ViewModelPathLocateType.Label || locateType == ViewModelPathLocateType.Ambiguous )
                {
                foreach( var pair in m_TabCollectionViewModels )
                {
                    TabCollectionViewModel collectionVM = pair.Value;
                    // Matches either label with string.Equals, which is case-sensitive; the first
                    // match in dictionary order is returned.
                    if( collectionVM.Label.Equals( name ) || collectionVM.UniqueOccurrenceLabel.Equals( name ) )
                    {
                        return collectionVM;
                    }
                }
                }

            // Reached when nothing matches, and also for a locate type other than Name, Label or
            // Ambiguous.
            return null;
            }
        /// <summary>
        /// Returns every item below the parent in depth-first pre-order: each child followed by its
        /// own descendants. A view model that is not ISupportsRibbonItems yields an empty list.
        /// </summary>
        private static List<IRibbonItemViewModel> GetDecendentViewModels(IRibbonItemViewModel parentViewModel)
            {
            List<IRibbonItemViewModel> childrenVms = new List<IRibbonItemViewModel>();
            ISupportsRibbonItems supportsRibbonItems = parentViewModel as ISupportsRibbonItems;

            if (supportsRibbonItems == null)
                return childrenVms;

            foreach (var vm in supportsRibbonItems.Items)
                {
                childrenVms.Add(vm);
                childrenVms.AddRange(GetDecendentViewModels(vm));
                }

            return childrenVms;
            }
        /// <summary>
        /// Clears all cached <see cref="TabCollectionViewModel"/>
        /// </summary>
        public void ClearCachedViewModels()
            {
            // All tabs and their nested items are collected first, so the monitors can be dropped
            // before the dictionary that reaches them is cleared.
            List<IRibbonItemViewModel> viewModels = new List<IRibbonItemViewModel>();

            foreach (TabCollectionViewModel tvm in m_TabCollectionViewModels.Values)
                {
                foreach (RibbonTabViewModel model in tvm.Tabs)
                    {
                    viewModels.Add(model);
                    viewModels.AddRange(GetDecendentViewModels(model));
                    }
                }

            // Only view models that implement IUISyncEventMonitor have anything to drop; the other
            // items are skipped.
            foreach (IRibbonItemViewModel viewModel in viewModels)
                {
                IUISyncEventMonitor uiSyncObject = viewModel as IUISyncEventMonitor;
                if (uiSyncObject != null)
                    RibbonViewModelHelper.DropUISyncEventMonitor(uiSyncObject);
                }

            // After clearing, the next GetViewModelsForWorkflow call sees an empty cache and
            // reloads every workflow.
            m_TabCollectionViewModels.Clear();
            }
        /// <summary>
        /// Returns the cached tab collection view models by tab collection name.
        /// </summary>
        public Dictionary<string, TabCollectionViewModel> TabCollectionViewModels
            {
            // Returns the live dictionary rather than a copy, so changes made by callers change
            // the cache.
            get { return m_TabCollectionViewModels; }
            }
        #region Singleton

        /// <summary>
        /// Created on the first read of Manager and then reused for every later call.
        /// </summary>
        static WorkflowViewModelManager s_Manager;
        static WorkflowViewModelManager() { }
        /// <summary>
        /// Return the singleton instance.
        /// </summary>
        public static WorkflowViewModelManager Manager
            {
            get
                {
                if (s_Manager == null)
                    s_Manager = new WorkflowViewModelManager();

                return s_Manager;
                }
            }
        #endregion // Singleton

        internal bool LoadViewModelsForWorkflow(WorkflowViewModel workflowVm, RibbonDefinitionsCache cache)
            {
            // Returns true when the collection is already cached or is built now, and false for a
            // blank name or a failed build.
            if (string.IsNullOrWhiteSpace(workflowVm.TabCollectionName))
                return false;

            if (!m_TabCollectionViewModels.ContainsKey(workflowVm.TabCollectionName))
                {
                if (LoadTabCollectionViewModelForMWorkflow(workflowVm, cache) == null)
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Loads the view models of all available workflows.
        /// </summary>
        public void EnsureViewModelsAreLoadedForAllWorkflows()
            {
            RibbonDefinitionsCache cache = RibbonViewApp.Instance.RibbonCache;
            // Each available workflow is loaded in turn; collections that are already cached are
            // skipped inside LoadViewModelsForWorkflow.
            foreach (WorkflowViewModel vm in RibbonViewApp.Instance.WorkflowData.AllAvailableWorkflows)
                {
                // A failed load shows an error message in MessageCenter, and an exception from one
                // workflow is caught, so the loop goes on to the next workflow either way.
                try
                    {
                    if( !Manager.LoadViewModelsForWorkflow( vm, cache ) )
                    {
                        string message = String.Format( "Unable to load view models for workflow {0})", vm.Label );
                        Bentley.MstnPlatformNET.MessageCenter.Instance.ShowErrorMessage( message, message, false );
                    }
                    }
                catch
                    {
                    }
                }
            }
        }
    }
