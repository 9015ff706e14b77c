/*
 * Negates a bool in both binding directions, so one instance can serve a two-way binding; input
 * that is not a bool, including null, gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// IValueConverter for inverting of a boolean value.
    /// This class is thread-safe.
    /// </summary>
    public sealed class InvertBooleanValueConverter : IValueConverter
        {
        /// <inheritdoc/>
        public object Convert (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            if (!(value is bool))
                return null;
            return !(bool) value;
            }

        /// <inheritdoc/>
        public object ConvertBack (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            if (!(value is bool))
                return null;
            // Negation is its own inverse, so ConvertBack matches Convert exactly.
            return !(bool) value;
            }
        }
    }
