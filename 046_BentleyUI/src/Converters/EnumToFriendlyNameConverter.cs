using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Data;
using System.Windows.Markup;

namespace Bentley.UI.Converters
{
    /// <summary>
    /// Converter that allows you to data bind against enums with some convenient and localizable descriptions..
    /// </summary>
    [ComVisible(false)]
    [ValueConversion(typeof(Object), typeof(String))]
    public class EnumToFriendlyNameConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Information about the markup extension source.
        /// </summary>
        private EnumToFriendlyNameConverter m_converter;

        /// <summary>
        /// Returns a converter instance for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider of the markup extension. Ignored.
        /// </param>
        /// <returns>The cached converter instance.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Markup use returns a separate converter, created once for each extension instance,
            // not this instance.
            return this.m_converter ?? (this.m_converter = new EnumToFriendlyNameConverter());
        }

        /// <summary>
        /// Converter from the enum value to a string history.
        /// </summary>
        /// <param name="value">Enum value as a converter context.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Enum description as defined in the <see cref="EnumBindingAttribute"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Looks up the enum field by its name. A combined flags value or an undefined
                // number formats as text with no matching field, so it yields an empty string.
                var fi = value.GetType().GetField(value.ToString());
                if (fi != null)
                {
                    // Only the first attribute is used even though the attribute allows several.
                    // An empty or unresolved description falls back to the member name.
                    var attributes = (EnumBindingAttribute[])fi.GetCustomAttributes(typeof(EnumBindingAttribute), false);
                    if (attributes.Length > 0 && !string.IsNullOrEmpty(attributes[0].Description))
                    {
                        return attributes[0].Description;
                    }

                    return value.ToString();
                }
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must be one way; any write-back throws.
            throw new NotImplementedException("Converting from Enum to String is a one way conversion.");
        }
    }
}
