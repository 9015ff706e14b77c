using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// An IValueConverter which takes two corresponding lists and returns an value corresponding
    /// to the given parameter.
    /// </summary>
    public sealed class ValueMapConverter<TLhsValue, TRhsValue> : IValueConverter
        {
        /// <summary>
        /// The two lists are parallel: entry i of m_lhsValues maps to entry i of m_rhsValues in
        /// both directions.
        /// </summary>
        private List<TLhsValue> m_lhsValues;
        private List<TRhsValue> m_rhsValues;
        private bool m_allowConvertBack;

        /// <summary>
        /// Create a new ValueMapConverter which acts as a map from one type to another.
        /// </summary>
        /// <param name="lhsValues">The values which will be input to the converter.</param>
        /// <param name="rhsValues">The values which will be resulted to and returned from the converter.</param>
        /// <param name="allowConvertBack">
        /// Whether or not to allow rhsValues to be interpreted as lhsValues in ConvertBack method calls.
        /// </param>
        public ValueMapConverter (IEnumerable<TLhsValue> lhsValues, IEnumerable<TRhsValue> rhsValues, bool allowConvertBack )
            {
            m_lhsValues = new List<TLhsValue>(lhsValues);
            m_rhsValues = new List<TRhsValue>(rhsValues);
            m_allowConvertBack = allowConvertBack;
            // Empty lists or lists of unequal length leave both lists empty. Every conversion then
            // returns null instead of indexing past the end.
            if (0 == m_lhsValues.Count || 0 == m_rhsValues.Count || m_lhsValues.Count != m_rhsValues.Count)
                {
                m_lhsValues.Clear();
                m_rhsValues.Clear();
                }
            }

        /// <summary>
        /// Create a new ValueMapConverter which acts as a map from one type to another.
        /// </summary>
        /// <param name="lhsValues">The values which will be input to the converter</param>
        /// <param name="rhsValues">The values which will be resulted to and returned from the converter.</param>
        /// <remarks>
        /// ConvertBack method calls will have rhsValues interpreted as lhsValues.  Construct with
        /// false as the last argument of the most various constructor if you need ConvertBack to behave otherwise.
        /// </remarks>
        public ValueMapConverter (IEnumerable<TLhsValue> lhsValues, IEnumerable<TRhsValue> rhsValues)
            : this (lhsValues, rhsValues, true) {}

        #region IValueConverter

        /// <inheritdoc/>
        public object Convert (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            TLhsValue temp;
            // A value that is not already TLhsValue is converted through its TypeDescriptor
            // converter. If no such conversion exists, the result is null.
            if (value is TLhsValue)
                {
                temp = (TLhsValue) value;
                }
            else
                {
                if (null == value)
                    return null;
                TypeConverter tc = TypeDescriptor.GetConverter(value);
                if (null == tc)
                    return null;
                if (!tc.CanConvertTo(typeof(TLhsValue)))
                    return null;
                temp = (TLhsValue) tc.ConvertTo(value, typeof(TLhsValue));
                }

            // IndexOf uses default equality and returns the first match, so duplicates resolve to
            // the earliest pair. For example, lhs {1, 2, 1} with rhs {a, b, c} maps 1 to a, and
            // ConvertBack maps c to 1.
            int index = m_lhsValues.IndexOf(temp);
            if (0 > index)
                return null;
            return m_rhsValues[index];
            }

        /// <inheritdoc/>
        public object ConvertBack (object value, System.Type targetType, object parameter, CultureInfo culture)
            {
            // When allowConvertBack was false, this throws instead of returning a value.
            if (!m_allowConvertBack)
                throw new InvalidOperationException("This instance is not allowed to ConvertBack.");

            TRhsValue temp;
            if (value is TRhsValue)
                {
                temp = (TRhsValue) value;
                }
            else
                {
                if (null == value)
                    return null;
                TypeConverter tc = TypeDescriptor.GetConverter(value);
                if (null == tc)
                    return null;
                if (!tc.CanConvertTo(typeof(TRhsValue)))
                    return null;
                temp = (TRhsValue) tc.ConvertTo(value, typeof(TRhsValue));
                }

            // An unmatched value yields null rather than UnsetValue.
            int index = m_rhsValues.IndexOf(temp);
            if (0 > index)
                return null;
            return m_lhsValues[index];
            }
        #endregion
        }
    }
