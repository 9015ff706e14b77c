using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// An IValueConverter which returns the value UnsetValue when its target is null.
    /// </summary>
    public sealed class UnsetIfNullConverter : IValueConverter
        {
        #region IValueConverter

        /// <inheritdoc/>
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
            {
            // UnsetValue makes the binding fall back to its FallbackValue or the property default
            // instead of pushing null into the target.
            if (null == value)
                return DependencyProperty.UnsetValue;
            return value;
            }

        /// <inheritdoc/>
        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
            {
            // Values pass back unchanged, null included.
            return value;
            }
        #endregion
        }
    }
