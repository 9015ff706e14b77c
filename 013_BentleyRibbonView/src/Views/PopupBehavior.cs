using Bentley.UI.Vendor.Wpf;

using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Telerik.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Attached behaviors that let the search drop-down be resized from its corner thumb and keep
    /// its size across sessions of the ribbon state.
    /// </summary>
    public class PopupBehavior
    {
        public static readonly DependencyProperty IsResizeEnabledProperty = DependencyProperty.RegisterAttached("IsResizeEnabled", typeof(bool), typeof(PopupBehavior), new UIPropertyMetadata(false, OnIsResizeEnabledChanged));

        public static readonly DependencyProperty IsSavePositionEnabledProperty = DependencyProperty.RegisterAttached("IsSavePositionEnabled", typeof(bool), typeof(PopupBehavior), new UIPropertyMetadata(false, OnIsSavePositionEnabledChanged));

        public static bool GetIsResizeEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsResizeEnabledProperty);
        }

        public static void SetIsResizeEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsResizeEnabledProperty, value);
        }
        
        public static bool GetIsSavePositionEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSavePositionEnabledProperty);
        }

        public static void SetIsSavePositionEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSavePositionEnabledProperty, value);
        }

        private static void OnIsResizeEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var thumb = (Thumb)sender;

            if (thumb == null)
                return;

            // Remove handler DragDelta events in case it is changed between true and false.
            thumb.DragDelta -= Thumb_DragDelta;

            // Any boolean value attaches the handler, including false, so turning this off does
            // not stop resizing.
            if (e.NewValue == null || e.NewValue.GetType() != typeof(bool))
                return;

            // Set handler for auto complete drop down size changes while resizing.
            thumb.DragDelta += Thumb_DragDelta;
        }

        private static void OnIsSavePositionEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var searchBox = (SearchAutoCompleteBox)sender;

            if (searchBox == null)
                return;

            // Remove handlers for Search Box events in case it is changed between true and false.
            searchBox.Loaded -= searchBox_Loaded;
            searchBox.DropDownClosed -= searchBox_DropDownClosed;

            if (e.NewValue == null || e.NewValue.GetType() != typeof(bool))
                return;

            // Set handlers for enabling saving of Search Box drop down size while closing/showing.
            searchBox.Loaded += searchBox_Loaded;
            searchBox.DropDownClosed += searchBox_DropDownClosed;
        }

        /// <summary>
        /// The size is saved on close so that the next load restores the last size the user
        /// dragged.
        /// </summary>
        private static void searchBox_DropDownClosed(object sender, EventArgs e)
        {
            var searchBox = (SearchAutoCompleteBox)sender;

            if (searchBox == null)
                return;

            // Save size of popup.
            RibbonViewState.StateData.RibbonSearchDropDownWidth = searchBox.PopupWidth;
            RibbonViewState.StateData.RibbonSearchDropDownHeight = searchBox.PopupHeight;
        }

        private static void searchBox_Loaded(object sender, RoutedEventArgs e)
        {
            var searchBox = (SearchAutoCompleteBox)sender;

            if (searchBox == null)
                return;

            // Restore size of popup to the saved values.
            searchBox.PopupWidth = RibbonViewState.StateData.RibbonSearchDropDownWidth;
            searchBox.PopupHeight = RibbonViewState.StateData.RibbonSearchDropDownHeight;
        }

        private static void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = (Thumb)sender;

            // Getting parent of Auto Complete Box drop down.
            var searchBox = thumb.ParentOfType<SearchAutoCompleteBox>();

            if (searchBox == null)
                return;

            // Resizing only done for NE-SW resize button (bottom left corner of Auto Complete drop down).
            if (thumb.Cursor == Cursors.SizeNESW)
            {
                // Size change in drop down is limited by MinDropDownWidth, MinDropDownHeight, MaxDropDownWidth and MaxDropDownHeight from AutoCompleteBox control.
                searchBox.PopupWidth = Math.Min(searchBox.MaxDropDownWidth, 
                    Math.Max(searchBox.PopupWidth - e.HorizontalChange, searchBox.MinDropDownWidth));
                searchBox.PopupHeight = Math.Min(searchBox.MaxDropDownHeight,
                    Math.Max(searchBox.PopupHeight + e.VerticalChange, searchBox.MinDropDownHeight));
            }
        }
    }
}
