// Stand-in for the Telerik UI for WPF ribbon controls (Telerik.Windows.Controls, .RibbonView) and the combo box, list
// box and drop-down button that the ribbon add-in (013) uses, on the WPF base controls: called members only.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize { Small, Medium, Large, Default = Large }
    public enum CollapseThreshold { Never, NonCollapsible, WhenGroupIsMedium, WhenGroupIsSmall, One, Two, Three }

    public partial interface IRibbonButton { ButtonSize Size { get; set; } }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.RibbonView;

    public enum QuickAccessToolBarPosition { AboveRibbon, BelowRibbon, NotHosted }
    public enum TextSearchMode { StartsWith, Contains, StartsWithCaseSensitive, ContainsCaseSensitive }

    public partial class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems) : base(routedEvent, removedItems, addedItems) { }
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    /// <summary>The ribbon: tabs, quick access toolbar, backstage; minimizable.</summary>
    public partial class RadRibbonView : ItemsControl
    {
        public bool IsMinimized { get; set; }
        public QuickAccessToolBarPosition QuickAccessToolBarPosition { get; set; }
    }

    public partial class RadRibbonTab : HeaderedItemsControl { }
    public partial class RadRibbonGroup : HeaderedItemsControl { }
    public partial class RadRibbonContextualGroup : ItemsControl { }
    public partial class RadRibbonBackstage : ItemsControl { }
    public partial class RadRibbonBackstageItem : HeaderedContentControl { }
    public partial class RadRibbonButton : Button, IRibbonButton { }
    public partial class RadRibbonToggleButton : ToggleButton, IRibbonButton { }
    public partial class RadRibbonRadioButton : RadioButton, IRibbonButton { }
    /// <summary>A button that opens its drop-down content in a popup.</summary>
    public partial class RadDropDownButton : ContentControl
    {
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register("DropDownContent", typeof(object), typeof(RadDropDownButton));
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(RadDropDownButton));

        public object DropDownContent { get { return GetValue(DropDownContentProperty); } set { SetValue(DropDownContentProperty, value); } }
        public bool IsOpen { get { return (bool)GetValue(IsOpenProperty); } set { SetValue(IsOpenProperty, value); } }
    }
    public partial class RadRibbonDropDownButton : RadDropDownButton, IRibbonButton { }
    public partial class RadRibbonSplitButton : RadSplitButton, IRibbonButton { }
    public partial class RadRibbonGallery : ItemsControl { }
    public partial class RadButtonGroup : ItemsControl { }
    public partial class RadOrderedWrapPanel : Panel { }
    public partial class RadCollapsiblePanel : Panel { }
    public partial class RadComboBox : ComboBox { }
    public partial class RadListBox : ListBox { }
    public partial class RadListBoxItem : ListBoxItem { }
    public partial class RadToolBar : ItemsControl { }
    public partial class RadButton : Button { }
}

namespace Telerik.Windows.Controls
{
    /// <summary>The base of a combo box's text-search highlighting.</summary>
    public partial class HighlightBehavior
    {
        public virtual int FindHighlightedIndex(string searchText, IList filteredItems, System.Collections.Generic.IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode) { return -1; }
    }

    /// <summary>The base of a combo box's text-search filtering.</summary>
    public partial class FilteringBehavior
    {
        public virtual System.Collections.Generic.IEnumerable<object> FindMatchingItems(string searchText, IList items, System.Collections.Generic.IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode) { return new object[0]; }
    }

    /// <summary>The Telerik message box, over the WPF one.</summary>
    public static partial class RadMessageBox
    {
        public static MessageBoxResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button) { return MessageBox.Show(text, caption, button); }
    }
}

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    public partial class PropertyDefinition { }
    public partial class PropertyDefinitionCollection : System.Collections.ObjectModel.ObservableCollection<PropertyDefinition> { }
}

namespace Telerik.Windows.Controls
{
    public partial class RadContextMenu
    {
        public RadContextMenu()
        {
            Opened += (s, e) => { RadRoutedEventHandler handler = Opening; if (handler != null) handler(this, new RadRoutedEventArgs(e.RoutedEvent, this)); };
        }

        /// <summary>Raised as the menu opens.</summary>
        public event RadRoutedEventHandler Opening;
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.Data.PropertyGrid;

    /// <summary>A grid of the properties of an item: the properties that its definitions name.</summary>
    public partial class RadPropertyGrid : Control
    {
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register("Item", typeof(object), typeof(RadPropertyGrid));

        private readonly PropertyDefinitionCollection m_definitions = new PropertyDefinitionCollection();

        public object Item { get { return GetValue(ItemProperty); } set { SetValue(ItemProperty, value); } }
        public bool AutoGeneratePropertyDefinitions { get; set; }
        public PropertyDefinitionCollection PropertyDefinitions { get { return m_definitions; } }

        public void Rebind() { }
    }
}

namespace Telerik.Windows.Controls.RibbonView
{
    /// <summary>The ribbon's key tips (access keys shown on Alt).</summary>
    public static partial class KeyTipService { }
}

namespace Telerik.Windows.Controls
{
    public partial class ScreenTip : ToolTip { }
    public partial class RadToggleButton : ToggleButton { }
    public partial class RadAutoCompleteBox : ItemsControl { }
    public partial class RadWatermarkTextBox : TextBox { }
    public partial class QuickAccessToolBar : ItemsControl { }
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}
