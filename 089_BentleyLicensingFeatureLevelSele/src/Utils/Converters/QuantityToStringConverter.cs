/*
 * Shows a quantity of zero as an empty field and turns a blank entry back into zero; other values
 * pass through.
 */
using System;
using System.Windows.Data;

namespace Bentley.Licensing.FeatureLevelSelector.Utils.Converters
{
    public class QuantityToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, 0 becomes an empty string, while 5 is returned as the integer 5.
            Int32 quantity = System.Convert.ToInt32(value);
            if (quantity == 0)
            {
                return string.Empty;
            }
            return quantity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string stringValue = value.ToString();
            // Blank or whitespace text such as "  " maps to 0; any other text is returned as is,
            // without parsing.
            if (string.IsNullOrEmpty(stringValue) || string.IsNullOrWhiteSpace(stringValue))
            {
                return 0;
            }
            return value;
        }
    }
}
