using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// IValueConverter which, when given a value to convert, returns true if that value does not equal a given constant
    /// specified at construction.
    /// </summary>
    /// <typeparam name="T">value type to convert to</typeparam>
    public class TrueIfNotConverter<T> : IValueConverter
        {
        private T m_notTrueValue;

        /// <summary>
        /// Create a new TrueIfNotConverter which returns true if its converted value does not equal the given parameter.
        /// </summary>
        /// <param name="notTrueValue">The value whose non-equality with the converted value will return true.</param>
        public TrueIfNotConverter (T notTrueValue )
            {
            m_notTrueValue = notTrueValue;
            }

        #region IValueConverter

        /// <inheritdoc/>
        public virtual object Convert (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            // This is the negation of Object.Equals. A null input gives true unless the stored
            // value is also null, and a value of a different type always gives true.
            return !Object.Equals(value, m_notTrueValue);
            }

        /// <inheritdoc/>
        public virtual object ConvertBack (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            // UnsetValue tells the binding that no value was produced, so the source is left
            // untouched.
            return DependencyProperty.UnsetValue;
            }
        #endregion
        }
    }
