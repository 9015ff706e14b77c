/*
 * Backs the Quick Access Toolbar page of the ribbon customization dialog. It offers a picker of
 * component categories and exposes the matching source list, all taken from the parent
 * OptionsWindowViewModel. It holds the current toolbar contents as a workflow spec and writes
 * edited contents back as a quick access collection. Choosing a category through
 * SelectedComponentType refreshes SourceComponents, and the parent view model is also handed to
 * most command objects so they act on the same shared data. SelectedWorkflow is built lazily from
 * the cached QuickAccessItems collection and stays cached until ReloadCustomizationData clears it.
 * PrepareContextOperationsForItem rebuilds the right-click menu for one toolbar item, while
 * ApplyChanges saves dirty or custom items to the customization file and then serializes the
 * collection.
 */
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.PowerPlatform;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.RibbonView.Properties;
using Bentley.RibbonView.Views;
using Bentley.UI.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using Size = System.Drawing.Size;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /// <summary>
    /// One instance serves one parent dialog: the parent passed to the constructor is kept for the
    /// object's lifetime and is never replaced, so every forwarded list and the definitions cache
    /// always come from that same parent.
    /// </summary>
    public class QATCustomizeViewModel : ViewModelBase
        {
        #region m_targetComponents
        /// <summary>
        /// Category list shown in the picker, filled once by the constructor; header rows are mixed
        /// in with the selectable entries and are distinguished only by IsHeader.
        /// </summary>
        private List<ComponentType> m_componentTypes;
        public List<ComponentType> ComponentTypes
            {
            get
                {
                return this.m_componentTypes;
                }
            set
                {
                this.m_componentTypes = value;
                }
            }
        #endregion

        #region Customizable Item Commands
        /// <summary>
        /// Commands bound by the view and reused as the Command values of the context menu entries
        /// built by PrepareContextOperationsForItem.
        /// </summary>
        public ICommand DeleteCommand
            {
            get;
            set;
            }

        public ICommand PropertiesCommand
            {
            get;
            set;
            }

        public ICommand MoveUpCommand
            {
            get;
            set;
            }

        public ICommand MoveDownCommand
            {
            get;
            set;
            }

        public ICommand RevertCommand
            {
            get;
            set;
            }

        public ICommand RenameCommand
            {
            get;
            set;
            }

        public ICommand AddCommand
            {
            get;
            set;
            }

        public ICommand RevertAllCommand
            {
            get;
            set;
            }
        public ICommand NewSplitButtonCommand
            {
            get;
            set;
            }

        public ICommand NewButtonCommand
            {
            get;
            set;
            }

        public ICommand NewDropDownButtonCommand
            {
            get;
            set;
            }

        public ICommand NewDropDownMenuCommand
            {
            get;
            set;
            }

        public ICommand NewDropDownMenuItemCommand
            {
            get;
            set;
            }
        #endregion

        #region Customizable Item ImageSource Properties
        /// <summary>
        /// Each image getter asks ImageCacher for a 16x16 icon on every read, so any caching is up
        /// to ImageCacher. The New... icons combine a base icon name with the BottomRightNewOverlay
        /// badge and feed the five Add entries of the context menu.
        /// </summary>
        public ImageSource NewButtonImageSource
            {
            get { return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonButtonNew", "RibbonButton", "BottomRightNewOverlay", new Size(16, 16)); }
            }
        public ImageSource NewSplitButtonImageSource
            {
            get { return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonSplitButtonNew", "RibbonSplitButton", "BottomRightNewOverlay", new Size(16, 16)); }
            }
        public ImageSource NewDropDownButtonImageSource
            {
            get { return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonDropDownButtonNew", "RibbonDropDownButton", "BottomRightNewOverlay", new Size(16, 16)); }
            }
        public ImageSource NewDropDownMenuItemImageSource
            {
            get { return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonDropDownMenuItemNew", "MenuItem", "BottomRightNewOverlay", new Size(16, 16)); }
            }
        public ImageSource NewDropDownMenuImageSource
            {
            get { return ImageCacher.GetCombinedImageByIconNameAndSize("RibbonDropDownMenuNew", "menu", "BottomRightNewOverlay", new Size(16, 16)); }
            }
        /// <summary>
        /// Plain 16x16 color icons for the rename, remove, move up and move down actions;
        /// PrepareContextOperationsForItem fetches the Delete icon itself rather than reading
        /// RemoveImageSource.
        /// </summary>
        public ImageSource RenameImageSource
            {
            get { return ImageCacher.GetImageByIconNameAndSize("EditText", new Size(16, 16), IconStyle.IconStyleColor); }
            }
        public ImageSource RemoveImageSource
            {
            get { return ImageCacher.GetImageByIconNameAndSize("Delete", new Size(16, 16), IconStyle.IconStyleColor); }
            }
        public ImageSource UpImageSource
            {
            get { return ImageCacher.GetImageByIconNameAndSize("UpItem", new Size(16, 16), IconStyle.IconStyleColor); }
            }
        public ImageSource DownImageSource
            {
            get { return ImageCacher.GetImageByIconNameAndSize("DownItem", new Size(16, 16), IconStyle.IconStyleColor); }
            }
        #endregion 

        #region Fields for Target
        /// <summary>
        /// Filled by OwningFileBaseName on first read and only recomputed while it is still null or
        /// whitespace.
        /// </summary>
        private string m_owningFileBaseName;
        /// <summary>
        /// Name of the quick access collection, used both when SelectedWorkflow reads the saved
        /// items and when ApplyChanges writes them. Both must use the same name so saved items are
        /// found again on reload.
        /// </summary>
        private const string QatCollectionName = "QuickAccessItems";
        /// <summary>
        /// Lazily built toolbar contents; null means the next SelectedWorkflow read rebuilds it
        /// from the definitions cache.
        /// </summary>
        private RibbonComponentSpec m_selectedWorkflow;
        private IList<RibbonComponentSpec> m_sourceComponents;
        private ComponentType m_selectedComponentType;
        private OptionsWindowViewModel m_parentDialogVm;
        #endregion
        public OptionsWindowViewModel ParentDialogVm
            {
            get
                {
                return m_parentDialogVm;
                }
            }

        #region Constructor
        /// <summary>
        /// Fills ComponentTypes in display order. It adds a header row and six ribbon component
        /// categories. Only when the legacy aspect is allowed does it add a second header and each
        /// legacy category whose own aspect is allowed. With the legacy aspect denied, the list
        /// holds exactly seven entries and no legacy category can be chosen.
        /// </summary>
        public QATCustomizeViewModel(OptionsWindowViewModel parentDialogVm)
            {
            m_parentDialogVm = parentDialogVm;
            
            #region Initialize Target Collections
            ComponentTypes = new List<ComponentType>();
            // Header rows use RibbonType Unknown and carry no image or tooltip; their labels match
            // no branch of UpdateSourceComponents, so picking one leaves the source list empty.
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.LABEL_RibbonComponents,
                IsHeader = true,
                RibbonType = RibbonComponentType.Unknown,
                });
            // The six component categories all share one tooltip and differ only by label and
            // icon; UpdateSourceComponents recognises them by label, not by RibbonType.
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.RibbonCustomize_Buttons,
                ToolTip = Resources.RibbonCustomize_ComponentsToolTip,
                RibbonType = RibbonComponentType.Component,
                ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonButton", new Size(16, 16), IconStyle.IconStyleColor),
                });
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.RibbonCustomize_ComboBoxes,
                ToolTip = Resources.RibbonCustomize_ComponentsToolTip,
                RibbonType = RibbonComponentType.Component,
                ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonComboBox", new Size(16, 16), IconStyle.IconStyleColor),
                });
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.RibbonCustomize_DropDownButtons,
                ToolTip = Resources.RibbonCustomize_ComponentsToolTip,
                RibbonType = RibbonComponentType.Component,
                ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonDropDownButton", new Size(16, 16), IconStyle.IconStyleColor),
                });
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.RibbonCustomize_RadioButtons,
                ToolTip = Resources.RibbonCustomize_ComponentsToolTip,
                RibbonType = RibbonComponentType.Component,
                ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonRadioButton", new Size(16, 16), IconStyle.IconStyleColor),
                });
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.RibbonCustomize_SplitButtons,
                ToolTip = Resources.RibbonCustomize_ComponentsToolTip,
                RibbonType = RibbonComponentType.Component,
                ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonSplitButton", new Size(16, 16), IconStyle.IconStyleColor),
                });
            ComponentTypes.Add(new ComponentType()
                {
                Label = Resources.RibbonCustomize_ToggleButtons,
                ToolTip = Resources.RibbonCustomize_ComponentsToolTip,
                RibbonType = RibbonComponentType.Component,
                ImageSource = ImageCacher.GetImageByIconNameAndSize("RibbonToggleButton", new Size(16, 16), IconStyle.IconStyleColor),
                });

            // The inner aspect checks run only when this outer check passes, so a legacy category
            // appears only when both RibbonView_Legacy and its own aspect are allowed.
            if (FeatureAspects.IsAllowed(AspectID.RibbonView_Legacy))
                {
                ComponentTypes.Add(new ComponentType()
                    {
                    Label = Resources.LABEL_LegacyTools,
                    IsHeader = true,
                    RibbonType = RibbonComponentType.Unknown,
                    });

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_NamedCommands))
                    {
                    // Legacy entries leave RibbonType unset and are told apart later only by their
                    // Label.
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_NamedCommands,
                        ToolTip = Resources.RibbonCustomize_NamedCommandsToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Application", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_NamedUserCommands))
                    {
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_NamedCommandsUser,
                        ToolTip = Resources.RibbonCustomize_NamedUserCommandsToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Application", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_MainTasks))
                    {
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_MainTasks,
                        ToolTip = Resources.RibbonCustomize_MainTasksToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_MenuCustomization))
                    {
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_MenuCustomization,
                        ToolTip = Resources.RibbonCustomize_MenuCustomizationToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Menu", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_Tasks))
                    {
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_Tasks,
                        ToolTip = Resources.RibbonCustomize_TasksToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Task", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_ApplicationToolBoxes))
                    {
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_ApplicationToolBoxes,
                        ToolTip = Resources.RibbonCustomize_ApplicationToolBoxesToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (FeatureAspects.IsAllowed(AspectID.RibbonView_NamedToolBoxes))
                    {
                    ComponentTypes.Add(new ComponentType()
                        {
                        Label = Resources.RibbonCustomize_NamedToolBoxes,
                        ToolTip = Resources.RibbonCustomize_NamedToolBoxesToolTip,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }
                }

            #endregion

            #region Instantiate Custom Item Commands
            // Every command except RenameCommand is given the parent view model; AddCommand also
            // receives true as a second argument.
            DeleteCommand = new DeleteCommand(ParentDialogVm);
            MoveUpCommand = new MoveUpCommand(ParentDialogVm);
            MoveDownCommand = new MoveDownCommand(ParentDialogVm);
            RevertCommand = new RevertCommand(ParentDialogVm);
            AddCommand = new AddCommand(ParentDialogVm, true);
            RevertAllCommand = new RevertAllCommand(ParentDialogVm);
            RenameCommand = new RenameCommand();
            NewButtonCommand = new NewButtonCommand(ParentDialogVm);
            NewSplitButtonCommand = new NewSplitButtonCommand(ParentDialogVm);
            NewDropDownButtonCommand = new NewDropDownButtonCommand(ParentDialogVm);
            NewDropDownMenuCommand = new NewDropDownMenuCommand(ParentDialogVm);
            NewDropDownMenuItemCommand = new NewDropDownMenuItemCommand(ParentDialogVm);
            #endregion
            }
        #endregion

        #region Target Properties
        /// <summary>
        /// Read from the parent on each access, so this always reflects whatever cache the parent
        /// currently returns.
        /// </summary>
        public RibbonDefinitionsCache DefinitionsCache
            {
            get
                {
                return ParentDialogVm.DefinitionsCache;
                }
            }

        private RibbonComponentSpec m_selectedTargetItem;
        /// <summary>
        /// The setter raises change notification on every assignment, even when the new value
        /// equals the old one.
        /// </summary>
        public RibbonComponentSpec SelectedTargetItem
            {
            get
                {
                return this.m_selectedTargetItem;
                }
            set
                {
                this.m_selectedTargetItem = value;
                OnPropertyChanged(() => SelectedTargetItem);
                }
            }

        /// <summary>
        /// Typed as object and, like SelectedTargetItem, raises notification on every set;
        /// ReloadCustomizationData clears both.
        /// </summary>
        private object m_selectedTargetInstance;
        public object SelectedTargetInstance
            {
            get
                {
                return this.m_selectedTargetInstance;
                }
            set
                {
                this.m_selectedTargetInstance = value;
                OnPropertyChanged(() => SelectedTargetInstance);
                }
            }

        /// <summary>
        /// Example: with the personal dgnlib named Personal.dgnlib as OwningFile, this yields
        /// Personal, which ApplyChanges turns into Personal.QAT. Once a non-blank name is cached,
        /// it is kept even if the active file changes later.
        /// </summary>
        public string OwningFileBaseName
            {
            get
                {
                if (string.IsNullOrWhiteSpace(m_owningFileBaseName))
                    {
                    m_owningFileBaseName = System.IO.Path.GetFileNameWithoutExtension(OwningFile.GetFileName());
                    }
                return m_owningFileBaseName;
                }
            }

        /// <remarks>
        /// Return the RibbonCustomize DgnFile: the active file if it is the GUI.dgnlib, otherwise the personal dgnlib.
        /// </remarks>
        public static DgnFile OwningFile
            {
            // Evaluated on every read, so the result follows whichever file is active at that
            // moment.
            get
                {
                if (RibbonViewApp.Instance.ActiveFileIsGuiDgnlib)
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
        /// Never returns null: a null field is replaced by a new empty list. That empty list is
        /// what bindings see after UpdateSourceComponents clears the property or finds no matching
        /// category. The list object passed to the setter is otherwise returned as is.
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

        public RibbonComponentSpec SelectedWorkflow
            {
            get
                {
                if (m_selectedWorkflow == null)
                    {
                    bool hasCollectionSerializer = false;
                    var cachedDefs = DefinitionsCache;
                    // Looks up the saved QuickAccessItems collection in the parent's cache;
                    // LoadItemDefsFromBase then turns it into the item definitions used as the
                    // starting toolbar contents.
                    var qacCollection = cachedDefs.GetQAItemCollectionByName(QatCollectionName, ref hasCollectionSerializer);
                    var qacDefaults = QuickAccessToolbarViewModel.LoadItemDefsFromBase(qacCollection, cachedDefs);
                    var qacItemDefs = new List<IRibbonItem>(qacDefaults);

                    // The workflow spec is only a container with empty name and label; its Items
                    // list carries the toolbar entries that ApplyChanges later walks in order.
                    m_selectedWorkflow = new RibbonComponentSpec(string.Empty, string.Empty, null, RibbonComponentType.Workflow, null);
                    if (m_selectedWorkflow != null)
                        {
                        foreach (var item in qacItemDefs)
                            {
                            // Each definition is converted together with its children. Any
                            // definition that yields null is dropped, so Items may hold fewer
                            // entries than qacItemDefs.
                            var resultItem = RibbonComponentSpec.CreateGroupItemRecursive(item, cachedDefs);
                            if (resultItem != null)
                                {
                                m_selectedWorkflow.Items.Add(resultItem);
                                }
                            }
                        }
                    }

                return m_selectedWorkflow;
                }
            }
        #endregion

        #region Source Property Accessors

        /// <summary>
        /// Source accessors forward to the parent view model on every read; UpdateSourceComponents
        /// picks one of them according to the selected category label.
        /// </summary>
        public IList<RibbonComponentSpec> Buttons
            {
            get
                {
                return ParentDialogVm.Buttons;
                }
            }
        public IList<RibbonComponentSpec> SplitButtons
            {
            get
                {
                return ParentDialogVm.SplitButtons;
                }
            }
        public IList<RibbonComponentSpec> DropDownButtons
            {
            get
                {
                return ParentDialogVm.DropDownButtons;
                }
            }
        public IList<RibbonComponentSpec> ToggleButtons
            {
            get
                {
                return ParentDialogVm.ToggleButtons;
                }
            }
        public IList<RibbonComponentSpec> RadioButtons
            {
            get
                {
                return ParentDialogVm.RadioButtons;
                }
            }
        public IList<RibbonComponentSpec> ComboBoxes
            {
            get
                {
                return ParentDialogVm.ComboBoxes;
                }
            }
        public IList<RibbonComponentSpec> MainMenuItems
            {
            get
                {
                return ParentDialogVm.MainMenuItems;
                }
            }
        public IList<RibbonComponentSpec> MainTasks
            {
            get
                {
                return ParentDialogVm.MainTasks;
                }
            }
        public IList<RibbonComponentSpec> Tasks
            {
            get
                {
                return ParentDialogVm.Tasks;
                }
            }

        public IList<RibbonComponentSpec> NamedToolBoxes
            {
            get
                {
                return ParentDialogVm.NamedToolBoxes;
                }
            }
        public IList<RibbonComponentSpec> NamedCommands
            {
            get
                {
                return ParentDialogVm.NamedCommands;
                }
            }
        public IList<RibbonComponentSpec> UserNamedCommands
            {
            get
                {
                return ParentDialogVm.UserNamedCommands;
                }
            }
        public IList<RibbonComponentSpec> ToolBoxes
            {
            get
                {
                return ParentDialogVm.ToolBoxes;
                }
            }
        #endregion

        #region SelectedComponentType
        /// <summary>
        /// The setter ignores assignment of the current value, so re-selecting the same category
        /// neither notifies nor rebuilds the source list.
        /// </summary>
        public ComponentType SelectedComponentType
            {
            get
                {
                return this.m_selectedComponentType;
                }
            set
                {
                if (value != this.m_selectedComponentType)
                    {
                    this.m_selectedComponentType = value;
                    OnPropertyChanged(() => SelectedComponentType);
                    // SourceComponents is refreshed only after the SelectedComponentType
                    // notification has already been raised.
                    UpdateSourceComponents();
                    }
                }
            }
        #endregion

        #region ContextOperations
        /// <summary>
        /// Starts as an empty list, so the context menu binding does not see null before the first
        /// PrepareContextOperationsForItem call.
        /// </summary>
        private IList<ContextOperation> m_targetContextOperations = new List<ContextOperation>();
        public IList<ContextOperation> ContextOperations
            {
            get
                {
                return m_targetContextOperations;
                }
            // Raises notification only when a different list object is assigned;
            // PrepareContextOperationsForItem always assigns a fresh list, so each of its calls
            // notifies.
            private set
                {
                if (m_targetContextOperations != value)
                    {
                    m_targetContextOperations = value;
                    OnPropertyChanged(() => ContextOperations);
                    }
                }
            }
        #endregion

        #region Update SourceComponents
        /// <summary>
        /// Maps the selected category to a source list by comparing its Label with the localized
        /// resource strings, so the mapping relies on those strings being distinct. Clearing first
        /// raises a notification even when the same list is about to be assigned again.
        /// </summary>
        private void UpdateSourceComponents()
            {
            SourceComponents = null;
            if (m_selectedComponentType == null)
                {
                // With nothing selected, falls back to the Buttons entry. The field is set
                // directly, so no SelectedComponentType notification is raised for this fallback.
                m_selectedComponentType = ComponentTypes.FirstOrDefault(t => (Resources.RibbonCustomize_Buttons == t.Label));
                if (m_selectedComponentType == null)
                    {
                    // can't do anything without a component selected
                    return;
                    }
                }

            // Header rows and any label not listed below fall through every branch and leave
            // SourceComponents null, which its getter reports as an empty list.
            if (m_selectedComponentType.Label == Resources.RibbonCustomize_Buttons)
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
        #endregion

        #region NewItemCommands
        /// <summary>
        /// Builds the item context menu in a fixed order: five Add entries, a separator, Rename and
        /// Remove when the item is custom or not deleted, and Revert when it is deleted. A second
        /// separator follows, then Move Up and Move Down. Every entry passes ribbonItem as its
        /// CommandParameter. A null item yields an empty list, which clears the menu.
        /// </summary>
        internal void PrepareContextOperationsForItem(RibbonComponentSpec ribbonItem)
            {
            IList<ContextOperation> createdContextMenus = new List<ContextOperation>();
            if (null != ribbonItem)
                {
                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_AddButton,
                    Command = this.NewButtonCommand,
                    CommandParameter = ribbonItem,
                    ImageSource = this.NewButtonImageSource,
                    });
                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_AddSplitButton,
                    Command = this.NewSplitButtonCommand,
                    CommandParameter = ribbonItem,
                    ImageSource = this.NewSplitButtonImageSource,
                    });
                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_AddDropDownButton,
                    Command = this.NewDropDownButtonCommand,
                    CommandParameter = ribbonItem,
                    ImageSource = this.NewDropDownButtonImageSource,
                    });
                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_AddDropDownMenuItem,
                    Command = this.NewDropDownMenuItemCommand,
                    CommandParameter = ribbonItem,
                    ImageSource = this.NewDropDownMenuItemImageSource,
                    });
                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_AddDropDownMenu,
                    Command = this.NewDropDownMenuCommand,
                    CommandParameter = ribbonItem,
                    ImageSource = this.NewDropDownMenuImageSource,
                    });

                createdContextMenus.Add(new ContextOperation() { IsSeparator = true });

                // Example: a default item that has been deleted fails this test and gets only
                // Revert between the separators, while a custom deleted item gets Rename, Remove
                // and Revert.
                if (ribbonItem.IsCustom || (!ribbonItem.IsDeleted))
                    {
                    createdContextMenus.Add(new ContextOperation()
                        {
                        Header = Resources.RibbonCustomize_Rename,
                        Command = this.RenameCommand,
                        CommandParameter = ribbonItem,
                        });
                    }

                if (ribbonItem.IsCustom || (!ribbonItem.IsDeleted))
                    {
                    createdContextMenus.Add(new ContextOperation()
                        {
                        Header = Resources.RibbonCustomize_Remove,
                        Command = this.DeleteCommand,
                        CommandParameter = ribbonItem,
                        ImageSource = ImageCacher.GetImageByIconNameAndSize("Delete", new Size(16, 16), IconStyle.IconStyleColor),
                        });
                    }

                if (ribbonItem.IsDeleted)
                    {
                    createdContextMenus.Add(new ContextOperation()
                        {
                        Header = Resources.RibbonCustomize_Revert,
                        Command = this.RevertCommand,
                        CommandParameter = ribbonItem,
                        });
                    }

                createdContextMenus.Add(new ContextOperation() { IsSeparator = true });

                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_MoveUp,
                    Command = this.MoveUpCommand,
                    CommandParameter = ribbonItem,
                    });
                createdContextMenus.Add(new ContextOperation()
                    {
                    Header = Resources.RibbonCustomize_MoveDown,
                    Command = this.MoveDownCommand,
                    CommandParameter = ribbonItem,
                    });
                }

            ContextOperations = createdContextMenus;
            }

        #endregion

        #region ApplyChanges

        /// <summary>
        /// Save any changes to the target file.
        /// </summary>
        public void ApplyChanges()
            {
            // Nothing is written when neither the workflow nor any child is dirty, so the target
            // file and its read-only state are left untouched.
            if (!SelectedWorkflow.IsDirty && !SelectedWorkflow.HasDirtyChildren)
                {
                return;
                }
            // Writes go to RibbonCustomizationsFile from the app instance, not to OwningFile.
            var targetFile = RibbonViewApp.Instance.RibbonCustomizationsFile;
            // Receives the file's prior read-only state from MakeDgnlibWriteable so the final step
            // can hand it back.
            var isDgnLibReadOnly = true;

            if (!RibbonViewApp.Instance.ActiveFileIsGuiDgnlib && // only modify privilege if target is current   
                (StatusInt.Success != (StatusInt)Session.Instance.MakeDgnlibWriteable(ref isDgnLibReadOnly, targetFile)))
                {
                return; // bail out rather than serialize as READONLY
                }

            // Initialize the Ribbon Service for the target file, if necessary.
            RibbonDataHost.GetForFile(targetFile);

            // Create a dependency item owned by my target file. 
            var owner = DgnFileRibbonItemOwner.Create(targetFile);

            // Create a new collection for the buttons to go into
            QuickAccessCollectionDefinition qacCollection = new QuickAccessCollectionDefinition(QatCollectionName);

            // Save each target component in my target file.
            double targetPriority = 0.0;
            // Priority layout: targetPriority tracks the SortPriority of the last unchanged
            // default item, and each written item is placed margin above the previous one. Example
            // with the starting values: two leading custom items are written at 1000 and 2000. If
            // an unchanged default at 2500 follows, the priority jumps to 2500 and sequentialItems
            // becomes 0. The next custom item then first asks GetSequentialAddInfo for a new
            // margin, counting from the index after it.
            var selectedItemsCount = SelectedWorkflow.Items.Count;
            double interval = 0;
            double margin = 1000;
            int sequentialItems = 1;
            // Name passed to GetGroupItemToAdd for every written item, built from
            // OwningFileBaseName with a .QAT suffix.
            var useItemName = string.Format("{0}.QAT", OwningFileBaseName);
            for (int componentIndex = 0; componentIndex < selectedItemsCount; ++componentIndex)
                {
                var targetComponent = SelectedWorkflow.Items[componentIndex];
                // Unchanged default items are never written; they only anchor the priority used
                // for the custom items that follow them.
                if ((!targetComponent.IsDirty) && (!targetComponent.IsCustom))
                    {
                    targetPriority = targetComponent.SortPriority;
                    sequentialItems = 0; // next item will be custom
                    continue;
                    }
                // Backup: Detect a deleted, unchanged default item by being orphaned at start value.
                if (targetComponent.RevertPending && targetComponent.IsDeleted &&
                    null != targetComponent.RibbonItem &&
                    targetComponent.RibbonItem.SortPriority == targetComponent.SortPriority)
                    {
                    // Orphaned deleted defaults are skipped as well; the counter is decremented
                    // only while positive, so it cannot drop below zero.
                    if (sequentialItems > 0)
                        {
                        --sequentialItems; // this one was defaulted
                        }
                    continue;
                    }

                if (0 == sequentialItems)
                    {
                    RibbonCustomizeViewModel.GetSequentialAddInfo(out sequentialItems, out interval, out margin, SelectedWorkflow.Items, componentIndex + 1, targetPriority);
                    }
                targetPriority += margin;

                // NeedsDefinitionWritten tells GetGroupItemToAdd whether the item's own definition
                // must be written along with its placement; a null result adds nothing for this
                // item.
                IRibbonItem definitionRoot = RibbonCustomizeViewModel.GetGroupItemToAdd(targetComponent, targetPriority, useItemName, targetComponent.NeedsDefinitionWritten(), DefinitionsCache);
                if (null != definitionRoot)
                    {
                    var createdItem = definitionRoot as ISupportsButtonSizeParams;
                    if (null != createdItem)
                        {
                        // Quick access entries get a fixed size: drop-down buttons are Medium,
                        // other sized items are Large, and both collapse thresholds are set to
                        // NonCollapsible.
                        if (definitionRoot is RibbonDropDownButtonDefinition)
                            {
                            createdItem.Size = RibbonButtonSize.Medium;
                            }
                        else
                            {
                            createdItem.Size = RibbonButtonSize.Large;
                            }
                        createdItem.CollapseToMedium = CollapseThreshold.NonCollapsible;
                        createdItem.CollapseToSmall = CollapseThreshold.NonCollapsible;
                        }
                    qacCollection.Items.Add(definitionRoot);
                    }
                }
            // When every item was skipped or produced no definition, the saved collection is
            // removed from the owner rather than saved empty.
            if (qacCollection.Items.Count > 0)
                {
                qacCollection.SaveDefinition(owner);
                }
            else
                {
                qacCollection.RemoveDefinition(owner);
                }

            // now serialize
            RibbonCustomizeViewModel.SaveToXml(qacCollection);

            // Restore DgnLib privilege if needed.
            if (!RibbonViewApp.Instance.ActiveFileIsGuiDgnlib) // only modify privilege if target is current   
                {
                // Hands back the state captured by MakeDgnlibWriteable, under the same GUI dgnlib
                // condition that decided whether that call was made.
                Session.Instance.MakeDgnlibReadOnly(targetFile, isDgnLibReadOnly);
                }
            }

        #endregion

        #region ReloadCustomizationData
        /// <summary>
        /// Drops the selection and the cached workflow, so the next SelectedWorkflow read rebuilds
        /// it from the definitions cache. The final notification prompts bound views to perform
        /// that read. Source components are refreshed for the current category before the workflow
        /// is reset.
        /// </summary>
        public void ReloadCustomizationData()
        {
            SelectedTargetInstance = null;
            SelectedTargetItem = null;
            UpdateSourceComponents();
            m_selectedWorkflow = null; // reset private variable
            OnPropertyChanged(() => SelectedWorkflow);
        }
        #endregion

        }
    }
