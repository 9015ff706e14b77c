// Stands in for the CAD host's ribbon API (Bentley.MstnPlatformNET.Ribbon): the ribbon manager that the ribbon add-in
// registers itself with as the ribbon view provider and component provider, the search helper, the image helper and
// the ribbon state store, and the interfaces that the add-in's view models implement. The host's ribbon window is not
// rebuilt: the manager keeps what is registered with it and answers plainly (no main window, no popups).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Telerik.Windows.Controls;

namespace Bentley.MstnPlatformNET.Ribbon
    {
    public enum RibbonGroupZone { Main, Center, LeftBottom, Overflow, Primary, Attributes, Task }

    /// <summary>What the ribbon add-in provides to the host's ribbon: its pickers, workflows and group look-ups.</summary>
    public partial interface IRibbonViewProvider
        {
        }

    /// <summary>The ribbon actions (tabs, backstage, popups) that the ribbon control carries out for the host.</summary>
    public partial interface IRibbonActionProvider
        {
        }

    /// <summary>A provider of ribbon components (pickers and the like) that the ribbon builds by name.</summary>
    public partial interface IRibbonComponentProvider
        {
        }

    /// <summary>
    /// The base of component providers: each registers the definitions it adds to the ribbon, and makes the view models
    /// of its definitions and the controls of its view models; by default a provider adds and makes nothing.
    /// </summary>
    public abstract partial class BaseRibbonComponentProvider : IRibbonComponentProvider
        {
        public abstract string ProviderKey { get; }
        public virtual IList<RibbonTabDefinition> RegisterTabDefinitions () { return null; }
        public virtual IList<RibbonGroupDefinition> RegisterGroupDefinitions () { return null; }
        public virtual IList<RibbonDropDownButtonDefinition> RegisterDropDownButtonDefinitions () { return null; }
        public virtual IList<BackstageItemDefinition> RegisterBackstageItemDefinitions () { return null; }
        public virtual IRibbonItemViewModel CreateTabViewModelFromDefinition (RibbonTabDefinition definition, ViewModelContext context) { return null; }
        public virtual IRibbonItemViewModel CreateGroupViewModelFromDefinition (RibbonGroupDefinition definition, ViewModelContext context) { return null; }
        public virtual IRibbonItemViewModel CreateDropDownButtonViewModelFromDefinition (RibbonDropDownButtonDefinition definition, ViewModelContext context) { return null; }
        public virtual IRibbonItemViewModel CreateBackstageItemViewModelFromDefinition (BackstageItemDefinition definition, ViewModelContext context) { return null; }
        public virtual RadRibbonTab CreateTabFromViewModel (IRibbonItemViewModel viewModel) { return null; }
        public virtual RadRibbonGroup CreateGroupFromViewModel (IRibbonItemViewModel viewModel) { return null; }
        public virtual RadDropDownButton CreateDropDownButtonFromViewModel (IRibbonItemViewModel viewModel) { return null; }
        public virtual RadRibbonBackstageItem CreateBackstageItemFromViewModel (IRibbonItemViewModel viewModel) { return null; }
        }

    public partial interface IRibbonGroup : IRibbonItem { }
    public partial interface IRibbonTab : IRibbonItem { }
    public partial interface IRibbonButton : IRibbonItem { }
    public partial interface IRibbonUISyncObject { }
    public partial interface IComponentPropertiesProvider { }
    public partial interface INamedComponent
        {
        string Name { get; }
        }
    public partial interface INamedUIComponent { }
    public partial interface IUIComponent { }
    public partial interface ISupportUniqueOccurrence
        {
        string UniqueOccurrenceName { get; }
        string UniqueOccurrenceLabel { get; }
        ISupportUniqueOccurrence ParentOccurence { get; }
        }
    public partial interface ISupportsApplicationParams { }
    public partial interface ISupportsCommand { }
    public partial interface ISupportsComponentPropertiesProvider { }
    public partial interface ISupportsDropDownContainer { }
    public partial interface ISupportsEnableExpression
        {
        string EnableExpression { get; set; }
        }
    public partial interface ISupportsExtendedData { }
    public partial interface ISupportsGroupParams { }
    public partial interface ISupportsHidingViaUserPrefs { }
    public partial interface ISupportsMargin { }
    public partial interface ISupportsMstnRelayCommand { }
    public partial interface ISupportsOverrideLabel { }
    public partial interface ISupportsParentControl { }
    public partial interface ISupportsPopupAccessText
        {
        string PopupAccessText { get; set; }
        }
    public partial interface ISupportsReferenceMatchProcessing { }
    public partial interface ISupportsRemoveByReference { }
    public partial interface ISupportsRibbonItemType
        {
        RibbonItemType ItemType { get; }
        }
    public partial interface ISupportsSeparatorBefore { }
    public partial interface ISupportsSpecifiedSize { }
    public partial interface ISupportsSyncItemEvents { }
    public partial interface ISupportsToolTipTitle { }
    public partial interface ISupportsVisibilitySpec
        {
        ItemVisibilitySpec VisibilitySpec { get; set; }
        }
    public partial interface ISupportsVisibilitySpecAndItemSync { }
    public partial interface ISupportsWidthSpecification { }

    /// <summary>An entry of the pinned ribbon groups of a workflow.</summary>
    public partial class PinnedGroupEntry { }

    /// <summary>An entry of the ribbon groups whose button size the user has overridden.</summary>
    public partial class ButtonSizeOverrideEntry { }

    /// <summary>The host's ribbon manager: the one instance the add-in registers with.</summary>
    public partial class RibbonManager
        {
        public const string CFGVAR_SHOWRIBBONITEMINTERNALNAME = "MS_RIBBON_SHOWITEMINTERNALNAME";
        public const string CFGVAR_FALLBACKWORKFLOW_2D = "MS_RIBBON_FALLBACKWORKFLOW_2D";
        public const string CFGVAR_FALLBACKWORKFLOW_3D = "MS_RIBBON_FALLBACKWORKFLOW_3D";

        private static readonly RibbonManager s_manager = new RibbonManager ();
        private readonly List<IRibbonComponentProvider> m_providers = new List<IRibbonComponentProvider> ();

        public static RibbonManager Manager { get { return s_manager; } }

        public IRibbonViewProvider RibbonViewProvider { get; set; }

        public IRibbonActionProvider ActionProvider { get; set; }

        /// <summary>The registered component providers, in registration order.</summary>
        public IList<IRibbonComponentProvider> ComponentProviders { get { return m_providers; } }

        public void RegisterRibbonComponentProvider (IRibbonComponentProvider provider)
            {
            if (!m_providers.Contains (provider))
                m_providers.Add (provider);
            }
        }

    public static partial class RibbonSearchHelper
        {
        public static string ActiveWorkflow { get; set; }
        }

    public static partial class ImageHelper
        {
        }

    /// <summary>The ribbon's state saved between sessions (minimized, QAT position, search MRUs, pinned groups).</summary>
    public partial class RibbonState
        {
        private static readonly RibbonState s_data = new RibbonState ();

        public static RibbonState RibbonStateData { get { return s_data; } }
        }

    public enum IconSize { Small, Large }
    public enum RibbonDropDownContainerType { ButtonGroup, DropDownPanelCollection, MenuDefinition, MenuItemCollection, RadMenu, RibbonDropDownPanel, RibbonMenuItemCollection, WPFLayoutContainer }
    public static partial class RibbonComponentHelper { }
    public partial class RibbonForMainWindow { }
    }


