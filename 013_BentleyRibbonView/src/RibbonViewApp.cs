using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.PowerPlatform;
using Bentley.RibbonView.ViewModels;
using Bentley.RibbonView.Views;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView
{
	/// <summary>
	/// <para>
	/// A class that implements IRibbonViewProvider and contains built-in picker implementations.
	/// </para>
	/// </summary>
	[AddInAttribute(MdlTaskID="RibbonView", KeyinTree="RibbonView.commands.xml")]
	[ThemeStyle("Bentley.RibbonView", "Themes/Common.xaml")]
	[ThemeStyle("Bentley.RibbonView", "Themes/BackstageStyle.xaml")]
	public class RibbonViewApp : WpfAddIn, IRibbonViewProvider
	{
	// Internal members

		/// !!! internal storage, do not consume. Use the Instance static property !!!	
		static RibbonViewApp s_RibbonViewApp;
		/// !!! internal storage, do not consume. Use the ResourceManager static property !!!
		static System.Resources.ResourceManager s_ResourceManager;

		/// <summary>
		/// Shared by the workflow picker data, group lookups and the static RibbonDefinitions
		/// accessor; created once in the constructor and never replaced.
		/// </summary>
		RibbonDefinitionsCache m_ribbonCache;
		/// !!! internal storage, do not consume. Use the various picker data classes !!!
		WorkflowPickerViewModel m_workflowViewModel;
		/// <summary>
		/// Set only by OnMasterFileStart and never reset by this class, so once true it stays true
		/// for the life of the add-in.
		/// </summary>
		bool m_InitialFileLoaded = false;
		/// <summary>
		/// Set only when a model is activated; until then GetFallBackWorkflowName returns an empty
		/// string for the dimension-dependent lookup.
		/// </summary>
		DgnModel m_ActiveModel;
		LineWeightPickerData m_LineWeightPickerData;
		LineStylePickerData m_LineStylePickerData;
		ColorPickerData m_ColorPickerData;
		LevelPickerData m_LevelPickerData;
		WorkflowPickerData m_WorkflowPickerData;
		TaskPickerData m_TaskPickerData;
		RecentViewModel m_recentViewModel;
		NewFileViewModel m_newFileViewModel;
        /// <summary>
        /// Tri-state cache: null means not computed yet. OnModelChangedEvent resets it to null so
        /// the next read recomputes it for the new active file.
        /// </summary>
        bool? m_activeFileIsGuiDgnlib;

        /// !!! internal storage, do not consume. Use input data helper classes !!!
	    private List<string> m_availableNamedExpressions;

		/// <summary>
		/// Null until SetActiveTabName is called; ActiveTabName maps null to an empty string so
		/// callers never see null.
		/// </summary>
		private string m_activeTabName;
		

        #region Public Interface 

		internal void SetActiveTabName(string name)
		{
			m_activeTabName = name;
		}

		public string ActiveTabName
	    {
			get
			{
				if (m_activeTabName != null)
					return m_activeTabName;

				return string.Empty;
			}
	    }

		/// <summary>
		/// Customizations go into the active file only when that file is itself a GUI dgnlib;
		/// otherwise they go into the personal dgnlib.
		/// </summary>
		public DgnFile RibbonCustomizationsFile
		{
			get
			{
				if (ActiveFileIsGuiDgnlib)
				{
					return Session.Instance.GetActiveDgnFile();
				}
				else
				{
					return Session.Instance.GetPersonalDgnlib();
				}
			}
		}

		/// <summary>
		/// <para>
		/// Gets whether the activeDgnFile was opened from one of the GUI libraries.
		/// </para>
		/// </summary>
		public bool ActiveFileIsGuiDgnlib
		{
			get
			{
				// The GUI library list is loaded only when no value is cached, because building it
				// touches configuration and the file system.
				if (m_activeFileIsGuiDgnlib == null)
				{
					FileNameList guiLibFileList = new FileNameList();
					guiLibFileList.LoadUsingDgnLibSelector(DgnLibSelector.GUI
						, true);

					DgnFile activeDgnFile = Session.Instance.GetActiveDgnFile();
					// With no active file the answer is false but nothing is cached, so a later
					// read after a file opens computes the real value.
					if (activeDgnFile == null)
						return false;

					string activeFilename = activeDgnFile.GetFileName();
					// Membership is by file name lookup in the GUI library list; the cached result
					// holds until the next model change resets it.
					FileName matchingFile = guiLibFileList.FindByName(activeFilename);

					if (matchingFile != null)
						m_activeFileIsGuiDgnlib = true;
					else
						m_activeFileIsGuiDgnlib = false;
				}
				return (bool)m_activeFileIsGuiDgnlib;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the view model for the WorkflowPickerData
        /// </para>
        /// </summary>
		public WorkflowPickerData WorkflowData
		{
			get
			{
				// Lazy creation depends on m_ribbonCache, which the constructor has already set,
				// so this is never built with a null cache.
				if (m_WorkflowPickerData == null)
					m_WorkflowPickerData =  new WorkflowPickerData(m_ribbonCache);
				
				return m_WorkflowPickerData;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the view model for the TaskPickerData
        /// </para>
        /// </summary>
		public TaskPickerData TaskData
		{
			get
			{
				if (m_TaskPickerData == null)
					m_TaskPickerData = new TaskPickerData();

				return m_TaskPickerData;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the view model for the LevelPickerData
        /// </para>
        /// </summary>
        public LevelPickerData LevelData
		{
			get
			{
				if (m_LevelPickerData == null)
					m_LevelPickerData = new LevelPickerData();

				return m_LevelPickerData;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the view model for the ColorPickerData
        /// </para>
        /// </summary>
        public ColorPickerData ColorData
		{
			get
			{
				if (m_ColorPickerData == null)
					m_ColorPickerData = new ColorPickerData();
				return m_ColorPickerData;
			}
		}
		
        /// <summary>
        /// <para>
        /// Gets the view model for the LineWeightPickerData
        /// </para>
        /// </summary>
		public LineWeightPickerData LineWeightData
		{
			get
			{
				if (m_LineWeightPickerData == null)
					m_LineWeightPickerData = new LineWeightPickerData();

				return m_LineWeightPickerData;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the view model for the LineStylePickerData
        /// </para>
        /// </summary>
        public LineStylePickerData LineStyleData
		{
			get
			{
				if (m_LineStylePickerData == null)
					m_LineStylePickerData = new LineStylePickerData();

				return m_LineStylePickerData;
			}
		}

		/// <summary>
		/// <para>
		/// Gets whether the initial DGN file in MicroStation has finished loading.
		/// </para>
		/// </summary>
		public bool InitialFileLoaded
		{
			get
			{
				return m_InitialFileLoaded;
			}
		}

		public RibbonDefinitionsCache RibbonCache
		{
			get { return m_ribbonCache; }
		}

		internal void InitializeWorkflowPickerViewModel()
		{
			if (m_workflowViewModel == null)
			{
				m_workflowViewModel = new WorkflowPickerViewModel();
			}
		}


		/// <summary>
		/// <para>
		/// gets the instance of the incapsulated workfow picker view model
		/// </para>
		/// </summary>
		public WorkflowPickerViewModel WorkflowVM
		{
			get
			{
				// Creation goes through the internal initializer so either entry point produces
				// the same single view model.
				if (m_workflowViewModel == null)
					InitializeWorkflowPickerViewModel();
				return m_workflowViewModel;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the label of the active workflow picker view model
        /// </para>
        /// </summary>
		public string ActiveWorkflow
		{
			get
			{
				// Both accessors return null, not an empty string, when no workflow is active;
				// ActiveWorkflow's label is what a "*" path segment resolves to.
				if (WorkflowData.ActiveWorkflow == null)
					return null;

				return WorkflowData.ActiveWorkflow.Label;
			}
		}

        /// <summary>
        /// <para>
        /// Gets the name of the active workflow picker view model
        /// </para>
        /// </summary>
		public string ActiveWorkflowName
		{
			get
			{
				if (WorkflowData.ActiveWorkflow == null)
					return null;

				return WorkflowData.ActiveWorkflow.Name;
			}
		}

        /// <summary>
        /// <para>
        /// Sets the currently selected workflow
        /// </para>
        /// </summary>
		public StatusInt SetWorkflow(string workflowName, ViewModelPathLocateType locateType)
		{
			// Passing true asks the view model to show the selected index category even when the
			// named workflow yields nothing.
			bool showSelectedIndexCatIfEmpty = true;
			WorkflowPickerViewModel vm = RibbonViewApp.Instance.WorkflowVM;
			vm.SetSelectedWorkflowByName(workflowName, locateType, showSelectedIndexCatIfEmpty);
			// Always reports success; the view model call returns nothing this method could check.
			return StatusInt.Success;
		}

        #endregion

        #region Internal Methods
		RibbonViewApp(IntPtr mdlDesc)
			: base(mdlDesc)
		{
			// Declared short-lived to the host; long-lived component providers are loaded
			// separately in LoadRegisteredComponentProviders.
			ApplicationType = MdlApplicationType.ShortLived;

			m_ribbonCache = new RibbonDefinitionsCache();
			// Defines the internal-name display variable at user level only if it is not already
			// defined, so an existing setting is never overwritten.
			if (!ConfigurationManager.IsVariableDefined(RibbonManager.CFGVAR_SHOWRIBBONITEMINTERNALNAME))
			{
				ConfigurationManager.DefineVariable(RibbonManager.CFGVAR_SHOWRIBBONITEMINTERNALNAME, "false", ConfigurationVariableLevel.User);
			}
		}

		public void LoadRegisteredComponentProviders()
		{
			AddIn.LoadApplicationListByConfigVar("MS_RIBBONCOMPONENTPROVIDERS", string.Empty, MdlApplicationType.LongLived);
		}

		protected override int Run(string[] commandLine)
		{
			// Registration and the static instance are set only on the first Run, so a repeat Run
			// does not register a second provider. The event subscriptions below are not guarded,
			// though, and run on every call.
			if (s_RibbonViewApp == null)
			{
				s_RibbonViewApp = this;
				RibbonManager.Manager.RegisterRibbonComponentProvider(new RibbonComponentProvider());
				RibbonManager.Manager.RibbonViewProvider = this;
			}

            Session.Instance.OnMasterFileStop += OnMasterFileStop;
            Session.Instance.OnMasterFileStart += OnMasterFileStart;
            Session.Instance.OnMasterFileChanging += OnMasterFileChanging;
			ModelChangedEvent += OnModelChangedEvent;
			LevelChangeEvent += OnLevelChangeEvent;
			LevelFilterChangedEvent += OnLevelFilterChangedEvent;
			ColorMapChangedEvent += OnColorMapChangedEvent;
			SelectedViewChangedEvent += OnSelectedViewChangedEvent;

			// Must be set before component providers load, since those may read resources through
			// the static ResourceManager.
			s_ResourceManager = RibbonView.Properties.Resources.ResourceManager;

			LoadRegisteredComponentProviders();

			return 0;
		}

		
		void OnSelectedViewChangedEvent(AddIn sender, AddIn.SelectedViewChangedEventArgs eventArgs)
		{
			// ignore the event before all the files are loaded or during closing of master file
			// or during momentary view updates (flashes etc)
			// or during momentary in redraw events (like when dialog overlapping the view changes)
			if ((!Session.Instance.IsReadyForUIProcessing) || Session.Instance.IsMasterFileClosing || 
				Session.Instance.InViewUpdate || Session.Instance.IsInDrawingInitialization)
				return;
			
			//update all the level states which are view dependent
			LevelData.RefreshLevelDisplay();
		}
				
		void OnLevelChangeEvent(AddIn senderIn, AddIn.LevelChangeEventArgs eventArgsIn)
		{
			// ignore the event before all the files are loaded or during closing of master file
			// or during monetary changes to DB (between transaction boundaries where no actual changes are made to the DB)
			// or during momentary view updates (flashes etc)
			// or during momentary in-redraw events (like when the dialog overlapping the view changes)
			if ((!Session.Instance.IsReadyForUIProcessing) 
				|| Session.Instance.IsMasterFileClosing 
				|| Session.Instance.InViewUpdate
				|| Session.Instance.IsInDrawingInitialization)
				return;

			// Added, description and all-view visibility changes need both a rebuild (IsDirty) and
			// an immediate redisplay. Deleted, type and icon changes only mark the list dirty for
			// a later rebuild. An active-level change only redisplays.
			bool refreshLevels = false;
			switch (eventArgsIn.Change)
			{
			case AddIn.LevelChangeEventArgs.ChangeType.Added:
			case AddIn.LevelChangeEventArgs.ChangeType.DescriptionChanged:
			case AddIn.LevelChangeEventArgs.ChangeType.VisibleForAllViews:
				{
					refreshLevels = true;
					LevelData.IsDirty = true;
					break;
				}
			case AddIn.LevelChangeEventArgs.ChangeType.Deleted:
			case AddIn.LevelChangeEventArgs.ChangeType.Type:
			case AddIn.LevelChangeEventArgs.ChangeType.IconChanged:
				{
					LevelData.IsDirty = true;
					break;
				}
			case AddIn.LevelChangeEventArgs.ChangeType.Active:
				{
					refreshLevels = true;

					break;
				}
			}

			if (refreshLevels)
			{
				// When no rebuild is pending, only the non-filter levels are dropped before
				// redisplay; a dirty list is left intact for the pending rebuild.
				if (!LevelData.IsDirty)
					LevelData.RemoveNonFilterLevels();

				LevelData.RefreshLevelDisplay();
				ColorData.UpdateActiveLevelColors();

				var activeDgnModelRef = Session.Instance.GetActiveDgnModelRef();
				if (activeDgnModelRef != null)
				{
					LevelCache cache = activeDgnModelRef.GetLevelCache();
					if (cache != null)
					{
						// The active level's style and weight follow the level so the pickers show
						// values that are ByLevel-correct.
						LevelHandle level = cache.GetLevel(Settings.ActiveLevelId, true);
						LineStyleData.UpdateActiveLevelStyle(level);
						LineWeightData.UpdateActiveLevelWeight(level);
					}
				}
			}
		}

		/// <summary>
		/// <para>Event handler for when a level filter changes are applied to the view.</para>
		/// </summary>
		void OnLevelFilterChangedEvent(AddIn senderIn, AddIn.LevelFilterChangedEventArgs eventArgsIn)
		{
			// ignore the event before all the files are loaded or during closing of master file
			// or during momentary view updates (flashes etc)
			// or during momentary in redraw events (like when dialog overlapping the view changes)
			if ((!Session.Instance.IsReadyForUIProcessing) || Session.Instance.IsMasterFileClosing  || 
				Session.Instance.InViewUpdate)
				return;

			// Only a filter toggle changes which levels are visible; other filter changes leave
			// the picker contents unchanged.
			if (eventArgsIn.ChangeType == AddIn.LevelFilterChangedEventArgs.FilterChangeType.Toggle)
				LevelData.IsDirty = true; //only levels in filter list change visibility when applying different Spatial Filter 
		}
		 
		/// <summary>
		/// <para>Event handler for when the color map is changed on a wpf view.
		/// </para>
		/// </summary>
		void OnColorMapChangedEvent(AddIn senderIn, AddIn.ColorMapChangedEventArgs eventArgsIn)
		{
			// ignore the event before all the files are loaded or during closing of master file
			// or during monentary view updates (flashes etc)
			if ((!Session.Instance.IsReadyForUIProcessing)
				|| Session.Instance.IsMasterFileClosing || 
				Session.Instance.InViewUpdate)
				return;

			// A colour map change with no model reference has no colours to reload.
			if (eventArgsIn.DgnModelRef == null)
				return;

			// update the color data.
			ColorData.PopulateColors(false, false);

			ColorData.UpdateActiveLevelColors();
		}
		
		/// <summary>
		/// <para>Event handler for when the model is changed on a wpf view.</para>
		/// </summary>
		void OnModelChangedEvent(AddIn senderIn, AddIn.ModelChangedEventArgs eventArgsIn)
		{
			DgnModelRef dgnModelRef = eventArgsIn.DgnModelRef;

			if (dgnModelRef == null)
				return;

			// Reset the cached value for the updated ActiveFile.
			m_activeFileIsGuiDgnlib = null;
			// Both caches depend on the active file, so they are dropped before the active-model
			// check. That way even events for non-active models invalidate them.
			m_availableNamedExpressions = null;

			var changeType = eventArgsIn.Change;
			var dgnModel = dgnModelRef.GetDgnModel();

			// Events for models other than the active one change nothing shown in the pickers.
			if (Session.Instance.GetActiveDgnModel() != dgnModel)
				return;

			// Close all the child contextual tabs on a model change
			if (changeType == AddIn.ModelChangedEventArgs.ChangeType.Activated)
				RibbonManager.Manager.CloseAllContextualTabs();

			if (changeType == AddIn.ModelChangedEventArgs.ChangeType.Added ||
				changeType == AddIn.ModelChangedEventArgs.ChangeType.Sketch ||
				changeType == AddIn.ModelChangedEventArgs.ChangeType.Activated ||
				changeType == AddIn.ModelChangedEventArgs.ChangeType.Redefined)
			{
				// Only activation refreshes tasks and records m_ActiveModel, which
				// GetFallBackWorkflowName uses to choose between the 2D and 3D fallback.
				if (changeType == AddIn.ModelChangedEventArgs.ChangeType.Activated)
				{
					TaskData.RefreshTaskList();
					m_ActiveModel = dgnModel;

					var cache = dgnModel.GetLevelCache();

					if (cache != null)
					{
						DgnModelRef dgnModelReference = Session.Instance.GetActiveDgnModelRef();
						// If there is no active model reference, the whole handler returns early,
						// which skips the level and colour repopulation below as well.
						if (dgnModelReference == null)
							return;
						LevelHandle level = cache.GetLevel(Settings.ActiveLevelId, true);
						LineStyleData.UpdateActiveLevelStyle(level);
						LineWeightData.UpdateActiveLevelWeight(level);
					}
				}

				LevelData.PopulateLevels();
				ColorData.PopulateColors(false, true);
				ColorData.UpdateActiveLevelColors();
				return;
			}
		}

		/// <summary>
		/// <para>Event handler for when a file is changing.</para>
		/// </summary>
		void OnMasterFileChanging(DgnFile dgnfile)
		{
			// Close all the child contextual tabs 
			RibbonManager.Manager.CloseAllContextualTabs();

			// The customize dialog is closed by key-in only when the feature aspect allows it,
			// since otherwise the command is not available.
			if (FeatureAspects.IsAllowed(AspectID.RIBBON_ADD_CUSTOMIZE))
			{
				Session.Instance.Keyin("RIBBON CUSTOMIZE CLOSE");
			}
		}

		/// <summary>
		/// Event handler for when the initial file is done loading
		/// </summary>
		/// <param name="dgnfile">The dgnfile that has just finished loading.</param>
		void OnMasterFileStart(DgnFile dgnfile)
		{
			m_InitialFileLoaded = true;
			// Search MRUs are loaded only once the first file is ready, because the ribbon state
			// may depend on the session being initialized.
			RibbonViewState.StateData.LoadSearchMrus();
		}

		/// <summary>
		/// Event handler for when the initial file is being nuked
		/// </summary>
		/// <param name="dgnfile">The dgnfile that is about to be nuked.</param>
		void OnMasterFileStop(DgnFile dgnfile)
		{
			// Any exception while saving state is swallowed, because the ribbon may not exist yet
			// on an early shutdown. Cached ribbon data is still cleared after the try block.
			try
			{
				// Close all the child contextual tabs 
				RibbonManager.Manager.CloseAllContextualTabs();

				if (m_workflowViewModel != null)
				{
					m_workflowViewModel.SelectedWorkflow = null;
				}

				RadRibbonView ribbon = null;
				if (RibbonManager.Manager.MainWindow != null)
				{
					ribbon = RibbonManager.Manager.MainWindow.GetRibbonView();
				}
				if (ribbon != null)
				{
					RibbonViewState.StateData.RibbonMinimizedState = ribbon.IsMinimized;
					RibbonViewState.StateData.QatAtTop = ribbon.QuickAccessToolBarPosition == QuickAccessToolBarPosition.AboveRibbon;
					// Check to see whether the MRUs have any data.
					RibbonViewModel ribbonVM = ribbon.DataContext as RibbonViewModel;
					// Saves the MRU list only when it holds at least one entry, so an empty list
					// never overwrites what is already stored.
					if (ribbonVM != null
						&& ribbonVM.MRUs != null
						&& ribbonVM.MRUs.Count > 0)
					{
						RibbonViewState.StateData.SaveMruList(ribbonVM.MRUs);
					}

				}
				RibbonState.RibbonStateData.Save();
			}
			catch (Exception)
			{
                // catch the case when the ribbon is not initialized yet
            }

			RibbonUserControl.ClearAllCachedRibbonData();
		}

        internal static RibbonViewApp Instance
		{
			get { return s_RibbonViewApp; }
		}

		internal static System.Resources.ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
		}

		internal List<string> NamedExpressions
		{
			get
			{
				if (m_availableNamedExpressions == null)
				{
					System.Collections.Specialized.StringCollection definedNamedExpressions = NamedExpressionManager.LoadNamedExpressionsForListBox(true, false, "UserInterface");
					// Capacity is the count plus one to leave room for the always-visible entry
					// inserted at index 0.
					m_availableNamedExpressions = new List<string>(definedNamedExpressions.Count + 1);
					if (definedNamedExpressions.Count > 0)
					{
						foreach (string expressionstr in definedNamedExpressions)
						{
							m_availableNamedExpressions.Add(expressionstr);
						}
						m_availableNamedExpressions.Sort();
					}
					// Inserted after sorting so the always-visible entry is always first, even
					// when no named expressions are defined.
					m_availableNamedExpressions.Insert(0, Properties.Resources.NamedExpression_AlwaysVisible);
				}
				return m_availableNamedExpressions;
			}
		}


		/// <summary>
		/// With true, this always returns the 2D fallback variable. With false, it returns empty
		/// when no model has been activated, the 3D variable for a 3D model, and the 2D variable
		/// otherwise. The recursive searches below rely on the true case.
		/// </summary>
		string GetFallBackWorkflowName(bool useActiveModelDimension)
		{
			if (!useActiveModelDimension)
			{
				if (m_ActiveModel == null)
					return string.Empty;

				if (m_ActiveModel.TreatAs3d)
					return ConfigurationManager.GetVariable(RibbonManager.CFGVAR_FALLBACKWORKFLOW_3D);
			}

			return ConfigurationManager.GetVariable(RibbonManager.CFGVAR_FALLBACKWORKFLOW_2D);
		}

		public Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel GetRibbonGroupViewModelByZone(RibbonGroupZone zone)
		{
			// Assumes an active workflow exists; the tab collection is loaded on demand when it is
			// not yet present.
			Bentley.MstnPlatformNET.Ribbon.ViewModels.WorkflowViewModel workflow = WorkflowData.ActiveWorkflow;
			Bentley.MstnPlatformNET.Ribbon.ViewModels.TabCollectionViewModel tabCollectionViewModel = WorkflowViewModelManager.Manager.GetTabCollectionViewModel(workflow.TabCollectionName, ViewModelPathLocateType.Name);
			if (tabCollectionViewModel == null)
			{				
				var ribbonDefinitionCache = RibbonViewApp.Instance.RibbonCache;
				WorkflowViewModelManager.Manager.LoadViewModelsForWorkflow(workflow, ribbonDefinitionCache);
				tabCollectionViewModel = WorkflowViewModelManager.Manager.GetTabCollectionViewModel(workflow.TabCollectionName, ViewModelPathLocateType.Name);
				if (tabCollectionViewModel == null)
					return null;
			}
			foreach (Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonTabViewModel tabViewModel in tabCollectionViewModel.Tabs)
			{
				foreach (Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel item in tabViewModel.Items)
				{
                    Bentley.MstnPlatformNET.Ribbon.ViewModels.IGroupSupportsPositionMapping itemSupportsPositionMapping = item as Bentley.MstnPlatformNET.Ribbon.ViewModels.IGroupSupportsPositionMapping;
					if (itemSupportsPositionMapping != null)
					{
						// Returns the first group in tab order whose zone matches; later matches
						// are ignored.
						if (itemSupportsPositionMapping.GroupZone == zone)
						{
							return item;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// <para>
		/// Retrieves the specified ribbon group's view model. If search criteria is missing,
		/// the search is aborted. If the search returned no results, attempts to search in
		/// the configured fallback workflows.
		/// </para>
		/// </summary>
		/// <param name="workflow">The workflow to search under. one of the valid RibbonWorkflow.* constants.</param>
		/// <param name="tabName">The tab name to search under.</param>
		/// <param name="groupName">The group name to search for. (can be the defined name or the Label)</param>
		/// <param name="locateType">How the function should interpret the workflow, tab, and group names.</param>
		/// <param name="locatedGroupPath">[out] the fully qualified path the function located.</param>
		/// <returns>A RibbonGroupViewModel for the requested group.  Null if search failed.</returns>
		public Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel GetRibbonGroupViewModel(string workflow, string tabName, string groupName, Bentley.MstnPlatformNET.Ribbon.ViewModelPathLocateType locateType, out string locatedGroupPath)
		{
			locatedGroupPath = string.Empty;

			// A null workflow is checked on its own before the whitespace test, because later
			// string.Equals calls on the workflow would throw on null.
			if (workflow == null)
			{
				return null;
			}

			// Do not allow making a search with the missing search criteria
			if (string.IsNullOrWhiteSpace(workflow) || string.IsNullOrWhiteSpace(tabName) || string.IsNullOrWhiteSpace(groupName))
				return null;

			// locateType is passed by reference and narrowed from Both to Name or Label, depending
			// on which matched, before the tab lookup uses it.
			Bentley.MstnPlatformNET.Ribbon.Models.WorkflowDefinition workflowDefinition = GetWorkflowDefinition(workflow, ref locateType);
			if (workflowDefinition == null)
				return null;           

			Bentley.MstnPlatformNET.Ribbon.ViewModels.WorkflowViewModel wvm = Bentley.MstnPlatformNET.Ribbon.ViewModels.WorkflowViewModel.CreateFromDefinition(workflowDefinition);
			Bentley.MstnPlatformNET.Ribbon.ViewModels.TabCollectionViewModel tabCollectionViewModel = WorkflowViewModelManager.Manager.GetTabCollectionViewModel(wvm.TabCollectionName, locateType);
			if (tabCollectionViewModel == null)
			{				
				var ribbonDefinitionCache = RibbonViewApp.Instance.RibbonCache;
				
				WorkflowViewModelManager.Manager.LoadViewModelsForWorkflow(wvm, ribbonDefinitionCache);

				tabCollectionViewModel = WorkflowViewModelManager.Manager.GetTabCollectionViewModel(wvm.TabCollectionName, locateType);
				if (tabCollectionViewModel == null)
					return null;
			}
			
			Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonTabViewModel tabViewModel = Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.GetTabFromTabCollection(tabCollectionViewModel, tabName, locateType == ViewModelPathLocateType.Label);
			if (tabViewModel == null)
			{
				string fallbackWorkflow3D = GetFallBackWorkflowName(true);
				// Stops recursion once the search is already inside the fallback workflow, so the
				// lookup never loops back on itself.
				if (workflow.Equals(fallbackWorkflow3D, StringComparison.CurrentCultureIgnoreCase))
					return null;

				// When the tab is missing, the search retries in the fallback workflows. Each
				// recursion carries the same tab and group names, and locatedGroupPath ends up as
				// the path of the first hit.
				Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel groupViewModel3D = GetRibbonGroupViewModel(fallbackWorkflow3D, tabName, groupName, locateType, out locatedGroupPath);
				if (groupViewModel3D != null)
					return groupViewModel3D;

				string fallbackWorkflow = GetFallBackWorkflowName(false);
				if (fallbackWorkflow == null)
					return null;
				// Stops when the dimension-dependent fallback equals the one just tried, or equals
				// the workflow being searched, so no workflow is searched twice.
				if (fallbackWorkflow.Equals(fallbackWorkflow3D, StringComparison.CurrentCultureIgnoreCase))
					return null;
				if (fallbackWorkflow.Equals(workflow, StringComparison.CurrentCultureIgnoreCase))
					return null;
				return GetRibbonGroupViewModel(fallbackWorkflow, tabName, groupName, locateType, out locatedGroupPath);
			}

			// If the name starts with '#', must first be interpreted as an index pointing to the visible group in that tab with the within given index -  before assuming it's a group name. 
			if (groupName[0] == '#')
			{
				int index = 0;
				// "#3" selects the third visible item, so the visible index passed is 2. "#0" and
				// non-numeric suffixes fall through to a normal name search.
				if (groupName.Length > 1 && int.TryParse(groupName.Substring(1), out index))
				{
					if (index <= tabViewModel.Items.Count)
					{
						var item = Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.GetVisibleItemByIndex(tabViewModel.Items, index - 1);
						// The reported path uses the item's name or its label depending on
						// locateType; a Both that was narrowed to Name uses the name.
						locatedGroupPath = string.Format(@"{0}\{1}\{2}", workflow, tabName, locateType == ViewModelPathLocateType.Name ? item.Name : item.Label);
						return item;
					}
				}
			}

			// Actual search should be preformed here
			Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel ribbonGroupViewModel = Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.GetGroupFromTab(tabViewModel, groupName, locateType == ViewModelPathLocateType.Label);
			if (ribbonGroupViewModel != null)
			{
				// Unlike the index path, this path echoes the caller's groupName as given rather
				// than the found item's name.
				locatedGroupPath = String.Format(@"{0}\{1}\{2}", workflow, tabName, groupName);
				return ribbonGroupViewModel;
			}

			string fallbackWorkflow3dStr;
			fallbackWorkflow3dStr = GetFallBackWorkflowName(true);
			if (workflow.Equals(fallbackWorkflow3dStr, StringComparison.CurrentCultureIgnoreCase))
				return null;

			var gvm3d = GetRibbonGroupViewModel(fallbackWorkflow3dStr, tabName, groupName, locateType, out locatedGroupPath);
			if (gvm3d != null)
				return gvm3d;

			string fallbackWorkflowStr = GetFallBackWorkflowName(false);
			// Here the fallback name can be null when the configuration variable is undefined, so
			// null is checked before Equals.
			if (fallbackWorkflowStr == null)
				return null;

			if (fallbackWorkflowStr.Equals(fallbackWorkflow3dStr, StringComparison.CurrentCultureIgnoreCase))
				return null;
			if (fallbackWorkflowStr.Equals(workflow, StringComparison.CurrentCultureIgnoreCase))
				return null;

			return GetRibbonGroupViewModel(fallbackWorkflowStr, tabName, groupName, locateType, out locatedGroupPath);
		}

		/// <summary>
		/// <para>
		/// Retrieves any ribbon group based on its path. The method will search in all possible locations per locateType specified. The path is composeded of
		/// WorkflowName\Tab\GroupName. Each of these can either be internal name or label. If the first part of the path is set to *, the search will look in 
		/// the active workflow.
		/// </para>
		/// </summary>
		/// <param name="groupPath">The path to the group to be located. It consists of: WorkflowName\Tab\GroupName.</param>
		/// <param name="locateType">How the path is constructed - constructed by Name or Label</param>
		/// <param name="locatedGroupPath">[out] the fully qualified path the function located.</param>
		/// <returns>The group's view model.</returns>
		public Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel GetRibbonGroupViewModelByPath(string groupPath, Bentley.MstnPlatformNET.Ribbon.ViewModelPathLocateType locateType, out string locatedGroupPath)
		{
			locatedGroupPath = groupPath;

			if (string.IsNullOrWhiteSpace(groupPath))
				return null;

			bool isLabel = false;
			// Empty segments are removed, so a doubled or leading backslash does not shift the
			// workflow, tab and group positions.
			string[] pathSplit = groupPath.Split(new char[] { '\\' }, System.StringSplitOptions.RemoveEmptyEntries);

			if (pathSplit.Length < 3)
			{
				// Fewer than three segments: the whole string is treated as a bare group name
				// looked up across all definitions, and a standalone view model is built with no
				// workflow context.
				RibbonGroupDefinition groupDefintion = RibbonCache.GetRibbonGroupByName(groupPath, ref isLabel);
				if (groupDefintion == null)
				{
					return null;
				}

				Bentley.MstnPlatformNET.Ribbon.ViewModels.UserDefinedParent parent = new Bentley.MstnPlatformNET.Ribbon.ViewModels.UserDefinedParent(string.Format("GroupPopup_{0}", groupPath));
				Bentley.MstnPlatformNET.Ribbon.ViewModels.ViewModelContext viewModelContext = new Bentley.MstnPlatformNET.Ribbon.ViewModels.ViewModelContext(parent, null, Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonSearchCategory.RibbonGroup, null, RibbonCache);
				return Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonGroupViewModel.CreateFromDefinition(groupDefintion, viewModelContext) as Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonGroupViewModel;
			}

			// The workflow part of the path definitions may not correspond to the selected base directory because the as-located path doesn't need to contain the workflow file name, in cases when there are same-named tabs and groups in different workflows, the method should pass an additional criteria - the workflow to search in (from the path)
			// Workaround: If the workflow location in the string is set to *, consider it different from the workflow as located and place it in the active workflow
			string workflowName = string.Copy((pathSplit[0].Equals("*") ? ActiveWorkflow : pathSplit[0]) ?? string.Empty);

			string tabName = pathSplit[1];
			string groupName = pathSplit[2];

			return GetRibbonGroupViewModel(workflowName, tabName, groupName, locateType, out locatedGroupPath);
		}

		/// <summary>
		/// <para>
		/// Retrieves a Workflow definition by the given name.
		/// </para>
		/// </summary>
		/// <param name="name">The name or label of the workflow.</param>
		/// <param name="locateType">Whether the "name" is the internal name or the label. Set to
		/// Both to search both, which is less efficient, or Label to only search the label,
		/// Name to only search the internal name.</param>
		/// <returns>The WorkflowDefinition object, or null if the workflow wasn't found.</returns>
		public WorkflowDefinition GetWorkflowDefinition(string name, ref ViewModelPathLocateType locateType)
		{
			System.Collections.Generic.ICollection<WorkflowDefinition> anyEnabledAvailableWorkflows = RibbonCache.GetAvailableWorkflows();
			if (anyEnabledAvailableWorkflows.Count < 1)
				return null;

			foreach (WorkflowDefinition wfDefinition in anyEnabledAvailableWorkflows)
			{
				// Both tries the label first, with culture-sensitive comparison, then the name
				// with invariant comparison. A label match takes precedence within each
				// definition.
				if (locateType == ViewModelPathLocateType.Label || locateType == ViewModelPathLocateType.Both)
				{
					if (wfDefinition.Label.Equals(name, StringComparison.CurrentCultureIgnoreCase))
					{
						locateType = ViewModelPathLocateType.Label;
						return wfDefinition;
					}
				}
				if (locateType == ViewModelPathLocateType.Name || locateType == ViewModelPathLocateType.Both)
				{
					if (wfDefinition.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
					{
						locateType = ViewModelPathLocateType.Name;
						return wfDefinition;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// <para>
		/// Gets a list of all the available workflow display names.
		/// </para>
		/// </summary>
		public IList<string> WorkflowNames
		{
			get
			{
				if (WorkflowData.AllAvailableWorkflows == null)
					return null;

				List<string> retVal = new List<string>();

				foreach (var wf in WorkflowData.AllAvailableWorkflows)
				{
					// Only visible workflows are listed; hidden ones stay searchable through
					// GetWorkflowDefinition but are not offered by name here.
					if (wf.Visibility == System.Windows.Visibility.Visible)
						retVal.Add(wf.Label);
				}

				return retVal;
			}
		}

		public static RibbonDefinitionsCache RibbonDefinitions
		{
			get
			{
				// Null until the first Run sets the static instance.
				if (s_RibbonViewApp == null)
					return null;

				return s_RibbonViewApp.Cache;
			}
		}

		public RibbonDefinitionsCache Cache
		{
			get { return m_ribbonCache; }
		}

		public string GetGroupNameFromPath(string groupPath)
		{			
		
			string groupName = string.Empty;
			string locatedGroupPath = string.Empty;

			// The path is interpreted as labels; null is returned when no group is found.
			Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel group = GetRibbonGroupViewModelByPath(groupPath, 
				ViewModelPathLocateType.Label, out locatedGroupPath);

			if (group == null)
				return null;

			groupName = group.Name;

			return groupName;
		}

		public RecentViewModel RecentViewModel
		{
			get
			{
				if (m_recentViewModel == null)
				{
					m_recentViewModel = new RecentViewModel(RibbonManager.Manager.ActionProvider);
				}
				return m_recentViewModel;
			}
		}

		internal NewFileViewModel NewFileViewModel
		{
			get 
			{
				if (m_newFileViewModel == null)
				{
					m_newFileViewModel = new NewFileViewModel(RibbonManager.Manager.ActionProvider);
				}
				return m_newFileViewModel;
			}
		}

		public void UpdateRecentDocumentsAndPlaces()
		{
			// Updates only view models that already exist; this never creates them.
			if (m_recentViewModel != null)
			{
				m_recentViewModel.Update();
			}
			if (m_newFileViewModel != null)
			{
				m_newFileViewModel.Update();
			}
		}

	#endregion
	}

	

	
}
