// Stands in for the CAD host's ribbon API types that the ribbon add-in (013) names and the first stand-in lacked:
// the base classes of button, menu-item and drop-down panel definitions and of button references, the command base
// and application commands, the visibility spec, the ribbon group popup and the line style picker. Plain members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.Ribbon;

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial interface ISupportsDropDownContainerDefinition { }
    public partial interface ISupportsButtonSizeParams { }

    /// <summary>A button whose label can show without its icon.</summary>
    public partial interface IButtonSupportsLabelOnly
        {
        bool ShowLabelOnly { get; set; }
        }

    /// <summary>The common part of button definitions (push, drop-down, split, radio, toggle).</summary>
    public abstract partial class RibbonButtonDefinitionBase : RibbonItem, IRibbonButton, ISupportsButtonSizeParams
        {
        public string AccessText { get; set; }
        public string PopupAccessText { get; set; }
        public global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToMedium { get; set; }
        public global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToSmall { get; set; }
        protected RibbonButtonDefinitionBase (string name, RibbonItemType itemType) : base (name, itemType) { }
        public RibbonButtonSize? Size { get; set; }
        }

    /// <summary>The common part of references to button definitions.</summary>
    public abstract partial class RibbonButtonReferenceBase : RibbonItemReference, ISupportsButtonSizeParams
        {
        protected RibbonButtonReferenceBase (string name) : base (name) { }
        public RibbonButtonSize? Size { get; set; }
        public global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToMedium { get; set; }
        public global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToSmall { get; set; }
        }

    /// <summary>The common part of menu item definitions.</summary>
    public abstract partial class RibbonMenuItemBase : RibbonItem, IMenuItemDefinition, Bentley.UI.WpfComponents.ISupportsAccessText
        {
        public string AccessText { get; set; }
        protected RibbonMenuItemBase (string name, RibbonItemType itemType) : base (name, itemType) { }
        public bool IsSeparator { get; set; }
        public bool IsSubMenu { get { return ItemType == RibbonItemType.DropDownItemGroup; } }
        }

    /// <summary>The common part of drop-down panel definitions.</summary>
    public abstract partial class RibbonDropDownPanelBase : RibbonItem
        {
        protected RibbonDropDownPanelBase (string name, RibbonItemType itemType) : base (name, itemType) { }
        }

    /// <summary>The panels of a drop-down, as its container.</summary>
    public partial class RibbonDropDownPanelDefinitionCollection : List<RibbonDropDownPanelBase>, IDropDownContainerDefinition { }

    /// <summary>The owner of definitions that a host command supplies (the command's application).</summary>
    public partial class MstnCommandOwner : IRibbonItemOwner
        {
        public MstnCommandOwner (string owner) { Name = owner; Label = owner; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string FullFileName { get; set; }
        public bool IsReadOnly { get { return true; } }
        public bool IsPersonalDgnlib { get { return false; } }
        }

    /// <summary>When an item shows: always, or as a named expression of the host evaluates.</summary>
    public partial class ItemVisibilitySpec
        {
        public ItemVisibilitySpec (string expression) { Expression = expression; }

        public string Expression { get; private set; }

        public static ItemVisibilitySpec CreateItemVisibilitySpec (string expression) { return new ItemVisibilitySpec (expression); }

        /// <summary>Whether the item shows: with no expression, yes; else as the host's expression evaluator says.</summary>
        public bool IsVisible () { return string.IsNullOrWhiteSpace (Expression) || Bentley.Internal.MstnPlatformNET.NamedExpressionManager.EvaluateAsCriteria (Expression); }

        public object Clone () { return new ItemVisibilitySpec (Expression); }
        }
    }

