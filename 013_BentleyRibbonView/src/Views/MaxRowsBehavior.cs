using System.Windows;
using System.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// Attached behavior that caps an ItemsControl's height at MaxRows times the height of its
    /// first row.
    /// </summary>
    public class MaxRowsBehavior
    {
        public static readonly DependencyProperty IsMaxRowsEnabledProperty = DependencyProperty.RegisterAttached("IsMaxRowsEnabled", typeof(bool), typeof(MaxRowsBehavior), new UIPropertyMetadata(false, OnIsMaxRowsEnabledChanged));

        /// <summary>
        /// Defaults to one row.
        /// </summary>
        public static readonly DependencyProperty MaxRowsProperty = DependencyProperty.RegisterAttached("MaxRows", typeof(int), typeof(MaxRowsBehavior), new FrameworkPropertyMetadata(1));

        public static bool GetIsMaxRowsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMaxRowsEnabledProperty);
        }

        public static void SetIsMaxRowsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMaxRowsEnabledProperty, value);
        }

        public static int GetMaxRows(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxRowsProperty);
        }

        public static void SetMaxRows(DependencyObject obj, int value)
        {
            obj.SetValue(MaxRowsProperty, value);
        }

        private static void OnIsMaxRowsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var itemsControl = (ItemsControl)sender;

            // The direct cast throws on a non-ItemsControl before this check, so it only guards
            // against null.
            if (itemsControl == null)
                return;

            // Remove handler for control size changed in case it is changed between true and false.
            itemsControl.SizeChanged -= itemsControl_SizeChanged;

            // The handler is reattached only for a boolean value, so it is never attached twice.
            if (e.NewValue == null || e.NewValue.GetType() != typeof(bool))
                return;

            if ((bool)e.NewValue)
            {
                // Set handler for control size change if it is enabled.
                itemsControl.SizeChanged += itemsControl_SizeChanged;
            }
            else
            {
                // This line is used to allow MaxHeight to be changed dynamically when MatchesLimit changes between true and false.
                itemsControl.MaxHeight = double.PositiveInfinity;
            }
        }

        // This method works only if the rows items are not grouped.
        private static void itemsControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var itemsControl = (ItemsControl)sender;

            if (itemsControl == null)
                return;

            // Using the first item to determine height since all the items have the same height.
            if (itemsControl.ItemContainerGenerator.ContainerFromIndex(0) is FrameworkElement container && container.ActualHeight > 0)
            {
                // Setting ItemsControl MaxHeight from MaxRows dependency property value and height of a single row.
                itemsControl.MaxHeight = container.ActualHeight * GetMaxRows(itemsControl); ;
            }
        }
    }
}
