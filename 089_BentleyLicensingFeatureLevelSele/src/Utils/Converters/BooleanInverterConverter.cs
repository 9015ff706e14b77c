/*
 * Wraps another converter so a boolean binding is negated before the inner converter sees it, and
 * negated again on the way back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Bentley.Licensing.FeatureLevelSelector.Utils.Converters
{
    public class BooleanInverterConverter : IValueConverter
    {
        public IValueConverter SourceConverter { get; set; }

        public BooleanInverterConverter() { }
        public BooleanInverterConverter(IValueConverter sourceConverter)
        {
            SourceConverter = sourceConverter;
        }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // SourceConverter must be set before binding, and the value must be a bool; for
            // example, true reaches the inner converter as false.
            return SourceConverter.Convert(!(bool) value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The inner converter's result must itself be a bool, because it is cast and negated
            // before going back to the source.
            return !(bool)SourceConverter.ConvertBack(value, targetType, parameter, culture);
        }
        #endregion
    }
}