namespace Bentley.MstnPlatformNET.Commands
    {
    /// <summary>The common part of the host's commands.</summary>
    public abstract partial class MstnCommand : IMstnCommand
        {
        public abstract void Execute ();
        /// <summary>Registers the command for the UI sync events that its enable and visibility expressions name.</summary>
        public virtual void RegisterInterestInUISyncEvents () { }
        }

    /// <summary>A command that an MDL application registers, by its number.</summary>
    public partial class ApplicationRefCommand : MstnCommand
        {
        public ApplicationRefCommand (ulong commandNumber, string commandName, string applicationName)
            {
            CommandNumber = commandNumber;
            CommandName = commandName;
            ApplicationName = applicationName;
            }
        public ulong CommandNumber { get; private set; }
        public string CommandName { get; private set; }
        public string ApplicationName { get; private set; }
        public static ApplicationRefCommand Create (ulong commandNumber, string commandName, string applicationName) { return new ApplicationRefCommand (commandNumber, commandName, applicationName); }
        public override void Execute () { }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon
    {
    public partial interface ISupportsParentControl { }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    /// <summary>The "show all" entry of a search result category.</summary>
    public partial class RibbonSearchShowAll
        {
        public RibbonSearchShowAll (RibbonSearchCategory category) { Category = category; }
        public RibbonSearchCategory Category { get; private set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Views
    {
    /// <summary>A ribbon group shown in a popup window (nothing is shown here).</summary>
    public partial class RibbonGroupPopupWindow
        {
        public RibbonGroupPopupWindow (Telerik.Windows.Controls.RadRibbonGroup group) { Group = group; }
        public Telerik.Windows.Controls.RadRibbonGroup Group { get; private set; }
        public int DisplayRowCount { get; set; }
        public void PopupGroupAtCursor () { }
        public void PopupGroupAtCursor (Point position) { }
        }

    /// <summary>The tooltip of a quick access toolbar item: title and description.</summary>
    public partial class QATToolTip : ToolTip
        {
        public string Title { get; set; }
        public string Description { get; set; }
        }

    /// <summary>A menu item of the ribbon's drop-downs and context menus.</summary>
    public partial class RibbonDropDownMenuItem : Telerik.Windows.Controls.RadMenuItem { }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial class RibbonDropDownPanelDefinitionCollection
        {
        public RibbonDropDownContainerType ContainerType { get { return RibbonDropDownContainerType.DropDownPanelCollection; } }
        }
    }

namespace Bentley.MstnPlatformNET.XDataTree
    {
    /// <summary>The kinds of data trees a design library holds.</summary>
    public enum DgnlibClassType { Tasks, ToolBoxes, MainTask, Menus }

    /// <summary>A list of simple data tree nodes.</summary>
    public partial class SimpleDataTreeNodeCollection : List<SimpleDataTreeNode> { }

    /// <summary>The root nodes of the data trees of one owner.</summary>
    public partial class XDataTreeRootNodesCollection : List<Bentley.DgnPlatformNET.XDataTree.XDataTreeNode> { }
    }

namespace Bentley.MstnPlatformNET
    {
    /// <summary>The host's element templates: the active one, and the tree of those available (none is held here).</summary>
    public static partial class ElementTemplateMgr
        {
        public static string ActiveElementTemplatePath { get; set; }
        public static XDataTree.SimpleDataTreeNodeCollection GenerateTreeOfAvailableTemplates (Bentley.DgnPlatformNET.DgnFile file) { return new XDataTree.SimpleDataTreeNodeCollection (); }
        }
    }

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>The host's icon picker dialog (not shown here: it answers Cancel).</summary>
    public partial class IconSpecificationEditorDialog : IDisposable
        {
        public string DgnLibIconName { get; set; }
        public Bentley.MstnPlatformNET.Ribbon.Models.IconSpecification NamedIcon { get; set; }
        public System.Windows.Forms.DialogResult ShowDialog () { return System.Windows.Forms.DialogResult.Cancel; }
        public void Dispose () { }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    /// <summary>An element class of the element class picker.</summary>
    public partial class ElementClassItem
        {
        public string Name { get; set; }
        public int Value { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    /// <summary>Builds a name from a seed that a test accepts as unique (seed, then seed with a number).</summary>
    public static class UniqueNameBuilder
        {
        public static string BuildUniqueName (string seed, Func<string, bool> isUnique, bool forCopy)
            {
            string name = seed;
            for (int i = forCopy ? 1 : 2; !isUnique (name); i++)
                name = seed + " " + i;
            return name;
            }
        }

    /// <summary>How a ribbon group resizes its panel.</summary>
    public enum ResizePanelType { Buttons, Collapsible, OrderedWrap }
    }

namespace Bentley.MstnPlatformNET.Ribbon
    {
    /// <summary>How a drop-down panel lays out its content.</summary>
    public enum RibbonDropDownPanelType { ContentHorizontal, ContentVertical }

    /// <summary>The ribbon's own commands (quick access toolbar position, minimize).</summary>
    public static class RibbonCommands
        {
        public static System.Windows.Input.RoutedCommand ToggleQATPositionCommand { get; } = new System.Windows.Input.RoutedCommand ("ToggleQATPosition", typeof (RibbonCommands));
        public static System.Windows.Input.RoutedCommand MinimizeRibbonCommand { get; } = new System.Windows.Input.RoutedCommand ("MinimizeRibbon", typeof (RibbonCommands));
        }

    /// <summary>The cloud sign-in session of the host: the stand-in has no sign-in service, so no user session is active.</summary>
    public sealed class ConnectHelper
        {
        public static ConnectHelper Instance { get; } = new ConnectHelper ();
        public bool IsUserSessionActive { get { return false; } }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Views
    {
    /// <summary>The host's example custom ribbon tab, added by key-in (the stand-in's ribbon is not shown: nothing is added).</summary>
    public static class CustomRibbonTab
        {
        public static void AddMyself (string unparsed) { }
        public static void RemoveMyself (string unparsed) { }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    /// <summary>The colour of the active level (the stand-in's levels carry none).</summary>
    public static class ColorUtils
        {
        public static Bentley.UI.Drawing.DgnColor GetDgnColorForActiveLevel () { return null; }
        }

    /// <summary>The levels of a model for the level picker.</summary>
    public static class DgnLevelsViewModelHelper
        {
        public static List<Bentley.MstnPlatformNET.WPF.DgnLevel> GetDgnLevelsCollection (object modelRef) { return new List<Bentley.MstnPlatformNET.WPF.DgnLevel> (); }
        public static void RemoveNonFilterLevels (System.Collections.ObjectModel.ObservableCollection<Bentley.MstnPlatformNET.WPF.DgnLevel> levels) { }
        public static Bentley.MstnPlatformNET.WPF.LevelFilter GetLevelFilter (object modelRef) { return null; }
        }
    }

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>The state the host's template extension keeps for its dialogs.</summary>
    public static class TemplateExtensionManager
        {
        public static ApplicationStateData ApplicationState { get; } = new ApplicationStateData ();
        public class ApplicationStateData { public int IconSelectorComboIndex { get; set; } }
        }
    }

namespace Bentley.Internal.MstnPlatformNET
    {
    /// <summary>Usage tracking of the host (not kept by the stand-in).</summary>
    public static class FeatureTracking
        {
        public static void MarkFeature (string feature) { }
        }

    /// <summary>The host's file dialogs: none is shown here, so no file is picked.</summary>
    public static class FileDialogFilter
        {
        public static string OpenFile (string initialPath) { return null; }
        public static Bentley.DgnPlatformNET.DgnDocumentMoniker OpenDgnFileDialog (string initialPath, ref bool openReadOnly, params object[] rest) { return null; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    /// <summary>The visible state of an item, by its older names (the view models' visibility is WPF's).</summary>
    public static class VisibilityType
        {
        public const System.Windows.Visibility Visible = System.Windows.Visibility.Visible;
        public const System.Windows.Visibility Collapsed = System.Windows.Visibility.Collapsed;
        }

    public static class RibbonItemVisibility
        {
        public const System.Windows.Visibility Visible = System.Windows.Visibility.Visible;
        public const System.Windows.Visibility Collapsed = System.Windows.Visibility.Collapsed;
        }
    }
