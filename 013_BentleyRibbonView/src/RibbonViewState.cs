#region Using directives
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.RibbonView.Views;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace Bentley.RibbonView
  {
  using ECObjects = Bentley.ECObjects.ECObjects;

  internal sealed class RibbonViewState
    {
    /// <summary>
    /// Limit for number of MRUs to save to ribbon state
    /// </summary>
    const int s_MaxMruToSave = 25;

    #region State Property Names
    /// <summary>
    /// Name of the RibbonState ECClass used to store our state data
    /// </summary>
    const string s_StateClassName = "RibbonViewState";

    /// <summary>
    /// Property name for ECProp <see cref="RibbonMinimizedState"/>
    /// </summary>
    const string s_propname_RibbonMinimizedState = "RibbonMinimizedState";

    /// <summary>
    /// Property name for ECProp <see cref="QatAtTop"/>
    /// </summary>
    const string s_propname_QatAtTop = "QatAtTop";

    /// <summary>
    /// Property name for ECProp <see cref="ActiveWorkFlowName"/>
    /// </summary>
    const string s_propname_ActiveWorkFlowName = "ActiveWorkFlowName";

    /// <summary>
    /// Property name for ECProp <see cref="ActiveTaskPath"/>
    /// </summary>
    const string s_propname_ActiveTaskPath = "ActiveTaskPath";

    /// <summary>
    /// Property name for ECProp <see cref="ActiveTaskToolPath"/>
    /// </summary>
    const string s_propname_ActiveTaskToolPath = "ActiveTaskToolPath";
    #endregion

    #region Level Manager Picker property names
    /// <summary>
    /// Property name for ECProp <see cref="LevelPickerShowLevelFilter"/>
    /// </summary>
    const string s_propname_LevelPickerShowLevelFilter = "LevelPickerShowLevelFilter";

    /// <summary>
    /// Property name for ECProp <see cref="LevelPickerShowColumnHeaders"/>
    /// </summary>
    const string s_propname_LevelPickerShowColumnHeaders = "LevelPickerShowColumnHeaders";

    /// <summary>
    /// Property name for ECProp <see cref="LevelPickerShowSearch"/>
    /// </summary>
    const string s_propname_LevelPickerShowSearch = "LevelPickerShowSearch";

    /// <summary>
    /// Property name for ECProp <see cref="LevelPickerDropDownWidth"/>
    /// </summary>
    const string s_propname_LevelPickerDropDownWidth = "LevelPickerDropDownWidth";

    /// <summary>
    /// Property name for ECProp <see cref="LevelPickerDropDownHeight"/>
    /// </summary>
    const string s_propname_LevelPickerDropDownHeight = "LevelPickerDropDownHeight";
    #endregion

    #region Line Style Picker property names
    /// <summary>
    /// Property name for ECProp <see cref="LineStylePickerDisplayMode"/>
    /// </summary>
    const string s_propname_LineStylePickerDisplayMode = "LineStylePickerDisplayMode";

    /// <summary>
    /// Property name for ECProp <see cref="LineStylePickerShowSearch"/>
    /// </summary>
    const string s_propname_LineStylePickerShowSearch = "LineStylePickerShowSearch";

    /// <summary>
    /// Property name for ECProp <see cref="LineStylePickerDropDownWidth"/>
    /// </summary>
    const string s_propname_LineStylePickerDropDownWidth = "LineStylePickerDropDownWidth";

    /// <summary>
    /// Property name for ECProp <see cref="LineStylePickerDropDownHeight"/>
    /// </summary>
    const string s_propname_LineStylePickerDropDownHeight = "LineStylePickerDropDownHeight";
    #endregion

    #region Line Weight Picker property names
    /// <summary>
    /// Property name for ECProp <see cref="LineWeightPickerDropDownWidth"/>
    /// </summary>
    const string s_propname_LineWeightPickerDropDownWidth = "LineWeightPickerDropDownWidth";

    /// <summary>
    /// Property name for ECProp <see cref="LineWeightPickerDropDownHeight"/>
    /// </summary>
    const string s_propname_LineWeightPickerDropDownHeight = "LineWeightPickerDropDownHeight";
    #endregion

    #region Template Picker property names
    /// <summary>
    /// Property name for ECProp <see cref="TemplatePickerShowSearch"/>
    /// </summary>
    const string s_propname_TemplatePickerShowSearch = "TemplatePickerShowSearch";

    /// <summary>
    /// Property name for ECProp <see cref="TaskPickerDropDownWidth"/>
    /// </summary>
    const string s_propname_TaskPickerDropDownWidth = "TaskPickerDropDownWidth";

    /// <summary>
    /// Property name for ECProp <see cref="TemplatePickerDropDownWidth"/>
    /// </summary>
    const string s_propname_TemplatePickerDropDownWidth = "TemplatePickerDropDownWidth";

    /// <summary>
    /// Property name for ECProp <see cref="TemplatePickerDropDownHeight"/>
    /// </summary>
    const string s_propname_TemplatePickerDropDownHeight = "TemplatePickerDropDownHeight";

    /// <summary>
    /// Property name for ECProp <see cref="TaskPickerDropDownHeight"/>
    /// </summary>
    const string s_propname_TaskPickerDropDownHeight = "TaskPickerDropDownHeight";
    #endregion

    #region Ribbon Search property names
    /// <summary>
    /// Property name for ECProp <see cref="RibbonSearchDropDownWidth"/>
    /// </summary>
    const string s_propname_RibbonSearchDropDownWidth = "RibbonSearchDropDownWidth";

    /// <summary>
    /// Property name for ECProp <see cref="RibbonSearchDropDownHeight"/>
    /// </summary>
    const string s_propname_RibbonSearchDropDownHeight = "RibbonSearchDropDownHeight";

    /// <summary>
    /// Property name for ECProp <see cref="RibbonSearchShowDetails"/>
    /// </summary>
    const string s_propname_RibbonSearchShowDetails = "RibbonSearchShowDetails";

    /// <summary>
    /// Property name for ECProp <see cref="RibbonSearchIsVisible"/>
    /// </summary>
    const string s_propname_RibbonSearchIsVisible = "RibbonSearchIsVisible";

    /// <summary>
    /// Property name for ECProp <see cref="RibbonSearchIsMatchingEnabled"/>
    /// </summary>
    const string s_propname_RibbonSearchIsMatchingEnabled = "RibbonSearchIsMatchingEnabled";

    /// <summary>
    /// Property name for ECProp <see cref="RibbonSearchPreviousResultsEnabled"/>
    /// </summary>
    const string s_propname_RibbonSearchPreviousResultsEnabled = "RibbonSearchPreviousResultsEnabled";
    #endregion

    #region Last Used Workflow/Tab Array keys
    /// <summary>
    /// Name of the ECClass for entries in ECArray <see cref="s_propname_LastUsedTabArray"/>
    /// </summary>
    const string s_propname_LastUsedTab = "LastUsedTab";

    /// <summary>
    /// Key/Value pair in ECArray <see cref="s_propname_LastUsedTab"/> indicating our workflow name
    /// </summary>
    const string s_propname_Workflow = "Workflow";

    /// <summary>
    /// Key/Value pair in ECArray <see cref="s_propname_LastUsedTab"/> indicating our active tab name
    /// </summary>
    const string s_propname_Tab = "Tab";

    /// <summary>
    /// Property name for ECArray <see cref="SetWorkflowTabName"/>
    /// </summary>
    const string s_propname_LastUsedTabArray = "LastUsedTabArray";
    #endregion

    #region Search MRU Array keys
    /// <summary>
    /// Property name for ECArray <see cref="SaveMruList"/>
    /// </summary>
    const string s_propname_MruArray = "MruArray";

    /// <summary>
    /// Name of the ECClass for entries in ECArray <see cref="s_propname_MruArray"/>
    /// </summary>
    const string s_propname_MruEntry = "MruEntry";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_MruEntry"/> indicating our <see cref="RibbonSearchItem.Label"/>
    /// </summary>
    const string s_propname_MruLabel = "Label";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_MruEntry"/> indicating our <see cref="RibbonSearchItem.ItemCategory"/>
    /// </summary>
    const string s_propname_MruCategory = "Category";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_MruEntry"/> indicating our <see cref="TaskSearchItem.RootTaskPath"/>
    /// </summary>
    const string s_propname_MruTaskPath = "TaskPath";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_MruEntry"/> indicating our <see cref="TaskSearchItem.XDataTreeNodePath"/>
    /// </summary>
    const string s_propname_MruXDataTreeNodePath = "XDataTreeNodePath";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_MruEntry"/> indicating our <see cref="RibbonSearchItem.Path"/>
    /// </summary>
    const string s_propname_MruNavigationPath = "NavigationPath";
    #endregion

    #region Pinned Group Array keys
    /// <summary>
    /// Name of the ECClass for entries in ECArray <see cref="s_propname_PinnedGroupArray"/>.
    /// </summary>
    const string s_propname_PinnedGroupEntry = "PinnedGroup";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_PinnedGroupEntry"/> indicating our group name
    /// </summary>
    const string s_propname_PinnedGroupName = "GroupName";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_PinnedGroupEntry"/> indicating our workflow name
    /// </summary>
    const string s_propname_PinnedGroupWorkflow = "Workflow";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_PinnedGroupEntry"/> indicating group name was saved as a TaskPath
    /// </summary>
    const string s_propname_PinnedGroupNameIsTaskPath = "NameIsPath";

    /// <summary>
    /// Property name for ECArray <see cref="SavePinnedGroupList"/>.
    /// </summary>
    const string s_propname_PinnedGroupArray = "PinnedGroupArray";
    #endregion

    #region Overridden Button Size Array Keys
    /// <summary>
    /// Name of the ECClass for entries in ECArray <see cref="s_propname_OverrideSizeGroupArray"/>.
    /// </summary>
    const string s_propname_OverrideSizeGroupEntry = "OverrideSizeGroup";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_OverrideSizeGroupEntry"/> indicating our group name
    /// </summary>
    const string s_propname_OverrideSizeGroupName = "GroupName";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_OverrideSizeGroupEntry"/> indicating group name was saved as a TaskPath
    /// </summary>
    const string s_propname_OverrideSizeGroupNameIsTaskPath = "NameIsPath";

    /// <summary>
    /// Entry in ECClass <see cref="s_propname_OverrideSizeGroupEntry"/> indicating size of button.
    /// </summary>
    const string s_propname_OverrideSize = "Size";

    /// <summary>
    /// Property name for ECArray <see cref="SaveOverriddenGroupList"/>.
    /// </summary>
    const string s_propname_OverrideSizeGroupArray = "OverrideSizeGroupArray";
    #endregion
    
    /// <summary>
    /// Singleton instance
    /// </summary>
    static RibbonViewState s_state;
    
    /// <summary>
    /// The schema is only available while the ribbon is being created. If StateData is first
    /// touched before that, the class is not added here, and LoadRibbonViewStateClass has to be
    /// called separately with the schema.
    /// </summary>
    RibbonViewState()
      {
      // If we're being created during ribbon creation, it'll be set.
      ECSchema schema = Bentley.MstnPlatformNET.Ribbon.RibbonState.Schema;
      if (null != schema)
        LoadRibbonViewStateClass(schema);
      }

    /// <summary>
    /// Fetched from the shared ribbon state on every access, so each read and write goes to the
    /// current persisted instance. The instance is created on first use if it does not exist yet.
    /// </summary>
    public IECInstance StateInstance
      {
      get
        {
        return Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.GetOrCreateInstanceByClassName(s_StateClassName);
        }
      }

    /// <summary>
    /// Defines the RibbonViewState ECClass and its struct array entry classes, then adds them to
    /// the schema. Property names and types here must match the constants and the getters and
    /// setters below. A read or write of a property not declared here has nothing to bind to in the
    /// instance. Changing a type, for example Size from string, changes how already-saved values
    /// are read.
    /// </summary>
    public void LoadRibbonViewStateClass(ECSchema schema)
      {
      IECClass ribbonStateClass = new ECClass(s_StateClassName);
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonMinimizedState, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_QatAtTop, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_ActiveWorkFlowName, ECObjects.StringType));
      ribbonStateClass.Add(new ECProperty(s_propname_ActiveTaskPath, ECObjects.StringType));
      ribbonStateClass.Add(new ECProperty(s_propname_ActiveTaskToolPath, ECObjects.StringType));

      // Picker State
      ribbonStateClass.Add(new ECProperty(s_propname_LevelPickerShowLevelFilter, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_LevelPickerShowColumnHeaders, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_LevelPickerShowSearch, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_LevelPickerDropDownWidth, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_LevelPickerDropDownHeight, ECObjects.DoubleType));

      ribbonStateClass.Add(new ECProperty(s_propname_LineStylePickerDisplayMode, ECObjects.StringType));
      ribbonStateClass.Add(new ECProperty(s_propname_LineStylePickerShowSearch, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_LineStylePickerDropDownWidth, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_LineStylePickerDropDownHeight, ECObjects.DoubleType));

      ribbonStateClass.Add(new ECProperty(s_propname_LineWeightPickerDropDownWidth, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_LineWeightPickerDropDownHeight, ECObjects.DoubleType));

      ribbonStateClass.Add(new ECProperty(s_propname_TemplatePickerShowSearch, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_TemplatePickerDropDownWidth, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_TemplatePickerDropDownHeight, ECObjects.DoubleType));

      ribbonStateClass.Add(new ECProperty(s_propname_TaskPickerDropDownWidth, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_TaskPickerDropDownHeight, ECObjects.DoubleType));

      // Global Search Control
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonSearchDropDownWidth, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonSearchDropDownHeight, ECObjects.DoubleType));
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonSearchShowDetails, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonSearchIsVisible, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonSearchIsMatchingEnabled, ECObjects.BooleanType));
      ribbonStateClass.Add(new ECProperty(s_propname_RibbonSearchPreviousResultsEnabled, ECObjects.BooleanType));

      // Last Used Workflow/Tab Arrays
      IECClass workflowTab = new ECClass(s_propname_LastUsedTab, true);
      workflowTab.Add(new ECProperty(s_propname_Workflow, ECObjects.StringType));
      workflowTab.Add(new ECProperty(s_propname_Tab, ECObjects.StringType));
      IECArrayType workflowTabList = new ECArrayType(workflowTab);
      ribbonStateClass.Add(new ECProperty(s_propname_LastUsedTabArray, workflowTabList));

      // Search MRU Arrays
      IECClass mruEntry = new ECClass(s_propname_MruEntry, true);
      mruEntry.Add(new ECProperty(s_propname_MruLabel, ECObjects.StringType));
      mruEntry.Add(new ECProperty(s_propname_MruCategory, ECObjects.StringType));
      mruEntry.Add(new ECProperty(s_propname_MruNavigationPath, ECObjects.StringType));
      mruEntry.Add(new ECProperty(s_propname_MruTaskPath, ECObjects.StringType));
      mruEntry.Add(new ECProperty(s_propname_MruXDataTreeNodePath, ECObjects.StringType));
      IECArrayType mruList = new ECArrayType(mruEntry);
      ribbonStateClass.Add(new ECProperty(s_propname_MruArray, mruList));

      // Pinned Group Arrays
      IECClass pinnedGroup = new ECClass(s_propname_PinnedGroupEntry, true);
      pinnedGroup.Add(new ECProperty(s_propname_PinnedGroupName, ECObjects.StringType));
      pinnedGroup.Add(new ECProperty(s_propname_PinnedGroupWorkflow, ECObjects.StringType));
      pinnedGroup.Add(new ECProperty(s_propname_PinnedGroupNameIsTaskPath, ECObjects.BooleanType));
      IECArrayType pinnedGroupList = new ECArrayType(pinnedGroup);
      ribbonStateClass.Add(new ECProperty(s_propname_PinnedGroupArray, pinnedGroupList));

      // Overridden Group Arrays
      IECClass overridenGroup = new ECClass(s_propname_OverrideSizeGroupEntry, true);
      overridenGroup.Add(new ECProperty(s_propname_OverrideSizeGroupName, ECObjects.StringType));
      // Size is declared as a string, not an enum or integer, because it holds the
      // RibbonButtonSize name.
      overridenGroup.Add(new ECProperty(s_propname_OverrideSize, ECObjects.StringType));
      overridenGroup.Add(new ECProperty(s_propname_OverrideSizeGroupNameIsTaskPath, ECObjects.BooleanType));
      IECArrayType overridenGroupList = new ECArrayType(overridenGroup);
      ribbonStateClass.Add(new ECProperty(s_propname_OverrideSizeGroupArray, overridenGroupList));

      schema.AddClass(workflowTab);
      schema.AddClass(mruEntry);
      schema.AddClass(pinnedGroup);
      schema.AddClass(overridenGroup);
      schema.AddClass(ribbonStateClass);
      // Called after the last class is added, so the trim covers the full set of classes.
      schema.TrimToSize();
      }

    /// <summary>
    /// Created lazily on first access, with no locking, so first access is expected on a single
    /// thread.
    /// </summary>
    public static RibbonViewState StateData
      {
      get
        {
        if (null == s_state)
          s_state = new RibbonViewState();
        return s_state;
        }
      }

    #region RibbonState ECClass Accessor Properties
    /// <summary>
    /// Controls whether the ribbon is minimized; minimize or restore to previous width in DockStateChanged.
    /// </summary>
    public bool RibbonMinimizedState
      {
      get
        {
        // Defaults to false, so the ribbon starts expanded until a value is stored.
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_RibbonMinimizedState, false);
        }

      set
        {
        var stateInstance = StateInstance;

        // Each setter writes, and sets Dirty, only when the property is still null or the value
        // really changes. This keeps repeated assignments from UI bindings from marking the state
        // for saving.
        var stateProperty = stateInstance[s_propname_RibbonMinimizedState];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_RibbonMinimizedState].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether the quick access toolbar is placed at the top.
    /// </summary>
    public bool QatAtTop
      {
      get
        {
        // Defaults to true, so the toolbar starts at the top until a value is stored.
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_QatAtTop, true);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_QatAtTop];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_QatAtTop].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Support for "workflow (mode) switching". Based on XML namespace. Could also support XML work task node match name (ribbondefinition.xml).
    /// </summary>
    public string ActiveWorkFlowName
      {
      // The stored value takes priority. The configuration variable, or "Mstn.Drawing" when the
      // variable is blank, is used only as the default when nothing is stored yet.
      get
        {
        // First check if we have a MDL Environment Override
        string workflowName = ConfigurationManager.GetVariable("_RIBBON_INITIAL_WORKFLOW");
        if (string.IsNullOrWhiteSpace(workflowName))
          workflowName = "Mstn.Drawing";

        return ECInstanceHelper.GetInstanceStringValue(StateInstance, s_propname_ActiveWorkFlowName, workflowName);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_ActiveWorkFlowName];
        // Comparison is case-insensitive, so setting the same name in different case changes
        // neither the stored value nor Dirty.
        if (stateProperty.IsNull || (!value.Equals(stateProperty.StringValue, StringComparison.CurrentCultureIgnoreCase)))
          {
          stateInstance[s_propname_ActiveWorkFlowName].StringValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Path of the active task.
    /// </summary>
    public string ActiveTaskPath
      {
      get
        {
        // Returns null when nothing is stored, meaning there is no active task to restore.
        return ECInstanceHelper.GetInstanceStringValue(StateInstance, s_propname_ActiveTaskPath, null);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_ActiveTaskPath];
        if (stateProperty.IsNull || (!value.Equals(stateProperty.StringValue, StringComparison.CurrentCultureIgnoreCase)))
          {
          stateInstance[s_propname_ActiveTaskPath].StringValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Path of the active task tool.
    /// </summary>
    public string ActiveTaskToolPath
      {
      get
        {
        return ECInstanceHelper.GetInstanceStringValue(StateInstance, s_propname_ActiveTaskToolPath, null);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_ActiveTaskToolPath];
        if (stateProperty.IsNull || (!value.Equals(stateProperty.StringValue, StringComparison.CurrentCultureIgnoreCase)))
          {
          stateInstance[s_propname_ActiveTaskToolPath].StringValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region LevelManager Picker State
    /// <summary>
    /// Controls whether the LevelFilters are visible in LevelPicker
    /// </summary>
    public bool LevelPickerShowLevelFilter
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_LevelPickerShowLevelFilter, true);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LevelPickerShowLevelFilter];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_LevelPickerShowLevelFilter].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether the ColumnHeaders are visible in LevelPicker
    /// </summary>
    public bool LevelPickerShowColumnHeaders
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_LevelPickerShowColumnHeaders, false);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LevelPickerShowColumnHeaders];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_LevelPickerShowColumnHeaders].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether the Search Textbox is visible in LevelPicker
    /// </summary>
    public bool LevelPickerShowSearch
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_LevelPickerShowSearch, true);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LevelPickerShowSearch];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_LevelPickerShowSearch].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Width of the LevelPicker drop down
    /// </summary>
    public double LevelPickerDropDownWidth
      {
      get
        {
        // 280 is the default width used until a width has been stored. The other pickers follow
        // the same pattern with their own default sizes.
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_LevelPickerDropDownWidth, 280d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LevelPickerDropDownWidth];
        // Exact double comparison. Any change in width, however small, is stored and marks the
        // state dirty.
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_LevelPickerDropDownWidth].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Height of the LevelPicker drop down
    /// </summary>
    public double LevelPickerDropDownHeight
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_LevelPickerDropDownHeight, 500d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LevelPickerDropDownHeight];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_LevelPickerDropDownHeight].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region LineStyle Picker State
    /// <summary>
    /// Controls how the LineStyles are displayed in LineStylePicker
    /// </summary>
    public string LineStylePickerDisplayMode
      {
      get
        {
        // Returns null when nothing is stored. The picker is left to choose its own display mode.
        return ECInstanceHelper.GetInstanceStringValue(StateInstance, s_propname_LineStylePickerDisplayMode, null);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LineStylePickerDisplayMode];
        if (stateProperty.IsNull || (!value.Equals(stateProperty.StringValue, StringComparison.CurrentCultureIgnoreCase)))
          {
          stateInstance[s_propname_LineStylePickerDisplayMode].StringValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether the Search Textbox is visible in LineStylePicker
    /// </summary>
    public bool LineStylePickerShowSearch
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_LineStylePickerShowSearch, true);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LineStylePickerShowSearch];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_LineStylePickerShowSearch].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Width of the LineStylePicker drop down
    /// </summary>
    public double LineStylePickerDropDownWidth
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_LineStylePickerDropDownWidth, 180d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LineStylePickerDropDownWidth];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_LineStylePickerDropDownWidth].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Height of the LineStylePicker drop down
    /// </summary>
    public double LineStylePickerDropDownHeight
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_LineStylePickerDropDownHeight, 500d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LineStylePickerDropDownHeight];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_LineStylePickerDropDownHeight].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region LineWeight Picker State
    /// <summary>
    /// Width of the LineWeightPicker drop down
    /// </summary>
    public double LineWeightPickerDropDownWidth
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_LineWeightPickerDropDownWidth, 200d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LineWeightPickerDropDownWidth];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_LineWeightPickerDropDownWidth].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Height of the LineWeightPicker drop down
    /// </summary>
    public double LineWeightPickerDropDownHeight
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_LineWeightPickerDropDownHeight, 400d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_LineWeightPickerDropDownHeight];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_LineWeightPickerDropDownHeight].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region Template Picker State
    /// <summary>
    /// Controls whether the Search Textbox is visible in TemplatePicker
    /// </summary>
    public bool TemplatePickerShowSearch
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_TemplatePickerShowSearch, true);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_TemplatePickerShowSearch];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_TemplatePickerShowSearch].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Width of the TemplatePicker drop down
    /// </summary>
    public double TemplatePickerDropDownWidth
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_TemplatePickerDropDownWidth, 280d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_TemplatePickerDropDownWidth];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_TemplatePickerDropDownWidth].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Height of the TemplatePicker drop down
    /// </summary>
    public double TemplatePickerDropDownHeight
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_TemplatePickerDropDownHeight, 400d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_TemplatePickerDropDownHeight];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_TemplatePickerDropDownHeight].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region Task Picker State
    /// <summary>
    /// Width of the TaskPicker drop down
    /// </summary>
    public double TaskPickerDropDownWidth
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_TaskPickerDropDownWidth, 280d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_TaskPickerDropDownWidth];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_TaskPickerDropDownWidth].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Height of the TaskPicker drop down
    /// </summary>
    public double TaskPickerDropDownHeight
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_TaskPickerDropDownHeight, 400d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_TaskPickerDropDownHeight];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_TaskPickerDropDownHeight].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region Ribbon Search Control State
    /// <summary>
    /// Width of the RibbonSearch drop down
    /// </summary>
    public double RibbonSearchDropDownWidth
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_RibbonSearchDropDownWidth, 400d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_RibbonSearchDropDownWidth];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_RibbonSearchDropDownWidth].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Height of the RibbonSearch drop down
    /// </summary>
    public double RibbonSearchDropDownHeight
      {
      get
        {
        return ECInstanceHelper.GetInstanceDoubleValue(StateInstance, s_propname_RibbonSearchDropDownHeight, 400d);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_RibbonSearchDropDownHeight];
        if (stateProperty.IsNull || (value != (double)stateProperty.DoubleValue))
          {
          stateInstance[s_propname_RibbonSearchDropDownHeight].DoubleValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether the Details are visible in RibbonSearch Dropdown
    /// </summary>
    public bool RibbonSearchShowDetails
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_RibbonSearchShowDetails, false);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_RibbonSearchShowDetails];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_RibbonSearchShowDetails].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether the ribbon search is visible 
    /// </summary>
    public bool RibbonSearchIsVisible
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_RibbonSearchIsVisible, true);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_RibbonSearchIsVisible];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_RibbonSearchIsVisible].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether matching is enabled in ribbon search
    /// </summary>
    public bool RibbonSearchIsMatchingEnabled
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_RibbonSearchIsMatchingEnabled, false);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_RibbonSearchIsMatchingEnabled];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_RibbonSearchIsMatchingEnabled].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }

    /// <summary>
    /// Controls whether previous results are enabled in ribbon search
    /// </summary>
    public bool RibbonSearchPreviousResultsEnabled
      {
      get
        {
        return ECInstanceHelper.GetInstanceBoolValue(StateInstance, s_propname_RibbonSearchPreviousResultsEnabled, false);
        }

      set
        {
        var stateInstance = StateInstance;

        var stateProperty = stateInstance[s_propname_RibbonSearchPreviousResultsEnabled];
        if (stateProperty.IsNull || (value != (bool)stateProperty.NativeValue))
          {
          stateInstance[s_propname_RibbonSearchPreviousResultsEnabled].NativeValue = value;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          }
        }
      }
    #endregion

    #region Last Used Workflow/Tab Arrays
    /// <summary>
    /// Modify the ribbon state Workflow/Tab array for specified values input. 
    /// </summary>
    /// <param name="workflowName">Name of the workflow to stored the tab name under.</param>
    /// <param name="tabName">Name of the tab for the specified workflow.</param>
    public void SetWorkflowTabName(string workflowName, string tabName)
      {
      // Blank workflow or tab names are ignored, which keeps empty keys out of the array. Reads
      // with a blank name then find nothing and return null.
      if ((string.IsNullOrWhiteSpace(workflowName)) || (string.IsNullOrWhiteSpace(tabName)))
        return;

      IECArrayValue stateArray = StateInstance[s_propname_LastUsedTabArray] as IECArrayValue;
      if (null == stateArray)
        return;

      // Look for the entry and if so, make sure it's updated
      for (int index = 0; index < stateArray.Count; index++)
        {
        IECPropertyValue childDef = stateArray[index];
        if (!childDef.IsStruct)
          continue;

        IECStructValue stateStruct = childDef as IECStructValue;
        if ((null == stateStruct) || (childDef.IsNull))
          continue;

        // See if we've got a match
        string storedWorkflow = ECInstanceHelper.GetInstanceStringValue(stateStruct, s_propname_Workflow, string.Empty);
        if (storedWorkflow.Equals(workflowName, StringComparison.CurrentCultureIgnoreCase))
          {
          string storedTab = ECInstanceHelper.GetInstanceStringValue(stateStruct, s_propname_Tab, string.Empty);
          // If the stored tab already matches, the method returns without setting Dirty, so an
          // unchanged state is not saved again.
          if (storedTab.Equals(tabName, StringComparison.CurrentCultureIgnoreCase))
            {
            // Same, don't do anything.
            return;
            }
          stateStruct[s_propname_Tab].StringValue = tabName;
          Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
          return;
          }
        }

      // Not found, add it
      IECPropertyValue childValue = stateArray[stateArray.Count];
      if (childValue.IsStruct)
        {
        IECStructValue childValueInstance = childValue as IECStructValue;
        childValueInstance[s_propname_Workflow].StringValue = workflowName;
        childValueInstance[s_propname_Tab].StringValue = tabName;
        Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
        }
      }

    /// <summary>
    /// Get the last active tab name for the input workflow
    /// </summary>
    /// <param name="workflowName">Name of the workflow to get the last active tab name for.</param>
    /// <returns>Name of the tab that was last active when this workflow was active.</returns>
    public string GetWorkflowTabName(string workflowName)
      {
      IECArrayValue stateArray = StateInstance[s_propname_LastUsedTabArray] as IECArrayValue;
      // Returns null, not an empty string, when nothing is stored, so callers can tell "no tab
      // remembered" apart from a stored name.
      if ((null == stateArray) || (0 == stateArray.Count))
        return null;

      // Return previous active tab for this workflow
      for (int index = 0; index < stateArray.Count; index++)
        {
        IECPropertyValue childDef = stateArray[index];
        if (!childDef.IsStruct)
          continue;

        IECStructValue stateStruct = childDef as IECStructValue;
        if ((null == stateStruct) || (childDef.IsNull))
          continue;

        // See if we've got a match
        string storedWorkflow = ECInstanceHelper.GetInstanceStringValue(stateStruct, s_propname_Workflow, string.Empty);
        // Only the first entry matching the workflow is used. SetWorkflowTabName updates an
        // existing entry in place instead of adding a second one, so the first match is the
        // current one.
        if (storedWorkflow.Equals(workflowName, StringComparison.CurrentCultureIgnoreCase))
          {
          return ECInstanceHelper.GetInstanceStringValue(stateStruct, s_propname_Tab, null);
          }
        }

      return null;
      }
    #endregion

    #region MRU ECClass Array Support

    /// <summary>
    /// Save the input list of ribbon search mru items.
    /// </summary>
    /// <param name="mruItems"> Input list of ribbon search mru items.</param>
    public void SaveMruList(IList<RibbonSearchItem> mruItems)
      {
      // A null or empty list returns before the stored array is touched, so earlier MRUs survive
      // and Dirty stays unchanged.
      if ((null == mruItems) || (0 == mruItems.Count))
        return;

      IECArrayValue mruArray = StateInstance[s_propname_MruArray] as IECArrayValue;
      if (null == mruArray)
        return;

      // Detected previous content, resave new content.
      if (0 != mruArray.Count)
        mruArray.Clear();

      // The counter limits how many MRU entries are stored.
      int xIndex = 0;
      foreach (var mruItem in mruItems)
        {
        IECPropertyValue childValue = mruArray.Add();
        if (childValue.IsStruct)
          {
          IECStructValue childValueInstance = childValue as IECStructValue;

          childValueInstance[s_propname_MruLabel].StringValue = mruItem.Label;
          childValueInstance[s_propname_MruCategory].StringValue = mruItem.ItemCategory.ToString();

          // Only TaskSearchItems have the follow. Store them for later use as so.
          if (mruItem is TaskSearchItem)
            {
            TaskSearchItem taskItem = mruItem as TaskSearchItem;
            childValueInstance[s_propname_MruTaskPath].StringValue = taskItem.RootTaskPath;
            childValueInstance[s_propname_MruXDataTreeNodePath].StringValue = taskItem.XDataTreeNodePath;
            childValueInstance[s_propname_MruNavigationPath].StringValue = taskItem.Path;
            }
          }

        // Store only as many as we allow.
        if (xIndex >= s_MaxMruToSave)
          break;

        xIndex++;
        }

      // Dirty is set even when none of the added slots turned out to be structs, because the array
      // was still cleared and refilled.
      Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
      }

    /// <summary>
    /// Load the mru list as stored in the ribbon state.
    /// </summary>
    public void LoadSearchMrus()
      {
      IECArrayValue mruArray = StateInstance[s_propname_MruArray] as IECArrayValue;
      if ((null == mruArray) || (0 == mruArray.Count))
        return;

      RibbonSearchItem searchItem = null;
      IECStructValue structInstance = null;
      IECPropertyValue childDef = null;

      string xDataTreeNodePath = null;
      string taskPath = null;
      string navigationPath = null;
      XDataTreeNode xdataTreeNode = null;
      Bentley.MstnPlatformNET.WPF.MstnRelayCommand command = null;

      // Load in all saved MRU entries
      for (int index = 0; index < mruArray.Count; index++)
        {
        // Array slots that are not structs, or are null structs, are skipped. The same check
        // guards every array read in this class.
        childDef = mruArray[index];
        if (!childDef.IsStruct)
          continue;

        structInstance = childDef as IECStructValue;
        if ((null == structInstance) || (childDef.IsNull))
          continue;

        // Get the basic info about our entry and validate it.
        string itemLabel = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_MruLabel, string.Empty);
        string categoryString = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_MruCategory, string.Empty);

        if (string.IsNullOrWhiteSpace(itemLabel) || string.IsNullOrWhiteSpace(categoryString))
          continue;

        // Category MUST exist so we can know the proper Search Group to add it to
        RibbonSearchCategory itemCategory;
        if (!Enum.TryParse(categoryString, out itemCategory))
          continue;

        // Does our Group still exist?
        RibbonSearchGroup searchGroup = RibbonSearchHelper.Groups.ToList().Find(e => e.Category == itemCategory);
        if (null == searchGroup)
          continue;

        // Get the Tasks Path in case we're a "TaskSearchItem"
        taskPath = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_MruTaskPath, string.Empty);

        // Labels are matched case-sensitively against the live duplicate items, and only the first
        // match is used. A live item is reused only if its command can currently execute.
        // Otherwise the entry falls through and is rebuilt from its stored task data.
        searchItem = searchGroup.DuplicateItems.FirstOrDefault(s => (s.Label == itemLabel));
        if ((null != searchItem) && (null != searchItem.Command) && (searchItem.Command.CanExecute(null)))
          {
          // If we don't have a TaskPath, add anyway.
          if (string.IsNullOrWhiteSpace(taskPath))
            {
            RibbonSearchHelper.AddSearchItem(searchItem, RibbonSearchCategory.MostRecentlyUsed, false, true);
            continue;
            }

          // If we have a task path, make sure it's a TaskSearchItem first and match the RootTaskPath.
          if (searchItem is TaskSearchItem)
            {
            TaskSearchItem taskSearchEntry = searchItem as TaskSearchItem;
            if (taskSearchEntry.RootTaskPath == taskPath)
              {
              RibbonSearchHelper.AddSearchItem(searchItem, RibbonSearchCategory.MostRecentlyUsed, false, true);
              continue;
              }
            }
          }

        xDataTreeNodePath = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_MruXDataTreeNodePath, string.Empty);
        navigationPath = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_MruNavigationPath, string.Empty);

        // Validate entry
        if ((string.IsNullOrWhiteSpace(taskPath)) || (string.IsNullOrWhiteSpace(xDataTreeNodePath)) || (string.IsNullOrWhiteSpace(navigationPath)))
          continue;

        // If it doesnt exist anymore, skip
        xdataTreeNode = UserInterfaceMgr.GetToolNodeToProcess(xDataTreeNodePath);
        if (null == xdataTreeNode)
          continue;

        // Create a CommandItem and validate that we created properly before adding to list.
        command = RibbonViewModelHelper.CreateCommandFromXDataTreeNode(xdataTreeNode);
        if ((null == command) || (string.IsNullOrWhiteSpace(command.Label)))
          continue;

        // Create TaskSearchItem and add to Group.
        TaskSearchItem taskItem = new TaskSearchItem();
        taskItem.Label = command.Label;
        taskItem.Description = command.Description;
        taskItem.Shortcut = command.AcceleratorString;
        taskItem.Path = navigationPath;
        taskItem.Command = command;
        taskItem.RootTaskPath = taskPath;
        taskItem.XDataTreeNodePath = xDataTreeNodePath;
        // The rebuilt item keeps its original stored category, but it is added under
        // MostRecentlyUsed below.
        taskItem.ItemCategory = itemCategory; // We're a "Live" Entry. Set Category appropriately.
        searchItem = taskItem;

        RibbonSearchHelper.AddSearchItem(searchItem, RibbonSearchCategory.MostRecentlyUsed, false, true);
        }
      }

    #endregion

    #region Pinned Groups Array Support
    /// <summary>
    /// Replaces the stored pinned groups with the given list and then rebuilds the ribbon. A null
    /// or empty list clears every pinned group, unlike SaveMruList, which keeps the old entries in
    /// that case.
    /// </summary>
    internal void SavePinnedGroupList(IList<PinnedGroupEntry> pinnedGroups)
      {
      IECArrayValue pinnedGroupArray = StateInstance[s_propname_PinnedGroupArray] as IECArrayValue;
      if (null == pinnedGroupArray)
        return;

      // Detected previous content, resave new content.
      if (0 != pinnedGroupArray.Count)
        pinnedGroupArray.Clear();

      // Resave our Pinned Groups.
      if ((null != pinnedGroups) && (0 < pinnedGroups.Count))
        {
        int index = 0;
        foreach (var group in pinnedGroups)
          {
          IECPropertyValue childValue = pinnedGroupArray.Add();
          if (childValue.IsStruct)
            {
            IECStructValue childValueInstance = childValue as IECStructValue;

            childValueInstance[s_propname_PinnedGroupName].StringValue = group.Name;
            // A null workflow is stored as an empty string. On load, an empty workflow reads back
            // as empty, not null.
            childValueInstance[s_propname_PinnedGroupWorkflow].StringValue = group.Workflow ?? string.Empty;
            childValueInstance[s_propname_PinnedGroupNameIsTaskPath].NativeValue = group.NameIsTaskPath;
            }
          index++;
          }
        }

      Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
      // The ribbon is always rebuilt after saving, so pinning changes appear at once.
      RibbonUserControl.RebuildRibbon(null);
      }

    /// <summary>
    /// Returns a new list every time, which is empty rather than null when nothing is stored.
    /// Entries with a blank group name are dropped.
    /// </summary>
    internal IList<PinnedGroupEntry> LoadPinnedGroups()
      {
      List<PinnedGroupEntry> retList = new List<PinnedGroupEntry>();

      IECArrayValue pinnedGroupArray = StateInstance[s_propname_PinnedGroupArray] as IECArrayValue;
      if ((null == pinnedGroupArray) || (0 == pinnedGroupArray.Count))
        return retList;

      PinnedGroupEntry pinnedEntry;
      IECStructValue structInstance = null;
      IECPropertyValue childDef = null;

      // Load in all saved Pinned Groups
      for (int index = 0; index < pinnedGroupArray.Count; index++)
        {
        pinnedEntry = new PinnedGroupEntry();

        childDef = pinnedGroupArray[index];
        if (!childDef.IsStruct)
          continue;

        structInstance = childDef as IECStructValue;
        if ((null == structInstance) || (childDef.IsNull))
          continue;

        // Get our array info
        string pinnedGroupName = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_PinnedGroupName, string.Empty);
        if (string.IsNullOrWhiteSpace(pinnedGroupName))
          continue;

        string pinnedGroupWorkflow = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_PinnedGroupWorkflow, string.Empty);
        bool pinnedGroupNameIsTaskPath = ECInstanceHelper.GetInstanceBoolValue(structInstance, s_propname_PinnedGroupNameIsTaskPath, false);

        pinnedEntry.Name = pinnedGroupName;
        pinnedEntry.Workflow = pinnedGroupWorkflow;
        pinnedEntry.NameIsTaskPath = pinnedGroupNameIsTaskPath;
        retList.Add(pinnedEntry);
        }

      return retList;
      }
    #endregion

    #region Overridden Group Array Support
    /// <summary>
    /// Same replace-all behaviour as SavePinnedGroupList, but the ribbon is rebuilt only when
    /// rebuildRibbon is true. This lets a caller save without a rebuild when the ribbon is about to
    /// be rebuilt anyway.
    /// </summary>
    internal void SaveOverriddenGroupList(IList<ButtonSizeOverrideEntry> overriddenGroups, bool rebuildRibbon)
      {
      IECArrayValue overridenGroupArray = StateInstance[s_propname_OverrideSizeGroupArray] as IECArrayValue;
      if (null == overridenGroupArray)
        return;

      // Detected previous content, resave new content.
      if (0 != overridenGroupArray.Count)
        overridenGroupArray.Clear();

      // Resave our overridden groups.
      if ((null != overriddenGroups) && (0 < overriddenGroups.Count))
        {
        int index = 0;
        foreach (var group in overriddenGroups)
          {
          IECPropertyValue childValue = overridenGroupArray.Add();
          if (childValue.IsStruct)
            {
            IECStructValue childValueInstance = childValue as IECStructValue;

            childValueInstance[s_propname_OverrideSizeGroupName].StringValue = group.GroupName;
            childValueInstance[s_propname_OverrideSizeGroupNameIsTaskPath].NativeValue = group.IsTaskPath;
            // The size is stored as its enum name, and LoadOverriddenGroups parses it back by that
            // name. Renaming a RibbonButtonSize member breaks older saved entries.
            childValueInstance[s_propname_OverrideSize].StringValue = group.Size.ToString();
            }
          index++;
          }
        }

      Bentley.MstnPlatformNET.Ribbon.RibbonState.RibbonStateData.Dirty = true;
      if (rebuildRibbon)
        RibbonUserControl.RebuildRibbon(null);
      }

    /// <summary>
    /// Returns a new list, which is empty rather than null when nothing is stored. Entries with a
    /// blank group name are dropped.
    /// </summary>
    internal IList<ButtonSizeOverrideEntry> LoadOverriddenGroups()
      {
      List<ButtonSizeOverrideEntry> retList = new List<ButtonSizeOverrideEntry>();

      IECArrayValue overriddenGroupArray = StateInstance[s_propname_OverrideSizeGroupArray] as IECArrayValue;
      if ((null == overriddenGroupArray) || (0 == overriddenGroupArray.Count))
        return retList;

      ButtonSizeOverrideEntry overriddenEntry;
      IECStructValue structInstance = null;
      IECPropertyValue childDef = null;

      // Load in all saved Override Groups
      for (int index = 0; index < overriddenGroupArray.Count; index++)
        {
        overriddenEntry = new ButtonSizeOverrideEntry();

        childDef = overriddenGroupArray[index];
        if (!childDef.IsStruct)
          continue;

        structInstance = childDef as IECStructValue;
        if ((null == structInstance) || (childDef.IsNull))
          continue;

        // Get our array info
        string pinnedGroupName = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_OverrideSizeGroupName, string.Empty);
        if (string.IsNullOrWhiteSpace(pinnedGroupName))
          continue;

        bool pinnedGroupNameIsTaskPath = ECInstanceHelper.GetInstanceBoolValue(structInstance, s_propname_OverrideSizeGroupNameIsTaskPath, false);
        string sizeString = ECInstanceHelper.GetInstanceStringValue(structInstance, s_propname_OverrideSize, string.Empty);

        overriddenEntry.GroupName = pinnedGroupName;
        overriddenEntry.IsTaskPath = pinnedGroupNameIsTaskPath;
        RibbonButtonSize overrideSize;
        // If the stored size cannot be parsed, the entry is still returned, keeping whatever Size
        // a new ButtonSizeOverrideEntry starts with.
        if (Enum.TryParse(sizeString, out overrideSize))
          overriddenEntry.Size = overrideSize;

        retList.Add(overriddenEntry);
        }

      return retList;
      }
    #endregion
    }
  }
