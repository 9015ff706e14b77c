/*
 * Defines two attached properties for RadListBoxItem rows in a ribbon search list, plus a bubbling
 * GroupSelection routed event. Setting IsSelectionDisabled to true means left clicks never select
 * the row; group heading and show-all rows raise GroupSelection with their Category instead.
 * Setting IsMonitoringDisabledCommandSelection to true swallows clicks on rows whose command is
 * disabled, except clicks on named location and navigation elements. Both act only on
 * RadListBoxItem targets and only when the new value is true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
{
    public class ListBoxItemSelectionBehavior
    {
        /// <summary>
        /// Defaults to false; the change callback attaches the click handler.
        /// </summary>
        public static readonly DependencyProperty IsSelectionDisabledProperty =
                DependencyProperty.RegisterAttached("IsSelectionDisabled",
                       typeof(bool),
                       typeof(ListBoxItemSelectionBehavior),
                       new UIPropertyMetadata(false, OnIsSelectionDisabledChanged));

        /// <summary>
        /// Gets the IsSelectionDisabled property.  This dependency property
        /// returns indication of whether item in the ListBox (RadListBoxItem) is disabled for selection.
        /// </summary>
        public static bool GetIsSelectionDisabled(DependencyObject d)
        {
            return (bool)d.GetValue(IsSelectionDisabledProperty);
        }

        /// <summary>
        /// Sets the IsSelectionDisabled property.
        /// </summary>
        public static void SetIsSelectionDisabled(DependencyObject d, bool value)
        {
            d.SetValue(IsSelectionDisabledProperty, value);
        }


        /// <summary>
        /// Bubbles from the clicked row, so a handler on any ancestor, such as the list box,
        /// receives it.
        /// </summary>
        public static readonly RoutedEvent GroupSelectionEvent = EventManager.RegisterRoutedEvent(
                    "GroupSelection", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxItemSelectionBehavior));

        /// <summary>
        /// The Add/Remove{Event}Handler pair is the WPF pattern that lets XAML attach handlers to
        /// GroupSelection; targets that are not UIElements are ignored.
        /// </summary>
        public static void AddGroupSelectionHandler(DependencyObject d, RoutedEventHandler handler)
        {
            UIElement element = d as UIElement;
            if (null != element)
            {
                element.AddHandler(ListBoxItemSelectionBehavior.GroupSelectionEvent, handler);
            }
        }

        public static void RemoveGroupSelectionHandler(DependencyObject d, RoutedEventHandler handler)
        {
            UIElement element = d as UIElement;
            if (null != element)
            {
                element.RemoveHandler(ListBoxItemSelectionBehavior.GroupSelectionEvent, handler);
            }
        }

        public static readonly DependencyProperty IsMonitoringDisabledCommandSelectionProperty =
                DependencyProperty.RegisterAttached("IsMonitoringDisabledCommandSelection",
                        typeof(bool),
                        typeof(ListBoxItemSelectionBehavior),
                        new UIPropertyMetadata(false, OnMonitorDisabledCommandSelectionChanged));

        /// <summary>
        /// Gets the IsMonitoringDisabledCommandSelection property.  This dependency property
        /// returns indication of whether user's selection of disabled commands should be monitored.
        /// </summary>
        public static bool GetIsMonitoringDisabledCommandSelection(DependencyObject d)
        {
            return (bool)d.GetValue(IsMonitoringDisabledCommandSelectionProperty);
        }

        /// <summary>
        /// Sets the IsMonitoringDisabledCommandSelection property.
        /// </summary>
        public static void SetIsMonitoringDisabledCommandSelection(DependencyObject d, bool value)
        {
            d.SetValue(IsMonitoringDisabledCommandSelectionProperty, value);
        }

        /// <summary>
        /// Handles changes to the IsMonitoringDisabledCommandSelection.
        /// </summary>
        private static void OnMonitorDisabledCommandSelectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other element type keeps the property value but gets no handler.
            RadListBoxItem listBoxItem = sender as RadListBoxItem;
            if (null == listBoxItem)
            {
                return;
            }
            // The lambda captures listBoxItem, so each row gets its own handler bound to itself.
            MouseButtonEventHandler eventHandler = (object o, MouseButtonEventArgs args) =>
            {
                object source = args.OriginalSource;
                if (source is TextBlock)
                {
                    var textBlock = source as TextBlock;
                    // Clicks on the row's locationText block or navigateImage image return early
                    // unhandled, so they keep working even when the row's command is disabled.
                    if (textBlock != null && textBlock.Name.Equals("locationText"))
                    {
                        args.Handled = false;
                        return;
                    }
                }
                if (source is Image)
                {
                    var image = source as Image;
                    if (image != null && image.Name.Equals("navigateImage"))
                    {
                        args.Handled = false;
                        return;
                    }
                }
                // The row's data item is looked up through its parent RadListBox; rows with no
                // parent list or whose item is not a RibbonSearchItem are left alone.
                RadListBox parentList = listBoxItem.ParentOfType<RadListBox>();
                if (null != parentList)
                {
                    RibbonSearchItem parentItem = parentList.GetDataItem(listBoxItem) as RibbonSearchItem;
                    if (null != parentItem)
                    {
                        if (!parentItem.Command.IsEnabled)
                        {
                            // Marking the preview event handled stops the list box from selecting
                            // the row.
                            args.Handled = true;
                        }
                    }
                }
            };
            // Only a new value of true attaches the handler; the type check guards the cast.
            if (null != e.NewValue && e.NewValue.GetType() == typeof(bool) && true == (bool)e.NewValue)
            {
                listBoxItem.PreviewMouseLeftButtonDown += eventHandler;
            }
        }

        /// <summary>
        /// Handles changes to the IsSelectionDisabled.
        /// </summary>
        private static void OnIsSelectionDisabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RadListBoxItem listBoxItem = sender as RadListBoxItem;
            if (null == listBoxItem)
            {
                return;
            }
            MouseButtonEventHandler eventHandler =  (object o, MouseButtonEventArgs args) =>
            {
                // The row's data item decides which Category, if any, the GroupSelection event
                // carries.
                RadListBox parentList = listBoxItem.ParentOfType<RadListBox>();
                if (null != parentList)
                {
                    RibbonSearchGroup parentGroup = parentList.GetDataItem(listBoxItem) as RibbonSearchGroup;
                    if(null != parentGroup)
                    {
                        // Example: a click on a group heading row raises GroupSelection from that
                        // row carrying parentGroup.Category, which bubbles to its ancestors.
                        listBoxItem.RaiseEvent( new GroupSelectionRoutedEventArgs(
                                ListBoxItemSelectionBehavior.GroupSelectionEvent,
                                parentGroup.Category ) );
                    }
                    else
                    {
                        // A show-all row raises the same event with its own Category; any other
                        // row raises nothing.
                        RibbonSearchShowAll parentAll = parentList.GetDataItem(listBoxItem) as RibbonSearchShowAll;
                        if(null != parentAll)
                        {
                            listBoxItem.RaiseEvent( new GroupSelectionRoutedEventArgs(
                                    ListBoxItemSelectionBehavior.GroupSelectionEvent,
                                    parentAll.Category ) );
                        }
                    }
                }
                // Set for every click regardless of row type, so the list box does not select a
                // row marked this way.
                args.Handled = true;
            };
            if(null != e.NewValue && e.NewValue.GetType() == typeof(bool) && true == (bool)e.NewValue)
            {
                listBoxItem.PreviewMouseLeftButtonDown += eventHandler;
            }

        }
    }
}
