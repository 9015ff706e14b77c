// Stand-in for the members of the Telerik WPF ribbon controls that the ribbon add-in (013) calls: plain properties,
// dependency properties the add-in binds to, and the drop-down events, on the WPF base controls; nothing is drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls.RibbonView
    {
    public enum RibbonGroupVariant { Collapsed, Small, Medium, Large }
    public enum ActivationMode { AltKey, AltKeyAndAccessKey, None }

    /// <summary>The ribbon's key tips: access texts kept as attached values.</summary>
    public static partial class KeyTipService
        {
        static readonly DependencyProperty AccessTextProperty = DependencyProperty.RegisterAttached ("AccessText", typeof (string), typeof (KeyTipService));
        static readonly DependencyProperty IsKeyTipsEnabledProperty = DependencyProperty.RegisterAttached ("IsKeyTipsEnabled", typeof (bool), typeof (KeyTipService));
        static readonly DependencyProperty ActivationModeProperty = DependencyProperty.RegisterAttached ("ActivationMode", typeof (ActivationMode), typeof (KeyTipService));
        static readonly DependencyProperty AccessKeyProperty = DependencyProperty.RegisterAttached ("AccessKey", typeof (KeyGesture), typeof (KeyTipService));
        public static object KeyboardHelper { get; set; }
        public static void SetAccessText (DependencyObject element, string value) { element.SetValue (AccessTextProperty, value); }
        public static string GetAccessText (DependencyObject element) { return (string)element.GetValue (AccessTextProperty); }
        public static void SetIsKeyTipsEnabled (DependencyObject element, bool value) { element.SetValue (IsKeyTipsEnabledProperty, value); }
        public static void SetActivationMode (DependencyObject element, ActivationMode value) { element.SetValue (ActivationModeProperty, value); }
        public static void SetAccessKey (DependencyObject element, KeyGesture value) { element.SetValue (AccessKeyProperty, value); }
        }

    /// <summary>A ribbon's key-tip state (no key tips are shown here).</summary>
    public class RibbonKeyTipService
        {
        public void ShowKeyTipsForCurrentBackstageItemContents () { }
        public bool ActivateTabKeyTips (object tab = null) { return false; }
        }
    }

