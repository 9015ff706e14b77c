using System;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
{
    /// <summary>
    /// A custom type converter which handles converting kilobytes to human readable string.
    /// </summary>
    public class FileSizeTypeConverter : ECCustomFormatTypeConverter
    {
        /// <summary>
        /// Converting from a string is not supported; the displayed value is read-only.
        /// </summary>
        /// <param name="propVal">The property value being accessed</param>
        /// <param name="propertyDescriptor">The ECEnumerablePropertyDescriptor for this property. This may be null.</param>
        /// <param name="coordinateIndex">For properties in a PropertyAutoUIState, this indicates the calling index. 0 is always used for schema UI properties.</param>
        /// <param name="culture">The cultural information used to parse the string.</param>
        /// <param name="value">The value being converted to a native object for persistence.</param>
        /// <returns>null.</returns>
        public override object ConvertFromString(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, System.Globalization.CultureInfo culture, string value)
        {
            // If called, this means the control was readonly, so nothing to do
            return null;
        }

        /// <summary>
        /// Converts a DWord to a string using the format FILE SIZE (KB).
        /// </summary>
        /// <param name="propVal">The property value being accessed</param>
        /// <param name="propertyDescriptor">The ECEnumerablePropertyDescriptor for this property. This may be null.</param>
        /// <param name="coordinateIndex">For properties in a PropertyAutoUIState, this indicates the calling index. 0 is always used for schema UI properties.</param>
        /// <param name="culture">The cultural information used to generate the string from the value.</param>
        /// <param name="value">The value being converted.</param>
        public override string ConvertToString(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, System.Globalization.CultureInfo culture, object value)
        {
            // Formats the property's own native value; the value argument is ignored.
            if (propVal == null || propVal.IsNull)
                return null;

            return GetSizeStringFromValue(culture, propVal.NativeValue);
        }

        /// <summary>
        /// Converts the given value to a file size string when the destination type is a string.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo that specifies the formatting conventions to be applied.</param>
        /// <param name="value">The byte count to be formatted.</param>
        /// <param name="destinationType">The type of object to convert the value to.</param>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Null or blank input yields null before the destination type is checked, so even a
            // non-string conversion returns null for it.
            if (value == null || String.IsNullOrEmpty(value.ToString()))
                return null;

            if (typeof(string) != destinationType)
                return base.ConvertTo(context, culture, value, destinationType);

            return GetSizeStringFromValue(culture, value);
        }

        #region private static methods
        private static string GetSizeStringFromValue(System.Globalization.CultureInfo culture, object value)
        {
            // Falls back to the current culture so both the number parse and the output formatting
            // have a culture.
            if (null == culture) culture = System.Globalization.CultureInfo.CurrentCulture;

            // Convert.ToInt64 throws on a value that cannot be read as a whole number.
            long dwordValue = System.Convert.ToInt64(value, culture);
            string formatString = ECObjects.GetLocalizedString("FileSizeTypeConverterFormat");
            System.Globalization.NumberFormatInfo numInfo = culture.NumberFormat;

            // Rounds up to whole kilobytes, so any non-zero size shows at least 1; for example
            // 1025 bytes gives 1025 / 1024.0 = 1.0009..., which shows as 2.
            return String.Format(numInfo, formatString, Math.Ceiling(dwordValue / 1024.0));
        }
        #endregion
    }
}
