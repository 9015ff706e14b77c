// Stand-in for the Telerik UI for WPF controls (Telerik.Windows.Controls, .Navigation, .Breadcrumb, .TreeView):
// the tree view, its items, context menu, menu item, split button and breadcrumb that Bentley.EC.Controls uses,
// on the WPF base controls.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows
{
    /// <summary>Routed event data of the Telerik controls.</summary>
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs() { }
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows;

    /// <summary>Where a dragged item drops relative to the item under the pointer.</summary>
    public enum DropPosition { Before, Inside, After, Outside, None }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest visual (or logical) ancestor of the given type, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            DependencyObject parent = (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
                parent = (parent is Visual ? VisualTreeHelper.GetParent(parent) : null) ?? LogicalTreeHelper.GetParent(parent);
            return (T)parent;
        }
    }

    public class RadTreeViewItemPreparedEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewItemPreparedEventArgs(RadTreeViewItem preparedItem) { PreparedItem = preparedItem; }
        public RadTreeViewItem PreparedItem { get; private set; }
    }

    public class RadTreeViewItemEditedEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewItemEditedEventArgs(RoutedEvent routedEvent, RadTreeViewItem source, object newValue, object oldValue)
            : base(routedEvent, source) { NewValue = newValue; OldValue = oldValue; }
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
    }

    /// <summary>A hierarchical tree view with load-on-demand, editing and multi-selection.</summary>
    public partial class RadTreeView : ItemsControl
    {
        public static readonly DependencyProperty IsLoadOnDemandEnabledProperty = DependencyProperty.Register("IsLoadOnDemandEnabled", typeof(bool), typeof(RadTreeView));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(RadTreeView));
        public static readonly DependencyProperty IsDragDropEnabledProperty = DependencyProperty.Register("IsDragDropEnabled", typeof(bool), typeof(RadTreeView));
        public static readonly DependencyProperty ItemEditTemplateProperty = DependencyProperty.Register("ItemEditTemplate", typeof(DataTemplate), typeof(RadTreeView));
        public static readonly DependencyProperty IsDropPreviewLineEnabledProperty = DependencyProperty.Register("IsDropPreviewLineEnabled", typeof(bool), typeof(RadTreeView));

        private readonly ObservableCollection<object> m_selectedItems = new ObservableCollection<object>();

        public RadTreeView()
        {
            m_selectedItems.CollectionChanged += (s, e) =>
            {
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                        (System.Collections.IList)e.OldItems ?? new object[0], (System.Collections.IList)e.NewItems ?? new object[0]));
            };
        }

        public bool IsLoadOnDemandEnabled { get { return (bool)GetValue(IsLoadOnDemandEnabledProperty); } set { SetValue(IsLoadOnDemandEnabledProperty, value); } }
        public bool IsEditable { get { return (bool)GetValue(IsEditableProperty); } set { SetValue(IsEditableProperty, value); } }
        public bool IsDragDropEnabled { get { return (bool)GetValue(IsDragDropEnabledProperty); } set { SetValue(IsDragDropEnabledProperty, value); } }
        public DataTemplate ItemEditTemplate { get { return (DataTemplate)GetValue(ItemEditTemplateProperty); } set { SetValue(ItemEditTemplateProperty, value); } }
        public bool IsDropPreviewLineEnabled { get { return (bool)GetValue(IsDropPreviewLineEnabledProperty); } set { SetValue(IsDropPreviewLineEnabledProperty, value); } }

        public ObservableCollection<object> SelectedItems { get { return m_selectedItems; } }
        public object SelectedItem
        {
            get { return m_selectedItems.Count > 0 ? m_selectedItems[0] : null; }
            set { m_selectedItems.Clear(); if (value != null) m_selectedItems.Add(value); }
        }

        public ScrollViewer ScrollViewer { get { return Template == null ? null : Template.FindName("ScrollViewer", this) as ScrollViewer; } }

        public event EventHandler<RadRoutedEventArgs> LoadOnDemand;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler<RadTreeViewItemPreparedEventArgs> ItemPrepared;
        public event EventHandler<RadTreeViewItemEditedEventArgs> EditStarted;
        public event EventHandler<RadTreeViewItemEditedEventArgs> PreviewEdited;
        public event EventHandler<RadTreeViewItemEditedEventArgs> Edited;
        public event EventHandler<RadTreeViewItemEditedEventArgs> EditCanceled;
        public event RoutedEventHandler Unselected;

        /// <summary>Expands the items along a path of item texts joined by '|'.</summary>
        public void BringPathIntoView(string path)
        {
            ItemsControl parent = this;
            foreach (string part in (path ?? "").Split('|'))
            {
                RadTreeViewItem next = parent.Items.Cast<object>()
                    .Select(i => parent.ItemContainerGenerator.ContainerFromItem(i) as RadTreeViewItem)
                    .FirstOrDefault(c => c != null && Convert.ToString(c.Item) == part);
                if (next == null)
                    return;
                next.IsExpanded = true;
                next.BringIntoView();
                parent = next;
            }
        }

        /// <summary>The container of an item at any depth of the generated tree, or null.</summary>
        public RadTreeViewItem ContainerFromItemRecursive(object item)
        {
            return Find(this, item);
        }

        private static RadTreeViewItem Find(ItemsControl parent, object item)
        {
            RadTreeViewItem found = parent.ItemContainerGenerator.ContainerFromItem(item) as RadTreeViewItem;
            if (found != null)
                return found;
            foreach (object child in parent.Items)
            {
                RadTreeViewItem container = parent.ItemContainerGenerator.ContainerFromItem(child) as RadTreeViewItem;
                if (container != null && (found = Find(container, item)) != null)
                    return found;
            }
            return null;
        }

        protected override DependencyObject GetContainerForItemOverride() { return new RadTreeViewItem(); }
        protected override bool IsItemItsOwnContainerOverride(object item) { return item is RadTreeViewItem; }

        internal void OnItemPrepared(RadTreeViewItem item)
        {
            if (ItemPrepared != null)
                ItemPrepared(this, new RadTreeViewItemPreparedEventArgs(item));
        }

        internal void OnLoadOnDemand(RadTreeViewItem item)
        {
            if (LoadOnDemand != null)
                LoadOnDemand(this, new RadRoutedEventArgs(null, item));
        }

        internal void OnUnselected(RadTreeViewItem item)
        {
            if (Unselected != null)
                Unselected(this, new RoutedEventArgs(null, item));
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((RadTreeViewItem)element).Prepare(this, null, item);
        }

        internal EventHandler<RadTreeViewItemEditedEventArgs> EditStartedHandler { get { return EditStarted; } }
        internal EventHandler<RadTreeViewItemEditedEventArgs> PreviewEditedHandler { get { return PreviewEdited; } }
        internal EventHandler<RadTreeViewItemEditedEventArgs> EditedHandler { get { return Edited; } }
        internal EventHandler<RadTreeViewItemEditedEventArgs> EditCanceledHandler { get { return EditCanceled; } }

        internal bool RaiseEdit(EventHandler<RadTreeViewItemEditedEventArgs> handler, RadTreeViewItem item, object newValue, object oldValue)
        {
            var args = new RadTreeViewItemEditedEventArgs(null, item, newValue, oldValue);
            if (handler != null)
                handler(this, args);
            return !args.Handled;
        }
    }

    /// <summary>An item of RadTreeView; its children load on first expansion when load-on-demand is on.</summary>
    public partial class RadTreeViewItem : ItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(RadTreeViewItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadTreeViewItem)d).OnExpandedChanged((bool)e.NewValue)));
        public static readonly DependencyProperty IsLoadOnDemandEnabledProperty = DependencyProperty.Register("IsLoadOnDemandEnabled", typeof(bool), typeof(RadTreeViewItem), new PropertyMetadata(true));
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(RadTreeViewItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(RadTreeViewItem),
            new PropertyMetadata(false, (d, e) => ((RadTreeViewItem)d).OnSelectedChanged((bool)e.NewValue)));

        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }
        public bool IsLoadOnDemandEnabled { get { return (bool)GetValue(IsLoadOnDemandEnabledProperty); } set { SetValue(IsLoadOnDemandEnabledProperty, value); } }
        public bool IsInEditMode { get { return (bool)GetValue(IsInEditModeProperty); } set { SetValue(IsInEditModeProperty, value); } }
        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }

        /// <summary>The data item this container shows.</summary>
        public object Item { get; private set; }
        public RadTreeViewItem ParentItem { get; private set; }
        public RadTreeView ParentTreeView { get; private set; }

        internal void Prepare(RadTreeView tree, RadTreeViewItem parent, object item)
        {
            ParentTreeView = tree;
            ParentItem = parent;
            Item = item;
            if (tree.ItemContainerStyle != null && Style == null)
                Style = tree.ItemContainerStyle;
            ItemTemplate = tree.ItemTemplate;
            HierarchicalDataTemplate template = tree.ItemTemplate as HierarchicalDataTemplate;
            if (template != null && template.ItemsSource != null)
                SetBinding(ItemsSourceProperty, template.ItemsSource);
            tree.OnItemPrepared(this);
        }

        protected override DependencyObject GetContainerForItemOverride() { return new RadTreeViewItem(); }
        protected override bool IsItemItsOwnContainerOverride(object item) { return item is RadTreeViewItem; }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((RadTreeViewItem)element).Prepare(ParentTreeView, this, item);
        }

        /// <summary>Shows the tree's edit template for this item, unless an EditStarted handler refuses.</summary>
        public bool BeginEdit()
        {
            if (ParentTreeView == null || !ParentTreeView.IsEditable || !ParentTreeView.RaiseEdit(ParentTreeView.EditStartedHandler, this, Item, Item))
                return false;
            IsInEditMode = true;
            ItemTemplate = ParentTreeView.ItemEditTemplate;
            return true;
        }

        /// <summary>Ends editing and keeps the edited value, unless a PreviewEdited handler refuses.</summary>
        public bool CommitEdit()
        {
            if (!IsInEditMode || !ParentTreeView.RaiseEdit(ParentTreeView.PreviewEditedHandler, this, Item, Item))
                return false;
            EndEdit();
            ParentTreeView.RaiseEdit(ParentTreeView.EditedHandler, this, Item, Item);
            return true;
        }

        /// <summary>Ends editing without keeping the edit.</summary>
        public void CancelEdit()
        {
            if (!IsInEditMode)
                return;
            EndEdit();
            ParentTreeView.RaiseEdit(ParentTreeView.EditCanceledHandler, this, Item, Item);
        }

        private void EndEdit()
        {
            IsInEditMode = false;
            ItemTemplate = ParentTreeView.ItemTemplate;
        }

        private void OnExpandedChanged(bool expanded)
        {
            if (expanded && IsLoadOnDemandEnabled && ParentTreeView != null && ParentTreeView.IsLoadOnDemandEnabled && Items.Count == 0)
                ParentTreeView.OnLoadOnDemand(this);
        }

        private void OnSelectedChanged(bool selected)
        {
            if (ParentTreeView == null)
                return;
            if (selected && !ParentTreeView.SelectedItems.Contains(Item))
                ParentTreeView.SelectedItems.Add(Item);
            else if (!selected && ParentTreeView.SelectedItems.Remove(Item))
                ParentTreeView.OnUnselected(this);
        }
    }

    /// <summary>A menu item that may show as a separator.</summary>
    public class RadMenuItem : MenuItem
    {
        public bool IsSeparator { get; set; }
    }

    /// <summary>A context menu attached to an element, which tells the element it was opened over.</summary>
    public partial class RadContextMenu : ContextMenu
    {
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
            new PropertyMetadata(null, (d, e) => { FrameworkElement fe = d as FrameworkElement; if (fe != null) fe.ContextMenu = (ContextMenu)e.NewValue; }));
        public static RadContextMenu GetContextMenu(DependencyObject element) { return (RadContextMenu)element.GetValue(ContextMenuProperty); }
        public static void SetContextMenu(DependencyObject element, RadContextMenu value) { element.SetValue(ContextMenuProperty, value); }

        private DependencyObject m_clicked;

        public event EventHandler<RadRoutedEventArgs> ItemClick;

        protected override void OnOpened(RoutedEventArgs e)
        {
            m_clicked = Mouse.DirectlyOver as DependencyObject;
            base.OnOpened(e);
        }

        /// <summary>The element of the given type under the pointer when the menu opened.</summary>
        public T GetClickedElement<T>() where T : DependencyObject
        {
            return m_clicked as T ?? (m_clicked == null ? null : m_clicked.ParentOfType<T>());
        }

        protected override DependencyObject GetContainerForItemOverride() { return new RadMenuItem(); }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((MenuItem)element).Click += (s, e) => { if (ItemClick != null) ItemClick(this, new RadRoutedEventArgs(e.RoutedEvent, s)); };
        }
    }

    /// <summary>A button with a drop-down part that raises DropDownOpening before it opens.</summary>
    public partial class RadSplitButton : Button
    {
        public static readonly RoutedEvent DropDownOpeningEvent = EventManager.RegisterRoutedEvent("DropDownOpening", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadSplitButton));
        public event RoutedEventHandler DropDownOpening { add { AddHandler(DropDownOpeningEvent, value); } remove { RemoveHandler(DropDownOpeningEvent, value); } }
    }

    /// <summary>A breadcrumb bar over a hierarchy whose current item follows the selection.</summary>
    public class RadBreadcrumb : ItemsControl
    {
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register("CurrentItem", typeof(object), typeof(RadBreadcrumb),
            new PropertyMetadata(null, (d, e) => ((RadBreadcrumb)d).OnCurrentItemChanged()));

        public object CurrentItem { get { return GetValue(CurrentItemProperty); } set { SetValue(CurrentItemProperty, value); } }
        public object PresenterContent { get; set; }
        public event EventHandler<RadRoutedEventArgs> CurrentItemChanged;

        private void OnCurrentItemChanged()
        {
            if (CurrentItemChanged != null)
                CurrentItemChanged(this, new RadRoutedEventArgs(null, this));
        }
    }
}

