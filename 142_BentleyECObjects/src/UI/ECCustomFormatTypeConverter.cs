using System;
using System.ComponentModel;
using System.Globalization;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Base of type converters that format an EC property value their own way. The grid calls the
    /// TypeConverter methods; they find the property value behind the grid context and pass it to the
    /// EC overloads, which derived converters override.
    /// </summary>
    public class ECCustomFormatTypeConverter : TypeConverter
        {
        private int m_coordinateIndex;

        /// <summary>
        /// Sets which coordinate (0 for x, 1 for y, 2 for z) of a point the next conversion through the
        /// TypeConverter methods is for.
        /// </summary>
        public void SetCoordinateIndex (int coordinateIndex)
            {
            m_coordinateIndex = coordinateIndex;
            }

        /// <summary>
        /// Formats <paramref name="value"/> for display. The base uses the value's own string form in the given culture.
        /// </summary>
        /// <param name="propVal">The property value being shown, or null.</param>
        /// <param name="propertyDescriptor">The property's descriptor, or null.</param>
        /// <param name="coordinateIndex">Which coordinate of a point is shown; 0 otherwise.</param>
        /// <param name="culture">The culture to format in.</param>
        /// <param name="value">The value to format.</param>
        public virtual string ConvertToString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, object value)
            {
            if (null == value)
                return string.Empty;

            return Convert.ToString (value, culture ?? CultureInfo.CurrentCulture);
            }

        /// <summary>
        /// Reads a typed string back into a value of the property's type. The base converts to the
        /// type of the property's current value, or leaves the string as it is.
        /// </summary>
        public virtual object ConvertFromString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, string value)
            {
            object current;
            if (null == propVal || null == value || !propVal.TryGetNativeValue (out current) || null == current || current is string)
                return value;

            return Convert.ChangeType (value, current.GetType (), culture ?? CultureInfo.CurrentCulture);
            }

        /// <summary>
        /// True if a typed string can be read back for the property value; false when it is read-only.
        /// </summary>
        public virtual bool CanConvertFromString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex)
            {
            return null == propVal || !propVal.IsReadOnly;
            }

        /// <summary>
        /// True if the property value's members are shown as rows below it. The base shows none.
        /// </summary>
        public virtual bool ExpandProperties (IECPropertyValue propVal)
            {
            return false;
            }

        /// <summary>Strings can be converted from when the property value behind the context allows it.</summary>
        public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
            {
            if (sourceType == typeof (string))
                return CanConvertFromString (ECMultiInstancePropertyAdapter.GetPropertyValueFromContext (context), context?.PropertyDescriptor as ECEnumerablePropertyDescriptor, m_coordinateIndex);

            return base.CanConvertFrom (context, sourceType);
            }

        /// <summary>Values can always be shown as strings.</summary>
        public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
            {
            return destinationType == typeof (string) || base.CanConvertTo (context, destinationType);
            }

        /// <summary>Reads a string through <see cref="ConvertFromString(IECPropertyValue, ECEnumerablePropertyDescriptor, int, CultureInfo, string)"/>.</summary>
        public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
            {
            string stringValue = value as string;
            if (null != stringValue)
                return ConvertFromString (ECMultiInstancePropertyAdapter.GetPropertyValueFromContext (context), context?.PropertyDescriptor as ECEnumerablePropertyDescriptor, m_coordinateIndex, culture, stringValue);

            return base.ConvertFrom (context, culture, value);
            }

        /// <summary>Formats a value through <see cref="ConvertToString(IECPropertyValue, ECEnumerablePropertyDescriptor, int, CultureInfo, object)"/>.</summary>
        public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
            if (destinationType == typeof (string))
                return ConvertToString (ECMultiInstancePropertyAdapter.GetPropertyValueFromContext (context), context?.PropertyDescriptor as ECEnumerablePropertyDescriptor, m_coordinateIndex, culture, value);

            return base.ConvertTo (context, culture, value, destinationType);
            }
        }
    }
