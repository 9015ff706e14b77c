/*
 * Backs a ribbon customization page in an options dialog. It lists the component types a user can
 * pick from, fills a source list for the chosen type, and builds a target tree of workflows, then
 * tabs, then groups, from the parent dialog's definitions cache. It also builds the tree's context
 * menu, which binds to the command objects made in the constructor. ApplyChanges walks the dirty
 * parts of that tree and writes workflow, tab-collection, tab, group and item definitions into the
 * customization file. New items get sort priorities that fit between the unchanged baseline items
 * around them, computed by GetSequentialAddInfo. State crosses calls in three places: ApplyChanges
 * saves the expanded-node snapshot that LoadTargetItems restores and clears, the save walk fills
 * RevertedItems and then removes those definitions, and ReloadCustomizationData resets the pending
 * lists before rebuilding the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows.Input;
using System.Windows.Media;

using Bentley.RibbonView.RibbonCustomize;
using Bentley.RibbonView.Views;
using Bentley.UI.Mvvm;
using Bentley.UI.WpfComponents;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.RibbonView.Properties;
using System.Drawing;
using Bentley.MstnPlatformNET.GUI;
using Telerik.Windows.Controls;
using System.Windows;
using Bentley.PowerPlatform;
using Bentley.MstnPlatformNET.Ribbon;
using System.IO;
using Size = System.Drawing.Size;
using RibbonButtonSize = Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize;
using ISupportsButtonSizeParams = Bentley.MstnPlatformNET.Ribbon.Models.ISupportsButtonSizeParams;

namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// ViewModel for the RibbonCustomize Tab of the Customize Options Dialog
    /// </summary>
    public class RibbonCustomizeViewModel : Bentley.UI.Mvvm.ViewModelBase
    {
        /// <summary>
        /// Feature-aspect identifiers, each passed as an opaque value to FeatureAspects.IsAllowed
        /// in the constructor. Each one gates a single optional entry in the legacy section of
        /// ComponentTypes, and the first gates the whole section.
        /// </summary>
        private const AspectID LEGACY_TOOLS_ALLOWED = unchecked((AspectID)(-2043208712));
        private const AspectID DGNLIB_CMDTOOL_ALLOWED = unchecked((AspectID)(-1479248852));
        private const AspectID DGNLIB_USER_CMDTOOL_ALLOWED = (AspectID)2074386403;
        private const AspectID RIBBONMAINTASK_ALLOWED = unchecked((AspectID)(-1515590453));
        private const AspectID MAIN_MENU_ALTERATIONS_ALLOWED = unchecked((AspectID)(-511587143));
        private const AspectID RIBBONTASK_ALLOWED = unchecked((AspectID)(-24618539));
        private const AspectID APPLICATION_TOOLBOX_ALLOWED = unchecked((AspectID)(-1424961503));
        private const AspectID CUSTOM_TOOLBOX_ALLOWED = (AspectID)162759322;

        /// <summary>
        /// The owning dialog's view model, set once in the constructor. It supplies the definitions
        /// cache and every per-type component list. Most commands get this same instance, so they
        /// act on the dialog's shared state.
        /// </summary>
        private OptionsWindowViewModel m_parentDialogVm;
        /// <summary>
        /// Names of the expanded target-tree nodes, saved by ApplyChanges and consumed by
        /// LoadTargetItems, which clears it after restoring. It stays null until the first
        /// ApplyChanges.
        /// </summary>
        private IList<ExpandedNodeSpec> m_expandedNodes;

        #region Constructors
        /// <summary>
        /// Stores the parent first, because the command constructors below read it back through
        /// ParentDialogVm. It then builds ComponentTypes in display order and creates every command
        /// this view model exposes except PropertiesCommand.
        /// </summary>
        public RibbonCustomizeViewModel(OptionsWindowViewModel parentDialogVm)
        {
            m_parentDialogVm = parentDialogVm;

            // Load COmponent Types
            ComponentTypes = new List<ComponentType>();
            // Entries with IsHeader true and RibbonType Unknown are section captions: containers
            // first, then components, then legacy tools.
            ComponentTypes.Add(new ComponentType() { Label = Resources.LABEL_RibbonContainers, IsHeader = true, RibbonType = RibbonComponentType.Unknown });
            // Groups and panels are later matched by RibbonType, so their Label can change without
            // breaking UpdateSourceComponents. The Tabs entry below is matched by Label even
            // though it also carries RibbonType Tab.
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_Groups, ToolTip = Resources.RibbonCustomize_GroupsToolTip, RibbonType = RibbonComponentType.Group, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonGroup", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_Panels, ToolTip = Resources.RibbonCustomize_PanelsToolTip, RibbonType = RibbonComponentType.Panel, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonPanel", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_Tabs, ToolTip = Resources.RibbonCustomize_TabsToolTip, RibbonType = RibbonComponentType.Tab, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonTab", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.LABEL_RibbonComponents, IsHeader = true, RibbonType = RibbonComponentType.Unknown });
            // The six component entries share one ToolTip and RibbonType Component, so
            // UpdateSourceComponents can tell them apart only by comparing Label with the matching
            // resource string. A change to one of those resources changes both sides together, but
            // two entries with equal labels would always resolve to the first branch that matches.
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_Buttons, ToolTip = Resources.RibbonCustomize_ComponentsToolTip, RibbonType = RibbonComponentType.Component, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonButton", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_ComboBoxes, ToolTip = Resources.RibbonCustomize_ComponentsToolTip, RibbonType = RibbonComponentType.Component, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonComboBox", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_DropDownButtons, ToolTip = Resources.RibbonCustomize_ComponentsToolTip, RibbonType = RibbonComponentType.Component, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonDropDownButton", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_RadioButtons, ToolTip = Resources.RibbonCustomize_ComponentsToolTip, RibbonType = RibbonComponentType.Component, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonRadioButton", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_SplitButtons, ToolTip = Resources.RibbonCustomize_ComponentsToolTip, RibbonType = RibbonComponentType.Component, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonSplitButton", new Size(16, 16)) });
            ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_ToggleButtons, ToolTip = Resources.RibbonCustomize_ComponentsToolTip, RibbonType = RibbonComponentType.Component, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonToggleButton", new Size(16, 16)) });
            // The legacy entries are nested under this check, so none of them appear when it
            // fails, even if their own aspects are allowed. When it passes, the header is added
            // even if none of the inner checks pass.
            if (FeatureAspects.IsAllowed(LEGACY_TOOLS_ALLOWED))
            {
                ComponentTypes.Add(new ComponentType() { Label = Resources.LABEL_LegacyTools, IsHeader = true, RibbonType = RibbonComponentType.Unknown });
                if (FeatureAspects.IsAllowed(DGNLIB_CMDTOOL_ALLOWED))
                {
                    // The legacy entries set no RibbonType, so they too are resolved by Label in
                    // UpdateSourceComponents.
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_NamedCommands, ToolTip = Resources.RibbonCustomize_NamedCommandsToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Application", new Size(16, 16)) });
                }
                if (FeatureAspects.IsAllowed(DGNLIB_USER_CMDTOOL_ALLOWED))
                {
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_NamedCommandsUser, ToolTip = Resources.RibbonCustomize_NamedUserCommandsToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Application", new Size(16, 16)) });
                }
                if (FeatureAspects.IsAllowed(RIBBONMAINTASK_ALLOWED))
                {
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_MainTasks, ToolTip = Resources.RibbonCustomize_MainTasksToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16)) });
                }
                if (FeatureAspects.IsAllowed(MAIN_MENU_ALTERATIONS_ALLOWED))
                {
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_MenuCustomization, ToolTip = Resources.RibbonCustomize_MenuCustomizationToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Menu", new Size(16, 16)) });
                }
                if (FeatureAspects.IsAllowed(RIBBONTASK_ALLOWED))
                {
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_Tasks, ToolTip = Resources.RibbonCustomize_TasksToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Task", new Size(16, 16)) });
                }
                if (FeatureAspects.IsAllowed(APPLICATION_TOOLBOX_ALLOWED))
                {
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_ApplicationToolBoxes, ToolTip = Resources.RibbonCustomize_ApplicationToolBoxesToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16)) });
                }
                if (FeatureAspects.IsAllowed(CUSTOM_TOOLBOX_ALLOWED))
                {
                    ComponentTypes.Add(new ComponentType() { Label = Resources.RibbonCustomize_NamedToolBoxes, ToolTip = Resources.RibbonCustomize_NamedToolBoxesToolTip, ImageSource = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16)) });
                }
            }

            // RenameCommand is the only command built without the parent dialog view model. The
            // rest receive it so they can reach the dialog's lists and cache when they run.
            DeleteCommand = new DeleteCommand(ParentDialogVm);
            RenameCommand = new RenameCommand();
            RevertCommand = new RevertCommand(ParentDialogVm);
            MoveUpCommand = new MoveUpCommand(ParentDialogVm);
            MoveDownCommand = new MoveDownCommand(ParentDialogVm);
            NewTabCommand = new NewTabCommand(ParentDialogVm);
            NewGroupCommand = new NewGroupCommand(ParentDialogVm);
            NewPanelCommand = new NewPanelCommand(ParentDialogVm);
            NewSplitButtonCommand = new NewSplitButtonCommand(ParentDialogVm);
            NewButtonCommand = new NewButtonCommand(ParentDialogVm);
            NewDropDownButtonCommand = new NewDropDownButtonCommand(ParentDialogVm);
            NewDropDownMenuCommand = new NewDropDownMenuCommand(ParentDialogVm);
            NewDropDownMenuItemCommand = new NewDropDownMenuItemCommand(ParentDialogVm);
            AddCommand = new AddCommand(ParentDialogVm, false);
            NewWorkflowCommand = new NewWorkflowCommand(ParentDialogVm);
            RevertAllCommand = new RevertAllCommand(ParentDialogVm);
            ImportLocalCopyCommand = new ImportLocalCopyCommand(ParentDialogVm);

            // These four size commands are offered only in the Set Button Size submenu that
            // PrepareContextOperationsForItem builds for unlocked groups.
            AllButtonsLargeCommand = new AllButtonsLargeCommand(ParentDialogVm);
            AllButtonsSmallCommand = new AllButtonsSmallCommand(ParentDialogVm);
            AllButtonsMediumCommand = new AllButtonsMediumCommand(ParentDialogVm);
            AutoSizeButtonsCommand = new AutoSizeButtonsCommand(ParentDialogVm);

            // One command class, two instances. The first applies a margin of 3 on the left and
            // right and 0 on top and bottom, and the second applies zero on every side. Both are
            // used only by the panel spacing submenu.
            SetButtonHorizontalMarginCommand = new SpacePanelButtonsCommand(ParentDialogVm, new Thickness(3, 0, 3, 0));
            ClearButtonHorizontalMarginCommand = new SpacePanelButtonsCommand(ParentDialogVm, new Thickness(0, 0, 0, 0));
        }
        #endregion

        #region Public Methods / properties
        public List<ComponentType> ComponentTypes { get; set; }
        /// <summary>
        /// Only the SelectedWorkflow setter writes this, and only when the new workflow is
        /// non-null. Setting SelectedWorkflow to null keeps the previous name.
        /// </summary>
        public string SelectedWorkflowName { get; private set; }

        public ICommand DeleteCommand { get; set; }
        public ICommand RenameCommand { get; set; }
        public ICommand RevertCommand { get; set; }
        public ICommand MoveUpCommand { get; set; }
        public ICommand MoveDownCommand { get; set; }
        public ICommand NewTabCommand { get; set; }
        public ICommand NewGroupCommand { get; set; }
        public ICommand NewPanelCommand { get; set; }
        public ICommand NewSplitButtonCommand { get; set; }
        public ICommand NewButtonCommand { get; set; }
        public ICommand NewDropDownButtonCommand { get; set; }
        public ICommand NewDropDownMenuItemCommand { get; set; }
        public ICommand NewDropDownMenuCommand { get; set; }
        public ICommand PropertiesCommand { get; set; }
        public ICommand AddCommand { get; set; }
        public ICommand NewWorkflowCommand { get; set; }
        public ICommand RevertAllCommand { get; set; }
        public ICommand ImportLocalCopyCommand { get; set; }
        public ICommand AllButtonsLargeCommand { get; set; }
        public ICommand AllButtonsSmallCommand { get; set; }
        public ICommand AllButtonsMediumCommand { get; set; }
        public ICommand AutoSizeButtonsCommand { get; set; }
        public ICommand SetButtonHorizontalMarginCommand { get; set; }
        public ICommand ClearButtonHorizontalMarginCommand { get; set; }
        /// <summary>
        /// Each image getter asks ImageCacher on every read, always at 16 by 16. Caching, if any,
        /// is left to ImageCacher.
        /// </summary>
        public ImageSource NewWorkflowImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("RibbonTabCollectionNew", new Size(16, 16));
            }
        }
        public ImageSource NewTabImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("RibbonTabNew", new Size(16, 16));
            }
        }
        public ImageSource NewGroupImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("RibbonGroupNew", new Size(16, 16));
            }
        }
        /// <summary>
        /// From here through the drop-down menu image, the combined lookup takes the new-item icon
        /// name, the plain component icon name and the overlay name. The earlier and later
        /// properties use a single icon name.
        /// </summary>
        public ImageSource NewPanelImageSource
        {
            get
            {
                return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonPanelNew", "RibbonPanel", "BottomRightNewOverlay", new Size(16, 16));
            }
        }
        public ImageSource NewSplitButtonImageSource
        {
            get
            {
                return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonSplitButtonNew", "RibbonSplitButton", "BottomRightNewOverlay", new Size(16, 16));
            }
        }
        public ImageSource NewButtonImageSource
        {
            get
            {
                return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonButtonNew", "RibbonButton", "BottomRightNewOverlay", new Size(16, 16));
            }
        }
        public ImageSource NewDropDownButtonImageSource
        {
            get
            {
                return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonDropDownButtonNew", "RibbonDropDownButton", "BottomRightNewOverlay", new Size(16, 16));
            }
        }
        public ImageSource NewDropDownMenuItemImageSource
        {
            get
            {
                return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonDropDownMenuItemNew", "MenuItem", "BottomRightNewOverlay", new Size(16, 16));
            }
        }
        public ImageSource NewDropDownMenuImageSource
        {
            get
            {
                return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonDropDownMenuNew", "menu", "BottomRightNewOverlay", new Size(16, 16));
            }
        }
        public ImageSource RenameImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("EditText", new Size(16, 16));
            }
        }
        public ImageSource RemoveImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("Delete", new Size(16, 16));
            }
        }
        public ImageSource UpImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("UpItem", new Size(16, 16));
            }
        }
        public ImageSource DownImageSource
        {
            get
            {
                return ImageCacher.GetImageByIconNameAndSize("DownItem", new Size(16, 16));
            }
        }

        public OptionsWindowViewModel ParentDialogVm
        {
            get { return m_parentDialogVm; }
        }

        private RibbonComponentSpec m_TargetRootItem;

        /// <summary>
        /// A single synthetic root of type RootTarget, named and labelled ROOT, made on first
        /// access. It is never replaced: LoadTargetItems clears and refills its Items, which
        /// TargetItems hands to the tree.
        /// </summary>
        public RibbonComponentSpec TargetRootItem
        {
            get
            {
                if (m_TargetRootItem == null)
                {
                    m_TargetRootItem = new RibbonComponentSpec("ROOT", "ROOT", null, RibbonComponentType.RootTarget, null);
                }
                return m_TargetRootItem;
            }
        }

        /// <summary>
        /// Records a spec as a locally modified definition, for later conflict checks. Nothing
        /// happens unless the spec's definition is dirty and it wraps an IRibbonItemDefinition. It
        /// is recorded when that definition has no owner or its owner is an editable dgnlib, and
        /// the Contains check prevents duplicates. Going through the ModifiedLocalDefinitions
        /// property creates the list on first use.
        /// </summary>
        internal void TrackModifiedLocalDefinitions(RibbonComponentSpec selectedItem)
        {
            if(!selectedItem.DefinitionIsDirty)
                return;

            IRibbonItem item = selectedItem.RibbonItem;

            if(item == null || !(item is IRibbonItemDefinition))
                return;

            IRibbonItemDefinition itemDef = item as IRibbonItemDefinition;

            if (itemDef.Owner == null || RibbonComponentSpec.ItemInEditableDgnlib(itemDef.Owner))
            {
                if (!ModifiedLocalDefinitions.Contains(selectedItem))
                    ModifiedLocalDefinitions.Add(selectedItem);
            }

        }

        /// <summary>
        /// Returns true when some other tracked spec wraps a definition with the same Name,
        /// compared with the current culture. Example: specs A and B both wrap definitions named X
        /// and only A has been tracked; asking about B returns true, asking about A returns false.
        /// It also returns false when nothing has been tracked, when the item is not a definition,
        /// or when it lives in a non-editable dgnlib.
        /// </summary>
        internal bool HasConflictingModifiedLocalDefinition(RibbonComponentSpec selectedItem)
        {
            // Reads the field, not the property, so a conflict check alone never creates the list.
            if (m_modifiedLocalDefinitions == null)
                return false;

            IRibbonItem item = selectedItem.RibbonItem;

            if (item == null || !(item is IRibbonItemDefinition))
                return false;

            IRibbonItemDefinition itemDef = item as IRibbonItemDefinition;

            if(itemDef.Owner != null && !RibbonComponentSpec.ItemInEditableDgnlib(itemDef.Owner))
                return false;

            // A spec already in the list is not in conflict with itself; only a different spec
            // with the same definition name counts.
            if(m_modifiedLocalDefinitions.Contains(selectedItem))
                return false;

            foreach (RibbonComponentSpec def in m_modifiedLocalDefinitions)
            {
                IRibbonItemDefinition defItem = def.RibbonItem as IRibbonItemDefinition;
                // Tracked specs whose RibbonItem is no longer a definition are skipped rather than
                // compared.
                if(defItem != null && defItem.Name.Equals(itemDef.Name, StringComparison.CurrentCulture))
                    return true;
            }

            return false;
        }


        private RibbonComponentSpec m_selectedTargetItem;

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public RibbonComponentSpec SelectedTargetItem
        {
            get
            {
                return m_selectedTargetItem;
            }
            set
            {
                m_selectedTargetItem = value;
                OnPropertyChanged(() => SelectedTargetItem);
            }
        }

        private object m_selectedTargetInstance;

        /// <summary>
        /// Typed as object and raises a change on every set. ReloadCustomizationData sets it to
        /// null along with SelectedTargetItem.
        /// </summary>
        public object SelectedTargetInstance
        {
            get { return m_selectedTargetInstance; }
            set
            {
                m_selectedTargetInstance = value;
                OnPropertyChanged(() => SelectedTargetInstance);
            }
        }

        private IList<RibbonComponentSpec> m_modifiedLocalDefinitions;

        /// <summary>
        /// Created empty on first read. ReloadCustomizationData nulls the field, so the next read
        /// after a reload starts a fresh, empty list.
        /// </summary>
        public IList<RibbonComponentSpec> ModifiedLocalDefinitions
        {
            get {
                if (m_modifiedLocalDefinitions == null)
                    m_modifiedLocalDefinitions = new List<RibbonComponentSpec>();
                return m_modifiedLocalDefinitions; 
            }
        }

        /// <summary>
        /// Sends the "RIBBON REBUILD" key-in to the session; it is static and uses no state of this
        /// view model.
        /// </summary>
        public static void ReloadRibbon()
        {
            Bentley.MstnPlatformNET.Session.Instance.Keyin("RIBBON REBUILD");
        }

        #endregion

        #region Private Methods / properties
        #region Constructors

        /// <summary>
        /// Starts as an empty list, so a binding to ContextOperations sees an empty menu before
        /// PrepareContextOperationsForItem first runs.
        /// </summary>
        private IList<ContextOperation> m_targetContextOperations = new List<ContextOperation>();
        #endregion

        #region Properties
        /// <summary>
        /// Forwards to the parent on every access, so callers always see the parent's current
        /// cache.
        /// </summary>
        public RibbonDefinitionsCache DefinitionsCache
        {
            get
            {
                return m_parentDialogVm.DefinitionsCache;
            }
        }

        /// <summary>
        /// Discards pending reverts, deleted workflows and tracked local edits, rebuilds the source
        /// list, then clears both selections before the target tree is refilled. m_expandedNodes is
        /// left alone, so a snapshot taken by the last ApplyChanges is reapplied inside
        /// LoadTargetItems.
        /// </summary>
        public void ReloadCustomizationData()
        {
            m_workflowsDeleted = null;
            m_revertedItems = null;
            m_modifiedLocalDefinitions = null;

            UpdateSourceComponents();
            SelectedTargetInstance = null;
            SelectedTargetItem = null;
            LoadTargetItems();
        }

        /// <summary>
        /// The owning file's name without directory or extension. It is the prefix for generated
        /// definition names: a file named Custom.dgnlib gives Custom.
        /// </summary>
        public static string OwningFileBaseName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(OwningFile.GetFileName());
            }
        }

        /// <summary>
        /// The active file when it is a GUI dgnlib, otherwise the session's personal dgnlib. It is
        /// re-evaluated on each read, so names built from it follow a change of active file.
        /// </summary>
        public static DgnFile OwningFile
        {
            get
            {
                if (RibbonViewApp.Instance.ActiveFileIsGuiDgnlib)
                {
                    return Session.Instance.GetActiveDgnFile();
                }
                return Session.Instance.GetPersonalDgnlib();
            }
        }

        private IList<RibbonComponentSpec> m_sourceComponents;

        /// <summary>
        /// The getter never returns null; a null field is replaced by a new empty list.
        /// UpdateSourceComponents first sets null and then, if a type matches, a parent list. An
        /// unmatched type therefore shows as empty.
        /// </summary>
        public IList<RibbonComponentSpec> SourceComponents
        {
            get
            {
                if (m_sourceComponents == null)
                {
                    m_sourceComponents = new List<RibbonComponentSpec>();
                }
                return m_sourceComponents;
            }
            set
            {
                m_sourceComponents = value;
                OnPropertyChanged(() => SourceComponents);
            }
        }

        private ObservableCollection<RibbonComponentSpec> m_workflows;

        /// <summary>
        /// Built once, on first read, from the cache's workflow definitions. Definitions whose
        /// VisibilitySpec exists and is not allowed are skipped, as are those for which no spec can
        /// be created. The list is sorted by Label with string.Compare, which is culture-sensitive
        /// and orders a null label first. It is not rebuilt afterwards, and its specs are separate
        /// objects from the ones in the target tree.
        /// </summary>
        public ObservableCollection<RibbonComponentSpec> Workflows
        {
            get
            {
                if (m_workflows == null)
                {
                    List<RibbonComponentSpec> workflows = new List<RibbonComponentSpec>();
                    RibbonDefinitionsCache defCache = DefinitionsCache;

                    foreach (KeyValuePair<string, WorkflowDefinition> def in defCache.WorkflowDefinitions)
                    {
                        WorkflowDefinition workflowDef = def.Value;
                        if (workflowDef.VisibilitySpec != null && !workflowDef.VisibilitySpec.IsAllowed())
                            continue;
                        
                        RibbonComponentSpec workflowItem = RibbonComponentSpec.CreateItemFromDefiniton(workflowDef, defCache, workflowDef.Owner);
                        if(workflowItem != null)
                            workflows.Add(workflowItem);
                    }

                    workflows.Sort((RibbonComponentSpec x, RibbonComponentSpec y) => { return string.Compare(x.Label, y.Label); });

                    m_workflows = new ObservableCollection<RibbonComponentSpec>(workflows);
                }
                return m_workflows;
            }
        }

        /// <summary>
        /// This getter and the pass-throughs that follow return the parent dialog's own list
        /// instances. SourceComponents therefore shares those lists rather than copying them.
        /// </summary>
        public List<RibbonComponentSpec> Tabs
        {
            get { return ParentDialogVm.Tabs; }
        }

        public IList<RibbonComponentSpec> Groups
        {
            get { return ParentDialogVm.Groups; }
        }

        public IList<RibbonComponentSpec> Panels
        {
            get { return ParentDialogVm.Panels; }
        }

        public IList<RibbonComponentSpec> Buttons
        {
            get { return ParentDialogVm.Buttons; }
        }

        public IList<RibbonComponentSpec> SplitButtons
        {
            get { return ParentDialogVm.SplitButtons; }
        }

        public IList<RibbonComponentSpec> DropDownButtons
        {
            get { return ParentDialogVm.DropDownButtons; }
        }

        public IList<RibbonComponentSpec> ToggleButtons
        {
            get { return ParentDialogVm.ToggleButtons; }
        }

        public IList<RibbonComponentSpec> RadioButtons
        {
            get { return ParentDialogVm.RadioButtons; }
        }

        public IList<RibbonComponentSpec> ComboBoxes
        {
            get { return ParentDialogVm.ComboBoxes; }
        }

        public IList<RibbonComponentSpec> MainMenuItems
        {
            get { return ParentDialogVm.MainMenuItems; }
        }

        public IList<RibbonComponentSpec> MainTasks
        {
            get { return ParentDialogVm.MainTasks; }
        }

        public IList<RibbonComponentSpec> Tasks
        {
            get { return ParentDialogVm.Tasks; }
        }

        public IList<RibbonComponentSpec> NamedToolBoxes
        {
            get { return ParentDialogVm.NamedToolBoxes; }
        }

        public IList<RibbonComponentSpec> NamedCommands
        {
            get { return ParentDialogVm.NamedCommands; }
        }

        public IList<RibbonComponentSpec> UserNamedCommands
        {
            get { return ParentDialogVm.UserNamedCommands; }
        }

        public IList<RibbonComponentSpec> ToolBoxes
        {
            get { return ParentDialogVm.ToolBoxes; }
        }

        private IList<RibbonComponentSpec> m_revertedItems;
        /// <summary>
        /// Specs whose saved definitions must be removed because a revert is pending.
        /// CreateCustomWorkflowDefinition, CreateCustomTabDefinition and ApplyChanges add to it
        /// during a save, and RemoveRevertedDefinitions consumes it. ApplyChanges does not clear
        /// it; only ReloadCustomizationData resets it.
        /// </summary>
        public IList<RibbonComponentSpec> RevertedItems
        {
            get
            {
                if (m_revertedItems == null)
                {
                    m_revertedItems = new List<RibbonComponentSpec>();
                }
                return m_revertedItems;
            }
        }

        private IList<RibbonComponentSpec> m_workflowsDeleted;
        /// <summary>
        /// ApplyChanges removes each listed workflow's definition from the customization file after
        /// the tree walk. ReloadCustomizationData resets the list.
        /// </summary>
        public IList<RibbonComponentSpec> DeletedWorkflows
        {
            get
            {
                if (m_workflowsDeleted == null)
                {
                    m_workflowsDeleted = new List<RibbonComponentSpec>();
                }
                return m_workflowsDeleted;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Re-expands nodes that ApplyChanges recorded, matching snapshot entries to children by
        /// Name, level by level. Children without children of their own are skipped, as are deleted
        /// children. Every snapshot entry with a matching name expands the child and recurses with
        /// that entry's sub-list. Example: a snapshot of A containing B expands A and then the B
        /// found under A, but not a B elsewhere. A leaf entry's sub-list is null, which the guard
        /// turns into an immediate return.
        /// </summary>
        private void RestoreNodeExpansion(RibbonComponentSpec parent, IList<ExpandedNodeSpec> expandedNodes)
        {
            if(parent == null || parent.Items == null ||  parent.Items.Count == 0 || expandedNodes == null || expandedNodes.Count == 0)
                return;
            foreach (RibbonComponentSpec child in parent.Items)
            {
                if(child.Items == null || child.Items.Count == 0)
                    continue;

                foreach (ExpandedNodeSpec expandedNode in expandedNodes)
                {
                    if (expandedNode.ItemName == child.Name && !child.IsDeleted)
                    {
                        child.IsExpanded = true;
                        RestoreNodeExpansion(child, expandedNode.Items);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole target tree. For each workflow definition in the cache it creates a
        /// spec, resolves the workflow's tab collection by name, and attaches that collection's
        /// tabs. The workflows are then added under the root in SortPriority order. Unlike
        /// Workflows, no visibility filter is applied here.
        /// </summary>
        private void LoadTargetItems()
        {
            TargetRootItem.Items.Clear();

            RibbonDefinitionsCache defCache = DefinitionsCache;
            List<RibbonComponentSpec> workflows = new List<RibbonComponentSpec>();

            bool tabWorkflowOverridden = false;

            foreach (KeyValuePair<string, WorkflowDefinition> def in defCache.WorkflowDefinitions)
            {
                WorkflowDefinition workflowDef = def.Value;
                RibbonComponentSpec workflowItem =  RibbonComponentSpec.CreateItemFromDefiniton(workflowDef, defCache, workflowDef.Owner);
                // Reset before each lookup because GetTabCollectionByName takes it by reference.
                tabWorkflowOverridden = false;
                RibbonTabCollectionDefinition workflowTabCollectionDef = defCache.GetTabCollectionByName(workflowDef.TabCollectionName, ref tabWorkflowOverridden);

                if (workflowTabCollectionDef != null)
                {
                    IList<RibbonComponentSpec> workflowTabs = LoadTabsForWorkflow(workflowTabCollectionDef.Tabs);
                    // When the workflow's customization flags contain APP_DisableSaveDeleteRevert,
                    // every tab under it is added disabled; otherwise every tab is enabled.
                    bool shouldEnableWorkflow = !RibbonHelper.CustomizationFlagSet(workflowItem.CustomizationFlags, CustomizationProcessingFlags.APP_DisableSaveDeleteRevert);
                    foreach (RibbonComponentSpec workflowTabItem in workflowTabs)
                    {
                        workflowTabItem.IsEnabled = shouldEnableWorkflow;
                        workflowItem.Items.Add(workflowTabItem);
                    }
                }
                workflows.Add(workflowItem);
            }

            // sort tab roots by sortPriority
            IEnumerable<RibbonComponentSpec> sortedWorkflows = (from RibbonComponentSpec item in workflows orderby item.SortPriority select item);
            // The LINQ orderby is a stable sort, so workflows with equal SortPriority keep the
            // cache's enumeration order.
            foreach (RibbonComponentSpec workflow in sortedWorkflows)
            {
                TargetRootItem.Items.Add(workflow);
            }

            // The snapshot is cleared after use, so a later reload that is not preceded by
            // ApplyChanges leaves expansion as the new specs default it.
            if (m_expandedNodes != null && m_expandedNodes.Count > 0)
            {
                RestoreNodeExpansion(TargetRootItem, m_expandedNodes);
                m_expandedNodes.Clear();
            }
        }

        public ObservableCollection<RibbonComponentSpec> TargetItems
        {
            get
            {
                // the HasItems option on the tree is set to false by default until we know we have child items
                // this allows us to load the tree data dynamically
                if (TargetRootItem.Items.Count == 0)
                {
                    // When the cache produces no workflows, the root stays empty and every read
                    // repeats the load.
                    LoadTargetItems();
                }
                return TargetRootItem.Items;
            }
        }

        private RibbonComponentSpec m_selectedWorkflow;

        /// <summary>
        /// When the chosen workflow has no children yet and wraps a WorkflowDefinition, its tabs
        /// are loaded from the named tab collection on first selection. The loaded tabs keep their
        /// default IsEnabled; the APP_DisableSaveDeleteRevert handling of LoadTargetItems is not
        /// applied here. Reassigning the same workflow does nothing and raises no notification.
        /// </summary>
        public RibbonComponentSpec SelectedWorkflow
        {
            get { return m_selectedWorkflow; }
            set
            {
                if (m_selectedWorkflow != value)
                {
                    m_selectedWorkflow = value;
                    if (m_selectedWorkflow != null)
                    {
                        if (m_selectedWorkflow.Items == null || (m_selectedWorkflow.Items != null && m_selectedWorkflow.Items.Count == 0))
                        {
                            WorkflowDefinition workflowDef = (m_selectedWorkflow.RibbonItem as WorkflowDefinition);
                            if (workflowDef != null)
                            {
                                bool tabWorkflowOverridden = false;
                                RibbonTabCollectionDefinition workflowTabCollectionDef = DefinitionsCache.GetTabCollectionByName(workflowDef.TabCollectionName, ref tabWorkflowOverridden);
                                if (workflowTabCollectionDef != null)
                                {
                                    IList<RibbonComponentSpec> workflowTabs = LoadTabsForWorkflow(workflowTabCollectionDef.Tabs);
                                    foreach (RibbonComponentSpec workflowTabItem in workflowTabs)
                                    {
                                        m_selectedWorkflow.Items.Add(workflowTabItem);
                                    }
                                }
                            }
                        }
                        SelectedWorkflowName = m_selectedWorkflow.Name;
                    }
                    OnPropertyChanged(() => SelectedWorkflow);
                }
            }
        }

        private ComponentType m_selectedComponentType;
        /// <summary>
        /// A real change raises the notification and then rebuilds SourceComponents for the new
        /// type. Setting the same instance again does neither.
        /// </summary>
        public ComponentType SelectedComponentType
        {
            get { return m_selectedComponentType; }
            set
            {
                if (value != m_selectedComponentType)
                {
                    m_selectedComponentType = value;
                    OnPropertyChanged(() => SelectedComponentType);
                    UpdateSourceComponents();
                }
            }
        }

        /// <summary>
        /// The private setter raises a change only for a different list instance.
        /// PrepareContextOperationsForItem always builds a new list, so each call notifies.
        /// </summary>
        public IList<ContextOperation> ContextOperations
        {
            get
            {
                return m_targetContextOperations;
            }
            private set
            {
                if (m_targetContextOperations != value)
                {
                    m_targetContextOperations = value;
                    OnPropertyChanged(() => ContextOperations);
                }
            }
        }

        /// <summary>
        /// Points SourceComponents at the parent list for the selected type. With no selection it
        /// defaults to the Buttons entry, writing the field directly, so no SelectedComponentType
        /// change is raised. If even that entry is missing, the list stays empty.
        /// </summary>
        private void UpdateSourceComponents()
        {
            SourceComponents = null;

            if (m_selectedComponentType == null)
            {
                m_selectedComponentType = ComponentTypes.FirstOrDefault(t => t.Label == Bentley.RibbonView.Properties.Resources.RibbonCustomize_Buttons);

                if (m_selectedComponentType == null)
                    return;
            }

            // Branches are tried in order and the first match wins. Header rows and any label not
            // listed here fall through, which leaves the empty list from the first step.
            if (m_selectedComponentType.Label == Resources.RibbonCustomize_Tabs)
            {
                SourceComponents = Tabs;
            }
            else if (m_selectedComponentType.RibbonType == RibbonComponentType.Group)
            {
                SourceComponents = Groups;
            } 
            else if (m_selectedComponentType.RibbonType == RibbonComponentType.Panel) 
            {
                SourceComponents = Panels;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_Buttons)
            {
                SourceComponents = Buttons;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_SplitButtons)
            {
                SourceComponents = SplitButtons;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_DropDownButtons) 
            { 
                SourceComponents = DropDownButtons;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_RadioButtons) 
            {
                SourceComponents = RadioButtons;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_ToggleButtons) 
            {
                SourceComponents = ToggleButtons;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_ComboBoxes) 
            {
                SourceComponents = ComboBoxes;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_NamedToolBoxes) 
            {
                SourceComponents = NamedToolBoxes;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_Tasks) 
            {
                SourceComponents = Tasks;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_MainTasks) 
            {
                SourceComponents = MainTasks;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_ApplicationToolBoxes) 
            {
                SourceComponents = ToolBoxes;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_MenuCustomization) 
            {
                SourceComponents = MainMenuItems;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_NamedCommands) 
            {
                SourceComponents = NamedCommands;
            } 
            else if (m_selectedComponentType.Label == Resources.RibbonCustomize_NamedCommandsUser)
            { 
                SourceComponents = UserNamedCommands;
            }

        }

        /// <summary>
        /// Builds a fresh context menu for the tree's current selection and publishes it through
        /// ContextOperations. The tree is passed as the parameter of Add Workflow; every other
        /// entry gets the selected spec. The direct cast means the tree's selected item must be a
        /// RibbonComponentSpec or null.
        /// </summary>
        internal void PrepareContextOperationsForItem(RadTreeView targetTreeView)
        {
            if (targetTreeView == null)
            {
                return;
            }
            RibbonComponentSpec selectedItem = (RibbonComponentSpec)targetTreeView.SelectedItem;

            IList<ContextOperation> operations = new List<ContextOperation>();
            operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddWorkflow, Command = NewWorkflowCommand, CommandParameter = targetTreeView, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonTabCollectionNew", new Size(16, 16)) });
            // With nothing selected, the menu holds only Add Workflow.
            if(selectedItem != null)
            {
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddTab, Command = NewTabCommand, CommandParameter = selectedItem, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonTabNew", new Size(16, 16)) });
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddGroup, Command = NewGroupCommand, CommandParameter = selectedItem, ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonGroupNew", new Size(16, 16)) });
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddPanel, Command = NewPanelCommand, CommandParameter = selectedItem, ImageSource = NewPanelImageSource });
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddSplitButton, Command = NewSplitButtonCommand, CommandParameter = selectedItem, ImageSource = NewSplitButtonImageSource });
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddButton, Command = NewButtonCommand, CommandParameter = selectedItem, ImageSource = NewButtonImageSource }); 
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddDropDownButton, Command = NewDropDownButtonCommand, CommandParameter = selectedItem, ImageSource = NewDropDownButtonImageSource }); 
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddDropDownMenuItem, Command = NewDropDownMenuItemCommand, CommandParameter = selectedItem, ImageSource = NewDropDownMenuItemImageSource }); 
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_AddDropDownMenu, Command = NewDropDownMenuCommand, CommandParameter = selectedItem, ImageSource = NewDropDownMenuImageSource });
                // Make Local Copy is offered for any non-custom item. A custom item gets it only
                // when it modifies a baseline reference or names a base definition. Example: a
                // brand-new custom group with neither gets no such entry.
                if ((selectedItem.IsCustom && (selectedItem.ModifiesBaselineRef || !string.IsNullOrWhiteSpace(selectedItem.BaseDefinitionName))) || !selectedItem.IsCustom)
                {
                    operations.Add(new ContextOperation() { Header = Resources.LABEL_MakeLocalCopy, Command = ImportLocalCopyCommand, CommandParameter = selectedItem });                    
                }
                operations.Add(new ContextOperation() { IsSeparator = true });

                // The global:: qualification is needed because this class has its own AddCommand
                // property, which would otherwise hide the command class's static method. The
                // spacing submenu appears only for an unlocked panel that wraps a
                // RibbonGroupPanelDefinition of type Buttons. The is test excludes panels held by
                // reference.
                if(selectedItem.RibbonComponentType == RibbonComponentType.Panel &&
                    !global::Bentley.RibbonView.RibbonCustomize.AddCommand.IsTargetContainersContentsLocked(selectedItem)
                    && selectedItem.RibbonItem is RibbonGroupPanelDefinition
                    && (selectedItem.RibbonItem as RibbonGroupPanelDefinition).PanelType == Bentley.MstnPlatformNET.Ribbon.RibbonGroupPanelType.Buttons)
                {
                    ContextOperation setPanelSpacingOper = new ContextOperation() { Header = Resources.LABEL_SetPanelButtonSpacing };
                    if(setPanelSpacingOper != null)
                    {
                        setPanelSpacingOper.ChildOperations = new List<ContextOperation>(4);
                        setPanelSpacingOper.ChildOperations.Add(new ContextOperation() { Header = Resources.LABEL_SetButtonsMarginSpacing, Command = SetButtonHorizontalMarginCommand, CommandParameter = selectedItem });
                        setPanelSpacingOper.ChildOperations.Add(new ContextOperation() { Header = Resources.LABEL_ClearButtonsMarginSpacing, Command = ClearButtonHorizontalMarginCommand, CommandParameter = selectedItem });
                        operations.Add(setPanelSpacingOper);
                    }
                    operations.Add(new ContextOperation() { IsSeparator = true });
                }

                // The button-size submenu offers auto, small, medium and large for unlocked
                // groups, followed by a separator.
                if(selectedItem.RibbonComponentType == RibbonComponentType.Group && 
                    !global::Bentley.RibbonView.RibbonCustomize.AddCommand.IsTargetContainersContentsLocked(selectedItem))
                {
                    ContextOperation buttonsSizeOper = new ContextOperation() { Header = Resources.LABEL_SetButtonSize };
                    if (buttonsSizeOper != null)
                    {
                        buttonsSizeOper.ChildOperations = new List<ContextOperation>(4);
                        buttonsSizeOper.ChildOperations.Add(new ContextOperation() { Header = Resources.LABEL_AutoSizeButtons, Command = AutoSizeButtonsCommand, CommandParameter = selectedItem });
                        buttonsSizeOper.ChildOperations.Add(new ContextOperation() { Header = Resources.LABEL_AllButtonsSmall, Command = AllButtonsSmallCommand, CommandParameter = selectedItem });
                        buttonsSizeOper.ChildOperations.Add(new ContextOperation() { Header = Resources.LABEL_AllButtonsMedium, Command = AllButtonsMediumCommand, CommandParameter = selectedItem });
                        buttonsSizeOper.ChildOperations.Add(new ContextOperation() { Header = Resources.LABEL_AllButtonsLarge, Command = AllButtonsLargeCommand, CommandParameter = selectedItem });
                        operations.Add(buttonsSizeOper);
                    }
                    operations.Add(new ContextOperation() { IsSeparator = true });
                }

                // Rename is hidden only for an item that is deleted and not custom.
                if (selectedItem.IsCustom || !selectedItem.IsDeleted)
                {
                    operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_Rename, Command = RenameCommand, CommandParameter = selectedItem });
                }

                // IsRevertable decides between Remove and Revert, so exactly one of the two is
                // always in the menu.
                if (!selectedItem.IsRevertable)
                {
                    operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_Remove, Command = DeleteCommand, CommandParameter = selectedItem, ImageSource = ImageCacher.GetImageByIconNameAndSize("Delete", new Size(16, 16)) });
                }
                
                
                if (selectedItem.IsRevertable)
                {
                    operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_Revert, Command = RevertCommand, CommandParameter = selectedItem });
                }


                // Move Up and Move Down are appended for any selection; whether a move is possible
                // is left to the commands.
                operations.Add(new ContextOperation() { IsSeparator = true });
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_MoveUp, Command = MoveUpCommand, CommandParameter = selectedItem });
                operations.Add(new ContextOperation() { Header = Resources.RibbonCustomize_MoveDown, Command = MoveDownCommand, CommandParameter = selectedItem });
            }

            ContextOperations = operations;
        }

        /// <summary>
        /// Turns a tab collection's tabs into tree specs, ordered by SortPriority. Each tab is
        /// resolved to its definition through the cache, and tabs that cannot be resolved are
        /// skipped. A tab held by RibbonTabReference passes the reference's owner as an extra
        /// argument. AddGroupsToTab then fills each tab spec's groups.
        /// </summary>
        private List<RibbonComponentSpec> LoadTabsForWorkflow(List<IRibbonTab> workflowTabs)
        {
            List<RibbonComponentSpec> tabs = new List<RibbonComponentSpec>();
            RibbonDefinitionsCache defCache = DefinitionsCache;
            var orderedTabs = from tab in workflowTabs orderby tab.SortPriority select tab;
            foreach (IRibbonTab tab in orderedTabs)
            {
                RibbonTabDefinition tabDef = RibbonHelper.GetTabDefinitionFromIRibbonTab(tab, defCache);
                if(tabDef != null) 
                {
                    RibbonComponentSpec tabItem = RibbonComponentSpec.CreateItemFromDefiniton(tabDef, defCache, tabDef.Owner, ((tab is RibbonTabReference)?tab.Owner:null));
                    OptionsWindowViewModel.AddGroupsToTab(tabDef, tabItem, defCache);
                    tabs.Add(tabItem);
                }
            }
            return tabs;
        }

        /// <summary>
        /// Returns proposedName unchanged when the list is empty or holds no exact, case-sensitive
        /// match. Otherwise it appends 1, 2 and so on to the original name until it finds a free
        /// one. Example: with A and A1 taken, A becomes A2, not A12. No separator is inserted
        /// before the number.
        /// </summary>
        internal static string GetUniqueName(List<string> existingItemNames, string proposedName)
        {
            if (existingItemNames.Count > 0)
            {
                string nameBase = proposedName;
                int postfix = 1;
                while (true)
                {
                    bool matchFound = false;
                    foreach (string name in existingItemNames)
                    {
                        if (name.Equals(proposedName))
                        {
                            matchFound = true;
                            break;
                        }
                    }

                    if (!matchFound)
                        break;

                    // append a post fix count in case the name already exists
                    proposedName = string.Format("{0}{1}", nameBase, postfix.ToString());
                    ++postfix;
                }
            }
            return proposedName;
        }

        /// <summary>
        /// Replaces spaces, angle brackets and both quote characters with underscores; dots are
        /// kept. It then makes the result unique among the owning file's existing names for the
        /// given class. Example: My Tab becomes My_Tab, and My_Tab1 if My_Tab exists. When there is
        /// no owning file or no data host for it, the cleaned name is returned unchecked.
        /// </summary>
        internal static string BuildUniqueName(string proposedName, string className)
        {
            string defName = proposedName.Replace(' ', '_');

            defName = defName.Replace('>', '_');
            defName = defName.Replace('<', '_');
            defName = defName.Replace('"', '_');
            defName = defName.Replace('\'', '_');

            if (OwningFile != null)
            {
                // The false argument asks for an existing host; a null result ends with the
                // cleaned but unchecked name.
                RibbonDataHost host = RibbonDataHost.GetForFile(OwningFile, false);
                if (host == null)
                    return defName;

                List<string> existingItems = host.RetrieveAvailableItemNames(className);
                defName = GetUniqueName(existingItems, defName);
            }
            return defName;
        }


        /// <summary>
        /// The name is the owning file's base name, a dot and the label; with base Custom and label
        /// Draw this gives Custom.Draw. Uniqueness is checked against TabCollection names because
        /// CreateCustomWorkflowDefinition gives the workflow and its tab collection the same name.
        /// </summary>
        internal static string BuildUniqueCustomWorkflowDefinitionName(string inName)
        {
            string proposedName = string.Format("{0}.{1}", OwningFileBaseName, inName);
            return BuildUniqueName(proposedName, "TabCollection");
        }

        internal static string BuildUniqueCustomTabDefinitionName(string inName)
        {
            string proposedName = string.Format("{0}.{1}", OwningFileBaseName, inName);
            return BuildUniqueName(proposedName, "Tab");
        }

        /// <summary>
        /// When the parent tab name already begins with the owning file's base name, it becomes the
        /// prefix on its own. Example with base Custom: parent Custom.Draw and label Lines give
        /// Custom.Draw.Lines, while parent Drawing gives Custom.Drawing.Lines. The test is a plain
        /// StartsWith, with no dot required after the base.
        /// </summary>
        internal static string BuildUniqueCustomGroupDefinitionName(string inName, string parentTabName)
        {
            string proposedName;
            if (parentTabName.StartsWith(OwningFileBaseName))
            {
                proposedName = string.Format("{0}.{1}", parentTabName, inName);
            }
            else
            {
                proposedName = string.Format("{0}.{1}.{2}", OwningFileBaseName, parentTabName, inName);
            }

            return BuildUniqueName(proposedName, "Group");
        }

        /// <summary>
        /// Uses the item's label when it has a non-blank one, otherwise its Name, with the same
        /// prefix rule as group names. Uniqueness is checked within the item's own ECClassName.
        /// </summary>
        internal static string BuildUniqueCustomGroupItemDefinitionName(RibbonItem ribbonItem, string parentGroupName)
        {
            string proposedName;
            string baseName = ribbonItem.Name;
            if (ribbonItem is ISupportsLabel)
            {
                ISupportsLabel labelable = ribbonItem as ISupportsLabel;
                if (!string.IsNullOrWhiteSpace(labelable.Label))
                {
                    baseName = labelable.Label;
                }
            }


            if (parentGroupName.StartsWith(OwningFileBaseName))
            {
                proposedName = string.Format("{0}.{1}", parentGroupName, baseName);
            }
            else
            {
                proposedName = string.Format("{0}.{1}.{2}", OwningFileBaseName, parentGroupName, baseName);
            }

            return BuildUniqueName(proposedName, ribbonItem.ECClassName);
        }

        /// <summary>
        /// Builds the group definition written for a group spec, or returns null when a pending
        /// revert leaves nothing of the group to save; SaveDirtyGroup then removes the original
        /// definition. A task-container group comes straight from its data-tree node, and its
        /// children are ignored. A read-only referenced group keeps its name and its own
        /// SortPriority. Any other group gets either its existing name or a new unique name, plus
        /// the passed priority.
        /// </summary>
        private RibbonGroupDefinition CreateCustomGroupDefinition(RibbonComponentSpec parentTabItem, RibbonComponentSpec groupRibbonItem, double groupPriority)
        {
            RibbonGroupDefinition group = null;
            if (RibbonComponentSpec.IsXDataTreeToolContainer(groupRibbonItem.RibbonComponentType))
            {
                group = RibbonHelper.CreateTaskContainerGroupDefinition(groupRibbonItem.XDataTreeViewModelNode.DataTreeNode, RibbonButtonSize.Small, "TG", groupPriority);
                return group;
            }

            string adjustedGroupName;
            // A read-only referenced group is rewritten under its own name, which is why it keeps
            // the spec's SortPriority instead of groupPriority.
            if (groupRibbonItem.IsItemSpecifiedByReference && groupRibbonItem.IsReadOnly)
            {
                group = new RibbonGroupDefinition(groupRibbonItem.Name);
                if(groupRibbonItem.RibbonItem != null)
                    group.CopyProperties(groupRibbonItem.RibbonItem, false);
                adjustedGroupName = groupRibbonItem.Name;
                group.Label = groupRibbonItem.Label;
                group.SortPriority = groupRibbonItem.SortPriority;
            }
            else
            {
                // A referenced group that is not being imported as a local copy keeps its name,
                // unless it has dirty children and its owner is read-only. In that case the old
                // name becomes the base definition and a new unique name is made, so the edits go
                // into a separate definition.
                if (groupRibbonItem.IsItemSpecifiedByReference && !groupRibbonItem.ImportLocalCopy)
                {
                    // don't rewrite definition if its not needed
                    if(groupRibbonItem.IsCustom && groupRibbonItem.RevertPending)
                    {
                        // Returns null unless at least one child is custom and not itself
                        // reverting. Example: a group whose only custom children are all pending
                        // revert yields null.
                        bool defNeedsToBeSaved = true;
                        foreach (var item in groupRibbonItem.Items)
                        {
                            if (!item.RevertPending && item.IsCustom)
                            {
                                defNeedsToBeSaved = false; break;
                            }
                        }
                        if (defNeedsToBeSaved)
                            return null;
                    }

                    adjustedGroupName = groupRibbonItem.Name;

                    if (groupRibbonItem.HasDirtyChildren && groupRibbonItem.RibbonItem != null  && groupRibbonItem.RibbonItem.Owner != null 
                        && groupRibbonItem.RibbonItem.Owner.IsReadOnly)
                    {
                        groupRibbonItem.BaseDefinitionName = groupRibbonItem.Name;
                        adjustedGroupName = BuildUniqueCustomGroupDefinitionName(groupRibbonItem.Label, parentTabItem.Name);
                    }
                }
                else
                {
                    adjustedGroupName = BuildUniqueCustomGroupDefinitionName(groupRibbonItem.Label, parentTabItem.Name);
                }
                group = new RibbonGroupDefinition(adjustedGroupName);
                if (groupRibbonItem.RibbonItem != null)
                    group.CopyProperties(groupRibbonItem.RibbonItem, false);
                group.Label = groupRibbonItem.Label;
                group.SortPriority = groupPriority;
                if(!string.IsNullOrWhiteSpace(groupRibbonItem.BaseDefinitionName))
                {
                    group.BaseGroup = groupRibbonItem.BaseDefinitionName;                    
                }
            }
            // Every path except the task-container one ends with PanelType set to Buttons.
            group.PanelType = ResizePanelType.Buttons;
            double sortPriority = 0;
            int numItems = groupRibbonItem.Items.Count;

            double endPriority = 0;
            double deltaPriority = 1000;
            // The counter starts at 1, so custom items before any unchanged baseline item never
            // call GetSequentialAddInfo. They get the default step: 1000, 2000 and so on.
            int numSequentialItemsToAdd = 1;

            for (int j = 0; j < numItems; j++)
            {
                RibbonComponentSpec componentRibbonItem = groupRibbonItem.Items[j];
                // An unchanged baseline item is not written here. Its priority becomes the anchor
                // for the items that follow, and the counter reset forces a new gap calculation
                // for the next run of changed items.
                if (!componentRibbonItem.IsDirty && !componentRibbonItem.IsCustom)
                {
                    sortPriority = componentRibbonItem.SortPriority;
                    numSequentialItemsToAdd = 0;
                    continue;
                }
                else if (componentRibbonItem.RevertPending)
                {
                    // A deleted item with a pending revert is passed through as a reference at its
                    // own priority. Other reverting items are dropped, and both cases move the
                    // anchor.
                    if (componentRibbonItem.IsDeleted)
                    {
                        IRibbonItem ribbonItem = CreateItemReference(componentRibbonItem.RibbonItem, componentRibbonItem.SortPriority);
                        if (ribbonItem != null)
                        {
                            // item is not rewritten by this customization group definition
                            // but it is reverted, passthrough as a reference
                            group.Items.Add(ribbonItem);
                        }
                    }
                    sortPriority = componentRibbonItem.SortPriority;
                    continue;
                }

                // The gap is computed once per run of changed items that follows an unchanged
                // baseline item, and is reused for the rest of that run.
                if (numSequentialItemsToAdd == 0)
                {
                    GetSequentialAddInfo(out numSequentialItemsToAdd, out endPriority, out deltaPriority, groupRibbonItem.Items, j + 1, sortPriority);
                }

                // Each written item advances one step past the anchor, so a run fits strictly
                // between the baseline items around it.
                sortPriority += deltaPriority;
                bool writeDefinitionForItem = componentRibbonItem.NeedsDefinitionWritten();
                IRibbonItem item = GetGroupItemToAdd(componentRibbonItem, sortPriority, adjustedGroupName, writeDefinitionForItem, DefinitionsCache);
                if (item != null)
                {
                    group.Items.Add(item);
                }
            }

            return group;
        }

        /// <summary>
        /// The reference is named after the tab and placed at the given priority, with the access
        /// text copied when the wrapped item supports one. A deleted tab gets DELETE match
        /// processing and any other tab gets CONCATENATE.
        /// </summary>
        private RibbonTabReference CreateTabRef(RibbonComponentSpec tabRibbonItem, double sortPriority)
        {
            RibbonTabReference tabRef = new RibbonTabReference(tabRibbonItem.Name);            
            tabRef.SortPriority = sortPriority;
            ISupportsAccessText tabAccessText = tabRibbonItem.RibbonItem as ISupportsAccessText;
            if(tabAccessText != null)
            {
                tabRef.AccessText = tabAccessText.AccessText;
            }
            if (tabRibbonItem.IsDeleted)
            {
                tabRef.MatchProcessing = ReferenceMatchProcessingType.DELETE;
            }
            else
            {
                tabRef.MatchProcessing = ReferenceMatchProcessingType.CONCATENATE;
            }
            return tabRef;
        }

        /// <summary>
        /// Produces, through the two ref arguments, the workflow definition and tab collection that
        /// SaveDirtyWorkflow writes. Both stay null when the spec does not wrap a
        /// WorkflowDefinition. A workflow with no tab collection, or a custom one that does not
        /// modify a baseline container, is cloned under its own name and gets a new collection. A
        /// baseline workflow that is deleted gets a DELETE clone; one that is kept gets a
        /// collection that reuses the existing collection name.
        /// </summary>
        private void CreateCustomWorkflowDefinition(ref WorkflowDefinition customWorkflowDef, ref RibbonTabCollectionDefinition customTabCollectionDef, RibbonComponentSpec workflowItem, DgnFileRibbonItemOwner owner, double priority)
        {
            WorkflowDefinition workflowDef = (workflowItem.RibbonItem as WorkflowDefinition);
            if (workflowDef == null)
                return;

            int numTabs = workflowItem.Items.Count;

            // Here the cloned workflow and its tab collection share one name. A persisted custom
            // workflow keeps its name; any other gets a unique name built from its label.
            if (workflowDef.TabCollectionName == null || (workflowItem.IsCustom && !workflowItem.ModifiesBaselineContainer))
            {
                string adjustedWflowName;
                if (workflowItem.IsPersistedCustomComponent)
                {
                    adjustedWflowName = workflowDef.Name;
                }
                else
                {
                    adjustedWflowName = BuildUniqueCustomWorkflowDefinitionName(workflowDef.Label);
                }
                customWorkflowDef = (WorkflowDefinition)workflowDef.Clone();
                customWorkflowDef.Name = adjustedWflowName;
                customWorkflowDef.TabCollectionName = adjustedWflowName;
                customWorkflowDef.SortPriority = priority;
                // With no tabs, the tab collection of that name is removed from the owner and only
                // the workflow clone is returned, so nothing is written for tabs.
                if (numTabs == 0)
                {
                    // mark tab collection for deletion
                    RibbonTabCollectionDefinition deleteTabCollectionDef =
                          new RibbonTabCollectionDefinition(adjustedWflowName);
                    if (deleteTabCollectionDef != null)
                        deleteTabCollectionDef.RemoveDefinition(owner);
                    return;
                }

                customTabCollectionDef = new RibbonTabCollectionDefinition(adjustedWflowName);
                customTabCollectionDef.Label = customWorkflowDef.Label;
                // A new tab collection always gets SortPriority 100, whatever the workflow's
                // priority.
                customTabCollectionDef.SortPriority = 100;
            }
            else
            {
                // A deleted baseline workflow is written only as a DELETE clone; its tabs are not
                // processed.
                if (workflowItem.IsDeleted)
                {
                    customWorkflowDef = (WorkflowDefinition)workflowDef.Clone();
                    customWorkflowDef.MatchProcessing = DefinitionMatchProcessingType.DELETE;
                    return;
                }

                customTabCollectionDef = new RibbonTabCollectionDefinition(workflowDef.TabCollectionName);
                // The label here is the collection name, not the workflow label.
                customTabCollectionDef.Label = workflowDef.TabCollectionName;
                customTabCollectionDef.SortPriority = priority;
            }

            double sortPriority = 0;
            int numItems = workflowItem.Items.Count;

            double endPriority = 0;
            double deltaPriority = 1000;
            int numSequentialItemsToAdd = 1;

            for (int i = 0; i < numItems; i++)
            {
                RibbonComponentSpec tabRibbonItem = workflowItem.Items[i];

                if (!tabRibbonItem.IsCustom && (tabRibbonItem.RibbonItem != null) && !tabRibbonItem.IsDirty)
                {
                    // if for some reason we have more than one item sequentially unchanges (but not custom) we need to handle
                    // that logic here so that number of priority steps don't results in same priority for multiple items
                    sortPriority = tabRibbonItem.SortPriority;
                    numSequentialItemsToAdd = 0;
                    continue;
                }
                else if(tabRibbonItem.RevertPending)
                {
                    // Revert operation pending, the item was saved in workflow and/or one of its children was.
                    if (tabRibbonItem.IsDeleted)
                    {
                        // A deleted non-custom tab becomes a DELETE reference at its own priority.
                        // A deleted custom tab is simply left out.
                        if (!tabRibbonItem.IsCustom)
                        {
                            // item is not custom and not saved to workflow def, process as a deleted reference
                            RibbonTabReference tabRef = CreateTabRef(tabRibbonItem, tabRibbonItem.SortPriority);
                            if (tabRef != null)
                                customTabCollectionDef.Tabs.Add(tabRef);
                        }
                        continue;
                    }

                    // A kept tab with a pending revert is not written; it is queued so
                    // RemoveRevertedDefinitions deletes its saved definition afterwards.
                    RevertedItems.Add(tabRibbonItem);
                    continue;
                }

                if (numSequentialItemsToAdd == 0)
                    GetSequentialAddInfo(out numSequentialItemsToAdd,  out endPriority,  out deltaPriority, workflowItem.Items, i + 1, sortPriority);

                sortPriority += deltaPriority;

                // A tab that needs only its reference updated, or whose flags include
                // APP_DisableSaveDeleteRevert, is written as a reference. Any other tab gets a
                // full definition from CreateCustomTabDefinition.
                if (tabRibbonItem.OnlyItemReferenceUpdateRequired() || RibbonHelper.CustomizationFlagSet(tabRibbonItem.CustomizationFlags, CustomizationProcessingFlags.APP_DisableSaveDeleteRevert))
                {
                    RibbonTabReference tabRef = CreateTabRef(tabRibbonItem, sortPriority);
                    if(tabRef != null)
                        customTabCollectionDef.Tabs.Add(tabRef);
                }
                else
                {
                    RibbonTabDefinition tabDef = CreateCustomTabDefinition(tabRibbonItem, owner, sortPriority);
                    if (tabDef != null)
                    {
                        customTabCollectionDef.Tabs.Add(tabDef);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the workflow definition and then the tab collection. The collection is also
        /// exported through SaveToXml, which does something only when its configuration variable is
        /// defined. Returns true when either was built. IsDirty is cleared only when a workflow
        /// definition was built, and the SaveDefinition results are not checked.
        /// </summary>
        private bool SaveDirtyWorkflow(RibbonComponentSpec workflowItem, DgnFileRibbonItemOwner owner, double priority)
        {
            bool saved = false;
            RibbonTabCollectionDefinition customTabCollectionDef = null;
            WorkflowDefinition customWorkflowDef = null;
            CreateCustomWorkflowDefinition(ref customWorkflowDef, ref customTabCollectionDef, workflowItem, owner, priority);
            if (customWorkflowDef != null)
            {
                customWorkflowDef.SaveDefinition(owner);
                workflowItem.IsDirty = false;
                saved = true;
            }
            if (customTabCollectionDef != null)
            {
                customTabCollectionDef.SaveDefinition(owner);
                SaveToXml(customTabCollectionDef);
                saved = true;
            }

            return saved;
        }

        /// <summary>
        /// Saves one tab directly under the given owner at the tab's own priority. For a custom
        /// tab, ModifiesBaselineContainer decides the last argument; for any other tab it is always
        /// true.
        /// </summary>
        private bool SaveDirtyTab(RibbonComponentSpec tabRibbonItem, DgnFileRibbonItemOwner owner)
        {
            double sortPriority = tabRibbonItem.SortPriority;

            if (tabRibbonItem.IsCustom)
            {
                RibbonTabDefinition tabDef = CreateCustomTabDefinition(tabRibbonItem, owner, sortPriority, tabRibbonItem.ModifiesBaselineContainer);
                if (tabDef != null)
                {
                    tabDef.SaveDefinition(owner);
                    tabRibbonItem.IsDirty = false;
                    return true;
                }
            }
            else
            {
                // This is a flag passed to CreateCustomTabDefinition to handle the case of one of a tab's child groups
                // being levied locally from another dgnlib and overridden
                RibbonTabDefinition tabDef = CreateCustomTabDefinition(tabRibbonItem, owner, sortPriority, true);
                if(tabDef != null)
                {
                    tabDef.SaveDefinition(owner);
                    tabRibbonItem.IsDirty = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renumbers a drop-down's children 1000, 2000, 3000 and so on, depth first, restarting at
        /// 1000 at each level. Children with neither a menu-item source nor a RibbonItem do not use
        /// up a number.
        /// </summary>
        private static void UpdateDropDownSortPriorityRecursive(RibbonComponentSpec componentRibbonItem)
        {
            double sortPriority = 1000;
            foreach (RibbonComponentSpec childItem in componentRibbonItem.Items)
            {
                if (childItem.Items.Count > 0)
                {
                    UpdateDropDownSortPriorityRecursive(childItem);
                }
                IMenuItemDefinition menuDef = childItem.Source as IMenuItemDefinition;
                if (menuDef != null)
                {
                    if(!menuDef.IsSubMenu)
                    {
                        RibbonMenuItemDefinition r = childItem.Source as RibbonMenuItemDefinition;
                        // Separator status is derived from the label: an ordinary menu item whose
                        // label is exactly "-" becomes a separator, and any other label clears it.
                        r.IsSeparator = (menuDef.Label == "-");
                    }
                    menuDef.SortPriority = sortPriority;                    
                    sortPriority += 1000;
                }
                else if(childItem.RibbonItem != null)
                {
                    childItem.RibbonItem.SortPriority = sortPriority;
                    sortPriority += 1000;
                }
            }
        }

        /// <summary>
        /// Saves the changed items inside a group whose own definition is not rewritten. Items that
        /// are neither dirty nor have dirty children are left alone. Returns true when at least one
        /// SaveDefinition call reports success.
        /// </summary>
        private bool SaveDirtyGroupItemDefinitions(RibbonComponentSpec ribbonGroupSpec, DgnFileRibbonItemOwner owner)
        {
            bool saved = false;
            bool wasOverridden;
            for (int i = 0; i < ribbonGroupSpec.Items.Count; i++)
            {
                RibbonComponentSpec componentRibbonItem = ribbonGroupSpec.Items[i];
                if (componentRibbonItem.IsDirty || componentRibbonItem.HasDirtyChildren)
                {
                    wasOverridden = false;
                    if (componentRibbonItem.RibbonComponentType == RibbonComponentType.Panel)
                    {
                        // A panel held by reference is resolved to its definition through the
                        // cache. Other non-definition items, and references the cache cannot
                        // resolve, are skipped.
                        RibbonGroupPanelDefinition panelDef = (componentRibbonItem.RibbonItem as RibbonGroupPanelDefinition);
                        if (panelDef == null)
                        {
                            if (!(componentRibbonItem.RibbonItem is RibbonGroupPanelReference))
                                continue;

                            panelDef = DefinitionsCache.GetRibbonGroupPanelByRef(componentRibbonItem.RibbonItem as RibbonGroupPanelReference, ref wasOverridden);

                            if (panelDef == null)
                                continue;
                        }
                        // A clean panel with dirty children recurses into its own children; a
                        // dirty panel has its item list rebuilt and saved.
                        if (!componentRibbonItem.IsDirty)
                        {
                            if (SaveDirtyGroupItemDefinitions(componentRibbonItem, owner))
                                saved = true;
                        }
                        else
                        {
                            // The rebuilt children are numbered 1000, 2000 and so on. A step is
                            // used only when an item was produced, and the outer group's name is
                            // passed as the parent name.
                            panelDef.Items.Clear();

                            IRibbonItem item = null;

                            double sortPriority = 1000;
                            foreach (var childItem in componentRibbonItem.Items)
                            {
                                item = GetGroupItemToAdd(childItem, sortPriority, ribbonGroupSpec.Name, childItem.NeedsDefinitionWritten(), DefinitionsCache);
                                if (item != null)
                                {
                                    panelDef.Items.Add(item);
                                    sortPriority += 1000;
                                }
                            }

                            if (panelDef.SaveDefinition(owner))
                                saved = true;
                        }
                    }
                    else
                    {
                        RibbonItem ribbonItem = componentRibbonItem.RibbonItem as RibbonItem;

                        // Drop-down containers are renumbered before they are saved, so the saved
                        // order matches the tree.
                        if (ribbonItem is ISupportsDropDownContainerDefinition)
                            UpdateDropDownSortPriorityRecursive(componentRibbonItem);

                        if (ribbonItem.SaveDefinition(owner))
                            saved = true;
                    }
                }
            }

            return saved;
        }

        /// <summary>
        /// Writes one group at its own priority, with its parent as the parent tab. IsDirty is
        /// cleared only when the write or removal reports success.
        /// </summary>
        private bool SaveDirtyGroup(RibbonComponentSpec groupRibbonItem, DgnFileRibbonItemOwner owner)
        {
            double sortPriority = groupRibbonItem.SortPriority;
            RibbonGroupDefinition group = CreateCustomGroupDefinition(groupRibbonItem.Parent, groupRibbonItem, sortPriority);

            if (group == null)
            {
                // A null result means a pending revert left nothing of the group to keep, so the
                // group's original definition is removed from this owner.
                RibbonGroupDefinition origGroup = (groupRibbonItem.RibbonItem as RibbonGroupDefinition);
                if(origGroup != null && Bentley.DgnPlatformNET.StatusInt.Success == origGroup.RemoveDefinition(owner))
                {
                    groupRibbonItem.IsDirty = false;
                    return true;
                }
                return false;
            }

            if (group.SaveDefinition(owner))
            {
                groupRibbonItem.IsDirty = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the field so an empty run does not create the list. Each reverted spec's
        /// definition is removed from its own DefinitionItemOwner, not from the customization file.
        /// </summary>
        private void RemoveRevertedDefinitions()
        {
            if (m_revertedItems == null)
                return;

            RibbonItem baselineItem;
            foreach (RibbonComponentSpec item in RevertedItems)
            {
                baselineItem = item.RibbonItem as RibbonItem;
                if (baselineItem != null)
                {
                    baselineItem.RemoveDefinition(item.DefinitionItemOwner);
                }
            }
        }

        /// <summary>
        /// Records the names of expanded children, recursing into each expanded child. Children of
        /// a collapsed node are not recorded even if they are expanded. A leaf gets no Items list,
        /// and RestoreNodeExpansion treats that as having nothing below it.
        /// </summary>
        private void SaveExpandedTreeNodes(RibbonComponentSpec parent, IList<ExpandedNodeSpec> expandedNodes)
        {
            ExpandedNodeSpec expandedNode;
            foreach (RibbonComponentSpec child in parent.Items)
            {
                if (child.IsExpanded)
                {
                    expandedNode = new ExpandedNodeSpec() { ItemName = child.Name };
                    if (child.Items != null && child.Items.Count > 0)
                    {
                        expandedNode.Items = new List<ExpandedNodeSpec>(child.Items.Count);
                        SaveExpandedTreeNodes(child, expandedNode.Items);
                    }
                    expandedNodes.Add(expandedNode);
                }
            }
        }

        /// <summary>
        /// This method is primarily to write the RibbonCustomization definitions to the properly .dgnlib.
        /// </summary>
        public void ApplyChanges()
        {
            // Keep track of the open nodes so we can restore their expansion
            if (m_expandedNodes == null)
            {
                m_expandedNodes = new List<ExpandedNodeSpec>(TargetRootItem.Items.Count);
            }
            else
            {
                m_expandedNodes.Clear();
            }
            // The snapshot is taken before the file checks below, so it is kept even when nothing
            // can be written. The next LoadTargetItems restores it.
            SaveExpandedTreeNodes(TargetRootItem, m_expandedNodes);

            // Nothing is written without a customization file. Each top-level workflow is then
            // processed in order: a clean one is skipped and becomes the priority anchor, a dirty
            // one is written as a whole, and one with only dirty children is handled tab by tab
            // and group by group.
            DgnFile dgnFile = RibbonViewApp.Instance.RibbonCustomizationsFile;
            if(dgnFile == null)
                return;

            // Holds the file's original read-only state, filled in by MakeDgnlibWriteable and
            // handed back to MakeDgnlibReadOnly at the end. A GUI dgnlib that is the active file
            // skips both calls.
            bool dgnlibWasReadOnly = true;
            
            if(!RibbonViewApp.Instance.ActiveFileIsGuiDgnlib && StatusInt.Success != (StatusInt)Session.Instance.MakeDgnlibWriteable(ref dgnlibWasReadOnly, dgnFile))
                return;
            
            RibbonDataHost host = RibbonDataHost.GetForFile(dgnFile, false);
            // Every save and removal in the walk below uses this owner, except
            // RemoveRevertedDefinitions, which uses each spec's own owner.
            DgnFileRibbonItemOwner dgnFileOwner = DgnFileRibbonItemOwner.Create(dgnFile);

            double sortPriority = 0;
            int numItems = TargetRootItem.Items.Count;

            double endPriority = 0;
            double deltaPriority = 1000;
            int numSequentialItemsToAdd = 1;

            for (int i = 0; i < numItems; i++)
            {
                RibbonComponentSpec workflowItem = TargetRootItem.Items[i];
                if (!workflowItem.IsDirty && !workflowItem.HasDirtyChildren)
                {
                    sortPriority = workflowItem.SortPriority;
                    numSequentialItemsToAdd = 0;
                    continue;
                }
                else if (workflowItem.RevertPending)
                {
                    // A deleted workflow with a pending revert is queued for removal and moves the
                    // anchor. A kept one with a pending revert is skipped and leaves the anchor
                    // unchanged.
                    if (workflowItem.IsDeleted)
                    {
                        RevertedItems.Add(workflowItem);
                        sortPriority = workflowItem.SortPriority;
                    }
                    continue;
                }

                if (numSequentialItemsToAdd == 0)
                {
                    GetSequentialAddInfo(out numSequentialItemsToAdd, out endPriority, out deltaPriority, TargetRootItem.Items, i + 1, sortPriority);
                }

                // Only a dirty workflow takes a priority step. A workflow with only dirty children
                // is processed under its existing SortPriority.
                if (workflowItem.IsDirty)
                {
                    sortPriority += deltaPriority;
                    SaveDirtyWorkflow(workflowItem, dgnFileOwner, sortPriority);
                }
                else
                {
                    // Tab processing
                    sortPriority = workflowItem.SortPriority;
                    // Set when a group is held by reference, has dirty children, and its
                    // definition owner is missing or read-only. Its edits cannot go into that
                    // owner, so the whole tab is rewritten instead.
                    bool hasOverriddenReadOnlyChildGroup;
                    foreach (RibbonComponentSpec tabRibbonItem in workflowItem.Items)
                    {
                        hasOverriddenReadOnlyChildGroup = false;
                        foreach (RibbonComponentSpec groupItem in tabRibbonItem.Items)
                        {
                            if (groupItem.HasDirtyChildren && groupItem.IsItemSpecifiedByReference)
                            {
                                if (groupItem.DefinitionItemOwner == null || groupItem.DefinitionItemOwner.IsReadOnly)
                                {
                                    hasOverriddenReadOnlyChildGroup = true;
                                }
                            }
                        }

                        // A rewritten tab already includes its groups, so its groups are not also
                        // saved one by one.
                        if (tabRibbonItem.IsDirty || hasOverriddenReadOnlyChildGroup)
                        {
                            SaveDirtyTab(tabRibbonItem, dgnFileOwner);
                            continue;
                        }
                        else if(!tabRibbonItem.HasDirtyChildren)
                        {
                            // non custom tab processing
                            continue;
                        }

                        // Group processing

                        foreach (RibbonComponentSpec groupRibbonItem in tabRibbonItem.Items)
                        {
                            // A dirty group is rewritten whole. A group with only dirty children
                            // has just those children saved.
                            if (groupRibbonItem.IsDirty)
                            {
                                SaveDirtyGroup(groupRibbonItem, dgnFileOwner);
                            }
                            else if (groupRibbonItem.HasDirtyChildren)
                            {
                                SaveDirtyGroupItemDefinitions(groupRibbonItem, dgnFileOwner);
                            }
                        }
                    }
                }
            }

            // Removals come after all writes, so the reverted items queued during the walk are
            // included.
            RemoveRevertedDefinitions();

            foreach (RibbonComponentSpec item in DeletedWorkflows)
            {
                WorkflowDefinition baselineItem = item.RibbonItem as WorkflowDefinition;
                if (baselineItem != null)
                {
                    baselineItem.RemoveDefinition(dgnFileOwner);
                }
            }

            // Restores the file's original read-only state, using the value saved when it was made
            // writeable.
            if(!RibbonViewApp.Instance.ActiveFileIsGuiDgnlib)
                Session.Instance.MakeDgnlibReadOnly(dgnFile, dgnlibWasReadOnly);
        }

        /// <summary>
        /// The reference copies the group's properties and takes the given priority. The label
        /// override is set only when the source group definition's flags allow label alteration. A
        /// deleted group gets DELETE match processing and any other group gets CONCATENATE.
        /// </summary>
        private RibbonGroupReference CreateGroupRef(RibbonComponentSpec groupItem, double sortPriority)
        {
            RibbonGroupReference group = new RibbonGroupReference(groupItem.Name);
            RibbonGroupDefinition groupDef = groupItem.Source as RibbonGroupDefinition;

            group.CopyProperties(groupItem.RibbonItem, false);
            group.SortPriority = sortPriority;

            if (groupDef != null && RibbonHelper.CustomizationFlagSet(groupDef.CustomizationFlags, CustomizationProcessingFlags.APP_AllowGroupLabelAlteration))
            {
                group.OverrideLabel = groupDef.Label;
            }

            if (groupItem.IsDeleted)
            {
                group.MatchProcessing = ReferenceMatchProcessingType.DELETE;
            }
            else
            {
                group.MatchProcessing = ReferenceMatchProcessingType.CONCATENATE;
            }
            return group;
        }

        // Get the RibbonComponentSpec that represents the tab to write out, we are mostly concerned with the sortPriority as we walk the spec list building a tab collection def
        internal static void GetSequentialAddInfo(out int numSequentialItemsToAdd, out double endPriority, out double deltaPriority, IList<RibbonComponentSpec> components, int startIndex, double previousItemPriority)
        {
            // Sizes the priority gap for a run of changed items that starts just after startIndex.
            // The run is counted forward to the next unchanged baseline item, and the space
            // between the previous item's priority and that item's priority is split into equal
            // steps. When no baseline item follows, the default step of 1000 is kept. A null list
            // also leaves the defaults.
            numSequentialItemsToAdd = 1;
            endPriority = 0;
            deltaPriority = 1000;

            if (components == null)
                return;

            int numSpecItems = components.Count;
            RibbonComponentSpec tabRibbonItem;
            for (int k = startIndex; k < numSpecItems; k++)
            {
                tabRibbonItem = components[k];
                // Example: a baseline item at 1000, two changed items, then a baseline item at
                // 4000. Called from the first changed item with startIndex at the second, the
                // count goes from 1 to 2, then the loop stops with endPriority 4000. The step is
                // (4000 - 1000) / 3 = 1000, so the two items get 2000 and 3000. The test matches
                // the one the callers use for unchanged baseline items.
                if (!tabRibbonItem.IsCustom && (tabRibbonItem.RibbonItem != null) && !tabRibbonItem.IsDirty)
                {
                    // we have another baseline item after our item to add 
                    endPriority = tabRibbonItem.SortPriority;
                    // A baseline item at priority exactly 0 is indistinguishable from finding
                    // none, so the default step is used.
                    break;
                }

                // track our item and subsequent sequential custom items then we can get the delta priority necessary to add
                // them to the tab collection definition
                ++numSequentialItemsToAdd;
            }

            // add one to deal with the fact we are here because the item we were writing was one of the sequential ones
            if (endPriority != 0)
                deltaPriority = (endPriority - previousItemPriority) / (numSequentialItemsToAdd + 1);
        }

        /// <summary>
        /// Builds the tab definition to write, including its groups. A Tasks tab is generated from
        /// its data-tree node. Any other tab reuses or gets a name, copies properties, and then
        /// rebuilds its group list with the same anchor-and-gap priority scheme as the workflow and
        /// group builders.
        /// </summary>
        private RibbonTabDefinition CreateCustomTabDefinition(RibbonComponentSpec tabRibbonItem, IRibbonItemOwner owner, double tabPriority, bool modifyBaselineTab = false)
        {
            RibbonTabDefinition tabDef;

            // A Tasks tab is built from its data-tree node. Its groups get priorities 100, 200,
            // 300 and so on in collection order. The short name is the first two characters of the
            // node name, or the whole name if it is shorter.
            if (tabRibbonItem.RibbonComponentType == RibbonComponentType.Tasks)
            {
                tabDef = new RibbonTabDefinition(tabRibbonItem.Name);
                tabDef.SortPriority = tabPriority;
                tabDef.Label = tabRibbonItem.Label;

                // Math.Min guards against node names shorter than two characters.
                string shortName = tabRibbonItem.XDataTreeViewModelNode.DataTreeNode.Name.Substring(0, Math.Min(2, tabRibbonItem.XDataTreeViewModelNode.DataTreeNode.Name.Length));
                ICollection <RibbonGroupDefinition> groupCollection = RibbonHelper.CreateRibbonGroupDefinitionsFromXDataTreeNode(tabRibbonItem.XDataTreeViewModelNode.DataTreeNode, RibbonButtonSize.Small, shortName);
                if (groupCollection != null)
                {
                    int priority = 100;
                    foreach (var groupDef in groupCollection)
                    {
                        groupDef.SortPriority = priority;
                        priority += 100;
                        tabDef.Groups.Add(groupDef);
                    }
                }
            }
            else
            {
                string adjustedTabName;
                // A read-only referenced tab that is not being imported is rewritten under its own
                // name, at the spec's own priority rather than tabPriority.
                if (tabRibbonItem.IsItemSpecifiedByReference && tabRibbonItem.IsReadOnly && !tabRibbonItem.ImportLocalCopy)
                {
                    tabDef = new RibbonTabDefinition(tabRibbonItem.Name);
                    if(tabRibbonItem.RibbonItem != null)
                        tabDef.CopyProperties(tabRibbonItem.RibbonItem, false);
                    tabDef.Label = tabRibbonItem.Label;
                    tabDef.SortPriority = tabRibbonItem.SortPriority;
                    modifyBaselineTab = true;
                }
                else
                {
                    // A referenced tab keeps its name unless a local copy is being imported. A new
                    // or imported tab gets a unique name built from its label, and BaseTab records
                    // the definition it derives from when there is one.
                    if (tabRibbonItem.IsItemSpecifiedByReference && !tabRibbonItem.ImportLocalCopy)
                    {
                        adjustedTabName = tabRibbonItem.Name;
                    }
                    else
                    {
                        adjustedTabName = BuildUniqueCustomTabDefinitionName(tabRibbonItem.Label);
                    }
                    tabDef = new RibbonTabDefinition(adjustedTabName);
                    if(tabRibbonItem.RibbonItem != null)
                        tabDef.CopyProperties(tabRibbonItem.RibbonItem, false);
                    tabDef.Label = tabRibbonItem.Label;
                    tabDef.SortPriority = tabPriority;
                    if (!string.IsNullOrWhiteSpace(tabRibbonItem.BaseDefinitionName))
                    {
                        tabDef.BaseTab = tabRibbonItem.BaseDefinitionName;
                        modifyBaselineTab = true;
                    }
                }

                double sortPriority = 0;
                int numGroups = tabRibbonItem.Items.Count;

                double endPriority = 0;
                double deltaPriority = 1000;
                int numSequentialItemsToAdd = 1;

                // The starting anchor is 2000 below the lower of 0 and the smallest group
                // priority. Example: groups at 100 and 200 give -2000, and groups at -500 and 100
                // give -2500. A tab with one group or none starts at 0.
                if (numGroups > 1)
                {
                    // we are writing a customized version of the tab and we need to move all the dgnlibs baseline items out of the way
                    // to make room for the customization
                    foreach (RibbonComponentSpec groupItem in tabRibbonItem.Items)
                    {
                        if (groupItem.SortPriority < sortPriority)
                        {
                            sortPriority = groupItem.SortPriority;
                        }
                    }
                    sortPriority -= 2000;
                }

                RibbonComponentSpec groupRibbonItem;
                for (int j = 0; j < numGroups; j++)
                {
                    groupRibbonItem = tabRibbonItem.Items[j];

                    // An unchanged baseline group is written, as a reference at its own priority,
                    // only when a local copy is being imported. It always moves the anchor and
                    // resets the gap counter.
                    if (!groupRibbonItem.IsCustom && (groupRibbonItem.RibbonItem != null) && (groupRibbonItem.RibbonItem.Owner != null) && !groupRibbonItem.IsDirty)
                    {
                        if (tabRibbonItem.ImportLocalCopy)
                        {
                            RibbonGroupReference groupRef = CreateGroupRef(groupRibbonItem, groupRibbonItem.SortPriority);
                            if (groupRef != null)
                                tabDef.Groups.Add(groupRef);
                        }

                        // if for some reason we have more than one item sequentially unchanges (but not custom) we need to handle
                        // that logic here so that number of priority steps don't results in same priority for multiple items
                        sortPriority = groupRibbonItem.SortPriority;
                        numSequentialItemsToAdd = 0;
                        continue;
                    }

                    if (groupRibbonItem.RevertPending) // Revert operation pending
                    {
                        // group was not customized or customizations were saved to dgnlib, then delete it via reference
                        if (!groupRibbonItem.IsDeleted || !groupRibbonItem.IsCustom )
                        {
                            // The reference is skipped for a kept group in a tab that modifies a
                            // baseline container. A kept group is still queued in RevertedItems so
                            // its saved definition is removed. Example: a non-deleted reverting
                            // group in such a tab gets no reference but is queued.
                            if (!tabRibbonItem.ModifiesBaselineContainer || groupRibbonItem.IsDeleted)
                            {
                                RibbonGroupReference groupRef = CreateGroupRef(groupRibbonItem, groupRibbonItem.SortPriority);
                                if(groupRef != null)
                                    tabDef.Groups.Add(groupRef);
                            }

                            if (!groupRibbonItem.IsDeleted)
                            {
                                RevertedItems.Add(groupRibbonItem);
                            }
                        }

                        continue;
                    }

                    if (numSequentialItemsToAdd == 0)
                    {
                        GetSequentialAddInfo(out numSequentialItemsToAdd, out endPriority, out deltaPriority, tabRibbonItem.Items, j + 1, sortPriority);
                    }

                    sortPriority += deltaPriority;

                    // only item references updated, don't rewrite definition
                    if (groupRibbonItem.OnlyItemReferenceUpdateRequired() || RibbonHelper.CustomizationFlagSet(groupRibbonItem.CustomizationFlags, CustomizationProcessingFlags.APP_DisableSaveDeleteRevert))
                    {
                        RibbonGroupReference groupRef = CreateGroupRef(groupRibbonItem, sortPriority);
                        if(groupRef != null)
                            tabDef.Groups.Add(groupRef);
                    }
                    else
                    {
                        RibbonGroupDefinition group = CreateCustomGroupDefinition(tabRibbonItem, groupRibbonItem, sortPriority);
                        if (group != null)
                            tabDef.Groups.Add(group);
                    }
                }
            }

            return tabDef;
        }

        /// <summary>
        /// Named toolboxes and named tools map to NAMED_TOOLBOX, and main tasks to MAIN_TASK. Every
        /// other component type falls through to APPLICATION_TOOLBOX.
        /// </summary>
        private DgnlibToolType GetToolType(RibbonComponentType componentType)
        {
            if (componentType == RibbonComponentType.NamedToolboxes || componentType == RibbonComponentType.NamedTool)
            {
                return DgnlibToolType.NAMED_TOOLBOX;
            }
            else if (componentType == RibbonComponentType.MainTasks || componentType == RibbonComponentType.MainTask)
            {
                return DgnlibToolType.MAIN_TASK;
            }
            else
            {
                return DgnlibToolType.APPLICATION_TOOLBOX;
            }

        }

        /// <summary>
        /// Small buttons, and buttons with no size, are left unchanged; medium buttons get only the
        /// small threshold.
        /// </summary>
        private static void SetDefaultButtonThreshold(ISupportsButtonSizeParams buttonVm)
        {
            if (buttonVm == null || !buttonVm.Size.HasValue)
                return;

            // large buttons collapse to medium when the group gets medium
            if (buttonVm.Size.Value == RibbonButtonSize.Large)
            {
                buttonVm.CollapseToMedium = CollapseThreshold.WhenGroupIsMedium;
            }

            // large / medium buttons collapse to small when the group gets small
            if (buttonVm.Size.Value == RibbonButtonSize.Large || buttonVm.Size.Value == RibbonButtonSize.Medium)
            {
                buttonVm.CollapseToSmall = CollapseThreshold.WhenGroupIsSmall;
            }
        }

        #endregion
        /// <summary>
        /// Turns an item into the form written under a container. A definition of a supported type
        /// becomes a new reference with the same name, copied properties and the given priority.
        /// Only push, pull-down, radio, split and toggle buttons also get default collapse
        /// thresholds. An item that is not the matching definition class has its own priority
        /// changed and is returned itself, as is any GroupPanelCustomizer. An unlisted item type
        /// gives null, which the callers drop.
        /// </summary>
        public static IRibbonItem CreateItemReference(IRibbonItem item, double sortPriority)
        {
            if (item == null)
                return null;

            switch (item.ItemType)
            {
                case RibbonItemType.ButtonGroup:
                    {
                        RibbonButtonGroupDefinition r = item as RibbonButtonGroupDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonButtonGroupReference buttonGroupRef = new RibbonButtonGroupReference(item.Name);
                        buttonGroupRef.CopyProperties(r, false);
                        buttonGroupRef.SortPriority = sortPriority;
                        return buttonGroupRef;
                    }
                case RibbonItemType.ComboBox:
                    {
                        RibbonComboBoxDefinition r = item as RibbonComboBoxDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonComboBoxReference comboBoxRef = new RibbonComboBoxReference(item.Name);
                        comboBoxRef.CopyProperties(r, false);
                        comboBoxRef.SortPriority = sortPriority;
                        return comboBoxRef;
                    }
                case RibbonItemType.Gallery:
                    {
                        RibbonGalleryDefinition r = item as RibbonGalleryDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonGalleryReference galleryRef = new RibbonGalleryReference(item.Name);
                        galleryRef.CopyProperties(r, false);
                        galleryRef.SortPriority = sortPriority;
                        return galleryRef;
                    }
                case RibbonItemType.GroupPanel:
                    {
                        RibbonGroupPanelDefinition r = item as RibbonGroupPanelDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonGroupPanelReference panelRef = new RibbonGroupPanelReference(item.Name);
                        panelRef.CopyProperties(r, false);
                        panelRef.SortPriority = sortPriority;
                        return panelRef;
                    }
                case RibbonItemType.PushButton:
                    {
                        RibbonButtonDefinition r = item as RibbonButtonDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonButtonReference btnRef = new RibbonButtonReference(item.Name);
                        btnRef.CopyProperties(r, false);
                        btnRef.SortPriority = sortPriority;
                        SetDefaultButtonThreshold(btnRef);
                        return btnRef;
                    }
                case RibbonItemType.PulldownButton:
                    {
                        RibbonDropDownButtonDefinition r = item as RibbonDropDownButtonDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonDropDownButtonReference ddBtnRef = new RibbonDropDownButtonReference(item.Name);
                        ddBtnRef.CopyProperties(r, false);
                        ddBtnRef.SortPriority = sortPriority;
                        SetDefaultButtonThreshold(ddBtnRef);
                        return ddBtnRef;
                    }
                case RibbonItemType.RadioButton:
                    {
                        RibbonRadioButtonDefinition r = item as RibbonRadioButtonDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonRadioButtonReference rdBtnRef = new RibbonRadioButtonReference(item.Name);
                        rdBtnRef.CopyProperties(r, false);
                        rdBtnRef.SortPriority = sortPriority;
                        SetDefaultButtonThreshold(rdBtnRef);
                        return rdBtnRef;
                    }
                case RibbonItemType.SplitButton:
                    {
                        RibbonSplitButtonDefinition r = item as RibbonSplitButtonDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonSplitButtonReference spBtnRef = new RibbonSplitButtonReference(item.Name);
                        spBtnRef.CopyProperties(r, false);
                        spBtnRef.SortPriority = sortPriority;
                        SetDefaultButtonThreshold(spBtnRef);
                        return spBtnRef;
                    }
                case RibbonItemType.ToggleButton:
                    {
                        RibbonToggleButtonDefinition r = item as RibbonToggleButtonDefinition;
                        if(r == null)
                        {
                            item.SortPriority = sortPriority;
                            return item;
                        }
                        RibbonToggleButtonReference tglBtnRef = new RibbonToggleButtonReference(item.Name);
                        tglBtnRef.CopyProperties(r, false);
                        tglBtnRef.SortPriority = sortPriority;
                        SetDefaultButtonThreshold(tglBtnRef);
                        return tglBtnRef;
                    }                    
                case RibbonItemType.GroupPanelCustomizer:
                    item.SortPriority = sortPriority;                    
                    return item;
                default:
                    return null;
            }
        }

        /// <summary>
        /// returns an item to write out the group tab collection for this item
        /// </summary>
        /// <param name="componentRibbonItem"></param>
        /// <returns></returns>
        internal static IRibbonItem GetGroupItemToAdd(RibbonComponentSpec componentRibbonItem, double sortPriority, string parentName, bool writeItemDefinition, RibbonDefinitionsCache cache)
        {
            // Returns the item to place in a group or panel at the given priority. Data-tree
            // components are generated from their node. Otherwise the live item gets the new
            // priority. It is then either written as a definition, possibly under a new unique
            // name and with its children rebuilt, or replaced by a reference carrying match
            // processing.
            if (RibbonComponentSpec.IsXDataTreeComponent(componentRibbonItem.RibbonComponentType))
            {
                // Only the first generated item is used; an empty result gives null.
                var ribbonItems = RibbonHelper.CreateRibbonItemsFromXDataTreeNode(componentRibbonItem.XDataTreeViewModelNode.DataTreeNode, RibbonButtonSize.Large, null, XDataTreeContainerToButtonOption.UseOneStackedButtonForTools);

                if (ribbonItems != null && ribbonItems.Count > 0)
                    return ribbonItems.ElementAt(0);
                else
                    return null;
            }

            IRibbonItem ribbonItem = componentRibbonItem.RibbonItem;

            if (ribbonItem == null)
                return null;

            // The priority is set on the spec's own item before either branch, so the change also
            // shows on that object.
            ribbonItem.SortPriority = sortPriority;

            bool wasOverridden = false;
            if (writeItemDefinition)
            {
                RibbonItem r = ribbonItem as RibbonItem;
                if (r != null)
                {
                    
                    if (parentName == null)
                        parentName = System.IO.Path.GetFileNameWithoutExtension(OwningFile.GetFileName());

                    // A persisted custom item keeps its name unless a local copy is being
                    // imported; any other item gets a unique name under the parent's name.
                    if (!componentRibbonItem.IsPersistedCustomComponent || componentRibbonItem.ImportLocalCopy)
                        r.Name = BuildUniqueCustomGroupItemDefinitionName(r, parentName);

                    if (r.ItemType == RibbonItemType.GroupPanel)
                    {
                        RibbonGroupPanelDefinition panelDef = r as RibbonGroupPanelDefinition;
                        // A panel held by reference is resolved through the cache when one is
                        // given. The resolved definition's item list is then cleared and rebuilt
                        // from the spec's children.
                        if(panelDef == null && cache != null)
                            panelDef = cache.GetRibbonGroupPanelByRef(componentRibbonItem.RibbonItem as RibbonGroupPanelReference, ref wasOverridden);

                        if (panelDef == null)
                            return null;

                        int numPanelItems = componentRibbonItem.Items.Count;

                        panelDef.Items.Clear();

                        double sortPriority1 = 0;

                        double endPriority = 0;
                        double deltaPriority = 1000;
                        int numSequentialItemsToAdd = 1;
                        bool definitionNeedsWritten;
                        for (int j = 0; j < numPanelItems; j++)
                        {
                            RibbonComponentSpec itemRibbonItem = componentRibbonItem.Items[j];
                            // Unchanged baseline children are added as references at their own
                            // priority and become the anchor. Changed children are placed in the
                            // gaps and recurse with the panel's name as their parent.
                            if (!itemRibbonItem.IsDirty && !itemRibbonItem.IsCustom)
                            {
                                sortPriority1 = itemRibbonItem.SortPriority;
                                numSequentialItemsToAdd = 0;
                                IRibbonItem item = CreateItemReference(itemRibbonItem.RibbonItem, itemRibbonItem.SortPriority);
                                if (item != null)
                                {
                                    panelDef.Items.Add(item);
                                }
                                continue;
                            }

                            if (numSequentialItemsToAdd == 0)
                            {
                                GetSequentialAddInfo(out numSequentialItemsToAdd, out endPriority, out deltaPriority, componentRibbonItem.Items, j + 1, sortPriority1);
                            }

                            sortPriority1 += deltaPriority;
                            definitionNeedsWritten = itemRibbonItem.NeedsDefinitionWritten();
                            IRibbonItem item1 = GetGroupItemToAdd(itemRibbonItem, sortPriority1, r.Name, definitionNeedsWritten, cache);
                            if (item1 != null)
                            {
                                panelDef.Items.Add(item1);
                            }
                        }

                        // The panel definition is saved here only for persisted custom components.
                        // The returned value is the original item, not the resolved panel
                        // definition.
                        if (componentRibbonItem.IsPersistedCustomComponent)
                            panelDef.SaveDefinition(r.Owner);
                    }
                    else
                    {
                        RibbonItem item = componentRibbonItem.RibbonItem as RibbonItem;

                        if (item is ISupportsDropDownContainerDefinition)
                            UpdateDropDownSortPriorityRecursive(componentRibbonItem);
                    }
                }
                return ribbonItem;
            }
            else
            {
                // since its our customization we do not write the data, only the reference, with property overrides
                IRibbonItem itemRef = CreateItemReference(ribbonItem, sortPriority);
                ISupportsReferenceMatchProcessing refProps = itemRef as ISupportsReferenceMatchProcessing;
                if (refProps != null)
                {
                    // DELETE is used only for a deleted item with no pending revert; every other
                    // case, including a reverting delete, concatenates. A reference that does not
                    // support match processing is returned unchanged.
                    if (componentRibbonItem.IsDeleted && !componentRibbonItem.RevertPending)
                    {
                        refProps.MatchProcessing = ReferenceMatchProcessingType.DELETE;
                    } 
                    else
                    {
                        refProps.MatchProcessing = ReferenceMatchProcessingType.CONCATENATE;
                    }
                }
                return itemRef;
            }
        }

        public static void SaveToXml(IRibbonItem item)
        {
            // Does nothing unless the RIBBONCUSTOMIZE_SAVEXML configuration variable is defined.
            // The file name is the component name with dots and spaces removed, plus .xml, in the
            // temporary directory. Example: Custom.Draw Tools is written as CustomDrawTools.xml.
            if (ConfigurationManager.IsVariableDefined("RIBBONCUSTOMIZE_SAVEXML"))
            {
                INamedComponent comp = item as INamedComponent;
                string file = comp.Name.Replace(".", "");
                file = file.Replace(" ", "") + ".xml";
                file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), file);
                RibbonHelper.ExportRibbonDefinitionsToXML(item, file);
            }
        }
        #endregion
    }
}