namespace Telerik.Windows.Controls.Breadcrumb
{
    /// <summary>An item of the breadcrumb bar.</summary>
    public class RadBreadcrumbBarItem : ItemsControl
    {
        public static readonly DependencyProperty ChildItemTemplateSelectorProperty = DependencyProperty.Register("ChildItemTemplateSelector", typeof(DataTemplateSelector), typeof(RadBreadcrumbBarItem));
        public static readonly DependencyProperty PopupContentTemplateSelectorProperty = DependencyProperty.Register("PopupContentTemplateSelector", typeof(DataTemplateSelector), typeof(RadBreadcrumbBarItem));
        public static readonly DependencyProperty PopupRootItemTemplateProperty = DependencyProperty.Register("PopupRootItemTemplate", typeof(DataTemplate), typeof(RadBreadcrumbBarItem));
        public static readonly DependencyProperty DropDownButtonStyleProperty = DependencyProperty.Register("DropDownButtonStyle", typeof(Style), typeof(RadBreadcrumbBarItem));

        public DataTemplateSelector ChildItemTemplateSelector { get { return (DataTemplateSelector)GetValue(ChildItemTemplateSelectorProperty); } set { SetValue(ChildItemTemplateSelectorProperty, value); } }
        public DataTemplateSelector PopupContentTemplateSelector { get { return (DataTemplateSelector)GetValue(PopupContentTemplateSelectorProperty); } set { SetValue(PopupContentTemplateSelectorProperty, value); } }
        public DataTemplate PopupRootItemTemplate { get { return (DataTemplate)GetValue(PopupRootItemTemplateProperty); } set { SetValue(PopupRootItemTemplateProperty, value); } }
        public Style DropDownButtonStyle { get { return (Style)GetValue(DropDownButtonStyleProperty); } set { SetValue(DropDownButtonStyleProperty, value); } }
    }

    /// <summary>The split (drop-down) item of the breadcrumb bar.</summary>
    public class RadBreadcrumbBarSplitItem : RadBreadcrumbBarItem
    {
    }
}
