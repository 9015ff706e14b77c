using System;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Mvvm
    {
    /// <summary>
    /// Converter from a boolean value to the corresponding Visibility value
    /// </summary>
    /// <remarks>
    /// The WPF framework provides BooleanToVisibilityConverter which currently does
    /// the same thing. Old version kept here to avoid having
    /// to edit lots of existing clients.
    /// </remarks>
    public class BooleanToVisibilityConverter : IValueConverter
        {
        /// <summary>
        /// Converts a boolean to a Visibility value
        /// </summary>
        /// <param name="value">Boolean value to convert</param>
        /// <param name="targetType">Type to convert to</param>
        /// <param name="parameter">Unused value</param>
        /// <param name="culture">Unused value</param>
        public object Convert (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // Unboxing throws InvalidCastException for input that is not a bool, and
            // NullReferenceException for null. False maps to Collapsed, so the element takes no
            // layout space.
            return (bool) value ? Visibility.Visible : Visibility.Collapsed;
            }

        /// <summary>
        /// NYI conversion
        /// </summary>
        public object ConvertBack (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            throw new NotImplementedException();
            }
        }
    }
