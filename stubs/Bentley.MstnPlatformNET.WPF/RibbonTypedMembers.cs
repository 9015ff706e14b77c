// Stands in for the CAD host's WPF image cache and the ribbon API types and members that the ribbon add-in (013)
// calls and whose shape its callers fix (interfaces its own classes implement). Images are the host's icons, which
// are not shipped: a blank placeholder image of the asked size stands for each.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.MstnPlatformNET
    {
    public static partial class ImageCacher
        {
        static readonly Dictionary<string, ImageSource> s_images = new Dictionary<string, ImageSource> ();

        /// <summary>The blank placeholder image of that size, one per size.</summary>
        static ImageSource Blank (System.Drawing.Size size)
            {
            int w = Math.Max (1, (int)size.Width), h = Math.Max (1, (int)size.Height);
            string key = w + "x" + h;
            ImageSource image;
            if (!s_images.TryGetValue (key, out image))
                {
                var bitmap = BitmapSource.Create (w, h, 96, 96, PixelFormats.Bgra32, null, new byte[w * h * 4], w * 4);
                bitmap.Freeze ();
                s_images[key] = image = bitmap;
                }
            return image;
            }

        public static ImageSource GetImageByIconNameAndSize (string iconName, System.Drawing.Size size) { return Blank (size); }
        public static ImageSource GetImageByIconNameAndSize (string iconName, System.Drawing.Size size, global::Bentley.MstnPlatformNET.GUI.IconStyle iconStyle) { return Blank (size); }
        public static ImageSource GetCombinedImageByIconNameAndSize (string combinedName, string iconName, string overlayName, System.Drawing.Size size) { return Blank (size); }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public abstract partial class RibbonItem
        {
        /// <summary>The class under which the host stores the definition.</summary>
        public virtual string ECClassName { get { return GetType ().Name; } }
        public bool IsApplicationGenerated { get; set; }
        /// <summary>A copy of the definition (its item lists are shared with the original).</summary>
        public virtual object Clone () { return MemberwiseClone (); }
        public ApplicationParameters ApplicationParams { get; set; }
        /// <summary>The definition that this one customizes, where it is a customization.</summary>
        public IRibbonItem BaselineItem { get; set; }

        /// <summary>Adds the definition to those to export, under its item type.</summary>
        public virtual void GatherDefinitionToExportToXml (Dictionary<RibbonItemType, List<IRibbonItem>> definitionsToWrite)
            {
            List<IRibbonItem> list;
            if (!definitionsToWrite.TryGetValue (ItemType, out list))
                definitionsToWrite[ItemType] = list = new List<IRibbonItem> ();
            if (!list.Contains (this))
                list.Add (this);
            }
        }

    public partial class ApplicationRibbonItemOwner
        {
        public string Name { get; set; }
        public string Label { get; set; }
        public string FullFileName { get; set; }
        public bool IsReadOnly { get { return true; } }
        public bool IsPersonalDgnlib { get { return false; } }
        }

    public partial class DgnFileRibbonItemOwner
        {
        public string FullFileName { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsPersonalDgnlib { get; set; }
        public string Name { get { return System.IO.Path.GetFileNameWithoutExtension (FullFileName); } }
        public string Label { get { return System.IO.Path.GetFileName (FullFileName); } }
        }
    }

namespace Bentley.MstnPlatformNET.Commands
    {
    public abstract partial class MstnCommand
        {
        public virtual string CommandId { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string Owner { get; set; }
        public string IconName { get; set; }
        public Bentley.MstnPlatformNET.Ribbon.Models.IconSpecification IconSpec { get; set; }
        }

    public partial class KeyinMstnCommand
        {
        /// <summary>A key-in command is known by its key-in.</summary>
        public override string CommandId { get { return Keyin; } set { Keyin = value; } }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public abstract partial class RibbonItemViewModel
        {
        public string UniqueOccurrenceName { get; set; }
        public bool IsApplicationGenerated { get; set; }
        public ItemVisibilitySpec VisibilitySpec { get; set; }
        public RibbonItemType ItemType { get; set; }
        }

    public partial class RibbonGroupViewModel
        {
        public int PositionMappingScanCode { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial class ItemVisibilitySpec
        {
        public ItemVisibilitySpec () { }
        }

    public partial class IconSpecification
        {
        public IconSpecification () { }
        public IconSpecification (string iconName) { IconName = iconName; }
        }

    public partial class RscIconSpec
        {
        public RscIconSpec (global::Bentley.MstnPlatformNET.GUI.IconType iconType, object resourceId, string resourceFile) { IconType = iconType; ResourceId = resourceId; ResourceFile = resourceFile; }
        public global::Bentley.MstnPlatformNET.GUI.IconType IconType { get; set; }
        public object ResourceId { get; set; }
        public string ResourceFile { get; set; }
        }

    public partial class RibbonGroupPanelDefinition
        {
        public RibbonGroupPanelDefinition (string name, RibbonGroupPanelType panelType) : this (name) { PanelType = panelType; }
        }

    public static partial class RibbonHelper
        {
        /// <summary>Whether the flag is set in the flags.</summary>
        public static bool CustomizationFlagSet (this CustomizationProcessingFlags flags, CustomizationProcessingFlags flag) { return flag == (flags & flag); }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public partial class BackstageItemViewModel
        {
        public BackstageItemViewModel (string name) : base (name) { }
        }

    public partial class BackstageButtonViewModel
        {
        public BackstageButtonViewModel (string name) : base (name) { }
        }

    public partial class BackstageGroupItemViewModel
        {
        public BackstageGroupItemViewModel (string name) : base (name) { }
        }

    public partial class ContextualTabSetViewModel
        {
        public ContextualTabSetViewModel (string name) : base (name) { }
        }

    public partial class BackstageItemContent
        {
        protected BackstageItemContent () { }
        }

    public partial class HiddenToolsList
        {
        public HiddenToolsList (int rscTypeId, string name, string hook) { RscTypeId = rscTypeId; Name = name; Hook = hook; }
        public int RscTypeId { get; private set; }
        public string Name { get; private set; }
        public string Hook { get; private set; }
        }

    public partial class RibbonGroupPanelViewModel
        {
        public RibbonGroupPanelViewModel (string label, RibbonGroupPanelType panelType) : base (label) { PanelType = panelType; }
        }

    public partial class RibbonMenuItemCollectionViewModel
        {
        public RibbonMenuItemCollectionViewModel (string name) { Name = name; }
        public RibbonDropDownContainerType ContainerType { get { return RibbonDropDownContainerType.RibbonMenuItemCollection; } }
        public string Name { get; set; }
        }

    public partial class WorkSetViewModel
        {
        public WorkSetViewModel (object workSet) { WorkSet = workSet; }
        public object WorkSet { get; private set; }
        }

    public static partial class RibbonViewModelHelper
        {
        /// <summary>The hidden-tools resource type of an item type.</summary>
        public static int GetHiddenRscTypeIdFromItemType (RibbonItemType itemType) { return (int)itemType; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon
    {
    public partial class RibbonForMainWindow
        {
        public RibbonForMainWindow (Telerik.Windows.Controls.RadRibbonView ribbonView) { RibbonView = ribbonView; }
        public Telerik.Windows.Controls.RadRibbonView RibbonView { get; private set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    /// <summary>
    /// A property of a ribbon component shown in the customize editor: the wrapped property under a display name,
    /// read-only where asked, whose value is read from and written to the object that holds it (its value holder).
    /// </summary>
    public partial class RibbonComponentProperty
        {
        readonly System.ComponentModel.PropertyDescriptor m_property;
        readonly string m_displayName;
        readonly bool m_readOnly;

        RibbonComponentProperty (System.ComponentModel.PropertyDescriptor property, string displayName, bool readOnly) : base (property)
            {
            m_property = property;
            m_displayName = displayName ?? property.DisplayName;
            m_readOnly = readOnly || property.IsReadOnly;
            }

        public static RibbonComponentProperty Create (System.ComponentModel.PropertyDescriptor property, string displayName, bool readOnly = false)
            {
            return null == property ? null : new RibbonComponentProperty (property, displayName, readOnly);
            }

        public object ValueHolder { get; set; }
        public override string DisplayName { get { return m_displayName; } }
        public override bool IsReadOnly { get { return m_readOnly; } }
        public override Type PropertyType { get { return m_property.PropertyType; } }
        public override Type ComponentType { get { return m_property.ComponentType; } }
        public override bool CanResetValue (object component) { return false; }
        public override object GetValue (object component) { return m_property.GetValue (ValueHolder ?? component); }
        public override void ResetValue (object component) { }
        public override void SetValue (object component, object value) { m_property.SetValue (ValueHolder ?? component, value); }
        public override bool ShouldSerializeValue (object component) { return false; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial class IconSpecification
        {
        public string Name { get { return IconName; } }
        /// <summary>An icon specification by icon name.</summary>
        public static IconSpecification CreateNameIconSpecification (string iconName) { return new IconSpecification (iconName); }
        }

    public partial class RibbonDropDownButtonDefinition
        {
        public IDropDownContainerDefinition DropDownContainer { get; set; }
        }

    public partial class RibbonSplitButtonDefinition
        {
        public IDropDownContainerDefinition DropDownContainer { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon
    {
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public partial class ViewModelContext
        {
        public ViewModelContext (object parent, object hiddenTools) : this (parent, hiddenTools, RibbonSearchCategory.None, null, null) { }
        }

    public partial class RibbonLineStylesViewModel
        {
        public Bentley.UI.Vendor.Wpf.LinePickerItemViewModel ActiveStyle { get; set; }
        public Bentley.UI.Vendor.Wpf.LinePickerItemViewModel SelectedStyle { get; set; }
        /// <summary>The item of the style lists whose value is the name, or null.</summary>
        public Bentley.UI.Vendor.Wpf.LinePickerItemViewModel LinePickerItemViewModelFromValue (string value)
            {
            foreach (var list in new[] { BuiltinStyles, CustomStyles })
                if (null != list)
                    foreach (var item in list)
                        if (null != item && Equals (item.Value as string, value))
                            return item;
            return null;
            }
        public IList<Bentley.UI.Vendor.Wpf.LinePickerItemViewModel> BuiltinStyles { get; set; }
        public IList<Bentley.UI.Vendor.Wpf.LinePickerItemViewModel> CustomStyles { get; set; }
        }

    public partial class RibbonLineWeightsViewModel
        {
        public Bentley.UI.Vendor.Wpf.LinePickerItemViewModel ActiveWeight { get; set; }
        public Bentley.UI.Vendor.Wpf.LinePickerItemViewModel SelectedWeight { get; set; }
        }

    public partial class RibbonElementClassViewModel
        {
        public ElementClassItem SelectedElementClass { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.KeyTips
    {
    public partial class PositionMappingHintService
        {
        public PositionMappingHintService (Telerik.Windows.Controls.RadRibbonView ribbonView) { RibbonView = ribbonView; }
        public Telerik.Windows.Controls.RadRibbonView RibbonView { get; private set; }
        }
    }

namespace Bentley.MstnPlatformNET.WPF
    {
    public partial class WPFInteropHelper
        {
        public WPFInteropHelper (System.Windows.Window window) { Window = window; }
        public System.Windows.Window Window { get; private set; }
        }
    }

namespace Bentley.MstnPlatformNET.WPF
    {
    public partial class MstnRelayCommand
        {
        public bool IsEnabled { get { return CanExecute (null); } }
        public ImageSource LargeImage { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    /// <summary>The backstage (file menu) items of a workflow, by name.</summary>
    public partial class BackstageItemCollectionDefinition : RibbonItem
        {
        public BackstageItemCollectionDefinition (string name) : base (name, RibbonItemType.TabItemsContainer) { }
        public List<IRibbonItem> Items { get; } = new List<IRibbonItem> ();
        }

    public partial class RibbonDefinitionsCache
        {
        public Dictionary<string, RibbonComboBoxDefinition> ComboBoxDefinitions { get; } = new Dictionary<string, RibbonComboBoxDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonMenuItemCollectionDefinition> MenuItemCollectionDefinitions { get; } = new Dictionary<string, RibbonMenuItemCollectionDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, BackstageItemCollectionDefinition> BackstageCollectionDefinitions { get; } = new Dictionary<string, BackstageItemCollectionDefinition> (StringComparer.OrdinalIgnoreCase);

        /// <summary>Reads the definitions of the GUI libraries (the host's reading is not rebuilt: the cache keeps what it holds).</summary>
        public void Load (object libraries) { }

        /// <summary>Forgets every definition.</summary>
        public void ClearCachedData ()
            {
            foreach (System.Collections.IDictionary d in new System.Collections.IDictionary[] { ButtonDefinitions, ButtonGroupDefinitions, DropDownButtonDefinitions, DropDownPanelDefinitions, GroupDefinitions, GroupPanelDefinitions, MenuItemDefinitions, RadioButtonDefinitions, SplitButtonDefinitions, TabDefinitions, ToggleButtonDefinitions, TabCollectionDefinitions, WorkflowDefinitions, QuickAccessCollectionDefinitions, ContextualTabSetDefinitions, BackstageItemDefinitions, ComboBoxDefinitions, MenuItemCollectionDefinitions, BackstageCollectionDefinitions })
                d.Clear ();
            }

        static T ByRef<T> (Dictionary<string, T> definitions, RibbonItem reference, ref bool fromCache) where T : class
            {
            T definition = null == reference ? null : Find (definitions, reference.Name);
            fromCache = null != definition;
            return definition;
            }

        public RibbonTabDefinition GetRibbonTabByName (string name, ref bool fromCache) { var d = Find (TabDefinitions, name); fromCache = null != d; return d; }
        public RibbonGroupDefinition GetRibbonGroupByRef (RibbonGroupReference reference, ref bool fromCache) { return ByRef (GroupDefinitions, reference, ref fromCache); }
        public RibbonButtonDefinition GetRibbonButtonByRef (RibbonButtonReference reference, ref bool fromCache) { return ByRef (ButtonDefinitions, reference, ref fromCache); }
        public RibbonButtonGroupDefinition GetRibbonButtonGroupByRef (RibbonButtonGroupReference reference, ref bool fromCache) { return ByRef (ButtonGroupDefinitions, reference, ref fromCache); }
        public RibbonDropDownButtonDefinition GetRibbonDropDownButtonByRef (RibbonDropDownButtonReference reference, ref bool fromCache) { return ByRef (DropDownButtonDefinitions, reference, ref fromCache); }
        public RibbonSplitButtonDefinition GetRibbonSplitButtonByRef (RibbonSplitButtonReference reference, ref bool fromCache) { return ByRef (SplitButtonDefinitions, reference, ref fromCache); }
        public RibbonRadioButtonDefinition GetRibbonRadioButtonByRef (RibbonRadioButtonReference reference, ref bool fromCache) { return ByRef (RadioButtonDefinitions, reference, ref fromCache); }
        public RibbonToggleButtonDefinition GetRibbonToggleButtonByRef (RibbonToggleButtonReference reference, ref bool fromCache) { return ByRef (ToggleButtonDefinitions, reference, ref fromCache); }
        public RibbonGroupPanelDefinition GetRibbonGroupPanelByRef (RibbonGroupPanelReference reference, ref bool fromCache) { return ByRef (GroupPanelDefinitions, reference, ref fromCache); }
        public RibbonDropDownPanelDefinition GetDropDownPanelByRef (RibbonDropDownPanelReference reference, ref bool fromCache) { return ByRef (DropDownPanelDefinitions, reference, ref fromCache); }
        public RibbonMenuItemCollectionDefinition GetRibbonMenuItemDefinitionCollectionByRef (RibbonMenuItemCollectionReference reference, ref bool fromCache) { return ByRef (MenuItemCollectionDefinitions, reference, ref fromCache); }
        public QuickAccessCollectionDefinition GetQAItemCollectionByName (string name, ref bool hasSerializer) { var d = Find (QuickAccessCollectionDefinitions, name); hasSerializer = false; return d; }
        public BackstageItemCollectionDefinition GetBackstageByName (string name, ref bool isInterop, bool create) { isInterop = false; return Find (BackstageCollectionDefinitions, name); }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial class RibbonMenuItemCollectionDefinition
        {
        public RibbonDropDownContainerType ContainerType { get { return RibbonDropDownContainerType.MenuItemCollection; } }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public abstract partial class RibbonButtonViewModelBase
        {
        public bool IsEnabled { get; set; } = true;
        public string EnableExpression { get; set; }
        public ImageSource SmallImage { get; set; }
        public ImageSource LargeImage { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Commands
    {
    public static partial class MstnNamedCmdCache
        {
        /// <summary>The named command of the id, for the application that owns it.</summary>
        public static NamedMstnCommand GetNamedCommand (string commandId, string owner) { var command = GetNamedCommand (commandId); command.Owner = owner; return command; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial interface IRibbonItem
        {
        bool IsRemovedItem { get; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public abstract partial class RibbonItemViewModel
        {
        public ISupportUniqueOccurrence ParentOccurence { get; set; }
        }

    public partial class RibbonSearchGroup
        {
        public System.Collections.ObjectModel.ObservableCollection<RibbonSearchItem> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<RibbonSearchItem> ();
        }
    }

namespace Bentley.MstnPlatformNET.XDataTree
    {
    public partial class DataTreesProcessor
        {
        public uint HandlerID { get; set; }
        public Bentley.DgnPlatformNET.XDataTree.ECIXDataTreeOwner GetDataTreeOwnerByName (string name) { return null; }
        }

    public static partial class XDataTreeSessionMgr
        {
        public static DataTreesProcessor TaskDataTrees { get; } = new DataTreesProcessor ();
        public static DataTreesProcessor ToolBoxDataTrees { get; } = new DataTreesProcessor ();
        public static DataTreesProcessor MainTaskDataTrees { get; } = new DataTreesProcessor ();
        public static DataTreesProcessor MenuDataTrees { get; } = new DataTreesProcessor ();
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Views
    {
    public partial class RibbonGroupPopupWindow
        {
        public void PopupGroupAtCursor (RibbonGroupPopupPosition position) { }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    // The ribbon definitions that carry key tips give them to the key-tip checks through the UI library's interfaces.
    public partial class RibbonTabReference : Bentley.UI.WpfComponents.ISupportsAccessText { }
    public partial class RibbonTabDefinition : Bentley.UI.WpfComponents.ISupportsAccessText { }
    public partial class RibbonGroupDefinition : Bentley.UI.WpfComponents.ISupportsAccessText { }
    public abstract partial class RibbonButtonDefinitionBase : Bentley.UI.WpfComponents.ISupportsAccessText, Bentley.MstnPlatformNET.Ribbon.ISupportsPopupAccessText { }
    }
