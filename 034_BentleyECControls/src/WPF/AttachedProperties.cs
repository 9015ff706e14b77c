using System.Windows;

namespace Bentley.EC.Controls.WPF
{
    /// <summary>
    /// Class for Attached Properties
    /// </summary>
    public static class AttachedProperties
    {
        // DropVisibility 
        public static readonly System.Windows.DependencyProperty DropDownVisibilityProperty = System.Windows.DependencyProperty.RegisterAttached("DropDownVisibility", typeof(bool), typeof(AttachedProperties), new System.Windows.PropertyMetadata(true));

        /// <summary>
        /// Setter for the DropVisibility property on a DependencyObject.
        /// </summary>
        /// <param name="obj">DependencyObject to set property value on.</param>
        /// <param name="value">DropDown Visibility value.</param>
        public static void SetDropDownVisibility(DependencyObject obj, Visibility value)
        {
            // The property stores a bool. Visibility.Visible maps to true; Hidden and Collapsed
            // both map to false.
            obj.SetValue(DropDownVisibilityProperty, value == Visibility.Visible);
        }

        /// <summary>
        /// Getter for the DropVisibility property on a DependencyObject.
        /// </summary>
        /// <param name="obj">DependencyObject to get property value from.</param>
        /// <returns></returns>
        public static bool GetDropDownVisibility(DependencyObject obj)
        {
            // Returns the registered default, true, when the value was never set.
            return (bool)obj.GetValue(DropDownVisibilityProperty);
        }
    }
}
