using System;
using System.ComponentModel;
using System.Globalization;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>A property grid category whose text is the system string of the key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key) : base(key) { }

        protected override string GetLocalizedString(string value)
        {
            return SystemStringHandler.GetString(value);
        }
    }

    /// <summary>A property grid description whose text is the system string of the key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string key) : base(SystemStringHandler.GetString(key)) { }
    }

    /// <summary>A property grid name whose text is the system string of the key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string key) : base(SystemStringHandler.GetString(key)) { }
    }

    /// <summary>
    /// Shows enum values by their texts (GetString) in property grids and reads those texts back.
    /// </summary>
    public class LocalizedEnumTypeConverter : EnumConverter
    {
        public LocalizedEnumTypeConverter(Type type) : base(type)
        {
        }

        /// <summary>The text of an enum value; the system strings by default.</summary>
        public virtual string GetString(object value)
        {
            return SystemStringHandler.GetLocalisedEnumValue(value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                return GetString(value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>A text that is no value's text is read as a value name.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (object enumValue in Enum.GetValues(EnumType))
                {
                    if (GetString(enumValue) == text)
                    {
                        return enumValue;
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Shows booleans as Yes and No.</summary>
    public class YesNoLocalizedBooleanTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return (bool)value ? StruCadSystemStrings.YesCaption : StruCadSystemStrings.NoCaption;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == StruCadSystemStrings.YesCaption)
            {
                return true;
            }

            if (text == StruCadSystemStrings.NoCaption)
            {
                return false;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Reads and writes doubles in the current culture, so "1,5" is one and a half where the comma
    /// is the decimal separator.
    /// </summary>
    public class CustomDoubleConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                return ((double)value).ToString(CultureInfo.CurrentCulture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            double number;
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return number;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