namespace Telerik.Windows.Controls
    {
    public partial class RadDropDownButton
        {
        public static readonly RoutedEvent DropDownOpeningEvent = EventManager.RegisterRoutedEvent ("DropDownOpening", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (RadDropDownButton));
        public static readonly RoutedEvent DropDownOpenedEvent = EventManager.RegisterRoutedEvent ("DropDownOpened", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (RadDropDownButton));
        public static readonly RoutedEvent DropDownClosedEvent = EventManager.RegisterRoutedEvent ("DropDownClosed", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (RadDropDownButton));
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent ("Click", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (RadDropDownButton));
        public event RoutedEventHandler DropDownOpening { add { AddHandler (DropDownOpeningEvent, value); } remove { RemoveHandler (DropDownOpeningEvent, value); } }
        public event RoutedEventHandler DropDownOpened { add { AddHandler (DropDownOpenedEvent, value); } remove { RemoveHandler (DropDownOpenedEvent, value); } }
        public event RoutedEventHandler DropDownClosed { add { AddHandler (DropDownClosedEvent, value); } remove { RemoveHandler (DropDownClosedEvent, value); } }
        public event RoutedEventHandler Click { add { AddHandler (ClickEvent, value); } remove { RemoveHandler (ClickEvent, value); } }
        public bool KeepOpen { get; set; }
        public double DropDownWidth { get; set; }
        public double DropDownHeight { get; set; }
        }

    public partial class RadRibbonDropDownButton
        {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register ("Text", typeof (string), typeof (RadRibbonDropDownButton));
        public string Text { get { return (string)GetValue (TextProperty); } set { SetValue (TextProperty, value); } }
        public ButtonSize Size { get; set; }
        public bool IsAutoSize { get; set; }
        public CollapseThreshold CollapseToSmall { get; set; }
        public CollapseThreshold CollapseToMedium { get; set; }
        public ImageSource SmallImage { get; set; }
        public ImageSource LargeImage { get; set; }
        }

    public partial class RadRibbonSplitButton
        {
        public static readonly RoutedEvent DropDownOpenedEvent = EventManager.RegisterRoutedEvent ("DropDownOpened", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (RadRibbonSplitButton));
        public static readonly RoutedEvent DropDownClosedEvent = EventManager.RegisterRoutedEvent ("DropDownClosed", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (RadRibbonSplitButton));
        public event RoutedEventHandler DropDownOpened { add { AddHandler (DropDownOpenedEvent, value); } remove { RemoveHandler (DropDownOpenedEvent, value); } }
        public event RoutedEventHandler DropDownClosed { add { AddHandler (DropDownClosedEvent, value); } remove { RemoveHandler (DropDownClosedEvent, value); } }
        public string Text { get; set; }
        public ButtonSize Size { get; set; }
        public bool IsAutoSize { get; set; }
        public ImageSource SmallImage { get; set; }
        public ImageSource LargeImage { get; set; }
        }

    public partial class RadRibbonButton
        {
        public ButtonSize Size { get; set; }
        public bool IsAutoSize { get; set; }
        public string Text { get; set; }
        public ImageSource SmallImage { get; set; }
        public ImageSource LargeImage { get; set; }
        public CollapseThreshold CollapseToSmall { get; set; }
        public CollapseThreshold CollapseToMedium { get; set; }
        }

    public partial class RadRibbonToggleButton
        {
        public ButtonSize Size { get; set; }
        public bool IsAutoSize { get; set; }
        public string Text { get; set; }
        public ImageSource SmallImage { get; set; }
        public ImageSource LargeImage { get; set; }
        }

    public partial class RadRibbonRadioButton
        {
        public ButtonSize Size { get; set; }
        public bool IsAutoSize { get; set; }
        public string Text { get; set; }
        public ImageSource SmallImage { get; set; }
        public ImageSource LargeImage { get; set; }
        }

    public partial class RadRibbonBackstageItem
        {
        public bool IsDefault { get; set; }
        public bool IsSelectable { get; set; } = true;
        public bool IsSelected { get; set; }
        public bool IsGroupSeparator { get; set; }
        public bool CloseOnClick { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        }

    public partial class RadRibbonContextualGroup
        {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register ("IsActive", typeof (bool), typeof (RadRibbonContextualGroup));
        public bool IsActive { get { return (bool)GetValue (IsActiveProperty); } set { SetValue (IsActiveProperty, value); } }
        public object Header { get; set; }
        public Brush Color { get; set; }
        public bool SelectFirstTabOnActivation { get; set; }
        }

    public partial class RadRibbonGallery
        {
        public event EventHandler IsOpenChanged;
        }

    public partial class RadRibbonGroup
        {
        public RibbonGroupVariant DefaultVariant { get; set; }
        }

    public partial class RadRibbonTab
        {
        public bool IsSelected { get; set; }
        public string ContextualGroupName { get; set; }
        }

    public partial class RadRibbonView
        {
        readonly System.Collections.ObjectModel.ObservableCollection<RadRibbonContextualGroup> m_contextualGroups = new System.Collections.ObjectModel.ObservableCollection<RadRibbonContextualGroup> ();
        public event RadSelectionChangedEventHandler PreviewSelectionChanged;
        public event RadSelectionChangedEventHandler SelectionChanged;
        public event EventHandler<Telerik.Windows.RadRoutedEventArgs> HelpRequested;
        public event EventHandler<RadRoutedEventArgs> ApplicationMenuOpenStateChanged;
        public bool IsBackstageOpen { get; set; }
        public string Title { get; set; }
        public bool IsMinimizedPopupOpen { get; set; }
        public bool IsKeyTipsOpen { get; set; }
        public bool IsApplicationMenuOpen { get; set; }
        public bool IsMouseWheelTabScrollingEnabled { get; set; }
        public double ContentHeight { get; set; }
        public RibbonKeyTipService KeyTipService { get; } = new RibbonKeyTipService ();
        public RadRibbonTab SelectedTab { get; set; }
        public object SelectedItem { get; set; }
        public RadRibbonBackstage Backstage { get; set; }
        public QuickAccessToolBar QuickAccessToolBar { get; set; }
        public FrameworkElement ApplicationButtonElement { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<RadRibbonContextualGroup> ContextualGroups { get { return m_contextualGroups; } }
        }

    public partial class RadListBox
        {
        /// <summary>The data item that a container of the list shows.</summary>
        public object GetDataItem (DependencyObject container) { return ItemContainerGenerator.ItemFromContainer (container); }
        }

    public partial class RadTreeView
        {
        public RadTreeViewItem SelectedContainer { get; set; }
        public void ExpandAll () { }
        public void ExpandItemByPath (string path) { }
        }

    public partial class RadTreeViewItem
        {
        public int Index { get { return null == ParentItem ? (null == ParentTreeView ? -1 : ParentTreeView.Items.IndexOf (Item)) : ParentItem.Items.IndexOf (Item); } }
        public string FullPath { get; set; }
        public void EnsureVisible () { }
        }

    public partial class ScreenTip
        {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached ("Title", typeof (object), typeof (ScreenTip));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.RegisterAttached ("Description", typeof (object), typeof (ScreenTip));
        public static void SetTitle (DependencyObject element, object value) { element.SetValue (TitleProperty, value); }
        public static void SetDescription (DependencyObject element, object value) { element.SetValue (DescriptionProperty, value); }
        }
    }

namespace Telerik.Windows.Controls.Data.PropertyGrid
    {
    public partial class PropertyDefinition
        {
        public PropertyDefinition () { }
        public PropertyDefinition (System.ComponentModel.ItemPropertyInfo propertyInfo) { DisplayName = propertyInfo.Name; }
        public string DisplayName { get; set; }
        public int OrderIndex { get; set; }
        public bool IsReadOnly { get; set; }
        public DataTemplate EditorTemplate { get; set; }
        public System.Windows.Data.BindingBase Binding { get; set; }
        }

    public partial class PropertyDefinitionCollection
        {
        public void AddRange (System.Collections.Generic.IEnumerable<PropertyDefinition> definitions)
            {
            foreach (PropertyDefinition definition in definitions)
                Add (definition);
            }
        }
    }

namespace Telerik.Windows.Controls.TreeView
    {
    public partial class TreeViewDragDropOptions
        {
        public RadTreeViewItem DropTargetItem { get; set; }
        public RadTreeViewItem DragSourceItem { get; set; }
        public RadTreeView DropTargetTree { get; set; }
        public object DragVisual { get; set; }
        }
    }

namespace Telerik.Windows
    {
    /// <summary>The system's window metrics (the small icon size): 16 by 16 here.</summary>
    public class SystemParameters2
        {
        private Size smallIconSize = new Size (16, 16);
        public static SystemParameters2 Current { get; } = new SystemParameters2 ();
        public Size SmallIconSize { get { return smallIconSize; } }
        }
    }

namespace Telerik.Windows.Controls.TreeView
    {
    /// <summary>The visual that follows a tree view drag: the drop it would make.</summary>
    public class TreeViewDragVisual : ContentControl
        {
        public object DropActionText { get; set; }
        public object DropTarget { get; set; }
        public DataTemplate DropTargetTemplate { get; set; }
        public bool IsDropPossible { get; set; }
        }
    }

namespace Telerik.Windows.Controls
    {
    /// <summary>A separator between ribbon items.</summary>
    public class Separator : System.Windows.Controls.Separator { }
    }

namespace Telerik.Windows.DragDrop
    {
    public static class DataObjectExtensions013
        {
        /// <summary>Whether a dragged item list holds the item.</summary>
        public static bool Contains (this System.Collections.IEnumerable items, object item)
            {
            foreach (object x in items)
                if (Equals (x, item))
                    return true;
            return false;
            }

        /// <summary>The data of that format in a drag payload (an IDataObject), or null.</summary>
        public static object GetDataFromObject (this object data, string format)
            {
            var dataObject = data as IDataObject;
            return null != dataObject && dataObject.GetDataPresent (format) ? dataObject.GetData (format) : null;
            }
        }
    }
