using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// IValueConverter which, when given a value to convert, returns true if that value equals a given constant
    /// specified at construction.
    /// </summary>
    /// <typeparam name="T">value type to convert to</typeparam>
    public class TrueIfConverter<T> : IValueConverter
        {
        private T m_trueValue;

        /// <summary>
        /// Create a new TrueIfConverter which returns true if its converted value equals the given parameter.
        /// </summary>
        /// <param name="trueValue">The value whose equality with the converted value will return true.</param>
        public TrueIfConverter (T trueValue )
            {
            m_trueValue = trueValue;
            }

        #region IValueConverter

        /// <inheritdoc/>
        public virtual object Convert (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            // Object.Equals treats two nulls as equal and otherwise uses the boxed value's Equals.
            // Values of different types therefore differ, so an int 1 does not equal a long 1.
            return Object.Equals(value, m_trueValue);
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
