using System;
using System.Linq;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.UI
{
    /// <summary>
    /// A custom type converter which handles a full comma delimited byte size plus human readable alternative measurement.
    /// </summary>
    public class FileSizeLongTypeConverter : ECCustomFormatTypeConverter
    {
        /// <summary>
        /// Reads the byte count that follows the opening parenthesis of the displayed string.
        /// </summary>
        /// <param name="propVal">The property value being accessed</param>
        /// <param name="propertyDescriptor">The ECEnumerablePropertyDescriptor for this property. This may be null.</param>
        /// <param name="coordinateIndex">For properties in a PropertyAutoUIState, this indicates the calling index. 0 is always used for schema UI properties.</param>
        /// <param name="culture">The cultural information used to parse the string.</param>
        /// <param name="value">The value being converted to a native object for persistence.</param>
        /// <returns>The long DWORD value expressing the byte size from the string</returns>
        public override object ConvertFromString(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, System.Globalization.CultureInfo culture, string value)
        {
            if (value == null)
                return null;

            int idx;
            // Expects the byte count right after the first "(" and ended by a space, for example
            // "1.5 MB (1,572,864 bytes)" gives "1,572,864"; text lacking either mark gives null.
            if ((idx = value.IndexOf("(")) == -1)
                return null;
            string longNumberString = value.Substring(idx + 1);
            if ((idx = longNumberString.IndexOf(" ")) == -1)
                return null;
            longNumberString = longNumberString.Substring(0, idx);

            long longNumber;
            // Thousands separators follow the given culture, so the grouping written by
            // ConvertToString parses back; decimal points are not allowed, so a fractional count
            // gives null.
            if (!long.TryParse(longNumberString, System.Globalization.NumberStyles.AllowLeadingSign |
                                                 System.Globalization.NumberStyles.AllowLeadingWhite |
                                                 System.Globalization.NumberStyles.AllowThousands |
                                                 System.Globalization.NumberStyles.AllowTrailingWhite, culture, out longNumber))
                return null;

            return longNumber;
        }

        /// <summary>
        /// Converts a DWord to a string holding the size in a readable unit and the full byte count.
        /// </summary>
        /// <param name="propVal">The property value being accessed</param>
        /// <param name="propertyDescriptor">The ECEnumerablePropertyDescriptor for this property. This may be null.</param>
        /// <param name="coordinateIndex">For properties in a PropertyAutoUIState, this indicates the calling index. 0 is always used for schema UI properties.</param>
        /// <param name="culture">The cultural information used to generate the string from the value.</param>
        /// <param name="value">The value being converted.</param>
        public override string ConvertToString(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, System.Globalization.CultureInfo culture, object value)
        {
            if (propVal == null || propVal.IsNull)
                return null;

            // Without a culture, the current culture's number format is used.
            if (null == culture) culture = System.Globalization.CultureInfo.CurrentCulture;

            long longGraniteValue = Convert.ToInt64(propVal.NativeValue);

            string formatString = ECObjects.GetLocalizedString("FileSizeLongTypeConverterFormat");

            // figure out the unit type
            double doubleValue = longGraniteValue;
            string unit = "";
            System.Globalization.NumberFormatInfo numInfo = culture.NumberFormat;
            // Units step by 1024; for example 1536 bytes shows as 1.5 kilobytes, and 1,073,741,824
            // or more shows in gigabytes.
            if (longGraniteValue < 1024)
            {
                // Bytes
                unit = ECObjects.GetLocalizedString("bytes");

                // clone for decimal digits of 0
                numInfo = (System.Globalization.NumberFormatInfo)culture.NumberFormat.Clone();
                // The culture's format is cloned so that setting zero decimals for plain bytes
                // does not change the shared NumberFormat.
                numInfo.NumberDecimalDigits = 0;
            }
            else if (doubleValue < 1024 * 1024)
            {
                // Kb
                unit = ECObjects.GetLocalizedString("kilobytes");
                doubleValue = longGraniteValue / 1024.0;
            }
            else if (doubleValue < 1024 * 1024 * 1024)
            {
                // Mb
                unit = ECObjects.GetLocalizedString("megabytes");
                doubleValue = longGraniteValue / (1024.0 * 1024.0);
            }
            else
            {
                // Gb
                unit = ECObjects.GetLocalizedString("gigabytes");
                doubleValue = longGraniteValue / (1024.0 * 1024.0 * 1024.0);
            }

            // Format argument order is fixed: {0} the scaled value, {1} the unit, {2} the full
            // byte count, which ConvertFromString later reads back.
            return String.Format(numInfo, formatString, doubleValue, unit, longGraniteValue);
        }
    }
}
