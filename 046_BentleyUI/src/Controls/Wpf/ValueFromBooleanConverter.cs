using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// An IValueConverter which converts a boolean value (via ConvertBack) into a given constant
    /// specified at construction.
    /// </summary>
    /// <typeparam name="T">value type to convert to</typeparam>
    public class BooleanFromValueConverter<T> : IValueConverter
        {
        private T m_trueValue;
        private T m_falseValue;

        /// <summary>
        /// Create a new BooleanFromValueConverter which converts its target value to the given value.
        /// </summary>
        /// <param name="trueValue">The value whose equality with the testing value will return true.</param>
        /// <param name="falseValue">The value whose equality will return false.</param>
        public BooleanFromValueConverter (T trueValue, T falseValue )
            {
            m_trueValue = trueValue;
            m_falseValue = falseValue;
            }

        #region IValueConverter

        /// <inheritdoc/>
        public virtual object Convert (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            // Convert only tests equality with the true value, and m_falseValue is never
            // consulted. Any input other than the true value gives false. A null input is true
            // only when the true value is also null.
            return null != value ? value.Equals(m_trueValue) : null == m_trueValue;
            }

        /// <inheritdoc/>
        public virtual object ConvertBack (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            bool result;
            // Input that is not a bool goes through its TypeDescriptor converter. UnsetValue tells
            // the binding that no value was produced, so the source keeps its value.
            if (typeof(bool).IsInstanceOfType(value))
                result = (bool) value;
            else
                {
                if (null == value)
                    return System.Windows.DependencyProperty.UnsetValue;
                TypeConverter tc = TypeDescriptor.GetConverter(value);
                if (null == tc)
                    return System.Windows.DependencyProperty.UnsetValue;
                if (!tc.CanConvertTo(typeof(bool)))
                    return System.Windows.DependencyProperty.UnsetValue;
                // The converter must return a bool here, or the cast throws InvalidCastException.
                result = (bool) tc.ConvertTo(value, typeof(bool));
                }
            // Maps the boolean back to one of the two constants given at construction.
            return result ? m_trueValue : m_falseValue;
            }
        #endregion
        }

    /// <summary>
    /// An IValueConverter which converts a boolean value into a given constant specified
    /// at construction.
    /// </summary>
    public sealed class ValueFromBooleanConverter<T> : BooleanFromValueConverter<T>
        {
        /// <summary>
        /// Create a new ValueFromBooleanConverter which converts its target value to the given value.
        /// </summary>
        /// <param name="trueValue">The value whose equality with the testing value will return true.</param>
        /// <param name="falseValue">The value whose equality will return false.</param>
        public ValueFromBooleanConverter (T trueValue, T falseValue ) : base (trueValue, falseValue) {}

        #region IValueConverter

        /// <inheritdoc/>
        public override object Convert (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            // The directions are swapped relative to the base class. Convert maps a bool to a
            // stored constant, and ConvertBack tests equality with the true value.
            return base.ConvertBack(value, targetType, parameter, culture);
            }

        /// <inheritdoc/>
        public override object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
            {
            return base.Convert(value, targetType, parameter, culture);
            }
        #endregion
        }
    }
