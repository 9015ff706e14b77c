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

    public interface IRibbonButton { }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.RibbonView;

    public enum QuickAccessToolBarPosition { AboveRibbon, BelowRibbon, NotHosted }
    public enum TextSearchMode { StartsWith, Contains, StartsWithCaseSensitive, ContainsCaseSensitive }

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems) : base(routedEvent, removedItems, addedItems) { }
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    /// <summary>The ribbon: tabs, quick access toolbar, backstage; minimizable.</summary>
    public class RadRibbonView : ItemsControl
    {
        public bool IsMinimized { get; set; }
        public QuickAccessToolBarPosition QuickAccessToolBarPosition { get; set; }
    }

    public class RadRibbonTab : HeaderedItemsControl { }
    public class RadRibbonGroup : HeaderedItemsControl { }
    public class RadRibbonContextualGroup : ItemsControl { }
    public class RadRibbonBackstage : ItemsControl { }
    public class RadRibbonBackstageItem : HeaderedContentControl { }
    public class RadRibbonButton : Button, IRibbonButton { }
    public class RadRibbonToggleButton : ToggleButton, IRibbonButton { }
    public class RadRibbonRadioButton : RadioButton, IRibbonButton { }
    /// <summary>A button that opens its drop-down content in a popup.</summary>
    public class RadDropDownButton : ContentControl
    {
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register("DropDownContent", typeof(object), typeof(RadDropDownButton));
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(RadDropDownButton));

        public object DropDownContent { get { return GetValue(DropDownContentProperty); } set { SetValue(DropDownContentProperty, value); } }
        public bool IsOpen { get { return (bool)GetValue(IsOpenProperty); } set { SetValue(IsOpenProperty, value); } }
    }
    public class RadRibbonDropDownButton : RadDropDownButton, IRibbonButton { }
    public class RadRibbonSplitButton : RadSplitButton, IRibbonButton { }
    public class RadRibbonGallery : ItemsControl { }
    public class RadButtonGroup : ItemsControl { }
    public class RadOrderedWrapPanel : Panel { }
    public class RadCollapsiblePanel : Panel { }
    public class RadComboBox : ComboBox { }
    public class RadListBox : ListBox { }
    public class RadListBoxItem : ListBoxItem { }
    public class RadToolBar : ItemsControl { }
    public class RadButton : Button { }
}

namespace Telerik.Windows.Controls
{
    /// <summary>The base of a combo box's text-search highlighting.</summary>
    public class HighlightBehavior
    {
        public virtual int FindHighlightedIndex(string searchText, IList filteredItems, System.Collections.Generic.IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode) { return -1; }
    }

    /// <summary>The base of a combo box's text-search filtering.</summary>
    public class FilteringBehavior
    {
        public virtual System.Collections.Generic.IEnumerable<object> FindMatchingItems(string searchText, IList items, System.Collections.Generic.IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode) { return new object[0]; }
    }

    /// <summary>The Telerik message box, over the WPF one.</summary>
    public static class RadMessageBox
    {
        public static MessageBoxResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button) { return MessageBox.Show(text, caption, button); }
    }
}

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    public class PropertyDefinition { }
    public class PropertyDefinitionCollection : System.Collections.ObjectModel.ObservableCollection<PropertyDefinition> { }
}

namespace Telerik.Windows.Controls
{
    public partial class RadContextMenu
    {
        public RadContextMenu()
        {
            Opened += (s, e) => { RoutedEventHandler handler = Opening; if (handler != null) handler(this, e); };
        }

        /// <summary>Raised as the menu opens.</summary>
        public event RoutedEventHandler Opening;
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.Data.PropertyGrid;

    /// <summary>A grid of the properties of an item: the properties that its definitions name.</summary>
    public class RadPropertyGrid : Control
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
    public class ScreenTip : ToolTip { }
    public class RadToggleButton : ToggleButton { }
    public partial class RadAutoCompleteBox : ItemsControl { }
    public partial class RadWatermarkTextBox : TextBox { }
    public class QuickAccessToolBar : ItemsControl { }
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}
