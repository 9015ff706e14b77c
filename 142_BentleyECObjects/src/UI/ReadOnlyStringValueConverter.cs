using System;
using System.ComponentModel;
using System.Globalization;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Type converter for values that are shown as their string form but can't be typed in, such as
    /// geometry: it converts to a string only, and never from one.
    /// </summary>
    public class ReadOnlyStringValueConverter : TypeConverter
        {
        /// <summary>Nothing converts to the value, so a grid offers no text editing.</summary>
        public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
            {
            return false;
            }

        /// <summary>Only strings can be made from the value.</summary>
        public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
            {
            return destinationType == typeof (string);
            }

        /// <summary>Returns the value's own ToString, or an empty string for null.</summary>
        public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
            if (destinationType == typeof (string))
                return null == value ? string.Empty : value.ToString ();

            return base.ConvertTo (context, culture, value, destinationType);
            }
        }
    }
